using System;
using System.ComponentModel;
using System.Runtime.Serialization.Formatters.Soap;

namespace Bentley.Geometry
{
    /// <summary>
    /// Contains the coefficients of a Cartesian 3d matrix. Transform vectors as
    ///   Vector transformedVector = DMatrix * originalVector.
    /// </summary>
    /// <structure>
    /// Each row in the following table represents a vector collected 
    /// by the method in the corresponding column.
    /// <list type="table">
    /// <listheader>
    ///  <term>Vector Collection Method</term>
    ///  <description>Collected Vectors</description></listheader>
    /// <item>
    ///  <term><see cref="DMatrix3d.RowX"/>, <see cref="DMatrix3d.GetRow"/></term>
    ///  <description>(<see cref="DMatrix3d.coffxx"/>, <see cref="DMatrix3d.coffxy"/>, <see cref="DMatrix3d.coffxz"/>)</description></item>
    /// <item>
    ///  <term><see cref="DMatrix3d.RowY"/>, <see cref="DMatrix3d.GetRow"/></term>
    ///  <description>(<see cref="DMatrix3d.coffyx"/>, <see cref="DMatrix3d.coffyy"/>, <see cref="DMatrix3d.coffyz"/>)</description></item>
    /// <item>
    ///  <term><see cref="DMatrix3d.RowZ"/>, <see cref="DMatrix3d.GetRow"/></term>
    ///  <description>(<see cref="DMatrix3d.coffzx"/>, <see cref="DMatrix3d.coffzy"/>, <see cref="DMatrix3d.coffzz"/>)</description></item>
    /// <item>
    ///  <term><see cref="DMatrix3d.ColumnX"/>, <see cref="DMatrix3d.GetColumn"/></term>
    ///  <description>(<see cref="DMatrix3d.coffxx"/>, <see cref="DMatrix3d.coffyx"/>, <see cref="DMatrix3d.coffzx"/>)</description></item>
    /// <item>
    ///  <term><see cref="DMatrix3d.ColumnY"/>, <see cref="DMatrix3d.GetColumn"/></term>
    ///  <description>(<see cref="DMatrix3d.coffxy"/>, <see cref="DMatrix3d.coffyy"/>, <see cref="DMatrix3d.coffzy"/>)</description></item>
    /// <item>
    ///  <term><see cref="DMatrix3d.ColumnZ"/>, <see cref="DMatrix3d.GetColumn"/></term>
    ///  <description>(<see cref="DMatrix3d.coffxz"/>, <see cref="DMatrix3d.coffyz"/>, <see cref="DMatrix3d.coffzz"/>)</description></item>
    /// </list></structure>
    [Serializable()]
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

        /// <summary>
        /// Identity matrix.
        /// </summary>
        public static DMatrix3d Identity = new DMatrix3d(1.0);

        /// <summary>
        /// Matrix with all entries zero.
        /// </summary>
        public static DMatrix3d Zero = new DMatrix3d(0.0);

        [System.Runtime.CompilerServices.SpecialName]
        static public bool
        op_Equality (ref DMatrix3d matrixA, ref DMatrix3d matrixB)
        {
        // This is exact floating-point comparison with no tolerance, so NaN entries never compare
        // equal.
        return (
              matrixA.coffxx == matrixB.coffxx
            && matrixA.coffxy == matrixB.coffxy
            && matrixA.coffxz == matrixB.coffxz
            && matrixA.coffyx == matrixB.coffyx
            && matrixA.coffyy == matrixB.coffyy
            && matrixA.coffyz == matrixB.coffyz
            && matrixA.coffzx == matrixB.coffzx
            && matrixA.coffzy == matrixB.coffzy
            && matrixA.coffzz == matrixB.coffzz
            );
        }
        [System.Runtime.CompilerServices.SpecialName]
        static public bool
        op_Equality (DMatrix3d matrixA, DMatrix3d matrixB)
        {
        return (
              matrixA.coffxx == matrixB.coffxx
            && matrixA.coffxy == matrixB.coffxy
            && matrixA.coffxz == matrixB.coffxz
            && matrixA.coffyx == matrixB.coffyx
            && matrixA.coffyy == matrixB.coffyy
            && matrixA.coffyz == matrixB.coffyz
            && matrixA.coffzx == matrixB.coffzx
            && matrixA.coffzy == matrixB.coffzy
            && matrixA.coffzz == matrixB.coffzz
            );
        }

        /// <summary>
        /// Gets the row in the X axis as a <see cref="DVector3d"/> vector.
        /// </summary>
        [Description ( "Property read for X row of the matrix." )]
        public DVector3d RowX
            {
            get{ return new DVector3d(coffxx, coffxy, coffxz);} // row 0
            }
        /// <summary>
        /// Gets the row in the Y axis as a <see cref="DVector3d"/> vector.
        /// </summary>
        [Description ( "Property read for Y row of the matrix." )]
        public DVector3d RowY
            {
            get{ return new DVector3d(coffyx, coffyy, coffyz);} // row 1
            }
        /// <summary>
        /// Gets the row in the Z axis as a <see cref="DVector3d"/> vector.
        /// </summary>
        [Description ( "Property read for Z row of the matrix." )]
        public DVector3d RowZ
            {
            get{ return new DVector3d(coffzx, coffzy, coffzz);}     // row 2
            }
        /// <summary>
        /// Gets the column in the X axis as a <see cref="DVector3d"/> vector.
        /// </summary>
        [Description ( "Property read for X column of the matrix." )]
        public DVector3d ColumnX
            {
            get{ return new DVector3d (coffxx, coffyx, coffzx);} // column 0
            }
        /// <summary>
        /// Gets the column in the Y axis as a <see cref="DVector3d"/> vector.
        /// </summary>
        [Description ( "Property read for Y column of the matrix." )]
        public DVector3d ColumnY
            {
            get{ return new DVector3d (coffxy, coffyy, coffzy);} // column 1
            }
        /// <summary>
        /// Gets the column in the Z axis as a <see cref="DVector3d"/> vector.
        /// </summary>
        [Description ( "Property read for Z column of the matrix." )]
        public DVector3d ColumnZ
            {
            get{ return new DVector3d((coffxz), (coffyz), (coffzz));}     // column 2
            }

        /// <summary>
        /// This method is used in combination with the SetRow 
        /// method to see and modify values of the matrix as a row
        /// </summary>        
        [Description ( "Get a row  by index." )]
        public DVector3d GetRow(
                [Description ( "Row index (0..2, interpretted cyclically)" )]int row
                )
            {
            // Indices outside 0..2 are reduced cyclically, so 3 maps to row 0 and -1 to row 2.
            row = Geometry.Cyclic3dAxis (row);
            DVector3d value = new DVector3d ();
            if (row == 0)
                {
                value.x = coffxx;
                value.y = coffxy;
                value.z = coffxz;
                }
            else if (row == 1)
                {
                value.x = coffyx;
                value.y = coffyy;
                value.z = coffyz;
                }
            else
                {
                value.x = coffzx;
                value.y = coffzy;
                value.z = coffzz;
                }
            return value;
            }

        /// <summary>
        /// This method is used in combination with the SetColumn 
        /// method to see and modify values of the matrix as a column
        /// </summary>
        [Description ( "Get a column  by index." )]
        public DVector3d GetColumn(
                [Description ( "Column index (0..2, interpretted cyclically)" )]int col
                )
            {
            col = Geometry.Cyclic3dAxis (col);
            DVector3d value = new DVector3d ();
            if (col == 0)
                {
                value.x = coffxx;
                value.y = coffyx;
                value.z = coffzx;
                }
            else if (col == 1)
                {
                value.x = coffxy;
                value.y = coffyy;
                value.z = coffzy;
                }
            else
                {
                value.x = coffxz;
                value.y = coffyz;
                value.z = coffzz;
                }
            return value;
            }

        /// <summary>
        /// Sets the row in the matrix from the given <see cref="DVector3d"/> vector.
        /// </summary>
        [Description ( "Set a row  by index." )]
        public void
        SetRow (
            [Description ( "Row index (0..2, interpretted cyclically)" )] int row,
            [Description ( "value" )] ref DVector3d    value
            )
            {
            // After the cyclic reduction, any index other than 0 or 1 writes the Z row.
            row = Geometry.Cyclic3dAxis (row);
            if (row == 0)
                {
                coffxx = value.x;
                coffxy = value.y;
                coffxz = value.z;
                }
            else if (row == 1)
                {
                coffyx = value.x;
                coffyy = value.y;
                coffyz = value.z;
                }
            else
                {
                coffzx = value.x;
                coffzy = value.y;
                coffzz = value.z;
                }
            }
        /// <summary>
        /// Sets the column in the matrix from the given <see cref="DVector3d"/> vector.
        /// </summary>
        [Description ( "Get a column  by index." )]
        public void
            SetColumn (
                [Description ( "Column index (0..2, interpretted cyclically)" )] int col,
                [Description ( "value" )] ref DVector3d    value
                )
            {
            col = Geometry.Cyclic3dAxis (col);
            if (col == 0)
                {
                coffxx = value.x;
                coffyx = value.y;
                coffzx = value.z;
                }
            else if (col == 1)
                {
                coffxy = value.x;
                coffyy = value.y;
                coffzy = value.z;
                }
            else
                {
                coffxz = value.x;
                coffyz = value.y;
                coffzz = value.z;
                }
            }

        /// <summary>
        /// Gets the value of an entry from the given row and column.
        /// </summary>
        [Description ( "Get a single entry  by index." )]
        public double
        GetEntry (
            [Description ( "Row index (0..2, interpretted cyclically)" )] int row,
            [Description ( "Column index (0..2, interpretted cyclically)" )] int col
            )
            {
            // Both indices are reduced cyclically before the lookup, so no index is rejected.
            row = Geometry.Cyclic3dAxis (row);
            col = Geometry.Cyclic3dAxis (col);
            if (row == 0)
                {
                if (col == 0)
                    return coffxx;
                else if (col == 1)
                    return coffxy;
                else
                    return coffxz;
                }
            else if (row == 1)
                {
                if (col == 0)
                    return coffyx;
                else if (col == 1)
                    return coffyy;
                else
                    return coffyz;
                }
            else
                {
                if (col == 0)
                    return coffzx;
                else if (col == 1)
                    return coffzy;
                else
                    return coffzz;
                }
            }

        /// <summary>
        /// Sets the value of an entry within the given row and column of the user-specified matrix.
        /// </summary>
        [Description ( "Set a single entry  by index." )]
        public void
        SetEntry (
            [Description ( "Row index (0..s, interpretted cyclically)" )] int row,
            [Description ( "Column index (0..2, interpretted cyclically)" )] int col,
            [Description ( "value:" )] double value
            )
            {
            row = Geometry.Cyclic3dAxis (row);
            col = Geometry.Cyclic3dAxis (col);
            if (row == 0)
                {
                if (col == 0)
                    coffxx = value;
                else if (col == 1)
                    coffxy = value;
                else
                    coffxz = value;
                }
            else if (row == 1)
                {
                if (col == 0)
                    coffyx = value;
                else if (col == 1)
                    coffyy = value;
                else
                    coffyz = value;
                }
            else
                {
                if (col == 0)
                    coffzx = value;
                else if (col == 1)
                    coffzy = value;
                else
                    coffzz = value;
                }
            }

#region ToString

        /// <summary>
        /// Override ToString
        /// </summary>
        public override string
        ToString ()
            {
            return string.Format(
                "<DMatrix3d\n XRow=\"{0},{1},{2}\"\n YRow=\"{3},{4},{5}\"\n ZRow=\"{6},{7},{8}\" />",
                coffxx.ToString(),
                coffxy.ToString(),
                coffxz.ToString(),
                coffyx.ToString(),
                coffyy.ToString(),
                coffyz.ToString(),
                coffzx.ToString(),
                coffzy.ToString(),
                coffzz.ToString()
                );
            } // DMatrix3d.ToString
#endregion

        /// <summary>
        ///
        /// Constructor from matrix part of Transform
        /// </summary>
        [Description("Constructor from matrix part of Transform")]
        public DMatrix3d (
        DTransform3d    Transform
        )
            {
            this.coffxx = Transform.coffxx;
            this.coffxy = Transform.coffxy;
            this.coffxz = Transform.coffxz;

            this.coffyx = Transform.coffyx;
            this.coffyy = Transform.coffyy;
            this.coffyz = Transform.coffyz;

            this.coffzx = Transform.coffzx;
            this.coffzy = Transform.coffzy;
            this.coffzz = Transform.coffzz;
            }

        /// <summary>
        /// Initialize a DMatrix3d with explicit values for all 9 entries, in row major order.
        /// </summary>
        [Description("Constructor with explicit values for all 9 matrix entries, in row major order.")]
        public DMatrix3d (
        [Description("xx entry")]
        double axx,
        [Description("xy entry")]
        double axy,
        [Description("xz entry")]
        double axz,
        [Description("yx entry")]
        double ayx,
        [Description("yy entry")]
        double ayy,
        [Description("yz entry")]
        double ayz,
        [Description("xz entry")]
        double azx,
        [Description("zy entry")]
        double azy,
        [Description("zz entry")]
        double azz
        )
            {
            coffxx = axx;
            coffxy = axy;
            coffxz = axz;

            coffyx = ayx;
            coffyy = ayy;
            coffyz = ayz;

            coffzx = azx;
            coffzy = azy;
            coffzz = azz;
            }

