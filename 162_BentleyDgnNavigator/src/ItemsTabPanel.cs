/*
 * Shows one tab holding a read-only EC browser tree for the repository connection most recently
 * opened in the browser's session. Its items are loaded lazily: the tree stays hidden until this
 * tab is selected, or a connection opens while it is already selected. Until then, the panel
 * paints a localized loading message. A hook registered with the event manager tracks connections
 * opening and closing. Tab selection changes reach the panel through the tab control's
 * SelectedIndexChanged event.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

using System.Drawing;
using System.Windows.Forms;

using Bentley.UI;
using Bentley.UI.Controls.WinForms;

using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.EC.Controls;
using Bentley.EC.AbstractUI;
using Bentley.ECSystem.Session;
using Bentley.ECObjects.Instance;

namespace Bentley.DgnNavigator
    {
    internal class ItemsTabPanel : Panel, ISubPanel, IEventHookHandler
        {
        /// <summary>
        /// Child browser that fills the panel; it stays invisible until UpdateItemsTree first
        /// reloads its tree definitions.
        /// </summary>
        private ECBrowserControl m_ecbControl;
        private string m_label;
        private string m_textLoading;
        private Image m_image;
        /// <summary>
        /// Static, so one lazily built array is shared by every instance.
        /// </summary>
        private static string[] m_appTypes;
        private TabControlEx m_tabControl;
        /// <summary>
        /// Reset to false whenever a connection opens, so the first load for each new connection
        /// always reloads tree definitions.
        /// </summary>
        private bool m_overlayDefinitionsLoaded;
        /// <summary>
        /// Null until a matching OpenConnectionPostEvent arrives, and again after that connection
        /// closes; every load and the loading text need it non-null.
        /// </summary>
        private RepositoryConnection m_connection;
        private IEnumerable<AUIDisplayItem> m_previousSelection = null;
        private bool m_wasPreviousModeOverlay = false;
        private bool m_restoringSelection = false;

        public ItemsTabPanel
            (
            TabControlEx tabControl,
            ECSession session, 
            Control parent, 
            object eventHub
            )
            {
            m_tabControl = tabControl;
            m_ecbControl = new ECBrowserControl(session, eventHub, (Bentley.Collections.IExtendedParameters) null);
            m_ecbControl.SetFormForDetails(parent);
            m_ecbControl.Dock = DockStyle.Fill;
            // The browser is trimmed to viewing only: no toolbar, no delete or set-as-root
            // commands, and no edits.
            m_ecbControl.IsBuiltInToolStripVisible = false;
            m_ecbControl.ECBrowserCommandManager.ShowDeleteCommand = false;
            m_ecbControl.ECBrowserCommandManager.ShowSetAsRootCommand = false;
            m_ecbControl.ReadOnly = true;
            // Hidden so the panel's own Paint handler, which draws the loading text, shows through
            // until items are loaded.
            m_ecbControl.Visible = false;

            Controls.Add(m_ecbControl);

            // The handler filters on the tab's Name, so only selecting the tab named "ItemsPanel"
            // triggers a load.
            m_tabControl.SelectedIndexChanged += TabControl_SelectedTabChanged;
            Paint += this.itemsPanel_Paint;

            this.Dock = DockStyle.Fill;

            //Load the UI strings from the resx file.
            Assembly assem = Assembly.GetAssembly(typeof(DgnNavigatorControl));
            // Resources are read from the "DgnNavigatorControl" base name in the assembly that
            // defines DgnNavigatorControl.
            ResourceManager rm = new ResourceManager("DgnNavigatorControl", assem);
            m_label = rm.GetString("Items.Text");
            m_image = (Image)rm.GetObject("Items.Image");
            m_textLoading = rm.GetString("Text_Loading");

            // Paired with UnregisterEventHook in Dispose.
            EventHookManager.RegisterEventHook(this);
            }

        /// <summary>
        /// The drawing control that displays the items.
        /// </summary>
        public ECBrowserControl ItemsTree { get { return m_ecbControl; } }

        #region ISubPanel Members

        string ISubPanel.Name 
            { get { return "ItemsPanel"; } }

        public string DisplayLabel
            { get { return m_label; } }

        public Image Image
            { get { return m_image; } }

        public Panel Panel
            { get { return this; } }

        public int Priority
            { get { return 0; } }

        #endregion

        #region IEventHookHandler Members

        /// <summary>
        /// Registered for tree and repository events.
        /// </summary>
        public virtual string[] ApplicationTypes
            {
            get
                {
                if ( null == m_appTypes )
                    {
                    m_appTypes = new string[] { TreeEvent.APPLICATION, RepositoryEvent.APPLICATION };
                    }
                return m_appTypes;
                }
            }

        /// <summary>
        /// A connection opened in the browser's session becomes the one whose items this tab loads (at once when the
        /// tab is showing); closing it leaves the tab with none.
        /// </summary>
        public virtual bool EventCallback (string application, int hookCode, object args, ref int returnCode)
            {
            RepositoryConnectionEvent connectionEvent = args as RepositoryConnectionEvent;
            // Ignores tree events and connection events raised for any other session.
            if (application != RepositoryEvent.APPLICATION || null == connectionEvent || connectionEvent.Session != m_ecbControl.Session)
                return false;

            if (hookCode == OpenConnectionPostEvent.EVENTCODE)
                {
                m_connection = connectionEvent.RepositoryConnection;
                m_overlayDefinitionsLoaded = false;
                // Loads right away only when this tab is the one showing; otherwise loading waits
                // for the tab to be selected.
                if (null != m_tabControl.SelectedTab && m_tabControl.SelectedTab.Name == ((ISubPanel)this).Name)
                    UpdateItemsTree (m_tabControl.SelectedTab);
                }
            else if (hookCode == CloseConnectionPostEvent.EVENTCODE && connectionEvent.RepositoryConnection == m_connection)
                {
                m_connection = null;
                }
            // Every path returns false.
            return false;
            }

        #endregion

        public bool RestoringSelection
            {
            get
                {
                return m_restoringSelection;
                }
            }

        /// <summary>
        /// Load the items for the items tree if necessary.
        /// </summary>
        public bool UpdateItemsTree(Control panel)
            {
            // With no open connection, nothing is loaded and the tree stays hidden.
            if ( m_connection == null )
                return false;

            // Reloads when there is no active tree definition, the browser is not loaded, or
            // definitions have not been loaded for this connection. Example: a connection to an
            // overlay location opens. The flag is false, so this reloads and sets the flag. On a
            // later selection, the tree is loaded and the flag is true, so the method returns
            // false.
            if ( m_ecbControl.Controller.ActiveTreeDefinition == null || !m_ecbControl.IsLoaded || !m_overlayDefinitionsLoaded )
                {
                // Repaints the passed control and its children at once, so the loading text can
                // appear before the reload runs.
                panel.Refresh();

                // The flag is set to true only for overlay locations; both branches reload the
                // tree definitions the same way.
                if ( !m_overlayDefinitionsLoaded && DgnNavigatorControl.IsOverlayFile(m_connection.RepositoryIdentifier.Location) )
                    {
                    m_overlayDefinitionsLoaded = true;
                    m_ecbControl.ReloadTreeDefinitions();
                    }
                else
                    {
                    m_ecbControl.ReloadTreeDefinitions();
                    }

                m_ecbControl.Visible = true;
                // True only when a reload was started.
                return true;
                }

            return false;
            }

        /// <summary>
        /// Used to determine when the items tree is selected.
        /// </summary>
        private void TabControl_SelectedTabChanged(object sender, EventArgs e)
            {
            TabControl tabControl = sender as TabControl;
            if ( null != tabControl.SelectedTab && tabControl.SelectedTab.Name == ((ISubPanel)this).Name )
                {
                UpdateItemsTree(tabControl.SelectedTab);
                }
            }

        private void itemsPanel_Paint(object sender, PaintEventArgs e)
            {
            // The loading text is drawn only while a connection exists but the tree is not yet
            // loaded.
            if ( m_ecbControl.Controller.ActiveTreeDefinition == null || !m_ecbControl.IsLoaded )
                {
                if ( m_connection != null )
                    {
                    // The text starts one font height below the top and is centered horizontally
                    // across the full client width.
                    Rectangle rect = new Rectangle(0, Font.Height, ClientRectangle.Width, ClientRectangle.Height);
                    StringFormat f = new StringFormat();
                    f.LineAlignment = StringAlignment.Near;
                    f.Alignment = StringAlignment.Center;
                    // Despite its name, this font is the control's font in italic style; the using
                    // block disposes it after drawing.
                    using ( Font boldFont = new Font(Font, FontStyle.Italic) )
                        {
                        ControlPaint.DrawStringDisabled(e.Graphics, m_textLoading, boldFont, BackColor, rect, f);
                        }
                    }
                }
            }

        protected override void Dispose(bool disposing)
            {
            if ( disposing )
                {
                // Stops event callbacks from reaching a disposed panel.
                EventHookManager.UnregisterEventHook(this);
                }
            base.Dispose(disposing);
            }
        }
    }
