/*
 * Process-wide defaults for WinForms controls: a font that falls back to Control.DefaultFont while
 * none is set, and a DPI scale factor that starts at 1. Both are plain static fields with no
 * locking and no change notification.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms
    {
    public static class ControlDefaults
        {
        private static Font s_defaultFont;
        private static double s_dpiScaleFactor = 1; // Default

        public static Font Font
            {
            get
                {
                // Assigning null restores the fallback to Control.DefaultFont.
                if (s_defaultFont != null) return s_defaultFont;

                return Control.DefaultFont;
                }
            set
                {
                if (s_defaultFont != value)
                    {
                    s_defaultFont = value;
                    }
                }
            }

        public static double DpiScaleFactor
            {
            get
                {
                return s_dpiScaleFactor;
                }
            set
                {
                s_dpiScaleFactor = value;
                }
            }
        }
    }
