using Bentley.ECObjects.XML;

#pragma warning disable 1591

namespace Bentley.ECObjects.Units
    {
    //  IMPORTANT!!!!!  IMPORTANT!!!!!  IMPORTANT!!!!!  IMPORTANT!!!!!  IMPORTANT!!!!!  IMPORTANT!!!!!  IMPORTANT!!!!!  IMPORTANT!!!!!
    //  If you need to add elements, create new enums.  To add additional UnitsPersistenceType items, create a new enum, e.g., UnitsPersistenceType2.  
    //  If you need to add additional UnitsDefinitionUseVersion items, create a new enum, e.g., UnitsDefinitionUseVersion2.  Apparently, the reason for having different names for
    //  the Comunitor and non-Comunitor enums is to avoid two enums having the same name yet having different membership (or perhaps having different names at all for different element types).  
    //  This is necessary to allow us to call these enums without prefixing their names.
    #region ENUMS

    /// <summary>
    /// The element type of a Unit, KindOfQuantity or a Dimension.
    /// </summary>
    public enum UnitsElementType
        {
        /// <summary>
        /// Element is a EC Unit.
        /// </summary>
        Unit,
        /// <summary>
        /// Element is a KindOfQuantity.
        /// </summary>
        KindOfQuantity,
        /// <summary>
        /// Element is a Dimension.
        /// </summary>
        Dimension,
        }
    #endregion ENUMS
    }
