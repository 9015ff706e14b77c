using System;
using System.Linq;
using Bentley.Geometry;

namespace Bentley.Structural.Ism.ApiImp 
{
    /// <summary>Base class for a single two-dimensional surface.</summary>
	public abstract class IsmSurface2D : IsmShape2D, Api_3_0.IIsmSurface2D, Api_4_0.IIsmSurface2D, Api_5_0.IIsmSurface2D
    {
        #region Constructor
        /// <summary>Constructor</summary>
        protected IsmSurface2D()
        {
        }
        #endregion

        #region Property Implementations
        /// <summary>Gets the <see cref="Api_5_0.IsmShape2DType"/> for the shape.</summary>
        public override Api_5_0.IsmShape2DType ShapeType
        {
            get { return Api_5_0.IsmShape2DType.Surface; }
        }

        /// <summary>Get the number of surfaces in this IsmShape2D(1 for <see cref="IsmSurface2D"/>, see <see cref="IsmCompositeSurface2D"/>)</summary>
        public override int SurfaceCount
        {
            get { return 1; }
        }
        #endregion

        #region Shape Method Implementations
        /// <summary>Returns one of the surfaces in this IsmShape (only 1 allowed)
        /// This function simply returns this, since there is only 1 surface in this
        /// shape.</summary>
        /// <param name="index">The surface index.  Must be 0.</param>
        /// <returns>The requested surface.</returns>
        /// <exception cref="ArgumentException">if the surface index does not exist for this shape.</exception>
        public override IsmSurface2D Surface(int index)
        {
            // Only index 0 is valid because SurfaceCount is always 1; the composite surface type
            // serves several surfaces through its own override.
            if (index != 0)
                IsmExceptionHelper.ThrowArgumentInvalid("index", "Index must be less than SurfaceCount.");

            // The surface is its own single member, so no copy is made and changes seen through
            // the result are changes to this object.
            return this;
        }

        /// <summary>Returns the shape scaled by the given scaleFactor.</summary>
        protected override IsmShape2D Scaled_Shape(double scaleFactor)
        {
            // Each _Shape hook forwards to the surface-typed method, so an IsmShape2D caller and
            // an IsmSurface2D caller get the same result from one subclass implementation.
            return Scaled(scaleFactor);
        }

        /// <summary>Returns the shape offset by the given amount.</summary>
        protected override IsmShape2D Offset_Shape(IsmPoint2D offset)
        {
            return Offset(offset);
        }

        /// <summary>Returns the shape rotated around the origin.</summary>
        protected override IsmShape2D Rotated_Shape(double angle)
        {
            return Rotated(angle);
        }

        /// <summary>Returns the shape rotated about the given center point.</summary>
        protected override IsmShape2D RotatedAbout_Shape(IsmPoint2D center, double angle)
        {
            return RotatedAbout(center, angle);
        }

        /// <summary>Returns the shape mirrored about the y-axis.</summary>
        protected override IsmShape2D MirroredAboutYAxis_Shape()
        {
            return MirroredAboutYAxis();
        }
        #endregion

        #region Geometric Method Implementations
        /// <summary>Equality test.</summary>
        /// <param name="other">The IsmGeometric to test for Equality.
        /// The <see cref="ShapeType"/> must be same as this shape.
        /// Other types of IsmGeometric objects will return false.
        /// </param>
        /// <param name="proportionalTolerance">Tolerance for accepting a test result.</param>
        /// <param name="absoluteTolerance">Tolerance for accepting a test result.</param>
        /// <returns>true if the other is the same ShapeType and the shape geometries
        /// agree withing the tolerances.
        /// </returns>
        public override bool Equals(IsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            IsmSurface2D surf = other as IsmSurface2D;
            // Any IsmGeometric that is not a surface (including null) is reported as unequal
            // rather than raising an error.
            if (surf == null)
                return false; // wrong type
            // Overload resolution picks the IsmSurface2D overload here because surf is statically
            // typed as IsmSurface2D, so this does not recurse into the IsmGeometric overload.
            return this.Equals(surf, proportionalTolerance, absoluteTolerance);
        }

