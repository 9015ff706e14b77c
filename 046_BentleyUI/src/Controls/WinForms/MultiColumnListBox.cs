/*
 * Hosts an owner-drawn ListBox inside a UserControl whose top padding leaves a header strip, and
 * lays out shared columns across that header and every row. Two observable lists drive it: column
 * adds, replacements, removals and size edits recompute the pixel start of each column and
 * repaint, while item adds, replacements and removals are copied into the inner ListBox's items.
 * Header painting, row drawing and tooltip checks all read the same list of column start
 * positions, so it must be recomputed before any repaint after a size or column change. Mouse
 * movement finds the row under the cursor and sets a tooltip when text would be cut off or differs
 * from the label; with hot tracking on, hovering and arrow keys move the selection while a flag
 * keeps those moves from raising ItemSelected, and only Enter reports them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Bentley.UI;

namespace Bentley.UI.Controls.WinForms
    {
    /* --------------------------------------------------------------------------------------------*/
    /// <summary>
    /// Provides a list box (where <see cref="MultiColumnListBoxItem"/> items can be added) with 
    /// multiple fitted columns (as defined with <see cref="MultiColumnListBoxColumn"/>). This list 
    /// box also supports hot tracking (optionally.)
    /// </summary>
    public class MultiColumnListBox<ItemDataType>
        : UserControl
        where ItemDataType: MultiColumnListBoxItem
        {
        /* ----------------------------------------------------------------------------------------*/
        public event MultiColumnListBoxItemSelectedDelegate<ItemDataType> ItemSelected;
        /* ----------------------------------------------------------------------------------------*/
        protected const int HEADER_HEIGHT = 16;
        /* ----------------------------------------------------------------------------------------*/
        protected ObservableList<MultiColumnListBoxColumn> m_columns;
        /* ----------------------------------------------------------------------------------------*/
        protected List<int> m_columnStartingLocations;
        /* ----------------------------------------------------------------------------------------*/
        protected readonly static Size DEFAULT_IMAGE_SIZE = new Size (12, 12);
        /* ----------------------------------------------------------------------------------------*/
        private Size m_imageSize;
        /* ----------------------------------------------------------------------------------------*/
        protected ObservableList<ItemDataType> m_items;
        /* ----------------------------------------------------------------------------------------*/
        protected ListBox m_listBox;
        /* ----------------------------------------------------------------------------------------*/
        private bool m_hotTracking;
        /* ----------------------------------------------------------------------------------------*/
        private bool m_suppressItemSelectionNotification;
        /* ----------------------------------------------------------------------------------------*/
        protected ToolTip m_tooltip;
        /* ----------------------------------------------------------------------------------------*/

        /* ========================================================================================*/
        #region Construction, Initialization and de-construction
        /* ========================================================================================*/

        /* ----------------------------------------------------------------------------------------*/
        /// <summary>
        /// Constructs an instance.
        /// </summary>
        public MultiColumnListBox ()
            : base()
            {
            // Set the basic inherent styles.
            SetStyle (ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            // Turning off Selectable leaves keyboard focus to the inner list box rather than to
            // this composite control.
            SetStyle (ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor, false);

            // We need some upper padding to fit the list box headers.
            Padding = new Padding (0, HEADER_HEIGHT + 2, 0, 0);

            // Column presentations are to be displayed.
            m_columns = new ObservableList<MultiColumnListBoxColumn> ();
            // Column changes re-subscribe the per-column text and size events, recompute the
            // column starts and repaint; see the Columns_ handlers.
            m_columns.ItemAdded += Columns_ItemAdded;
            m_columns.ItemChanged += Columns_ItemChanged;
            m_columns.ItemRemoved += Columns_ItemRemoved;

            // Prepare the column locations.
            m_columnStartingLocations = new List<int> ();
            // With no columns yet this only empties the start list, leaving it in a state that
            // OnPaint's loop reads as zero columns.
            ReComputeColumnStartingLocations ();

            // The default size of the item image.
            m_imageSize = DEFAULT_IMAGE_SIZE;

            // So the the list itself is ready.
            m_items = new ObservableList<ItemDataType> ();

            // Prepare the inner list box.
            m_listBox = new ResizeRedrawListBox ();
            // Docking to Fill inside the padded client area places the list below the header, so
            // the outer control's size always drives the list's size.
            m_listBox.Dock = DockStyle.Fill;
            // OwnerDrawFixed sends every row to ListBox_DrawItem, which splits it into columns;
            // all rows share the single ItemHeight.
            m_listBox.DrawMode = DrawMode.OwnerDrawFixed;
            m_listBox.DrawItem += ListBox_DrawItem;
            // Without IntegralHeight the list fills the docked area exactly instead of shrinking
            // to a whole number of rows.
            m_listBox.IntegralHeight = false;
            // The item height is set explicitly from the list font, so that it stays compact.
            m_listBox.ItemHeight = (int) (m_listBox.Font.Size + 8);
            m_listBox.KeyDown += ListBox_KeyDown;
            m_listBox.MouseLeave += ListBox_MouseLeave;
            m_listBox.MouseMove += ListBox_MouseMove;
            // Selection changes are turned into ItemSelected events unless the suppression flag is
            // set at that moment.
            m_listBox.SelectedIndexChanged += ListBox_SelectedIndexChanged;

            m_hotTracking = false;
            m_suppressItemSelectionNotification = false;

            // The tooltip for the list box.
            m_tooltip = new ToolTip ();
            // ShowAlways lets the tooltip appear even when the owning form is not the active
            // window.
            m_tooltip.ShowAlways = true;

            Controls.Add (m_listBox);

            // A null item is rejected with ArgumentNullException. When m_items already holds the
            // new item, the insertion index found by comparing both lists is its position: with
            // m_items [A, B, X, C] and list items [A, B, C], the scan stops at 2 and X is inserted
            // there.
            m_items.ItemAdded += (ObservableList<ItemDataType> sender, ObservableListSingleItemChangedEventArgs<ItemDataType> args) =>
                {
                if (null == args.AffectedItem)
                    throw new ArgumentNullException ("args.AffectedItem");
                else
                    m_listBox.Items.Insert (FindListBoxInsertionIndex (), args.AffectedItem);
                };
            // A replacement is written at the list box position where the old item sits, so both
            // lists keep the same order; a null new item throws instead.
            m_items.ItemChanged += (ObservableList<ItemDataType> sender, ObservableListDoubleItemChangedEventArgs<ItemDataType> args) =>
                {
                if (null == args.NewItem)
                    throw new ArgumentNullException ("args.NewItem");
                else
                    m_listBox.Items [m_listBox.Items.IndexOf (args.OldItem)] = args.NewItem;
                };
            // Removal goes by the item itself, not by index, through the list box collection's
            // Remove.
            m_items.ItemRemoved += (ObservableList<ItemDataType> sender, ObservableListSingleItemChangedEventArgs<ItemDataType> args) =>
                {
                m_listBox.Items.Remove (args.AffectedItem);
                };

            // Focus loss of the inner list box is routed through OnLostFocus, which drops it when
            // focus stayed inside this control.
            m_listBox.LostFocus += (object sender, EventArgs args) => { OnLostFocus (args); };
            }

        /* ----------------------------------------------------------------------------------------*/
        private int FindListBoxInsertionIndex ()
            {
            // Walks both lists in step and returns the first index where they hold different
            // objects by reference; if every compared pair matches, the result is the shorter
            // list's length, so an empty list box gives 0.
            int index = 0;
            while ((index < m_listBox.Items.Count) && (index < m_items.Count) && ReferenceEquals (m_listBox.Items[index], m_items[index]))
                ++index;
            return index;
            }
        /* ----------------------------------------------------------------------------------------*/
        protected override void Dispose (bool alsoDisposeManagedResources)
            {
            // ToolTip is a component rather than a child control, so it is disposed here
            // explicitly; clearing the field makes a second Dispose skip this step.
            if (alsoDisposeManagedResources && (null != m_tooltip))
                {
                m_tooltip.Dispose ();
                m_tooltip = null;
                }
            
            base.Dispose (alsoDisposeManagedResources);
            }
        #endregion
        /* ========================================================================================*/


        /* ========================================================================================*/
        #region Properties
        /* ========================================================================================*/
        #region Columns
        /* ----------------------------------------------------------------------------------------*/
        /// <summary>
        /// Returns the column presentations for the list view. Use these column presentations 
        /// to configure list view columns.
        /// </summary>
        public virtual ObservableList<MultiColumnListBoxColumn> Columns
            {
            // This is the live list: edits to it fire the handlers wired in the constructor, which
            // recompute the layout and repaint.
            get { return m_columns; }
            }
        #endregion
        /* ----------------------------------------------------------------------------------------*/
        /// <summary>
        /// Gets or sets the size to present item images as.
        /// </summary>
        public virtual Size ImageSize
            {
            get { return m_imageSize; }
            set
                {
                // An unchanged size returns early so no repaint is forced.
                if (value == m_imageSize)
                    return;
                
                m_imageSize = value;
                // Invalidate(true) also marks the inner list box, and Update paints at once, so
                // rows are redrawn with the new image offset.
                Invalidate (true);
                Update ();
                }
            }
        /* ----------------------------------------------------------------------------------------*/
        /// <summary>
        /// Returns the list box items.
        /// </summary>
        public virtual IList<ItemDataType> Items
            {
            // The returned object is the ObservableList itself, so adds, removals and indexer
            // writes through this IList reach the inner list box.
            get { return m_items; }
            }
        /* ----------------------------------------------------------------------------------------*/
        /// <summary>
        /// Returns the *true* list box - the single child of the *containing* MultiColumnListBox 
        /// class, docked to fill it. The sizing of the containing MultiColumnListBox should always 
        /// drive the sizing of the true list box, so do not depend on this property to do 
        /// presentation work.
        /// </summary>
        public virtual ListBox InnerListBox
            {
            get { return m_listBox; }
            }
        /* ----------------------------------------------------------------------------------------*/
        /// <summary>
        /// Gets or sets the hot tracking property for this control.
        /// </summary>
        public virtual bool HotTracking
            {
            get { return m_hotTracking; }
            // Only the key and mouse handlers read this flag; setting it neither repaints nor
            // changes the current selection.
            set { m_hotTracking = value; }
            }
        /* ----------------------------------------------------------------------------------------*/
        /// <summary>
        /// Gets the full height that the list box would be if all items fit.
        /// Useful for resizing the list box to fit content precisely,
        /// </summary>
        public virtual int IdealHeight
            {
            // Counts m_items, not the list box rows. Example: 5 items with an ItemHeight of 16
            // give 16 + 80 + 8 = 104 pixels.
            get { return HEADER_HEIGHT + Items.Count * m_listBox.ItemHeight + 8; }
            }
        /* ----------------------------------------------------------------------------------------*/
        /// <summary>
        /// Gets or sets the current selected item.
        /// </summary>
        public virtual ItemDataType SelectedItem
            {
            get
                {
                // Any index outside the rows, or a null selected entry, gives
                // default(ItemDataType), which is null for a reference type.
                if ((m_listBox.SelectedIndex < 0) || (m_listBox.SelectedIndex >= m_listBox.Items.Count) ||
                     (null == m_listBox.SelectedItem))
                    return default(ItemDataType);
                else
                    return (ItemDataType) m_listBox.SelectedItem;
                }
            // The assignment is not suppressed, so when it changes the selected index the change
            // reaches ListBox_SelectedIndexChanged and is reported through ItemSelected.
            set { m_listBox.SelectedItem = value; }
            }
        #endregion
        /* ========================================================================================*/


        /* ========================================================================================*/
        #region Event handlers
        /* ========================================================================================*/
        /* ----------------------------------------------------------------------------------------*/
        protected override void OnSizeChanged (EventArgs args)
            {
            base.OnSizeChanged (args);
            // Column starts depend on Width, so they are recomputed on every size change before
            // the rows are repainted.
            ReComputeColumnStartingLocations ();

            // The inner list box is invalidated and updated directly so its rows redraw at once
            // with the new column positions.
            m_listBox.Invalidate ();
            m_listBox.Update ();
            }
        /* ----------------------------------------------------------------------------------------*/
        protected override void OnLostFocus (EventArgs args)
            {
            // At times the losing of focus of this class is not an actual focus loss (ex: losing of 
            // focus by the composite control, since the previous focused one was it's child.)
            if (Focused || m_listBox.Focused)
                return;

            // Only a real loss, with neither this control nor its inner list box focused, reaches
            // the base handler and its LostFocus event.
            base.OnLostFocus (args);
            }
        /* ----------------------------------------------------------------------------------------*/
        protected override void OnPaintBackground (PaintEventArgs args)
            {
            base.OnPaintBackground (args);

            // Fills the header strip from y 0 to HEADER_HEIGHT across the full width, then draws a
            // raised bevel: light left and top edges, dark right and bottom edges.
            args.Graphics.FillRectangle (SystemBrushes.Control, 0, 0, Width, HEADER_HEIGHT);
            args.Graphics.DrawLine (SystemPens.ControlLightLight, 0, HEADER_HEIGHT, 0, 0);
            args.Graphics.DrawLine (SystemPens.ControlLightLight, 0, 0, Width - 2, 0);
            args.Graphics.DrawLine (SystemPens.ControlDarkDark, Width - 1, 0, Width - 1, HEADER_HEIGHT);
            args.Graphics.DrawLine (SystemPens.ControlDarkDark, Width - 1, HEADER_HEIGHT, 1, HEADER_HEIGHT);
            }
        /* ----------------------------------------------------------------------------------------*/
        protected override void OnPaint (PaintEventArgs args)
            {
            // Only header labels and dividers are drawn here; rows are drawn by the inner list box
            // through ListBox_DrawItem.
            base.OnPaint (args);

            for (int i = 0; i < m_columns.Count; ++i)
                {
                // Each label spans from its start + 3 to the next start - 2, or to Width - 2 for
                // the last column. Example: starts [1, 101] and Width 300 give rectangles 4..99
                // and 104..298.
                int left = m_columnStartingLocations[i] + 3;
                int top = 2;
                int right = (i == (m_columns.Count - 1) ? Width : m_columnStartingLocations[i + 1]) - 2;
                int bottom = HEADER_HEIGHT;

                Rectangle titleRect = Rectangle.FromLTRB (left, top, right, bottom);

                // Draw the column header divider.
                if (i > 0)
                    {
                    // Every column but the first gets a two-pixel divider at its start, a light
                    // line then a dark one just right of it, from y 2 to HEADER_HEIGHT - 2.
                    args.Graphics.DrawLine (SystemPens.ControlLight, m_columnStartingLocations[i], 2, m_columnStartingLocations[i], HEADER_HEIGHT - 2);
                    args.Graphics.DrawLine (SystemPens.ControlDark, m_columnStartingLocations[i] + 1, 2, m_columnStartingLocations[i] + 1, HEADER_HEIGHT - 2);
                    }

                // Draw the column header.
                using (StringFormat format = StringFormat.GenericDefault)
                    {
                    // NoWrap with ellipsis trimming keeps a long label on one line cut off with
                    // "...", centred vertically in the header.
                    format.FormatFlags |= StringFormatFlags.NoWrap;
                    format.LineAlignment = StringAlignment.Center;
                    format.Trimming = StringTrimming.EllipsisCharacter;
                    // Header labels use ControlDefaults.Font, while rows use the inner list box's
                    // font.
                    args.Graphics.DrawString (m_columns[i].DisplayLabel, ControlDefaults.Font, SystemBrushes.ControlText, titleRect, format);
                    }
                }
            }
        #endregion
        /* ========================================================================================*/


        /* ========================================================================================*/
        #region Methods
        /* ========================================================================================*/
        /* ----------------------------------------------------------------------------------------*/
        /// <summary>
        /// Clears the item selection.
        /// </summary>
        public virtual void ClearSelection ()
            {
            // Goes straight to the inner list box and is not suppressed, so any
            // SelectedIndexChanged it raises is reported through ItemSelected.
            m_listBox.ClearSelected ();
            }
        #endregion
        /* ========================================================================================*/


        /* ========================================================================================*/
        #region Internal event handling
        /* ========================================================================================*/
        /* ----------------------------------------------------------------------------------------*/
        protected virtual void ListBox_KeyDown (object sender, KeyEventArgs args)
            {
            // Without hot tracking the list box's own key handling moves the selection, and each
            // move is reported through ItemSelected as usual.
            if (!HotTracking)
                return;

            switch (args.KeyCode)
                {
                case Keys.Up:
                    // In hot tracking mode arrow keys act like hovering: the highlight moves but
                    // nothing is reported until Enter.
                    m_suppressItemSelectionNotification = true;
                    // Up at index 0 sets -1 and clears the selection. Down on the last row stays
                    // on the last row.
                    m_listBox.SelectedIndex = Math.Max (-1, m_listBox.SelectedIndex - 1);
                    m_suppressItemSelectionNotification = false;
                    // Marking the key handled stops the list box's default navigation from moving
                    // the selection a second time.
                    args.Handled = true;
                    break;

                case Keys.Down:
                    m_suppressItemSelectionNotification = true;
                    // Example: with 3 items, Down at index 2 gives Min(2, 3) = 2; with no
                    // selection, -1 + 1 moves to row 0.
                    m_listBox.SelectedIndex = Math.Min (m_listBox.Items.Count - 1, m_listBox.SelectedIndex + 1);
                    m_suppressItemSelectionNotification = false;
                    args.Handled = true;
                    break;

                case Keys.Enter:
                    // Enter reports the highlighted row, or default(ItemDataType) when none; the
                    // item is taken from m_items by list box index, which relies on both lists
                    // keeping the same order.
                    if ((m_listBox.SelectedIndex < 0) || (m_listBox.SelectedIndex >= m_listBox.Items.Count))
                        OnItemSelected (new MultiColumnListBoxItemSelectedEventArgs<ItemDataType> (default(ItemDataType)));
                    else
                        OnItemSelected (new MultiColumnListBoxItemSelectedEventArgs<ItemDataType> (m_items[m_listBox.SelectedIndex]));
                    args.Handled = true;
                    break;

                case Keys.Right:
                    // Right arrow takes no action and is not marked handled, so the list box's
                    // default handling still applies.
                    break;
                }
            }
        /* ----------------------------------------------------------------------------------------*/
        protected virtual void ListBox_MouseLeave (object sender, EventArgs args)
            {
            // Leaving the list box means no item qualifies for a tooltip any more.
            m_tooltip.RemoveAll ();
            }
        /* ----------------------------------------------------------------------------------------*/
        protected virtual void ConfigureToolTip (int indexOfItemUnderCursor, object itemUnderCursor, Point mouseLocation)
            {
            // Returning here leaves whatever tooltip text is already set on the list box in place.
            if ((indexOfItemUnderCursor < 0) || (itemUnderCursor == null))
                return;

            // Rows that are not ItemDataType take the ToString branch below instead of the
            // per-column checks.
            ItemDataType item = itemUnderCursor as ItemDataType;
            string tooltip = null;

            // If the item is a multi-column list item, then the proper tooltip is determined by 
            // the column this mouse resides over.
            bool neededTooltip = false;
            if (item != null)
                {
                // Scanning the starts from last to first, the first start strictly left of the
                // cursor names the hovered column: with starts [1, 101, 201] and X = 150 the
                // result is column 1. An X of 0 or 1 matches none, leaving neededTooltip false.
                for (int index = m_columnStartingLocations.Count - 1; index >= 0; index--)
                    {
                    if (mouseLocation.X > m_columnStartingLocations[index])
                        {
                        tooltip = item.GetToolTipForColumn (index);

                        // A column tooltip that differs from the label is shown whether or not the
                        // label fits; an equal one is shown only when the label is cut off.
                        if (tooltip != item.DisplayLabels[index])
                            {
                            neededTooltip = true;
                            break;
                            }

                        // Test whether the text fits in the real area of the column the user is 
                        // hovering over.
                        if (!string.IsNullOrEmpty (tooltip))
                            {
                            Rectangle clientRect = m_listBox.ClientRectangle;

                            // This area matches the text rectangle RenderListItem uses, so the fit
                            // test measures against the width the label really gets.
                            int left = clientRect.Left + m_columnStartingLocations[index] + 2;
                            int top = clientRect.Top + (indexOfItemUnderCursor * m_listBox.ItemHeight) + 1;
                            int right = (index == (m_columns.Count - 1) ? clientRect.Right : m_columnStartingLocations[index + 1]) - 2;
                            int bottom = clientRect.Bottom - 1;

                            // Example: start 101, next start 201 and a 12-pixel image in the
                            // column give left 103 + 14 = 117 and right 199, so a label wider than
                            // 82 pixels needs a tooltip.
                            Rectangle realArea = Rectangle.FromLTRB (DoesColumnHaveItemWithImages (index) ? left + m_imageSize.Width + 2 : left, top, right, bottom);
                            Size tooltipSize = TextRenderer.MeasureText (tooltip, m_listBox.Font);

                            neededTooltip = (tooltipSize.Width > realArea.Width);
                            break;
                            }
                        else
                            {
                            // An empty label never gets a tooltip.
                            neededTooltip = false;
                            break;
                            }
                        }
                    }
                }
            else
                {
                // For other row types the whole ToString text is measured against the full client
                // width, since such rows span one cell.
                tooltip = itemUnderCursor.ToString ();
                if (!String.IsNullOrEmpty (tooltip))
                    neededTooltip = TextRenderer.MeasureText (tooltip, m_listBox.Font).Width > m_listBox.ClientRectangle.Width;
                else
                    neededTooltip = false;
                }

            // Show or hide tooltip.
            if (neededTooltip && (m_tooltip.GetToolTip (m_listBox) != tooltip))
                m_tooltip.SetToolTip (m_listBox, tooltip);
            else if (!neededTooltip && !String.IsNullOrEmpty (m_tooltip.GetToolTip (m_listBox)))
                m_tooltip.SetToolTip (m_listBox, null);
            }
        /* ----------------------------------------------------------------------------------------*/
        protected virtual void ListBox_MouseMove (object sender, MouseEventArgs args)
            {
            // Item that the mouse is currently over
            object itemUnderCursor = null;
            // Stays -1, with a null item, when the cursor is over no row; the scan takes the first
            // row rectangle that contains the cursor.
            int indexOfItemUnderCursor = -1;

            // Get the item we are hovering over.
            for (int i = 0; i < m_listBox.Items.Count; ++i)
                {
                if (m_listBox.GetItemRectangle (i).Contains (args.Location))
                    {
                    itemUnderCursor = m_listBox.Items[i];
                    indexOfItemUnderCursor = i;
                    break;
                    }
                }

            // The tooltip is updated on every move, with or without hot tracking.
            ConfigureToolTip (indexOfItemUnderCursor, itemUnderCursor, args.Location);

            // Moving off all rows leaves the last hovered row highlighted.
            if (!HotTracking || (indexOfItemUnderCursor < 0))
                return;
            
            // We are now hot tracking; however we need to suppress the SelectedIndexChanged notification, 
            // since we are not actually "selecting" the item.
            m_suppressItemSelectionNotification = true;
            m_listBox.SelectedIndex = indexOfItemUnderCursor;
            // The list box raises SelectedIndexChanged during the assignment above, so the flag
            // can be cleared right after it.
            m_suppressItemSelectionNotification = false;
            }
        /* ----------------------------------------------------------------------------------------*/
        protected virtual void ListBox_SelectedIndexChanged (object sender, EventArgs args)
            {
            // Any selection change, including a suppressed one, removes the current tooltip.
            m_tooltip.RemoveAll ();

            if (m_suppressItemSelectionNotification)
                return;

            // The reported item is looked up in m_items by list box index, relying on both lists
            // keeping the same order; no selection reports default(ItemDataType).
            if ((m_listBox.SelectedIndex < 0) || (m_listBox.SelectedIndex >= m_listBox.Items.Count))
                OnItemSelected (new MultiColumnListBoxItemSelectedEventArgs<ItemDataType> (default(ItemDataType)));
            else
                OnItemSelected (new MultiColumnListBoxItemSelectedEventArgs<ItemDataType> (m_items[m_listBox.SelectedIndex]));
            }
        /* ----------------------------------------------------------------------------------------*/
        protected virtual void OnItemSelected (MultiColumnListBoxItemSelectedEventArgs<ItemDataType> args)
            {
            // With no subscribers nothing happens; subclasses can override this to intercept or
            // alter the notification.
            ItemSelected?.Invoke (this, args);
            }
        #endregion
        /* ========================================================================================*/


        /* ========================================================================================*/
        #region Rendering support
        /* ========================================================================================*/
        /* ----------------------------------------------------------------------------------------*/
        protected virtual void ReComputeColumnStartingLocations ()
            {
            // Produces exactly one start per column; a single column starts at 1 and stretches to
            // the right edge.
            m_columnStartingLocations.Clear ();
            if (0 == m_columns.Count)
                return;
            else if (1 == m_columns.Count)
                {
                m_columnStartingLocations.Add (1);
                return;
                }

            // Find all the flexible columns, and the space that they need to fill.
            int variableWidthCount = 0;
            int fixedWidthCount = 0;
            int totalFixedWidth = 0;
            // Fixed columns give their FixedWidth; every Variable column shares what is left.
            foreach (MultiColumnListBoxColumn column in Columns)
                {
                if (column.ColumnSizeType == MultiColumnListBoxColumnSizeType.Variable)
                    ++variableWidthCount;
                else
                    {
                    ++fixedWidthCount;
                    totalFixedWidth += column.FixedWidth;
                    }
                }

            // Allow each column to have at least some space, and find its flexible width.
            // VerticalScrollBar margins alsoo accounted for.
            int extraSpace = Math.Max (m_columns.Count, Width - totalFixedWidth - SystemInformation.VerticalScrollBarWidth - 2);
            int variableTotalWeight = variableWidthCount;
            // Integer division: two Variable columns give 281 / 2 = 140 pixels per unit of bias;
            // with no Variable columns it is 0.
            int weightOfOnePixel = variableTotalWeight > 0 ? extraSpace / variableTotalWeight : 0;

            // Find the total effective width of the control.
            int totalVariableWidth = 0;
            int[] columnWidths = new int[m_columns.Count];
            for (int i = 0; i < m_columns.Count; ++i)
                {
                if (m_columns[i].ColumnSizeType == MultiColumnListBoxColumnSizeType.Variable)
                    {
                    // The weight is truncated to whole pixels: biases 1 and 2 give 140 and 280, a
                    // total of 420.
                    int weight = (int) (m_columns[i].WidthBias * weightOfOnePixel);
                    totalVariableWidth += weight;
                    columnWidths[i] = weight;
                    }
                else
                    columnWidths[i] = m_columns[i].FixedWidth;
                }

            // Synthesize the stretch ratio of the control and compute the exact starting position 
            // of each column.
            double stretchRatio = totalVariableWidth > 0 ? (double) extraSpace / totalVariableWidth : 1.0;
            // Column 0 starts at 1 pixel. Each later start adds the previous column's width, scaled
            // if variable; the last column's width is never used because it stretches to the edge.
            m_columnStartingLocations.Add (1);
            // Example with columns [Variable bias 1, Fixed 100, Variable bias 2]: starts are 1, 1
            // + 93 = 94 and 94 + 100 = 194, each scaled width truncated to an integer.
            for (int i = 1; i < m_columns.Count; ++i)
                m_columnStartingLocations.Add (m_columnStartingLocations[i - 1] + (m_columns[i - 1].ColumnSizeType == MultiColumnListBoxColumnSizeType.Variable ? (int) (stretchRatio * columnWidths[i - 1]) : columnWidths[i - 1]));
            }
        /* ----------------------------------------------------------------------------------------*/
        protected virtual bool DoesColumnHaveItemWithImages (int columnIndex)
            {
            // Indices below zero or above the column count throw.
            if ((columnIndex < 0) || (columnIndex > m_columns.Count))
                throw new ArgumentOutOfRangeException ("columnIndex");

            ItemDataType item;
            // Every item is scanned on each call, and this is called for each column of each drawn
            // row and on each tooltip check.
            foreach (object i in m_listBox.Items)
                {
                item = i as ItemDataType;
                if (item != null)
                    if (m_columns.Count == item.Images.Length)
                        if (item.Images[columnIndex] != null)
                            return true;
                }
            return false;
            }

        /* ----------------------------------------------------------------------------------------*/
        protected virtual void ListBox_DrawItem (object sender, DrawItemEventArgs args)
            {
            // Indices outside the current rows are ignored.
            if ((args.Index < 0) || (args.Index >= m_listBox.Items.Count))
                return;

            // Rows that are not ItemDataType are drawn as plain text across the whole row.
            ItemDataType item = m_listBox.Items[args.Index] as ItemDataType;
            if (item == null)
                {
                RenderGenericListItem (m_listBox.Items[args.Index].ToString (), args);
                return;
                }

            RenderListItem (item, args);
            }
        /* ----------------------------------------------------------------------------------------*/
        protected virtual void RenderGenericListItem (string text, DrawItemEventArgs args)
            {
            // DrawBackground and DrawFocusRectangle use the state in DrawItemEventArgs, so a
            // selected row gets the selection colours.
            args.DrawBackground ();
            args.DrawFocusRectangle ();

            using (StringFormat format = StringFormat.GenericDefault)
                {
                format.FormatFlags |= StringFormatFlags.NoWrap;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;

                // The text is the row's ToString, drawn in the state-dependent ForeColor over the
                // full row bounds with one-line ellipsis trimming.
                using (Brush foreBrush = new SolidBrush (args.ForeColor))
                    args.Graphics.DrawString (m_listBox.Items[args.Index].ToString (), m_listBox.Font, foreBrush, args.Bounds, format);
                }
            }
        /* ----------------------------------------------------------------------------------------*/
        protected virtual void RenderListItem (ItemDataType item, DrawItemEventArgs args)
            {
            // A row whose label or image array length differs from the column count is not drawn
            // at all, not even its background.
            if (m_columns.Count != item.DisplayLabels.Length)
                return;
            if (m_columns.Count != item.Images.Length)
                return;

            args.DrawBackground ();
            args.DrawFocusRectangle ();

            for (int i = 0; i < m_columns.Count; ++i)
                {
                // Create the outer rectangle of this column.
                int left = args.Bounds.Left + m_columnStartingLocations[i] + 2;
                int top = args.Bounds.Top + 1;
                int right = (i == (m_columns.Count - 1) ? args.Bounds.Right : m_columnStartingLocations[i + 1]) - 2;
                int bottom = args.Bounds.Bottom - 1;

                // Draw the image.
                if (item.Images[i] != null)
                    {
                    // The image sits at the cell's top-left and is scaled to ImageSize whatever
                    // its source size.
                    Rectangle imageRect = new Rectangle (left, top, m_imageSize.Width, m_imageSize.Height);
                    args.Graphics.DrawImage (item.Images[i], imageRect);
                    }

                // Draw the text.
                if (!String.IsNullOrEmpty (item.DisplayLabels[i]))
                    {
                    // The indent comes from any row having an image in this column, not just this
                    // one: with the default 12-pixel size the text starts 14 pixels to the right.
                    Rectangle textRect = Rectangle.FromLTRB (DoesColumnHaveItemWithImages (i) ? left + m_imageSize.Width + 2 : left, top, right, bottom);
                    using (StringFormat format = StringFormat.GenericDefault)
                        {
                        format.FormatFlags |= StringFormatFlags.NoWrap;
                        format.LineAlignment = StringAlignment.Center;
                        format.Trimming = StringTrimming.EllipsisCharacter;

                        // A new brush is created and disposed for each cell, in the
                        // state-dependent ForeColor.
                        using (Brush foreBrush = new SolidBrush (args.ForeColor))
                            args.Graphics.DrawString (item.DisplayLabels[i], m_listBox.Font, foreBrush, textRect, format);
                        }
                    }
                }
            }
        /* ----------------------------------------------------------------------------------------*/
        protected virtual void Columns_ItemAdded (ObservableList<MultiColumnListBoxColumn> sender, ObservableListSingleItemChangedEventArgs<MultiColumnListBoxColumn> args)
            {
            // Label edits then repaint and size edits relayout; the removal and replacement
            // handlers undo these subscriptions.
            args.AffectedItem.TextChanged += Column_TextChanged;
            args.AffectedItem.SizeConfigurationChanged += Column_SizeConfigurationChanged;

            // Starts are recomputed before the repaint so the header and rows use the new column
            // count.
            ReComputeColumnStartingLocations ();
            Invalidate (true);
            Update ();
            }
        /* ----------------------------------------------------------------------------------------*/
        protected virtual void Columns_ItemChanged (ObservableList<MultiColumnListBoxColumn> sender, ObservableListDoubleItemChangedEventArgs<MultiColumnListBoxColumn> args)
            {
            // A replaced column's handlers move from the old object to the new one, so the old
            // column no longer repaints this control.
            args.OldItem.TextChanged -= Column_TextChanged;
            args.OldItem.SizeConfigurationChanged -= Column_SizeConfigurationChanged;
            args.NewItem.TextChanged += Column_TextChanged;
            args.NewItem.SizeConfigurationChanged += Column_SizeConfigurationChanged;

            ReComputeColumnStartingLocations ();
            Invalidate (true);
            Update ();
            }
        /* ----------------------------------------------------------------------------------------*/
        protected virtual void Columns_ItemRemoved (ObservableList<MultiColumnListBoxColumn> sender, ObservableListSingleItemChangedEventArgs<MultiColumnListBoxColumn> args)
            {
            // Unsubscribing keeps a removed column's later edits from repainting or relaying out
            // this control.
            args.AffectedItem.TextChanged -= Column_TextChanged;
            args.AffectedItem.SizeConfigurationChanged -= Column_SizeConfigurationChanged;

            ReComputeColumnStartingLocations ();
            Invalidate (true);
            Update ();
            }
        /* ----------------------------------------------------------------------------------------*/
        protected virtual void Column_TextChanged (object sender, EventArgs args)
            {
            // A label change leaves column positions as they are, so only a repaint is needed.
            Invalidate (true);
            Update ();
            }
        /* ----------------------------------------------------------------------------------------*/
        protected virtual void Column_SizeConfigurationChanged (object sender, EventArgs args)
            {
            // Width or size-type changes move column boundaries, so the starts are recomputed
            // before repainting.
            ReComputeColumnStartingLocations ();
            Invalidate (true);
            Update ();
            }
        #endregion
        /* ========================================================================================*/
        }
    /* --------------------------------------------------------------------------------------------*/
    }
