using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Bentley.UI.Controls.WinForms.TabbedToolBox
{
    /// <summary>
    /// Base class of the tabbed toolbox.
    /// </summary>
    [Serializable]
    public abstract class ToolBox : FlowLayoutPanel
    {
        private bool m_isHidingPositionMappingEmblems;
        private bool m_positionMappingEnabled = true;

        /// <summary>
        /// Gets or sets a value indicating whether the tool box is in Dynamics.
        /// </summary>
        public abstract bool InDynamics
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether no animation are present.
        /// </summary>
        public abstract bool NoDynamics
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets active tab.
        /// </summary>
        public abstract ToolBoxTab ActiveTab
        {
            get;
            set;
        }

        /// <summary>
        /// Layout tabs.
        /// </summary>
        public abstract void LayoutTabs();

        /// <summary>
        /// Activates the specified tab.
        /// </summary>
        /// <param name="tab">The tab.</param>
        public abstract ToolBoxTab ActivateTab(ToolBoxTab tab);

        /// <summary>
        /// Handles a double click on the specified tab.
        /// </summary>
        /// <param name="tab">The tab.</param>
        public abstract ToolBoxTab DoubleClickTab(ToolBoxTab tab);

        /// <summary>
        /// Adds a new tab to the toolbox.
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="mode"></param>
        /// <param name="iconWidth"></param>
        public abstract int AddTab(string caption, ViewMode mode, int iconWidth);

        /// <summary>
        /// Appends a tab to the toolbox.
        /// </summary>
        /// <param name="tab"></param>
        public abstract int AddTab(ToolBoxTab tab);

        /// <summary>
        /// Removes and disposes all tabs.
        /// </summary>
        public abstract void DeleteAllTabs();

        /// <summary>
        /// Constructor for <b>ToolBox</b>.
        /// </summary>
        public ToolBox()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Double buffering with all painting in WM_PAINT reduces flicker when the tabs redraw.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.Name = "ToolBox";
            this.Text = this.Name;
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Occurs when a tab is activated.
        /// </summary>
        public event TabActivated TabActivated;
         
        /// <summary>
        /// Occurs when TabDoubleClicked.
        /// </summary>
        public event TabDoubleClicked TabDoubleClicked;

        /// <summary>
        /// Called when [tab double click].
        /// </summary>
        /// <param name="tab">The tab.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected void OnTabDoubleClick(ToolBoxTab tab, System.EventArgs e)
        {
            // Handler exceptions are swallowed so a failing subscriber cannot break click
            // handling. Subscribers after the one that throws are not called.
            try
            {
                //Fire the event
                if (null != TabDoubleClicked)
                {
                    TabDoubleClicked(tab, e);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called when [tab activated].
        /// </summary>
        /// <param name="tab">The tab.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected void OnTabActivated(ToolBoxTab tab, System.EventArgs e)
        {
            try
            {
                //Fire the event
                if (null != TabActivated)
                {
                    TabActivated(tab, e);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets or sets if to show the position mapping emblem for the tools.
        /// </summary>
        /// <value><c>true</c>if ToolBox has positionmapping, <c>false</c> otherwise</value>
        public bool PositionMappingEnabled
        {
            get
            {
                return m_positionMappingEnabled;
            }
            set
            {
                m_positionMappingEnabled = value;
                Invalidate();
                // Every child must be a ToolBoxTab whose first child holds ToolBoxItemBase items,
                // or the foreach casts throw.
                foreach (ToolBoxTab tab in this.Controls)
                {
                    foreach (ToolBoxItemBase item in tab.Controls[0].Controls)
                    {
                        item.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets if the position mapping emblems must be skipped from rendering even if <see cref="PositionMappingEnabled"/> property is true.
        /// </summary>
        /// <value><c>true</c> to hide position mapping emblems, <c>false</c> otherwise.</value>
        public bool IsHidingPositionMappingEmblems
        {
            get
            {
                return m_isHidingPositionMappingEmblems;
            }
            set
            {
                m_isHidingPositionMappingEmblems = value;
                Invalidate();
                foreach (ToolBoxTab tab in this.Controls)
                {
                    foreach (ToolBoxItemBase item in tab.Controls[0].Controls)
                    {
                        item.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the tab base on tab index
        /// </summary>
        /// <param name="tabIndex">Tab index</param>
        /// <returns>return <see cref="ToolBoxTab"/> base on given index</returns>
        public ToolBoxTab GetToolBoxTabByIndex(int tabIndex)
        {
            // Only controls whose exact type is ToolBoxTab are counted; derived types are skipped.
            // Returns null when the index is out of range.
            int contolIndex = 0;
            foreach (Control control in Controls)
            {
                if (control.GetType() == typeof(ToolBoxTab))
                {
                    if (tabIndex == contolIndex)
                        return control as ToolBoxTab;
                    else
                        contolIndex++;
                }
            }
            return null;
        }
        /// <summary>
        /// Gets the <see cref="Bentley.UI.Controls.WinForms.TabbedToolBox.ToolBoxTab"/> at the specified tab index.
        /// </summary>
        /// <value>Return a <see cref="ToolBoxTab"/> whose position in the tab collection
        /// is specified by the tabIndex parameter.</value>
        [System.ComponentModel.Category("ToolBox")]
        [XmlIgnore]
        [Browsable(false)]
        public ToolBoxTab this[int tabIndex]
        {
            get
            {
                ToolBoxTab tab = null;
                try
                {
                    // Indexes raw child positions, unlike GetToolBoxTabByIndex. A child that is
                    // not a ToolBoxTab gives null.
                    if (tabIndex >= 0 && tabIndex < Controls.Count)
                    {                        
                        tab = Controls[tabIndex] as ToolBoxTab;
                    }
                }
                catch
                {
                    tab = null;
                }
                return tab;
            }
        }

        /// <summary>
        /// Gets the <see cref="Bentley.UI.Controls.WinForms.TabbedToolBox.ToolBoxTab"/> with the specified caption.
        /// </summary>
        /// <value>Return a <see cref="ToolBoxTab"/> with the given caption.</value>
        [System.ComponentModel.Category("ToolBox")]
        [Browsable(false)]
        [XmlIgnore]
        public ToolBoxTab this[string caption]
        {
            get
            {
                ToolBoxTab tab = null;
                try
                {
                    for (int i = 0; i < Controls.Count; i++)
                    {
                        // string.Equals here is ordinal and case-sensitive. Any exception, such as
                        // a null caption on a child, ends the search and returns what was found so
                        // far.
                        if (Controls[i].Text.Equals(caption))
                        {
                            tab = Controls[i] as ToolBoxTab;
                            // Moving i past the end stops the loop at the first match.
                            i = Controls.Count + 1;
                        }
                    }
                }
                catch
                {
                }
                return tab;
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the
        /// <b>TabbedToolbox</b> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                // Tabs are removed and disposed before the base control releases its handle.
                DeleteAllTabs();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Used internally to repaint the form when the font changes.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFontChanged(System.EventArgs e)
        {
            base.OnFontChanged (e);
        }

        /// <summary>
        /// Used internally to re-layout the controls.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged (e);
        }
        /// <summary>
        /// Returns the tab with the specified tool path.
        /// </summary>
        /// <param name="toolPath"></param>
        /// <returns></returns>
        public ToolBoxTab Find(string toolPath)
        {
            ToolBoxTab tabFound = null;
            foreach(ToolBoxTab myToolBoxTab in this.Controls)
            {
                // The loop does not stop at a match, so the last matching tab is returned.
                if(0 == myToolBoxTab.ToolPath.CompareTo(toolPath))
                {
                    tabFound = myToolBoxTab;
                }

            }
            return tabFound;
        }

        /// <summary>
        /// Finds the tab containing the specified item by path.
        /// </summary>
        /// <param name="itemPath"></param>
        /// <returns></returns>
        public ToolBoxTab FindByItemPath(string itemPath)
        {
            ToolBoxTab tabFound = null;
            foreach(ToolBoxTab myToolBoxTab in this.Controls)
            {
                // The loop does not stop at a match, so the last tab containing the item is
                // returned.
                if (myToolBoxTab.ContainsItemPath(itemPath))
                {
                    tabFound = myToolBoxTab;
                }

            }
            return tabFound;
        }
    }
}