        /// <summary>
        /// Construct a pure scaling with distinct x,y,z scale factors.
        /// </summary>        
        [Description("Construct a pure scaling with distinct x,y,z scale factors.")]
        public DMatrix3d (
        [Description("x scale factor")]
        double      axx,
        [Description("y scale factor")]
        double      ayy,
        [Description("z scale factor")]
        double      azz
        )
            {
            coffxx = axx;
            coffyy = ayy;
            coffzz = azz;

            coffxy = coffxz = 0.0;
            coffyx = coffyz = 0.0;
            coffzx = coffzy = 0.0;
            }
        /// <summary>
        /// Construct a pure scale 
        /// </summary>
        [Description("Construct a pure scale ")]
        public DMatrix3d (
        [Description("scale factor")]
        double    diagonalValue
        )
            {
            coffxx = coffyy = coffzz = diagonalValue;
            coffxy = coffxz = 0.0;
            coffyx = coffyz = 0.0;
            coffzx = coffzy = 0.0;
            }


        /// <summary>
        /// Initialize instance matrix as an identity.
        /// </summary>
        [Description ( "Initialize instance matrix as an identity.")]
        public void
        InitIdentity ()
            {
            coffxx = coffyy = coffzz = 1.0;
            coffxy = coffxz = 0.0;
            coffyx = coffyz = 0.0;
            coffzx = coffzy = 0.0;
            }

        /// <summary>
        /// Initialize this matrix from x,y, and z scale factors.
        /// </summary>
        [Description ( "Initialize this matrix from x,y, and z scale factors.")]
        public void
        InitScale (
        [Description("x scale factor")]
        double      axx,
        [Description("y scale factor")]
        double      ayy,
        [Description("z scale factor")]
        double      azz)
            {
            coffxx = axx;
            coffyy = ayy;
            coffzz = azz;

            coffxy = coffxz = 0.0;
            coffyx = coffyz = 0.0;
            coffzx = coffzy = 0.0;
            }

        /// <summary>
        /// Initialize as a uniform scale
        /// </summary>
        [Description ( "Initialize as a uniform scale" )]
        public void
        InitScale (
        [Description("scale factor")]
        double    diagonalValue
        )
            {
            coffxx = coffyy = coffzz = diagonalValue;
            coffxy = coffxz = 0.0;
            coffyx = coffyz = 0.0;
            coffzx = coffzy = 0.0;
            }

        /// <summary>
        /// Initialize with explicit values for all 9 matrix entries, in row-major order.
        /// </summary>
        [Description("Initialize with explicit values for all 9 matrix entries, in row-major order.")]
        public void
        Init (
        [Description("xx entry")]
        double axx,
        [Description("xy entry")]
        double axy,
        [Description("xz entry")]
        double axz,
        [Description("yx entry")]
        double ayx,
        [Description("yy entry")]
        double ayy,
        [Description("yz entry")]
        double ayz,
        [Description("zx entry")]
        double azx,
        [Description("zy entry")]
        double azy,
        [Description("zz entry")]
        double azz
        )
            {
            coffxx = axx;
            coffxy = axy;
            coffxz = axz;

            coffyx = ayx;
            coffyy = ayy;
            coffyz = ayz;

            coffzx = azx;
            coffzy = azy;
            coffzz = azz;
            }

        /// <summary>
        /// Get all entries.
        /// </summary>
        [Description("Get all entries.")]
        public void
        Get (
        [Description("xx entry")]
        out double axx,
        [Description("xy entry")]
        out double axy,
        [Description("xy entry")]
        out double axz,
        [Description("yx entry")]
        out double ayx,
        [Description("yy entry")]
        out double ayy,
        [Description("yz entry")]
        out double ayz,
        [Description("zx entry")]
        out double azx,
        [Description("zy entry")]
        out double azy,
        [Description("zz entry")]
        out double azz)
            {
            axx = coffxx;
            axy = coffxy;
            axz = coffxz;

            ayx = coffyx;
            ayy = coffyy;
            ayz = coffyz;

            azx = coffzx;
            azy = coffzy;
            azz = coffzz;
            }

        /// <summary>
        ///
        /// Copy vectors into rows.
        /// </summary>
        [Description("Copy vectors into rows.")]
        public void
        InitRows (
        [Description("x vector")]
        ref DVector3d XRow,
        [Description("y vector")]
        ref DVector3d YRow,
        [Description("z vector")]
        ref DVector3d ZRow)
            {
            coffxx = XRow.x;
            coffxy = XRow.y;
            coffxz = XRow.z;

            coffyx = YRow.x;
            coffyy = YRow.y;
            coffyz = YRow.z;

            coffzx = ZRow.x;
            coffzy = ZRow.y;
            coffzz = ZRow.z;
            }

        /// <summary>
        ///
        /// Copy vectors into columns.
        /// </summary>
        [Description ( "Copy vectors into columns.")]
        public void
        InitColumns (
        [Description("x vector")]
        ref     DVector3d    XColumn,
        [Description("y vector")]
        ref     DVector3d    YColumn,
        [Description("z vector")]
        ref     DVector3d    ZColumn)
            {
            coffxx = XColumn.x;
            coffyx = XColumn.y;
            coffzx = XColumn.z;

            coffxy = YColumn.x;
            coffyy = YColumn.y;
            coffzy = YColumn.z;

            coffxz = ZColumn.x;
            coffyz = ZColumn.y;
            coffzz = ZColumn.z;
            }

        /// <summary>
        /// Initialize a matrix representing rotation around a principal axis (identified by index 0,1, or 2).
        /// </summary>
        [Description("Initialize a matrix representing rotation around a principal axis (identified by index 0,1, or 2).")]
        public void
        InitRotation (
        [Description("AxisIndex:")]
        int AxisIndex,
        [Description("Angle to rotate")]
        Angle angle)
            {
            double theta = angle.Radians;
            double cc = Math.Cos (theta);
            double ss = Math.Sin (theta);

            InitIdentity ();
            AxisIndex    = Geometry.Cyclic3dAxis (AxisIndex);
            // For axis index 2, the XY block holds cos and sin with +sin at yx, so the angle turns
            // X toward Y. The other branches follow the same cyclic pattern, Y toward Z and Z
            // toward X.
            if (AxisIndex == 2)
                {
                /* Z AXIS ALIGNED WITH Z.  Rotate known X and Y axes.*/
                coffyy = coffxx = cc;
                coffxy = -ss;
                coffyx = +ss;
                }
            else if (AxisIndex == 0)
                {
                coffzz = coffyy = cc;
                coffyz = -ss;
                coffzy = +ss;
                }
            else
                {
                // For the Y axis, +sin sits at xz and -sin at zx, which keeps the cyclic order Z
                // toward X for a positive angle.
                coffxx = coffzz = cc;
                coffzx = -ss;
                coffxz = +ss;
                }
            }


        /// <summary>
        /// Initialize a matrix representing rotation around a vector.
        /// </summary>
        [Description ( "Initialize a matrix representing rotation around a vector." )]
        public void
        InitRotation (
        [Description("Axis of rotation")]
        ref DVector3d Axis,
        [Description("Angle to rotate")]
        Angle angle)
            {
            double theta = angle.Radians;
            double cc    = Math.Cos (theta);
            double ss    = Math.Sin (theta);
            double cc1   = 1.0 - cc;

            /* This formula is affected by numerical inaccuracies when the input Axis is not a
            normalized unit vector. To correct for this, work with a normalized copy of the vector. */
            DVector3d unitAxis = Axis;
            // A zero axis has no direction, so the result is the identity, meaning no rotation.
            // The formula below assumes a unit axis.
            if( unitAxis.NormalizeInPlace() == 0.0 )
                {
                InitIdentity ();
                return;
                }

            /* This matrix is nonsymmetric, with both the ss*dirU and -ss*dirU terms appearing. */
            double axx =              (unitAxis.x) * (unitAxis.x) * cc1 + cc;
            double axy =-unitAxis.z * ss + (unitAxis.y) * unitAxis.x * cc1;
            double axz = unitAxis.y * ss + (unitAxis.z) * unitAxis.x * cc1;
            double ayx = unitAxis.z * ss + (unitAxis.y) * unitAxis.x * cc1;
            double ayy =              (unitAxis.y) * (unitAxis.y) * cc1 + cc;
            double ayz =-unitAxis.x * ss + (unitAxis.z) * unitAxis.y * cc1;
            double azx =-unitAxis.y * ss + (unitAxis.z) * unitAxis.x * cc1;
            double azy = unitAxis.x * ss + (unitAxis.z) * unitAxis.y * cc1;
            double azz =              (unitAxis.z) * (unitAxis.z) * cc1 + cc;

                        (this.coffxx) = axx;  this.coffxy = axy; this.coffxz = axz;
                        this.coffyx = ayx;  this.coffyy = ayy; this.coffyz = ayz;
                        this.coffzx = azx;  this.coffzy = azy; this.coffzz = azz;
            }


        /// <summary>
        /// Initialize as a directional scale.
        /// </summary>
        [Description ( "Initialize as a directional scale." )]
        public void
        InitDirectionalScale (
        [Description("Scaling direction")]
        ref     DVector3d        Direction,
        [Description("scale factor.  May be negative to achieve mirroring.")]
        double          scale
        )
            {
            double d = Direction.MagnitudeSquared;
            // The identity must be set before the loop-free block, because the new entries are
            // formed by adding onto the current diagonal values.
            InitIdentity ();
            // A zero direction leaves the identity from InitIdentity in place, because no scaling
            // axis is defined.
            if (d != 0)
                    {
                    // Dividing by the squared length removes the need for a unit direction. For
                    // direction (0,0,2) and scale 3, d is 4, ss is 0.5, and zz becomes 4*0.5+1 =
                    // 3, while vectors perpendicular to the direction are unchanged.
                    double ss = (scale - 1.0) / d;
                    double axx =         (Direction.x)*(Direction.x) * ss  + coffxx;
                    double axy = Direction.y*Direction.x * ss              + coffxy;
                    double axz = Direction.z*Direction.x * ss              + coffxz;
                    double ayx = Direction.y*Direction.x * ss              + coffyx;
                    double ayy =         (Direction.y)*(Direction.y) * ss  + coffyy;
                    double ayz = Direction.z*Direction.y * ss              + coffyz;
                    double azx = Direction.z*Direction.x * ss              + coffzx;
                    double azy = Direction.z*Direction.y * ss              + coffzy;
                    double azz =         (Direction.z)*(Direction.z) * ss  + coffzz;

                                this.coffxx = axx;  this.coffxy = axy; this.coffxz = axz;
                                this.coffyx = ayx;  this.coffyy = ayy; this.coffyz = ayz;
                                this.coffzx = azx;  this.coffzy = azy; this.coffzz = azz;
                                }
            }
        /* ----------------------------------------------------------------------+
        |   Matrix operations.                                                  |
        |                                                                       |
        +---------------+---------------+---------------+---------------+-----*/
        /// <summary>
        /// Multiply a vector in place. 
        /// </summary>
        [Description ( "Multiply a vector in place. ")]
        public void
        MultiplyInPlace (
                [Description("Vector to multiply and replace")]
                ref DVector3d   Vector
                )
            {
            // The input is copied first, because each output component needs all three original
            // components and Vector is overwritten as it goes.
            DVector3d source = Vector;
            Vector.x = (coffxx) * source.x + coffxy * source.y + coffxz * source.z;
            Vector.y = (coffyx) * source.x + coffyy * source.y + coffyz * source.z;
            Vector.z = (coffzx) * source.x + coffzy * source.y + coffzz * source.z;
            }


        /// <summary>
        /// Multiply the transposed matrix times a vector in place. 
        /// </summary>
        [Description ( "Multiply the transposed matrix times a vector in place. ")]
        public void
        MultiplyTransposeInPlace (
                [Description("Vector to multiply and replace")]
                ref DVector3d   Vector
                )
            {
            DVector3d source = Vector;
            Vector.x = (coffxx) * source.x + coffyx * source.y + coffzx * source.z;
            Vector.y = (coffxy) * source.x + coffyy * source.y + coffzy * source.z;
            Vector.z = (coffxz) * source.x + coffyz * source.y + coffzz * source.z;
            }


        /// <summary>
        /// Multiply an array of vectors in place. 
        /// </summary>
        [Description ( "Multiply an array of vectors in place. " )]
        public unsafe void
        MultiplyArrayInPlace (
        [Description("Pointer (!!) to contiguous array of DVector3d.")]
        DVector3d* pVector,
        [Description("number of DVector3d")]
        int n)
            {
            int     i;
            DVector3d   *pPoint;
            DVector3d   point;
            DVector3d   result = new DVector3d ();

            // Each element is read into a local before it is written back. The pointer must
            // address at least n contiguous vectors. n of zero or less does nothing.
            for (i = 0; i < n; i++)
                {
                pPoint = &pVector [i];
                point = *pPoint;
                result.x = (coffxx) * point.x + coffxy * point.y + coffxz * point.z ;
                result.y = (coffyx) * point.x + coffyy * point.y + coffyz * point.z ;
                result.z = (coffzx) * point.x + coffzy * point.y + coffzz * point.z ;
                *pPoint = result;
                }
        }


        /// <summary>
        /// Multiply the transpose of the matrix times an array of vectors in place. 
        /// </summary>
        [Description ( "Multiply the transpose of the matrix times an array of vectors in place. " )]
        public unsafe void
        MultiplyTransposeArrayInPlace (
        [Description("Pointer (!!) to contiguous array of DVector3d.")]
        DVector3d* pVector,
        [Description("number of DVector3d")]
        int n)
            {
            int     i;
            DVector3d   *pPoint;
            DVector3d   point;
            DVector3d   result = new DVector3d ();

            for (i = 0; i < n; i++)
                {
                pPoint = &pVector [i];
                point = *pPoint;
                result.x = (coffxx) * point.x + coffyx * point.y + coffzx * point.z ;
                result.y = (coffxy) * point.x + coffyy * point.y + coffzy * point.z ;
                result.z = (coffxz) * point.x + coffyz * point.y + coffzz * point.z ;
                *pPoint = result;
                }
        }

