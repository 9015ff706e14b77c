using System;
using System.Runtime.InteropServices;

namespace Bentley.Geometry
{
    /// <summary>
    /// An x,y pair of values.
    /// </summary>
    [Serializable()]
    public struct DPoint2d
    {
        /// <summary>
        /// x component
        /// </summary>
        public double x;
        /// <summary>
        /// y component
        /// </summary>
        public double y;
        #region Property accessors.




        /// <summary>
        /// Read-write property for x part.
        /// </summary>
        [System.ComponentModel.Description("x component")]
        public double X
        {
            get { return this.x; }
            set { this.x = value; }
        }

        /// <summary>
        /// Read-write property for y part.
        /// </summary>
        [System.ComponentModel.Description("y component")]
        public double Y
        {
            get { return this.y; }
            set { this.y = value; }
        }

        /// <summary>
        /// Read-write property for x part.  Duplicate just for VB.net access.
        /// </summary>
        [System.ComponentModel.Description("x component (redundant property for VB.net access)")]
        public double XX
        {
            get { return this.x; }
            set { this.x = value; }
        }

        /// <summary>
        /// Read-write property for y part.  Duplicate just for VB.net access.
        /// </summary>
        [System.ComponentModel.Description("y component (redundant property for VB.net access)")]
        public double YY
        {
            get { return this.y; }
            set { this.y = value; }
        }
        /// <summary>
        /// Read only property for vector magnitude.
        /// </summary>
        [System.ComponentModel.Description("magnitude of vector")]
        public double Magnitude
        {
            get
            {
                // Squares can overflow before the root is taken: a component larger than about
                // 1e154 in size makes the result infinity even when the true length fits in a
                // double.
                double dotAA = x * x + y * y;
                return Math.Sqrt(dotAA);
            }
        }
        /// <summary>
        /// Read only property for xy part magnitude.
        /// </summary>
        [System.ComponentModel.Description("magnitude of xy parts of vector")]
        public double MagnitudeXY
        {
            get
            {
                // Computes the same value as Magnitude, since a DPoint2d has only x and y.
                double dotAB = x * x + y * y;
                return Math.Sqrt(dotAB);
            }
        }
        /// <summary>
        /// Read only property for vector squared magnitude.
        /// </summary>
        [System.ComponentModel.Description("squared magnitude of vector")]
        public double MagnitudeSquared
        {
            get
            {
                // No root is taken, so this is the cheaper choice when comparing lengths. Example:
                // (3,4) gives 25.
                return (x * x + y * y);
            }
        }
        /// <summary>
        /// Read-only property for squared magnitude of xy part.
        /// </summary>
        [System.ComponentModel.Description("squared magnitude of xy parts of vector")]
        public double MagnitudeSquaredXY
        {
            get
            {
                // Computes the same value as MagnitudeSquared.
                double dotAA = x * x + y * y;
                return (dotAA);
            }
        }

        #endregion // Property accessors.

        /// <summary>
        /// Read-only constant for DPoint2d (0,0,0)
        /// </summary>
        [System.ComponentModel.Description("Read-only constant for DPoint2d (0,0,0)")]
        static public DPoint2d Zero = new DPoint2d(0.0, 0.0);
        /// <summary>
        /// Read-only constant for DPoint2d (1,0,0) 
        /// </summary>
        [System.ComponentModel.Description("Read-only constant for DPoint2d (1,0,0)")]
        static public DPoint2d UnitX = new DPoint2d(1.0, 0.0);
        /// <summary>
        /// Read-only constant for DPoint2d (0,1,0)
        /// </summary>
        [System.ComponentModel.Description("Read-only constant for DPoint2d (0,1,0)")]
        static public DPoint2d UnitY = new DPoint2d(0.0, 1.0);
        #region Constructors.

        /// <summary>
        /// Constructor.   Initialize from the xyz components of a DVector3d.  
        /// </summary>
        [System.ComponentModel.Description("Copy xyz from DVector3d.")]
        public DPoint2d
        (
        [System.ComponentModel.Description("Source vector.")]
        ref DVector3d Source
        )
        {
            // The z component of the source is dropped; nothing is projected or checked.
            this.x = Source.x;
            this.y = Source.y;
            return;

        }

        /// <summary>
        /// Constructor, copying from a DVector2d.
        /// </summary>
        [System.ComponentModel.Description("Copy xyz from DVector2d.")]
        public DPoint2d
        (
        [System.ComponentModel.Description ("Source vector")]
        ref DVector2d Source)
        {
            this.x = Source.x;
            this.y = Source.y;
        }


        /// <summary>
        /// Copy constructor from a DPoint3d.
        /// </summary>
        [System.ComponentModel.Description("Copy from DPoint3d.")]
        public DPoint2d
        (
        [System.ComponentModel.Description ("Source point")]
        ref DPoint3d Source)
        {
            // Only the xy part is kept; z is discarded.
            this.x = Source.x;
            this.y = Source.y;
        }
        /// <summary>
        /// Constructor from immediate x,y
        /// </summary>
        [System.ComponentModel.Description ("Constructor from immediate x,y")]
        public DPoint2d
        (
        [System.ComponentModel.Description ("x part")]
        double ax,
        [System.ComponentModel.Description ("y part")]
        double ay
        )
        {
            this.x = ax; this.y = ay;
        }

         /// <summary>
         /// Return String representation
         /// </summary>
        [System.ComponentModel.Description("Return String representation")]
        public override string ToString()
        {
            // x and y are formatted with the default ToString, so the decimal separator follows
            // the current culture.
            return string.Format ("<DPoint2d xy=\"{0},{1}\"/>", x.ToString (), y.ToString());
        }
        /// <summary>
        /// Set a single component identified by cylic index (0,1,2 = x,y,z).
        /// </summary>
        [System.ComponentModel.Description("Set a single component identified by cylic index (0,1,2 = x,y,z).")]
        public void SetComponent
        (
        [System.ComponentModel.Description ("new value")]
        double a,
        [System.ComponentModel.Description ("index")]
        int index
        )
        {
            // Any index that Geometry.Cyclic2dAxis does not map to 0 writes y. No index is
            // rejected here.
            if (Geometry.Cyclic2dAxis (index) == 0)
                x = a;
            else
                y = a;
        }

