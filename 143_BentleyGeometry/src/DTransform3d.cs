namespace Bentley.Geometry
{
/// <summary>
/// <para>
/// DTransform3d is a 3 row by 4 column matrix.  The interpretation, in terms of 3x3 matrix times 3x1 vector is:
/// <UL>
/// <LI> left 3 columns of the transform are the 3 by 3 matrix
/// <LI> right fourth column (coffw) is the constant vector added after the matrix part of the product.
/// </UL>
/// </para>
/// </summary>
/// <remarks>The geometry methods using DTransform3d generally treat indices as cyclic, for example the cyclic
/// column indices are 0, 1, 2, 0, 1, 2, ...</remarks>
[System.Serializable]
public struct DTransform3d
    {
    internal double coffxx;
    internal double coffxy;
    internal double coffxz;
    internal double coffxw;
    internal double coffyx;
    internal double coffyy;
    internal double coffyz;
    internal double coffyw;
    internal double coffzx;
    internal double coffzy;
    internal double coffzz;
    internal double coffzw;

    //! Identity transform.
    public static DTransform3d Identity;
    //! Transform with all zero entries.
    public static DTransform3d Zero;

    // ******************************************************************************
    //! Property read for X row of the matrix.
    [System.ComponentModel.Description ("Property read for X row of the matrix.")]
    public DVector3d RowX
        {
        get { DVector3d Vector = new DVector3d (coffxx, coffxy, coffxz); return Vector; }
        }
    //! Property read for Y row of the matrix.
    [System.ComponentModel.Description ("Property read for Y row of the matrix.")]
    public DVector3d RowY
        {
        get { DVector3d Vector = new DVector3d (coffyx, coffyy, coffyz); return Vector; }
        }
    //! Property read for Z row of the matrix.
    [System.ComponentModel.Description ("Property read for Z row of the matrix.")]
    public DVector3d RowZ
        {
        get { DVector3d Vector = new DVector3d (coffzx, coffzy, coffzz); return Vector; }
        }

    //! Property read for X column of the matrix.
    [System.ComponentModel.Description ("Property read for X column of the matrix.")]
    public DVector3d ColumnX
        {
        get { DVector3d Vector = new DVector3d (coffxx, coffyx, coffzx); return Vector; }
        }
    //! Property read for Y column of the matrix.
    [System.ComponentModel.Description ("Property read for Y column of the matrix.")]
    public DVector3d ColumnY
        {
        get { DVector3d Vector = new DVector3d (coffxy, coffyy, coffzy); return Vector; }
        }
    //! Property read for Z column of the matrix.
    [System.ComponentModel.Description ("Property read for Z column of the matrix.")]
    public DVector3d ColumnZ
        {
        get { DVector3d Vector = new DVector3d (coffxz, coffyz, coffzz); return Vector; }
        }
    // ******************************************************************************

    //! Get a row of the matrix part by index.
    [System.ComponentModel.Description ("Get a row of the matrix part by index.")]
    public DVector3d GetRow ([System.ComponentModel.Description("Row index (0..2, interpretted cyclically)")] int row)
        {
        row = Geometry.Cyclic3dAxis (row);
        DVector3d vector;
        vector = new DVector3d();
        if (row == 0)
            {
            vector.x = coffxx;
            vector.y = coffxy;
            vector.z = coffxz;
            }
        else if (row == 1)
            {
            vector.x = coffyx;
            vector.y = coffyy;
            vector.z = coffyz;
            }
        else
            {
            vector.x = coffzx;
            vector.y = coffzy;
            vector.z = coffzz;
            }

        return vector;
        }

    //! Get a column of the matrix part by index.
    [System.ComponentModel.Description ("Get a column of the matrix part by index.")]
    public DVector3d GetColumn ([System.ComponentModel.Description("Column index (0..2, interpretted cyclically)")] int col)
        {
        col = Geometry.Cyclic3dAxis (col);
        DVector3d vector;
        vector = new DVector3d();
        if (col == 0)
            {
            vector.x = coffxx;
            vector.y = coffyx;
            vector.z = coffzx;
            }
        else if (col == 1)
            {
            vector.x = coffxy;
            vector.y = coffyy;
            vector.z = coffzy;
            }
        else
            {
            vector.x = coffxz;
            vector.y = coffyz;
            vector.z = coffzz;
            }

        return vector;
        }
    //! Set a row of the matrix part by index.
    [System.ComponentModel.Description ("Set a row of the matrix part by index.")]
    public void SetRow ([System.ComponentModel.Description ("Row index (0..2, interpretted cyclically)")] int row, [System.ComponentModel.Description("value")] ref DVector3d value)
        {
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

    //! Set a column of the matrix part by index.
    [System.ComponentModel.Description ("Get a column of the matrix part by index.")]
    public void SetColumn ([System.ComponentModel.Description ("Column index (0..2, interpretted cyclically)")] int col, [System.ComponentModel.Description("value")]  ref DVector3d value)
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

    //! Get a single entry of the entire 3x4 transform by index.
    [System.ComponentModel.Description ("Get a single entry of the entire 3x4 transform by index.")]
    public double GetEntry ([System.ComponentModel.Description ("Row index (0..2, interpretted cyclically)")] int row, [System.ComponentModel.Description("Column index (0..2, interpretted cyclically)")] int col)
        {
        row = Geometry.Cyclic3dAxis (row);
        col = Geometry.Cyclic4dAxis (col);
        double value;
        if (row == 0)
            {
            if (col == 0)
                value = coffxx;
            else if (col == 1)
                value = coffxy;
            else if (col == 2)
                value = coffxz;
            else
                value = coffxw;
            }
        else if (row == 1)
            {
            if (col == 0)
                value = coffyx;
            else if (col == 1)
                value = coffyy;
            else if (col == 2)
                value = coffyz;
            else
                value = coffyw;
            }
        else
            {
            if (col == 0)
                value = coffzx;
            else if (col == 1)
                value = coffzy;
            else if (col == 2)
                value = coffzz;
            else
                value = coffzw;
            }
        return value;
        }

    //! Set a single entry of the entire 3x4 transform by index.
    [System.ComponentModel.Description ("Set a single entry of the entire 3x4 transform by index.")]
    public void SetEntry ([System.ComponentModel.Description ("Row index (0..s, interpretted cyclically)")] int row,
                [System.ComponentModel.Description("Column index (0..3, interpretted cyclically)")] int col,
                [System.ComponentModel.Description("value:")] double value)
        {
        row = Geometry.Cyclic3dAxis (row);
        col = Geometry.Cyclic4dAxis (col);
        if (row == 0)
            {
            if (col == 0)
                coffxx = value;
            else if (col == 1)
                coffxy = value;
            else if (col == 2)
                coffxz = value;
            else
                coffxw = value;
            }
        else if (row == 1)
            {
            if (col == 0)
                coffyx = value;
            else if (col == 1)
                coffyy = value;
            else if (col == 2)
                coffyz = value;
            else
                coffyw = value;
            }
        else
            {
            if (col == 0)
                coffzx = value;
            else if (col == 1)
                coffzy = value;
            else if (col == 2)
                coffzz = value;
            else
                coffzw = value;
            }
        }
    // *************************************************************************
    //! Diagnostic print as XML text.
    public override string ToString ()
        {
        string outString;
        outString = string.Format
            (
            "<DTransform3d\n" +
            " XRow=\"{0},{1},{2},{3}\"\n" +
            " YRow=\"{4},{5},{6},{7}\"\n" +
            " ZRow=\"{8},{9},{10},{11}\" />",
            coffxx.ToString (), coffxy.ToString (), coffxz.ToString (), coffxw.ToString(),
            coffyx.ToString (), coffyy.ToString (), coffyz.ToString (), coffyw.ToString(),
            coffzx.ToString (), coffzy.ToString (), coffzz.ToString (), coffzw.ToString()
            );
                    
        return outString;
        }

    //*************************************************************
[System.ComponentModel.Description("Constructor from doubles, in row major order.")]
    public DTransform3d
    (
[System.ComponentModel.Description("xx matrix entry")]                double axx,
[System.ComponentModel.Description("xy matrix entry")]                double axy,
[System.ComponentModel.Description("xz matrix entry")]                double axz,
[System.ComponentModel.Description("x entry in translation.")]                double axw,
[System.ComponentModel.Description("yx matrix entry")]                double ayx,
[System.ComponentModel.Description("yy matrix entry")]                double ayy,
[System.ComponentModel.Description("yz matrix entry")]                double ayz,
[System.ComponentModel.Description("y entry in translation.")]                double ayw,
[System.ComponentModel.Description("zx matrix entry")]                double azx,
[System.ComponentModel.Description("zy matrix entry")]                double azy,
[System.ComponentModel.Description("zz matrix entry")]                double azz,
[System.ComponentModel.Description("z entry in translation.")]                double azw
    )
        {
        coffxx = axx;
        coffxy = axy;
        coffxz = axz;
        coffxw = axw;
        coffyx = ayx;
        coffyy = ayy;
        coffyz = ayz;
        coffyw = ayw;
        coffzx = azx;
        coffzy = azy;
        coffzz = azz;
        coffzw = azw;
        }

    // ******************************************************************************
    //! <summary>
    //! Constructor from given matrix, with zero translation
    //! </summary>
    //!
[System.ComponentModel.Description("Constructor from given matrix, with zero translation")]
    public DTransform3d
    (
[System.ComponentModel.Description("Matrix to copy into the transform.")] ref DMatrix3d Matrix    //in:
    )
        {
        coffxx = Matrix.coffxx;
        coffxy = Matrix.coffxy;
        coffxz = Matrix.coffxz;
        coffyx = Matrix.coffyx;
        coffyy = Matrix.coffyy;
        coffyz = Matrix.coffyz;
        coffzx = Matrix.coffzx;
        coffzy = Matrix.coffzy;
        coffzz = Matrix.coffzz;
        coffxw = 0.0;  coffyw = 0.0;  coffzw = 0.0;
        }

    [System.ComponentModel.Description("Constructor with explicit values for all 9 matrix entries, in row major order.")]
    public DTransform3d
    (        
[System.ComponentModel.Description("xx entry")]                double axx,
[System.ComponentModel.Description("xy entry")]                double axy,
[System.ComponentModel.Description("xz entry")]                double axz,
[System.ComponentModel.Description("yx entry")]                double ayx,
[System.ComponentModel.Description("yy entry")]                double ayy,
[System.ComponentModel.Description("yz entry")]                double ayz,
[System.ComponentModel.Description("xz entry")]                double azx,
[System.ComponentModel.Description("zy entry")]                double azy,
[System.ComponentModel.Description("zz entry")]                double azz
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
        coffxw = 0.0;
        coffyw = 0.0;
        coffzw = 0.0;
        }

    [System.ComponentModel.Description("Construct a pure scaling with distinct x,y,z scale factors.")]
    public DTransform3d(
[System.ComponentModel.Description("x scale factor")]    double axx,
[System.ComponentModel.Description("y scale factor")]    double ayy,
[System.ComponentModel.Description("z scale factor")]    double azz
    )
        {
        coffxx = axx;
        coffyy = ayy;
        coffzz = azz;
        coffxy = coffxz = 0.0;
        coffyx = coffyz = 0.0;
        coffzx = coffzy = 0.0;
        coffxw = coffyw = coffzw = 0.0;
        }

    //! A transform that is all zero except for diagonalValue on the matrix diagonal.
    [System.ComponentModel.Description("Construct a pure scale ")]
    public DTransform3d(
[System.ComponentModel.Description("scale factor")] double diagonalValue    //in:
    )

        {
        coffxx = diagonalValue;
        coffyy = diagonalValue;
        coffzz = diagonalValue;
        coffxy = coffxz = 0.0;
        coffyx = coffyz = 0.0;
        coffzx = coffzy = 0.0;
        coffxw = coffyw = coffzw = 0.0;
        }
    

    //! Initialize instance matrix as an identity.
    [System.ComponentModel.Description("Initialize instance matrix as an identity.")]
    public void InitIdentity ()
        {
        coffxx = 1.0;
        coffyy = 1.0;
        coffzz = 1.0;
        coffxy = coffxz = 0.0;
        coffyx = coffyz = 0.0;
        coffzx = coffzy = 0.0;
        coffxw = coffyw = coffzw = 0.0;
        }

    //! Initialize this matrix from x,y, and z scale factors.
    [System.ComponentModel.Description("Initialize this matrix from x,y, and z scale factors.")]
    public void InitScale(
[System.ComponentModel.Description("x scale factor")]    double axx,
[System.ComponentModel.Description("y scale factor")]    double ayy,
[System.ComponentModel.Description("z scale factor")]    double azz            )
        {
        coffxx = axx;
        coffyy = ayy;
        coffzz = azz;
        coffxy = coffxz = 0.0;
        coffyx = coffyz = 0.0;
        coffzx = coffzy = 0.0;
        coffxw = coffyw = coffzw = 0.0;
        }

    //! Initialize as a uniform scale
    [System.ComponentModel.Description("Initialize as a uniform scale")]
    public void InitScale(
[System.ComponentModel.Description("scale factor")] double diagonalValue    //!< value of the three diagonal terms.
            )
        {
        coffxx = diagonalValue;
        coffyy = diagonalValue;
        coffzz = diagonalValue;
        coffxy = coffxz = 0.0;
        coffyx = coffyz = 0.0;
        coffzx = coffzy = 0.0;
        coffxw = coffyw = coffzw = 0.0;
        }



    //! Initialize from explict values for all 12 entries.
    [System.ComponentModel.Description("Initialize from explict values for all 12 entries.")]
    public void Init
        (
[System.ComponentModel.Description("xx entry")] double axx,
[System.ComponentModel.Description("xy entry")] double axy,
[System.ComponentModel.Description("xz entry")] double axz,
[System.ComponentModel.Description("xw entry")] double axw,
[System.ComponentModel.Description("yx entry")] double ayx,
[System.ComponentModel.Description("yy entry")] double ayy,
[System.ComponentModel.Description("yz entry")] double ayz,
[System.ComponentModel.Description("yw entry")] double ayw,
[System.ComponentModel.Description("zx entry")] double azx,
[System.ComponentModel.Description("zy entry")] double azy,
[System.ComponentModel.Description("zz entry")] double azz,
[System.ComponentModel.Description("zw entry")] double azw
        )
        {
        coffxx = axx;
        coffxy = axy;
        coffxz = axz;
        coffxw = axw;
        coffyx = ayx;
        coffyy = ayy;
        coffyz = ayz;
        coffyw = ayw;
        coffzx = azx;
        coffzy = azy;
        coffzz = azz;
        coffzw = azw;
        }


    //! Initialize with explicit values for all 9 matrix entries, in row-major order.
    [System.ComponentModel.Description("Initialize with explicit values for all 9 matrix entries, in row-major order.")]
    public void Init
      (
[System.ComponentModel.Description("xx entry")] double axx,
[System.ComponentModel.Description("xy entry")] double axy,
[System.ComponentModel.Description("xz entry")] double axz,
[System.ComponentModel.Description("yx entry")] double ayx,
[System.ComponentModel.Description("yy entry")] double ayy,
[System.ComponentModel.Description("yz entry")] double ayz,
[System.ComponentModel.Description("zx entry")] double azx,
[System.ComponentModel.Description("zy entry")] double azy,
[System.ComponentModel.Description("zz entry")] double azz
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
        coffxw = 0.0;
        coffyw = 0.0;
        coffzw = 0.0;
        }

    //! Get all entries.
    [System.ComponentModel.Description("Get all entries.")]
    public void Get
      (

[System.ComponentModel.Description("xx entry")]    out double axx,
[System.ComponentModel.Description("xy entry")]    out double axy,
[System.ComponentModel.Description("xy entry")]    out double axz,
[System.ComponentModel.Description("xw entry")]    out double axw,
[System.ComponentModel.Description("yx entry")]    out double ayx,
[System.ComponentModel.Description("yy entry")]    out double ayy,
[System.ComponentModel.Description("yz entry")]    out double ayz,
[System.ComponentModel.Description("yw entry")]    out double ayw,
[System.ComponentModel.Description("zx entry")]    out double azx,
[System.ComponentModel.Description("zy entry")]    out double azy,
[System.ComponentModel.Description("zz entry")]    out double azz,
[System.ComponentModel.Description("zw entry")]    out double azw    
      )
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
        axw = coffxw;
        ayw = coffyw;
        azw = coffzw;
        }

    /// <summary>
    /// Initialize a transform and its inverse from explicit xy entries.
    /// </summary>
    [System.ComponentModel.Description("Initialize a transform and its inverse from explicit xy entries.")]
    public static bool InitXYWithInverse
        (
[System.ComponentModel.Description("Transform")]   out DTransform3d localToWorld,
[System.ComponentModel.Description("inverse transform")]   out DTransform3d worldToLocal,
[System.ComponentModel.Description("condition number. 0 for singular matrix, 1 for orthogonal.")]   out double condition,
[System.ComponentModel.Description("xx entry")]                double axx,
[System.ComponentModel.Description("xy entry")]                double axy,
[System.ComponentModel.Description("xw entry")]                double axw,
[System.ComponentModel.Description("yx entry")]                double ayx,
[System.ComponentModel.Description("yy entry")]                double ayy,
[System.ComponentModel.Description("yw entry")]                double ayw
    )
        {
        localToWorld = new DTransform3d ();
        worldToLocal = new DTransform3d ();
        localToWorld.InitIdentity ();
        worldToLocal.InitIdentity ();

        // Determinant of the 2x2 xy block. For axx=2, axy=0, ayx=0, ayy=3 it is 6, and abs2 is 13.
        double a = axx * ayy - axy * ayx;
        // The sum of squared xy entries sets the scale for the singularity test, so the tolerance
        // is relative and does not depend on units.
        double abs2 = axx * axx + axy * axy + ayx * ayx + ayy * ayy;

        // The z row and z column are fixed as identity, so the result acts only in the xy plane.
        // The translation has no z part.
        localToWorld.Init( axx, axy, 0.0, axw,
                    ayx, ayy, 0.0, ayw,
                    0.0,   0.0, 1.0,0.0);

        // Singular, or nearly singular relative to the entry size. The inverse then falls back to
        // a pure negated translation and the method returns false.
        if (System.Math.Abs (a) <= Geometry.TightRelTol * abs2)
            {
            // With abs2 zero every input entry is zero, so the ratio would divide by zero.
            // Condition is reported as 0 instead.
            condition = abs2 == 0.0 ? 0.0 : System.Math.Abs (a / abs2 * 2.0);
            worldToLocal.Init (   1.0,  0.0,  0.0,  -axw,
                              0.0,  1.0,  0.0,  -ayw,
                              0.0,  0.0,  1.0,   0.0);
            return false;
            }
            
        // Only reached when a is not near zero, so the division stays finite.
        double coff = 1.0 / a;
        // For an orthonormal 2x2 block, |a| = 1 and abs2 = 2, which gives condition 1. Smaller
        // values mean a more skewed or scaled block. In the example above, 6/13*2 ≈ 0.92.
        condition = System.Math.Abs (a / abs2) * 2.0;
        // The entries are scaled by 1/det so that the transposed-cofactor layout below is the
        // inverse 2x2 matrix.
        axx *= coff;  axy *= coff;
        ayx *= coff;  ayy *= coff;
        
        // The inverse translation is -inv(M)*t, written out using the scaled entries. For example,
        // with M = diag(2,3) and t = (4,6), it is (-2,-2).
        worldToLocal.Init (   ayy,       -axy,        0.0, axy * ayw - axw * ayy,
                      -ayx,        axx,        0.0, axw * ayx - axx * ayw,
                        0.0,        0.0,        1.0, 0.0);
        return true;
        }


    /// <summary>
    ///     Initialize a transform and inverse, given origin and x and y axes
    ///     of a planar coordinate system, adding world z as the third axis direction.
    ///   Returns false if the system is singular.
    ///
    /// </summary>
[System.ComponentModel.Description("Initialize a transform and inverse, given origin and x and y axes " +
    "    of a planar coordinate system, adding world z as the third axis direction. " +
    "  Returns false if the system is singular.")]
    public static bool InitZProjectionWithInverse
        (

[System.ComponentModel.Description("Local to world transform.The given xvector and yvector appear as matrix columns, and the origin as the translation part.")]     out DTransform3d localToWorld,
[System.ComponentModel.Description("Inverse transform")]     out DTransform3d worldToLocal,
[System.ComponentModel.Description("Condition number. 0 is singular, 1 is perfect orthogonal.")]     out double condition,

[System.ComponentModel.Description("Origin of local frame")]     ref DPoint3d origin,
[System.ComponentModel.Description("x axis of local frame.")]     ref DVector3d xDir,
[System.ComponentModel.Description("y axis of local frame.")]     ref DVector3d yDir
        )
        {
        localToWorld = new DTransform3d ();
        worldToLocal = new DTransform3d ();
        localToWorld.InitIdentity ();
        worldToLocal.InitIdentity ();
        // Determinant of the xy projection of the two axes. A vertical xDir or yDir can make it
        // zero even when the 3D vectors are independent.
        double a = xDir.x * yDir.y - xDir.y * yDir.x;
        double abs2 =                   xDir.y * xDir.y
                                    + xDir.x * xDir.x
                                    + yDir.y * yDir.y
                                    + yDir.x * yDir.x
                                    ;
        // World z is forced in as the third column, so the inverse only has to solve the 2x2 xy
        // block and then remove the z contribution.
        DVector3d zDir = DVector3d.UnitZ;
        localToWorld.InitOriginAndColumnVectors (ref origin, ref xDir, ref yDir, ref  zDir);

        // Same relative singularity test as InitXYWithInverse. On failure the inverse only undoes
        // the origin shift.
        if (System.Math.Abs (a) <= Geometry.TightRelTol * abs2)
            {
            condition = abs2 == 0.0 ? 0.0 : System.Math.Abs (a / abs2 * 2.0);
            worldToLocal.Init (   1.0,  0.0,  0.0,  -origin.x,
                              0.0,  1.0,  0.0,  -origin.y,
                              0.0,  0.0,  1.0,  -origin.z);
            return false;
            }
        else
            {
            double coff = 1.0 / a;
            condition = System.Math.Abs (a / abs2) * 2.0;
            double xi, xj, yi, yj, zi, zj;

            // These are the entries of the inverse of the 2x2 xy block of [xDir yDir].
            xi =  yDir.y * coff;
            xj = -yDir.x * coff;
            yi = -xDir.y * coff;
            yj =  xDir.x * coff;
            // The local z has to cancel the z carried by the x and y axes. That gives zi =
            // -(xDir.z*xi + yDir.z*yi), and the same form for zj.
            zi = -(yDir.z * yi + xDir.z * xi);
            zj = -(yDir.z * yj + xDir.z * xj);

            // Each translation entry is minus the corresponding row applied to the origin, so the
            // origin maps to local (0,0,0).
            worldToLocal.Init
                (       xi,               xj,        0.0, -(origin.y * xj + origin.x * xi),
                        yi,               yj,        0.0, -(origin.y * yj + origin.x * yi),
                        zi,               zj,        1.0, -(origin.y * zj + origin.x * zi + origin.z)
                );
            return true;
            }
        }
    // ******************************************************************************
    //! <summary>
    //!   Copy vectors into rows.
    //! Translation (origin) part is set to zero.
    //! </summary>
    //!
[System.ComponentModel.Description("Copy vectors into rows." +
    "Translation (origin) part is set to zero.")]
    public void InitRows(
[System.ComponentModel.Description("x vector")]   ref DVector3d XRow,   //!< [in] vector to copy to x row.
[System.ComponentModel.Description("y vector")]   ref DVector3d YRow,   //!< [in] vector to copy to y row.
[System.ComponentModel.Description("z vector")]   ref DVector3d ZRow    //!< [in] vector to copy to z row.
)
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

        coffxw = 0.0;
        coffyw = 0.0;
        coffzw = 0.0;
        }

    //*************************************************************
    //! <summary>
    //!   Copy vectors into columns.
    //! Translation (origin) part is set to zero.
    //! </summary>
    //!
[System.ComponentModel.Description("Copy vectors into columns." +
    "Translation (origin) part is set to zero.")]
    public void InitColumns(

[System.ComponentModel.Description("x vector")]  ref DVector3d XColumn,   //!< [in] vector to copy to x column.
[System.ComponentModel.Description("y vector")]  ref DVector3d YColumn,   //!< [in] vector to copy to y column.
[System.ComponentModel.Description("z vector")]  ref DVector3d ZColumn    //!< [in] vector to copy to z column.
    )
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

        coffxw = 0.0;
        coffyw = 0.0;
        coffzw = 0.0;
        }


    //! Initialize a matrix representing rotation around a principal axis (identified by index 0,1, or 2).
    //! The translation part of the transform is set to zero.
    [System.ComponentModel.Description("Initialize a matrix representing rotation around a principal axis (identified by index 0,1, or 2)."+
    "The translation part of the transform is set to zero.")]
    public void InitRotation
      (
[System.ComponentModel.Description("AxisIndex:")]    int AxisIndex,  //! index of axis to rotate around.
[System.ComponentModel.Description("Angle to rotate")]    Angle angle      //! angle to rotate
      )
        {
        double s, c;

        double theta = angle.Radians;
        c = System.Math.Cos (theta);
        s = System.Math.Sin (theta);

        InitIdentity ();
        // Out-of-range axis indices wrap, so for example 3 selects x and -1 selects z.
        AxisIndex = Geometry.Cyclic3dAxis (AxisIndex);
        // Rotation about z, counterclockwise for a positive angle when looking down +z.
        if (AxisIndex == 2)
            {
            coffyy = c;
            coffxx = c;
            coffxy = -s;
            coffyx = s;
            }
        else if (AxisIndex == 0)
            {
            coffzz = c;
            coffyy = c;
            coffyz = -s;
            coffzy = s;
            }
        else
            {
            // Rotation about y. The signs are placed so that z rotates toward x for a positive
            // angle, matching the cyclic order x->y->z->x.
            coffxx = c;
            coffzz = c;
            coffzx = -s;
            coffxz = s;
            }

        coffxw = 0.0;
        coffyw = 0.0;
        coffzw = 0.0;

        }

    //! Initialize a matrix representing rotation around a vector.
    //! The translation part of the transform is set to zero.
    [System.ComponentModel.Description("Initialize a matrix representing rotation around a vector." +
    "The translation part of the transform is set to zero."  )]
    public void InitRotation
        (
[System.ComponentModel.Description("Axis of rotation")]   ref DVector3d Axis,  //! axis of rotation.
[System.ComponentModel.Description("Angle to rotate")]   Angle angle      //! angle to rotate
        )
        {
       double c, s, t;

        double theta = angle.Radians;
        c = System.Math.Cos (theta);
        s = System.Math.Sin (theta);
        t = 1.0 - c;

        // The caller's Axis is copied so that normalizing does not change it.
        DVector3d unitAxis = Axis;
        // A zero-length axis has no direction, so the result is the identity rather than NaN
        // entries.
        if (unitAxis.NormalizeInPlace () == 0.0)
            {
            InitIdentity ();
            return;
            }

        double  x = unitAxis.x;
        double  y = unitAxis.y;
        double  z = unitAxis.z;

        // This is Rodrigues' rotation formula: R = c*I + t*u*u^T + s*[u]x, where t = 1 - cos.
        double xTimesy = t * x * y;
        double xTimesz = t * x * z;
        double zTimesy = t * z * y;
        coffxx = x * x * t + c;
        coffyy = y * y * t + c;
        coffzz = z * z * t + c;

        double sx, sy, sz;
        sx = s * x;
        sy = s * y;
        sz = s * z;

        coffxy = xTimesy - sz;
        coffxz = xTimesz + sy;

        coffyx = xTimesy + sz;
        coffyz = zTimesy - sx;

        coffzx = xTimesz - sy;
        coffzy = zTimesy + sx;

        coffxw = 0.0;
        coffyw = 0.0;
        coffzw = 0.0;
        }

    // ******************************************************************************
    //! Initialize as a directional scale.
    //! The translation part of the transform is set to zero.
    [System.ComponentModel.Description("Initialize as a directional scale." +
    "The translation part of the transform is set to zero.")]
    public void InitDirectionalScale
