using System;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The difference of two IIsmSpace3D objects is the portion of the resultant object
    /// that lies in the first object but not in the second.
    /// </summary>
    /// <remarks>
    /// The operands of the Space Difference could be any 3D space objects, 
    /// including Space Difference objects, Space Intersection objects,
    /// solid extrusions, or in fact any yet-to-be-defined IIsmSpace3D-derived interfaces.
    /// </remarks>
    [ComVisible(false)]
    public class CIIsmSpaceDifference3D : Object, ITypeCast, IIsmSpaceDifference3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        /// <summary>
        /// Members
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmSpaceDifference3D mIIsmSpaceDifference3D;


        /// <summary>
        /// Constructor from ptr
        /// </summary>
        public CIIsmSpaceDifference3D(Bentley.Structural.Ism.Api_5_0.IIsmSpaceDifference3D IIsmSpaceDifference3D)
        {
            // Stored without a null check; all members dereference it.
            mIIsmSpaceDifference3D = IIsmSpaceDifference3D;
        }

        #region IIsmSpaceDifference3D

        /// <summary>
        /// Returns the first operand of the Difference - the resultant difference of the Spaces of this object, which are in the first Space
        /// but not in the second Space.
        /// <para>Implements <see cref="IIsmSpaceDifference3D.FirstOperand" /></para>
        /// </summary>
        IIsmSpace3D IIsmSpaceDifference3D.FirstOperand
        {
            get
            {
                // The operand is wrapped as a generic CIIsmSpace3D even if it is itself a
                // difference, intersection or extrusion. Its real type is found through SpaceType
                // or GetOriginalObject. Each read creates a new wrapper.
                return mIIsmSpaceDifference3D.FirstOperand == null ? null : new CIIsmSpace3D(mIIsmSpaceDifference3D.FirstOperand);
            }
        }

        /// <summary>
        /// Returns the second operand of the Difference of the Spaces of this object, which are in the first Space
        /// but not in the second Space.
        /// <para>Implements <see cref="IIsmSpaceDifference3D.SecondOperand" /></para>
        /// </summary>
        IIsmSpace3D IIsmSpaceDifference3D.SecondOperand
        {
            get
            {
                // The operand is read twice from the wrapped object. Null is returned as null.
                return mIIsmSpaceDifference3D.SecondOperand == null ? null : new CIIsmSpace3D(mIIsmSpaceDifference3D.SecondOperand);
            }
        }
        #endregion

        #region IIsmSpace3D

        /// <summary>
        /// Returns the Space3DType.Note: This derived accessor will always return the type of space as Space3DType.Difference.
        /// <para>Implements <see cref="IIsmSpace3D.SpaceType " /></para>
        /// </summary>
        IsmSpace3DType IIsmSpace3D.SpaceType
        {
            get
            {
                // The type is reported by the wrapped object rather than being fixed in this
                // class.
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSpaceDifference3D).SpaceType;
            }
        }

        #endregion
        /// <summary>
        /// Returns the Bentley.Structural.Ism.Api_5_0.IIsmSpaceDifference3D object associated with this object.
        /// Can only be used from .NET applications.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmSpaceDifference3D GetInterface()
        {
            return mIIsmSpaceDifference3D;
        }

        #region IIsmSpaceDifference3D Members


        IIsmSpaceDifference3D IIsmSpaceDifference3D.Offset(IIsmPoint3D distance)
        {
            // A null distance throws here. The result keeps the difference-specific wrapper, so
            // its operands stay reachable.
            Bentley.Structural.Ism.Api_5_0.IIsmSpaceDifference3D rRetVal = mIIsmSpaceDifference3D.Offset(distance.GetInterface());
            return rRetVal == null ? null : new CIIsmSpaceDifference3D(rRetVal);
        }

        IIsmSpaceDifference3D IIsmSpaceDifference3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            // A null result from the wrapped object passes through as null. Otherwise a new
            // wrapper is returned and this one is left unchanged.
            Bentley.Structural.Ism.Api_5_0.IIsmSpaceDifference3D rRetVal = mIIsmSpaceDifference3D.InLocalCoordinates(coordinateSystem.GetInterface());
            return rRetVal == null ? null : new CIIsmSpaceDifference3D(rRetVal);
        }

        IIsmSpaceDifference3D IIsmSpaceDifference3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpaceDifference3D rRetVal = mIIsmSpaceDifference3D.InGlobalCoordinates(coordinateSystem.GetInterface());
            return rRetVal == null ? null : new CIIsmSpaceDifference3D(rRetVal);
        }

        #endregion

        #region IIsmSpace3D Members

        /// <summary>
        /// The cast selects the general space overload, so the result loses its difference-specific
        /// type and is wrapped as CIIsmSpace3D.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Intersection(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSpaceDifference3D).Intersection(other.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        /// <summary>
        /// The result is this object minus other; the operand order matters.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Difference(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSpaceDifference3D).Difference(other.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        IIsmSpace3D IIsmSpace3D.Union(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSpaceDifference3D).Union(other.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        IIsmSpace3D IIsmSpace3D.Offset(IIsmPoint3D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSpaceDifference3D).Offset(distance.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        IIsmSpace3D IIsmSpace3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSpaceDifference3D).InLocalCoordinates(coordinateSystem.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        IIsmSpace3D IIsmSpace3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSpaceDifference3D).InGlobalCoordinates(coordinateSystem.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        #endregion

        #region IIsmGeometric Members

        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            // Both tolerances pass through unchanged. A null other throws before the comparison.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmSpaceDifference3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }

        #endregion
        
        #region IIsmSpace3D Members

        /// <summary>
        /// Returns the Bentley.Structural.Ism.Api_5_0.IIsmSpace3D object associated with this object.
        /// Can only be used from .NET applications.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSpace3D IIsmSpace3D.GetInterface()
        {
            return mIIsmSpaceDifference3D;
        }
        #endregion
        
        #region IIsmGeometric3D Members

        /// <summary>
        /// Returns the Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D object associated with this object.
        /// Can only be used from .NET applications.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D.GetInterface()
        {
            return mIIsmSpaceDifference3D;
        }

        #endregion
        
        #region IIsmGeometric Members

        /// <summary>
        /// Returns the Bentley.Structural.Ism.Api_5_0.IIsmGeometric object associated with this object.
        /// Can only be used from .NET applications.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
        {
            return mIIsmSpaceDifference3D;
        }

        #endregion
        
        #region ITypeCast Members

        /// <summary>
        /// Returns the Bentley.Structural.Ism.Api_5_0.IIsmSpaceDifference3D object associated with this object.
        /// Can only be used from .NET applications.
        /// </summary>
        [ComVisible(false)]
        public Object GetOriginalObject()
        {
            // This returns the raw difference object, the same reference that every GetInterface
            // variant returns.
            return mIIsmSpaceDifference3D;
        }

        #endregion

    };
}
