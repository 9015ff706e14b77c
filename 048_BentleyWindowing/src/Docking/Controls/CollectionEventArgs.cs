/*
 * Carries the affected item and its index for collection change events, and declares the matching
 * handler delegate that TabCollection raises.
 */
using System;

namespace Bentley.Windowing.Docking.Controls
{
	public class CollectionEventArgs : EventArgs
	{
		private object _value;
		private int _index;

		public CollectionEventArgs(object value, int index)
		{
			_value = value;
			_index = index;
		}

		public object Value
		{
			get { return _value; }
		}

		public int Index
		{
			get { return _index; }
		}
	}

	public delegate void CollectionChangeEventHandler(object sender, CollectionEventArgs e);
}