(
[System.ComponentModel.Description("Scaling direction")]    ref DVector3d Direction,  //!< [in] direction vector.
[System.ComponentModel.Description("scale factor.  May be negative to achieve mirroring.")]    double scale      //!< [in] scale along the direction.
)
        {
        double f;
        // The direction is not normalized. Dividing by the squared length instead gives the same
        // projector d*d^T/|d|^2 for any length.
        double length2 = Direction.MagnitudeSquared;

        InitIdentity ();
        // A zero direction leaves the identity, so the scale is ignored instead of dividing by
        // zero.
        if (length2 != 0.0)
            {
            // M = I + (scale-1)*d*d^T/|d|^2. Along d the factor is scale, and across it the factor
            // is 1. For example, scale = -1 mirrors across the plane normal to d.
            f = (scale - 1.0) / length2;
            coffxx += Direction.x * Direction.x * f;
            coffxy += Direction.y * Direction.x * f;
            coffxz += Direction.z * Direction.x * f;
            coffyx += Direction.y * Direction.x * f;
            coffyy += Direction.y * Direction.y * f;
            coffyz += Direction.z * Direction.y * f;
            coffzx += Direction.z * Direction.x * f;
            coffzy += Direction.z * Direction.y * f;
            coffzz += Direction.z * Direction.z * f;
            }
        coffxw = 0.0;
        coffyw = 0.0;
        coffzw = 0.0;
        }

    // ******************************************************************************
    //! Multiply a point, placeing ther result back into the point.
    [System.ComponentModel.Description("Multiply a point, placeing ther result back into the point.")]
    public void MultiplyInPlace
