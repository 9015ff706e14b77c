namespace Bentley.DgnNavigator
{
	using System;
	using System.ComponentModel;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Printing;
	using System.Globalization;
	using System.IO;
	using System.Resources;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using System.Text;
	using System.Windows.Forms;

	using Bentley.Collections;
	using Bentley.DgnECPlugin;
	using Bentley.DgnPlatform;
	using Bentley.DgnPlatformNET;
	using Bentley.DgnPlatformNET.FileIO;
	using Bentley.DgnPlatformNET.DgnEC;
	using Bentley.ECObjects;
	using Bentley.ECObjects.Instance;
	using Bentley.EC.Persistence.Query;
	using Bentley.ECSystem;
	using Bentley.ECSystem.Configuration;
	using Bentley.ECSystem.Repository;
	using Bentley.ECSystem.Session;
	using Bentley.ECSystem.Extensibility;
	using Bentley.EC.Presentation.Navigation;
	using Bentley.EC.Controls;
	using Bentley.EC.AbstractUI;
	using Bentley.EC.Persistence;
	using Bentley.EC.Plugin;
	using Bentley.FileLocations;
	using Bentley.General;
	using Bentley.Markup;
	using Bentley.UI;
	using Bentley.UI.Controls.WinForms;
    using Bentley.UI.Controls.WinForms.PanelFramework;
	using Bentley.ConfigurableECPlugin;
	using Bentley.EC.Presentation;


	using Markup = Bentley.Markup.MarkupLibNet;
	using DgnDocument = Bentley.DgnPlatformNET.DgnDocument;
	using DgnFile = Bentley.DgnPlatformNET.DgnFile;
	using DgnModel = Bentley.DgnPlatformNET.DgnModel;
	using DgnSaveReason = Bentley.DgnPlatformNET.DgnSaveReason;
	using DgnECConnectionOptions = Bentley.DgnECPlugin.DgnECConnectionOptions;
	using DgnRepositoryConnection = Bentley.DgnECPlugin.DgnRepositoryConnection;
	using DgnRepositoryConnectionAccessor = Bentley.DgnECPlugin.DgnRepositoryConnectionAccessor;

    /// <summary>
    /// Windows Forms host that opens one design file at a time through the ECSession, shows it in a
    /// content control, keeps explorer tabs and a details panel, and reports progress, status and
    /// warnings. Only one repository connection is held at a time, in m_connection. The session is
    /// closed on dispose only when this control created it.
    /// </summary>
    [ComVisible(true)]
    public class DgnNavigatorControl : System.Windows.Forms.UserControl, System.IDisposable, IProgressControl, IMessageControl, IStatusControl, IEventHookHandler
        {
        private string m_errorMessage=string.Empty;
        private bool m_openDetailsPanel = true;
        private bool m_showProgress = true;
        private bool m_searchEnabled = true;

        [ComVisible(false)]
        public class PreGraphicsViewDisplayEventArgs : System.EventArgs
            {
            private bool m_cancelFitView;
            
            public bool CancelFitView { get { return m_cancelFitView; } set { m_cancelFitView = value; } }
            }

        [ComVisible(false)]
        public class ElementsSelectedEventArgs : System.EventArgs
            {
            private System.Collections.ArrayList m_elements;
                        
            public ElementsSelectedEventArgs (System.Collections.ArrayList elements)
                {
                m_elements = elements;
                }

            public System.Collections.ArrayList Elements { get { return m_elements; } }                
            }

        [ComVisible(false)]
        public class InstancesSelectedEventArgs : System.EventArgs
            {
            private IList<IECInstance> m_instances;

            public InstancesSelectedEventArgs (System.Collections.Generic.IEnumerable<AUIDisplayItem> selectedElements)
                {
                // A null sequence gives an empty list. Items without an ECInstance are skipped.
                m_instances    = new List<IECInstance> ();
                if (null != selectedElements)
                    {
                    foreach (AUIDisplayItem element in selectedElements)
                        {
                        IECInstance instance = element.IECInstance;
                        if (null != instance)
                            {
                            m_instances.Add (instance);
                            }
                        }
                    }
                }

            public IList<IECInstance> Instances { get { return m_instances; } }                
            }
        
        const int WM_SETREDRAW = 0x000B;
        const int DEFDGNFILE_ID = -101;
        ResourceManager m_resourceManager;
        private ECSession m_session;
        private RepositoryConnection m_connection;
        private ItemsTabPanel m_itemsPanel;
        private ModelPanel m_modelPanel;
        private NamedViewPanel m_namedViewPanel;
        private ContentControl m_contentControl;
        DgnProgressMeterWrapper m_progressMeterWrapper;
        object m_eventhub;
        String m_location;     
        private MarkupManagerCoreControl m_markupControl;
        private DgnNavigatorMarkupController m_markupController;
        private bool m_hideProgressIndicator = false;
        String m_saveLocation;
        private string m_tempFolder;
        private static string[] m_appTypes;
        private bool m_styleOffice2007 = false;
        private bool m_hideStatusBar;
        private MessageCenter m_messageCenter;
        private bool m_openingOverlay = false;
        private bool m_externallyManagedSession = false;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripDropDownButton m_toolStripStatusWarning;
        private System.Windows.Forms.ToolStripStatusLabel m_toolStripStatusLabel;
        private System.Windows.Forms.StatusStrip m_statusStrip;
        private Bentley.UI.Controls.WinForms.PanelFramework.Splitter m_splitContainer;
        private Bentley.UI.Controls.WinForms.PanelFramework.Splitter m_splitterDisplay;
        private Bentley.UI.Controls.WinForms.PanelFramework.Panel m_panelExplorer;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private Bentley.UI.Controls.WinForms.PanelFramework.Panel m_panelDetails;
        private System.Windows.Forms.Panel m_panelView;
        private System.Windows.Forms.Panel m_panelDgnDisplay;
        private Bentley.UI.Controls.WinForms.TabControlEx m_navigationTabControl;
        private System.Windows.Forms.ToolStrip m_toolStripDetails;

        /// <summary>
        /// The plugin and markup extensions must load before any instance opens a connection.
        /// "Bentley.DgnECPlugin3" is the plugin named in the DgnPath setter.
        /// </summary>
        static DgnNavigatorControl () 
            {
            ExtensionDirectory.LoadExtension ("Bentley.DgnNavigatorPanel.dll"); //ConfigurableECPlugin schema
            ExtensionDirectory.LoadExtension ("Bentley.DgnECPlugin3.dll");
            ExtensionDirectory.LoadExtension ("Bentley.MarkupLibNet.dll");
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="DgnNavigatorControl"/> class.
        /// </summary>
        public DgnNavigatorControl () : this(false, true)
            {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw 
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="DgnNavigatorControl"/> class.
        /// </summary>
        /// <param name="graphicsOnly">set to true if you only want a viewport control and do not need any tool bar ot navigation tab control.</param>
        /// <param name="toolBarVisible">set to false if you do not want the toolbar to be included in the panels.</param>
        public DgnNavigatorControl (bool graphicsOnly, bool toolBarVisible) : this(SessionManager.CreateSession (), graphicsOnly, toolBarVisible, false)
            {
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="DgnNavigatorControl"/> class.
        /// </summary>
        /// <param name="session">a new or existing ECSession.</param>
        /// <param name="graphicsOnly">set to true if you only want a viewport control and do not need any tool bar ot navigation tab control.</param>
        /// <param name="toolBarVisible">set to false if you do not want the toolbar to be included in the panels.</param>
        public DgnNavigatorControl (ECSession session, bool graphicsOnly = false, bool toolBarVisible = true) : this(session, graphicsOnly, toolBarVisible, true)
            {
            }

        // Internal ctor for when caller manages the ECSession, we don't close it.
        private DgnNavigatorControl (ECSession session, bool graphicsOnly, bool toolBarVisible, bool externallyManagedSession)
            {
            m_externallyManagedSession = externallyManagedSession;            

            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // This runs before InitializeComponent. The setter then only reaches members it checks
            // for null first, and a markup setting left on by earlier use is turned off.
            this.MarkupEnabled = false;

            InitializeComponent();
            m_panelExplorer.Image = (Image)m_resourceManager.GetObject ("Tabs.Image");
            m_toolStripStatusWarning.Text = m_resourceManager.GetString ("Label_Warnings");
            
            // These two session entries are removed again in Dispose when the session is
            // externally managed.
            session.Add ("RepositoryOpenProgressAccessor", this);
            session.Add ("StatusControlAccessor", this);
            m_eventhub = new object ();
            m_session = session;
            m_contentControl = new ContentControl ();
            m_contentControl.PanelBorderStyle = BorderStyle.None;
            m_contentControl.Session = m_session;
            m_contentControl.Dock = System.Windows.Forms.DockStyle.Fill;
            m_contentControl.EventHub = m_eventhub;
            m_contentControl.RetainPreviousViewState = true;
            // (ListenMultiSelectedEvent = true in another framework version: the built content control always listens to multi-selection events)            
            m_contentControl.SearchBoxVisible = true;
            m_contentControl.ExtendedParameters["DisplayType"] = "CustomForm";
            this.m_contentControl.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.m_contentControl_ControlAdded);
            
            m_panelDgnDisplay.Controls.Add (m_contentControl);
            
            DgnToolBarProvider.ToolBarVisible = toolBarVisible;

            m_itemsPanel = new ItemsTabPanel (this.m_navigationTabControl, m_session, m_panelDetails, m_eventhub);
            Control itemsControl = m_itemsPanel.ItemsTree.ContentControl;
            itemsControl.Name = "ContentControl";
            itemsControl.Text = m_resourceManager.GetString ("Items.Text");
            AddTab (itemsControl, (Image)m_resourceManager.GetObject ("Details.Image"), m_resourceManager.GetString ("ToolTip_Items"));

            m_namedViewPanel = new NamedViewPanel ();
            m_modelPanel = new ModelPanel();

            m_navigationTabControl.AddSubPanel(m_modelPanel);
            m_navigationTabControl.AddSubPanel(m_namedViewPanel);
            m_navigationTabControl.AddSubPanel(m_itemsPanel);
            m_navigationTabControl.SelectedIndexChanged += new System.EventHandler(this.m_navigationTabControl_SelectedIndexChanged);

            if (graphicsOnly)
                {
                m_panelExplorer.Visible = false;
                m_panelDetails.Visible = false;
                m_toolStripDetails.Visible = false;
                }

            Markup.DisableAutoViewSetup (AppConfigManager.GetAppSetting (AppConfigValue.MarkupCreateView));
            EventHookManager.RegisterEventHook (this);
            }

        public Rectangle ViewportSize
            {
            get
                {
                DgnModelViewerPanel panel = FindViewerPanel ();
                if (null == panel)
                    return new Rectangle (0, 0, 0, 0);
                return panel.ViewportSize;
                }
            }

        public bool ProjectExplorerExpanded
            {
            get { return m_panelExplorer.Expand; }
            set { m_panelExplorer.Expand = value; }
            }

        public bool ProjectExplorerVisible
            {
            get { return m_panelExplorer.Visible; }
            set { m_panelExplorer.Visible = value; }
            }

        public bool SearchBoxVisible
            {
            get { return m_contentControl.SearchBoxVisible; }
            set { m_contentControl.SearchBoxVisible = value; }
            }

        public bool ShowOffice2007Style
            {
            get { return m_styleOffice2007; }
            set
                {
                if (value == m_styleOffice2007)
                    return;
                
                m_styleOffice2007 = value;

                // Match the panels' appearance with the renderer used by the tool strips.
                if (m_styleOffice2007)
                    {
                    ToolStripManager.Renderer = new Office2007RendererExtended ();
                    m_panelExplorer.PanelStyle = PanelStyle.Office2007;
                    m_panelDetails.PanelStyle = PanelStyle.Office2007;
                    }
                else
                    {
                    ToolStripManager.Renderer = new ToolStripProfessionalRenderer();
                    m_panelExplorer.PanelStyle = PanelStyle.Default;
                    m_panelDetails.PanelStyle = PanelStyle.Default;
                    }
                }
            }

        public bool SearchEnabled
            {
    	    get { return m_searchEnabled; }
	        set 
                { 
                if (m_searchEnabled != value)
                    {
                    m_searchEnabled = value; 
                    EnableSearch(m_searchEnabled);
                    }
                }  
            }

        public int RenderMode
            {
            get
                {
                DgnNavigatorPanel panel = DgnNavigatorPanel;
                if (null != panel)
                    return panel.RenderMode;

                return 0;
                }
            set
                {
                DgnNavigatorPanel panel = DgnNavigatorPanel;
                if (null != panel)
                    panel.RenderMode = value;
                }
            }

        public DgnNavigatorPanel DgnNavigatorPanel 
            { 
            get 
                { 
                if (null != m_contentControl) 
                    return m_contentControl.FindControlByTypeAndName (this, "DgnViewPort", typeof(DgnNavigatorPanel)) as DgnNavigatorPanel; 
                return null;
                }  
            }
        
        public System.Windows.Forms.Control ProjectExplorer
            {
            get { return m_panelExplorer; }
            }

        public RepositoryConnection Connection
            {
            get { return m_connection; }
            }

        public bool MarkupEnabled
            {
            get
                {
                return DgnToolBarProvider.MarkupEnabled;
                }
            set
                {
                if (DgnToolBarProvider.MarkupEnabled == value)
                    return;
                
                DgnToolBarProvider.MarkupEnabled = value;
                
                if (value)
                    CreateMarkupControl ();
                else
                    {
                    if (null != m_markupControl)
                        m_toolStripDetails.Items.RemoveByKey (m_markupControl.Name);
                    
                    CleanupMarkupControl ();
                    }

                if (null != this.DgnNavigatorPanel)
                    this.DgnNavigatorPanel.MarkupEnabled = value;
                }
            }

        public void SetViewTransparency (bool value)
            {
            ViewFlagOverrides vfOverrides = new ViewFlagOverrides ();
            vfOverrides.Transparency = value;
            SetViewFlagOverrides (vfOverrides);
            }

        public bool PrintingEnabled
            {
            get { return DgnToolBarProvider.PrintingEnabled; }
            set { DgnToolBarProvider.PrintingEnabled = value; }
            }

        public bool HideProgressIndicator
            {
            get { return m_hideProgressIndicator; }
            set { m_hideProgressIndicator = value; }
            }
        
        public bool AlwaysHideStatusBar
            {
            get { return m_hideStatusBar; }
            set 
                {
                m_hideStatusBar = value;
                m_statusStrip.Visible = !m_hideStatusBar;
                }
            }
        
        public string DgnPath
            {
            get
                { 
                return m_location; 
                }
            set
                {
                Cursor oldCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                ClearErrorMessage ();
                // Every open resets SaveLocation to the opened path, so a target chosen by an
                // earlier Save As is dropped.
                SaveLocation = m_location = value;

                if (m_connection != null)
                    {
                    //Suppress repainting of controls to get the new view to draw faster
                    User32.SendMessage(Handle, WM_SETREDRAW, 0, IntPtr.Zero);
                    m_contentControl.SetBaseNode (null, null);
                    RepositoryConnectionServiceFactory.GetService().Close(m_connection, null);
                    m_connection = null;
                    //Continue repainting of controls for new view
                    User32.SendMessage(Handle, WM_SETREDRAW, 1, IntPtr.Zero);
                    Invalidate(true);
                    }
                
                toolStripContainer1.Visible = true;

                ConnectionInfo cInfo = new ConnectionInfo (1);
                // Markups can only be edited if MarkupEnabled is already true when DgnPath is
                // assigned. Otherwise the connection opens with AllowEditing "No".
                cInfo.Fields[0] = new ConnectionFieldInfo ("AllowEditing", MarkupEnabled ? "MarkupFilesOnly" : "No");
                DgnECConnectionOptions connectionOptions = new DgnECConnectionOptions (cInfo);

                IExtendedParameters extendedParameters = ExtendedParameters.Create();
                // The progress and status accessors go into both this open's parameters and the
                // content control's own parameters, so both the open and later content loads
                // report back to this control.
                RepositoryOpenProgressAccessor.SetIn (extendedParameters, this);
                StatusControlAccessor.SetIn (extendedParameters, this);

                RepositoryOpenProgressAccessor.SetIn (m_contentControl.ExtendedParameters, this);
                StatusControlAccessor.SetIn (m_contentControl.ExtendedParameters, this);
                
                DgnViewHost dgnHost = DgnNavigatorContentGroupRenderer.DgnHost as DgnViewHost;
                if (null != dgnHost)
                    {
                    dgnHost.RegisterStatusBar (this);
                    }
                    
                if (m_showProgress)
                    {
                    StartProgress (true);
                    SetLabel (m_resourceManager.GetString ("Text_LoadingModel"));
                    }
                try
                    {
                    m_contentControl.SuppressRefreshCalls = true;
                    // Refresh calls stay suppressed while the connection opens, so the content
                    // control does not refresh against a half-opened repository.
                    m_connection = RepositoryConnectionServiceFactory.GetService().Open (m_session, "Bentley.DgnECPlugin3", m_location, connectionOptions.ConnectionInfoObject, extendedParameters);
                    m_contentControl.SuppressRefreshCalls = false;
                    // Events are muted while the base node is set, so the initial population
                    // raises no selection events. The finally block turns them back on even when
                    // SetBaseNode throws.
                    m_contentControl.SuppressEventsFire = true;
                    try
                        {
                        m_contentControl.SetBaseNode (m_connection, null);
                        }
                    finally
                        {
                        m_contentControl.SuppressEventsFire = false;
                        }
                    
                    DgnRepositoryConnection dgnConnection = null;
                    // A connection that is not a DgnRepositoryConnection is closed and rejected.
                    // ClosedRepositoryException is not among the caught types, so it reaches the
                    // setter's caller, but only after the outer finally has stopped progress and
                    // raised FileOpened.
                    if ((null != m_connection) && !NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom (m_connection, out dgnConnection)) // return null if the specified connection is not a DgnRepositoryConnection.
                        {
                        DgnECRepositoryConnectionProvider.Instance.Close (m_connection, null);
                        throw new ClosedRepositoryException ();
                        }

                    if (null != dgnHost)
                        m_itemsPanel.ItemsTree.DisableExportFunctionality = !dgnHost.ExportAllowed;
                   
                    // The markup control is bound to the connection, so it is always rebuilt for
                    // the new file. CreateMarkupControl builds nothing unless the file is an
                    // overlay.
                    CleanupMarkupControl();
                    if (MarkupEnabled)
                        {
                        CreateMarkupControl();
                        }

                    Cursor.Current = oldCursor;
                    }
                catch (AccessDeniedException )
                    {
                    StopProgress();
                    SetErrorMessage (m_resourceManager.GetString ("ErrorMessage_NoPermisson"));
                    }
                catch (FailedToOpenException )
                    {
                    StopProgress ();
                    SetErrorMessage (m_resourceManager.GetString ("ErrorMessage_FailedToOpen"));
                    }
                catch (System.OutOfMemoryException )
                    {
                    StopProgress();
                    SetErrorMessage (m_resourceManager.GetString ("ErrorMessage_OutOfMemory"));
                    }
                finally
                    {
                    // This runs on success and on every failure, so FileOpened fires even when the
                    // open failed and only an error message is shown. Calling StopProgress again
                    // after a catch block has already called it does nothing.
                    StopProgress ();

                    if (null != FileOpened)
                        FileOpened (this, EventArgs.Empty);
                    }
                }
            }
        
        /// <summary>
        /// The check is case-insensitive and needs the full ".overlay.dgn" suffix. For example,
        /// "a.Overlay.DGN" is true, while "a.dgn", null and "" are false.
        /// </summary>
        public static bool IsOverlayFile(string fileName)
            { 
            return !String.IsNullOrEmpty(fileName) && fileName.ToUpperInvariant ().EndsWith (".OVERLAY.DGN", StringComparison.OrdinalIgnoreCase);
            }

        // Is current dgnFile an Information model
        public bool IsIModel()
            {
            if (m_connection == null)
                    {
                    return false;
                    }

                DgnRepositoryConnection dgnConnection = null;
                if (!NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom(m_connection, out dgnConnection)) // return null if the specified connection is not a DgnRepositoryConnection.
                    {
                    return false;
                    }

            DgnFile dgnFile = dgnConnection.DgnFile;

            return dgnFile.IsIModel;
            }
        
        /// <summary>
        /// Gets the temp folder for temporary files.
        /// </summary>
        public string TempFolder
            {
            get
                {
                // The folder is created once per instance and ends with a backslash, so
                // Path.GetDirectoryName gives the folder itself. For example, "C:\T\x\" gives
                // "C:\T\x".
                if (m_tempFolder == null)
                    m_tempFolder = TempGenerator.GetUniqueSubFolderName ("DgnNavigatorAx", "dgn") + @"\";

                return m_tempFolder;
                }
            }

        /// <summary>
        /// Gets/sets the current location where a dgn file will be saved.
        /// </summary>
        public string SaveLocation
            {
            get { return m_saveLocation; }
            set { m_saveLocation = value; }
            }

        /// <summary>
        /// Check if the underlying dgn model has changed and we need to save.
        /// </summary>
        public virtual bool HasPendingChanges
            {
            get 
                {
                if (m_connection == null)
                    return false;

                DgnRepositoryConnection dgnConnection = null;
                if (!NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom (m_connection, out dgnConnection)) // return null if the specified connection is not a DgnRepositoryConnection.
                    return false;

                return !dgnConnection.DgnFile.IsReadOnly && dgnConnection.DgnFile.HasPendingChanges;
                }
            }

        /// <summary>
        /// Checks whether the current SaveLocation is a temporary file.
        /// </summary>
        public virtual bool IsTemporaryFile
            {
            get
                { 
                // For example, a SaveLocation of "C:\T\x\a.dgn" has directory "C:\T\x", which
                // equals the temp folder's directory, so the file counts as temporary.
                if (Path.GetDirectoryName (SaveLocation).Equals (Path.GetDirectoryName (TempFolder)))
                    return true;

                return false; 
                }
            }

        /// <summary>
        /// Returns the size of the SelectedElements Element IdSet.
        /// </summary>
        public long SelectedElementsCount
            {
            get { return DgnNavigatorPanel != null ? (long) DgnNavigatorPanel.SelectedElements.Count : 0; }
            }

        /// <summary>
        /// Gets the list of ElementIds from the SelectedElements Element IdSet.
        /// This can be a long running routine, depending on the number of elements it has to return
        /// </summary>
        public System.Array SelectedElements
            {
            get { return DgnNavigatorPanel == null ? null : DgnNavigatorPanel.SelectedElements.ToArray(); }
            }

        /// <summary>
        /// Method to select the specified instances.
        /// </summary>
        /// <param name="ids">array of instance ids.</param>
        /// <param name="zoom">set to true if you would like to zoom.</param>
        /// <param name="highlight">set to true if you would like highlighting.</param>
        /// <param name="isolate">set to true if you would like to isolate.</param>
        public void SelectInstances (System.Array ids, bool zoom, bool highlight, bool isolate)
            {
            DgnNavigatorPanel panel = DgnNavigatorPanel;
            if (null != panel)
                panel.SelectInstances (ids, highlight, zoom, isolate);
            }

        /// <summary>
        /// Method to select the specified elements.
        /// </summary>
        /// <param name="ids">array of element ids.</param>
        /// <param name="zoom">set to true if you would like to zoom.</param>
        /// <param name="highlight">set to true if you would like highlighting.</param>
        /// <param name="isolate">set to true if you would like to isolate.</param>
        public void SelectElements (System.Array ids, bool zoom, bool highlight, bool isolate)
            {
            DgnNavigatorPanel panel = DgnNavigatorPanel;
            if (null != panel)
                panel.SelectElements (ids, highlight, zoom, isolate);
            }

        /// <summary>
        /// Checks if the given ECInstanceId is valid.
        /// </summary>
        /// <param name="id">the instance id</param>
        /// <returns>true/false</returns>
        public bool IsValidInstance (string id)
            {
            DgnNavigatorPanel panel = DgnNavigatorPanel;
            return null != panel ? panel.IsValidInstance (id) : false;
            }

        /// <summary>
        /// Checks if the given ECInstanceId represents a graphics element.
        /// </summary>
        /// <param name="id">the instance id</param>
        /// <returns>true/false</returns>
        public bool IsGraphics (string id)
            {
            DgnNavigatorPanel panel = DgnNavigatorPanel;
            return null != panel ? panel.IsGraphics (id) : false;
            }

        public void SetWorkDir (string workDir)
            {
            DgnNavigatorPanel.SetWorkDir (workDir);
            }

        /// <summary>
        /// Returns all the events the control will listen, in order to synchronize with the rest of the components.
        /// </summary>
        public virtual System.String[] ApplicationTypes
            {
            get 
                {
                // The array is static, built on first use and shared by all instances.
                if (m_appTypes == null)
                    m_appTypes = new string[]
		                { 
                        DgnNavigatorFileOpenEvent.APPLICATION, 
		                DgnNavigatorViewOpenEvent.APPLICATION, 
		                MultiSelectedEvent.APPLICATION
		                };
                return m_appTypes;
            }
            }

        /// <summary>
        /// Save the current view attributes as defaultViewInfo in namedviewcontrol. 
        /// The saved view info are used when user choose one node in Views treeview.
        /// After saving the current view info, user can retrieve the saved one by calling the RestoreViewInfo method.
        /// </summary>
        public void SaveViewInfo ()
            {
            DgnNavigatorPanel panel = DgnNavigatorPanel;
            if (null == panel)
                return;

            panel.SaveViewInfo ();
            }

        /// <summary>
        /// This method restores the saved view info and resets the ui accordingly.
        /// </summary>
        public void RestoreViewInfo ()
            {
            DgnNavigatorPanel panel = DgnNavigatorPanel;
            if (null == panel)
                return;

            panel.RestoreViewInfo ();
            }
        
        /// <summary>
        /// Sets the viewport's background color.
        /// </summary>
        /// <param name="red">The red value to use for the background color.</param>
        /// <param name="green">The green value to use for the background color.</param>
        /// <param name="blue">The blue value to use for the background color.</param>
        public void SetBackgroundColor(int red, int green, int blue)
            {
            DgnNavigatorPanel panel = DgnNavigatorPanel;
            if (null == panel)
                return;
            
            panel.SetBackgroundColor (red, green, blue);
            }

        /// <summary>
        /// Set a view attribute, which we can use to override default settings. Examples of these settings are Transparency and UV Grid.
        /// </summary>
        /// <param name="vfOverrides">Object containing the attribute to be overridden.</param>
        public void SetViewFlagOverrides(IViewFlagOverrides vfOverrides)
            {
            DgnNavigatorPanel panel = DgnNavigatorPanel;
            if (null == panel)
                return;
            
            panel.SetViewFlagOverrides (vfOverrides);
            }

        /// <summary>
        /// Resets all the view overrides to their default.
        /// </summary>
        public void RemoveViewFlagOverrides()
            {
            DgnNavigatorPanel panel = DgnNavigatorPanel;
            if (null == panel)
                return;
            
            panel.RemoveViewFlagOverrides ();
            }

        /// <summary>
        /// Control whether we want to show the tabs, which contain Model and/or Views with the DgnFile.
        /// </summary>
        /// <param name="show">set to false if you do not wish to see the models and views tabs.</param>
        public void ShowViewTabs(bool show)
            {
            DgnModelViewerPanel panel = FindViewerPanel ();
            if (null== panel)
                return;
            
            panel.ShowModelTab = show;
            }

        /// <summary>
        /// Control whether we want to show the Models tab, which contain Models within the DgnFile.
        /// </summary>
        /// <param name="show">set to false if you do not wish to see the Models tab.</param>
        public void ShowModelsTab(bool show)
            {
            // Show only adds the tab when it is missing. Hide always calls RemoveSubPanel.
            if (show && (m_navigationTabControl.Contains (m_modelPanel)))
                return;

            if (show)
                m_navigationTabControl.AddSubPanel (m_modelPanel);
            else
                m_navigationTabControl.RemoveSubPanel (m_modelPanel);
            }

        /// <summary>
        /// Control whether we want to show the Views tab, which contain Views within the DgnFile.
        /// </summary>
        /// <param name="show">set to true if you wish to see the Views tab.</param>
        public void ShowViewsTab(bool show)
            {
            if (show && (m_navigationTabControl.Contains (m_namedViewPanel)))
                return;
            
            if (show)
                m_navigationTabControl.AddSubPanel (m_namedViewPanel);
            else
                m_navigationTabControl.RemoveSubPanel (m_namedViewPanel);
            }

        /// <summary>
        /// Control whether we want to show the Items tab, which contain Items within the DgnFile.
        /// </summary>
        /// <param name="show">set to true if you wish to see the Items tab.</param>
        public void ShowItemsTab(bool show)
            {
            if (show && (m_navigationTabControl.Contains (m_itemsPanel)))
                return;

            if (show)
                m_navigationTabControl.AddSubPanel (m_itemsPanel);
            else
                m_navigationTabControl.RemoveSubPanel (m_itemsPanel);
            }

        /// <summary>
        /// Fetches the current viewImage.
        /// </summary>
        /// <returns>
        /// An IntPtr for the Win32 HANDLE of the allocated bitmap. 
        /// The caller of this routine takes ownership of the bitmap and is thus responsible for freeing the resource 
        /// it by calling the ::DeleteObject() Win32 API when it is no longer needed 
        /// (or inserting it into a GDI region or some interface like System.Drawing.Bitmap.FromHbitmap() that takes 
        /// ownership of the resource).
        /// </returns>
        public System.IntPtr GetViewImage()
            {
            DgnModelViewerPanel panel = FindViewerPanel ();
            if (null == panel)
                return System.IntPtr.Zero;

            return panel.GetViewImage();
            }

        /// <summary>
        /// Sets the active details tab panel.
        /// </summary>
        /// <param name="name">Control name.</param>
        public void SetActiveTab(string name)
            {
            Control control = m_panelDetails.Controls[name];
            if (control == null)
                return;

            // hide others
            foreach (Control c in m_panelDetails.Controls)
                {
                if (c.Name != name)
                    {
                    // Hiding the visible Items content here clears m_openDetailsPanel, so later
                    // selections do not reopen it automatically.
                    if (c.Name == m_contentControl.Name && c.Visible)
                        m_openDetailsPanel = false;

                    c.Visible = false;
                    }
                }

            // show given control
            m_panelDetails.Text = control.Text;
            control.Visible = true;
            m_panelDetails.Expand = true;
            m_panelDetails.Visible = true;

            foreach (ToolStripButton tsb in m_toolStripDetails.Items)
                tsb.Checked = tsb.Name == name;
            }  

        /// <summary>
        /// Sets the active details tab panel.
        /// </summary>
        /// <param name="control">The control to set active and make visible.</param>
        public void SetActiveTab(Control control)
            {
            SetActiveTab (control.Name);
            }

        /// <summary>
        /// Method to handle all events the control is listening to. Through this function all event handling 
        /// from datatables, tree, grid and chart controls are currently directed.
        /// </summary>
        /// <param name="application">application name.</param>
        /// <param name="hookCode">hook code of the event.</param>
        /// <param name="args">event information.</param>
        /// <param name="returnCode">return code.</param>
        /// <returns>true if processed.</returns>
        public virtual bool EventCallback(string application, int hookCode, object args, ref int returnCode)
            {
            if (application == DgnNavigatorFileOpenEvent.APPLICATION)
                {
                DgnNavigatorFileOpenEvent evt = (DgnNavigatorFileOpenEvent)args;
                bool oldShow = m_showProgress;
                m_showProgress = evt.ShowProgress;
                
                if (!String.IsNullOrEmpty (evt.FileName))
                    {
                    // While this flag is set, ClearNotificationMessages refuses to clear, so
                    // warnings raised by the base file survive the overlay open.
                    m_openingOverlay = true;
                    // Change the default view in namedView for the parent model to view of the master model.  At this time, AMv8_MarkupManagerSession::SetActiveDgnFile has already set the origin of the active model.
                    DgnModel activeModel = Markup.GetActiveModel ();
                    IntPtr defaultViewInfo = m_namedViewPanel.GetDefaultViewInfo (activeModel.GetNative ());
                    
                    // Now open the overlay model
                    DgnPath = evt.FileName;
                    activeModel = Markup.GetActiveModel ();

                    // Set the default view in namedView for the model of overlay file
                    DgnModel overlayModel = Markup.GetOverlayModelForMarkup (activeModel);
                    m_namedViewPanel.SetDefaultViewInfo (overlayModel.GetNative (), defaultViewInfo);
                    m_openingOverlay = false;
                    }
                
                // Restores the progress setting the event overrode for this one open.
                m_showProgress = oldShow;
                return true;
                }
            else if (application == DgnNavigatorViewOpenEvent.APPLICATION)
                {
                // treat the open view event similar to the user double-clicking in the project explorer.
                if (m_itemsPanel.ItemsTree.ActiveTreeDefinition != null)
                    {
                    // The details panel flag is cleared while the old search nodes are removed and
                    // the previous selection is re-applied, so re-selecting does not switch the
                    // details tab.
                    bool oldShow = m_openDetailsPanel;
                    m_openDetailsPanel = false;
                    NavigationControl navigationControl = m_itemsPanel.ItemsTree.ActiveTreeDefinition.NavigationTreeControl;
                    IEnumerable<AUIDisplayItem> selectedDisplayItems = navigationControl.SelectedDisplayItems;
                    navigationControl.RemoveSearchNodesForConnection (m_connection, true, true);
                    navigationControl.SelectNodes (m_connection, selectedDisplayItems);
                    m_openDetailsPanel = oldShow;
                    }
                
                return true;
                }
            else if ((application == MultiSelectedEvent.APPLICATION) && (hookCode == KeyMultiSelectedEvent.EVENTCODE))
                {
                KeyMultiSelectedEvent keySelectedEvent = (KeyMultiSelectedEvent) args;
                // Only selections from the navigation tree, the viewport panel or the content
                // control are handled. Any other source returns false.
                if (!(keySelectedEvent.Source is NavigationControl) &&
                    !(keySelectedEvent.Source is DgnNavigatorPanel) &&
                    !(keySelectedEvent.Source is ContentControl))
                    {                   
                    return false;
                    }

                if (keySelectedEvent.Source is DgnNavigatorPanel)
                    {
                    DgnNavigatorPanel panel = (DgnNavigatorPanel)keySelectedEvent.Source;
                    // The selection node is selected in the tree only when the viewport is neither
                    // isolating nor zooming.
                    EnsureSelectionNodeIsCreated (keySelectedEvent.SelectionControl.SelectedDisplayItems, !panel.Isolate && !panel.Zoom);
                    }

                // Switch to details tab if a search node is selected in tree.
                if (!m_openDetailsPanel && keySelectedEvent.SelectionControl is NavigationControl && 1 == keySelectedEvent.SelectionControl.SelectedDisplayItemsCount)
                    {
                    IEnumerable<AUIDisplayItem> selectedDisplayItems = keySelectedEvent.SelectionControl.SelectedDisplayItems;
                    foreach (AUIDisplayItem displayItem in selectedDisplayItems)
                        {
                        if (!(displayItem is SearchNavNode) || null != ((SearchNavNode)displayItem).ExtendedData.GetValueAs<CustomAdhocQueryNodeData> ("ConfigurableNavigationProviderCustomAdhocQuery", null))
                            return false;
                        
                        break;
                        }

                    SetActiveTab ("ContentControl");
                    }

                // Events from another session or event hub are ignored. This check runs after the
                // tab switch above, so that switch can happen for foreign events too.
                if (keySelectedEvent.Session != m_session)
                    return false;
                if (keySelectedEvent.EventHub != m_eventhub)
                    return false;
                
                if (keySelectedEvent.Source is DgnNavigatorPanel)
                    {
                    DgnNavigatorPanel panel = (DgnNavigatorPanel)keySelectedEvent.Source;
                    OnElementsSelected (panel.SelectedElements);

                    IEnumerable<AUIDisplayItem> selectedDisplayItems = keySelectedEvent.SelectionControl.SelectedDisplayItems;
                    OnInstancesSelected (selectedDisplayItems);

                    return true;
                    }

                // Check whether we have an items node selected.
                if (null == m_itemsPanel.ItemsTree.ContentControl.BaseNode)
                    return false;

                if (m_openDetailsPanel && !m_itemsPanel.RestoringSelection)
                    SetActiveTab ("ContentControl");
                }

            return false;
            }


        /// <summary>
        /// Save a dgn to a new file/location.
        /// A Save As dialog to specify the new file/location.
        /// If saveAs flag is on or current filename is temporary, a Save As dialog to specify a new filename/location is displayed.
        /// </summary>
        /// <param name="saveAs">Set to true to force a Save As dialog.</param>
        /// <returns>False if the Save As was cancelled or failed, otherwise true.</returns>
        public virtual bool Save(bool saveAs)
            {
            if (saveAs || IsTemporaryFile)
                {
                SaveFileDialog saveFileDialog = new SaveFileDialog ();
                saveFileDialog.Filter = m_resourceManager.GetString ("SaveDialog_DesignFiles") + "|" + "*.dgn" + "|" + m_resourceManager.GetString ("SaveDialog_AllFiles") + "|" + "*.*";
                saveFileDialog.FileName = Path.GetFileName (SaveLocation);
    
                if (saveFileDialog.ShowDialog () != DialogResult.OK)
                    return false;

                if (SaveLocation != saveFileDialog.FileName)
                    {
                    DgnFileStatus status = DgnFileStatus.Success;
                    DgnDocument newDgnDoc = DgnDocument.CreateForNewFile (out status, saveFileDialog.FileName, null, DEFDGNFILE_ID, Path.GetFileName (saveFileDialog.FileName), DgnDocument.CreateOption.Fail);
                    // Only AccessViolation is reported to the user. Any other status goes on to
                    // the save when a new document was created.
                    if ((int)DgnFileStatus.AccessViolation == (int) status)
                        {
                        MessageBox.Show (m_resourceManager.GetString ("ErrorMessage_AccessViolation"), m_resourceManager.GetString ("Information"), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        return false;
                        }

                    if (null == newDgnDoc)
                        return false;

                    DgnRepositoryConnection dgnConnection = null;
                    if (!NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom (m_connection, out dgnConnection)) // return null if the specified connection is not a DgnRepositoryConnection.
                        return false;

                    // Save the dgn file to the new file/location.
                    dgnConnection.DgnFile.DoSaveAs (newDgnDoc, (Bentley.DgnPlatformNET.DgnFileFormatType) 2, false, false);

                    // Tell markup control about the renamed markup file.
                    if (null != m_markupControl)
                        m_markupControl.ChangeMarkupsFile(SaveLocation, saveFileDialog.FileName);

                    SaveLocation = saveFileDialog.FileName;
                    }
                }
            
            DoSave ();
            return true;
            }

        /// <summary>
        /// Saves the changes of the current dgn file.
        /// </summary>
        /// <returns>True is save done.</returns>
        public bool DoSave ()
            {
            DgnRepositoryConnection dgnConnection = null;

            if (!NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom (m_connection, out dgnConnection))
                return false;
            
            // Make sure the markup raster is updated in the design file before it is saved to disk.
            Markup.RenderMarkupRasterAndSaveToDgn();

            // Save the dgn file.  This saves the markups if using the disk saver.
            StatusInt status = dgnConnection.DgnFile.ProcessChanges (DgnSaveReason.SaveDialogToolOk, 0.0);
            if (StatusInt.Success != status)
                return false;

            return true;
            }

        /// <summary>
        /// Gets the business key associated with the Item instance with the provided ECInstanceId
        /// </summary>
        /// <param name="instanceId">ECInstanceId of the Item instance</param>
        /// <returns></returns>
        public string GetBusinessKeyFromInstance (String instanceId)
            {            
            DgnNavigatorPanel m_dgnPanel = DgnNavigatorPanel;
            if (null == m_dgnPanel)
                return String.Empty;

            return m_dgnPanel.GetBusinessKeyFromInstance (instanceId);


            }


        /// <summary>
        /// Method to find the instances of the given class whose properties have the given values.
        /// </summary>
        /// <param name="schemaName">schema name.</param>
        /// <param name="className">class name.</param>
        /// <param name="propertyNames">list of property names.</param>
        /// <param name="propertyValues">list of property values, this list should have the same length as the propertyNames list.</param>
        /// <returns>the found instances, or null when there is no viewport.</returns>
        public System.Array FindInstances (String schemaName, String className, System.Array propertyNames, System.Array propertyValues)
            {
            DgnNavigatorPanel panel = DgnNavigatorPanel;
            return panel == null ? null : panel.FindInstances(schemaName, className, propertyNames, propertyValues);
            }

        /// <summary>
        /// Gets/Sets the color to use to highlight elements.
        /// This should be a color-code and must be unique in the color-table.
        /// </summary>
        public int HiliteColor
            {
            get { return DgnNavigatorPanel == null ? 0 : (int) DgnNavigatorPanel.HiliteColor; }
            // The panel stores the colour as uint. The value is cast in both directions, and 0 is
            // returned without a viewport.
            set { if(DgnNavigatorPanel != null) DgnNavigatorPanel.HiliteColor = (uint) value; }
            }

        #region Events

        /// <summary>
        /// The ElementsSelected event occurs when a user selects an element with the mouse in the viewport.
        /// </summary>
        public event EventHandler<ElementsSelectedEventArgs> ElementsSelected;

        /// <summary>
        /// The InstancesSelected event occurs when the user selects elements in the viewport.
        /// </summary>
        public event EventHandler<InstancesSelectedEventArgs> InstancesSelected;
        
        ///<summary>
        /// The FileOpened event occurs when a file has been opened and is ready to be viewed.
        /// </summary>
        public event EventHandler<EventArgs> FileOpened;

        /// <summary>
        /// The PreGraphicsViewDisplay event occurs when a file has been opened and the model is ready to be viewed, but before the status scale is shown and fit to view is called.
        /// This event should be handled in order to disable fit to view on the initial file open in special circumstances like status scale.
        /// </summary>
        public event EventHandler<PreGraphicsViewDisplayEventArgs> PreGraphicsViewDisplay;

        protected virtual void OnElementsSelected (System.Collections.ArrayList elements)
            {
            if (null != ElementsSelected)
                ElementsSelected (this, new ElementsSelectedEventArgs (elements));
            }

        public String SerializeInstance (String instanceId)
            {
            DgnNavigatorPanel panel = DgnNavigatorPanel;
            if (null == panel)
                return null;
            
            return panel.SerializeInstance (instanceId);
            }

        protected virtual void OnInstancesSelected (IEnumerable<AUIDisplayItem> instances)
            {
            if (null != InstancesSelected)
                InstancesSelected (this, new InstancesSelectedEventArgs (instances));
            }

        protected virtual void OnPreGraphicsViewDisplay (bool cancelFitView)
            {
            if (null != PreGraphicsViewDisplay)
                {
                PreGraphicsViewDisplayEventArgs args = new PreGraphicsViewDisplayEventArgs ();
                args.CancelFitView = cancelFitView;
                PreGraphicsViewDisplay (this, args);
                // A handler may change CancelFitView. Only a true result sets
                // SuppressInitialFitView, and false never clears an earlier true.
                cancelFitView = args.CancelFitView;
                }

            if (cancelFitView && null != DgnNavigatorPanel)
                DgnNavigatorPanel.SuppressInitialFitView = cancelFitView;
            }

        /// <summary>
        /// Raises the Paint event
        /// </summary>
        /// <param name="e">PaintEventArgs that contains the event data                 /// </param>
        protected override void OnPaint (PaintEventArgs e)
            {
            base.OnPaint (e);

            if (IsError ())
                {
	                {
	                Size errorImageSize = new Size (16, 16);
	                int offset = 15;
	                // Example: a 700x500 client area gives rect (15,15,670,485). The text starts
	                // at x=35 (15 + 16 icon + 4 gap) with width 650.
	                Rectangle rect = new Rectangle (offset, offset, this.ClientRectangle.Width - (offset * 2), this.ClientRectangle.Height - offset);
	                e.Graphics.DrawIcon (SystemIcons.Error, new Rectangle (rect.Left, rect.Top, errorImageSize.Width, errorImageSize.Height));
	                using (Font f = new Font (SystemFonts.DialogFont, FontStyle.Bold))
	                    {
	                    using (SolidBrush brush = new SolidBrush (Color.Red))
	                        e.Graphics.DrawString (ErrorMessage, f, brush, new Rectangle (rect.Left + (errorImageSize.Width + 4), rect.Top, rect.Width - (errorImageSize.Width + 4), rect.Height));
	                    }
	                }
                }
            }
        #endregion Events

        public string ErrorMessage
            {
            get
                {
                return m_errorMessage;
                }
            }

        /// <summary>
        /// Check whether there is an error.
        /// </summary>
        /// <returns>True when there is an error and the error message is not empty.</returns>
        public bool IsError ()
            {
            return !String.IsNullOrEmpty (m_errorMessage);
            }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose (bool disposing)
            {
            // The view host is reset and the markup controller released before base.Dispose. The
            // connection and the session are closed after it.
            if (disposing)
                {
                DgnViewHost dgnHost = DgnNavigatorContentGroupRenderer.DgnHost as DgnViewHost;
                if (null != dgnHost)
                    dgnHost.Reset();

                if (components != null)
                    {
                    components.Dispose ();
                    }
                
                if (null != m_markupController)
                    {
                    m_markupController.Dispose ();
                    m_markupController = null;
                    }

                EventHookManager.UnregisterEventHook (this);
                }

            base.Dispose (disposing);

            if (disposing)
                {
                if (m_connection != null)
                    RepositoryConnectionServiceFactory.GetService ().Close (m_connection, null);

                if (null != m_session)
                    {
                    // A session passed in by the caller stays open. Only the two entries the
                    // constructor added to it are removed.
                    if (!m_externallyManagedSession)
                        SessionManager.CloseSession(m_session);
                    else
                        {
                        m_session.Remove ("RepositoryOpenProgressAccessor");
                        m_session.Remove ("StatusControlAccessor");
                        }
                    }
                }
            
            if ( null != TempFolder)
               Directory.Delete (TempFolder, true);
            }
        
        internal void SetErrorMessage (string errorMessage)
            {
            m_errorMessage = errorMessage;

            // Check if there are message and hide MessageControl.
            if (IsError ())
                {
                // The container is hidden so the error painted by OnPaint shows. The DgnPath
                // setter makes it visible again.
                toolStripContainer1.Hide ();
                }
            this.Invalidate ();
            }
        
        internal void ClearErrorMessage ()
            {
            SetErrorMessage (String.Empty);
            }

        private void RemoveTab (Control control)
            {
            foreach (ToolStripButton b in m_toolStripDetails.Items)
                {
                if (b.Tag == control)
                    {
                    m_toolStripDetails.Items.Remove (b);
                    // The handler is detached before the button is disposed. Only the first button
                    // tagged with the control is removed.
                    b.Click -= new EventHandler (ToolStripButton_Click);
                    b.Dispose ();
                    break;
                    }
                }
            }
        
        private void EnsureSelectionNodeIsCreated (IEnumerable<AUIDisplayItem> selectedDisplayItems, bool select)
            {
            if ((null == m_connection) || (null == m_itemsPanel.ItemsTree.ActiveTreeDefinition))
                return;

            if (!IsItemsTabActive)
                return;

            List<ECKey> searchInstances = new List<ECKey> ();
            string eventType;
            // Only display items typed "ECInstance_Item" go into the selection query. Other items
            // are skipped.
            foreach (AUIDisplayItem displayItem in selectedDisplayItems)
                {
                if (!NamedValueAccessor<StandardDisplayItemType, string>.TryGetFrom (displayItem.ExtendedData, out eventType) || (eventType != "ECInstance_Item"))
                    continue;
                
                searchInstances.Add ((ECKey) displayItem.Key);
                }

            ECQuery query = QueryHelper.CreateQuery (PersistenceServiceFactory.GetService().GetSchemaContext (m_connection), false, searchInstances.ToArray ());

            // The caller's suppression state is saved and restored in the finally block, so nested
            // callers keep their own setting.
            bool isRefreshSuppressed = m_contentControl.SuppressRefreshCalls;
            m_contentControl.SuppressRefreshCalls = true;
            CustomAdhocQueryNodeData selectionQueryNode = null;
            try
                {
                // When no query comes back, no selection node is added. The clean-up below then
                // removes every earlier custom query node.
                if (null != query)
                    {
                    selectionQueryNode = ConfigurableNavigationProvider.AddNewCustomQueryNode (m_connection, m_resourceManager.GetString ("Label_SelectionNode"), "IMAGE_SELECTION", query, true, m_contentControl.ExtendedParameters);
                    m_itemsPanel.ItemsTree.ActiveTreeDefinition.NavigationTreeControl.Expand (m_connection, selectionQueryNode.Node);
                    if (select)
                        {
                        TreeNodeSelectEvent selectEvent = new TreeNodeSelectEvent (m_connection, selectionQueryNode.Node);
                        selectEvent.Trigger (false);
                        }
                    }
                
                // Remove the query nodes that were added before the current selection node.
                List<CustomAdhocQueryNodeData> oldCustomNodeData;
                if (m_contentControl.ExtendedParameters.TryGetValueAs ("ConfigurableNavigationProviderCustomAdhocQuery", out oldCustomNodeData) && null != oldCustomNodeData)
                    {
                    // Earlier query nodes are removed from the front of the list until the new
                    // selection node is reached. The loop only advances because
                    // RemoveCustomQueryNode drops entry 0 from this same list.
                    while (oldCustomNodeData.Count > 0)
                        {
                        if (oldCustomNodeData[0] == selectionQueryNode)
                            break;
                        ConfigurableNavigationProvider.RemoveCustomQueryNode (m_connection, oldCustomNodeData[0], true, m_contentControl.ExtendedParameters);
                        }
                    }
                }
            finally
                {
                m_contentControl.SuppressRefreshCalls = isRefreshSuppressed;
                }
            }

        private void AddTab (Control control, Image image, string toolTip)
            {
            // Control_TextChanged finds the button by the control's name, so each button's Name
            // must equal its control's Name.
            control.TextChanged += new EventHandler (Control_TextChanged);

            ToolStripButton button = new ToolStripButton ();
            button.Name = control.Name;
            button.Text = control.Text;
            button.Image = image;
            button.ImageTransparentColor = System.Drawing.Color.Magenta;
            button.Tag = control;
            button.ToolTipText = toolTip;
            button.Click += new EventHandler (ToolStripButton_Click);
            m_toolStripDetails.Items.Add (button);
            }

        private bool IsItemsTabActive
            {
            get
                {
                TabPage tabPage = m_navigationTabControl.SelectedTab;
                if (null != tabPage && tabPage.Name == m_itemsPanel.Name)
                    return true;

                return false;
                }
            }

        private MessageCenter MessageCenter
            {
            get
                {
                if (null == m_messageCenter)
                    m_messageCenter = new MessageCenter ();

                return m_messageCenter;
                }
            }

        private void CleanupMarkupControl ()
            {
            if (null != m_markupControl)
                {
                m_panelDetails.Controls.Remove (m_markupControl);
                RemoveTab (m_markupControl);
                m_markupControl.Dispose ();
                m_markupControl = null;
                }
            if (null != m_markupController)
                {
                m_markupController.Dispose ();
                m_markupController = null;
                }
            }

        private void CreateMarkupControl ()
            {
            CleanupMarkupControl ();
            if (null == m_connection)
                return;

            DgnRepositoryConnection dgnConnection = null;
            if ((null != m_connection) && !NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom (m_connection, out dgnConnection)) // return null if the specified connection is not a DgnRepositoryConnection.
                return;

            // A markup control exists only for overlay files.
            if (!IsOverlayFile (m_location))
                return;

            m_markupController = new DgnNavigatorMarkupController (m_connection, dgnConnection);
            m_markupControl = new MarkupManagerCoreControl (m_markupController);
            m_markupControl.Name = "Markup";
            // "Markups.Text" is a format string that takes the markup count.
            m_markupControl.Text = String.Format (CultureInfo.CurrentCulture, m_resourceManager.GetString ("Markups.Text"), m_markupController.MarkupInstanceCount);
            m_markupControl.Dock = System.Windows.Forms.DockStyle.Fill;
            m_markupControl.AddButtonToToolStripAtIndex (new DeleteMarkupButton (m_markupController), 0, false, true);
            m_markupControl.AddItemToContextMenuAtIndex (new MarkupDeleteMenuItem (m_markupController), 1);

            m_markupController.MarkupCreatedEvent += HandleMarkupCreated;
            m_markupController.MarkupsBeforeDeleteEvent += HandleMarkupsBeforeDelete;
            m_markupController.MarkupsDeletedEvent += HandleMarkupsDeleted;
            m_markupController.SwitchedToReviewModeEvent += HandleSwitchedToReviewMode;
            m_markupController.OpenMarkupEvent += HandleOpenMarkupEvent;
            m_markupController.MarkupUpdatedEvent += HandleMarkupUpdated;

            m_panelDetails.Controls.Add (m_markupControl);
            AddTab (m_markupControl, (Image) m_resourceManager.GetObject ("Markups.Image"), m_resourceManager.GetString ("ToolTip_Markup"));
            }

        private void HandleMarkupCreated (object sender, string fileName, string markupName)
            {
            RefreshMarkupDialog ();
            }

        private void HandleMarkupsBeforeDelete (object sender, IList<string> fileNames, IList<string> markupNames, ref bool cancel)
            {
            // Deletion is cancelled when there is no controller, when editing is not allowed on
            // the active file, or when the user answers No.
            if (null == m_markupController)
                {
                cancel = true;
                return;
                }
            
            if (!m_markupController.IsMarkupEditingAllowedOnActive ())
                {
                MessageBox.Show (m_resourceManager.GetString ("Markups_DeleteNotAllowed"), m_resourceManager.GetString ("Markups_Delete"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                cancel = true;
                return;
                }
    
            if (DialogResult.No == MessageBox.Show (m_resourceManager.GetString ("Markups_ConfirmDelete"), m_resourceManager.GetString ("Markups_Delete"), MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                cancel = true;
                return;
                }

            // The loop stops at the shorter of the two lists. Only the first active markup model
            // is switched away from before the delete.
            for (int iFirst = 0; iFirst < fileNames.Count && iFirst < markupNames.Count; ++iFirst)
                {
                if (m_markupController.IsMarkupModelActive (fileNames[iFirst], markupNames[iFirst]))
                    {
                    // Open an active view.  We can't delete it if it's open.
                    DgnModelViewerPanel panel = FindViewerPanel ();
                    if (null != panel)
                        {
                        TreeDefinition treeDefinition = m_itemsPanel.ItemsTree.Controller.ActiveTreeDefinition;
                        if (null != treeDefinition)
                            // Clear the tree selection.  Selecting the markup file in the tree screws up the file loading.  We can't re-select the markup file in the tree after we set the active model or the markup model gets stuck as the active model.
                            treeDefinition.NavigationTreeControl.SelectNode (null, null);

                        // Open up the default model (and make it active).
                        panel.SetActiveModel (fileNames[iFirst], m_markupController.GetOverlayModelName (markupNames[iFirst]), true);
                        }

                    break;
                    }
                }
            }
        
        private void HandleMarkupsDeleted (object sender, IList<string> fileNames, IList<string> markupNames)
            {
            RefreshMarkupDialog ();
            }

        private void HandleSwitchedToReviewMode (object sender, string fileName, string markupName)
            {
            RefreshMarkupDialog ();
            }

        private void HandleOpenMarkupEvent (object sender, string fileName, string markupName)
            {
            DgnModelViewerPanel panel = FindViewerPanel ();
            if (null != panel)
                panel.SetActiveModel (fileName, markupName, true);
            }
    
        private void HandleMarkupUpdated (object sender, string fileName, string markupName)
            {
            DgnModelViewerPanel panel = FindViewerPanel ();
            if (null != panel)
                panel.UpdateTabs ();
            }

        private void Control_TextChanged (object sender, EventArgs e)
            {
            Control control = sender as Control;
            m_toolStripDetails.Items[control.Name].Text = control.Text;
            if (m_panelDetails.Expand)
                {
                foreach (Control c in m_panelDetails.Controls)
                    {
                    if (c.Visible)
                        {
                        m_panelDetails.Text = c.Text;
                        break;
                        }
                    }
                }
            }

        private void RefreshMarkupDialog ()
            { 
            DgnModelViewerPanel panel = FindViewerPanel ();
            if (null != panel)
                panel.UpdateTabs ();
            m_markupControl.Text = String.Format (CultureInfo.CurrentCulture, m_resourceManager.GetString ("Markups.Text"), m_markupController.MarkupInstanceCount);
            }

        private void ToolStripButton_Click (object sender, EventArgs e)
            {
            ToolStripButton button = sender as ToolStripButton;
            Control visiblePanel = null;
            foreach (Control c in m_panelDetails.Controls)
                {
                if (c.Visible)
                    {
                    visiblePanel = c;
                    break;
                    }
                }
            // Clicking the button of the tab already showing hides the panel. Any other click
            // shows that tab.
            if (!m_panelDetails.Visible || (null != visiblePanel && visiblePanel.Name != button.Name))
                {
                SetActiveTab (button.Name);
                }
            else
                {
                m_panelDetails.Visible = false;
                }
            }

        private void DetailsPanel_ExpandClick (object sender, EventArgs e)
            {
            m_panelDetails.Visible = m_panelDetails.Expand;
            }

        private void DetailsPanel_VisibleChanged (object sender, EventArgs e)
            {
            Control control = sender as Control;
            if (!control.Visible)
                foreach (ToolStripButton button in m_toolStripDetails.Items)
                    button.Checked = false;
            
            // Hiding the details panel clears m_openDetailsPanel, so selections no longer reopen
            // it.
            if (m_panelDetails.Visible)
                CorrectDetailsPanelHeight ();
            else
                m_openDetailsPanel = false;
            }

        private void ToolStripWarning_Click (object sender, EventArgs e)
            {
            ToolStripDropDownButton statusBarItem = sender as ToolStripDropDownButton;
            Point location;
            Rectangle rectangle = statusBarItem.Bounds;
            location = new Point (rectangle.Left, statusBarItem.Bounds.Bottom);
            MessageCenter.Show (location, m_statusStrip);
            }
        
        private void m_contentControl_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
            {
            // When the viewport panel is added, its handle is passed to the model and view panels
            // and its events are wired. OnPreGraphicsViewDisplay(false) lets handlers cancel the
            // first fit view.
            DgnNavigatorPanel dgnPanel = m_contentControl.FindControlByTypeAndName (e.Control, "DgnViewPort", typeof(DgnNavigatorPanel)) as DgnNavigatorPanel;
            if (null != dgnPanel)
                {
                IntPtr hDgnViewport = (IntPtr) dgnPanel.DgnViewport;
                        
                if (null != m_modelPanel)
                    m_modelPanel.SetViewport (hDgnViewport);
                    
                if (null != m_namedViewPanel)
                    m_namedViewPanel.SetViewport (hDgnViewport);

                dgnPanel.TempFolder = TempFolder;
                dgnPanel.MarkupEnabled = MarkupEnabled;
                dgnPanel.SaveClicked += new EventHandler (SaveClicked);
                dgnPanel.AfterFitView += new EventHandler (AfterFitView);
                dgnPanel.AfterDeleteMarkup += new MultipleMarkupsEventHandler(AfterDeleteMarkup);
                dgnPanel.BeforeDeleteMarkup += new CancelableMultipleMarkupsEventHandler (HandleMarkupsBeforeDelete);
                OnPreGraphicsViewDisplay (false);
                }
            }

        private DgnModelViewerPanel FindViewerPanel ()
            {
            return m_contentControl.FindControlByTypeAndName (this, "DgnViewPortContainer", typeof (DgnModelViewerPanel)) as DgnModelViewerPanel;
            }
                   
        private void AfterFitView (object sender, EventArgs e)
            {
            if (null != m_namedViewPanel)
                m_namedViewPanel.UpdateDefaultViewNode ();
            }
        
        private void AfterDeleteMarkup (object sender, IList<string> markupFiles, IList<string> markupNames)
            {
            if (null != m_markupController)
                m_markupController.NotifyMarkupsDeleted (markupFiles, markupNames);
            }

        private void SaveClicked (object sender, EventArgs e)
            {
            SaveEventArgs sea = (SaveEventArgs) e;
            Save (sea.SaveAs);
            }
        
        private void m_panelView_Resize(object sender, EventArgs e)
            {
            CorrectDetailsPanelHeight ();
            }

        private void CorrectDetailsPanelHeight ()
            {
            // check whether we are visible at all and otherwise don't take any actions to prevent
            // resizing pretty much everything to zero which prevents properly restoring afterwards.
            if (!m_panelDetails.Visible)
                return;

            // A minimized form reports tiny sizes, so resizing is skipped to keep the restore size
            // intact.
            if (null != TopLevelControl && TopLevelControl is Form && FormWindowState.Minimized == (TopLevelControl as Form).WindowState)
                return;
            
            // if all the controls are being disposed all goes bad here.
            if (0 == m_panelView.Height)
                return;
            
            // The details panel is capped to the view height minus the details tool strip and 4
            // pixels. For example, 475 - 25 - 4 = 446.
            int remainingHeight = m_panelView.Height - m_toolStripDetails.Height - 4;

            // A collapsed panel is measured by its restore height, so it cannot expand past the
            // limit.
            int heightToCheck = m_panelDetails.Expand ? m_panelDetails.Height : m_panelDetails.RestoreBounds.Height;

            if (heightToCheck > remainingHeight)
                m_panelDetails.MaximumSize = new Size (0, remainingHeight);
            else
                m_panelDetails.MaximumSize = Size.Empty;
            }

        private void m_navigationTabControl_SelectedIndexChanged(object sender, EventArgs e)
            {
            DgnModelViewerPanel panel = FindViewerPanel ();
            if (null != panel)
                EnsureSelectionNodeIsCreated (panel.ViewPanel.SelectedDisplayItems, !panel.ViewPanel.Isolate && !panel.ViewPanel.Zoom);
            }

        private SearchBox GetSearchBox (Control control)
            {
            ToolStripContainer toolStripContainer = control as ToolStripContainer;
            if (null != toolStripContainer)
                {
                // The first search box found in a top tool strip is returned. Otherwise child
                // controls are searched depth-first.
                foreach (ToolStrip toolStrip in toolStripContainer.TopToolStripPanel.Controls)
                    {
                    if ((null != toolStrip) && (null != toolStrip.Items))
                        {
                        foreach (ToolStripItem toolStripItem in toolStrip.Items)
                            {
                            ToolStripControlHost toolStripControlHost = toolStripItem as ToolStripControlHost;
                            if (null != toolStripControlHost)
                                {
                                SearchBox searchBox = toolStripControlHost.Control as SearchBox;
                                if (null != searchBox)
                                    return searchBox;
                                }
                            }
                        }
                    }
                }

            // look in child controls recursively.
            foreach (Control control1 in control.Controls)
                {
                SearchBox searchBox = GetSearchBox (control1);
                if (null != searchBox)
                    return searchBox;
                }

            return null;
            }

        private void EnableSearch (bool enable)
            {
            SearchBox searchBox = GetSearchBox (m_panelDgnDisplay);
            if (null != searchBox)
                searchBox.Visible = enable;
            }

        /// <summary>
        /// Set the StatusControl string. For example, "Ready" or "Running". Inherits from IStatusControl.
        /// </summary>
        public string StatusControlMessage
            {
            set 
                {
                m_toolStripStatusLabel.Text = value; 
                // Setting a message shows the status bar, unless AlwaysHideStatusBar is set.
                StatusControlVisible = true;
                }
            get
                {
                return m_toolStripStatusLabel.Text;
                }
            }

        /// <summary>
        /// Add a notification message
        /// </summary>
        public void AddNotificationMessage (string message)
            {
            if (String.IsNullOrEmpty (message))
                return;

            m_toolStripStatusWarning.Visible = true;
            MessageCenter.MessageControl.AddMessage (message);
            }

        /// <summary>
        /// Add a notification message
        /// </summary>
        public void AddNotificationMessage (NotifyMessageDetails messageDetails)
            {
            if (messageDetails == null)
                return;

            m_toolStripStatusWarning.Visible = true;
            MessageCenter.MessageControl.AddMessage (messageDetails);
            }

        /// <summary>
        /// Clear all the notification message
        /// </summary>
        /// <returns>for internal use</returns>
        public bool ClearNotificationMessages ()
            {
            // Returns false and keeps the messages while an overlay is opening.
            if (m_openingOverlay)
                return false;

            m_toolStripStatusWarning.Visible = false;
            MessageCenter.MessageControl.ClearMessages ();
            return true;
            }
      
            //The Status visible property
        public bool StatusControlVisible
            {
            set
                {
                if(!AlwaysHideStatusBar)
                    m_statusStrip.Visible = value;
                }
            get
                {
                return m_statusStrip.Visible;
                }
            }

        /// <summary>
        /// Start the ProgressMeterWrapper, use this to start an indeterminate Windows Progress DialogBox
        /// </summary>
        /// <param name="showCompletionSteps"> show the completion Steps</param>
        public void StartProgress (bool showCompletionSteps)
            {
            // Only one progress meter exists at a time. When the indicator is hidden none is
            // created, so SetLabel and SetProgress do nothing.
            if (null != m_progressMeterWrapper)
                return;

            if (m_hideProgressIndicator)
                return;

            m_progressMeterWrapper = DgnProgressMeterWrapper.Create (this.Handle, m_resourceManager.GetString ("Text_FileOpenProgressWindowTitle"));
            if (null != m_progressMeterWrapper )
                m_progressMeterWrapper.SetCurrentTaskName( m_resourceManager.GetString("Text_FileOpenBaseTaskName"));
            }

        /// <summary>
        /// Stop the ProgressMeterWrapper after use
        /// </summary>
        public void StopProgress ()
            {
            if (null == m_progressMeterWrapper)
                return;

            m_progressMeterWrapper.Dispose ();
            m_progressMeterWrapper = null;
            }

        /// <summary>
        /// Set the comment for the current task for the ProgressMeterWrapper
        /// works for only indeterminate progress dialogs
        /// </summary>
        /// <param name="comment">The comment to display for the current task</param>
        public void SetLabel (string comment)
            {
            if (null == m_progressMeterWrapper)
                return;

            m_progressMeterWrapper.SetCurrentTaskName (comment);
            }
             
        /// <summary>
        /// SetProgress updates the Progress dialox
        /// works for only indeterminate progress dialogs
        /// as defined by the ProgressMeter Types
        /// </summary>
        /// <param name="fractionComplete"> Fraction Complete of the current task</param>
        public void SetProgress (double fractionComplete)
            {
            if (null == m_progressMeterWrapper)
                return;

            m_progressMeterWrapper.UpdateTaskProgress ();
            }
        
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
            {
            this.m_resourceManager = new System.Resources.ResourceManager("DgnNavigatorControl", System.Reflection.Assembly.GetAssembly(typeof(DgnNavigatorControl)));
            this.m_statusStrip = new System.Windows.Forms.StatusStrip();
            this.m_toolStripStatusWarning = new System.Windows.Forms.ToolStripDropDownButton();
            this.m_toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.m_toolStripDetails = new System.Windows.Forms.ToolStrip();
            this.m_splitContainer = new Bentley.UI.Controls.WinForms.PanelFramework.Splitter();
            this.m_panelDgnDisplay = new System.Windows.Forms.Panel();
            this.m_splitterDisplay = new Bentley.UI.Controls.WinForms.PanelFramework.Splitter();
            this.m_panelView = new System.Windows.Forms.Panel();
            this.m_panelDetails = new Bentley.UI.Controls.WinForms.PanelFramework.Panel();
            this.m_panelExplorer = new Bentley.UI.Controls.WinForms.PanelFramework.Panel();
            this.m_navigationTabControl = new Bentley.UI.Controls.WinForms.TabControlEx(false);
            this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.m_panelView.SuspendLayout();
            this.m_panelExplorer.SuspendLayout();
            this.m_panelDetails.SuspendLayout();
            this.m_panelDgnDisplay.SuspendLayout();
            this.m_toolStripDetails.SuspendLayout();
            this.m_statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.m_statusStrip);
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.m_panelView);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.m_toolStripDetails);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.m_splitContainer);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.m_panelExplorer);
            this.toolStripContainer1.ContentPanel.Padding = new System.Windows.Forms.Padding(4);
            this.toolStripContainer1.ContentPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(891, 483);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(891, 508);
            this.toolStripContainer1.TabIndex = 1;
            // 
            // m_panelView
            // 
            this.m_panelView.BackColor = System.Drawing.Color.Transparent;
            this.m_panelView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_panelView.Controls.Add(this.m_panelDgnDisplay);
            this.m_panelView.Controls.Add(this.m_splitterDisplay);
            this.m_panelView.Controls.Add(this.m_panelDetails);
            this.m_panelView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_panelView.Location = new System.Drawing.Point(207, 4);
            this.m_panelView.Name = "m_panelView";
            this.m_panelView.Size = new System.Drawing.Size(680, 475);
            this.m_panelView.TabIndex = 4;
            this.m_panelView.Resize += new System.EventHandler(this.m_panelView_Resize);
            // 
            // m_toolStripDetails
            // 
            this.m_toolStripDetails.BackColor = System.Drawing.Color.Transparent;
            this.m_toolStripDetails.CanOverflow = false;
            this.m_toolStripDetails.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_toolStripDetails.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStripDetails.Location = new System.Drawing.Point(203, 420);
            this.m_toolStripDetails.Name = "m_toolStripDetails";
            this.m_toolStripDetails.ShowItemToolTips = true;
            this.m_toolStripDetails.Size = new System.Drawing.Size(586, 25);
            this.m_toolStripDetails.TabIndex = 2;
            // 
            // m_panelDgnDisplay
            // 
            this.m_panelDgnDisplay.BackColor = System.Drawing.Color.Transparent;
            this.m_panelDgnDisplay.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_panelDgnDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_panelDgnDisplay.Location = new System.Drawing.Point(0, 0);
            this.m_panelDgnDisplay.Name = "m_panelDgnDisplay";
            this.m_panelDgnDisplay.Size = new System.Drawing.Size(677, 326);
            this.m_panelDgnDisplay.TabIndex = 5;
            // 
            // m_splitContainer
            // 
            this.m_splitContainer.BackColor = System.Drawing.Color.Transparent;
            this.m_splitContainer.Location = new System.Drawing.Point(204, 4);
            this.m_splitContainer.Name = "m_splitterExplorer";
            this.m_splitContainer.Size = new System.Drawing.Size(3, 475);
            this.m_splitContainer.TabIndex = 1;
            this.m_splitContainer.TabStop = false;
            // 
            // m_navigationTabControl
            // 
            this.m_navigationTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // m_panelExplorer
            // 
            this.m_panelExplorer.AssociatedSplitter = this.m_splitContainer;
            this.m_panelExplorer.BackColor = System.Drawing.Color.Transparent;
            this.m_panelExplorer.CaptionBarClickStyle = Bentley.UI.Controls.WinForms.PanelFramework.CaptionBarClickStyle.None;
            this.m_panelExplorer.CaptionFont = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Bold);
            this.m_panelExplorer.CaptionHeight = 27;
            this.m_panelExplorer.Controls.Add(this.m_navigationTabControl);
            this.m_panelExplorer.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_panelExplorer.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_panelExplorer.Image = null;
            this.m_panelExplorer.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.m_panelExplorer.Location = new System.Drawing.Point(4, 4);
            this.m_panelExplorer.MinimumSize = new System.Drawing.Size(27, 27);
            this.m_panelExplorer.Name = "m_panelExplorer";
            this.m_panelExplorer.Padding = new System.Windows.Forms.Padding(5);
            this.m_panelExplorer.PanelStyle = Bentley.UI.Controls.WinForms.PanelFramework.PanelStyle.Default;
            this.m_panelExplorer.ShowExpandIcon = true;
            this.m_panelExplorer.ShowTransparentBackground = false;
            this.m_panelExplorer.Size = new System.Drawing.Size(275, 475);
            this.m_panelExplorer.TabIndex = 0;
            this.m_panelExplorer.Text = m_resourceManager.GetString("Title_ProjectExplorer");
            this.m_panelExplorer.ToolTipTextCloseIcon = "close panel1";
            this.m_panelExplorer.ToolTipTextExpandIconPanelCollapsed = m_resourceManager.GetString("ToolTip_Expand");
            this.m_panelExplorer.ToolTipTextExpandIconPanelExpanded = m_resourceManager.GetString("ToolTip_Collapse");
            // 
            // m_splitterDisplay
            // 
            this.m_splitterDisplay.BackColor = System.Drawing.Color.Transparent;
            this.m_splitterDisplay.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_splitterDisplay.Location = new System.Drawing.Point(0, 325);
            this.m_splitterDisplay.Name = "splitterPanel5";
            this.m_splitterDisplay.Size = new System.Drawing.Size(677, 3);
            this.m_splitterDisplay.TabIndex = 3;
            this.m_splitterDisplay.TabStop = false;
            // 
            // m_panelDetails
            // 
            this.m_panelDetails.AssociatedSplitter = this.m_splitterDisplay;
            this.m_panelDetails.BackColor = System.Drawing.Color.Transparent;
            this.m_panelDetails.CaptionBarClickStyle = Bentley.UI.Controls.WinForms.PanelFramework.CaptionBarClickStyle.None;
            this.m_panelDetails.CaptionFont = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Bold);
            this.m_panelDetails.CaptionHeight = 27;
            this.m_panelDetails.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_panelDetails.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_panelDetails.Image = null;
            this.m_panelDetails.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.m_panelDetails.Location = new System.Drawing.Point(0, 328);
            this.m_panelDetails.MinimumSize = new System.Drawing.Size(27, 27);
            this.m_panelDetails.Name = "m_panelDetails";
            this.m_panelDetails.PanelStyle = Bentley.UI.Controls.WinForms.PanelFramework.PanelStyle.Default;
            this.m_panelDetails.ShowCloseIcon = false;
            this.m_panelDetails.ShowExpandIcon = true;
            this.m_panelDetails.ShowTransparentBackground = false;
            this.m_panelDetails.Size = new System.Drawing.Size(678, 225);
            this.m_panelDetails.TabIndex = 2;
            this.m_panelDetails.ToolTipTextExpandIconPanelCollapsed = m_resourceManager.GetString("ToolTip_Expand");
            this.m_panelDetails.ToolTipTextExpandIconPanelExpanded = m_resourceManager.GetString("ToolTip_Collapse");
            this.m_panelDetails.ToolTipTextCloseIcon = m_resourceManager.GetString("ToolTip_Close");
            this.m_panelDetails.Visible = false;
            this.m_panelDetails.ExpandClick += new System.EventHandler<System.EventArgs>(this.DetailsPanel_ExpandClick);
            this.m_panelDetails.VisibleChanged += new System.EventHandler(this.DetailsPanel_VisibleChanged);
            // 
            // m_statusStrip
            // 
            this.m_statusStrip.AutoSize = false;
            this.m_statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_toolStripStatusLabel,
            this.m_toolStripStatusWarning});
            this.m_statusStrip.Location = new System.Drawing.Point(0, 0);
            this.m_statusStrip.Name = "m_statusStrip";
            this.m_statusStrip.Size = new System.Drawing.Size(341, 22);
            this.m_statusStrip.SizingGrip = false;
            this.m_statusStrip.TabIndex = 0;
            // 
            // m_toolStripStatusWarning
            // 
            this.m_toolStripStatusWarning.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.m_toolStripStatusWarning.Image = System.Drawing.SystemIcons.Warning.ToBitmap();
            this.m_toolStripStatusWarning.Name = "m_toolStripStatusWarning";
            this.m_toolStripStatusWarning.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.m_toolStripStatusWarning.Size = new System.Drawing.Size(39, 20);
            this.m_toolStripStatusWarning.Visible = false;
            this.m_toolStripStatusWarning.Click += new System.EventHandler(this.ToolStripWarning_Click);
            // 
            // m_toolStripStatusLabel
            // 
            this.m_toolStripStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.m_toolStripStatusLabel.Name = "m_toolStripStatusLabel";
            this.m_toolStripStatusLabel.Size = new System.Drawing.Size(224, 17);
            this.m_toolStripStatusLabel.Spring = true;
            this.m_toolStripStatusLabel.Text = "";
            this.m_toolStripStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DgnNavigatorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "DgnNavigatorControl";
            this.Size = new System.Drawing.Size(700, 500);
            this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.m_panelView.ResumeLayout(false);
            this.m_panelExplorer.ResumeLayout(false);
            this.m_panelDetails.ResumeLayout(false);
            this.m_panelDgnDisplay.ResumeLayout(false);
            this.m_statusStrip.ResumeLayout(false);
            this.m_statusStrip.PerformLayout();
            this.m_toolStripDetails.ResumeLayout(false);
            this.m_toolStripDetails.PerformLayout();
            this.ResumeLayout(false);

            }
        #endregion    

        }
    }
