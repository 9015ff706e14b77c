/*
 * Wraps an interop 2D curve chain from the Bentley ISM API and exposes it both as this namespace's
 * IIsmCurveChain2D and as the IIsmCurve2D it extends. The one field holds the wrapped chain.
 * Chain-specific members call it directly, while curve members first cast it to the interop
 * IIsmCurve2D and call that interface's member. Returned interop points, curves, chains and
 * polylines are wrapped in new wrapper objects, with null passed through as null. Wrapper
 * arguments are unwrapped with GetInterface before each call.
 */
using System;
using Interop = Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
	[System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmCurveChain2D : ITypeCast, IIsmCurveChain2D
	{
		/// <summary>
		/// Set once in the constructor. Every member, including the three GetInterface overloads
		/// and GetOriginalObject, works on this same object.
		/// </summary>
		private Bentley.Structural.Ism.Api_5_0.IIsmCurveChain2D mIIsmCurveChain2D;

		public CIIsmCurveChain2D(Bentley.Structural.Ism.Api_5_0.IIsmCurveChain2D IIsmCurveChain2D)
        {
			mIIsmCurveChain2D = IIsmCurveChain2D;
        }

		/// <summary>
		/// CurveCount and Length are public, so they can be read on a CIIsmCurveChain2D directly;
		/// the rest are explicit and need an interface reference.
		/// </summary>
		public int CurveCount
		{
			get
			{
				return mIIsmCurveChain2D.CurveCount;
			}
		}
		
		IsmCurve2DType IIsmCurve2D.CurveType
		{
			get
			{
				// The cast picks the interop IIsmCurve2D view of the chain, and every IIsmCurve2D
				// member below uses the same cast.
				return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).CurveType;
			}
		}

		IIsmPoint2D IIsmCurve2D.StartPoint
		{
			get
			{
				// The property is read twice, once for the null test and once for the wrap. Each
				// call of this getter returns a new CIIsmPoint2D.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).StartPoint == null)
				{
					return null;
				}
				else
				{
					return new CIIsmPoint2D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).StartPoint);
				}
			}
		}

		IIsmPoint2D IIsmCurve2D.EndPoint
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).EndPoint == null)
				{
					return null;
				}
				else
				{
					return new CIIsmPoint2D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).EndPoint);
				}
			}
		}

		IIsmPoint2D IIsmCurve2D.StartDirection
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).StartDirection == null)
				{
					return null;
				}
				else
				{
					return new CIIsmPoint2D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).StartDirection);
				}
			}
		}

		IIsmPoint2D IIsmCurve2D.EndDirection
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).EndDirection == null)
				{
					return null;
				}
				else
				{
					return new CIIsmPoint2D(((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).EndDirection);
				}
			}
		}

		public double Length
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).Length;
			}
		}
		
		[System.Runtime.InteropServices.ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmCurveChain2D GetInterface()
		{
			return mIIsmCurveChain2D;
		}

		/// <summary>
		/// The index is passed through unchecked, so range handling is left to the interop chain.
		/// Each returned curve is wrapped as a plain CIIsmCurve2D.
		/// </summary>
		IIsmCurve2D IIsmCurveChain2D.Curve(int index)
		{
			Interop.IIsmCurve2D result = mIIsmCurveChain2D.Curve(index);
	
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmCurve2D(result);
			}
		}

		/// <summary>
		/// The chain's own Offset returns a CIIsmCurveChain2D, while IIsmCurve2D.Offset further
		/// down returns a plain CIIsmCurve2D; which one runs depends on the interface type the
		/// caller holds. Rotated, RotatedAbout and MirroredAboutYAxis come in the same two forms.
		/// </summary>
		IIsmCurveChain2D IIsmCurveChain2D.Offset(IIsmPoint2D distance)
		{
			Interop.IIsmCurveChain2D result = mIIsmCurveChain2D.Offset(distance.GetInterface());
	
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmCurveChain2D(result);
			}
		}

		IIsmCurveChain2D IIsmCurveChain2D.RotatedAbout(IIsmPoint2D center, double angle)
		{
			// The center is unwrapped first, so a null center throws NullReferenceException before
			// the interop call. The same holds for the distance in both Offset overloads and for
			// the other curve in both Equals overloads.
			Interop.IIsmCurveChain2D result = mIIsmCurveChain2D.RotatedAbout(center.GetInterface(), angle);
	
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmCurveChain2D(result);
			}
		}

		IIsmCurveChain2D IIsmCurveChain2D.Rotated(double angle)
		{
			Interop.IIsmCurveChain2D result = mIIsmCurveChain2D.Rotated(angle);
	
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmCurveChain2D(result);
			}
		}

		IIsmCurveChain2D IIsmCurveChain2D.MirroredAboutYAxis()
		{
			Interop.IIsmCurveChain2D result = mIIsmCurveChain2D.MirroredAboutYAxis();
	
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmCurveChain2D(result);
			}
		}

		IIsmPoint2D IIsmCurve2D.PointAlongLength(double distance)
		{
			Interop.IIsmPoint2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).PointAlongLength(distance);
	
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmPoint2D(result);
			}
		}
		
		IIsmPoint2D IIsmCurve2D.PointAlongRatio(double ratio)
		{
			Interop.IIsmPoint2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).PointAlongRatio(ratio);
	
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmPoint2D(result);
			}
		}

		IIsmPoint2D IIsmCurve2D.DirectionAlongLength(double distance)
		{
			Interop.IIsmPoint2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).DirectionAlongLength(distance);
	
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmPoint2D(result);
			}
		}

		IIsmPoint2D IIsmCurve2D.DirectionAlongRatio(double ratio)
		{
			Interop.IIsmPoint2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).DirectionAlongRatio(ratio);
	
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmPoint2D(result);
			}
		}

		/// <summary>
		/// Goes through the interop IIsmCurve2D member, so the result is typed as a plain curve and
		/// wrapped in CIIsmCurve2D even though it comes from a chain.
		/// </summary>
		IIsmCurve2D IIsmCurve2D.Offset(IIsmPoint2D distance)
		{
			Interop.IIsmCurve2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).Offset(distance.GetInterface());
	
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmCurve2D(result);
			}
		}

		IIsmCurve2D IIsmCurve2D.RotatedAbout(IIsmPoint2D center, double angle)
		{
			Interop.IIsmCurve2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).RotatedAbout(center.GetInterface(), angle);
	
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmCurve2D(result);
			}
		}

		IIsmCurve2D IIsmCurve2D.Rotated(double angle)
		{
			Interop.IIsmCurve2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).Rotated(angle);
	
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmCurve2D(result);
			}
		}

		IIsmCurve2D IIsmCurve2D.MirroredAboutYAxis()
		{
			Interop.IIsmCurve2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).MirroredAboutYAxis();
	
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmCurve2D(result);
			}
		}

		IIsmPolyline2D IIsmCurve2D.ToPolyline(double maxError)
		{
			Interop.IIsmPolyline2D result = ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).ToPolyline(maxError);
	
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmPolyline2D(result);
			}
		}

		bool IIsmCurve2D.IsClosed(double proportionalTolerance, double absoluteTolerance)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).IsClosed(proportionalTolerance, absoluteTolerance);
		}

		/// <summary>
		/// Takes the other curve's interop IIsmCurve2D, so any IIsmCurve2D wrapper can be compared,
		/// not only a chain.
		/// </summary>
		bool IIsmCurve2D.Equals(IIsmCurve2D other, double proportionalTolerance, double absoluteTolerance)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmCurve2D)mIIsmCurveChain2D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
		}

		bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmCurveChain2D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
		}

		/// <summary>
		/// These three GetInterface overloads return the same chain object, converted to the
		/// interop interface each caller asks for. Only the public one returns it typed as the
		/// chain itself.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmCurve2D IIsmCurve2D.GetInterface()
		{
			return mIIsmCurveChain2D;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmGeometric2D IIsmGeometric2D.GetInterface()
		{
			return mIIsmCurveChain2D;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
		{
			return mIIsmCurveChain2D;
		}

        /// <summary>
        /// Returns the wrapped chain as object, the same instance that the GetInterface overloads
        /// return.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmCurveChain2D;
        }
    }
}