(
[System.ComponentModel.Description("Point to multiply and replace.")]    ref DPoint3d Point  //!< [in,out] point to transform.
)
        {
        // A copy is kept because Point.x is overwritten before it is read for the y and z rows.
        DPoint3d oldPoint = Point;

        Point.x = oldPoint.z * coffxz + oldPoint.y * coffxy + oldPoint.x * coffxx + coffxw;
        Point.y = oldPoint.z * coffyz + oldPoint.y * coffyy + oldPoint.x * coffyx + coffyw;
        Point.z = oldPoint.z * coffzz + oldPoint.y * coffzy + oldPoint.x * coffzx + coffzw;
        }
    //! Multiply a vector in place. This uses only the matrix part of a DTransform3d.
    //! The translation part of the DTransform3d is only added by the 
    //! corresponding Multiply method with a Point argument.
    [System.ComponentModel.Description("Multiply a vector in place. This uses only the matrix part of a DTransform3d.     " +
    "The translation part of the DTransform3d is only added by the      " +
    "corresponding Multiply method with a Point argument.")]
    public void MultiplyInPlace(
[System.ComponentModel.Description("Vector to multiply and replace")]    ref DVector3d Vector  //!< [in,out] vector to transform.
)
        {
        // Vectors get no translation. The old value is copied so later rows still read the
        // original components.
        DVector3d oldVector = Vector;
        Vector.x = oldVector.z * coffxz + oldVector.y * coffxy + oldVector.x * coffxx;
        Vector.y = oldVector.z * coffyz + oldVector.y * coffyy + oldVector.x * coffyx;
        Vector.z = oldVector.z * coffzz + oldVector.y * coffzy + oldVector.x * coffzx;
        }

    //! Multiply the transposed matrix times a vector in place. This uses only the matrix part of a DTransform3d.
    //! The translation part of the DTransform3d is only added by the 
    //! corresponding Multiply method with a Point argument.
    [System.ComponentModel.Description("Multiply the transposed matrix times a vector in place. This uses only the matrix part of a DTransform3d.     " +
    "The translation part of the DTransform3d is only added by the      " +
    "corresponding Multiply method with a Point argument.")]
    public void MultiplyTransposeInPlace(
[System.ComponentModel.Description("Vector to multiply and replace")]   ref DVector3d Vector  //!< [in,out] matrix transposed multiplies  this vector
)
        {
        // This applies M^T, the columns dotted with the vector, and ignores the translation. It
        // equals the inverse only when the matrix is orthogonal.
        DVector3d oldVector = Vector;
        Vector.x = oldVector.z * coffzx + oldVector.y * coffyx + oldVector.x * coffxx;
        Vector.y = oldVector.z * coffzy + oldVector.y * coffyy + oldVector.x * coffxy;
        Vector.z = oldVector.z * coffzz + oldVector.y * coffyz + oldVector.x * coffxz;
        }


    //! Multiply an array of points in place.
    [System.ComponentModel.Description("Multiply an array of points in place." +
    "This uses only the matrix part of a DTransform3d.     " +
    "The translation part of the DTransform3d is only added by the      " +
    "corresponding Multiply method with a Point argument.")]
    public unsafe void MultiplyArrayInPlace
(
[System.ComponentModel.Description("Pointer to congiguous points.")]        DPoint3d *pPoint,     //!< [in,out] pointer to buffer of points.
[System.ComponentModel.Description("number of points")]        int n
)
        {

        int i;
        DPoint3d *pOutPoint;
        DPoint3d oldPoint = new DPoint3d();
        DPoint3d newPoint = new DPoint3d();

        for (i = 0; i < n; i++)
            {
            pOutPoint = pPoint + i;
            oldPoint = *pOutPoint;
            // The new point is built separately from oldPoint, so all three output components use
            // the original coordinates.
            newPoint.x = oldPoint.z * coffxz + oldPoint.y * coffxy + oldPoint.x * coffxx + coffxw;
            newPoint.y = oldPoint.z * coffyz + oldPoint.y * coffyy + oldPoint.x * coffyx + coffyw;
            newPoint.z = oldPoint.z * coffzz + oldPoint.y * coffzy + oldPoint.x * coffzx + coffzw;
            *pOutPoint = newPoint;
            }
        }



    //! Multiply an array of vectors in place.
    //! This uses only the matrix part of a DTransform3d. 
    //! The translation part of the DTransform3d is only added by the 
    //! corresponding Multiply method with a Point argument.
    [System.ComponentModel.Description("Multiply an array of vectors in place. This uses only the matrix part of a DTransform3d.     " +
    "The translation part of the DTransform3d is only added by the      " +
    "corresponding Multiply method with a Point argument.")]
    public unsafe void MultiplyArrayInPlace
