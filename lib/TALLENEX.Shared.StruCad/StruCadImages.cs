using System.Drawing;

namespace TALLENEX.Shared.StruCad
{
    /// <summary>
    /// The shared images: the snap markers drawn at the cursor and the application button image.
    /// The art is not shipped; each marker is a plain outline drawn here.
    /// </summary>
    public static class StruCadImages
    {
        public static Bitmap SnapVertex16 { get { return Marker((g, p) => g.DrawRectangle(p, 3, 3, 9, 9)); } }
        public static Bitmap SnapNear16 { get { return Marker((g, p) => { g.DrawLine(p, 3, 3, 12, 12); g.DrawLine(p, 3, 12, 12, 3); }); } }
        public static Bitmap SnapMidpoint16 { get { return Marker((g, p) => g.DrawPolygon(p, new[] { new Point(8, 2), new Point(14, 13), new Point(2, 13) })); } }
        public static Bitmap SnapReference16 { get { return Marker((g, p) => { g.DrawLine(p, 8, 1, 8, 14); g.DrawLine(p, 1, 8, 14, 8); }); } }
        public static Bitmap SnapOrigin16 { get { return Marker((g, p) => g.DrawEllipse(p, 3, 3, 9, 9)); } }
        public static Bitmap STRUCNCROUND48 { get { return new Bitmap(48, 48); } }

        private static Bitmap Marker(System.Action<Graphics, Pen> draw)
        {
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Pen pen = new Pen(Color.DarkOrange, 2))
            {
                draw(graphics, pen);
            }

            return bitmap;
        }
    }
}
