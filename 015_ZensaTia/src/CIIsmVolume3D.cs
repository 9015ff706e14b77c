using Bentley.Structural.Ism.Api_5_0;
using System.Runtime.InteropServices;
namespace ZensaTia
{
    /// <summary>
    /// Interop version of IIsmVolume3D
    /// </summary>
    [ComVisible(false)]
    public class CIIsmVolume3D : ITypeCast, IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        /// <summary>
        /// The single wrapped ISM object. Every member of this class forwards to it, so it is the
        /// only state the wrapper holds.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmVolume3D mIIsmVolume3D;
        /// <summary>
        /// Class constructors
        /// </summary>
        public CIIsmVolume3D(Bentley.Structural.Ism.Api_5_0.IIsmVolume3D IIsmVolume3D)
        {
            // The reference is stored as given, with no null check. A null here only shows up as a
            // NullReferenceException on the first forwarded call.
            mIIsmVolume3D = IIsmVolume3D;
        }

        #region Interop only Supporting Methods

        /// <summary>
        /// ComVisible(false) keeps this accessor out of the COM type library. It exists so that
        /// other .NET wrappers can unwrap an operand before passing it back to the ISM API.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmVolume3D GetInterface()
        {
            // The same instance is returned, not a copy, so changes made through it affect the
            // object this wrapper exposes.
            return mIIsmVolume3D;
        }

        #endregion Interop only Supporting Methods

        #region IIsmSpace3D Members

