using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Surface force load defined at three indexed points, 0 to 2, each with a force, a moment and
    /// a reference point.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("0C2593D2-2A9E-4FDD-8BC8-8B5FED132007")]
    public interface IIsmSurfaceForceMemberLoad : IIsmForceMemberLoad
    {
        /// <summary>
        /// The numbered properties 0 to 2 give the same values as the indexed Force, Moment and
        /// ReferencePoint accessors.
        /// </summary>
        IIsmPoint3D Force0 { get; set; }

        IIsmPoint3D Force1 { get; set; }

        IIsmPoint3D Force2 { get; set; }

        IIsmPoint3D Moment0 { get; set; }

        IIsmPoint3D Moment1 { get; set; }

        IIsmPoint3D Moment2 { get; set; }

        IIsmPoint3D ReferencePoint0 { get; set; }

        IIsmPoint3D ReferencePoint1 { get; set; }

        IIsmPoint3D ReferencePoint2 { get; set; }

        /// <summary>
        /// Curve marking where on the surface the load is applied.
        /// </summary>
        IIsmCurve3D Location { get; set; }

        #region Methods

        /// <summary>
        /// Returns the matching .Net interface for this object implementation.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurfaceForceMemberLoad GetInterface();

        /// <summary>
        /// Gets the force vector for the given index.
        /// </summary>
        /// <param name='index'>
        /// The index for which to get the force vector.
        /// </param>
        IIsmPoint3D Force(int index);

        /// <summary>
        /// Index must be 0, 1 or 2.
        /// </summary>
        void SetForce(int index, IIsmPoint3D force);

        /// <summary>
        /// Sets the same force and moment at all three reference points.
        /// </summary>
        void SetUniformForceAndMoment(IIsmPoint3D force, IIsmPoint3D moment);

        /// <summary>
        /// True when the three forces and moments are all equal.
        /// </summary>
        bool IsUniformForceAndMoment();

        /// <summary>
        /// Gets the moment vector for the given load index.
        /// </summary>
        /// <param name='index'>
        /// The load index for which to get the moment vector.
        /// </param>
        IIsmPoint3D Moment(int index);

        /// <summary>
        /// Index must be 0, 1 or 2.
        /// </summary>
        void SetMoment(int index, IIsmPoint3D moment);

        /// <summary>
        /// Returns the reference point at index 0, 1 or 2.
        /// </summary>
        IIsmPoint3D ReferencePoint(int index);

        /// <summary>
        /// Moves the point without changing the loads.
        /// </summary>
        void SetReferencePoint(int index, IIsmPoint3D referencePoint);

        /// <summary>
        /// Replaces all three points and adjusts the loads to match; returns whether this
        /// succeeded.
        /// </summary>
        bool SetReferencePointsAndAdjustLoads(IIsmPoint3D newPoint0, IIsmPoint3D newPoint1, IIsmPoint3D newPoint2);

        /// <summary>
        /// Takes the reference points from a compatible shadow object and adjusts all loads;
        /// returns false when that cannot be done.
        /// </summary>
        bool CopyCompatibleShadowReferencePointsAndAdjustAll();

        #endregion Methods
    }
}
