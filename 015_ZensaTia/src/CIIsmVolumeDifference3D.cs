/*
 * Wraps a Bentley ISM volume-difference object so it can be used through the ZensaTia geometry
 * interfaces, and forwards every member to the wrapped instance held in one field. Each operation
 * unwraps its argument with GetInterface and calls the matching Bentley member. A null Bentley
 * result comes back as null; anything else is wrapped in a new wrapper. Difference-level
 * operations keep the difference type, volume-level ones return CIIsmVolume3D, and space-level
 * ones return CIIsmSpace3D. The several GetInterface members all hand out the same wrapped object,
 * which is how other wrappers unwrap this one when it is passed to them.
 */
using Bentley.Structural.Ism.Api_5_0;
using System.Runtime.InteropServices;
namespace ZensaTia
{
    /// <summary>
    /// Interop version of IIsmVolumeDifference3D
    /// </summary>
    [ComVisible(false)]
    public class CIIsmVolumeDifference3D : ITypeCast, IIsmVolumeDifference3D, IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        /// <summary>
        /// The wrapped Bentley object. It is set once in the constructor and never reassigned, so
        /// every member of this wrapper acts on the same instance.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmVolumeDifference3D mIIsmVolumeDifference3D;
        /// <summary>
        /// Class constructors
        /// </summary>
        public CIIsmVolumeDifference3D(Bentley.Structural.Ism.Api_5_0.IIsmVolumeDifference3D IIsmVolumeDifference3D)
        {
            // There is no null check, so a null argument is stored as is, and the first member
            // call on this wrapper then throws NullReferenceException.
            mIIsmVolumeDifference3D = IIsmVolumeDifference3D;
        }

        #region IIsmVolumeDifference3D Members

