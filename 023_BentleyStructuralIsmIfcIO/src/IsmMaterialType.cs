namespace Bentley.Structural.Ism.IfcIO
    {
    /// <summary>
    /// Enum with values equal to ISM.StructuralMaterialTypes.  Needed to create Material Mapping Templates.
    /// </summary>
    internal enum IsmMaterialType
        {
        /// <summary>
        /// Declaration order sets the underlying values 0 to 5; reordering changes any stored or
        /// cast value.
        /// </summary>
        Concrete,
        Steel,
        Aluminum,
        Masonry,
        Timber,
        Other
        }
    }
