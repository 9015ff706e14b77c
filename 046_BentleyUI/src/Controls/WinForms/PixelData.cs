using System.Runtime.InteropServices;

namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// One pixel of a locked Format32bppArgb bitmap, in its memory order: blue, green, red, alpha.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PixelData
        {
        public byte Blue;
        public byte Green;
        public byte Red;
        public byte Alpha;
        }
    }
