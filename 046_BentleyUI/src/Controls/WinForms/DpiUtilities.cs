using System;
using System.Drawing;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// Scales sizes and positions laid out for 96 DPI by a DPI factor (1.0 at 96 DPI, 1.5 at 144 DPI).
    /// </summary>
    public class DpiUtilities
        {
        private readonly double m_dpiFactor;

        public DpiUtilities (double dpiFactor)
            {
            m_dpiFactor = dpiFactor;
            }

        public int DpiScaled (int value)
            {
            return (int) Math.Round (value * m_dpiFactor);
            }

        public Size DpiScaled (Size size)
            {
            return new Size (DpiScaled (size.Width), DpiScaled (size.Height));
            }

        public Point DpiScaled (Point point)
            {
            return new Point (DpiScaled (point.X), DpiScaled (point.Y));
            }
        }
    }
