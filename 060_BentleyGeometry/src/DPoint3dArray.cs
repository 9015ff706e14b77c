namespace Bentley.Geometry
{
using System;

        ///<summary>
        /// static methods with calculations on DPoint3d[] arrays
        ///</summary>
[System.SerializableAttribute ()]
public static class DPoint3dArray
{
    /// <summary>
    /// Return and array of numPoints points along a line segment
    /// </summary>
    /// <param name="segment">Segment to sample.</param>
    /// <param name="numPoints">Number of points.</param>
    /// <returns></returns>
    public static DPoint3d[] Along ( ref DSegment3d segment, int numPoints)
        {
        // Zero points gives an empty array; negative gives null.
        if (numPoints < 0)
            return null;
        DPoint3d[] pointArray = new DPoint3d[numPoints];
        // A single point is placed at the segment midpoint, not the start.
        if (numPoints == 1)
            {
            pointArray[0] = segment.PointAtFraction (0.5);

            return pointArray;
            }

        pointArray[0] = segment.StartPoint;
        pointArray[numPoints - 1] = segment.EndPoint;
        // Example: numPoints=5 gives df=0.25 and fractions 0, 0.25, 0.5, 0.75, 1; ends are
        // assigned exactly rather than computed from i*df.
        double df = 1.0 / (numPoints - 1);
        for (int i = 1; i < numPoints - 1; i++)
            {
            double f = i * df;
            pointArray[i] = segment.PointAtFraction (f);
            }
        return pointArray;
        }
        /// <summary>
        /// Stroke the ellipse with equal chord lengths.
        /// </summary>
        /// <param name="ellipse">Ellipse to sample.</param>
        /// <param name="numPoints">Number of points.</param>
        public static DPoint3d[] AlongWithEqualChordLength (ref DEllipse3d ellipse, int numPoints)
            {
            // Needs at least 2 points because the solver fixes both ends at fractions 0 and 1.
            if (numPoints < 2)
                return null;

            EllipseSquaredChordLengthEvaluator evaluator
                    = new EllipseSquaredChordLengthEvaluator (ref ellipse);

            AdjacentIntervalDifferenceEquationNewtonRaphsonSolver solver
                    = new AdjacentIntervalDifferenceEquationNewtonRaphsonSolver (0.0, 1.0, numPoints);

            // Returns null if Newton iteration fails to converge or the tridiagonal system cannot
            // be solved.
            if (solver.RunIterations (evaluator))
                {
                DPoint3d[ ] pointArray = new DPoint3d[numPoints];
                for (int i = 0; i < numPoints; i++)
                    {
                    double fraction = solver.GetX (i);
                    pointArray[i]
                            = ellipse.PointAtFraction (fraction);
                    }
                return pointArray;
                }
            return null;

            }

        /// <summary>
        /// Stroke the ellipse with equal chord error.
        /// </summary>
        /// <param name="ellipse">Ellipse to sample.</param>
        /// <param name="numPoints">Number of points.</param>
        public static DPoint3d[] AlongWithEqualChordError (ref DEllipse3d ellipse, int numPoints)
            {
            if (numPoints < 2)
                return null;

            EllipseSquaredChordDeviationEvaluator evaluator
                    = new EllipseSquaredChordDeviationEvaluator (ref ellipse);

            AdjacentIntervalDifferenceEquationNewtonRaphsonSolver solver
                    = new AdjacentIntervalDifferenceEquationNewtonRaphsonSolver (0.0, 1.0, numPoints);

            if (solver.RunIterations (evaluator))
                {
                DPoint3d[] pointArray = new DPoint3d[numPoints];
                for (int i = 0; i < numPoints; i++)
                    {
                    double fraction = solver.GetX (i);
                    pointArray[i]
                            = ellipse.PointAtFraction (fraction);
                    }
                return pointArray;
                }
            return null;

            }

        class EllipseSquaredChordLengthEvaluator : AdjacentIntervalDifferenceEquationNewtonRaphsonSolver.IntervalFunctionEvaluator
            {
            DEllipse3d mEllipse;
            /// <summary>
            ///
            /// </summary>
            /// <param name="ellipse"></param>
            public EllipseSquaredChordLengthEvaluator (ref DEllipse3d ellipse)
                {
                mEllipse = ellipse;
                }
            /// <summary>
            /// Evaluate the chord length and derivatives wrt two FRACTION parameters.
            ///
            /// </summary>
            /// <param name="x0"></param>
            /// <param name="x1"></param>
            /// <param name="f"></param>
            /// <param name="dfdx0"></param>
            /// <param name="dfdx1"></param>
            /// <returns></returns>
            public bool EvaluateWithDerivatives (double x0, double x1, out double f,
                    out double dfdx0, out double dfdx1
                    )
                {
                DVector3d dXdf0, dXdf1;
                DPoint3d P0 = mEllipse.PointAtFraction (x0, out dXdf0);
                DPoint3d P1 = mEllipse.PointAtFraction (x1, out dXdf1);
                DVector3d chord = new DVector3d (ref P0, ref P1);
                // Squared length avoids a square root and keeps derivatives smooth; equal squares
                // still mean equal lengths.
                f = chord.DotProduct (ref chord);
                // Derivative of |P1-P0|^2: the x0 term is negative because P0 enters the chord
                // with a minus sign.
                dfdx0 = -2.0 * chord.DotProduct (ref dXdf0);
                dfdx1 = 2.0 * chord.DotProduct (ref dXdf1);
                return true;
                }

            /// <summary>
            /// Evaluate the objective function.
            ///                       Return false if unable to evaluate the function.
            /// </summary>
            /// <param name="x0"></param>
            /// <param name="x1"></param>
            /// <param name="f"></param>
            /// <returns></returns>
            public bool Evaluate (double x0, double x1, out double f)
                {
                DPoint3d P0 = mEllipse.PointAtFraction (x0);
                DPoint3d P1 = mEllipse.PointAtFraction (x1);
                f = P0.DistanceSquared (ref P1);
                return true;
                }
            }
        /// <summary>
        /// Measures squared distance from the parameter midpoint of the arc to the chord line.
        /// </summary>
        class EllipseSquaredChordDeviationEvaluator : AdjacentIntervalDifferenceEquationNewtonRaphsonSolver.IntervalFunctionEvaluator
            {
            DEllipse3d mEllipse;
            DVector3d mNormal;
            /// <summary>
            ///
            /// </summary>
            /// <param name="ellipse"></param>
            public EllipseSquaredChordDeviationEvaluator (ref DEllipse3d ellipse)
                {
                mEllipse = ellipse;
                mNormal = ellipse.UnitNormal;
                }
            /// <summary>
            /// Evaluate the chord length and derivatives wrt two FRACTION parameters.
            ///
            /// </summary>
            /// <param name="x0"></param>
            /// <param name="x1"></param>
            /// <param name="f"></param>
            /// <param name="dfdx0"></param>
            /// <param name="dfdx1"></param>
            /// <returns></returns>
            public bool EvaluateWithDerivatives (double x0, double x1, out double f,
                    out double dfdx0, out double dfdx1
                    )
                {
                // Always reports failure so the solver uses finite differences of Evaluate.
                f = 0.0;
                dfdx0 = 0.0;
                dfdx1 = 0.0;
                return false;
                }

            /// <summary>
            /// Evaluate the objective function.
            ///                       Return false if unable to evaluate the function.
            /// </summary>
            /// <param name="x0"></param>
            /// <param name="x1"></param>
            /// <param name="f"></param>
            /// <returns></returns>
            public bool Evaluate (double x0, double x1, out double f)
                {
                DPoint3d P0 = mEllipse.PointAtFraction (x0);
                DPoint3d P1 = mEllipse.PointAtFraction (x1);
                DVector3d chord = new DVector3d (ref P0, ref P1);
                DVector3d chordNormal = DVector3d.Zero;
                // chordNormal is computed but not used below.
                chordNormal.CrossProduct (ref chord, ref mNormal);
                double fMid = 0.5 * (x0 + x1);
                DPoint3d PMid = mEllipse.PointAtFraction (fMid);
                DVector3d V0 = new DVector3d (ref P0, ref PMid);

                double numerator = V0.DotProduct (ref chord);
                double denominator = chord.DotProduct (ref chord);
                // mu is the projection parameter of the midpoint onto the chord; a zero-length
                // chord makes the denominator zero.
                double mu = numerator / denominator;

                // deviation = V0 - mu*chord, the component of the midpoint offset perpendicular to
                // the chord.
                DVector3d deviation = DVector3d.FromSumOf (ref V0, 1.0, ref chord, -mu);

                f = deviation.DotProduct (ref deviation);
                return true;
                }
            }

        /// <summary>
        /// Stroke the ellipse with equal chord lengths.
        /// </summary>
        /// <param name="ellipse">Ellipse to sample.</param>
        /// <param name="chordLength">Chord length</param>
        /// <returns></returns>
        public static DPoint3d[] AlongWithEqualChordLength
                    ( ref DEllipse3d ellipse, double chordLength)
            {
            double arcLength = Math.Abs (ellipse.ArcLength ());
            double startAngleRadians = ellipse.StartAngle.Radians;
            double sweepRadians = ellipse.SweepAngle.Radians;
            // STEP 1: CALCULATE DEFAULT NUMBER OF POINTS AT ~CHORDLENGTH
            int numPoints = 1000;                       // Default unless changed
            int maxPoints = numPoints + 1;
            chordLength = Math.Abs (chordLength);
            if (arcLength < chordLength * numPoints)
                {
                // Truncates, e.g. arcLength 10 and chordLength 3 give 3; a chord longer than the
                // arc gives 0 and null below.
                numPoints = (int)(arcLength / chordLength);
                }
            if (numPoints < 1)
                {
                return null;
                }
            // STEP 2: STROKE
            double[] angles = new double[maxPoints];
            int numAngles = 0;
            double angleK, angleNext = startAngleRadians;
            angles[numAngles++] = angleNext;

            DPoint3d pointK = DPoint3d.Zero;
            DVector3d tangentVector;
            DVector3d chordVector = DVector3d.Zero;
            DPoint3d pointNext;
            double function, derivative, deltaAngle, cSquare, divisor;
            cSquare = chordLength * chordLength;
            int maxIterations = 10;
            double delAngleTol = 1.0e-10;    // TO AVOID DIVIDE CREATING INFINITIES
            while (numAngles < maxPoints)
                {

                pointK = ellipse.PointAtAngle (Angle.FromRadians (angleNext), out tangentVector);
                divisor = tangentVector.Magnitude;
                // Initial angle step is chordLength / |tangent|, a first-order estimate of the
                // angle giving that chord.
                if (!Geometry.SafeDivide (out deltaAngle, chordLength, divisor, 0.0))
                    {
                    return null;
                    }
                if (sweepRadians < 0.0)
                    {
                    deltaAngle = -deltaAngle;           // FOR CLOCKWISE ARC
                    }
                angleK = angleNext + deltaAngle;        // INITIAL GUESS
                // Forces the Newton loop to run at least once.
                deltaAngle = 1.0;
                for (int iter = 0; Math.Abs (deltaAngle) > delAngleTol && iter < maxIterations; iter++)
                    {
                    pointNext = ellipse.PointAtAngle (Angle.FromRadians (angleK), out tangentVector);
                    chordVector.DifferenceOf (ref pointNext, ref pointK);
                    // Newton on g(angle) = |P(angle) - Pk|^2 - c^2, whose root puts the next point
                    // exactly one chord away.
                    function = chordVector.DotProduct (ref chordVector) - cSquare;
                    derivative = 2.0 * chordVector.DotProduct (ref tangentVector);
                    if (!Geometry.SafeDivide (out deltaAngle, function, derivative, 0.0))
                        {
                        return null;
                        }
                    angleK -= deltaAngle;
                    }

                if (Math.Abs (deltaAngle) > delAngleTol)
                    {
                    return null;		// OVER MAXITERATIONS WITHOUT CONVERGENCE
                    }
                // Stops once the next angle reaches or passes the sweep end, so the last point is
                // the last full chord, not the arc end.
                if (Math.Abs (angleK - startAngleRadians) >= Math.Abs (sweepRadians))
                    {
                    break;              // N.B. EQUAL CHORD LENGTHS -> DON'T STROKE LAST PIECE
                    }
                angles[numAngles++] = angleK;
                angleNext = angleK;
                } // while AFTER MAXPOINTS
            // STEP 3: PACK RETURN ARRAY
            DPoint3d[] rPoints = new DPoint3d[numAngles];
            int i;
            for (i = 0; i < numAngles; i++)
                rPoints[i] = ellipse.PointAtAngle (Angle.FromRadians (angles[i]));

            return rPoints;
            }

    /// <summary>
    /// Compute numPoints points along an ellipse.
    /// </summary>
    /// <param name="path">Ellipse to sample</param>
    /// <param name="numPoints">Number of points.</param>
    public static DPoint3d[] Along ( ref DEllipse3d path, int numPoints)
        {
        if (numPoints < 0)
            return null;
        DPoint3d[] pointArray = new DPoint3d[numPoints];
        // Zero points gives an empty array; a single point is the parameter midpoint.
        if (numPoints == 1)
            {
            pointArray[0] = path.PointAtFraction (0.5);

            return pointArray;
            }

        pointArray[0] = path.PointAtFraction (0.0);
        pointArray[numPoints - 1] = path.PointAtFraction (1.0);
        // Equal steps in the fraction parameter, which are not equal arc lengths unless the
        // ellipse is circular.
        double df = 1.0 / (numPoints - 1);
        for (int i = 1; i < numPoints - 1; i++)
            {
            double f = i * df;
            pointArray[i] = path.PointAtFraction (f);
            }
        return pointArray;
        }

    /// <summary>
    /// Compute numPoints points along an ellipse, spaced with equal arc length.
    /// </summary>
    /// <param name="path">Ellipse to sample</param>
    /// <param name="numPoints">Number of points.</param>
    public static DPoint3d[] AlongWithEqualArcLength ( ref DEllipse3d path, int numPoints)
        {
        if (numPoints < 0)
            return null;
        DPoint3d[] pointArray = new DPoint3d[numPoints];
        // Computed before the numPoints checks, so the arc length is evaluated even when it is not
        // used.
        double arcLength = path.ArcLength ();
        if (numPoints == 1)
            {
            pointArray[0] = path.PointAtFraction (0.5);
            return pointArray;
            }

        pointArray[0] = path.PointAtFraction (0.0);
        pointArray[numPoints - 1] = path.PointAtFraction (1.0);
        double df = 1.0 / (numPoints - 1);
        for (int i = 1; i < numPoints - 1; i++)
            {
            double uniformFraction = i * df;
            // Example: arcLength 12 with numPoints 4 targets lengths 4 and 8 for the interior
            // points.
            double arcLengthAt = uniformFraction * arcLength;
            double fraction;
            // The return value of ArcLengthToFraction is ignored, so the fraction is used as
            // returned.
            path.ArcLengthToFraction (arcLengthAt, out fraction);
            pointArray[i] = path.PointAtFraction (fraction);
            }
        return pointArray;
        }

    /// <summary>
    /// Search for the point farthest from a base point.
    /// </summary>
    /// <param name="points">Points to search</param>
    /// <param name="basePoint">BasePoint for distance measurements</param>
    /// <param name="farPoint">Returned most distant point</param>
    /// <returns></returns>
    public static bool SearchDistantPoint (DPoint3d[ ] points, ref DPoint3d basePoint, out DPoint3d farPoint)
        {
        double dist;
        double dist0 = 0.0;
        // If every point coincides with the base point, farPoint stays the base point while true
        // is returned.
        farPoint = basePoint;
        int n = points.Length;
        int i;
        if (n > 0)
            for (i = 0; i < n; i++)
                {
                dist = basePoint.DistanceSquared (ref points [i]);
                // Strict comparison keeps the first of equally distant points.
                if (dist > dist0)
                    {
                    dist0 = dist;
                    farPoint = points [i];
                    }
                }
        return (n > 0);
        }

    /// <summary>
    /// For each point in array, form vector from BasePoint and cross with reference vector.  Return vector and cross product vector with largest magnitude.
    /// </summary>
    /// <param name="points">Points to search</param>
    /// <param name="point0">Base point for vectors</param>
    /// <param name="vector0">Reference vector</param>
    /// <param name="vector1">Computed vector with maximal cross product</param>
    /// <param name="crossProduct">Computed maximal cross product</param>
    /// <returns></returns>
    public static bool SearchMaximumCrossProductTarget (DPoint3d[ ] points, ref DPoint3d point0,
            ref DVector3d vector0,
            out DVector3d vector1, out DVector3d crossProduct)
        {
        int n = points.Length;
        // When all vectors are parallel to vector0 the outputs stay zero while the method still
        // returns true.
        vector1 = crossProduct = DVector3d.Zero;
        DVector3d vector = DVector3d.Zero;
        DVector3d vCrossCCW = DVector3d.Zero;
        double crossLength;
        double maxLength = 0.0;
        if (n < 1)
            return false;
        int i;
        for (i = 0; i < n; i++)
            {
            vector.DifferenceOf (ref points [i], ref point0);
            vCrossCCW.CrossProduct (ref vector0, ref vector);
            crossLength = vCrossCCW.MagnitudeSquared;
            // Squared magnitudes are compared; the ordering is the same as for magnitudes.
            if (crossLength > maxLength)
                {
                maxLength = crossLength;
                vector1 = vector;
                crossProduct = vCrossCCW;
                }
            }

        return true;
        }

    /// <summary>
    /// Compute the centroid of points in an array.
    /// </summary>
    /// <param name="points">Array of points</param>
    /// <param name="xyzCentroid">xyzCentroid</param>
    /// <returns></returns>
    public static bool Centroid (DPoint3d[ ] points, out DPoint3d xyzCentroid)
        {
        int n = points.Length;
        if (n < 1)
            {
            xyzCentroid = DPoint3d.Zero;
            return false;
            }
        // Starts the sum from the first point, so the loop begins at index 1.
        xyzCentroid = points [0];
        DPoint3d xyz;
        int i;
        for (i = 1; i < n; i++)
            {
            xyz = points [i];
            xyzCentroid.x += xyz.x;
            xyzCentroid.y += xyz.y;
            xyzCentroid.z += xyz.z;
            }
        double divisor = 1.0 / n;
        xyzCentroid.x *= divisor;
        xyzCentroid.y *= divisor;
        xyzCentroid.z *= divisor;
        return true;
        }

    /// <summary>
    /// Compute the plane through the points; if non-coplanar, make the plane pass through three points with largest triangle area.
    /// </summary>
    /// <param name="points">Points to approximate</param>
    /// <param name="plane">Computed plane</param>
    public static bool ApproximatePlane (DPoint3d[] points, out DPlane3d plane)
        {
        plane = new DPlane3d ();
        if (points.Length < 3)
            {
            return false;
            }
        DPoint3d centroid;
        // The plane passes through the centroid, with normal from the farthest point direction
        // crossed with the direction giving the largest cross product.
        Centroid (points, out centroid);
        DPoint3d farPoint;
        DPoint3dArray.SearchDistantPoint (points, ref centroid, out farPoint);
        DVector3d vector0 = new DVector3d (ref centroid, ref farPoint);
        DVector3d vector1, crossProduct;
        DPoint3dArray.SearchMaximumCrossProductTarget (points, ref centroid,
                ref vector0, out vector1, out crossProduct);
        // A zero cross product means all points are collinear or coincident, so no plane is
        // defined and false is returned.
        if (crossProduct.NormalizeInPlace () > 0.0)
            {
            plane = new DPlane3d (ref centroid, ref crossProduct);
            return true;
            }
        return false;
        }

    /// <summary>
    /// Compute the local to world and world to local transforms for a plane through the points; if non-coplanar, make the plane pass through three points with largest triangle area.  Return the planes as local to world and world to local transforms.
    /// </summary>
    /// <param name="points">Points to approximate</param>
    /// <param name="WorldToLocal">Transform from plane to world</param>
    /// <param name="LocalToWorld">Transform from world to plane</param>
    /// <returns></returns>
    public static bool ApproximatePlaneTransforms (DPoint3d[ ] points,
            out DTransform3d WorldToLocal, out DTransform3d LocalToWorld)
        {
        WorldToLocal = LocalToWorld = DTransform3d.Identity;
        if (points.Length < 3)
            {
            return false;
            }
        DPoint3d centroid;
        Centroid (points, out centroid);
        DPoint3d farPoint;
        DPoint3dArray.SearchDistantPoint (points, ref centroid, out farPoint);
        DVector3d vector0 = new DVector3d (ref centroid, ref farPoint);
        DVector3d vector1, crossProduct;
        DPoint3dArray.SearchMaximumCrossProductTarget (points, ref centroid,
                ref vector0, out vector1, out crossProduct);
        // vector0 sets the local x direction and vector1 fixes the xy plane; collinear points
        // leave the frame undefined.
        if (DTransform3d.OrthogonalFrameFromOriginAndXYVectors (ref centroid,
                ref vector0, ref vector1,
                out LocalToWorld, out WorldToLocal))
            {
            return true;
            }
        return false;
        }

    /// <summary>
    /// Compute the min and max signed plane evaluation for points in array. Returns the
    ///     larger of the two absolute values.
    /// </summary>
    /// <param name="points"></param>
    /// <param name="plane"></param>
    /// <param name="minAltitudePoint"></param>
    /// <param name="hMin"></param>
    /// <param name="maxAltitudePoint"></param>
    /// <param name="hMax"></param>
    /// <returns></returns>
    public static double SearchExtremeEvaluate (DPoint3d[ ] points, ref DPlane3d plane,
            out DPoint3d minAltitudePoint, out double hMin,
            out DPoint3d maxAltitudePoint, out double hMax)
        {
        int n = points.Length;
        int i;
        if (n < 1)
            {
            // Empty input reports the plane origin and zero altitudes.
            minAltitudePoint = maxAltitudePoint = plane.Origin;
            hMin = hMax = 0.0;
            return hMin;
            }
        minAltitudePoint = maxAltitudePoint = points [0];
        hMin = hMax = plane.Evaluate (ref minAltitudePoint);
        double h;
        for (i = 1; i < n; i++)
            {
            h = plane.Evaluate (ref points [i]);
            // The else-if is sufficient because hMin and hMax start from the same first value.
            if (h < hMin)
                {
                hMin = h;
                minAltitudePoint = points [i];
                }
            else if (h > hMax)
                {
                hMax = h;
                maxAltitudePoint = points [i];
                }
            }
        return Math.Max (Math.Abs (hMin), Math.Abs (hMax));
        }

    /// <summary>
    /// Return the largest absolute value of plane evaluation for points in array.
    /// </summary>
    /// <param name="points"></param>
    /// <param name="plane"></param>
    /// <returns></returns>
    public static double SearchExtremeEvaluate (DPoint3d[ ] points, ref DPlane3d plane)
        {
        DPoint3d minAltitudePoint, maxAltitudePoint;
        double hMin, hMax;
        return DPoint3dArray.SearchExtremeEvaluate (points, ref plane,
                out minAltitudePoint, out hMin, out maxAltitudePoint, out hMax);
        }

    /// <summary>
    /// Transform an array of points inplace
    /// </summary>
    /// <param name="Transform">Transform to apply</param>
    /// <param name="Points">Point array</param>
    public static void MultiplyInPlace (ref DTransform3d Transform, DPoint3d[] Points)
        {
        int n = Points.Length;
        for (int i = 0; i < n; i++)
            Transform.MultiplyInPlace (ref Points[i]);
        }

    /// <summary>
    /// Transform an array of points, return as new array.
    /// </summary>
    /// <param name="Transform">Transform to apply</param>
    /// <param name="Points">Point array</param>
    public static DPoint3d[] Multiply (ref DTransform3d Transform, DPoint3d[] Points)
        {
        int n = Points.Length;
        DPoint3d[] result = new DPoint3d[n];
        for (int i = 0; i < n; i++)
            {
            // The point is copied into the result before transforming, so the input array is left
            // unchanged.
            result[i] = Points[i];
            Transform.MultiplyInPlace (ref result[i]);
            }
        return result;
        }

    /// <summary>
    /// Subtract off the transforms translation part and multiply by the transposed matrix part, return as new array.   For orthgonal matrix part, this achieves multiplication by the inverse.
    /// </summary>
    /// <param name="Transform">Transform to apply</param>
    /// <param name="Points">Point array</param>
    public static void MultiplyOrthogonalInverseInPlace (ref DTransform3d Transform, DPoint3d[] Points)
        {
        int n = Points.Length;
        for (int i = 0; i < n; i++)
            Points[i].ProductOfOrthogonalInverse (ref Transform, ref Points[i]);
        }

    /// <summary>
    /// Subtract off the transforms translation part and multiply by the transposed matrix part, return as new array.   For orthgonal matrix part, this achieves multiplication by the inverse.
    /// </summary>
    /// <param name="Transform">Transform to apply</param>
    /// <param name="Points">Point array</param>
    public static DPoint3d[] MultiplyOrthogonalInverse (ref DTransform3d Transform, DPoint3d[] Points)
        {
        int n = Points.Length;
        DPoint3d[] result = new DPoint3d[n];
        for (int i = 0; i < n; i++)
            result[i].ProductOfOrthogonalInverse (ref Transform, ref Points[i]);
        return result;
        }

    /// <summary>
    /// Direct equality test between points in arrays.
    /// </summary>
    /// <param name="ArrayA"></param>
    /// <param name="ArrayB"></param>
    public static bool Equals (DPoint3d[] ArrayA, DPoint3d[] ArrayB)
        {
        int nA = ArrayA.Length;
        int nB = ArrayB.Length;
        if (nA != nB)
            return false;
        for (int i = 0; i < nA; i++)
            {
            // Exact floating-point comparison; use the toleranced overload for computed values.
            if (ArrayA[i].x != ArrayB[i].x)
                return false;
            if (ArrayA[i].y != ArrayB[i].y)
                return false;
            if (ArrayA[i].z != ArrayB[i].z)
                return false;
            }
        return true;
        }

    /// <summary>
    /// Toleranced equality test between points in arrays.
    /// </summary>
    /// <param name="ArrayA">First point array.</param>
    /// <param name="ArrayB">Second point array</param>
    /// <param name="tol">Tolerance, applied independently to x,y,z parts</param>
    public static bool Equals (DPoint3d[] ArrayA, DPoint3d[] ArrayB, double tol)
        {
        int nA = ArrayA.Length;
        int nB = ArrayB.Length;
        if (nA != nB)
            return false;
        for (int i = 0; i < nA; i++)
            {
            // Tolerance applies per coordinate, so it is a box test, not a distance test.
            if (Math.Abs (ArrayA[i].x - ArrayB[i].x) > tol)
                return false;
            if (Math.Abs (ArrayA[i].y - ArrayB[i].y) > tol)
                return false;
            if (Math.Abs (ArrayA[i].z - ArrayB[i].z) > tol)
                return false;
            }
        return true;
        }

}
}