(
[System.ComponentModel.Description("Pointer (!!) to contiguous array of DVector3d.")]    DVector3d *pVector,   //!< [in,out] pointer to buffer of DVector3d
[System.ComponentModel.Description("number of DVector3d")]    int n                       //!< [in] in number of DVector3d
)
        {
        int i;
        DVector3d *pOutVector;
        DVector3d oldVector = new DVector3d();
        DVector3d newVector = new DVector3d();

        for (i = 0; i < n; i++)
            {
            pOutVector = pVector + i;
            oldVector = *pOutVector;
            newVector.x = oldVector.z * coffxz + oldVector.y * coffxy + oldVector.x * coffxx;
            newVector.y = oldVector.z * coffyz + oldVector.y * coffyy + oldVector.x * coffyx;
            newVector.z = oldVector.z * coffzz + oldVector.y * coffzy + oldVector.x * coffzx;
            *pOutVector = newVector;
            }
        }

    //! Multiply the transpose of the matrix times an array of vectors in place.
    //! This uses only the matrix part of a DTransform3d.
    //! The translation part of the DTransform3d is only added by the 
    //! corresponding Multiply method with a Point argument.
    [System.ComponentModel.Description("Multiply the transpose of the matrix times an array of vectors in place. This uses only the matrix part of a DTransform3d.     " +
    "The translation part of the DTransform3d is only added by the      " +
    "corresponding Multiply method with a Point argument.")]
    public unsafe void MultiplyTransposeArrayInPlace(
[System.ComponentModel.Description("Pointer (!!) to contiguous array of DVector3d.")]   DVector3d *pVector,    //!< [in,out] pointer to buffer of DVector3d
[System.ComponentModel.Description("number of DVector3d")]   int n                       //!< [in] in number of DVector3d
 )
        {
        int i;

        DVector3d *pOutVector;
        DVector3d oldVector = new DVector3d();
        DVector3d newVector = new DVector3d();

        for (i = 0; i < n; i++)
            {
            pOutVector = pVector + i;
            oldVector = *pOutVector;
            newVector.x = oldVector.z * coffzx + oldVector.y * coffyx + oldVector.x * coffxx;
            newVector.y = oldVector.z * coffzy + oldVector.y * coffyy + oldVector.x * coffxy;
            newVector.z = oldVector.z * coffzz + oldVector.y * coffyz + oldVector.x * coffxz;
            *pOutVector = newVector;
            }
        }

    //! Multiply an array of weighted points in place.
    [System.ComponentModel.Description("Multiply an array of weighted points in place.")]
    public unsafe void MultiplyWeightedArrayInPlace
(
[System.ComponentModel.Description("Pointer to congiguous points.")]    DPoint3d *pPoint,              //!< [in,out] points to transform.
[System.ComponentModel.Description("Array of weights")]    double *pWeight,             //!< [in] array of weights.
[System.ComponentModel.Description("number of points")]    int n
)
        {
        int i;

        double w;
        DPoint3d oldPoint = new DPoint3d();
        DPoint3d newPoint = new DPoint3d();

        for (i = 0; i < n; i++)
            {
            oldPoint = *(pPoint + i);
            // pWeight must hold at least n values, indexed in step with the points.
            w = *(pWeight + i);
            newPoint.x = oldPoint.z * coffxz + oldPoint.y * coffxy + oldPoint.x * coffxx + coffxw * w;
            newPoint.y = oldPoint.z * coffyz + oldPoint.y * coffyy + oldPoint.x * coffyx + coffyw * w;
            newPoint.z = oldPoint.z * coffzz + oldPoint.y * coffzy + oldPoint.x * coffzx + coffzw * w;
            *(pPoint + i) = newPoint;
            }
        }

    // ******************************************************************************

    //! Multiply a point.
    [System.ComponentModel.Description("Multiply a point.")]
    public void Multiply(
[System.ComponentModel.Description("Transformed point")]   ref DPoint3d Point,   //!< [out] transfomred point.
[System.ComponentModel.Description("Original point")]   ref DPoint3d PointIn  //!< [in] point to transform.
)
        {
        Point.x = PointIn.z * coffxz + PointIn.y * coffxy + PointIn.x * coffxx + coffxw;
        Point.y = PointIn.z * coffyz + PointIn.y * coffyy + PointIn.x * coffyx + coffyw;
        Point.z = PointIn.z * coffzz + PointIn.y * coffzy + PointIn.x * coffzx + coffzw;
        }


    //! Multiply a vector.
    //! This uses only the matrix part of a DTransform3d. 
    //! The translation part of the DTransform3d is only added by the 
    //! corresponding Multiply method with a Point argument.
    [System.ComponentModel.Description("Multiply a vector." +
    "This uses only the matrix part of a DTransform3d.     " +
    "The translation part of the DTransform3d is only added by the      " +
    "corresponding Multiply method with a Point argument."    )]
    public void Multiply
(
[System.ComponentModel.Description("Transformed vector.")]   ref DVector3d Vector,    //!< [out] transformed vector
[System.ComponentModel.Description("Original vector")]  ref DVector3d VectorIn     //!< [in] original vector.
)
        {
        Vector.x = VectorIn.z * coffxz + VectorIn.y * coffxy + VectorIn.x * coffxx;
        Vector.y = VectorIn.z * coffyz + VectorIn.y * coffyy + VectorIn.x * coffyx;
        Vector.z = VectorIn.z * coffzz + VectorIn.y * coffzy + VectorIn.x * coffzx;
        }

    //! Multiply the transposed matrix times a vector.
    //! This uses only the matrix part of a DTransform3d. 
    //! The translation part of the DTransform3d is only added by the 
    //! corresponding Multiply method with a Point argument.
    [System.ComponentModel.Description("Multiply the transposed matrix times a vector." +
    "This uses only the matrix part of a DTransform3d.     " +
    "The translation part of the DTransform3d is only added by the      " +
    "corresponding Multiply method with a Point argument.")]
    public void MultiplyTranspose
(
[System.ComponentModel.Description("Transformed vector.")]   ref DVector3d Vector,    //!< [out] transformed vector
[System.ComponentModel.Description("Original vector")]  ref DVector3d VectorIn     //!< [in] original vector.
)
        {
        Vector.x = VectorIn.z * coffzx + VectorIn.y * coffyx + VectorIn.x * coffxx;
        Vector.y = VectorIn.z * coffzy + VectorIn.y * coffyy + VectorIn.x * coffxy;
        Vector.z = VectorIn.z * coffzz + VectorIn.y * coffyz + VectorIn.x * coffxz;
        }


    //*************************************************************
    //! <summary>
    //!   Multiply an array of points.
    //! </summary>
    //!
[System.ComponentModel.Description("Multiply an array of points.")]
    public unsafe void MultiplyArray(
[System.ComponentModel.Description("Contiguous buffer of transformed points")]   DPoint3d  *pPoint,    //!< [out] buffer of transformed points
[System.ComponentModel.Description("Contiguous buffer of transformed points")]   DPoint3d  *pPointIn,  //!< [in] buffer of original points.
[System.ComponentModel.Description("number of points")]   int         n             //!< [in] number of points.
        )
        {

        int         i;
        // Each input is read into oldPoint before writing, so pPoint may be the same buffer as
        // pPointIn. Partly overlapping buffers that are offset from each other would read values
        // that were already transformed.
        DPoint3d oldPoint = new DPoint3d();
        DPoint3d newPoint = new DPoint3d();
        for (i = 0; i < n; i++)
            {
            oldPoint = *(pPointIn + i);
            newPoint.x = oldPoint.z * coffxz + oldPoint.y * coffxy + oldPoint.x * coffxx + coffxw;
            newPoint.y = oldPoint.z * coffyz + oldPoint.y * coffyy + oldPoint.x * coffyx + coffyw;
            newPoint.z = oldPoint.z * coffzz + oldPoint.y * coffzy + oldPoint.x * coffzx + coffzw;
            *(pPoint + i) = newPoint;
            }
        }


    //*************************************************************
    //! <summary>
    //!   Multiply an array of vectors.
    //! This uses only the matrix part of a DTransform3d. 
    //! The translation part of the DTransform3d is only added by the 
    //! corresponding Multiply method with a Point argument.
    //! </summary>
    //!
[System.ComponentModel.Description("Multiply an array of vectors."    +
    "This uses only the matrix part of a DTransform3d.     " +
    "The translation part of the DTransform3d is only added by the      " +
    "corresponding Multiply method with a Point argument.")]
    public unsafe void MultiplyArray(
[System.ComponentModel.Description("Contiguous buffer of transformed vectors")]   DVector3d   *pVector,    //!< <= buffer of transformed vectors
[System.ComponentModel.Description("Contiguous buffer of original vectors")]   DVector3d   *pVectorIn,  //!< => buffer of original vectors.
[System.ComponentModel.Description("number of points")]   int          n             //!< => number of vectors.
    )
        {
        int         i;
        DVector3d oldVector = new DVector3d();
        DVector3d newVector = new DVector3d();
        for (i = 0; i < n; i++)
            {
            oldVector = *(pVectorIn + i);
            newVector.x = oldVector.z * coffxz + oldVector.y * coffxy + oldVector.x * coffxx;
            newVector.y = oldVector.z * coffyz + oldVector.y * coffyy + oldVector.x * coffyx;
            newVector.z = oldVector.z * coffzz + oldVector.y * coffzy + oldVector.x * coffzx;
            *(pVector + i) = newVector;
            }
        }


    //*************************************************************
    //! <summary>
    //!   Multiply the transpose of the matrix times an array of vectors.
    //! This uses only the matrix part of a DTransform3d. 
    //! The translation part of the DTransform3d is only added by the 
    //! corresponding Multiply method with a Point argument.
    //! </summary>
    //!
[System.ComponentModel.Description("Multiply the transposed matrix times an array of vectors." +
    "This uses only the matrix part of a DTransform3d.     " +
    "The translation part of the DTransform3d is only added by the      " +
    "corresponding Multiply method with a Point argument.")]
    public unsafe void MultiplyTransposeArray(
[System.ComponentModel.Description("Contiguous buffer of transformed vectors")]   DVector3d   *pVector,    //!< <= buffer of transformed vectors
[System.ComponentModel.Description("Contiguous buffer of original vectors")]   DVector3d   *pVectorIn,  //!< => buffer of original vectors.
[System.ComponentModel.Description("number of points")]   int          n             //!< => number of vectors.
)
        {
        int         i;
        DVector3d oldVector = new DVector3d();
        DVector3d newVector = new DVector3d();
        for (i = 0; i < n; i++)
            {
            oldVector = *(pVectorIn + i);
            newVector.x = oldVector.z * coffzx + oldVector.y * coffyx + oldVector.x * coffxx;
            newVector.y = oldVector.z * coffzy + oldVector.y * coffyy + oldVector.x * coffxy;
            newVector.z = oldVector.z * coffzz + oldVector.y * coffyz + oldVector.x * coffxz;
            *(pVector + i) = newVector;
            }
        }

    //*************************************************************
    //! <summary>
    //! Multiply an array of weighted points.
    //! </summary>
    //!
