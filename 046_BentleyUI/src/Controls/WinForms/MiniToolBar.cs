using System;
using System.Linq;

using System.Windows.Forms;
using System.Drawing;
using Bentley.UI.Attributes;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// So-called "MiniToolBar" that exposes itself over other applications.
    /// It is designed to fade away from the user if not interacted with enough.
    /// </summary>
    [DialogInformationAttribute(SourceFile = "$Source: ui/Bentley.UI/Controls/WinForms/MiniToolBar/MiniToolbarForm.cs $", EnglishTitle = "MiniToolBar", Status = DialogInformationStatus.SystemDialog)]
    public class MiniToolBar : Form
        {
        #region constants

        /// <summary>
        /// Gap in pixels left between the cursor and the toolbar's bottom edge when it is first
        /// shown.
        /// </summary>
        private static int s_initialPosition = 11;
        /// <summary>
        /// Distances in pixels from the form's nearest border pixel. Until the pointer has been
        /// inside the form, it closes beyond 44 and is fully transparent from 22; once the pointer
        /// has entered, both limits double.
        /// </summary>
        private static int s_closeDistanceNoEnter = 44;
        private static int s_closeDistanceAfterEnter = 88;
        private static int s_transparencyDistanceNoEnter = 22;
        private static int s_transparencyDistanceAfterEnter = 44;

        #endregion

        #region instance field
        /// <summary>
        /// Set the first time the pointer is measured inside the form and never cleared, so the
        /// wider limits apply for the rest of the form's life.
        /// </summary>
        private bool m_mouseEntered = false;

        #endregion

        #region construction and display

        /// <summary>
        /// Performs any necessary form initializations.  May set size and position.
        /// </summary>
        public MiniToolBar(ToolStrip toolStrip)
            {
            toolStrip.Location = new Point(1, 0);
            Controls.Add(toolStrip);

            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;

            // designate the size for the form.
            this.ClientSize = new Size(toolStrip.Size.Width, toolStrip.Height - 1);
            }

        /// <summary>
        /// Shows the Mini-ToolBar
        /// </summary>
        /// <param name="window"></param>
        public void ShowToolBar( IWin32Window window )
            {
            StartPosition = FormStartPosition.Manual;
            // Puts the left edge at the cursor's X and the bottom edge s_initialPosition pixels
            // above the cursor, so the first measured distance is 11 and the form opens at opacity
            // 0.5.
            Location = new Point(Cursor.Position.X, Cursor.Position.Y - this.Height - s_initialPosition);
            // Opacity is set before Show so the form first appears at the faded level.
            SetOpacity(Cursor.Position);
            Show(window);

            // From here on, a pointer move, wheel turn, click or key reported by HookManager can
            // close the form.
            HookManager.MouseMove += new MouseEventHandler(HookManager_MouseMove);
            HookManager.MouseWheel += new MouseEventHandler(HookManager_MouseWheel);
            HookManager.MouseClick += new MouseEventHandler(HookManager_MouseClick);
            HookManager.KeyDown += new KeyEventHandler(HookManager_KeyDown);
            }

        /// <summary>
        /// Hide the Mini-ToolBar
        /// </summary>
        public void HideToolBar()
            {
            // Closing a form shown modelessly also disposes it, which detaches the HookManager
            // handlers below.
            this.Close();
            }

        /// <summary>
        /// Deterministic finalization of form.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
            {
            if (disposing)
                {
                // A new delegate for the same instance and method compares equal to the one added
                // in ShowToolBar, so this removes that subscription.
                HookManager.MouseMove -= new MouseEventHandler(HookManager_MouseMove);
                HookManager.MouseWheel -= new MouseEventHandler(HookManager_MouseWheel);
                HookManager.MouseClick -= new MouseEventHandler(HookManager_MouseClick);
                HookManager.KeyDown -= new KeyEventHandler(HookManager_KeyDown);
                }

            base.Dispose(disposing);
            }

        #endregion

        #region member methods
        /// <summary>
        /// The toolbar should not be activated.
        /// </summary>
        protected override bool ShowWithoutActivation
            {
            get { return true; }
            }

        /// <summary>
        /// Override this in order to not activate window.
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
            {
            // MA_NOACTIVATE keeps the current window active when the toolbar is clicked and
            // still delivers that mouse message. All other messages take the normal path.
            const int WM_MOUSEACTIVATE = 0x21, MA_NOACTIVATE = 0x0003;
            if (m.Msg == WM_MOUSEACTIVATE)
                {
                m.Result = (IntPtr)MA_NOACTIVATE;
                }
            else
                {
                base.WndProc(ref m);
                }
            }

        #endregion

        #region event handling methods

        /// <summary>
        /// Closes the mini-toolbar when a click happens outside of its bounds.
        /// </summary>
        /// <param name="e"></param>
        private void HookManager_MouseClick(object sender, MouseEventArgs e)
            {
            if (!Bounds.Contains(e.Location))
                Close();
            }

        /// <summary>
        /// Method describing what happens when mouse moves
        /// </summary>
        private void HookManager_MouseMove(object sender, MouseEventArgs e)
            {
            SetOpacity(e.Location);
            }

        /// <summary>
        /// Method describing what happens on Keyboard key down
        /// </summary>
        private void HookManager_KeyDown(object sender, KeyEventArgs e)
            {
            // Any key closes the toolbar. The key itself is not checked.
            this.Close();
            }

        /// <summary>
        /// Method describing what happens on mouse wheel move
        /// </summary>
        private void HookManager_MouseWheel(object sender, MouseEventArgs e)
            {
            this.Close();
            }

        #endregion

        #region calculation methods
        /// <summary>
        /// Lowers nearestDistance if this border pixel is closer. For example, from (0,0) to (3,4)
        /// the distance is 5.
        /// </summary>
        private static void DetermineNearestDistance(ref double nearestDistance, int xCoord, int yCoord, int toolBarX, int toolBarY)
            {
            double deltaX = toolBarX - xCoord;
            double deltaY = toolBarY - yCoord;
            double tempNearestDistance = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
            if (tempNearestDistance < nearestDistance)
                nearestDistance = tempNearestDistance;
            }

        /// <summary>
        /// Gets the nearest ToolBar distance
        /// </summary>
        private double GetNearestToolBarDistance(Point position)
            {
            // Starting value is above every close limit, so a point farther than this still closes
            // the form.
            double nearestDistance = 10000;
            Rectangle bounds = Bounds;
            // Rectangle.Contains excludes the Right and Bottom lines. A point on them reaches the
            // border scan and gets 0 from its own pixel.
            if (bounds.Contains(position)) // if we're contains the mouse position, the nearest distance is 0
                return 0;

            // Scans every border pixel: the left and right columns in full, then the top and
            // bottom rows without their corners, which the columns already covered. The work grows
            // with the perimeter on every pointer move.
            int xCoord;
            int yCoord;
            xCoord = bounds.Left;
            for (yCoord = bounds.Top; yCoord <= bounds.Bottom; yCoord++)
                DetermineNearestDistance(ref nearestDistance, position.X, position.Y, xCoord, yCoord);

            xCoord = bounds.Right;
            for (yCoord = bounds.Top; yCoord <= bounds.Bottom; yCoord++)
                DetermineNearestDistance(ref nearestDistance, position.X, position.Y, xCoord, yCoord);

            yCoord = bounds.Top;
            for (xCoord = bounds.Left + 1; xCoord <= bounds.Right - 1; xCoord++)
                DetermineNearestDistance(ref nearestDistance, position.X, position.Y, xCoord, yCoord);

            yCoord = bounds.Bottom;
            for (xCoord = bounds.Left + 1; xCoord <= bounds.Right - 1; xCoord++)
                DetermineNearestDistance(ref nearestDistance, position.X, position.Y, xCoord, yCoord);

            return nearestDistance;
            }

        /// <summary>
        /// Sets the Opacity of the Mini-ToolBar
        /// </summary>
        private void SetOpacity(Point position)
            {
            double nearestDistance = GetNearestToolBarDistance(position);
            // Only an exact 0 marks the pointer as having entered.
            if (0 == nearestDistance)          // if we passed over at any point in time (before we knew about having passed over)
                m_mouseEntered = true;

            if ((m_mouseEntered && nearestDistance > s_closeDistanceAfterEnter) ||
                (!m_mouseEntered && nearestDistance > s_closeDistanceNoEnter))
                {
                this.Close();
                // Returns right after Close so that Opacity is not set on a form that is being
                // disposed.
                return;
                }

            // Before entering, 11 px gives 1 - 11/22 = 0.5. Anything from 22 px up gives 0, yet
            // the form stays open until past 44. After entering, 22 px gives 0.5 and 44 px gives
            // 0.
            double divisor = m_mouseEntered ? s_transparencyDistanceAfterEnter : s_transparencyDistanceNoEnter;
            double opacity = nearestDistance / divisor;
            if (opacity > 1)
                {
                opacity = 1;
                }
            this.Opacity = 1 - opacity;
            }
        #endregion
        }
    }
