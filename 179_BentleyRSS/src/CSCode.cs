/*
 * Connects an RSS reader panel and a modal RSS settings dialog to MicroStation as one add-in.
 * BentleyRSSApp stores itself as the static instance in Run unless mdlSystem_fbOnly reports
 * non-zero. When graphics are up and the command line is exactly { anything, "FIRSTDGNFILE" }, it
 * queues a keyin to open the reader. The reader and settings adapters each keep one static window
 * in s_form; OpenForm creates it and CloseForm clears it before the window is detached and closed.
 * The settings dialog's update button opens the reader or refreshes it, and leaving the design
 * file closes the settings dialog.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

using Bentley.MicroStation;
using Bentley.MicroStation.WinForms;
using Bentley.Internal.MicroStation.Elements;
using Bentley.Internal.MicroStation;
using Bentley.RSS;
using Bentley.RSS.Common;
using Session = Bentley.MicroStation.Session;

namespace Bentley.RSS
{
    /// <summary>
    /// Addin entry point
    /// </summary>
    [AddInAttribute(MdlTaskID = "Bentley.RSS", KeyinTree = "Bentley.RSS.commands.xml")]
    public class BentleyRSSApp : AddIn
    {
        /// <summary>
        /// Assigned only in Run, so Instance and BentleyRSSAddIn return null until Run has passed
        /// the fbOnly check.
        /// </summary>
        private static BentleyRSSApp s_BentleyRSSApp;      //  The one and only BentleyRSSApp object

        /// <summary>
        /// Native exports from ustation.dll, called with the cdecl convention; Run treats any
        /// non-zero result as true.
        /// </summary>
        [DllImport("ustation.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int mdlSystem_isGraphicsInitialized();

        [DllImport("ustation.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int mdlSystem_fbOnly();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mdlDesc">Internal MicroStation descriptor</param>
        private BentleyRSSApp(IntPtr mdlDesc) : base(mdlDesc)
        {           
            // Starts as null here, so the static stays unset for an instance whose Run returns
            // early.
            s_BentleyRSSApp = null;
        }

        /// <summary>
        /// Get the icon by file name from resources
        /// </summary>
        /// <param name="name">Icon file name</param>
        /// <param name="iconSize">Requested size of an icon</param>
        internal static System.Drawing.Icon GetIconByName(String name, System.Drawing.Size iconSize)
        {
            Bentley.MicroStation.WinForms.Icon rssIcon = null;
            System.Drawing.Icon result = null;

            // Crerate icon instance from MicroStation's style and resource file
            rssIcon = new Bentley.MicroStation.WinForms.Icon(name,
                Bentley.MicroStation.WinForms.IconType.SmallResolution,
                Bentley.MicroStation.WinForms.IconStyle.Color, Bentley.MicroStation.WinForms.ColorIndex.None,
                ref iconSize);

            if (rssIcon != null)
            {
                // The System.Drawing icon is read before the MicroStation wrapper is disposed and
                // is returned to callers such as MstnRssReaderAdapter.OpenForm, which puts it on
                // the docked panel.
                result = rssIcon.GetIcon();
                rssIcon.Dispose();
            }

            return result;
        }

        /// <summary>       
        /// Run method of a BentleyRSSApp class
        /// </summary>
        /// <param name="commandLine">command line arguments</param>
        public override int Run(string[] commandLine)
        {
            // do nothing if in DWG sharing mode
            if (mdlSystem_fbOnly() != 0)
            {
                // Returns before the singleton is stored and before the event handler is hooked,
                // so nothing later in Run takes effect in this mode.
                return 1;
            }

            // Stored before anything else in Run so that adapters opened from the queued keyin can
            // find the add-in through BentleyRSSAddIn.
            s_BentleyRSSApp = this;

            // when current DGN file is to be closed make note of this fact
            ExitDesignFileStateEvent += new Bentley.MicroStation.AddIn.EventHandler(AppExitDesignFileStateEvent);

            // this is an application, not a command
            this.ApplicationType = MdlApplicationType.Hybrid;

            // Length is tested before commandLine[1] is read, so a one-element array never indexes
            // out of range; { "x", "FIRSTDGNFILE" } queues the keyin, while { "x" } or a
            // three-element array does not.
            if (mdlSystem_isGraphicsInitialized() != 0 &&
                (commandLine.Length == 2 && commandLine[1] == "FIRSTDGNFILE"))
            {
                // The reader is opened through the keyin tree named in the AddIn attribute rather
                // than directly from Run.
                Session.Instance.EnqueueKeyinFrom("BENTLEYRSS AUTOOPENREADER", Session.InputSource.LocateQueueFirstOpen, false);
            }

            // Zero is returned only on the path that registered the instance.
            return 0;
        }

        /// <summary>
        /// BentleyRSSApp instance
        /// </summary>
        public static BentleyRSSApp Instance
        {
            // Same field as BentleyRSSAddIn, typed as the concrete class.
            get
            {
                return s_BentleyRSSApp;
            }
        }

        /// <summary>
        /// BentleyRSSApp instance as its base add-in type
        /// </summary>
        public static Bentley.MicroStation.AddIn BentleyRSSAddIn
        {
            // The adapters pass this value to AttachAsTopLevelForm as the owning add-in.
            get
            {
                return s_BentleyRSSApp;
            }
        }

        /// <summary>
        /// Handles ExitDesignFileState event for the add-in and closes the settings form
        /// </summary>
        private void AppExitDesignFileStateEvent(Bentley.MicroStation.AddIn sender, EventArgs e)
        {
            // Only the settings dialog is closed here; the docked reader stays open across
            // design-file changes.
            if (MstnRssSettingsAdapter.RssForm != null)
            {
                MstnRssSettingsAdapter.CloseForm();
            }
        }
    }

    #region 'Adapters'
    /// <summary>
    /// RSS reader control
    /// </summary>
    public class MstnRssReader : RssReader
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Constructor
        /// </summary>
        public MstnRssReader()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens the settings form if it is not open yet.
        /// </summary>
        protected override void SettingsButton_Click(object sender, EventArgs e)
        {
           // MstnRssSettingsAdapter.OpenForm itself ignores the call while its field is non-null,
           // so a second click during an open dialog has no effect either way.
           if (MstnRssSettingsAdapter.RssForm == null || MstnRssSettingsAdapter.RssForm.IsDisposed )
           {
               MstnRssSettingsAdapter.OpenForm();
           }
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MstnRssReader));
            this.SuspendLayout();
            // 
            // MstnRssReader
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MstnRssReader";
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// This wraps the RSS control in MicroStation Adapter object
    /// </summary>
    public class MstnRssReaderAdapter : Bentley.MicroStation.WinForms.Adapter
    {
        /// <summary>
        /// The single reader window; OpenForm builds a new one only when this is null or disposed
        /// and otherwise just shows it again.
        /// </summary>
        private static MstnRssReaderAdapter s_form;        

        private System.ComponentModel.IContainer components;
        private MstnRssReader rssReader;
        /// <summary>
        /// The dock panel that hosts the reader; CloseForm acts only when this is set, and the
        /// field is not reset afterwards.
        /// </summary>
        private static Bentley.Windowing.WindowContent m_windowContent = null;

        public MstnRssReaderAdapter()
        {
            // Paths from the _USTN_HOMEPREFS and MS_DATA configuration variables are handed to
            // Utilities before the reader control is created and initialized.
            Utilities.SetPaths(Bentley.Internal.MicroStation.Environment.ExpandVariable("_USTN_HOMEPREFS"), Bentley.Internal.MicroStation.Environment.ExpandVariable("MS_DATA"));

            InitializeComponent();

            this.OnHostDestroyedEvent += new EventHandler(RssReader_OnHostDestroyedEvent);
            // Must follow InitializeComponent, which is where rssReader is created; calling it
            // earlier would dereference null.
            rssReader.Initialize();
        }

        public static void OpenForm()
        {
            if (s_form == null || s_form.IsDisposed )
            {
                MstnRssReaderAdapter rssForm = new MstnRssReaderAdapter();
                rssForm.UseHostSize = true;
                // The form is attached before docking, and DockPanel uses rssForm.Text, which
                // ApplyResources in InitializeComponent sets.
                rssForm.AttachAsTopLevelForm(BentleyRSSApp.BentleyRSSAddIn, true, "Bentley.RSS.Reader");
                rssForm.SetHelpInfo(Bentley.Internal.MicroStation.Interop.MdlConfigVar.GetExpandedConfigVar("_USTN_HELPNAMESPACE"), "RSSReader");

                Bentley.Windowing.WindowManager windowManager = Bentley.Windowing.WindowManager.GetForMicroStation();
                m_windowContent = windowManager.DockPanel(rssForm, "Bentley.RSS.ReaderForm", rssForm.Text, Bentley.Windowing.DockLocation.Right );
                m_windowContent.MinimumSize = new System.Drawing.Size(220, 200);
                m_windowContent.Icon = BentleyRSSApp.GetIconByName("RSS", new Size(16, 16));
                rssForm.NETDockable = true;

                rssForm.Show();
                // Stored only after Show succeeds, so if any step above throws, the next OpenForm
                // call starts over with a new form.
                s_form = rssForm;
            }
            else
            {
                s_form.Show();
            }
        }

        public void ReadRssFeedsAsync()
        {
            rssReader.ReadRssFeedsAsync();
        }

        /// <summary>
        /// The static is cleared before DetachTopLevelForm and Close. Close events that call back
        /// into CloseForm then see null and do not repeat the teardown.
        /// </summary>
        public static void CloseForm()
        {
            if (m_windowContent != null)
            {
                if (s_form != null)
                {
                    MstnRssReaderAdapter rssForm = s_form;
                    s_form = null;
                    rssForm.DetachTopLevelForm();
                    rssForm.Close();
                }
                m_windowContent.Close();
            }
        }

        private void RssReader_OnHostDestroyedEvent(object sender, EventArgs e)
        {
            if (s_form != null)
            {
                // Closes the dock panel too; then this instance is disposed whether or not it was
                // the current s_form.
                MstnRssReaderAdapter.CloseForm();
            }
            this.Dispose();
        }

        public static MstnRssReaderAdapter RssForm
        {
            get
            {
                return s_form;
            }
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MstnRssReaderAdapter));
            this.rssReader = new Bentley.RSS.MstnRssReader();
            this.SuspendLayout();
            // 
            // rssReader
            // 
            resources.ApplyResources(this.rssReader, "rssReader");
            this.rssReader.Name = "rssReader";
            this.rssReader.BackColor = System.Drawing.SystemColors.Window;
            // 
            // MstnRssReaderAdapter
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rssReader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "MstnRssReaderAdapter";
            this.ResumeLayout(false);
        }
        #endregion
    }

    /// <summary>
    /// Hosts RssSettingsControls as a modal dialog owned by the add-in, with at most one instance
    /// tracked in s_form.
    /// </summary>
    public class MstnRssSettingsAdapter : Bentley.MicroStation.WinForms.Adapter
    {
        /// <summary>
        /// Set before ShowDialog blocks, so while the dialog is up OpenForm sees it as non-null and
        /// returns at once.
        /// </summary>
        private static MstnRssSettingsAdapter s_form;

        private System.ComponentModel.IContainer components;
        private RssSettingsControls rssSettingsControls;

        public MstnRssSettingsAdapter()
        {
            InitializeComponent();
            this.rssSettingsControls.Initialize(Bentley.Internal.MicroStation.Environment.ExpandVariable("_USTN_HOMEPREFS"), Bentley.Internal.MicroStation.Environment.ExpandVariable("MS_DATA"));
            // Assumes a control named closeButton exists inside the settings controls; if none
            // does, indexing [0] throws. Pressing Escape then clicks that button.
            this.CancelButton = (System.Windows.Forms.IButtonControl)this.rssSettingsControls.Controls.Find("closeButton", true)[0];

            this.rssSettingsControls.CloseButtonClicked += new EventHandler(RssSettingsControls_CloseButtonClicked);
            this.rssSettingsControls.UpateButtonClicked += new EventHandler(RssSettingsControls_UpateButtonClicked);

            // Both the normal close and host destruction end in CloseForm followed by Dispose.
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RssSettings_FormClosed);
            this.OnHostDestroyedEvent += new EventHandler(this.RssSettings_OnHostDestroyedEvent);
        }

        public static void OpenForm()
        {
            if (s_form == null)
            {
                MstnRssSettingsAdapter UrlLinkForm = new MstnRssSettingsAdapter();
                s_form = UrlLinkForm;
                s_form.Modal = true;
                s_form.UseHostSize = true;
                s_form.AttachAsTopLevelForm(BentleyRSSApp.BentleyRSSAddIn, true, "Bentley.RSS.Settings");
                s_form.SetHelpInfo(Bentley.Internal.MicroStation.Interop.MdlConfigVar.GetExpandedConfigVar("_USTN_HELPNAMESPACE"), "RSSSettings");

                // Blocks until the dialog closes; FormClosed then runs CloseForm, which leaves
                // s_form null for the next OpenForm.
                UrlLinkForm.ShowDialog();
            }
        }

        public static void CloseForm()
        {
            if (s_form != null)
            {
                MstnRssSettingsAdapter rssForm = s_form;
                // Cleared before Close, so the CloseForm call from RssSettings_FormClosed finds
                // null and returns instead of closing again.
                s_form = null;
                rssForm.DetachTopLevelForm();
                rssForm.Close();
            }
        }

        private void RssSettings_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // When the user closes the window frame directly, this is the call that clears s_form;
            // after a CloseForm-initiated close it does nothing.
            MstnRssSettingsAdapter.CloseForm();
            this.Dispose();
        }

        private void RssSettings_OnHostDestroyedEvent(object sender, System.EventArgs e)
        {
            MstnRssSettingsAdapter.CloseForm();
            this.Dispose();
        }

        private void RssSettingsControls_UpateButtonClicked(object sender, EventArgs e)
        {
            // With no live reader, a new reader panel is opened; otherwise the existing reader's
            // feeds are reread asynchronously.
            if (MstnRssReaderAdapter.RssForm == null || MstnRssReaderAdapter.RssForm.IsDisposed)
            {
                MstnRssReaderAdapter.OpenForm();
            }
            else
            {
                MstnRssReaderAdapter.RssForm.ReadRssFeedsAsync();
            }
        }

        private void RssSettingsControls_CloseButtonClicked(object sender, EventArgs e)
        {
            // The same teardown path as FormClosed, so the close button and the Escape key both
            // leave s_form null.
            MstnRssSettingsAdapter.CloseForm();
        }

        public static MstnRssSettingsAdapter RssForm
        {
            get
            {
                return s_form;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MstnRssSettingsAdapter));
            this.rssSettingsControls = new Bentley.RSS.Common.RssSettingsControls();
            this.SuspendLayout();
            // 
            // rssSettingsControls
            // 
            resources.ApplyResources(this.rssSettingsControls, "rssSettingsControls");
            this.rssSettingsControls.Name = "rssSettingsControls";
            this.rssSettingsControls.BackColor = System.Drawing.SystemColors.Control;
            // 
            // MstnRssSettingsAdapter
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rssSettingsControls);
            this.Name = "MstnRssSettingsAdapter";
            this.ResumeLayout(false);
        }

        #endregion
    }

    #endregion
}