[System.ComponentModel.Description("Multiply an array of weighted points.")]
    public unsafe void MultiplyWeightedArray(
[System.ComponentModel.Description("Contiguous buffer of transformed points")]   DPoint3d  *pPoint,    //!< [out] buffer of transformed points
[System.ComponentModel.Description("Contiguous buffer of transformed points")]   DPoint3d  *pPointIn,  //!< [in] buffer of original points.
[System.ComponentModel.Description("Contiguous array of weights")]   double     *pWeight,   //!< [in] weights to be applied to each input point.
[System.ComponentModel.Description("number of points")]   int        n             //!< [in] number of points.
)
        {
        int         i;
        double      w;
        DPoint3d oldPoint = new DPoint3d();
        DPoint3d newPoint = new DPoint3d();
        for (i = 0; i < n; i++)
            {
            oldPoint = *(pPointIn + i);
            w = *(pWeight + i);
            newPoint.x = oldPoint.z * coffxz + oldPoint.y * coffxy + oldPoint.x * coffxx + coffxw * w;
            newPoint.y = oldPoint.z * coffyz + oldPoint.y * coffyy + oldPoint.x * coffyx + coffyw * w;
            newPoint.z = oldPoint.z * coffzz + oldPoint.y * coffzy + oldPoint.x * coffzx + coffzw * w;
            *(pPoint + i) = newPoint;
            }
        }

    // ******************************************************************************

    //! Returns the largest absolute value among all the entries.
    [System.ComponentModel.Description("Returns the largest absolute value among all the entries.")]
    public double MaxAbs ()
        {
        double mag = 0.0;

        Geometry.UpdateMax (ref mag, System.Math.Abs (coffxx));
        Geometry.UpdateMax (ref mag, System.Math.Abs (coffxy));
        Geometry.UpdateMax (ref mag, System.Math.Abs (coffxz));
        Geometry.UpdateMax (ref mag, System.Math.Abs (coffxw));

        Geometry.UpdateMax (ref mag, System.Math.Abs (coffyx));
        Geometry.UpdateMax (ref mag, System.Math.Abs (coffyy));
        Geometry.UpdateMax (ref mag, System.Math.Abs (coffyz));
        Geometry.UpdateMax (ref mag, System.Math.Abs (coffyw));

        Geometry.UpdateMax (ref mag, System.Math.Abs (coffzx));
        Geometry.UpdateMax (ref mag, System.Math.Abs (coffzy));
        Geometry.UpdateMax (ref mag, System.Math.Abs (coffzz));
        Geometry.UpdateMax (ref mag, System.Math.Abs (coffzw));

        return mag;
        }

    //! Returns the sum of squared entries.
    [System.ComponentModel.Description("Returns the sum of squared entries.")]
    public double SumSquares ()
        {
        // The translation entries are included, so this is the squared Frobenius norm of the full
        // 3x4, not of the matrix alone.
        return
       (
          coffxx * coffxx + coffxy * coffxy + coffxz * coffxz + coffxw * coffxw
        + coffyx * coffyx + coffyy * coffyy + coffyz * coffyz + coffyw * coffyw
        + coffzx * coffzx + coffzy * coffzy + coffzz * coffzz + coffzw * coffzw
        );
        }

    //! Returns the sum of squares of the diagonal entries 
    //! of the matrix part.
    [System.ComponentModel.Description("Returns the sum of squares of the diagonal entries  " +
    "of the matrix part.")]
    public double SumDiagonalSquares ()
        {
        return
        (
                  coffxx * coffxx + coffyy * coffyy + coffzz * coffzz
        );
        }

    //! Computes the sum of squares of the off-diagonal entries 
    //! of the matrix part.
    [System.ComponentModel.Description("Computes the sum of squares of the off-diagonal entries  " +
    "of the matrix part.")]
    public double SumOffDiagonalSquares ()
        {
        // The translation column is counted with the off-diagonal entries here.
        return
        (
          coffxy * coffxy + coffxz * coffxz + coffxw * coffxw
        + coffyx * coffyx + coffyz * coffyz + coffyw * coffyw
        + coffzx * coffzx + coffzy * coffzy + coffzw * coffzw
        );
        }

    //! Returns the range of the absolute values of the diagonal entries 
    //! of the matrix part.
    [System.ComponentModel.Description("Returns the range of the absolute values of the diagonal entries  " +
    "of the matrix part.")]
    public void DiagonalAbsRange
(
[System.ComponentModel.Description("Minumum absolute value.")]     out double           aMin,           //!< [out] signed minimum on diagonal.
[System.ComponentModel.Description("Maximum absolute value.")]   out double        aMax            //!< [out] signed maximum on diagonal.
)
        {
        double       d;

        // The seed comes from the first diagonal entry, not 0, so aMin is a true minimum.
        d = System.Math.Abs (coffxx);  aMax = aMin = d;
        Geometry.UpdateMinMax (ref aMin, ref aMax, System.Math.Abs (coffyy));
        Geometry.UpdateMinMax (ref aMin, ref aMax, System.Math.Abs (coffzz));
        }

    //! Returns the maximum absolute difference of corresponding entries of the instance and another DTransform3d.
    [System.ComponentModel.Description("Returns the maximum absolute difference of corresponding entries of the instance and another DTransform3d.")]
    public double MaxAbsDiff
(
[System.ComponentModel.Description("Reference DTransform3d")] ref DTransform3d AA
)
        {
        double mag = 0.0;

        Geometry.UpdateMax (ref mag, System.Math.Abs (coffxx - AA.coffxx));
        Geometry.UpdateMax (ref mag, System.Math.Abs (coffxy - AA.coffxy));
        Geometry.UpdateMax (ref mag, System.Math.Abs (coffxz - AA.coffxz));
        Geometry.UpdateMax (ref mag, System.Math.Abs (coffxw - AA.coffxw));

        Geometry.UpdateMax (ref mag, System.Math.Abs (coffyx - AA.coffyx));
        Geometry.UpdateMax (ref mag, System.Math.Abs (coffyy - AA.coffyy));
        Geometry.UpdateMax (ref mag, System.Math.Abs (coffyz - AA.coffyz));
        Geometry.UpdateMax (ref mag, System.Math.Abs (coffyw - AA.coffyw));

        Geometry.UpdateMax (ref mag, System.Math.Abs (coffzx - AA.coffzx));
        Geometry.UpdateMax (ref mag, System.Math.Abs (coffzy - AA.coffzy));
        Geometry.UpdateMax (ref mag, System.Math.Abs (coffzz - AA.coffzz));
        Geometry.UpdateMax (ref mag, System.Math.Abs (coffzw - AA.coffzw));
        return mag;

        }

    //! Entry by entry exact equality test.
    [System.ComponentModel.Description("Entry by entry exact equality test.")]
    public bool Equals
        (
[System.ComponentModel.Description("Reference DTransform3d")]   ref DTransform3d AA      
        )
        {
        // Comparison is exact, with no tolerance. Because of how NaN compares, an entry that is
        // NaN never matches.
        if (coffxx != AA.coffxx)
            return false;
        if (coffxy != AA.coffxy)
            return false;
        if (coffxz != AA.coffxz)
            return false;
        if (coffxw != AA.coffxw)
            return false;

        if (coffyx != AA.coffyx)
            return false;
        if (coffyy != AA.coffyy)
            return false;
        if (coffyz != AA.coffyz)
            return false;
        if (coffyw != AA.coffyw)
            return false;

        if (coffzx != AA.coffzx)
            return false;
        if (coffzy != AA.coffzy)
            return false;
        if (coffzz != AA.coffzz)
            return false;
        if (coffzw != AA.coffzw)
            return false;

        return true;
        }
    //! Compute the minimum and maximum signed range of diagonal entries.
    [System.ComponentModel.Description("Compute the minimum and maximum signed range of diagonal entries.")]
    public void DiagonalSignedRange
(
[System.ComponentModel.Description("Signed minimum on diagonal")]    out double        aMin,       //!< [out] minimum diagonal entry.
[System.ComponentModel.Description("Signed maximum on diagonal")]      out double        aMax        //!< [out] maximum diagonal entry.
)
        {
        double       d;

        d = coffxx; aMax = aMin = d;
        Geometry.UpdateMinMax (ref aMin, ref aMax, coffyy);
        Geometry.UpdateMinMax (ref aMin, ref aMax, coffzz);
        }

    //! Compute the minimum and maximum absolute values of off-diagonal entries.
    [System.ComponentModel.Description("Compute the minimum and maximum absolute values of off-diagonal entries.")]
    public void OffDiagonalAbsRange
(
[System.ComponentModel.Description("Minimum absolute off-diagonal")]     out double            minValue,       //!< [out] minimum absolute value
[System.ComponentModel.Description("Maximum absolute off-diagonal")]   out double            maxValue        //!< [out] maximum absolute value
)
        {
        double       minv;
        double       maxv;
        double       d;

        // The range is seeded from coffxy. It covers the six off-diagonal matrix entries plus the
        // three translation entries.
        d = System.Math.Abs (coffxy); minv = maxv = d;
        Geometry.UpdateMinMax (ref minv, ref maxv, System.Math.Abs (coffxy));
        Geometry.UpdateMinMax (ref minv, ref maxv, System.Math.Abs (coffxz));
        Geometry.UpdateMinMax (ref minv, ref maxv, System.Math.Abs (coffyx));
        Geometry.UpdateMinMax (ref minv, ref maxv, System.Math.Abs (coffyz));
        Geometry.UpdateMinMax (ref minv, ref maxv, System.Math.Abs (coffzx));
        Geometry.UpdateMinMax (ref minv, ref maxv, System.Math.Abs (coffzy));
        Geometry.UpdateMinMax (ref minv, ref maxv, System.Math.Abs (coffxw));
        Geometry.UpdateMinMax (ref minv, ref maxv, System.Math.Abs (coffyw));
        Geometry.UpdateMinMax (ref minv, ref maxv, System.Math.Abs (coffzw));
        minValue = minv;
        maxValue = maxv;
        }

    //! Cmopute the minimum and maximum signed range of off-diagonal entries.
    [System.ComponentModel.Description("Cmopute the minimum and maximum signed range of off-diagonal entries.")]
    public void OffDiagonalSignedRange
