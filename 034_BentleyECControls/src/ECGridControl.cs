/*
 * Extends FlexGridControl into a record grid with a record navigator docked at the bottom,
 * per-field column types and custom painting. The constructor creates the PagingControl and hooks
 * grid and navigator events. Row adds and removes set the navigator's page count to the grid's row
 * count. Moving the current cell sets the navigator's value, and changing that value moves the
 * current cell back, so one "page" is one row. CellPainting draws header filter and sort glyphs
 * and a gradient behind the current cell; RowPostPaint overlays modified markers, zero-padded row
 * numbers and a strike-through line. PropertyValueColumn is the column built for feature property
 * fields.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.View;
using Bentley.EC.AbstractUI;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;


namespace Bentley.EC.Controls
    {
    public class ECGridControl : FlexGridControl
        {
        /// <summary>
        /// Ten colors passed, in this order, to the GradientItemColors constructor for
        /// _itemToolItemSelectedColors.
        /// </summary>
        private static Color _r1 = Color.FromArgb(255, 255, 251);
        private static Color _r2 = Color.FromArgb(255, 249, 227);
        private static Color _r3 = Color.FromArgb(255, 242, 201);
        private static Color _r4 = Color.FromArgb(255, 248, 181);
        private static Color _r5 = Color.FromArgb(255, 252, 229);
        private static Color _r6 = Color.FromArgb(255, 235, 166);
        private static Color _r7 = Color.FromArgb(255, 213, 103);
        private static Color _r8 = Color.FromArgb(255, 228, 145);
        private static Color _r9 = Color.FromArgb(160, 188, 228);
        private static Color _rA = Color.FromArgb(121, 153, 194);

        /// <summary>
        /// Static and shared by every grid instance; CellPainting passes it to DrawGradientBack for
        /// the current cell's background.
        /// </summary>
        private static GradientItemColors _itemToolItemSelectedColors = new GradientItemColors(_r1, _r2, _r3, _r4, _r5, _r6, _r7, _r8, _r9, _rA);

        /// <summary>
        /// Holds pairs of start and end colors; each pair is one vertical gradient, for the top or
        /// bottom half of a rectangle.
        /// </summary>
        class GradientItemColors
            {
            public Color InsideTop1;
            public Color InsideTop2;
            public Color InsideBottom1;
            public Color InsideBottom2;
            public Color FillTop1;
            public Color FillTop2;
            public Color FillBottom1;
            public Color FillBottom2;
            public Color Border1;
            public Color Border2;

            public GradientItemColors(Color insideTop1, Color insideTop2, Color insideBottom1, Color insideBottom2,
                                     Color fillTop1, Color fillTop2, Color fillBottom1, Color fillBottom2,
                                     Color border1, Color border2)
                {
                InsideTop1 = insideTop1;
                InsideTop2 = insideTop2;
                InsideBottom1 = insideBottom1;
                InsideBottom2 = insideBottom2;
                FillTop1 = fillTop1;
                FillTop2 = fillTop2;
                FillBottom1 = fillBottom1;
                FillBottom2 = fillBottom2;
                Border1 = border1;
                Border2 = border2;
                }
            }

        /// <summary>
        /// Created once in the constructor and added to Controls; Dispose unhooks its two events.
        /// </summary>
        PagingControl m_pagingControl;
        /// <summary>
        /// Null until ModifiedImage is first read, which then loads the resource image.
        /// </summary>
        Image         m_imageModified;
        Image         m_imageFilter;
        /// <summary>
        /// Row numbers and the modified marker exclude each other: setting either to true clears
        /// the other, because both are drawn at x offset 15 in the row header.
        /// </summary>
        bool          m_showRowNumbers;
        bool          m_showModifiedImage = true;
        bool          m_showFilterImage = true;

        public ECGridControl()
            {
            // Scale factor from screen DPI: 1.0 at 96 DPI and 1.5 at 144 DPI, so the 26-pixel
            // navigator height becomes 39.
            double dpiX = System.Drawing.Graphics.FromHwnd(IntPtr.Zero).DpiX / 96;

            m_pagingControl = new PagingControl();
            m_pagingControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            m_pagingControl.Location = new System.Drawing.Point(0, 245);
            m_pagingControl.Name = "m_pagingControl";
            m_pagingControl.Size = new System.Drawing.Size(384, (int)(26 * dpiX));
            m_pagingControl.TabIndex = 1;
            m_pagingControl.Value = 0;
            m_pagingControl.Label = LocalizedStrings.PagingControl_Label;
            m_pagingControl.VisibleChanged += new EventHandler(PagingControlVisibleChanged);
            m_pagingControl.ValueChanged += new EventHandler(PagingControlValueChanged);
            // Every handler hooked here is unhooked in Dispose with a matching delegate.
            Grid.RowsAdded += new DataGridViewRowsAddedEventHandler(RowsAdded);
            Grid.RowsRemoved += new DataGridViewRowsRemovedEventHandler(RowsRemoved);
            Grid.CellPainting += new DataGridViewCellPaintingEventHandler(CellPainting);
            Grid.RowPostPaint += new DataGridViewRowPostPaintEventHandler(RowPostPaint);
            Grid.CurrentCellChanged += new EventHandler(CurrentCellChanged);

            Controls.Add(m_pagingControl);
            }
        public PagingControl PagingControl { get { return m_pagingControl; } }
        public bool PagingControlVisible { get { return m_pagingControl.Visible; } set { m_pagingControl.Visible = value; } }
        /// <summary>
        /// Lazily falls back to the resource image; assigning null makes the next read load the
        /// default again.
        /// </summary>
        public Image ModifiedImage 
            {
            get 
                {
                if (null == m_imageModified)
                    m_imageModified = Resource.Modified;
                return m_imageModified;    
                }

            set 
                {
                m_imageModified = value;
                }
            }
        /// <summary>
        /// Same lazy default as ModifiedImage, using the filter resource image.
        /// </summary>
        public Image FilterImage
            {
            get
                {
                if (null == m_imageFilter)
                    m_imageFilter = Resource.Filter;
                return m_imageFilter;
                }

            set
                {
                m_imageFilter = value;
                }
            }
        /// <summary>
        /// Setting false only turns the marker off and leaves row numbers as they were.
        /// </summary>
        public bool ShowModifiedImage
            {
            set 
                {
                if (value)
                m_showRowNumbers = false;
                m_showModifiedImage = value; 
                }
            get
                {
                return m_showModifiedImage;
                }
            }
        public bool ShowFilterImage
            {
            set
                {
                m_showFilterImage = value;
                }
            get
                {
                return m_showFilterImage;
                }
            }
        /// <summary>
        /// Setting false leaves ShowModifiedImage unchanged, so turning numbers off does not bring
        /// the marker back.
        /// </summary>
        public bool ShowRowNumbers
            {
            set
                {
                if (value)
                    m_showModifiedImage = false;
                m_showRowNumbers = value;
                }
            get
                {
                return m_showRowNumbers;
                }
            }
        /// <summary>
        /// Null when the table model is another type; CellPainting, RowPostPaint and
        /// HandleGrid_QueryRowCount dereference it without a check.
        /// </summary>
        public ContentGroupTableEditorModel TableEditor { get { return TableModel as ContentGroupTableEditorModel; } }
        /// <summary>
        /// Removing with freshly created delegates works because delegate equality compares target
        /// and method, not instance identity.
        /// </summary>
        protected override void Dispose(bool disposing)
            {
            if (disposing)
                {
                if (null != Grid)
                    {
                    Grid.RowsAdded -= new DataGridViewRowsAddedEventHandler(RowsAdded);
                    Grid.RowsRemoved -= new DataGridViewRowsRemovedEventHandler(RowsRemoved);
                    Grid.CellPainting -= new DataGridViewCellPaintingEventHandler(CellPainting);
                    Grid.RowPostPaint -= new DataGridViewRowPostPaintEventHandler(RowPostPaint);
                    Grid.CurrentCellChanged -= new EventHandler(CurrentCellChanged);
                    }

                if (null != m_pagingControl)
                    {
                    m_pagingControl.VisibleChanged -= new EventHandler(PagingControlVisibleChanged);
                    m_pagingControl.ValueChanged -= new EventHandler(PagingControlValueChanged);
                    }
                }

            base.Dispose(disposing);

            }

        /// <summary>
        /// Picks the column type from the field definition: checkbox fields get a fixed 24-pixel
        /// column, image fields a fixed 20-pixel read-only column, and anything else a
        /// PropertyValueColumn. Each column gets fill weight 1 and frozen handling before it is
        /// added, then returns so only one column is added per call.
        /// </summary>
        protected override void ConfigureColumn(ColumnDefinition columnDefinition)
            {
            if (columnDefinition.FieldDefinition is CheckBoxFieldDefinition)
                {
                DataGridViewDisableCheckBoxColumn col = new DataGridViewDisableCheckBoxColumn();
                col.HeaderText = "";
                col.Name = columnDefinition.FieldDefinition.Name;
                col.Resizable = DataGridViewTriState.False;
                col.Width = 24;
                col.SortMode = DataGridViewColumnSortMode.Programmatic;
                // For this column type the helper freezes it and every existing column, unless the
                // grid is in fill mode.
                CheckAndHandleColumnFrozenProperty(col);
                col.FillWeight = 1.0f;

                Grid.Columns.Add(col);

                return;
                }


            if (columnDefinition.FieldDefinition is ImageFieldDefinition)
                {
                DataGridViewImageColumn col = new DataGridViewImageColumn();
                col.ReadOnly = true;
                col.HeaderText = "";
                col.Name = columnDefinition.FieldDefinition.Name;
                col.Resizable = DataGridViewTriState.False;
                col.Width = 20;
                // With NullValue null, empty image cells draw nothing instead of the grid's
                // default placeholder image.
                col.DefaultCellStyle.NullValue = null;
                col.SortMode = DataGridViewColumnSortMode.Programmatic;
                CheckAndHandleColumnFrozenProperty(col);
                col.FillWeight = 1.0f;

                Grid.Columns.Add(col);
                return;
                }

            // The "as" cast yields null for any other definition type, and the PropertyValueColumn
            // constructor reads its Label at once.
            FeaturePropertyFieldDefinition feature = columnDefinition.FieldDefinition as FeaturePropertyFieldDefinition;
            PropertyValueColumn newColumn = new Bentley.EC.Controls.PropertyValueColumn(feature);
            CheckAndHandleColumnFrozenProperty(newColumn);
            newColumn.FillWeight = 1.0f;

            Grid.Columns.Add(newColumn);
            }

        void CurrentCellChanged(object sender, EventArgs e)
            {
            // With no current cell, for example after every row is removed, the navigator keeps
            // its last value.
            if (Grid.CurrentCell != null)
                {
                // Keeps the navigator in step with the grid: row index 4 shows as record 5.
                // Setting Value raises ValueChanged, which sets CurrentCell back to the same cell.
                // Mono's grid moves the current cell onto added rows before it raises RowsAdded, so the page
                // count is brought up to the row count first.
                this.PagingControl.PageCount = Grid.RowCount;
                this.PagingControl.Value = Grid.CurrentCell.RowIndex + 1;
                }
            }



        /// <summary>
        /// Without an active filter the base class counts rows; with one, the selectable model
        /// reapplies sort and filter instead, and the base count is skipped.
        /// </summary>
        protected override void HandleGrid_QueryRowCount()
            {
            // Null and empty filter contexts are treated alike as "no filter".
            if (TableEditor.FilterContext == null || TableEditor.FilterContext.Count == 0)
                {
                base.HandleGrid_QueryRowCount();
                return;
                }
            ISelectableTableEditorModel selectableModel = TableModel as ISelectableTableEditorModel;
            selectableModel.ApplySortFilter();


            }

        /// <summary>
        /// The page count follows the row count, so navigator value r stands for row index r - 1.
        /// </summary>
        void RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
            {
            this.PagingControl.PageCount = Grid.RowCount;
            }

        void RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
            {
            this.PagingControl.PageCount = Grid.RowCount;
            }

        /// <summary>
        /// The navigator value is 1-based, so value 5 selects row index 4 in the current cell's
        /// column, or in column 0 when no cell is current. Setting CurrentCell to a cell in a
        /// hidden column throws in DataGridView, so such a row is selected as a whole instead.
        /// </summary>
        void PagingControlValueChanged(object sender, EventArgs e)
            {
            int cellColumnIndex = Grid.CurrentCell == null ? 0 : Grid.CurrentCell.ColumnIndex;
            if (Grid.Rows[m_pagingControl.Value - 1].Cells[cellColumnIndex].Visible)
                Grid.CurrentCell = Grid.Rows[m_pagingControl.Value - 1].Cells[cellColumnIndex];
            else
                {
                Grid.ClearSelection();
                Grid.Rows[m_pagingControl.Value - 1].Selected = true;
                }
            }

        /// <summary>
        /// When the navigator shows, the grid shrinks by its height plus one pixel; when hidden,
        /// the grid takes the full height.
        /// </summary>
        void PagingControlVisibleChanged(object sender, EventArgs e)
            {
            if (m_pagingControl.Visible)
                Grid.Height = Height - m_pagingControl.Height - 1;
            else
                Grid.Height = Height;
            }


        /// <summary>
        /// Works in three stages on every cell: read-only text color, then header glyphs for row
        /// -1, then a gradient for the current cell. Setting e.Handled keeps the grid's default
        /// painting from drawing over what was drawn here.
        /// </summary>
        void CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
            {

            DataGridView dataGridView = sender as DataGridView;
            // Only the style changes here, so default painting still runs for read-only cells that
            // no later stage handles.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && dataGridView[e.ColumnIndex, e.RowIndex].ReadOnly)
                {
                e.CellStyle.ForeColor = TableEditor.Observer.ReadOnlyTextColor;
                }

            // Vertical position of header glyphs. It starts at the header border thickness (1 for
            // Single, 2 for Raised or Sunken), but middle alignments replace it with centering: a
            // 30-pixel cell and a 16-pixel filter image give (30 - 16) / 2 = 7.
            Int32 top = 0;
            switch (dataGridView.ColumnHeadersBorderStyle)
                {
                case DataGridViewHeaderBorderStyle.Single:
                    top++;
                    break;
                case DataGridViewHeaderBorderStyle.Raised:
                case DataGridViewHeaderBorderStyle.Sunken:
                    top += 2;
                    break;
                }

            switch (dataGridView.ColumnHeadersDefaultCellStyle.Alignment)
                {
                case DataGridViewContentAlignment.MiddleLeft:
                case DataGridViewContentAlignment.MiddleCenter:
                case DataGridViewContentAlignment.MiddleRight:
                    top = (e.CellBounds.Height - FilterImage.Height) / 2;
                    break;
                }

            // Row index -1 is the column header row; the column index check skips the top-left
            // corner cell.
            if (e.ColumnIndex >= 0 && e.RowIndex == -1)
                {
                DataGridViewColumn column = dataGridView.Columns[e.ColumnIndex];

                // Header background, border and text are painted first so the glyphs drawn below
                // land on top of them.
                e.Paint(e.CellBounds, DataGridViewPaintParts.Background |
                DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.Focus);

                // A checkbox column's header shows a centered checkbox picture: a 24-wide cell and
                // a 13-wide image put it at X + 12 - 6.
                if (column is DataGridViewCheckBoxColumn)
                    {
                    e.Graphics.DrawImage(Resource.CheckBox, e.CellBounds.X + e.CellBounds.Width / 2 - Resource.CheckBox.Size.Width / 2,
                                         e.CellBounds.Y + e.CellBounds.Height / 2 - Resource.CheckBox.Size.Height / 2);
                    e.Handled = true;
                    }
                else
                    {
                    bool isFilterOn = false;
                    // Glyphs go right after the measured header text, not at the cell's right
                    // edge.
                    int totalWidth = (int)e.Graphics.MeasureString(column.HeaderText, e.CellStyle.Font).Width;

                    // The filter glyph is drawn only when the column name has a filter entry and
                    // the cell is wider than text plus image; a narrow column shows no glyph.
                    if (TableEditor.FilterContext.ContainsKey(column.Name) && e.CellBounds.Width > totalWidth + FilterImage.Width)
                        {
                        e.Graphics.DrawImage(FilterImage, e.CellBounds.X + totalWidth, top);
                        isFilterOn = true;
                        e.Handled = true;
                        }

                    SortOrder order = column.HeaderCell.SortGlyphDirection;
                    if (order != SortOrder.None)
                        {
                        // The sort arrow sits 5 pixels after the text, and after the filter glyph
                        // when one was drawn. Text 40 wide and a 16-pixel filter put the arrow at
                        // offset 61, and it is drawn only if the cell is wider than 71.
                        totalWidth += 5;

                        if (isFilterOn)
                            totalWidth += FilterImage.Width;

                        // A new bitmap is built on each header paint.
                        Bitmap arrow = GetSortArrow(order);
                        if (e.CellBounds.Width > totalWidth + arrow.Width)
                            {
                            e.Graphics.DrawImage(arrow, e.CellBounds.X + totalWidth, top + 4);
                            e.Handled = true;
                            }
                        }

                    }
                }

            // The current cell, unless it is a checkbox cell, gets the gradient background. A
            // header cell never matches because the current cell's row index is not -1.
            if (dataGridView.CurrentCell != null)
                {
                if (dataGridView.CurrentCell.RowIndex == e.RowIndex && dataGridView.CurrentCell.ColumnIndex == e.ColumnIndex &&
                     !(dataGridView.CurrentCell is DataGridViewCheckBoxCell))
                    {
                    DrawGradientBack(e.Graphics, e.CellBounds, _itemToolItemSelectedColors);
                    // Selected text uses the normal window text color so it reads on the light
                    // gradient.
                    e.CellStyle.SelectionForeColor = SystemColors.WindowText;
                    // Background parts are left out of this paint so the gradient drawn just
                    // before stays visible.
                    e.Paint(e.CellBounds, DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground);
                    e.Handled = true;
                    }
                }

            }
        /// <summary>
        /// Draws a 10 by 10 triangle in the dark control color on a new bitmap. For Ascending, size
        /// 5 gives apex (5,1) and base corners (0,7) and (11,7), pointing up. For Descending,
        /// corners (1,2) and (10,2) with apex (5,7), pointing down. None draws the ascending shape,
        /// though CellPainting never asks for it.
        /// </summary>
        static Bitmap GetSortArrow(SortOrder sortOrder)
            {
            int arrowSize = 10;
            Bitmap arrow = new Bitmap(arrowSize, arrowSize);
            Graphics graphics = Graphics.FromImage(arrow);
            graphics.FillRectangle(Brushes.Transparent, 0, 0, arrow.Width, arrow.Height);
            int size = arrowSize / 2;

            Rectangle rect = new Rectangle(0, 0, arrowSize, arrowSize);

            switch (sortOrder)
                {
                case SortOrder.None:
                case SortOrder.Ascending:
                    {
                    int x = rect.Left + rect.Width / 2;
                    int y = rect.Top + (rect.Height - size) / 2 - 1;
                    int x1 = x - size;
                    int y1 = y + size + 1;

                    int x2 = x + size + 1;
                    int y2 = y + size + 1;

                    graphics.FillPolygon(SystemBrushes.ControlDark, new Point[] { new Point(x, y), new Point(x1, y1), new Point(x2, y2) });
                    break;
                    }
                case SortOrder.Descending:
                    {
                    int x = rect.Left + rect.Width / 2;
                    int x1 = x - size + 1;
                    int y1 = rect.Top + (rect.Height - size) / 2;

                    int x2 = x + size;
                    int y2 = rect.Top + (rect.Height - size) / 2;
                    int y = y2 + size;

                    graphics.FillPolygon(SystemBrushes.ControlDark, new Point[] { new Point(x1, y1), new Point(x, y), new Point(x2, y2) });
                    break;
                    }
                }

            graphics.Dispose();

            return arrow;
            }

        /// <summary>
        /// Runs after the row is painted, so everything drawn here overlays the row header and
        /// cells.
        /// </summary>
        void RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
            {

            // IsRowModified is asked for every painted row whenever the marker is on and row
            // headers are visible.
            if (ShowModifiedImage && Grid.RowHeadersVisible && TableEditor.Observer.IsRowModified(e.RowIndex))
                {
                // Header width needed is a 15-pixel offset, the image and a 5-pixel margin: a
                // 16-pixel image needs 36. The header only grows here and never shrinks.
                int requiredwidth = 15 + ModifiedImage.Width + 5;
                if (Grid.RowHeadersWidth < requiredwidth && requiredwidth > 0)
                    Grid.RowHeadersWidth = requiredwidth;

                e.Graphics.DrawImage(ModifiedImage, e.RowBounds.Location.X + 15, e.RowBounds.Location.Y + (e.RowBounds.Height - ModifiedImage.Size.Height) / 2);
                }
            if (ShowRowNumbers && Grid.RowHeadersVisible)
                {
                // Numbers are zero-padded to the digit count of the row total: with 150 rows, row
                // index 6 shows as "007". Equal widths keep the header from growing as rows are
                // scrolled into view.
                String rowNumber = (e.RowIndex + 1).ToString();
                while (rowNumber.Length < Grid.RowCount.ToString().Length)
                    rowNumber = "0" + rowNumber;

                SizeF sizeID = e.Graphics.MeasureString(rowNumber, Grid.Font);

                // The header widens to text plus 20 pixels when a number does not fit, and again
                // only grows.
                if (Grid.RowHeadersWidth < (int)(sizeID.Width + 20))
                    Grid.RowHeadersWidth = (int)(sizeID.Width + 20);

                e.Graphics.DrawString(rowNumber, Grid.Font, SystemBrushes.ControlText, e.RowBounds.Location.X + 15, e.RowBounds.Location.Y + (e.RowBounds.Height - sizeID.Height) / 2);
                }
            // Outside data-set mode, a row whose instance the property pane marks as struck
            // through gets a red line across its vertical middle; a null instance draws nothing.
            if (!TableEditor.Observer.DataSetMode)
                {
                IECInstance instance = TableEditor.Observer.GetHeavyweightInstanceFromRowIndex(e.RowIndex);
                if (null != instance)
                    {
                    if (ECPropertyPane.IsInstanceStrikeThrough(instance))
                        e.Graphics.DrawLine(new Pen(Color.Red), e.RowBounds.Left, e.RowBounds.Top + e.RowBounds.Height / 2, e.RowBounds.Right, e.RowBounds.Top + e.RowBounds.Height / 2);
                    }
                }

            }

        /// <summary>
        /// Paints in two passes. The first fills the top and bottom halves of the full rectangle
        /// with the Inside gradients. The second fills the rectangle shrunk by one pixel per side
        /// with the Fill gradients, leaving a one-pixel rim in the Inside colors. For height 21 the
        /// halves are 10 and 11 rows.
        /// </summary>
        static void DrawGradientBack(Graphics g, Rectangle backRect, GradientItemColors colors)
            {
            int offset = backRect.Height / 2;
            Rectangle topInsideBackRect;
            Rectangle bottomInsideBackRect;
            Rectangle topInsideBackRect2;
            Rectangle bottomInsideBackRect2;

            topInsideBackRect = new Rectangle(backRect.X, backRect.Y, backRect.Width, offset);
            bottomInsideBackRect = new Rectangle(backRect.X, backRect.Y + offset, backRect.Width, backRect.Height - offset);

            topInsideBackRect2 = topInsideBackRect;
            bottomInsideBackRect2 = bottomInsideBackRect;
            // Brushes span one pixel beyond each half, so the tiling gradient brush does not wrap
            // its start color into the half's last row.
            topInsideBackRect2.Inflate(1, 1);
            bottomInsideBackRect2.Inflate(1, 1);

            using (LinearGradientBrush topInsideBackBrush = new LinearGradientBrush(topInsideBackRect2, colors.InsideTop1, colors.InsideTop2, 90f))
                {
                using (LinearGradientBrush bottomInsideBackBrush = new LinearGradientBrush(bottomInsideBackRect2, colors.InsideBottom1, colors.InsideBottom2, 90f))
                    {
                    g.FillRectangle(topInsideBackBrush, topInsideBackRect);
                    g.FillRectangle(bottomInsideBackBrush, bottomInsideBackRect);
                    }
                }

            // Reset to the full-size halves, so the second pass's brushes span the same bounds as
            // the first pass.
            offset = backRect.Height / 2;
            topInsideBackRect = new Rectangle(backRect.X, backRect.Y, backRect.Width, offset);
            bottomInsideBackRect = new Rectangle(backRect.X, backRect.Y + offset, backRect.Width, backRect.Height - offset);

            topInsideBackRect2 = topInsideBackRect;
            bottomInsideBackRect2 = bottomInsideBackRect;
            topInsideBackRect2.Inflate(1, 1);
            bottomInsideBackRect2.Inflate(1, 1);
            using (LinearGradientBrush topInsideBackBrush = new LinearGradientBrush(topInsideBackRect2, colors.FillTop1, colors.FillTop2, 90f))
                {
                using (LinearGradientBrush bottomInsideBackBrush = new LinearGradientBrush(bottomInsideBackRect2, colors.FillBottom1, colors.FillBottom2, 90f))
                    {
                    // The brushes were already built on the outer halves, so the inner fill
                    // follows the same gradient positions and only the filled area shrinks.
                    backRect.Inflate(-1, -1);
                    offset = backRect.Height / 2;

                    topInsideBackRect = new Rectangle(backRect.X, backRect.Y, backRect.Width, offset);
                    bottomInsideBackRect = new Rectangle(backRect.X, backRect.Y + offset, backRect.Width, backRect.Height - offset);

                    g.FillRectangle(topInsideBackBrush, topInsideBackRect);
                    g.FillRectangle(bottomInsideBackBrush, bottomInsideBackRect);

                    }
                }
            }
        /// <summary>
        /// In fill mode a column is never frozen, whatever it was given. Otherwise checkbox columns
        /// are always frozen. When the new column ends up frozen, every existing column is frozen
        /// too, because it is added after all of them and the frozen block has to stay at the left.
        /// </summary>
        private void CheckAndHandleColumnFrozenProperty(DataGridViewColumn column)
            {
            if (null != column)
                {
                if (DataGridViewAutoSizeColumnsMode.Fill == Grid.AutoSizeColumnsMode)
                    {
                    column.Frozen = false;
                    return;
                    }
                if (column is DataGridViewDisableCheckBoxColumn)
                    {
                    column.Frozen = true;
                    }
                //means user has turned on frozen columns
                if (column.Frozen && Grid.Columns.Count > 0)
                    {
                    foreach (DataGridViewColumn col in Grid.Columns)
                        {
                        col.Frozen = true;
                        }
                    }
                }
            }
        }
    /// <summary>
    /// Derived keeping in intention for future customization
    /// </summary>
    public class PropertyValueColumn : DataGridViewColumn
        {
        /// <summary>
        /// Stored for other code through PropertyEditControl; nothing in this class reads it.
        /// </summary>
        ECPropertyValueEditorControl m_propertyEditControl;
        FeaturePropertyFieldDefinition m_fieldDefinition;
        bool m_paintValueSupported;
        bool m_paintValueInitialized;

        /// <summary>
        /// Header, name, width, frozen and visible come from the field definition, and the display
        /// info cast to AUIColumn throws when it is another type. ReadOnly is set only for columns
        /// whose type is neither an array nor IECClass; the rest keep the default. Alignment maps
        /// Right and Center to their middle forms, and any other value to MiddleLeft.
        /// </summary>
        public PropertyValueColumn(FeaturePropertyFieldDefinition fieldDefinition)
            : base(new PropertyValueCell())
            {
            HeaderText = fieldDefinition.Label;
            this.Name = fieldDefinition.Name;
            if (!((AUIColumn)fieldDefinition.FieldDisplayInfo).Type.IsArray && ((AUIColumn)fieldDefinition.FieldDisplayInfo).Type != typeof(IECClass))
                {
                this.ReadOnly = !fieldDefinition.EditorModel.AllowEdit || fieldDefinition.ReadOnly;
                }
            this.Width = ((AUIColumn)fieldDefinition.FieldDisplayInfo).Width;
            this.Frozen = ((AUIColumn)fieldDefinition.FieldDisplayInfo).Frozen;
            this.Visible = ((AUIColumn)fieldDefinition.FieldDisplayInfo).Visible;
            this.SortMode = DataGridViewColumnSortMode.Programmatic;

            switch (fieldDefinition.FieldDisplayInfo.Align)
                {
                case ECAlign.Right:
                    this.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    break;
                case ECAlign.Center:
                    this.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    break;
                default:
                    this.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    break;
                }

            m_fieldDefinition = fieldDefinition;
            }
        /// <summary>
        /// Plain flags with no logic here; the column only stores them for its cells and editors.
        /// </summary>
        public bool IsPaintValueInitialized { get { return m_paintValueInitialized; } set { m_paintValueInitialized = value; } }
        /// <summary>
        /// Reached through the editor model of the field definition passed to the constructor.
        /// </summary>
        public ContentModelObserver Observer { get { return m_fieldDefinition.EditorModel.Observer; } }
        public FieldDisplayInfo FieldDisplayInfo { get { return m_fieldDefinition.FieldDisplayInfo; } }
        public FeaturePropertyFieldDefinition FieldDefinition { get { return m_fieldDefinition; } }

        public bool IsPaintValueSupported { get { return m_paintValueSupported; } set { m_paintValueSupported = value; } }

        public ECPropertyValueEditorControl PropertyEditControl { get { return m_propertyEditControl; } set { m_propertyEditControl = value; } }

        #region Wrapper
        public override DataGridViewCell CellTemplate
            {
            get { return base.CellTemplate; }
            set
                {
                // Null is accepted. Otherwise the setter throws unless PropertyValueCell can be
                // assigned to the new template's type: a PropertyValueCell passes, a plain text
                // box cell throws.
                if (value != null && !value.GetType().IsAssignableFrom(typeof(PropertyValueCell)))
                    {
                    throw new InvalidCastException("Must be a PropertyValueCell");
                    }
                base.CellTemplate = value;
                }
            }

        #endregion
        }
    }
