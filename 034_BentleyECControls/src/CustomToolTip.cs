/*
 * Shows tooltip text with clickable links in a popup beside an owner control, and passes link
 * clicks on to subscribers. Show gives the text to the hosted CustomToolTipControl and asks it for
 * a laid-out size. It then picks a side and a width that fit the screen's working area and opens
 * the popup there. A mouse activation on the popup is turned into a link hit test on the content.
 * A link click raised by the content is raised again here with the popup as the sender.
 */
#pragma warning disable 1591
using System;
using System.Drawing;
using System.Windows.Forms;
using Bentley.UI.Controls.WinForms;

namespace Bentley.EC.Controls
    {
    public class CustomToolTip : Popup
        {
        public CustomToolTip () : base(new CustomToolTipControl())
            {
            AutoClose = false;
            FocusOnOpen = false;
            const PopupAnimations blendAnimation = PopupAnimations.Blend;
            HidingAnimation = blendAnimation;
            ShowingAnimation = blendAnimation;
            // Link_Click is subscribed once, here, so the content's link clicks are relayed for as
            // long as this popup exists.
            ToolTipControl.LinkClicked += Link_Click;
            }
        /// <summary>
        /// The fit checks use the owner's screen bounds, but the anchor point comes from the given
        /// rectangle. Example: the working area spans 0 to 1920, the owner spans 1500 to 1800 and
        /// the text is 300 wide. Since 1800 + 300 &gt; 1920 and 1500 - 300 &gt;= 0, the tip opens
        /// to the left at rectangle.Left. If the owner spans 50 to 1850 instead, no side has 100
        /// pixels free. The text is then laid out 1870 wide (1920 - 50) and opens below, at
        /// rectangle.Bottom.
        /// </summary>
        public void Show (String toolTip, Control owner, Rectangle rectangle)
            {
            ToolTipControl.ToolTipText = toolTip;
            Rectangle ownerRectangle = owner.Parent.RectangleToScreen(owner.Bounds);
            Rectangle screenBounds = Screen.FromControl(owner).WorkingArea;
            // Text is laid out against the full screen width first, so preferredSize is the widest
            // the tip would ever need.
            Size preferredSize = ToolTipControl.GetPreferredSize(screenBounds.Width);
            Point displayPoint = new Point(rectangle.Right, rectangle.Top);
            ToolStripDropDownDirection direction = ToolStripDropDownDirection.Right;
            if (ownerRectangle.Right + preferredSize.Width > screenBounds.Right)
                {
                if (ownerRectangle.Left - preferredSize.Width >= screenBounds.Left)
                    {
                    displayPoint = new Point(rectangle.Left, rectangle.Top);
                    direction = ToolStripDropDownDirection.Left;
                    }
                else if (ownerRectangle.Right + 100 < screenBounds.Right)
                    {
                    preferredSize = ToolTipControl.GetPreferredSize(screenBounds.Right - ownerRectangle.Right);
                    }
                else if (ownerRectangle.Left - 100 > screenBounds.Left)
                    {
                    displayPoint = new Point(rectangle.Left, rectangle.Top);
                    preferredSize = ToolTipControl.GetPreferredSize(ownerRectangle.Left - screenBounds.Left);
                    direction = ToolStripDropDownDirection.Left;
                    }
                else
                    {
                    displayPoint = new Point(rectangle.Left, rectangle.Bottom);
                    preferredSize = ToolTipControl.GetPreferredSize(screenBounds.Right - ownerRectangle.Left);
                    }
                }
            // This runs after the last GetPreferredSize call, so the content's stored link regions
            // match the size that is shown.
            Size = preferredSize;
            Show(owner, displayPoint, direction);
            }
        public void HideToolTip ()
            {
            Close();
            }
        /// <summary>
        /// For WM_MOUSEACTIVATE, the cursor position is mapped into content coordinates and tested
        /// for a link. The result 4 is the Win32 value MA_NOACTIVATEANDEAT, so the popup is not
        /// activated and the mouse message is discarded. Every other message goes to the base
        /// class.
        /// </summary>
        protected override void WndProc (ref Message m)
            {
            const int wmMouseactivate = 0x0021;
            switch (m.Msg)
                {
                case wmMouseactivate:
                    Point localPoint = ToolTipControl.PointToClient(Cursor.Position);
                    ToolTipControl.PerformClick(localPoint.X, localPoint.Y);
                    m.Result = (IntPtr) 4;
                    break;
                default:
                    base.WndProc(ref m);
                    break;
                }
            }
        protected void OnLinkClicked (LinkClickedEventArgs e)
            {
            if (LinkClicked != null)
                {
                LinkClicked(this, e);
                }
            }
        private void Link_Click (Object sender, LinkClickedEventArgs e)
            {
            OnLinkClicked(e);
            }
        private CustomToolTipControl ToolTipControl
            {
            get
                {
                return Content as CustomToolTipControl;
                }
            }
        /// <summary>
        /// Raised with the popup as the sender whenever the hosted content reports a clicked link.
        /// </summary>
        public event ToolTipLinkClickedEventHandler LinkClicked;
        }
    /// <summary>
    /// Carries the id attribute value of the anchor that was clicked.
    /// </summary>
    public class LinkClickedEventArgs : EventArgs
        {
        private readonly string mId;

        public LinkClickedEventArgs (string id)
            {
            mId = id;
            }

        public string Id
            {
            get
                {
                return mId;
                }
            }
        }
    }
#pragma warning restore 1591
