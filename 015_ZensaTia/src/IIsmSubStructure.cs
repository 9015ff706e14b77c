using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// COM view of a named grouping of objects. It is queried by type, and its coordinates can be
    /// transformed as a whole.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("FFA0CF9E-1BC6-455B-96D7-0C6155011E82")]
    public interface IIsmSubStructure : IIsmObject
    {
        /// <summary>
        /// Gets or sets all object unassociated objects.
        /// </summary>
        IList_IIsmObject_ Objects { get; set; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSubStructure GetInterface();

        /// <summary>
        /// Returns objects by type.
        /// </summary>
        /// <param name='ismType'>
        /// The object type to get the objects for.
        ///
        /// To query for all member types regardless of subtype supply IsmObjectType.Member
        /// </param>
        IList_IIsmObject_ GetObjects(INullableIsmObjectType ismType);

        /// <summary>
        /// Adds the object to this substructure.
        /// </summary>
        void AssignObject(IIsmObject ismObject);

        /// <summary>
        /// Removes the object from this substructure.
        /// </summary>
        void RemoveObject(IIsmObject ismObject);

        /// <summary>
        /// When includeChildren is true, the check also looks at the children of the object.
        /// </summary>
        bool IsObjectAssigned(IIsmObject ismObject, bool includeChildren);

        /// <summary>
        /// Sets ShadowId from a shadow object that matches by name, and returns whether one was
        /// found.
        /// </summary>
        bool CopyShadowIdByName();

        /// <summary>
        /// Converts the contents of this substructure in place from the given local system to
        /// global coordinates.
        /// </summary>
        void ToGlobalCoordinates(IIsmCoordinateSystem3D localCoordinateSystem);

        /// <summary>
        /// Converts the contents of this substructure in place from global coordinates into the
        /// given local system.
        /// </summary>
        void ToLocalCoordinates(IIsmCoordinateSystem3D localCoordinateSystem);

        #endregion Methods
    }
}
