using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
{
    /// <summary>
    /// Class to perform toleranced equality tests among various geometric types.
    /// The class carries 3 categories of tolerances: Coordinate, Unit, and Angle.
    /// Each tolerance categore has an absolute part and a relative part.
    /// </summary>
    [Serializable]
    [Description ("Class to perform toleranced equality tests among various geometric types.  The class carries 3 categories of tolerances: Coordinate, Unit, and Angle.  Each tolerance categore has an absolute part and a relative part.")]
    public class Comparator
        {
        /// <summary>
        /// Default constructor.
        /// Initializes all tolerances to Geometry::SmallAngle.
        /// This is a fairly tight tolerance appropriate for good input data with limited accumulated roundoff.
        /// </summary>
        [Description ("Default constructor.  Initializes all tolerances to Geometry::SmallAngle.        This is a fairly tight tolerance appropriate for good input data with limited accumulated roundoff.")]
        public Comparator()
            {
            // All six tolerances start at the same value, so Coordinate, Unit and angle tests
            // initially accept the same absolute and relative error.
            mUnitAbsTol     = Geometry.SmallAngle;
            mCoordinateAbsTol = Geometry.SmallAngle;
            mUnitRelTol       = Geometry.SmallAngle;
            mCoordinateRelTol   = Geometry.SmallAngle;
            mRadiansAbsTol       = Geometry.SmallAngle;
            mRadiansRelTol        = Geometry.SmallAngle;
            }
        /// <summary>
        /// Absolute tolerance for differences in normalized data such as unit vectors and rotation matrices.
        /// </summary>
        [Description ("Absolute tolerance for differences in normalized data such as  unit vectors and rotation matrices.")]
        public Double UnitAbsTol {get {return mUnitAbsTol;}}

        /// <summary>
        /// Relative tolerance for differences in normalized data such as unit vectors and rotation matrices.
        /// </summary>
        [Description ("Relative tolerance for differences normalized data such as unit vectors and rotation matrices.")]
        public Double UnitRelTol {get {return mUnitRelTol;}}

        /// <summary>
        /// Absolute tolerance for coordinate differences.
        /// </summary>
        [Description ("Absolute tolerance for coordinate differences.")]
        public Double CoordinateAbsTol {get {return mCoordinateAbsTol;}}

        /// <summary>
        /// Relative tolerance for coordinate differences.
        /// </summary>
        [Description ("Relative tolerance for coordinate differences.")]
        public Double CoordinateRelTol {get {return mCoordinateRelTol;}}

        /// <summary>
        /// Absolute tolerance for angle differences.
        /// </summary>
        [Description ("Absolute tolerance for angle differences.")]
        public Angle AngleAbsTol {get {return Angle.FromRadians (mRadiansAbsTol);}}

        /// <summary>
        /// Relative tolerance for angle differences.
        /// </summary>
        [Description ("Relative tolerance for angle differences.")]
        public Double AngleRelTol {get {return mRadiansRelTol;}}

        /// <summary>
        /// A negative tolerance would make every strict comparison fail. A NaN tolerance also maps
        /// to 0.0, because NaN &gt;= 0.0 is false.
        /// </summary>
        private Double ForceNonNegative (Double a) {return a >= 0.0 ? a : 0.0;}
        /// <summary>
        /// Set both absolute and relative tolerance for comparing xyz coordinates.
        /// </summary>
        public void SetCoordinateTol (Double abstol, Double reltol) {
            // Both parts are clamped to be non-negative before storing.
            mCoordinateAbsTol = ForceNonNegative (abstol);
            mCoordinateRelTol = ForceNonNegative (reltol);
            }

        /// <summary>
        /// Set both absolute and relative tolerance for comparing unit vectors.
        /// </summary>
        public void SetUnitTol (Double abstol, Double reltol) {
            mUnitAbsTol = ForceNonNegative (abstol);
            mUnitRelTol = ForceNonNegative (reltol);
            }

        /// <summary>
        /// Set both absolute and relative tolerance for comparing angles.
        /// </summary>
        public void SetAngleTol (Angle abstol, Double reltol) {
            // The absolute angle tolerance is stored in radians. Only its non-negative value is
            // kept.
            mRadiansAbsTol = ForceNonNegative (abstol.Radians);
            mRadiansRelTol = ForceNonNegative (reltol);
            }



        /// <summary>
        /// Any mode other than Coordinate falls through to the Unit tolerances. The result is the
        /// larger of the absolute tolerance and the relative tolerance scaled by xRef. For example,
        /// abs 1e-10, rel 1e-12 and xRef 1000 give max(1e-10, 1e-9) = 1e-9, so the relative part
        /// governs for large magnitudes and the absolute part governs near zero. A negative xRef
        /// would make the relative part negative, so callers pass magnitudes.
        /// </summary>
        Double EffectiveTol (Double xRef, ToleranceMode Mode)
            {
            Double absTol, rt;
            if (Mode == ToleranceMode.Coordinate)
                {
                absTol = mCoordinateAbsTol;
                rt     = mCoordinateRelTol * xRef;
                }
            else
                {
                absTol = mUnitAbsTol;
                rt     = mUnitRelTol * xRef;
                }
            return Math.Max (absTol, rt);
            }

        /// <summary>
        /// The bool is returned as a single byte for native callers. The angle test is inclusive
        /// (&lt;=), and the relative part scales by the larger of the two reference magnitudes.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        Boolean NearZeroRadians (Double xAbs, Double xRefA, Double xRefB)
            {return (xAbs <= Math.Max (mRadiansAbsTol, Math.Max (xRefA, xRefB) * mRadiansRelTol)) ? true : false;
            }

        /// <summary>
        /// This test is strict (&lt;). With both tolerances at zero, even identical values fail,
        /// because 0 &lt; 0 is false. The single-reference overload and NearZeroRadians use &lt;=
        /// instead, so identical inputs pass there.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        Boolean NearZero (Double xAbs, Double xRefA, Double xRefB, ToleranceMode Mode)
            {return (xAbs < EffectiveTol (Math.Max (xRefA, xRefB), Mode)) ? true : false;
            }

        /// <summary>
        /// This test is inclusive (&lt;=). A difference exactly equal to the effective tolerance
        /// counts as near zero here but not in the two-reference overload.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        Boolean NearZero (Double xAbs, Double xRef, ToleranceMode Mode)
            {return (xAbs <= EffectiveTol (xRef, Mode)) ? true : false;
            }


    #region Toleranced equality tests
        /// <summary>
        /// Compare angles.  This method does NOT adjust differences of 2PI to zero.
        /// </summary>
        [Description ("Compare angles.  This method does NOT adjust differences of 2PI to zero.")]
        [return: MarshalAs (UnmanagedType.U1)]
        public bool WithinTolerance ([Description ("First angle.")] Angle valueA, [Description ("Second angle.")] Angle valueB)
            {
            // No wrap is applied, so 0 and 2PI compare as different angles.
            double a0 = valueA.Radians;
            double a1 = valueB.Radians;
            double diff = Math.Abs (a1 - a0);
            return NearZeroRadians (diff, Math.Abs (a0), Math.Abs (a1));
            }

        /// <summary>
        /// Compare transforms with '>' style bail out.  Computes every difference, find max for matrix and translation parts.
        /// </summary>
        [Description ("Compare transforms, using separately specified tolerance mode (Coordinate or Unit) for matrix and translation parts")]
        [return: MarshalAs (UnmanagedType.U1)]
        public bool WithinTolerance
                (
                [Description ("First transform")] ref DTransform3d valueA,
                [Description ("Second transform")] ref DTransform3d valueB,
                [Description ("Select Coordinate or Unit tolerances for matrix part.")] ToleranceMode matrixMode,
                [Description ("Select Coordinate or Unit tolerances for translation.")] ToleranceMode translationMode
                )
            {
            DMatrix3d matrixA = valueA.Matrix;
            DMatrix3d matrixB = valueB.Matrix;
            DPoint3d transA = valueA.Translation;
            DPoint3d transB = valueB.Translation;
            // The matrix part is checked first, and && skips the translation comparison when the
            // matrix already differs. Each part uses its own mode and its own reference magnitude,
            // so a large translation does not loosen the matrix test.
            return WithinTolerance (ref matrixA, ref matrixB, matrixMode)
                && WithinTolerance (ref transA, ref transB, translationMode);
            }

        /// <summary>
        /// Compare matrices with '>' style bail out.  Computes every difference.
        /// </summary>
        [Description ("Compare matrices with specified tolerance mode (Coordinate or Unit)")]
        [return: MarshalAs (UnmanagedType.U1)]
        public bool WithinTolerance
                (
                [Description ("First matrix")] ref DMatrix3d valueA,
                [Description ("Second matrix")] ref DMatrix3d valueB,
                [Description ("Select Coordinate or Unit tolerances.")] ToleranceMode mode
                )
            {
            // Only the single largest entry difference is tested. The scale for the relative
            // tolerance is the largest absolute entry of either matrix.
            Double maxDiff   = valueA.MaxAbsDiff (valueB);
            Double max1      = valueB.MaxAbs ();
            Double max0      = valueA.MaxAbs ();
            return maxDiff < EffectiveTol (Math.Max (max0, max1), mode);
            }


        /// <summary>
        /// Compare 2d vectors with '>' style bail out.  Computes every difference.
        /// </summary>
        [Description ("Compare 2d vectors with specified tolerance mode (Coordinate or Unit)")]
        [return: MarshalAs (UnmanagedType.U1)]
        public bool WithinTolerance
                (
                [Description ("First vector")] ref DVector2d valueA,
                [Description ("Second vector")] ref DVector2d valueB,
                [Description ("Select Coordinate or Unit tolerances.")] ToleranceMode mode
                )
            {
            // This uses the same rule as the other overloads: the largest component difference
            // against a tolerance scaled by the largest component magnitude of either input.
            Double maxDiff   = valueA.MaxAbsDiff (valueB);
            Double max1      = valueB.MaxAbs ();
            Double max0      = valueA.MaxAbs ();
            return maxDiff < EffectiveTol (Math.Max (max0, max1), mode);
            }

        /// <summary>
        /// Compare 3d vectors with '>' style bail out.  Computes every difference.
        /// </summary>
        [Description ("Compare 3d vectors with specified tolerance mode (Coordinate or Unit)")]
        [return: MarshalAs (UnmanagedType.U1)]
        public bool WithinTolerance
            (
            [Description ("First vector")] ref DVector3d valueA,
            [Description ("Second vector")] ref DVector3d valueB,
            [Description ("Select Coordinate or Unit tolerances.")] ToleranceMode mode
            )
            {
            Double maxDiff   = valueA.MaxAbsDiff (valueB);
            Double max1      = valueB.MaxAbs ();
            Double max0      = valueA.MaxAbs ();
            return maxDiff < EffectiveTol (Math.Max (max0, max1), mode);
            }

        /// <summary>
        /// Compare 2d points with '>' style bail out.  Computes every difference.
        /// </summary>
        [Description ("Compare 2d points with specified tolerance mode (Coordinate or Unit)")]
        [return: MarshalAs (UnmanagedType.U1)]
        public bool WithinTolerance
            (
            [Description ("First point")] ref DPoint2d valueA,
            [Description ("Second point")] ref DPoint2d valueB,
            [Description ("Select Coordinate or Unit tolerances.")] ToleranceMode mode
            )
            {
            // For points, the reference magnitude grows with distance from the origin. Points far
            // from the origin therefore get a looser Coordinate tolerance.
            Double maxDiff   = valueA.MaxAbsDiff (valueB);
            Double max1      = valueB.MaxAbs ();
            Double max0      = valueA.MaxAbs ();
            return maxDiff < EffectiveTol (Math.Max (max0, max1), mode);
            }

        /// <summary>
        /// Compare 3d points with '>' style bail out.  Computes every difference.
        /// </summary>
        [Description ("Compare 3d points with specified tolerance mode (Coordinate or Unit)")]
        [return: MarshalAs (UnmanagedType.U1)]
        public bool WithinTolerance
            (
            [Description ("First point")] ref DPoint3d valueA,
            [Description ("Second point")] ref DPoint3d valueB,
            [Description ("Select Coordinate or Unit tolerances.")] ToleranceMode mode
            )
            {
            Double maxDiff   = valueA.MaxAbsDiff (valueB);
            Double max1      = valueB.MaxAbs ();
            Double max0      = valueA.MaxAbs ();
            return maxDiff < EffectiveTol (Math.Max (max0, max1), mode);
            }

        /// <summary>
        /// Compare doubles with specified tolerance mode (Coordinate or Unit)
        /// </summary>
        /// <returns> true if within specified tolerance</returns>
        [Description ("Compare doubles with specified tolerance mode (Coordinate or Unit)")]
        [return: MarshalAs (UnmanagedType.U1)]
        public bool WithinTolerance
            (
            [Description (" First double")] Double a0,
            [Description (" Second double")] Double a1,
            [Description ("Select Coordinate or Unit tolerances.")] ToleranceMode mode
            )
            {
            // If the subtraction overflows to infinity, or either input is NaN, the strict
            // comparison fails and the values are reported as not equal.
            Double diff = Math.Abs (a1 - a0);
            return NearZero (diff, Math.Abs (a0), Math.Abs (a1), mode);
            }
        #endregion
    #region Angle Comparisons (2PI adjustment)
        /// <summary>
        /// Compare angles after adjusting for differences of a multiple of 2PI.
        /// </summary>
        [Description ("Compare angles after adjusting for differences of a multiple of 2PI.")]
        [return: MarshalAs (UnmanagedType.U1)]
        public bool WithinPeriodicTolerance ([Description ("First angle.")] Angle valueA, [Description ("Second angle.")] Angle valueB)
            {
            double a0 = valueA.Radians;
            double a1 = valueB.Radians;
            double diff = Math.Abs (a1 - a0);
            // IEEERemainder maps the difference into [-PI, PI], and the absolute value folds it to
            // [0, PI]. For example, 2PI + 0.001 becomes 0.001, and 3PI/2 becomes PI/2. The
            // relative reference still uses the raw angle magnitudes, so angles like 100 radians
            // widen the tolerance even after the wrap.
            diff = Math.Abs (Math.IEEERemainder (diff, 2.0 * Math.PI));
            return NearZeroRadians (diff, Math.Abs (a0), Math.Abs (a1));
            }
    #endregion
    #region Vector geometry tests
        /// <summary>
        /// Test if two vectors are perpendicular within the angle tolerance.
        /// </summary> 
        [Description ("Test if two vectors are perpendicular within the angle tolerance.")]
        [return: MarshalAs (UnmanagedType.U1)]
        public bool ArePerpendicular ([Description ("First vector.")] ref DVector3d vectorA, [Description ("Second vector.")] ref DVector3d vectorB)
            {
            Angle angle = vectorA.SmallerUnorientedAngleTo (vectorB);
            // Both references are 1.0, so the effective tolerance is max(absolute, relative) in
            // radians, independent of vector lengths.
            return NearZeroRadians (Math.Abs (angle.Radians - Math.PI / 2.0), 1.0, 1.0);
            }
        
        /// <summary>
        /// Test if two vectors are parallel within the angle tolerance.
        /// </summary> 
        [Description ("Test if two vectors are parallel within the angle tolerance.")]
        [return: MarshalAs (UnmanagedType.U1)]
        public bool AreParallel ([Description ("First vector.")] ref DVector3d vectorA, [Description ("Second vector.")] ref DVector3d vectorB)
            {
            Angle angle = vectorA.SmallerUnorientedAngleTo (vectorB);
            // The angle is compared against zero with fixed references of 1.0, so the relative
            // angle tolerance acts as a second absolute bound.
            return NearZeroRadians (Math.Abs (angle.Radians), 1.0, 1.0);
            }
    #endregion
        
    #region private
        /// <summary>
        /// Every setter keeps these fields non-negative. The relative tolerances multiply
        /// magnitudes, while the absolute ones act as a floor.
        /// </summary>
        private Double mCoordinateAbsTol;
        private Double mCoordinateRelTol;
        private Double mRadiansAbsTol;
        private Double mRadiansRelTol;
        private Double mUnitAbsTol;
        private Double mUnitRelTol;
        #endregion
        }
    }
