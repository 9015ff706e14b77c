/*
 * Carries the tab given at construction to double-click event subscribers.
 */
using System;

namespace Bentley.Windowing.Docking.Controls
{
    public class TabDoubleClickEventArgs : EventArgs
    {
        private Tab _tab;

        public TabDoubleClickEventArgs(Tab tab)
        {
            _tab = tab;
        }

        public Tab Tab
        {
            get { return _tab; }
        }
    }
}