        /// <summary>
        /// Multiply a vector. 
        /// </summary>
        [Description ( "Multiply a vector." )]
        public void
        Multiply (
                [Description("Transformed vector.")]
                ref DVector3d    Vector,
                [Description("Original vector")]
                ref DVector3d    VectorIn
            )
            {
            // VectorIn is read through a reference while Vector is written, so passing the same
            // variable for both corrupts the y and z results after x is stored.
            Vector.x = VectorIn.z * coffxz + VectorIn.y * coffxy + VectorIn.x *coffxx;
            Vector.y = VectorIn.z * coffyz + VectorIn.y * coffyy + VectorIn.x *coffyx;
            Vector.z = VectorIn.z * coffzz + VectorIn.y * coffzy + VectorIn.x *coffzx;
            }
        /// <summary>
        /// Multiply the transposed matrix times a vector.
        /// </summary>
        [Description ( "Multiply the transposed matrix times a vector." )]
        public void
        MultiplyTranspose (
                [Description("Transformed vector.")]
                ref DVector3d    Vector,
                [Description("Original vector")]
                ref DVector3d    VectorIn
            )
            {
            Vector.x = VectorIn.z * coffzx + VectorIn.y * coffyx + VectorIn.x *coffxx;
            Vector.y = VectorIn.z * coffzy + VectorIn.y * coffyy + VectorIn.x *coffxy;
            Vector.z = VectorIn.z * coffzz + VectorIn.y * coffyz + VectorIn.x *coffxz;
            }
        /// <summary>
        /// Multiply an array of vectors.
        /// </summary>
        [Description ( "Multiply an array of vectors." )]
        public unsafe void
        MultiplyArray (
            [Description("Contiguous buffer of transformed vectors")]
            DVector3d *pVector,
            [Description("Contiguous buffer of original vectors")]
            DVector3d *pVectorIn,
            [Description("number of points")]
            int n
            )
            {
            int     i;
            DVector3d   point    = new DVector3d ();
            DVector3d   result = new DVector3d ();

            // Each input element is fully read before the output slot is written. When the two
            // buffers start at the same address, the product is effectively in place.
            for (i = 0; i < n; i++)
                {
                point = pVectorIn [i] ;
                result.x = (coffxx) * point.x + coffxy * point.y + coffxz * point.z ;
                result.y = (coffyx) * point.x + coffyy * point.y + coffyz * point.z ;
                result.z = (coffzx) * point.x + coffzy * point.y + coffzz * point.z ;
                pVector [i] = result;
                }
            }

        /// <summary>
        /// Multiply the transposed matrix times an array of vectors.
        /// </summary>
        [Description ( "Multiply the transposed matrix times an array of vectors." )]
        public unsafe void
        MultiplyTransposeArray (
            [Description("Contiguous buffer of transformed vectors")]
            DVector3d *pVector,
            [Description("Contiguous buffer of original vectors")]
            DVector3d *pVectorIn,
            [Description("number of points")]
            int n
            )
            {
            int     i;
            DVector3d   point    = new DVector3d ();
            DVector3d   result = new DVector3d ();

            for (i = 0; i < n; i++)
                {
                point = pVectorIn [i] ;
                result.x = (coffxx) * point.x + coffyx * point.y + coffzx * point.z ;
                result.y = (coffxy) * point.x + coffyy * point.y + coffzy * point.z ;
                result.z = (coffxz) * point.x + coffyz * point.y + coffzz * point.z ;
                pVector [i] = result;
                }
            }

        /// <summary>
        /// Returns the largest absolute value among all the entries.
        /// </summary>
        [Description ( "Returns the largest absolute value among all the entries." )]
        public double MaxAbs ()
            {
            // Starting from zero is valid because every candidate is an absolute value.
            double result = 0.0;
            Geometry.UpdateMax (ref result, Math.Abs(coffxx));
            Geometry.UpdateMax (ref result, Math.Abs(coffxy));
            Geometry.UpdateMax (ref result, Math.Abs(coffxz));

            Geometry.UpdateMax (ref result, Math.Abs(coffyx));
            Geometry.UpdateMax (ref result, Math.Abs(coffyy));
            Geometry.UpdateMax (ref result, Math.Abs(coffyz));

            Geometry.UpdateMax (ref result, Math.Abs(coffzx));
            Geometry.UpdateMax (ref result, Math.Abs(coffzy));
            Geometry.UpdateMax (ref result, Math.Abs(coffzz));
            return result;
            }


        /// <summary>
        /// Returns the sum of squared entries.
        /// </summary>
        [Description ( "Returns the sum of squared entries." )]
        public double
        SumSquares ()
            {
            return
                (coffxx) * (coffxx) + coffxy * coffxy + coffxz * coffxz
              + coffyx  * coffyx  + coffyy * coffyy + coffyz * coffyz
              + coffzx  * coffzx  + coffzy * coffzy + coffzz * coffzz;
            }
        /// <summary>
        /// Returns the sum of squares of the diagonal entries .
        /// </summary>
        [Description ( "Returns the sum of squares of the diagonal entries ." )]
        public double
        SumDiagonalSquares ()
            {
            return
                  (coffxx) * (coffxx)
                + coffyy * coffyy
                + coffzz * coffzz;
            }
        /// <summary>
        /// Computes the sum of squares of the off-diagonal entries .
        /// </summary>
        [Description ( "Computes the sum of squares of the off-diagonal entries ." )]
        public double
        SumOffDiagonalSquares ()
            {
            return
                  coffxy * coffxy + coffxz * coffxz
                + coffyx * coffyx + coffyz * coffyz
                + coffzx * coffzx + coffzy * coffzy;
            }

        /// <summary>
        /// Returns the range of the absolute values of the diagonal entries .
        /// </summary>
        [Description ( "Returns the range of the absolute values of the diagonal entries ." )]
        public void
        DiagonalAbsRange (
                [Description("Minumum absolute value.")]
                out double aMin,
                [Description("Maximum absolute value.")]
                out double aMax
            )
            {
            double    value = Math.Abs (coffxx);
            // Both bounds start from the first diagonal entry, so the range always includes it.
            aMax = aMin = value;

            Geometry.UpdateMinMax (ref aMin, ref aMax, Math.Abs(coffyy));
            Geometry.UpdateMinMax (ref aMin, ref aMax, Math.Abs(coffzz));
            }
        /// <summary>
        /// Returns the maximum absolute difference of corresponding entries of the
        /// instance and another DMatrix3d.
        /// </summary>
        [Description ( "Returns the maximum absolute difference of corresponding entries of the instance and another DMatrix3d." )]
        public double MaxAbsDiff (
                [Description("Reference DMatrix3d")]
                ref DMatrix3d    AA
            )
            {
            // Each difference is an absolute value, so the result is zero only when every entry
            // matches exactly.
            double a = 0.0;
            Geometry.UpdateMax (ref a, Math.Abs(coffxx - AA.coffxx));
            Geometry.UpdateMax (ref a, Math.Abs(coffxy - AA.coffxy));
            Geometry.UpdateMax (ref a, Math.Abs(coffxz - AA.coffxz));

            Geometry.UpdateMax (ref a, Math.Abs(coffyx - AA.coffyx));
            Geometry.UpdateMax (ref a, Math.Abs(coffyy - AA.coffyy));
            Geometry.UpdateMax (ref a, Math.Abs(coffyz - AA.coffyz));

            Geometry.UpdateMax (ref a, Math.Abs(coffzx - AA.coffzx));
            Geometry.UpdateMax (ref a, Math.Abs(coffzy - AA.coffzy));
            Geometry.UpdateMax (ref a, Math.Abs(coffzz - AA.coffzz));
            return a;
            }

        /// <summary>
        /// Entry by entry exact equality test.
        /// </summary>
        [Description ( "Entry by entry exact equality test." )]
        public bool
        Equals (
                [Description("Reference DMatrix3d")]
                ref DMatrix3d    AA)
            {
            // Exact entry comparison, the same rule as op_Equality.
            if (     !(coffxx == AA.coffxx)
                  || !(coffxy == AA.coffxy)
                  || !(coffxz == AA.coffxz)

                  || !(coffyx == AA.coffyx)
                  || !(coffyy == AA.coffyy)
                  || !(coffyz == AA.coffyz)

                  || !(coffzx == AA.coffzx)
                  || !(coffzy == AA.coffzy)
                  || !(coffzz == AA.coffzz)
                    )
                return false;
                return true;
            }

            /// <summary>
            /// Compute the minimum and maximum signed range of diagonal entries.
            /// </summary>
        [Description("Compute the minimum and maximum signed range of diagonal entries.")]
        public void
        DiagonalSignedRange (
                [Description("Signed minimum on diagonal")]
                out double aMin,
                [Description("Signed maximum on diagonal")]
                out double aMax
            )
            {
            // These are signed values, so a negative diagonal entry lowers the minimum instead of
            // adding to a magnitude.
            double value = coffxx;
            aMax = aMin = value;

            Geometry.UpdateMinMax (ref aMin, ref aMax, coffyy);
            Geometry.UpdateMinMax (ref aMin, ref aMax, coffzz);
            }

        /// <summary>
        /// Compute the minimum and maximum absolute values of off-diagonal entries.
        /// </summary>
        [Description("Compute the minimum and maximum absolute values of off-diagonal entries.")]
        public void
        OffDiagonalAbsRange (
                [Description("Minimum absolute off-diagonal")]
                out double minValue,
                [Description("Maximum absolute off-diagonal")]
                out double maxValue
            )
            {
            double  a = Math.Abs (coffxy);
            double minV = a, maxV = a;

            Geometry.UpdateMinMax (ref minV, ref maxV, Math.Abs (coffxy));
            Geometry.UpdateMinMax (ref minV, ref maxV, Math.Abs (coffxz));
            Geometry.UpdateMinMax (ref minV, ref maxV, Math.Abs (coffyx));
            Geometry.UpdateMinMax (ref minV, ref maxV, Math.Abs (coffyz));
            Geometry.UpdateMinMax (ref minV, ref maxV, Math.Abs (coffzx));
            Geometry.UpdateMinMax (ref minV, ref maxV, Math.Abs (coffzy));

            minValue = minV;
            maxValue = maxV;
            }

        /// <summary>
        /// Cmopute the minimum and maximum signed range of off-diagonal entries.
        /// </summary>
        [Description("Cmopute the minimum and maximum signed range of off-diagonal entries.")]
        public void
        OffDiagonalSignedRange (
                [Description("Signed minimum off diagonal.")]
                out double minValue,
                [Description("Signed maximum off diagonal.")]
                out double maxValue
            )
            {
            double  a = coffxy;
            double minV = a, maxV = a;

            Geometry.UpdateMinMax (ref minV, ref maxV, coffxy);
            Geometry.UpdateMinMax (ref minV, ref maxV, coffxz);
            Geometry.UpdateMinMax (ref minV, ref maxV, coffyx);
            Geometry.UpdateMinMax (ref minV, ref maxV, coffyz);
            Geometry.UpdateMinMax (ref minV, ref maxV, coffzx);
            Geometry.UpdateMinMax (ref minV, ref maxV, coffzy);

            minValue = minV;
            maxValue = maxV;
            }

        /// <summary>
        /// Scale all entries in place.
        /// </summary>
        [Description("Scale all entries in place.")]
        public void
        ScaleInPlace (
                [Description("scale factor")]
                double scale
            )
            {
            coffxx *= scale; coffxy *= scale; coffxz *= scale;
            coffyx *= scale; coffyy *= scale; coffyz *= scale;
            coffzx *= scale; coffzy *= scale; coffzz *= scale;
            }

        /// <summary>
        /// Replace instance matrix by product of three matrices.
        /// </summary>
        [Description ( "Replace instance matrix by product of three matrices." )]
        public void
        ProductOf (
            [Description("First matrix of product.")]
            ref DMatrix3d   AA,
            [Description("Second matrix of product.")]
            ref DMatrix3d   BB,
            [Description("Third matrix of product.")]
            ref DMatrix3d   CC
            )
            {
            DMatrix3d temp = DMatrix3d.Zero;
            DMatrix3d result = DMatrix3d.Zero;

            // The intermediate product goes into separate temporaries, so any of AA, BB or CC may
            // be the instance itself.
            temp.ProductOf (ref AA, ref BB);
            result.ProductOf (ref temp, ref CC);
            this = result;
            }

        /// <summary>
        /// Replace instance matrix by product of two matrices.
        /// </summary>
        [Description ( "Replace instance matrix by product of two matrices." )]
        public void
        ProductOf (
            [Description("First matrix of product.")]
            ref DMatrix3d   AA,
            [Description("Second matrix of product.")]
            ref DMatrix3d   BB
            )
            {
            DMatrix3d    results = new DMatrix3d ();
            results.coffxx =  AA.coffxz*BB.coffzx + AA.coffxy*BB.coffyx + AA.coffxx*BB.coffxx;
            results.coffxy =  AA.coffxz*BB.coffzy + AA.coffxy*BB.coffyy + AA.coffxx*BB.coffxy;
            results.coffxz =  AA.coffxz*BB.coffzz + AA.coffxy*BB.coffyz + AA.coffxx*BB.coffxz;

            results.coffyx = AA.coffyz*BB.coffzx + AA.coffyy*BB.coffyx + AA.coffyx*BB.coffxx;
            results.coffyy = AA.coffyz*BB.coffzy + AA.coffyy*BB.coffyy + AA.coffyx*BB.coffxy;
            results.coffyz = AA.coffyz*BB.coffzz + AA.coffyy*BB.coffyz + AA.coffyx*BB.coffxz;

            results.coffzx = AA.coffzz*BB.coffzx + AA.coffzy*BB.coffyx + AA.coffzx*BB.coffxx;
            results.coffzy = AA.coffzz*BB.coffzy + AA.coffzy*BB.coffyy + AA.coffzx*BB.coffxy;
            results.coffzz = AA.coffzz*BB.coffzz + AA.coffzy*BB.coffyz + AA.coffzx*BB.coffxz;

            // The result is built in a local and assigned at the end, which makes it valid to pass
            // the instance as AA or BB.
            this = results;
            }

