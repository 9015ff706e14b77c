using System;

namespace ZensaTia
{
    /// <summary>
    /// A com wrapper for IIsmPerimeterSurface2D
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmPerimeterSurface2D : ITypeCast, IIsmPerimeterSurface2D
    {
        /// <summary>
        /// This reference alone serves every surface, shape and geometric interface the wrapper
        /// implements; the explicit members below only choose which underlying interface a call
        /// goes through.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmPerimeterSurface2D mIIsmPerimeterSurface2D;

        /// <summary>
        /// Constructor to wrap an existing interface
        /// </summary>
        public CIIsmPerimeterSurface2D(Bentley.Structural.Ism.Api_5_0.IIsmPerimeterSurface2D IIsmPerimeterSurface2D)
        {
            // The reference is stored without a null check; a null argument only fails on the
            // first forwarded call.
            mIIsmPerimeterSurface2D = IIsmPerimeterSurface2D;
        }

        /// <summary>
        /// Represents the type of this surface
        /// </summary>
        IsmSurface2DType IIsmSurface2D.SurfaceType { get {  return mIIsmPerimeterSurface2D.SurfaceType; } }
        /// <summary>
        /// Return the perimeter of this instance
        /// </summary>
        IIsmCurve2D IIsmSurface2D.Perimeter
        {
            // A null perimeter is returned as null; otherwise a fresh wrapper is created on every
            // read.
            get { return mIIsmPerimeterSurface2D.Perimeter == null ? null : new CIIsmCurve2D(mIIsmPerimeterSurface2D.Perimeter); } 
        }
        /// <summary>
        /// Returns the number of holes associated with this Surface
        /// </summary>
        public int HoleCount { get {  return mIIsmPerimeterSurface2D.HoleCount; } }
        /// <summary>
        /// Represents the type of this shape
        /// </summary>
        IsmShape2DType IIsmShape2D.ShapeType { get {  return mIIsmPerimeterSurface2D.ShapeType; } }
        /// <summary>
        /// The number of surfaces associated with this shape.
        /// </summary>
        public int SurfaceCount { get {  return mIIsmPerimeterSurface2D.SurfaceCount; } }
        /// <summary>
        /// Returns the area of this shape
        /// </summary>
        public double Area { get {  return mIIsmPerimeterSurface2D.Area; } }

        /// <summary>
        /// Gets the CLR wrapped interface instance
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmPerimeterSurface2D GetInterface() { return mIIsmPerimeterSurface2D; }
        /// <summary>
        /// Returns the Hole curve associated with this Surface
        /// </summary>
        /// <remarks>
        /// Invalid index will return null
        /// </remarks>
        IIsmCurve2D IIsmSurface2D.HolePerimeter(int index)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmCurve2D result = mIIsmPerimeterSurface2D.HolePerimeter(index);
            // An invalid index gives null from the model, and that null is passed on rather than
            // wrapped.
            return result == null ? null : new CIIsmCurve2D(result);
        }
        