        /// <summary>
        /// Gets the type of this object in the ISM hierarchy.
        /// </summary>
        /// <remarks>
        /// This method is necessary in COM because we cannot do casting between
        /// objects that are exposed in COM. So instead of C#'s:
        ///    IIsmSpace3D objectX = ...;
        ///    if (objectX is IIsmVolume3D)
        ///        DoSomething((IIsmVolume3D)objectX);
        /// we have to write:
        ///    IIsmSpace3D spaceX = ...;;
        ///    if (spaceX.SpaceType == IsmSpace3DType.Volume)
        ///        DoSomething((IIsmVolume3D)spaceX);
        /// </remarks>
        IsmSpace3DType IIsmSpace3D.SpaceType
        {
            // SpaceType is read from the wrapped object rather than fixed to Volume. A subtype
            // that the underlying API reports therefore reaches COM clients unchanged.
            get
            {
                // The cast selects the IIsmSpace3D view of the wrapped object, which is where
                // SpaceType is declared.
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolume3D).SpaceType;
            }
        }

        /// <summary>
        /// Returns a volume, resulting from the intersection between this volume and another space.
        /// </summary>
        /// <remarks>
        /// The intersection method supports any type of space as the second operand, but depending
        /// on the type of operand, the result may differ in type.
        /// When the second operand is a <see cref="IIsmPoint3D">point</see>, a <see cref="IIsmLine3D">line</see>,
        /// a <see cref="IIsmVolume3D">volume</see> or a <see cref="IIsmExtrudedSurface3D">volume extrusion</see>,
        /// the intersection is obviously a volume, or null if the intersection results in an empty volume.
        /// When the second opeand is a <see cref="IIsmSurface3D">surface</see> or is a <see cref="IIsmBoundedPlane3D">bounded plane</see>,
        /// the intersection will be a surface.
        /// When the second operand is a <see cref="IIsmUnboundedPlane3D">unbounded plane</see>, the method will return
        /// a <see cref="IIsmBoundedPlane3D">bounded plane</see>.
        /// When the second operand is a <see cref="IIsmVolumeUnion3D">volume union</see> or
        /// a <see cref="IIsmVolumeDifference3D">volume difference</see>, the intersection
        /// can be a volume, a surface, or an empty volume, depending on the components of the union or difference and
        /// on any of union are difference relationships that could eventually exist between these components.
        /// </remarks>
        /// <param name="other">The other operand</param>
        /// <returns>The intersection between this volume and the other space</returns>
        IIsmVolume3D IIsmVolume3D.Intersection(IIsmSpace3D other)
        {
            // The operand is unwrapped with GetInterface, so a null other throws
            // NullReferenceException here before the ISM call is made.
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D intersectionResult = mIIsmVolume3D.Intersection(other.GetInterface());

            // An empty intersection comes back as null. It is passed on as null rather than
            // wrapped, so callers must test for null and not for an empty wrapper.
            if (intersectionResult == null)
                return null;

            // The result is always wrapped as a plain CIIsmVolume3D, whatever concrete ISM type
            // was returned. COM clients can only tell the kind through SpaceType.
            return new CIIsmVolume3D(intersectionResult);
        }

        /// <summary>
        /// Returns a volume, resulting from the difference between this volume and another space, i.e.,
        /// the result of subtracting from this volume the other space.
        /// </summary>
        /// <remarks>
        /// The difference method supports any type of space as the second operand, but depending
        /// on the type of operand, the result may differ in type.
        /// When the second operand is a <see cref="IIsmPoint3D">point</see>, a <see cref="IIsmLine3D">line</see>,
        /// a <see cref="IIsmVolume3D">volume</see> or a <see cref="IIsmExtrudedSurface3D">volume extrusion</see>,
        /// the difference is obviously a volume, or null if the result is an empty volume.
        /// When the second opeand is a <see cref="IIsmSurface3D">surface</see> or is a <see cref="IIsmBoundedPlane3D">bounded plane</see>,
        /// the difference will be a surface.
        /// When the second operand is a <see cref="IIsmUnboundedPlane3D">unbounded plane</see>, the method will return
        /// a <see cref="IIsmBoundedPlane3D">bounded plane</see> or a composite of <see cref="IIsmBoundedPlane3D">bounded planes</see>.
        /// When the second operand is a <see cref="IIsmVolumeUnion3D">volume union</see> or
        /// a <see cref="IIsmVolumeDifference3D">volume difference</see>, the difference
        /// can be a volume, a surface, or an empty volume, depending on the components of the union or difference and
        /// on any of union or difference relationships that could eventually exist between these components.
        /// </remarks>
        /// <param name="other">The other operand</param>
        /// <returns>The result of subtracting the other space from this volume</returns>
        IIsmVolume3D IIsmVolume3D.Difference(IIsmSpace3D other)
        {
            // Unwrapping the operand means a null other throws NullReferenceException here instead
            // of reaching the ISM call.
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D differenceResult = mIIsmVolume3D.Difference(other.GetInterface());

            // A null result, meaning the subtraction left nothing, is returned as null, not as a
            // wrapped empty volume.
            if (differenceResult == null)
                return null;

            // The result is wrapped as a plain CIIsmVolume3D even when the ISM call returns a more
            // specific volume, such as a difference or an extrusion.
            return new CIIsmVolume3D(differenceResult);
        }

        /// <summary>
        /// Returns a new volume result from the union between this volume and another volume.
        /// <see cref="IIsmSpace3D">General spaces</see> and <see cref="IIsmGeometric3D">three-dimensional geometric entities</see>
        /// are not accepted as the second operand.
        /// </summary>
        /// <param name="other">The other operand</param>
        /// <returns>The result of the union operation in the form of a <see cref="IIsmVolume3D">ISM volume</see></returns>
        IIsmVolume3D IIsmVolume3D.Union(IIsmVolume3D other)
        {
            // Only volumes are accepted as the operand. A null other throws NullReferenceException
            // at the GetInterface call.
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D unionResult = mIIsmVolume3D.Union(other.GetInterface());

            // A null union result is passed through unchanged.
            if (unionResult == null)
                return null;

            // The union result is wrapped as a plain CIIsmVolume3D.
            return new CIIsmVolume3D(unionResult);
        }

        /// <summary>
        /// Returns a new volume resulting from applying an offset to this volume.
        /// </summary>
        /// <param name="distance">Offsets to be applied in each dimension</param>
        /// <returns>Volume resulting from applying to this volume the offset specified</returns>
        IIsmVolume3D IIsmVolume3D.Offset(IIsmPoint3D distance)
        {
            // The offset is given as a point, one component per axis. A null distance throws
            // NullReferenceException when it is unwrapped.
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D offsetResult = mIIsmVolume3D.Offset(distance.GetInterface());

            // A null result is returned as null, not wrapped.
            if (offsetResult == null)
                return null;

            // The offset result gets a new wrapper. This wrapper and its wrapped object are not
            // replaced.
            return new CIIsmVolume3D(offsetResult);
        }

        /// <summary>
        /// Returns a new volume that is equal to this volume but expressed in a coordinate system local to this volume.
        /// </summary>
        /// <remarks>
        /// Any <see cref="IIsmVolume3D">volume</see> in ISM is expressed in the global coordinate system of its owner <see cref="IIsmModel">model</see>.
        /// However, a volume can be expressed in a different coordinate system which is local to the volume.
        /// This local coordinate system must be a component of a <see cref="IIsmCompositeSystem">composite coordinate system</see>
        /// that is the coordinate system of the volume. For instance, every ISM volume has a coordinate system with the same definition
        /// and planar orientation as the global coordinate system of its owner model, but with the origin placed at some point in space.
        /// This is the local coordinate system that we are referring here.
        /// This method applies a conversion of coodinates, so that a new volume can be returned that is the same as this volume
        /// but expressed in the named local coordinate system.
        /// </remarks>
        /// <param name="coordinateSystem">Coordinate system local to this volume with respect to which the new volume must be expressed</param>
        /// <returns>A equal volume but expressed with respect to the local coordinate system</returns>
        IIsmVolume3D IIsmVolume3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            // The coordinate system is unwrapped before the call. A null argument throws
            // NullReferenceException here.
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D infolderCoordinatesResult = mIIsmVolume3D.InLocalCoordinates(coordinateSystem.GetInterface());

            // A null conversion result is passed back as null.
            if (infolderCoordinatesResult == null)
                return null;

            // The converted volume is wrapped as a plain CIIsmVolume3D.
            return new CIIsmVolume3D(infolderCoordinatesResult);
        }

        /// <summary>
        /// Returns a new volume that is equal to this volume but expressed in a coordinate system global to this volume.
        /// </summary>
        /// <remarks>
        /// Any <see cref="IIsmVolume3D">volume</see> in ISM is expressed in the global coordinate system of its owner <see cref="IIsmModel">model</see>.
        /// However, a volume can be expressed in a different global coordinate system which is global to the volume.
        /// This global coordinate system must be a component of a <see cref="IIsmCompositeSystem">composite coordinate system</see>
        /// that is the coordinate system of the volume. For instance, every ISM volume has a coordinate system with the same definition
        /// and parallel orientation as the global coordinate system of its owner model, but with the origin placed at some point in space.
        /// This is the coordinate system that we are referring here.
        /// This method applies a conversion of coodinates, so that a new volume can be returned that is the same as this volume
        /// but expressed in the named global coordinate system.
        /// </remarks>
        /// <param name="coordinateSystem">Coordinate system global to this volume with respect to which the new volume must be expressed</param>
        /// <returns>A equal volume but expressed with respect to the global system</returns>
        IIsmVolume3D IIsmVolume3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            // As with InLocalCoordinates, a null coordinate system throws NullReferenceException
            // at the unwrap.
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D infolderCoordinatesResult = mIIsmVolume3D.InGlobalCoordinates(coordinateSystem.GetInterface());

            // A null conversion result is passed back as null.
            if (infolderCoordinatesResult == null)
                return null;

            // The converted volume is wrapped as a plain CIIsmVolume3D.
            return new CIIsmVolume3D(infolderCoordinatesResult);
        }

        /// <summary>
        /// Returns a general space, resulting from the intersection between this space and another space.
        /// </summary>
        /// <remarks>
        /// The intersection method supports any type of space as the second operand, but depending
        /// on the type of operand, the result may differ in type.
        /// When the second operand is a <see cref="IIsmPoint3D">point</see>, a <see cref="IIsmLine3D">line</see>,
        /// a <see cref="IIsmVolume3D">volume</see> or a <see cref="IIsmExtrudedSurface3D">volume extrusion</see>,
        /// the intersection is obviously a volume, or an empty volume if the intersection results in an empty volume.
        /// When the second opeand is a <see cref="IIsmSurface3D">surface</see> or is a <see cref="IIsmBoundedPlane3D">bounded plane</see>,
        /// the intersection probably will be a surface, but the precise type depends on the eventual specializations made in the ISM.
        /// When the second operand is a <see cref="IIsmUnboundedPlane3D">unbounded plane</see>, the method will return
        /// a <see cref="IIsmBoundedPlane3D">bounded plane</see> or some specialization.
        /// When the second operand is a <see cref="IIsmVolumeUnion3D">volume union</see> or
        /// a <see cref="IIsmVolumeDifference3D">volume difference</see>, the intersection
        /// can be a volume, a surface, or an empty volume, depending on the components of the union or difference and
        /// on any of union are difference relationships that could eventually exist between these components.
        /// </remarks>
        /// <param name="other">The other operand</param>
        /// <returns>The intersection between this space and the other space</returns>
        IIsmSpace3D IIsmSpace3D.Intersection(IIsmSpace3D other)
        {
            // The cast makes the call go through the IIsmSpace3D member, so the result is typed as
            // a general space rather than a volume.
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D intersectionResult =
                ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolume3D).Intersection(other.GetInterface());

            // A null result is passed back as null.
            if (intersectionResult == null)
                return null;

            // The result is wrapped as CIIsmSpace3D, which is wider than the volume returned by
            // IIsmVolume3D.Intersection on this same object.
            return new CIIsmSpace3D(intersectionResult);
        }

        /// <summary>
        /// Returns a general space, resulting from the difference between this space and another space, i.e.,
        /// the result of subtracting from this space the other space.
        /// </summary>
        /// <remarks>
        /// The difference method supports any type of space as the second operand, but depending
        /// on the type of operand, the result may differ in type.
        /// When the second operand is a <see cref="IIsmPoint3D">point</see>, a <see cref="IIsmLine3D">line</see>,
        /// a <see cref="IIsmVolume3D">volume</see> or a <see cref="IIsmExtrudedSurface3D">volume extrusion</see>,
        /// the difference is obviously a volume, or an empty volume if the difference results in an empty volume.
        /// When the second opeand is a <see cref="IIsmSurface3D">surface</see> or is a <see cref="IIsmBoundedPlane3D">bounded plane</see>,
        /// the difference probably will be a surface, but the precise type depends on the eventual specializations made in the ISM.
        /// When the second operand is a <see cref="IIsmUnboundedPlane3D">unbounded plane</see>, the method will return
        /// a <see cref="IIsmBoundedPlane3D">bounded plane</see> or a composite of <see cref="IIsmBoundedPlane3D">bounded planes</see>.
        /// When the second operand is a <see cref="IIsmVolumeUnion3D">volume union</see> or
        /// a <see cref="IIsmVolumeDifference3D">volume difference</see>, the difference
        /// can be a volume, a surface, or an empty volume, depending on the components of the union or difference and
        /// on any of union or difference relationships that could eventually exist between these components.
        /// </remarks>
        /// <param name="other">The other operand</param>
        /// <returns>The result of subtracting the other space from this space</returns>
        IIsmSpace3D IIsmSpace3D.Difference(IIsmSpace3D other)
        {
            // The call is dispatched through IIsmSpace3D, giving a general space result.
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D differenceResult =
                ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolume3D).Difference(other.GetInterface());

            // A null result is passed back as null.
            if (differenceResult == null)
                return null;

            // The result is wrapped as CIIsmSpace3D.
            return new CIIsmSpace3D(differenceResult);
        }

        /// <summary>
        /// Returns a new space result from the union between this space and another space.
        /// </summary>
        /// <param name="other">The other operand</param>
        /// <returns>The result of the union operation in the form of a <see cref="IIsmSpace3D">ISM space</see></returns>
        IIsmSpace3D IIsmSpace3D.Union(IIsmSpace3D other)
        {
            // Unlike IIsmVolume3D.Union, this overload accepts any space as the operand.
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D unionResult =
                ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolume3D).Union(other.GetInterface());

            // A null result is passed back as null.
            if (unionResult == null)
                return null;

            // The result is wrapped as CIIsmSpace3D.
            return new CIIsmSpace3D(unionResult);
        }

        /// <summary>
        /// Returns a new space resulting from applying an offset to this space.
        /// </summary>
        /// <param name="distance">Offsets to be applied in each dimension</param>
        /// <returns>Space resulting from applying to this space the offset specified</returns>
        IIsmSpace3D IIsmSpace3D.Offset(IIsmPoint3D distance)
        {
            // This is the space-typed offset. A null distance throws NullReferenceException at the
            // unwrap.
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D offsetResult =
                ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolume3D).Offset(distance.GetInterface());

            // A null result is passed back as null.
            if (offsetResult == null)
                return null;

            // The result is wrapped as CIIsmSpace3D.
            return new CIIsmSpace3D(offsetResult);
        }

        /// <summary>
        /// Returns a new space that is equal to this space but expressed in a coordinate system local to this space.
        /// </summary>
        /// <remarks>
        /// Any <see cref="IIsmSpace3D">space</see> in ISM is expressed in the global coordinate system of its owner <see cref="IIsmModel">model</see>.
        /// However, a space can be expressed in a different coordinate system which is local to the space.
        /// This local coordinate system must be a component of a <see cref="IIsmCompositeSystem">composite coordinate system</see>
        /// that is the coordinate system of the space. For instance, every ISM space has a coordinate system with the same definition
        /// and planar orientation as the global coordinate system of its owner model, but with the origin placed at some point in space.
        /// This is the local coordinate system that we are referring here.
        /// This method applies a conversion of coodinates, so that a new space can be returned that is the same as this space
        /// but expressed in the named local coordinate system.
        /// </remarks>
        /// <param name="coordinateSystem">Coordinate system local to this space with respect to which the new space must be expressed</param>
        /// <returns>A equal space but expressed with respect to the local coordinate system</returns>
        IIsmSpace3D IIsmSpace3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            // The call is dispatched through IIsmSpace3D, so the result is a general space.
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D infolderCoordinatesResult =
                ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolume3D).InLocalCoordinates(coordinateSystem.GetInterface());

            // A null result is passed back as null.
            if (infolderCoordinatesResult == null)
                return null;

            // The result is wrapped as CIIsmSpace3D.
            return new CIIsmSpace3D(infolderCoordinatesResult);
        }

        /// <summary>
        /// Returns a new space that is equal to this space but expressed in a coordinate system global to this space.
        /// </summary>
        /// <remarks>
        /// Any <see cref="IIsmSpace3D">space</see> in ISM is expressed in the global coordinate system of its owner <see cref="IIsmModel">model</see>.
        /// However, a space can be expressed in a different global coordinate system which is global to the space.
        /// This global coordinate system must be a component of a <see cref="IIsmCompositeSystem">composite coordinate system</see>
        /// that is the coordinate system of the space. For instance, every ISM space has a coordinate system with the same definition
        /// and parallel orientation as the global coordinate system of its owner model, but with the origin placed at some point in space.
        /// This is the coordinate system that we are referring here.
        /// This method applies a conversion of coodinates, so that a new space can be returned that is the same as this space
        /// but expressed in the named global coordinate system.
        /// </remarks>
        /// <param name="coordinateSystem">Coordinate system global to this space with respect to which the new space must be expressed</param>
        /// <returns>A equal space but expressed with respect to the global system</returns>
        IIsmSpace3D IIsmSpace3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            // The call is dispatched through IIsmSpace3D, so the result is a general space.
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D infolderCoordinatesResult =
                ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolume3D).InGlobalCoordinates(coordinateSystem.GetInterface());

            // A null result is passed back as null.
            if (infolderCoordinatesResult == null)
                return null;

            // The result is wrapped as CIIsmSpace3D.
            return new CIIsmSpace3D(infolderCoordinatesResult);
        }
        #endregion

        #region IIsmGeometric3D Members

        // No additional methods added to IIsmGeometric3D

        #endregion

        #region IIsmGeometric Members

        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            // Both tolerances are passed through unchanged. The comparison is made between the
            // wrapped objects, so two wrappers around equal geometry compare equal. A null other
            // throws NullReferenceException.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmVolume3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }


        #endregion

        /// <summary>
        /// Each explicit GetInterface hands back the same wrapped object, typed for the interface
        /// being implemented. This lets any wrapper be unwrapped whatever static type it is held
        /// as.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSpace3D IIsmSpace3D.GetInterface()
        {
            return mIIsmVolume3D;
        }

        /// <summary>
        /// Returns the same wrapped object as the IIsmGeometric3D view.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D.GetInterface()
        {
            return mIIsmVolume3D;
        }

        /// <summary>
        /// Returns the same wrapped object as the IIsmGeometric view.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
        {
            return mIIsmVolume3D;
        }

        /// <summary>
        /// Untyped access for ITypeCast. It returns the wrapped object itself.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmVolume3D;
        }
    }
}