        /// <summary>
        /// Return a single component identified by cyclic index (0,1,2 = x,y,z).
        /// </summary>
        [System.ComponentModel.Description("Get a component by index.   Out of range index is interpretted cylclically.")]
        public double GetComponent
        (
        [System.ComponentModel.Description ("Component index.  x,y are 0,1")]
        int index
        )
        {                        
            // Mirrors SetComponent: an index mapped to 0 reads x, and every other index reads y.
            return Geometry.Cyclic2dAxis (index) == 0 ? x : y;
        }


        /// <summary>
        /// Property reader for a component identified by cyclic index (0,1,2 = x,y,z)
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Component")]
        [System.ComponentModel.Description("Property reader for a component by index.")]
        public double this[
        [System.ComponentModel.Description ("Component index.")]
        int i]
        {
            // The indexer only forwards to GetComponent and SetComponent, so it shares their
            // cyclic index rule.
            get { return GetComponent(i); }
            set { SetComponent (value, i); }
        }
        #endregion // Constructors.



        #region Init.
        /// <summary>
        /// Initialize from given DPoint2d.
        /// </summary>
        [System.ComponentModel.Description("Copy from a DPoint2d")]
        public void Init
        (
        [System.ComponentModel.Description ("Point to copy")]
        ref DPoint2d Source
        )
        {
            this.x = Source.x;
            this.y = Source.y;
        }
        /// <summary>
        /// Initialize from given DVector2d.
        /// </summary>
        [System.ComponentModel.Description("Copy from a DVector2d")]
        public void Init
        (
        [System.ComponentModel.Description ("Vector to copy")]
        ref DVector2d Source
        )
        {
            this.x = Source.x;
            this.y = Source.y;
        }
        /// <summary>
        /// Initialize from given DPoint3d.
        /// </summary>
        [System.ComponentModel.Description("Copy from a DPoint3d")]
        public void Init
        (
        [System.ComponentModel.Description ("Source DPoint3d")]
        ref DPoint3d Source
        )
        {
            this.x = Source.x;
            this.y = Source.y;
        }
        /// <summary>
        /// Initialize from given DVector3d.
        /// </summary>
        [System.ComponentModel.Description("Copy from a DVector3d")]
        public void Init
        (
        [System.ComponentModel.Description ("Source DVector3d")]
        ref DVector3d Source
        )
        {
            this.x = Source.x;
            this.y = Source.y;
        }
        /// <summary>
        /// Initialize from immediate xyz value.
        /// </summary>
        [System.ComponentModel.Description("Initialize from immediate x,y values at z=0.")]
        public void Init
        (
        [System.ComponentModel.Description ("x coordinate")]
        double ax,
        [System.ComponentModel.Description ("y coordinate")]
        double ay
        )
        {
            this.x = ax;
            this.y = ay;
        }

        /// <summary>
        /// Constructor from polar coordinates at z=0.
        /// </summary>
        [System.ComponentModel.Description("Initialize from polar radius and angle at z=0.")]
        public void InitPolar
        (
        [System.ComponentModel.Description ("Radius")]
        double R,
        [System.ComponentModel.Description ("Angle")]
        Angle Theta
        )
        {
            // Example: R = 2 at 90 degrees gives about (0,2), where x may be a tiny rounding value
            // instead of exact zero. A negative R places the point on the opposite side of the
            // origin.
            this.x = Theta.Cos * R;
            this.y = Theta.Sin * R;
        }

        #endregion

        #region From xyz.
        /// <summary>
        /// Constructor from immediate x,y,z,w.
        /// </summary>
        [System.ComponentModel.Description("Return a (newly constructed) DPoint2d from immedate xyz (ignores weight part of source)")]
        static public DPoint2d FromRealPart
        (
        [System.ComponentModel.Description ("Source coordinates")]
        ref DPoint4d source
        )
        {
            // Only x and y are copied; w is not divided out. Example: a source with x = 2, y = 4
            // and w = 2 gives (2,4), not (1,2).
            DPoint2d v;
            v.x = source.x;
            v.y = source.y;
            return v;
        }
        /// <summary>
        /// Constructor from immediate xyz
        /// </summary>
        [System.ComponentModel.Description("Return a (newly constructed) DPoint2d from immedate xy.")]
        static public DPoint2d FromXY
        (
[System.ComponentModel.Description        ("x value")]
        double x,
[System.ComponentModel.Description        ("y value")]
        double y
        )
        {
            DPoint2d v;
            v.x = x;
            v.y = y;

            return v;
        }

        /// <summary>
        /// Constructor from polar coordinates at z=0.
        /// </summary>
        [System.ComponentModel.Description("Return a (newly constructed) DPoint2d from polar radius and angle at z=0.")]
        static public DPoint2d FromPolar
        (
        [System.ComponentModel.Description ("Radius")]
        double R,
        [System.ComponentModel.Description ("Angle")]
        Angle Theta
        )
        {
            DPoint2d v;
            // Same polar rule as InitPolar, returned as a new value instead of overwriting the
            // instance.
            v.x = Theta.Cos * R;
            v.y = Theta.Sin * R;
            return v;
        }
        #endregion // From xyz.

        #region In-place Add
        /// <summary>
        /// Add a vector to the instance vector.
        /// </summary>
        [System.ComponentModel.Description("Inplace vector addition.")]
        public void AddInPlace
        (
        [System.ComponentModel.Description ("Vector to add")]
        ref DVector3d Vector
        )
        {
            // Only x and y of the 3d vector are added; its z part is ignored.
            this.x = Vector.x + this.x;
            this.y = Vector.y + this.y;
        }

        /// <summary>
        /// Add a vector to the instance vector.
        /// </summary>
        [System.ComponentModel.Description("Inplace vector addition.")]
        public void AddInPlace
        (
        [System.ComponentModel.Description ("Vector to add")]
        ref DVector2d Vector
        )
        {
            this.x = Vector.x + this.x;
            this.y = Vector.y + this.y;
        }
        #endregion

        #region In-place subtract


        /// <summary>
        /// Subtract one vector from the instance.
        /// </summary>
        [System.ComponentModel.Description("Inplace vector subtraction.")]
        public void SubtractInPlace
        (
        [System.ComponentModel.Description ("Vector to subtract")]
        ref DVector3d Vector2
        )
        {
            // The z part of the vector is ignored.
            this.x -= Vector2.x;
            this.y -= Vector2.y;
        }

        /// <summary>
        /// Subtract one vector from the instance.
        /// </summary>
        [System.ComponentModel.Description("Inplace vector subtraction.")]
        public void SubtractInPlace
        (
        [System.ComponentModel.Description ("Vector to subtract")]
        ref DVector2d Vector2
        )
        {
            this.x -= Vector2.x;
            this.y -= Vector2.y;
        }
        #endregion

        #region Inplace scaling.

            /// <summary>
            /// Scale the instance point "in place" by modifying its coordinates.
            /// </summary>
        [System.ComponentModel.Description("Inplace scaling")]
            public void ScaleInPlace
            (
            [System.ComponentModel.Description ("scale factor")]
            double scale
            )
            {
                // A scale of zero collapses the point to the origin, and a negative scale reflects
                // it through the origin.
                this.x = this.x * scale;
                this.y = this.y * scale;
            }
        #endregion

        #region Sum-of-scaled-vectors computation (returned in place).
        /// <summary>
        /// Computes a = O + (s1 * V1) + (s2 * V2) + (s3 * V3).  Replaces contents of the instance DPoint2d.
        /// </summary>
        [System.ComponentModel.Description("Sum an origin and 3 scaled vectors.  Place result in instance.")]
        public void SumOf
            (
        [System.ComponentModel.Description ("Origin of sum")]
        ref DPoint2d Origin,
        [System.ComponentModel.Description ("First vector to be scaled and added.")]
        ref DVector3d Vector1,
        [System.ComponentModel.Description ("First scale factor.")]
        double scale1,
        [System.ComponentModel.Description ("Second vector to be scaled and added.")]
        ref DVector3d Vector2,
        [System.ComponentModel.Description ("Second scale factor.")]
        double scale2, 
        [System.ComponentModel.Description ("Third vector to be scaled and added.")]
        ref DVector3d Vector3,
        [System.ComponentModel.Description ("Third scale factor")]
        double scale3
            )
        {
            // Each line reads only the components of its own axis, so the instance may also be
            // passed as Origin. Writing x does not disturb the y sum.
            this.x = Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3 + Origin.x;
            this.y = Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3 + Origin.y;
        }

        /// <summary>
        /// Computes a = O + (s1 * V1) + (s2 * V2).  Replaces contents of the instance DPoint2d.
        /// </summary>
        [System.ComponentModel.Description("Sum an origin and 2 scaled vectors.  Place result in instance.")]
        public void SumOf
                (
        [System.ComponentModel.Description ("Origin of sum")]
        ref DPoint2d Origin,
        [System.ComponentModel.Description ("First vector to be scaled and added.")]
        ref DVector3d Vector1,
        [System.ComponentModel.Description ("First scale factor.")]
        double scale1,
        [System.ComponentModel.Description ("Second vector to be scaled and added.")]
        ref DVector3d Vector2,
        [System.ComponentModel.Description ("Second scale factor.")]
        double scale2
                )
        {
            this.x = Vector1.x * scale1 + Vector2.x * scale2 + Origin.x;
            this.y = Vector1.y * scale1 + Vector2.y * scale2 + Origin.y;
        }
        /// <summary>
        /// Form a = O + (s * V1)   Replaces contents of the instance DPoint2d.
        /// </summary>
        [System.ComponentModel.Description("Sum an origin and scaled vector.  Place result in instance.")]
        public void SumOf
            (
        [System.ComponentModel.Description ("Origin of sum")]
        ref DPoint2d Origin,
        [System.ComponentModel.Description ("Vector to be scaled and added.")]
        ref DVector3d Vector,
        [System.ComponentModel.Description ("Scale factor.")]
        double scale
            )
        {
            this.x = Vector.x * scale + Origin.x;
            this.y = Vector.y * scale + Origin.y;
        }

        /// <summary>
        /// Compute a = O + V1.    Replaces contents of the instance DPoint2d.
        /// </summary>
        [System.ComponentModel.Description("Add an origin and vector.  Result overwrites the instance.")]
        public void SumOf
        (
        [System.ComponentModel.Description ("Origin for sum")]
        ref DPoint2d Origin,
        [System.ComponentModel.Description ("Vector to add")]
        ref DVector3d Vector
        )
        {
            this.x = Origin.x + Vector.x;
            this.y = Origin.y + Vector.y;
        }
        #endregion // Sum-of-scaled-vectors computation.

        #region Sum-of-scaled-vectors computation (returned in place, DVector2d).

        /// <summary>
        /// Computes a = O + (s1 * V1) + (s2 * V2) + (s3 * V3).  Replaces contents of the instance DPoint2d.
        /// </summary>
        [System.ComponentModel.Description("Sum an origin and 3 scaled vectors.  Place result in instance.")]
        public void SumOf
            (
        [System.ComponentModel.Description ("Origin of sum")]
        ref DPoint2d Origin,
        [System.ComponentModel.Description ("First vector to be scaled and added.")]
        ref DVector2d Vector1, 
        [System.ComponentModel.Description ("First scale factor.")]
        double scale1,
        [System.ComponentModel.Description ("Second vector to be scaled and added.")]
        ref DVector2d Vector2,
        [System.ComponentModel.Description ("Second scale factor.")]
        double scale2, 
        [System.ComponentModel.Description ("Third vector to be scaled and added.")]
        ref DVector2d Vector3,
        [System.ComponentModel.Description ("Third scale factor")]
        double scale3
            )
        {
            this.x = Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3 + Origin.x;
            this.y = Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3 + Origin.y;
        }


        /// <summary>
        /// Computes a = O + (s1 * V1) + (s2 * V2).  Replaces contents of the instance DPoint2d.
        /// </summary>
        [System.ComponentModel.Description("Sum an origin and 2 scaled vectors.  Place result in instance.")]
        public void SumOf
                (
        [System.ComponentModel.Description ("Origin of sum")]
        ref DPoint2d Origin,
        [System.ComponentModel.Description ("First vector to be scaled and added.")]
        ref DVector2d Vector1,
        [System.ComponentModel.Description ("First scale factor.")]
        double scale1,
        [System.ComponentModel.Description ("Second vector to be scaled and added.")]
        ref DVector2d Vector2,
        [System.ComponentModel.Description ("Second scale factor.")]
        double scale2
                )
        {
            this.x = Vector1.x * scale1 + Vector2.x * scale2 + Origin.x;
            this.y = Vector1.y * scale1 + Vector2.y * scale2 + Origin.y;
        }
        /// <summary>
        /// Form a = O + (s * V1)   Replaces contents of the instance DPoint2d.
        /// </summary>
        [System.ComponentModel.Description("Sum an origin and scaled vector.  Place result in instance.")]
        public void SumOf
            (
        [System.ComponentModel.Description ("Origin of sum")]
        ref DPoint2d Origin,
        [System.ComponentModel.Description ("Vector to be scaled and added.")]
        ref DVector2d Vector,
        [System.ComponentModel.Description ("Scale factor.")]
        double scale
            )
        {
            this.x = Vector.x * scale + Origin.x;
            this.y = Vector.y * scale + Origin.y;
        }
        /// <summary>
        /// Compute a = O + V1.    Replaces contents of the instance DPoint2d.
        /// </summary>
        [System.ComponentModel.Description("Add an origin and vector.  Result overwrites the instance.")]
        public void SumOf
        (
        [System.ComponentModel.Description ("Origin for sum")]
        ref DPoint2d Origin,
        [System.ComponentModel.Description ("Vector to add")]
        ref DVector2d Vector
        )
        {
            this.x = Origin.x + Vector.x;
            this.y = Origin.y + Vector.y;
        }

        #endregion

        #region Sum-of-scaled-vectors computation (returned in place).
        /// <summary>
        /// Computes a = (s1 * V1) + (s2 * V2) + (s3 * V3).  Replaces contents of the instance DPoint2d.
        /// </summary>
        [System.ComponentModel.Description("Replace contents by sum of scaled DPoint2d's")]
        public void SumOf
        (
        [System.ComponentModel.Description ("First vector")]
        ref DPoint2d Vector1,
        [System.ComponentModel.Description ("scale factor for first vector")]
        double scale1,
        [System.ComponentModel.Description ("Second vector")]
        ref DPoint2d Vector2,
        [System.ComponentModel.Description ("scale factor for second vector")]
        double scale2,
        [System.ComponentModel.Description ("Third vector")]
        ref DPoint2d Vector3,
        [System.ComponentModel.Description ("scale factor for third vector")]
        double scale3
        )
        {
            // No origin term is added. The scales act as weights, and they reproduce an affine
            // combination only when they sum to 1.
            this.x = Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3;
            this.y = Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3;
        }
        /// <summary>
        /// Computes a = (s1 * V1) + (s2 * V2).  Replaces contents of the instance DPoint2d.
        /// </summary>
        [System.ComponentModel.Description("Replace contents by sum of scaled DPoint2d's")]
        public void SumOf
        (
        [System.ComponentModel.Description ("First vector")]
        ref DPoint2d Vector1,
        [System.ComponentModel.Description ("scale factor for first vector")]
        double scale1,
        [System.ComponentModel.Description ("Second vector")]
        ref DPoint2d Vector2,
        [System.ComponentModel.Description ("scale factor for second vector")]
        double scale2
        )
        {
            this.x = Vector1.x * scale1 + Vector2.x * scale2;
            this.y = Vector1.y * scale1 + Vector2.y * scale2;
        }

        #endregion

        #region Sum-of-scaled-vectors computation (returned as function value).
        /// <summary>
        /// Computes a = O + (s1 * V1) + (s2 * V2) + (s3 * V3).  Return result as static function value.
        /// </summary>
        [System.ComponentModel.Description("Sum an origin and 2 scaled vectors.  Return result as function value.")]
        static public DPoint2d FromSumOf
            (
        [System.ComponentModel.Description ("Origin of sum")]
        ref DPoint2d Origin,
        [System.ComponentModel.Description ("First vector to be scaled and added.")]
        ref DVector3d Vector1,
        [System.ComponentModel.Description ("First scale factor.")]
        double scale1,
        [System.ComponentModel.Description ("Second vector to be scaled and added.")]
        ref DVector3d Vector2,
        [System.ComponentModel.Description ("Second scale factor.")]
        double scale2, 
        [System.ComponentModel.Description ("Third vector to be scaled and added.")]
        ref DVector3d Vector3,
        [System.ComponentModel.Description ("Third scale factor")]
        double scale3
        )
        {
            DPoint2d result;
            // Same arithmetic as the in-place SumOf, but it returns a new value and leaves no
            // instance modified.
            result.x = Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3 + Origin.x;
            result.y = Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3 + Origin.y;
            return result;
        }
        /// <summary>
        /// Computes a = O + (s1 * V1) + (s2 * V2).   Return result as static function value.
        /// </summary>
        [System.ComponentModel.Description("Sum an origin and 2 scaled vectors.  Return result as function value.")]
        static public DPoint2d FromSumOf
                (
        [System.ComponentModel.Description ("Origin of sum")]
        ref DPoint2d Origin,
        [System.ComponentModel.Description ("First vector to be scaled and added.")]
        ref DVector3d Vector1,
        [System.ComponentModel.Description ("First scale factor.")]
        double scale1,
        [System.ComponentModel.Description ("Second vector to be scaled and added.")]
        ref DVector3d Vector2,
        [System.ComponentModel.Description ("Second scale factor.")]
        double scale2
                )
        {
            DPoint2d result;
            result.x = Vector1.x * scale1 + Vector2.x * scale2 + Origin.x;
            result.y = Vector1.y * scale1 + Vector2.y * scale2 + Origin.y;
            return result;
        }
        /// <summary>
        /// Form a = O + (s * V1)   Return result as static function value.
        /// </summary>
        [System.ComponentModel.Description("Sum an origin and scaled vector.  Return result as static function value.")]
        static public DPoint2d FromSumOf
            (
        [System.ComponentModel.Description ("Origin of sum")]
        ref DPoint2d Origin,
        [System.ComponentModel.Description ("Vector to be scaled and added.")]
        ref DVector3d Vector,
        [System.ComponentModel.Description ("Scale factor.")]
        double scale
            )
        {
            DPoint2d result;
            result.x = Vector.x * scale + Origin.x;
            result.y = Vector.y * scale + Origin.y;
            return result;
        }

        /// <summary>
        /// Computes a = O + V1.   Return result as static function value. 
        /// </summary>
        [System.ComponentModel.Description("Add an origin and vector.  Sum returned as static function value.")]
        static public DPoint2d FromSumOf
        (
        [System.ComponentModel.Description ("Origin for sum")]
        ref DPoint2d Origin, 
        [System.ComponentModel.Description ("Vector to add")]
        ref DVector3d Vector
        )
        {
            DPoint2d result;
            result.x = Origin.x + Vector.x;
            result.y = Origin.y + Vector.y;
            return result;
        }


        #endregion

        #region Sum-of-scaled-vectors computation (returned as function value).
        /// <summary>
        /// Computes a = O + (s1 * V1) + (s2 * V2) + (s3 * V3).  Return result as function value.
        /// </summary>
        [System.ComponentModel.Description("Sum an origin and 2 scaled vectors.  Return result as function value.")]
        static public DPoint2d FromSumOf
            (
        [System.ComponentModel.Description ("Origin of sum")]
        ref DPoint2d Origin,
        [System.ComponentModel.Description ("First vector to be scaled and added.")]
        ref DVector2d Vector1,
        [System.ComponentModel.Description ("First scale factor.")]
        double scale1,
        [System.ComponentModel.Description ("Second vector to be scaled and added.")]
        ref DVector2d Vector2,
        [System.ComponentModel.Description ("Second scale factor.")]
        double scale2, 
        [System.ComponentModel.Description ("Third vector to be scaled and added.")]
        ref DVector2d Vector3,
        [System.ComponentModel.Description ("Third scale factor")]
        double scale3
        )
        {
            DPoint2d result;
            result.x = Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3 + Origin.x;
            result.y = Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3 + Origin.y;
            return result;
        }
        /// <summary>
        /// Computes a = O + (s1 * V1) + (s2 * V2).   Return result as static function value.
        /// </summary>
        [System.ComponentModel.Description("Sum an origin and 2 scaled vectors.  Return result as function value.")]
        static public DPoint2d FromSumOf
                (
        [System.ComponentModel.Description ("Origin of sum")]
        ref DPoint2d Origin,
        [System.ComponentModel.Description ("First vector to be scaled and added.")]
        ref DVector2d Vector1,
        [System.ComponentModel.Description ("First scale factor.")]
        double scale1,
        [System.ComponentModel.Description ("Second vector to be scaled and added.")]
        ref DVector2d Vector2,
        [System.ComponentModel.Description ("Second scale factor.")]
        double scale2
                )
        {
            DPoint2d result;
            result.x = Vector1.x * scale1 + Vector2.x * scale2 + Origin.x;
            result.y = Vector1.y * scale1 + Vector2.y * scale2 + Origin.y;
            return result;
        }
        /// <summary>
        /// Form a = O + (s * V1)   Return result as static function value.
        /// </summary>
        [System.ComponentModel.Description("Sum an origin and scaled vector.  Return result as static function value.")]
        static public DPoint2d FromSumOf
            (
        [System.ComponentModel.Description ("Origin of sum")]
        ref DPoint2d Origin,
        [System.ComponentModel.Description ("Vector to be scaled and added.")]
        ref DVector2d Vector,
        [System.ComponentModel.Description ("Scale factor.")]
        double scale
            )
        {
            DPoint2d result;
            result.x = Vector.x * scale + Origin.x;
            result.y = Vector.y * scale + Origin.y;
            return result;
        }

        /// <summary>
        /// Computes a = O + V1.   Return result as static function value. 
        /// </summary>
        [System.ComponentModel.Description("Add an origin and vector.  Sum returned as static function value.")]
        static public DPoint2d FromSumOf
        (
        [System.ComponentModel.Description ("Origin for sum")]
        ref DPoint2d Origin,
        [System.ComponentModel.Description ("Vector to add")]
        ref DVector2d Vector
        )
        {
            DPoint2d result;
            result.x = Origin.x + Vector.x;
            result.y = Origin.y + Vector.y;
            return result;
        }

        #endregion

        #region Sum-of-scaled-subsets computation (returned as function value).
            /// <summary>
            /// Returns sum of a subset of an array of scaled DPoint2d's.
            /// <list>
            /// <item>Terminates when count is exhausted.</item>
            /// <item><paramref name="valueIndex0"/> + count - 1 must not exceed values.length - 1.</item>
            /// <item><paramref name="scaleIndex0"/> + count - 1 must not exceed scales.length - 1.</item>
            /// </list>
            /// </summary>
        [System.ComponentModel.Description("Return sum of a subset of an array of scaled DPoint2d's")]
            static public DPoint2d FromSumOf
            (
            DPoint2d[] values,
            int valueIndex0,
            double[] scales,
            int scaleIndex0,
            int count

            )
            {
                // Adds from the last paired entry back to the first, so values[valueIndex0 + count
                // - 1] and scales[scaleIndex0 + count - 1] are read first. Indices are not checked
                // here; a range that runs past either array end throws IndexOutOfRangeException
                // from the array access.
                int scaleIndex, vecIndex;
                DPoint2d result = DPoint2d.Zero;
                // A count of zero or less skips the loop and returns Zero, so an empty subset sums
                // to (0,0).
                if (0 < count)
                {
                    // Example: valueIndex0 = 2, scaleIndex0 = 0, count = 3 pairs values[2..4] with
                    // scales[0..2], and vecIndex starts at 4 while scaleIndex starts at 2.
                    vecIndex = valueIndex0 + count - 1;
                    scaleIndex = scaleIndex0 + count - 1;
                    do
                    {
                        result.x += values[vecIndex].x * scales[scaleIndex];
                        result.y += values[vecIndex].y * scales[scaleIndex];
                        --vecIndex;
                        --scaleIndex;
                    }
                    while (--count > 0);
                }
                return result;
            }

            /// <summary>
            /// Returns sum of an array of scaled DPoint2d's.
            /// <list>
            /// <item>Sum includes all points and scales.</item>
            /// </list>
            /// </summary>
        [System.ComponentModel.Description("Return sum of an array of scaled DPoint2d's")]
            static public DPoint2d FromSumOf
            (
            DPoint2d[] values,
            double[] scales
            )
            {
                int vecIndex;
                int count;
                DPoint2d result = DPoint2d.Zero;
                vecIndex = 0;
                // The loop length comes only from values, so scales must hold at least
                // values.Length entries. Extra scales are ignored, and an empty values array
                // returns Zero.
                count = values.Length;
                if (0 < count)
                {
                do
                    {
                        // Both arrays share one index, so the i-th scale always weights the i-th
                        // point.
                        result.x += values[vecIndex].x * scales[vecIndex];
                        result.y += values[vecIndex].y * scales[vecIndex];
                        ++vecIndex;
                    }
                    while (vecIndex < count);
                }
                return result;
            }



            /// <summary>
            /// Computes a = (s1 * V1) + (s2 * V2) + (s3 * V3).  Returns result as function value.
            /// </summary>
        [System.ComponentModel.Description("Return sum of DPoint2d's by value.")]
            static public DPoint2d FromSumOf
            (
            [System.ComponentModel.Description ("First vector")]
            ref DPoint2d Vector1,
            [System.ComponentModel.Description ("scale factor for first vector")]
            double scale1,
            [System.ComponentModel.Description ("Second vector")]
            ref DPoint2d Vector2,
            [System.ComponentModel.Description ("scale factor for second vector")]
            double scale2,
            [System.ComponentModel.Description ("Third vector")]
            ref DPoint2d Vector3,
            [System.ComponentModel.Description ("scale factor for third vector")]
            double scale3
            )
            {
                DPoint2d result;
                // With scales summing to 1 this is an affine combination of the three points.
                // Example: weights 1/3 each give the centroid.
                result.x = Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3;
                result.y = Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3;
                return result;
            }
            /// <summary>
            /// Computes a = (s1 * V1) + (s2 * V2).  Returns result as function value.
            /// </summary>
        [System.ComponentModel.Description("Return a sum of scaled DPoint2d's by value")]
            static public DPoint2d FromSumOf
            (
            [System.ComponentModel.Description ("First vector")]
            ref DPoint2d Vector1,
            [System.ComponentModel.Description ("scale factor for first vector")]
            double scale1,
            [System.ComponentModel.Description ("Second vector")]
            ref DPoint2d Vector2,
            [System.ComponentModel.Description ("scale factor for second vector")]
            double scale2
            )
            {
                DPoint2d result;
                // Example: weights 0.5 and 0.5 give the midpoint of the two points.
                result.x = Vector1.x * scale1 + Vector2.x * scale2;
                result.y = Vector1.y * scale1 + Vector2.y * scale2;
            return result;
            }
        #endregion

        #region Abs value computations.

        /// <summary>
        /// Returns the magnitude and index of the coordinate part with the largest absolute value
        /// </summary>

        [System.ComponentModel.Description("Return the largest absolute value from the x,y,z parts.")]
        public double MaxAbs
        (
        [System.ComponentModel.Description ("Index of largest absolute value")]
        out int index
        )
        {
            // The strict > means a tie keeps index 0, so (3,-3) returns 3 with index 0. If y is
            // NaN the test is false and x wins; if x is NaN, NaN is returned.
            index = 0;
            double maxAbs = Math.Abs(x);
            if (Math.Abs(y) > maxAbs)
            {
                maxAbs = Math.Abs(y);
                index = 1;
            }
            return maxAbs;
        }

        /// <summary>
        /// Returns the largest absolute value from the coordinate parts
        /// </summary>
        [System.ComponentModel.Description("Return the largest absolute value from the x,y,z parts.")]
        public double MaxAbs ()
        {
            // Same tie and NaN rule as the overload above, without reporting which axis won.
            double maxAbs = Math.Abs(x);
            if (Math.Abs(y) > maxAbs)
            {
                maxAbs = Math.Abs(y);
            }
            return maxAbs;
        }
        #endregion

        #region Difference tests.
        /// <summary>
        /// Returns the largest absolute value between corresponding coordinate parts of two DPoint2d's
        /// </summary>
        [System.ComponentModel.Description("return the largest absolute value of x,y,z difference between this and another DPoint2d.")]
        public double MaxAbsDiff
        (
        [System.ComponentModel.Description ("Target for difference calculation")]
        ref DPoint2d Target
        )
        {
            // Starting from 0.0 keeps the result non-negative. Example: this (1,5) and Target
            // (4,3) give differences 3 and 2, so the result is 3.
            double maxAbs = 0.0;
            Geometry.UpdateMax(ref maxAbs, Math.Abs(Target.x - x));
            Geometry.UpdateMax(ref maxAbs, Math.Abs(Target.y - y));
            return maxAbs;
        }

        /// <summary>
        /// Returns true if instance is within specified tolerance of a target.
        /// </summary>
        /// <param name="Target">The DPoint2d to compare.</param>
        /// <param name="tolerance">The per-axis tolerance.</param>
        /// <returns>True if all parts are within the tolerance of the corresponding part.</returns>
        [System.ComponentModel.Description("Test if all x,y,z parts are within a tolerance.")]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool IsEqual
        (
        [System.ComponentModel.Description ("DPoint2d to compare")]
        ref DPoint2d Target, 
        [System.ComponentModel.Description ("per-axis tolerance")]
        double tolerance
        )
        {
            // The bound is inclusive, so a difference exactly equal to tolerance still counts as
            // equal. A negative tolerance always returns false, and a NaN in either point makes
            // its comparison false.
            return Math.Abs(x - Target.x) <= tolerance
                && Math.Abs(y - Target.y) <= tolerance;
        }


        /// <summary>
        /// Exact floating point equality test
        /// </summary>
        [System.ComponentModel.Description("Exact floating point equality test.")]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool IsEqual
        (
        [System.ComponentModel.Description ("DPoint2d to compare")]
        ref DPoint2d Vector2
        )
        {
            // Uses IEEE equality: 0.0 and -0.0 compare equal, and a point holding NaN is never
            // equal to anything, including itself.
            return x == Vector2.x
                && y == Vector2.y;
        }
        #endregion
        #region Distance functions.

