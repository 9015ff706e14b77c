/*
 * Defines raster compression settings: ratio presets for JPEG, ECW and JPEG 2000, and the full set
 * of compression type codes. JPEG ratios fall as compression strengthens, from 90 at minimum to 40
 * at high. ECW and JPEG 2000 ratios rise as compression strengthens.
 */
namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Compression ratios for JPEG compression.
    /// </summary>
    public enum CompressionRatio
        {
        None = 0,
        MinimumCompression = 90,
        LowCompression = 75,
        MediumCompression = 55,
        HighCompression = 40,
        }

    /// <summary>
    /// Compression ratios for ECW compression.
    /// </summary>
    public enum CompressionRatioECW
        {
        None = 0,
        MinimumCompression = 3,
        LowCompression = 10,
        MediumCompression = 17,
        HighCompression = 25,
        }

    /// <summary>
    /// Compression ratios for JPEG 2000 compression.
    /// </summary>
    public enum CompressionRatioJPeg2000
        {
        None = 0,
        LossLess = 1,
        MinimumCompression = 3,
        LowCompression = 19,
        MediumCompression = 35,
        HighCompression = 50,
        }

    /// <summary>
    /// Raster compression types.
    /// </summary>
    public enum CompressionType
        {
        /// <summary>
        /// Unknown (-99) and TiffNone (-1) are the only negative codes, and both differ from None
        /// (0).
        /// </summary>
        Unknown = -99,
        TiffNone = -1,
        None = 0,
        Default = 1,
        CCITTRLE = 2,
        CCITTFAX3 = 3,
        CCITTFAX4 = 4,
        LZW = 5,
        OJPEG = 6,
        JPEG = 7,
        BMPRLE8 = 8,
        BMPRLE4 = 9,
        GIFLZW = 10,
        /// <summary>
        /// JPEGHIGH through JPEGMIN reuse the CompressionRatio numbers (40, 55, 75, 90), so the two
        /// enums line up value for value.
        /// </summary>
        JPEGHIGH = 40,
        JPEGMED = 55,
        JPEGLOW = 75,
        JPEGMIN = 90,
        NEXT = 32766,
        CCITTRLEW = 32771,
        PACKBITS = 32773,
        THUNDERSCAN = 32809,
        PIXARFILM = 32908,
        DEFLATE = 32946,
        JBIG = 34661,
        /// <summary>
        /// The JPEG 2000 variants take consecutive codes 34712 to 34717, and the ECW variants take
        /// 34811 to 34815, in the order base, lossless or minimum, low, medium, high.
        /// </summary>
        JPEG2000 = 34712,
        JPEG2000LOSSLESS = 34713,
        JPEG2000MIN = 34714,
        JPEG2000LOW = 34715,
        JPEG2000MED = 34716,
        JPEG2000HIGH = 34717,
        ECW = 34811,
        ECWMIN = 34812,
        ECWLOW = 34813,
        ECWMED = 34814,
        ECWHIGH = 34815,
        RLE1 = 40000,
        RLE8 = 40001,
        ZLIB = 40002,
        FLASHPIX = 40003,
        TGARLE = 40213,
        LRD = 40214,
        FLIRLE8 = 40215,
        CRL8 = 40216,
        }
    }
