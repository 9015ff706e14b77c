using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace Bentley.UI.Controls.Wpf
{
    /// <summary>
    /// A standard toolbar following Bentley's visual brand.
    /// </summary>
    [ComVisible(false)]
    public class BentleyToolBar : ToolBar {
        
        /// <summary>
        /// Constructs a new <see cref="BentleyToolBar"/>.
        /// </summary>
        public BentleyToolBar() {
            if (Resources == null) {
                Resources = new ResourceDictionary();
            }
            // The shared colours are merged here so the key below resolves from this toolbar.
            Resources.MergedDictionaries.Add(BentleyColorsResourceDictionary.SharedInstance);
            SnapsToDevicePixels = true;
            // This is a dynamic reference, so the background follows later changes to that brush.
            SetResourceReference(BackgroundProperty, BentleyColorsResourceDictionary.ToolBarBackgroundBrushKey);
        }
    }
}