        /// <summary>
        /// Return the affine distance from a this point to a target point.
        /// </summary>
        [System.ComponentModel.Description("Distance to a target DPoint2d")]
        public double Distance
        (
        [System.ComponentModel.Description ("Target")]
        ref DPoint2d Target
        )
        {
            double dy = Target.y - y;
            double dx = Target.x - x;
            // Example: from (1,1) to (4,5), dx = 3 and dy = 4, so the distance is 5.
            return Math.Sqrt(dy * dy + dx * dx);
        }
        /// <summary>
        /// Return the affine distance squared from a this point to a target point.
        /// </summary>
        [System.ComponentModel.Description("Squared distance to a target DPoint2d")]
        public double DistanceSquared
        (
        [System.ComponentModel.Description ("Target")]
        ref DPoint2d Target
        )
        {
            double dy = Target.y - y;
            double dx = Target.x - x;
            // The same sum of squares as Distance without the root. It keeps the order of Distance
            // for comparisons and avoids a square root.
            return (dy * dy + dx * dx);
        }

        /// <summary>
        /// Return the cartesian distance (ignoring z coordinate) from the instance point and a target.
        /// </summary>
        [System.ComponentModel.Description("Distance to a DPoint2d target point, using only xy parts")]
        public double DistanceXY
        (
        [System.ComponentModel.Description ("Target")]
        ref DPoint2d Target
        )
        {
            double dy = Target.y - y;
            double dx = Target.x - x;
            // Computes the same value as Distance, since the point has only xy parts.
            return Math.Sqrt(dy * dy + dx * dx);
        }

        #endregion

        #region Interpolation
        /// <summary>
        /// (DEPRECATED -- Use Interpolate(DPoint2d,double,double,DPoint2d)) Compute a DPoint2d at fractional position between two DPoint2d, using separate fractions
        /// for each coordinate axis.  Replaces contents of the instance object.
        /// </summary>
        /// <remarks>
        /// The preferred way to call an xy only Interpolate() function is to use the overload withOUT the third fraction.
        /// </remarks>
        [System.ComponentModel.Description("(DEPRECATED -- Use Interpolate(DPoint2d,double,double,DPoint2d)) Compute a DPoint2d at fractional position between two DPoint2d, using separate fractions for each axis.  Replaces contents of the instance object.")]
        public void Interpolate
        (
        [System.ComponentModel.Description ("DPoint2d at fraction 0")]
        ref DPoint2d Vector0,
        [System.ComponentModel.Description ("x direction fraction")]
        double xFraction,
        [System.ComponentModel.Description ("y direction fraction")]
        double yFraction,
        [System.ComponentModel.Description ("z direction fraction")]
        double zFraction,
        [System.ComponentModel.Description ("DPoint2d at fraction 1")]
        ref DPoint2d Vector1
        )
        {
        // ignore zFraction
            x = (Vector1.x - Vector0.x) * xFraction + Vector0.x;
            // Each line reads only its own axis of the inputs, so the instance may be passed as
            // Vector0 or Vector1.
            y = (Vector1.y - Vector0.y) * yFraction + Vector0.y;
        }

        /// <summary>
        /// Compute a DPoint2d at fractional position between two DPoint2d, using separate fractions
        /// for each coordinate axis.  Replaces contents of the instance object.
        /// </summary>
        [System.ComponentModel.Description("Compute a DPoint2d at fractional position between two DPoint2d, using separate fractions for each axis.  Replaces contents of the instance object.")]
        public void Interpolate
        (
        [System.ComponentModel.Description ("DPoint2d at fraction 0")]
        ref DPoint2d Vector0,
        [System.ComponentModel.Description ("x direction fraction")]
        double xFraction,
        [System.ComponentModel.Description ("y direction fraction")]
        double yFraction,
        [System.ComponentModel.Description ("DPoint2d at fraction 1")]
        ref DPoint2d Vector1
        )
        {
            // Each axis takes its own fraction, so unequal fractions leave the segment. Example:
            // Vector0 (0,0), Vector1 (10,10), xFraction 0.5 and yFraction 0 give (5,0).
            x = (Vector1.x - Vector0.x) * xFraction + Vector0.x;
            y = (Vector1.y - Vector0.y) * yFraction + Vector0.y;
        }


        /// <summary>
        /// Compute a DPoint2d at a fractional position between two DPoint2d.  Replaces contents of the instance object.
        /// </summary>
        [System.ComponentModel.Description("Compute a DPoint2d at fractional position between two DPoint2d.  Replaces contents of the instance object.")]
        public void Interpolate
        (
        [System.ComponentModel.Description ("Start DPoint2d.")]
        ref DPoint2d Vector0, 
        [System.ComponentModel.Description ("Fractional position.  0 is start, 1 is end")]
        double fractionParameter,
        [System.ComponentModel.Description ("End DPoint2d.")]
        ref DPoint2d Vector1
        )
        {
            // Fractions outside 0..1 extrapolate along the line. Example: Vector0 (1,2), Vector1
            // (5,10) and fraction 0.25 give (2,4), while fraction -1 gives (-3,-6). At fraction 1
            // the result can differ from Vector1 by rounding, because it is computed as a
            // difference scaled and added back.
            x = (Vector1.x - Vector0.x) * fractionParameter + Vector0.x;
            y = (Vector1.y - Vector0.y) * fractionParameter + Vector0.y;
        }

        /// <summary>
        /// Compute a DPoint2d at fractional position between two DPoint2d.  Returns result as static method value.
        /// </summary>
        [System.ComponentModel.Description("Compute a DPoint2d at fractional position between two DPoint2d.  Returns result as static method value.")]
        public static DPoint2d FromInterpolate
        (
        [System.ComponentModel.Description ("Start DPoint2d.")]
        ref DPoint2d Vector0, 
        [System.ComponentModel.Description ("Fractional position.  0 is start, 1 is end")]
        double fractionParameter,
        [System.ComponentModel.Description ("End DPoint2d.")]
        ref DPoint2d Vector1
        )
        {
            DPoint2d result;
            // Same formula as the instance Interpolate; the inputs are not modified.
            result.x = (Vector1.x - Vector0.x) * fractionParameter + Vector0.x;
            result.y = (Vector1.y - Vector0.y) * fractionParameter + Vector0.y;
            return result;
        }