        /// <summary>
        /// Return the product of two matrices.
        /// </summary>
        [Description ( "Return the product of two matrices." )]
        public static DMatrix3d
        FromProductOf (
            [Description("First matrix of product.")]
            ref DMatrix3d   AA,
            [Description("Second matrix of product.")]
            ref DMatrix3d   BB
            )
            {
            DMatrix3d    results = new DMatrix3d ();
            results.coffxx =  AA.coffxz*BB.coffzx + AA.coffxy*BB.coffyx + AA.coffxx*BB.coffxx;
            results.coffxy =  AA.coffxz*BB.coffzy + AA.coffxy*BB.coffyy + AA.coffxx*BB.coffxy;
            results.coffxz =  AA.coffxz*BB.coffzz + AA.coffxy*BB.coffyz + AA.coffxx*BB.coffxz;

            results.coffyx = AA.coffyz*BB.coffzx + AA.coffyy*BB.coffyx + AA.coffyx*BB.coffxx;
            results.coffyy = AA.coffyz*BB.coffzy + AA.coffyy*BB.coffyy + AA.coffyx*BB.coffxy;
            results.coffyz = AA.coffyz*BB.coffzz + AA.coffyy*BB.coffyz + AA.coffyx*BB.coffxz;

            results.coffzx = AA.coffzz*BB.coffzx + AA.coffzy*BB.coffyx + AA.coffzx*BB.coffxx;
            results.coffzy = AA.coffzz*BB.coffzy + AA.coffzy*BB.coffyy + AA.coffzx*BB.coffxy;
            results.coffzz = AA.coffzz*BB.coffzz + AA.coffzy*BB.coffyz + AA.coffzx*BB.coffxz;
            return results;
            }

        /// <summary>
        /// Replace instance matrix by product of a matrix times a transposed matrix.
        /// </summary>
        [Description ( "Replace instance matrix by product of a matrix times a transposed matrix." )]
        public void
        ProductOfDMatrix3dDMatrix3dTranspose (
            [Description("First matrix")]
                ref DMatrix3d   AA,
            [Description("Second matrtix; transpose is used in the multiplication.")]
                ref DMatrix3d   BB
            )
            {
            DMatrix3d    results = new DMatrix3d ();

            results.coffxx =  AA.coffxz*BB.coffxz + AA.coffxy*BB.coffxy + AA.coffxx*BB.coffxx;
            results.coffxy =  AA.coffxz*BB.coffyz + AA.coffxy*BB.coffyy + AA.coffxx*BB.coffyx;
            results.coffxz =  AA.coffxz*BB.coffzz + AA.coffxy*BB.coffzy + AA.coffxx*BB.coffzx;

            results.coffyx = AA.coffyz*BB.coffxz + AA.coffyy*BB.coffxy + AA.coffyx*BB.coffxx;
            results.coffyy = AA.coffyz*BB.coffyz + AA.coffyy*BB.coffyy + AA.coffyx*BB.coffyx;
            results.coffyz = AA.coffyz*BB.coffzz + AA.coffyy*BB.coffzy + AA.coffyx*BB.coffzx;

            results.coffzx = AA.coffzz*BB.coffxz + AA.coffzy*BB.coffxy + AA.coffzx*BB.coffxx;
            results.coffzy = AA.coffzz*BB.coffyz + AA.coffzy*BB.coffyy + AA.coffzx*BB.coffyx;
            results.coffzz = AA.coffzz*BB.coffzz + AA.coffzy*BB.coffzy + AA.coffzx*BB.coffzx;
            this = results;
            }

        /// <summary>
        /// Return the product of a matrix times a transposed matrix.
        /// </summary>
        [Description ( "Return the product of a matrix times a transposed matrix." )]
        public static DMatrix3d
        FromProductOfDMatrix3dDMatrix3dTranspose (
            [Description("First matrix")]
                ref DMatrix3d   AA,
            [Description("Second matrtix; transpose is used in the multiplication.")]
                ref DMatrix3d   BB
            )
            {
            DMatrix3d    results = new DMatrix3d ();

            results.coffxx =  AA.coffxz*BB.coffxz + AA.coffxy*BB.coffxy + AA.coffxx*BB.coffxx;
            results.coffxy =  AA.coffxz*BB.coffyz + AA.coffxy*BB.coffyy + AA.coffxx*BB.coffyx;
            results.coffxz =  AA.coffxz*BB.coffzz + AA.coffxy*BB.coffzy + AA.coffxx*BB.coffzx;

            results.coffyx = AA.coffyz*BB.coffxz + AA.coffyy*BB.coffxy + AA.coffyx*BB.coffxx;
            results.coffyy = AA.coffyz*BB.coffyz + AA.coffyy*BB.coffyy + AA.coffyx*BB.coffyx;
            results.coffyz = AA.coffyz*BB.coffzz + AA.coffyy*BB.coffzy + AA.coffyx*BB.coffzx;

            results.coffzx = AA.coffzz*BB.coffxz + AA.coffzy*BB.coffxy + AA.coffzx*BB.coffxx;
            results.coffzy = AA.coffzz*BB.coffyz + AA.coffzy*BB.coffyy + AA.coffzx*BB.coffyx;
            results.coffzz = AA.coffzz*BB.coffzz + AA.coffzy*BB.coffzy + AA.coffzx*BB.coffzx;
            return results;
            }

        /// <summary>
        /// Replace instance matrix by product of a transposed matrix times a matrix.
        /// </summary>
        [Description ( "Replace instance matrix by product of a transposed matrix times a matrix." )]
        public void
        ProductOfDMatrix3dTransposeDMatrix3d (
            [Description("First matrix; transpose is used in the multiplication.")]
                ref DMatrix3d   AA,
            [Description("Seoond matrix")]
                ref DMatrix3d   BB
            )
            {
            DMatrix3d    results = new DMatrix3d ();

            results.coffxx =  AA.coffzx*BB.coffzx + AA.coffyx*BB.coffyx + AA.coffxx*BB.coffxx;
            results.coffxy =  AA.coffzx*BB.coffzy + AA.coffyx*BB.coffyy + AA.coffxx*BB.coffxy;
            results.coffxz =  AA.coffzx*BB.coffzz + AA.coffyx*BB.coffyz + AA.coffxx*BB.coffxz;

            results.coffyx = AA.coffzy*BB.coffzx + AA.coffyy*BB.coffyx + AA.coffxy*BB.coffxx;
            results.coffyy = AA.coffzy*BB.coffzy + AA.coffyy*BB.coffyy + AA.coffxy*BB.coffxy;
            results.coffyz = AA.coffzy*BB.coffzz + AA.coffyy*BB.coffyz + AA.coffxy*BB.coffxz;

            results.coffzx = AA.coffzz*BB.coffzx + AA.coffyz*BB.coffyx + AA.coffxz*BB.coffxx;
            results.coffzy = AA.coffzz*BB.coffzy + AA.coffyz*BB.coffyy + AA.coffxz*BB.coffxy;
            results.coffzz = AA.coffzz*BB.coffzz + AA.coffyz*BB.coffyz + AA.coffxz*BB.coffxz;
            this = results;
            }

        /// <summary>
        /// Return the product of a transposed matrix times a matrix.
        /// </summary>
        [Description ( "Return the product of a transposed matrix times a matrix." )]
        public static DMatrix3d
        FromProductOfDMatrix3dTransposeDMatrix3d (
            [Description("First matrix; transpose is used in the multiplication.")]
                ref DMatrix3d   AA,
            [Description("Seoond matrix")]
                ref DMatrix3d   BB
            )
            {
            DMatrix3d    results = new DMatrix3d ();

            results.coffxx =  AA.coffzx*BB.coffzx + AA.coffyx*BB.coffyx + AA.coffxx*BB.coffxx;
            results.coffxy =  AA.coffzx*BB.coffzy + AA.coffyx*BB.coffyy + AA.coffxx*BB.coffxy;
            results.coffxz =  AA.coffzx*BB.coffzz + AA.coffyx*BB.coffyz + AA.coffxx*BB.coffxz;

            results.coffyx = AA.coffzy*BB.coffzx + AA.coffyy*BB.coffyx + AA.coffxy*BB.coffxx;
            results.coffyy = AA.coffzy*BB.coffzy + AA.coffyy*BB.coffyy + AA.coffxy*BB.coffxy;
            results.coffyz = AA.coffzy*BB.coffzz + AA.coffyy*BB.coffyz + AA.coffxy*BB.coffxz;

            results.coffzx = AA.coffzz*BB.coffzx + AA.coffyz*BB.coffyx + AA.coffxz*BB.coffxx;
            results.coffzy = AA.coffzz*BB.coffzy + AA.coffyz*BB.coffyy + AA.coffxz*BB.coffxy;
            results.coffzz = AA.coffzz*BB.coffzz + AA.coffyz*BB.coffyz + AA.coffxz*BB.coffxz;
            return results;
            }

        /// <summary>
        /// Replace instance matrix by transpose of a source matrix.
        /// </summary>
        [Description ( "Replace instance matrix by transpose of a source matrix." )]
        public void
        TransposeOf (
        [Description("Source matrix")]
        ref  DMatrix3d  matrixA)
            {
            DMatrix3d  matrixB = new DMatrix3d ();
            matrixB.coffxx = matrixA.coffxx;
            matrixB.coffxy = matrixA.coffyx;
            matrixB.coffxz = matrixA.coffzx;

            matrixB.coffyx = matrixA.coffxy;
            matrixB.coffyy = matrixA.coffyy;
            matrixB.coffyz = matrixA.coffzy;

            matrixB.coffzx = matrixA.coffxz;
            matrixB.coffzy = matrixA.coffyz;
            matrixB.coffzz = matrixA.coffzz;

            // The transpose is assembled in a new matrix before assignment, so matrixA may be this
            // instance.
            this = matrixB;
            }

        /// <summary>
        /// Transpose instance matrix in place.
        /// </summary>
        [Description ( "Transpose instance matrix in place.")]
        public void
        TransposeInPlace ()
            {
            DMatrix3d matrix = new DMatrix3d ();

            matrix.coffxx = coffxx;
            matrix.coffxy = coffyx;
            matrix.coffxz = coffzx;

            matrix.coffyx = coffxy;
            matrix.coffyy = coffyy;
            matrix.coffyz = coffzy;

            matrix.coffzx = coffxz;
            matrix.coffzy = coffyz;
            matrix.coffzz = coffzz;

            this = matrix;
            }

        /// <summary>
        /// Extract matrix rows into separate <see cref="DVector3d"/>.
        /// </summary>
        [Description ( "Extract matrix rows into separate DVector3d" )]
        public void GetRows(
                [Description("Retunred X row")]
                out DVector3d XRow,
                [Description("Returned Y row")]
                out DVector3d YRow,
                [Description("Returned Z row")]
                out DVector3d ZRow
                )
            {
            XRow.x = coffxx;
            XRow.y = coffxy;
            XRow.z = coffxz;
            YRow.x = coffyx;
            YRow.y = coffyy;
            YRow.z = coffyz;
            ZRow.x = coffzx;
            ZRow.y = coffzy;
            ZRow.z = coffzz;
            }

        /// <summary>
        /// Extract matrix columns into separate <see cref="DVector3d"/>.
        /// </summary>
        [Description ( "Extract matrix columns into separate DVector3d" )]
        public void GetColumns(
                [Description("Returned X column")]
                out DVector3d XCol,
                [Description("Returned Y column")]
                out DVector3d YCol,
                [Description("Returned Z column")]
                out DVector3d ZCol
                )
            {
            XCol.x = coffxx;
            XCol.y = coffyx;
            XCol.z = coffzx;
            YCol.x = coffxy;
            YCol.y = coffyy;
            YCol.z = coffzy;
            ZCol.x = coffxz;
            ZCol.y = coffyz;
            ZCol.z = coffzz;
            }

