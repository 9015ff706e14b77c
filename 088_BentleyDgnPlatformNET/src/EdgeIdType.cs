namespace Bentley.DgnPlatformNET
    {
    #region enumerations
    /// <summary>
    /// Specifies possible edge ID types.
    /// </summary>
    public enum EdgeIdType
        {
        /// <summary>
        /// Facet set edge ID.
        /// </summary>
        FacetSet   = 0x000001,

        /// <summary>
        /// ACIS defined edge ID.
        /// </summary>
        ACIS      = 0x000002,

        /// <summary>
        /// Parasolid defined edge ID.
        /// </summary>
        ParaSolid  = 0x000000,

        /// <summary>
        /// Other edge IDs.
        /// </summary>
        Other      = 0x000063,
        }
    #endregion
    }
