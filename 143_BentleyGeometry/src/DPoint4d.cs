/*
 * Holds a homogeneous point whose x, y, z are scaled by the weight w, and provides interpolation,
 * scaling, linear combinations, 4D dot products, plane coefficients and conversion to cartesian
 * form. The arithmetic methods write the receiving struct's own fields from ref arguments and do
 * no division by w. Only the TryNormalize overloads and TryRealDistance divide by w, and they
 * report false when w is zero. TryRealDistance builds on the single-point TryNormalize, while the
 * derivative overloads apply the quotient rule so curve tangents and second derivatives can be
 * carried into cartesian space.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Bentley.Geometry
    {
    ///
    ///<summary>
    /// Homogeneous 4D point.
    /// The x, y, and z parts are direct projective coordinates.  The components will be packed with w as the fourth component.
    ///</summary>
    /// <remarks>
    /// Constructors:<list type="bullet">
    ///     <item><description><see cref="Bentley.Geometry.DPoint4d.#ctor(System.Double,System.Double,System.Double,System.Double)"/>- from x,y,z,w</description></item>
    /// </list></remarks>
    [Serializable()]
    public struct DPoint4d
        {
        /// <summary>x coordinate</summary>
        public double   x;
        /// <summary>y coordinate</summary>
        public double y;
        /// <summary>z coordinate</summary>
        public double z;
        /// <summary> weight</summary>
        public double w;

        /// <summary>
        /// A DPoint4d initialized all components to zero.
        /// </summary>
        public static DPoint4d Zero;
        ///<summary>
        /// Constructor from xyzw components
        ///</summary>
        [Description("Constructor from xyzw components")]
        
        public DPoint4d
            (
            [Description("x component")] double ax,
            [Description("y component")] double ay,
            [Description("z component")] double az,
            [Description("w component")] double aw
            )
            {
            x = ax;
            y = ay;
            z = az;
            w = aw;
            }


        ///<summary>
        /// Interpolate between 2 points with interpolate.
        ///</summary>
        [Description("Fractional interpolation between points")]
        public void Interpolate
            (
            ref DPoint4d pointA,
            double f,
            ref DPoint4d pointB
            )
            {
            // The blend is done on all four homogeneous components, so the cartesian image does
            // not move linearly with f unless both weights match. Example: A=(0,0,0,1),
            // B=(2,0,0,2), f=0.5 gives (1,0,0,1.5), whose cartesian x is 0.667, not the cartesian
            // midpoint 0.5. f=0 reproduces pointA, f=1 reproduces pointB, and values outside 0..1
            // extrapolate. Each component reads only the matching components of the inputs before
            // writing, so this point may also be passed as pointA or pointB.
            double g = 1 - f;
            x = g * pointA.x + f * pointB.x;
            y = g * pointA.y + f * pointB.y;
            z = g * pointA.z + f * pointB.z;
            w = g * pointA.w + f * pointB.w;
            }

        ///<summary>
        /// Return max absolute component of this point.
        ///</summary>
        public
        double MaxAbs
            (
            )
            {
            // Keeps a running maximum that starts from |x|. Because a comparison with NaN is
            // false, a NaN in y, z or w is passed over, and only a NaN in x reaches the result.
            double abs = Math.Abs(x);
            double a;
            a = Math.Abs(y);
            if (a > abs) abs = a;
            a = Math.Abs(z);
            if (a > abs) abs = a;
            a = Math.Abs(w);
            if (a > abs) abs = a;
            return abs;
            }
        /// <summary>
        /// Returns the largest componentwise absolute difference, including w, with no
        /// normalization. Points that are equal projectively but scaled differently still differ:
        /// (1,1,1,1) against (2,2,2,2) gives 1.
        /// </summary>
        public
        double MaxAbsDiff
            (
            ref DPoint4d pointB
            )
            {
            double abs = Math.Abs(x - pointB.x);
            double a;
            a = Math.Abs(y - pointB.y);
            if (a > abs) abs = a;
            a = Math.Abs(z - pointB.z);
            if (a > abs) abs = a;
            a = Math.Abs(w - pointB.w);
            if (a > abs) abs = a;
            return abs;
            }
        /// <summary>
        /// Return the real distance between a pair of homogeneous points if both can be normalized.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool TryRealDistance
            (
            ref DPoint4d pointA,
            ref DPoint4d pointB,
            out double distance
            )
            {
            // Fast path for weights that are exactly 1, which skips both divisions. Any other
            // weight, even one within roundoff of 1, takes the normalizing path.
            if (pointA.w == 1.0 && pointB.w == 1.0)
                {
                double dx = pointA.x - pointB.x;
                double dy= pointA.y - pointB.y;
                double dz = pointA.z - pointB.z;
                distance = Math.Sqrt (dx * dx + dy * dy + dz * dz);
                return true;
                }
            // If either weight is zero, TryNormalize fails and the distance is reported as 0 with
            // false. Example: A=(2,0,0,2) and B=(0,0,6,2) normalize to (1,0,0) and (0,0,3), giving
            // sqrt(10).
            DPoint3d point0, point1;
            if (TryNormalize (ref pointA, out point0)
                && TryNormalize (ref pointB, out point1))
                {
                distance = point0.Distance (ref point1);
                return true;
                }
            distance = 0.0;
            return false;
            }
        ///<summary>
        /// Normalize a homogeneous point and two derivatives; return in cartesian coordinates.
        ///</summary>
        [Description("Normalize point and two derivatives.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool TryNormalize
            (
            ref DPoint4d homogeneousPoint, 
            ref DPoint4d homogeneousDerivative1, 
            ref DPoint4d homogeneousDerivative2, 
            [Description("Returned normalized point")]
            out DPoint3d cartesianPoint,
            out DVector3d cartesianDerivative1, 
            out DVector3d cartesianDerivative2
            )
            {
            // Quotient rule for X/w. With u = 1/w, u' = -w'/w^2 and u'' = -w''/w^2 - 2 u' w'/w,
            // so the second derivative is X''u + 2X'u' + Xu''. Here this4 = 2u' and this3 = u''.
            double divW      = homogeneousPoint.w;
            double divWprime = homogeneousDerivative1.w;
            double divW2prime= homogeneousDerivative2.w;

            // Exact tests only: when the weight is 1 and both weight derivatives are 0, the
            // cartesian values are just the xyz parts, so the quotient rule is skipped.
            if (divW == 1.0 && divWprime == 0.0 && divW2prime == 0.0)
                {
                cartesianPoint       = DPoint3d.FromRealPart (ref homogeneousPoint);
                cartesianDerivative1 = DVector3d.FromRealPart (ref homogeneousDerivative1);
                cartesianDerivative2 = DVector3d.FromRealPart (ref homogeneousDerivative2);
                return true;
                }

            double Winv, WinvPrime, this3, this4;
            bool status;
            // For a zero weight, the scale 1 is used so that every output is still assigned from
            // the raw xyz parts, and false tells the caller these are not true cartesian values.
            if (divW == 0.0)
                {
                Winv = 1.0;
                status = false;
                }
            else
                {
                Winv = 1.0 / divW;
                status = true;
                }

            // WinvPrime is the derivative of 1/w, -w'/w^2. The two combined factors are formed
            // once and reused for all three coordinates.
            double W2inv = Winv * Winv;
            WinvPrime        = - W2inv * (divWprime);
            this3            = - W2inv * divW2prime - WinvPrime * divWprime * 2.0 * Winv;
            this4            = WinvPrime * 2.0;

            cartesianPoint.x   = Winv * homogeneousPoint.x;
            cartesianPoint.y=  Winv * homogeneousPoint.y;
            cartesianPoint.z     = Winv * homogeneousPoint.z;

            // The first derivative of X/w is X'/w plus X times the derivative of 1/w. Example:
            // X=(2,0,0), w=2, X'=0, w'=1 gives point (1,0,0) and derivative x of -0.25*2 = -0.5.
            cartesianDerivative1.x  = WinvPrime * homogeneousPoint.x + Winv * homogeneousDerivative1.x;
            cartesianDerivative1.y  = WinvPrime * homogeneousPoint.y+  Winv * homogeneousDerivative1.y;
            cartesianDerivative1.z    = WinvPrime * homogeneousPoint.z + Winv * homogeneousDerivative1.z;

            // Each term matches one part of X''u + 2X'u' + Xu'', with the factor 2 already folded
            // into this4.
            cartesianDerivative2.x  = homogeneousDerivative2.x * Winv + this4 * homogeneousDerivative1.x + this3 * homogeneousPoint.x;
            cartesianDerivative2.y  = homogeneousDerivative2.y * Winv + this4 * homogeneousDerivative1.y + this3 * homogeneousPoint.y;
            cartesianDerivative2.z    = homogeneousDerivative2.z * Winv + this4 * homogeneousDerivative1.z + this3 * homogeneousPoint.z;

            // status is false only when the weight was zero. The outputs are filled either way.
            return status;
            }
        ///<summary>
        /// Normalize  a single homogeneous derivative.
        ///</summary>
        [Description("Normalize both point and derivative.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool TryNormalize
            (
            ref DPoint4d homogeneousPoint, 
            ref DPoint4d homogeneousDerivative1, 
            [Description("Returned normalized point")]
            out DPoint3d cartesianPoint, 
            out DVector3d cartesianDerivative1
            )
            {
            double divW      = homogeneousPoint.w;
            double divWderiv = homogeneousDerivative1.w;
            // Same exact-value shortcut as the two-derivative overload, restricted to the point
            // weight and its first derivative.
            if (divW == 1.0 && divWderiv == 0.0)
                {
                cartesianPoint = DPoint3d.FromRealPart (ref homogeneousPoint);
                cartesianDerivative1 = DVector3d.FromRealPart (ref homogeneousDerivative1);
                return true;
                }
            double Winv, WinvDeriv;
            bool status;
            // Zero weight again falls back to a scale of 1 and a false result, so callers must
            // check the return before using the outputs.
            if (divW == 0.0)
                {
                Winv = 1.0;
                status = false;
                }
            else
                {
                Winv = 1.0 / divW;
                status = true;
                }

            // Derivative of 1/w by the chain rule: -w'/w^2.
            WinvDeriv = - Winv * Winv * (divWderiv);

            cartesianPoint.x =       Winv * homogeneousPoint.x;
            cartesianPoint.y=        Winv * homogeneousPoint.y;
            cartesianPoint.z =       Winv * homogeneousPoint.z;

            // Quotient rule (X/w)' = X'/w - X w'/w^2, written as WinvDeriv*X + Winv*X'.
            cartesianDerivative1.x =  WinvDeriv * homogeneousPoint.x + Winv * homogeneousDerivative1.x;
            cartesianDerivative1.y =  WinvDeriv * homogeneousPoint.y + Winv * homogeneousDerivative1.y ;
            cartesianDerivative1.z =  WinvDeriv * homogeneousPoint.z + Winv * homogeneousDerivative1.z;

            return status;
            }
        // Lowest level normalization
        ///<summary>
        /// Divide through by w to get cartesian image.
        ///</summary>
        [Description("Divide through by w to get cartesian image.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool TryNormalize
            (
            ref DPoint4d homogeneousPoint,
            [Description("Returned normalized point")]
            out DPoint3d cartesianPoint
            )
            {
            double divW = homogeneousPoint.w;
            double Winv;
            bool status;
            // A weight of exactly 1 copies xyz without a division. Other weights near 1 are
            // divided normally.
            if (divW == 1.0)
                {
                cartesianPoint = DPoint3d.FromRealPart (ref homogeneousPoint);
                return true;
                }
            // At w = 0 the point is at infinity. The xyz direction is returned unscaled and the
            // result is false.
            if (divW == 0.0)
                {
                Winv = 1.0;
                status = false;
                }
            else
                {
                Winv = 1.0 / divW;
                status = true;
                }

            cartesianPoint.x = Winv * homogeneousPoint.x;
            cartesianPoint.y=  Winv * homogeneousPoint.y;
            cartesianPoint.z = Winv * homogeneousPoint.z;
            return status;
            }
        ///<summary>
        /// Form coefficient from plane
        ///</summary>
        [Description("Form coefficient for a plane equation")]
        public static DPoint4d FromPlane
            (
            ref DPlane3d plane
            )
            {
            // Coefficients (n, -n·origin) make DotProduct with a point (x,y,z,1) evaluate n·(p -
            // origin), a value scaled by the normal's length. Example: normal (0,0,1), origin
            // (0,0,5) gives (0,0,1,-5), and point (1,2,7,1) evaluates to 2.
            DPoint4d planeEquation = new DPoint4d
                (
                plane.mNormal.x, plane.mNormal.y, plane.mNormal.z,
            - (plane.mOrigin.z * plane.mNormal.z + plane.mOrigin.y * plane.mNormal.y + plane.mOrigin.x * plane.mNormal.x)
                );
            return planeEquation;
            }
        ///<summary>
        /// Return dot product of the two points as if they are 4 vectors.
        ///</summary>
        [Description("Dot product bewteen two DPoint4d")]
        public double DotProduct
            (
            ref DPoint4d pointB
            )
            {
            // Plain four-term sum with no normalization. Combined with FromPlane, the sign of the
            // result tells which side of the plane a weighted point lies on, because scaling the
            // point by a positive weight keeps the sign.
            return    pointB.w * w + 
                        pointB.z* z +
                        pointB.y* y +
                        pointB.x* x
                        ;
            }
        ///<summary>
        /// Scale all components of a point.
        ///</summary>
        [Description("Scale all components")]
        public void Scale
            (
            ref DPoint4d source,
            double scale
            )
            {
            // w is scaled along with xyz, so the cartesian image is unchanged for any nonzero
            // scale. A zero scale gives a point that cannot be normalized.
            x = source.x * scale;
            y = source.y * scale;
            z = source.z * scale;
            w = source.w * scale;
            }
        [Description("Scale all components in place")]
        public void Scale
            (
            double scale
            )
            {
            // In-place form of the two-argument Scale, with the same effect on the cartesian
            // image.
            this.x *= scale;
            this.y *= scale;
            this.z *= scale;
            this.w *= scale;
            }

        [Description("Scale all components")]
        public static DPoint4d
        FromScale
            (
            ref DPoint4d source,
            double scale
            )
            {
            // Returns a new struct rather than writing this one. Its values match Scale(ref
            // source, scale).
            DPoint4d result = new DPoint4d
                (
                source.x * scale,
                source.y * scale,
                source.z * scale,
                source.w * scale
                );
            return result;
            }
        ///<summary>
        /// Return the sum  scaleA * pointA + scaleB * pointB + scaleC * pointC + scaleD * pointD
        ///</summary>
        [Description("linear combination of points")]
        public void SumOf
            (
             ref DPoint4d pointA,
             double scaleA,
             ref DPoint4d pointB,
             double scaleB,
             ref DPoint4d pointC,
             double scaleC,
             ref DPoint4d pointD,
             double scaleD
            )
            {
            // The weights are not required to sum to 1 and w is combined like the other
            // components, so this is a homogeneous combination, as in basis-function evaluation.
            // Each component reads only matching input components, so this point may appear among
            // the inputs.
            x = scaleA * pointA.x + scaleB * pointB.x + scaleC * pointC.x + scaleD * pointD.x;
            y = scaleA * pointA.y + scaleB * pointB.y + scaleC * pointC.y + scaleD * pointD.y;
            z = scaleA * pointA.z + scaleB * pointB.z + scaleC * pointC.z + scaleD * pointD.z;
            w = scaleA * pointA.w + scaleB * pointB.w + scaleC * pointC.w + scaleD * pointD.w;
            }
        /// <summary>
        /// Three-term form of the same homogeneous combination.
        /// </summary>
        [Description("linear combination of points")]
        public void SumOf
            (
             ref DPoint4d pointA,
             double scaleA,
             ref DPoint4d pointB,
             double scaleB,
             ref DPoint4d pointC,
             double scaleC
            )
            {
            x = scaleA * pointA.x + scaleB * pointB.x + scaleC * pointC.x;
            y = scaleA * pointA.y + scaleB * pointB.y + scaleC * pointC.y;
            z = scaleA * pointA.z + scaleB * pointB.z + scaleC * pointC.z;
            w = scaleA * pointA.w + scaleB * pointB.w + scaleC * pointC.w;
            }
        /// <summary>
        /// Two-term form. With weights 1-f and f it matches Interpolate.
        /// </summary>
        [Description("linear combination of points")]
        public void SumOf
            (
             ref DPoint4d pointA,
             double scaleA,
             ref DPoint4d pointB,
             double scaleB
            )
            {
            x = scaleA * pointA.x + scaleB * pointB.x;
            y = scaleA * pointA.y + scaleB * pointB.y;
            z = scaleA * pointA.z + scaleB * pointB.z;
            w = scaleA * pointA.w + scaleB * pointB.w;
            }
        ///<summary>
        /// Reverse first count points in array.
        ///</summary>
        [Description("Reverse array elements in place")]
        public static
        void ReverseInPlace
            (
            DPoint4d[] points,   //!< [in,out] packed array of points.
            int count      //!< [in] number of points to interchange
            )
                {
                // Swaps from both ends toward the middle. Example: count 5 swaps indices 0 with 4
                // and 1 with 3, leaving 2 in place. A count of 0 or 1 makes high no larger than
                // low, so nothing moves, and a count beyond the array length throws
                // IndexOutOfRangeException at the first access.
                int high = count - 1;
                int low = 0;
                while (low < high)
                    {
                    DPoint4d xyz = points[low];
                    points[low] = points[high];
                    points[high] = xyz;
                    low++;
                    high--;
                    }
                }
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        [Description("Return the point as xml string ")]
        
        public override string ToString ()
            {
            // Writes all four raw components, unnormalized, as one comma-separated attribute of an
            // XML-style element.
            return string.Format ("<DPoint4d xyzw=\"{0},{1},{2},{3}\"/>", x, y, z, w);
            }
        /// <summary>
        /// Runs before the first use of the type and assigns Zero its all-zero value explicitly.
        /// </summary>
        static DPoint4d()
            {
            Zero = new DPoint4d(0.0,0.0,0.0,0.0);
            }

        }

    }
