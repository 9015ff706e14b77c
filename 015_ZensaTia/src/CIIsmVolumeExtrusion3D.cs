/*
 * Wraps a Bentley ISM volume extrusion so it can be used through the ZensaTia geometry interfaces,
 * keeping the Bentley object in one field and forwarding each member to it. Read-only properties
 * pass through the extrusion's coordinate system, base shape, thickness and placement, wrapping
 * the object-valued ones and turning a null into null. Operations unwrap their argument with
 * GetInterface, call Bentley and rewrap any non-null result: extrusion-level ones as
 * CIIsmVolumeExtrusion3D, volume-level ones as CIIsmVolume3D and space-level ones as CIIsmSpace3D.
 */
using Bentley.Structural.Ism.Api_5_0;
using System.Runtime.InteropServices;
namespace ZensaTia
{
    /// <summary>
    /// Interop version of IIsmVolumeExtrusion3D
    /// </summary>
    [ComVisible(false)]
    public class CIIsmVolumeExtrusion3D : ITypeCast, IIsmVolumeExtrusion3D, IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        /// <summary>
        /// The wrapped Bentley extrusion. It is assigned only in the constructor, so all members of
        /// one wrapper read and transform the same object.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmVolumeExtrusion3D mIIsmVolumeExtrusion3D;
        /// <summary>
        /// Class constructors
        /// </summary>
        public CIIsmVolumeExtrusion3D(Bentley.Structural.Ism.Api_5_0.IIsmVolumeExtrusion3D IIsmVolumeExtrusion3D)
        {
            // The argument is not checked, so a null one surfaces as NullReferenceException on the
            // first member call instead of here.
            mIIsmVolumeExtrusion3D = IIsmVolumeExtrusion3D;
        }

        #region IIsmVolumeExtrusion3D Members

        /// <summary>
        /// Each read builds a new CIIsmCoordinateSystem3D, so two reads return two distinct wrapper
        /// objects around what Bentley returns.
        /// </summary>
        IIsmCoordinateSystem3D IIsmVolumeExtrusion3D.CoordinateSystem
        {
            get
            {
                // The Bentley property is read once for this test and again for the wrapper. A
                // null system gives null, not an empty wrapper.
                if (mIIsmVolumeExtrusion3D.CoordinateSystem == null)
                    return null;

                return new CIIsmCoordinateSystem3D(mIIsmVolumeExtrusion3D.CoordinateSystem);
            }
        }
        /// <summary>
        /// The two-dimensional shape being extruded is wrapped in CIIsmShape2D on every read, and a
        /// null shape is returned as null.
        /// </summary>
        IIsmShape2D IIsmVolumeExtrusion3D.BaseShape
        {
            get
            {
                if (mIIsmVolumeExtrusion3D.BaseShape == null)
                    return null;

                return new CIIsmShape2D(mIIsmVolumeExtrusion3D.BaseShape);
            }
        }
        /// <summary>
        /// Thickness is a public member rather than an explicit interface implementation, so it can
        /// be read directly on a CIIsmVolumeExtrusion3D reference. The double comes straight from
        /// Bentley with no conversion or range check.
        /// </summary>
        public double Thickness
        {
            get
            {
                return mIIsmVolumeExtrusion3D.Thickness;
            }
        }
        /// <summary>
        /// The Bentley placement enum value is returned unchanged.
        /// </summary>
        IsmExtrusionPlacement IIsmVolumeExtrusion3D.Placement
        {
            get
            {
                return mIIsmVolumeExtrusion3D.Placement;
            }
        }

