// Stand-in for the design-file viewport of the DgnNavigator (Bentley.DgnNavigatorPanel.dll, a native renderer that no
// part holds): the members the navigator (114/162) and the DesignSync viewer (007, ViewHandler) call. It keeps what
// they set (view modes, selection, overrides, display style) and draws the open model's name on a plain background
// instead of the model's graphics; view tools (fit, rotate, walk …) have no view to act on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Bentley.DgnECPlugin;
using Bentley.DgnPlatformNET;
using Bentley.EC.AbstractUI;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Markup;
using DisplayStyle = Bentley.DgnPlatformNET.DisplayStyle;

namespace Bentley.DgnNavigator
    {
    public interface IInstanceViewOverrides
        {
        }

    public interface IViewFlagOverrides
        {
        }

    /// <summary>Raised by the viewport's save buttons.</summary>
    public class SaveEventArgs : EventArgs
        {
        public SaveEventArgs (bool saveAs)
            {
            SaveAs = saveAs;
            }

        public bool SaveAs { get; private set; }
        }

    public partial class DgnNavigatorPanel : Control
        {
        private readonly ECSession m_session;
        private readonly object m_eventHub;
        private RepositoryConnection m_connection;
        private DgnRepositoryConnection m_dgnConnection;
        private DisplayStyle m_displayStyle;
        private IList<IInstanceViewOverrides> m_instanceViewOverrides;
        private IViewFlagOverrides m_viewFlagOverrides;
        private readonly List<IECInstance> m_selection = new List<IECInstance> ();
        private readonly ArrayList m_selectedElements = new ArrayList ();
        private readonly List<AUIDisplayItem> m_selectedDisplayItems = new List<AUIDisplayItem> ();
        private Color m_background = Color.Black;

        public DgnNavigatorPanel ()
            {
            SetStyle (ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            }

        public DgnNavigatorPanel (ECSession session, RepositoryConnection connection, object eventHub) : this ()
            {
            m_session = session;
            m_connection = connection;
            m_eventHub = eventHub;
            }

        public event EventHandler SaveClicked;
        public event EventHandler AfterFitView;
        public event MultipleMarkupsEventHandler AfterDeleteMarkup;
        public event CancelableMultipleMarkupsEventHandler BeforeDeleteMarkup;

        public ECSession Session { get { return m_session; } }
        public object EventHub { get { return m_eventHub; } }
        public RepositoryConnection Connection { get { return m_connection; } }

        /// <summary>The native viewport; there is none.</summary>
        public IntPtr DgnViewport { get { return IntPtr.Zero; } }

        public bool AreInstanceViewOverridesEnabled { get; set; }
        public bool MarkupEnabled { get; set; }
        public bool SuppressInitialFitView { get; set; }
        public string TempFolder { get; set; }
        public int RenderMode { get; set; }
        public uint HiliteColor { get; set; }
        public bool Isolate { get; set; }
        public bool Zoom { get; set; }
        public bool Highlight { get; set; }
        public bool CameraState { get; set; }
        public bool LockDrawingMode { get; set; }
        public string WorkDir { get; private set; }

        /// <summary>Ids of the elements selected in the view.</summary>
        public ArrayList SelectedElements { get { return m_selectedElements; } }

        /// <summary>The display items of the instances selected in the view.</summary>
        public IEnumerable<AUIDisplayItem> SelectedDisplayItems { get { return m_selectedDisplayItems; } }

        /// <summary>The instances the view shows selected.</summary>
        public IList<IECInstance> SelectedInstances { get { return m_selection; } }

        /// <summary>Shows the model of the given connection; false when it is the one already shown.</summary>
        public bool SyncWithRepositoryConnection (DgnRepositoryConnection dgnConnection)
            {
            if (ReferenceEquals (dgnConnection, m_dgnConnection))
                return false;
            m_dgnConnection = dgnConnection;
            if (null != dgnConnection)
                m_connection = dgnConnection.Connection;
            m_selection.Clear ();
            m_selectedElements.Clear ();
            Invalidate ();
            return true;
            }

        public DisplayStyle GetDisplayStyleForCurrentView () { return m_displayStyle; }

        public void SetDisplayStyleForCurrentView (DisplayStyle displayStyle) { m_displayStyle = displayStyle; }

        public void UpdateSelectionSet (IEnumerable<IECInstance> instances)
            {
            m_selection.Clear ();
            m_selection.AddRange (instances);
            }

        public void ClearSelectionSet () { m_selection.Clear (); }

        public void SynchGraphicsWithInstance (IECInstance instance, bool highlight, bool zoom, bool isolate)
            {
            SynchGraphicsWithInstances (null == instance ? new IECInstance[0] : new[] { instance }, highlight, zoom, isolate);
            }

        public void SynchGraphicsWithInstances (IEnumerable<IECInstance> instances, bool highlight, bool zoom, bool isolate)
            {
            Highlight = highlight;
            Zoom = zoom;
            Isolate = isolate;
            UpdateSelectionSet (instances);
            }

        public void SetInstanceViewOverrides (IList<IInstanceViewOverrides> overrides) { m_instanceViewOverrides = overrides; }

        public void SetViewFlagOverrides (IViewFlagOverrides overrides) { m_viewFlagOverrides = overrides; }

        public void RemoveViewFlagOverrides () { m_viewFlagOverrides = null; }

        public IList<IInstanceViewOverrides> InstanceViewOverrides { get { return m_instanceViewOverrides; } }

        public IViewFlagOverrides ViewFlagOverrides { get { return m_viewFlagOverrides; } }

        /// <summary>Selects the instances with the given ids that the open model holds.</summary>
        public void SelectInstances (Array ids, bool highlight, bool zoom, bool isolate)
            {
            Highlight = highlight;
            Zoom = zoom;
            Isolate = isolate;
            m_selectedElements.Clear ();
            if (null != ids)
                foreach (object id in ids)
                    if (IsValidInstance (Convert.ToString (id)))
                        m_selectedElements.Add (id);
            }

        public void SelectElements (Array ids, bool highlight, bool zoom, bool isolate)
            {
            Highlight = highlight;
            Zoom = zoom;
            Isolate = isolate;
            m_selectedElements.Clear ();
            if (null != ids)
                m_selectedElements.AddRange (ids);
            }

        /// <summary>Whether the open model has an element with an instance of the given id.</summary>
        public bool IsValidInstance (string id)
            {
            return !String.IsNullOrEmpty (id) && FindInstanceById (id) != null;
            }

        /// <summary>Whether the instance of the given id is held by a graphic element (all elements are graphic here).</summary>
        public bool IsGraphics (string id)
            {
            return IsValidInstance (id);
            }

        public string GetBusinessKeyFromInstance (string id)
            {
            IECInstance instance = FindInstanceById (id);
            return null == instance ? String.Empty : instance.InstanceId;
            }

        public string SerializeInstance (string id)
            {
            IECInstance instance = FindInstanceById (id);
            return null == instance ? null : instance.ToString ();
            }

        /// <summary>The instances of the class whose named properties have the given values; none without a view.</summary>
        public Array FindInstances (string schemaName, string className, Array propertyNames, Array propertyValues)
            {
            return new IECInstance[0];
            }

        private IECInstance FindInstanceById (string id)
            {
            return m_selection.FirstOrDefault (i => i.InstanceId == id);
            }

        public void SetWorkDir (string workDir) { WorkDir = workDir; }

        public void SetBackgroundColor (int red, int green, int blue)
            {
            m_background = Color.FromArgb (red, green, blue);
            Invalidate ();
            }

        public void SaveViewInfo () { }
        public void RestoreViewInfo () { }

        /// <summary>An image of the view; there is none.</summary>
        public IntPtr GetViewImage () { return IntPtr.Zero; }

        public void FitView ()
            {
            AfterFitView?.Invoke (this, EventArgs.Empty);
            }

        public void ZoomView () { }
        public void ChangeWindowArea () { }
        public void RotateView () { }
        public void PanView () { }
        public void Walk () { }
        public void Fly () { }
        public void ViewNext () { }
        public void ViewPrevious () { }
        public void RotateToStandardMatrix (StandardView view) { }
        public void Print (IProgressControl progress) { }
        public void CreateMarkup () { }
        public void SwitchToReviewMode () { }
        public void PlaceText () { }

        // The select, measure and markup placement tools start on the view that has the focus.
        public static new void Select () { }
        public static void Measure () { }
        public static void PlaceLineString () { }
        public static void PlaceCloud () { }
        public static void PlaceEllipse () { }
        public static void PlaceBlock () { }
        public static void PlaceSketch () { }
        public static void DeleteElement () { }
        public void Undo () { }
        public void Redo () { }

        public void Save (bool saveAs)
            {
            SaveClicked?.Invoke (this, new SaveEventArgs (saveAs));
            }

        /// <summary>Markups are deleted: the handlers of BeforeDeleteMarkup may cancel, AfterDeleteMarkup is told after.</summary>
        public bool DeleteMarkups (IList<string> fileNames, IList<string> markupNames)
            {
            bool cancel = false;
            BeforeDeleteMarkup?.Invoke (this, fileNames, markupNames, ref cancel);
            if (cancel)
                return false;
            AfterDeleteMarkup?.Invoke (this, fileNames, markupNames);
            return true;
            }

        protected override void OnPaint (PaintEventArgs e)
            {
            e.Graphics.Clear (m_background);
            string text = null == m_dgnConnection || null == m_dgnConnection.DgnModel ? String.Empty : m_dgnConnection.DgnModel.ModelName;
            TextRenderer.DrawText (e.Graphics, text, Font, ClientRectangle, Color.White, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }
