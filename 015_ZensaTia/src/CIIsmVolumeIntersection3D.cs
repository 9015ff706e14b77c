/*
 * Wraps one native volume-intersection object and exposes it through the ZensaTia interfaces
 * IIsmVolumeIntersection3D, IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D and IIsmGeometric. Every
 * member forwards to the stored native object: wrapper arguments are unwrapped with
 * GetInterface(), the native call runs, and a non-null native result is wrapped in a new wrapper
 * object, while a null result is returned as null. Only Offset, InLocalCoordinates and
 * InGlobalCoordinates of IIsmVolumeIntersection3D return another CIIsmVolumeIntersection3D. The
 * IIsmVolume3D and IIsmSpace3D members wrap their results as CIIsmVolume3D or CIIsmSpace3D. The
 * wrapper's only state is the native reference, which is assigned only in the constructor.
 */
using System;
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
    /// <summary>
    /// This Interface is used for native ISM class, CIIsmVolumeIntersection3D.
    /// </summary>
    [ComVisible(false)]
	public class CIIsmVolumeIntersection3D : ITypeCast, IIsmVolumeIntersection3D, IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
	{
        /// <summary>
        /// Wrapped native object.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmVolumeIntersection3D mIIsmVolumeIntersection3D;

        /// <summary>
        /// Stores the native reference as given, with no copy and no null check, so a null passed
        /// here only fails later, when a member dereferences the field.
        /// </summary>
        public CIIsmVolumeIntersection3D(Bentley.Structural.Ism.Api_5_0.IIsmVolumeIntersection3D IIsmVolumeIntersection3D)
        {
            this.mIIsmVolumeIntersection3D = IIsmVolumeIntersection3D;

        }

        #region IIsmVolumeIntersection3D Members

        /// <summary>
        /// Each read calls the native FirstOperand getter twice, once for the null test and once
        /// for wrapping, and returns a fresh CIIsmVolume3D. Two reads therefore give distinct
        /// wrapper objects that are not reference-equal, even when they wrap the same native
        /// operand.
        /// </summary>
        IIsmVolume3D IIsmVolumeIntersection3D.FirstOperand
        {
            get 
            {
                IIsmVolume3D result;
                if (this.mIIsmVolumeIntersection3D.FirstOperand == null)
                {
                    result = null;
                }
                else
                {
                    result = new CIIsmVolume3D(this.mIIsmVolumeIntersection3D.FirstOperand);
                }

                return result;

            }
        }

        /// <summary>
        /// Typed as IIsmSpace3D rather than IIsmVolume3D, so the second operand is wrapped as a
        /// general CIIsmSpace3D. As with FirstOperand, the native getter runs twice per read, and a
        /// null native operand comes back as null.
        /// </summary>
        IIsmSpace3D IIsmVolumeIntersection3D.SecondOperand
        {
            get 
            {
                IIsmSpace3D result;
                if (this.mIIsmVolumeIntersection3D.SecondOperand == null)
                {
                    result = null;
                }
                else
                {
                    result = new CIIsmSpace3D(this.mIIsmVolumeIntersection3D.SecondOperand);
                }

                return result;

            }
        }

        /// <summary>
        /// The value comes straight from the native object, with no wrapping.
        /// </summary>
        IsmSpace3DType IIsmSpace3D.SpaceType
        {
            get { return mIIsmVolumeIntersection3D.SpaceType; }
        }

        #endregion

        /// <summary>
        /// Public accessor for the native object; the explicit GetInterface() implementations below
        /// return this same reference, typed as each base native interface.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmVolumeIntersection3D GetInterface()
        {
            return mIIsmVolumeIntersection3D;
        }

        #region IIsmVolumeIntersection3D Members


        /// <summary>
        /// Keeps the intersection type in the result: a non-null native result becomes a new
        /// CIIsmVolumeIntersection3D. GetInterface() is called on distance before the native call,
        /// so a null distance throws NullReferenceException.
        /// </summary>
        IIsmVolumeIntersection3D IIsmVolumeIntersection3D.Offset(IIsmPoint3D distance)
        {
            IIsmVolumeIntersection3D result;
            Bentley.Structural.Ism.Api_5_0.IIsmVolumeIntersection3D nativeResult = this.mIIsmVolumeIntersection3D.Offset(distance.GetInterface());
            if (nativeResult == null)
            {
                result = null;
            }
            else
            {
                result = new CIIsmVolumeIntersection3D(nativeResult);
            }
            return result;

        }


        /// <summary>
        /// Same unwrap, call and rewrap sequence as Offset; a null coordinateSystem throws
        /// NullReferenceException at GetInterface() before the native object is reached.
        /// </summary>
        IIsmVolumeIntersection3D IIsmVolumeIntersection3D.InLocalCoordinates(
            IIsmCoordinateSystem3D coordinateSystem)
        {
            IIsmVolumeIntersection3D result;
            Bentley.Structural.Ism.Api_5_0.IIsmVolumeIntersection3D nativeResult = this.mIIsmVolumeIntersection3D.InLocalCoordinates(coordinateSystem.GetInterface());
            if (nativeResult == null)
            {
                result = null;
            }
            else
            {
                result = new CIIsmVolumeIntersection3D(nativeResult);
            }
            return result;

        }


        /// <summary>
        /// Mirrors InLocalCoordinates, calling the native InGlobalCoordinates and wrapping a
        /// non-null result as CIIsmVolumeIntersection3D.
        /// </summary>
        IIsmVolumeIntersection3D IIsmVolumeIntersection3D.InGlobalCoordinates(
            IIsmCoordinateSystem3D coordinateSystem)
        {
            IIsmVolumeIntersection3D result;
            Bentley.Structural.Ism.Api_5_0.IIsmVolumeIntersection3D nativeResult = this.mIIsmVolumeIntersection3D.InGlobalCoordinates(coordinateSystem.GetInterface());
            if (nativeResult == null)
            {
                result = null;
            }
            else
            {
                result = new CIIsmVolumeIntersection3D(nativeResult);
            }
            return result;

        }

        #endregion

        #region IIsmVolume3D Members

        IIsmVolume3D IIsmVolume3D.Intersection(IIsmSpace3D other)
        {
            IIsmVolume3D result;
            // The cast selects the native IIsmVolume3D member, and the result is wrapped as a
            // plain CIIsmVolume3D, so the intersection-specific members are not reachable from it.
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeIntersection3D).Intersection(other.GetInterface());
            if (nativeResult == null)
            {
                result = null;
            }
            else
            {
                result = new CIIsmVolume3D(nativeResult);
            }

            return result;

        }

        IIsmVolume3D IIsmVolume3D.Difference(IIsmSpace3D other)
        {
            IIsmVolume3D result;
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeIntersection3D).Difference(other.GetInterface());
            if (nativeResult == null)
            {
                result = null;
            }
            else
            {
                result = new CIIsmVolume3D(nativeResult);
            }

            return result;

        }

        /// <summary>
        /// Takes an IIsmVolume3D operand, unlike Intersection and Difference, which accept any
        /// IIsmSpace3D; the operand is unwrapped through its own GetInterface() implementation.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Union(IIsmVolume3D other)
        {
            IIsmVolume3D result;
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeIntersection3D).Union(other.GetInterface());
            if (nativeResult == null)
            {
                result = null;
            }
            else
            {
                result = new CIIsmVolume3D(nativeResult);
            }

            return result;

        }

        /// <summary>
        /// Unlike IIsmVolumeIntersection3D.Offset above, this calls the native IIsmVolume3D member
        /// and returns a CIIsmVolume3D. The result type a caller gets therefore depends on which
        /// interface it calls Offset through.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Offset(IIsmPoint3D distance)
        {
            IIsmVolume3D result;
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeIntersection3D).Offset(distance.GetInterface());
            if (nativeResult == null)
            {
                result = null;
            }
            else
            {
                result = new CIIsmVolume3D(nativeResult);
            }
            return result;

        }

        IIsmVolume3D IIsmVolume3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            IIsmVolume3D result;
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeIntersection3D).InLocalCoordinates(coordinateSystem.GetInterface());
            if (nativeResult == null)
            {
                result = null;
            }
            else
            {
                result = new CIIsmVolume3D(nativeResult);
            }
            return result;

        }

        IIsmVolume3D IIsmVolume3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            IIsmVolume3D result;
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeIntersection3D).InGlobalCoordinates(coordinateSystem.GetInterface());
            if (nativeResult == null)
            {
                result = null;
            }
            else
            {
                result = new CIIsmVolume3D(nativeResult);
            }
            return result;

        }

        #endregion

        #region IIsmSpace3D Members

        IIsmSpace3D IIsmSpace3D.Intersection(IIsmSpace3D other)
        {
            IIsmSpace3D result;
            // The cast picks the native IIsmSpace3D member, and a non-null result is wrapped as
            // CIIsmSpace3D, the most general result wrapper used in this class.
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeIntersection3D).Intersection(other.GetInterface());
            if (nativeResult == null)
            {
                result = null;
            }
            else
            {
                result = new CIIsmSpace3D(nativeResult);
            }

            return result;

        }

        IIsmSpace3D IIsmSpace3D.Difference(IIsmSpace3D other)
        {
            IIsmSpace3D result;
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeIntersection3D).Difference(other.GetInterface());
            if (nativeResult == null)
            {
                result = null;
            }
            else
            {
                result = new CIIsmSpace3D(nativeResult);
            }

            return result;

        }

        /// <summary>
        /// Accepts any IIsmSpace3D here, whereas IIsmVolume3D.Union accepts only volumes.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Union(IIsmSpace3D other)
        {
            IIsmSpace3D result;
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeIntersection3D).Union(other.GetInterface());
            if (nativeResult == null)
            {
                result = null;
            }
            else
            {
                result = new CIIsmSpace3D(nativeResult);
            }

            return result;

        }

        IIsmSpace3D IIsmSpace3D.Offset(IIsmPoint3D distance)
        {
            IIsmSpace3D result;
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeIntersection3D).Offset(distance.GetInterface());
            if (nativeResult == null)
            {
                result = null;
            }
            else
            {
                result = new CIIsmSpace3D(nativeResult);
            }
            return result;

        }

        IIsmSpace3D IIsmSpace3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            IIsmSpace3D result;
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeIntersection3D).InLocalCoordinates(coordinateSystem.GetInterface());
            if (nativeResult == null)
            {
                result = null;
            }
            else
            {
                result = new CIIsmSpace3D(nativeResult);
            }
            return result;

        }

        IIsmSpace3D IIsmSpace3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            IIsmSpace3D result;
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeIntersection3D).InGlobalCoordinates(coordinateSystem.GetInterface());
            if (nativeResult == null)
            {
                result = null;
            }
            else
            {
                result = new CIIsmSpace3D(nativeResult);
            }
            return result;

        }

        #endregion

        #region IIsmGeometric Members

        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            // Compares through the native IIsmGeometric member, passing both tolerances through
            // unchanged. other is unwrapped first, so a null other throws NullReferenceException
            // instead of returning false.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmVolumeIntersection3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);

        }

        #endregion

        #region IIsmVolume3D Members

        /// <summary>
        /// All explicit GetInterface() implementations return the same field. This compiles only
        /// because the native IIsmVolumeIntersection3D converts implicitly to each base native
        /// interface, so no cast or new object is involved.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmVolume3D IIsmVolume3D.GetInterface()
        {
            return mIIsmVolumeIntersection3D;
        }

        #endregion

        #region IIsmSpace3D Members

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSpace3D IIsmSpace3D.GetInterface()
        {
            return mIIsmVolumeIntersection3D;
        }

        #endregion

        #region IIsmGeometric3D Members

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D.GetInterface()
        {
            return mIIsmVolumeIntersection3D;
        }

        #endregion

        #region IIsmGeometric Members

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
        {
            return mIIsmVolumeIntersection3D;
        }

        #endregion

        #region ITypeCast Members

        /// <summary>
        /// Satisfies ITypeCast by returning the native object itself, typed as object.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmVolumeIntersection3D;
        }

        #endregion
    }
}
