using System;
using System.Collections.Generic;
using System.Drawing;

namespace AltaRel.DrawingControl2d
{
	//The presentation resource sets
	
	
	/// <summary>
	/// The container from pens for use by presenations on Drawings and Layers
	/// The presentions need to indicate if they use pens or not.  If they do
	/// the generic parts of the code will setup a pen for each section of the
	/// drawing.
	/// Pens are immutable - a new one must be created if a graphical property changes
	/// </summary>
	public class ResourceSet<T> where T : class, IDisposable
	{
		/// <summary>
		/// Starts marked changed so the first PreRenderCheck reports true.
		/// </summary>
		internal ResourceSet()
		{
			m_dictionary = new Dictionary<int, T>();
			m_selectDictionary = new Dictionary<int, T>();
			m_default = null;
			m_defaultSelected = null;
			m_isChanged = true;
		}
		
		/// <summary>
		/// Reports and resets the changed flag, so only the first call after a change returns true.
		/// </summary>
		internal bool PreRenderCheck()
		{
			bool isChanged = m_isChanged;
			m_isChanged = false;
			return isChanged;
		}

		internal void OnControlDisposed()
		{
			foreach (T item in m_dictionary.Values)
				item.Dispose();
			foreach (T item in m_selectDictionary.Values)
				item.Dispose();
			if (m_default != null)
				m_default.Dispose();
			if (m_defaultSelected != null)
				m_defaultSelected = null;
		}

		//! Gets or sets the default pen.
		public T Default {
			get {return m_default;}
			set {
					// Null is ignored, so the default can never be cleared once set.
					if (value != m_default && value != null) 
					{
						DisposeIfSingleUse(m_default);
						m_default = value; 
						m_isChanged = true;
					}
				}
		}

		//! Gets or sets the default selected pen.
		public T DefaultSelected {
			get {return m_defaultSelected;}
			set {
					if (value != m_defaultSelected && value != null) 
					{
						DisposeIfSingleUse(m_defaultSelected);
						m_defaultSelected = value; 
						m_isChanged = true;
					}
				}
		}

		//! Sets the specified pen.
		public void SetObject(int id, T obj)
		{
		    // Id -1 is the NoPen and NoBrush value and is never stored.
		    if (id == -1)
				return;
				
			T oldObj = null;
			if (obj == null)
			{
				if (m_dictionary.TryGetValue(id, out oldObj))
				{
					DisposeIfSingleUse(oldObj);
					m_dictionary.Remove(id);
					m_isChanged = true;
				}
			}
			else
			{
				if (m_dictionary.TryGetValue(id, out oldObj))
				{
					// Re-setting the same object is a no-op, so it is neither disposed nor marked
					// changed.
					if (oldObj == obj)
						return;
					DisposeIfSingleUse(oldObj);
					m_dictionary[id] = obj;
					m_isChanged = true;
				}
				else
				{
					m_dictionary.Add(id, obj);
					m_isChanged = true;
				}
			}
		}


		//! Sets the specified selected pen.
		public void SetSelectObject(int id, T obj)
		{
		    T oldObj = null;
			if (obj == null)
			{
				if (m_selectDictionary.TryGetValue(id, out oldObj))
				{
					DisposeIfSingleUse(oldObj);
					m_selectDictionary.Remove(id);
					m_isChanged = true;
				}
			}
			else
			{
				if (m_selectDictionary.TryGetValue(id, out oldObj))
				{
					if (oldObj == obj)
						return;
					DisposeIfSingleUse(oldObj);
					m_selectDictionary[id] = obj;
					m_isChanged = true;
				}
				else
				{
					m_selectDictionary.Add(id, obj);
					m_isChanged = true;
				}
			}
		}
		
		/// <summary>
		/// Resources may be shared between several entries, so the object
		/// is only disposed if it is used by exactly one entry.
		/// </summary>
		/// <param name="obj"></param>
		private void DisposeIfSingleUse(T obj)
		{
			if (obj == null)
				return;
			// Counts how many entries hold obj; returns as soon as a second reference is found.
			bool isInUse = (m_default == obj);
			if (m_defaultSelected == obj)
			{
				if (isInUse)
					return;
				isInUse = true;
			}
			
			foreach (T item in m_dictionary.Values)
			{
				if (item == obj)
				{
					if (isInUse)
						return;
					isInUse = true;
				}
			}
				
			foreach (T item in m_selectDictionary.Values)
			{
				if (item == obj)
				{
					if (isInUse)
						return;
					isInUse = true;
				}
			}
			// Disposes when exactly one entry holds obj, i.e. the entry being replaced.
			if (isInUse)
				obj.Dispose();
		}

		
		/// <summary>
		/// Gets the specified pen, or the default pen if it does not exist.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		internal T GetObject(int id)
		{
			// Unknown ids fall back to the default, which may be null.
			T obj = null;
			if (m_dictionary.TryGetValue(id, out obj))
				return obj;
			return m_default;
		}
		
		/// <summary>
		/// Called internally when items are drawn.  Gets the specified pen,
		/// or the default selected pen if it does not exist.
		/// </summary>
		internal T GetSelectObject(int id)
		{
			T obj = null;
			if (m_selectDictionary.TryGetValue(id, out obj))
				return obj;
			return m_defaultSelected;
		}
		
		
		private bool m_isChanged;
		private T m_default;
		private T m_defaultSelected;
        
        protected Dictionary<int, T> m_dictionary;
		protected Dictionary<int, T> m_selectDictionary;
	}
	
	//! Pens
	public class PenSet : ResourceSet<Pen>
	{
		internal PenSet()
		{
			// Width 0 draws a one-pixel line whatever the transform.
			Default = new Pen(Color.Black, 0);
			DefaultSelected = new Pen(Color.Blue, 0);
		}

		//! The pen is null.
		public const int NoPen = -1;
	}
	
	//! Brushes
	public class BrushSet : ResourceSet<Brush>
	{
		internal BrushSet()
		{
			Default = new SolidBrush(Color.Gray);
			DefaultSelected = new SolidBrush(Color.Blue);
			// Negative ids are reserved for built-in brushes, distinct from NoBrush at -1.
			SetObject(TrackPoint, new SolidBrush(Color.Blue));
			SetObject(AddedPoint, new SolidBrush(Color.Black));
			SetObject(ActiveGuidePoint, new SolidBrush(Color.Black));
			SetObject(InactiveGuidePoint, new SolidBrush(Color.Gray));
			SetObject(Background, new SolidBrush(Color.White));
		}
		
        //! No brush.
		public const int NoBrush = -1;
        //! Track point brush.
		public const int TrackPoint = -10;
        //! Added point brush.
		public const int AddedPoint = -11;
        //! Active guide brush.
		public const int ActiveGuidePoint = -12;
        //! Inactive guide brush.
		public const int InactiveGuidePoint = -13;
        //! Background brush.
		public const int Background = -14;
	}

	//! Fonts
	public class FontSet : ResourceSet<Font>
	{
		internal FontSet()
		{
			Default = new Font("MS Sans Serif", 10f);
		}
	}
}
