/*
 * Side panels of the CAM window, plus a converter that orders and filters the properties a
 * property grid shows. Each panel reaches the piece through CamPanel.CamControl; setting that
 * property calls Detach on the old control and Attach on the new one, which is where subclasses
 * hook up or drop their event handlers. Panels turn user edits into changes on the PieceView or on
 * the active user tool, then ask CamControl to redraw, flag solids for rebuilding or save state.
 * Guard flags (mFetching, mFilling) stop a panel's own updates of its controls from being read
 * back as user edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TALLENEX.Applications.Cam.Forms;
using TALLENEX.Shared.Controls.BaseControls;
using TALLENEX.Shared.Geometry;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.Cam.Controls
{
    /// <summary>Orders a property in the property grid (lower first).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; private set; }
    }

    /// <summary>
    /// Lists an object's properties by their PropertyOrder (unordered ones after, by name). For a
    /// hole only the properties marked for its kind of hole are listed.
    /// </summary>
    public class PropertySorter : ExpandableObjectConverter
    {
        /// <summary>
        /// Returning true tells the grid that this object has sub-properties, so it can be expanded
        /// and GetProperties is called.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// A hole keeps a property that has no HoleTypeVisibility mark, or one that has a mark for
        /// the hole's own type with Visible set. A property marked only for other types is hidden,
        /// and so is one whose only mark for this type has Visible false. Other objects keep every
        /// property.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            HoleView hole = value as HoleView;
            IEnumerable<PropertyDescriptor> properties = TypeDescriptor.GetProperties(value, attributes).Cast<PropertyDescriptor>();
            if (hole != null)
            {
                properties = properties.Where(p =>
                {
                    List<HoleTypeVisibilityAttribute> marks = p.Attributes.OfType<HoleTypeVisibilityAttribute>().ToList();
                    return marks.Count == 0 || marks.Any(m => m.HoleType == hole.HoleType && m.Visible);
                });
            }
            // A property with no PropertyOrder sorts as int.MaxValue, so it comes after every
            // ordered one. Ties are broken by display name, e.g. two unordered properties "Depth"
            // and "Angle" give Angle, then Depth.
            PropertyDescriptor[] sorted = properties
                .OrderBy(p => p.Attributes.OfType<PropertyOrderAttribute>().Select(a => a.Order).DefaultIfEmpty(int.MaxValue).First())
                .ThenBy(p => p.DisplayName)
                .ToArray();
            // Sorting the collection by the name list returns it in exactly the order worked out
            // above.
            return new PropertyDescriptorCollection(sorted).Sort(sorted.Select(p => p.Name).ToArray());
        }
    }

    /// <summary>
    /// Where the holes of one component of a hole group fall: the hole positions of an array, or
    /// the start of a gap, with the rectangle either covers.
    /// </summary>
    public class HoleArrayLayout
    {
        public List<Vector2> HolePositions { get; set; } = new List<Vector2>();

        /// <summary>HoleArray or HoleArrayGap.</summary>
        public Type ArrayType { get; set; }

        public RectangleF Bounds { get; private set; }

        /// <summary>The rectangle round the hole positions.</summary>
        public void RecalculateBounds()
        {
            // With no positions the bounds are empty rather than taken from Min/Max, which would
            // throw on an empty list.
            if (HolePositions.Count == 0)
            {
                Bounds = RectangleF.Empty;
                return;
            }
            // The rectangle spans the smallest and largest X and Y, e.g. (0,0) and (100,50) give
            // left 0, top 0, width 100, height 50. A single hole gives a zero-size rectangle at
            // its position.
            Bounds = RectangleF.FromLTRB((float)HolePositions.Min(p => p.X), (float)HolePositions.Min(p => p.Y), (float)HolePositions.Max(p => p.X), (float)HolePositions.Max(p => p.Y));
        }

        /// <summary>
        /// The second vector is the width and height of the gap, not its far corner.
        /// </summary>
        public void SetGapBounds(Vector2 start, Vector2 size)
        {
            Bounds = new RectangleF((float)start.X, (float)start.Y, (float)size.X, (float)size.Y);
        }
    }

    /// <summary>
    /// A side panel of the CAM window working on the 2D view's piece.
    /// </summary>
    public class CamPanel : BaseControl
    {
        private CamControl mCamControl;

        /// <summary>
        /// The old control is detached before the new one is stored, so its events no longer reach
        /// this panel. Null is allowed and leaves the panel unattached.
        /// </summary>
        public CamControl CamControl
        {
            get { return mCamControl; }
            set
            {
                if (mCamControl != null)
                    Detach(mCamControl);
                mCamControl = value;
                if (mCamControl != null)
                    Attach(mCamControl);
            }
        }

        /// <summary>
        /// Called with the new control after it is stored, so subclasses subscribe to its events
        /// here.
        /// </summary>
        protected virtual void Attach(CamControl camControl)
        {
        }

        /// <summary>
        /// Called with the outgoing control, so subclasses unsubscribe the handlers Attach added.
        /// </summary>
        protected virtual void Detach(CamControl camControl)
        {
        }

        protected PieceView PieceView
        {
            // Null whenever no control is attached, which every caller in this file checks for.
            get { return mCamControl == null ? null : mCamControl.PieceView; }
        }
    }

    /// <summary>
    /// The properties of the selected features, edited in place. Any edit marks the piece as
    /// changed and redraws it; the limited version shows them read-only.
    /// </summary>
    public class CamPropertiesControl : CamPanel
    {
        private readonly PropertyGrid mGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = true };
        private bool mReadOnly;

        public CamPropertiesControl()
        {
            Controls.Add(mGrid);
            // An edit flags the change, redraws the 2D view, flags the solids for rebuilding and
            // saves state. Without a control only the flag is set.
            mGrid.PropertyValueChanged += (sender, e) =>
            {
                PropertiesChanged = true;
                CamControl?.Invalidate2DAndFlagSolidsForRegeneration();
                CamControl?.SaveState();
            };
        }

        /// <summary>True once a property was edited since the piece was last saved.</summary>
        public bool PropertiesChanged { get; set; }

        protected override void Attach(CamControl camControl)
        {
            camControl.SelectionChanged += CamControl_SelectionChanged;
        }

        protected override void Detach(CamControl camControl)
        {
            camControl.SelectionChanged -= CamControl_SelectionChanged;
        }

        private void CamControl_SelectionChanged(object sender, EventArgs e)
        {
            UpdateSelectedObject();
        }

        /// <summary>Shows the selected features, or nothing when none is selected.</summary>
        public void UpdateSelectedObject()
        {
            // When there is no piece, the grid is given an empty array and so shows nothing.
            object[] selected = PieceView == null ? new object[0] : PieceView.GetSelectedFeatures().Cast<object>().ToArray();
            // In read-only mode each shown feature gets a ReadOnly attribute added through
            // TypeDescriptor, so the grid won't let its values be edited.
            if (mReadOnly)
            {
                foreach (object item in selected)
                    TypeDescriptor.AddAttributes(item, new ReadOnlyAttribute(true));
            }
            mGrid.SelectedObjects = selected;
        }

        public void ApplyLimitedVersionChanges()
        {
            // The flag is set before the selection is shown again, so the features already on
            // screen become read-only too.
            mReadOnly = true;
            UpdateSelectedObject();
        }
    }

    /// <summary>
    /// The values of the chop/extend tool: where each end is cut and how much is added (positive)
    /// or taken off (negative), and whether the features move with the end. Apply changes the
    /// piece.
    /// </summary>
    public class ChopExtendControl : CamPanel
    {
        private readonly NumericUpDown mLeft = NewNumber();
        private readonly NumericUpDown mRight = NewNumber();
        private readonly CheckBox mShiftLeft = new CheckBox { Text = "Move features with left end", Checked = true, AutoSize = true };
        private readonly CheckBox mShiftRight = new CheckBox { Text = "Move features with right end", Checked = true, AutoSize = true };
        /// <summary>
        /// Set while FetchValuesFromTool fills the controls. Their change events still fire then,
        /// and this flag keeps those events from writing the values straight back into the tool.
        /// </summary>
        private bool mFetching;

        public ChopExtendControl()
        {
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            table.Controls.Add(new Label { Text = "Left end", AutoSize = true });
            table.Controls.Add(mLeft);
            table.Controls.Add(new Label { Text = "Right end", AutoSize = true });
            table.Controls.Add(mRight);
            table.Controls.Add(mShiftLeft);
            table.SetColumnSpan(mShiftLeft, 2);
            table.Controls.Add(mShiftRight);
            table.SetColumnSpan(mShiftRight, 2);
            Button apply = new Button { Text = "Apply" };
            // Does nothing unless a chop/extend tool is the active tool.
            apply.Click += (sender, e) => Tool?.Apply();
            table.Controls.Add(apply);
            Controls.Add(table);
            // Every change of any of the four controls sends all four values to the tool.
            EventHandler push = (sender, e) => PushValuesToTool();
            mLeft.ValueChanged += push;
            mRight.ValueChanged += push;
            mShiftLeft.CheckedChanged += push;
            mShiftRight.CheckedChanged += push;
        }

        private static NumericUpDown NewNumber()
        {
            // The range of ±100000 is repeated as the clamp in FetchValuesFromTool. The values are
            // shown to one decimal place.
            return new NumericUpDown { Minimum = -100000, Maximum = 100000, DecimalPlaces = 1, Width = 90 };
        }

        private ChopExtendTool Tool
        {
            // Null when no control is attached or the active tool is of another kind.
            get { return CamControl == null ? null : CamControl.ActiveUserTool as ChopExtendTool; }
        }

        /// <summary>Shows the active chop/extend tool's values.</summary>
        public void FetchValuesFromTool()
        {
            ChopExtendTool tool = Tool;
            if (tool == null)
                return;
            mFetching = true;
            // Setting a NumericUpDown value outside Minimum and Maximum throws, so the tool's
            // distance is clamped first. For example, 250000 becomes 100000 and −250000 becomes
            // −100000.
            mLeft.Value = (decimal)Math.Max(-100000, Math.Min(100000, tool.LeftDistance));
            mRight.Value = (decimal)Math.Max(-100000, Math.Min(100000, tool.RightDistance));
            mShiftLeft.Checked = tool.ShiftLeftFeatures;
            mShiftRight.Checked = tool.ShiftRightFeatures;
            mFetching = false;
        }

        private void PushValuesToTool()
        {
            ChopExtendTool tool = Tool;
            if (tool == null || mFetching)
                return;
            tool.LeftDistance = (double)mLeft.Value;
            tool.RightDistance = (double)mRight.Value;
            tool.ShiftLeftFeatures = mShiftLeft.Checked;
            tool.ShiftRightFeatures = mShiftRight.Checked;
            // Only a redraw; the piece is not changed until Apply is pressed.
            CamControl.Invalidate();
        }
    }

    /// <summary>
    /// The selected cope: its pattern and the values of its variables, which can be edited. An
    /// edit is applied to the piece's faces at once.
    /// </summary>
    public class CopeEditControl : CamPanel
    {
        private readonly Label mPattern = new Label { Dock = DockStyle.Top, Height = 24 };
        private readonly DataGridView mVariables = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        /// <summary>
        /// The parameters being edited, or null when no cope is selected. The edit handler reads
        /// this field.
        /// </summary>
        private CopeParameters mParameters;

        public CopeEditControl()
        {
            mVariables.Columns.Add("Name", "Variable");
            mVariables.Columns.Add("Value", "Value");
            // Only the value column can be edited, so the name in column 0 always identifies the
            // variable.
            mVariables.Columns[0].ReadOnly = true;
            mVariables.CellEndEdit += Variables_CellEndEdit;
            Controls.Add(mVariables);
            // The grid, docked Fill, is added before the label docked Top, so the label takes the
            // top strip and the grid fills what is left.
            Controls.Add(mPattern);
        }

        /// <summary>Shows the cope selected in the piece; true redraws the views as well.</summary>
        public void UpdateSelectedObject(bool refreshViews)
        {
            Cope cope = PieceView == null ? null : PieceView.Cope;
            // No piece or no cope leaves the parameters null, so the pattern text and the rows
            // stay empty.
            mParameters = cope == null ? null : cope.SelectedParameters;
            mVariables.Rows.Clear();
            mPattern.Text = mParameters == null ? string.Empty : mParameters.Pattern.ID;
            if (mParameters != null)
            {
                // Variables whose pattern is hidden get no row. Values are shown in the current
                // culture as "0.###", e.g. 12.34567 shows as 12.346.
                foreach (CopeVariable variable in mParameters.Variables.Values.Where(v => !v.Pattern.Hidden))
                    mVariables.Rows.Add(variable.Name, variable.Value.ToString("0.###", CultureInfo.CurrentCulture));
            }
            if (refreshViews && CamControl != null)
                CamControl.Invalidate2DAndFlagSolidsForRegeneration();
        }

        public void ClearSelection()
        {
            // Clears the selection in the cope as well, so a later UpdateSelectedObject does not
            // show the cope again.
            PieceView?.Cope?.ClearSelection();
            mParameters = null;
            mVariables.Rows.Clear();
            mPattern.Text = string.Empty;
        }

        public void Invalidate3DView()
        {
            CamControl?.Invalidate3DView();
        }

        private void Variables_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            double value;
            string name = (string)mVariables.Rows[e.RowIndex].Cells[0].Value;
            // Text is parsed in the same culture it was shown in. Text that won't parse, or an
            // edit with no parameters, just shows the stored values again, dropping the typed text
            // without redrawing.
            if (mParameters == null || !double.TryParse(Convert.ToString(mVariables.Rows[e.RowIndex].Cells[1].Value), NumberStyles.Float, CultureInfo.CurrentCulture, out value))
            {
                UpdateSelectedObject(false);
                return;
            }
            Cope cope = PieceView.Cope;
            // Only a change the cope accepts is applied to the profile view, laid out again and
            // saved.
            if (cope.SetVariable(mParameters, name, value))
            {
                cope.ApplyToProfileView();
                PieceView.RefreshLayout();
                CamControl.SaveState();
            }
            // Runs whether or not the change was accepted, so the row always shows the value the
            // cope now holds and the views are redrawn.
            UpdateSelectedObject(true);
        }
    }

    /// <summary>
    /// The hole group being placed or edited by the hole edit tool: its hole, array layout and
    /// position in a property grid. Each change rebuilds the placed holes; OK keeps them, Cancel
    /// takes them away (or gives back the piece as it was when editing existing holes).
    /// </summary>
    public class HoleEditControl : CamPanel
    {
        public enum HoleEditMode
        {
            SELECTHOLELOCATION,
            UPDATINGREFERENCEPOINT,
            EDITPLACEDHOLE,
            EDITSELECTEDHOLEPROPERTIES
        }

        private readonly PropertyGrid mGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
        private readonly Label mPrompt = new Label { Dock = DockStyle.Top, Height = 36 };
        private HoleViewGroup mGroup;
        /// <summary>
        /// Null when the group is new. Cancel then removes the selected holes instead of restoring
        /// a saved piece.
        /// </summary>
        private PieceState mCancelState;

        public HoleEditControl()
        {
            // With right-to-left flow the first button added, Cancel, sits rightmost, and OK sits
            // to its left.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            Button cancel = new Button { Text = "Cancel" };
            Button ok = new Button { Text = "OK" };
            cancel.Click += (sender, e) => Cancel();
            // OK keeps the holes as they are and goes back to the selection tool.
            ok.Click += (sender, e) => CamControl?.SelectUserTool(new SelectionTool());
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(mGrid);
            Controls.Add(mPrompt);
            Controls.Add(buttons);
            // Each grid edit rebuilds the placed holes; RebuildHoles does this only in the two
            // editing modes.
            mGrid.PropertyValueChanged += (sender, e) => RebuildHoles();
            // The selected component is matched by reference to find its index. If no component
            // matches, the last index stays.
            mGrid.SelectedGridItemChanged += (sender, e) =>
            {
                HoleArrayComponent component = e.NewSelection == null ? null : e.NewSelection.Value as HoleArrayComponent;
                if (component != null && mGroup != null)
                {
                    for (int i = 0; i < mGroup.ComponentsCollection.Count; i++)
                    {
                        if (ReferenceEquals(mGroup.ComponentsCollection[i], component))
                            SelectedArrayIndex = i;
                    }
                }
            };
        }

        public HoleEditMode Mode { get; private set; }

        /// <summary>The component of the group selected in the grid, or -1.</summary>
        public int SelectedArrayIndex { get; private set; } = -1;

        public HoleViewGroup HoleGroupProperties
        {
            get { return mGroup; }
            set
            {
                mGroup = value;
                SelectedArrayIndex = -1;
                // Changing the group resets the selected component to none.
                mGrid.SelectedObject = value;
            }
        }

        /// <summary>Starts a group of the hole's kind; its place is clicked next.</summary>
        public void CreateNewHoleGroup(HoleView firstHole, HoleViewGroup template)
        {
            // A given template is used as it is; otherwise a new group is built around the first
            // hole. The cancel state is cleared, so Cancel removes the holes, and the grid is
            // disabled until the location is picked.
            HoleGroupProperties = template ?? new HoleViewGroup(firstHole.ParentPiece, firstHole);
            mCancelState = null;
            SelectHoleLocatioMode();
        }

        /// <summary>
        /// Call this before editing existing holes so that Cancel can put the piece back as it was.
        /// </summary>
        public void SavePieceStateForCancelWhenEditingExistingHoleProperties()
        {
            if (PieceView != null)
                mCancelState = PieceState.SavePieceState(PieceView);
        }

        public void RefreshPropertyGrid()
        {
            mGrid.Refresh();
        }

        public void ResetArrayDefaults()
        {
            mGroup?.ResetArrays();
            mGrid.Refresh();
        }

        public void SelectHoleLocatioMode()
        {
            SetMode(HoleEditMode.SELECTHOLELOCATION, CamViewerStrings.HolesPrompt);
        }

        public void SelectUpdatingReferencePointMode()
        {
            SetMode(HoleEditMode.UPDATINGREFERENCEPOINT, "Type the offset from the reference point.");
        }

        public void EditPlacedHoleMode()
        {
            SetMode(HoleEditMode.EDITPLACEDHOLE, "Edit the holes, then press OK.");
        }

        public void EditSelectedHolePropertiesMode()
        {
            SetMode(HoleEditMode.EDITSELECTEDHOLEPROPERTIES, "Edit the holes, then press OK.");
        }

        /// <summary>Selects the grid row with the label, searching every category.</summary>
        public void SelectPropertyGridItemByLabel(string label)
        {
            GridItem item = mGrid.SelectedGridItem;
            // Climbs from the current row to the root so the search covers every category. With no
            // row selected nothing is searched and the selection stays.
            while (item != null && item.Parent != null)
                item = item.Parent;
            GridItem found = Find(item, label);
            if (found != null)
                mGrid.SelectedGridItem = found;
        }

        /// <summary>
        /// Depth-first search returning the first row whose label matches exactly, case included.
        /// </summary>
        private static GridItem Find(GridItem item, string label)
        {
            if (item == null)
                return null;
            if (item.Label == label)
                return item;
            foreach (GridItem child in item.GridItems)
            {
                GridItem found = Find(child, label);
                if (found != null)
                    return found;
            }
            return null;
        }

        private void SetMode(HoleEditMode mode, string prompt)
        {
            Mode = mode;
            mPrompt.Text = prompt;
            // The grid can be edited only in the two editing modes; while a location or reference
            // point is being chosen it is disabled.
            mGrid.Enabled = mode == HoleEditMode.EDITPLACEDHOLE || mode == HoleEditMode.EDITSELECTEDHOLEPROPERTIES;
        }

        private void RebuildHoles()
        {
            HoleEditTool tool = CamControl == null ? null : CamControl.ActiveUserTool as HoleEditTool;
            // Holes are rebuilt only when the hole edit tool is active and a group exists, at the
            // group's current position.
            if (tool != null && mGroup != null && (Mode == HoleEditMode.EDITPLACEDHOLE || Mode == HoleEditMode.EDITSELECTEDHOLEPROPERTIES))
                tool.CreateHolesFromHoleEditControlGroupProperties(mGroup.Position);
        }

        private void Cancel()
        {
            if (CamControl == null || PieceView == null)
                return;
            // Editing existing holes restores the saved piece; a new group is undone by removing
            // every selected hole.
            if (mCancelState != null)
                mCancelState.RestorePieceState(PieceView);
            else
                PieceView.Holes.RemoveAll(h => h.Selected);
            mCancelState = null;
            // In either case the selection tool becomes active again and the 2D view and solids
            // are refreshed.
            CamControl.SelectUserTool(new SelectionTool());
            CamControl.Invalidate2DAndFlagSolidsForRegeneration();
        }
    }

    /// <summary>
    /// The piece's holes as a table in the chosen units.
    /// </summary>
    public class HolesGrid : DataGridView, IUnitsProvider
    {
        public HolesGrid()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // The column order matters: UpdateGrid writes X and Y by index into cells 3 and 4.
            foreach (string column in new[] { "Face", "Type", "Diameter", "X", "Y" })
                Columns.Add(column, column);
        }

        public UnitsOfMeasurement Units { get; set; }
        public UnitsOfMass UnitsOfMass { get; set; }
        public UnitsOfArea UnitsOfArea { get; set; }
        public UnitsOfVolume UnitsOfVolume { get; set; }
        /// <summary>
        /// The precision used for imperial lengths, which defaults to 16.
        /// </summary>
        public int ImperialPrecision { get; set; } = 16;
        public InchDisplayStyle InchesDisplayStyle { get; set; }

        public void Fill(IEnumerable<HoleView> holes)
        {
            Rows.Clear();
            foreach (HoleView hole in holes)
            {
                // Lengths are formatted with the grid as units provider, so they follow its unit
                // settings. The row's Tag keeps the hole so rows can be mapped back to holes.
                int row = Rows.Add(hole.Face, hole.HoleType, new Length(hole.Diameter).ToString(this), new Length(hole.Position.X).ToString(this), new Length(hole.Position.Y).ToString(this));
                Rows[row].Tag = hole;
            }
        }
    }

    /// <summary>
    /// The holes grid: selecting rows selects the holes in the 2D view. Select all picks every
    /// hole.
    /// </summary>
    public class HolesViewControl : CamPanel
    {
        private readonly Button mSelectAll = new Button { Text = "Select all", Dock = DockStyle.Top };
        /// <summary>
        /// True while rows are filled or selected in code. The grid's SelectionChanged handler then
        /// ignores the change instead of writing row selection back into the holes.
        /// </summary>
        private bool mFilling;

        public HolesViewControl()
        {
            Grid = new HolesGrid { Dock = DockStyle.Fill };
            Controls.Add(Grid);
            Controls.Add(mSelectAll);
            mSelectAll.Click += (sender, e) =>
            {
                if (PieceView == null)
                    return;
                // Every hole is selected, and listeners such as this panel's own UpdateGrid then
                // mark the rows.
                PieceView.Holes.ForEach(h => h.Selected = true);
                CamControl.OnSelectionChanged();
            };
            Grid.SelectionChanged += (sender, e) =>
            {
                // Ignored while filling, with no piece, or when the grid is disabled.
                if (mFilling || PieceView == null || !Grid.Enabled)
                    return;
                // Each row's selection is copied to its hole, so holes of unselected rows are
                // deselected.
                foreach (DataGridViewRow row in Grid.Rows)
                    ((HoleView)row.Tag).Selected = row.Selected;
                CamControl.OnSelectionChanged();
            };
        }

        public HolesGrid Grid { get; private set; }

        public bool ReadOnly
        {
            get { return Grid.ReadOnly; }
            set { Grid.ReadOnly = value; }
        }

        /// <summary>Whether the grid layout menu offers a reset.</summary>
        public bool ResetGridLayoutsVisible { get; set; }

        protected override void Attach(CamControl camControl)
        {
            // A file change, a new hole or a deleted feature changes the list of holes, so the
            // grid is rebuilt. A move or a selection change only updates the rows already there.
            camControl.CamFileChanged += (sender, e) => PopulateGrid();
            camControl.HoleCreated += (sender, e) => PopulateGrid();
            camControl.FeatureDeleted += (sender, e) => PopulateGrid();
            camControl.FeatureMoved += (sender, e) => UpdateGrid();
            camControl.SelectionChanged += (sender, e) => UpdateGrid();
        }

        public void PopulateGrid()
        {
            mFilling = true;
            // Without a piece the grid is emptied.
            Grid.Fill(PieceView == null ? Enumerable.Empty<HoleView>() : PieceView.Holes);
            mFilling = false;
            // Fill only writes the values; this call then sets each row's selection from its hole.
            UpdateGrid();
        }

        /// <summary>Brings the positions and selection of the rows up to date.</summary>
        public void UpdateGrid()
        {
            // If the row count no longer matches the hole count, e.g. 5 rows for 6 holes, the grid
            // is rebuilt instead. The mFilling check prevents a rebuild from starting while one is
            // under way.
            if (PieceView == null || Grid.Rows.Count != PieceView.Holes.Count)
            {
                if (!mFilling && PieceView != null)
                    PopulateGrid();
                return;
            }
            mFilling = true;
            // Only positions and selection are refreshed; face, type and diameter change only on a
            // rebuild.
            foreach (DataGridViewRow row in Grid.Rows)
            {
                HoleView hole = (HoleView)row.Tag;
                row.Cells[3].Value = new Length(hole.Position.X).ToString(Grid);
                row.Cells[4].Value = new Length(hole.Position.Y).ToString(Grid);
                row.Selected = hole.Selected;
            }
            mFilling = false;
        }

        /// <summary>Shows the values in the grid's current units.</summary>
        public void SetEditorControls()
        {
            // A rebuild formats every length again in the grid's current units.
            PopulateGrid();
        }

        public void SetGridEditability(bool editable)
        {
            // A disabled grid also stops row selection from reaching the holes, because of the
            // Enabled check in its SelectionChanged handler.
            Grid.Enabled = editable;
            mSelectAll.Enabled = editable;
        }

        public void SetSelectAllToolEnabled(bool enabled)
        {
            mSelectAll.Enabled = enabled;
        }

        public void ApplyLimitedVersionChanges()
        {
            ReadOnly = true;
        }
    }
}