        /// <summary>
        /// Replace instance matrix by the inverse of a matrix. Return false if noninvertible.
        /// </summary>
        [Description ( "Replace instance matrix by the inverse of a matrix. Return false if noninvertible." )]
        public bool
        InverseOf (
            [Description("Matrix to invert.")]
            ref DMatrix3d   Matrix
            )
            {
            double    scale, tripleProduct, dmax;
            DVector3d  u    = DVector3d.Zero;
            DVector3d  v    = DVector3d.Zero;
            DVector3d  w    = DVector3d.Zero;
            DVector3d  rowu = DVector3d.Zero;
            DVector3d  rowv = DVector3d.Zero;
            DVector3d  roww = DVector3d.Zero;

            // MaxAbs runs on the source matrix before the instance is written. The source may be
            // the instance itself, since the result is only assigned at the end.
            dmax = Matrix.MaxAbs();
            Matrix.GetColumns (out u, out v, out w);

            // An all-zero matrix must be rejected here, because the next step divides by dmax. The
            // instance becomes the identity and false is returned.
            if (dmax == 0.0)
                {
                this.InitIdentity ();
                return false;
                }

            // Columns are divided by the largest absolute entry before the triple product is
            // taken, so the singularity test sees entries of at most 1. Example: diag(2,4,8) has
            // dmax 8 and scaled columns (0.25,0,0), (0,0.5,0), (0,0,1), with triple product 0.125.
            scale = 1.0 / dmax;
            u.ScaleInPlace (scale);
            v.ScaleInPlace (scale);
            w.ScaleInPlace (scale);

            tripleProduct = u.TripleProduct (ref v, ref w);

            /* Return identity matrix if near-singular */
            if (Math.Abs (tripleProduct) > 1.0e-15)
                {
                // Each cross product of two scaled columns is one row of the adjugate, so row i is
                // perpendicular to every column except column i.
                rowu.CrossProduct (ref v, ref w);
                rowv.CrossProduct (ref w, ref u);
                roww.CrossProduct (ref u, ref v);

                this.InitRows (ref rowu, ref rowv, ref roww);
                // The rows are divided by the scaled triple product and by dmax, which removes
                // both scalings. For diag(2,4,8), row one is v cross w = (0.5,0,0) and 1/(0.125*8)
                // = 1, which gives 1/2 on the diagonal.
                this.ScaleInPlace (1.0 / (tripleProduct * dmax));
                return true;
                }
            else
                {
                this.InitIdentity ();
                return false;
                }
            }

        /// <summary>
        /// Apply scale factors to complete rows of the instance matrix.
        /// </summary>
        [Description ( "Apply scale factors to complete rows of the instance matrix." )]
        public void
        ScaleRowsInPlace (
                [Description("X row scale factor.")]
                double ax,
                [Description("Y row scale factor")]
                double ay,
                [Description("Z row scale factor.")]
                double az
            )
            {
            this.coffxx *= ax; this.coffxy *= ax; this.coffxz *= ax;
            this.coffyx *= ay; this.coffyy *= ay; this.coffyz *= ay;
            this.coffzx *= az; this.coffzy *= az; this.coffzz *= az;
            }

        /// <summary>
        /// Apply scale factors to complete columns of the instance matrix.
        /// </summary>
        [Description ( "Apply scale factors to complete columns of the instance matrix." )]
        public void
        ScaleColumnsInPlace (
                [Description("X column scale factor.")]
                double ax,
                [Description("Y column scale factor")]
                double ay,
                [Description("Z column scale factor.")]
                double az
            )
            {
            this.coffxx *= ax; this.coffxy *= ay; this.coffxz *= az;
            this.coffyx *= ax; this.coffyy *= ay; this.coffyz *= az;
            this.coffzx *= ax; this.coffzy *= ay; this.coffzz *= az;
            }


        /// <summary>
        /// Test if the matrix is a pure rotation, i.e. mutually perpendicular rows
        /// and columns and a positive determinant.
        /// </summary>
        [Description ( "Test if the matrix is a pure rotation, i.e. mutually perpendicular rows and columns and a positive determinant." )]
        public bool IsRigid ()
            {
            // Orthogonality uses the SmallAngle tolerance, and the positive determinant separates
            // rotations from mirrors.
            return IsOrthogonal () && Determinant() > 0.0;
            }


        /// <summary>
        /// Test if the matrix is a pure rotation in the xy plane.</summary>
        [Description ( "Test if the matrix is a pure rotation in the xy plane." )]
        public bool IsXYRotation ([Description("" )]out Angle angle)
            {
            // The same absolute tolerance is used for the entry checks and for the final
            // comparison with the rebuilt rotation.
            double smallAngle = Geometry.SmallAngle;
            angle = Angle.FromRadians (0.0);

            if (Math.Abs (coffxz) > smallAngle)
                return false;

            if (Math.Abs (coffyz) > smallAngle)
                return false;

            if (Math.Abs (coffzz - 1.0) > smallAngle)
                return false;

            if (Math.Abs (coffzy) > smallAngle)
                return false;

            if (Math.Abs (coffzx) > smallAngle)
                return false;

            // The angle comes from the first column. The whole matrix is then compared with a
            // freshly built rotation, which rejects scaled or sheared xy blocks that the entry
            // tests above let through.
            angle = Angle.Atan2 (coffyx, coffxx);
            DMatrix3d matrix2 = new DMatrix3d ();
            matrix2.InitRotation(2,angle);

            return (MaxAbsDiff (ref matrix2) < smallAngle);
            }
        /// <summary>
        /// Test if the matrix is a pure rotation in the yz plane.
        /// </summary>
        [Description ( "Test if the matrix is a pure rotation in the yz plane." )]
        public bool IsYZRotation ([Description("" )]out Angle angle)
            {
            double smallAngle = Geometry.SmallAngle;
            angle = Angle.FromRadians (0.0);

            if (Math.Abs (coffyx) > smallAngle)
                return false;

            if (Math.Abs (coffzx) > smallAngle)
                return false;

            if (Math.Abs (coffxx - 1.0) > smallAngle)
                return false;

            if (Math.Abs (coffxz) > smallAngle)
                return false;

            if (Math.Abs (coffxy) > smallAngle)
                return false;

            // In this yz test, the angle is taken from the Y column (yy, zy) before the full
            // comparison.
            angle = Angle.Atan2 (coffzy, coffyy);

            DMatrix3d matrix2 = new DMatrix3d ();
            matrix2.InitRotation(0,angle);

            return (MaxAbsDiff (ref matrix2) < smallAngle);
            }
        /// <summary>
        /// Test if the matrix is a pure rotation in the zx plane.
        /// </summary>
        [Description ( "Test if the matrix is a pure rotation in the zx plane." )]
        public bool IsZXRotation ([Description("" )]out Angle angle)
            {
            double smallAngle = Geometry.SmallAngle;
            angle = Angle.FromRadians (0.0);

            if (Math.Abs (coffzy) > smallAngle)
                return false;

            if (Math.Abs (coffxy) > smallAngle)
                return false;

            if (Math.Abs (coffyy - 1.0) > smallAngle)
                return false;

            if (Math.Abs (coffyx) > smallAngle)
                return false;

            if (Math.Abs (coffyz) > smallAngle)
                return false;

            DMatrix3d matrix2 = new DMatrix3d ();

            // In this zx test, the angle is Atan2(xz, zz), which matches the sign layout of
            // InitRotation for axis index 1.
            angle = Angle.Atan2 (coffxz, coffzz);

            matrix2.InitRotation(1,angle);

            return (MaxAbsDiff (ref matrix2) < smallAngle);
            }
        /// <summary>
        /// Test of the columns are mutually perpendicular (but not necessarily length 1)
        /// </summary>
        [Description ( "Test of the columns are mutually perpendicular (but not necessarily length 1)" )]
        public bool
        AreColumnsOrthonormal ()
            {
            DMatrix3d tMat = DMatrix3d.Zero;
            DMatrix3d product = DMatrix3d.Zero;
            tMat.TransposeOf (ref this);
            // T^T * T has the column dot products as its entries, so it is diagonal exactly when
            // the columns are mutually perpendicular. Column lengths do not matter.
            product.ProductOf (ref tMat, ref this);
            return product.IsDiagonal ();
            }

        /// <summary>
        /// Test of the matrix is an identity
        /// </summary>
        [Description ( "Test of the matrix is an identity" )]
        public bool
        IsIdentity ()
            {
            // This is an absolute tolerance per entry, not relative to the matrix size.
            double smallAngle = Geometry.SmallAngle;

            if (Math.Abs (coffxx - 1.0) > smallAngle)
                return false;
            if (Math.Abs (coffyy - 1.0) > smallAngle)
                return false;
            if (Math.Abs (coffzz - 1.0) > smallAngle)
                return false;

            if (Math.Abs (coffxy) > smallAngle)
                return false;
            if (Math.Abs (coffxz) > smallAngle)
                return false;
            if (Math.Abs (coffyx) > smallAngle)
                return false;
            if (Math.Abs (coffyz) > smallAngle)
                return false;
            if (Math.Abs (coffzx) > smallAngle)
                return false;
            if (Math.Abs (coffzy) > smallAngle)
                return false;
            return true;
            }

        /// <summary>
        /// Test if the matrix is orthogonal, i.e. mutually perpendicular rows
        /// and columns.  This will be a pure rotation if the determinant is positive,
        /// a mirror if negative.
        /// </summary>
        [Description ( "Test if the matrix is orthogonal, i.e. mutually perpendicular rows and columns.This will be a pure rotation if the determinant is positive, a mirror if negative." )]
        public bool IsOrthogonal ()
            {
            double magsq;
            double smallAngle = Geometry.SmallAngle;
            double cxx = this.coffxx; double cxy = this.coffxy; double cxz = this.coffxz;
            double cyx = this.coffyx; double cyy = this.coffyy; double cyz = this.coffyz;
            double czx = this.coffzx; double czy = this.coffzy; double czz = this.coffzz;

            // The first three checks require unit column lengths, and the later ones require zero
            // dot products between columns.
            magsq = czx*czx + cyx*cyx + cxx*cxx;
            if (Math.Abs (magsq - 1.0) > smallAngle)
                return false;

            magsq = czy*czy + cyy*cyy + cxy*cxy;
            if (Math.Abs (magsq - 1.0) > smallAngle)
                return false;

            magsq = czz*czz + cyz*cyz + cxz*cxz;
            if (Math.Abs (magsq - 1.0) > smallAngle)
                return false;

            magsq = czy*czx + cyy*cyx + cxy*cxx;
            if (Math.Abs (magsq) > smallAngle)
                return false;
            magsq = czz*czx + cyz*cyx + cxz*cxx;
            if (Math.Abs (magsq) > smallAngle)
                return false;
            magsq = czy*czx + cyy*cyx + cxy*cxx;
            if (Math.Abs (magsq) > smallAngle)
                return false;

            magsq = czz*czy + cyz*cyy + cxz*cxy;
            if (Math.Abs (magsq) > smallAngle)
                return false;
            magsq = czz*czx + cyz*cyx + cxz*cxx;
            if (Math.Abs (magsq) > smallAngle)
                return false;
            magsq = czz*czy + cyz*cyy + cxz*cxy;
            if (Math.Abs (magsq) > smallAngle)
                return false;
            return true;
            }

        /// <summary>
        /// Test if all zeros, using the same tolerance used in testing for identity matrix.
        /// </summary>
        [Description ( "Test if all zeros, using the same tolerance used in testing for identity matrix." )]
        public bool IsZero ()
            {
            // This uses the same absolute tolerance as IsIdentity.
            double smallAngle = Geometry.SmallAngle;
            if (Math.Abs (coffxx) > smallAngle)
                return false;
            if (Math.Abs (coffxy) > smallAngle)
                return false;
            if (Math.Abs (coffxz) > smallAngle)
                return false;

            if (Math.Abs (coffyx) > smallAngle)
                return false;
            if (Math.Abs (coffyy) > smallAngle)
                return false;
            if (Math.Abs (coffyz) > smallAngle)
                return false;

            if (Math.Abs (coffzx) > smallAngle)
                return false;
            if (Math.Abs (coffzy) > smallAngle)
                return false;
            if (Math.Abs (coffzz) > smallAngle)
                return false;
            return true;
            }

        /// <summary>
        /// Test if all off-diagonal entries are small compared to the largest diagonal entry.
        /// </summary>
        [Description ( "Test if all off-diagonal entries are small compared to the largest diagonal entry." )]
        public bool
        IsDiagonal ()
            {
            double offMin, offMax, diagMax, diagMin;

            DiagonalAbsRange (out diagMin, out diagMax);
            OffDiagonalAbsRange (out offMin, out offMax);

            // This is a relative test. A matrix with zero diagonal gives diagMax 0 and is never
            // diagonal, even when it is all zeros.
            return (offMax < Geometry.TightRelTol * diagMax);
            }

        /// <summary>
        /// Test if the matrix is just a uniform scale, i.e. identical
        /// diagonal entries and all others zero.
        /// </summary>
        [Description ( "Test if the matrix is just a uniform scale, i.e. identical diagonal entries and all others zero." )]
        public bool IsUniformScale ([Description("" )]ref double MaxDiagonal)
            {
            double diagMin, diagMax;
            double offMin, offMax;
            int isUniform;
            double tolerance;

            DiagonalAbsRange (out diagMin, out diagMax);
            OffDiagonalAbsRange (out offMin, out offMax);

            isUniform = 0;
            if (offMax < Geometry.TightRelTol * diagMax)
                {
                // The spread of the absolute diagonal values must be small compared with the
                // largest one. Because absolute values are compared, diag(2,-2,2) also counts as
                // uniform.
                tolerance = diagMax - diagMin;
                if (tolerance < Geometry.TightRelTol * diagMax)
                    isUniform = 1;
                }

            // MaxDiagonal is written even when the result is false.
            MaxDiagonal = diagMax;
            return isUniform != 0;
            }