(
[System.ComponentModel.Description("Signed minimum off diagonal.")]    out double        minValue,       //!< [out] mimimum value
[System.ComponentModel.Description("Signed maximum off diagonal.")]   out double        maxValue        //!< [out] maximum value
)
        {

        double       minv;
        double       maxv;
        double       d;

        // The signed range covers the same nine entries, with the translation treated as
        // off-diagonal.
        d = coffxy; minv = maxv = d;
        Geometry.UpdateMinMax (ref minv, ref maxv, coffxy);
        Geometry.UpdateMinMax (ref minv, ref maxv, coffxz);
        Geometry.UpdateMinMax (ref minv, ref maxv, coffyx);
        Geometry.UpdateMinMax (ref minv, ref maxv, coffyz);
        Geometry.UpdateMinMax (ref minv, ref maxv, coffzx);
        Geometry.UpdateMinMax (ref minv, ref maxv, coffzy);
        Geometry.UpdateMinMax (ref minv, ref maxv, coffxw);
        Geometry.UpdateMinMax (ref minv, ref maxv, coffyw);
        Geometry.UpdateMinMax (ref minv, ref maxv, coffzw);
        minValue = minv;
        maxValue = maxv;
        }

    // ******************************************************************************
    //! Return translation part as point.
    [System.ComponentModel.Description("Return translation part as point.")]
    public DPoint3d GetTranslation ()
        {
        DPoint3d Point = new DPoint3d(coffxw, coffyw, coffzw);
        return Point;
        }

    //! Return translation part as vector.
    [System.ComponentModel.Description("Return translation part as vector.")]
    public DVector3d GetTranslationAsDVector3d ()
        {
        DVector3d Vector = new DVector3d(coffxw, coffyw, coffzw);
        return Vector;
        }

    //! Translation part, as a point.
    [System.ComponentModel.Description("Translation part, as a point.")]
    public DPoint3d Translation
        {
        get { DPoint3d Point = new DPoint3d(coffxw, coffyw, coffzw); return Point; }
        set { coffxw = value.x; coffyw = value.y; coffzw = value.z; }
        }

    //! Translation part, as a vector.
    [System.ComponentModel.Description("Translation part, as a vector.")]
    public DVector3d TranslationAsDVector3d
        {
        get { DVector3d Vector = new DVector3d(coffxw, coffyw, coffzw); return Vector; }
        set { coffxw = value.x; coffyw = value.y; coffzw = value.z; }
        }

    //! Matrix part.
    public DMatrix3d Matrix
        {
        // The getter copies the entries, so changes to the returned matrix do not affect this
        // transform.
        [System.ComponentModel.Description("Matrix part.")]
        get 
            {
            DMatrix3d Matrix = new DMatrix3d (
                    coffxx, coffxy, coffxz,
                    coffyx, coffyy, coffyz,
                    coffzx, coffzy, coffzz );
            return Matrix;
            }
        [System.ComponentModel.Description("Matrix part.")]
        set
            {
            // Only the matrix part is replaced. The translation is kept.
            coffxx = value.coffxx;
            coffxy = value.coffxy;
            coffxz = value.coffxz;
            coffyx = value.coffyx;
            coffyy = value.coffyy;
            coffyz = value.coffyz;
            coffzx = value.coffzx;
            coffzy = value.coffzy;
            coffzz = value.coffzz;
            }
        }
    // ******************************************************************************
    //! Copy matrix and point directly into the instance.
    [System.ComponentModel.Description("Copy matrix and point directly into the instance.")]
    public void InitMatrixAndTranslation
        (
[System.ComponentModel.Description("Matrix part")] ref DMatrix3d Matrix,  //!< [in] matrix part of transform
[System.ComponentModel.Description("Vector Part")] ref DVector3d Vector   //!< [in] vector part of transform.
         )
        {
        coffxx = Matrix.coffxx;
        coffxy = Matrix.coffxy;
        coffxz = Matrix.coffxz;
        coffyx = Matrix.coffyx;
        coffyy = Matrix.coffyy;
        coffyz = Matrix.coffyz;
        coffzx = Matrix.coffzx;
        coffzy = Matrix.coffzy;
        coffzz = Matrix.coffzz;
        coffxw = Vector.x;
        coffyw = Vector.y;
        coffzw = Vector.z;
        }


    //! Copy matrix and point directly into the instance.
    [System.ComponentModel.Description("Copy matrix and point directly into the instance.")]
    public void InitMatrixAndTranslation
        (
[System.ComponentModel.Description("Matrix part")] ref DMatrix3d Matrix,  //!< [in] matrix part of transform
[System.ComponentModel.Description("Translation part")] ref DPoint3d Point   //!< [in] point part of transform.
         )
        {
        coffxx = Matrix.coffxx;
        coffxy = Matrix.coffxy;
        coffxz = Matrix.coffxz;
        coffyx = Matrix.coffyx;
        coffyy = Matrix.coffyy;
        coffyz = Matrix.coffyz;
        coffzx = Matrix.coffzx;
        coffzy = Matrix.coffzy;
        coffzz = Matrix.coffzz;
        coffxw = Point.x;
        coffyw = Point.y;
        coffzw = Point.z;
        }


    // ******************************************************************************
    //! Copy origin to translation part of the instance, columns to matrix part
    [System.ComponentModel.Description("Copy origin to translation part of the instance, columns to matrix part")]
    public void InitOriginAndColumnVectors
        (
[System.ComponentModel.Description("Copied to translation part of instance.")] ref DPoint3d Origin,   //!< [in] origin part of transform.
[System.ComponentModel.Description("Copied to x column of matrix part.")] ref DVector3d xVector,  //!< [in] vector copied into matrix x column.
[System.ComponentModel.Description("Copied to y column of matrix part.")] ref DVector3d yVector,  //!< [in] vector copied into matrix y column.
[System.ComponentModel.Description("Copied to z column of matrix part.")] ref DVector3d zVector   //!< [in] vector copied into matrix z column.
        )
        {
        coffxx = xVector.x;
        coffxy = yVector.x;
        coffxz = zVector.x;
        coffyx = xVector.y;
        coffyy = yVector.y;
        coffyz = zVector.y;
        coffzx = xVector.z;
        coffzy = yVector.z;
        coffzz = zVector.z;
        coffxw = Origin.x;
        coffyw = Origin.y;
        coffzw = Origin.z;
        }

    //! 
    //!  Initialize an orthogonal local to world coordinate system (i.e. rotated frame)
    //! <ul>
    //!     <li>origin is at given point.</li>
    //!     <li>Column 0 is in the direction of XVector.</li>
    //!     <li>Column 1 perpendicular to XVector and in the same plane as YVector,
    //!     with Column 1 and YVector to the same side of XVector. </li>
    //!     <li>Column Z is perpendicular to both</li>
    //! </ul>
    //! 
[System.ComponentModel.Description("  Initialize an orthogonal local to world coordinate system (i.e. rotated frame) " +
    "    <ul> " +
    "        <li>origin is at given point.</li> " +
    "        <li>Column 0 is in the direction of XVector.</li> " +
    "        <li>Column 1 perpendicular to XVector and in the same plane as YVector, " +
    "            with Column 1 and YVector to the same side of XVector. </li> " +
    "        <li>Column Z is perpendicular to both</li> " +
    "    </ul>")]
    public static bool OrthogonalFrameFromOriginAndXYVectors
        (
[System.ComponentModel.Description("Origin of orthgonal frame.")] ref DPoint3d Origin,       //! [in] origin for orthgonal frame
[System.ComponentModel.Description("Target of x axis")] ref DVector3d XVector,      //! [in] direction for x axis of orthogonal frame.
[System.ComponentModel.Description("Point on positive y part of xy plane.")] ref DVector3d YVector,      //! [in] direction positive y horizon of orthogonal frame
[System.ComponentModel.Description("Transform from local frame to world")] out DTransform3d LocalToWorld, //! [out] transfom from local frame to world
[System.ComponentModel.Description("Transform from world to local frame")] out DTransform3d WorldToLocal  //! [out] transfom from world back to local coordinates.
        )
        {
        bool        stat;
        DMatrix3d        Matrix = new DMatrix3d();

        // Even if the frame cannot be built, both transforms are still assigned. The return value
        // is the only signal of failure.
        stat = Matrix.InitOrthogonalFrameFromXYVectors (ref XVector, ref YVector);
        LocalToWorld = new DTransform3d ();
        LocalToWorld.InitMatrixAndTranslation (ref Matrix, ref Origin);
        WorldToLocal = new DTransform3d ();
        // The transpose inverse is valid here because the matrix was built orthogonal.
        WorldToLocal.PseudoInverseOf (ref LocalToWorld);
        return stat;
        }

    //! 
    //!  Initialize an orthogonal local to world coordinate system (i.e. rotated frame)
    //! <ul>
    //!     <li>origin is at given point.</li>
    //!     <li>Column Z is in the direction of ZVector.</li>
    //!     <li>Column X perpendicular to ZVector and in the same plane as XVector,
    //!     with Column 1 and YVector to the same side of XVector. </li>
    //!     <li>Column Y is perpendicular to both</li>
    //! </ul>
    //! 
[System.ComponentModel.Description("  Initialize an orthogonal local to world coordinate system (i.e. rotated frame) " +
    "    <ul> " +
    "        <li>origin is at given point.</li> " +
    "        <li>Column Z is in the direction of ZVector.</li> " +
    "        <li>Column X perpendicular to ZVector and in the same plane as XVector, " +
    "            with Column 1 and YVector to the same side of XVector. </li> " +
    "        <li>Column Y is perpendicular to both</li> " +
    "    </ul>")]
    public static bool OrthogonalFrameFromOriginAndZXVectors
        (
[System.ComponentModel.Description("Origin of orthgonal frame.")] ref DPoint3d Origin,       //! [in] origin for orthgonal frame
[System.ComponentModel.Description("Target of z axis")] ref DVector3d ZVector,      //! [in] direction for z axis of orthogonal frame.
[System.ComponentModel.Description("Vector to positive x part of zx plane.")] ref DVector3d XVector,      //! [in] direction for positive x part of z-x plane of orthogonal frame
[System.ComponentModel.Description("Transform from local frame to world")] out DTransform3d LocalToWorld, //! [out] transform from local frame to world
[System.ComponentModel.Description("Transform from world to local frame")] out DTransform3d WorldToLocal  //! [out] transfom from world back to local coordinates.
        )
        {
        bool        stat;
        DMatrix3d        Matrix;

        Matrix = new DMatrix3d();
        stat = Matrix.InitOrthogonalFrameFromZXVectors (ref ZVector, ref XVector);
        LocalToWorld = new DTransform3d ();
        LocalToWorld.InitMatrixAndTranslation (ref Matrix, ref Origin);
        WorldToLocal = new DTransform3d ();
        WorldToLocal.PseudoInverseOf (ref LocalToWorld);
        return stat;
        }

    //!  Setup inverse under assumption that the matrix part is orthogonal.
    [System.ComponentModel.Description("Setup inverse under assumption that the matrix part is orthogonal.")]
    public void PseudoInverseOf
        (
[System.ComponentModel.Description("Caller promises that this has orthogonal matrix part")] ref DTransform3d Transform       //!< [in] transform to invert.
        )
        {
        // The inverse is formed as [M^T | -M^T t]. This is exact only for an orthogonal M. For a
        // scaled or skewed M the result is not the inverse.
        DMatrix3d Matrix = new DMatrix3d (Transform);
        DVector3d Vector2, Vector;
        DMatrix3d MatrixT = DMatrix3d.Identity;
        DMatrix3d MatrixIn = Matrix;
        // The transpose is written into a separate matrix from a copy, so the input is never
        // aliased.
        MatrixT.TransposeOf(ref MatrixIn);        

        Vector2 = new DVector3d();
        Vector = Transform.GetTranslationAsDVector3d ();
        Vector2.ProductOf (ref MatrixT, -Vector.x, -Vector.y, -Vector.z);

        InitMatrixAndTranslation (ref MatrixT, ref Vector2);
        }

    //! Initialize from origin and target points each 3 column vectors.
    [System.ComponentModel.Description("Initialize from origin and target points each 3 column vectors.")]
    public void InitOriginAndColumnTargets
