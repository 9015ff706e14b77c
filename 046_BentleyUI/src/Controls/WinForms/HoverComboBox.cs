/*
 * Extends a combo box so that, while its item list is open, it works out which item is under the
 * mouse and raises a Hover event with that index and the cursor point. WndProc does the work on
 * intercepted messages. It turns the cursor's vertical offset below the edit area into a row
 * count, adds the list's vertical scroll position read through GetScrollInfo into a SCROLLINFO,
 * clamps the result and calls OnHover. OnHover may show a tooltip, using an item's IToolTip text
 * or, failing that, the item's own text when IsTextClipped finds it too wide, before passing the
 * arguments to Hover subscribers. Fields carried between messages (last scroll position,
 * Simple-style scroll offset, last hover point) let each message be compared with the ones before
 * it.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

#region Structs
internal static partial class Structs {
    #region SCROLLINFO
    /// <summary>
    /// Contains scroll bar parameters to be set by the SetScrollInfo function (or SBM_SETSCROLLINFO message), or retrieved by the GetScrollInfo function (or SBM_GETSCROLLINFO message). 
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SCROLLINFO {
        /// <summary>
        /// Size of the structure, in bytes. 
        /// </summary>
        public int cbSize;
        /// <summary>
        /// Scroll bar parameters.
        /// </summary>
        public uint fMask;
        /// <summary>
        /// Minimum scrolling position. The minimum scrolling position is the minimum value for the scroll bar position. 
        /// </summary>
        public int nMin;
        /// <summary>
        /// Maximum scrolling position. The maximum scrolling position is the maximum value for the scroll bar position. 
        /// </summary>
        public int nMax;
        /// <summary>
        /// Page size. A scroll bar uses this value to determine the appropriate size of the proportional thumb.
        /// </summary>
        public uint nPage;
        /// <summary>
        /// Position of the scroll box. 
        /// </summary>
        public int nPos;
        /// <summary>
        /// Immediate position of a scroll box that the user is dragging. 
        /// </summary>
        public int nTrackPos;
    };
    #endregion
}
#endregion

#region User32
internal partial class User32 {
    /// <summary>
    /// Gets the combo box Scrollbar info
    /// </summary>
    /// <param name="hwnd"></param>
    /// <param name="fnBar"></param>
    /// <param name="scrollInfo"></param>
    /// <returns></returns>
    [DllImport("User32.dll", CharSet = CharSet.Auto, PreserveSig = true)]
    public static extern int GetScrollInfo(System.IntPtr hwnd, int fnBar, ref Structs.SCROLLINFO scrollInfo);
}
#endregion

namespace Bentley.UI.Controls.WinForms
{
    #region HoverComboBox
    public class HoverComboBox : ComboBox
    {
        #region Private Properties
        /// <summary>
        /// Sign of the one-pixel cursor nudge in WndProc; it flips after each nudge, so consecutive
        /// nudges move the cursor back and forth instead of drifting.
        /// </summary>
        private int m_xFactor = -1;
        private const int SIF_TRACKPOS = 0x0010;
        private const int SIF_RANGE = 0x0001;
        private const int SIF_POS = 0x0004;
        private const int SIF_PAGE = 0x0002;
        /// <summary>
        /// The flags are separate bits, so their sum equals their bitwise OR (0x17) and asks
        /// GetScrollInfo for range, page, position and track position at once.
        /// </summary>
        private const int SIF_ALL = (SIF_RANGE + SIF_PAGE + SIF_POS + SIF_TRACKPOS);
        /// <summary>
        /// Working copy of the cursor's y offset into the list; WndProc reduces it one row at a
        /// time, so after the loop it holds only the offset within a single item.
        /// </summary>
        private int m_yPos;
        private int m_xPos;
        /// <summary>
        /// Scroll position seen on the previous intercepted message; a difference from the current
        /// one triggers the cursor nudge.
        /// </summary>
        private int m_scrollPos;
        /// <summary>
        /// Last track position read in Simple style, reused when a later GetScrollInfo call fails
        /// so the row index still accounts for scrolling.
        /// </summary>
        private int m_simpleOffset;
        private bool m_showToolTip;
        private ToolTip m_toolTip = new ToolTip();
        /// <summary>
        /// Point at which the tooltip block last ran; OnHover compares each new point with it.
        /// </summary>
        private Point m_lastMousePositionOnHover = new Point(0, 0);
        /// <summary>
        /// Set only while Show or Hide runs, so a nested OnHover reached during those calls skips
        /// the tooltip block.
        /// </summary>
        private bool m_alreadyDisplayingToolTip;
        #endregion

        #region Public Properties
        /// <summary>
        /// Defaults to false, leaving tooltips off; the Hover event is raised either way.
        /// </summary>
        public bool ShowToolTip
        {
            get
            {
                return m_showToolTip;
            }
            set
            {
                m_showToolTip = value;
            }
        }
        #endregion

        #region Constructor
        public HoverComboBox()
        {
        }
        #endregion

        #region Event Args
        /// <summary>
        /// Index is -1 when the list has no items, because WndProc clamps to Items.Count - 1;
        /// MousePosition is in the combo box's client coordinates.
        /// </summary>
        public class HoverEventArgs : EventArgs
        {
            private int m_itemIndex;
            private Point m_point;

            public HoverEventArgs(int index, Point point)
            {
                m_itemIndex = index;
                m_point = point;
            }

            public int Index
            {
                get { return m_itemIndex; }
            }

            public Point MousePosition
            {
                get { return m_point; }
            }
        }
        #endregion

        #region OnHover Event and Method
        public delegate void HoverEventHandler(object sender, HoverEventArgs e);
        public event HoverEventHandler Hover;

        /// <summary>
        /// Event and delegate to subscribe and handle
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnHover(HoverEventArgs e)
        {
            // True only when the mouse has moved since the last tooltip update, so repeated
            // messages at the same point do not re-show the tooltip.
            bool isMouseOverHoveredObject = (m_lastMousePositionOnHover.X != e.MousePosition.X || m_lastMousePositionOnHover.Y != e.MousePosition.Y);
            object item;
            string itemText;
            // An empty list yields index -1, which skips the tooltip block and goes straight to
            // raising Hover.
            if (ShowToolTip && e.Index >= 0)
            {
                item = Items[e.Index];
                itemText = item.ToString();
                if (isMouseOverHoveredObject && !m_alreadyDisplayingToolTip)
                {
                    m_alreadyDisplayingToolTip = true;
                    IToolTip iface = item as IToolTip;
                    // An item's own tooltip text wins; the plain item text is used only as a
                    // fallback when it would be cut off.
                    bool hasText = iface != null && !String.IsNullOrEmpty(iface.ToolTip);
                    if (hasText)
                    {
                        m_toolTip.Show(iface.ToolTip, this, e.MousePosition);
                    }
                    else
                    {
                        if (IsTextClipped(itemText))
                        {
                            m_toolTip.Show(itemText, this, e.MousePosition);
                        }
                        else
                        {
                            m_toolTip.Hide(this);
                        }
                    }
                    m_lastMousePositionOnHover.X = e.MousePosition.X;
                    m_lastMousePositionOnHover.Y = e.MousePosition.Y;
                    m_alreadyDisplayingToolTip = false;
                }
            }

            // Copying the delegate to a local means a subscriber removed between the null check
            // and the call cannot cause a null invocation.
            HoverEventHandler handler = Hover;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion

        #region WndProc
        protected override void WndProc(ref Message m)
        {
            // Capture WM_CTLCOLORLISTBOX and WM_SETCURSOR
            if (m.Msg == 0x0134 || m.Msg == 0x0020)
            {
                int itemIndexUnderMouse = 0;

                // Get XPOS and YPOS
                Point p = this.PointToClient(Cursor.Position);
                m_xPos = p.X;
                // In Simple style the list sits below the edit area at an offset of ItemHeight +
                // 10; otherwise the dropped list starts just below the control, hence Height + 1.
                if (DropDownStyle == ComboBoxStyle.Simple)
                {
                    m_yPos = p.Y - (ItemHeight + 10);
                }
                else
                {
                    m_yPos = p.Y - this.Size.Height - 1;
                }
                int originalYPos = m_yPos;
                // Repeated subtraction counts whole rows. Example: ItemHeight 15, control height
                // 21, cursor y 60 gives 60 - 21 - 1 = 38, then 23, then 8, so the row is 2. A
                // negative offset leaves the index at 0.
                while (Convert.ToDecimal(m_yPos) >= ItemHeight)
                {
                    m_yPos = m_yPos - ItemHeight;
                    itemIndexUnderMouse = itemIndexUnderMouse + 1;
                }

                // Get SCROLLPOS
                Structs.SCROLLINFO si = new Structs.SCROLLINFO();
                si.fMask = SIF_ALL;
                si.cbSize = Marshal.SizeOf(si);
                int r = 0;
                // Bar 1 is the vertical scroll bar of the window whose handle is in LParam, which
                // for WM_CTLCOLORLISTBOX is the list box; a nonzero result means si was filled.
                r = User32.GetScrollInfo(m.LParam, 1, ref si);
                if (r > 0)
                {
                    itemIndexUnderMouse = itemIndexUnderMouse + si.nTrackPos;
                    if (DropDownStyle == ComboBoxStyle.Simple)
                    {
                        m_simpleOffset = si.nTrackPos;
                    }
                }

                // Keep ItemNearMouse in Bounds
                if (DropDownStyle == ComboBoxStyle.Simple)
                {
                    if (r <= 0)
                    {
                        itemIndexUnderMouse = itemIndexUnderMouse + m_simpleOffset;
                    }
                    // Example: DropDownHeight 106 and ItemHeight 15 give 7 rows; with an offset of
                    // 3, an index above 10 becomes 9.
                    if (itemIndexUnderMouse > DropDownHeight / ItemHeight + m_simpleOffset)
                    {
                        itemIndexUnderMouse = DropDownHeight / ItemHeight + m_simpleOffset - 1;
                    }
                }

                // Fire Event
                if (m_xPos <= (this.Width - SystemInformation.VerticalScrollBarWidth) && m_xPos >= 1 && originalYPos >= 0)
                {
                    // Outside Simple style the offset must fall within nPage rows; if
                    // GetScrollInfo failed, nPage stays 0 and only an offset of exactly 0 passes.
                    if (originalYPos <= (ItemHeight * si.nPage) || DropDownStyle == ComboBoxStyle.Simple)
                    {
                        int currentItemIndex = (itemIndexUnderMouse > Items.Count - 1) ? Items.Count - 1 : itemIndexUnderMouse;
                        HoverEventArgs e = new HoverEventArgs(currentItemIndex, p);
                        OnHover(e);

                        // Send Fake Mousemove to trigger both for aero theme and Stubborn Scrollbar
                        if (m_scrollPos != si.nPos)
                        {
                            Point ps = Cursor.Position;
                            Cursor.Position = new Point(ps.X + m_xFactor, Cursor.Position.Y);
                            m_xFactor = m_xFactor * -1;
                        }
                    }
                }
                // Updated on every intercepted message, including ones that do not fire Hover, so
                // the next comparison uses the latest value.
                m_scrollPos = si.nPos;
            }
            // Every message still reaches the base handler, so the combo box's normal behavior is
            // kept.
            base.WndProc(ref m);
        }
        #endregion

        protected override void OnDropDownClosed(EventArgs e)
        {
            // Hides any tooltip left open, since OnHover only hides it while hovering an item that
            // does not need one.
            m_toolTip.Hide(this);
            base.OnDropDownClosed(e);
        }

        protected bool IsTextClipped(string text)
        {
            int scrollBarAdjust = 0;
            // When the items are taller in total than the drop-down, a vertical scroll bar
            // appears, and its width is taken from the space for text.
            int totalItemHeight = ItemHeight * Items.Count;
            if (totalItemHeight > DropDownHeight)
            {
                scrollBarAdjust = SystemInformation.VerticalScrollBarWidth;
            }
            int comboBoxWidth = Width - scrollBarAdjust;
            int textWidth = TextRenderer.MeasureText(text, Font).Width;
            // Example: 10 items of height 15 total 150, more than DropDownHeight 106, so a width
            // of 200 leaves 200 minus the scroll bar width; text measured wider than that counts
            // as clipped.
            return (textWidth > comboBoxWidth);
        }
    }
    #endregion
}
