using System.Drawing;
using System.IO;

namespace Bentley.DesignSync.Controls.Resources
    {
    /// <summary>
    /// The controls' icons and images. The art is not shipped: each one is a blank (transparent) 16x16 placeholder.
    /// </summary>
    internal static class Icons
        {
        private static Icon BlankIcon()
            {
            // An ICO file of one 16x16 32-bit image: header, directory entry, bitmap header, pixels, mask.
            MemoryStream s = new MemoryStream();
            BinaryWriter w = new BinaryWriter(s);
            w.Write((short)0); w.Write((short)1); w.Write((short)1);
            w.Write((byte)16); w.Write((byte)16); w.Write((byte)0); w.Write((byte)0);
            w.Write((short)1); w.Write((short)32); w.Write(40 + 16 * 16 * 4 + 16 * 4); w.Write(22);
            w.Write(40); w.Write(16); w.Write(32); w.Write((short)1); w.Write((short)32);
            w.Write(0); w.Write(16 * 16 * 4 + 16 * 4); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
            w.Write(new byte[16 * 16 * 4]);
            w.Write(new byte[16 * 4]);
            s.Position = 0;
            return new Icon(s);
            }

        private static Bitmap BlankBitmap() { return new Bitmap(16, 16); }

        internal static Icon accept { get { return BlankIcon(); } }
        internal static Icon added { get { return BlankIcon(); } }
        internal static Icon alwaysreject { get { return BlankIcon(); } }
        internal static Icon back { get { return BlankIcon(); } }
        internal static Icon browse { get { return BlankIcon(); } }
        internal static Icon categorization { get { return BlankIcon(); } }
        internal static Icon deleted1 { get { return BlankIcon(); } }
        internal static Icon DisplaySet { get { return BlankIcon(); } }
        internal static Icon ECFit { get { return BlankIcon(); } }
        internal static Icon ECHighlight { get { return BlankIcon(); } }
        internal static Icon ECIsolate { get { return BlankIcon(); } }
        internal static Icon Hierarchy { get { return BlankIcon(); } }
        internal static Icon home { get { return BlankIcon(); } }
        internal static Icon modifiedico { get { return BlankIcon(); } }
        internal static Icon PreviewChanges { get { return BlankIcon(); } }
        internal static Icon reject { get { return BlankIcon(); } }
        internal static Icon unchanged { get { return BlankIcon(); } }
        internal static Icon undecided { get { return BlankIcon(); } }
        internal static Bitmap arrow_down { get { return BlankBitmap(); } }
        internal static Bitmap Deleted { get { return BlankBitmap(); } }
        internal static Bitmap Modified { get { return BlankBitmap(); } }
        internal static Bitmap New { get { return BlankBitmap(); } }
        internal static Bitmap Program_Group { get { return BlankBitmap(); } }
        internal static Bitmap Settings { get { return BlankBitmap(); } }
        }
    }
