using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// A UserControl with a definable border color.
    /// </summary>
    /// <remarks>
    /// This class was created instead of using the .NET 2.0 'new' property called 'BorderColor', because
    /// there were still bugs, non-flicker-free painting, and limits to the pixel width of the border.
    /// This class will never flicker.
    /// </remarks>
    public class BorderControl : UserControl
        {
        /// <summary>
        /// Creates a new BorderControl class.
        /// </summary>
        public BorderControl()
            {
            // The built-in border is switched off so that the one-pixel border painted in the
            // non-client area is the only border.
            this.BorderStyle = BorderStyle.None;
            }

        private Color m_borderColor = SystemColors.ControlDark;

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        [BrowsableAttribute(true)]
        public Color BorderColor
            {
            get
                {
                return m_borderColor;
                }
            set
                {
                m_borderColor = value;
                }
            }

        #region Overrides

        /// <summary>
        /// Overrides a message for this Windows.Forms.UserControl instance.
        /// </summary>
        /// <param name="e">An EventArgs that contains the data.</param>
        protected override void OnResize(EventArgs e)
            {
            // The frame is recalculated on every resize, because WM_NCPAINT draws at the full
            // window size and an old border would otherwise remain.
            InvalidateNC();

            base.OnResize(e);
            }

        /// <summary>
        /// Override the WndProc to handle all border messages.
        /// </summary>
        /// <param name="m">The Message that was sent.</param>
        protected override void WndProc(ref Message m)
            {
            switch (m.Msg)
                {
                // Handled here and then still passed to base.WndProc, so the default processing
                // runs on the rectangle already shrunk by one pixel.
                case NativeMethods.WM_NCCALCSIZE:
                    this.WmNCCalcSize(ref m);
                    break;

                case NativeMethods.WM_NCPAINT:
                    // The window DC includes the non-client area, and that is needed to draw
                    // outside the client rectangle.
                    IntPtr hDC = NativeMethods.GetWindowDC(m.HWnd);
                    if (hDC != IntPtr.Zero)
                        {
                        Graphics g = Graphics.FromHdc(hDC);
                        try
                            {
                            this.PaintNonClientArea(g);
                            }
                        finally
                            {
                            if (g != null)
                                ((IDisposable)g).Dispose();
                            }
                        // The DC is released only after the Graphics has been disposed, because a
                        // Graphics built from an HDC must be let go before its DC.
                        NativeMethods.ReleaseDC(m.HWnd, hDC);
                        }

                    m.Result = IntPtr.Zero;
                    break;
                }

            base.WndProc(ref m);
            }
        #endregion

        #region Win32 Message Pumps

        private void WmNCCalcSize(ref Message m)
            {
            // With wParam FALSE, lParam points to a single RECT; with TRUE, it points to
            // NCCALCSIZE_PARAMS, and only the first (proposed) rectangle is changed.
            if (m.WParam == NativeMethods.FALSE)
                {
                NativeMethods.RECT rect = (NativeMethods.RECT)m.GetLParam(typeof(NativeMethods.RECT));
                Rectangle newArea = rect.Rect;
                RecalcNonClientArea(ref newArea);
                rect = NativeMethods.RECT.FromRectangle(newArea);
                // The changed rectangle is written back into the caller's memory, because Windows
                // reads the new client area from lParam.
                Marshal.StructureToPtr(rect, m.LParam, false);
                }
            else if (m.WParam == NativeMethods.TRUE)
                {
                NativeMethods.NCCALCSIZE_PARAMS arrParams = (NativeMethods.NCCALCSIZE_PARAMS)m.GetLParam(typeof(NativeMethods.NCCALCSIZE_PARAMS));
                Rectangle newArea = arrParams.rectProposed.Rect;
                RecalcNonClientArea(ref newArea);
                arrParams.rectProposed = NativeMethods.RECT.FromRectangle(newArea);
                Marshal.StructureToPtr(arrParams, m.LParam, false);
                }

            m.Result = IntPtr.Zero;
            }

        private void PaintNonClientArea(Graphics graphics)
            {
            // paint into this DC
            using (Pen pen = new Pen(m_borderColor))
                {
                // Width and Height include the non-client area, so the rectangle runs along the
                // outermost pixels; for a 100x50 control that is (0,0) to (99,49).
                graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
                }
            }

        #endregion

        #region Utility Functions

        /// <summary>
        /// The client area shrinks by one pixel on each side to leave room for the border; for
        /// example, 100x50 becomes 98x48 at (1,1). A size under 2 pixels would give a negative
        /// width.
        /// </summary>
        private void RecalcNonClientArea(ref Rectangle proposed)
            {
            // Re-Calculate the non-client area.
            proposed = new Rectangle(proposed.Left + 1,     // move over 1 pixel
                                     proposed.Top + 1,      // move down 1 pixel
                                     proposed.Width - 2,    // chop off 1 pixel from the right
                                     proposed.Height - 2    // chop off 1 pixel from the bottom
                                     );
            }

        private void InvalidateNC()
            {
            // SWP_DRAWFRAME (which is SWP_FRAMECHANGED) forces a new WM_NCCALCSIZE and a repaint
            // of the frame, while the NO* flags leave position, size and Z-order as they are.
            NativeMethods.SetWindowPos(this.Handle, IntPtr.Zero, 0, 0, 0, 0,
                NativeMethods.SWP_NOACTIVATE | NativeMethods.SWP_NOMOVE | NativeMethods.SWP_NOOWNERZORDER |
                NativeMethods.SWP_NOREPOSITION | NativeMethods.SWP_NOSIZE |
                NativeMethods.SWP_NOZORDER | NativeMethods.SWP_DRAWFRAME);
            }
        #endregion
        }
    }
