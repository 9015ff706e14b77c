using System;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// The values are not contiguous: 9 and 24 sit beside 0 to 2, so they cannot be checked as a
    /// range.
    /// </summary>
    public enum RasterElementType : int
    {

        /// <summary>
        /// No raster type
        /// </summary>
        None = 0,

        /// <summary>
        /// Bitmap raster
        /// </summary>
        BitmapRaster = 1,

        /// <summary>
        /// Byte data raster
        /// </summary>
        ByteDataRaster = 2,

        /// <summary>
        /// Binary RLE raster
        /// </summary>
        BinaryRleRaster = 9,

        /// <summary>
        /// Byte RLE raster
        /// </summary>
        ByteRleRaster = 24
    }
}
