/*
 * Builds the clash display settings panel as a stack of group panels: hard-clash and clearance
 * override editors, a point-cloud override editor, a surroundings section and a zoom section.
 * Every control writes its new value into the shared ViewerState as soon as it changes, so edits
 * take effect live rather than on confirmation. The constructor runs the two Create helpers, which
 * copy the starting values into backup fields. CancelChanges later writes those backups back in
 * one batched update and also calls the three child editors, which restore their own snapshots.
 * The IResizableParent members pass resize queries and requests to the parent when it implements
 * that interface.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Bentley.UI.Controls.WinForms.GroupPanel;
using Bentley.MicroStation.WinForms.Controls;

namespace Bentley.ClashDetection
    {
    /// <summary>
    /// UI for display settings (DisplayOverrides and other Clash display settings stuff)
    /// </summary>
    internal class DisplaySettingsControl : System.Windows.Forms.UserControl, IClashDisplaySettings, IResizableParent
        {
        /// <summary>
        /// The three override editors keep their own backups, and CancelChanges calls into each of
        /// them.
        /// </summary>
        private DisplayOverridesControl m_hardClashControl;
        private DisplayOverridesControl m_clearanceControl;
        private PointcloudDisplayOverridesControl m_pointcloudControl;

        /// <summary>
        /// Shared state that every handler writes to directly; it is also the source for every
        /// initial control value and every backup.
        /// </summary>
        private ViewerState m_viewerState;

        private ScrollBar m_highlightExtent;
        private CheckBox m_obstructingCheckbox;
        private CheckBox m_onlySelectedView;
        private CheckBox m_animateTransitions;
        /// <summary>
        /// Holds the negated ViewerState zoom extent, so reads and writes of this bar always flip
        /// the sign (see CreateZoomControl).
        /// </summary>
        private ScrollBar m_zoomExtent;
        /// <summary>
        /// Backup fields are filled once during construction by the Create helpers and are never
        /// refreshed, so CancelChanges always returns to the construction-time values.
        /// </summary>
        private int m_backupHighlightValue;
        private int m_backupZoomValue;
        private bool m_backupShowObstructing;
        private bool m_backupSelectedView;
        private bool m_backupAnimateZoom;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="viewerstate">The state of the viewer.</param>
        public DisplaySettingsControl(ViewerState viewerstate)
            {
            m_viewerState = viewerstate;

            // Layout is suspended so adding each child does not trigger a layout pass;
            // ResumeLayout(false) at the end lets the host lay out the finished tree once.
            SuspendLayout();
            AutoSize = true;
            Dock = DockStyle.Fill;

            // One container holds all five group panels, each built by CreateGroupPanel with a
            // localized title key and an icon name.
            GroupPanelContainer container = new GroupPanelContainer("ClashDisplaySettings");
            container.SuspendLayout();
            container.LayoutPreset = Bentley.UI.Controls.WinForms.GroupPanel.GroupLayoutPreset.SingleSection;
            container.Dock = DockStyle.Fill;
            container.AutoSize = true;

            m_hardClashControl = new DisplayOverridesControl(m_viewerState, InterferenceType.HardClash);
            GroupPanel hardOverrideGroup = CreateGroupPanel("GroupHeader_HardClashOverrides", "ClashDetector", m_hardClashControl);
            container.Controls.Add(hardOverrideGroup);

            m_clearanceControl = new DisplayOverridesControl(m_viewerState, InterferenceType.Clearance);
            GroupPanel clearanceOverrideGroup = CreateGroupPanel("GroupHeader_ClearanceOverrides", "ClashDetector", m_clearanceControl);
            container.Controls.Add(clearanceOverrideGroup);

            m_pointcloudControl = new PointcloudDisplayOverridesControl(m_viewerState);
            GroupPanel pointcloudOverrideGroup = CreateGroupPanel("GroupHeader_PointcloudOverrides", "Pointclouds", m_pointcloudControl);
            // Only the point-cloud group is explicitly set to start collapsed; the other groups
            // keep the GroupPanel's own initial state.
            pointcloudOverrideGroup.DisplayState = Bentley.UI.Controls.WinForms.GroupPanel.GroupDisplayState.Collapsed;
            container.Controls.Add(pointcloudOverrideGroup);

            TableLayoutPanel surroundingsControl = CreateSurroundingsControl();
            GroupPanel surroundingsGroup = CreateGroupPanel("GroupHeader_SurroundingsDisplaySettings", "ClashSurroundings", surroundingsControl);
            container.Controls.Add(surroundingsGroup);

            TableLayoutPanel zoomControl = CreateZoomControl();
            GroupPanel zoomGroup = CreateGroupPanel("GroupHeader_ZoomBetweenClashes", "3DZoom", zoomControl);
            container.Controls.Add(zoomGroup);

            // The container resumes without forcing layout, because it is laid out with this
            // control when the control itself resumes.
            container.ResumeLayout(false);
            Controls.Add(container);

            ResumeLayout(false);
            }

        /// <summary>
        /// Creates a GroupPanel.
        /// </summary>
        /// <param name="titleKey">The title of the group panel.</param>
        /// <param name="iconName">The name (key) of the icon displayed in the title bar.</param>
        /// <param name="content">Control to be displayed.</param>
        /// <returns>The created GroupPanel.</returns>
        private GroupPanel CreateGroupPanel(string titleKey, string iconName, Control content)
            {
            // The title is looked up by localization key, the icon is loaded by name at the
            // preferred icon size, and the content is placed in the panel's content area.
            GroupPanel groupPanel = new GroupPanel();
            groupPanel.SuspendLayout();
            groupPanel.AutoSize = true;
            groupPanel.Header.Title = Utility.GetLocalizedString(titleKey);
            groupPanel.Header.Icon = MSWinFormUtilities.GetMSIconFromNameAsBitmap(iconName, Utility.GetPreferredIconSize());
            groupPanel.Dock = DockStyle.Fill;
            groupPanel.ContentPanel.Controls.Add(content);
            groupPanel.ResumeLayout(false);
            return groupPanel;
            }

        /// <summary>
        /// Create the UI controls for the surroundings highlighting.
        /// </summary>
        /// <returns>A table layout panel containing the surrounding highlighting controls.</returns>
        private TableLayoutPanel CreateSurroundingsControl()
            {
            TableLayoutPanel surroundingsHighlightingControl = new TableLayoutPanel();
            surroundingsHighlightingControl.SuspendLayout();
            surroundingsHighlightingControl.Dock = DockStyle.Top;
            surroundingsHighlightingControl.AutoSize = true;

            // Four columns are used: label at 50%, a 20 px minus sign, the scrollbar at 50%, and a
            // 20 px plus sign. The label and the bar share whatever width is left after the two
            // fixed 40 px.
            surroundingsHighlightingControl.ColumnCount = 4;
            surroundingsHighlightingControl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            surroundingsHighlightingControl.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20));
            surroundingsHighlightingControl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            surroundingsHighlightingControl.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20));

            // Row 0 holds the extent slider and row 1 holds the occluding-elements checkbox.
            surroundingsHighlightingControl.RowCount = 2;
            surroundingsHighlightingControl.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            surroundingsHighlightingControl.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));

            Label highlightingLabel = new Label();
            highlightingLabel.AutoSize = true;
            highlightingLabel.Anchor = AnchorStyles.Left;
            highlightingLabel.Text = Utility.GetLocalizedString("Label_HighlightExtent");
            surroundingsHighlightingControl.Controls.Add(highlightingLabel, 0, 0);

            Label minusLabel = new Label();
            minusLabel.AutoSize = true;
            minusLabel.Anchor = AnchorStyles.Right;
            minusLabel.Text = "-";
            surroundingsHighlightingControl.Controls.Add(minusLabel, 1, 0);

            m_highlightExtent = new HScrollBar();
            m_highlightExtent.AutoSize = true;
            m_highlightExtent.TabIndex = 0;
            m_highlightExtent.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            // Each arrow click moves the extent by 10 units.
            m_highlightExtent.SmallChange = 10;
            // Minimum and Maximum must be set before Value, because ScrollBar throws
            // ArgumentOutOfRangeException when Value is outside the range. A stored extent outside
            // the settings range therefore fails here.
            m_highlightExtent.Minimum = m_viewerState.GetSettings().NeighborhoodExtentMinimum;
            m_highlightExtent.Maximum = m_viewerState.GetSettings().NeighborhoodExtentMaximum;
            m_highlightExtent.Value = (int)m_viewerState.NeighborhoodExtent.GetValue();
            // The handler is attached after Value is assigned, so loading the initial value does
            // not write back to ViewerState.
            m_highlightExtent.ValueChanged += new System.EventHandler(HighlightExtent_ValueChanged);
            surroundingsHighlightingControl.Controls.Add(m_highlightExtent, 2, 0);

            // The same tooltip is attached to both the bar and its label, so hovering either one
            // shows it.
            ToolTip scrollbarToolTip = new ToolTip();
            scrollbarToolTip.SetToolTip(m_highlightExtent, Utility.GetLocalizedString("ToolTip_SurroundingsExtent"));
            scrollbarToolTip.SetToolTip(highlightingLabel, Utility.GetLocalizedString("ToolTip_SurroundingsExtent"));

            Label plusLabel = new Label();
            plusLabel.AutoSize = true;
            plusLabel.Anchor = AnchorStyles.Left;
            plusLabel.Text = "+";
            surroundingsHighlightingControl.Controls.Add(plusLabel, 3, 0);

            m_obstructingCheckbox = new CheckBox();
            m_obstructingCheckbox.SuspendLayout();
            m_obstructingCheckbox.AutoSize = true;
            m_obstructingCheckbox.Anchor = AnchorStyles.Left;
            m_obstructingCheckbox.Text = Utility.GetLocalizedString("Label_IncludeOccludingElements");
            // The checkbox shows the inverse of ExcludeOccludingElements, and its handler
            // writes the inverse of Checked back, so the label matches the setting.
            m_obstructingCheckbox.Checked = !(bool)m_viewerState.ExcludeOccludingElements.GetValue();
            // Attached after Checked is set, so the initial state is not echoed back into
            // ExcludeOccludingElements.
            m_obstructingCheckbox.CheckStateChanged += new System.EventHandler(OccludingElements_CheckStateChanged);
            m_obstructingCheckbox.ResumeLayout(false);
            surroundingsHighlightingControl.Controls.Add(m_obstructingCheckbox, 0, 1);
            // The checkbox spans all four columns so its longer text is not squeezed into the 50%
            // label column.
            surroundingsHighlightingControl.SetColumnSpan(m_obstructingCheckbox, 4);

            ToolTip tooltip1 = new ToolTip();
            tooltip1.SetToolTip(m_obstructingCheckbox, Utility.GetLocalizedString("ToolTip_ExcludeElements"));

            // The backups are taken from the controls rather than from ViewerState. The highlight
            // backup is a raw extent, while the obstructing backup is the inverted checkbox state,
            // and CancelChanges undoes that inversion.
            m_backupHighlightValue = m_highlightExtent.Value;
            m_backupShowObstructing = m_obstructingCheckbox.Checked;

            surroundingsHighlightingControl.ResumeLayout(false);
            return surroundingsHighlightingControl;
            }

        /// <summary>
        /// Create the UI controls for the zoom handling.
        /// </summary>
        /// <returns>A table layout panel containing the zoom controls.</returns>
        private TableLayoutPanel CreateZoomControl()
            {
            // Uses the same four-column pattern as the surroundings panel, with zoom-out and
            // zoom-in icons in place of the minus and plus labels, and three rows for the slider
            // and two checkboxes.
            TableLayoutPanel zoomControl = new TableLayoutPanel();
            zoomControl.SuspendLayout();
            zoomControl.Dock = DockStyle.Top;
            zoomControl.AutoSize = true;

            zoomControl.ColumnCount = 4;
            zoomControl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            zoomControl.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20));
            zoomControl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            zoomControl.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20));

            zoomControl.RowCount = 3;
            zoomControl.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            zoomControl.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            zoomControl.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));

            Label zoomLabel = new Label();
            zoomLabel.SuspendLayout();
            zoomLabel.AutoSize = true;
            zoomLabel.Anchor = AnchorStyles.Left;
            zoomLabel.Text = Utility.GetLocalizedString("Label_ZoomExtent");
            zoomLabel.ResumeLayout(false);
            zoomControl.Controls.Add(zoomLabel, 0, 0);

            PictureBox zoomOutPictureBox = new PictureBox();
            zoomOutPictureBox.SuspendLayout();
            zoomOutPictureBox.AutoSize = true;
            zoomOutPictureBox.Anchor = AnchorStyles.Left;
            // The zoom-out icon sits left of the bar and zoom-in sits right, matching the bar's
            // negated direction.
            zoomOutPictureBox.Image = MSWinFormUtilities.GetMSIconFromNameAsBitmap("ZoomOutGray", new System.Drawing.Size(16,16));
            zoomOutPictureBox.ResumeLayout(false);
            zoomControl.Controls.Add(zoomOutPictureBox, 1, 0);

            m_zoomExtent = new HScrollBar();
            m_zoomExtent.SuspendLayout();
            m_zoomExtent.AutoSize = true;
            m_zoomExtent.TabIndex = 0;
            m_zoomExtent.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            m_zoomExtent.SmallChange = 10;
            // As with the highlight bar, the range is set before Value so the assignment is
            // checked against the final limits.
            m_zoomExtent.Minimum = m_viewerState.GetSettings().ZoomExtentMinimum;
            m_zoomExtent.Maximum = m_viewerState.GetSettings().ZoomExtentMaximum;
            // The stored extent is negated for display, and the cast applies before the multiply.
            // For example, a stored ZoomExtent of 40 shows as -40; dragging the bar to -25 makes
            // ZoomExtent_ValueChanged store 25.
            m_zoomExtent.Value = (int)m_viewerState.ZoomExtent.GetValue() * -1;
            m_zoomExtent.ValueChanged += new System.EventHandler(ZoomExtent_ValueChanged);
            m_zoomExtent.ResumeLayout(false);
            zoomControl.Controls.Add(m_zoomExtent, 2, 0);

            ToolTip tooltip = new ToolTip();
            tooltip.SetToolTip(m_zoomExtent, Utility.GetLocalizedString("ToolTip_ZoomExtent"));
            tooltip.SetToolTip(zoomLabel, Utility.GetLocalizedString("ToolTip_ZoomExtent"));

            PictureBox zoomInPictureBox = new PictureBox();
            zoomInPictureBox.SuspendLayout();
            zoomInPictureBox.AutoSize = true;
            zoomInPictureBox.Anchor = AnchorStyles.Left;
            zoomInPictureBox.Image = MSWinFormUtilities.GetMSIconFromNameAsBitmap("ZoomInGray", new System.Drawing.Size(16, 16));
            zoomInPictureBox.ResumeLayout(false);
            zoomControl.Controls.Add(zoomInPictureBox, 3, 0);

            // Row 1 holds the zoom-only-selected-view checkbox, which maps directly onto
            // ZoomOnlySelectedView with no inversion.
            m_onlySelectedView = new CheckBox();
            m_onlySelectedView.SuspendLayout();
            m_onlySelectedView.Text = Utility.GetLocalizedString("Label_ZoomOnlySelectedView");
            m_onlySelectedView.Anchor = AnchorStyles.Left;
            m_onlySelectedView.AutoSize = true;
            m_onlySelectedView.Checked = (bool)m_viewerState.ZoomOnlySelectedView.GetValue();
            m_onlySelectedView.CheckStateChanged += new System.EventHandler(ZoomOnlySelectedView_CheckStateChanged);
            m_onlySelectedView.ResumeLayout(false);
            zoomControl.Controls.Add(m_onlySelectedView, 0, 1);
            zoomControl.SetColumnSpan(m_onlySelectedView, 4);

            ToolTip zoomControlTooltip = new ToolTip();
            zoomControlTooltip.SetToolTip(m_onlySelectedView, Utility.GetLocalizedString("ToolTip_ZoomActive"));

            m_animateTransitions = new CheckBox();
            m_animateTransitions.SuspendLayout();
            m_animateTransitions.Text = Utility.GetLocalizedString("MenuStrip_Results_AnimateTransitions");
            m_animateTransitions.Anchor = AnchorStyles.Left;
            m_animateTransitions.AutoSize = true;
            // The enabled state is copied once from the AnimateTransitions setting, and nothing in
            // this control updates it afterwards.
            m_animateTransitions.Enabled = m_viewerState.AnimateTransitions.Enabled;
            m_animateTransitions.Checked = (bool)m_viewerState.AnimateTransitions.GetValue();
            m_animateTransitions.CheckStateChanged += new System.EventHandler(AnimateTransitions_CheckStateChanged);
            m_animateTransitions.ResumeLayout(false);
            zoomControl.Controls.Add(m_animateTransitions, 0, 2);
            zoomControl.SetColumnSpan(m_animateTransitions, 4);

            ToolTip animateTransitionsTooltip = new ToolTip();
            animateTransitionsTooltip.SetToolTip(m_animateTransitions, Utility.GetLocalizedString("ToolTip_AnimateTransitions"));

            // The zoom backup keeps the negated bar value, not the ViewerState value, so restoring
            // it must negate again.
            m_backupZoomValue = m_zoomExtent.Value;
            m_backupSelectedView = m_onlySelectedView.Checked;
            m_backupAnimateZoom = m_animateTransitions.Checked;

            zoomControl.ResumeLayout(false);
            return zoomControl;
            }

        /// <summary>
        /// Revert all changes
        /// </summary>
        public void CancelChanges()
            {
            // Begin and End bracket the child cancels and the five writes below so ViewerState can
            // treat them as one update. Only ViewerState is written here; the scrollbars and
            // checkboxes on this panel are not reset by this method.
            m_viewerState.BeginMultipleSettingsUpdate();

            // Each child editor restores its own snapshot taken when it was constructed.
            m_clearanceControl.CancelChanges();
            m_hardClashControl.CancelChanges();
            m_pointcloudControl.CancelChanges();

            // The backup holds the bar's negated value, so it is negated back. For example, a
            // backup of -40 restores ZoomExtent 40.
            m_viewerState.ZoomExtent.SetValue(m_backupZoomValue * -1);
            m_viewerState.NeighborhoodExtent.SetValue(m_backupHighlightValue);
            m_viewerState.ZoomOnlySelectedView.SetValue(m_backupSelectedView);
            m_viewerState.AnimateTransitions.SetValue(m_backupAnimateZoom);
            // The backup holds the checkbox state, which is the inverse of
            // ExcludeOccludingElements, so it is inverted before writing.
            m_viewerState.ExcludeOccludingElements.SetValue(!m_backupShowObstructing);

            m_viewerState.EndMultipleSettingsUpdate();
            }
            
        /// <summary>
        /// Called if the zoom extent value changes.
        /// </summary>
        /// <param name="sender">The sender element.</param>
        /// <param name="e">The EventArgs data.</param>
        private void ZoomExtent_ValueChanged(object sender, EventArgs e)
            {
            // Flips the bar value back to ViewerState's sign convention, mirroring the negation
            // applied when the bar was filled.
            m_viewerState.ZoomExtent.SetValue(m_zoomExtent.Value * -1);
            }

        /// <summary>
        /// Called if the highlight extent value changes.
        /// </summary>
        /// <param name="sender">The sender element.</param>
        /// <param name="e">The EventArgs data.</param>
        private void HighlightExtent_ValueChanged(object sender, EventArgs e)
            {
            // No sign change for the highlight extent; the bar value is stored as is.
            m_viewerState.NeighborhoodExtent.SetValue(m_highlightExtent.Value);
            }

        /// <summary>
        /// Called if the zoom only selected view value changes.
        /// </summary>
        /// <param name="sender">The sender element.</param>
        /// <param name="e">The EventArgs data.</param>
        private void ZoomOnlySelectedView_CheckStateChanged(object sender, EventArgs e)
            {
            m_viewerState.ZoomOnlySelectedView.SetValue(m_onlySelectedView.Checked);
            }

        /// <summary>
        /// Called if the animate transitions value changes.
        /// </summary>
        /// <param name="sender">The sender element.</param>
        /// <param name="e">The EventArgs data.</param>
        private void AnimateTransitions_CheckStateChanged(object sender, EventArgs e)
            {
            m_viewerState.AnimateTransitions.SetValue(m_animateTransitions.Checked);
            }

        /// <summary>
        /// Called if the occluded elements check box state changes.
        /// </summary>
        /// <param name="sender">The check box.</param>
        /// <param name="e">Event args.</param>
        private void OccludingElements_CheckStateChanged(object sender, System.EventArgs e)
            {
            // A checked box means occluding elements are included, so the exclude flag receives
            // the inverse.
            m_viewerState.ExcludeOccludingElements.SetValue(!m_obstructingCheckbox.Checked);
            }

        /// <summary>
        /// Flag for allowing parent resizes.
        /// </summary>
        public bool AllowParentResize
            {
            get
                {
                // Without a resizable parent this reports false, so a child asking through this
                // control is told resizing is not allowed.
                IResizableParent parent = this.Parent as IResizableParent;
                if (parent == null)
                    return false;
                return parent.AllowParentResize;
                }
            }

        /// <summary>
        /// Maximum possible size.
        /// </summary>
        public System.Drawing.Size MaximumPossibleSize
            {
            get
                {
                // Without a resizable parent the maximum is reported as a 0 by 0 size.
                IResizableParent parent = this.Parent as IResizableParent;
                if (parent == null)
                    return new System.Drawing.Size(0, 0);
                return parent.MaximumPossibleSize;
                }
            }

        /// <summary>
        /// Requests a resize of the parent.
        /// </summary>
        /// <param name="requestedClientSize">The requested size.</param>
        public void OnParentResizeRequested(System.Drawing.Size requestedClientSize)
            {
            // With no resizable parent the request is dropped without any effect.
            IResizableParent parent = this.Parent as IResizableParent;
            if (parent == null)
                return;
            parent.OnParentResizeRequested(requestedClientSize);
            }
        }
    }
