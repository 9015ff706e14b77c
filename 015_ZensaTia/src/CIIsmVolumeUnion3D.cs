using System;
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
    /// <summary>
    /// This Interface is used for native ISM class, CIIsmVolumeUnion3D.
    /// </summary>
    [ComVisible(false)]
	public class CIIsmVolumeUnion3D : ITypeCast, IIsmVolumeUnion3D, IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
	{
        /// <summary>
        /// Wrapped native object.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmVolumeUnion3D mIIsmVolumeUnion3D;

        /// <summary>
        /// Keeps a reference to the given native union, not a copy. Every wrapper built around the
        /// same native object shares its state.
        /// </summary>
        public CIIsmVolumeUnion3D(Bentley.Structural.Ism.Api_5_0.IIsmVolumeUnion3D IIsmVolumeUnion3D)
        {
            this.mIIsmVolumeUnion3D = IIsmVolumeUnion3D;

        }

        #region IIsmVolumeUnion3D Members

        /// <summary>
        /// This function returns the firstOperand of the space.
        /// </summary>
        IIsmVolume3D IIsmVolumeUnion3D.FirstOperand
        {
            get 
            {
                IIsmVolume3D result;
                // Reading the operand twice calls the native getter twice. A null operand is
                // returned as null rather than wrapped.
                if (this.mIIsmVolumeUnion3D.FirstOperand == null)
                {
                    result = null;
                }
                else
                {
                    // A new wrapper is built on every access, so wrapper identity cannot be used
                    // to tell whether operands are the same.
                    result = new CIIsmVolume3D(this.mIIsmVolumeUnion3D.FirstOperand);
                }

                return result;

            }
        }
        /// <summary>
        /// This function returns the secondOperand of the space.
        /// </summary>
        IIsmVolume3D IIsmVolumeUnion3D.SecondOperand
        {
            get 
            {
                IIsmVolume3D result;
                // Unlike the intersection, a union's second operand is a volume and is wrapped as
                // CIIsmVolume3D.
                if (this.mIIsmVolumeUnion3D.SecondOperand == null)
                {
                    result = null;
                }
                else
                {
                    result = new CIIsmVolume3D(this.mIIsmVolumeUnion3D.SecondOperand);
                }

                return result;

            }
        }

        /// <summary>
        /// This function returns the geometry type of the space.
        /// </summary>
        IsmSpace3DType IIsmSpace3D.SpaceType
        {
            get { return mIIsmVolumeUnion3D.SpaceType; }
        }

        #endregion

        /// <summary>
        /// Hidden from COM; managed callers use it to get the native union for native calls.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmVolumeUnion3D GetInterface()
        {
            return mIIsmVolumeUnion3D;
        }

        #region IIsmVolumeUnion3D Members

        /// <summary>
        /// This function returns the volume offset by specified distance.
        /// </summary>
        IIsmVolumeUnion3D IIsmVolumeUnion3D.Offset(IIsmPoint3D distance)
        {
            IIsmVolumeUnion3D result;
            // Calls GetInterface on the distance first, so a null distance fails before the native
            // call. The result stays a union.
            Bentley.Structural.Ism.Api_5_0.IIsmVolumeUnion3D nativeResult = this.mIIsmVolumeUnion3D.Offset(distance.GetInterface());
            if (nativeResult == null)
            {
                result = null;
            }
            else
            {
                result = new CIIsmVolumeUnion3D(nativeResult);
            }
            return result;

        }

        /// <summary>
        /// This function returns a copy of the space with the points in the local coordinate system relative to the 
        /// coordinate system specified.  If the space is already in local coordinates, and the local coordinate system 
        /// specified is not the current local coordinate system, the points will be transformed to be relative to the 
        /// specified local coordinate system.  The parent coordinate system of the resulting space depends on the coordinate 
        /// system of the object (if it is a IIsmCoordinateSystem3D to be the parent, or if it is a IIsmGeometric3D, the parent of the 
        /// coordinate system of the IIsmGeometric3D shall be the result's parent coordinate system.
        /// </summary>
        IIsmVolumeUnion3D IIsmVolumeUnion3D.InLocalCoordinates(
            IIsmCoordinateSystem3D coordinateSystem)
        {
            IIsmVolumeUnion3D result;
            // The coordinate system must be non-null. The union type is kept, so the result is
            // wrapped as CIIsmVolumeUnion3D.
            Bentley.Structural.Ism.Api_5_0.IIsmVolumeUnion3D nativeResult = this.mIIsmVolumeUnion3D.InLocalCoordinates(coordinateSystem.GetInterface());
            if (nativeResult == null)
            {
                result = null;
            }
            else
            {
                result = new CIIsmVolumeUnion3D(nativeResult);
            }
            return result;

        }

        /// <summary>
        /// This function returns a copy of the space with the points in the global coordinate system.
        /// </summary>
        IIsmVolumeUnion3D IIsmVolumeUnion3D.InGlobalCoordinates(
            IIsmCoordinateSystem3D coordinateSystem)
        {
            IIsmVolumeUnion3D result;
            // Same pattern as InLocalCoordinates: the coordinate system is unwrapped and a null
            // result passes through.
            Bentley.Structural.Ism.Api_5_0.IIsmVolumeUnion3D nativeResult = this.mIIsmVolumeUnion3D.InGlobalCoordinates(coordinateSystem.GetInterface());
            if (nativeResult == null)
            {
                result = null;
            }
            else
            {
                result = new CIIsmVolumeUnion3D(nativeResult);
            }
            return result;

        }

        #endregion

        #region IIsmVolume3D Members

        /// <summary>
        /// This function will return the intersection, if it exists.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Intersection(IIsmSpace3D other)
        {
            IIsmVolume3D result;
            // Casting to the native volume interface selects the general overload. Results from
            // this point on lose the union type and come back as plain volumes.
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeUnion3D).Intersection(other.GetInterface());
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
        /// This function will return the difference, if it exists.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Difference(IIsmSpace3D other)
        {
            IIsmVolume3D result;
            // A null native result is handed back as null, so callers must check before using the
            // difference.
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeUnion3D).Difference(other.GetInterface());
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
        /// This function will return the union, if it exists.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Union(IIsmVolume3D other)
        {
            IIsmVolume3D result;
            // The argument must be a volume wrapper, because only volumes are accepted for a
            // union.
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeUnion3D).Union(other.GetInterface());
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
        /// This function returns the volume offset by specified distance.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Offset(IIsmPoint3D distance)
        {
            IIsmVolume3D result;
            // Reached through the volume view, this returns a plain volume wrapper even though the
            // native offset of a union has the union type.
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeUnion3D).Offset(distance.GetInterface());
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
        /// This function returns a copy of the space with the points in the local coordinate system relative to the 
        /// coordinate system specified.  If the space is already in local coordinates, and the local coordinate system 
        /// specified is not the current local coordinate system, the points will be transformed to be relative to the 
        /// specified local coordinate system.  The parent coordinate system of the resulting space depends on the coordinate 
        /// system of the object (if it is a IIsmCoordinateSystem3D to be the parent, or if it is a IIsmGeometric3D, the parent of the 
        /// coordinate system of the IIsmGeometric3D shall be the result's parent coordinate system.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            IIsmVolume3D result;
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeUnion3D).InLocalCoordinates(coordinateSystem.GetInterface());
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
        /// This function returns a copy of the space with the points in the global coordinate system.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            IIsmVolume3D result;
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmVolumeUnion3D).InGlobalCoordinates(coordinateSystem.GetInterface());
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

        /// <summary>
        /// This function will return the intersection, if it exists.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Intersection(IIsmSpace3D other)
        {
            IIsmSpace3D result;
            // These space-level overloads wrap results as CIIsmSpace3D, which is the narrowest
            // type that the interface promises.
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeUnion3D).Intersection(other.GetInterface());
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
        /// This function will return the difference, if it exists.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Difference(IIsmSpace3D other)
        {
            IIsmSpace3D result;
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeUnion3D).Difference(other.GetInterface());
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
        /// This function will return the union, if it exists.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Union(IIsmSpace3D other)
        {
            IIsmSpace3D result;
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeUnion3D).Union(other.GetInterface());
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
        /// This function returns the space offset by specified distance.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Offset(IIsmPoint3D distance)
        {
            IIsmSpace3D result;
            // The distance is unwrapped before the call, so it must not be null.
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeUnion3D).Offset(distance.GetInterface());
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
        /// This function returns a copy of the space with the points in the local coordinate system relative to the 
        /// coordinate system specified.  If the space is already in local coordinates, and the local coordinate system 
        /// specified is not the current local coordinate system, the points will be transformed to be relative to the 
        /// specified local coordinate system.  The parent coordinate system of the resulting space depends on the coordinate 
        /// system of the object (if it is a IIsmCoordinateSystem3D to be the parent, or if it is a IIsmGeometric3D, the parent of the 
        /// coordinate system of the IIsmGeometric3D shall be the result's parent coordinate system.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            IIsmSpace3D result;
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeUnion3D).InLocalCoordinates(coordinateSystem.GetInterface());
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
        /// This function returns a copy of the space with the points in the global coordinate system.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            IIsmSpace3D result;
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D nativeResult = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmVolumeUnion3D).InGlobalCoordinates(coordinateSystem.GetInterface());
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
            // The other geometry is unwrapped, so null fails here. Both tolerances go to the
            // native comparison unchanged.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmVolumeUnion3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);

        }

        #endregion

        #region IIsmVolume3D Members

        /// <summary>
        /// Each explicit GetInterface returns the same native union, typed for the interface it
        /// belongs to.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmVolume3D IIsmVolume3D.GetInterface()
        {
            return mIIsmVolumeUnion3D;
        }

        #endregion

        #region IIsmSpace3D Members

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSpace3D IIsmSpace3D.GetInterface()
        {
            return mIIsmVolumeUnion3D;
        }

        #endregion

        #region IIsmGeometric3D Members

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D.GetInterface()
        {
            return mIIsmVolumeUnion3D;
        }

        #endregion

        #region IIsmGeometric Members

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
        {
            return mIIsmVolumeUnion3D;
        }

        #endregion

        #region ITypeCast Members

        /// <summary>
        /// Returns the native union itself, not this wrapper, for callers that need the underlying
        /// type.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmVolumeUnion3D;
        }

        #endregion
    }
}
