using System;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// An aggregation of two Space3D objects made up of the portion of
    /// the resultant object that lies in both objects. If the resultant
    /// object is completely enclosed within one or the other operand then
    /// the intersection is equal to the enclosed object.
    /// </summary>
    /// <remarks>
    /// The operands of the Intersection could be any spaces,
    /// including other intersections, solid extrusions, differences, unions, or
    /// in fact any yet-to-be-defined Space3D objects.  
    /// Before an intersection object could be created, both operands of the Intersection
    /// must have the same coordinate systems and the type of spaces (solids
    /// or voids ) of the operands need not to be same.
    /// </remarks>
    [ComVisible(false)]
    public class CIIsmSpaceIntersection3D : Object, ITypeCast, IIsmSpaceIntersection3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        /// <summary>
        /// Members
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmSpaceIntersection3D mIIsmSpaceIntersection3D;


        /// <summary>
        /// Constructor from ptr
        /// </summary>
        public CIIsmSpaceIntersection3D(Bentley.Structural.Ism.Api_5_0.IIsmSpaceIntersection3D IIsmSpaceIntersection3D)
        {
            // Stored without a null check; the first member call on a wrapper around null throws.
            mIIsmSpaceIntersection3D = IIsmSpaceIntersection3D;
        }

        #region IIsmSpaceIntersection3D

        /// <summary>
        /// Returns the FirstOperand.
        /// <para>Implements <see cref="IIsmSpaceIntersection3D.FirstOperand" /></para>
        /// </summary>
        IIsmSpace3D IIsmSpaceIntersection3D.FirstOperand
        {
            get
            {
                // Operands are wrapped as generic spaces whatever their concrete kind. A null
                // operand is returned as null, and each read makes a new wrapper.
                return mIIsmSpaceIntersection3D.FirstOperand == null ? null : new CIIsmSpace3D(mIIsmSpaceIntersection3D.FirstOperand);
            }
        }

        /// <summary>
        /// Returns the SecondOperand.
        /// <para>Implements <see cref="IIsmSpaceIntersection3D.SecondOperand" /></para>
        /// </summary>
        IIsmSpace3D IIsmSpaceIntersection3D.SecondOperand
        {
            get
            {
                // The underlying property is read twice: once for the null test and once to wrap
                // it.
                return mIIsmSpaceIntersection3D.SecondOperand == null ? null : new CIIsmSpace3D(mIIsmSpaceIntersection3D.SecondOperand);
            }
        }
        #endregion

        #region IIsmSpace3D

        /// <summary>
        /// Returns the Space3DType.Note: This derived accessor will always return the type of space as Space3DType.Intersection.
        /// <para>Implements <see cref="IIsmSpace3D.SpaceType " /></para>
        /// </summary>
        IsmSpace3DType IIsmSpace3D.SpaceType
        {
            get
            {
                // The type comes from the wrapped object and is not hard-coded here.
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSpaceIntersection3D).SpaceType;
            }
        }

        #endregion
        /// <summary>
        /// Returns the Bentley.Structural.Ism.Api_5_0.IIsmSpaceIntersection3D object associated with this object.
        /// Can only be used from .NET applications.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmSpaceIntersection3D GetInterface()
        {
            return mIIsmSpaceIntersection3D;
        }

        #region IIsmSpaceIntersection3D Members


        IIsmSpaceIntersection3D IIsmSpaceIntersection3D.Offset(IIsmPoint3D distance)
        {
            // A null distance throws here. The result keeps the intersection wrapper so its
            // operands stay reachable.
            Bentley.Structural.Ism.Api_5_0.IIsmSpaceIntersection3D rRetVal = mIIsmSpaceIntersection3D.Offset(distance.GetInterface());
            return rRetVal == null ? null : new CIIsmSpaceIntersection3D(rRetVal);
        }

        IIsmSpaceIntersection3D IIsmSpaceIntersection3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            // No coordinate-system check is made here before the call; a null coordinate system
            // throws, and a null result passes through as null.
            Bentley.Structural.Ism.Api_5_0.IIsmSpaceIntersection3D rRetVal = mIIsmSpaceIntersection3D.InLocalCoordinates(coordinateSystem.GetInterface());
            return rRetVal == null ? null : new CIIsmSpaceIntersection3D(rRetVal);
        }

        IIsmSpaceIntersection3D IIsmSpaceIntersection3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpaceIntersection3D rRetVal = mIIsmSpaceIntersection3D.InGlobalCoordinates(coordinateSystem.GetInterface());
            return rRetVal == null ? null : new CIIsmSpaceIntersection3D(rRetVal);
        }

        #endregion

        #region IIsmSpace3D Members

        /// <summary>
        /// Through the IIsmSpace3D view the result is wrapped as a generic space. The type specific
        /// to intersections is reached only through GetOriginalObject.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Intersection(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSpaceIntersection3D).Intersection(other.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        IIsmSpace3D IIsmSpace3D.Difference(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSpaceIntersection3D).Difference(other.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        /// <summary>
        /// Union here accepts any space as the operand. A null result is returned as null.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Union(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSpaceIntersection3D).Union(other.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        IIsmSpace3D IIsmSpace3D.Offset(IIsmPoint3D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSpaceIntersection3D).Offset(distance.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        IIsmSpace3D IIsmSpace3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSpaceIntersection3D).InLocalCoordinates(coordinateSystem.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        IIsmSpace3D IIsmSpace3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSpaceIntersection3D).InGlobalCoordinates(coordinateSystem.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        #endregion

        #region IIsmGeometric Members

        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            // Tolerances pass through unchanged; a null other throws before delegation.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmSpaceIntersection3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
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
            return mIIsmSpaceIntersection3D;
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
            return mIIsmSpaceIntersection3D;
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
            return mIIsmSpaceIntersection3D;
        }

        #endregion
        
        #region ITypeCast Members

        /// <summary>
        /// Returns the Bentley.Structural.Ism.Api_5_0.IIsmSpaceIntersection3D object associated with this object.
        /// Can only be used from .NET applications.
        /// </summary>
        [ComVisible(false)]
        public Object GetOriginalObject()
        {
            // This is the same reference that every GetInterface variant returns, typed as Object
            // for casting by the caller.
            return mIIsmSpaceIntersection3D;
        }

        #endregion

    };
}