        /// <summary>
        /// The first operand is always exposed through the plain CIIsmVolume3D wrapper, so callers
        /// see only the IIsmVolume3D members, whatever the Bentley operand is.
        /// </summary>
        IIsmVolume3D IIsmVolumeDifference3D.FirstOperand
        {
            get
            {
                // The Bentley property is read twice, once here and once to build the wrapper. A
                // null operand yields null rather than a wrapper around null.
                if (mIIsmVolumeDifference3D.FirstOperand == null)
                    return null;

                return new CIIsmVolume3D(mIIsmVolumeDifference3D.FirstOperand);
            }
        }
        /// <summary>
        /// The second operand may be any space, not only a volume, so it is wrapped in the general
        /// CIIsmSpace3D wrapper.
        /// </summary>
        IIsmSpace3D IIsmVolumeDifference3D.SecondOperand
        {
            get
            {
                if (mIIsmVolumeDifference3D.SecondOperand == null)
                    return null;

                return new CIIsmSpace3D(mIIsmVolumeDifference3D.SecondOperand);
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
                // The cast reaches SpaceType through the Bentley space interface, and the enum
                // value Bentley reports is returned unchanged.
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeDifference3D).SpaceType;
            }
        }

        #endregion

        #region Interop only Supporting Methods

        /// <summary>
        /// Hidden from COM, this returns the Bentley object typed as a volume difference, for .NET
        /// code that needs that specific Bentley interface.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmVolumeDifference3D GetInterface()
        {
            return mIIsmVolumeDifference3D;
        }
        #endregion Interop only Supporting Methods


        /// <summary>
        /// Bentley's difference interface has its own Offset that returns a difference, so the
        /// result keeps its type and is wrapped in a new CIIsmVolumeDifference3D. The distance is
        /// unwrapped first, so passing null throws NullReferenceException before Bentley is called.
        /// </summary>
        IIsmVolumeDifference3D IIsmVolumeDifference3D.Offset(IIsmPoint3D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolumeDifference3D offsetResult = mIIsmVolumeDifference3D.Offset(distance.GetInterface());

            if (offsetResult == null)
                return null;

            return new CIIsmVolumeDifference3D(offsetResult);
        }

        /// <summary>
        /// The coordinate system is unwrapped, Bentley converts the whole difference, and the
        /// converted difference is wrapped again, or null is passed back when Bentley returns null.
        /// </summary>
        IIsmVolumeDifference3D IIsmVolumeDifference3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolumeDifference3D infolderCoordinatesResult = mIIsmVolumeDifference3D.InLocalCoordinates(coordinateSystem.GetInterface());

            if (infolderCoordinatesResult == null)
                return null;

            return new CIIsmVolumeDifference3D(infolderCoordinatesResult);
        }

        /// <summary>
        /// Same steps as InLocalCoordinates, but Bentley converts toward the global system.
        /// </summary>
        IIsmVolumeDifference3D IIsmVolumeDifference3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolumeDifference3D infolderCoordinatesResult = mIIsmVolumeDifference3D.InGlobalCoordinates(coordinateSystem.GetInterface());

            if (infolderCoordinatesResult == null)
                return null;

            return new CIIsmVolumeDifference3D(infolderCoordinatesResult);
        }

        /// <summary>
        /// Casting to the Bentley volume interface selects its Intersection, so the result is typed
        /// as a volume. It is always rewrapped as a plain CIIsmVolume3D, even when Bentley returns
        /// a more specific volume.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Intersection(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D intersectionResult  = 
                ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeDifference3D).Intersection(other.GetInterface());

            if (intersectionResult == null)
                return null;

            return new CIIsmVolume3D(intersectionResult);
        }

        /// <summary>
        /// Subtracts other from this difference. A null from Bentley becomes null here rather than
        /// an empty wrapper.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Difference(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D differenceResult  = 
                ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeDifference3D).Difference(other.GetInterface());

            if (differenceResult == null)
                return null;

            return new CIIsmVolume3D(differenceResult);
        }

        /// <summary>
        /// Only volumes are accepted. The other operand is unwrapped through its
        /// IIsmVolume3D.GetInterface, so any wrapper implementing that interface can be passed,
        /// including this class.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Union(IIsmVolume3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D unionResult  = 
                ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeDifference3D).Union(other.GetInterface());

            if (unionResult == null)
                return null;

            return new CIIsmVolume3D(unionResult);
        }

        /// <summary>
        /// Unlike the difference-level Offset above, the cast routes to Bentley's volume-level
        /// Offset, and the result is wrapped as a plain volume. A caller holding this object as
        /// IIsmVolume3D therefore gets back no difference-specific members.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Offset(IIsmPoint3D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D offsetResult  = 
                ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeDifference3D).Offset(distance.GetInterface());

            if (offsetResult == null)
                return null;

            return new CIIsmVolume3D(offsetResult);
        }

        /// <summary>
        /// This is the volume-level counterpart of the difference-level conversion, and its result
        /// is wrapped as CIIsmVolume3D.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D infolderCoordinatesResult  = 
                ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeDifference3D).InLocalCoordinates(coordinateSystem.GetInterface());

            if (infolderCoordinatesResult == null)
                return null;

            return new CIIsmVolume3D(infolderCoordinatesResult);
        }

        IIsmVolume3D IIsmVolume3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D infolderCoordinatesResult  = 
                ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeDifference3D).InGlobalCoordinates(coordinateSystem.GetInterface());

            if (infolderCoordinatesResult == null)
                return null;

            return new CIIsmVolume3D(infolderCoordinatesResult);
        }

        /// <summary>
        /// The space-level members repeat the volume pattern one level up: the Bentley space
        /// interface is called, and any non-null result is wrapped in CIIsmSpace3D.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Intersection(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D intersectionResult =
                ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeDifference3D).Intersection(other.GetInterface());

            if (intersectionResult == null)
                return null;

            return new CIIsmSpace3D(intersectionResult);
        }
        IIsmSpace3D IIsmSpace3D.Difference(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D differenceResult =
                ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeDifference3D).Difference(other.GetInterface());

            if (differenceResult == null)
                return null;

            return new CIIsmSpace3D(differenceResult);
        }

        /// <summary>
        /// At this level Union accepts any space, because other is unwrapped through
        /// IIsmSpace3D.GetInterface rather than the volume interface.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Union(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D unionResult =
                ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeDifference3D).Union(other.GetInterface());

            if (unionResult == null)
                return null;


            return new CIIsmSpace3D(unionResult);
        }

        IIsmSpace3D IIsmSpace3D.Offset(IIsmPoint3D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D offsetResult =
                ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeDifference3D).Offset(distance.GetInterface());

            if (offsetResult == null)
                return null;

            return new CIIsmSpace3D(offsetResult);
        }
        IIsmSpace3D IIsmSpace3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D infolderCoordinatesResult =
                ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeDifference3D).InLocalCoordinates(coordinateSystem.GetInterface());

            if (infolderCoordinatesResult == null)
                return null;

            return new CIIsmSpace3D(infolderCoordinatesResult);
        }

        IIsmSpace3D IIsmSpace3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D infolderCoordinatesResult =
                ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeDifference3D).InGlobalCoordinates(coordinateSystem.GetInterface());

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
            // Both sides are compared as Bentley geometric objects. The two tolerances are passed
            // through unchanged, and Bentley does the comparison.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmVolumeDifference3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }


        #endregion

        /// <summary>
        /// The return compiles without a cast, so Bentley's difference interface converts
        /// implicitly to each of these base interfaces. The same object is returned in every case.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmVolume3D IIsmVolume3D.GetInterface()
        {
            return mIIsmVolumeDifference3D;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSpace3D IIsmSpace3D.GetInterface()
        {
            return mIIsmVolumeDifference3D;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D.GetInterface()
        {
            return mIIsmVolumeDifference3D;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
        {
            return mIIsmVolumeDifference3D;
        }

        /// <summary>
        /// Gives the wrapped Bentley object back typed only as object.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmVolumeDifference3D;
        }
    }
}
