/*
 * Declares three image enums: pixel-data layouts numbered 0 to 12, eight scan orientations, and
 * four origin corners. In each, the zero member is the default value of an unset field.
 */
using System.Windows.Forms;


namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Specifies the layout of image data.
    /// </summary>
    public enum ImageFormat
        {
        None = 0,
        BitMap = 1,
        RLEBitMap = 2,
        ByteMap = 3,
        GreyScale = 4,
        RGBSeparate = 5,
        RGB = 6,
        RGBA = 7,
        PackByte = 8,
        RLEByteMap = 9,
        BGRA = 10,
        RGBASeparate = 11,
        BGRSeparate = 12
        }

    /// <summary>
    /// Orientation of an Ingr image.
    /// </summary>
    public enum ImageIngrOrientation
        {
        UpperLeftVertical = 0,
        UpperRightVertical = 1,
        LowerLeftVertical = 2,
        LowerRightVertical = 3,
        /// <summary>
        /// Each horizontal value is its vertical counterpart plus 4; for example,
        /// UpperLeftHorizontal 4 = UpperLeftVertical 0 + 4.
        /// </summary>
        UpperLeftHorizontal = 4,
        UpperRightHorizontal = 5,
        LowerLeftHorizontal = 6,
        LowerRightHorizontal = 7
        }

    public enum ImageOriginOrientation
        {
        TopLeft = 0,
        TopRight = 1,
        LowerRight = 3,
        LowerLeft = 2
        }
    }