        /// <summary>Equality test of perimeter and hole boundaries.</summary>
        /// <param name="other">The surface to compare with.</param>
        /// <param name="proportionalTolerance">Tolerance for accepting a test result.</param>
        /// <param name="absoluteTolerance">Tolerance for accepting a test result.</param>
        /// <returns>true if the perimeters and all holes agree within the tolerances.</returns>
        public virtual bool Equals(IsmSurface2D other, double proportionalTolerance, double absoluteTolerance)
        {
            // A null surface never equals this one, so callers may pass the result of a failed
            // cast without checking it first.
            if (other == null)
                return false;
            // The perimeter is compared first, so hole boundaries are read only when the outer
            // boundaries already agree within the tolerances.
            if (!Perimeter.Equals(other.Perimeter, proportionalTolerance, absoluteTolerance))
                return false;
            // Hole counts must match before the loop, which keeps every index passed to
            // other.HolePerimeter inside 0 to HoleCount-1.
            int holeCount = HoleCount;
            if (holeCount != other.HoleCount)
                return false;
            for (int i = 0; i < holeCount; i++)
            {
                // Holes are compared pairwise by index, so two surfaces with the same holes stored
                // in a different order compare unequal.
                if (!HolePerimeter(i).Equals(other.HolePerimeter(i), proportionalTolerance, absoluteTolerance))
                    return false;
            }
            return true;
        }
        #endregion

        #region Surface Method Implementations
        /// <summary>Returns the type of surface this is.</summary>
        public abstract Api_5_0.IsmSurface2DType SurfaceType
        {
            get;
        }

        /// <summary>Returns the number of holes in this surface.</summary>
        public abstract int HoleCount
        {
            get;
        }

        /// <summary>Returns the curve of the hole boundary with the specified index.</summary>
        /// <param name="index">a value between 0 and HoleCount-1</param>
        /// <returns>The hole boundary as an <see cref="IsmCurve2D"/>.</returns>
        /// <exception cref="ArgumentException">if the index is not greater than or equal to 0 and less than HoleCount.</exception>        
        public abstract IsmCurve2D HolePerimeter(int index);          
        #endregion

		#region IIsmSurface2D Implementations
		/// <summary>Gets the outer perimeter boundary of the surface.</summary>
		/// <returns>The surface boundary curve as an IsmCurve2D.</returns>        
		public abstract IsmCurve2D Perimeter { get; }        

		/// <summary>Returns the surface offset by the given amount.</summary>
		/// <param name="offset">The offset to move the entire surface.</param>
		/// <returns>A translated version of this surface.</returns>
        public abstract IsmSurface2D Offset(IsmPoint2D offset);

		/// <summary>Returns the surface rotated by a given angle around the origin.  Does not alter the stored position.</summary>
		/// <param name="angle">The angle (measured in radians) to rotate the area around the origin..</param>
		/// <returns>A rotated version of this surface.</returns>
        public abstract IsmSurface2D Rotated(double angle);

		/// <summary>Returns the surface rotated by a given angle about the specified center point.  Does not alter the stored position.</summary>
		/// <param name="center">The rotation center point.</param>
		/// <param name="angle">The angle (measured in radians) to rotate the surface.</param>
		/// <returns>A rotated version of this surface.</returns>
        public abstract IsmSurface2D RotatedAbout(IsmPoint2D center, double angle);

		/// <summary>Returns the surface that is symmetric reflection of this surface, about a line along the y-axis.</summary>
		/// <returns>A new surface that is symmetric about a line with the y-axis as the line of symmetry.</returns>
        public abstract IsmSurface2D MirroredAboutYAxis();

        /// <summary>Override to return the area, scaled by the given scaleFactor (in meters).</summary>
        protected abstract IsmSurface2D Scaled_Surface(double scaleFactor);        
        #endregion

        #region IIsmSurface2D Implementations
        /// <summary>Returns the area, scaled by the given scaleFactor (in meters).</summary>
        /// <param name="scaleFactor">The scaleFactor.  scaleFactor = 2.0 means the created area will be twice as big.</param>
        /// <returns>The scaled IsmSurface2D.</returns>
        public IsmSurface2D Scaled(double scaleFactor)
        {
            // Public scaling goes through the protected Scaled_Surface hook, so subclasses supply
            // the geometry while this signature stays fixed; a factor of 2.0 doubles linear sizes.
            return Scaled_Surface(scaleFactor);
        }        
        #endregion

        #region Api_3_0.IIsmSurface2D
        bool Api_3_0.IIsmSurface2D.Equals(Api_3_0.IIsmSurface2D other, double proportionalTolerance, double absoluteTolerance)
        {
            // The older-interface argument is converted by SC.Cast and then compared through the
            // same virtual Equals, so every interface version shares one comparison rule and any
            // subclass override.
            return Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }

        int Api_3_0.IIsmSurface2D.HoleCount
        {
            get { return HoleCount; }
        }

        Api_3_0.IIsmCurve2D Api_3_0.IIsmSurface2D.HolePerimeter(int index)
        {
            return HolePerimeter(index);
        }

        Api_3_0.IIsmSurface2D Api_3_0.IIsmSurface2D.MirroredAboutYAxis()
        {
            return MirroredAboutYAxis();
        }

