/*
 * Hosts a dockable MicroStation panel that lists markups and their attributes above a list of the
 * selected markup's comments, and turns toolbar clicks, menu clicks and in-place cell edits into
 * MarkupAddin calls. Each markup row keeps its id, file, directory and attach state in a
 * semicolon-separated Tag that nearly every handler parses, and the markup name sits in column 0.
 * Selection changes drive UpdateCommentList and UpdateMarkupControls. ClearMarkupList caches the
 * selected ids before emptying the list, so AddMarkupToList and AddCommentToList can reselect
 * those rows as they return. Other paths publish selections to PDF through a print set, delete,
 * attach or detach markups, and persist the splitter position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Bentley.ECObjects.Instance;
using Bentley.Print;
using Bentley.UI.Controls.WinForms;
using Bentley.UI.Drawing;
using Bentley.UI.Threading;
using Bentley.Windowing.Docking;

using Bentley.Interop.MicroStationDGN; // For MicroStation COM interfaces
using BIM = Bentley.Interop.MicroStationDGN;
using Bentley.Internal.MicroStation.Interop;
using Bentley.MicroStation.Print;
using Bentley.MicroStation.PrintAPI;
using Bentley.Internal.MicroStation;
using Bentley.MicroStation.WinForms;
using Bentley.MicroStation.WinForms.Utils;
using Bentley.Markup;
using System.Text;

namespace Bentley.MarkupManager
    {
    /// <summary>
    /// Implements IDockChangeListener so the docking host can notify it; of the docking callbacks
    /// only OnUndocking does any work, rebuilding the panel's control tree.
    /// </summary>
    public class MarkupManagerForm : Adapter, IDockChangeListener
        {
        
        /// <summary>
        /// Internal rather than private, so other types in the assembly can reach it; its selected
        /// text is cached in m_currentMarkupFilter and compared with the localized active-markups
        /// label.
        /// </summary>
        internal IconToolStripComboBox filterComboBox;

        /// <summary>
        /// Container for the components created with it, here the two header context menus; Dispose
        /// releases it only when disposing is true.
        /// </summary>
        private IContainer components;
        private SplitContainer splitContainer;
        private ToolBoxToolStrip markupsToolStrip;
        private ToolStripButton newMarkupButton;
        private ToolStripButton markupPdfButton;
        private ToolStripButton deleteMarkupButton;
        private ToolStripButton reviewModeButton;
        private ToolStripButton markupReportButton;
        private ToolStripButton markupSettingsButton;
        private ToolStripButton markupCommitButton;
        private ToolStripButton newCommentButton;
        private ToolStripButton showCommentsButton;
        private ToolStripButton showPreviewButton;
        private ToolStripButton attachMarkupsButton;
        private ToolStripButton detachMarkupsButton;
        private ToolStripButton refreshMarkupsButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator5;
        /// <summary>
        /// Owner-drawn markup list; column 0 holds the markup name, and the row Tag is the string
        /// that GetFileNameFromTag, GetFilePathFromTag and the attach-state checks parse.
        /// </summary>
        private ListViewCustomColumns markupListView;
        /// <summary>
        /// Rows hold the flattened comment text in column 0, reviewer and date in subitems, and the
        /// comment instance id in Tag.
        /// </summary>
        private ListViewCustomColumns commentListView;
        private ColumnHeader commentColumnHdr;
        private ColumnHeader reviewerColumnHdr;
        private ColumnHeader commentDateColumnHdr;
        private ContextMenuStrip markupListViewHdrContextMenuStrip;
        private ContextMenuStrip markupListViewContextMenuStrip;
        private ToolStripMenuItem markupOpenMenuItem;
        private ToolStripMenuItem markupViewMenuItem;
        private ToolStripMenuItem markupRenameMenuItem;
        private ToolStripMenuItem markupDeleteMenuItem;
        private ToolStripMenuItem markupPdfMenuItem;
        private ToolStripMenuItem markupCaptureMenuItem;
        private ToolStripMenuItem markupPropertiesMenuItem;
        private ContextMenuStrip commentListViewHdrContextMenuStrip;
        /// <summary>
        /// These hidden controls are cell editors handed to markupListView.StartEditing; text boxes
        /// take free text, combo boxes hold configured value lists, and each user-column text box
        /// is used when its configured list is empty.
        /// </summary>
        private TextBox markupNameTextBox;
        private TextBox markupDescTextBox;
        private ComboBox markupStatusComboBox;
        private TextBox markupAssignedToTextBox;
        private DateTimePicker markupDueDatePicker;
        private TextBox markupReviewedByTextBox;
        private TextBox markupApprovedByTextBox;
        private TextBox markupFileNameTextBox;
        private ComboBox markupPriorityComboBox;
        private TemplateComboBox m_templateComboBox;
        private TemplateMenuDropDown m_templateMenuItem;
        private ComboBox markupUser1ComboBox;
        private TextBox markupUser1TextBox;
        private ComboBox markupUser2ComboBox;
        private TextBox markupUser2TextBox;
        private ComboBox markupUser3ComboBox;
        private TextBox markupUser3TextBox;
        private ComboBox markupUser4ComboBox;
        private TextBox markupUser4TextBox;

        /// <summary>
        /// Repository user names used for auto-complete on the AssignedTo, ReviewedBy and
        /// ApprovedBy editors and by NormalizeAutoCompleteString; rebuilt only when the DMS session
        /// id in m_dmsSessionIdStringForUsernames changes.
        /// </summary>
        private AutoCompleteStringCollection m_usernameAutoCompleteStrings;
        private string m_dmsSessionIdStringForUsernames;
        /// <summary>
        /// Recreated by InitializeListViewSortManager whenever columns move or change, carrying
        /// over the previous sort column and order.
        /// </summary>
        private ListViewSortManager markupListViewSortMgr;
        private ListViewSortManager commentListViewSortMgr;
        /// <summary>
        /// Cell text captured when an in-place edit starts; SubItemEndEditing compares against it
        /// to skip unchanged values, and the FileName cell is restored from it.
        /// </summary>
        private string m_existingValue;
        /// <summary>
        /// Display text of the chosen filter entry, refreshed on every filter change;
        /// UpdateMarkupControls enables the refresh button whenever it is not the active-markups
        /// label.
        /// </summary>
        private string m_currentMarkupFilter;
        /// <summary>
        /// Id part (text before the first ';') of the singly selected markup, cached by
        /// ClearMarkupList and UpdateMarkupControls so AddMarkupToList can reselect that row; empty
        /// means no row to reselect.
        /// </summary>
        private string m_lastSelectedMarkupId;
        /// <summary>
        /// Tag of the last selected comment; AddCommentToList reselects a matching row, and an
        /// empty value makes UpdateCommentList select the last row instead.
        /// </summary>
        private string m_lastSelectedCommentId;
        /// <summary>
        /// Full Tag strings of the markups selected at the last selection change;
        /// markupListView_SelectedIndexChanged uses them to avoid reloading comments when the
        /// selection has not changed.
        /// </summary>
        private StringCollection m_lastSelectedMarkups;
        /// <summary>
        /// When true, AddMarkupToList selects the markup whose markup model is active instead of
        /// the cached id; set by the new-markup and open paths, cleared by reviewModeButton and by
        /// AddMarkupToList outside a markup model.
        /// </summary>
        private bool m_selectOpenMarkup;
        /// <summary>
        /// One-shot guard set before rename and properties edits; the next SelectOpenMarkup(true)
        /// only clears it and leaves m_selectOpenMarkup unchanged.
        /// </summary>
        private bool m_suppressSelectOpenMarkup;
        /// <summary>
        /// Last state given to EnableReviewModeButton, reapplied to reviewModeButton by
        /// ClearMarkupList and UpdateMarkupControls.
        /// </summary>
        private bool m_reviewModeButtonEnabled;
        /// <summary>
        /// Set by SplitterMoving and consumed by SplitterMoved, so only a user drag persists the
        /// splitter distance and programmatic moves do not.
        /// </summary>
        private bool m_isSplitterMovedByUser;
        /// <summary>
        /// False until InitializeSplitter runs; until then ResizeSplitter returns at once, so
        /// resize events during construction do not apply persisted distances.
        /// </summary>
        private bool m_isSplitterInitialized;
        /// <summary>
        /// Cleared once an edit is sent to MarkupAddin so no second in-place edit starts on the
        /// stale row; ClearMarkupList sets it again when the list is rebuilt.
        /// </summary>
        private bool m_allowInplaceEdit;
        /// <summary>
        /// Largest splitter distance measured by showCommentsButton_Click, or -1 when not yet
        /// measured; OnLayout resets it to -1 whenever the container height changes.
        /// </summary>
        private int m_maxSplitterDistance;
        /// <summary>
        /// Column show/hide dialogs built over each list; they also supply the column lists behind
        /// the header context menus.
        /// </summary>
        private CustomColumnsForm m_showHideMarkupColumnsForm;
        private CustomColumnsForm m_showHideCommentColumnsForm;
        /// <summary>
        /// Raised from the FormClosing handler with empty arguments; the close itself is not
        /// cancelled there.
        /// </summary>
        public EventHandler FormIsClosing;

        // PDF Print
        IPrintSet m_psPrintSet;
        /// <summary>
        /// Shared between CreatePdfFile, which fills the print set and parameters, and
        /// PublishingThreadProc and CancelPrintSetOperation, which run from the progress context.
        /// </summary>
        PublishingParams m_publishingParams;

        /// <summary>
        /// Native ustation export looked up by task name; callers treat a non-zero result as the
        /// markupview task being loaded, which is how the preview's shown state is detected.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ustation.dll",EntryPoint = "mdlSystem_findMdlDesc", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern IntPtr mdlSystem_findMdlDesc(string taskName);

        /// <summary>
        /// Order matters: InitializeComponent creates the columns the sort managers and column
        /// forms read, the header menus need those forms, and the filter combo is filled and read
        /// before its SelectedIndexChanged handler is attached, so selecting index 0 here does not
        /// call RefreshMainForm.
        /// </summary>
        public MarkupManagerForm ()
            {
            InitializeComponent ();

            // MarkupManagerForm constructor
            m_lastSelectedMarkupId = "";
            m_lastSelectedCommentId = "";
            m_selectOpenMarkup = true;
            m_suppressSelectOpenMarkup = false;
            m_reviewModeButtonEnabled = false;
            m_isSplitterMovedByUser = false;
            m_isSplitterInitialized = false;
            m_allowInplaceEdit = true;
            m_maxSplitterDistance = -1;
            // Starts empty, so the first selection has a different count and always reloads the
            // comments.
            m_lastSelectedMarkups = new StringCollection ();

            m_psPrintSet = null;
            // Reused by every CreatePdfFile call, which overwrites OutputFspec and UseSeparateJobs
            // each time.
            m_publishingParams = new PublishingParams ();

            // Initialize the list view sort managers
            InitializeListViewSortManager ();
             // Initialize the show/hide custom columns form
            m_showHideMarkupColumnsForm = new CustomColumnsForm (markupListView);
            m_showHideCommentColumnsForm = new CustomColumnsForm (commentListView);

            // Create the header column context menu for both lists.
            PopulateListViewHdrContextMenu (markupListViewHdrContextMenuStrip, ColumnListType.Markup);
            // Filled once here and rebuilt again on every Opening, so the check marks follow
            // column changes made in the dialogs.
            PopulateListViewHdrContextMenu (commentListViewHdrContextMenuStrip, ColumnListType.Comment);

            // Initialize the markup filter combo list
            FilterComboBoxPopulate ();

            // Get the initial filter
            m_currentMarkupFilter = GetSelectedMarkupFilter ();

            // Handle ComboBox events
            filterComboBox.SelectedIndexChanged += new EventHandler (filterComboBox_SelectedIndexChanged);

            // Loads the user-name list now so the first in-place edit of a user column can already
            // offer auto-complete.
            PopulateUsernameAutoCompleteStrings ();

            // Set Help Info
            SetHelpInfo (MdlConfigVar.GetExpandedConfigVar ("_USTN_HELPNAMESPACE"), MdlConfigVar.GetExpandedConfigVar ("_USTN_HELPTAG_MARKUP_MAIN"));
            }
        
        /// <summary>
        /// Disposes the designer components, then the base, then the pieces not owned by the
        /// components container: the list views' context menus and both column dialogs.
        /// </summary>
        protected override void Dispose (bool disposing)
            {
            if (disposing && (components != null))
            {
                components.Dispose ();
            }

            // MarkupManagerForm Dispose

            base.Dispose (disposing);

            // Dispose the list view context menus
            if (markupListView.ContextMenuStrip != null)
                {
                markupListView.ContextMenuStrip.Dispose ();
                }

            if (commentListView.ContextMenuStrip != null)
                {
                commentListView.ContextMenuStrip.Dispose ();
                }

            if (m_showHideMarkupColumnsForm != null)
                {
                m_showHideMarkupColumnsForm.Dispose ();
                }

            if (m_showHideCommentColumnsForm != null)
                {
                m_showHideCommentColumnsForm.Dispose ();
                }
            }
        
        // IDockChangeListener functions
        #region IDockChangeListener functions
        public void OnUndocked (Control newParent)
            {
            // nothing to do
            }

        public void OnDocked (Control newParent, DockStyle where)
            {
            // nothing to do
            }

        public void OnDocking (Control newParent, DockStyle where)
            {
            // nothing to do
            }

        /// <summary>
        /// Suspends layout on every container, detaches the lists, tool strip and split container,
        /// then re-adds them together with every hidden editor so all of them are children of
        /// Panel1 again before layout resumes and is forced with PerformLayout.
        /// </summary>
        public void OnUndocking (Control newParent)
            {
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();

            markupsToolStrip.SuspendLayout();
            markupListView.SuspendLayout();
            commentListView.SuspendLayout();
            this.SuspendLayout ();

            // Remove the controls from their panels
            splitContainer.Panel1.Controls.Remove(markupListView);
            splitContainer.Panel1.Controls.Remove(markupsToolStrip);
            splitContainer.Panel2.Controls.Remove(commentListView);
            this.Controls.Remove(splitContainer);

            // Add the controls back to the splitter panels
            splitContainer.Panel1.Controls.Add(markupListView);
            splitContainer.Panel1.Controls.Add(markupNameTextBox);
            splitContainer.Panel1.Controls.Add(markupDescTextBox);
            splitContainer.Panel1.Controls.Add(markupStatusComboBox);
            splitContainer.Panel1.Controls.Add(markupPriorityComboBox);
            splitContainer.Panel1.Controls.Add(markupAssignedToTextBox);
            splitContainer.Panel1.Controls.Add(markupDueDatePicker);
            splitContainer.Panel1.Controls.Add(markupReviewedByTextBox);
            splitContainer.Panel1.Controls.Add(markupApprovedByTextBox);
            splitContainer.Panel1.Controls.Add(markupFileNameTextBox);
            splitContainer.Panel1.Controls.Add(markupUser1ComboBox);
            splitContainer.Panel1.Controls.Add(markupUser1TextBox);
            splitContainer.Panel1.Controls.Add(markupUser2ComboBox);
            splitContainer.Panel1.Controls.Add(markupUser2TextBox);
            splitContainer.Panel1.Controls.Add(markupUser3ComboBox);
            splitContainer.Panel1.Controls.Add(markupUser3TextBox);
            splitContainer.Panel1.Controls.Add(markupUser4ComboBox);
            splitContainer.Panel1.Controls.Add(markupUser4TextBox);
            // The tool strip is added after the Fill-docked list view; WinForms docks later-added
            // controls first, so the Top strip claims its band and the list view fills the rest.
            splitContainer.Panel1.Controls.Add(markupsToolStrip);
            splitContainer.Panel2.Controls.Add(commentListView);
            this.Controls.Add(splitContainer);

            // ResumeLayout(false) defers layout to the explicit PerformLayout calls below, so one
            // pass runs after every container has been rebuilt.
            markupsToolStrip.ResumeLayout(false);
            markupListView.ResumeLayout(false);
            commentListView.ResumeLayout(false);
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            splitContainer.ResumeLayout(false);
            this.ResumeLayout (false);

            markupsToolStrip.PerformLayout();
            markupListView.PerformLayout();
            commentListView.PerformLayout();
            splitContainer.Panel1.PerformLayout();
            splitContainer.Panel2.PerformLayout();
            splitContainer.PerformLayout();
            this.PerformLayout ();
            }

        public void OnParentClosing (CancelEventArgs args)
            {
            // cancel "close" messages if you want
            }
        #endregion

        // DockableForm public properties
        #region DockableForm public properties
        internal int DefaultSplitterDistance
            {
            get
                {
                // Two thirds of the container height; for a height of 300 the split falls at 200,
                // leaving the lower third for comments.
                return splitContainer.Height * 2 / 3;
                }
            }
        #endregion

        // MarkupManagerForm public functions
        
        protected override void OnLayout (LayoutEventArgs args)
            {
            // Stretches the split container over the client area minus top and bottom padding;
            // when that changes its height, the cached maximum splitter distance is reset to -1 so
            // showCommentsButton_Click measures it again.
            int oldSplitterLimit = splitContainer.Height;
            splitContainer.Bounds = Rectangle.FromLTRB (ClientRectangle.Left, ClientRectangle.Top + Padding.Top, ClientRectangle.Width, ClientRectangle.Bottom - Padding.Bottom);
            if (oldSplitterLimit != splitContainer.Height)
                {
                // Can happen when the dialog first appears and the help status bar is enabled or disabled.
                m_maxSplitterDistance = -1;
                }
            }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the toolbar, both lists, the hidden cell editors and the context menus and wires
        /// their events; several Visible and Enabled states are read from MarkupManagerAddIn here
        /// and refreshed later by UpdateMarkupControls.
        /// </summary>
        private void InitializeComponent ()
            {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkupManagerForm));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.markupsToolStrip = new Bentley.UI.Controls.WinForms.ToolBoxToolStrip();
            this.filterComboBox = new Bentley.UI.Controls.WinForms.IconToolStripComboBox();
            this.newMarkupButton = new System.Windows.Forms.ToolStripButton();
            this.deleteMarkupButton = new System.Windows.Forms.ToolStripButton();
            this.reviewModeButton = new System.Windows.Forms.ToolStripButton();
            this.markupReportButton = new System.Windows.Forms.ToolStripButton();
            this.markupPdfButton = new System.Windows.Forms.ToolStripButton();
            this.markupSettingsButton = new System.Windows.Forms.ToolStripButton();
            this.markupCommitButton = new System.Windows.Forms.ToolStripButton();
            this.attachMarkupsButton = new System.Windows.Forms.ToolStripButton();
            this.detachMarkupsButton = new System.Windows.Forms.ToolStripButton();
            this.refreshMarkupsButton = new System.Windows.Forms.ToolStripButton();
            this.markupListView = new ListViewCustomColumns (this, ColumnListType.Markup);
            this.markupNameTextBox = new System.Windows.Forms.TextBox();
            this.markupDescTextBox = new System.Windows.Forms.TextBox();
            this.markupStatusComboBox = new System.Windows.Forms.ComboBox();
            this.markupPriorityComboBox = new System.Windows.Forms.ComboBox();
            this.markupAssignedToTextBox = new System.Windows.Forms.TextBox();
            this.markupDueDatePicker = new System.Windows.Forms.DateTimePicker();
            this.markupReviewedByTextBox = new System.Windows.Forms.TextBox();
            this.markupApprovedByTextBox = new System.Windows.Forms.TextBox();
            this.markupFileNameTextBox = new System.Windows.Forms.TextBox();
            this.m_templateComboBox = new Bentley.MarkupManager.TemplateComboBox();
            this.markupUser1ComboBox = new System.Windows.Forms.ComboBox();
            this.markupUser1TextBox = new System.Windows.Forms.TextBox();
            this.markupUser2ComboBox = new System.Windows.Forms.ComboBox();
            this.markupUser2TextBox = new System.Windows.Forms.TextBox();
            this.markupUser3ComboBox = new System.Windows.Forms.ComboBox();
            this.markupUser3TextBox = new System.Windows.Forms.TextBox();
            this.markupUser4ComboBox = new System.Windows.Forms.ComboBox();
            this.markupUser4TextBox = new System.Windows.Forms.TextBox();
            this.markupListViewHdrContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            // Created without the components container, unlike the two header menus.
            this.markupListViewContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
            this.markupOpenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.markupViewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.markupRenameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.markupDeleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.markupPdfMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.markupCaptureMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.markupPropertiesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newCommentButton = new System.Windows.Forms.ToolStripButton();
            this.showCommentsButton = new System.Windows.Forms.ToolStripButton();
            this.showPreviewButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.m_templateMenuItem = new Bentley.MarkupManager.TemplateMenuDropDown();
            this.commentColumnHdr = new System.Windows.Forms.ColumnHeader();
            this.reviewerColumnHdr = new System.Windows.Forms.ColumnHeader();
            this.commentDateColumnHdr = new System.Windows.Forms.ColumnHeader();
            this.commentListView = new ListViewCustomColumns (this, ColumnListType.Comment);
            this.commentListViewHdrContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            // Layout stays suspended across the whole build and resumes at the end, so the many
            // property changes lead to one layout pass.
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.markupsToolStrip.SuspendLayout();
            this.markupListView.SuspendLayout();
            this.commentListView.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.AutoSize = true;
            // Horizontal orientation stacks Panel1 (toolbar and markups) above Panel2 (comments),
            // so SplitterDistance is a height in pixels.
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // SplitterMoving marks a user drag so that SplitterMoved persists the distance only in
            // that case.
            this.splitContainer.SplitterMoving += new System.Windows.Forms.SplitterCancelEventHandler(this.splitContainer_SplitterMoving);
            this.splitContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer_SplitterMoved);
            // Any size change reruns layout, which goes through OnLayout and may reset the cached
            // maximum splitter distance.
            this.splitContainer.SizeChanged += delegate ( object sender, EventArgs args ) { PerformLayout (); };
            // 
            // markupsToolStrip
            // 
            this.markupsToolStrip.Name = "markupsToolStrip";
            this.markupsToolStrip.GripMargin = new System.Windows.Forms.Padding(3);
            this.markupsToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.markupsToolStrip.Dock = System.Windows.Forms.DockStyle.Top;
            this.markupsToolStrip.TabStop = true;
            this.markupsToolStrip.TabIndex = 1;
            this.markupsToolStrip.ImageScalingSize = new System.Drawing.Size(23, 23);
            this.markupsToolStrip.Renderer = BentleyToolStripProfessionalRenderer.SharedInstance;
            // Item order here is the toolbar order; toolStripSeparator2 follows reviewModeButton's
            // visibility, both below and in UpdateMarkupControls.
            this.markupsToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterComboBox,
            this.refreshMarkupsButton,
            this.markupCommitButton,
            this.markupSettingsButton,
            this.toolStripSeparator1,
            this.newMarkupButton,
            this.markupPdfButton,
            this.deleteMarkupButton,
            this.toolStripSeparator2,
            this.reviewModeButton,
            this.toolStripSeparator3,
            this.showPreviewButton,
            this.attachMarkupsButton,
            this.detachMarkupsButton,
            this.toolStripSeparator4,
            this.showCommentsButton,
            this.toolStripSeparator5,
            this.newCommentButton});
            resources.ApplyResources(this.markupsToolStrip, "markupsToolStrip");
            // 
            // filterComboBox
            // 
            this.filterComboBox.Name = "filterComboBox";
            this.filterComboBox.Enabled = true;
            this.filterComboBox.Visible = true;
            this.filterComboBox.AutoSize = false;
            // FilterComboBoxPopulate adds at most three entries, so all of them show without
            // scrolling.
            this.filterComboBox.MaxDropDownItems = 3;
            this.filterComboBox.BackColor = System.Drawing.SystemColors.Window;
            this.filterComboBox.CurrentItem = null;
            this.filterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.filterComboBox.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.filterComboBox.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
            resources.ApplyResources(this.filterComboBox, "filterComboBox");
            // 
            // refreshMarkupsButton
            //
            this.refreshMarkupsButton.Name = "refreshMarkupsButton";
            this.refreshMarkupsButton.Enabled = false;
            this.refreshMarkupsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshMarkupsButton.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("Refresh", new Size (24, 24));
            this.refreshMarkupsButton.Click += new System.EventHandler(this.refreshMarkupsButton_Click);
            resources.ApplyResources(this.refreshMarkupsButton,"refreshMarkupsButton");
            // 
            // newMarkupButton
            // 
            this.newMarkupButton.Name = "newMarkupButton";
            this.newMarkupButton.Enabled = false;
            // Hidden in markup browser mode and outside an overlay; UpdateMarkupControls reapplies
            // the same rule.
            this.newMarkupButton.Visible = !MarkupManagerAddIn.IsMarkupBrowserMode && MarkupManagerAddIn.IsActiveModelInOverlay;
            this.newMarkupButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newMarkupButton.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("CreateMarkup", new Size (24, 24));
            this.newMarkupButton.Click += new System.EventHandler(this.newMarkupButton_Click);
            resources.ApplyResources(this.newMarkupButton, "newMarkupButton");
            // 
            // markupPdfButton
            // 
            this.markupPdfButton.Name = "markupPdfButton";
            this.markupPdfButton.Enabled = false;
            this.markupPdfButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.markupPdfButton.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("PDF", new Size (24, 24));
            this.markupPdfButton.Click += new System.EventHandler(this.markupPdfButton_Click);
            resources.ApplyResources(this.markupPdfButton, "markupPdfButton");
            // 
            // deleteMarkupButton
            // 
            this.deleteMarkupButton.Name = "deleteMarkupButton";
            this.deleteMarkupButton.Enabled = false;
            this.deleteMarkupButton.Visible = MarkupManagerAddIn.IsActiveModelInOverlay;
            this.deleteMarkupButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteMarkupButton.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("Delete", new Size (24, 24));
            this.deleteMarkupButton.Click += new System.EventHandler(this.deleteMarkupButton_Click);
            resources.ApplyResources(this.deleteMarkupButton, "deleteMarkupButton");
            // 
            // reviewModeButton
            // 
            this.reviewModeButton.Name = "reviewModeButton";
            this.reviewModeButton.Enabled = false;
            this.reviewModeButton.Visible = MarkupManagerAddIn.IsActiveModelInOverlay;
            this.reviewModeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.reviewModeButton.ForeColor = System.Drawing.SystemColors.WindowText;
            this.reviewModeButton.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("ReviewMode", new Size (24, 24));
            this.reviewModeButton.Click += new System.EventHandler(this.reviewModeButton_Click);
            resources.ApplyResources(this.reviewModeButton, "reviewModeButton");
            // The separator next to reviewModeButton follows its visibility so no lone separator
            // is left when the button is hidden.
            this.toolStripSeparator2.Visible = reviewModeButton.Visible;
            // 
            // newCommentButton
            // 
            this.newCommentButton.Name = "newCommentButton";
            this.newCommentButton.Enabled = false;
            this.newCommentButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newCommentButton.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("CreateMarkupComment", new Size (24, 24));
            this.newCommentButton.Click += new System.EventHandler(this.newCommentButton_Click);
            resources.ApplyResources(this.newCommentButton, "newCommentButton");
            // 
            // showCommentsButton
            // 
            this.showCommentsButton.Name = "showCommentsButton";
            this.showCommentsButton.Enabled = true;
            this.showCommentsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.showCommentsButton.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("PanelHorizontal", new Size (24, 24));
            this.showCommentsButton.ForeColor = System.Drawing.SystemColors.WindowText;
            this.showCommentsButton.Click += new System.EventHandler(this.showCommentsButton_Click);
            resources.ApplyResources(this.showCommentsButton, "showCommentsButton");
            // 
            // showPreviewButton
            // 
            this.showPreviewButton.Name = "showPreviewButton";
            this.showPreviewButton.Enabled = false;
            this.showPreviewButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.showPreviewButton.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("MarkupPreview", new Size (24, 24));
            this.showPreviewButton.ForeColor = System.Drawing.SystemColors.WindowText;
            this.showPreviewButton.Click += new System.EventHandler(this.showPreviewButton_Click);
            resources.ApplyResources(this.showPreviewButton, "showPreviewButton");
            // 
            // attachMarkupsButton
            // 
            this.attachMarkupsButton.Name = "attachMarkupsButton";
            this.attachMarkupsButton.Enabled = false;
            this.attachMarkupsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.attachMarkupsButton.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("AttachRedline", new Size (24, 24));
            this.attachMarkupsButton.ForeColor = System.Drawing.SystemColors.WindowText;
            this.attachMarkupsButton.Click += new System.EventHandler(this.attachMarkupsButton_Click);
            resources.ApplyResources(this.attachMarkupsButton, "attachMarkupsButton");
            // 
            // detachMarkupsButton
            // 
            this.detachMarkupsButton.Name = "detachMarkupsButton";
            this.detachMarkupsButton.Enabled = false;
            this.detachMarkupsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
            this.detachMarkupsButton.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("DetachRedline", new Size (24, 24));
            this.detachMarkupsButton.ForeColor = System.Drawing.SystemColors.WindowText;
            this.detachMarkupsButton.Click += new System.EventHandler(this.detachMarkupsButton_Click);
            resources.ApplyResources(this.detachMarkupsButton, "detachMarkupsButton");
            // 
            // markupSettingsButton
            // 
            this.markupSettingsButton.Name = "markupSettingsButton";
            this.markupSettingsButton.Enabled = true;
            this.markupSettingsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.markupSettingsButton.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("DisplaySettings", new Size (24, 24));
            this.markupSettingsButton.Click += new System.EventHandler(this.markupSettingsButton_Click);
            resources.ApplyResources(this.markupSettingsButton, "markupSettingsButton");
            // 
            // markupCommitButton
            // 
            this.markupCommitButton.Name = "markupCommitButton";
            // Shown only when IsPWIntegratedSession is true, and enabled only while MarkupAddin
            // reports uncommitted overlay updates; the commit handler and UpdateMarkupControls
            // recompute the enabled state.
            this.markupCommitButton.Visible = Markup.MarkupAddin.IsPWIntegratedSession ();
            this.markupCommitButton.Enabled = Markup.MarkupAddin.IsAnyUncommitedOverlayUpdate ();
            this.markupCommitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.markupCommitButton.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("LocalChanges", new Size (24, 24));
            this.markupCommitButton.Click += new System.EventHandler(this.markupCommitButton_Click);
            resources.ApplyResources(this.markupCommitButton, "markupCommitButton");
            // 
            // markupReportButton
            // 
            this.markupReportButton.Name = "markupReportButton";
            this.markupReportButton.Enabled = false;
            this.markupReportButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.markupReportButton.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("DBGenerateReport", new Size (24, 24));
            this.markupReportButton.Click += new System.EventHandler(this.markupReportButton_Click);
            resources.ApplyResources(this.markupReportButton, "markupReportButton");
            // 
            // markupListView
            // 
            this.markupListView.Name = "markupListView";
            this.markupListView.AllowColumnReorder = true;
            resources.ApplyResources(this.markupListView, "markupListView");
            this.markupListView.UseCompatibleStateImageBehavior = true;
            this.markupListView.View = System.Windows.Forms.View.Details;
            this.markupListView.AutoSize = true;
            this.markupListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.markupListView.TabStop = true;
            this.markupListView.HideSelection = false;
            this.markupListView.TabIndex = 2;
            this.markupListView.OwnerDraw = true;
            this.markupListView.CheckBoxes = false;
            // Separate menus are attached for rows and for the column header, so a right click on
            // the header gets the show/hide column menu instead of the markup commands.
            this.markupListView.SetContextMenu (this.markupListViewContextMenuStrip);
            this.markupListView.SetHeaderContextMenu (this.markupListViewHdrContextMenuStrip);
            this.markupListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.markupListView.FullRowSelect = true;
            this.markupListView.SelectedIndexChanged += new System.EventHandler (this.markupListView_SelectedIndexChanged);
            this.markupListView.DoubleClick += new System.EventHandler (this.markupListView_DoubleClick);
            this.markupListView.KeyDown += new System.Windows.Forms.KeyEventHandler (this.markupListView_KeyDown);
            // The list view's own header handlers are subscribed first and run first; the form's
            // ColumnReordered handler then rebuilds the sort managers so sort types follow the
            // moved columns.
            this.markupListView.ColumnRightClick += new Bentley.UI.Controls.WinForms.ListViewEx.ListViewExRightClickEventHandler (this.markupListView.listView_ColumnRightClick);
            this.markupListView.ColumnReordered += new System.Windows.Forms.ColumnReorderedEventHandler (this.markupListView.listView_ColumnReordered);
            this.markupListView.ColumnReordered += new System.Windows.Forms.ColumnReorderedEventHandler (this.markupOrCommentListView_ColumnReordered);
            this.markupListView.DoubleClickActivation = false;
            // Cell clicks and edit completion feed the in-place editing flow in
            // markupListView_SubItemClicked and markupListView_SubItemEndEditing.
            this.markupListView.SubItemClicked +=new SubItemEventHandler (markupListView_SubItemClicked);
            this.markupListView.SubItemEndEditing += new SubItemEndEditingEventHandler(markupListView_SubItemEndEditing);
            // 
            // markupNameTextBox
            // 
            this.markupNameTextBox.Hide();
            // Each editor starts hidden as a child of Panel1, beside the list view;
            // markupListView_SubItemClicked passes it to StartEditing for a single cell.
            this.markupNameTextBox.Parent = this.splitContainer.Panel1;
            this.markupNameTextBox.MaxLength = 511;
            // 
            // markupDescTextBox
            // 
            this.markupDescTextBox.Hide();
            this.markupDescTextBox.Parent = this.splitContainer.Panel1;
            this.markupDescTextBox.MaxLength = 511;
            // 
            // markupStatusComboBox
            // 
            this.markupStatusComboBox.Hide();
            this.markupStatusComboBox.Parent = this.splitContainer.Panel1;
            this.markupStatusComboBox.AllowDrop = true;
            this.markupStatusComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // Closing the drop-down ends editing at once, so a choice is committed through
            // SubItemEndEditing without another click; every combo editor below is wired the same
            // way.
            this.markupStatusComboBox.DropDownClosed += new EventHandler(this.comboBox_DropDownClosed);
            this.markupStatusComboBox.FormattingEnabled = true;
            // 
            // markupPriorityComboBox
            // 
            this.markupPriorityComboBox.Hide();
            this.markupPriorityComboBox.Parent = this.splitContainer.Panel1;
            this.markupPriorityComboBox.AllowDrop = true;
            this.markupPriorityComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.markupPriorityComboBox.DropDownClosed += new EventHandler(this.comboBox_DropDownClosed);
            this.markupPriorityComboBox.FormattingEnabled = true;
            // 
            // m_templateComboBox
            // 
            this.m_templateComboBox.Hide();
            this.m_templateComboBox.Parent = this.splitContainer.Panel1;
            this.m_templateComboBox.AllowDrop = true;
            this.m_templateComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_templateComboBox.DropDownClosed += new EventHandler(this.comboBox_DropDownClosed);
            this.m_templateComboBox.FormattingEnabled = true;
            // 
            // markupUser1ComboBox
            // 
            this.markupUser1ComboBox.Hide();
            this.markupUser1ComboBox.Parent = this.splitContainer.Panel1;
            this.markupUser1ComboBox.AllowDrop = true;
            this.markupUser1ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.markupUser1ComboBox.DropDownClosed += new EventHandler(this.comboBox_DropDownClosed);
            this.markupUser1ComboBox.FormattingEnabled = true;
            // 
            // markupUser1TextBox
            // 
            this.markupUser1TextBox.Hide();
            this.markupUser1TextBox.Parent = this.splitContainer.Panel1;
            // 
            // markupUser2ComboBox
            // 
            this.markupUser2ComboBox.Hide();
            this.markupUser2ComboBox.Parent = this.splitContainer.Panel1;
            this.markupUser2ComboBox.AllowDrop = true;
            this.markupUser2ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.markupUser2ComboBox.DropDownClosed += new EventHandler(this.comboBox_DropDownClosed);
            this.markupUser2ComboBox.FormattingEnabled = true;
            // 
            // markupUser2TextBox
            // 
            this.markupUser2TextBox.Hide();
            this.markupUser2TextBox.Parent = this.splitContainer.Panel1;
            // 
            // markupUser3ComboBox
            // 
            this.markupUser3ComboBox.Hide();
            this.markupUser3ComboBox.Parent = this.splitContainer.Panel1;
            this.markupUser3ComboBox.AllowDrop = true;
            this.markupUser3ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.markupUser3ComboBox.DropDownClosed += new EventHandler(this.comboBox_DropDownClosed);
            this.markupUser3ComboBox.FormattingEnabled = true;
            // 
            // markupUser3TextBox
            // 
            this.markupUser3TextBox.Hide();
            this.markupUser3TextBox.Parent = this.splitContainer.Panel1;
            // 
            // markupUser4ComboBox
            // 
            this.markupUser4ComboBox.Hide();
            this.markupUser4ComboBox.Parent = this.splitContainer.Panel1;
            this.markupUser4ComboBox.AllowDrop = true;
            this.markupUser4ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.markupUser4ComboBox.DropDownClosed += new EventHandler(this.comboBox_DropDownClosed);
            this.markupUser4ComboBox.FormattingEnabled = true;
            // 
            // markupUser4TextBox
            // 
            this.markupUser4TextBox.Hide();
            this.markupUser4TextBox.Parent = this.splitContainer.Panel1;
            // 
            // markupAssignedToTextBox
            // 
            this.markupAssignedToTextBox.Hide();
            this.markupAssignedToTextBox.Parent = this.splitContainer.Panel1;
            // 
            // markupDueDatePicker
            // 
            this.markupDueDatePicker.Hide();
            this.markupDueDatePicker.Parent = this.splitContainer.Panel1;
            this.markupDueDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            // The check box lets the due date be cleared: unchecked means no date, which
            // SubItemEndEditing writes as MarkupData.NullDateTimeValue.
            this.markupDueDatePicker.ShowCheckBox = true;
            // 
            // markupReviewedByTextBox
            // 
            this.markupReviewedByTextBox.Hide();
            this.markupReviewedByTextBox.Parent = this.splitContainer.Panel1;
            // 
            // markupApprovedByTextBox
            // 
            this.markupApprovedByTextBox.Hide();
            this.markupApprovedByTextBox.Parent = this.splitContainer.Panel1;
            // 
            // markupFileNameTextBox
            // 
            this.markupFileNameTextBox.ReadOnly = true;
            // Read-only: while editing, the FileName cell shows directory plus file name, and
            // SubItemEndEditing puts back the text the cell had before.
            this.markupFileNameTextBox.Hide();
            this.markupFileNameTextBox.Parent = this.splitContainer.Panel1;
            // 
            // markupListViewContextMenuStrip
            // 
            this.markupListViewContextMenuStrip.Items.AddRange (new System.Windows.Forms.ToolStripItem[]{
            this.markupViewMenuItem,
            this.markupOpenMenuItem,
            this.markupRenameMenuItem,
            this.markupDeleteMenuItem,
            this.markupPdfMenuItem,
            this.markupCaptureMenuItem,
            this.markupPropertiesMenuItem,
            this.m_templateMenuItem});
            this.markupListViewContextMenuStrip.Renderer = BentleyToolStripProfessionalRenderer.SharedInstance;
            resources.ApplyResources(this.markupListViewContextMenuStrip, "markupListViewContextMenuStrip");
            // 
            // markupOpenMenuItem
            // 
            this.markupOpenMenuItem.Enabled = false;
            this.markupOpenMenuItem.Visible = MarkupManagerAddIn.IsActiveModelInOverlay;
            this.markupOpenMenuItem.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("MarkupDialog", new Size (24, 24));
            this.markupOpenMenuItem.Click += new System.EventHandler(this.markupOpenMenuItem_Click);
            // This later assignment leaves the item visible regardless of the overlay check above,
            // and UpdateMarkupControls does not change its visibility.
            this.markupOpenMenuItem.Visible = true;
            resources.ApplyResources(this.markupOpenMenuItem, "markupOpenMenuItem");
            // 
            // markupViewMenuItem
            // 
            this.markupViewMenuItem.Enabled = false;
            this.markupViewMenuItem.Visible = true;
            this.markupViewMenuItem.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("MarkupPlacemark", new Size (24, 24));
            this.markupViewMenuItem.Click += new System.EventHandler(this.markupViewMenuItem_Click);
            resources.ApplyResources(this.markupViewMenuItem, "markupViewMenuItem");
            // 
            // markupRenameMenuItem
            // 
            this.markupRenameMenuItem.Enabled = false;
            this.markupRenameMenuItem.Visible = MarkupManagerAddIn.IsActiveModelInOverlay;
            this.markupRenameMenuItem.Click += new System.EventHandler(this.markupRenameMenuItem_Click);
            resources.ApplyResources(this.markupRenameMenuItem, "markupRenameMenuItem");
            // 
            // markupDeleteMenuItem
            // 
            this.markupDeleteMenuItem.Enabled = false;
            this.markupDeleteMenuItem.Visible = MarkupManagerAddIn.IsActiveModelInOverlay;
            this.markupDeleteMenuItem.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("Delete", new Size (24, 24));
            // Menu Delete shares deleteMarkupButton_Click and menu PDF below shares
            // markupPdfButton_Click, so both paths run the same confirmation and detach steps.
            this.markupDeleteMenuItem.Click += new System.EventHandler(this.deleteMarkupButton_Click);
            resources.ApplyResources(this.markupDeleteMenuItem, "markupDeleteMenuItem");
            // 
            // markupPdfMenuItem
            // 
            this.markupPdfMenuItem.Enabled = false;
            this.markupPdfMenuItem.Visible = MarkupManagerAddIn.IsActiveModelInOverlay;
            this.markupPdfMenuItem.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("PDF", new Size (24, 24));
            this.markupPdfMenuItem.Click += new System.EventHandler(this.markupPdfButton_Click);
            resources.ApplyResources(this.markupPdfMenuItem, "markupPdfMenuItem");
            // 
            // m_templateMenuItem
            // 
            this.m_templateMenuItem.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("MarkupTemplate", new Size (24, 24));
            // Picking a template from this menu applies it to every selected markup in one
            // transaction through m_templateMenuItem_TemplateSelected.
            this.m_templateMenuItem.TemplateSelected += new Bentley.MarkupManager.TemplateEventHandler(this.m_templateMenuItem_TemplateSelected);
            resources.ApplyResources(this.m_templateMenuItem, "m_templateMenuItem");
            // 
            // markupCaptureMenuItem
            // 
            this.markupCaptureMenuItem.Enabled = true;
            // Initial visibility follows IsMarkupModel(null); UpdateMarkupControls later shows it
            // only when the selected markup's model is active.
            this.markupCaptureMenuItem.Visible = Markup.MarkupAddin.IsMarkupModel((string)null);
            this.markupCaptureMenuItem.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("RenderImage", new Size (24, 24));
            this.markupCaptureMenuItem.Click += new System.EventHandler(this.markupCaptureMenuItem_Click);
            resources.ApplyResources(this.markupCaptureMenuItem, "markupCaptureMenuItem");
            // 
            // markupPropertiesMenuItem
            // 
            this.markupPropertiesMenuItem.Enabled = false;
            this.markupPropertiesMenuItem.Visible = true;
            this.markupPropertiesMenuItem.Image = (Image)MarkupManagerAddIn.GetIconBitmapByName ("Properties", new Size (24, 24));
            this.markupPropertiesMenuItem.Click += new System.EventHandler(this.markupPropertiesMenuItem_Click);
            resources.ApplyResources(this.markupPropertiesMenuItem, "markupPropertiesMenuItem");
            // 
            // listViewHdrContextMenuStrip
            // 
            this.markupListViewHdrContextMenuStrip.Name = "markupListViewHdrContextMenuStrip";
            // The check margin shows each column's visible state; no images are used.
            this.markupListViewHdrContextMenuStrip.ShowCheckMargin = true;
            this.markupListViewHdrContextMenuStrip.ShowImageMargin = false;
            resources.ApplyResources(this.markupListViewHdrContextMenuStrip, "markupListViewHdrContextMenuStrip");
            // The menu is rebuilt on every Opening so its check marks reflect the current column
            // settings.
            this.markupListViewHdrContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.markupListViewHdrContextMenuStrip_Opening);
            // 
            // commentColumnHdr
            // 
            resources.ApplyResources(this.commentColumnHdr, "commentColumnHdr");
            // 
            // reviewerColumnHdr
            // 
            resources.ApplyResources(this.reviewerColumnHdr, "reviewerColumnHdr");
            // 
            // commentDateColumnHdr
            // 
            resources.ApplyResources(this.commentDateColumnHdr, "commentDateColumnHdr");
            // 
            // commentListView
            // 
            this.commentListView.AllowColumnReorder = true;
            resources.ApplyResources(this.commentListView, "commentListView");
            this.commentListView.Name = "commentListView";
            this.commentListView.UseCompatibleStateImageBehavior = true;
            this.commentListView.View = System.Windows.Forms.View.Details;
            this.commentListView.AutoSize = true;
            this.commentListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.commentListView.TabStop = true;
            this.commentListView.TabIndex = 4;
            this.commentListView.FullRowSelect = true;
            this.commentListView.HideSelection = false;
            this.commentListView.SetHeaderContextMenu (this.commentListViewHdrContextMenuStrip);
            this.commentListView.SelectedIndexChanged += new System.EventHandler (this.commentListView_SelectedIndexChanged);
            this.commentListView.DoubleClick += new System.EventHandler (this.commentListView_DoubleClick);
            this.commentListView.KeyDown += new System.Windows.Forms.KeyEventHandler (this.commentListView_KeyDown);
            this.commentListView.ColumnRightClick += new Bentley.UI.Controls.WinForms.ListViewEx.ListViewExRightClickEventHandler (this.commentListView.listView_ColumnRightClick);
            this.commentListView.ColumnReordered += new System.Windows.Forms.ColumnReorderedEventHandler (this.commentListView.listView_ColumnReordered);
            this.commentListView.ColumnReordered += new System.Windows.Forms.ColumnReorderedEventHandler(this.markupOrCommentListView_ColumnReordered);
            // 
            // commentListViewHdrContextMenuStrip
            // 
            this.commentListViewHdrContextMenuStrip.Name = "commentListViewHdrContextMenuStrip";
            this.commentListViewHdrContextMenuStrip.ShowCheckMargin = true;
            this.commentListViewHdrContextMenuStrip.ShowImageMargin = false;
            resources.ApplyResources(this.commentListViewHdrContextMenuStrip, "commentListViewHdrContextMenuStrip");
            this.commentListViewHdrContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.commentListViewHdrContextMenuStrip_Opening);
            // 
            // MarkupManagerForm
            // 
            this.Name = "MarkupManagerForm";
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            // Resize reapplies the persisted splitter distance through ResizeSplitter, and
            // FormClosing raises FormIsClosing.
            this.Resize += new System.EventHandler(this.markupManagerForm_Resize);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.markupManagerForm_Closing);
            resources.ApplyResources(this, "$this");
            // Adding the Fill list view before the Top tool strip makes the strip dock first and
            // the list take the remaining space, the same order OnUndocking restores.
            this.splitContainer.Panel1.Controls.Add(this.markupListView);
            this.splitContainer.Panel1.Controls.Add(this.markupsToolStrip);
            this.splitContainer.Panel2.Controls.Add(this.commentListView);
            this.Controls.Add(this.splitContainer);
            this.markupsToolStrip.ResumeLayout(false);
            this.markupListView.ResumeLayout(false);
            this.commentListView.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

            }

        #endregion

        // MarkupManagerForm events
        private void markupManagerForm_Resize ( object sender, EventArgs e )
            {
            // Reapplies the persisted splitter distance, or collapses the comments, but only once
            // InitializeSplitter has run.
            ResizeSplitter ();
            }

        // MarkupManagerForm events
        private void markupManagerForm_Closing ( object sender, System.Windows.Forms.FormClosingEventArgs e )
            {
            e.Cancel = false;
            if (FormIsClosing != null)
                {
                FormIsClosing (this, new EventArgs ());
                }
            }

        private void markupListViewHdrContextMenuStrip_Opening ( object sender, CancelEventArgs e )
            {
            PopulateListViewHdrContextMenu ((ContextMenuStrip)sender, ColumnListType.Markup);
            }

        // Populate the list view header column context menu from the CustomColumnsForm.
        private void PopulateListViewHdrContextMenu (ContextMenuStrip hdrContextMenuStrip, ColumnListType colListType)
            {
            // Clears the menu, then adds one checkable item per column, named by CustomName and
            // checked by CustomShow, followed by a separator, Show all and More. When the matching
            // column form is null or returns no list, the menu is left empty. Example: three
            // columns with display indices 0, 1 and 2 give three column items, the first disabled,
            // then the three fixed entries.
            hdrContextMenuStrip.Items.Clear ();

            List<CustomColumnInfo> colList = null;
            if (ColumnListType.Markup == colListType)
                {
                if (null != m_showHideMarkupColumnsForm)
                    {
                    colList = m_showHideMarkupColumnsForm.GetCustomColList ();
                    }
                }
            else if (ColumnListType.Comment == colListType)
                {
                if (null != m_showHideCommentColumnsForm)
                    {
                    colList = m_showHideCommentColumnsForm.GetCustomColList ();
                    }
                }

            if (null == colList)
                {
                return;
                }

            // Add list of columns
            ToolStripMenuItem toolStripMenuItem;
            foreach (CustomColumnInfo col in colList)
                {
                toolStripMenuItem = new ToolStripMenuItem ();
                toolStripMenuItem.Text = col.CustomName;
                toolStripMenuItem.CheckOnClick = true;
                toolStripMenuItem.Checked = col.CustomShow;
                if (ColumnListType.Markup == colListType)
                    {
                    toolStripMenuItem.Click += new EventHandler (markupListViewHdrContextMenuItem_Click);
                    }
                else
                    {
                    toolStripMenuItem.Click += new EventHandler (commentListViewHdrContextMenuItem_Click);
                    }

                // The column at display position 0 cannot be hidden, so its item is disabled.
                if (0 == col.CustomDisplayIndex)
                    {
                    toolStripMenuItem.Enabled = false;
                    }
                hdrContextMenuStrip.Items.Add (toolStripMenuItem);
                }
            // Add Separator
            ToolStripSeparator toolStripSeparator = new ToolStripSeparator ();
            hdrContextMenuStrip.Items.Add (toolStripSeparator);

            // Add show all columns
            ToolStripMenuItem toolStripMenuItemAll = new ToolStripMenuItem ();
            toolStripMenuItemAll.Text = MarkupManagerAddIn.GetLocalizedString ("LABEL_HeaderContextMenuItemShowAll");
            if (ColumnListType.Markup == colListType)
                {
                toolStripMenuItemAll.Click += new EventHandler (markupListViewHdrContextMenuItemShowAll_Click);
                }
            else
                {
                toolStripMenuItemAll.Click += new EventHandler (commentListViewHdrContextMenuItemShowAll_Click);
                }
            hdrContextMenuStrip.Items.Add (toolStripMenuItemAll);

            // Add more selection to open a dialog
            ToolStripMenuItem toolStripMenuItemMore = new ToolStripMenuItem ();
            toolStripMenuItemMore.Text = MarkupManagerAddIn.GetLocalizedString ("LABEL_HeaderContextMenuItemMore");
            if (ColumnListType.Markup == colListType)
                {
                toolStripMenuItemMore.Click += new EventHandler (markupListViewHdrContextMenuItemList_Click);
                }
            else
                {
                toolStripMenuItemMore.Click += new EventHandler (commentListViewHdrContextMenuItemList_Click);
                }
            hdrContextMenuStrip.Items.Add (toolStripMenuItemMore);
            }

        // Event handlers for list view header context menu clicks.
        private void markupListViewHdrContextMenuItem_Click ( object sender, EventArgs e )
            {
            // CheckOnClick has already toggled Checked when Click fires, so item.Checked is the
            // new visibility; the column is looked up by its CustomName, which is the item text.
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            CustomColumnInfo col = null;
            m_showHideMarkupColumnsForm.GetCustomColItem (ref col, item.Text);
            col.CustomShow = item.Checked;
            m_showHideMarkupColumnsForm.UpdateListView ();
            }

        /// <summary>
        /// Marks every markup column visible and applies the change in one UpdateListView call;
        /// returns without change when the form or its column list is null.
        /// </summary>
        private void markupListViewHdrContextMenuItemShowAll_Click ( object sender, EventArgs e )
            {
            if (null == m_showHideMarkupColumnsForm)
                {
                return;
                }
            List<CustomColumnInfo> colList = m_showHideMarkupColumnsForm.GetCustomColList ();
            if (null == colList)
                {
                return;
                }
            foreach (CustomColumnInfo col in colList)
                {
                col.CustomShow = true;
                }
            m_showHideMarkupColumnsForm.UpdateListView ();
            }

        /// <summary>
        /// Opens the full column dialog modally, recreating it if it is null and attaching it to
        /// the host while shown. Column order or visibility may change there, so the sort managers
        /// are rebuilt afterwards to keep sort types on the right columns.
        /// </summary>
        private void markupListViewHdrContextMenuItemList_Click ( object sender, EventArgs e )
            {
            if (null == m_showHideMarkupColumnsForm)
                {
                m_showHideMarkupColumnsForm = new CustomColumnsForm (markupListView);
                }
            m_showHideMarkupColumnsForm.ViewAllMode = markupListView.ViewAll;
            m_showHideMarkupColumnsForm.AttachAsTopLevelForm (MarkupManagerAddIn.GetInstance (), true);
            m_showHideMarkupColumnsForm.ShowDialog (this);
            m_showHideMarkupColumnsForm.DetachFromMicroStation ();
            // Create a new sort manager after changing a column property
            InitializeListViewSortManager ();
            }

        private void commentListViewHdrContextMenuStrip_Opening ( object sender, CancelEventArgs e )
            {
            PopulateListViewHdrContextMenu ((ContextMenuStrip)sender, ColumnListType.Comment);
            }

        /// <summary>
        /// Comment-list counterpart of markupListViewHdrContextMenuItem_Click, using the comment
        /// column form.
        /// </summary>
        private void commentListViewHdrContextMenuItem_Click ( object sender, EventArgs e )
            {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            CustomColumnInfo col = null;
            m_showHideCommentColumnsForm.GetCustomColItem (ref col, item.Text);
            col.CustomShow = item.Checked;
            m_showHideCommentColumnsForm.UpdateListView ();
            }

        private void commentListViewHdrContextMenuItemShowAll_Click ( object sender, EventArgs e )
            {
            if (null == m_showHideCommentColumnsForm)
                {
                return;
                }
            List<CustomColumnInfo> colList = m_showHideCommentColumnsForm.GetCustomColList ();
            if (null == colList)
                {
                return;
                }
            foreach (CustomColumnInfo col in colList)
                {
                col.CustomShow = true;
                }
            m_showHideCommentColumnsForm.UpdateListView ();
            }

        /// <summary>
        /// Comment-list counterpart of markupListViewHdrContextMenuItemList_Click;
        /// InitializeListViewSortManager rebuilds both sort managers afterwards.
        /// </summary>
        private void commentListViewHdrContextMenuItemList_Click ( object sender, EventArgs e )
            {
            if (null == m_showHideCommentColumnsForm)
                {
                m_showHideCommentColumnsForm = new CustomColumnsForm (commentListView);
                }
            m_showHideCommentColumnsForm.ViewAllMode = commentListView.ViewAll;
            m_showHideCommentColumnsForm.AttachAsTopLevelForm (MarkupManagerAddIn.GetInstance (), true);
            m_showHideCommentColumnsForm.ShowDialog (this);
            m_showHideCommentColumnsForm.DetachFromMicroStation ();
            // Create a new sort manager after changing a column property
            InitializeListViewSortManager ();
            }

        /// <summary>
        /// Returns the second ';' field of a row Tag, the markup's file path. Example:
        /// "m1;C:\p\a.dgn;C:\p\;Related" gives "C:\p\a.dgn". It needs a ';' after the file field,
        /// which AddMarkupToList writes in every Tag.
        /// </summary>
        private void GetFileNameFromTag (out string fileName, string tag)
            {
            // Strip off pre ";" text at the beginning
            fileName = tag.Substring (tag.IndexOf (';') + 1);
            // Strip off post ";" text at the end
            fileName = fileName.Substring (0, fileName.IndexOf (';'));
            }

        /// <summary>
        /// Returns the third ';' field, the directory string passed to AddMarkupToList as strPath.
        /// Example: "m1;C:\p\a.dgn;D:\work\;Related" gives "D:\work\"; callers append the bare file
        /// name to it.
        /// </summary>
        private void GetFilePathFromTag (out string filePath, string tag)
            {
            // Strip off pre ";" text at the beginning
            filePath = tag.Substring (tag.IndexOf (';') + 1);
            // Strip off pre ";" text at the beginning
            filePath = filePath.Substring (filePath.IndexOf (';') + 1);
            // Strip off post ";" text at the end
            filePath = filePath.Substring (0, filePath.IndexOf (';'));
            }
        /// <summary>
        /// Reads name and file of the first selected row; callers must ensure a selection exists,
        /// since SelectedItems[0] throws on an empty selection.
        /// </summary>
        private void GetFirstSelectedMarkup (out string markupName, out string fileName)
            {
            ListViewItem first = markupListView.SelectedItems[0];
            markupName = first.SubItems[0].Text;
            string tag = first.Tag.ToString ();
            GetFileNameFromTag (out fileName, tag);
            }

        /// <summary>
        /// Runs the saved-view command for the first selected markup, quoting both arguments so
        /// names and paths with spaces stay whole: markup Plan A in C:\p\a.dgn becomes "Plan A"
        /// "C:\p\a.dgn".
        /// </summary>
        private void ApplyMarkupSavedView ()
            {
            Utilities.BeginWaitCursor ();
            string markupName;
            string fileName;
            GetFirstSelectedMarkup (out markupName, out fileName);
            string args = string.Format ("\"{0}\" \"{1}\"", markupName, fileName);
            Markup.MarkupAddin.CmdApplySavedView (args);
            Utilities.EndWaitCursor ();
            }

        /// <summary>
        /// Opens the first selected markup with list refreshes suspended around CmdOpen.
        /// SelectOpenMarkup(true) then asks the next list rebuild to select the opened markup, new
        /// markups are disabled, reviewModeButton is enabled, and UpdateMarkupControls(false) also
        /// reloads the template lists.
        /// </summary>
        private void OpenSelectedMarkup ()
            {
            MarkupManagerAddIn.SuspendRefresh (true);
            Utilities.BeginWaitCursor ();
            string markupName;
            string fileName;
            GetFirstSelectedMarkup (out markupName, out fileName);
            string args = string.Format ("\"{0}\" \"{1}\"", markupName, fileName);
            Markup.MarkupAddin.CmdOpen (args);
            MarkupManagerAddIn.SuspendRefresh (false);
            SelectOpenMarkup (true);
            EnableNewMarkupButton (false);
            EnableReviewModeButton (true);
            UpdateMarkupControls (false);
            Utilities.EndWaitCursor ();
            }

        /// <summary>
        /// true runs CmdShowPreview for the first selected markup; false hides the preview and
        /// needs no selection.
        /// </summary>
        private void ShowMarkupPreview ( bool show )
            {
            if (show)
                {
                string markupName;
                string fileName;
                GetFirstSelectedMarkup (out markupName, out fileName);
                string args = string.Format ("\"{0}\" \"{1}\"", markupName, fileName);
                Utilities.BeginWaitCursor ();
                Markup.MarkupAddin.CmdShowPreview (args);
                Utilities.EndWaitCursor ();
                }
            else
                {
                Markup.MarkupAddin.CmdHidePreview ((string)null);
                }
            }

        /// <summary>
        /// An empty selection resets the controls and the cache. When the selection matches the
        /// cache, only the controls are refreshed; otherwise the cache is refilled, comments
        /// reloaded, the selection scrolled into view and an already loaded preview refreshed.
        /// </summary>
        private void markupListView_SelectedIndexChanged ( object sender, System.EventArgs e )
            {
            ListView.SelectedListViewItemCollection selectedItems = markupListView.SelectedItems;
            int count = selectedItems.Count;
            if (0 == count)
                {
                UpdateMarkupControls (true);
                m_lastSelectedMarkups.Clear ();
                return;
                }

            // Check to see if list has changed
            if (count == m_lastSelectedMarkups.Count)
            {
                // differentStates becomes true as soon as any cached tag differs from a selected
                // tag in the nested comparison; reclicking the same single row compares one tag
                // with itself, stays false and skips the comment reload.
                bool differentStates = false;

                foreach (ListViewItem item in selectedItems)
                    {
                    foreach (string str in m_lastSelectedMarkups)
                        {
                        if (!str.Equals (item.Tag.ToString ()))
                            {
                            differentStates = true;
                            break;
                            }
                        }
                    }

                if (!differentStates)
                    {
                    // Only update the controls for the same item, and do not update the comments list.
                    UpdateMarkupControls (false);
                    return;
                    }
            }

            // Cache the selected markups
            Utilities.BeginWaitCursor ();
            m_lastSelectedMarkups.Clear ();
            foreach (ListViewItem item in selectedItems)
                {
                m_lastSelectedMarkups.Add (item.Tag.ToString ());
                }

            // Update the comments from the last selected (one) markup.
            UpdateCommentList ();

            // Update the underlying controls
            UpdateMarkupControls (true);

            // Make sure the first selected item is visible
            EnsureSelectedListViewItemsAreVisible ();

            // Update the preview
            if (IntPtr.Zero != mdlSystem_findMdlDesc ("markupview"))
                {
                // A non-zero descriptor means the markupview task is loaded, so the open preview
                // is updated for the new selection; no preview is opened when it is not loaded.
                ShowMarkupPreview (true);
                }
            Utilities.EndWaitCursor ();
            }

        /// <summary>
        /// Handles Delete, single-step Up and Down, and Ctrl+A itself, and suppresses the default
        /// key handling for those keys.
        /// </summary>
        private void markupListView_KeyDown ( object sender, KeyEventArgs e )
            {
            if (e.KeyCode == Keys.Delete)
                {
                // Delete acts only when the Delete menu item is enabled, which
                // UpdateMarkupControls decides from permissions and selection.
                if (markupDeleteMenuItem.Enabled)
                    {
                    deleteMarkup ();
                    }
                e.SuppressKeyPress = true;
                }
            else if (e.KeyCode == Keys.Down)
                {
                // Up and Down only move a single selection: the old row is deselected and redrawn,
                // the neighbour selected and scrolled into view. At the first or last row nothing
                // moves but the key is still swallowed; with several rows selected the key passes
                // through unhandled.
                if (0 < markupListView.Items.Count && 1 == markupListView.SelectedItems.Count)
                    {
                    int index = markupListView.SelectedIndices[0];
                    if (index < markupListView.Items.Count - 1)
                        {
                        markupListView.SelectedItems.Clear ();
                        markupListView.RedrawItems (index, index, false);
                        markupListView.SelectedIndices.Add (index + 1);
                        markupListView.EnsureVisible (index + 1);
                        }
                    e.SuppressKeyPress = true;
                    }
                }
            else if (e.KeyCode == Keys.Up)
                {
                if (0 < markupListView.Items.Count && 1 == markupListView.SelectedItems.Count)
                    {
                    int index = markupListView.SelectedIndices[0];
                    if (index > 0)
                        {
                        markupListView.SelectedItems.Clear ();
                        markupListView.RedrawItems (index, index, false);
                        markupListView.SelectedIndices.Add (index - 1);
                        markupListView.EnsureVisible (index - 1);
                        }
                    e.SuppressKeyPress = true;
                    }
                }
            else if (e.KeyCode == Keys.A && e.Control)
                {
                // Ctrl+A selects every row one by one.
                foreach (ListViewItem item in markupListView.Items)
                    {
                    item.Selected = true;
                    }
                e.SuppressKeyPress = true;
                }
            }

        private void commentListView_SelectedIndexChanged ( object sender, System.EventArgs e )
            {
            }

        /// <summary>
        /// Rebuilding the sort managers keeps the date and image sorters on the columns they now
        /// occupy; both lists are wired to this handler.
        /// </summary>
        public void markupOrCommentListView_ColumnReordered ( object sender, ColumnReorderedEventArgs e )
            {
            // Create a new sort manager after changing a column property
            InitializeListViewSortManager ();
            }

        /// <summary>
        /// Delete is swallowed with no action, so comments cannot be removed from the keyboard; Up,
        /// Down and Ctrl+A behave as in the markup list.
        /// </summary>
        private void commentListView_KeyDown ( object sender, KeyEventArgs e )
            {
            if (e.KeyCode == Keys.Delete)
                {
                e.SuppressKeyPress = true;
                }
            else if (e.KeyCode == Keys.Down)
                {
                if (0 < commentListView.Items.Count && 1 == commentListView.SelectedItems.Count)
                    {
                    int index = commentListView.SelectedIndices[0];
                    if (index < commentListView.Items.Count - 1)
                        {
                        commentListView.SelectedItems.Clear ();
                        commentListView.RedrawItems (index, index, false);
                        commentListView.SelectedIndices.Add (index + 1);
                        commentListView.EnsureVisible (index + 1);
                        }
                    e.SuppressKeyPress = true;
                    }
                }
            else if (e.KeyCode == Keys.Up)
                {
                if (0 < commentListView.Items.Count && 1 == commentListView.SelectedItems.Count)
                    {
                    int index = commentListView.SelectedIndices[0];
                    if (index > 0)
                        {
                        commentListView.SelectedItems.Clear ();
                        commentListView.RedrawItems (index, index, false);
                        commentListView.SelectedIndices.Add (index - 1);
                        commentListView.EnsureVisible (index - 1);
                        }
                    e.SuppressKeyPress = true;
                    }
                }
            else if (e.KeyCode == Keys.A && e.Control)
                {
                foreach (ListViewItem item in commentListView.Items)
                    {
                    item.Selected = true;
                    }
                e.SuppressKeyPress = true;
                }
            }

        /// <summary>
        /// Needs exactly one selected row. Outside an overlay or in browser mode the saved view is
        /// applied and the preview shown without activating the markup; otherwise the markup is
        /// opened.
        /// </summary>
        private void markupListView_DoubleClick ( object sender, EventArgs e )
            {
            if (1 != markupListView.SelectedItems.Count)
                {
                return;
                }

            if (!MarkupManagerAddIn.IsActiveModelInOverlay || MarkupManagerAddIn.IsMarkupBrowserMode)
                {
                // Do NOT activate the overlay when browsing a markup file.
                ApplyMarkupSavedView ();
                ShowMarkupPreview (true);
                }
            else
                {
                OpenSelectedMarkup ();
                }
            }

        // Start the inplace edit of the markup name.
        private void markupRenameMenuItem_Click ( object sender, EventArgs e )
            {
            // Needs exactly one selected row. The suppress flag makes the next
            // SelectOpenMarkup(true) leave m_selectOpenMarkup unchanged. The file is fetched
            // first: a failed fetch aborts the rename, and a changed file is queued so it is
            // announced later.
            if (1 != markupListView.SelectedItems.Count)
                {
                return;
                }

            m_suppressSelectOpenMarkup = true;

            ListViewItem item = markupListView.SelectedItems[0];
            string tag = item.Tag.ToString ();
            string filePath;

            GetFileNameFromTag (out filePath, tag);

            // It's necessary to fetch the file for inplace editing
            bool fChanged = false;

            if (!MarkupManagerAddIn.FetchFile (filePath, false, out fChanged))
                return;

            if (fChanged)
                {
                // Make sure to add the updated file to the list so that it gets announced at the proper time
                Markup.MarkupAddin.AddUpdatedOverlayFileToList (filePath);
                }

            // The name before editing is kept for the comparison in
            // markupListView_SubItemEndEditing; editing starts on column 0 with the name text box.
            m_existingValue = item.SubItems[0].Text;

            markupListView.StartEditing (this.markupNameTextBox, item, 0);

            }

        // Handle clicks on the markup sub items: toggle the display state or start inplace editing.
        private void markupListView_SubItemClicked ( object sender, SubItemEventArgs e )
            {
            // Does nothing while m_allowInplaceEdit is false, that is after an edit was sent and
            // before ClearMarkupList runs. The Display column toggles attachment directly; the
            // attribute columns fetch the file where needed and start the matching editor.
            if (!m_allowInplaceEdit)
                return;

            ColumnId columnId = ColumnAtIndex (e.SubItem);
            string tag;
            string filePath;

            // Here, we need to handle the Display icon click (this means either Attach or Detach is invoked)
            // Since, this does not support any inline editing within this subitem. It should be straight forward.
            if (ColumnId.Display == columnId)
                {
                // Do not allow the "Attach/Detach markup" to be triggered in a 3D model or a markup model
                if (MarkupManagerAddIn.IsActiveModel3D || Markup.MarkupAddin.IsMarkupModel (null))
                    {
                    // Attach and detach are refused in a 3D model or a markup model, with an
                    // information message instead.
                    string notSupportedMsg = MarkupManagerAddIn.GetLocalizedString ("MSG_MarkupDisplayNotSupported");
                    Bentley.MicroStation.Application.MessageCenter.ShowInfoMessage (notSupportedMsg, null, false);
                    return;
                    }

                // Only rows whose Tag state suffix is Related or Attached can toggle; an unrelated
                // row, whose suffix is empty, shows a message instead.
                tag = e.Item.Tag.ToString ();

                // make sure that the markup is related or attached
                if (!tag.Substring (tag.LastIndexOf (';') + 1).Equals ("Related") && !tag.Substring (tag.LastIndexOf (';') + 1).Equals ("Attached"))
                    {
                    string nMsg = MarkupManagerAddIn.GetLocalizedString ("MSG_MarkupNotRelated");
                    Bentley.MicroStation.Application.MessageCenter.ShowInfoMessage (nMsg, null, false);
                    return;
                    }

                Utilities.BeginWaitCursor ();
                string itemName = e.Item.SubItems[0].Text;
                GetFileNameFromTag (out filePath, tag);

                int imageIndex;

                // Toggles from the live attach state rather than the Tag: detaching sets image 0
                // and suffix Related, attaching sets image 1 and suffix Attached. Example:
                // "m1;C:\p\a.dgn;C:\p\;Related" becomes "m1;C:\p\a.dgn;C:\p\;Attached" on attach.
                // The toolbar buttons are set from this row alone, whatever other rows are
                // selected.
                if (Markup.MarkupAddin.IsMarkupAttached (filePath, itemName))
                    {
                    Markup.MarkupAddin.DetachMarkup (filePath, itemName);
                    imageIndex = 0;
                    e.Item.Tag = tag.Substring (0, tag.LastIndexOf (';') + 1) + "Related";
                    attachMarkupsButton.Enabled = true;
                    detachMarkupsButton.Enabled = false;
                    }
                else
                    {
                    Markup.MarkupAddin.AttachMarkup (filePath, itemName);
                    imageIndex = 1;
                    e.Item.Tag = tag.Substring (0, tag.LastIndexOf (';') + 1) + "Attached";
                    attachMarkupsButton.Enabled = false;
                    detachMarkupsButton.Enabled = true;
                    }

                // Update the Image
                int columnIndex = markupListView.Columns.IndexOfKey (ColumnId.Display.ToString ());
                ListViewEditSubItem subItem = e.Item.SubItems[columnIndex] as ListViewEditSubItem;
                subItem.SetImageIndex (imageIndex);

                // Refresh the view
                markupListView.Invalidate ();
                Utilities.EndWaitCursor ();
                return;
                }

            switch (columnId)
                {
                case ColumnId.Description:
                case ColumnId.Status:
                case ColumnId.Priority:
                case ColumnId.AssignedTo:
                case ColumnId.DueDate:
                case ColumnId.ReviewedBy:
                case ColumnId.ApprovedBy:
                case ColumnId.FileName:
                case ColumnId.Template:
                case ColumnId.User1:
                case ColumnId.User2:
                case ColumnId.User3:
                case ColumnId.User4:

                    // Get the filepath from item
                    tag = e.Item.Tag.ToString ();
                    GetFileNameFromTag (out filePath, tag);

                    // Fetches the file before editing every listed column except FileName, and for
                    // Description only when the overlay file is active; a selection in a read-only
                    // file ends the click without editing. Example: Status always fetches, while
                    // Description in an inactive file fetches nothing and then starts no editor
                    // below.
                    if (ColumnId.FileName != columnId && 
                        (ColumnId.Description != columnId || (MarkupManagerAddIn.IsActiveModelInOverlay && Markup.MarkupAddin.IsOverlayFileActive ( filePath ) ) ))
                        {
                        // Fetch the file to check for latest version and replace it if different. 
                        if (AreAnySelectedMarkupsInReadOnlyFile ())
                            {
                            // We shouldn't have any row in inplace edit mode at this time since we're loading the same markup file.
                            return;
                            }

                        bool fChanged = false;

                        // It's necessary to fetch the file as long as we're not trying to invoke inplace editing on a
                        // read-only file.
                        if (!MarkupManagerAddIn.FetchFile (filePath, false, out fChanged))
                            return;

                        if (fChanged)
                            {
                            // Make sure to add the updated file to the list so that it gets announced at the proper time
                            Markup.MarkupAddin.AddUpdatedOverlayFileToList (filePath);
                            }
                        }

                    MarkupManagerAddIn.SetFocus ();

                    // The cell text before editing, used by SubItemEndEditing to detect an
                    // unchanged value and to restore the FileName cell.
                    m_existingValue = e.Item.SubItems[e.SubItem].Text;

                    switch (columnId)
                        {
                        case ColumnId.Description:
                          if (MarkupManagerAddIn.IsActiveModelInOverlay && Markup.MarkupAddin.IsOverlayFileActive (filePath))
                            {
                            markupListView.StartEditing (this.markupDescTextBox, e.Item, e.SubItem);
                            }
                        break;

                        case ColumnId.Status:
                            this.PopulateMarkupConfigPropertyCombo (this.markupStatusComboBox, "Status", m_existingValue);
                            markupListView.StartEditing (this.markupStatusComboBox, e.Item, e.SubItem);
                            break;

                        case ColumnId.AssignedTo:
                            // User-name editors get auto-complete from the repository list when
                            // that list holds names.
                            this.SetUpUsernameAutoComplete (this.markupAssignedToTextBox);
                            markupListView.StartEditing (this.markupAssignedToTextBox, e.Item, e.SubItem);
                            break;

                        case ColumnId.DueDate:
                            // An empty cell means no due date, so the picker's check box starts
                            // unchecked.
                            this.markupDueDatePicker.Checked = !string.IsNullOrEmpty (m_existingValue);
                            markupListView.StartEditing (this.markupDueDatePicker, e.Item, e.SubItem);
                            break;

                        case ColumnId.ReviewedBy:
                            this.SetUpUsernameAutoComplete (this.markupReviewedByTextBox);
                            markupListView.StartEditing (this.markupReviewedByTextBox, e.Item, e.SubItem);
                            break;

                        case ColumnId.ApprovedBy:
                            this.SetUpUsernameAutoComplete (this.markupApprovedByTextBox);
                            markupListView.StartEditing (this.markupApprovedByTextBox, e.Item, e.SubItem);
                            break;

                        case ColumnId.Priority:
                            PopulateMarkupConfigPropertyCombo (this.markupPriorityComboBox, "Priority", m_existingValue);
                            markupListView.StartEditing (this.markupPriorityComboBox, e.Item, e.SubItem);
                            break;

                        case ColumnId.FileName:
                            string fileDir;
                            // The cell temporarily shows directory plus bare file name: file
                            // C:\p\a.dgn with directory D:\work\ reads D:\work\a.dgn;
                            // SubItemEndEditing puts the previous text back.
                            GetFilePathFromTag (out fileDir, tag);
                            filePath = filePath.Substring (filePath.LastIndexOf ('\\') + 1);
                            e.Item.SubItems[e.SubItem].Text = fileDir + filePath;
                            markupListView.StartEditing (this.markupFileNameTextBox, e.Item, e.SubItem);
                            break;

                        case ColumnId.Template:
                            if (MarkupManagerAddIn.IsActiveModelInOverlay && Markup.MarkupAddin.IsOverlayFileActive (filePath))
                                {
                                // The template editor preselects the current template and only
                                // opens for a markup in the active overlay file.
                                m_templateComboBox.SelectTemplate (m_existingValue,true);
                                markupListView.StartEditing (this.m_templateComboBox, e.Item, e.SubItem);
                                }
                            break;

                        case ColumnId.User1:
                            // With no configured values for the user property,
                            // PopulateMarkupConfigPropertyCombo returns 0 and the free-text box is
                            // used instead of the combo.
                            int row1PropCount = this.PopulateMarkupConfigPropertyCombo (this.markupUser1ComboBox, "User1", m_existingValue);
                            Control row1UserControl = (0 >= row1PropCount) ? (Control)this.markupUser1TextBox : this.markupUser1ComboBox;

                            markupListView.StartEditing (row1UserControl, e.Item, e.SubItem);
                            break;

                        case ColumnId.User2:
                            int row2PropCount = this.PopulateMarkupConfigPropertyCombo (this.markupUser2ComboBox, "User2", m_existingValue);
                            Control row2UserControl = (0 >= row2PropCount) ? (Control)this.markupUser2TextBox : this.markupUser2ComboBox;

                            markupListView.StartEditing (row2UserControl, e.Item, e.SubItem);
                            break;

                        case ColumnId.User3:
                            int row3PropCount = this.PopulateMarkupConfigPropertyCombo (this.markupUser3ComboBox, "User3", m_existingValue);
                            Control row3UserControl = (0 >= row3PropCount) ? (Control)this.markupUser3TextBox : this.markupUser3ComboBox;

                            markupListView.StartEditing (row3UserControl, e.Item, e.SubItem);
                            break;

                        case ColumnId.User4:
                            int row4PropCount = this.PopulateMarkupConfigPropertyCombo (this.markupUser4ComboBox, "User4", m_existingValue);
                            Control row4UserControl = (0 >= row4PropCount) ? (Control)this.markupUser4TextBox : this.markupUser4ComboBox;

                            markupListView.StartEditing (row4UserControl, e.Item, e.SubItem);
                            break;

                        default:
                            break;
                        }
                    break;
                default:
                    break;
                }
            }

        /// <summary>
        /// Ends editing as soon as any combo editor's list closes, committing the choice.
        /// </summary>
        private void comboBox_DropDownClosed(object sender, EventArgs e)
        {
            this.markupListView.EndEditing(true);
        }

        /// <summary>
        /// Maps a column index to its ColumnId by comparing it with IndexOfKey for each enum name,
        /// so ids need not follow column order; returns the first match in enum order, or
        /// ColumnId.None when no column key sits at that index.
        /// </summary>
        private ColumnId ColumnAtIndex(int index)
            {
            foreach (ColumnId id in Enum.GetValues(typeof(ColumnId)))
            {
                if (index == this.markupListView.Columns.IndexOfKey((id).ToString()))
                    {
                    return id;
                    }
                }
            return ColumnId.None;
            }

        /// <summary>
        /// Turns a finished cell edit into a MarkupAddin update. Cancelled edits and unchanged text
        /// are ignored, except that Template always reaches its own check; renames go through
        /// CmdRename, FileName is restored, and each other column fills one field of an otherwise
        /// empty MarkupData sent with SetMarkupDataUI.
        /// </summary>
        private void markupListView_SubItemEndEditing ( object sender, SubItemEndEditingEventArgs e )
            {
            if ( e.Cancel )
                {
                return;
                }

            ColumnId column_id = ColumnAtIndex(e.SubItem);
            // Exact, case-sensitive comparison with the text captured when editing started.
            if ((ColumnId.Template != column_id) && m_existingValue.Equals (e.DisplayText))
                {
                // In all cases except for Markup Templates, early exit and avoid a redundant Markup update.
                return;
                }

            string markup_name = e.Item.Text;
            string tag = e.Item.Tag.ToString ();

            string file_path;

            GetFileNameFromTag ( out file_path, tag );

            MarkupData markup_data = new MarkupData();

            switch (column_id)
                {
                    case ColumnId.Name:
                        // The trimmed name is written back to DisplayText, so "  Plan A " shows
                        // and is compared as "Plan A"; a name that differs only by surrounding
                        // spaces therefore returns below without renaming.
                        e.DisplayText = e.DisplayText.Trim ();

                        string newMarkupName = e.DisplayText;

                        // Cancel if the name doesn't actually change
                        if ( m_existingValue.Equals ( newMarkupName ) )
                            return;

                        // Cancel if the new name isn't valid
                        if ( !MarkupAddin.IsValidMarkupName ( newMarkupName ) )
                            {
                            e.Cancel = true; // Prevent MS message
                            MessageBox.Show(MarkupManagerAddIn.GetLocalizedString("ERR_MarkupNotValid"), MarkupManagerAddIn.GetLocalizedString("STR_Error"), MessageBoxButtons.OK);
                            return;
                            }

                        // Cancel if the new name isn't unique
                        if ( !MarkupAddin.IsUniqueMarkupName ( newMarkupName ) )
                            {
                            e.Cancel = true; // Prevent MS message
                            MessageBox.Show ( MarkupManagerAddIn.GetLocalizedString ( "ERR_MarkupNotUnique" ), MarkupManagerAddIn.GetLocalizedString ( "STR_Error" ), MessageBoxButtons.OK );
                            return;
                            }

                        // Disallow double renaming. The name value in the subitem is the same one we started with...so we're trying again to change the name
                        m_allowInplaceEdit = false;

                        // We have to do the work here since there is no way to rename through the API
                        string args = string.Format ( "\"{0}\" \"{1}\"", m_existingValue, newMarkupName );
                        // Rename runs as a command with both names quoted, old then new, for
                        // example "Plan A" "Plan B"; it returns before SetMarkupDataUI, with
                        // m_allowInplaceEdit already false.
                        Markup.MarkupAddin.CmdRename ( args );

                        return;

                    case ColumnId.Description:
                        markup_data.Description = e.DisplayText;
                        break;

                    case ColumnId.Status:
                        markup_data.Status = e.DisplayText;
                        break;

                    case ColumnId.AssignedTo:
                        // The typed user name is replaced by the repository spelling when it
                        // matches ignoring case.
                        markup_data.AssignedTo = this.NormalizeAutoCompleteString(e.DisplayText);
                        break;

                    case ColumnId.DueDate:
                        if (this.markupDueDatePicker.Checked)
                            {
                            // The picker's display text is parsed back to a DateTime using the
                            // current culture; an unchecked picker stores
                            // MarkupData.NullDateTimeValue instead.
                            markup_data.DueDate = DateTime.Parse(e.DisplayText);
                            }
                        else
                            {
                            markup_data.DueDate = MarkupData.NullDateTimeValue;
                            }

                        break;

                    case ColumnId.ReviewedBy:
                        markup_data.ReviewedBy = this.NormalizeAutoCompleteString(e.DisplayText);
                        break;

                    case ColumnId.Priority:
                        markup_data.Priority = e.DisplayText;
                        break;

                    case ColumnId.FileName:
                        // The FileName cell is read-only: the text it had before editing is
                        // restored and nothing is written.
                        e.Item.SubItems[e.SubItem].Text = m_existingValue;
                        e.DisplayText = m_existingValue;
                        return;

                    case ColumnId.ApprovedBy:
                        markup_data.ApprovedBy = this.NormalizeAutoCompleteString(e.DisplayText);
                        break;

                    case ColumnId.Template:
                        if (string.Equals(this.m_existingValue, e.DisplayText, StringComparison.CurrentCultureIgnoreCase))
                            {
                            // The user chose the existing value (i.e. no change), but the Template cell stays in edit mode, use this to cancel editing
                            e.Cancel = true;
                            return;
                            }

                        markup_data.TemplateName = e.DisplayText;

                        break;

                    case ColumnId.User1:
                        markup_data.User1 = e.DisplayText;
                        break;

                    case ColumnId.User2:
                        markup_data.User2 = e.DisplayText;
                        break;

                    case ColumnId.User3:
                        markup_data.User3 = e.DisplayText;
                        break;

                    case ColumnId.User4:
                        markup_data.User4 = e.DisplayText;
                        break;

                    default:
                        break;
                }

            // Disallow double renaming. The description, status, ... value in the subitem is the same one we started with... so we're trying again to change it a second time
            m_allowInplaceEdit = false;

            // Only the one changed field is set in markup_data; the file comes from the Tag and
            // the name from the row text.
            Markup.MarkupAddin.SetMarkupDataUI ( file_path, markup_name, markup_data );
        }

        /// <summary>
        /// Shows one comment in full in a modal form. The row holds flattened text, so the stored
        /// comment is read again from the comment instance whose InstanceId equals the row Tag; if
        /// none matches, the form gets an empty comment. The markup name and file come from the
        /// first selected markup row.
        /// </summary>
        private void commentListView_DoubleClick(object sender, EventArgs e)
            {
            if (1 != commentListView.SelectedItems.Count)
                {
                return;
                }

            // Reviewer and date are read by column key, so they stay right if the columns are
            // reordered.
            int colCommentIndex = commentListView.Columns.IndexOfKey(ColumnId.Reviewer.ToString());
            int colDateIndex = commentListView.Columns.IndexOfKey(ColumnId.CommentDate.ToString());

            string markupName;
            string fileName;
            GetFirstSelectedMarkup(out markupName, out fileName);
            string currentCommentId = commentListView.SelectedItems[0].Tag.ToString();
            string reviewer = commentListView.SelectedItems[0].SubItems[colCommentIndex].Text;
            string createDate = commentListView.SelectedItems[0].SubItems[colDateIndex].Text;
            string comment = "";

            ECInstanceList commentInstances = Markup.MarkupAddin.GetCommentInstances(fileName, markupName);
            if (null != commentInstances)
                {
                foreach (IECInstance instance in commentInstances)
                    {
                    if (currentCommentId.Equals(instance.InstanceId))
                        {
                        comment = instance["Comment"].NativeValue.ToString();
                        break;
                        }
                    }
                }

            using (CommentEditForm commentEditForm = new CommentEditForm(markupName, reviewer, createDate, comment))
                {
                commentEditForm.AttachAsTopLevelForm (MarkupManagerAddIn.GetInstance (), true);
                commentEditForm.ShowDialog();
                commentEditForm.DetachFromMicroStation ();
                }
            }

        #region Markup filter controls
        /// <summary>
        /// Caches the new filter text before asking the add-in to refresh, so UpdateMarkupControls
        /// compares against the new filter.
        /// </summary>
        private void filterComboBox_SelectedIndexChanged ( object sender, EventArgs e )
            {
            m_currentMarkupFilter = GetSelectedMarkupFilter ();
            // Refresh the master file only.
            MarkupManagerAddIn.GetInstance ().RefreshMainForm();
            }
        #endregion

        #region Markup Button Clicks
        /// <summary>
        /// Creates a markup through the keyin; setting m_selectOpenMarkup asks the next list
        /// rebuild to select the markup whose model becomes active.
        /// </summary>
        private void newMarkupButton_Click ( object sender, EventArgs e )
            {
            Session.Instance.Keyin ("markup create");
            m_selectOpenMarkup = true;
            }
        #endregion

        #region Markup Report Button
        // Form PDF file name dialog
        private void GetPdfFileName ( string suggestedPdfFileName, out FileSpec resultFspec, out MSDocument msDocument ) 
            {
            // Asks the document manager for a new PDF document, suggesting the given name and the
            // MS_PLTFILES directory. When a document comes back, a short text file is written if
            // none exists at its local path, and the result spec is filled from the document
            // moniker: Ufs from its display name, Hfs from its file name or else the document's
            // own file name, plus the moniker string. A cancelled dialog leaves both outputs null.
            resultFspec = null;
            msDocument = null;
            MSDocumentOpenDialogParams fileParams = new MSDocumentOpenDialogParams();
            if (null != fileParams)
                {                
                fileParams.SetSuggestedFileName(suggestedPdfFileName);
                fileParams.SetDialogTitle(MarkupManagerAddIn.GetLocalizedString ("MSG_SelectPdfName"));
                fileParams.SetFilterInfoString(MarkupManagerAddIn.GetLocalizedString ("FILTER_PDFFILES"));
                fileParams.SetDefFileId(-154);
                string defaultDir = MdlConfigVar.GetExpandedConfigVar("MS_PLTFILES");
                fileParams.SetDefaultDir(defaultDir);
                FileListAttr options = (FileListAttr)4144;
                // The extra option flag is added only when MS_PLTFILES expands to a non-empty
                // directory.
                if (!String.IsNullOrEmpty(defaultDir))
                    {
                    options |= (FileListAttr)262144;
                    }
                fileParams.SetOpenCreate(options);
                MSDocumentManager msdm = MSDocumentManager.GetInstance();
                msDocument = msdm.CreateNewDocumentDialog(fileParams, (MSDocumentCreateOptions)10);
                // get FileSpec
                if ( null != msDocument )
                    {
                    string localPath = msDocument.GetFileName ();
                    // When no file exists at the returned path, a short UTF-8 text file is written
                    // so the File.Exists check below passes and the moniker is read.
                    if (!File.Exists(localPath))
                        {
                        using (var fileStream = File.Create(localPath))
                            {
                            byte[] b = new UTF8Encoding(true).GetBytes("This is a Bentley.MarkupManager PDF placeholder file!");
                            fileStream.Write(b, 0, b.Length);
                            fileStream.Close ();
                            }
                        }
                    if (File.Exists(localPath)) // Valid file was created using IMSDocument
                        {
                        MSDocumentMoniker document_moniker = msDocument.GetMoniker ();
                        if ( null != document_moniker )
                            {
                            resultFspec = new FileSpec ();

                            // This scenario is pretty rare (and probably not supported). Only possible
                            // if monkier refers to remote doc. Get the file name as UFS if possible.
                            // Note that Moniker FileName and DisplayName are not bound like file system paths.
                        
                            resultFspec.Ufs = document_moniker.GetDisplayName ();

                            // Moniker FileName is not always returned, so get it from IMSDocument if needed.
                        
                            resultFspec.Hfs = document_moniker.GetFileName ();
                            if ( null == resultFspec.Hfs )
                                {
                                resultFspec.Hfs = msDocument.GetFileName ();
                                }

                            // Moniker string will never be started by user and always 
                            // refers to a local file (possibly indirectly).

                            resultFspec.MonikerString = document_moniker.GetMonikerString ();

                            // Only the moniker is disposed here; the document is returned to the
                            // caller, which disposes it.
                            document_moniker.Dispose ();
                            }
                        }
                    }
                fileParams.Dispose();
                }
            }
        
        /// <summary>
        /// Called by the progress context on cancel; cancels the print set stored in the context
        /// when one is set.
        /// </summary>
        private void CancelPrintSetOperation ()
            {
            // We don't have an interface supporting Cancel at print set level.
            // And we can't call the ComPrintSet version: it's not in the map here.
            if (null != MarkupManagerAddIn.PrintProgressAndCancel && null != MarkupManagerAddIn.PrintProgressAndCancel.OperationPrintSet)
                {
                MarkupManagerAddIn.PrintProgressAndCancel.OperationPrintSet.Cancel ();
                }
            }

        /// <summary>
        /// Runs as the progress context's ThreadStart: publishes the prepared print set with
        /// m_publishingParams and reports the outcome to End.
        /// </summary>
        private void PublishingThreadProc ()
        {
            // Do the printing/publishing
            bool fSuccess = m_psPrintSet.Publish (m_publishingParams);

            // All done, tell the progress context
            MarkupManagerAddIn.PrintProgressAndCancel.End (fSuccess);
        }

        //------------------------------------------------------------------------
        // Start printing at explicit location. For multisheet on PDF, the output
        // file names will be suffixed with "_<number>" as needed.
        //------------------------------------------------------------------------
        public void CreatePdfFile ()
            {
            // Publishes every selected markup into one PDF. It loads the printer from
            // markup_pdf.pltcfg, asks for the output name, builds a print set with one folder
            // holding one print definition per markup, and runs the publish under a modal progress
            // context. Every early return still passes through finally, which flushes the message
            // queue, closes the print set, releases the printer and disposes the document; a
            // successful publish also registers the new document there.
            IPrinter printer = null;
            IPrintDefinition[] printDefinitions;
            FileSpec resultSpec = null;
            MSDocument publish_document = null;
            bool writeNote = false;

            try
                {                        
                bool is_commit_needed = false;

                IPrintManager printManager = PrintManagerProxy.GetLocalPrintManager();
                if ( null != printManager )
                    {
                    // Load the installed PDF printer driver.
                    printer = printManager.CreatePrinter ();
                    FileSpec printerFileSpec = new FileSpec ( "markup_pdf.pltcfg" );
                    // Stops when the printer configuration fails to load or its driver is not the
                    // expected kind.
                    if ( !printer.InitializeFromPrncfgFile ( printerFileSpec ) || printer.Driver != (PrinterDriver)6 )
                        {
                        return;
                        }

                    // Form the PDF file location/name based on first selected piece or file name.
                    string federatedFileName;
                    ListView.SelectedListViewItemCollection selectedMarkups = markupListView.SelectedItems;
                    // One selected row names the file after the markup plus the printer's default
                    // extension. Several rows start from DefaultOutputFile with config variables
                    // expanded; if that has no base name, the localized default name is used in
                    // the same directory. Example: an expansion of C:\out\ yields C:\out\ plus a
                    // dot and the extension, whose name part is empty, so the default name inside
                    // C:\out is used.
                    if (1 == markupListView.SelectedItems.Count)
                        {
                        // Use the item text
                        // ColumnId.Name
                        ListViewItem first = selectedMarkups[0];
                        string markupName = first.SubItems[0].Text;
                        federatedFileName = markupName +"."+ printer.DefaultExtension;
                        }
                    else
                        {
                        // Start with the same name as the used for the federated dgn when multiple items are selected
                        federatedFileName = MdlConfigVar.ExpandConfigVar(printer.DefaultOutputFile) + "." + printer.DefaultExtension;
                        if (0 == Path.GetFileNameWithoutExtension(federatedFileName).Length)
                            {
                            string defaultPdfName = MarkupManagerAddIn.GetLocalizedString ("STR_DefaultPdfName");
                            federatedFileName = Path.Combine(Path.GetDirectoryName(federatedFileName), defaultPdfName + "." + printer.DefaultExtension);
                            }
                        }
                    GetPdfFileName (federatedFileName, out resultSpec, out publish_document);
                    MarkupManagerAddIn.SetFocus (); // The PDF file dialog can cause the listview to lose focus
                    // A null spec means the file dialog was cancelled, and the operation ends
                    // before any print set exists.
                    if ( null == resultSpec )
                        {
                        return;
                        }

                    Utilities.BeginWaitCursor ();

                    // Create a new print set, and wire up to status updates
                    m_psPrintSet = printManager.CreatePrintSet ();
                    m_psPrintSet.OnStatus += new OperationStatusDelegate ( MarkupManagerAddIn.OnStatusHandler );

                    // If we're only printing there's no need to run the default model processing checks, or need to bring
                    // up a new worker instance.
                    m_psPrintSet.UseWorkerMicroStation = true;
                    // The worker instance stays on unless the single selected markup is in the
                    // master file and its name equals the active model's name.
                    if (1 == markupListView.SelectedItems.Count)
                    {
                        ListViewItem first = selectedMarkups[0];
                        string tag = first.Tag.ToString();
                        string filePath;
                        GetFileNameFromTag(out filePath, tag);
                        // Need a deeper check for the design file
                        if (filePath.Equals(DgnFileObject.GetMasterFile().Filename, StringComparison.CurrentCultureIgnoreCase))
                            {
                            string modellName = first.SubItems[0].Text;
                            if (modellName.Equals (ComApp.ActiveModelReference.Name, StringComparison.CurrentCultureIgnoreCase))
                                {
                                m_psPrintSet.UseWorkerMicroStation = false;
                                }
                            }
                        }

                    // Use of a printer object to initialize a print set is appropriate when you 
                    // just need a pltcfg-based workflow synthesized on a per-sheet basis.
                    if ( !m_psPrintSet.InitializeFromPrinter ( printer ) )
                        {
                        // A print set that cannot initialize from the printer ends the operation;
                        // finally still closes it.
                        return;
                        }

                    // Create simplest possible print style with one model arrangement section for multisheet environment.
                    IPrintStyle printStyle = printManager.CreatePrintStyle ();
                    // One print style with one model section is reused for every markup; the
                    // section's model list is reset per markup below.
                    printStyle.Type = (PrintStyleType)3;

                    ICadPrintStyleSection printStyleSection = printStyle.AddSection ( (PrintStyleSectionType)2 ) as ICadPrintStyleSection;
                    printStyleSection.PrintDefsCreationFromModelMode = (PrintDefsCreationFromModelMode)4;

                    // Add new print definition named folder to print set
                    IFolder folder = m_psPrintSet.CreateFolder ("My Folder");

                    // Process each selected active model
                    foreach (ListViewItem first in selectedMarkups)
                        {
                        // is_commit_needed limits the save of settings and design file to the
                        // first row from the master file, done before that row's fetch.
                        string modellName = first.SubItems[0].Text;
                        string tag = first.Tag.ToString();
                        string filePath;
                        GetFileNameFromTag(out filePath, tag);
                        // This is the case when a model for the master file was active.
                        if (!is_commit_needed && filePath.Equals(DgnFileObject.GetMasterFile().Filename, StringComparison.CurrentCultureIgnoreCase))
                            {
                            is_commit_needed = true;
                            // Save and Take Local Snapshot otherwise print is from the the old model realtionship.
                            // We need to save the dgn file before calling FetchFile for overlays.
                            ComApp.SaveSettings();
                            ComApp.ActiveDesignFile.Save();
                            }
                        bool changed = false;
                        // FetchFile is called with true here, unlike the edit paths, and any
                        // failed fetch stops the whole PDF.
                        if (!MarkupManagerAddIn.FetchFile(filePath, true, out changed))
                            {
                            // Early exit if unable to fetch the overlay file.
                            return;
                            }
                        FileSpec srcSpec = new FileSpec (filePath);
                        // The shared section is pointed at only this model before
                        // CreatePrintDefinitions reads it, so each call yields definitions for one
                        // markup.
                        printStyleSection.ModelNames.Clear ();
                        printStyleSection.ModelNames.Add (modellName);
                        printStyleSection.SetModelNamesModified ();
                        printDefinitions = m_psPrintSet.CreatePrintDefinitions (srcSpec, printStyle);
                        // The first definition is renamed model plus file: model Plan A in
                        // C:\p\a.dgn gives "Plan A : a.dgn"; all returned definitions go into the
                        // folder.
                        if (printDefinitions != null)
                            {
                            // Add a distinct [sub]model identifier to the sheet name, e.g., model name, or boundary name (e.g., "fence clip").
                            // Here, merely suffixing the file name of the sheet.
                            printDefinitions[0].Name = modellName + " : " + Path.GetFileName(filePath);

                            // Add the print definition array for the named folder
                            folder.Items.AddRange ( printDefinitions );
                            }
                        }

                    // Add the named folder, with print definitions nested in it, to the print set hierarchy
                    (m_psPrintSet as IFolder).Items.Add ( folder );

                    // The parameters shared across runs get this run's output spec, and
                    // UseSeparateJobs is cleared each time.
                    m_publishingParams.OutputFspec = resultSpec;
                    m_publishingParams.UseSeparateJobs = false;

                    // Configure global progress context
                    MessageHandler.GetInstance().BeginQueue();
                    // The progress text names the output file; the context holds the print set for
                    // cancel, the publishing thread start and the cancel callback.
                    string opText = Utilities.FormatString("MSG_PrintingOperation",  Path.GetFileName(resultSpec.GetHfsOrUfs ()));
                    MarkupManagerAddIn.PrintProgressAndCancel = new PrintProgressAndCancel();
                    MarkupManagerAddIn.PrintProgressAndCancel.OperationText = opText;
                    MarkupManagerAddIn.PrintProgressAndCancel.OperationPrintSet = m_psPrintSet;
                    MarkupManagerAddIn.PrintProgressAndCancel.ThreadStart = new System.Threading.ThreadStart(PublishingThreadProc);
                    MarkupManagerAddIn.PrintProgressAndCancel.OnCancelled = new OperationCancelledDelegate ( CancelPrintSetOperation ); // Overrid default behavior to run the printing thread serially

                    // A false result shows an error unless the user cancelled, then deletes the
                    // document and the file at the output path, ignoring errors from that
                    // deletion; a true result leaves the registration step to finally.
                    if (!MarkupManagerAddIn.PrintProgressAndCancel.RunModal())
                        {
                        if (!MarkupManagerAddIn.PrintProgressAndCancel.WasOperationCancelled)
                            {
                            MessageBox.Show(MarkupManagerAddIn.GetLocalizedString ("ERR_MarkupPDF"), MarkupManagerAddIn.GetLocalizedString ("STR_Error"), MessageBoxButtons.OK);
                            }
                        publish_document.Delete((MSDocumentDeleteOptions)0);
                        // Delete the file from the publish (OutputFspec) location.
                         try
                             {
                             File.Delete(resultSpec.GetHfsOrUfs());
                            }
                        catch(Exception)
                            {
                            // canceled or on preview error.
                            }
                        }
                    else
                        {
                        // Successful Publishing
                        writeNote = true;
                        }
                    }
                }
            catch(Exception e)
                {
                // Every exception ends in one dialog listing the message, each inner message on
                // its own line, and the stack trace.
                string excMsg = e.Message;
                Exception inner = e.InnerException;
                while(null != inner)
                    {
                    excMsg = excMsg + "\r\n" + inner.Message;
                    inner = inner.InnerException;
                    }
                excMsg = excMsg + "\r\n\r\n" + e.StackTrace;
                MessageBox.Show(excMsg, "Error");
                }
            finally
                {
                // Cleanup

                if ( writeNote) // Write back?
                    {
                    // Only after a successful publish: when OnNewFileCreated returns 0 the
                    // document is put with the given options, and any other result reports the PDF
                    // error.
                    if (publish_document.OnNewFileCreated() == 0)
                    // Update the history file
                        {
                        publish_document.PutByOptions((MSDocumentPutOptions)32);
                        }
                    else // Publish failed
                        {
                        MessageBox.Show(MarkupManagerAddIn.GetLocalizedString("ERR_MarkupPDF"), MarkupManagerAddIn.GetLocalizedString("STR_Error"), MessageBoxButtons.OK);
                        }
                    }

                // Clearing the global progress context means CancelPrintSetOperation finds nothing
                // to cancel afterwards.
                MarkupManagerAddIn.PrintProgressAndCancel = null;
                MessageHandler.GetInstance().FlushQueue();
                if (null != m_psPrintSet)
                    m_psPrintSet.Close();
                if (null != printer)
                    printer.Release();
                if (null != publish_document )
                    {
                    publish_document.Dispose ();
                    }
                Utilities.EndWaitCursor();
                }
            }

        /// <summary>
        /// Both attach buttons are disabled first; with an empty selection they stay disabled until
        /// UpdateMarkupControls runs. Otherwise all markups are detached, and every row still
        /// tagged Attached, not only selected ones, is flipped to Related with image 0 and attach
        /// enabled, so the list matches the detached state before CreatePdfFile runs.
        /// </summary>
        private void markupPdfButton_Click ( object sender, EventArgs e )
            {                 
            attachMarkupsButton.Enabled = false;
            detachMarkupsButton.Enabled = false;

            // See if there is anything to print
            if (0 == markupListView.SelectedItems.Count)
                {
                return;
                }
            
            // Detach all the attached markups
            Markup.MarkupAddin.DetachAllMarkups ();

            // Update the gui and tags of attached markups
            bool anitem = false;
            foreach ( ListViewItem item in markupListView.Items )
            {
                string tag = item.Tag.ToString();
                string state = tag.Substring(tag.LastIndexOf(';') + 1);

                // Example: "m1;C:\p\a.dgn;C:\p\;Attached" splits into state Attached and prefix
                // "m1;C:\p\a.dgn;C:\p\;", which becomes "m1;C:\p\a.dgn;C:\p\;Related".
                tag = tag.Substring(0, tag.LastIndexOf(';') + 1);

                if (state.Equals("Attached"))
                {
                    item.Tag = tag + "Related";
                    attachMarkupsButton.Enabled = true;
                    int index = markupListView.Columns.IndexOfKey(ColumnId.Display.ToString());
                    ListViewEditSubItem subItem = item.SubItems[index] as ListViewEditSubItem;
                    subItem.SetImageIndex(0);
                    anitem = true;
                }
            }

            // Refresh the view
            if (anitem) markupListView.Invalidate();

            CreatePdfFile ();

            Markup.MarkupAddin.TrackMarkupFeatureUsage ();
            }
        #endregion

        private void deleteMarkupButton_Click ( object sender, EventArgs e )
            {
            deleteMarkup ();
            }

        // Check to see if owned by current user
        private bool areSelectedMarkupsOwnedByUser (bool onlyCheckFirst)
        {
            // Compares each selected row's Creator cell with the active user name, ignoring case,
            // and returns false at the first mismatch; with onlyCheckFirst only the first row is
            // checked. An empty selection returns true.
            int index = markupListView.Columns.IndexOfKey (ColumnId.Creator.ToString ());

            ListView.SelectedListViewItemCollection selectedItems = markupListView.SelectedItems;
            foreach (ListViewItem item in selectedItems)
            {
                string userName = item.SubItems[index].Text;

                if (!userName.Equals (Markup.MarkupAddin.GetActiveUserName (), StringComparison.CurrentCultureIgnoreCase))
                {
                    return false;
                }
                else if (onlyCheckFirst)
                {
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// Deletes the selected markups after confirmation, refusing when
        /// IsActiveModelOriginallyReadOnly is true. The cached last selection is cleared so the
        /// rebuilt list does not reselect a deleted row. Each row is deleted by its quoted name
        /// alone while a progress form runs, and cancelling there stops before the next row.
        /// Progress is rows done over total: 1/3, 2/3, then 1.0 for three rows.
        /// </summary>
        private void deleteMarkup ()
            {
            if (0 == markupListView.SelectedItems.Count)
                {
                return;
                }

            if ( MarkupManagerAddIn.IsActiveModelOriginallyReadOnly )
                {
                // Early exit if we're in respectful mode
                MessageBox.Show (MarkupManagerAddIn.GetLocalizedString ("MSG_DeleteNotAllowed"), MarkupManagerAddIn.GetLocalizedString ("STR_DeleteMarkup"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
                }

            DialogResult result;
            result = MessageBox.Show(MarkupManagerAddIn.GetLocalizedString ("MSG_ConfirmMarkupDelete"), MarkupManagerAddIn.GetLocalizedString ("STR_DeleteMarkup"), MessageBoxButtons.YesNo);
            if (result == DialogResult.No)
                {
                return;
                }

            // Clear the last selected markup
            m_lastSelectedMarkupId = ("");

            ListView.SelectedListViewItemCollection selectedItems = markupListView.SelectedItems;
            Utilities.BeginWaitCursor ();

            // Loop thru the selected items
            MarkupManagerAddIn.BeginDeleteStatusForm();
            int numTotal = markupListView.SelectedItems.Count;
            double percentComplete = 0;
            foreach (ListViewItem item in selectedItems)
                {
                if (MarkupManagerAddIn.GetCancelMarkupDelete()) break;

                // Update percentage and status text.
                percentComplete += 1;
                string args = string.Format("\"{0}\"", item.SubItems[0].Text);

                Markup.MarkupAddin.CmdDelete(args);

                // Refresh progress form
                double progress = percentComplete / numTotal;
                DeleteProgressAndCancel.SetPercentComplete(progress);
                }
            MarkupManagerAddIn.EndDeleteStatusForm();

            // When no rows remain, the preview is hidden.
            if (0 == markupListView.Items.Count)
                {
                Markup.MarkupAddin.CmdHidePreview (null);
                }

            Utilities.EndWaitCursor();
            }

        #region Markup Context Menu Clicks
        /// <summary>
        /// Rasterizes the current markup, then refreshes the preview if the markupview task is
        /// loaded.
        /// </summary>
        private void markupCaptureMenuItem_Click ( object sender, EventArgs e )
            {
            Utilities.BeginWaitCursor ();
            Markup.MarkupAddin.CmdRasterize ( null );
            Utilities.EndWaitCursor ();

            if (IntPtr.Zero != mdlSystem_findMdlDesc ("markupview"))
                {
                ShowMarkupPreview (true);
                }
            }

        /// <summary>
        /// Opens the property form for the first selected markup. A read-only file or failed fetch
        /// does not stop it: the failure is passed to MarkupEditForm as its last argument, while a
        /// fetched file that changed is queued for announcement. The list repaints after OK.
        /// </summary>
        private void markupPropertiesMenuItem_Click ( object sender, EventArgs e )
            {
            m_suppressSelectOpenMarkup = true;
            string markupName;
            string fileName;
            GetFirstSelectedMarkup (out markupName, out fileName);

            // It's necessary to fetch the file for any potential edits in the properties dialog before its displayed
            bool failedFetchOrRefreshPermissions = false;
            bool fChanged = false;

            if ( AreAnySelectedMarkupsInReadOnlyFile () )
                {
                failedFetchOrRefreshPermissions = true;
                }
            else if (!MarkupManagerAddIn.FetchFile (fileName, false, out fChanged))
                {
                failedFetchOrRefreshPermissions = true;
                }
            else if (fChanged)
                {
                // Make sure to add the updated file to the list so that it gets announced at the proper time
                Markup.MarkupAddin.AddUpdatedOverlayFileToList (fileName);
                }
            
            using (MarkupEditForm editForm = new MarkupEditForm (fileName, markupName, MarkupManagerAddIn.IsActiveModelInOverlay, failedFetchOrRefreshPermissions))
                {
                editForm.AttachAsTopLevelForm (MarkupManagerAddIn.GetInstance(), true);
                if (DialogResult.OK == editForm.ShowDialog(this))
                    {
                    // Refresh the list view.
                    markupListView.Refresh ();
                    }
                editForm.DetachFromMicroStation ();
                }
            
            Markup.MarkupAddin.TrackMarkupFeatureUsage ();
            }

        private void markupOpenMenuItem_Click ( object sender, EventArgs e )
            {
            OpenSelectedMarkup ();
            }

        /// <summary>
        /// Applies the saved view and shows the preview without opening the markup, as a
        /// double-click does outside an overlay.
        /// </summary>
        private void markupViewMenuItem_Click ( object sender, EventArgs e )
            {
            ApplyMarkupSavedView();
            ShowMarkupPreview (true);
            }

        private void markupReportButton_Click ( object sender, EventArgs e )
            {

            }

        #endregion

        #region Markup MicroStation Settings
        /// <summary>
        /// Shows the settings form modally, attached to the host as a top-level form while open.
        /// </summary>
        private void markupSettingsButton_Click ( object sender, EventArgs e )
            {
            using (MarkupSettingsForm settingsForm = new MarkupSettingsForm())
                {
                settingsForm.AttachAsTopLevelForm (MarkupManagerAddIn.GetInstance (), true);
                settingsForm.ShowDialog();
                settingsForm.DetachFromMicroStation ();
                }
            }
        #endregion
        /// <summary>
        /// Clears the add-in's harvest list before showing the main form again, so that showing
        /// starts from an empty harvest list.
        /// </summary>
        private void refreshMarkupsButton_Click(object sender, EventArgs e)
            {
            // The MarkupManager is the only place that calls hard refresh.
            MarkupManagerAddIn.ClearMarkupHarvestList();
            MarkupManagerAddIn.ShowMainForm(false, false);
            }

        /// <summary>
        /// Commits with the argument false, then keeps the button enabled only if updates remain
        /// uncommitted.
        /// </summary>
        private void markupCommitButton_Click(object sender, EventArgs e)
            {
            Markup.MarkupAddin.CommitUpdatedOverlayFiles (false);
            markupCommitButton.Enabled = Markup.MarkupAddin.IsAnyUncommitedOverlayUpdate ();
            }

        /// <summary>
        /// Clearing m_selectOpenMarkup first keeps the list rebuild after CmdReviewMode from
        /// selecting the open markup; refreshes are suspended during the command, and a loaded
        /// preview is refreshed afterwards.
        /// </summary>
        private void reviewModeButton_Click ( object sender, EventArgs e )
            {
            MarkupManagerAddIn.SuspendRefresh (true);
            m_selectOpenMarkup = false;
            Utilities.BeginWaitCursor ();
            Markup.MarkupAddin.CmdReviewMode ( null );
            Utilities.EndWaitCursor ();
            MarkupManagerAddIn.SuspendRefresh (false);

            if (IntPtr.Zero != mdlSystem_findMdlDesc ("markupview"))
                {
                ShowMarkupPreview (true);
                }
            }

        /// <summary>
        /// Needs one selected row and a successful fetch. After OK with non-empty text, the cached
        /// comment id is cleared and all comments deselected, so UpdateCommentList selects the last
        /// row once the comment is added.
        /// </summary>
        private void newCommentButton_Click ( object sender, EventArgs e )
            {
            if (1 != markupListView.SelectedItems.Count)
                {
                return;
                }
            string markupName;
            string fileName;
            GetFirstSelectedMarkup (out markupName, out fileName);
            bool changed = false;
            if (!MarkupManagerAddIn.FetchFile (fileName, false, out changed)) 
                {
                return;
                }
            if (changed)
                {
                // Make sure to add the updated file to the list so that it gets announced at the proper time
                Markup.MarkupAddin.AddUpdatedOverlayFileToList (fileName);
                }

            using (NewCommentForm commentForm = new NewCommentForm(markupName))
                {
                commentForm.AttachAsTopLevelForm (MarkupManagerAddIn.GetInstance (), true);
                if (DialogResult.OK == commentForm.ShowDialog () && 0 < commentForm.m_comment.Length)
                    {
                    // Clear out the cached last selected comment
                    m_lastSelectedCommentId = "";

                    // Unselect any selected comments so the new comment is selected after updating the comment list
                    for (int i = 0; i < commentListView.Items.Count; i++)
                        {
                        commentListView.Items[i].Selected = false;
                        }

                    Markup.MarkupAddin.AddComment (fileName, markupName, commentForm.m_comment, null);
                    UpdateCommentList ();
                    // Make sure the new comment is visible
                    EnsureSelectedListViewItemsAreVisible ();
                    }
                commentForm.DetachFromMicroStation ();
                }
            }

        private void splitContainer_SplitterMoving ( object sender, SplitterCancelEventArgs e )
            {
            m_isSplitterMovedByUser = true;
            }

        /// <summary>
        /// A drag stores the new distance and, when comments were saved as hidden, marks them
        /// shown, since dragging the splitter exposes the comment panel; the flag is then reset for
        /// the next drag.
        /// </summary>
        private void splitContainer_SplitterMoved ( object sender, SplitterEventArgs e )
            {
            // Only stash the preferences if movement is triggered by the mouse drag, so only when has been set.
            // Not when node expand/collapse includes the splitter.
            if (m_isSplitterMovedByUser)
                {
                MarkupManagerAddIn.PersistentSettings.SetIntValue ("AppSplitterDistance", splitContainer.SplitterDistance);
                if (!MarkupManagerAddIn.PersistentSettings.GetBoolValue ("AppShowComments", true))
                    {
                    MarkupManagerAddIn.PersistentSettings.SetBoolValue ("AppShowComments", true);
                    }
                m_isSplitterMovedByUser = false;
                }
            }
        
        #region Comments controls
        /// <summary>
        /// Toggles the comment panel, which counts as hidden when the splitter is within 10 pixels
        /// of the largest distance. Example: with a largest distance of 271, a current 265 counts
        /// as hidden, so a stored 200 is restored; a current 150 counts as shown, and the splitter
        /// moves to the container height. A stored value that is unset or inside the 10-pixel band
        /// falls back to DefaultSplitterDistance, which is then persisted.
        /// </summary>
        private void showCommentsButton_Click ( object sender, EventArgs e )
            {
            int storedSplitterDistance = MarkupManagerAddIn.PersistentSettings.GetIntValue ("AppSplitterDistance", -1);
            bool useStoredDistance = true;

            if (-1 == storedSplitterDistance)
                {
                // Uninitialized preferences.
                storedSplitterDistance = DefaultSplitterDistance;
                useStoredDistance = false;
                }

            int currentDistance = splitContainer.SplitterDistance;
            if (-1 == m_maxSplitterDistance)
                {
                // Initialize the top in Layout or Resize when the application width is know.
                // If initialized here, this can result in a tiny/invisible splitter, resulting is no gap in the comments.
                // No true limit on the bottom.
                splitContainer.SplitterDistance = splitContainer.Height;
                // The container may settle on a smaller distance than its height, so the value
                // read back is cached as the largest distance until OnLayout clears it.
                m_maxSplitterDistance = splitContainer.SplitterDistance;
                }
            bool showComments;
            if (currentDistance >= m_maxSplitterDistance - 10)
                {
                // 10 pixel extra space is a valid MicroStation distance to drag the splitter beyond min/max,
                // and splitter width can be 4 to 7 depending on resolution setting.
                if (storedSplitterDistance < (m_maxSplitterDistance - 10))
                    {
                    // Restore the comments list.
                    splitContainer.SplitterDistance = storedSplitterDistance;
                    }
                else
                    {
                    // Uninitialized user profile settings.
                    useStoredDistance = false;
                    splitContainer.SplitterDistance = DefaultSplitterDistance;
                    }
                showComments = true;
                }
            else
                {
                // Comments list is hidden.  Account for comments panel scroll when splitter is
                // dragged down so that the comments frame is not completely visible.
                splitContainer.SplitterDistance = splitContainer.Height;
                showComments = false;
                }
            // Cache the value, only when user clicked the button.
            // Comes from the button or shortcut menu, not persisted via automatic save settings:
            MarkupManagerAddIn.PersistentSettings.SetBoolValue ("AppShowComments", showComments);
            // Only a default distance is persisted here; a restored stored distance is already in
            // the settings.
            if (showComments && !useStoredDistance)
                {
                MarkupManagerAddIn.PersistentSettings.SetIntValue ("AppSplitterDistance", splitContainer.SplitterDistance);
                }
            EnsureSelectedListViewItemsAreVisible ();
            }
        #endregion

        #region Preview controls
        /// <summary>
        /// Toggles the preview from whether the markupview task is loaded: not loaded shows it for
        /// the first selected row, loaded hides it.
        /// </summary>
        private void showPreviewButton_Click ( object sender, EventArgs e )
            // Button click event
            {
            bool show = (IntPtr.Zero == mdlSystem_findMdlDesc ("markupview"));
            ShowMarkupPreview (show);
            }
        #endregion

        #region Markup Attach Detach
        /// <summary>
        /// Attaches every selected row tagged Related and retags it Attached with image 1; rows in
        /// other states are skipped. Afterwards attach is disabled and detach enabled, whatever was
        /// attached.
        /// </summary>
        private void attachMarkupsButton_Click ( object sender, EventArgs e )
            {
            string fileName;

            int index = markupListView.Columns.IndexOfKey (ColumnId.Display.ToString());
            Utilities.BeginWaitCursor();

            ListView.SelectedListViewItemCollection selectedItems = markupListView.SelectedItems;

            foreach (ListViewItem item in selectedItems)
                {
                string markupName = item.SubItems[0].Text;
                string tag = item.Tag.ToString();
                GetFileNameFromTag(out fileName, tag);
                string state = tag.Substring(tag.LastIndexOf(';') + 1);

                if (state.Equals("Related"))
                    {
                    Markup.MarkupAddin.AttachMarkup(fileName, markupName);
                    item.Tag = tag.Substring(0, tag.LastIndexOf(';') + 1) + "Attached";
                    ListViewEditSubItem subItem = item.SubItems[index] as ListViewEditSubItem;
                    subItem.SetImageIndex(1);
                    }
                }
            attachMarkupsButton.Enabled = false;
            detachMarkupsButton.Enabled = true;
            markupListView.Invalidate();
            Utilities.EndWaitCursor ();
            }

        /// <summary>
        /// Mirror of attachMarkupsButton_Click for rows tagged Attached, detaching them and
        /// retagging them Related with image 0.
        /// </summary>
        private void detachMarkupsButton_Click ( object sender, EventArgs e )
            {
            string fileName;

            int index = markupListView.Columns.IndexOfKey (ColumnId.Display.ToString());
            Utilities.BeginWaitCursor();

            ListView.SelectedListViewItemCollection selectedItems = markupListView.SelectedItems;

            foreach (ListViewItem item in selectedItems)
                {
                string markupName = item.SubItems[0].Text;
                string tag = item.Tag.ToString();
                GetFileNameFromTag(out fileName, tag);
                string state = tag.Substring(tag.LastIndexOf(';') + 1);

                if (state.Equals("Attached"))
                    {
                    Markup.MarkupAddin.DetachMarkup(fileName, markupName);
                    item.Tag = tag.Substring(0, tag.LastIndexOf(';') + 1) + "Related";
                    ListViewEditSubItem subItem = item.SubItems[index] as ListViewEditSubItem;
                    subItem.SetImageIndex(0);
                    }
                }
            attachMarkupsButton.Enabled = true;
            detachMarkupsButton.Enabled = false;
            markupListView.Invalidate();
            Utilities.EndWaitCursor ();
            }
        #endregion

        // Handle ActiveFileChanged notification
        public void ActiveFileChanged ()
            {
            // Update the username autocomplete collection, if the DMS session has changed.
            this.PopulateUsernameAutoCompleteStrings();

            // Refresh the filter combo list
            FilterComboBoxPopulate ();
            }

        /// <summary>
        /// Refills the filter with the Active entry only when the active model is in an overlay,
        /// then Related and All, and selects index 0. Without the Active entry the refresh button
        /// is enabled. Once the constructor has attached the handler, selecting index 0 raises
        /// SelectedIndexChanged and refreshes the main form.
        /// </summary>
        private void FilterComboBoxPopulate ()
            // Prims the markups filter combo.
            {
            filterComboBox.BeginUpdate ();
            filterComboBox.Items.Clear ();
            Image iconBitmap;
            if (MarkupManagerAddIn.IsActiveModelInOverlay)
                {
                iconBitmap = MarkupManagerAddIn.GetIconBitmapByName ("MarkupDialog", new Size (16, 16));
                filterComboBox.Items.Add (new IconComboItem (MarkupManagerAddIn.GetLocalizedString ("LABEL_ActiveMarkups"), 0, iconBitmap, null));
                }
            else
                {
                // Enable the refresh button if we didn't auto-populate the filter to include the OMF displayed on start.
                refreshMarkupsButton.Enabled = true;
                }
            iconBitmap = MarkupManagerAddIn.GetIconBitmapByName ("DesignModel", new Size (16, 16));
            filterComboBox.Items.Add (new IconComboItem (MarkupManagerAddIn.GetLocalizedString ("LABEL_RelatedMarkups"), 0, iconBitmap, null));
            iconBitmap = MarkupManagerAddIn.GetIconBitmapByName ("GlobalDisplay", new Size (16, 16));
            filterComboBox.Items.Add (new IconComboItem (MarkupManagerAddIn.GetLocalizedString ("LABEL_AllMarkups"), 0, iconBitmap, null));
            filterComboBox.EndUpdate ();
            filterComboBox.SelectedIndex = 0;
            }

        /// <summary>
        /// Empties the markup list and disables the selection-dependent buttons, after caching the
        /// selected markup id and comment Tag for reselection; with other than one selection each
        /// cache is emptied. Example: a selected row tagged "m1;C:\p\a.dgn;C:\p\;Related" caches
        /// "m1". It also allows in-place editing again.
        /// </summary>
        public void ClearMarkupList ()
            {
            // If we are inside inplace editing an exception is thrown when calling Clear (!)
            // So we cannot change active file "dynamically" while an inplace edit is in progress.
            markupListView.EndEditing (true);

            m_allowInplaceEdit = true;

            if (1 == markupListView.SelectedItems.Count)
            {
                string tag = markupListView.SelectedItems[0].Tag.ToString();
                tag = tag.Substring(0, tag.IndexOf(';'));
                m_lastSelectedMarkupId = tag;
            }
            else
            {
                m_lastSelectedMarkupId = "";
            }

            if (1 == commentListView.SelectedItems.Count)
            {
                m_lastSelectedCommentId = commentListView.SelectedItems[0].Tag.ToString();
            }
            else
            {
                m_lastSelectedCommentId = "";
            }

            markupListView.Items.Clear();
            // reviewModeButton returns to the state last given to EnableReviewModeButton.
            reviewModeButton.Enabled = m_reviewModeButtonEnabled;
            deleteMarkupButton.Enabled = false;
            markupPdfButton.Enabled = false;
            markupReportButton.Enabled = false;
            newCommentButton.Enabled = false;
            showPreviewButton.Enabled = false;

            attachMarkupsButton.Enabled = false;
            detachMarkupsButton.Enabled = false;
            }

        /// <summary>
        /// Reloads comments for a single selected markup; any other selection leaves the list
        /// empty. Each instance's Date is shown in local time as short date plus long time, and
        /// AddCommentToList flattens the text. When no comment id is cached, the last row is
        /// selected and its Tag cached.
        /// </summary>
        public void UpdateCommentList ()
            {
            commentListView.Items.Clear ();

            if ( 1 != markupListView.SelectedItems.Count)
                {
                return;
                }

            string markupName;
            string fileName;
            GetFirstSelectedMarkup (out markupName, out fileName);

            ECInstanceList commentInstances = Markup.MarkupAddin.GetCommentInstances (fileName, markupName);
            if (null != commentInstances)
                {
                foreach (IECInstance instance in commentInstances)
                    {
                    DateTime dt = (DateTime)instance["Date"].NativeValue;
                    AddCommentToList (instance.InstanceId, instance["Comment"].NativeValue.ToString(), instance["Reviewer"].NativeValue.ToString(), dt.ToLocalTime().ToShortDateString() + " " + dt.ToLocalTime().ToLongTimeString());
                    }

                // Select the last comment if we don't have a cached value for what it should be initially.
                if (0 < commentListView.Items.Count && "".Equals (m_lastSelectedCommentId) )
                    {
                    commentListView.Items[commentListView.Items.Count - 1].Selected = true;
                    m_lastSelectedCommentId = commentListView.Items[commentListView.Items.Count - 1].Tag.ToString();
                    }
                }
            }
        
        /// <summary>
        /// Adds one markup row from MarkupData, keeping strPath only in the Tag. Null data adds
        /// nothing; null strings become empty first, so every cell and Tag part is a real string.
        /// </summary>
        public void AddMarkupToList ( string strPath, MarkupData data, bool isRelated )
            {
            if ( null == data )
                {
                return;
                }

            data.ConvertNullStrings ( string.Empty );

            string strMarkupID = data.Id;
            string strDescription = data.Description;
            string strMarkupName = data.Name;
            string strModelName = data.ReviewedModelName;
            string strFilename = data.FileName;
            string strStatus = data.Status;
            string strPriority = data.Priority;
            string strCreatedBy = data.CreatedBy;
            string strAssignedTo = data.AssignedTo;
            string strReviewedBy = data.ReviewedBy;
            string strApprovedBy = data.ApprovedBy;
            string strTemplate = data.TemplateName;
            string strCreatedOn = Markup.MarkupAddin.FormatUtcToLocal( data.CreatedOn );
            string duedate = MarkupData.StringFromDate ( data.DueDate );

            // Placemark is shown as its location string
            string strPlacemark = data.PlacemarkLocationString;
            string strUser1 = data.User1;
            string strUser2 = data.User2;
            string strUser3 = data.User3;
            string strUser4 = data.User4;

            // Make sure that it's not already in the list
            foreach (ListViewItem existing in markupListView.Items)
                {
                // Rows match when the file is equal ignoring case and the name is equal exactly;
                // the two outcomes for a match are handled below.
                string tag = existing.Tag.ToString();
                string itemID = tag.Substring(0, tag.IndexOf(';'));
                string fileName = tag.Substring(tag.IndexOf(';') + 1);
                fileName = fileName.Substring(0, fileName.IndexOf(';'));
                if (fileName.Equals(strFilename, StringComparison.CurrentCultureIgnoreCase) && existing.Text.Equals (strMarkupName) )
                    {
                    if (itemID.Equals(strMarkupID, StringComparison.CurrentCultureIgnoreCase))
                        {
                        // Duplicate where the RangeAnalyzer and the Harvester are both processing the same markup placemark
                        return;
                        }
                    else
                        {
                        // Remove duplicate item.  This can happen when someone saves and re-opens the overlay, which doesn't actually delete
                        // the markups, but just marks them as deleted.  The RangeAnalyzer will notice the markup as deleted and put it back
                        // in the list.
                        markupListView.Items.Remove(existing);
                        // Protect against another process adding the same duplicate while we're refreshing the list.
                        break;
                        }
                    }
                }

            // Get the number of columns and create the subitems collection
            int numCols = markupListView.Columns.Count;
            // Column 0 is the row text, so slot k-1 holds column k; slots start empty so columns
            // without data show blank text.
            List<string> subItems = new List<string>();

            // Populating the array with empty string because we don't want to pass NULL
            for (int i = 0; i < numCols - 1; i++)
                {
                subItems.Add(string.Empty);
                }

            // Indices come from column keys. Example: with Description at column 2, its text goes
            // to subItems[1] and becomes the row's SubItems[2].
            int descColIndex = markupListView.Columns.IndexOfKey(ColumnId.Description.ToString());
            int modelColIndex = markupListView.Columns.IndexOfKey(ColumnId.ReviewModel.ToString());
            int creatorIndex = markupListView.Columns.IndexOfKey(ColumnId.Creator.ToString());
            int createDateIndex = markupListView.Columns.IndexOfKey(ColumnId.CreateDate.ToString());
            int statusIndex = markupListView.Columns.IndexOfKey(ColumnId.Status.ToString());
            int priorityIndex = markupListView.Columns.IndexOfKey(ColumnId.Priority.ToString());
            int assignedToIndex = markupListView.Columns.IndexOfKey(ColumnId.AssignedTo.ToString());
            int reviewByIndex = markupListView.Columns.IndexOfKey(ColumnId.ReviewedBy.ToString());
            int approvedByIndex = markupListView.Columns.IndexOfKey(ColumnId.ApprovedBy.ToString());
            int fileNameIndex = markupListView.Columns.IndexOfKey(ColumnId.FileName.ToString());
            int templateIndex = markupListView.Columns.IndexOfKey(ColumnId.Template.ToString());
            int dueDateIndex = markupListView.Columns.IndexOfKey(ColumnId.DueDate.ToString());
            int placemarkIndex = markupListView.Columns.IndexOfKey(ColumnId.PlacemarkLocation.ToString());
            // User-Created attributes
            int user1Index = markupListView.Columns.IndexOfKey(ColumnId.User1.ToString());
            int user2Index = markupListView.Columns.IndexOfKey(ColumnId.User2.ToString());
            int user3Index = markupListView.Columns.IndexOfKey(ColumnId.User3.ToString());
            int user4Index = markupListView.Columns.IndexOfKey(ColumnId.User4.ToString());
            int displayIndex = markupListView.Columns.IndexOfKey(ColumnId.Display.ToString());

            // Fill in all the attributes
            subItems[descColIndex - 1] = strDescription;
            subItems[modelColIndex - 1] = strModelName;
            subItems[creatorIndex - 1] = strCreatedBy;
            subItems[createDateIndex - 1] = strCreatedOn;
            subItems[statusIndex - 1] = strStatus;
            subItems[priorityIndex - 1] = strPriority;
            subItems[assignedToIndex - 1] = strAssignedTo;
            subItems[dueDateIndex - 1] = duedate;
            subItems[reviewByIndex - 1] = strReviewedBy;
            subItems[approvedByIndex - 1] = strApprovedBy;
            // The cell shows only the part after the last backslash, so C:\p\a.dgn shows a.dgn,
            // while the full path stays in the Tag.
            subItems[fileNameIndex - 1] = strFilename.Substring(strFilename.LastIndexOf('\\') + 1);
            subItems[templateIndex - 1] = strTemplate;
            subItems[placemarkIndex - 1] = strPlacemark;
            // User attributes
            subItems[user1Index - 1] = strUser1;
            subItems[user2Index - 1] = strUser2;
            subItems[user3Index - 1] = strUser3;
            subItems[user4Index - 1] = strUser4;

            // bIs3d holds IsMarkupModel(null): when false, the attach state is read and
            // m_selectOpenMarkup is dropped below; when true, the attach state is not read and the
            // open markup can be selected.
            bool bIs3d = Markup.MarkupAddin.IsMarkupModel(null);

            ListViewItem markupItem = new ListViewItem();
            markupItem.UseItemStyleForSubItems = true;
            // The tag is the single source for id, file, directory and attach state:
            // "id;file;dir;" plus "Related" when related, or "Attached" when also attached. Every
            // parser in this form depends on this exact field order. The trailing ';' is always
            // written, so the state suffix after the last ';' is an empty string for unrelated
            // markups.
            markupItem.Tag = strMarkupID + ";" + strFilename + ";" + strPath + ";";
            if (isRelated)
                {
                markupItem.Tag = markupItem.Tag + "Related";
                }
            markupItem.Text = strMarkupName;
            int attached = 0;

            for (int i = 0; i < numCols - 1; i++)
                {
                // The attach state is queried once, while building the Display slot, and only
                // outside a markup model.
                if (i == displayIndex - 1 && !bIs3d)
                    {
                    if (Markup.MarkupAddin.IsMarkupAttached(strFilename, strMarkupName))
                        {
                        attached = 1;
                        }
                    }
                ListViewEditSubItem subItem = new ListViewEditSubItem(markupItem, subItems[i]);
                markupItem.SubItems.Add(subItem);
                }
            
            ListViewItem item = markupListView.Items.Add(markupItem);
            // An attached row gets image 1 in the Display cell; only a related row also has its
            // Tag state changed to Attached, so an attached but unrelated row keeps an empty
            // state.
            if (attached == 1)
                {
                ListViewEditSubItem subItem = item.SubItems[displayIndex] as ListViewEditSubItem;
                subItem.SetImageIndex (attached);
                if (isRelated)
                    {
                    item.Tag = strMarkupID + ";" + strFilename + ";" + strPath + ";" + "Attached";
                    }
                }
            if (m_selectOpenMarkup && !bIs3d)
                {
                // Deferring to m_lastSelectedMarkupId can be troublesome with two MicroStation windows open with the same model open in both.
                // In this case it is better to show the markup that was explicitly opened than to prefer the last selected one.
                // Therefore only use the initializer as an explicitly set the last selected, and then use it's value once to prime the list.
                m_selectOpenMarkup = false;
                }
            // With the flag still set, the row whose markup model is active is selected and its id
            // cached; otherwise the row whose id equals the cached id is selected.
            if (m_selectOpenMarkup)
                {
                if (Markup.MarkupAddin.IsMarkupModelActive(strFilename, strMarkupName))
                    {
                    m_lastSelectedMarkupId = strMarkupID;
                    item.Selected = true;
                    markupListView.FocusedItem = item;
                    }
                }
            else if (strMarkupID.Equals(m_lastSelectedMarkupId))
                {
                item.Selected = true;
                markupListView.FocusedItem = item;
                }
            // The list takes focus after every added row.
            markupListView.Focus();
            }

        /// <summary>
        /// Returns "file,name" for every row, for example "C:\p\a.dgn,Plan A", with the full path
        /// taken from the Tag.
        /// </summary>
        public System.Collections.Specialized.StringCollection GetMarkupList ()
            {
            System.Collections.Specialized.StringCollection markupList = new System.Collections.Specialized.StringCollection();
            string markupName;
            string fileName;
            foreach(ListViewItem item in markupListView.Items)
                {
                markupName = item.SubItems[0].Text;
                GetFileNameFromTag(out fileName, item.Tag.ToString());
                markupList.Add(fileName + "," + markupName);
                }
            return markupList;
            }

        /// <summary>
        /// Builds comma-separated text: a header of ColumnId names placed at each column's current
        /// index, then one line per row with every value in double quotes. The Display column is
        /// left out of both, and the FileName value is rebuilt from the Tag as directory plus file
        /// name.
        /// </summary>
        public StringBuilder GetAllMarkupDetails()
            {
            int numCols = markupListView.Columns.Count;
            string[] columns = new string[numCols];

            // Create a StringBuilder object
            StringBuilder markupBuilder = new StringBuilder();

            // Any index not assigned a ColumnId stays null, and appending null adds nothing, so
            // such a header field is empty between its commas.
            columns[0] = ColumnId.Name.ToString();
            int descColIndex = markupListView.Columns.IndexOfKey(ColumnId.Description.ToString ());
            columns[descColIndex] = ColumnId.Description.ToString ();
            int modelColIndex = markupListView.Columns.IndexOfKey(ColumnId.ReviewModel.ToString ());
            columns[modelColIndex] = ColumnId.ReviewModel.ToString ();
            int creatorIndex = markupListView.Columns.IndexOfKey(ColumnId.Creator.ToString ());
            columns[creatorIndex] = ColumnId.Creator.ToString ();
            int createDateIndex = markupListView.Columns.IndexOfKey(ColumnId.CreateDate.ToString ());
            columns[createDateIndex] = ColumnId.CreateDate.ToString ();
            int statusIndex = markupListView.Columns.IndexOfKey(ColumnId.Status.ToString ());
            columns[statusIndex] = ColumnId.Status.ToString ();
            int priorityIndex = markupListView.Columns.IndexOfKey(ColumnId.Priority.ToString ());
            columns[priorityIndex] = ColumnId.Priority.ToString ();
            int assignedToIndex = markupListView.Columns.IndexOfKey(ColumnId.AssignedTo.ToString ());
            columns[assignedToIndex] = ColumnId.AssignedTo.ToString ();
            int reviewByIndex = markupListView.Columns.IndexOfKey(ColumnId.ReviewedBy.ToString ());
            columns[reviewByIndex] = ColumnId.ReviewedBy.ToString ();
            int approvedByIndex = markupListView.Columns.IndexOfKey(ColumnId.ApprovedBy.ToString ());
            columns[approvedByIndex] = ColumnId.ApprovedBy.ToString ();
            int fileNameIndex = markupListView.Columns.IndexOfKey(ColumnId.FileName.ToString ());
            columns[fileNameIndex] = ColumnId.FileName.ToString ();
            int templateIndex = markupListView.Columns.IndexOfKey(ColumnId.Template.ToString ());
            columns[templateIndex] = ColumnId.Template.ToString();
            int dueDateIndex = markupListView.Columns.IndexOfKey(ColumnId.DueDate.ToString ());
            columns[dueDateIndex] = ColumnId.DueDate.ToString ();
            int placemarkIndex = markupListView.Columns.IndexOfKey(ColumnId.PlacemarkLocation.ToString ());
            columns[placemarkIndex] = ColumnId.PlacemarkLocation.ToString ();
            // User-created attributes
            int user1Index = markupListView.Columns.IndexOfKey(ColumnId.User1.ToString ());
            columns[user1Index] = ColumnId.User1.ToString ();
            int user2Index = markupListView.Columns.IndexOfKey(ColumnId.User2.ToString ());
            columns[user2Index] = ColumnId.User2.ToString ();
            int user3Index = markupListView.Columns.IndexOfKey(ColumnId.User3.ToString ());
            columns[user3Index] = ColumnId.User3.ToString ();
            int user4Index = markupListView.Columns.IndexOfKey(ColumnId.User4.ToString ());
            columns[user4Index] = ColumnId.User4.ToString ();
            int displayIndex = markupListView.Columns.IndexOfKey(ColumnId.Display.ToString());

            int i;
            for (i = 0; i < numCols; i++)
                {
                // A comma precedes every kept index above 0, so the first field never gets one,
                // and the skipped Display index adds no comma.
                if (i == displayIndex)
                    {
                    continue;
                    }
                if (i > 0)
                    {
                    markupBuilder.Append(",");
                    }
                markupBuilder.Append(columns[i]);
                }
            markupBuilder.Append (System.Environment.NewLine);

            foreach (ListViewItem item in markupListView.Items)
                {
                for (i = 0; i < numCols; i++)
                    {
                    if (i == displayIndex)
                        {
                        continue;
                        }
                    if (i > 0)
                        {
                        markupBuilder.Append(",");
                        }
                    // Example: file C:\p\a.dgn with directory D:\work\ is written as
                    // "D:\work\a.dgn".
                    if (i == fileNameIndex)
                        {
                        string fileName;
                        string filePath;
                        string tag = item.Tag.ToString();
                        GetFileNameFromTag (out fileName, tag);
                        GetFilePathFromTag (out filePath, tag);
                        fileName = fileName.Substring (fileName.LastIndexOf ('\\') + 1);
                        markupBuilder.Append ("\"" + filePath + fileName + "\"");
                        }
                    else
                        {
                        markupBuilder.Append("\"" + item.SubItems[i].Text + "\"");
                        }
                    }
                markupBuilder.Append (System.Environment.NewLine);
                }

            return markupBuilder;
            }

        /// <summary>
        /// Scrolls a single selected markup and a single selected comment into view. When comments
        /// exist but none is selected, the last comment is selected, scrolled to and cached as the
        /// last selected comment.
        /// </summary>
        public void EnsureSelectedListViewItemsAreVisible ()
            {
            if (markupListView.Items.Count > 0)
                {
                if (1 == markupListView.SelectedItems.Count)
                    {
                    int markupidx = markupListView.SelectedIndices[0];
                    markupListView.EnsureVisible (markupidx);
                    }
                }
            // Make sure we select the last comment
            if (commentListView.Items.Count > 0)
                {
                if (1 == commentListView.SelectedItems.Count)
                    {
                    int commentidx = commentListView.SelectedIndices[0];
                    commentListView.EnsureVisible (commentidx);
                    }
                else if (0 == commentListView.SelectedItems.Count)
                    {
                    int commentidx = commentListView.Items.Count - 1;
                    commentListView.Items[commentidx].Selected = true;
                    commentListView.EnsureVisible (commentidx);
                    m_lastSelectedCommentId = commentListView.Items[commentidx].Tag.ToString ();
                    }
                }
            }

        /// <summary>
        /// Adds a comment row with CRLF pairs turned into spaces and tabs into two spaces so
        /// multi-line text fits one row; the full text stays in the comment instance. Reviewer and
        /// date are added in the order of their column indices: with reviewer at 2 and date at 1,
        /// the date goes first. The row is selected when its id equals the cached comment id.
        /// </summary>
        public void AddCommentToList ( string strCommentId, string strComment, string strReviewer, string strDate )
            {
            ListViewItem commentItem = new ListViewItem();

            string strNewComment = strComment;
            strNewComment = strNewComment.Replace("\r\n", " ");
            strNewComment = strNewComment.Replace("\t", "  ");

            // Get the review and date column indices
            int colCommentIndex = commentListView.Columns.IndexOfKey(ColumnId.Reviewer.ToString());
            int colDateIndex = commentListView.Columns.IndexOfKey(ColumnId.CommentDate.ToString());

            // Set the main comment text
            commentItem.Text = strNewComment;

            // Add subitems accordingly to make sure that values are in the right columns
            if (colCommentIndex > colDateIndex)
                {
                commentItem.SubItems.Add(strDate);
                commentItem.SubItems.Add(strReviewer);
                }
            else
                {
                commentItem.SubItems.Add(strReviewer);
                commentItem.SubItems.Add(strDate);
                }
            commentItem.Tag = strCommentId;

            // Add the comment to the list and highlight it, if it is the last selected comment.
            // Otherwise default to the last comment, which we'll do in UpdateCommentList.
            ListViewItem item = commentListView.Items.Add(commentItem);
            if (strCommentId.Equals (m_lastSelectedCommentId))
                {
                item.Selected = true;
                }
            }

        /// <summary>
        /// New markups stay disabled whenever IsActiveModelOriginallyReadOnly is true, whatever
        /// enable says.
        /// </summary>
        public void EnableNewMarkupButton ( bool enable )
            {
            newMarkupButton.Enabled = enable && !MarkupManagerAddIn.IsActiveModelOriginallyReadOnly;
            }

        /// <summary>
        /// Stores the state as well, so ClearMarkupList and UpdateMarkupControls can reapply it.
        /// </summary>
        public void EnableReviewModeButton ( bool enable )
            {
            m_reviewModeButtonEnabled = enable;
            reviewModeButton.Enabled = enable;
            }

        /// <summary>
        /// A true request while m_suppressSelectOpenMarkup is set only clears the guard and leaves
        /// m_selectOpenMarkup as it was; every other call stores the flag. Example: after a rename
        /// sets the guard, the first SelectOpenMarkup(true) is absorbed and the second sets the
        /// flag.
        /// </summary>
        public void SelectOpenMarkup (bool flag)
            {
            // Keep accidental false from overriding true during single refresh.
            if (flag && m_suppressSelectOpenMarkup)
                {
                m_suppressSelectOpenMarkup = false;
                }
            else
                {
                m_selectOpenMarkup = flag;
                }
            }

        // Select a markup in the markup list who name is given and is an element in the master file.
        public void SelectMarkup (string markupName)
            {
            // Clears the selection, then selects and focuses the first row whose name matches
            // ignoring case and whose file equals the master file; with no master file or no
            // match, nothing is selected.
            markupListView.SelectedItems.Clear ();
            DgnFileObject masterFile = DgnFileObject.GetMasterFile();
            if (null == masterFile)
                {
                return;
                }
            foreach (ListViewItem item in markupListView.Items)
                {
                string itemName = item.SubItems[0].Text;
                if (markupName.Equals(itemName, StringComparison.CurrentCultureIgnoreCase))
                    {
                    string tag = item.Tag.ToString();
                    string filePath;
                    GetFileNameFromTag(out filePath, tag);
                    if (filePath.Equals(masterFile.Filename, StringComparison.CurrentCultureIgnoreCase))
                        {
                        item.Selected = true;
                        markupListView.FocusedItem = item;
                        return;
                        }
                    }
                }
            }

        /// <summary>
        /// Syncs every row's Display image with the live attach state, picks a default selection,
        /// then sets which menus and buttons are enabled and visible from the selection count, the
        /// active model and file permissions. indexChanged is true when called for a selection
        /// change; when false, the last row may be auto-selected and the template lists are
        /// reloaded.
        /// </summary>
        public void UpdateMarkupControls(bool indexChanged)
            {
            Utilities.BeginWaitCursor();

            // Update the "attach Markup" column
            int imageIndex;
            int number = markupListView.Columns.IndexOfKey(ColumnId.Display.ToString());
            foreach(ListViewItem item in markupListView.Items)
                {
                string tag = item.Tag.ToString();
                string filePath;
                GetFileNameFromTag(out filePath, tag);
                string name = item.SubItems[0].Text;
                if (Markup.MarkupAddin.IsMarkupAttached(filePath, name))
                    {
                    imageIndex = 1;
                    }
                else
                    {
                    imageIndex = 0;
                    }

                ListViewEditSubItem subItem = item.SubItems[number] as ListViewEditSubItem;
                subItem.SetImageIndex(imageIndex);
                markupListView.Invalidate();
                }

            // For markups from Global Display, ensure the first one is selected for markup activation
            int selCount = markupListView.SelectedItems.Count;
            bool markupModel = Markup.MarkupAddin.IsMarkupModel (null);
            // Outside a markup model, with nothing selected and not from a selection change, the
            // last row is selected and its id cached so there is a markup to activate; selCount is
            // set by hand because it was read before.
            if (!markupModel && 0 == selCount && !indexChanged)
            {
                int markupCount = markupListView.Items.Count;
                if (0 < markupCount)
                {
                    string tag = markupListView.Items[markupCount - 1].Tag.ToString();
                    tag = tag.Substring(0, tag.IndexOf(';'));
                    m_lastSelectedMarkupId = tag;
                    markupListView.Items[markupCount - 1].Selected = true;
                    selCount = 1;
                    markupListView.FocusedItem = markupListView.Items[markupCount - 1];
                }
            }

            // Update the markup open menu items to prevent double open
            bool isAttached = false;
            // In a markup model with one selection, isAttached is true when that markup's model is
            // active; it disables Open and shows Capture.
            if (markupModel && 1 == selCount)
                {
                string markupName;
                string fileName;
                GetFirstSelectedMarkup (out markupName, out fileName);
                isAttached = Markup.MarkupAddin.IsMarkupModelActive (fileName, markupName);
                }

            markupOpenMenuItem.Enabled = 1 == selCount && !isAttached;
            // Do first, so you can view the preview without browsing to an item.
            // Disabled if already an attached markup model.
            markupViewMenuItem.Enabled = 1 == selCount && !markupModel;
            markupPropertiesMenuItem.Enabled = 1 == selCount;
            markupPdfMenuItem.Enabled = 0 < selCount;

            // Toggle markup overlay editing only toolbar buttons
            markupRenameMenuItem.Visible = MarkupManagerAddIn.IsActiveModelInOverlay;
            markupDeleteMenuItem.Visible = MarkupManagerAddIn.IsActiveModelInOverlay;
            deleteMarkupButton.Visible = MarkupManagerAddIn.IsActiveModelInOverlay;
            markupCaptureMenuItem.Visible = isAttached;

            if (MarkupManagerAddIn.IsActiveModelInOverlay)
                {
                // Delete and Rename also need IsActiveModelOriginallyReadOnly to be false and
                // every selected markup to be in the master file; Delete further needs every
                // selected markup created by the current user when IsUserAccessEnforced.
                deleteMarkupButton.Enabled = markupDeleteMenuItem.Enabled = 0 < selCount && !MarkupManagerAddIn.IsActiveModelOriginallyReadOnly && AreSelectedMarkupsInActiveFile ();

                markupRenameMenuItem.Enabled = 1 == selCount && !MarkupManagerAddIn.IsActiveModelOriginallyReadOnly && AreSelectedMarkupsInActiveFile ();

                // If not the read only file then ensure it's owned by the current user
                if (MarkupManagerAddIn.IsUserAccessEnforced && !areSelectedMarkupsOwnedByUser(false) && deleteMarkupButton.Enabled)
                    {
                    deleteMarkupButton.Enabled = false;
                    markupDeleteMenuItem.Enabled = false;
                    }
                }

            // Toggle custom markup creation
            newMarkupButton.Visible = !MarkupManagerAddIn.IsMarkupBrowserMode && MarkupManagerAddIn.IsActiveModelInOverlay;

            // Comments can be added to one selected markup when it is in the master file and
            // IsActiveModelOriginallyReadOnly is false, or when no selected file is read-only.
            newCommentButton.Enabled = 1 == selCount && ((AreSelectedMarkupsInActiveFile () && !MarkupManagerAddIn.IsActiveModelOriginallyReadOnly) || !AreAnySelectedMarkupsInReadOnlyFile ());

            markupPdfButton.Enabled = 0 < selCount;
            showPreviewButton.Enabled = 1 == selCount;

            // Attach needs a selected row tagged Related and detach one tagged Attached, both only
            // outside 3D and markup models.
            attachMarkupsButton.Enabled = 0 < selCount && !MarkupManagerAddIn.IsActiveModel3D && !markupModel && AreAnySelectedMarkupsRelated();
            detachMarkupsButton.Enabled = 0 < selCount && !MarkupManagerAddIn.IsActiveModel3D && !markupModel && AreAnySelectedMarkupsAttached();

            reviewModeButton.Visible = MarkupManagerAddIn.IsActiveModelInOverlay;
            reviewModeButton.Enabled = m_reviewModeButtonEnabled;
            
            toolStripSeparator2.Visible = reviewModeButton.Visible;

            // Templates use IsActiveModelReadOnly rather than the IsActiveModelOriginallyReadOnly
            // check used for delete and rename.
            m_templateMenuItem.Enabled = 0 < selCount && !MarkupManagerAddIn.IsActiveModelReadOnly && this.AreSelectedMarkupsInActiveFile ();
 
            // Refresh is enabled for every filter except the active-markups one.
            refreshMarkupsButton.Enabled = !m_currentMarkupFilter.Equals (MarkupManagerAddIn.GetLocalizedString ("LABEL_ActiveMarkups"));
            markupCommitButton.Enabled = Markup.MarkupAddin.IsAnyUncommitedOverlayUpdate ();

            // The template lists reload only on calls not caused by a selection change.
            if (!indexChanged)
                {
                // Load the markup template files, forces a refresh in the case of an updated file from the server.
                m_templateComboBox.Load ();
                m_templateMenuItem.Load ();
                }
            
            Utilities.EndWaitCursor();
            }

        // MarkupManagerForm private functions
        // The currently selected markup filter.
        public string GetSelectedMarkupFilter ()
            {
            // Returns the text of the selected filter entry; it relies on filterComboBox having a
            // selection, which FilterComboBoxPopulate sets to index 0.
            return filterComboBox.Items[filterComboBox.SelectedIndex].ToString ();
            }

        // The currently selected markup filter.
        public void SetSelectedMarkupFilter ( int selectedIndex )
            {
            filterComboBox.SelectedIndex = selectedIndex;
            }

        /// <summary>
        /// True when every selected row's file equals the master file, ignoring case; an empty
        /// selection gives true when a master file exists.
        /// </summary>
        public bool AreSelectedMarkupsInActiveFile()
        {
            DgnFileObject dgnFileObject = DgnFileObject.GetMasterFile();

            if (null == dgnFileObject)
                {
                // No master file is open, so there is nothing to compare against.
                return false;
                }

            for (int i = 0; i < markupListView.SelectedItems.Count; i++)
                {
                string tag = markupListView.SelectedItems[i].Tag.ToString();

                string fileName;
                GetFileNameFromTag(out fileName, tag);

                if (!fileName.Equals(dgnFileObject.Filename, StringComparison.CurrentCultureIgnoreCase))
                    {
                    return false;
                    }
                }

            return true;
            }

        /// <summary>
        /// Checks the state suffix after the last ';' of each selected Tag; an empty selection
        /// gives false.
        /// </summary>
        public bool AreAnySelectedMarkupsRelated ()
            {
            for (int i = 0; i < markupListView.SelectedItems.Count; i++)
                {
                string tag = markupListView.SelectedItems[i].Tag.ToString();
                string state = tag.Substring(tag.LastIndexOf(';') + 1);

                if (state.Equals("Related"))
                    {
                    return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// Same suffix check as AreAnySelectedMarkupsRelated, looking for Attached.
        /// </summary>
        public bool AreAnySelectedMarkupsAttached ()
            {
            for (int i = 0; i < markupListView.SelectedItems.Count; i++)
                {
                string tag = markupListView.SelectedItems[i].Tag.ToString();
                string state = tag.Substring(tag.LastIndexOf(';') + 1);

                if (state.Equals("Attached"))
                    {
                    return true;
                    }
                }

            return false;
            }

        /// <summary>
        /// True as soon as one selected row's file is reported read-only by
        /// MarkupManagerAddIn.IsFileReadOnly; an empty selection gives false.
        /// </summary>
        public bool AreAnySelectedMarkupsInReadOnlyFile ()
            {
            for (int i = 0; i < markupListView.SelectedItems.Count; i++)
                {
                string tag = markupListView.SelectedItems[i].Tag.ToString();
                string filePath;
                GetFileNameFromTag(out filePath, tag);

                if ( MarkupManagerAddIn.IsFileReadOnly (filePath) )
                {
                    return true;
                }
            }

            return false;
            }

        public void EnableMarkupCommitButton ()
            {
            markupCommitButton.Enabled = true;
            }

        /// <summary>
        /// Enables ResizeSplitter and applies the persisted layout once right away.
        /// </summary>
        public void InitializeSplitter()
            {
            m_isSplitterInitialized = true;
            ResizeSplitter ();
            }

        /// <summary>
        /// When comments are marked shown (true by default), uses the stored distance or
        /// DefaultSplitterDistance; otherwise pushes the splitter to the container height,
        /// collapsing the comments.
        /// </summary>
        public void ResizeSplitter()
            {
            if (!m_isSplitterInitialized)
                {
                return;
                }

            if (MarkupManagerAddIn.PersistentSettings.GetBoolValue ("AppShowComments", true))
                splitContainer.SplitterDistance = MarkupManagerAddIn.PersistentSettings.GetIntValue("AppSplitterDistance", DefaultSplitterDistance);
            else
                splitContainer.SplitterDistance = splitContainer.Height;
            }

        /// <summary>
        /// Gives each column a sort type: text by default, date for the create-date and due-date
        /// columns, image for Display, and date for the comment date. Each new manager keeps the
        /// previous sort column and order, or starts on the date column in ascending order the
        /// first time.
        /// </summary>
        public void InitializeListViewSortManager()
            {
            // Create the column types list
            int numCols = markupListView.Columns.Count;
            System.Type[] types = new System.Type[numCols];
            for (int i = 0; i < numCols; i++)
                {
                types[i] = typeof(ListViewTextSort);
                }

            // Sort the create date and due date
            int createDateIndex = markupListView.Columns.IndexOfKey(ColumnId.CreateDate.ToString());
            if (createDateIndex < numCols)
                {
                types[createDateIndex] = typeof(ListViewDateSort);
                }

            int dueDateIndex = markupListView.Columns.IndexOfKey(ColumnId.DueDate.ToString());
            if (dueDateIndex < numCols)
                {
                types[dueDateIndex] = typeof(ListViewDateSort);
                }

            int Index = markupListView.Columns.IndexOfKey(ColumnId.Display.ToString());
            if (Index < numCols)
                {
                types[Index] = typeof(ListViewImageSort);
                }

            // Create the sort manager
            int column = ((null == markupListViewSortMgr) ? createDateIndex : markupListViewSortMgr.Column );
            SortOrder order = ((null == markupListViewSortMgr) ? SortOrder.Ascending : markupListViewSortMgr.SortOrder);
            markupListViewSortMgr = new ListViewSortManager(markupListView, types, column, order);
            
            // Comments
            numCols = commentListView.Columns.Count;
            System.Type[] types2 = new System.Type[numCols];
            for (int i = 0; i < numCols; i++)
                {
                types2[i] = typeof(ListViewTextSort);
                }
            int commentDateIndex = commentListView.Columns.IndexOfKey(ColumnId.CommentDate.ToString());
            if (commentDateIndex < numCols)
                {
                types2[commentDateIndex] = typeof(ListViewDateSort);
                }

            // Create the sort manager
            column = ((null == commentListViewSortMgr) ? commentDateIndex : commentListViewSortMgr.Column);
            order = ((null == commentListViewSortMgr) ? SortOrder.Ascending : commentListViewSortMgr.SortOrder);
            commentListViewSortMgr = new ListViewSortManager(commentListView, types2, column, order);
            }

        /// <summary>
        /// Commits any in-place edit in progress with EndEditing(true), the same call
        /// ClearMarkupList makes before clearing.
        /// </summary>
        public void EndInplaceEdit ()
            {
            markupListView.EndEditing (true);
            }

        /// <summary>
        /// Applies the chosen template to every selected markup inside one ManagedMarkupTxn named
        /// after the data's action, with WillRollback set false before any change; only
        /// TemplateName is set in the shared MarkupData.
        /// </summary>
        private void m_templateMenuItem_TemplateSelected ( object sender, TemplateEventArgs e )
            {
            if (0 == markupListView.SelectedItems.Count )
                {
                return;
                }

            Utilities.BeginWaitCursor ();
            MarkupData data = new MarkupData ();
            data.TemplateName = e.TemplateName;

            using (ManagedMarkupTxn txn = new ManagedMarkupTxn ( data.GetActionName ()))
                {
                txn.WillRollback = false;

                string markupName;
                foreach (ListViewItem item in markupListView.SelectedItems)
                    {
                    markupName = item.SubItems[0].Text;
                    string filePath;
                    GetFileNameFromTag(out filePath, item.Tag.ToString());
                    Markup.MarkupAddin.SetMarkupData (filePath, markupName, data);
                    }
                }
            Utilities.EndWaitCursor ();
            }

        /// <summary>
        /// Fills a combo from the named MarkupConfig property and returns its item count, or 0 when
        /// the property is null or has no values; a null property leaves the combo untouched. A
        /// current value not in the list is appended so the editor can show it: values Open and
        /// Closed with current Deferred give three items. Typing is allowed only when the property
        /// is not constrained to its list.
        /// </summary>
        private int PopulateMarkupConfigPropertyCombo(ComboBox comboBox, string name, string currentValue)
            {
            MarkupConfigProperty prop = Markup.MarkupAddin.Config[name];

            if ( null == prop)
                {
                return 0;
                }

            comboBox.Items.Clear();

            int countValues = prop.Values.Count;

            if (0 == countValues)
                {
                return 0;
                }

            string[] values = new string[countValues];

            prop.Values.CopyTo(values, 0);

            comboBox.Items.AddRange(values);
            
            if (!string.IsNullOrEmpty(currentValue) && -1 == comboBox.FindStringExact(currentValue))
                {
                comboBox.Items.Add(currentValue);
                }

            comboBox.DropDownStyle = (prop.IsConstrainedToValueList) ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;

            return comboBox.Items.Count;
            }

        /// <summary>
        /// Rebuilds the auto-complete list from DocumentRepositoryUsers only when the DMS session
        /// id differs from the cached one or none is cached; each rebuild replaces the collection
        /// with a new object.
        /// </summary>
        private void PopulateUsernameAutoCompleteStrings()
            {
            string sessionIdString = MSDocumentManager.GetInstance().GetDmsSessionIdString();

            // Update the AutoComplete string collection only when the DMS session ID has changed.
            if (!string.IsNullOrEmpty(this.m_dmsSessionIdStringForUsernames) && this.m_dmsSessionIdStringForUsernames == sessionIdString)
                {
                return;
                }

            this.m_dmsSessionIdStringForUsernames = sessionIdString;
            this.m_usernameAutoCompleteStrings = new AutoCompleteStringCollection();

            IList<string> usernames = Markup.MarkupAddin.DocumentRepositoryUsers;

            foreach (string username in usernames)
                {
                this.m_usernameAutoCompleteStrings.Add(username);
                }
            }

        /// <summary>
        /// Assigns the shared collection to the text box only when it holds names; otherwise the
        /// box keeps whatever auto-complete settings it had.
        /// </summary>
        private void SetUpUsernameAutoComplete(TextBox textBox)
            {
            if (null != this.m_usernameAutoCompleteStrings && 0 < this.m_usernameAutoCompleteStrings.Count)
                {
                // Set the textbox autocomplete state for the selected item
                textBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
                textBox.AutoCompleteCustomSource = this.m_usernameAutoCompleteStrings;
                textBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                }
            }

        /// <summary>
        /// Returns the repository spelling of a name that matches ignoring case, so abc becomes ABC
        /// when ABC is listed; unmatched text comes back unchanged, and the loop stops at the first
        /// match.
        /// </summary>
        private string NormalizeAutoCompleteString(string inString)
            {
            int foundIndex = -1;

            for (int i = 0; i < this.m_usernameAutoCompleteStrings.Count && -1 == foundIndex; i++)
                {
                if ( 0 == String.Compare (inString, m_usernameAutoCompleteStrings[i], true ) )
                    {
                    foundIndex = i;
                    }
                }
            
            if ( -1 != foundIndex )
                {
                return this.m_usernameAutoCompleteStrings[foundIndex];
                }
            return inString;
            }

        }  // class MarkupManagerForm
    }  // namespace MarkupManager
