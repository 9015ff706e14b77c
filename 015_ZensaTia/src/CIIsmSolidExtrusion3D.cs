using System;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The extrusion of a two-dimensional surface to form a solid is represented by this interface.
    /// </summary>
    /// <remarks>
    /// Essentially, extrusion represents a sweeping operation of a 2D surface into the third dimension,
    /// resulting in a enclosed, three-dimensional volume of finite value.
    /// The extrusion placement defines how the base surface is placed with respect to the extrusion depth; 
    /// the two typical placements are "surface as floor", and "surface as ceiling". 
    /// The extrusion depth defines the amount of thickness for the resultant extrusion. The extrusion depth must be greater than zero.
    /// The coordinate system of the extrusion (this interface provides an integral LCS as well as a "working
    /// coordinate system", as well as methods to switch over to other coordinate systems), is placed on
    /// the surface, and can be any arbitrary location and orientation on the surface. The original value
    /// of the coordinate system (in section 3) should be the intersection of the Bottom Left Back corner
    /// of the bounding box (section 17) and the base surface (surface 3); similarly, the original
    /// value of the surface should be the bottom left corner of the bounding box.
    /// </remarks>
    [ComVisible(false)]
    public class CIIsmSolidExtrusion3D : Object, ITypeCast, IIsmSolidExtrusion3D, IIsmSolid3D, IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        /// <summary>
        /// Members
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmSolidExtrusion3D mIIsmSolidExtrusion3D;


        /// <summary>
        /// Constructor from ptr
        /// </summary>
        public CIIsmSolidExtrusion3D(Bentley.Structural.Ism.Api_5_0.IIsmSolidExtrusion3D IIsmSolidExtrusion3D)
        {
            // The wrapped object is stored as given, with no null check. Every member below
            // dereferences it, so a wrapper built around null throws on first use rather than
            // here.
            mIIsmSolidExtrusion3D = IIsmSolidExtrusion3D;
        }

        #region IIsmSolidExtrusion3D

        /// <summary>
        /// Returns the coordinate system of the Solid Extrusion.
        /// <para>Implements <see cref="IIsmSolidExtrusion3D.CoordinateSystem" /></para>
        /// </summary>
        IIsmCoordinateSystem3D IIsmSolidExtrusion3D.CoordinateSystem
        {
            get
            {
                // The underlying property is read twice, once for the null test and once for the
                // wrap. A null coordinate system is returned as null instead of being wrapped.
                return mIIsmSolidExtrusion3D.CoordinateSystem == null ? null : new CIIsmCoordinateSystem3D(mIIsmSolidExtrusion3D.CoordinateSystem);
            }
        }

        /// <summary>
        /// Returns the base surface of the Solid Extrusion.
        /// <para>Implements <see cref="IIsmSolidExtrusion3D.BaseSurface" /></para>
        /// </summary>
        IIsmSurface2D IIsmSolidExtrusion3D.BaseSurface
        {
            get
            {
                // A null base surface passes through as null. Otherwise each read builds a new
                // CIIsmSurface2D, so two reads never give the same wrapper instance.
                return mIIsmSolidExtrusion3D.BaseSurface == null ? null : new CIIsmSurface2D(mIIsmSolidExtrusion3D.BaseSurface);
            }
        }

        /// <summary>
        /// Returns the thickness of the Extrusion
        /// <para> Implements <see cref="IIsmSolidExtrusion3D.Thickness"/> </para>
        /// </summary>
        public double Thickness
        {
            get
            {
                // The value is returned exactly as the wrapped object reports it. No check that it
                // is greater than zero is made here.
                return mIIsmSolidExtrusion3D.Thickness;
            }
        }

        /// <summary>
        /// Defines where the base surface lies with respect to the thickness of the solid
        /// <para>Implements <see cref="IIsmSolidExtrusion3D.Placement" /></para>
        /// </summary>
        IsmExtrusionPlacement IIsmSolidExtrusion3D.Placement
        {
            get
            {
                return mIIsmSolidExtrusion3D.Placement;
            }
        }
        #endregion

        #region IIsmSpace3D

        /// <summary>
        /// Returns the Space3DType.Note: This derived accessor will always return the type of space as Space3DType.SolidExtrusion.
        /// <para>Implements <see cref="IIsmSpace3D.SpaceType " /></para>
        /// </summary>
        IsmSpace3DType IIsmSpace3D.SpaceType
        {
            get
            {
                // The space type comes from the wrapped object and is not fixed in this class. The
                // value is whatever the underlying object reports.
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSolidExtrusion3D).SpaceType;
            }
        }

        #endregion
        /// <summary>
        /// Returns the Bentley.Structural.Ism.Api_5_0.IIsmSolidExtrusion3D object associated with this object.
        /// Can only be used from .NET applications.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmSolidExtrusion3D GetInterface()
        {
            return mIIsmSolidExtrusion3D;
        }

        #region IIsmSolidExtrusion3D Members


        /// <summary>
        /// A null distance throws NullReferenceException here, because GetInterface is called on it
        /// before the wrapped object is reached. The result is a new wrapper; this object is left
        /// as it was.
        /// </summary>
        IIsmSolidExtrusion3D IIsmSolidExtrusion3D.Offset(IIsmPoint3D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSolidExtrusion3D rRetVal = mIIsmSolidExtrusion3D.Offset(distance.GetInterface());
            return rRetVal == null ? null : new CIIsmSolidExtrusion3D(rRetVal);
        }

        /// <summary>
        /// Same pattern as Offset: a null coordinate system throws here, and a null result from the
        /// wrapped object is returned as null.
        /// </summary>
        IIsmSolidExtrusion3D IIsmSolidExtrusion3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSolidExtrusion3D rRetVal = mIIsmSolidExtrusion3D.InLocalCoordinates(coordinateSystem.GetInterface());
            return rRetVal == null ? null : new CIIsmSolidExtrusion3D(rRetVal);
        }

        /// <summary>
        /// The conversion result is wrapped again as a solid extrusion, so callers keep the
        /// extrusion-specific members on the returned value.
        /// </summary>
        IIsmSolidExtrusion3D IIsmSolidExtrusion3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSolidExtrusion3D rRetVal = mIIsmSolidExtrusion3D.InGlobalCoordinates(coordinateSystem.GetInterface());
            return rRetVal == null ? null : new CIIsmSolidExtrusion3D(rRetVal);
        }

        #endregion

        #region IIsmSolid3D Members

        /// <summary>
        /// Through the IIsmSolid3D view the result is wrapped as the more general CIIsmSolid3D.
        /// Members specific to extrusions are then reached only through GetOriginalObject and a
        /// cast.
        /// </summary>
        IIsmSolid3D IIsmSolid3D.Offset(IIsmPoint3D distance)
        {
            // The cast picks which overload of the underlying API runs. Removing it would call the
            // extrusion-typed Offset and change the returned type.
            Bentley.Structural.Ism.Api_5_0.IIsmSolid3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSolid3D)mIIsmSolidExtrusion3D).Offset(distance.GetInterface());
            return rRetVal == null ? null : new CIIsmSolid3D(rRetVal);
        }

        IIsmSolid3D IIsmSolid3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSolid3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSolid3D)mIIsmSolidExtrusion3D).InLocalCoordinates(coordinateSystem.GetInterface());
            return rRetVal == null ? null : new CIIsmSolid3D(rRetVal);
        }

        IIsmSolid3D IIsmSolid3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSolid3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSolid3D)mIIsmSolidExtrusion3D).InGlobalCoordinates(coordinateSystem.GetInterface());
            return rRetVal == null ? null : new CIIsmSolid3D(rRetVal);
        }

        #endregion

        #region IIsmVolume3D Members

        /// <summary>
        /// The result is wrapped as a general volume, whatever kind of object the wrapped API
        /// returns. A null result stays null.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Intersection(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmSolidExtrusion3D).Intersection(other.GetInterface());
            return rRetVal == null ? null : new CIIsmVolume3D(rRetVal);
        }

        IIsmVolume3D IIsmVolume3D.Difference(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmSolidExtrusion3D).Difference(other.GetInterface());
            return rRetVal == null ? null : new CIIsmVolume3D(rRetVal);
        }

        /// <summary>
        /// Union here takes only a volume as its operand, while the IIsmSpace3D version below
        /// accepts any space.
        /// </summary>
        IIsmVolume3D IIsmVolume3D.Union(IIsmVolume3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmSolidExtrusion3D).Union(other.GetInterface());
            return rRetVal == null ? null : new CIIsmVolume3D(rRetVal);
        }

        IIsmVolume3D IIsmVolume3D.Offset(IIsmPoint3D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmSolidExtrusion3D).Offset(distance.GetInterface());
            return rRetVal == null ? null : new CIIsmVolume3D(rRetVal);
        }

        IIsmVolume3D IIsmVolume3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmSolidExtrusion3D).InLocalCoordinates(coordinateSystem.GetInterface());
            return rRetVal == null ? null : new CIIsmVolume3D(rRetVal);
        }

        IIsmVolume3D IIsmVolume3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmVolume3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmVolume3D)mIIsmSolidExtrusion3D).InGlobalCoordinates(coordinateSystem.GetInterface());
            return rRetVal == null ? null : new CIIsmVolume3D(rRetVal);
        }

        #endregion

        #region IIsmSpace3D Members

        /// <summary>
        /// The IIsmSpace3D view always wraps results as generic CIIsmSpace3D. SpaceType on that
        /// wrapper still reports the actual type of the underlying result.
        /// </summary>
        IIsmSpace3D IIsmSpace3D.Intersection(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSolidExtrusion3D).Intersection(other.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        IIsmSpace3D IIsmSpace3D.Difference(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSolidExtrusion3D).Difference(other.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        IIsmSpace3D IIsmSpace3D.Union(IIsmSpace3D other)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSolidExtrusion3D).Union(other.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        IIsmSpace3D IIsmSpace3D.Offset(IIsmPoint3D distance)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSolidExtrusion3D).Offset(distance.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        IIsmSpace3D IIsmSpace3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSolidExtrusion3D).InLocalCoordinates(coordinateSystem.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        IIsmSpace3D IIsmSpace3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSpace3D rRetVal = ((Bentley.Structural.Ism.Api_5_0.IIsmSpace3D)mIIsmSolidExtrusion3D).InGlobalCoordinates(coordinateSystem.GetInterface());
            return rRetVal == null ? null : new CIIsmSpace3D(rRetVal);
        }

        #endregion

        #region IIsmGeometric Members

        /// <summary>
        /// A null other throws before the comparison runs. Both tolerances are passed through
        /// unchanged to the wrapped object.
        /// </summary>
        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmSolidExtrusion3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }

        #endregion
        
        #region IIsmSolid3D Members

        /// <summary>
        /// Returns the Bentley.Structural.Ism.Api_5_0.IIsmSolid3D object associated with this object.
        /// Can only be used from .NET applications.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSolid3D IIsmSolid3D.GetInterface()
        {
            // Every GetInterface variant and GetOriginalObject return the same underlying
            // reference; only the static type differs.
            return mIIsmSolidExtrusion3D;
        }

        #endregion

        #region IIsmVolume3D Members

        /// <summary>
        /// Returns the Bentley.Structural.Ism.Api_5_0.IIsmVolume3D object associated with this object.
        /// Can only be used from .NET applications.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmVolume3D IIsmVolume3D.GetInterface()
        {
            return mIIsmSolidExtrusion3D;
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
            return mIIsmSolidExtrusion3D;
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
            return mIIsmSolidExtrusion3D;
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
            return mIIsmSolidExtrusion3D;
        }

        #endregion
        
        #region ITypeCast Members

        /// <summary>
        /// Returns the Bentley.Structural.Ism.Api_5_0.IIsmSolidExtrusion3D object associated with this object.
        /// Can only be used from .NET applications.
        /// </summary>
        [ComVisible(false)]
        public Object GetOriginalObject()
        {
            // This returns the raw API object, so callers can cast it to a more specific interface
            // than the one the wrapper exposes.
            return mIIsmSolidExtrusion3D;
        }

        #endregion

    };
}