        /// <summary>
        /// Compute angles such that a matrix is decomposed into a product of simple
        /// X, Y, and Z rotations and a uniform scale.
        /// </summary>
        [Description ( "Compute angles such that a matrix is decomposed into a product     of simple X, Y, and Z rotations and a uniform scale, i.e.        <p> Rotate(X,thetaX) * Rotate(Y,thetaY) * Rotate(Z, thetaZ) * uniformScale        </p>        where Rotate(axis,angle) is rotation matrix for specified axis and angle.        This decompositon is sometimes called &quote;Euler angles&quote;.  The user should be aware that        Euler angles are of very limited value for computation." )]
        public bool IsXRotationYRotationZRotationScale (
            [Description("Computed X rotation")]
            out Angle ThetaX,
            [Description("Computed Y rotation")]
            out Angle ThetaY,
            [Description("Computed Z rotation")]
            out Angle ThetaZ,
            [Description("Computed scale")]
            out double Scale)
            {
            bool    result              = false;
            double absDet;
            ThetaX = ThetaY = ThetaZ = Angle.FromRadians (0.0);
            Scale  = 1.0;
            double tol = Geometry.SmallAngle;

            DMatrix3d matrix1;    /* Descaled matrix */
            DMatrix3d matrix2;    /* computed matrix */

            // Factoring fails for a singular matrix, which leaves the zero angles and unit scale
            // with a false result.
            if ((absDet = Math.Abs (Determinant())) > 0.0)
            {
                // The uniform scale is the cube root of |det| with the determinant's sign. For
                // example, det -8 gives scale -2, so the descaled matrix has determinant +1.
                double s = Math.Pow(absDet, 1.0 / 3.0);
                Scale = s;
                if (Determinant () < 0.0)
                    Scale = -s;

                matrix1 = this;
                matrix1.ScaleInPlace (1.0 / Scale);

                // The single-plane tests run first, so a pure X, Y or Z rotation gives its angle
                // exactly and leaves the other two at zero. The && chain stops at the first test
                // that succeeds.
                if (!matrix1.IsXYRotation( out ThetaZ)
                    && !matrix1.IsYZRotation(out ThetaX)
                    && !matrix1.IsZXRotation (out ThetaY))
                {
                   // trig identities did not produce a quick result.
                    double cy = matrix1.coffxx;
                    double sy = matrix1.coffxy;
                    // r2xy is cos(ThetaY) for the product Rx*Ry*Rz, since the first row is (cosZ
                    // cosY, -sinZ cosY, sinY).
                    double r2xy = Math.Sqrt(cy * cy + sy * sy);
                    // This is true whenever r2xy is positive. A zero r2xy is gimbal lock, where
                    // only a sum of the X and Z angles is determined.
                    if (1.0 - r2xy < 1.0)
                    {
                        ThetaZ = Angle.Atan2(-sy, cy);
                        ThetaX = Angle.Atan2(-matrix1.coffyz,matrix1.coffzz);
                        ThetaY = Angle.Atan2(matrix1.coffxz, r2xy);
                    }
                    else
                    {
                        // y rotation is about .5 pi
                        // There is not a unique solution !!!
                        // Since a nearly singular solution is desired, chose just one of them ...
                        ThetaZ = Angle.FromRadians (0);
                        // At gimbal lock the Z angle is fixed at zero and all the freedom is put
                        // into X. The sign of xz chooses between +pi/2 and -pi/2 for Y.
                        ThetaX = Angle.Atan2(matrix1.coffyx, matrix1.coffyy);
                        ThetaY = 0.5 * Angle.PI;
                        if (matrix1.coffxz < 0.0)
                        {
                            ThetaX = -ThetaX;
                            ThetaY = -ThetaY;
                        }
                    }
                }
                double cosX = ThetaX.Cos;
                double sinX = ThetaX.Sin;
                double cosY = ThetaY.Cos;
                double sinY = ThetaY.Sin;
                double cosZ = ThetaZ.Cos;
                double sinZ = ThetaZ.Sin;

                double t6 = sinZ * cosX;
                double t4 = cosZ * sinX;
                double t1 = sinZ * sinX;
                double t3 = cosZ * cosX;

                // The matrix is rebuilt from the angles with the same closed form as Rx*Ry*Rz.
                // Only a rebuild within tolerance counts as success, which rejects shears and
                // nonuniform scales.
                matrix2 = new DMatrix3d(
                    cosZ * cosY, -sinZ * cosY,  sinY,
                    t4 * sinY + t6, t3 - t1 * sinY, -sinX * cosY,
                    t1 - t3 * sinY, t6 * sinY + t4, cosX * cosY);

                if (matrix1.MaxAbsDiff(ref matrix2) <= tol)
                    result = true;
            }
            return result;
            }


        /// <summary>
        ///   Divide each row by its magnitude.
        ///   If determinant is negative,
        ///    negate the z row (and its magnitude).
        ///   Test if the resulting matrix is a rigid body rotation.
        ///    The scales can be nonuniform and can include mirroring.
        ///
        ///   The descaled matrix and the scale factors are always computed; false function value
        ///    is an analysis of the descaled matrix, not an indication that results were not comptued.
        /// </summary>
        /// <param name="Matrix">Descaled matrix</param>
        /// <param name="ScaleX">x scale factor</param>
        /// <param name="ScaleY">y scale factor</param>
        /// <param name="ScaleZ">z scale factor</param>
        /// <returns>true if the descaled matrix is orthogonal</returns>
        [Description ( "   Divide each row by its magnitude.   If determinant is negative,     negate the z row (and its magnitude).   Test if the resulting matrix is a rigid body rotation.     The scales can be nonuniform and can include mirroring.   The descaled matrix and the scale factors are always computed; false function value     is an analysis of the descaled matrix, not an indication that results were not comptued.")]
        public bool IsRigidWithRowScales (
                [Description("Descaled matrix")]
                out DMatrix3d Matrix,
                [Description("x scale factor")]
                out double ScaleX,
                [Description("y scale factor")]
                out double ScaleY,
                [Description("z scale factor")]
                out double ScaleZ
            )
            {
              double scaleZ;
              DVector3d dirx, diry, dirz;
              dirx = RowX;
              diry = RowY;
              dirz = RowZ;
              // NormalizeInPlace returns the original length, which becomes the row scale. A zero
              // row gives a zero scale, and the descaled matrix then fails IsOrthogonal.
              ScaleX = dirx.NormalizeInPlace();
              ScaleY = diry.NormalizeInPlace();
              scaleZ = dirz.NormalizeInPlace();
              ScaleZ = scaleZ;
              // A negative triple product of the normalized rows means a mirror. It is moved into
              // the z scale, so the returned matrix can pass as a rotation and ScaleZ carries the
              // sign.
              if (dirx.TripleProduct(ref diry, ref dirz) < 0)
              {
                  dirz.NegateInPlace();
                  scaleZ *= -1;
                  ScaleZ = scaleZ;
              }

              /* Note this accepts trailing plnaar matrices.  An initialization at a singular location
                  is not worth suppressing prior scale factors. */
              Matrix = new DMatrix3d ();
              Matrix.InitRows(ref dirx, ref diry, ref dirz);
              return Matrix.IsOrthogonal();
            }  /* DMatrix3d..IsRigidWithRowScales */

        /// <summary>
        ///   Divide each entry by the (signed) cube root of the determinant.
        ///   Test if the resulting matrix is a rigid body rotation.
        ///   The descaled matrix and the scale factor are always computed; false function value
        ///    is an analysis of the descaled matrix, not an indication that results were not comptued.
        /// </summary>
        /// <param name="Matrix">Descaled matrix.</param>
        /// <param name="Scale">signed cube root of the determinant</param>
        /// <returns>true if the descaled matrix is orthogonal</returns>
        [Description ( "   Divide each entry by the (signed) cube root of the determinant.   Test if the resulting matrix is a rigid body rotation.   The descaled matrix and the scale factor are always computed; false function value     is an analysis of the descaled matrix, not an indication that results were not comptued.")]
        public bool IsRigidWithScale (
                [Description("Descaled matrix.")]
                out DMatrix3d Matrix,
                [Description("signed cube root of the determinant")]
                out double Scale
                )
            {
            double d = Determinant();
            // The signed cube root keeps the sign of the determinant, so the descaled matrix has
            // determinant +1 when the input is a scaled rotation.
            if (d >= 0.0)
                Scale =  Math.Pow (d, 1.0/3.0);
            else
                Scale = -Math.Pow (-d, 1.0/3.0);

            Matrix = this;
            // A singular matrix has a zero scale. The matrix is returned undivided, and the
            // orthogonality test decides the result.
            if (Scale != 0.0)
                Matrix.ScaleInPlace (1.0 / Scale);

            return Matrix.IsOrthogonal ();
            }  /* DMatrix3d..IsRigidWithScale */

        /// <summary>
        ///   Divide each column by its magnitude.
        ///   If determinant is negative,
        ///    negate the z column (and its magnitude).
        ///   Test if the resulting matrix is a rigid body rotation.
        ///    The scales can be nonuniform and can include mirroring.
        ///
        ///   The descaled matrix and the scale factors are always computed; false function value
        ///    is an analysis of the descaled matrix, not an indication that results were not comptued.
        /// </summary>
        /// <param name="Matrix">Descaled matrix</param>
        /// <param name="ScaleX">X column scale</param>
        /// <param name="ScaleY">Y column scale</param>
        /// <param name="ScaleZ">Z column scale</param>
        /// <returns>true if the descaled matrix is orthogonal</returns>
        [Description ( "   Divide each row by its magnitude.   If determinant is negative,     negate the z row (and its magnitude).   Test if the resulting matrix is a rigid body rotation.     The scales can be nonuniform and can include mirroring.   The descaled matrix and the scale factors are always computed; false function value     is an analysis of the descaled matrix, not an indication that results were not comptued.   Returns true if the descaled matrix is a pure rotation (rigid).")]
        public bool IsRigidWithColumnScales (
                [Description("Descaled matrix.   Determinant is always zero or positive.")]
                out DMatrix3d Matrix,
                [Description("X column scale. Always positive")]
                out double ScaleX,
                [Description("Y column sclae. Always positive.")]
                out double ScaleY,
                [Description("Z column scale. Can be negative.")]
                out double ScaleZ
                )
            {
            double scaleZ;
            DVector3d dirx, diry, dirz;
            dirx = ColumnX;
            diry = ColumnY;
            dirz = ColumnZ;
            ScaleX = dirx.NormalizeInPlace ();
            ScaleY = diry.NormalizeInPlace ();
            scaleZ = dirz.NormalizeInPlace ();
            ScaleZ = scaleZ;
            // Like the row version, a mirror goes into the z column, so ScaleX and ScaleY stay
            // non-negative and only ScaleZ can be negative.
            if (dirx.TripleProduct (ref diry, ref dirz) < 0)
                {
                dirz.NegateInPlace ();
                scaleZ *= -1;
                ScaleZ = scaleZ;
                }
            /* Note this accepts trailing plnaar matrices.  An initialization at a singular location
                is not worth suppressing prior scale factors. */
            Matrix = new DMatrix3d ();
            Matrix.InitColumns (ref dirx, ref diry, ref dirz);

            return Matrix.IsOrthogonal ();
            }  /* DMatrix3d..IsRigidWithColumnScales */

        /// <summary>
        /// Initializes the instance matrix so that the indicated axis
        /// (axis = 0,1,or 2)
        /// is aligned with Vector.  The normalize flag selects between
        /// normalized axes (all matrix columns of unit length) and unnormalized
        /// axes (all matrix columns of same length as Vector).
        /// </summary>
        [Description ( "Initializes the instance matrix so that the indicated axis (axis = 0,1,or 2)     is aligned with Vector.   The normalize flag selects between     normalized axes (all matrix columns of unit length) and unnormalized     axes (all matrix columns of same length as Vector)." )]
        public bool InitFromOneVector (
                [Description("Vector giving one known axis direction")]
                ref     DVector3d    Vector,
                [Description("Selects known axis index")]
                int         AxisIndex,
                [Description("true to normalize length of all columns.  If false, all columns match length of input vector")]
                bool        normalize
            )
            {
            bool boolstat;
            int     primaryAxis = Geometry.Cyclic3dAxis (AxisIndex);
            int     secondaryAxis = Geometry.Cyclic3dAxis (primaryAxis + 1);
            int     tertiaryAxis = Geometry.Cyclic3dAxis (secondaryAxis + 1);
            DVector3d origin = DVector3d.Zero;
            DVector3d secondaryAxisVec = DVector3d.Zero;
            DVector3d tertiaryAxisVec = DVector3d.Zero;

            // The triad helpers return the input direction and two perpendiculars. The three
            // SetColumn calls place them by primary, secondary and tertiary index. The helper's
            // status is returned, for example for a zero vector.
            if (normalize)
                boolstat = Vector.GetNormalizedTriad (out origin, out secondaryAxisVec, out tertiaryAxisVec);
            else
                boolstat = Vector.GetTriad (out origin, out secondaryAxisVec, out tertiaryAxisVec);

            SetColumn (secondaryAxis, ref origin);
            SetColumn (tertiaryAxis, ref secondaryAxisVec);
            SetColumn (primaryAxis, ref tertiaryAxisVec);
            return boolstat;
            }  /* DMatrix3d..InitFromOneVector */

        /// <summary>
        /// Initializes this instance matrix as a product of X,Y,Z rotations and
        /// a uniform scale.  The matrix as a product is
        /// Rotate(X,ThetaX) * Rotate (Y,ThetaY) * Rotate(Z,ThetaZ) * scale
        /// </summary>
        /// <param name="ThetaX">X rotation</param>
        /// <param name="ThetaY">Y rotation</param>
        /// <param name="ThetaZ">Z rotation</param>
        /// <param name="scale">scale factor</param>
        [Description ( " Initializes this instance matrix as a product of X,Y,Z rotations and   a uniform scale.  The matrix as a product is   Rotate(X,ThetaX) * Rotate (Y,ThetaY) * Rotate(Z,ThetaZ) * scale" )]
        public void InitXRotationYRotationZRotationScale (
                [Description("X rotation")]
                Angle ThetaX,
                [Description("Y rotation")]
                Angle ThetaY,
                [Description("Z rotation")]
                Angle ThetaZ,
                [Description("scale factor")]
                double scale
            )
            {
                DMatrix3d  rotX, rotY, rotZ;
                
                rotX = new DMatrix3d ();
                rotY = new DMatrix3d ();
                rotZ = new DMatrix3d ();

                rotX.InitRotation (0, ThetaX);
                rotY.InitRotation (1, ThetaY);
                rotZ.InitRotation (2, ThetaZ);
                // The order matches the decomposition in IsXRotationYRotationZRotationScale: X
                // applied last, Z first.
                this.ProductOf (ref rotX, ref rotY, ref rotZ);
                this.ScaleInPlace (scale);
            }

