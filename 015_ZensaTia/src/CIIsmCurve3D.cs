/*
 * Wraps an interop 3D curve object from the Bentley ISM API so callers can use it through this
 * namespace's own IIsmCurve3D interface. The single field holds the wrapped object, and every
 * property and method forwards to it. Each interop point, polyline or curve that comes back is
 * wrapped in a new CIIsmPoint3D, CIIsmPolyline3D or CIIsmCurve3D, and a null result is passed on
 * as null. Arguments go the other way: wrapper points, curves and coordinate systems are unwrapped
 * with GetInterface before the call. The GetInterface overloads and GetOriginalObject all hand
 * back that same underlying object.
 */
using System;
using Interop = Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
	/// <summary>
	/// Hides this class from COM clients; the same attribute sits on each member that hands out the
	/// interop object.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmCurve3D : ITypeCast, IIsmCurve3D
    {
		/// <summary>
		/// The wrapped interop curve, set once in the constructor and never reassigned here, so
		/// every member reads the same object. Nothing checks it for null, so a null here makes
		/// each member throw NullReferenceException on first use.
		/// </summary>
		private Bentley.Structural.Ism.Api_5_0.IIsmCurve3D mIIsmCurve3D;

		public CIIsmCurve3D(Bentley.Structural.Ism.Api_5_0.IIsmCurve3D IIsmCurve3D)
        {
			mIIsmCurve3D = IIsmCurve3D;
        }

        /// <summary>
        /// Explicitly implemented, so CurveType and the other IIsmCurve3D-qualified members can be
        /// reached only through an IIsmCurve3D reference, not on a CIIsmCurve3D variable.
        /// </summary>
        IsmCurve3DType IIsmCurve3D.CurveType
        {
            get
			{
				return mIIsmCurve3D.CurveType;
            }
        }

        IIsmPoint3D IIsmCurve3D.StartPoint
        {
            get
			{
				// The underlying StartPoint is read twice, once for the null test and once to wrap
				// it. Each call of this getter builds a new CIIsmPoint3D, so two reads give
				// distinct wrapper objects that are not reference-equal.
				if (mIIsmCurve3D.StartPoint == null)
				{
					return null;
				}
				else
				{
					return new CIIsmPoint3D(mIIsmCurve3D.StartPoint);
				}
            }
        }

        IIsmPoint3D IIsmCurve3D.EndPoint
        {
            get
			{
				if (mIIsmCurve3D.EndPoint == null)
				{
					return null;
				}
				else
				{
					return new CIIsmPoint3D(mIIsmCurve3D.EndPoint);
				}
            }
        }

        /// <summary>
        /// Directions come back in the same point type as positions and are wrapped the same way,
        /// with null passed on as null.
        /// </summary>
        IIsmPoint3D IIsmCurve3D.StartDirection
        {
            get
			{
				if (mIIsmCurve3D.StartDirection == null)
				{
					return null;
				}
				else
				{
					return new CIIsmPoint3D(mIIsmCurve3D.StartDirection);
				}
            }
        }

        IIsmPoint3D IIsmCurve3D.EndDirection
        {
            get
			{
				if (mIIsmCurve3D.EndDirection == null)
				{
					return null;
				}
				else
				{
					return new CIIsmPoint3D(mIIsmCurve3D.EndDirection);
				}
            }
        }

        /// <summary>
        /// Length, ControlPointCount and RegionCount are public, so they can be read on a
        /// CIIsmCurve3D variable without a cast, unlike the explicitly implemented members.
        /// </summary>
        public double Length
        {
			get
			{
				return mIIsmCurve3D.Length;
			}
		}

        public int ControlPointCount
        {
			get
			{
				return mIIsmCurve3D.ControlPointCount;
			}
		}

        public int RegionCount
        {
			get
			{
				return mIIsmCurve3D.RegionCount;
			}
		}

		/// <summary>
		/// Returns the wrapped object itself, not a copy, so code that unwraps this curve for
		/// another interop call passes this exact instance.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmCurve3D GetInterface()
		{
			return mIIsmCurve3D;
		}

		IIsmPoint3D IIsmCurve3D.PointAlongLength(double distance)
        {
			Interop.IIsmPoint3D result = mIIsmCurve3D.PointAlongLength(distance);

			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmPoint3D(result);
			}
        }

        IIsmPoint3D IIsmCurve3D.PointAlongRatio(double ratio)
        {
			Interop.IIsmPoint3D result = mIIsmCurve3D.PointAlongRatio(ratio);

			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmPoint3D(result);
			}
        }

        IIsmPoint3D IIsmCurve3D.DirectionAlongLength(double distance)
        {
			Interop.IIsmPoint3D result = mIIsmCurve3D.DirectionAlongLength(distance);

			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmPoint3D(result);
			}
        }

        IIsmPoint3D IIsmCurve3D.DirectionAlongRatio(double ratio)
        {
			Interop.IIsmPoint3D result = mIIsmCurve3D.DirectionAlongRatio(ratio);

			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmPoint3D(result);
			}
        }

        /// <summary>
        /// The argument is unwrapped first, so a null point throws NullReferenceException here
        /// before the interop call runs. The same holds for Ratio, LimitedRatio, Offset, both
        /// coordinate-system conversions and both Equals overloads.
        /// </summary>
        IIsmPoint3D IIsmCurve3D.ClosestPoint(IIsmPoint3D point)
        {
			Interop.IIsmPoint3D result = mIIsmCurve3D.ClosestPoint(point.GetInterface());
			
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmPoint3D(result);
			}
        }

        double IIsmCurve3D.Ratio(IIsmPoint3D point)
        {
            return mIIsmCurve3D.Ratio(point.GetInterface());
        }

        double IIsmCurve3D.LimitedRatio(IIsmPoint3D point)
        {
            return mIIsmCurve3D.LimitedRatio(point.GetInterface());
        }

        /// <summary>
        /// The index is passed through unchecked, so range handling is left to the interop object.
        /// </summary>
        IIsmPoint3D IIsmCurve3D.ControlPoint(int index)
        {
			Interop.IIsmPoint3D result = mIIsmCurve3D.ControlPoint(index);
			
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmPoint3D(result);
			}
        }

        IIsmPolyline3D IIsmCurve3D.ToControlPointPolyline()
        {
			Interop.IIsmPolyline3D result = mIIsmCurve3D.ToControlPointPolyline();
			
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmPolyline3D(result);
			}
        }

        /// <summary>
        /// Unlike the other calls, this result is not tested for null; it is always wrapped in a
        /// new CIList_IIsmPoint3D_.
        /// </summary>
        IList_IIsmPoint3D_ IIsmCurve3D.ControlPoints()
        {
			return new CIList_IIsmPoint3D_(mIIsmCurve3D.ControlPoints());
        }

        IIsmPolyline3D IIsmCurve3D.ToPolyline(double maxError)
        {
			Interop.IIsmPolyline3D result = mIIsmCurve3D.ToPolyline(maxError);
			
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmPolyline3D(result);
			}
        }

        IIsmPolyline3D IIsmCurve3D.ToDefaultPolyline()
        {
			Interop.IIsmPolyline3D result = mIIsmCurve3D.ToDefaultPolyline();
			
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmPolyline3D(result);
			}
        }

        bool IIsmCurve3D.HasStandardLocationStartPoint()
        {
            return mIIsmCurve3D.HasStandardLocationStartPoint();
        }

        bool IIsmCurve3D.HasStandardBoundaryStartPoint()
        {
            return mIIsmCurve3D.HasStandardBoundaryStartPoint();
        }

        int IIsmCurve3D.StandardBoundaryStartPointIndex()
        {
            return mIIsmCurve3D.StandardBoundaryStartPointIndex();
        }

        bool IIsmCurve3D.HasStandardBoundaryDirection()
        {
            return mIIsmCurve3D.HasStandardBoundaryDirection();
        }

        bool IIsmCurve3D.IsRegionLinear(int index)
        {
            return mIIsmCurve3D.IsRegionLinear(index);
        }

        bool IIsmCurve3D.IsClosed(double proportionalTolerance, double absoluteTolerance)
        {
            return mIIsmCurve3D.IsClosed(proportionalTolerance, absoluteTolerance);
        }

        bool IIsmCurve3D.IsPlanar(double tolerance)
        {
            return mIIsmCurve3D.IsPlanar(tolerance);
        }

        /// <summary>
        /// Transforming calls return a new CIIsmCurve3D around whatever curve the interop object
        /// returns, and this wrapper's own field stays as it was.
        /// </summary>
        IIsmCurve3D IIsmCurve3D.Offset(IIsmPoint3D distance)
        {
			Interop.IIsmCurve3D result = mIIsmCurve3D.Offset(distance.GetInterface());
			
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmCurve3D(result);
			}
        }

        IIsmCurve3D IIsmCurve3D.Reversed()
        {
			Interop.IIsmCurve3D result = mIIsmCurve3D.Reversed();
			
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmCurve3D(result);
			}
        }

        IIsmCurve3D IIsmCurve3D.Scaled(double scaleFactor)
        {
			Interop.IIsmCurve3D result = mIIsmCurve3D.Scaled(scaleFactor);
			
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmCurve3D(result);
			}
        }

        IIsmCurve3D IIsmCurve3D.InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
			Interop.IIsmCurve3D result = mIIsmCurve3D.InLocalCoordinates(coordinateSystem.GetInterface());
			
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmCurve3D(result);
			}
        }

        IIsmCurve3D IIsmCurve3D.InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem)
        {
			Interop.IIsmCurve3D result = mIIsmCurve3D.InGlobalCoordinates(coordinateSystem.GetInterface());
			
			if (result == null)
			{
				return null;
			}
			else
			{
				return new CIIsmCurve3D(result);
			}
        }
        
        /// <summary>
        /// There are two Equals overloads because IIsmCurve3D and IIsmGeometric each declare one.
        /// This one compares against another 3D curve's interop object.
        /// </summary>
        bool IIsmCurve3D.Equals(IIsmCurve3D other, double proportionalTolerance, double absoluteTolerance)
        {
            return mIIsmCurve3D.Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
        }
        
        /// <summary>
        /// The cast to the interop IIsmGeometric selects that interface's Equals on the wrapped
        /// object, which matches the IIsmGeometric argument type.
        /// </summary>
        bool IIsmGeometric.Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmGeometric)mIIsmCurve3D).Equals(other.GetInterface(), proportionalTolerance, absoluteTolerance);
		}

		/// <summary>
		/// Both explicit GetInterface overloads return the same field, converted to whichever
		/// interop geometric interface the caller asked for.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D IIsmGeometric3D.GetInterface()
		{
			return mIIsmCurve3D;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmGeometric IIsmGeometric.GetInterface()
		{
			return mIIsmCurve3D;
		}

        /// <summary>
        /// Returns the same wrapped interop object as GetInterface, typed as object for callers
        /// going through ITypeCast.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmCurve3D;
        }
    }
}