(
[System.ComponentModel.Description("Origin")]     ref DPoint3d Origin,     //!< origin for coordinate frame
[System.ComponentModel.Description("X axis target point.")]     ref DPoint3d xTarget,     //!< target point for x axis of frame
[System.ComponentModel.Description("Y axis target point.")]     ref DPoint3d yTarget,     //!< target point for y axis of frame
[System.ComponentModel.Description("Z axis target point.")]     ref DPoint3d zTarget      //!< target point for z axis of frame
        )
        {
        // Each column is its target minus the origin. The columns are not normalized, so the axis
        // lengths are the distances to the targets.
        coffxx = xTarget.x - Origin.x;
        coffxy = yTarget.x - Origin.x;
        coffxz = zTarget.x - Origin.x;

        coffyx = xTarget.y - Origin.y;
        coffyy = yTarget.y - Origin.y;
        coffyz = zTarget.y - Origin.y;

        coffzx = xTarget.z - Origin.z;
        coffzy = yTarget.z - Origin.z;
        coffzz = zTarget.z - Origin.z;

        coffxw = Origin.x;
        coffyw = Origin.y;
        coffzw = Origin.z;

        return;
        }


    //! Copy to parameter matrix into instance, set instance translation to zero.
    [System.ComponentModel.Description("Copy to parameter matrix into instance, set instance translation to zero.")]
    public void InitMatrix
        (
[System.ComponentModel.Description("Matrix part.")] ref DMatrix3d Matrix //!< matrix to copy into transform.
          )
        {
        coffxx = Matrix.coffxx;
        coffxy = Matrix.coffxy;
        coffxz = Matrix.coffxz;
        coffyx = Matrix.coffyx;
        coffyy = Matrix.coffyy;
        coffyz = Matrix.coffyz;
        coffzx = Matrix.coffzx;
        coffzy = Matrix.coffzy;
        coffzz = Matrix.coffzz;
        coffxw = coffyw = coffzw = 0.0;
        }

    //! Initialize with identity matrix part, translation from input vector
    [System.ComponentModel.Description("Initialize with identity matrix part, translation from input vector")]
    public void InitTranslation
        (
[System.ComponentModel.Description("Vector for translation.")] ref DVector3d Vector  //!< vector for translation.
        )
        {
        InitIdentity ();
        coffxw = Vector.x;
        coffyw = Vector.y;
        coffzw = Vector.z;
        }

    //! Initialize with identity matrix part, translation from input point
    [System.ComponentModel.Description("Initialize with identity matrix part, translation from input point")]
    public void InitTranslation
        (
[System.ComponentModel.Description("Point for translation")] ref DPoint3d Point //! point for translation
        )
        {
        InitIdentity ();
        coffxw = Point.x;
        coffyw = Point.y;
        coffzw = Point.z;
        }

    //! Set this instance as a rotation around a line.
    [System.ComponentModel.Description("Set this instance as a rotation around a line.")]
    public void InitRotationAroundLine
        (
[System.ComponentModel.Description("Any point on the line.")] ref DPoint3d PointOnLine,     //! [in] point on rotation axis
[System.ComponentModel.Description("Rotation axis")] ref DVector3d Axis,            //! [in] rotation axis direction
[System.ComponentModel.Description("Rotation angle")] Angle angle            //! [in] angle to rotate
        )
        {
        DMatrix3d Matrix = DMatrix3d.Identity;
        // The axis passes through PointOnLine. Only its direction is used by the matrix, and the
        // fixed point supplies the offset.
        Matrix.InitRotation (ref Axis, angle);
        InitMatrixAndFixedPoint (ref Matrix, ref PointOnLine);
        }


    //! Set this instance as a directional scale perpendicular to a plane.
    [System.ComponentModel.Description("Set this instance as a directional scale perpendicular to a plane.")]
    public void InitFixedPointAndDirectionalScale
        (
[System.ComponentModel.Description("Any point on the plane.")] ref DPoint3d PointOnPlane,             //! [in] fixed point on the plane.
[System.ComponentModel.Description("Vector in direction of the scale.")] ref DVector3d Vector,                   //! [in] vector normal to plane.
[System.ComponentModel.Description("Scale factor.")] double scale                    //! [in] scale factor.
        )
        {
        DMatrix3d Matrix = DMatrix3d.Identity;
        Matrix.InitDirectionalScale (ref Vector, scale);
        InitMatrixAndFixedPoint (ref Matrix, ref PointOnPlane);
        }


    //! Set a mirrior transformation defined by two points.
    [System.ComponentModel.Description("Set a mirrior transformation defined by two points.")]
    public void InitMirrorPointToPoint
        (
[System.ComponentModel.Description("First mirrored point.")] ref DPoint3d Point0,      //! [in] first mirrored point.
[System.ComponentModel.Description("Second mirrored point.")] ref DPoint3d Point1      //! [in] second mirrored point.
        )
        {
        DMatrix3d Matrix = DMatrix3d.Identity;
        DPoint3d Midpoint = DPoint3d.Zero;

        // The mirror plane is the perpendicular bisector of Point0 and Point1. Scaling by -1 along
        // the connecting vector around the midpoint swaps the two points. If the points are equal,
        // the vector is zero and the result is the identity.
        Midpoint.Interpolate (ref Point0, 0.5, ref Point1);
        DVector3d Vector1 = new DVector3d(ref Midpoint, ref Point1);
        DVector3d Vector2 = Vector1;
        Matrix.InitDirectionalScale (ref Vector2, -1.0);
        InitMatrixAndFixedPoint (ref Matrix, ref Midpoint);
        }

    //! Set the transformation as a uniform scale around a fixed point.
    [System.ComponentModel.Description("Set the transformation as a uniform scale around a fixed point.")]
    public void InitFixedPointAndUniformScale
        (
[System.ComponentModel.Description("Fixed point of scaling.")] ref DPoint3d FixedPoint,          //! [in] fixed point for scaling transformation
[System.ComponentModel.Description("Scale factor.")] double scale                 //! [in] scale factor.
        )
        {
        DMatrix3d Matrix = DMatrix3d.Identity;
        Matrix.InitScale (scale);
        InitMatrixAndFixedPoint (ref Matrix, ref FixedPoint);
        }


    //! Set the matrix part of the instance transformation to the given matrix.  
    //! Compute a translation part so that the given point is held fixed.
    [System.ComponentModel.Description("Set the matrix part of the instance transformation to the given matrix.   " +
    "Compute a translation part so that the given point is held fixed.")]
    public void InitMatrixAndFixedPoint
 (
[System.ComponentModel.Description("Matrix part of transformation.")] ref DMatrix3d Matrix,            //! [in] matrix part of transformation.
[System.ComponentModel.Description("Fixed point of transformation.")] ref DPoint3d Point              //! [in] fixed point of transformation
        )
        {
        coffxx = Matrix.coffxx;
        coffxy = Matrix.coffxy;
        coffxz = Matrix.coffxz;
        coffyx = Matrix.coffyx;
        coffyy = Matrix.coffyy;
        coffyz = Matrix.coffyz;
        coffzx = Matrix.coffzx;
        coffzy = Matrix.coffzy;
        coffzz = Matrix.coffzz;
        // The matrix has to be copied in first, because SetFixedPoint reads the new matrix
        // entries.
        SetFixedPoint (ref Point);
        }

    //! Leaving the matrix part of the transform unchanged, 
    //!   set the translation part of the instance so that the effect is to apply the matrix 
    //!   part around the specified fixed point.
    [System.ComponentModel.Description("Leaving the matrix part of the transform unchanged,    " +
    "set the translation part of the instance so that the effect is to apply the matrix   " +
    "part around the specified fixed point.")]
    public void SetFixedPoint
        (
[System.ComponentModel.Description("Fixed point")] ref DPoint3d Point      //!< [in] fixed point for transformation.
        )
        {
        // t = P - M*P, so M*P + t = P. For example, a uniform scale of 2 about P = (1,0,0) gives t
        // = (-1,0,0).
        coffxw = Point.x - (Point.z * coffxz + Point.y * coffxy + Point.x * coffxx);
        coffyw = Point.y - (Point.z * coffyz + Point.y * coffyy + Point.x * coffyx);
        coffzw = Point.z - (Point.z * coffzz + Point.y * coffzy + Point.x * coffzx);
        }


    //! Set the instance as the inverse of the parameter transform.  Return false if not invertible.
    [System.ComponentModel.Description("Set the instance as the inverse of the parameter transform.  Return false if not invertible.")]
    public bool InverseOf
        (
[System.ComponentModel.Description("Transform to invert")] ref DTransform3d Transform   //!< [in] transform to invert.
        )
         {
        DMatrix3d Matrix = new DMatrix3d(Transform);
        DMatrix3d Inverse = DMatrix3d.Identity;
        // The translation is only computed from an invertible matrix. The inverse is x = inv(M)*(y
        // - t), so the new translation is -inv(M)*t.
        if (Inverse.InverseOf (ref Matrix))
            {
            DVector3d Vector = Transform.GetTranslationAsDVector3d();

            DVector3d negativeVector = DVector3d.Zero;
            negativeVector.ProductOf(ref Inverse, ref Vector);
            negativeVector.NegateInPlace();
            InitMatrixAndTranslation(ref Inverse,ref negativeVector);
            return true;

            }
        else
            {
            // When the matrix is singular the instance becomes the identity instead of keeping
            // partial values. Callers must check the returned false.
            this = DTransform3d.Identity;
            }
        return false;
        }
    //! <summary>
    //! Set this instance as the product of a transform and a matrix.
    //! </summary>
    //!
[System.ComponentModel.Description("Set this instance as the product of a transform and a matrix.")]
    public void ProductOf
        (
[System.ComponentModel.Description("First factor.")] ref DTransform3d AA,      //! [in] First factor.
[System.ComponentModel.Description("Second factor.")] ref DMatrix3d BB       //! [in] second factor.
        )
        {
        // The result is built in a temporary and assigned at the end, so the instance can also be
        // passed as AA or BB.
        DTransform3d transform = new DTransform3d(); 
        transform.coffxx = AA.coffxz * BB.coffzx + AA.coffxy * BB.coffyx + AA.coffxx * BB.coffxx;
        transform.coffxy = AA.coffxz * BB.coffzy + AA.coffxy * BB.coffyy + AA.coffxx * BB.coffxy;
        transform.coffxz = AA.coffxz * BB.coffzz + AA.coffxy * BB.coffyz + AA.coffxx * BB.coffxz;
                
        transform.coffyx = AA.coffyz * BB.coffzx + AA.coffyy * BB.coffyx + AA.coffyx * BB.coffxx;
        transform.coffyy = AA.coffyz * BB.coffzy + AA.coffyy * BB.coffyy + AA.coffyx * BB.coffxy;
        transform.coffyz = AA.coffyz * BB.coffzz + AA.coffyy * BB.coffyz + AA.coffyx * BB.coffxz;
                
        transform.coffzx = AA.coffzz * BB.coffzx + AA.coffzy * BB.coffyx + AA.coffzx * BB.coffxx;
        transform.coffzy = AA.coffzz * BB.coffzy + AA.coffzy * BB.coffyy + AA.coffzx * BB.coffxy;
        transform.coffzz = AA.coffzz * BB.coffzz + AA.coffzy * BB.coffyz + AA.coffzx * BB.coffxz;
                
        // The matrix is applied to the right of the translation, so AA's translation passes
        // through unchanged. The result applies BB first and then AA.
        transform.coffxw = AA.coffxw;
        transform.coffyw = AA.coffyw;
        transform.coffzw = AA.coffzw;
        this = transform;
        }

    //! Set this instance as the product of a matrix and a transform.
    //!
