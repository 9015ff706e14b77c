namespace Bentley.Windowing
{
    using System;
    using System.Threading;
    using System.Collections;
    using System.IO;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using System.Reflection;
    using System.Text;
    using System.Xml;

    using Bentley.Windowing.Docking;
    using Bentley.General;

    public delegate void ActiveZoneChangedEventHandler(object sender, ActiveZoneChangedEventArgs e);

    /// <summary>Provides the main WindowManager for the application.</summary>
    /// <para>To use the ~WindowManager, an application must call one of
    ///    ~p:Bentley.Windowing.WindowManager.Get() static methods to get a unique
    ///    reference to the ~WindowManager.
    /// </para>
    public class WindowManager : LongLivedMarshalByRefObject, IDisposable
    {
        #region Fields 
        /// <summary>Manages the collection of zones in the application.</summary>
        ZoneCollection             _dockZones;

        /// <summary>The singleton instance of the WindowManager application.</summary>
        private static WindowManager _windowManager;

        /// <summary>Used to easily find the ~WindowManager instance from any location in the program.</summary>
        private static readonly string m_SingletonKey = "Bentley.Windowing.WindowManager.Instance";
        
        /// <summary>The handle of the control being managed by the ~WindowManager.</summary>
        ContainerControl        _mainWindow;
        
        /// <summary>ZoneWindow representing the main window.</summary>
        ZoneWindow              _mainDockZone;

        /// <summary>ZoneWindow representing the screen.</summary>
        ZoneScreen              _screenDockZone;

        /// <summary>ZoneCadBase representing the MicroStation window's top zone.</summary>
        ZoneCadBase             _mzTop;
        /// <summary>ZoneCadBase representing the MicroStation window's left zone.</summary>
        ZoneCadBase             _mzLeft;
        /// <summary>ZoneCadBase representing the MicroStation window's right zone.</summary>
        ZoneCadBase             _mzRight;
        /// <summary>ZoneCadBase representing the MicroStation window's bottom zone.</summary>
        ZoneCadBase             _mzBottom;
        /// <summary>ZoneCadBase representing the MicroStation window's center zone.</summary>
        ZoneCadBase             _mzCenter;
        
        /// <summary>Collection of zones belonging to an application other than MicroStation.</summary>
        ZoneCollection          _extraDockZones;

        /// <summary>ZoneWindow representing the extra document window.</summary>
        ZoneWindow              _extraMainDockZone;
        
        /// <summary>The # ZoneContent zone that is currently active.</summary>
        ZoneContent             _activeZone;

        /// <summary>WindowContentCollection containing all the window content.</summary>
        WindowContentCollection _windows;

        /// <summary>ICadLoader used when running under MicroStation.</summary>
        ICadLoader              _cadLoader;

        /// <summary>ICadWindowLoader used when running under Autocad or MapGuide.</summary>
        ICadWindowLoader        _cadWindowLoader;

        /// <summary>Property tells if currently removing zones from under the CAD application.</summary>
        bool                    _removingFromCad = false;
        /// <summary>Property tells if something is being dragged.</summary>
        bool                    _dragging = false;
        #endregion

        #region Events
        public event ActiveZoneChangedEventHandler ActiveZoneChanged;
        #endregion
        
        #region Properties 
        bool _autoHideSupported = true;
        bool _autoHideFadeSupported = true;
        double _widthResolutionFactor=1;
        double _heightResolutionFactor=1;
               
        /// <summary>
        /// Shared setup for every constructor. The screen zone, window table, extra zone list and
        /// zone info table exist before any CAD or main-window zones are added, so later steps can
        /// assume they are non-null.
        /// </summary>
        private WindowManager() 
        {
            _dockZones = new ZoneCollection();
            _screenDockZone = new ZoneScreen(this);

            _windows = new WindowContentCollection();
            _extraDockZones = new ZoneCollection();
            WindowContent.CreateZoneInfoTable();
        }

        /// <summary>
        /// Standalone mode. Only a Form gets activation hooks, so a plain ContainerControl never
        /// drives panel active status from window focus. The main zone is listed before the screen
        /// zone in the zone collection.
        /// </summary>
        private WindowManager(ContainerControl mainWindow)
            : this()
        {
            if(mainWindow == null)
            {
                throw new ArgumentNullException("mainWindow");
            }
            _mainWindow = mainWindow;
            // new ZoneWindow adds the new object to _dockZones
            Form mainWindowAsForm = _mainWindow as Form;
            if(mainWindowAsForm != null)
            {
                mainWindowAsForm.Activated += new EventHandler(MainWindowActivate);
                mainWindowAsForm.Deactivate += new EventHandler(MainWindowDeactivate);
            }
            _mainDockZone = new ZoneWindow(this, _mainWindow);
            _dockZones.Add(_mainDockZone);
            _dockZones.Add(_screenDockZone);
        }

        /// <summary>Gets the singleton instance of the ~WindowManager.</summary>
        /// <returns>The unique abject for this instance of the ~WindowManager.</returns>
        public static WindowManager Get(ContainerControl mainWindow)
        {
            // Only the first call builds the instance. Later calls return it unchanged, even when
            // they pass a different main window.
            if(_windowManager == null)
            {
                _windowManager = new WindowManager(mainWindow);
            }
            return _windowManager;            
        }
        /// <summary>
        /// The fill control is taken out of the main window's Controls before it is handed to the
        /// main zone, so it has a single parent.
        /// </summary>
        private WindowManager(ContainerControl mainWindow, Control fillControl) : this (mainWindow)
        {
            _mainWindow.Controls.Remove(fillControl);
            _mainDockZone.FillControl = fillControl;
        }

        /// <summary>Gets the singleton instance of the ~WindowManager.</summary>
        /// <returns>The unique abject for this instance of the ~WindowManager.</returns>
        public static WindowManager Get(ContainerControl mainWindow, Control fillControl)
        {
            if(_windowManager == null)
            {
                _windowManager = new WindowManager(mainWindow, fillControl);
            }
            return _windowManager;            
        }

#region CAD specific constructors
        /// <summary>
        /// Loads the named assembly and creates the loader class by name, ignoring case. If the
        /// object implements neither interface, both loaders stay null. Zones are not built here;
        /// InitializeForCad or InitializeCadWindow must be called afterwards.
        /// </summary>
        private WindowManager(string assemblyName, string cadLoaderClassName) : this()
        {
            Assembly asm = Assembly.Load(assemblyName);
            object obj = asm.CreateInstance(cadLoaderClassName, true);
            if (obj is ICadLoader)
            {
                _cadLoader = (ICadLoader)obj;
            }
            else if (obj is ICadWindowLoader)
            {
                _cadWindowLoader = (ICadWindowLoader)obj;
            }
        }

        /// <summary>Gets the singleton instance of the ~WindowManager.</summary>
        /// <returns>The unique abject for this instance of the ~WindowManager.</returns>
        /// <param name="cadLoaderClassName">Name of the Cad Loader Class.</param> 
        public static WindowManager Get(string assemblyName, string cadLoaderClassName)
        {
            // Lookup order is the static field first, then the shared singleton map, and only then
            // a new instance. The new instance is stored in the map so that later lookups through
            // the map find the same instance.
            if(_windowManager != null)
            {
                return _windowManager;
            }
            _windowManager = Switchboard.SingletonMap.GetData(m_SingletonKey) as WindowManager;
            if(_windowManager != null)
            {
                return _windowManager;
            }
            _windowManager = new WindowManager(assemblyName, cadLoaderClassName);
            Switchboard.SingletonMap.SetData(m_SingletonKey, _windowManager);
            return _windowManager;
        }


        /// <summary>Gets the singleton instance of the ~WindowManager.</summary>
        /// <returns>The unique abject for this instance of the ~WindowManager.</returns>
        public static WindowManager GetForMicroStation()
        {
            return Get ("Bentley.MicroStation.WinForms.Docking", "Bentley.MicroStation.WinForms.Docking.MicroStationWindowLoader");
        }
        
        private WindowManager(ICadLoader cadLoader) : this() 
        {
            _cadLoader = cadLoader;
            InitializeForCad();
        }
        
        /// <summary>Gets the singleton instance of the ~WindowManager.</summary>
        /// <returns>The unique abject for this instance of the ~WindowManager.</returns>
        public static WindowManager Get(ICadLoader cadLoader)
        {
            if(_windowManager == null)
            {
                _windowManager = new WindowManager(cadLoader);
            }
            return _windowManager;
        }
        
        /// <summary>ICadLoader interface called to initialize the cad-side of WindowManager using the ICadLoader.</summary>
        public void InitializeForCad()
        {
            // Rebuilds the zone list from the CAD loader. The screen zone is added last, after the
            // four side zones and any extra zones. The CAD center zone is always null here, so
            // docking to Center finds no CAD target.
            _dockZones.Clear();
            _mzTop = _cadLoader.GetCadZone(this, CadZoneLocation.Top);
            _dockZones.Add(_mzTop);
            _mzLeft = _cadLoader.GetCadZone(this, CadZoneLocation.Left);
            _dockZones.Add(_mzLeft);
            _mzRight = _cadLoader.GetCadZone(this, CadZoneLocation.Right);
            _dockZones.Add(_mzRight);
            _mzBottom = _cadLoader.GetCadZone(this, CadZoneLocation.Bottom);
            _dockZones.Add(_mzBottom);
            _mzCenter = null;

            ZoneCollection zc = _cadLoader.GetExtraZones(this);
            if (zc != null)
            {
                _extraDockZones.Append(zc);
                _dockZones.Append(zc);
            }
            _dockZones.Add(_screenDockZone);
        }

        /// <summary>ICadLoader interface called to initialize the cad-side of WindowManager using ~p:Bentley.Windowing.WindowManager.CadWindowLoader.</summary>
        public void InitializeCadWindow()
        {
            // Replaces the main zone with the host's CAD window. The extra window is optional and
            // is listed only when the host supplies one. The screen zone is again added last.
            _dockZones.Clear();

            _mainDockZone = _cadWindowLoader.GetCadWindow(this);
            _dockZones.Add(_mainDockZone);

            _extraMainDockZone = _cadWindowLoader.GetExtraCadWindow(this);
            if (_extraMainDockZone != null)
            {
                _dockZones.Add(_extraMainDockZone);
            }
            _dockZones.Add(_screenDockZone);
        }

        /// <summary>Gets and sets the private flag indiacting if zones are being removed from under the CAD window.</summary>
        public bool RemovingFromCad
        {
            get
            {
                return _removingFromCad;
            }
            set
            {
                _removingFromCad = value;
            }
        }

        /// <summary>Gets and sets the private flag indicating if something is being dragged.</summary>
        public bool Dragging
        {
            get
            {
                return _dragging;
            }
            set
            {
                _dragging = value;
            }
        }
        
        /// <summary>Called just before the CAD application is about to be closed to clean up.</summary>
        public void RemoveFromCad()
        {
            // The flag is raised for the whole teardown so that zone code can tell a CAD unload
            // apart from a user action.
            _removingFromCad = true;
            // Resizing is switched off for every zone before any zone closes. Otherwise, closing
            // one zone could trigger layout work in zones that have not been closed yet.
            foreach(Zone z in _dockZones)
            {
                 /// Tell zone to ignore any resizing caused by unload.
                 z.IgnoreOnResize = true;
            }
            foreach(Zone z in _dockZones)
            {
                 /// Have any docked or floating zone save off status and unload itself
                z.CloseZone();
            }
            // After this call the zone list is empty. InitializeForCad or InitializeCadWindow must
            // run again before the zones can be used.
            _dockZones.Dispose();
            _dockZones.Clear();
            
           _removingFromCad = false;
        }

        /// <summary>Gets the interface used to load the windows under MicroStation.</summary>
        /// <value>If one exists, the interface used to load of Micro Station.</value>
        public ICadLoader CadLoader
        {
            get
            {
                return _cadLoader;
            }
        }

        /// <summary>Gets the interface used to load the windows under Autocad or MapGuide.</summary>
        /// <value>If one exists, the interface used to load the windows under Autocad or MapGuide.</value>
        public ICadWindowLoader CadWindowLoader
        {
            get
            {
                return _cadWindowLoader;
            }
        }
#endregion
        
        /// <summary>Gets the Control being managed by the ~WindowManager.</summary>
        /// <value>The Control currently being managed by the ~WindowManager.</value>
        public Control FillControl { get  { if(_mainDockZone != null) return _mainDockZone.FillControl; return null; } }

        /// <summary>Gets the Form being managed by the ~WindowManager.</summary>
        /// <value>The Form currently being managed by the ~WindowManager.</value>
        public ContainerControl MainWindow { get { return _mainWindow; } }

        /// <summary>Gets a dictionary object that contains all the windows in the application.</summary>
        /// <value>Returns a dictionary object containing all the windows in the application.</value>
        public IDictionary Windows { get  { return _windows; } }

        #region Internal 
        internal ZoneCollection Zones { get { return _dockZones; } }

        internal ZoneWindow MainZoneWindow { get { return _mainDockZone; } }
        
        internal ZoneWindow ExtraMainZoneWindow { get { return _extraMainDockZone; } }
        
        internal ZoneScreen FloatingZone { get  { return _screenDockZone; } }
        
        internal double WidthResolutionFactor { get { return _widthResolutionFactor; } }

        internal double HeightResolutionFactor { get { return _heightResolutionFactor; } }

        /// <summary>Gets and sets the zone that is the row or column last selected by input events.</summary>
        /// <value>The zone that is the row or column last selected by input events.</value>
        internal ZoneContent ActiveZone
        {
            get { return _activeZone; }
            set
            {
                // Assigning the same zone again is a no-op and raises no event. On a real change,
                // the old content Form gets OnDeactivate before the event fires, and the new
                // content Form gets OnActivated after it.
                if(_activeZone == value) return;
                if(_activeZone != null) 
                {
                    ZoneContent zc = _activeZone as ZoneContent;
                    if(zc.WindowContent != null && zc.WindowContent != null)
                        if(zc.WindowContent.Content is Form)
                        {
                            Form content = zc.WindowContent.Content as Form;
                            WindowManager.CallNonPublicMethod (content, "OnDeactivate", new EventArgs());
                        }
                }
                _activeZone = value;
                OnActiveZoneChanged(_activeZone);


                if (_activeZone != null)
                {
                    ZoneContent zc = _activeZone as ZoneContent;
                    if (zc.WindowContent != null && zc.WindowContent != null)
                        if (zc.WindowContent.Content is Form)
                        {
                            Form content = zc.WindowContent.Content as Form;
                            WindowManager.CallNonPublicMethod(content, "OnActivated", new EventArgs());
                        }
                }
            }
        }

        /// <summary>
        /// Uses reflection to call a non-public instance method on the object's runtime type.
        /// GetMethod returns null when no such method exists, so Invoke would then throw.
        /// </summary>
        public static object CallNonPublicMethod(object instance, string methodName, params object[] arguments)
        {
            MethodInfo method = instance.GetType().GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance);
            return method.Invoke(instance, arguments);
        }

        internal void OnActiveZoneChanged(Zone zone)
        {
            // Raised only when a handler is attached. It receives the new zone, which may be null.
            if(ActiveZoneChanged != null)
            {
                ActiveZoneChangedEventArgs acea = new ActiveZoneChangedEventArgs(zone);
                ActiveZoneChanged(this, acea);
            }
        }
        #endregion
        
        /// <summary>Inactivates the ~p:Bentley.Windowing.WindowManager.ActiveZone.</summary>
        /// <returns>True if there was an active zone to deactivate, false otherwise.</returns>
        public bool InactivateActiveZone()
        {
            if(ActiveZone != null)
            {
                ZoneContent zc = ActiveZone;
                zc.SetActiveStatus(false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// True if the AutoHide behavior is supported.
        /// </summary>
        public bool AutoHideSupported
        {
            get { return _autoHideSupported; }
            set { _autoHideSupported = value; }
        }

        /// <summary>
        /// True if the AutoHide fade behavior is supported.
        /// </summary>
        public bool AutoHideFadeSupported
        {
            get { return _autoHideFadeSupported; }
            set { _autoHideFadeSupported = value; }
        }

        /// <summary>
        /// True if the main window has composition enabled, see DwmIsCompositionEnabled
        /// </summary>
        public bool DesktopCompositionEnabled
        {
            get
            {
                return _mainDockZone != null && _mainDockZone.DesktopCompositionEnabled;
            }
        }

        /// <summary>
        /// Rebuilds a panel or toolbar zone from the saved layout info for this content id. Returns
        /// false when no saved entry exists, so the caller falls back to the default dock location.
        /// The zone constructor is expected to attach itself; its result is not stored here.
        /// </summary>
        internal bool CheckLayout(WindowContent windowContent) 
        {
            WindowContentZoneInfo contentInfo = WindowContent.GetContentInfo(windowContent.Id.ToString ());
            if (contentInfo != WindowContentZoneInfo.Empty)
            {
                if (windowContent.ContentType == WindowContentType.Panel)
                { 
                    new ZonePanel(contentInfo.Id, this, windowContent, contentInfo.DockedOwnerId, contentInfo.FloatingOwnerId, contentInfo.AutoHideOwnerId, contentInfo.State);
                }
                else if (windowContent.ContentType == WindowContentType.Toolbar)
                {
                    new ZoneToolbar(contentInfo.Id, this, windowContent, contentInfo.DockedOwnerId, contentInfo.FloatingOwnerId, contentInfo.State);
                }

                return true;
            }
            return false;
        }

        private void DockContent(WindowContent windowContent, Rectangle contentBounds, DockLocation dockLocation) 
        {
            // Content is registered in the window table before placement, even when it is later
            // placed by the saved layout instead of by dockLocation.
            if((_windows == null) || (_screenDockZone == null))
                return;
            _windows.Add(windowContent);

            // Center ignores any saved layout. All other locations use the saved layout when one
            // exists, and dockLocation only when none does.
            if ((dockLocation == DockLocation.Center) || !CheckLayout (windowContent))
            {
                if(dockLocation == DockLocation.Floating)
                {
                    // MustUseBounds is cleared only for this one docking call and set back to true
                    // afterwards. Each branch follows the same pattern.
                    _screenDockZone.MustUseBounds = false;
                    _screenDockZone.DockContent(windowContent, contentBounds, dockLocation);
                    _screenDockZone.MustUseBounds = true;
                }
                else
                {
                    // A main window zone, whether standalone or from the CAD window loader, takes
                    // every non-floating location. The CAD side zones are used only when there is
                    // no main window zone.
                    if(_mainDockZone != null)
                    {
                        _mainDockZone.MustUseBounds = false;
                        _mainDockZone.DockContent(windowContent, contentBounds, dockLocation);
                        _mainDockZone.MustUseBounds = true;
                        return;
                    }
                    ZoneHost target = null;
                    switch (dockLocation)
                    {
                        case DockLocation.Top: target = _mzTop; break;
                        case DockLocation.Left: target = _mzLeft; break;
                        case DockLocation.Right: target = _mzRight; break;
                        case DockLocation.Bottom: target = _mzBottom; break;
                        case DockLocation.Center: target = _mzCenter; break;
                        // Unknown locations fall back to the left CAD zone. Center maps to
                        // _mzCenter, which is null after InitializeForCad, so nothing is docked in
                        // that case.
                        default: target = _mzLeft; break;
                    }
                    if(target != null)
                    {
                        target.MustUseBounds = false;
                        target.DockContent(windowContent, contentBounds, dockLocation);
                        target.MustUseBounds = true;
                    }
                }
            }
        }
		
        public void RemoveContent(WindowContent windowContent)
        {
            _windows.Remove(windowContent);
        }

        /// <summary>Creates a dockable panel managed by the ~WindowManager and at the specified location.</summary>
        /// <param name="content">Control to be docked in dock window.</param>
        /// <param name="id">Unique ID for the window.</param>
        /// <param name="caption">User displayable caption for the window.</param>
        /// <param name="dockLocation">Location for intial docking.</param>
        /// <returns>Newly created ~p:Bentley.Windowing.WindowContent object for the dock window.</returns>
        public WindowContent DockPanel(Control content, object id, string caption, DockLocation dockLocation)
        {
            return DockPanel(content, id, caption, dockLocation, Size.Empty, Size.Empty);
        }

        /// <summary>Creates a dockable panel managed by the ~WindowManager and at the specified location.</summary>
        /// <param name="content">Control to be docked in dock window.</param>
        /// <param name="id">Unique ID for the window.</param>
        /// <param name="caption">User displayable caption for the window.</param>
        /// <param name="horizontalSize">Recommended panel size when horizontal</param>
        /// <param name="verticalSize">Recommended panel size when vertical</param>
        /// <returns>Newly created ~p:Bentley.Windowing.WindowContent object for the dock window.</returns>
        public WindowContent DockPanel(Control content, object id, string caption, DockLocation dockLocation, Size horizontalSize, Size verticalSize)
        {
            return DockPanel(content, id, caption, dockLocation, horizontalSize, verticalSize, FormBorderStyle.Sizable);
        }

        /// <summary>Creates a dockable panel managed by the ~WindowManager and at the specified location.</summary>
        /// <param name="content">Control to be docked in dock window.</param>
        /// <param name="id">Unique ID for the window.</param>
        /// <param name="caption">User displayable caption for the window.</param>
        /// <param name="horizontalSize">Recommended panel size when horizontal</param>
        /// <param name="verticalSize">Recommended panel size when vertical</param>
        /// <param name="borderStyle">Border style to be used when a panel is floating.</param>
        /// <returns>Newly created ~p:Bentley.Windowing.WindowContent object for the dock window.</returns>
        public WindowContent DockPanel(Control content, object id, string caption, DockLocation dockLocation, Size horizontalSize, Size verticalSize, FormBorderStyle borderStyle) 
        {
            // A panel needs a non-null id, and a string id must not be empty. Saved layout entries
            // are matched by id.ToString().
            if(id == null || (id is string && (id as string).Length == 0))
            {
                throw new ArgumentException("Invalid 'id' (2nd) argument passed to WindowManager.DockPanel'");
            }
            WindowContent windowContent =  new WindowContent(content, id, caption, WindowContentType.Panel, horizontalSize, verticalSize);
            windowContent.FormBorderStyle = borderStyle;
            DockContent(windowContent, content.RectangleToScreen(content.Bounds), dockLocation);
            return windowContent;
        }

        /// <summary>Creates a dockable panel managed by the ~WindowManager and at the specified location.</summary>
        /// <param name="content">Control to be docked in dock window.</param>
        /// <param name="id">Unique ID for the window.</param>
        /// <param name="caption">User displayable caption for the window.</param>
        /// <param name="dockLocation">Location for intial docking.</param>
        /// <returns>Newly created ~p:Bentley.Windowing.WindowContent object for the dock window.</returns>
        public WindowContent DockToolbar(Control content, object id, string caption, DockLocation dockLocation) 
        {
            // The vertical size is the horizontal size with width and height swapped. For example,
            // 200x30 becomes 30x200.
            return DockToolbar(content, id, caption, dockLocation, content.Size, new Size(content.Height, content.Width));
        }

        /// <summary>Creates a dockable window managed by the ~WindowManager and at the specified location.</summary>
        /// <param name="content">Control to be docked in dock window.</param>
        /// <param name="id">Unique ID for the window.</param>
        /// <param name="caption">User displayable caption for the window.</param>
        /// <param name="dockLocation">Location for intial docking.</param>
        /// <param name="horizontalSize">Recommended panel size when horizontal.</param>
        /// <param name="verticalSize">Recommended panel size when vertical.</param>
        /// <returns>Newly created ~p:Bentley.Windowing.WindowContent object for the dock window.</returns>
        public WindowContent DockToolbar(Control content, object id, string caption, DockLocation dockLocation, Size horizontalSize, Size verticalSize) 
        {
            WindowContent windowContent =  new WindowContent(content, id, caption, WindowContentType.Toolbar, horizontalSize, verticalSize);
            DockContent(windowContent, content.RectangleToScreen(content.Bounds), dockLocation);
            return windowContent;
        }

        /// <summary>GetFloatingHost is called to create the host a floating ~p:Bentley.Windowing.Docking.Zone</summary>
        /// <param name="contentZone">Zone created so ~p:Bentley.Windowing.WindowManager can set its Form as the parent of the Zone.</param>
        /// <param name="approxBounds">Recommended bounds for the Form.</param>
        /// <param name="contentBounds">True if the recommended bounds are for the content inside the Form. (Includes padding for the form.</param>
        /// <param name="mustUseBounds">OK to resize Form to the recommended bounds.</param>
        public Form GetFloatingHost(Zone contentZone, Rectangle approxBounds, bool contentBounds, bool mustUseBounds)
        {
            Form floatingForm = null;
            // Under a CAD host, a zone's cached host form is reused first. If there is none, the
            // loader supplies a form and it is cached on the zone, together with the zone's icon.
            // With no loader, or when the loader returns null, a FloatingHost is created.
            if(_cadLoader != null || _cadWindowLoader != null) 
            {
                if(contentZone is ZoneContent)
                {
                    ZoneContent zc = contentZone as ZoneContent;
                    floatingForm = zc.FloatingHostForm;
                    if(floatingForm != null)
                    {
                        // A reused host form gets the zone filling it with its caption hidden. The
                        // form is moved to approxBounds only when mustUseBounds is true.
                        contentZone.HideCaption();
                        contentZone.Dock = DockStyle.Fill;
                        floatingForm.Controls.Add(contentZone);
                        if(mustUseBounds)
                            floatingForm.Bounds = approxBounds;
                    }
                }
                if(floatingForm == null)
                {
                    if(_cadLoader != null)
                    {
                         floatingForm = _cadLoader.GetCadForm(contentZone, approxBounds, contentBounds, mustUseBounds);
                    }
                    else if(_cadWindowLoader != null)
                    {
                        floatingForm = _cadWindowLoader.GetCadForm(contentZone, approxBounds, contentBounds, mustUseBounds);
                    }
                }
                if(floatingForm != null && contentZone is ZoneContent)
                {
                    ZoneContent zc = contentZone as ZoneContent; 
                    zc.FloatingHostForm = floatingForm;
                    if (zc.Icon != null)
                    {
                        floatingForm.Icon = zc.Icon;
                    }
                }
            }
            if(floatingForm == null)
            {
                floatingForm = new FloatingHost (contentZone, approxBounds, contentBounds);
            }
            return floatingForm;
        }

        /// <summary> Gets the DragManager used to drag the content of a Zone to a drop location.</summary>
        /// <param name="contentZone">Content being dragged.</param>
        public DragManager GetDragManager(Zone contentZone)
        {
            // For a tabbed host, only the active tab's zone is dragged, not the whole tab host.
            if(contentZone is ZoneHostPanel && contentZone.HostType == ZoneHostType.Tabbed)
            {
                return new VSDragManager(this, (contentZone as ZoneHostPanel).ActiveContentZone);
            }
            return new VSDragManager(this, contentZone);
        }

        void MainWindowActivate(object sender, EventArgs e)
        {
            ZonePanel zp = ZonePanel.FindContainersActiveContainerZonePanel(_mainWindow);
            if(zp != null)
                zp.SetActiveStatus(true);
        }

        void MainWindowDeactivate(object sender, EventArgs e)
        {
            ZonePanel zp = ZonePanel.FindContainersActiveContainerZonePanel(_mainWindow);
            if(zp != null)
                zp.SetActiveStatus(false);
        }

        /// <summary>
        /// Retries an open that fails with an IO error, for example a file locked by another
        /// process, every 1 ms until the wait has passed. A wait of 0 means a single attempt.
        /// Access and security errors return null at once. Callers treat null as "skip silently".
        /// </summary>
        private FileStream GetLayoutFileStream(string filename, int millisecondsToWait, FileMode mode, FileAccess access)
        {
            DateTime start = DateTime.Now;
            while(true)
            {
                try
                {
                    return new FileStream(filename, mode, access);
                }
                catch(System.IO.IOException)  /// couldn't open file
                {
                }
                catch(System.UnauthorizedAccessException)
                {
                    return (FileStream) null;
                }
                catch(System.Security.SecurityException)
                {
                    return (FileStream) null;
                }
                DateTime now = DateTime.Now;
                TimeSpan timeSpan = now.Subtract (start);
                if(timeSpan.TotalMilliseconds > millisecondsToWait || millisecondsToWait == 0)
                    break;
                System.Threading.Thread.Sleep(1);
            }
            return null;
        }

        /// <summary>Saves all the zone and window layout to an XML file.  The ~p:Bentley.Windowing.WindowManager.LoadLayoutFromStream(System.IO.Stream) function can be called to reload a layout saved out with this function.</summary>
        /// <param name="filename">Filename in which to save the layout.</param>
        public void SaveLayoutToFile(string filename)
        {
            this.SaveLayoutToFile(filename, System.Text.Encoding.Unicode);
        }

        /// <summary>Saves layout with the supplied encoding to a file.</summary>
        /// <param name="filename">File in which to save the layout.</param>
        /// <param name="encoding">Encoding to use when saving layout.</param>
        public void SaveLayoutToFile(string filename, Encoding encoding)
        {
            // A save makes a single attempt; if the file cannot be opened, the layout is not
            // saved.
            FileStream stream = GetLayoutFileStream(filename, 0, FileMode.Create, FileAccess.Write);
            if(stream == null)
            {
                return;
            }
            try
            {
                SaveLayoutToStream(stream, encoding);
            }
            finally
            {
                stream.Close();
            }
        }

        /// <summary>Saves the WindowManager layout to a stream.</summary>
        /// <param name="stream">Stream in which the layout should be saved.</param>
        /// <param name="encoding">Encoding to be used when formatting the stream.</param>
        public void SaveLayoutToStream(Stream stream, Encoding encoding)
        {
            XmlTextWriter xtw = new XmlTextWriter(stream, encoding); 
            try 
            {   
                xtw.WriteStartDocument();   
                xtw.WriteComment(" Bentley Windowing Manager Layout Configuration File. ");   
                xtw.WriteComment(" Modifying this file will render it invalid ");
                xtw.WriteStartElement("BentleyWindowingLayout");
                // The reader treats 1.5 as the current format. Versions 1.1 to 1.4 lack some of
                // the sections written below, so this string and the version checks in
                // LoadLayoutFromStream must change together.
                xtw.WriteAttributeString ("LayoutVersion", "1.5");
               
                
                // The monitor size is saved so that a later load can scale the stored bounds. For
                // example, a layout saved at 1920 wide and loaded at 1280 wide gives a width
                // factor of 0.667.
                Size primaryMonitorSize = SystemInformation.PrimaryMonitorSize;
                xtw.WriteStartElement("PrimaryMonitorSize");
                xtw.WriteAttributeString ("width",  primaryMonitorSize.Width.ToString()); 
                xtw.WriteAttributeString ("height", primaryMonitorSize.Height.ToString()); 
                xtw.WriteEndElement();
               
                xtw.WriteStartElement("ScreenZone");
                _screenDockZone.WriteToXml(xtw);
                xtw.WriteEndElement();

                if(_mainDockZone != null)
                {
                    xtw.WriteStartElement("MainZone");
                    _mainDockZone.WriteToXml(xtw);
                    xtw.WriteEndElement();
                }
                else
                {
                    // Without a main zone, all four CAD side zones are written, and they must be
                    // non-null. The center zone is never saved.
                    xtw.WriteStartElement("CADZones"); 
                    xtw.WriteStartElement("CADZoneTop");
                    _mzTop.WriteToXml(xtw);
                    xtw.WriteEndElement();
                    xtw.WriteStartElement("CADZoneLeft");
                    _mzLeft.WriteToXml(xtw);
                    xtw.WriteEndElement();
                    xtw.WriteStartElement("CADZoneRight");
                    _mzRight.WriteToXml(xtw);
                    xtw.WriteEndElement();
                    xtw.WriteStartElement("CADZoneBottom");
                    _mzBottom.WriteToXml(xtw);
                    xtw.WriteEndElement();
                    xtw.WriteEndElement();
                }
                
                xtw.WriteStartElement("ExtraZones");
                xtw.WriteAttributeString ("count", _extraDockZones.Count.ToString ()); 
                foreach(Zone dz in _extraDockZones)
                {
                    xtw.WriteStartElement("ExtraZone");
                    // Extra zones are saved by name, so at load time they can be matched to
                    // whichever extra zones the host provides then.
                    xtw.WriteAttributeString ("name", (dz as ZoneCadBase).CadZoneExtraName ); 
                    dz.WriteToXml(xtw);
                    xtw.WriteEndElement();
                }
                xtw.WriteEndElement();
                
                if(_extraMainDockZone != null)
                {
                    xtw.WriteStartElement("ExtraMainZone");
                    _extraMainDockZone.WriteToXml(xtw);
                    xtw.WriteEndElement();
                }
                
                WindowContent.WriteContentZoneInfoToXML(xtw);

                xtw.WriteEndElement();   
                xtw.WriteEndDocument();  
            } 
            finally 
            {   
                xtw.Close();  
            }
        }

        /// <summary>Loads and applies a layout that was previously saved to a file using the ~p:Bentley.Windowing.WindowManager.SaveLayoutToFile(System.String) function.</summary>
        /// <param name="filename">File from which to load the last layout.</param>
        public void LoadLayoutFromFile(string filename)
        {
            // may take time waiting for a user to see the error message
            FileStream stream = GetLayoutFileStream(filename, 10 * 1000, FileMode.OpenOrCreate, FileAccess.Read);
            if(stream == null) return;

            try
            {
                if (stream.Length > 0)
                {
                    LoadLayoutFromStream(stream);
                }
            }
            finally
            {
                if(stream != null)stream.Close();
            }
        }

        /// <summary>Loads the WindowManager layout from a stream.</summary>
        /// <param name="stream">The stream from which the layout should be loaded.</param>
        public void LoadLayoutFromStream(Stream stream)
        {
            XmlTextReader xtr = new XmlTextReader(stream); 
            // No external entities or DTDs are resolved while reading the layout file.
            xtr.XmlResolver = null;
            try
            {
                xtr.WhitespaceHandling = WhitespaceHandling.None;
                xtr.MoveToContent(); 
                string version = xtr.GetAttribute("LayoutVersion");
                xtr.ReadStartElement("BentleyWindowingLayout");

                // Files older than 1.5 have no PrimaryMonitorSize element, so the resolution
                // factors keep their earlier values, which start at 1. A zero width or height in
                // the file gives an infinite factor, because this is double division.
                if(version != "1.1" && version != "1.2" && version != "1.3" && version != "1.4")
                {
                    Size aewmMonitorSize = SystemInformation.PrimaryMonitorSize;
                    Size monitorSize = Size.Empty;
                    monitorSize.Width = System.Convert.ToInt32(xtr.GetAttribute("width"));
                    monitorSize.Height = System.Convert.ToInt32(xtr.GetAttribute("height"));
                    xtr.ReadStartElement("PrimaryMonitorSize");
                
                    /// If we have a difference in resolution we have to scale the bounds
                    this._widthResolutionFactor = (double) aewmMonitorSize.Width / monitorSize.Width;
                    this._heightResolutionFactor = (double) aewmMonitorSize.Height / monitorSize.Height;
                }      
 
                xtr.ReadStartElement("ScreenZone");
                _screenDockZone.ReadFromXml(xtr);
                xtr.ReadEndElement();

                // The branch chosen must match the one taken when the file was saved. A layout
                // saved in the other mode fails on the element name, and the rest of the load is
                // skipped.
                if(_mainDockZone != null)
                {
                    xtr.ReadStartElement("MainZone");
                    _mainDockZone.ReadFromXml(xtr);
                    xtr.ReadEndElement();
                }
                else
                {
                    xtr.ReadStartElement("CADZones"); 
                    xtr.ReadStartElement("CADZoneTop");
                    _mzTop.ReadFromXml(xtr);
                    xtr.ReadEndElement();
                    xtr.ReadStartElement("CADZoneLeft");
                    _mzLeft.ReadFromXml(xtr);
                    xtr.ReadEndElement();
                    xtr.ReadStartElement("CADZoneRight");
                    _mzRight.ReadFromXml(xtr);
                    xtr.ReadEndElement();
                    xtr.ReadStartElement("CADZoneBottom");
                    _mzBottom.ReadFromXml(xtr);
                    xtr.ReadEndElement();
                    xtr.ReadEndElement();
                }
                
                // Extra zones exist only from version 1.3 on. Saved zones whose name matches no
                // current extra zone are skipped. With a count of 0 the closing ExtraZones tag is
                // not consumed here.
                if(version != "1.1" && version != "1.2")
                {
                    int count = System.Convert.ToInt32(xtr.GetAttribute("count"));
                    xtr.ReadStartElement("ExtraZones");
                    if(count > 0)
                    {
                        for(int i = 0; i < count; ++i)
                        {
                            string name = xtr.GetAttribute ("name"); 
                            xtr.ReadStartElement("ExtraZone");
                            ZoneCadBase zcb = null;
                            foreach(Zone dz in _extraDockZones)
                            {
                                if(dz is ZoneCadBase && (dz as ZoneCadBase).CadZoneExtraName == name)
                                { 
                                    zcb = dz as ZoneCadBase;
                                    break;
                                }
                            }
                            if(zcb != null)
                            {
                                zcb.ReadFromXml(xtr);
                            }
                            else
                            {
                                xtr.Skip();
                            }
                            xtr.ReadEndElement();
                        }
                        xtr.ReadEndElement();
                    }                
                }
                
                // ExtraMainZone exists only from version 1.4 on and is optional. Any XML error in
                // this part is swallowed, and loading continues with the content info.
                if(version != "1.1" && version != "1.2" && version != "1.3")
                {
                    try
                    {
                        if(xtr.IsStartElement("ExtraMainZone"))
                        {
                            if(_extraMainDockZone != null)
                            {
                                xtr.ReadStartElement("ExtraMainZone");
                                _extraMainDockZone.ReadFromXml(xtr);
                                xtr.ReadEndElement();
                            }
                            else
                            {
                                xtr.Skip();
                            }
                        }
                    }
                    catch(System.Xml.XmlException xe) {xe.GetType();}// don't care
                }
                
                if(version != "1.1")
                {
                    WindowContent.ReadContentZoneInfoFromXML(xtr);
                }
            }
            catch(XmlException xe) {xe.GetType();}// don't care
            catch(System.FormatException fe) {fe.GetType();}// don't care
            finally
            {
                xtr.Close();
            }
        }

        /// <summary>Called once after the layout (xml) was loaded to give a zone a chance to refresh itself.  MicroStation attach mode uses this because its panels are not completely restored until after the xml has been read.</summary>
        /// <remarks>Calls only apply to the specific type of zone being addressed.</remarks>
        public void RefreshAfterXmlLoad()
        {
            foreach(Zone z in _dockZones)
            {
                ZoneHost zh = z as ZoneHost; 
                if(zh != null)
                {
                    zh.RefreshAfterXmlLoad();
                }
            }
        }

        /// <summary>Forces a redraw of all the content zones.</summary>
        /// <remarks>This function redraws all content zones regardless of children loaded and visible.</remarks>
        public void RedrawVisible()
        {
            if(_mainDockZone != null) {_mainDockZone.Refresh();}
            if(_extraMainDockZone != null) {_extraMainDockZone.Refresh();}
            if(_windows != null) {_windows.RedrawVisible();}
        }

        /// <summary>Iterates through the container zones and reselects any tabs being managed that were selected in the last session of the program.</summary>
        /// <remarks>
        /// This function is usually called at the end of the program initialization.  
        /// It is also called after loading the zones from an xml file since the active states of the children of a container zone are not set when loading xml because information about child windows may not yet be loaded.</remarks>
        public void ReselectTabsFromLastSession()
        {
            if(_mainDockZone != null) {_mainDockZone.ReselectTabsFromLastSession();}
            if(_extraMainDockZone != null) {_extraMainDockZone.ReselectTabsFromLastSession();}
        }

        /// <summary>Finds the ~p:Bentley.Windowing.WindowContent object for a window that the managed inside the WindowManager.</summary>
        /// <param name="control">Control for which to find the ~p:Bentley.Windowing.WindowContent.</param>
        /// <returns>The ~p:Bentley.Windowing.WindowContent object containing the supplied control, or null if the control is not a member of any managed window content.</returns>
        public WindowContent FindWindowContentFromControl(Control control)
        {
            return _windows.FindWindowContentFromControl(control);
        }

        /// <summary>
        /// Clears the static instance and the shared map entry, so the next Get call builds a new
        /// manager. ActiveZone is set to null after the zones are released; this still raises
        /// ActiveZoneChanged when a zone was active.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(_dockZones != null)
            {
                _dockZones.Dispose();
                _dockZones = null;
                _mainDockZone = null;

                _mzTop = null;
                _mzLeft = null;
                _mzRight = null;
                _mzBottom = null;
                _mzCenter = null ;
                _screenDockZone = null;

                _extraDockZones.Clear();
                _extraDockZones = null;                

                _extraMainDockZone = null;                
            }
            this.ActiveZone = null;
            WindowContent.DestroyZoneInfoTable();

            _windowManager = null;

            Switchboard.SingletonMap.SetData(m_SingletonKey, null);
        }

        /// <summary>Saves off the current layout and releases the inner structures of the ~WindowManager</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
