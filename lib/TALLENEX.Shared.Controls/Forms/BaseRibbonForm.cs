using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;

namespace TALLENEX.Shared.Controls.Forms
{
    /// <summary>
    /// The base of the application windows: a ribbon toolbars manager docked in the form, its four
    /// dock areas and a status bar with one text panel. A window hosted in a shell finds the shell
    /// through ShellForm.
    /// </summary>
    public class BaseRibbonForm : Form
    {
        private IContainer mBaseComponents = new Container();

        protected UltraToolbarsManager mToolbarsManager;
        protected UltraStatusBar mStatusBar;
        protected UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Left;
        protected UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Right;
        protected UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Top;
        protected UltraToolbarsDockArea _BaseForm_Toolbars_Dock_Area_Bottom;

        /// <summary>
        /// The caption of the window's tab when a shell shows it among others.
        /// </summary>
        protected string mContextTabCaption;

        public BaseRibbonForm()
        {
            SuspendLayout();
            mToolbarsManager = new UltraToolbarsManager(mBaseComponents) { DockWithinContainer = this };
            _BaseForm_Toolbars_Dock_Area_Left = NewDockArea(DockedPosition.Left, "_BaseForm_Toolbars_Dock_Area_Left");
            _BaseForm_Toolbars_Dock_Area_Right = NewDockArea(DockedPosition.Right, "_BaseForm_Toolbars_Dock_Area_Right");
            _BaseForm_Toolbars_Dock_Area_Top = NewDockArea(DockedPosition.Top, "_BaseForm_Toolbars_Dock_Area_Top");
            _BaseForm_Toolbars_Dock_Area_Bottom = NewDockArea(DockedPosition.Bottom, "_BaseForm_Toolbars_Dock_Area_Bottom");
            mStatusBar = new UltraStatusBar { Name = "mStatusBar", Dock = DockStyle.Bottom };
            mStatusBar.Panels.Add("Status");
            Controls.Add(mStatusBar);
            ResumeLayout(false);
        }

        /// <summary>
        /// The shell window hosting this one, if any.
        /// </summary>
        [Browsable(false)]
        public Form ShellForm
        {
            get { return MdiParent; }
        }

        public string ContextTabCaption
        {
            get { return mContextTabCaption; }
        }

        private UltraToolbarsDockArea NewDockArea(DockedPosition position, string name)
        {
            UltraToolbarsDockArea area = new UltraToolbarsDockArea { Name = name, DockedPosition = position, ToolbarsManager = mToolbarsManager };
            Controls.Add(area);
            return area;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && mBaseComponents != null)
            {
                mBaseComponents.Dispose();
                mBaseComponents = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// The About window: a title, the application name and a list of name/details rows.
    /// </summary>
    public class AboutForm : Form
    {
        private readonly Label mTitle = new Label { Dock = DockStyle.Top, Height = 30, Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 12f, System.Drawing.FontStyle.Bold) };
        private readonly Label mApplicationName = new Label { Dock = DockStyle.Top, Height = 24 };
        private readonly ListView mDetails = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        public AboutForm(Form owner)
        {
            Owner = owner;
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(520, 420);
            mDetails.Columns.Add("Name", 220);
            mDetails.Columns.Add("Version", 270);
            Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(mDetails);
            Controls.Add(mApplicationName);
            Controls.Add(mTitle);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public string TitleText
        {
            get { return mTitle.Text; }
            set { mTitle.Text = value; Text = value; }
        }

        public string ApplicationNameText
        {
            get { return mApplicationName.Text; }
            set { mApplicationName.Text = value; }
        }

        public void AddDetailsData(string name, string details)
        {
            mDetails.Items.Add(new ListViewItem(new[] { name, details }));
        }
    }

    /// <summary>
    /// A shell window offering services to the windows it hosts.
    /// </summary>
    public interface IShellInterface
    {
        T GetApplicationInterface<T>() where T : class;
    }

    /// <summary>
    /// A shell service showing a print preview.
    /// </summary>
    public interface IPrintPreviewInterface
    {
        void ShowPrintPreview(System.Drawing.Printing.PrintDocument document);
    }

    /// <summary>
    /// The settings a CNC shell shares with the windows it hosts.
    /// </summary>
    public interface IStruCNCShellInterface
    {
        bool DisplayAllFaces { get; }
        bool DisplayLimits { get; }
        bool DisplaySectionLines { get; }
        bool FirstAngleProjection { get; }
        TALLENEX.Shared.Utility.UnitsOfMeasurement Units { get; }
        int ImperialPrecision { get; }
        bool PreventClose { get; set; }
    }
}
