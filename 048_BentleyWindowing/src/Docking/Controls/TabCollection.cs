/*
 * Keeps an ordered list of Tab objects on CollectionBase and relays its hooks as events. Clearing
 * and Cleared surround Clear. Inserting and Inserted surround each add or insert, and Removing and
 * Removed surround each removal, each carrying the item and its index. Lookups by control or
 * caption scan in list order and return the first match.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Bentley.Windowing.Docking.Controls
{
	public class TabCollection : System.Collections.CollectionBase
	{
		public event EventHandler Clearing;
		public event EventHandler Cleared;
		public event CollectionChangeEventHandler Inserting;
		public event CollectionChangeEventHandler Inserted;
		public event CollectionChangeEventHandler Removing;
		public event CollectionChangeEventHandler Removed;

		protected override void OnClear()
		{
			if (null != Clearing)
				Clearing(this, new EventArgs());
		}

		protected override void OnClearComplete()
		{
			if (null != Cleared)
				Cleared(this, new EventArgs());
		}

		/// <summary>
		/// Runs before the item is stored, for Add as well; Add reports index Count.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			if (null != Inserting)
				Inserting(this, new CollectionEventArgs(value, index));
		}

		protected override void OnInsertComplete(int index, object value)
		{
			if (null != Inserted)
				Inserted(this, new CollectionEventArgs(value, index));
		}

		protected override void OnRemove(int index, object value)
		{
			if (null != Removing)
				Removing(this, new CollectionEventArgs(value, index));
		}
		protected override void OnRemoveComplete(int index, object value)
		{
			if (null != Removed)
				Removed(this, new CollectionEventArgs(value, index));
		}

		/// <summary>
		/// Matches the hosted control by reference and returns the first tab's index, or -1 when no
		/// tab hosts it.
		/// </summary>
		public int IndexOf(Control value)
		{
			foreach (Tab tab in List)
			{
				if (tab.Control == value)
				{
					return IndexOf(tab);
				}
			}
			return -1;
		}

		public int IndexOf(Tab value)
		{
			return List.IndexOf(value);
		}

		public Tab Add(Tab value)
		{
			List.Add(value);
			return value;
		}

		public void AddRange(Tab[] values)
		{
			foreach (Tab tab in values)
				this.Add(tab);
		}

		public void Remove(Tab value)
		{
			List.Remove(value);
		}
		public void Insert(int index, Tab value)
		{
			List.Insert(index, value);
		}

		public bool Contains(Tab value)
		{
			return List.Contains(value);
		}

		public Tab this[int index]
		{
			get
			{
				// Yields null if the stored item is not a Tab.
				return List[index] as Tab;
			}
		}


		/// <summary>
		/// Returns the first tab whose caption equals the given string, or null when none does.
		/// </summary>
		public Tab this[string caption]
		{
			get
			{
				foreach (Tab tab in List)
				{
					if (tab.Caption == caption)
					{
						return tab;
					}
				}
				return null;
			}
		}


		/// <summary>
		/// Writes Count tabs starting at the given index, so the array needs room for index + Count
		/// entries.
		/// </summary>
		public void CopyTo(Tab[] tabs, int index)
		{
			for (int i = 0; i < Count; i++)
			{
				tabs[index + i] = this[i];
			}
		}
	}
}
