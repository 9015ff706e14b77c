using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// COM view of one shear stud zone on a curve member. Member returns the parent, so the zone is
    /// reached through that member. Counts and sizes are nullable, with lengths in meters and
    /// strength in megapascals.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("60301612-FDBD-466E-B00A-079F0C02D357")]
    public interface IIsmShearStudZone : IIsmSubObject
    {
        /// <summary>
        /// Gets the index of this object.
        /// </summary>
        int Index { get; }

        /// <summary>
        /// Gets the member this object is assigned to.
        /// </summary>
        /// <remarks>
        /// This object builds a hierarchy of objects. You can access this property to get the parent member that
        /// this object is assigned to.
        /// </remarks>
        IIsmCurveMember Member { get; }

        /// <summary>
        /// Gets the number of Shear Studs in the zone.
        /// </summary>
        INullableInt StudCount { get; }

        /// <summary>
        /// Gets the Diameter of the Shear Studs in the zone.
        /// </summary>
        /// <remarks>
        /// Unit: Meter
        /// </remarks>
        INullableDouble StudDiameter { get; }

        /// <summary>
        /// Gets the Length of the Shear Studs in the zone.
        /// </summary>
        /// <remarks>
        /// Unit: Meter
        /// </remarks>
        INullableDouble StudLength { get; }

        /// <summary>
        /// Gets the Tensile Strength of the Shear Studs in the zone.
        /// </summary>
        /// <remarks>
        /// Unit: MegaPascal
        /// </remarks>
        INullableDouble StudTensileStrength { get; }

        /// <summary>
        /// Gets the Length of the zone.
        /// </summary>
        /// <remarks>
        /// Unit: Meter
        /// </remarks>
        INullableDouble ZoneLength { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmShearStudZone GetInterface();

        #endregion Methods
    }
}
