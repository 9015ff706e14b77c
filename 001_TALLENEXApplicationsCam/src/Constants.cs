using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;

namespace TALLENEX.Applications.Cam
{
    /// <summary>
    /// Fixed values of the application.
    /// </summary>
    public static class Constants
    {
        public static class StruWalkerLicensing
        {
            /// <summary>
            /// Hash rounds used to derive the licence key's encryption key.
            /// </summary>
            public const int DefaultNumberOfHashes = 1000;
        }

        public static class UserInterface
        {
            public static readonly Color DefaultBlueFooterColour = Color.FromArgb(191, 219, 255);
            public static readonly Color DefaultBlackFooterColour = Color.FromArgb(83, 83, 83);
            public static readonly Color DefaultSilverFooterColour = Color.FromArgb(208, 212, 221);

            /// <summary>
            /// Room in pixels a ribbon text box keeps for its edit area beyond its caption.
            /// </summary>
            public const int DefaultComboBoxSize = 60;
        }
    }

    /// <summary>
    /// Window helpers.
    /// </summary>
    public static class FileOpener
    {
        /// <summary>
        /// Copies what the window shows into the device context, by painting the control and its
        /// visible children into it; false when the handle is not a control of this application.
        /// </summary>
        public static bool PrintWindow(IntPtr windowHandle, IntPtr deviceContext, uint flags)
        {
            Control control = Control.FromHandle(windowHandle);
            if (control == null)
                return false;
            using (Graphics graphics = Graphics.FromHdc(deviceContext))
                PaintInto(control, graphics);
            return true;
        }

        private static readonly MethodInfo PaintBackground = typeof(Control).GetMethod("OnPaintBackground", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly MethodInfo Paint = typeof(Control).GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic);

        private static void PaintInto(Control control, Graphics graphics)
        {
            PaintEventArgs args = new PaintEventArgs(graphics, new Rectangle(Point.Empty, control.Size));
            PaintBackground.Invoke(control, new object[] { args });
            Paint.Invoke(control, new object[] { args });
            for (int i = control.Controls.Count - 1; i >= 0; i--)
            {
                Control child = control.Controls[i];
                if (!child.Visible)
                    continue;
                GraphicsState state = graphics.Save();
                graphics.TranslateTransform(child.Left, child.Top);
                graphics.SetClip(new Rectangle(Point.Empty, child.Size));
                PaintInto(child, graphics);
                graphics.Restore(state);
            }
        }
    }
}