        /// <summary>
        /// Initializes instance matrix as a pure rotation around Z.
        /// </summary>
        [Description ( "Initializes instance matrix as a pure rotation around Z." )]
        public void InitXYRotation (
                [Description("rotation angle")]
                Angle angle
            )
            {
            // This builds the same matrix as InitRotation with axis index 2, from the Angle's own
            // Cos and Sin.
            double cc = angle.Cos;
            double ss = angle.Sin;

            DMatrix3d rotationMatrix = new DMatrix3d (
                  cc,    -ss,  0.0,
                  ss,     cc,  0.0,
                  0.0,   0.0,  1.0);

            this = rotationMatrix;
            }

        /// <summary>
        /// Initializes this instance matrix with X and Y columns
        /// copied directly from VectorX and VectorY, and Z column
        /// as their normalized CrossProduct.
        /// If normalized and perpendicular axes are required, use
        /// InitRotationFrom2Vectors
        /// </summary>
        /// <param name="XVector"></param>
        /// <param name="YVector"></param>
        [Description ( "Initializes this instance matrix with X and Y columns       copied directly from VectorX and VectorY, and Z column      as their normalized CrossProduct.     If normalized and perpendicular axes are required, use     InitRotationFrom2Vectors" )]
        public void InitFrom2Vectors (
                [Description("")]
                ref DVector3d XVector,
                [Description("")]
                ref DVector3d YVector
            )
            {
            DVector3d zVector    = DVector3d.Zero;
            // Only the Z column is normalized. X and Y are copied as given, so the result need not
            // be orthogonal.
            zVector.NormalizedCrossProduct (ref XVector, ref YVector);
            this.InitColumns (ref XVector, ref YVector, ref zVector);
            }

        
        /// <summary>
        /// Initialize coordinate axes (i.e. rotation matrix)
        /// <ul>
        ///   <li>Column 0 is in the direction of XVector.</li>
        ///   <li>Column 1 perpendicular to XVector and in the same plane as YVector,
        ///        with Column 1 and YVector to the same side of XVector.
        ///   </li>
        ///   <li>
        ///   Column Z is perpendicular to both
        ///   </li>
        /// </ul>
        /// </summary>
        [Description ( "  Initialize coordinate axes (i.e. rotation matrix)     <ul>         <li>Column 0 is in the direction of XVector.</li>         <li>Column 1 perpendicular to XVector and in the same plane as YVector,             with Column 1 and YVector to the same side of XVector. </li>         <li>Column Z is perpendicular to both</li>     </ul>")]
        public bool InitOrthogonalFrameFromXYVectors (
                [Description("")]
                ref DVector3d XVector,
                [Description("")]
                ref DVector3d YVector
            )
            {
            DVector3d xColumn = DVector3d.Zero;
            DVector3d yColumn = DVector3d.Zero;
            DVector3d zColumn = DVector3d.Zero;
            double e;
            double rxy;

            e = Geometry.MediumRelTol;
            double ax = xColumn.Normalize (ref XVector);
            double ay = yColumn.Normalize (ref YVector);
            rxy = zColumn.NormalizedCrossProduct (ref xColumn, ref yColumn);
            // The normalized cross-product length is the sine of the angle between the inputs. The
            // frame is built only when both inputs are nonzero and not within MediumRelTol of
            // parallel. Otherwise the result is the identity and false.
            if (ax != 0.0 && ay != 0.0 && rxy > e)
            {
                // The Y column is rebuilt as Z cross X. It is therefore exactly perpendicular to X
                // and stays on the same side of X as YVector.
                yColumn.NormalizedCrossProduct (ref zColumn, ref xColumn);
                this.InitColumns (ref xColumn, ref yColumn, ref zColumn);
                return true;
            }
            this.InitIdentity ();
            return false;
            }


        /// <summary>  
        /// Initialize coordinate axes (i.e. rotation matrix) from Z and X reference vectors.
        ///    <ul>
        ///    <li>Column Z is in the direction of VectorZ.</li>
        ///    <li>Column X is perpendicular in the plane of the VectorZ and VectorX.</li>
        ///    <li>The remaining column is perpendicular, with positive determinant (right handed)</li>
        ///    </ul>
        /// false return indicates vectors where not distinct.
        /// The returned matrix is a best effort orthogonal matrix. </summary>  
        /// <param name="VectorZ">Z axis vector.</param>
        /// <param name="VectorX">X plane reference vector.</param>
        /// <returns>false if the vectors are not distinct.</returns>
        [Description ( "  Initialize coordinate axes (i.e. rotation matrix) from Z and X reference vectors.     <ul>         <li>Column Z is in the direction of VectorZ.</li>         <li>Column X is perpendicular in the plane of the VectorZ and VectorX.</li>         <li>The remaining column is perpendicular, with positive determinant (right handed)</li>     </ul>   false return indicates vectors where not distinct.   The returned matrix is a best effort orthogonal matrix." )]
        public bool InitOrthogonalFrameFromZXVectors (
                [Description( "Z Axis axis vector" )]
                ref DVector3d    VectorZ,
                [Description( "X plane reference vector." )]
                ref DVector3d    VectorX
                )
            {
            // The Z and X inputs are passed as the primary and secondary vectors. The resulting
            // columns are then rotated one place, (x,y,z) to (y,z,x), so the primary direction
            // lands in column Z. This cyclic shift keeps the determinant positive.
            bool result = InitOrthogonalFrameFromXYVectors (ref VectorZ, ref VectorX);
            DVector3d xColumn = DVector3d.Zero, yColumn = DVector3d.Zero, zColumn = DVector3d.Zero;
            xColumn = ColumnX;
            yColumn = ColumnY;
            zColumn = ColumnZ;
            InitColumns (ref yColumn, ref zColumn, ref xColumn);
            return result;
            }


        /// <summary>
        /// Compute vectors from Origin to XPoint and YPoint.
        /// Initialize them to compute orthogonal axes using InitOrthgonalFrameFromXYVectors.
        /// Returns false if the three points are colinear.
        /// </summary>
        /// <param name="Origin"></param>
        /// <param name="XPoint"></param>
        /// <param name="YPoint"></param>
        [Description ( "Compute vectors from Origin to XPoint and YPoint.Initialize them to compute orthogonal axes using InitOrthgonalFrameFromXYVectors.Returns false if the three points are colinear." )]
        public bool InitOrthogonalFrameFromOriginXY (
                [Description("Origin of coordinate frame")]
                    ref DPoint3d    Origin,
                [Description("Target for coordinate frame")]
                    ref DPoint3d    XPoint,
                [Description("Point in xy plane on positive Y side.")]
                    ref DPoint3d YPoint)
            {
            DVector3d xVector = DVector3d.Zero;
            DVector3d yVector = DVector3d.Zero;
            // The points are turned into edge vectors, so collinear points fail the parallel test
            // in InitOrthogonalFrameFromXYVectors.
            xVector.DifferenceOf (ref XPoint, ref Origin);
            yVector.DifferenceOf (ref YPoint, ref Origin);
            return this.InitOrthogonalFrameFromXYVectors (ref xVector, ref yVector);
            }

        /// <summary>
        ///  Adjust the direction and length of columns of the input matrix to
        ///  produce an instance matrix which has perpendicular,
        ///  unit length columns.
        /// The column whose index is primaryAxis (i.e. 0,1,2 for x,y,z axis of coordinate frame)
        ///  is normalized to unit length in its current direction.
        /// The column whose index is secondaryAxis  is unit length and perpendicular
        ///  to the primaryAxis column, and lies in the same plane as that defined
        /// by the original primary and secondary columns.
        /// To preserve X axis and XY plane, call with axis id's 0 and 1.
        /// To preserve Z axis and ZX plane, call with axis id's 2 and 0.
        /// </summary>
        [Description ( " Adjust the direction and length of columns of the input matrix to produce an instance matrix which has perpendicular, unit length columns. The column whose index is primaryAxis (i.e. 0,1,2 for x,y,z axis of coordinate frame) is normalized to unit length in its current direction. The column whose index is secondaryAxis is unit length and perpendicular to the primaryAxis column, and lies in the same plane as that defined by the original primary and secondary columns. To preserve X axis and XY plane, call with axis id's 0 and 1. To preserve Z axis and ZX plane, call with axis id's 2 and 0." )]
        public bool SquareAndNormalizeColumnsOf (
                [Description("Source matrix")]
                ref DMatrix3d InMatrix,
                [Description("Primary axis index (0,1,2)")]
                int primaryAxis,
                [Description("Secondary axis (0,1,2)")]
                int secondaryAxis
            )
            {
            primaryAxis = Geometry.Cyclic3dAxis (primaryAxis);
            secondaryAxis = Geometry.Cyclic3dAxis (secondaryAxis);

            // The instance is set to the identity first, so every false return leaves a defined
            // matrix. InMatrix is read only through copies, so it may be this instance.
            InitIdentity ();

            // Equal indices cannot define a plane. The method stops with the instance already set
            // to the identity.
            if (primaryAxis == secondaryAxis)
                return false;

            // The third index is whichever of 0, 1, 2 is not already used. It starts at primary+1
            // and moves on by one more if that slot is taken by the secondary axis.
            int tertiaryAxis = Geometry.Cyclic3dAxis (primaryAxis + 1);
            if (tertiaryAxis == secondaryAxis)
                tertiaryAxis = Geometry.Cyclic3dAxis (secondaryAxis + 1);

            DVector3d primaryVector = InMatrix.GetColumn (primaryAxis);
            DVector3d secondaryVector = InMatrix.GetColumn (secondaryAxis);
            DMatrix3d newFrame = Identity;

            if (newFrame.InitOrthogonalFrameFromXYVectors (ref primaryVector, ref secondaryVector))
                {
                DVector3d xColumn, yColumn, zColumn;

                xColumn = newFrame.GetColumn (0);
                yColumn = newFrame.GetColumn (1);
                zColumn = newFrame.GetColumn (2);

                // The orthonormal frame is built in XYZ order and then copied into the requested
                // slots. When the primary and secondary axes are not cyclic, as with (0,2), the
                // result has a negative determinant.
                SetColumn (primaryAxis, ref xColumn);
                SetColumn (secondaryAxis, ref yColumn);
                SetColumn (tertiaryAxis, ref zColumn);

                return true;
                }
            return false;
            }


        /// <summary>
        ///
        /// Initialize this instance matrix as the rotation corresponding to a quaternion.
        /// Returns false (and sets identity) if the quaternion is zero.
        /// </summary>
        [Description ( "Initialize this instance matrix as the rotation corresponding to a quaternion." )]
        public bool InitFromQuaternion (
                [Description( "Input quaternion" )]
                ref     DPoint4d     QuatIn,
                [Description( "true to transpose the matrix" )]
                bool        transpose
                )
            {
            double scale;
            // The work is done on a copy, and the instance is assigned only at the end, so QuatIn
            // may alias fields related to this.
            DMatrix3d A = this;
            double   xx, yy, zz, ww, denom, wwMinusXx;
            double   xy, wz, wy, xz, yz, xw;
            DPoint4d Quat = QuatIn;


            /* Transpose representation if requested */
                if (transpose)
                        Quat.w = -Quat.w;

                xx = Quat.x * Quat.x;
                yy = Quat.y * Quat.y;
                zz = Quat.z * Quat.z;
                ww = Quat.w * Quat.w;

                // The entries are divided by the squared norm, so a quaternion that is not unit
                // length still yields a rotation. For example, (0,0,2,2) gives the same matrix as
                // (0,0,0.707,0.707).
                denom = ww + zz + yy + xx;
                // A zero quaternion has no rotation. The instance is set to the identity, and the
                // method returns before any division.
                if (denom == 0.0)
                    {
                    InitIdentity ();
                    return false;
            }
                scale = 1.0 / denom;

                // Check with the 90 degree Z quaternion: ww and zz are both 0.5, so xx becomes 0
                // and yx becomes 2*wz = 1, which maps X onto Y.
                A.coffxx = (ww + xx - yy - zz) * scale;

                {
            xy = Quat.y * Quat.x;
            wz = Quat.z * Quat.w;
            A.coffyx = (wz + xy) * scale * 2.0;
                }

                {
            xz = Quat.z * Quat.x;
            wy = Quat.y * Quat.w;

            A.coffzx = (xz - wy) * scale * 2.0;
                }

                A.coffxy = (xy - wz) * scale * 2.0;

                wwMinusXx = ww - xx;
                A.coffyy = (wwMinusXx + yy - zz) * scale;

                {
            yz = Quat.z * Quat.y;
            xw = Quat.x * Quat.w;

            A.coffzy = (xw + yz) * scale * 2.0;
                }

                A.coffxz = (wy + xz) * scale * 2.0;

                A.coffyz = (yz - xw) * scale * 2.0;

                A.coffzz = (wwMinusXx - yy + zz) * scale;
                this = A;
            return true;
            }


