/*
 * Owner-drawn list box whose rows are GroupDisplayItem objects, some of them group headers that
 * own a list of child items. Expanding or collapsing a header inserts its children directly after
 * it in Items or removes them, and the header's Expanded flag records which state is shown. Mouse,
 * wheel and keyboard input are routed so that a click on a header toggles it while navigation keys
 * skip over headers, and WndProc re-expands any group that is added already marked expanded.
 * Painting uses a header style and an indented child style, and both draw text through DrawText,
 * which colours a leading prefix as long as MatchText.
 */
namespace Bentley.EC.Controls
    {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using Bentley.UI.Controls.WinForms;

    /// <summary>
    /// Provides a list box that can contain groups of items.
    /// </summary>
    public class GroupListBox : ListBox
        {
        #region Constants

        /// <summary>
        /// Row height in pixels; GetVisibleCount divides the client height by ItemHeight, so the
        /// page-key steps depend on it.
        /// </summary>
        private const int DEFAULT_ITEM_HEIGHT = 18;
        /// <summary>
        /// Indices into m_imageButtons in the order Initialize adds the images; each hover image
        /// sits at its base index plus one, which DrawGroup relies on when it increments the state.
        /// </summary>
        private const int IMAGE_COLLAPSE = 0;
        private const int IMAGE_COLLAPSE_HOVER = 1;
        private const int IMAGE_EXPAND = 2;
        private const int IMAGE_EXPAND_HOVER = 3;
        /// <summary>
        /// Pixel gaps around the expander image at the right edge of a header row;
        /// GetExpanderRectangle and DrawGroup both use CX_EXPANDER_RIGHT, so hit testing matches
        /// what is painted.
        /// </summary>
        private const int CX_EXPANDER_LEFT = 6;
        private const int CX_EXPANDER_RIGHT = 4;
        /// <summary>
        /// Inset of child rows from the left and right edges, used by DrawSubItem for the selection
        /// gradient and the text area.
        /// </summary>
        private const int CX_INDENT_LEFT = 10;
        private const int CX_INDENT_RIGHT = 6;
        private bool m_showToolTips;
        private CustomToolTip m_toolTip;

        #region Fields
        #endregion

        /// <summary>
        /// Top and bottom colours of the vertical gradient behind a selected child row, followed by
        /// the colour of the border drawn around it.
        /// </summary>
        private Color m_color1 = Color.FromArgb(255, 255, 255);
        private Color m_color2 = Color.FromArgb(255, 228, 145);
        private Color m_border = Color.FromArgb(255, 213, 103);
        private ImageList m_imageButtons = new ImageList();
        /// <summary>
        /// Index of the header row whose expander the pointer is over, or -1; DrawGroup paints that
        /// row with the hover image.
        /// </summary>
        private int m_hoverIndex = -1;
        private StringFormat m_format;
        #endregion

        #region Events
        /// <summary>
        /// Raised from WndProc after a vertical scroll message has been processed.
        /// </summary>
        public EventHandler Scroll;
        /// <summary>
        /// Raised after each toggle made through OnExpanderClicked, once Expanded has been flipped.
        /// </summary>
        public EventHandler ExpanderClick;
        #endregion

        #region Constructors
        public GroupListBox()
            { Initialize(); }
        #endregion
        #region Extension methods


        /// <summary>
        /// Returns false for an index past the end; any other row is cast to GroupDisplayItem and
        /// its IsGroup flag is read, so every row is expected to be a GroupDisplayItem.
        /// </summary>
        public bool IsGroup(int index)
            {
            if (Items.Count <= index)
                return false;

            GroupDisplayItem item = Items[index] as GroupDisplayItem;
            return item.IsGroup;
            }
        #endregion

        #region Matching Members

        private Color m_colorMatch = Color.Blue;
        private string m_textMatch = "";
        /// <summary>
        /// Setting the text repaints the control so DrawText re-splits each row at the new prefix
        /// length.
        /// </summary>
        public String MatchText
            {
            get { return m_textMatch; }
            set
                {
                m_textMatch = value;
                Invalidate();
                }
            }
        public Color MatchColor
            {
            get { return m_colorMatch; }
            set
                {
                m_colorMatch = value;
                Invalidate();
                }
            }

        bool m_matchingEnabled = true;
        /// <summary>
        /// Only decides whether DrawText uses MatchColor for the prefix; the split into two drawn
        /// ranges still follows MatchText and each item's CanFilter.
        /// </summary>
        public bool MatchingEnabled
            {
            get { return m_matchingEnabled; }
            set
                {
                m_matchingEnabled = value;
                Invalidate();
                }
            }
        #endregion


        #region Properties

        /// <summary>
        /// Indicates whether tool tips are shown.
        /// </summary>
        public bool ShowToolTips
            {
            get { return m_showToolTips; }
            set { m_showToolTips = value; }
            }

        /// <summary>
        /// When false, WndProc handles left clicks itself and answers mouse activation without
        /// default handling, and OnMouseWheel turns wheel input into Up and Down key steps.
        /// </summary>
        bool m_focusOnMouseClick = true;
        public bool FocusOnMouseClick
            {
            get { return m_focusOnMouseClick; }
            set { m_focusOnMouseClick = value; }
            }
        #endregion

        #region Methods

        /// <summary>
        /// Toggles the expanded state of a group.
        /// </summary>
        /// <param name="index"></param>
        public void ExpandGroup(int index)
            {
            // Toggles rather than only expands, because OnExpanderClicked collapses a group that
            // is already expanded.
            OnExpanderClicked(index);
            }

        /// <summary>
        /// Gets the expander rectangle.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Rectangle GetExpanderRectangle(int index)
            {
            // The slice spans the full row height and is one image wide, CX_EXPANDER_RIGHT pixels
            // in from the row's right edge; e.g. a 16-pixel-wide image on a row ending at 200
            // gives X 180 and width 16.
            Rectangle r = GetItemRectangle(index);
            return new Rectangle(r.Right - m_imageButtons.ImageSize.Width - CX_EXPANDER_RIGHT, r.Top,
                                 m_imageButtons.ImageSize.Width, r.Height);
            }

        /// <summary>
        /// Gets the id of the expander from the specified point
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public int ExpanderFromPoint(Point point)
            {
            // Returns the row index only when the point is on a header row and inside its expander
            // slice, otherwise -1; OnMouseMove uses it to pick the hover image.
            int index = IndexFromPoint(point);

            if (index == -1)
                return -1;
            if (!IsGroup(index))
                return -1;

            if (!GetExpanderRectangle(index).Contains(point.X, point.Y))
                return -1;

            return index;
            }

        protected override void OnLostFocus(System.EventArgs e)
            {
            base.OnLostFocus(e);
            // m_toolTip is created in Initialize, so the ShowToolTips setting is the only gate
            // here.
            if (m_showToolTips)
                m_toolTip.HideToolTip();
            }

        /// <summary>
        /// Inserts or removes the header's children directly after it, between BeginUpdate and
        /// EndUpdate so the list repaints once. NeedsExpandCollapse inspects the row after the
        /// header; if the list already shows the requested state, Items is left alone, but Expanded
        /// is still flipped and ExpanderClick is still raised.
        /// </summary>
        protected void OnExpanderClicked(int index)
            {
            if (Items.Count <= index)
                return;

            GroupDisplayItem item = Items[index] as GroupDisplayItem;
            if (item == null || !item.IsGroup)
                return;

            BeginUpdate();
            if (NeedsExpandCollapse(index, item.Expanded))
                {
                if (item.Expanded)
                    {
                    // Remove takes the first entry in Items that matches each child.
                    foreach (GroupDisplayItem child in item.Items)
                        Items.Remove(child);
                    }
                else
                    {
                    // IndexOf(item) is looked up on each pass and i is added, so the children land
                    // in their own order right after the header; e.g. a header at row 3 puts three
                    // children at rows 4, 5 and 6.
                    for (int i = 0; i < item.Items.Count; i++)
                        Items.Insert(Items.IndexOf(item) + i + 1, item.Items[i]);
                    }
                }
            EndUpdate();
            item.Expanded = !item.Expanded;

            if (ExpanderClick != null)
                ExpanderClick(this, EventArgs.Empty);
            }

        protected override void OnMouseDown(MouseEventArgs e)
            {
            // A press anywhere on a header row toggles it, not only a press on the expander image,
            // while OnExpanderClicked ignores child rows. The toggle runs before base handling, so
            // selection then works on the updated Items.
            int index = IndexFromPoint(e.X, e.Y);
            if (index != -1)
                OnExpanderClicked(index);

            base.OnMouseDown(e);

            // Skipped when FocusOnMouseClick is false, because WndProc then does the selecting.
            if (m_focusOnMouseClick && m_showToolTips)
                ShowHideToolTip();
            }

        protected override void OnMouseMove(MouseEventArgs e)
            {
            // Only the old and new expander slices are repainted, through SetActiveExpander.
            int index = ExpanderFromPoint(e.Location);
            SetActiveExpander(index);
            base.OnMouseMove(e);
            }

        protected override void OnMouseLeave(EventArgs e)
            {
            SetActiveExpander(-1);
            base.OnMouseLeave(e);
            }

        protected override void OnMouseWheel(MouseEventArgs e)
            {

            // Without click focus, each wheel event moves the selection one selectable row
            // (negative Delta down, otherwise up) through OnKeyDown, so it skips headers and
            // refreshes the tooltip just as the arrow keys do.
            if (!m_focusOnMouseClick)
                {
                if (e.Delta < 0)
                    {
                    KeyEventArgs keyEvent = new KeyEventArgs(Keys.Down);
                    this.OnKeyDown(keyEvent);
                    }
                else
                    {
                    KeyEventArgs keyEvent = new KeyEventArgs(Keys.Up);
                    this.OnKeyDown(keyEvent);
                    }

                // Marking the args handled keeps the base class from also scrolling; when the args
                // are not HandledMouseEventArgs the method returns without base handling.
                HandledMouseEventArgs h = e as HandledMouseEventArgs;
                if (h != null)
                    h.Handled = true;
                else
                    return;
                }

            base.OnMouseWheel(e);
            }

        protected override void OnKeyDown(KeyEventArgs e)
            {
            // Arrow and page keys set SelectedIndex to the nearest non-header row in that
            // direction and mark the key handled; other keys, Right included, pass to base
            // unchanged.
            switch (e.KeyCode)
                {
                case Keys.Up:
                    SelectedIndex = GetPreviousItem(SelectedIndex);
                    e.Handled = true;
                    break;

                case Keys.Down:
                    SelectedIndex = GetNextItem(SelectedIndex);
                    e.Handled = true;
                    break;

                case Keys.PageDown:
                    SelectedIndex = GetNextPageItem(SelectedIndex);
                    e.Handled = true;
                    break;

                case Keys.PageUp:
                    SelectedIndex = GetPreviousPageItem(SelectedIndex);
                    e.Handled = true;
                    break;

                case Keys.Right:
                    break;
                }

            // The tooltip is refreshed only for keys handled above, and base.OnKeyDown still runs
            // for them.
            if (e.Handled && ShowToolTips)
                ShowHideToolTip();
            base.OnKeyDown(e);
            }

        protected override void OnDrawItem(DrawItemEventArgs e)
            {
            // Index is -1 when there is no item to draw, and nothing is painted.
            if (e.Index < 0)
                return;

            if (IsGroup(e.Index))
                DrawGroup(e);
            else
                DrawSubItem(e);

            base.OnDrawItem(e);
            }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
            {
            switch (m.Msg)
                {
                // check each added item to see if the item is a GroupDisplayItem that needs to be collapsed
                case NativeMethods.LB_ADDSTRING:
                case NativeMethods.LB_INSERTSTRING:
                    // The native call runs first, so m.Result holds the index at which the list
                    // box placed the new string.
                    base.WndProc(ref m);

                    int index = (int)m.Result;
                    if (Items.Count <= index)
                        return;
                    GroupDisplayItem item = Items[index] as GroupDisplayItem;
                    // Clearing Expanded before the toggle makes OnExpanderClicked treat the group
                    // as collapsed and insert its children, so a group added already expanded ends
                    // with its children shown and Expanded true again.
                    if (item.IsGroup && item.Expanded)
                        {
                        item.Expanded = false;
                        OnExpanderClicked(index);
                        }
                    return;

                case Bentley.UI.Controls.WinForms.NativeMethods.WM_LBUTTONDOWN:
                case Bentley.UI.Controls.WinForms.NativeMethods.WM_LBUTTONDBLCLK:
                    // With click focus these messages get default list box handling.
                    if (m_focusOnMouseClick)
                        break;

                    // Only a plain left press, with no other key or button state, is handled here;
                    // anything else falls through to base.
                    if (m.WParam.ToInt32() != Bentley.UI.Controls.WinForms.NativeMethods.MK_LBUTTON)
                        break;
                    int LParam = m.LParam.ToInt32();
                    // The low word of lParam is x and the high word is y, as Win32 packs mouse
                    // message coordinates.
                    int x = LParam & 0xFFFF;
                    int y = LParam >> 16;
                    int idx = IndexFromPoint(x, y);
                    if (idx != -1)
                        {
                        // A header toggles and the message is consumed; a child row is selected
                        // directly. A double-click on a child then also gets default handling,
                        // while single clicks and clicks outside any row are consumed.
                        if (IsGroup(idx))
                            {
                            ExpandGroup(idx);
                            return;
                            }
                        SelectedIndex = idx;
                        if (m.Msg == Bentley.UI.Controls.WinForms.NativeMethods.WM_LBUTTONDBLCLK)
                            break;
                        }
                    return;

                    //If the system suppresses a WM_LBUTTONUP the resulting singleclick message will be handled as a new singleclick causing a selection and a possible unwanted expand
                case Bentley.UI.Controls.WinForms.NativeMethods.WM_LBUTTONUP:
                    break;

                case Bentley.UI.Controls.WinForms.NativeMethods.WM_MOUSEACTIVATE:
                    // Without click focus the message is answered here with a fixed result, and
                    // default handling is skipped.
                    if (m_focusOnMouseClick)
                        break;
                    m.Result = new IntPtr(3);
                    return;

                case Bentley.UI.Controls.WinForms.NativeMethods.WM_VSCROLL:
                    if (m.Msg != 8)
                        {
                        // Repaints the top row, refreshes the tooltip for the selection and raises
                        // Scroll; the message then still goes to base.
                        int iTopIndex = TopIndex;
                        if (iTopIndex < Items.Count && iTopIndex > -1)
                            this.Invalidate(GetItemRectangle(iTopIndex));
                        if (m_showToolTips)
                            ShowHideToolTip();
                        if (Scroll != null)
                            Scroll(this, EventArgs.Empty);
                        }
                    break;
                }
            base.WndProc(ref m);
            }

        #endregion

        #region Private Methods

        private void Initialize()
            {
            // Owner drawing at a fixed row height is what routes painting through OnDrawItem, and
            // IntegralHeight false lets the control show a partial last row.
            DrawMode = DrawMode.OwnerDrawFixed;
            IntegralHeight = false;
            ItemHeight = DEFAULT_ITEM_HEIGHT;
            DoubleBuffered = true;

            Font = Bentley.UI.Controls.WinForms.ControlDefaults.Font;

            m_imageButtons = new ImageList();
            m_imageButtons.ColorDepth = ColorDepth.Depth8Bit;
            m_imageButtons.TransparentColor = Color.Transparent;
            // This order fixes the IMAGE_ constants: collapse, collapse-hover, expand,
            // expand-hover.
            m_imageButtons.Images.Add(LocalizedStrings.GroupListBox_Collapse);
            m_imageButtons.Images.Add(LocalizedStrings.GroupListBox_CollapseHover);
            m_imageButtons.Images.Add(LocalizedStrings.GroupListBox_Expand);
            m_imageButtons.Images.Add(LocalizedStrings.GroupListBox_ExpandHover);

            m_format = StringFormat.GenericTypographic;
            // NoWrap with ellipsis trimming keeps each row's text on one line, cut off at its
            // bounds.
            m_format.FormatFlags = StringFormatFlags.NoWrap;
            m_format.Trimming = StringTrimming.EllipsisCharacter;

            m_toolTip = new CustomToolTip();
            }

        /// <summary>
        /// Decides from the single row after the header whether the requested change would alter
        /// Items: a collapse is needed only if that row is one of the header's children, and an
        /// expand only if it is not. When the header is the last row both cases return true; a null
        /// or non-group row returns false.
        /// </summary>
        private bool NeedsExpandCollapse(int index, bool collapseRequested)
            {
            if (Items.Count <= index)
                return false;

            GroupDisplayItem item = Items[index] as GroupDisplayItem;
            if (item == null || !item.IsGroup)
                return false;

            bool needsExpandCollapse = true;
            if (collapseRequested)//collapse 
                {
                if (Items.Count > index + 1)
                    {
                    GroupDisplayItem nextItem = Items[index + 1] as GroupDisplayItem;
                    if (-1 == item.Items.IndexOf(nextItem))
                        {
                        needsExpandCollapse = false;
                        }
                    }
                }
            else//expand that was collapsed earlier 
                {
                if (Items.Count > index + 1)
                    {
                    GroupDisplayItem nextItem = Items[index + 1] as GroupDisplayItem;
                    if (-1 != item.Items.IndexOf(nextItem))
                        needsExpandCollapse = false;
                    }
                }
            return needsExpandCollapse;
            }

        private void ShowHideToolTip()
            {
            int index = SelectedIndex;
            // Hides the tooltip when the selected row is out of view; e.g. with TopIndex 5 and 10
            // visible rows, only rows 5 to 14 count as shown. With no selection, index -1 takes
            // the else branch, where SelectedItem is null, so the tooltip is hidden.
            if (0 <= index && (index < TopIndex || TopIndex + GetVisibleCount() <= index))
                {
                m_toolTip.HideToolTip();
                }
            else
                {
                GroupDisplayItem item = SelectedItem as GroupDisplayItem;
                if (item != null && 0 < item.ToolTip.Trim().Length)
                    {
                    Rectangle itemRect = GetItemRectangle(index);
                    // The tooltip spans the control's full width at the selected row's vertical
                    // position.
                    Rectangle rect = new Rectangle(0, itemRect.Top, Bounds.Width, itemRect.Height);
                    m_toolTip.Show(item.ToolTip, this, rect);
                    }
                else
                    {
                    m_toolTip.HideToolTip();
                    }
                }
            }

        private void InvalidateExpander(int index)
            {
            // Indices past the end are ignored, which covers a hover index that no longer has a
            // row.
            if (index >= Items.Count)
                return;

            Invalidate(GetExpanderRectangle(index));
            }
        /// <summary>
        /// Gets the number of visible rows
        /// </summary>
        /// <returns></returns>
        private int GetVisibleCount()
            {
            // Counts whole rows only, by integer division; e.g. 100 pixels at 18 per row gives 5.
            // Tooltip visibility and the page keys both use it.
            return ClientRectangle.Height / ItemHeight;
            }

        private void SetActiveExpander(int index)
            {
            // Repaints both the old and the new hover slices so the old expander reverts to its
            // plain image; nothing is done when the index is unchanged.
            if (m_hoverIndex == index)
                return;

            if (m_hoverIndex != -1)
                InvalidateExpander(m_hoverIndex);

            m_hoverIndex = index;

            if (m_hoverIndex != -1)
                InvalidateExpander(m_hoverIndex);
            }

        /// <summary>
        /// Header row: an optional image, the name in grey, a light rule from the end of the text
        /// to just before the expander, and the expander image chosen from Expanded and hover
        /// state.
        /// </summary>
        private void DrawGroup(DrawItemEventArgs e)
            {
            if (Items.Count <= e.Index)
                return;

            int offset = 2;
            GroupDisplayItem item = Items[e.Index] as GroupDisplayItem;

            e.Graphics.FillRectangle(new SolidBrush(BackColor), e.Bounds);

            // Image
            if (item.Image != null)
                {
                int x = e.Bounds.Left + 2 + 1;
                int y = (e.Bounds.Top + e.Bounds.Bottom - item.Image.Height + 1) / 2;

                e.Graphics.DrawImage(item.Image, x, y);
                offset += item.Image.Width + 5;
                }

            // Line
                {
                int middle = (e.Bounds.Top + e.Bounds.Bottom) / 2;
                // Display name
                Rectangle r = new Rectangle(offset, e.Bounds.Top,
                                            e.Bounds.Right - offset - (m_imageButtons.ImageSize.Width + 4),
                                            e.Bounds.Height);
                DrawText(e.Graphics, r, item.ToString(), SystemColors.GrayText, item.CanFilter);
                // The rule starts where the measured full name ends and is drawn only if room
                // remains before the expander gap.
                offset += TextRenderer.MeasureText(item.ToString(), Font).Width;
                int right = e.Bounds.Right - (m_imageButtons.ImageSize.Width + CX_EXPANDER_LEFT + CX_EXPANDER_RIGHT);
                if (offset < right)
                    e.Graphics.DrawLine(new Pen(SystemColors.ControlLight), offset, middle, right, middle);
                // Expander
                int expanderState = item.Expanded ? IMAGE_COLLAPSE : IMAGE_EXPAND;
                if (e.Index == m_hoverIndex)
                    ++expanderState;

                m_imageButtons.Draw(e.Graphics,
                                    e.Bounds.Right - m_imageButtons.ImageSize.Width - CX_EXPANDER_RIGHT,
                                    (e.Bounds.Top + e.Bounds.Bottom - m_imageButtons.ImageSize.Height + 1) / 2, expanderState);
                }
            }
        /// <summary>
        /// Draws text, highlighting the part that matches the match text.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="bounds"></param>
        /// <param name="text"></param>
        /// <param name="textColor"></param>
        /// <param name="showMatchingText"></param>
        private void DrawText(System.Drawing.Graphics graphics, Rectangle bounds, string text, System.Drawing.Color textColor, bool showMatchingText)
            {
            // Text is drawn as up to two ranges: a prefix as long as MatchText, capped at the text
            // length, and the rest. When MatchText is empty or the item does not show matching,
            // the prefix is the whole text. Only the length of MatchText is used; its characters
            // are not compared here. E.g. MatchText "ab" on "Table" draws "Ta" in MatchColor and
            // "ble" in textColor.
            int match = text.Length;
            if (MatchText.Length > 0 && showMatchingText)
                match = Math.Min(MatchText.Length, text.Length);

            List<CharacterRange> characterRange = new List<CharacterRange>();
            characterRange.Add(new CharacterRange(0, match));
            if (text.Length > match)
                characterRange.Add(new CharacterRange(match, text.Length - match));
            m_format.SetMeasurableCharacterRanges(characterRange.ToArray());

            //Measure the width of the text, to determine where to place the DrawString method
            Region[] rr = graphics.MeasureCharacterRanges(text, Font, bounds, m_format);
            // MeasureCharacterRanges returns one region per range set on m_format, so rr[1] exists
            // only when the second range was added.
            RectangleF bb = rr[0].GetBounds(graphics);
            // Keeps the measured start of the prefix but widens the box to the full bounds size.
            bb = new RectangleF(bb.Location, bounds.Size);

            string sNonMatching = text.Substring(0, match);
            graphics.DrawString(sNonMatching, this.Font, ((MatchText.Length > 0 && MatchingEnabled && showMatchingText != false)) ? new SolidBrush(MatchColor) : new SolidBrush(textColor), bb, m_format);

            if (text.Length > match)
                {
                sNonMatching = text.Substring(match, text.Length - match);
                bb = rr[1].GetBounds(graphics);
                // The remainder starts at its measured left edge and extends to the right edge of
                // bounds.
                bb = new RectangleF(bb.Left, bb.Top, bounds.Right - bb.X, bb.Height);
                graphics.DrawString(sNonMatching, this.Font, new SolidBrush(textColor), bb, m_format);
                }
            }

        /// <summary>
        /// Draws an item of a group.
        /// </summary>
        /// <param name="e"></param>
        private void DrawSubItem(System.Windows.Forms.DrawItemEventArgs e)
            {
            // Child row: when selected, the inset area gets the gradient and border; then the
            // optional image and the name in ForeColor are drawn to the right of the indent.
            if (Items.Count <= e.Index)
                return;

            int offset = 0;
            GroupDisplayItem item = Items[e.Index] as GroupDisplayItem;

            Rectangle rInner = new Rectangle(e.Bounds.Left + CX_INDENT_LEFT, e.Bounds.Top, e.Bounds.Right - CX_INDENT_LEFT - CX_INDENT_RIGHT, e.Bounds.Height);

            e.Graphics.FillRectangle(new SolidBrush(BackColor), e.Bounds);

            if ((e.State & System.Windows.Forms.DrawItemState.Selected) == System.Windows.Forms.DrawItemState.Selected)
                {
                using (LinearGradientBrush b = new LinearGradientBrush(rInner, m_color1, m_color2, LinearGradientMode.Vertical))
                    {
                    e.Graphics.FillRectangle(b, rInner);
                    }
                e.Graphics.DrawRectangle(new Pen(m_border), rInner.Left, rInner.Top, rInner.Width - 1, rInner.Height - 1);
                }

            offset = rInner.Left;

            // Image
            if (item.Image != null)
                {
                int x = e.Bounds.Left + CX_INDENT_LEFT + 1 + 2;
                int y = (e.Bounds.Top + e.Bounds.Bottom - item.Image.Height + 1) / 2;

                e.Graphics.DrawImage(item.Image, x, y);
                offset += item.Image.Width + 5;
                }

            // Display name
            offset += 2;
            Rectangle r = new Rectangle(offset, e.Bounds.Top,
                                        e.Bounds.Width - offset - CX_INDENT_RIGHT, e.Bounds.Height);
            DrawText(e.Graphics, r, item.ToString(), this.ForeColor, item.CanFilter);
            }

        /// <summary>
        /// Walks back from index to the nearest non-header row and returns index unchanged when
        /// there is none, so Up at the first selectable row leaves the selection in place.
        /// </summary>
        private int GetPreviousItem(int index)
            {
            for (int i = index - 1; i >= 0; --i)
                {
                if (!IsGroup(i))
                    return i;
                }
            return index;
            }

        /// <summary>
        /// Starts a full page back, then walks further back past headers; if that start is below
        /// zero the loop never runs, e.g. index 3 with 5 visible rows starts at -2 and the
        /// selection stays at 3.
        /// </summary>
        private int GetPreviousPageItem(int index)
            {
            int visibleCount = GetVisibleCount();
            for (int i = index - visibleCount; i >= 0; --i)
                {
                if (!IsGroup(i))
                    return i;
                }
            return index;
            }

        private int GetNextItem(int index)
            {
            // With no selection, index -1, the search starts at row 0.
            for (int i = index + 1; i < Items.Count; ++i)
                {
                if (!IsGroup(i))
                    return i;
                }
            return index;
            }

        private int GetNextPageItem(int index)
            {
            int visibleCount = GetVisibleCount();
            // Jumps a page ahead, then moves forward past headers; if that lands past the end the
            // selection stays, e.g. index 8 with 5 visible rows in 10 items. With no selection it
            // falls back to the first selectable row.
            for (int i = index + visibleCount; i < Items.Count; ++i)
                {
                if (!IsGroup(i))
                    return i;
                }
            if (index == -1)
                index = GetNextItem(index);
            return index;
            }

        #endregion
        }
    }