[System.ComponentModel.Description("Set this instance as the product of a matrix and a transform."  )]
    public void ProductOf
        (
[System.ComponentModel.Description("First factor; promoted to transform for use in the product.")] ref DMatrix3d AA,      //! [in] First Tranform factor.
[System.ComponentModel.Description("Second factor.")] ref DTransform3d BB       //! [in] Second tranform factor.

        )
        {
        DTransform3d transform = new DTransform3d();
        transform.coffxx = AA.coffxz * BB.coffzx + AA.coffxy * BB.coffyx + AA.coffxx * BB.coffxx;
        transform.coffxy = AA.coffxz * BB.coffzy + AA.coffxy * BB.coffyy + AA.coffxx * BB.coffxy;
        transform.coffxz = AA.coffxz * BB.coffzz + AA.coffxy * BB.coffyz + AA.coffxx * BB.coffxz;

        transform.coffyx = AA.coffyz * BB.coffzx + AA.coffyy * BB.coffyx + AA.coffyx * BB.coffxx;
        transform.coffyy = AA.coffyz * BB.coffzy + AA.coffyy * BB.coffyy + AA.coffyx * BB.coffxy;
        transform.coffyz = AA.coffyz * BB.coffzz + AA.coffyy * BB.coffyz + AA.coffyx * BB.coffxz;

        transform.coffzx = AA.coffzz * BB.coffzx + AA.coffzy * BB.coffyx + AA.coffzx * BB.coffxx;
        transform.coffzy = AA.coffzz * BB.coffzy + AA.coffzy * BB.coffyy + AA.coffzx * BB.coffxy;
        transform.coffzz = AA.coffzz * BB.coffzz + AA.coffzy * BB.coffyz + AA.coffzx * BB.coffxz;

        // The matrix AA has no translation of its own. The result is AA applied after BB, so BB's
        // translation is rotated by AA.
        transform.coffxw = AA.coffxz * BB.coffzw + BB.coffyw * AA.coffxy + BB.coffxw * AA.coffxx;
        transform.coffyw = AA.coffyz * BB.coffzw + AA.coffyy * BB.coffyw + AA.coffyx * BB.coffxw;
        transform.coffzw = AA.coffzz * BB.coffzw + AA.coffzy * BB.coffyw + AA.coffzx * BB.coffxw;
        this = transform;
        }

    //! Set this instance as the product Of two transforms
    [System.ComponentModel.Description("Set this instance as the product of two transforms")]
    public void ProductOf
        (
[System.ComponentModel.Description("First factor.")] ref DTransform3d AA,      //! [in] First Tranform factor.
[System.ComponentModel.Description("Second factor.")] ref DTransform3d BB       //! [in] Second tranform factor.
        )
        {
        DTransform3d transform = new DTransform3d();
        transform.coffxx = AA.coffxz * BB.coffzx + AA.coffxy * BB.coffyx + AA.coffxx * BB.coffxx;
        transform.coffxy = AA.coffxz * BB.coffzy + AA.coffxy * BB.coffyy + AA.coffxx * BB.coffxy;
        transform.coffxz = AA.coffxz * BB.coffzz + AA.coffxy * BB.coffyz + AA.coffxx * BB.coffxz;

        transform.coffyx = AA.coffyz * BB.coffzx + AA.coffyy * BB.coffyx + AA.coffyx * BB.coffxx;
        transform.coffyy = AA.coffyz * BB.coffzy + AA.coffyy * BB.coffyy + AA.coffyx * BB.coffxy;
        transform.coffyz = AA.coffyz * BB.coffzz + AA.coffyy * BB.coffyz + AA.coffyx * BB.coffxz;

        transform.coffzx = AA.coffzz * BB.coffzx + AA.coffzy * BB.coffyx + AA.coffzx * BB.coffxx;
        transform.coffzy = AA.coffzz * BB.coffzy + AA.coffzy * BB.coffyy + AA.coffzx * BB.coffxy;
        transform.coffzz = AA.coffzz * BB.coffzz + AA.coffzy * BB.coffyz + AA.coffzx * BB.coffxz;

        // This composes as AA∘BB: BB is applied first, then AA, with t = A*tB + tA.
        transform.coffxw = AA.coffxz * BB.coffzw + AA.coffxy * BB.coffyw + AA.coffxx * BB.coffxw + AA.coffxw;
        transform.coffyw = AA.coffyz * BB.coffzw + AA.coffyy * BB.coffyw + AA.coffyx * BB.coffxw + AA.coffyw;
        transform.coffzw = AA.coffzz * BB.coffzw + AA.coffzy * BB.coffyw + AA.coffzx * BB.coffxw + AA.coffzw;
        this = transform;
        }

    //! <summary>
    //! Compute the product Of two matrices; upgrade the product matrix to a transform with zero translation.
    //! </summary>
    //!
[System.ComponentModel.Description("Compute the product of two matrices; upgrade the product matrix to a transform with zero translation.")]
    public void ProductOf
        (
[System.ComponentModel.Description("First factor matrix.")] ref DMatrix3d AA,      //! [in] First factor matrix.
[System.ComponentModel.Description("Second factor matrix.")] ref DMatrix3d BB       //! [in] Second factor matrix.
        )
        {
        // The temporary means the instance may alias neither factor safely. The translation is
        // always zero.
        DTransform3d transform = new DTransform3d();
        transform.coffxx = AA.coffxz * BB.coffzx + AA.coffxy * BB.coffyx + AA.coffxx * BB.coffxx;
        transform.coffxy = AA.coffxz * BB.coffzy + AA.coffxy * BB.coffyy + AA.coffxx * BB.coffxy;
        transform.coffxz = AA.coffxz * BB.coffzz + AA.coffxy * BB.coffyz + AA.coffxx * BB.coffxz;
        transform.coffxw = 0.0;

        transform.coffyx = AA.coffyz * BB.coffzx + AA.coffyy * BB.coffyx + AA.coffyx * BB.coffxx;
        transform.coffyy = AA.coffyz * BB.coffzy + AA.coffyy * BB.coffyy + AA.coffyx * BB.coffxy;
        transform.coffyz = AA.coffyz * BB.coffzz + AA.coffyy * BB.coffyz + AA.coffyx * BB.coffxz;
        transform.coffyw = 0.0;

        transform.coffzx = AA.coffzz * BB.coffzx + AA.coffzy * BB.coffyx + AA.coffzx * BB.coffxx;
        transform.coffzy = AA.coffzz * BB.coffzy + AA.coffzy * BB.coffyy + AA.coffzx * BB.coffxy;
        transform.coffzz = AA.coffzz * BB.coffzz + AA.coffzy * BB.coffyz + AA.coffzx * BB.coffxz;
        transform.coffzw = 0.0;
        this = transform;
        }

    //! Return the product of two transforms
    [System.ComponentModel.Description("Return the product of two transforms")]
    public static DTransform3d FromProductOf
        (
[System.ComponentModel.Description("First factor.")] ref DTransform3d AA, //!< [in] first factor.
[System.ComponentModel.Description("Second factor.")] ref DTransform3d BB  //!< [in] second factor.
        )
        {
        DTransform3d transform = new DTransform3d();
        transform.coffxx = AA.coffxz * BB.coffzx + AA.coffxy * BB.coffyx + AA.coffxx * BB.coffxx;
        transform.coffxy = AA.coffxz * BB.coffzy + AA.coffxy * BB.coffyy + AA.coffxx * BB.coffxy;
        transform.coffxz = AA.coffxz * BB.coffzz + AA.coffxy * BB.coffyz + AA.coffxx * BB.coffxz;

        transform.coffyx = AA.coffyz * BB.coffzx + AA.coffyy * BB.coffyx + AA.coffyx * BB.coffxx;
        transform.coffyy = AA.coffyz * BB.coffzy + AA.coffyy * BB.coffyy + AA.coffyx * BB.coffxy;
        transform.coffyz = AA.coffyz * BB.coffzz + AA.coffyy * BB.coffyz + AA.coffyx * BB.coffxz;

        transform.coffzx = AA.coffzz * BB.coffzx + AA.coffzy * BB.coffyx + AA.coffzx * BB.coffxx;
        transform.coffzy = AA.coffzz * BB.coffzy + AA.coffzy * BB.coffyy + AA.coffzx * BB.coffxy;
        transform.coffzz = AA.coffzz * BB.coffzz + AA.coffzy * BB.coffyz + AA.coffzx * BB.coffxz;

        // This matches the three-argument ProductOf, but it returns a new value and does not
        // change an instance.
        transform.coffxw = AA.coffxz * BB.coffzw + AA.coffxy * BB.coffyw + AA.coffxx * BB.coffxw + AA.coffxw;
        transform.coffyw = AA.coffyz * BB.coffzw + AA.coffyy * BB.coffyw + AA.coffyx * BB.coffxw + AA.coffyw;
        transform.coffzw = AA.coffzz * BB.coffzw + AA.coffzy * BB.coffyw + AA.coffzx * BB.coffxw + AA.coffzw;
        return transform;
        }

    //! Return the X part of a transformed point.
    [System.ComponentModel.Description("Return the X part of a transformed point.")]
    public double MultiplyX
        (
[System.ComponentModel.Description("Point to transform")] ref DPoint3d Point  //!< [in] point to transform.
)
        {
        return Point.z * coffxz + Point.y * coffxy + Point.x * coffxx + coffxw;
        }

    //! Return the X part of a transformed point.
    [System.ComponentModel.Description("Return the X part of a transformed point.")]
    public double MultiplyX
        (
[System.ComponentModel.Description("x part of (weighted) point to transform.")] double x, //! [in] X part of weighted point
[System.ComponentModel.Description("y part of (weighted) point to transform.")] double y, //! [in] Y part of weighted point
[System.ComponentModel.Description("z part of (weighted) point to transform.")] double z, //! [in] Z part of weighted point
[System.ComponentModel.Description("w part of (weighted) point to transform.")] double w  //! [in] weight, applies to translation.
        )
        {
        // With w = 0 this gives the vector transform, and with w = 1 the point transform.
        return coffxx * x + coffxy * y + coffxz * z + coffxw * w;
        }

    //! Return the Y part of a transformed point.
    [System.ComponentModel.Description("Return the Y part of a transformed point.")]
    public double MultiplyY
        (
[System.ComponentModel.Description("Point to transform")]   ref DPoint3d Point  //!< [in] point to transform.
        )
        {
        return Point.z * coffyz + Point.y * coffyy + Point.x * coffyx + coffyw;
        }


    //! Return the Y part of a transformed point.
    [System.ComponentModel.Description("Return the Y part of a transformed point.")]
    public double MultiplyY
        (
[System.ComponentModel.Description("x part of (weighted) point to transform.")]   double x, //! [in] X part of weighted point to transform.
[System.ComponentModel.Description("y part of (weighted) point to transform.")]   double y, //! [in] Y part of weighted point to transform.
[System.ComponentModel.Description("z part of (weighted) point to transform.")]   double z, //! [in] Z part of weighted point to transform.
[System.ComponentModel.Description("w part of (weighted) point to transform.")]   double w  //! [in] weight.  Applies to translation.
        )
        {
        return coffyx * x + coffyy * y + coffyz * z + coffyw * w;
        }

    //! Return the Z part of a transformed point.
    [System.ComponentModel.Description("Return the Z part of a transformed point.")]
    public double MultiplyZ
        (
[System.ComponentModel.Description("Point to transform")] ref DPoint3d Point  //!< [in] point to transform.
        )
        {
        return Point.z * coffzz + Point.y * coffzy + Point.x * coffzx + coffzw;
        }


    //! Return the Z part of a transformed point.
    [System.ComponentModel.Description("Return the Z part of a transformed point.")]
    public double MultiplyZ
        (
[System.ComponentModel.Description("x part of (weighted) point to transform.")] double x, //! [in] X part of weighted point to transform.
[System.ComponentModel.Description("y part of (weighted) point to transform.")] double y, //! [in] Y part of weighted point to transform.
[System.ComponentModel.Description("z part of (weighted) point to transform.")] double z, //! [in] Z part of weighted point to transform.
[System.ComponentModel.Description("w part of (weighted) point to transform.")]    double w  //! [in] weight.  Applies to translation.
        )
        {
        return coffzx * x + coffzy * y + coffzz * z + coffzw * w;
        }
    /// <summary>
    /// This runs before any static use, so Identity and Zero are ready. They are public mutable
    /// fields, so a write through them changes them for every caller.
    /// </summary>
    static DTransform3d()
        {
        // The diagonal constructor with 1 gives the identity with zero translation.
        Identity = new DTransform3d (1.0);
        Zero = new DTransform3d (0.0);
        }

    }
}
