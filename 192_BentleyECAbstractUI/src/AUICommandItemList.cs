using System;
using System.Collections;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.AbstractUI;
using Bentley.ECObjects.XML;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Schema;

namespace Bentley.EC.AbstractUI
	{
	/// <summary>
	/// Used to encapsulate a collection of commands implementing IAUICommand extensions for display, and 
	/// allow them to be executed by end-users by choosing a command item in a displayed list, with a command handler installed through <see cref="AUICommandExecutor"/>.
	/// </summary>
	public class AUICommandItemList : IECNamed, ICollection
		{
		/// <summary>
		/// Raised with the list itself so one handler can serve several menus.
		/// </summary>
		public delegate	void	UpdatedEventHandler ( AUICommandItemList	commandList );

		/// <summary>
		/// Internal parameterless form used for lazily created sub menus, with empty name and
		/// label.
		/// </summary>
		internal AUICommandItemList () 
			: this ( "", "" )
			{
			}

		private string		m_displayLabel = "";
		private string		m_name = "";
		/// <summary>
		/// Backed by an untyped ArrayList, so the typed indexer uses an as cast and yields null for
		/// any element that is not an AUICommandItem.
		/// </summary>
		private	ArrayList	m_items = new ArrayList();
		private bool		m_visible = true;

		/// <summary>
		/// Constructs an instance with the specified display label.  Used to construct sub menus for a main menu.
		/// </summary>
		/// <param name="name">Unique name of the list.</param>
		/// <param name="displayLabel">Label to display for instance in a menu.</param>
		public AUICommandItemList ( string name, string displayLabel )
			{
			m_name = name;
			m_displayLabel = displayLabel;
			}

		/// <summary>
		/// Display label, typically for use in displaying the command item in a menu.
		/// </summary>
		public string DisplayLabel
			{
			get {return m_displayLabel;}
			set {m_displayLabel = value;}
			}
			
		#region IECNamed Members

		/// <summary>
		/// Gets or sets a unique name for the command item.
		/// </summary>
		public string Name
			{
			get { return m_name; }
			set	{ m_name = value; }
			}

		#endregion

		#region IList Members

		/// <summary>
		/// Indicates if the underlying collection is readonly.
		/// </summary>
		public bool IsReadOnly
			{
			get { return m_items.IsReadOnly; }
			}

		/// <summary>
		/// Gets or sets the command item at the specified index.
		/// </summary>
		public AUICommandItem this[int index]
			{
			get { return m_items[ index ] as AUICommandItem; }
			// Replacing, inserting, adding or removing items does not raise Updated; only a change
			// to Visible does.
			set { m_items[ index ] = value; }
			}

		/// <summary>
		/// Removes the command item at the specified index.
		/// </summary>
		/// <param name="index">Index of element to remove.</param>
		public void RemoveAt ( int index )
			{
			m_items.RemoveAt ( index );
			}

		/// <summary>
		/// Inserts a command item at the requested index.
		/// </summary>
		/// <param name="index">Index to insert the command item in the collection.</param>
		/// <param name="value">Command to insert in the collection.</param>
		public void Insert ( int index, AUICommandItem  value )
			{
			m_items.Insert ( index, value );
			}

		/// <summary>
		/// Removes a command item from the collection.
		/// </summary>
		/// <param name="value">Command item to remove.</param>
		public void Remove ( AUICommandItem value )
			{
			// Removes only the first matching item; removing an absent item is silently ignored.
			m_items.Remove ( value );
			}

		/// <summary>
		/// Indicates if the collection contains the specified item.
		/// </summary>
		/// <param name="value">Command item to look for.</param>
		/// <returns>true if the item is in the collection.</returns>
		public bool Contains ( AUICommandItem value )
			{
			return m_items.Contains ( value );
			}

		/// <summary>
		/// Clears the collection of all command items.
		/// </summary>
		public void Clear ()
			{
			m_items.Clear ();
			}

		/// <summary>
		/// Gets the index of the specified command item in the collection. -1 is returned if the command item is not contained in the collection.
		/// </summary>
		/// <param name="value">Command item to find in the collection.</param>
		/// <returns>Index of the command item in the collection, or -1 if it's not present in the collection.</returns>
		public int IndexOf ( AUICommandItem  value )
			{
			return m_items.IndexOf ( value );
			}

		/// <summary>
		/// Adds a command item to the end of the collectoin.
		/// </summary>
		/// <param name="value">Command item to add.</param>
		/// <returns>Index at which the item was added.</returns>
		public int Add ( AUICommandItem  value )
			{
			// Duplicates and null are accepted; the returned index is the item's position at the
			// end of the list.
			return m_items.Add ( value );
			}

		/// <summary>
		/// Gets a value indicating if the collection is not fixed sized.
		/// </summary>
		public bool IsFixedSize
			{
			get { return m_items.IsFixedSize; }
			}

		#endregion

		#region ICollection Members

		/// <summary>
		/// Gets a value indicating if the collection is synchronized.
		/// </summary>
		public bool IsSynchronized
			{
			get { return m_items.IsSynchronized; }
			}

		/// <summary>
		/// Gets the number of items in the collection.
		/// </summary>
		public int Count
			{
			get { return m_items.Count; }
			}

		/// <summary>
		/// Copies the collection to the provide <see cref="System.Array"/> starting at the specified index.
		/// </summary>
		/// <param name="array">Destination array.</param>
		/// <param name="index">Start index in the destination array.</param>
		public void CopyTo ( Array array, int index )
			{
			m_items.CopyTo ( array, index );
			}

		/// <summary>
		/// Obtains an object that can be used to synchronized access to the collection.
		/// </summary>
		public object SyncRoot
			{
			get { return m_items.SyncRoot; }
			}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Obtains an enumerator for the collection.
		/// </summary>
		/// <returns>Enumerator over the command items.</returns>
		public IEnumerator GetEnumerator ()
			{
			return m_items.GetEnumerator ();
			}

		/// <summary>
		/// Gets or sets a value indicating if this list is visible for display.
		/// </summary>
		public bool Visible
			{
			get { return m_visible; }
			set 
				{
				m_visible = value;
				// Notifies listeners even when the value is unchanged.
				RaiseUpdated();
				}
			}

		#endregion

		/// <summary>
		/// Used to sequentially add the items of the provided list to the end of the collection.
		/// </summary>
		/// <param name="list">List to add to the end of this instance.</param>
		public void AddRange ( AUICommandItemList list )
			{
			// Items are appended in the source list's enumeration order and the source list is
			// left untouched; a null list throws.
			m_items.AddRange ( list );
			}

		/// <summary>
		/// Notifies a UI that a method or property has changed for this object.  A display update isn't immediate and occurs when a UI elects to update it's display.
		/// </summary>
		public event AUICommandItemList.UpdatedEventHandler Updated
			{
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			  add 
				{
				  updated_handlers += value;
				}
			[System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] 
			  remove
				{
				  updated_handlers -= value;
				}
			}
		
		private UpdatedEventHandler updated_handlers;

		protected void RaiseUpdated ()
			{
			if ( updated_handlers != null )
				{
				updated_handlers ( this );
				}
			}
		}
	}
