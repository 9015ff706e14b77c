using System;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// 3x3 matrix with double precision entries coffxx .. coffzz (row, column).
    /// Vectors are columns: product = matrix * vector.
    /// </summary>
    [Serializable]
    public struct DMatrix3d
        {
        internal double coffxx;
        internal double coffxy;
        internal double coffxz;
        internal double coffyx;
        internal double coffyy;
        internal double coffyz;
        internal double coffzx;
        internal double coffzy;
        internal double coffzz;

        /// <summary>Identity matrix.</summary>
        public static readonly DMatrix3d Identity = Scale (1.0);
        /// <summary>All-zero matrix.</summary>
        public static readonly DMatrix3d Zero = Scale (0.0);

        /// <summary>Constructor from entries given row by row.</summary>
        public DMatrix3d (double axx, double axy, double axz, double ayx, double ayy, double ayz, double azx, double azy, double azz)
            {
            coffxx = axx; coffxy = axy; coffxz = axz;
            coffyx = ayx; coffyy = ayy; coffyz = ayz;
            coffzx = azx; coffzy = azy; coffzz = azz;
            }

        /// <summary>Constructor from the matrix part of a transform (translation is dropped).</summary>
        public DMatrix3d (DTransform3d transform)
            : this (transform.coffxx, transform.coffxy, transform.coffxz,
                    transform.coffyx, transform.coffyy, transform.coffyz,
                    transform.coffzx, transform.coffzy, transform.coffzz)
            {
            }

        /// <summary>Uniform scale matrix.</summary>
        public static DMatrix3d Scale (double scale)
            {
            return new DMatrix3d (scale, 0, 0, 0, scale, 0, 0, 0, scale);
            }

        /// <summary>Matrix with the given vectors as columns.</summary>
        public static DMatrix3d FromColumns (DVector3d columnX, DVector3d columnY, DVector3d columnZ)
            {
            return new DMatrix3d (
                columnX.x, columnY.x, columnZ.x,
                columnX.y, columnY.y, columnZ.y,
                columnX.z, columnY.z, columnZ.z);
            }

        public DVector3d ColumnX { get { return new DVector3d (coffxx, coffyx, coffzx); } }
        public DVector3d ColumnY { get { return new DVector3d (coffxy, coffyy, coffzy); } }
        public DVector3d ColumnZ { get { return new DVector3d (coffxz, coffyz, coffzz); } }

        /// <summary>Column by index 0,1,2 (taken cyclically).</summary>
        public DVector3d GetColumn (int index)
            {
            switch (((index % 3) + 3) % 3)
                {
                case 0: return ColumnX;
                case 1: return ColumnY;
                default: return ColumnZ;
                }
            }

        /// <summary>Transposed copy.</summary>
        public DMatrix3d Transpose ()
            {
            return new DMatrix3d (coffxx, coffyx, coffzx, coffxy, coffyy, coffzy, coffxz, coffyz, coffzz);
            }

        public double Determinant ()
            {
            return coffxx * (coffyy * coffzz - coffyz * coffzy)
                 - coffxy * (coffyx * coffzz - coffyz * coffzx)
                 + coffxz * (coffyx * coffzy - coffyy * coffzx);
            }

        /// <summary>Largest absolute entry.</summary>
        public double MaxAbs ()
            {
            double a = 0.0;
            foreach (double c in new[] { coffxx, coffxy, coffxz, coffyx, coffyy, coffyz, coffzx, coffzy, coffzz })
                a = Math.Max (a, Math.Abs (c));
            return a;
            }

        /// <summary>Largest absolute difference of corresponding entries.</summary>
        public double MaxAbsDiff (DMatrix3d other)
            {
            return (this + -other).MaxAbs ();
            }

        /// <summary>True if every entry is within Geometry.SmallAngle of the identity.</summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool IsIdentity ()
            {
            return MaxAbsDiff (Identity) <= Geometry.SmallAngle;
            }

        /// <summary>
        /// Inverse by cofactors. Fails (result zero) when the determinant is negligible against the entry size cubed.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool TryInvert (out DMatrix3d inverse)
            {
            double det = Determinant ();
            double size = MaxAbs ();
            if (Math.Abs (det) <= Geometry.SmallAngle * size * size * size || det == 0.0)
                {
                inverse = Zero;
                return false;
                }
            double f = 1.0 / det;
            inverse = new DMatrix3d (
                (coffyy * coffzz - coffyz * coffzy) * f, (coffxz * coffzy - coffxy * coffzz) * f, (coffxy * coffyz - coffxz * coffyy) * f,
                (coffyz * coffzx - coffyx * coffzz) * f, (coffxx * coffzz - coffxz * coffzx) * f, (coffxz * coffyx - coffxx * coffyz) * f,
                (coffyx * coffzy - coffyy * coffzx) * f, (coffxy * coffzx - coffxx * coffzy) * f, (coffxx * coffyy - coffxy * coffyx) * f);
            return true;
            }

        /// <summary>matrix * (x,y,z)</summary>
        public static DVector3d Multiply (DMatrix3d matrix, double x, double y, double z)
            {
            return new DVector3d (
                matrix.coffxx * x + matrix.coffxy * y + matrix.coffxz * z,
                matrix.coffyx * x + matrix.coffyy * y + matrix.coffyz * z,
                matrix.coffzx * x + matrix.coffzy * y + matrix.coffzz * z);
            }

        /// <summary>Row vector times matrix, i.e. transpose(matrix) * vector: the vector's coordinates along the columns of an orthogonal frame.</summary>
        public static DVector3d Multiply (DVector3d vector, DMatrix3d matrix)
            {
            return Multiply (matrix.Transpose (), vector.x, vector.y, vector.z);
            }

        public static DVector3d operator * (DMatrix3d matrix, DVector3d vector)
            {
            return Multiply (matrix, vector.x, vector.y, vector.z);
            }

        public static DVector3d operator * (DVector3d vector, DMatrix3d matrix)
            {
            return Multiply (vector, matrix);
            }

        public static DMatrix3d operator + (DMatrix3d a, DMatrix3d b)
            {
            return new DMatrix3d (
                a.coffxx + b.coffxx, a.coffxy + b.coffxy, a.coffxz + b.coffxz,
                a.coffyx + b.coffyx, a.coffyy + b.coffyy, a.coffyz + b.coffyz,
                a.coffzx + b.coffzx, a.coffzy + b.coffzy, a.coffzz + b.coffzz);
            }

        public static DMatrix3d operator - (DMatrix3d a)
            {
            return new DMatrix3d (-a.coffxx, -a.coffxy, -a.coffxz, -a.coffyx, -a.coffyy, -a.coffyz, -a.coffzx, -a.coffzy, -a.coffzz);
            }

        /// <summary>Rotation by angle around axis (right hand rule). A zero axis gives the identity.</summary>
        public static DMatrix3d Rotation (DVector3d axis, Angle angle)
            {
            DVector3d u;
            if (!axis.TryNormalize (out u))
                return Identity;
            double c = angle.Cos, s = angle.Sin, v = 1.0 - c;
            return new DMatrix3d (
                c + u.x * u.x * v, u.x * u.y * v - u.z * s, u.x * u.z * v + u.y * s,
                u.y * u.x * v + u.z * s, c + u.y * u.y * v, u.y * u.z * v - u.x * s,
                u.z * u.x * v - u.y * s, u.z * u.y * v + u.x * s, c + u.z * u.z * v);
            }

        /// <summary>
        /// Scale by scale along vector, unchanged perpendicular to it: I + (scale-1) u u^T.
        /// A zero vector gives the identity and false.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool TryDirectionalScale (DVector3d vector, double scale, out DMatrix3d matrix)
            {
            DVector3d u;
            matrix = Identity;
            if (!vector.TryNormalize (out u))
                return false;
            double a = scale - 1.0;
            matrix = new DMatrix3d (
                1.0 + a * u.x * u.x, a * u.x * u.y, a * u.x * u.z,
                a * u.y * u.x, 1.0 + a * u.y * u.y, a * u.y * u.z,
                a * u.z * u.x, a * u.z * u.y, 1.0 + a * u.z * u.z);
            return true;
            }

        /// <summary>
        /// Right handed orthonormal frame: x column along vectorX, y column in the plane of the two vectors towards vectorY.
        /// False (identity) if either vector is zero or they are parallel.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool TryOrthogonalFrameFromXYVectors (DVector3d vectorX, DVector3d vectorY, out DMatrix3d matrix)
            {
            DVector3d unitX, unitZ;
            matrix = Identity;
            DVector3d normal = vectorX.CrossProduct (vectorY);
            if (normal.Magnitude <= Geometry.SmallAngle * vectorX.Magnitude * vectorY.Magnitude
                || !vectorX.TryNormalize (out unitX) || !normal.TryNormalize (out unitZ))
                return false;
            matrix = FromColumns (unitX, unitZ.CrossProduct (unitX), unitZ);
            return true;
            }

        /// <summary>
        /// Right handed orthonormal frame: z column along vectorZ, x column in the plane of the two vectors towards vectorX.
        /// False (identity) if either vector is zero or they are parallel.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool TryOrthogonalFrameFromZXVectors (DVector3d vectorZ, DVector3d vectorX, out DMatrix3d matrix)
            {
            DMatrix3d frame;
            matrix = Identity;
            // A frame with x along vectorZ and y towards vectorX has its columns cycled to (y, z, x).
            if (!TryOrthogonalFrameFromXYVectors (vectorZ, vectorX, out frame))
                return false;
            matrix = FromColumns (frame.ColumnY, frame.ColumnZ, frame.ColumnX);
            return true;
            }

        /// <summary>
        /// Right handed frame with column axisIndex (0,1,2) along vector and the other columns unit perpendiculars.
        /// If normalize is false the axis column keeps the vector's length. False (z frame) for a zero vector.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public static bool TryOneVector (DVector3d vector, int axisIndex, [MarshalAs (UnmanagedType.U1)] bool normalize, out DMatrix3d matrix)
            {
            DVector3d unitX, unitY, unitZ;
            bool ok = vector.TryGetNormalizedTriad (out unitX, out unitY, out unitZ);
            if (ok && !normalize)
                unitZ = vector;
            DVector3d[] columns = new DVector3d[3];
            int i = ((axisIndex % 3) + 3) % 3;
            columns[i] = unitZ;
            columns[(i + 1) % 3] = unitX;
            columns[(i + 2) % 3] = unitY;
            matrix = FromColumns (columns[0], columns[1], columns[2]);
            return ok;
            }

        /// <summary>
        /// Axis and angle of a rotation matrix. False (z axis, zero angle) if the matrix is not a pure rotation.
        /// </summary>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool ToAxisAndAngleOfRotation (out DVector3d axis, out Angle angle)
            {
            axis = DVector3d.UnitZ;
            angle = Angle.FromRadians (0.0);
            double tol = 1.0e-10;
            if ((Transpose () * this).MaxAbsDiff (Identity) > tol || Determinant () <= 0.0)
                return false;
            // The skew part holds 2 sin(theta) axis, the trace 1 + 2 cos(theta).
            DVector3d skew = new DVector3d (coffzy - coffyz, coffxz - coffzx, coffyx - coffxy);
            double c = 0.5 * (coffxx + coffyy + coffzz - 1.0);
            double s = 0.5 * skew.Magnitude;
            if (s > tol)
                {
                skew.TryNormalize (out axis);
                angle = Angle.Atan2 (s, c);
                return true;
                }
            if (c > 0.0)
                return true;
            // Half turn: M + I = 2 u u^T; take its largest column as the axis.
            DMatrix3d sym = this + Identity;
            DVector3d column = sym.ColumnX;
            if (sym.ColumnY.Magnitude > column.Magnitude)
                column = sym.ColumnY;
            if (sym.ColumnZ.Magnitude > column.Magnitude)
                column = sym.ColumnZ;
            column.TryNormalize (out axis);
            angle = Angle.FromRadians (Math.PI);
            return true;
            }

        public static DMatrix3d operator * (DMatrix3d a, DMatrix3d b)
            {
            return FromColumns (a * b.ColumnX, a * b.ColumnY, a * b.ColumnZ);
            }

        /// <summary>Product of two matrices.</summary>
        public static DMatrix3d Multiply (DMatrix3d a, DMatrix3d b)
            {
            return a * b;
            }

        /// <summary>This matrix times the vector.</summary>
        public DVector3d Multiply (DVector3d vector)
            {
            return this * vector;
            }

        /// <summary>Diagonal scale matrix.</summary>
        public static DMatrix3d Scale (double scaleX, double scaleY, double scaleZ)
            {
            return new DMatrix3d (scaleX, 0, 0, 0, scaleY, 0, 0, 0, scaleZ);
            }

        /// <summary>Sets the three columns.</summary>
        public void SetColumns (DVector3d columnX, DVector3d columnY, DVector3d columnZ)
            {
            this = FromColumns (columnX, columnY, columnZ);
            }
        }
    }