        #endregion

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
            get
            {
                // The cast reads SpaceType through the Bentley space interface and returns
                // Bentley's value as is.
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeExtrusion3D).SpaceType;
            }
        }

        #endregion

        #region Interop only Supporting Methods

        /// <summary>
        /// Hidden from COM, this exposes the Bentley object typed as an extrusion, for .NET code
        /// needing that exact interface.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmVolumeExtrusion3D GetInterface()
        {
            return mIIsmVolumeExtrusion3D;
        }

        #endregion Interop only Supporting Methods



        /// <summary>
        /// Bentley's extrusion interface declares an Offset that returns an extrusion, so the moved
        /// result keeps its type and its extrusion properties. A null distance throws when it is
        /// unwrapped.
        /// </summary>
        IIsmVolumeExtrusion3D IIsmVolumeExtrusion3D.Offset(IIsmPoint3D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolumeExtrusion3D offsetResult = mIIsmVolumeExtrusion3D.Offset(distance.GetInterface());

            if (offsetResult == null)
                return null;

            return new CIIsmVolumeExtrusion3D(offsetResult);
        }

        /// <summary>
        /// The coordinate system is unwrapped, Bentley returns a converted extrusion, and that
        /// extrusion is wrapped again in this class, or null is returned for a null result.
        /// </summary>
        IIsmVolumeExtrusion3D IIsmVolumeExtrusion3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolumeExtrusion3D infolderCoordinatesResult = mIIsmVolumeExtrusion3D.InLocalCoordinates(coordinateSystem.GetInterface());

            if (infolderCoordinatesResult == null)
                return null;

            return new CIIsmVolumeExtrusion3D(infolderCoordinatesResult);
        }

        /// <summary>
        /// Mirrors InLocalCoordinates, converting toward the global system instead.
        /// </summary>
        IIsmVolumeExtrusion3D IIsmVolumeExtrusion3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolumeExtrusion3D infolderCoordinatesResult = mIIsmVolumeExtrusion3D.InGlobalCoordinates(coordinateSystem.GetInterface());

            if (infolderCoordinatesResult == null)
                return null;

            return new CIIsmVolumeExtrusion3D(infolderCoordinatesResult);
        }

        /// <summary>
        /// The cast to the Bentley volume interface picks the volume-level Intersection. The result
        /// is always wrapped as CIIsmVolume3D, even if Bentley returns an extrusion.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Intersection(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D intersectionResult  = 
                ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeExtrusion3D).Intersection(other.GetInterface());

            if (intersectionResult == null)
                return null;

            return new CIIsmVolume3D(intersectionResult);
        }

        /// <summary>
        /// Subtracts other from this extrusion and returns null when Bentley does.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Difference(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D differenceResult  = 
                ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeExtrusion3D).Difference(other.GetInterface());

            if (differenceResult == null)
                return null;

            return new CIIsmVolume3D(differenceResult);
        }

        /// <summary>
        /// The operand is unwrapped through IIsmVolume3D.GetInterface, so any volume wrapper works,
        /// including other extrusions and differences.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Union(IIsmVolume3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D unionResult  = 
                ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeExtrusion3D).Union(other.GetInterface());

            if (unionResult == null)
                return null;

            return new CIIsmVolume3D(unionResult);
        }

        /// <summary>
        /// This is the volume-level Offset, unlike the extrusion-level one above. Its result is a
        /// plain CIIsmVolume3D, so the base shape, thickness and placement are no longer reachable
        /// through it.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Offset(IIsmPoint3D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D offsetResult  = 
                ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeExtrusion3D).Offset(distance.GetInterface());

            if (offsetResult == null)
                return null;

            return new CIIsmVolume3D(offsetResult);
        }

        /// <summary>
        /// Volume-level coordinate conversion. The converted result loses the extrusion type in its
        /// wrapper.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D infolderCoordinatesResult  = 
                ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeExtrusion3D).InLocalCoordinates(coordinateSystem.GetInterface());

            if (infolderCoordinatesResult == null)
                return null;

            return new CIIsmVolume3D(infolderCoordinatesResult);
        }

        IIsmVolume3D IIsmVolume3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D infolderCoordinatesResult  = 
                ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeExtrusion3D).InGlobalCoordinates(coordinateSystem.GetInterface());

            if (infolderCoordinatesResult == null)
                return null;

            return new CIIsmVolume3D(infolderCoordinatesResult);
        }

        /// <summary>
        /// Space-level members call the Bentley space interface and wrap any non-null result in the
        /// general CIIsmSpace3D.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Intersection(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D intersectionResult =
                ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeExtrusion3D).Intersection(other.GetInterface());

            if (intersectionResult == null)
                return null;

            return new CIIsmSpace3D(intersectionResult);
        }
        IIsmSpace3D IIsmSpace3D.Difference(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D differenceResult =
                ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeExtrusion3D).Difference(other.GetInterface());

            if (differenceResult == null)
                return null;

            return new CIIsmSpace3D(differenceResult);
        }

        /// <summary>
        /// This Union takes any space, because other is unwrapped through IIsmSpace3D.GetInterface.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Union(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D unionResult =
                ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeExtrusion3D).Union(other.GetInterface());

            if (unionResult == null)
                return null;


            return new CIIsmSpace3D(unionResult);
        }

        IIsmSpace3D IIsmSpace3D.Offset(IIsmPoint3D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D offsetResult =
                ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeExtrusion3D).Offset(distance.GetInterface());

            if (offsetResult == null)
                return null;

            return new CIIsmSpace3D(offsetResult);
        }
        IIsmSpace3D IIsmSpace3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D infolderCoordinatesResult =
                ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeExtrusion3D).InLocalCoordinates(coordinateSystem.GetInterface());

            if (infolderCoordinatesResult == null)
                return null;

            return new CIIsmSpace3D(infolderCoordinatesResult);
        }

        IIsmSpace3D IIsmSpace3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D infolderCoordinatesResult =
                ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeExtrusion3D).InGlobalCoordinates(coordinateSystem.GetInterface());

            if (infolderCoordinatesResult == null)
                return null;

            return new CIIsmSpace3D(infolderCoordinatesResult);
        }

        #region IIsmGeometric3D Members

        // No additional methods added to IIsmGeometric3D

        #endregion

        #region IIsmGeometric Members

        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            // The comparison is delegated to Bentley on both unwrapped objects, with both
            // tolerances passed through unchanged.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmVolumeExtrusion3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }


        #endregion

        /// <summary>
        /// Each of these returns the same field with no cast, which compiles only because Bentley's
        /// extrusion interface converts implicitly to the requested base interface.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmVolume3D IIsmVolume3D.GetInterface()
        {
            return mIIsmVolumeExtrusion3D;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSpace3D IIsmSpace3D.GetInterface()
        {
            return mIIsmVolumeExtrusion3D;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D.GetInterface()
        {
            return mIIsmVolumeExtrusion3D;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
        {
            return mIIsmVolumeExtrusion3D;
        }

        /// <summary>
        /// Returns the wrapped Bentley extrusion typed only as object.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmVolumeExtrusion3D;
        }
    }
}
