using System.Windows;
using System.Windows.Media;
using Bentley.UI.Drawing;

namespace Bentley.UI.Controls.Wpf
{
    /// <summary>
    /// The brand colours as WPF resources, shared by every WPF control that merges it. The brushes take
    /// their colours from the WinForms tool-strip colour table, so both kinds of tool bars match.
    /// </summary>
    public class BentleyColorsResourceDictionary : ResourceDictionary
    {
        private static BentleyColorsResourceDictionary s_sharedInstance;

        /// <summary>Key of the brush painted behind a BentleyToolBar.</summary>
        public static readonly ComponentResourceKey ToolBarBackgroundBrushKey =
            new ComponentResourceKey(typeof(BentleyColorsResourceDictionary), "ToolBarBackgroundBrush");

        /// <summary>The dictionary every control merges; created on first use.</summary>
        public static BentleyColorsResourceDictionary SharedInstance
        {
            get
            {
                if (null == s_sharedInstance)
                    s_sharedInstance = new BentleyColorsResourceDictionary();
                return s_sharedInstance;
            }
        }

        public BentleyColorsResourceDictionary()
        {
            System.Drawing.Color top = BentleyProfessionalColorTable.SharedInstance.ToolStripGradientBegin;
            System.Drawing.Color bottom = BentleyProfessionalColorTable.SharedInstance.ToolStripGradientEnd;
            LinearGradientBrush brush = new LinearGradientBrush(
                Color.FromArgb(top.A, top.R, top.G, top.B), Color.FromArgb(bottom.A, bottom.R, bottom.G, bottom.B), 90.0);
            brush.Freeze();
            this[ToolBarBackgroundBrushKey] = brush;
        }
    }
}
