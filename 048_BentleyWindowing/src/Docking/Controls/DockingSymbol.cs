/*
 * Shows one docking-target icon as a borderless picture box. The constructor uses the target's
 * PureLocationType to pick one of five embedded bitmap names, loads it from this type's assembly
 * and sizes the box to fit. Zone and target are stored as given, and only the target is read back.
 */
using System.Windows.Forms;

namespace Bentley.Windowing.Docking.Controls
{
    public class DockingSymbol : PictureBox
    {
        private Zone _zone;
        private Target _target;

        public DockingSymbol (Zone zone, Target target)

        {
            _zone = zone;
            _target = target;

            string resourceName = null;

            // Location types other than the five listed leave resourceName null, so the box keeps
            // its default image, size and style.
            switch (PureLocationType)
            {
            case ZoneLocationType.LeftZone:
                resourceName = "DockingSymbolsLeftButton.bmp";
                break;

            case ZoneLocationType.RightZone:
                resourceName = "DockingSymbolsRightButton.bmp";
                break;

            case ZoneLocationType.TopZone:
                resourceName = "DockingSymbolsTopButton.bmp";
                break;

            case ZoneLocationType.BottomZone:
                resourceName = "DockingSymbolsBottomButton.bmp";
                break;

            case ZoneLocationType.TabZone:
                resourceName = "DockingSymbolsTabbedButton.bmp";
                break;
            }

            if (null != resourceName)
            {
                System.Reflection.Assembly assembly =
                            System.Reflection.Assembly.GetAssembly(this.GetType());

                // The manifest resource is looked up by the bare file name exactly as written in
                // each case above.
                System.IO.Stream imageStream =
                    assembly.GetManifestResourceStream(resourceName);

                Image = new System.Drawing.Bitmap(imageStream);

                // Adds a 3-pixel margin on each side, so a 25x25 bitmap gives a 31x31 box, with
                // the image centered by CenterImage.
                Size = new System.Drawing.Size(Image.Width + 6, Image.Height + 6);

                BorderStyle = BorderStyle.None;
                SizeMode = PictureBoxSizeMode.CenterImage;
            }
        }

        public ZoneLocationType PureLocationType
        {
            get { return _target.PureLocationType; }
        }

        public Target Target
        {
            get { return _target; }
        }
    }
}