        /// <summary>
        /// Returns a copy of this surface translated by a vector
        /// </summary>
        /// <remarks>
        /// Parameter distance is the translation vector
        /// </remarks>
        IIsmSurface2D IIsmSurface2D.Offset(IIsmPoint2D distance)
        {
            // The cast selects the IIsmSurface2D overload of Offset, because the underlying type
            // also inherits an IIsmShape2D Offset with a different return type; the result is
            // wrapped as a surface.
            Bentley.Structural.Ism.Api_5_0.IIsmSurface2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmSurface2D)mIIsmPerimeterSurface2D).Offset(distance.GetInterface());
            return result == null ? null : new CIIsmSurface2D(result);
        }
        
        /// <summary>
        /// Returns a copy of this surface rotated about a point
        /// </summary>
        /// <remarks>
        /// Parameter center is the point about which to rotate with angle in degrees
        /// </remarks>
        IIsmSurface2D IIsmSurface2D.RotatedAbout(IIsmPoint2D center, double angle)
        {
            // The cast chooses the surface overload so that the COM caller receives an
            // IIsmSurface2D.
            Bentley.Structural.Ism.Api_5_0.IIsmSurface2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmSurface2D)mIIsmPerimeterSurface2D).RotatedAbout(center.GetInterface(), angle);
            return result == null ? null : new CIIsmSurface2D(result);
        }
        
        /// <summary>
        /// Returns a copy of this surface rotated about its first perimeter vertex
        /// </summary>
        /// <remarks>
        /// Angle is in degrees
        /// </remarks>
        IIsmSurface2D IIsmSurface2D.Rotated(double angle)
        {
            // The cast chooses the surface version of Rotated, whose result is wrapped as a
            // surface and not as a shape.
            Bentley.Structural.Ism.Api_5_0.IIsmSurface2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmSurface2D)mIIsmPerimeterSurface2D).Rotated(angle);
            return result == null ? null : new CIIsmSurface2D(result);
        }
        
        /// <summary>
        /// Returns a copy of this surface mirrored about the y-axis
        /// </summary>
        IIsmSurface2D IIsmSurface2D.MirroredAboutYAxis()
        {
            Bentley.Structural.Ism.Api_5_0.IIsmSurface2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmSurface2D)mIIsmPerimeterSurface2D).MirroredAboutYAxis();
            return result == null ? null : new CIIsmSurface2D(result);
        }
        
        /// <summary>
        /// Tests if another IIsmSurface2D describes the same surface as this one to within given tolerances
        /// </summary>
        bool IIsmSurface2D.Equals(IIsmSurface2D other, double proportionalTolerance, double absoluteTolerance)
        {
            // Surface equality is called without a cast; other is unwrapped, so a null argument
            // throws here.
            return mIIsmPerimeterSurface2D.Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }
        
        /// <summary>
        /// Returns a new shape which is the union of this one and the given one
        /// </summary>
        IIsmShape2D IIsmShape2D.Union(IIsmShape2D otherShape)
        {
            // Boolean operations can produce any shape, so the result is wrapped as a general
            // CIIsmShape2D; a null result stays null.
            Bentley.Structural.Ism.Api_5_0.IIsmShape2D result = mIIsmPerimeterSurface2D.Union(otherShape.GetInterface());
            return result == null ? null : new CIIsmShape2D(result);
        }
        
        /// <summary>
        /// Returns a new shape which is the intersection of this one and the given one
        /// </summary>
        IIsmShape2D IIsmShape2D.Intersection(IIsmShape2D otherShape)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmShape2D result = mIIsmPerimeterSurface2D.Intersection(otherShape.GetInterface());
            return result == null ? null : new CIIsmShape2D(result);
        }
        
        /// <summary>
        /// Returns a new shape which is this shape minus the given one
        /// </summary>
        IIsmShape2D IIsmShape2D.Subtract(IIsmShape2D otherShape)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmShape2D result = mIIsmPerimeterSurface2D.Subtract(otherShape.GetInterface());
            return result == null ? null : new CIIsmShape2D(result);
        }
        
        /// <summary>
        /// Returns the surface associated with the given index
        /// </summary>
        IIsmSurface2D IIsmShape2D.Surface(int index)
        {
            // The index is passed through unchecked; any null result is returned as null.
            Bentley.Structural.Ism.Api_5_0.IIsmSurface2D result = mIIsmPerimeterSurface2D.Surface(index);
            return result == null ? null : new CIIsmSurface2D(result);
        }
        
        /// <summary>
        /// Returns a copy of this shape translated by a vector
        /// </summary>
        /// <remarks>
        /// Parameter distance is the translation vector
        /// </remarks>
        IIsmShape2D IIsmShape2D.Offset(IIsmPoint2D distance)
        {
            // The cast to IIsmShape2D picks the shape overload, so the result is wrapped as a
            // shape, matching this explicit interface member.
            Bentley.Structural.Ism.Api_5_0.IIsmShape2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmShape2D)mIIsmPerimeterSurface2D).Offset(distance.GetInterface());
            return result == null ? null : new CIIsmShape2D(result);
        }
        
        /// <summary>
        /// Returns a copy of this shape rotated about a point
        /// </summary>
        /// <remarks>
        /// Parameter center is the point about which to rotate with angle in degrees
        /// </remarks>
        IIsmShape2D IIsmShape2D.RotatedAbout(IIsmPoint2D center, double angle)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmShape2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmShape2D)mIIsmPerimeterSurface2D).RotatedAbout(center.GetInterface(), angle);
            return result == null ? null : new CIIsmShape2D(result);
        }
        
        /// <summary>
        /// Returns a copy of this shape rotated about its first perimeter vertex
        /// </summary>
        /// <remarks>
        /// Angle is in degrees
        /// </remarks>
        IIsmShape2D IIsmShape2D.Rotated(double angle)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmShape2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmShape2D)mIIsmPerimeterSurface2D).Rotated(angle);
            return result == null ? null : new CIIsmShape2D(result);
        }
        
        /// <summary>
        /// Returns a copy of this shape mirrored about its y-axis
        /// </summary>
        IIsmShape2D IIsmShape2D.MirroredAboutYAxis()
        {
            Bentley.Structural.Ism.Api_5_0.IIsmShape2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmShape2D)mIIsmPerimeterSurface2D).MirroredAboutYAxis();
            return result == null ? null : new CIIsmShape2D(result);
        }
        
        /// <summary>
        /// Tests if another IIsmShape2D describes the same shape as this one to within given tolerances
        /// </summary>
        bool IIsmShape2D.Equals(IIsmShape2D other, double proportionalTolerance, double absoluteTolerance)
        {
            // The casts here and below pick the Equals overload that belongs to each interface, so
            // each explicit member compares through its own interface.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmShape2D)mIIsmPerimeterSurface2D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }
        
        /// <summary>
        /// Tests whether this IIsmGeometric is equivalent to another one, given some tolerances
        /// </summary>
        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmPerimeterSurface2D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }
        /// <summary>
        /// Gets the CLR wrapped interface instance
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurface2D IIsmSurface2D.GetInterface() { return mIIsmPerimeterSurface2D; }
        /// <summary>
        /// Gets the CLR wrapped interface instance
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmShape2D IIsmShape2D.GetInterface() { return mIIsmPerimeterSurface2D; }
        /// <summary>
        /// Gets the CLR wrapped interface instance
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric2D IIsmGeometric2D.GetInterface() { return mIIsmPerimeterSurface2D; }
        /// <summary>
        /// Gets the CLR wrapped interface instance
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface() { return mIIsmPerimeterSurface2D; }

        /// <summary>
        /// Get the wrapped object
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject() { return mIIsmPerimeterSurface2D; }
    }
}
