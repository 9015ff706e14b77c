using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms.TabbedToolBox
{
    /// <summary>
    /// Toolbox that can have several tabs opened at the same time.
    /// </summary>
    internal class MultiActiveToolBox : ToolBox
    {
        private ToolBoxTab m_activeTab;

        /// <summary>
        /// <p>
        /// Constructor for <b>MultiActiveToolBox</b>.
        /// </p>
        /// </summary>
        public MultiActiveToolBox()
            : base()
        {
            Dock = DockStyle.Fill;
            // The toolbox scrolls as a whole when open tabs exceed its height.
            AutoScroll = true;
        }

        private bool _allowMultipleOpenedTabs = false;

        /// <summary>
        /// <p>
        /// Gets or sets allows multiple opended tabs.
        /// </p>
        /// </summary>
        public bool AllowMultipleOpenedTabs
        {
            get { return _allowMultipleOpenedTabs; }
            set { _allowMultipleOpenedTabs = value; }
        }
    
        /// <summary>
        /// <p>
        /// Layout tabs.
        /// This function recalculates the height of the tabs.
        /// And re-layout the the controls.
        /// </p>
        /// </summary>
        public override void LayoutTabs()
        {
            SuspendLayout ();
            for (int i = 0; i < Controls.Count; i++)
            {
                ToolBoxTab myToolBoxTab = Controls[i] as ToolBoxTab;
                if (null != myToolBoxTab)
                {
                    // Headers and tabs are stretched to the client width. The tab height comes
                    // from CalculateHeight, so tabs that are not open take less space.
                    myToolBoxTab.HeaderRect = new Rectangle (myToolBoxTab.HeaderRect.X, myToolBoxTab.HeaderRect.Y,
                                        this.ClientRectangle.Width, myToolBoxTab.HeaderRect.Height);
                    myToolBoxTab.Bounds = new Rectangle (myToolBoxTab.Bounds.X, myToolBoxTab.Bounds.Y,
                                        this.ClientRectangle.Width, myToolBoxTab.CalculateHeight ());
                }
            }			
            ResumeLayout (true);
            Invalidate(true);
        }

        /// <summary>
        /// <p>
        /// Recreate the control when tabbed toolbox is final.
        /// </p>
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLayout(LayoutEventArgs e)
        {
            // Turning AutoScroll off and on again makes the scroll range be recomputed for the new
            // tab heights.
            AutoScroll=false;
            AutoScroll=true;
            LayoutTabs();
            base.OnLayout(e);
        }

        /// <summary>
        /// <p>
        /// Sets the bound when toolbox resized.
        /// </p>
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(System.EventArgs e)
        {
            SuspendLayout();
            base.OnSizeChanged (e);
            // ResumeLayout(false) skips a layout pass here, because LayoutTabs below places the
            // tabs explicitly.
            ResumeLayout (false);
            AutoScroll=false;
            AutoScroll=true;
            LayoutTabs();
        }
    
        /// <summary>
        /// <p>
        /// Fires the double click event when the given tab is the active tab.
        /// 
        /// </p>
        /// </summary>
        /// <param name="value">ToolBoxTab</param>
        public override ToolBoxTab DoubleClickTab(ToolBoxTab value)
        {
            if (null == value)
                return null;

            if (!Controls.Contains(value))
            {
                return null;
            }

            // Only a double click on the current active tab fires the event; any other tab returns
            // null without firing it.
            if(m_activeTab == value)
            {
                // Call OnDoubleClick() which will fire the
                // TabDoubleClicked event.
                OnTabDoubleClick(m_activeTab, new EventArgs());

                return value;
            }
            return null;
        }
        /// <summary>
        /// <p>
        /// Specifies the active tab to be activated and draw the tab.
        /// 
        /// </p>
        /// </summary>
        /// <param name="value">ToolBoxTab</param>
        public override ToolBoxTab ActivateTab(ToolBoxTab value)
        {
            if (null == value)
            {
                return null;
            }
            if (!Controls.Contains(value))
            {
                return null;
            }
            //if we're tying to set the active tab that's already active, then 
            //we'll switch its visibility
            if(m_activeTab == value)
            {
                if (AllowMultipleOpenedTabs)
                {
                    value.IsSelected = !value.IsSelected;
                    m_activeTab = value;

                    // Call OnTabActivated() which will fire the
                    // TabActivated event.
                    OnTabActivated(m_activeTab, new EventArgs());

                }
                else
                {
                    //toggle visibility of this tab
                    value.IsSelected = !value.IsSelected;
                    m_activeTab = value;

                    // Call OnTabActivated() which will fire the
                    // TabActivated event.
                    OnTabActivated(m_activeTab, new EventArgs());
                }
            }
            else 
                if (AllowMultipleOpenedTabs)
                {
                    // In multi-open mode, another tab toggles independently and already open tabs
                    // stay open.
                    value.IsSelected = !value.IsSelected;
                    m_activeTab = value;

                    // Call OnTabActivated() which will fire the
                    // TabActivated event.
                    OnTabActivated(m_activeTab, new EventArgs());
                }
                else
                {
                    // In single-open mode the previous tab is closed, and the new tab is always
                    // opened rather than toggled.
                    if (m_activeTab != null)
                    {
                        m_activeTab.IsSelected = false;
                    }

                    m_activeTab = value;
                    m_activeTab.IsSelected = true;

                    // Call OnTabActivated() which will fire the
                    // TabActivated event.
                    OnTabActivated(m_activeTab, new EventArgs());
                }
            LayoutTabs();

            return m_activeTab;
        }

        /// <summary>
        /// <p>
        /// Removes and disposes all tabs.
        /// </p>
        /// </summary>
        public override void DeleteAllTabs()
        {
            SuspendLayout();
            // Children are walked from the end so each disposal does not shift the children still
            // to be visited.
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                Control ctrl = Controls[i];
                ctrl.Visible = false;
                if (ctrl != null)
                    ctrl.Dispose();
            }
            Controls.Clear();
            m_activeTab = null;
            ResumeLayout();
        }

        /// <summary>
        /// <p>
        /// Adds a new tab to the toolbox.
        /// </p>
        /// </summary>
        /// <param name="caption"></param>
        /// <param name="mode"></param>
        /// <param name="iconWidth"></param>
        /// <returns></returns>
        public override int AddTab(string caption, ViewMode mode, int iconWidth)
        {
            ToolBoxTab tab = new ToolBoxTab(caption, mode, iconWidth);
            tab.AutoScroll = false;
            tab.TabStop = true;
            // Auto-scroll is turned off on the tab and on its item container so only the outer
            // toolbox scrolls.
            if (tab.Controls.Count > 0)
            {
                ScrollableControl itemControl = tab.Controls[0] as ScrollableControl;
                if (null != itemControl)
                {
                    itemControl.AutoScroll = false;
                }
            }
            tab.MouseUp += new MouseEventHandler(tab_MouseUp);

            if (Controls.Count > 0)
            {
                // A new tab is stacked directly under the current last child.
                tab.Top = Controls[Controls.Count - 1].Bottom;
            }

            int tabIndex = AddTab(tab);

            return tabIndex;
        }

        /// <summary>
        /// Gets or sets active tab.
        /// </summary>
        /// <value>Return or gets the currently selected <see cref="Bentley.UI.Controls.WinForms.TabbedToolBox.ToolBoxTab"/>.</value>
        public override ToolBoxTab ActiveTab
        {
            get
            {
                return m_activeTab;
            }
            set
            {
                // Tabs not in this toolbox, including null, are ignored.
                if (Controls.Contains(value))
                {
                    m_activeTab = value;
                }
            }
        }

        private void tab_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ToolBoxTab tab = sender as ToolBoxTab;
                // The press and the release must both happen over the tab, and only tabs that show
                // a header respond.
                if (tab.MouseDownInControl && tab.MouseOverInControl && tab.ShowHeader)
                {
                    // Clicking a tab other than the active one activates it at once and drops any
                    // pending click count.
                    if(m_activeTab != tab)
                    {
                        if (m_MouseTimer != null)
                        {
                            m_numClicks = 0;
                            m_MouseTimer.Stop();
                            m_MouseTimer.Dispose();
                            m_MouseTimer = null;
                        }
                        ActivateTab(tab);
                        return;
                    }

                    // Clicks on the active tab are counted. The timer decides between a single and
                    // a double click when it fires.
                    m_numClicks++;

                    if (null == m_MouseTimer)
                    {
                        m_MouseTimer = new Timer();
                        // Half the system double-click time, so 500 ms gives a 250 ms window.
                        m_MouseTimer.Interval = SystemInformation.DoubleClickTime / 2;
                        m_MouseTimer.Tick += new EventHandler(MouseTimer_Tick);
                        m_MouseTimer.Start();
                    }

                }
            }
        }

        private int m_numClicks;
        private System.Windows.Forms.Timer m_MouseTimer = null;

        private void MouseTimer_Tick(object sender, System.EventArgs e)
        {

            m_MouseTimer.Stop();
            m_MouseTimer = null;

            if (null != m_activeTab)
            {
                // Two or more clicks in the window count as a double click, and one click toggles
                // the tab through ActivateTab.
                if (m_numClicks >= 2)
                {
                    // we got a double click
                    DoubleClickTab(m_activeTab);
                }
                else
                {
                    // we got a single click
                    ActivateTab(m_activeTab);
                }

            }

            // reset.
            m_numClicks = 0;
        }

        /// <summary>
        /// <p>
        /// Append a <see cref="Bentley.UI.Controls.WinForms.TabbedToolBox.ToolBoxTab"/> to the toolbox
        /// </p>
        /// </summary>
        /// <param name="tab"></param>
        /// <returns></returns>
        public override int AddTab(ToolBoxTab tab)
        {
            int tabIndex = -1;
            Controls.Add(tab);
            tabIndex = Controls.IndexOf(tab);
            return tabIndex;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tool box is in Dynamics.
        /// </summary>
        /// <value><c>true</c> if [in dynamics]; otherwise, <c>false</c>.</value>
        public override bool InDynamics
        {
            get
            {
                // This toolbox never reports dynamics, and setting the value has no effect.
                return false;
            }
            set
            {
                //does not respond to this
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether no animation are present.
        /// </summary>
        /// <value><c>true</c> if no dynamics; otherwise, <c>false</c>.</value>
        public override bool NoDynamics
        {
            get
            {
                return true;
            }
            set
            {
                //does not respond to this
            }
        }
    }
}
