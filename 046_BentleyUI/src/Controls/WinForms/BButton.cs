using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// Drawn button.
    /// </summary>
    public class BButton : System.Windows.Forms.Button
    {
        #region Private Fields

        private System.Windows.Forms.ImageList m_BImageList;
        private bool m_drawBorder;
        private Point m_imageOffset;
        private bool m_bMouseDown;
        private bool m_bSelected;
        private bool m_bSelectable;

        #endregion
        /// <summary>
        /// Image list used to draw the button's image.
        /// </summary>
        public System.Windows.Forms.ImageList BImageList
        {
            get { return this.m_BImageList; }
            set { m_BImageList = value; }
        }

        /// <summary>
        /// Flag indicating if a border is drawn on the button.
        /// </summary>
        public bool DrawBorder
        {
            get { return this.m_drawBorder; }
            set { this.m_drawBorder = value; }
        }

        /// <summary>
        /// Flag enabling/disabling change of image in response to mouse events.
        /// </summary>
        public bool Selectable
        {
            get { return this.m_bSelectable; }
            set { this.m_bSelectable = value; }
        }

        /// <summary>
        /// Initializes a new instance of the BButton class.
        /// </summary>
        public BButton()
        {
            m_drawBorder = true;
            m_imageOffset = new Point(0, 0);
            // Fixed from CanSelect at construction. Later changes to CanSelect are not followed.
            m_bSelectable = this.CanSelect;
        }

        #region Overrides

        /// <summary>
        /// See <see cref="System.Windows.Forms.Control.OnMouseDown"/> for details.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // When not selectable, the base handler is skipped, so no MouseDown event is raised
            // and the pressed look is not shown.
            if (this.m_bSelectable)
            {
                m_bMouseDown = m_bSelected = true;

                base.OnMouseDown(e);
            }
        }

        /// <summary>
        /// See <see cref="System.Windows.Forms.Control.OnMouseUp"/> for details.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (this.m_bSelectable)
            {
                m_bMouseDown = m_bSelected = false;

                base.OnMouseUp(e);
            }
        }

        /// <summary>
        /// See <see cref="System.Windows.Forms.Control.OnMouseMove"/> for details.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (this.m_bSelectable)
            {
                // While held down, the pressed state follows whether the cursor is inside.
                // Dragging out shows the image unpressed.
                if (m_bMouseDown)
                    m_bSelected = this.ClientRectangle.Contains(new Point(e.X, e.Y));
            }

            base.OnMouseMove(e);
        }

        /// <summary>
        /// See <see cref="System.Windows.Forms.ButtonBase.WndProc"/> for details.
        /// </summary>
        [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message m)
        {
            // Check to see if the paint message has been sent
            if (m.Msg == 15 && m_BImageList != null)
            {
                // get a graphics object for our control
                Graphics g = this.CreateGraphics();

                // let the system know to go ahead and do the default control painting
                base.WndProc(ref m);

                // Fill in our default values
                // At this point we don't know what the button's image alignment is, 
                // so let's just assume the default value, a centered location
                Point corner = new Point(this.ClientRectangle.Left + (this.ClientRectangle.Width / 2),
                                         this.ClientRectangle.Top + (this.ClientRectangle.Height / 2));
                Rectangle rect;

                // figure out where it should really be placed by checking the actual image alignment
                switch (ImageAlign)
                {
                    case System.Drawing.ContentAlignment.BottomCenter:
                        // corner is the image's top-left. Example: a 40x30 client area and 16x16
                        // images give (20 - 8, 15 - 8) = (12, 7) for MiddleCenter.
                        corner = new Point(corner.X - m_BImageList.ImageSize.Width / 2,
                                           this.ClientRectangle.Bottom - m_BImageList.ImageSize.Height);
                        break;

                    case System.Drawing.ContentAlignment.BottomLeft:
                        corner = new Point(this.ClientRectangle.Left,
                                           this.ClientRectangle.Bottom - m_BImageList.ImageSize.Height);
                        break;

                    case System.Drawing.ContentAlignment.BottomRight:
                        corner = new Point(this.ClientRectangle.Right - m_BImageList.ImageSize.Width,
                                           this.ClientRectangle.Bottom - m_BImageList.ImageSize.Height);
                        break;

                    case System.Drawing.ContentAlignment.MiddleCenter:
                        corner = new Point(corner.X - m_BImageList.ImageSize.Width / 2,
                                           corner.Y - m_BImageList.ImageSize.Height / 2);
                        break;

                    case System.Drawing.ContentAlignment.MiddleLeft:
                        corner = new Point(this.ClientRectangle.Left,
                                           corner.Y - m_BImageList.ImageSize.Height / 2);
                        break;

                    case System.Drawing.ContentAlignment.MiddleRight:
                        corner = new Point(this.ClientRectangle.Right - m_BImageList.ImageSize.Width,
                                           corner.Y - m_BImageList.ImageSize.Height / 2);
                        break;

                    case System.Drawing.ContentAlignment.TopCenter:
                        corner = new Point(corner.X - m_BImageList.ImageSize.Width / 2,
                                            this.ClientRectangle.Top);
                        break;

                    case System.Drawing.ContentAlignment.TopLeft:
                        corner = new Point(this.ClientRectangle.Left,
                                           this.ClientRectangle.Top);
                        break;

                    case System.Drawing.ContentAlignment.TopRight:
                        corner = new Point(this.ClientRectangle.Right - m_BImageList.ImageSize.Width,
                                            this.ClientRectangle.Top);
                        break;
                }

                // While pressed with the cursor inside, the image shifts one pixel right and down
                // to look pushed in.
                if (m_bSelectable && m_bSelected)
                {
                    corner.X += 1;
                    corner.Y += 1;
                }

                if (m_drawBorder)
                    rect = new Rectangle(corner.X, corner.Y, m_BImageList.ImageSize.Width, m_BImageList.ImageSize.Height);
                else
                    rect = this.ClientRectangle;

                // Erase the area we want to draw into
                g.FillRectangle(new SolidBrush(Color.FromKnownColor(KnownColor.Control)), rect);

                // Draw the image into the button
                m_BImageList.Draw(g, corner.X, corner.Y, ImageIndex);
                g.Dispose();
            }
            else
            {
                // Allow the base class to go ahead and handle the message when anything
                // besides our custom message is received
                base.WndProc(ref m);
            }
        }

        #endregion
    }
}