        /// <summary>
        /// Returns true if the matrix is a pure rotation, and hence can be converted
        /// to a rotation around a vector.
        /// </summary>
        [Description ( "Returns true if the matrix is a pure rotation,   and hence can be converted to a rotation around a vector." )]
        public bool
        ToAxisAndAngleOfRotation (
                [Description("Computed axis of rotation.")]
                out     DVector3d    Axis,
                [Description("Computed angle of rotation")]
                out     Angle angle
            )
            {
            DMatrix3d  inverse;
            DVector3d columns0, columns1, columns2;
            DVector3d eigenvector;
            DVector3d perp2 = DVector3d.Zero;
            DVector3d perp1 = DVector3d.Zero;
            DVector3d perp0 = DVector3d.Zero;

            DVector3d p;
            double sinSum, ss0, ss1, s;

              Axis = DVector3d.UnitX;
              angle = Angle.FromRadians (0.0);

              // Only proper rotations (orthogonal with positive determinant) are converted.
              // Otherwise the outputs keep the default X axis and zero angle.
              if (! this.IsRigid ())
                return false;

            // M minus the identity is singular for a rotation, and the rotation axis spans its
            // null space. The cross products of its column pairs are all parallel to that axis.
            inverse = this;
            inverse.coffxx -= 1.0;
            inverse.coffyy -= 1.0;
            inverse.coffzz -= 1.0;

            columns0 = DVector3d.Zero;
            columns1 = DVector3d.Zero;
            columns2 = DVector3d.Zero;

            inverse.GetColumns (out columns0, out columns1, out columns2);

            perp2.CrossProduct (ref columns0, ref columns1);
            perp1.CrossProduct (ref columns1, ref columns2);
            perp0.CrossProduct (ref columns2, ref columns0);

            ss1 = perp1.MagnitudeSquared;
            ss0 = perp0.MagnitudeSquared;
            eigenvector = perp2;
            p = columns0;
            s = perp2.MagnitudeSquared;

            // The cross product with the largest magnitude is chosen as the axis, because it is
            // the least affected by rounding. p is set to a column that was used in that product,
            // so p is perpendicular to the axis.
            if (ss1 > s)
            {
                eigenvector = perp1;
                s = ss1;
                p = columns1;
            }
            if (ss0 > s)
                {
                eigenvector = perp0;
                s = ss0;
                p = columns2;
                }

            if (s == 0.0)
                {
                Axis = DVector3d.UnitX;
                angle = Angle.FromRadians (0.0);
                return true;
                }


            p.NormalizeInPlace ();
            {
                DVector3d normal = DVector3d.Zero;
                DVector3d warp = DVector3d.Zero;
                
                // Rotating p, which is perpendicular to the axis, gives warp. The cross product p
                // x warp has length sin(theta) and the dot product has cos(theta), so Atan2
                // recovers an angle in [0, pi].
                warp.ProductOf (ref this, ref p);
                normal.CrossProduct (ref p, ref warp);

                sinSum = normal.Magnitude;

                // Test sign to see if this was "the right" eigenvector
                if (normal.DotProduct (ref eigenvector) < 0)
                    eigenvector.NegateInPlace ();

                angle = Angle.FromRadians (Math.Atan2 (sinSum, p.DotProduct (ref warp)));

                Axis.Normalize (ref eigenvector);
                return true;
            }
            }


        /// <summary>
        /// Convert the matrix to a quaternion. Returns false (with the identity quaternion)
        /// if the matrix is not a pure rotation.
        /// </summary>
        [Description ( "Returns true if the instance matrix can be converted to a quaternion." )]
        public bool
        ToQuat (
                [Description("Computed quaternion")]
                ref     DPoint4d Quat,
                [Description("true if conversion succeeded")]
                bool    transpose
            )
            {
            double ca, sa, wPart;
            DPoint4d    q;
            Angle halfTheta;
            DVector3d   axis = new DVector3d ();
            Angle angle = new Angle ();

            if (!ToAxisAndAngleOfRotation (
                        out axis,
                        out angle))
                {
                // When the matrix is not a pure rotation, the output is the identity quaternion
                // with w = 1 in the last slot.
                DPoint4d copy = new DPoint4d (0,0, 0, 1);
                Quat = copy;
                return false;
                }

            // Construct quaternion -- first half of rotation around axis direction.
            halfTheta = 0.5 * angle;
            ca = halfTheta.Cos;
            sa = halfTheta.Sin;

            // Negating only the scalar part encodes the inverse rotation. This mirrors the
            // transpose handling in InitFromQuaternion.
            if (transpose)
                wPart = -ca;
            else
                wPart = ca;
            q = new DPoint4d (axis.x * sa, axis.y * sa, axis.z * sa, wPart);
            Quat = q;
            return true;
            }

        /// <summary>
        ///
        /// Returns the determinant of the matrix.
        /// </summary>
        [Description ( "Returns the determinant of the matrix." )]
        public double
        Determinant ()
            {
            // This is the cofactor expansion of the 3x3 determinant, written as six triple
            // products.
            return
                    coffzz * coffyy * coffxx
                    - coffyz * coffzy * coffxx
                    + coffxz * coffyx * coffzy
                    - coffxy * coffyx * coffzz
                    + coffzx * coffxy * coffyz
                    - coffzx*coffxz*coffyy;
            }

        /// <summary>
        /// Compute the singular value decomposition so that the instance matrix A is factored as
        /// <code>
        ///         A
        ///         = Q0 * scales * Q1
        /// </code>
        /// <list type="bullet">
        /// <item>where Q0 and Q1 are pure rotations and the scales are a diagonal matrix.</item>
        /// <item>Sign of scales are either all positive or all negative to provide the same sign of the determinant.</item>
        /// <item>
        /// The returned integer is the rank of the original matrix, i.e. 0 through 3.
        /// Scale factors are sorted with large magnitudes first.   Hence the rank is
        /// the number of leading non-zero scales.
        /// </item>
        /// </list>
        /// </summary>
        [Description ( "Compute the singular value decomposition so that the instance matrix A is factored as<pre>        A = Q0 * scales * Q1</pre>where Q0 and Q1 are pure rotations and the scales are a diagonal matrix.Sign of scales are either all positive or all negative to provide the same sign of the determinant.The returned integer is the rank of the original matrix, i.e. 0 through 3.Scale factors are sorted with large magnitudes first.   Hence the rank is the number of leading non-zero scales." )]
        public int OrthogonalizeColumnsSortByMagnitude (
                [Description("First pure rotation")]
                out DMatrix3d MatrixQ0,
                [Description("Scale factors.  All positive or all negative to match the sign of the original matrix determinant.")]
                out DVector3d Scales,
                [Description("Second pure rotation.")]
                out DMatrix3d MatrixQ1
            )
            {
            double max = 1.0;
            int status;
            double detSign;
            double zeroTol;
            DVector3d X = DVector3d.Zero, Y = DVector3d.Zero, Z = DVector3d.Zero;
            DVector3d U = DVector3d.Zero, V = DVector3d.Zero, W = DVector3d.Zero;
            int iter;
            GetColumns (out X, out Y, out Z);
            U.Init (1,0,0);
            V.Init (0,1,0);
            W.Init (0,0,1);

            // This is a one-sided Jacobi iteration. Each step rotates a pair of columns until they
            // are perpendicular and applies the same rotation to the basis vectors U, V, W. The
            // loop stops when every rotation sine in a sweep is at or below 1e-15, or after seven
            // sweeps.
            for (iter = 0; max > 1.0e-15; iter++)
                {
                // Incomplete sweeps fail quadratic convergence test.
                double c, s;
                DVector3d.ImplicitJacobiStep (ref X, ref Y, out c, out s, ref U, ref V);
                max = Math.Abs (s);

                DVector3d.ImplicitJacobiStep (ref X, ref Z, out c, out s, ref U, ref W);
                max = Math.Max (Math.Abs (s), max);

                DVector3d.ImplicitJacobiStep (ref Y, ref Z, out c, out s, ref V, ref W);
                max = Math.Max (Math.Abs (s), max);

                // The sweep count is capped, so input that does not converge still returns. The
                // columns are then only approximately orthogonal, and the returned status does not
                // report this.
                if (iter >= 6)
                    break;
                }

            // The sign of the triple product is taken before normalizing. Normalizing changes only
            // lengths, so the sign stays valid for the mirroring decision below.
            detSign = X.TripleProduct(ref Y, ref Z);           // faster than calling our Determinant() method

            Scales = DVector3d.Zero;
            // After the iteration, the column lengths are the singular values. The code expects
            // the Jacobi steps to leave them in decreasing order, because the rank tests below
            // compare y and z against x.
            Scales.Init (
                    X.NormalizeInPlace (),
                    Y.NormalizeInPlace (),
                    Z.NormalizeInPlace ());

            zeroTol = Geometry.SmallAngle;
            // A zero leading scale means every column vanished. The rank is 0 and both rotations
            // are reset to the identity.
            if (Scales.x == 0.0)
                {
                U = DVector3d.UnitX;
                X = U;
                V = DVector3d.UnitY;
                Y = V;
                W = DVector3d.UnitZ;
                Z = W;
                status = 0;
                }
            else if ((Scales.y <= Scales.x * zeroTol))
                {
                status = 1;
                X.GetNormalizedTriad (out Y, out Z, out X);
                }
            else if (Scales.z <= Scales.x * zeroTol)
            {
                // For rank 2, the third column is rebuilt as X cross Y so that Q0 has full rank
                // even though Z collapsed.
                Z.CrossProduct (ref X, ref Y);
                status = 2;
            }
            else
                {
                status = 3;
                // For a full-rank matrix with a negative determinant, all three columns and all
                // three scales are negated. Q0 then keeps a positive orientation, and the product
                // still reproduces the original matrix.
                if (detSign < 0.0)
                    {
                    X.NegateInPlace ();
                    Y.NegateInPlace ();
                    Z.NegateInPlace ();
                    Scales.NegateInPlace ();
                    }
                }

            MatrixQ0 = new DMatrix3d ();
            MatrixQ1 = new DMatrix3d ();
            MatrixQ0.InitColumns (ref X, ref Y, ref Z);
            // U, V and W collected the same rotations applied to the columns, so they form the
            // rows of Q1. This makes the instance equal Q0 * diag(Scales) * Q1.
            MatrixQ1.InitRows (ref U, ref V, ref W);
            return status;
            }

        /// <summary>
        /// Compute eigenvalues and eigenvectors of the symmetric matrix
        /// whose upper triangle is in the instance matrix.  (i.e. enforce symmetry,
        /// ignoring lower triangle)
        /// </summary>
        [Description ( " Compute eigenvalues and eigenvectors of the symmetric matrix   whose upper triangle is in the instance matrix.  (i.e. enforce symmetry,   ignoring lower triangle)" )]
        public bool SymmetricEigenvalues (
                [Description("")]
                out DVector3d Eigenvalues,
                [Description("")]
                out DMatrix3d Eigenvectors
            )
            {
            double max = 1.0;

            DMatrix3d A = this;
            DVector3d X = DVector3d.Zero;
            DVector3d Y = DVector3d.Zero;
            DVector3d Z = DVector3d.Zero;
                int     iter;
            double c, s;
            Eigenvalues = DVector3d.Zero;
            Eigenvectors = new DMatrix3d ();
            // Only the upper triangle is read. The lower entries are overwritten with their mirror
            // images, so an unsymmetric input is treated as symmetric.
            A.coffyx = A.coffxy;
            A.coffzx = A.coffxz;
            A.coffzy = A.coffyz;
            X.Init (1,0,0);
            Y.Init (0,1,0);
            Z.Init (0,0,1);

            // This is a classical Jacobi sweep over the pairs (x,y), (x,z), (y,z). The entry
            // references are permuted in each call so that JacobiStep always sees the chosen pair
            // in the same positions. X, Y and Z accumulate the rotations as eigenvectors.
            for (iter = 0; max > 1.0e-15; iter++)
                {
                /* Incomplete sweeps fail quadratic convergence test. */
                DVector3d.JacobiStep (
                        ref A.coffxx, ref A.coffxy, ref A.coffxz,
                        ref A.coffyx, ref A.coffyy, ref A.coffyz,
                        ref A.coffzx, ref A.coffzy,
                        out c, out s,
                        ref X, ref Y);
                max = Math.Abs (s);

                DVector3d.JacobiStep (
                        ref A.coffxx, ref A.coffxz, ref A.coffxy,
                        ref A.coffzx, ref A.coffzz, ref A.coffzy,
                        ref A.coffyx, ref A.coffyz,
                        out c, out s,
                        ref X, ref Z);

                max = Math.Max (Math.Abs (s), max);

                DVector3d.JacobiStep (
                        ref A.coffyy, ref A.coffyz, ref A.coffyx,
                        ref A.coffzy, ref A.coffzz, ref A.coffzx,
                        ref A.coffxy, ref A.coffxz,
                        out c, out s,
                        ref Y, ref Z);

                max = Math.Max (Math.Abs (s), max);

                if (iter >= 6)
                    break;
                }

            Eigenvectors.InitColumns (ref X, ref Y, ref Z);
            // After convergence, the diagonal holds the eigenvalues in the same order as the
            // eigenvector columns. They are not sorted.
            Eigenvalues.Init (A.coffxx, A.coffyy, A.coffzz);
            // True only when the last sweep's largest rotation sine reached 1e-15. After seven
            // sweeps without convergence, approximate values are still returned, with false.
            return (max <= 1.0e-15);
            }


        }  /* struct DMatrix3d */

} // namespace Bentley.Geometry