        #endregion

        #region Polar shifts
        /// <summary>
        /// Computes O + (distance * (cos(angle), sin (angle), 0)).  Return result as static function value.
        /// </summary>
        [System.ComponentModel.Description("Sum an origin and a polar shift.  Return result as static function value.")]
        static public DPoint2d FromPolarOffset
        (
        [System.ComponentModel.Description ("Origin of sum")]
        ref DPoint2d Origin,
        [System.ComponentModel.Description ("Distance to move in xy plane")]
        double distance,
        [System.ComponentModel.Description ("Angle of movement in xy plane")]
        Angle angle
        )
        {
            DPoint2d result;
            // The offset is added to Origin. Example: Origin (1,1), distance 3 at angle 0 gives
            // (4,1).
            result.x = angle.Cos * distance + Origin.x;
            result.y = angle.Sin * distance + Origin.y;
            return result;
        }

        #endregion
        #region Sector tests.
        /// <summary>
        /// Returns the (scalar) dot product of the vectors from the instance to two other points.
        /// </summary>
        [System.ComponentModel.Description("Return dot products of vectors from the instance to target points.")]
        public double DotProductToPoints
        (
        [System.ComponentModel.Description ("Target point for first vector")]
        ref DPoint2d Target1,
        [System.ComponentModel.Description ("Target point for second vector")]
        ref DPoint2d Target2
        )
        {
            // Zero when the two vectors from the instance are perpendicular, and negative when the
            // angle between them exceeds 90 degrees. Example: instance (0,0), Target1 (1,0),
            // Target2 (-2,3) gives 0*3 + 1*(-2) = -2.
            return
                    (Target1.y - y) * (Target2.y - y)
                +   (Target1.x - x) * (Target2.x - x);
        }


        /// <summary>
        /// Returns the (scalar) cross product of the vectors from the instance to two target points.
        /// </summary>
        [System.ComponentModel.Description("Returns the (scalar) cross product of the vectors from the instance to two target points.")]
        public double CrossProductToPoints
        (
        [System.ComponentModel.Description ("Target point for first vector")]
        ref DPoint2d Target1,
        [System.ComponentModel.Description ("Target point for second vector")]
        ref DPoint2d Target2
        )
        {
            // Positive when Target2 lies counterclockwise of Target1 as seen from the instance,
            // negative when clockwise, and zero when the three points are collinear. Example:
            // instance (0,0), Target1 (1,0), Target2 (0,1) gives 1*1 - 0*0 = 1.
            return (Target1.x - x) * (Target2.y - y)
                - (Target1.y - y) * (Target2.x - x);
        }
        /// <summary>
        /// Returns true if the instance is within the angular sector between  targets.  
        /// <p>
        /// The point is assumed to have zero z coordinate.   The sector is assumed
        /// to be the smaller of the two sectors between the two targets.
        /// <p>
        /// Forms vectors from the origin parameter to the instance point and the two boundary vectors.   
        /// Also form a vector from that origin to the instance point, and project it into the plane of the    
        /// other two vectors.   
        /// <p>
        /// Test if the test vector is within the smaller angle between the other two vectors.
        /// </summary>

        [System.ComponentModel.Description("Form vectors from the origin parameter to the instance point and the two boundary vectors.    Also form a vector from that origin to the instance point, and project it into the plane of the     other two vectors.    Test if the test vector is within the smaller angle between the other two vectors.")]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool IsPointInSmallerSector
        (
        [System.ComponentModel.Description ("Origin for vectors")]
        ref DPoint2d Origin,
        [System.ComponentModel.Description ("Target point for first vector.")]
        ref DPoint2d Target1,
        [System.ComponentModel.Description ("Target point for second vector.")]
        ref DPoint2d Target2
        )
        {
            // The locals are set to Zero first because a struct local must be definitely assigned
            // before an instance method such as DifferenceOf can be called on it.
            DVector2d vector0, vector90, vector1;
            vector0 = vector90 = vector1 = DVector2d.Zero;
            // All three vectors are measured from Origin, not from the instance. The instance only
            // supplies the tip of the test vector.
            vector0.DifferenceOf(ref Target1, ref Origin);
            vector1.DifferenceOf(ref Target2, ref Origin);
            // The instance is passed by ref as the tip point, so the test vector is this - Origin.
            vector90.DifferenceOf(ref this, ref Origin);
            return vector90.IsVectorInSmallerSector(ref vector0, ref vector1);
        }


        /// <summary>
        /// Returns true if the instance is within the angular sector between  targets.   The sector is assumed
        /// to be between  two counterclockwise sweeps between two targets as viewed from above the xy plane.
        /// <p>
        /// Forms vectors from the origin parameter to the instance point and the two boundary vectors.   
        /// Also form a vector from that origin to the instance point.   
        /// Project all three vectors into the plane perpendicular to the up vector.
        /// <p>
        /// Test if the vector to the instance is within a CCW sweep from the first vector to the second,  
        ///       with the up vector pointing to the eye.
        /// </summary>
        [System.ComponentModel.Description("Form vectors from the origin parameter to the instance point and the two boundary vectors.    Also form a vector from that origin to the instance point.    Project all three vectors into the plane perpendicular to the up vector.    Test if the vector to the instance is within a CCW sweep from the first vector to the second,          with the up vector pointing to the eye.")]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool IsPointInCCWSector
        (
        [System.ComponentModel.Description ("Origin point")]
        ref DPoint2d Origin,
        [System.ComponentModel.Description ("Target point for first vector")]
        ref DPoint2d Target0,
        [System.ComponentModel.Description ("Target point for second vector")]
        ref DPoint2d Target1
        )
        {
            DVector2d vector0, vector90, vector1;
            vector0 = vector90 = vector1 = DVector2d.Zero;
            // The order matters: Target0 is the start of the counterclockwise sweep and Target1 is
            // its end, so swapping them tests the complementary sector.
            vector0.DifferenceOf(ref Target0, ref Origin);
            vector1.DifferenceOf(ref Target1, ref Origin);
            vector90.DifferenceOf(ref this, ref Origin);
            return vector90.IsVectorInCCWSector(ref vector0, ref vector1);
        }

       #endregion
    }
}
