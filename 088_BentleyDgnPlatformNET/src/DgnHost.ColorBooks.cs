/*
 * Wraps a native color book for managed callers: ColorBook reads its entry count and name through
 * a native pointer, and hands out ColorBookEntry values that pair a name with an RGB definition.
 * ColorBookEntryEnumerator walks a book by index, calling EntryCount and GetEntry on each step.
 * GetAvailableColorBookEntries copies all entries into a list in that same index order. Dispose
 * releases the native side through ReleaseNative, while a call with disposing false takes
 * FinalizeNative instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

namespace Bentley.DgnPlatformNET
    {
    public class ColorBookEntry
    {

    
        private string m_colorName;
        private RgbColorDef m_color;

        public string Name
        {
            get { return m_colorName; }
        }
        // get the color display as RGB for Color
        public System.Drawing.Color Color
        {
            // FromArgb with three components always gives a fully opaque color (alpha 255).
            get { return System.Drawing.Color.FromArgb(m_color.R, m_color.G, m_color.B); }
        }

        // display entry name implicitly
        public override string ToString()
        {
            return m_colorName;
        }
        
        
        public ColorBookEntry(string colorName, RgbColorDef color)
        {
            m_colorName = colorName;
            m_color = color;
        }
    }
	
	public class ColorBookEntryEnumerator : IEnumerator
	{
		private int m_currentIndex;
		private ColorBook m_managedColorBook;
		private ColorBookEntry m_current;
		public ColorBookEntryEnumerator(ColorBook managedColorBook)
			{
			// -1 means before the first entry, so the first MoveNext moves to index 0.
			m_currentIndex = -1;
            m_managedColorBook = managedColorBook;
			}
       
        public virtual void Reset()
        {
            // Only the index is rewound; Current keeps its last value until the next MoveNext.
            m_currentIndex = -1;
        }

        public virtual bool MoveNext()
        {
            // EntryCount is read on every step. With 3 entries the calls return entries 0, 1 and
            // 2, then false, leaving the index at 3 and Current null.
            if (++m_currentIndex < m_managedColorBook.EntryCount)
            {
                m_current = m_managedColorBook.GetEntry(m_currentIndex);
                return true;
            }
            else
            {
                m_current = null;
                return false;
            }
        }

        object IEnumerator.Current
        {
            get { return (object)this.m_current; }
        }

        public ColorBookEntry Current
        {
            get { return m_current; }
        }

        public int CurrentIndex
        {
            get { return m_currentIndex; }
            // Setting this repositions the walk: the next MoveNext fetches the entry at the set
            // value plus one.
            set { m_currentIndex = value; }
        }

        public int Count
        {
            get { return m_managedColorBook.EntryCount; }
        }



    }

    public partial class ColorBook : System.Collections.IEnumerable, IDisposable
	{
		public int EntryCount
			{
			get
				{
				unsafe
					{
					return (int)(this.m_native->GetNumEntries());
					}
				}
			}
		
		public string Name
        {
            get
				{
				unsafe
					{
					return Convert.ToManaged(m_native->GetName());
					}
				}
			}

        public List<ColorBookEntry> GetAvailableColorBookEntries()
        {
            // The count is read once, so the list reflects the book as it was when this was
            // called.
            int lh_Count = EntryCount;

            List<ColorBookEntry> entries = new List<ColorBookEntry>(lh_Count);

            for (int index=0; index<lh_Count; index++)
                {
                entries.Add (GetEntry (index));
                }
            return entries;
        }
		  
		 /// <summary>
		 /// just to enumerate;
		 /// </summary>
		 public virtual IEnumerator GetEnumerator() 
			{
			return new ColorBookEntryEnumerator(this);
			}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose(bool disposing)
			{
			// True when reached from Dispose(); a call with false takes the FinalizeNative path
			// instead of ReleaseNative.
			if (disposing)
				ReleaseNative();
			else
				FinalizeNative();
			}

		public void Dispose()
			{
			Dispose(true);
			GC.SuppressFinalize(this);
			}

		private unsafe ReleaseMarshaller*							m_marshaller;
		private unsafe Bentley.DgnPlatform.ColorBook*				m_native;
		}
    }
