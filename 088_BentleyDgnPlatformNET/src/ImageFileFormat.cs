/*
 * Declares the image file formats as named ints listed from 63 downward; together they cover every
 * value from 0 to 63 exactly once, plus -1.
 */
using System.Windows.Forms;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Specifies the format of an image file.
    /// </summary>
    public enum ImageFileFormat
        {
        AAIG = 63,
        AIG = 62,
        SPOTDIMAP = 61,
        XORA = 60,
        USGSSDTSDEM = 59,
        USGSDEM = 58,
        XWCS = 57,
        BSB = 56,
        VIRTUALEARTH = 55,
        PDF = 54,
        WMV = 53,
        XWMS = 52,
        ITIFF64 = 51,
        DTED = 50,
        NITF = 49,
        ERDASIMG = 48,
        WBMP = 47,
        DOQ = 46,
        LRD = 45,
        CRL = 44,
        MPF = 43,
        RGBCOMPRESSED = 42,
        JPEG2000 = 41,
        BIL = 40,
        EPX = 39,
        C31 = 38,
        C30 = 37,
        MULTICHANNEL = 36,
        TIFFINTGR = 35,
        ERMAPPER = 34,
        MRSID = 33,
        C29 = 32,
        ITIFF = 31,
        HMR = 30,
        GEOTIFF = 29,
        PNG = 28,
        PROCEDURE = 27,
        AVI = 26,
        PACKBYTE = 25,
        RLC = 24,
        INGR = 23,
        CALS = 22,
        FAX = 21,
        TG4 = 20,
        CIT = 19,
        JPEG = 18,
        COT = 17,
        BUMP = 16,
        FLC = 15,
        FLI = 14,
        RLE = 13,
        IMGRGB = 12,
        IMGMAPPED = 11,
        SUNRASTER = 10,
        BMP = 9,
        WPG = 8,
        GIF = 7,
        POSTSCRIPT = 6,
        PCX = 5,
        PICT = 4,
        TIFF = 3,
        TARGA = 2,
        /// <summary>
        /// RAWTIFF is 0, so default(ImageFileFormat) and any unset field read as RAWTIFF rather
        /// than UNKNOWN.
        /// </summary>
        RAWTIFF = 0,
        /// <summary>
        /// Declared after RAWTIFF even though its value is 1.
        /// </summary>
        RGB = 1,
        /// <summary>
        /// The only negative member; casting any int outside -1 to 63 gives a value with no name.
        /// </summary>
        UNKNOWN = -1,
        }
    }
