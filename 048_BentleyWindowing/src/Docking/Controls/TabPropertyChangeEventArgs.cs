/*
 * Names each Tab property that raises a change event, and carries the changed tab, which property
 * changed and its earlier value.
 */
using System;

namespace Bentley.Windowing.Docking.Controls
{
	public enum TabProperty
	{
		Caption = 0,
		Control = 1,
		ImageIndex,
		ImageList,
		Icon,
		Selected,
		Hot,
		Gap
	}	
	
	public class TabPropertyChangeEventArgs : EventArgs
	{
		private Tab _tab;
		private TabProperty _property;
		private object _oldValue;

		public TabPropertyChangeEventArgs(Tab tab, 
			TabProperty propertyChanging, object oldValue)
		{
			_tab = tab;
			_property = propertyChanging;
			_oldValue = oldValue;
		}

		public Tab Tab
		{
			get { return _tab; }
		}

		/// <summary>
		/// Tab sets this after storing the new value, so the tab already holds it.
		/// </summary>
		public TabProperty PropertyChanging
		{
			get { return _property; }
		}

		public object OldValue
		{
			get { return _oldValue; }
		}
	}
}
