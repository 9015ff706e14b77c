using System;

namespace Bentley.DgnPlatformNET.FileIO
{
    [Flags]
    public enum CellPlacementOptions
    {
        /// <summary>
        /// Options are single bits and combine, e.g. CanBePlacedAsCell | CanBePlacedAsPointCell is
        /// 5.
        /// </summary>
        CanBePlacedAsPointCell = 1 << 2, //!< This cell can be placed as a PointCell.
        CanBePlacedAsAnnotationCell = 1 << 1, //!< This cell can be placed as an AnnotationCell (that is, using the AnnotationElementHandler).
        CanBePlacedAsCell = 1 << 0, //!< This cell can be placed using the CellHeaderElementHandler.

        None = 0
    };
}
