/*
 * Owner-draws a flat ListBox of AutoCompleteEntry objects in which a group entry shows a chevron
 * expander, and expanding or collapsing it inserts or removes its child entries in Items directly
 * below it. A group's Expanded flag is what tells the code whether its children are currently in
 * Items. WndProc catches left clicks so that clicks on an expander, or on any group row when group
 * selection is off, toggle the group and don't select it. It also keeps the window from being
 * activated, and it expands groups that were added already flagged as expanded. Selection changes,
 * scrolling and resizing all go through DisplayToolTip, which raises ToolTipDisplaying and then
 * shows the selected entry's tooltip over its row. Drawing colours the part of each label that
 * starts with a match string derived from MatchText.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    // This control handles the property selector tree nodes
    public class AutoCompleteListBox : FlickerFreeListBox
    {
        /// <summary>
        /// The selection background is a vertical gradient from the first highlight colour to the
        /// second, outlined in the border colour; the match colour paints the matched prefix of a
        /// label.
        /// </summary>
        private Color m_colorHighlight1 = Color.FromArgb(255, 255, 255),
                      m_colorHighlight2 = Color.FromArgb(255, 228, 145),
                      m_colorBorder = Color.FromArgb(255, 213, 103),
                      m_colorMatch = Color.Blue;
        /// <summary>
        /// The chevron indices follow the order in which the constructor adds the images, and each
        /// hover image is its base index plus one, which DrawGroup relies on when it increments.
        /// The CX values are pixel offsets.
        /// </summary>
        private const int IMAGE_COLLAPSE = 0,
                          IMAGE_COLLAPSE_HOVER = 1,
                          IMAGE_EXPAND = 2,
                          IMAGE_EXPAND_HOVER = 3,
                          CX_EXPANDER_LEFT = 6,
                          CX_EXPANDER_RIGHT = 4,
                          CX_INDENT_LEFT = 10,
                          CX_INDENT_RIGHT = 6;

        // Window messages and values handled in WndProc
        private const int WM_MOUSEACTIVATE = 0x0021,
                          WM_VSCROLL = 0x0115,
                          LB_ADDSTRING = 0x0180,
                          LB_INSERTSTRING = 0x0181,
                          LB_DELETESTRING = 0x0182,
                          LB_RESETCONTENT = 0x0184,
                          WM_LBUTTONDOWN = 0x0201,
                          WM_LBUTTONDBLCLK = 0x0203,
                          MA_NOACTIVATE = 3,
                          SB_ENDSCROLL = 8,
                          MK_LBUTTON = 1;

        /// <summary>
        /// m_imageList supplies entry icons by ImageIndex; the constructor replaces m_imageChevrons
        /// with a freshly filled list.
        /// </summary>
        private ImageList m_imageList = new ImageList(),
                          m_imageChevrons = new ImageList();
        private CustomToolTip m_toolTip;
        /// <summary>
        /// Index of the group whose expander is under the mouse, or -1 for none; that row's chevron
        /// is drawn with its hover image.
        /// </summary>
        private int m_activeExpander = -1;
        private string m_textMatch = string.Empty,
                       m_noItemsPrompt = string.Empty;
        private bool m_matchingEnabled = true,
                     m_groupSelectionEnabled = true,
                     m_showToolTips = true;
        private StringFormat m_format;
        /// <summary>
        /// Scroll is a public delegate field, not an event; it is raised after each vertical scroll
        /// message except the end-scroll one.
        /// </summary>
        public EventHandler Scroll;
        public EventHandler ExpanderClick;

        // Constructor
        public AutoCompleteListBox()
        {
            // With fixed owner drawing every row is ItemHeight tall and is painted through
            // OnDrawItem; VisibleItemCount and the tooltip placement both depend on that fixed
            // height.
            DrawMode = DrawMode.OwnerDrawFixed;

            // initialize imagelist and chevrons
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AutoCompleteUserControl));
            // The add order must match the IMAGE_ constants; the images come from
            // AutoCompleteUserControl's resources.
            m_imageChevrons = new ImageList();
            m_imageChevrons.ColorDepth = ColorDepth.Depth8Bit;
            m_imageChevrons.TransparentColor = Color.Transparent;
            m_imageChevrons.Images.Add((Image)resources.GetObject("Collapse"));
            m_imageChevrons.Images.Add((Image)resources.GetObject("CollapseHover"));
            m_imageChevrons.Images.Add((Image)resources.GetObject("Expand"));
            m_imageChevrons.Images.Add((Image)resources.GetObject("ExpandHover"));

            // string formatter
            m_format = new StringFormat();
            // DrawText reuses this format and resets its measurable character ranges on each call.
            m_format.FormatFlags = StringFormatFlags.NoWrap;
            m_format.Trimming = StringTrimming.EllipsisCharacter;
            m_format.LineAlignment = StringAlignment.Center;
            m_format.Alignment = StringAlignment.Near;

            // initialize tooltip
            m_toolTip = new CustomToolTip();
            // Link clicks inside the tooltip are passed on to ToolTipLinkClicked subscribers.
            m_toolTip.LinkClicked += new ToolTipLinkClickedEventHandler(ToolTipLink_Clicked);
        }

        #region Properties

        /// <summary>Gets or sets a value indicating whether to show tooltips</summary>
        public bool ShowToolTips
        {
            get { return m_showToolTips; }
            set
            {
                m_showToolTips = value;
                // Turning tooltips off hides the current one at once; turning them on shows
                // nothing until the next selection change, scroll or resize.
                if (!m_showToolTips)
                    HideToolTip();
            }
        }

        /// <summary>Gets or sets a value indicating whether control group selection is enabled</summary>
        public bool GroupSelectionEnabled
        {
            get { return m_groupSelectionEnabled; }
            set { m_groupSelectionEnabled = value; }
        }

        /// <summary>Gets or sets icon list</summary>
        public ImageList ImageList
        {
            get { return m_imageList; }
            set { m_imageList = value; }
        }

        /// <summary>Gets or sets matching string</summary>
        public string MatchText
        {
            get { return m_textMatch; }
            set
            {
                m_textMatch = value;
                Invalidate();
            }
        }

        /// <summary>Gets or sets highlight color</summary>
        public Color MatchColor
        {
            get { return m_colorMatch; }
            set
            {
                m_colorMatch = value;
                Invalidate();
            }
        }

        /// <summary>Gets or sets a value indicating whether text matching is enabled</summary>
        public bool MatchingEnabled
        {
            get { return m_matchingEnabled; }
            set
            {
                m_matchingEnabled = value;
                Invalidate();
            }
        }

        /// <summary>Message displayed when collection is empty</summary>
        public string NoItemsPrompt
        {
            get { return m_noItemsPrompt; }
            set
            {
                m_noItemsPrompt = value;
                Invalidate();
            }
        }

        #endregion

        #region Public methods

        /// <summary>Identifies if the object at the given index is a group</summary>
        public bool IsGroup(int index)
        {
            // -1 is ListBox's no-item value; any other index must be in range, and Items is
            // expected to hold only AutoCompleteEntry objects.
            if (index == -1)
                return false;
            var entry = Items[index] as AutoCompleteEntry;
            return entry.IsGroup;
        }

        /// <summary>Identifies if the object at the given index can be selected</summary>
        public bool IsSelectable(int index)
        {
            if (index == -1)
                return false;
            var entry = Items[index] as AutoCompleteEntry;
            return entry.Selectable;
        }

        /// <summary>Hide tooltip</summary>
        public void HideToolTip()
        {
            m_toolTip.HideToolTip();
        }

        /// <summary>Gets count of visible items</summary>
        public int VisibleItemCount
        {
            // Integer division counts only fully visible rows; for example a 100 px client height
            // with 18 px items gives 5.
            get { return ClientRectangle.Height / ItemHeight; }
        }

        /// <summary>Expand group</summary>
        public void ExpandGroup(int index)
        {
            ExpandGroup(index, true);
        }

        /// <summary>Collapse group</summary>
        public void CollapseGroup(int index)
        {
            ExpandGroup(index, false);
        }

        /// <summary>Get expander rectangle</summary>
        public Rectangle GetExpanderRectangle(int index)
        {
            Rectangle rcItem = GetItemRectangle(index);
            // The expander is a column at the right of the row, as wide as a chevron and as tall
            // as the row, set CX_EXPANDER_RIGHT px in from the edge. For example, a row right edge
            // of 200 and a 16 px chevron give x 180. DrawGroup paints the chevron at the same x,
            // so the hit test matches what is drawn.
            return new Rectangle(rcItem.Right - m_imageChevrons.ImageSize.Width - CX_EXPANDER_RIGHT, 
                                 rcItem.Top, m_imageChevrons.ImageSize.Width, rcItem.Height);
        }

        /// <summary>Get expander from point</summary>
        public int ExpanderFromPoint(int xPos, int yPos)
        {
            // Returns the group's index only when the point is on a row, that row is a group, and
            // the point falls inside its expander column; otherwise it returns -1.
            int index = IndexFromPoint(xPos, yPos);
            if (index == -1)
                return -1;
            if (!IsGroup(index))
                return -1;
            if (!GetExpanderRectangle(index).Contains(xPos, yPos))
                return -1;
            return index;
        }

        /// <summary>Process cursor keys</summary>
        public void ProcessKeys(KeyEventArgs e)
        {
            // Nothing in this class calls ProcessKeys; a host forwards key events to get this
            // navigation, and each handled key sets e.Handled.
            switch (e.KeyCode)
            {
                // Up arrow key
                case Keys.Up:
                    SelectedIndex = GetPreviousItem(SelectedIndex);
                    e.Handled = true;
                    break;

                // Down arrow key
                case Keys.Down:
                    SelectedIndex = GetNextItem(SelectedIndex);
                    e.Handled = true;
                    break;

                // Page down key
                case Keys.Next:
                    SelectedIndex = GetNextPageItem(SelectedIndex);
                    e.Handled = true;
                    break;

                // Page up key
                case Keys.Prior:
                    SelectedIndex = GetPreviousPageItem(SelectedIndex);
                    e.Handled = true;
                    break;

                // Left arrow and right arrow keys
                case Keys.Left:
                case Keys.Right:
                    // Ctrl+Left collapses and Ctrl+Right expands the selected group, but only
                    // while group selection is enabled; plain arrows, or arrows with group
                    // selection off, are left unhandled.
                    if (e.Control && GroupSelectionEnabled)
                    {
                        if (SelectedIndex == -1)
                            break;
                        if (e.Control)
                        {
                            if (IsGroup(SelectedIndex))
                            {
                                if (e.KeyCode == Keys.Left)
                                    CollapseGroup(SelectedIndex);
                                else
                                    ExpandGroup(SelectedIndex);
                            }
                        }
                        // The key is marked handled even when the selection is not a group, so
                        // Ctrl+arrow never reaches default handling here.
                        e.Handled = true;
                    }
                    break;
            }
        }

        #endregion

        #region Events

        public event ToolTipLinkClickedEventHandler ToolTipLinkClicked;
        internal event ToolTipDisplayingEventHandler ToolTipDisplaying;

        // Invokes the protected OnToolTipLinkClicked method
        protected void OnToolTipLinkClicked(LinkClickedEventArgs e)
        {
            if (ToolTipLinkClicked != null)
                ToolTipLinkClicked(this, e);
        }

        // Invoke the ExpanderClick event
        protected virtual void OnExpanderClick(int index)
        {
            // Handlers get EventArgs.Empty, so the index of the toggled group is not passed on.
            if (ExpanderClick != null)
            {
                ExpanderClick(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Event handlers

        /// <summary>Mouse move</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Moving the mouse updates which expander shows its hover image; the index is -1 when
            // the pointer is not over one.
            var index = ExpanderFromPoint(e.X, e.Y);
            SetActiveExpander(index);
            base.OnMouseMove(e);
        }

        /// <summary>Mouse leave</summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            SetActiveExpander(-1);
            base.OnMouseLeave(e);
        }

        /// <summary>Draw item</summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // ListBox passes -1 when there is no item to draw.
            if (e.Index < 0)
                return;
            if (IsGroup(e.Index))
                DrawGroup(e);
            else
                DrawSubItem(e);
            base.OnDrawItem(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The prompt appears only for an empty list with a non-empty prompt; it starts one
            // font height down and is centred horizontally, in an italic disabled style.
            if (Items.Count == 0 && m_noItemsPrompt.Length != 0)
            {
                Rectangle textBounds = new Rectangle(0, Font.Height, ClientRectangle.Width, ClientRectangle.Height - Font.Height);
                StringFormat format = new StringFormat();
                format.LineAlignment = StringAlignment.Near;
                format.Alignment = StringAlignment.Center;
                using (Font fontDisabled = new Font(Font, FontStyle.Italic))
                    ControlPaint.DrawStringDisabled(e.Graphics, m_noItemsPrompt, fontDisabled, BackColor, textBounds, format);
            }
        }

        /// <summary>Resize</summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A resize can change VisibleItemCount, so the tooltip is worked out again and hides
            // if the selected row is no longer fully visible.
            DisplayToolTip(SelectedIndex);
        }

        /// <summary>Window procedure</summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // Don't activate the window when clicked
                case WM_MOUSEACTIVATE:
                    // The window is not activated by the click, so focus stays where it was while
                    // the list is used.
                    m.Result = new IntPtr(MA_NOACTIVATE);
                    break;

                case WM_VSCROLL:
                    // The tooltip is updated after base processing so TopIndex already reflects
                    // the scroll; the end-scroll notification only gets default handling.
                    if (m.WParam.ToInt32() != SB_ENDSCROLL)
                    {
                        base.WndProc(ref m);
                        DisplayToolTip(SelectedIndex);

                        // Notify parent containers about the scroll event
                        if (Scroll != null)
                            Scroll(this, EventArgs.Empty);
                    }
                    else
                    {
                        base.WndProc(ref m);
                    }
                    break;

                // Hide active expander when the list content changes
                case LB_ADDSTRING:
                case LB_INSERTSTRING:
                case LB_DELETESTRING:
                case LB_RESETCONTENT:
                    // Item indices shift on any content change, so the hover index is cleared
                    // rather than left pointing at a different row.
                    m_activeExpander = -1;
                    if (m.Msg == LB_ADDSTRING || m.Msg == LB_INSERTSTRING)
                    {
                        // Insert the child items of a group that was added as expanded
                        base.WndProc(ref m);
                        var index = m.Result.ToInt32();
                        var newSelected = Items[index] as AutoCompleteEntry;
                        if (newSelected.IsGroup && newSelected.Expanded)
                        {
                            newSelected.Expanded = false;
                            ExpandGroup(index);
                        }
                    }
                    else
                    {
                        base.WndProc(ref m);
                    }
                    break;

                case WM_LBUTTONDOWN:
                case WM_LBUTTONDBLCLK:

                    // wParam carries the key and button state flags; custom handling runs only
                    // when it is exactly MK_LBUTTON, so clicks with Ctrl, Shift or another button
                    // held get default handling.
                    if (m.WParam.ToInt32() != MK_LBUTTON)
                    {
                        base.WndProc(ref m);
                        break;
                    }

                    // The low 16 bits of lParam hold x and the high 16 bits y; for example
                    // 0x00320010 gives x 16 and y 50.
                    int xPos = m.LParam.ToInt32() & 0xffff;
                    int yPos = m.LParam.ToInt32() >> 16;
                    int clickedIndex = IndexFromPoint(xPos, yPos);
                    if (clickedIndex != -1)
                    {
                        // With group selection on, only a click in the expander column toggles;
                        // with it off, a click anywhere on a group row toggles. Either way the
                        // message is consumed and the selection does not change.
                        if ((GroupSelectionEnabled && ExpanderFromPoint(xPos, yPos) != -1) ||
                           (!GroupSelectionEnabled && IsGroup(clickedIndex)))
                        {
                            ExpanderClicked(clickedIndex);
                            break;
                        }

                        // Handle OnClick or OnDoubleClick only on left double click to prevent event being raised twice
                        if (m.Msg == WM_LBUTTONDOWN)
                        {
                            // Default selected index
                            SelectedIndex = clickedIndex;
                            break;
                        }
                        else
                        {
                            // A double click acts on SelectedIndex, which the preceding
                            // button-down set to the clicked row. A non-selectable entry is
                            // toggled (ExpanderClicked ignores non-groups); otherwise the
                            // double-click event is raised directly.
                            if (SelectedIndex == -1)
                            {
                                base.WndProc(ref m);
                                break;
                            }
                            if (!IsSelectable(SelectedIndex))
                                ExpanderClicked(SelectedIndex);
                            else
                                base.OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, xPos, yPos, 0));
                        }
                    }
                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>Selected index changed</summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            // Runs after base processing so SelectedItem already reflects the new index.
            DisplayToolTip(SelectedIndex);
        }

        // Raised when the user clicks on any link in tooltip
        private void ToolTipLink_Clicked(object sender, LinkClickedEventArgs e)
        {
            OnToolTipLinkClicked(e);
        }

        #endregion

        #region Private methods

        /// <summary>Display tooltip</summary>
        private void DisplayToolTip(int selectedIndex)
        {
            // The tooltip shows only when the selected row is fully within the visible rows; for
            // example, TopIndex 10 with 5 visible allows indices 10 to 14. ToolTipDisplaying fires
            // before ToolTip is read, so a handler can set the text just in time.
            if (ShowToolTips && selectedIndex != -1)
            {
                if (selectedIndex >= TopIndex && selectedIndex < (TopIndex + VisibleItemCount))
                {
                    var item = SelectedItem as AutoCompleteEntry;
                    if (item != null)
                    {
                        OnToolTipDisplaying(item);
                        // A tooltip made only of whitespace counts as empty, and the tooltip is
                        // hidden.
                        if (item.ToolTip.Trim().Length != 0)
                        {
                            var rcItem = GetItemRectangle(selectedIndex);
                            // The tooltip area spans the full control width at the row's height.
                            Rectangle rcItemMod = new Rectangle(0, rcItem.Top, Bounds.Width, rcItem.Height);
                            rcItemMod.Inflate(1, 0);        // because item height (57) seems to have one pixel more than arg rectangle
                            m_toolTip.Show(item.ToolTip, this, rcItemMod);
                            return;
                        }
                    }
                }
            }

            // default
            m_toolTip.HideToolTip();
        }

        /// <summary>Expand or collapse group</summary>
        private void ExpandGroup(int index, bool expand)
        {
            // One loop handles both directions: the current Expanded value decides between
            // removing and inserting. Each child is inserted at the group index plus its position
            // among the children plus one, which keeps the children in order directly below the
            // group; for example, a group at 3 with two children puts them at 4 and 5. BeginUpdate
            // and EndUpdate hold back repainting during the changes.
            var node = Items[index] as AutoCompleteEntry;
            if (node == null || !node.IsGroup)
                return;
            if (node.Expanded == expand)
                return;

            // add items
            BeginUpdate();
            foreach (AutoCompleteEntry item in node.Items)
            {
                if (node.Expanded)
                    Items.Remove(item);
                else
                    Items.Insert(index + node.Items.IndexOf(item) + 1, item);
            }
            EndUpdate();

            // remember node
            node.Expanded = !node.Expanded;

            OnExpanderClick(index);
        }

        /// <summary>Expanded clicked</summary>
        private void ExpanderClicked(int index)
        {
            // Toggles the group's current state; non-group entries are ignored.
            var node = Items[index] as AutoCompleteEntry;
            if (!node.IsGroup)
                return;
            ExpandGroup(index, !node.Expanded);
        }

        /// <summary>Invalidate expander</summary>
        private void InvalidateExpander(int index)
        {
            Invalidate(GetExpanderRectangle(index));
        }

        /// <summary>Set active expander</summary>
        private void SetActiveExpander(int index)
        {
            // Only the old and new expander areas are repainted, and nothing is repainted when the
            // hover index has not changed.
            if (m_activeExpander == index)
                return;
            if (m_activeExpander != -1)
                InvalidateExpander(m_activeExpander);
            m_activeExpander = index;
            if (m_activeExpander != -1)
                InvalidateExpander(m_activeExpander);
        }

        /// <summary>Draw group node</summary>
        private void DrawGroup(DrawItemEventArgs e)
        {
            Rectangle rect;
            // left moves right as the icon and then the text are laid out, and it marks where the
            // separator line starts.
            int left = e.Bounds.Left + 2;
            var node = Items[e.Index] as AutoCompleteEntry;

            // Fill background
            var brush = new SolidBrush(BackColor);
            e.Graphics.FillRectangle(brush, e.Bounds);
            brush.Dispose();

            // Draw focus
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                rect = new Rectangle(left, e.Bounds.Top, e.Bounds.Right - left - 4, e.Bounds.Height);
                DrawFocus(e.Graphics, rect, node.Enabled);
            }

            // Draw icon
            if (node.ImageIndex != -1)
            {
                int x = e.Bounds.Left + 2 + 1;
                // Centres the icon vertically; for example, a row from 0 to 20 with 16 px images
                // gives (20 - 16 + 1) / 2 = 2.
                int y = (e.Bounds.Top + e.Bounds.Bottom - ImageList.ImageSize.Height + 1) / 2;
                DrawImage(e.Graphics, node, x, y);
                left += ImageList.ImageSize.Width + 2;
            }

            // Draw text
            int centerY = (e.Bounds.Top + e.Bounds.Bottom) / 2;
            // The text area stops before the chevron column so the label never runs under the
            // expander.
            rect = new Rectangle(left, e.Bounds.Top, e.Bounds.Right - left - (m_imageChevrons.ImageSize.Width + CX_EXPANDER_RIGHT),
                                    e.Bounds.Height);
            // Group labels are matched against the value GetClassString derives from MatchText,
            // while sub-items use GetPropertyString.
            DrawText(e.Graphics, rect, node.ToString(), PropertySelectorControl.GetClassString(MatchText), node.Enabled ? ForeColor : SystemColors.GrayText);
            left += TextRenderer.MeasureText(node.ToString(), Font).Width + 4;

            // Draw line
            int right = e.Bounds.Right - (m_imageChevrons.ImageSize.Width + CX_EXPANDER_LEFT + 4);
            // The separator line starts 4 px after the measured label and ends before the chevron;
            // it is drawn only if there is room.
            if (left < right)
                e.Graphics.DrawLine(new Pen(SystemColors.ControlLight), left, centerY, right, centerY);

            // Draw expander image
            int imageIndex = node.Expanded ? IMAGE_COLLAPSE : IMAGE_EXPAND;
            // The hover chevron is the base image index plus one.
            if (e.Index == m_activeExpander)
                imageIndex++;

            m_imageChevrons.Draw(e.Graphics, e.Bounds.Right - m_imageChevrons.ImageSize.Width - CX_EXPANDER_RIGHT,
                                    (e.Bounds.Top + e.Bounds.Bottom - m_imageChevrons.ImageSize.Height + 1) / 2, imageIndex);
        }

        /// <summary>Draw sub node</summary>
        private void DrawSubItem(DrawItemEventArgs e)
        {
            int left = 0;
            var node = Items[e.Index] as AutoCompleteEntry;
            // EmptyNode entries are drawn only as italic disabled text, offset CX_INDENT_LEFT + 18
            // px, with no background, focus or icon.
            if (node is EmptyNode)
            {
                Rectangle rect = new Rectangle(e.Bounds.Left + CX_INDENT_LEFT + 18, e.Bounds.Top, e.Bounds.Width - CX_INDENT_LEFT - 18, e.Bounds.Height);
                var format = new StringFormat(StringFormatFlags.NoWrap);
                format.Trimming = StringTrimming.EllipsisCharacter;
                using (var fontDisabled = new Font(Font, FontStyle.Italic))
                    ControlPaint.DrawStringDisabled(e.Graphics, node.ToString(), fontDisabled, BackColor, rect, format);
                return;
            }

            // calc bounds
            Rectangle bounds = new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - CX_INDENT_RIGHT, e.Bounds.Height);

            // Indented entries shift their focus box and text right by CX_INDENT_LEFT; the right
            // edge is always inset by CX_INDENT_RIGHT.
            if (node.Indent)
            {
                bounds.X += CX_INDENT_LEFT;
                bounds.Width -= CX_INDENT_LEFT;
            }

            // Fill background
            {
                var brush = new SolidBrush(BackColor);
                e.Graphics.FillRectangle(brush, e.Bounds);
                brush.Dispose();
            }

            // Draw focus
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                DrawFocus(e.Graphics, bounds, node.Enabled);

            left = bounds.Left;

            // Draw image
            if (node.ImageIndex != -1)
            {
                // The icon x follows the same indent as the focus box.
                int x = e.Bounds.Left + 1 + 2;
                if (node.Indent)
                    x += CX_INDENT_LEFT;
                int y = (e.Bounds.Top + e.Bounds.Bottom - ImageList.ImageSize.Height + 1) / 2;
                DrawImage(e.Graphics, node, x, y);
                left += ImageList.ImageSize.Width + 2;
            }

            // Draw text
            left += 2;

            Rectangle rcText = new Rectangle(left, e.Bounds.Top, e.Bounds.Width - left - CX_INDENT_RIGHT, e.Bounds.Height);
            DrawText(e.Graphics, rcText, node.ToString(), PropertySelectorControl.GetPropertyString(MatchText), node.Enabled ? ForeColor : SystemColors.GrayText);
        }

        /// <summary>Draw Focus</summary>
        private void DrawFocus(Graphics graphics, Rectangle bounds, bool enabled)
        {
            // Disabled selected entries get a dotted focus rectangle instead of the gradient and
            // border.
            if (enabled)
            {
                using (Brush brush = new LinearGradientBrush(bounds, m_colorHighlight1, m_colorHighlight2, LinearGradientMode.Vertical))
                    graphics.FillRectangle(brush, bounds);

                using (Pen pen = new Pen(m_colorBorder))
                    graphics.DrawRectangle(pen, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
            }
            else
            {
                ControlPaint.DrawFocusRectangle(graphics, bounds);
            }
        }

        /// <summary>Draw image</summary>
        private void DrawImage(Graphics graphics, AutoCompleteEntry entry, int x, int y)
        {
            // Normal icon
            if (entry.Enabled)
                ImageList.Draw(graphics, x, y, entry.ImageIndex);
            else
            {
                // Disabled icon
                ControlPaint.DrawImageDisabled(graphics, ImageList.Images[entry.ImageIndex], x, y, Color.Transparent);
            }
        }

        /// <summary>Draw text</summary>
        private void DrawText(Graphics graphics, Rectangle bounds, string text, string matchText, Color textColor)
        {
            // matchText may be a prefix of text
            bounds.Y -= 1;      // this puts it on the same position as property value text

            // Match string can be empty
            int count = 0;
            // count is the length of the matched prefix and stays 0 when the match string is empty
            // or is not a prefix of the text. For example, the text "Length" with "len" gives
            // count 3 and the ranges (0,3) and (3,3).
            if (matchText.Length != 0)
            {
                // Match case-insensitive
                if (text.StartsWith(matchText, StringComparison.OrdinalIgnoreCase))
                    count = matchText.Length;
            }

            var characterRange = new List<CharacterRange>();
            // The first range is always added, even with count 0, so regions[0] always exists
            // below.
            characterRange.Add(new CharacterRange(0, count));
            if (text.Length > count)
                characterRange.Add(new CharacterRange(count, text.Length - count));

            // Set string formatting
            m_format.SetMeasurableCharacterRanges(characterRange.ToArray());

            Region[] regions = graphics.MeasureCharacterRanges(text, Font, bounds, m_format);

            // matchText section
            RectangleF rcF = regions[0].GetBounds(graphics);
            // Each segment starts at its measured x and may extend to the right edge, so it is not
            // clipped to its measured width.
            rcF.Width = bounds.Right - rcF.X;
            string segment = text.Substring(0, count);
            // The matched colour is used only when the MatchText property is non-empty and
            // matching is enabled; with count 0 the segment is empty and nothing shows.
            using (Brush brush = new SolidBrush((MatchText.Length != 0 && MatchingEnabled) ? MatchColor : textColor))
            {
                graphics.DrawString(segment, this.Font, brush, rcF, m_format);
            }

            // non-match section
            if (text.Length > count)
            {
                segment = text.Substring(count, text.Length - count);
                rcF = regions[1].GetBounds(graphics);
                rcF.Width = bounds.Right - rcF.X;
                using (Brush brush = new SolidBrush(textColor))
                {
                    graphics.DrawString(segment, this.Font, brush, rcF, m_format);
                }
            }
        }

        /// <summary>Get previous item</summary>
        private int GetPreviousItem(int index)
        {
            // With no selection, Up keeps no selection.
            if (index == -1)
                return -1;

            if (GroupSelectionEnabled)
            { 
                // With group selection on, the move is one row up, stopping at 0. With it off, the
                // scan goes upward to the first non-group row, and the index is unchanged if none
                // exists.
                index = Math.Max(0, SelectedIndex - 1);
            }
            else
            {
                for(int i=index-1; i>=0; i--)
                {
                    if (!IsGroup(i))
                        return i;
                }
            }

            return index;
        }

        /// <summary>Get previous page item</summary>
        private int GetPreviousPageItem(int index)
        {
            // determine previous page item index
            int newIndex = index - VisibleItemCount;

            if (newIndex >= 0)
            {
               if (GroupSelectionEnabled || !IsGroup(newIndex))
                    return newIndex;
            }

            return GetPreviousItem(index);
        }

        /// <summary>Get next item</summary>
        private int GetNextItem(int index)
        {
            if (GroupSelectionEnabled)
            {
                // From no selection this gives 0, so Down selects the first row; an empty list
                // leaves -1.
                index = Math.Min(SelectedIndex + 1, Items.Count - 1);
            }
            else
            {
                // Without group selection, the scan goes downward to the first non-group row,
                // which from -1 starts at row 0; the index is unchanged if none exists.
                for(int i = index + 1; i < Items.Count; i++)
                {
                    if (!IsGroup(i))
                        return i;
                }
            }

            return index;
        }

        /// <summary>Get next page item</summary>
        private int GetNextPageItem(int index)
        {
            // determine next page item index
            int newIndex = index + VisibleItemCount;

            // Jumps forward VisibleItemCount rows if that stays within Items; otherwise, or when
            // it lands on a group with group selection off, it falls back to a single-step move.
            if (newIndex <= Items.Count - 1)
            {
                if (GroupSelectionEnabled || !IsGroup(newIndex))
                    return newIndex;
            }

            return GetNextItem(index);
        }

        // Invokes the protected OnToolTipDisplaying method
        protected void OnToolTipDisplaying(AutoCompleteEntry entry)
        {
            // Raise the event ToolTipDisplaying
            if (ToolTipDisplaying != null)
            {
                // Handlers receive the entry whose tooltip is about to be shown.
                ToolTipDisplaying(this, new ToolTipDisplayedEventArgs(entry));
            }
        }

        #endregion
    }
}