        Api_3_0.IIsmSurface2D Api_3_0.IIsmSurface2D.Offset(Api_3_0.IIsmPoint2D distance)
        {
            // The offset point from the older interface is converted with SC.Cast before the
            // shared Offset is called, so translation behaves the same in every version.
            return Offset(SC.Cast(distance));
        }

        Api_3_0.IIsmCurve2D Api_3_0.IIsmSurface2D.Perimeter
        {
            get { return Perimeter; }
        }

        Api_3_0.IIsmSurface2D Api_3_0.IIsmSurface2D.Rotated(double angle)
        {
            return Rotated(angle);
        }

        Api_3_0.IIsmSurface2D Api_3_0.IIsmSurface2D.RotatedAbout(Api_3_0.IIsmPoint2D center, double angle)
        {
            // The center point is converted the same way; the angle is passed through unchanged in
            // radians.
            return RotatedAbout(SC.Cast(center), angle);
        }

        Api_3_0.IsmSurface2DType Api_3_0.IIsmSurface2D.SurfaceType
        {
            // The surface type is mapped into the version 3 enumeration by SC.Cast3, so that
            // version sees only its own enumeration type.
            get { return SC.Cast3(SurfaceType); }
        }
        #endregion

        #region Api_4_0.IIsmSurface2D
        bool Api_4_0.IIsmSurface2D.Equals(Api_4_0.IIsmSurface2D other, double proportionalTolerance, double absoluteTolerance)
        {
            // Same shared comparison as the version 3 entry point, reached through the version 4
            // interface.
            return Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }

        int Api_4_0.IIsmSurface2D.HoleCount
        {
            get { return HoleCount; }
        }

        Api_4_0.IIsmCurve2D Api_4_0.IIsmSurface2D.HolePerimeter(int index)
        {
            return HolePerimeter(index);
        }

        Api_4_0.IIsmSurface2D Api_4_0.IIsmSurface2D.MirroredAboutYAxis()
        {
            return MirroredAboutYAxis();
        }

        Api_4_0.IIsmSurface2D Api_4_0.IIsmSurface2D.Offset(Api_4_0.IIsmPoint2D distance)
        {
            return Offset(SC.Cast(distance));
        }

        Api_4_0.IIsmCurve2D Api_4_0.IIsmSurface2D.Perimeter
        {
            get { return Perimeter; }
        }

        Api_4_0.IIsmSurface2D Api_4_0.IIsmSurface2D.Rotated(double angle)
        {
            return Rotated(angle);
        }

        Api_4_0.IIsmSurface2D Api_4_0.IIsmSurface2D.RotatedAbout(Api_4_0.IIsmPoint2D center, double angle)
        {
            return RotatedAbout(SC.Cast(center), angle);
        }

        Api_4_0.IsmSurface2DType Api_4_0.IIsmSurface2D.SurfaceType
        {
            // SC.Cast4 maps the surface type into the version 4 enumeration.
            get { return SC.Cast4(SurfaceType); }
        }
        #endregion

        #region Api_5_0.IIsmSurface2D
        bool Api_5_0.IIsmSurface2D.Equals(Api_5_0.IIsmSurface2D other, double proportionalTolerance, double absoluteTolerance)
        {
            // Same shared comparison as the other versions, reached through the version 5
            // interface.
            return Equals(SC.Cast(other), proportionalTolerance, absoluteTolerance);
        }

        int Api_5_0.IIsmSurface2D.HoleCount
        {
            get { return HoleCount; }
        }

        Api_5_0.IIsmCurve2D Api_5_0.IIsmSurface2D.HolePerimeter(int index)
        {
            return HolePerimeter(index);
        }

        Api_5_0.IIsmSurface2D Api_5_0.IIsmSurface2D.MirroredAboutYAxis()
        {
            return MirroredAboutYAxis();
        }

        Api_5_0.IIsmSurface2D Api_5_0.IIsmSurface2D.Offset(Api_5_0.IIsmPoint2D distance)
        {
            return Offset(SC.Cast(distance));
        }

        Api_5_0.IIsmCurve2D Api_5_0.IIsmSurface2D.Perimeter
        {
            get { return Perimeter; }
        }

        Api_5_0.IIsmSurface2D Api_5_0.IIsmSurface2D.Rotated(double angle)
        {
            return Rotated(angle);
        }

        Api_5_0.IIsmSurface2D Api_5_0.IIsmSurface2D.RotatedAbout(Api_5_0.IIsmPoint2D center, double angle)
        {
            return RotatedAbout(SC.Cast(center), angle);
        }

        Api_5_0.IsmSurface2DType Api_5_0.IIsmSurface2D.SurfaceType
        {
            // Even version 5 goes through SC.Cast5 rather than returning SurfaceType directly.
            get { return SC.Cast5(SurfaceType); }
        }
        #endregion
    }
}
