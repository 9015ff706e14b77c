using System;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The IIsmSpace3D interface represents an object in three-dimensional space.
    /// </summary>
    /// <remarks>
    /// The spaces could be of various types, and there are several specific (derived) interfaces 
    /// that are used to model these specific spaces.
    /// This interface is provided for the purpose of defining a generic space. Users are not
    /// expected to typecast a space to an IIsmSpace3D interface. The information that is 
    /// expected to be of use to users is the "Volume" and "Surface" interfaces (sections 9 and 10). 
    /// </remarks>
    [ComVisible(false)]
    public class CIIsmSpace3D : Object, ITypeCast, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        /// <summary>
        /// Members
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmSpace3D mIIsmSpace3D;

        /// <summary>
        /// Constructor from ptr
        /// </summary>
        public CIIsmSpace3D(Bentley.Structural.Ism.Api_5_0.IIsmSpace3D IIsmSpace3D)
        {
            // The wrapped object is stored without a null check. Any member call on a wrapper
            // around null throws.
            mIIsmSpace3D = IIsmSpace3D;
        }

        #region IIsmSpace3D

        /// <summary>
        /// Returns the Space3DType.Note: This is a base class and thus provides access to the derived Space3DType.
        /// <para>Implements <see cref="IIsmSpace3D.SpaceType " /></para>
        /// </summary>
        IsmSpace3DType IIsmSpace3D.SpaceType
        {
            get
            {
                // The type is read from the wrapped object, so a generic wrapper around a derived
                // space still reports that derived type.
                return mIIsmSpace3D.SpaceType;
            }
        }

        #endregion
        /// <summary>
        /// Returns the Bentley.Structural.Ism.Api_5_0.IIsmSpace3D object associated with this object.
        /// Can only be used from .NET applications.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmSpace3D GetInterface()
        {
            return mIIsmSpace3D;
        }

        #region IIsmSpace3D Members

        /// <summary>
        /// A null other throws because GetInterface is called on it. A null result is returned as
        /// null.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Intersection(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = mIIsmSpace3D.Intersection(other.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        IIsmSpace3D IIsmSpace3D.Difference(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = mIIsmSpace3D.Difference(other.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        /// <summary>
        /// Here Union accepts any space, unlike the volume-only Union on volume wrappers.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Union(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = mIIsmSpace3D.Union(other.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        /// <summary>
        /// Offset builds a new result and wraps it freshly; this wrapper and its underlying object
        /// are not reassigned.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Offset(IIsmPoint3D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = mIIsmSpace3D.Offset(distance.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        IIsmSpace3D IIsmSpace3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = mIIsmSpace3D.InLocalCoordinates(coordinateSystem.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        IIsmSpace3D IIsmSpace3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = mIIsmSpace3D.InGlobalCoordinates(coordinateSystem.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        #endregion

        #region IIsmGeometric Members

        /// <summary>
        /// Equality is delegated with both tolerances; a null other throws before delegation.
        /// </summary>
        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmSpace3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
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
            return mIIsmSpace3D;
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
            return mIIsmSpace3D;
        }

        #endregion
        
        #region ITypeCast Members

        /// <summary>
        /// Returns the Bentley.Structural.Ism.Api_5_0.IIsmSpace3D object associated with this object.
        /// Can only be used from .NET applications.
        /// </summary>
        [ComVisible(false)]
        public Object GetOriginalObject()
        {
            // This is the same reference GetInterface returns. It is typed as Object so callers
            // can cast it to the concrete API interface.
            return mIIsmSpace3D;
        }

        #endregion
    };
}
