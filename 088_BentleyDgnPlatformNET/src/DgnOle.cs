using Bentley.Geometry;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
    /*=================================================================================**//**
    *
    * @bsiclass
    +===============+===============+===============+===============+===============+======*/
    public enum DgnOlePasteMethod : int
        {
        /// <summary>
        /// Zero means no paste method was chosen.
        /// </summary>
        None = 0,
        CornerPoints = 1,
        ObjectSize = 2, //!< An application causes Ole objects to be returned using the same object size as the source document.
        ObjectMinTextSize = 3,
        };

    /*=================================================================================**//**
    *
    * @bsiclass
    +===============+===============+===============+===============+===============+======*/
    public enum DgnOleStorageType : int
        {
        /// <summary>
        /// Zero means no storage type was set.
        /// </summary>
        None = 0,
        Linked = 1,
        Embedded = 2,
        Static = 3,
        };
    }
