using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// COM view of a member that spans between supports. It owns loads, rebars and features, and
    /// the Add methods below create each of these with the id the caller supplies.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("DBFA6F18-52EB-4EC8-B91E-2F7312894AF3")]
    public interface IIsmSpanningMember : IIsmMember
    {
        /// <summary>
        /// Gets the kind of load resistance of this member.
        /// </summary>
        INullableIsmLoadResistance LoadResistance { get; }

        /// <summary>
        /// Gets the list of supports this member is to be represented by.
        /// </summary>
        IList_IIsmSupportMember_ RepresentedBySupports { get; }

        /// <summary>
        /// Gets the collection of loads of this object.
        /// </summary>
        IList_IIsmMemberLoad_ Loads { get; }

        /// <summary>
        /// Gets the collection of rebars of this object.
        /// </summary>
        IList_IIsmRebar_ Rebars { get; }

        /// <summary>
        /// Gets the features of this member.
        /// </summary>
        IList_IIsmFeature_ Features { get; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSpanningMember GetInterface();

        /// <summary>
        /// Each Add method creates a rebar of the named kind on this member under the given id and
        /// returns it.
        /// </summary>
        IIsmAreaSurfaceRebar AddAreaSurfaceRebar(string id);

        IIsmConcentratedSurfaceRebar AddConcentratedSurfaceRebar(string id);

        IIsmSpiralTieRebar AddSpiralTieRebar(string id);

        IIsmCircleTieRebar AddCircleTieRebar(string id);

        IIsmRectangleTieRebar AddRectangleTieRebar(string id);

        IIsmLappedTopRectangleTieRebar AddLappedTopRectangleTieRebar(string id);

        IIsmDiamondTieRebar AddDiamondTieRebar(string id);

        IIsmOpenUTieRebar AddOpenUTieRebar(string id);

        IIsmStraightPerpendicularRebar AddStraightPerpendicularRebar(string id);

        IIsmCustomPerpendicularRebar AddCustomPerpendicularRebar(string id);

        IIsmCircleParallelRebar AddCircleParallelRebar(string id);

        IIsmGridParallelRebar AddGridParallelRebar(string id);

        IIsmLayerParallelRebar AddLayerParallelRebar(string id);

        IIsmRectangleParallelRebar AddRectangleParallelRebar(string id);

        IIsmCustomParallelRebar AddCustomParallelRebar(string id);

        /// <summary>
        /// Creates a single bar, whose optional hooks are described by their direction angles.
        /// </summary>
        IIsmSingleRebar AddSingleRebar(string id);

        /// <summary>
        /// Adds a addition feature.
        /// </summary>
        /// <param name='id'>
        /// The id to give the added feature.
        /// </param>
        IIsmFeatureAddition AddFeatureAddition(string id);

        /// <summary>
        /// Adds a subtraction feature.
        /// </summary>
        /// <param name='id'>
        /// The id to give the added feature.
        /// </param>
        IIsmFeatureSubtraction AddFeatureSubtraction(string id);

        #endregion Methods
    }
}
