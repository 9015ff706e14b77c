/*
 * Adapts one Bentley ISM two-dimensional surface to the ZensaTia IIsmSurface2D interface and its
 * bases IIsmShape2D, IIsmGeometric2D and IIsmGeometric. Every member forwards to the single
 * wrapped field. Geometry arguments are unwrapped with GetInterface, and geometry results come
 * back in new CIIsmCurve2D, CIIsmSurface2D or CIIsmShape2D wrappers, with a null result returned
 * as null. The field is never reassigned, so a transform leaves this wrapper pointing at the same
 * Bentley object.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
 	[ComVisible(false)]
	public class CIIsmSurface2D : ITypeCast, IIsmSurface2D
	{
		/// <summary>
		/// Set only by the constructor, with no null test.
		/// </summary>
		Bentley.Structural.Ism.Api_5_0.IIsmSurface2D mIIsmSurface2D;

		public CIIsmSurface2D(Bentley.Structural.Ism.Api_5_0.IIsmSurface2D IIsmSurface2D)
		{
			mIIsmSurface2D = IIsmSurface2D;
		}
				
		/// <summary>
		/// SurfaceType, HoleCount, ShapeType, SurfaceCount and Area return Bentley values
		/// unchanged. Of these, only HoleCount, SurfaceCount and Area are public.
		/// </summary>
		IsmSurface2DType IIsmSurface2D.SurfaceType
		{
			get {
				return mIIsmSurface2D.SurfaceType;
			}
		}
			
		IIsmCurve2D IIsmSurface2D.Perimeter
		{
			get
			{
				if (mIIsmSurface2D.Perimeter == null)
				{
					return null;
				}
				return new CIIsmCurve2D(mIIsmSurface2D.Perimeter);
			}
		}
			
		public int HoleCount
		{
			get {
				return mIIsmSurface2D.HoleCount;
			}
		}
			
		IsmShape2DType IIsmShape2D.ShapeType
		{
			get {
				return ((Bentley.Structural.Ism.Api_5_0.IIsmShape2D)mIIsmSurface2D).ShapeType;
			}
		}
			
		public int SurfaceCount
		{
			get {
				return ((Bentley.Structural.Ism.Api_5_0.IIsmShape2D)mIIsmSurface2D).SurfaceCount;
			}
		}
			
		public double Area
		{
			get {
				return ((Bentley.Structural.Ism.Api_5_0.IIsmShape2D)mIIsmSurface2D).Area;
			}
		}
			
		[ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmSurface2D GetInterface()
		{
			return mIIsmSurface2D;
		}
			
		/// <summary>
		/// index goes to Bentley unchecked, so the valid range and out-of-range behaviour are those
		/// of the Bentley HolePerimeter. A null result becomes null rather than a wrapper.
		/// </summary>
		IIsmCurve2D IIsmSurface2D.HolePerimeter(int index)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmCurve2D Result = mIIsmSurface2D.HolePerimeter(index);
			if (Result == null)
			{
				return null;
			}
			return new CIIsmCurve2D(Result);
		}

		/// <summary>
		/// There are two Offset implementations. This one, reached through an IIsmSurface2D
		/// reference, returns a CIIsmSurface2D, while IIsmShape2D.Offset below returns a
		/// CIIsmShape2D over the shape-level result. Which one runs depends only on the static
		/// interface type of the caller's reference, and Rotated, RotatedAbout and
		/// MirroredAboutYAxis are split the same way.
		/// </summary>
		IIsmSurface2D IIsmSurface2D.Offset(IIsmPoint2D distance)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmSurface2D Result = mIIsmSurface2D.Offset(distance.GetInterface());
			if (Result == null)
			{
				return null;
			}
			return new CIIsmSurface2D(Result);
		}

		IIsmSurface2D IIsmSurface2D.RotatedAbout(IIsmPoint2D center, double angle)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmSurface2D Result = mIIsmSurface2D.RotatedAbout(center.GetInterface(), angle);
			if (Result == null)
			{
				return null;
			}
			return new CIIsmSurface2D(Result);
		}

		IIsmSurface2D IIsmSurface2D.Rotated(double angle)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmSurface2D Result = mIIsmSurface2D.Rotated(angle);
			if (Result == null)
			{
				return null;
			}
			return new CIIsmSurface2D(Result);
		}

		IIsmSurface2D IIsmSurface2D.MirroredAboutYAxis()
		{
			Bentley.Structural.Ism.Api_5_0.IIsmSurface2D Result = mIIsmSurface2D.MirroredAboutYAxis();
			if (Result == null)
			{
				return null;
			}
			return new CIIsmSurface2D(Result);
		}

		/// <summary>
		/// Explicit implementation keeps this three-argument comparison apart from the other two
		/// Equals overloads and from object.Equals. other is unwrapped, so a null other throws
		/// NullReferenceException.
		/// </summary>
		bool IIsmSurface2D.Equals(IIsmSurface2D other, double proportionalTolerance, double absoluteTolerance)
		{
			return mIIsmSurface2D.Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
		}
		
		/// <summary>
		/// The cast is an upcast the compiler already permits, as IIsmShape2D.GetInterface below
		/// returns the field with no cast. Union, Intersection and Subtract each return a new
		/// CIIsmShape2D, not a surface wrapper.
		/// </summary>
		IIsmShape2D IIsmShape2D.Union(IIsmShape2D otherShape)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmShape2D Result = ((Bentley.Structural.Ism.Api_5_0.IIsmShape2D) mIIsmSurface2D).Union(otherShape.GetInterface());
			if (Result == null)
			{
				return null;
			}
			return new CIIsmShape2D(Result);
		}

		IIsmShape2D IIsmShape2D.Intersection(IIsmShape2D otherShape)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmShape2D Result = ((Bentley.Structural.Ism.Api_5_0.IIsmShape2D) mIIsmSurface2D).Intersection(otherShape.GetInterface());
			if (Result == null)
			{
				return null;
			}
			return new CIIsmShape2D(Result);
		}

		IIsmShape2D IIsmShape2D.Subtract(IIsmShape2D otherShape)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmShape2D Result = ((Bentley.Structural.Ism.Api_5_0.IIsmShape2D) mIIsmSurface2D).Subtract(otherShape.GetInterface());
			if (Result == null)
			{
				return null;
			}
			return new CIIsmShape2D(Result);
		}

		/// <summary>
		/// Unlike the other shape results, a single surface is wrapped as CIIsmSurface2D, matching
		/// the declared return type.
		/// </summary>
		IIsmSurface2D IIsmShape2D.Surface(int index)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmSurface2D Result = ((Bentley.Structural.Ism.Api_5_0.IIsmShape2D) mIIsmSurface2D).Surface(index);
			if (Result == null)
			{
				return null;
			}
			return new CIIsmSurface2D(Result);
		}

		IIsmShape2D IIsmShape2D.Offset(IIsmPoint2D distance)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmShape2D Result = ((Bentley.Structural.Ism.Api_5_0.IIsmShape2D) mIIsmSurface2D).Offset(distance.GetInterface());
			if (Result == null)
			{
				return null;
			}
			return new CIIsmShape2D(Result);
		}

		IIsmShape2D IIsmShape2D.RotatedAbout(IIsmPoint2D center, double angle)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmShape2D Result = ((Bentley.Structural.Ism.Api_5_0.IIsmShape2D) mIIsmSurface2D).RotatedAbout(center.GetInterface(), angle);
			if (Result == null)
			{
				return null;
			}
			return new CIIsmShape2D(Result);
		}

		IIsmShape2D IIsmShape2D.Rotated(double angle)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmShape2D Result = ((Bentley.Structural.Ism.Api_5_0.IIsmShape2D) mIIsmSurface2D).Rotated(angle);
			if (Result == null)
			{
				return null;
			}
			return new CIIsmShape2D(Result);
		}

		IIsmShape2D IIsmShape2D.MirroredAboutYAxis()
		{
			Bentley.Structural.Ism.Api_5_0.IIsmShape2D Result = ((Bentley.Structural.Ism.Api_5_0.IIsmShape2D) mIIsmSurface2D).MirroredAboutYAxis();
			if (Result == null)
			{
				return null;
			}
			return new CIIsmShape2D(Result);
		}

		bool IIsmShape2D.Equals(IIsmShape2D other, double proportionalTolerance, double absoluteTolerance)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmShape2D) mIIsmSurface2D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
		}

		bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric) mIIsmSurface2D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
		}
		
		/// <summary>
		/// There is one GetInterface per base interface, and each returns the same field, so
		/// unwrapping through any of them reaches this Bentley surface.
		/// </summary>
		[ComVisible(false)] Bentley.Structural.Ism.Api_5_0.IIsmShape2D IIsmShape2D.GetInterface()
		{
			return mIIsmSurface2D;
		}

		[ComVisible(false)] Bentley.Structural.Ism.Api_5_0.IIsmGeometric2D IIsmGeometric2D.GetInterface()
		{
			return mIIsmSurface2D;
		}

		[ComVisible(false)] Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
		{
			return mIIsmSurface2D;
		}

		[ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmSurface2D;
		}
	}
}
