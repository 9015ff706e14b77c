/*
 * Adapts an inner half-plane space object from the wrapped structural API to this namespace's
 * interfaces, holding one reference to it for its whole life. Each member unwraps its arguments
 * with GetInterface(), calls the matching inner member and wraps a non-null result in a fresh
 * wrapper, so a null result stays null. The inner object is reachable again through the
 * GetInterface overloads and GetOriginalObject.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [ComVisible(false)]
    public class CIIsmHalfPlaneSpace3D : ITypeCast, IIsmHalfPlaneSpace3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        /// <summary>
        /// Set only by the constructor. Every member reads it, so it is the single shared state.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmHalfPlaneSpace3D mIIsmHalfPlaneSpace3D;

        /// <summary>
        /// The argument is stored with no null check, so a null here makes every later member throw
        /// NullReferenceException.
        /// </summary>
        public CIIsmHalfPlaneSpace3D(Bentley.Structural.Ism.Api_5_0.IIsmHalfPlaneSpace3D IIsmHalfPlaneSpace3D)
        {
            mIIsmHalfPlaneSpace3D = IIsmHalfPlaneSpace3D;
        }

        IIsmPoint3D IIsmHalfPlaneSpace3D.ReferencePoint
        {
            get 
            { 
                // The inner property is read twice, once for the test and once to wrap. Each get
                // builds a new wrapper, so two reads return distinct wrapper objects around the
                // inner point.
                return mIIsmHalfPlaneSpace3D.ReferencePoint == null ? null : new CIIsmPoint3D(mIIsmHalfPlaneSpace3D.ReferencePoint);
            }
        }

        IIsmPoint3D IIsmHalfPlaneSpace3D.UnitNormalVector
        {
            get 
            { 
                // The normal comes back as a point wrapper, since the inner API types it as a
                // point.
                return mIIsmHalfPlaneSpace3D.UnitNormalVector == null ? null : new CIIsmPoint3D(mIIsmHalfPlaneSpace3D.UnitNormalVector);
            }
        }

        IsmSpace3DType IIsmSpace3D.SpaceType
        {
            get
            {
                return mIIsmHalfPlaneSpace3D.SpaceType;

            }
        }

        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmHalfPlaneSpace3D GetInterface()
        {
            return mIIsmHalfPlaneSpace3D;
        }

        IIsmHalfPlaneSpace3D IIsmHalfPlaneSpace3D.Offset(IIsmPoint3D distance)
        {
            // A null distance throws NullReferenceException here, before the inner call, because
            // GetInterface() is called on it.
            Bentley.Structural.Ism.Api_5_0.IIsmHalfPlaneSpace3D result = mIIsmHalfPlaneSpace3D.Offset(distance.GetInterface());
            return result == null ? null : new CIIsmHalfPlaneSpace3D(result);
        }
        
        IIsmHalfPlaneSpace3D IIsmHalfPlaneSpace3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmHalfPlaneSpace3D result = mIIsmHalfPlaneSpace3D.InLocalCoordinates(coordinateSystem.GetInterface());
            return result == null ? null : new CIIsmHalfPlaneSpace3D(result);
        }
        
        IIsmHalfPlaneSpace3D IIsmHalfPlaneSpace3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmHalfPlaneSpace3D result = mIIsmHalfPlaneSpace3D.InGlobalCoordinates(coordinateSystem.GetInterface());
            return result == null ? null : new CIIsmHalfPlaneSpace3D(result);
        }
        
        /// <summary>
        /// The other space is unwrapped to its inner object, so it must be a non-null wrapper
        /// exposing GetInterface().
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Intersection(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D result = mIIsmHalfPlaneSpace3D.Intersection(other.GetInterface());
            return result == null ? null : new CIIsmSpace3D(result);
        }
        
        IIsmSpace3D IIsmSpace3D.Difference(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D result = mIIsmHalfPlaneSpace3D.Difference(other.GetInterface());
            return result == null ? null : new CIIsmSpace3D(result);
        }
        
        IIsmSpace3D IIsmSpace3D.Union(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D result = mIIsmHalfPlaneSpace3D.Union(other.GetInterface());
            return result == null ? null : new CIIsmSpace3D(result);
        }
        
        /// <summary>
        /// This makes the same inner call as the half-plane Offset but wraps the result in the
        /// general space wrapper, not in this class.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Offset(IIsmPoint3D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D result = mIIsmHalfPlaneSpace3D.Offset(distance.GetInterface());
            return result == null ? null : new CIIsmSpace3D(result);
        }
        
        IIsmSpace3D IIsmSpace3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D result = mIIsmHalfPlaneSpace3D.InLocalCoordinates(coordinateSystem.GetInterface());
            return result == null ? null : new CIIsmSpace3D(result);
        }
        
        IIsmSpace3D IIsmSpace3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D result = mIIsmHalfPlaneSpace3D.InGlobalCoordinates(coordinateSystem.GetInterface());
            return result == null ? null : new CIIsmSpace3D(result);
        }

        /// <summary>
        /// Both tolerances go to the inner comparison unchanged, and other is compared through its
        /// inner object.
        /// </summary>
        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            return mIIsmHalfPlaneSpace3D.Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }

        /// <summary>
        /// These explicit overloads all return the same field, viewed through each base interface
        /// of the inner API.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSpace3D IIsmSpace3D.GetInterface()
        {
            return mIIsmHalfPlaneSpace3D;
        }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D.GetInterface()
        {
            return mIIsmHalfPlaneSpace3D;
        }        

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
        {
            return mIIsmHalfPlaneSpace3D;
        }

        /// <summary>
        /// Returns the inner object typed as object, for callers that go through ITypeCast.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmHalfPlaneSpace3D;
        }
    }
}
