/*
 * Wraps one underlying ISM 3D solid and exposes it through this namespace's geometry interfaces,
 * forwarding each operation to the wrapped object. Arguments that are wrappers are unwrapped with
 * GetInterface. Each geometric result comes back in a new wrapper that matches the interface the
 * operation was called through, or as null when the underlying call returns null. The class holds
 * no state besides the wrapped reference.
 */
using System;
using System.Runtime.InteropServices;
namespace ZensaTia
{
    [ComVisible(false)]
    public class CIIsmSolid3D : ITypeCast, IIsmSolid3D, IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
          /// <summary>
          /// Set once in the constructor and never replaced. Every member forwards to it, and all
          /// GetInterface variants return it.
          /// </summary>
          private Bentley.Structural.Ism.Api_5_0.IIsmSolid3D mIIsmSolid3D = null;
        /// <summary>
        /// The argument is stored without a null check. A null here makes later forwarding calls
        /// throw NullReferenceException.
        /// </summary>
        public CIIsmSolid3D(Bentley.Structural.Ism.Api_5_0.IIsmSolid3D IIsmSolid3D)
        {
            mIIsmSolid3D = IIsmSolid3D;
        }
        IsmSpace3DType IIsmSpace3D.SpaceType
        {
        get
        {
            return mIIsmSolid3D.SpaceType;
        }
        }
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmSolid3D GetInterface()
        {
            return mIIsmSolid3D;
        }
        /// <summary>
        /// Solid-level operations call the solid's own members and wrap their results as
        /// CIIsmSolid3D, so the caller still receives a solid.
        /// </summary>
        IIsmSolid3D IIsmSolid3D.Offset(IIsmPoint3D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSolid3D retVal = mIIsmSolid3D.Offset(distance.GetInterface());
            if (retVal == null) return null;
            else return new CIIsmSolid3D(retVal);
        }
        IIsmSolid3D IIsmSolid3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSolid3D retVal = mIIsmSolid3D.InLocalCoordinates(coordinateSystem.GetInterface());
            if (retVal == null) return null;
            else return new CIIsmSolid3D(retVal);
        }
        IIsmSolid3D IIsmSolid3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSolid3D retVal = mIIsmSolid3D.InGlobalCoordinates(coordinateSystem.GetInterface());
            if (retVal == null) return null;
            else return new CIIsmSolid3D(retVal);
        }
        /// <summary>
        /// The cast to the API volume interface selects that interface's member, so the result is
        /// typed as a volume and wrapped in CIIsmVolume3D rather than in a solid wrapper.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Intersection(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmSolid3D).Intersection(other.GetInterface());
            if (retVal == null) return null;
            else return new CIIsmVolume3D(retVal);
        }
        IIsmVolume3D IIsmVolume3D.Difference(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmSolid3D).Difference(other.GetInterface());
            if (retVal == null) return null;
            else return new CIIsmVolume3D(retVal);
        }
        /// <summary>
        /// Union on a volume accepts only another volume, while the space-level Union below accepts
        /// any space. Calling GetInterface on the argument yields the matching API type for each.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Union(IIsmVolume3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmSolid3D).Union(other.GetInterface());
            if (retVal == null) return null;
            else return new CIIsmVolume3D(retVal);
        }
        IIsmVolume3D IIsmVolume3D.Offset(IIsmPoint3D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmSolid3D).Offset(distance.GetInterface());
            if (retVal == null) return null;
            else return new CIIsmVolume3D(retVal);
        }
        IIsmVolume3D IIsmVolume3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmSolid3D).InLocalCoordinates(coordinateSystem.GetInterface());
            if (retVal == null) return null;
            else return new CIIsmVolume3D(retVal);
        }
        IIsmVolume3D IIsmVolume3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmSolid3D).InGlobalCoordinates(coordinateSystem.GetInterface());
            if (retVal == null) return null;
            else return new CIIsmVolume3D(retVal);
        }
        /// <summary>
        /// Space-level operations repeat the same pattern through the API space interface and wrap
        /// their results in CIIsmSpace3D. A solid combined through this interface therefore comes
        /// back as a general space wrapper.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Intersection(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSolid3D).Intersection(other.GetInterface());
            if (retVal == null) return null;
            else return new CIIsmSpace3D(retVal);
        }
        IIsmSpace3D IIsmSpace3D.Difference(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSolid3D).Difference(other.GetInterface());
            if (retVal == null) return null;
            else return new CIIsmSpace3D(retVal);
        }
        IIsmSpace3D IIsmSpace3D.Union(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSolid3D).Union(other.GetInterface());
            if (retVal == null) return null;
            else return new CIIsmSpace3D(retVal);
        }
        IIsmSpace3D IIsmSpace3D.Offset(IIsmPoint3D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSolid3D).Offset(distance.GetInterface());
            if (retVal == null) return null;
            else return new CIIsmSpace3D(retVal);
        }
        IIsmSpace3D IIsmSpace3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSolid3D).InLocalCoordinates(coordinateSystem.GetInterface());
            if (retVal == null) return null;
            else return new CIIsmSpace3D(retVal);
        }
        IIsmSpace3D IIsmSpace3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D retVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSolid3D).InGlobalCoordinates(coordinateSystem.GetInterface());
            if (retVal == null) return null;
            else return new CIIsmSpace3D(retVal);
        }
        /// <summary>
        /// Compares the underlying geometry using both tolerances as given. The other argument is
        /// unwrapped first, so a null other throws before the comparison. This explicit method is
        /// separate from object.Equals(object), which this class does not override.
        /// </summary>
        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            return mIIsmSolid3D.Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }
        /// <summary>
        /// The wrapped solid converts implicitly to each of these API interfaces, so every
        /// GetInterface returns the same reference.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmVolume3D IIsmVolume3D.GetInterface()
        {
            return mIIsmSolid3D;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSpace3D IIsmSpace3D.GetInterface()
        {
            return mIIsmSolid3D;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D.GetInterface()
        {
            return mIIsmSolid3D;
        }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
        {
            return mIIsmSolid3D;
        }
        /// <summary>
        /// Returns the wrapped solid typed as a plain object. It is the same reference that
        /// GetInterface returns.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmSolid3D;
        }
    }
}
