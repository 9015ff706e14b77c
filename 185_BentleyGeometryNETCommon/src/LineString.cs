using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Description of LineString.
    /// </summary>
    [Serializable]
    public class LineString : NullGeometry, ILineStringConstruction, ILineStringGetIndexedData, ILineString, IPrimitiveCurve, ICurve, ISweepable, IDgnCurveVectorMember, IGeometry, ILineStringSetIndexedData, IBoundedParametricCurve, IExtensibleParametricCurve
        {
        /// <summary>
        /// Stays null until the first AddPoint, and every reader treats null the same as an empty
        /// list. Code added here must keep that null check.
        /// </summary>
        private List<DPoint3d> mPoint;

        /// <summary>
        /// No list is allocated here, so an unused instance holds no storage.
        /// </summary>
        public LineString()
            {
            }

        #region ILineStringConstructionConcreteInterface

        
        /// <summary>
        /// Add a single point to the LineString.
        /// </summary>
        public bool AddPoint(DPoint3d Point)
            {
            if (mPoint == null)
                {
                mPoint = new List<DPoint3d>();
                }
            mPoint.Add(Point);
            // Always true. The result exists only to match the construction interface.
            return true;
            }

        /// <summary>
        /// Return total number of values of the LineString.
        /// </summary>
        public int GetPointCount()
            {
            if (mPoint != null)
                {
                return mPoint.Count;
                }
            return 0;
            }

        /// <summary>
        /// Enumeration is deferred, so it reads the list when iterated rather than when called.
        /// Adding or setting a point during iteration makes the List enumerator throw
        /// InvalidOperationException.
        /// </summary>
        public IEnumerable<DPoint3d> Points()
            {
            if (mPoint != null)
                {
                foreach (DPoint3d thisValue in mPoint)
                    {
                    yield return thisValue;
                    }
                }
            }

        
        /// <summary>
        /// Validate the construction; always succeeds.
        /// </summary>
        public bool ValidateConstruction()
            {
            // No count check is made, so zero or one point passes. The Curve queries then get that
            // degenerate input.
            return true;
            }

        #endregion

        /// <summary>
        /// The argument is not checked, so a null handler throws NullReferenceException at the call
        /// below.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            // The cast chooses the DDHandle overload for line strings. Dropping it could send this
            // object to another overload.
            handler.DDHandle ((ILineString)this);
            }

     
        #region ILineStringGetIndexedDataConcreteInterface

        public bool TryGetPoint(int index, out DPoint3d value)
            {
            if (mPoint == null)
                {
                value = default (DPoint3d);
                return false;
                }

            var     n = mPoint.Count;
            // An out-of-range index returns false but still hands back the nearest end point, so a
            // caller that ignores the result gets a clamped value. With 3 points, index -1 gives
            // point 0 and index 5 gives point 2, both with false. With no points the value is
            // default.
            if (index < 0)
                {
                value = default (DPoint3d);
                if (n > 0)
                    {
                    value = mPoint[0];
                    }
                return false;
                }

            if (index >= n)
                {
                value = default (DPoint3d);
                if (n > 0)
                    {
                    value = mPoint[n - 1];
                    }
                return false;
                }

            value = mPoint[index];
            return true;
            }


        public bool TrySetPoint(int index, DPoint3d value)
            {
            // Replaces an existing point only and never grows the list, so index == count fails.
            // Use AddPoint to append.
            if (mPoint != null && index >= 0 && index < mPoint.Count)
                {
                mPoint[index] = value;
                return true;
                }

            return false;
            }

        #endregion

        /// <summary>
        /// Evaluate Coordinates of a fraction.
        /// </summary>
        /// <param name="fraction">Input fraction parameter.</param>
        /// <returns>point at the fraction.</returns>
        public DPoint3d PointAtFraction(double fraction)
            {
            // The cast picks the Curve overload that reads points by index. This class implements
            // several interfaces, so passing an uncast this could bind a different overload or not
            // compile.
            return Curve.PointAtFraction((ILineStringGetIndexedData)this, fraction);
            }

        /// <summary>
        /// Evaluate Coordinates and first derivative
        /// </summary>
        /// <param name="fraction">Input fraction parameter.</param>
        /// <param name="derivative">first derivative</param>
        /// <returns>point at the fraction.</returns>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative)
            {
            return Curve.PointAtFraction((ILineStringGetIndexedData)this, fraction, out derivative);
            }

        /// <summary>
        /// Evaluate Coordinates, first and second derivatives.
        /// </summary>
        /// <param name="fraction">Input fraction parameter.</param>
        /// <param name="derivative1">first derivative</param>
        /// <param name="derivative2">second derivative</param>
        /// <returns>point at the fraction.</returns>
        public DPoint3d PointAtFraction(double fraction, out DVector3d derivative1, out DVector3d derivative2)
            {
            return Curve.PointAtFraction((ILineStringGetIndexedData)this, fraction, out derivative1, out derivative2);
            }

        /// <summary>
        /// Compute Length of a curve.
        /// </summary>
        public double Length()
            {
            return Curve.Length((ILineStringGetIndexedData)this);
            }

        /// <summary>
        /// Compute Length of a curve.
        /// </summary>
        public double Length(double fraction0, double fraction1)
            {
            return Curve.Length((ILineStringGetIndexedData)this, fraction0, fraction1);
            }

        /// <summary>
        /// Compute Length in XY of a curve.
        /// </summary>
        public double LengthXY()
            {
            return Curve.LengthXY((ILineStringGetIndexedData)this);
            }

        /// <summary>
        /// Compute Length  in XY of a curve.
        /// </summary>
        public double LengthXY(double fraction0, double fraction1)
            {
            return Curve.LengthXY((ILineStringGetIndexedData)this, fraction0, fraction1);
            }

        public void Stroke(IStrokeOptions options, IStrokeCollector collector)
            {
            Curve.Stroke((ILineStringGetIndexedData)this, options, collector);
            }

        /// <summary>
        /// Return the highest degree of continuity on any knot interval.
        /// </summary>
        public int DegreeOfContinuity()
            {
            return Curve.DegreeOfContinuity((ILineStringGetIndexedData)this);
            }

        public void AppendPlaneIntersectionIntervals(DPlane3d plane, IList<DSegment1d> intervals)
            {
            // Unlike the other queries, this passes the ILineString view, so it binds the
            // plane-intersection overload for that interface.
            Curve.AppendPlaneIntersectionIntervals((ILineString)this, plane, intervals);
            }


        /// <summary>
        /// Find the fraction at a signed distance from a start fraction.
        /// </summary>
        public bool FractionAtSignedDistance(double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
            {
            return Curve.FractionAtSignedDistance((ILineStringGetIndexedData)this, startFraction, signedDistance, extend, out resultFraction);
            }

        /// <summary>
        /// Find the fraction at a signed XY distance from a start fraction.
        /// </summary>
        public bool FractionAtSignedDistanceXY(double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction)
            {
            return Curve.FractionAtSignedDistanceXY((ILineStringGetIndexedData)this, startFraction, signedDistance, extend, out resultFraction);
            }

        public void ClosestPoint(DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
            {
            Curve.ClosestPoint((ILineStringGetIndexedData)this, spacePoint, extend, out fraction, out xyz);
            }

        public void ClosestPointXY(DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz)
            {
            Curve.ClosestPointXY((ILineStringGetIndexedData)this, spacePoint, extend, out fraction, out xyz);
            }

        /// <summary>
        /// Find the fraction at a signed distance from a start fraction.
        /// </summary>
        public bool FractionAtSignedDistance(double startFraction, double signedDistance, out double resultFraction)
            {
            return Curve.FractionAtSignedDistance((ILineStringGetIndexedData)this, startFraction, signedDistance, out resultFraction);
            }

        /// <summary>
        /// Find the fraction at a signed XY distance from a start fraction.
        /// </summary>
        public bool FractionAtSignedDistanceXY(double startFraction, double signedDistance, out double resultFraction)
            {
            return Curve.FractionAtSignedDistanceXY((ILineStringGetIndexedData)this, startFraction, signedDistance, out resultFraction);
            }

        public void ClosestPoint(DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
            {
            Curve.ClosestPoint((ILineStringGetIndexedData)this, spacePoint, out fraction, out xyz);
            }

        public void ClosestPointXY(DPoint3d spacePoint, out double fraction, out DPoint3d xyz)
            {
            Curve.ClosestPointXY((ILineStringGetIndexedData)this, spacePoint, out fraction, out xyz);
            }

        /// Return a period for extended function if defined and curve is periodic.
        public bool IsExtensionPeriodic(out double period)
            {
            return Curve.IsExtensionPeriodic((ILineStringGetIndexedData)this, out period);
            }

        /// Test if extended function are periodic.
        public bool IsPeriodic()
            {
            return Curve.IsPeriodic((ILineStringGetIndexedData)this);
            }

        /// Test if the curve is closed.
        public bool IsClosed()
            {
            return Curve.IsClosed((ILineStringGetIndexedData)this);
            }

        }
    }
