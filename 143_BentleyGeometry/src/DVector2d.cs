using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ComponentModel = System.ComponentModel;

namespace Bentley.Geometry
{
    #region Geometry Structs

    /// <summary>
    /// dvector2d provides the type for a Cartesian vector
    /// with x, y components.
    /// </summary>
    [Serializable]
    public struct DVector2d
    {

        /// <summary>
        /// (x component of the Cartesian vector)
        /// </summary>
         public double x;//!< x component 
        [ComponentModel.Description("x component")]
        public double X
        {
            get { return x; }
            set { x = value; }
        }
        /// <summary>
        /// (y component of Cartesian vector)
        /// </summary>
        public double y;//!< y component
        [ComponentModel.Description("y component")]
        public double Y
        {
            get { return y; }
            set { y = value; }
        }
        [ComponentModel.Description("x component (redundant property for VB.net access)")]
        public double XX
        {
            get { return x; }
            set { x = value; }
        }
        [ComponentModel.Description("y component (redundant property for VB.net access)")]
        public double YY
        {
            get { return y; }
            set { y = value; }
        }
        /// <summary>
        /// (Constant vector with components (0,0,0))
        /// </summary>
        [ComponentModel.Description("Read-only constant for DVector2d (0,0,0)")]
         public static DVector2d Zero;//!< Zero vector

        /// <summary>
        /// (Constant vector with components (1,0,0))
        /// </summary>
        /// 
        [ComponentModel.Description("Read-only constant for DVector2d (1,0,0)")]
         public static DVector2d UnitX;//!< Unit vector in the x direction
 
        /// <summary>
        /// (Constant vector with components (0,1,0))
        /// </summary>
        /// 
        [ComponentModel.Description("Read-only constant for DVector2d (0,1,0)")]
        public static DVector2d UnitY;//!< Unit vector in the y direction

        /// <summary>
        /// Counterclockwise angle from the x axis to the vector.
        /// </summary>
        public Angle AngleFromX
        {
            // Atan2 takes y first, so this is the counterclockwise angle from +x in the range -PI
            // to PI. The zero vector gives angle 0.
            [ComponentModel.Description("Property reader for counterclockwise angle from the x axis to the vector.")]
            get { return Angle.Atan2(y, x); }
        }

        /// <summary>
        /// <para>
        /// (Magnitude of the vector, the 2-norm,
        ///  computed as the square root of its squared magnitude)
        /// </para>
        /// </summary>
        [ComponentModel.Description("magnitude of vector")]
        public double Magnitude { get { return (double)Math.Sqrt(x * x + y * y); } }

        /// <summary>
        /// (Magnitude of the sum of the squares of the x,y
        /// components of the vector)
        /// </summary>
        [ComponentModel.Description("magnitude of xy parts of vector")]
        public double MagnitudeXY { get { return (double)Math.Sqrt(x * x + y * y); } }

        /// <summary>
        /// <para>
        /// (Magnitude squared of the vector, 
        /// computed as the dot product with itself)
        /// </para>
        /// </summary>
        [ComponentModel.Description("squared magnitude of vector")]
        public double MagnitudeSquared { get { return x * x + y * y; } }

        /// <summary>
        /// (Magnitude squared of the sum of the squares of the
        ///  x,y components of the vector)
        /// </summary>
        [ComponentModel.Description("squared magnitude of xy parts of vector")]
        public double MagnitudeSquaredXY { get { return x * x + y * y; } }

        /// <summary>
        /// Copy from a point.
        /// </summary>
        /// <param name="Source">Source Point</param>
        [ComponentModel.Description("Copy from a point.")]
        public DVector2d(
                [ComponentModel.Description("Source Point")] ref DPoint3d Source
                )
        {
            // Only x and y are copied, and the z of the point is dropped.
            x = Source.x;
            y = Source.y;
        }


        /// <summary>
        /// Copy from a point.
        /// </summary>
        /// <param name="Source">Source point</param>
        [ComponentModel.Description("Copy from a point.")]
        public DVector2d(
                [ComponentModel.Description("Source point")] ref DPoint2d Source
                )
        {
            x = Source.x;
            y = Source.y;
        }

        /// <summary>
        /// Copy from DVector3d.
        /// </summary>
        /// <param name="Source">Source vector</param>
        [ComponentModel.Description("Copy from DVector3d.")]
        public DVector2d(
              [ComponentModel.Description("Source vector")] ref DVector3d Source
              )
        {
            // The z of the source vector is dropped.
            x = Source.x;
            y = Source.y;
        }
        /// <summary>
        /// Construct a vector from origin to target
        /// </summary>
        /// <param name="Origin">Origin vector</param>
        /// <param name="Target">Target vector</param>
        [ComponentModel.Description("Construct a vector from origin to target")]
        public DVector2d(
            [ComponentModel.Description("Origin vector")]ref DVector3d Origin,
            [ComponentModel.Description("Target vector")]ref DVector3d Target
            )
        {
            // The result runs from Origin to Target, so swapping the arguments negates it. z is
            // ignored.
            x = Target.x - Origin.x;
            y = Target.y - Origin.y;
        }

        /// <summary>
        /// Construct a vector from origin to target
        /// </summary>
        /// <param name="Origin">Origin point</param>
        /// <param name="Target">Target point</param>
        [ComponentModel.Description("Construct a vector from origin to target")]
        public DVector2d(
            [ComponentModel.Description("Origin point")]ref DPoint3d Origin,
            [ComponentModel.Description("Target point")]ref DPoint3d Target
            )
        {
            // The z parts of both points are ignored.
            x = Target.x - Origin.x;
            y = Target.y - Origin.y;
        }

        /// <summary>
        /// Construct a vector from origin to target
        /// </summary>
        /// <param name="Origin">Origin point</param>
        /// <param name="Target">Target point</param>
        [ComponentModel.Description("Construct a vector from origin to target")]
        public DVector2d(
            [ComponentModel.Description("Origin point")]ref DVector2d Origin,
            [ComponentModel.Description("Target point")]ref DVector2d Target
            )
        {
            x = Target.x - Origin.x;
            y = Target.y - Origin.y;
        }
        /// <summary>
        /// Construct a vector from origin to target
        /// </summary>
        /// <param name="Origin">Origin point</param>
        /// <param name="Target">Target point</param>
        [ComponentModel.Description("Construct a vector from origin to target")]
        public DVector2d(
            [ComponentModel.Description("Origin point")]ref DPoint2d Origin,
            [ComponentModel.Description("Target point")]ref DPoint2d Target
            )
        {
            x = Target.x - Origin.x;
            y = Target.y - Origin.y;
        }


        /// <summary>
        /// Constructor from immediate x,y
        /// </summary>
        /// <param name="ax">x part</param>
        /// <param name="ay">y part</param>
        [ComponentModel.Description("Constructor from immediate x,y")]
        public DVector2d(
            [ComponentModel.Description("x part")]double ax,
            [ComponentModel.Description("y part")]double ay)
        {
            x = ax;
            y = ay;
        }

        /// <summary>
        /// Return String representation
        /// </summary>
        /// <returns>bnxml representation</returns>
        [ComponentModel.Description("Return String representation")]
        public override string ToString()
        {
            // double.ToString() follows the current culture, so the decimal separator inside the
            // xy attribute varies with culture.
            return string.Format("<DVector2d xy=\"{0},{1}\"/>", x.ToString(), y.ToString());
        }
        /// <summary>
        /// Set a single component identified by cylic index (0,1,2 = x,y,z).
        /// </summary>
        /// <param name="a">new component value</param>
        /// <param name="index">component index</param>
        [ComponentModel.Description("Set a single component identified by cylic index (0,1,2 = x,y,z).")]
        public void SetComponent(
            [ComponentModel.Description("new value")]double a,
            [ComponentModel.Description("index")]int index
            )
        {
            // Cyclic2dAxis normalizes the index. Only its result 0 selects x, and every other
            // result selects y.
            switch (Geometry.Cyclic2dAxis(index))
            {
                case 0: x = a; break;
                default: y = a; break;
            }
        }

        [ComponentModel.Description("Get a component by index.   Out of range index is interpretted cylclically.")]
        public double GetComponent(
            [ComponentModel.Description("Component index.  x,y are 0,1")] int index
            )
        {
            // The mapping matches SetComponent, so a get after a set with the same index reads
            // back the same component.
            switch (Geometry.Cyclic2dAxis(index))
            {
                case 0: return x;
                default: return y;
            }

        }


        /// <summary>
        /// Property reader for a component by index.
        /// </summary>
        /// <param name="i">Component index.  Out of range indices are interpretted cyclically</param>
        [ComponentModel.Description("Property reader for a component by index.")]
        [System.Runtime.CompilerServices.IndexerName("Component")]
        public double this[
            [ComponentModel.Description("Component index.")]int i]
        {
            // IndexerName makes this indexer appear as a Component property to other .NET
            // languages, while C# still uses this[i].
            get { return GetComponent(i); }
            set { SetComponent(value, i); }
        }

        /// <summary>
        /// Initialize vector from Origin to Target
        /// </summary>
        /// <param name="Origin">Origin of vector</param>
        /// <param name="Target">Target of vector</param>
        [ComponentModel.Description("Initialize vector from Origin to Target")]
        public void Init(
            [ComponentModel.Description("Origin of vector")]ref DPoint3d Origin,
            [ComponentModel.Description("Target of vector")]ref DPoint3d Target)
        {
            // This is the same as the two-point constructor but overwrites an existing instance. z
            // is ignored.
            x = Target.x - Origin.x;
            y = Target.y - Origin.y;
        }


        /// <summary>
        /// Initialize vector from Origin to Target.
        /// </summary>
        /// <param name="Origin">Origin of vector</param>
        /// <param name="Target">Target of vector</param>
        [ComponentModel.Description("Initialize vector from Origin to Target.")]
        public void Init(
            [ComponentModel.Description("Origin of vector")]ref DPoint2d Origin,
            [ComponentModel.Description("Target of vector")]ref DPoint2d Target)
        {
            x = Target.x - Origin.x;
            y = Target.y - Origin.y;
        }

        /// <summary>
        /// Copy from a DPoint2d
        /// </summary>
        /// <param name="Source">Point to copy</param>
        [ComponentModel.Description("Copy from a DPoint2d")]
        public void Init(
            [ComponentModel.Description("Point to copy")]ref DPoint2d Source)
        {
            x = Source.x;
            y = Source.y;
        }

        /// <summary>
        /// Copy from a DVector2d
        /// </summary>
        /// <param name="Source">Vector to copy</param>
        [ComponentModel.Description("Copy from a DVector2d")]
        public void Init(
            [ComponentModel.Description("Vector to copy")]ref DVector2d Source)
        {
            x = Source.x;
            y = Source.y;
        }

        /// <summary>
        /// Copy from a DPoint3d
        /// </summary>
        /// <param name="Source">Source DPoint3d</param>
        [ComponentModel.Description("Copy from a DPoint3d")]
        public void Init(
            [ComponentModel.Description("Source DPoint3d")]ref DPoint3d Source)
        {
            // Only xy are copied from the 3d point.
            x = Source.x;
            y = Source.y;
        }

        /// <summary>
        /// Copy from a DVector3d
        /// </summary>
        /// <param name="Source">Source DVector3d</param>
        [ComponentModel.Description("Copy from a DVector3d")]
        public void Init(
            [ComponentModel.Description("Source DVector3d")]ref DVector3d Source)
        {
            x = Source.x;
            y = Source.y;
        }

        /// <summary>
        /// Initialize from immediate x,y values at z=0.
        /// </summary>
        /// <param name="ax">x coordinate</param>
        /// <param name="ay">y coordinate</param>
        [ComponentModel.Description("Initialize from immediate x,y values at z=0.")]
        public void Init(
            [ComponentModel.Description("x coordinate")]double ax,
            [ComponentModel.Description("y coordinate")]double ay)
        {
            x = ax;
            y = ay;
        }

        /// <summary>
        /// Initialize from polar radius and angle at z=0.
        /// </summary>
        /// <param name="R">Radius</param>
        /// <param name="Theta">Angle</param>
        [ComponentModel.Description("Initialize from polar radius and angle at z=0.")]
        public void InitPolar(
            [ComponentModel.Description("Radius")]double R,
            [ComponentModel.Description("Angle")]Angle Theta)
        {
            // A negative R gives a vector pointing opposite to Theta.
            x = Theta.Cos * R;
            y = Theta.Sin * R;
        }

        /// <summary>
        /// Return a (newly constructed) DVector2d from immedate xyz (ignores weight part of source)
        /// </summary>
        /// <param name="source">Source coordinates</param>
        /// <returns>DVector2d</returns>
        [ComponentModel.Description("Return a (newly constructed) DVector2d from immedate xyz (ignores weight part of source)")]
        public static DVector2d FromRealPart(
            [ComponentModel.Description("Source coordinates")]ref DPoint4d source)
        {
            // The weight w is ignored, not divided out, so the result equals the real part only
            // when w is 1.
            DVector2d result = new DVector2d();
            result.x = source.x;
            result.y = source.y;
            return result;
        }


        /// <summary>
        /// Return a (newly constructed) DVector2d from immedate xy.
        /// </summary>
        /// <param name="x">x value</param>
        /// <param name="y">y value</param>
        /// <returns>DVector2d</returns>
        [ComponentModel.Description("Return a (newly constructed) DVector2d from immedate xy.")]
        public static DVector2d FromXY([ComponentModel.Description("x value")]double x,
                                       [ComponentModel.Description("y value")]double y)
        {
            DVector2d result = new DVector2d();
            result.x = x;
            result.y = y;
            return result;
        }

        /// <summary>
        /// Return a (newly constructed) DVector2d from polar radius and angle at z=0.
        /// </summary>
        /// <param name="R">Radius</param>
        /// <param name="Theta">Angle</param>
        /// <returns>DVector2d</returns>
        [ComponentModel.Description("Return a (newly constructed) DVector2d from polar radius and angle at z=0.")]
        public static DVector2d FromPolar(
            [ComponentModel.Description("Radius")]double R,
            [ComponentModel.Description("Angle")]Angle Theta)
        {
            DVector2d result = new DVector2d();
            // Example: R = 2 at 90 degrees gives about (0,2).
            result.x = Theta.Cos * R;
            result.y = Theta.Sin * R;
            return result;
        }

        /// <summary>
        /// Inplace vector addition.
        /// </summary>
        /// <param name="Vector">Vector to add</param>
        [ComponentModel.Description("Inplace vector addition.")]
        public void AddInPlace(
            [ComponentModel.Description("Vector to add")]ref DVector3d Vector)
        {
            // Only the x and y of the 3d vector are added.
            x += Vector.x;
            y += Vector.y;
        }
        /// <summary>
        /// Inplace vector addition.
        /// </summary>
        /// <param name="Vector">Vector to add</param>
        [ComponentModel.Description("Inplace vector addition.")]
        public void AddInPlace(
            [ComponentModel.Description("Vector to add")]ref DVector2d Vector)
        {
            x += Vector.x;
            y += Vector.y;
        }

        /// <summary>
        /// Inplace vector subtraction.
        /// </summary>
        /// <param name="Vector2">Vector to subtract</param>
        [ComponentModel.Description("Inplace vector subtraction.")]
        public void SubtractInPlace(
            [ComponentModel.Description("Vector to subtract")]ref DVector3d Vector2
            )
        {
            // The z of Vector2 is ignored.
            x -= Vector2.x;
            y -= Vector2.y;
        }


        /// <summary>
        /// Inplace vector subtraction.
        /// </summary>
        /// <param name="Vector2">Vector to subtract</param>
        [ComponentModel.Description("Inplace vector subtraction.")]
        public void SubtractInPlace(
            [ComponentModel.Description("Vector to subtract")]ref DVector2d Vector2
            )
        {
            x -= Vector2.x;
            y -= Vector2.y;
        }

        /// <summary>
        /// Inplace scaling
        /// </summary>
        /// <param name="scale">scale factor</param>
        [ComponentModel.Description("Inplace scaling")]
        public void ScaleInPlace([ComponentModel.Description("scale factor")]double scale)
        {
            x *= scale;
            y *= scale;
        }

        /// <summary>
        /// Sum an origin and 3 scaled vectors.  Place result in instance.
        /// </summary>
        /// <param name="Origin">Origin of sum</param>
        /// <param name="Vector1">First vector to be scaled and added.</param>
        /// <param name="scale1">First scale factor.</param>
        /// <param name="Vector2">Second vector to be scaled and added.</param>
        /// <param name="scale2">Second scale factor.</param>
        /// <param name="Vector3">Third vector to be scaled and added.</param>
        /// <param name="scale3">Third scale factor</param>
        [ComponentModel.Description("Sum an origin and 3 scaled vectors.  Place result in instance.")]
        public void SumOf(
            [ComponentModel.Description("Origin of sum")]ref DVector2d Origin,
            [ComponentModel.Description("First vector to be scaled and added.")]ref DVector3d Vector1,
            [ComponentModel.Description("First scale factor.")]double scale1,
            [ComponentModel.Description("Second vector to be scaled and added.")]ref DVector3d Vector2,
            [ComponentModel.Description("Second scale factor.")]double scale2,
            [ComponentModel.Description("Third vector to be scaled and added.")]ref DVector3d Vector3,
            [ComponentModel.Description("Third scale factor")]double scale3)
        {
            // The z parts of the three 3d vectors are ignored. The inputs are read before the
            // instance is written per component, so the instance may also be passed as Origin.
            x = Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3 + Origin.x;
            y = Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3 + Origin.y;
        }

        /// <summary>
        /// Sum an origin and 2 scaled vectors.  Place result in instance.
        /// </summary>
        /// <param name="Origin">Origin of sum</param>
        /// <param name="Vector1">First vector to be scaled and added.</param>
        /// <param name="scale1">First scale factor.</param>
        /// <param name="Vector2">Second vector to be scaled and added.</param>
        /// <param name="scale2">Second scale factor.</param>
        [ComponentModel.Description("Sum an origin and 2 scaled vectors.  Place result in instance.")]
        public void SumOf(
            [ComponentModel.Description("Origin of sum")]ref DVector2d Origin,
            [ComponentModel.Description("First vector to be scaled and added.")]ref DVector3d Vector1,
            [ComponentModel.Description("First scale factor.")]double scale1,
            [ComponentModel.Description("Second vector to be scaled and added.")]ref DVector3d Vector2,
            [ComponentModel.Description("Second scale factor.")]double scale2)
        {
            // This is the two-vector form of the same sum, with z parts ignored.
            x = Vector1.x * scale1 + Vector2.x * scale2 + Origin.x;
            y = Vector1.y * scale1 + Vector2.y * scale2 + Origin.y;
        }

        /// <summary>
        /// Sum an origin and scaled vector.  Place result in instance.
        /// </summary>
        /// <param name="Origin">Origin of sum</param>
        /// <param name="Vector">Vector to be scaled and added.</param>
        /// <param name="scale">Scale factor.</param>
        [ComponentModel.Description("Sum an origin and scaled vector.  Place result in instance.")]
        public void SumOf(
           [ComponentModel.Description("Origin of sum")]ref DVector2d Origin,
            [ComponentModel.Description("Vector to be scaled and added.")]ref DVector3d Vector,
            [ComponentModel.Description("Scale factor.")]double scale)
        {
            // This computes Origin + scale*Vector using xy only.
            x = Vector.x * scale + Origin.x;
            y = Vector.y * scale + Origin.y;
        }

        /// <summary>
        /// Add an origin and vector.  Result overwrites the instance.
        /// </summary>
        /// <param name="Origin">Origin for sum</param>
        /// <param name="Vector">Vector to add</param>
        [ComponentModel.Description("Add an origin and vector.  Result overwrites the instance.")]
        public void SumOf(
            [ComponentModel.Description("Origin for sum")] ref DVector2d Origin,
            [ComponentModel.Description("Vector to add")] ref DVector3d Vector)
        {

            // The z part of Vector is ignored.
            x = Origin.x + Vector.x;
            y = Origin.y + Vector.y;
        }

        /// <summary>
        /// Sum an origin and 3 scaled vectors.  Place result in instance.
        /// </summary>
        /// <param name="Origin">Origin of sum</param>
        /// <param name="Vector1">First vector to be scaled and added.</param>
        /// <param name="scale1">First scale factor.</param>
        /// <param name="Vector2">Second vector to be scaled and added.</param>
        /// <param name="scale2">Second scale factor.</param>
        /// <param name="Vector3">Third vector to be scaled and added.</param>
        /// <param name="scale3">Third scale factor</param>
        [ComponentModel.Description("Sum an origin and 3 scaled vectors.  Place result in instance.")]
        public void SumOf(
            [ComponentModel.Description("Origin of sum")]ref DVector2d Origin,
            [ComponentModel.Description("First vector to be scaled and added.")]ref DVector2d Vector1,
            [ComponentModel.Description("First scale factor.")]double scale1,
            [ComponentModel.Description("Second vector to be scaled and added.")]ref DVector2d Vector2,
            [ComponentModel.Description("Second scale factor.")]double scale2,
            [ComponentModel.Description("Third vector to be scaled and added.")]ref DVector2d Vector3,
            [ComponentModel.Description("Third scale factor")]double scale3)
        {
            // Each component of the result depends only on the same component of the inputs, so
            // aliasing the instance with any input is harmless.
            x = Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3 + Origin.x;
            y = Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3 + Origin.y;
        }

        /// <summary>
        /// Sum an origin and 2 scaled vectors.  Place result in instance.
        /// </summary>
        /// <param name="Origin">Origin of sum</param>
        /// <param name="Vector1">First vector to be scaled and added.</param>
        /// <param name="scale1">First scale factor.</param>
        /// <param name="Vector2">Second vector to be scaled and added.</param>
        /// <param name="scale2">Second scale factor.</param>
        [ComponentModel.Description("Sum an origin and 2 scaled vectors.  Place result in instance.")]
        public void SumOf(
            [ComponentModel.Description("Origin of sum")]ref DVector2d Origin,
            [ComponentModel.Description("First vector to be scaled and added.")]ref DVector2d Vector1,
            [ComponentModel.Description("First scale factor.")]double scale1,
            [ComponentModel.Description("Second vector to be scaled and added.")]ref DVector2d Vector2,
            [ComponentModel.Description("Second scale factor.")]double scale2)
        {
            x = Vector1.x * scale1 + Vector2.x * scale2 + Origin.x;
            y = Vector1.y * scale1 + Vector2.y * scale2 + Origin.y;
        }

        /// <summary>
        /// Sum an origin and scaled vector.  Place result in instance.
        /// </summary>
        /// <param name="Origin">Origin of sum</param>
        /// <param name="Vector">Vector to be scaled and added.</param>
        /// <param name="scale">Scale factor.</param>
        [ComponentModel.Description("Sum an origin and scaled vector.  Place result in instance.")]
        public void SumOf(
           [ComponentModel.Description("Origin of sum")]ref DVector2d Origin,
            [ComponentModel.Description("Vector to be scaled and added.")]ref DVector2d Vector,
            [ComponentModel.Description("Scale factor.")]double scale)
        {
            x = Vector.x * scale + Origin.x;
            y = Vector.y * scale + Origin.y;
        }

        /// <summary>
        /// Add an origin and vector.  Result overwrites the instance.
        /// </summary>
        /// <param name="Origin">Origin for sum</param>
        /// <param name="Vector">Vector to add</param>
        [ComponentModel.Description("Add an origin and vector.  Result overwrites the instance.")]
        public void SumOf(
            [ComponentModel.Description("Origin for sum")] ref DVector2d Origin,
            [ComponentModel.Description("Vector to add")] ref DVector2d Vector)
        {
            x = Origin.x + Vector.x;
            y = Origin.y + Vector.y;
        }

        /// <summary>
        /// Replace contents by sum of scaled DVector2d's
        /// </summary>
        /// <param name="Vector1">First vector</param>
        /// <param name="scale1">scale factor for first vector</param>
        /// <param name="Vector2">Second vector</param>
        /// <param name="scale2">scale factor for second vector</param>
        /// <param name="Vector3">Third vector</param>
        /// <param name="scale3">scale factor for third vector</param>
        [ComponentModel.Description("Replace contents by sum of scaled DVector2d's")]
        public void SumOf(
            [ComponentModel.Description("First vector")]ref DVector2d Vector1,
            [ComponentModel.Description("scale factor for first vector")]double scale1,
            [ComponentModel.Description("Second vector")]ref DVector2d Vector2,
            [ComponentModel.Description("scale factor for second vector")]double scale2,
            [ComponentModel.Description("Third vector")]ref DVector2d Vector3,
            [ComponentModel.Description("scale factor for third vector")]double scale3)
        {
            // There is no origin term here, only a linear combination. With scales of 1/3 each,
            // the result is the centroid of the three vectors.
            x = Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3;
            y = Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3;
        }

        /// <summary>
        /// Replace contents by sum of scaled DVector2d's
        /// </summary>
        /// <param name="Vector1">First vector</param>
        /// <param name="scale1">scale factor for first vector</param>
        /// <param name="Vector2">Second vector</param>
        /// <param name="scale2">scale factor for second vector</param>
        [ComponentModel.Description("Replace contents by sum of scaled DVector2d's")]
        public void SumOf(
            [ComponentModel.Description("First vector")]ref DVector2d Vector1,
            [ComponentModel.Description("scale factor for first vector")]double scale1,
            [ComponentModel.Description("Second vector")]ref DVector2d Vector2,
            [ComponentModel.Description("scale factor for second vector")]double scale2)
        {
            // With scales 0.5 and 0.5 this gives the midpoint. NormalizedBisector relies on that.
            x = Vector1.x * scale1 + Vector2.x * scale2;
            y = Vector1.y * scale1 + Vector2.y * scale2;
        }


        /// <summary>
        /// Sum an origin and 3 scaled vectors.  Return result as function value.
        /// </summary>
        /// <param name="Origin">Origin of sum</param>
        /// <param name="Vector1">First vector to be scaled and added.</param>
        /// <param name="scale1">First scale factor.</param>
        /// <param name="Vector2">Second vector to be scaled and added.</param>
        /// <param name="scale2">Second scale factor.</param>
        /// <param name="Vector3">Third vector to be scaled and added.</param>
        /// <param name="scale3">Third scale factor</param>
        /// <returns>Sum of scaled vectors, relative to the indicated origin.</returns>
        [ComponentModel.Description("Sum an origin and 2 scaled vectors.  Return result as function value.")]
        public static DVector2d FromSumOf(
            [ComponentModel.Description("Origin of sum")]ref DVector2d Origin,
            [ComponentModel.Description("First vector to be scaled and added.")]ref DVector3d Vector1,
            [ComponentModel.Description("First scale factor.")]double scale1,
            [ComponentModel.Description("Second vector to be scaled and added.")]ref DVector3d Vector2,
            [ComponentModel.Description("Second scale factor.")]double scale2,
            [ComponentModel.Description("Third vector to be scaled and added.")]ref DVector3d Vector3,
            [ComponentModel.Description("Third scale factor")]double scale3)
        {
            // Every field is assigned before the return, so the struct needs no initializer.
            DVector2d result;
            result.x = Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3 + Origin.x;
            result.y = Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3 + Origin.y;
            return result;
        }

        /// <summary>
        /// Sum an origin and 2 scaled vectors.  Return result as function value.
        /// </summary>
        /// <param name="Origin">Origin of sum</param>
        /// <param name="Vector1">First vector to be scaled and added.</param>
        /// <param name="scale1">First scale factor.</param>
        /// <param name="Vector2">Second vector to be scaled and added.</param>
        /// <param name="scale2">Second scale factor.</param>
        /// <returns>Sum of scaled vectors, relative to the indicated origin.</returns>
        [ComponentModel.Description("Sum an origin and 2 scaled vectors.  Return result as function value.")]
        public static DVector2d FromSumOf(
            [ComponentModel.Description("Origin of sum")]ref DVector2d Origin,
            [ComponentModel.Description("First vector to be scaled and added.")]ref DVector3d Vector1,
            [ComponentModel.Description("First scale factor.")]double scale1,
            [ComponentModel.Description("Second vector to be scaled and added.")]ref DVector3d Vector2,
            [ComponentModel.Description("Second scale factor.")]double scale2)
        {
            DVector2d result;
            result.x = Vector1.x * scale1 + Vector2.x * scale2 + Origin.x;
            result.y = Vector1.y * scale1 + Vector2.y * scale2 + Origin.y;
            return result;
        }


        /// <summary>
        /// Sum an origin and scaled vector.  Return result as static function value.
        /// </summary>
        /// <param name="Origin">Origin of sum</param>
        /// <param name="Vector">Vector to be scaled and added.</param>
        /// <param name="scale">Scale factor.</param>
        /// <returns>Origin plus scaled vector.</returns>
        [ComponentModel.Description("Sum an origin and scaled vector.  Return result as static function value.")]
        public static DVector2d FromSumOf(
            [ComponentModel.Description("Origin of sum")]ref DVector2d Origin,
            [ComponentModel.Description("Vector to be scaled and added.")]ref DVector3d Vector,
            [ComponentModel.Description("Scale factor.")]double scale)
        {
            DVector2d result;
            // This is the value form of SumOf with a single 3d vector, with z ignored.
            result.x = Vector.x * scale + Origin.x;
            result.y = Vector.y * scale + Origin.y;
            return result;
        }

        /// <summary>
        /// Add an origin and vector.  Sum returned as static function value.
        /// </summary>
        /// <param name="Origin">Origin for sum</param>
        /// <param name="Vector">Vector to add</param>
        /// <returns>Sum of origin and vector.</returns>
        [ComponentModel.Description("Add an origin and vector.  Sum returned as static function value.")]
        public static DVector2d FromSumOf(
            [ComponentModel.Description("Origin for sum")] ref DVector2d Origin,
            [ComponentModel.Description("Vector to add")] ref DVector3d Vector)
        {
            DVector2d result;
            result.x = Origin.x + Vector.x;
            result.y = Origin.y + Vector.y;
            return result;
        }

        /// <summary>
        /// Sum an origin and 3 scaled vectors.  Return result as function value.
        /// </summary>
        /// <param name="Origin">Origin of sum</param>
        /// <param name="Vector1">First vector to be scaled and added.</param>
        /// <param name="scale1">First scale factor.</param>
        /// <param name="Vector2">Second vector to be scaled and added.</param>
        /// <param name="scale2">Second scale factor.</param>
        /// <param name="Vector3">Third vector to be scaled and added.</param>
        /// <param name="scale3">Third scale factor</param>
        /// <returns>Sum of origin and three scaled vectors.</returns>
        [ComponentModel.Description("Sum an origin and 2 scaled vectors.  Return result as function value.")]
        public static DVector2d FromSumOf(
            [ComponentModel.Description("Origin of sum")]ref DVector2d Origin,
            [ComponentModel.Description("First vector to be scaled and added.")]ref DVector2d Vector1,
            [ComponentModel.Description("First scale factor.")]double scale1,
            [ComponentModel.Description("Second vector to be scaled and added.")]ref DVector2d Vector2,
            [ComponentModel.Description("Second scale factor.")]double scale2,
            [ComponentModel.Description("Third vector to be scaled and added.")]ref DVector2d Vector3,
            [ComponentModel.Description("Third scale factor")]double scale3)
        {
            DVector2d result;
            // This is the value form of the three-vector SumOf.
            result.x = Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3 + Origin.x;
            result.y = Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3 + Origin.y;
            return result;
        }

        /// <summary>
        /// Sum an origin and 2 scaled vectors.  Return result as function value.
        /// </summary>
        /// <param name="Origin">Origin of sum</param>
        /// <param name="Vector1">First vector to be scaled and added.</param>
        /// <param name="scale1">First scale factor.</param>
        /// <param name="Vector2">Second vector to be scaled and added.</param>
        /// <param name="scale2">Second scale factor.</param>
        /// <returns>Sum of origin and two scaled vectors.</returns>
        [ComponentModel.Description("Sum an origin and 2 scaled vectors.  Return result as function value.")]
        public static DVector2d FromSumOf(
            [ComponentModel.Description("Origin of sum")]ref DVector2d Origin,
            [ComponentModel.Description("First vector to be scaled and added.")]ref DVector2d Vector1,
            [ComponentModel.Description("First scale factor.")]double scale1,
            [ComponentModel.Description("Second vector to be scaled and added.")]ref DVector2d Vector2,
            [ComponentModel.Description("Second scale factor.")]double scale2)
        {
            DVector2d result;
            result.x = Vector1.x * scale1 + Vector2.x * scale2 + Origin.x;
            result.y = Vector1.y * scale1 + Vector2.y * scale2 + Origin.y;
            return result;
        }


        /// <summary>
        /// Sum an origin and scaled vector.  Return result as static function value.
        /// </summary>
        /// <param name="Origin">Origin of sum</param>
        /// <param name="Vector">Vector to be scaled and added.</param>
        /// <param name="scale">Scale factor.</param>
        /// <returns>Origin plus scaled vector.</returns>
        [ComponentModel.Description("Sum an origin and scaled vector.  Return result as static function value.")]
        public static DVector2d FromSumOf(
            [ComponentModel.Description("Origin of sum")]ref DVector2d Origin,
            [ComponentModel.Description("Vector to be scaled and added.")]ref DVector2d Vector,
            [ComponentModel.Description("Scale factor.")]double scale)
        {
            DVector2d result;
            result.x = Vector.x * scale + Origin.x;
            result.y = Vector.y * scale + Origin.y;
            return result;
        }

        /// <summary>
        /// Add an origin and vector.  Sum returned as static function value.
        /// </summary>
        /// <param name="Origin">Origin for sum</param>
        /// <param name="Vector">Vector to add</param>
        /// <returns>Sum of origin and vector.</returns>
        [ComponentModel.Description("Add an origin and vector.  Sum returned as static function value.")]
        public static DVector2d FromSumOf(
            [ComponentModel.Description("Origin for sum")] ref DVector2d Origin,
            [ComponentModel.Description("Vector to add")] ref DVector2d Vector)
        {
            DVector2d result;
            result.x = Origin.x + Vector.x;
            result.y = Origin.y + Vector.y;
            return result;
        }

        /// <summary>
        /// Return sum of a subset of an array of scaled DVector2d's
        /// </summary>
        /// <param name="values">Array of DVector2d</param>
        /// <param name="valueIndex0">Start index in values[]</param>
        /// <param name="scales">factors</param>
        /// <param name="scaleIndex0">start index in scales[]</param>
        /// <param name="count">Number to sum.</param>
        /// <returns>Sum of scaled points or vectors</returns>
        [ComponentModel.Description("Return sum of a subset of an array of scaled DVector2d's")]
        public static DVector2d FromSumOf(
            DVector2d[] values, int valueIndex0,
            double[] scales, int scaleIndex0,
            int count)
        {
            // delta turns a scale index into the matching value index, so one counter walks both
            // arrays in step. Example: valueIndex0 = 5, scaleIndex0 = 2, count = 3 sums
            // values[5..7] times scales[2..4].
            int i0 = scaleIndex0;
            int delta = valueIndex0 - scaleIndex0;
            int n = count;
            int i;
            DVector2d result = DVector2d.Zero;
            // The do-while runs its body before testing, so this guard is what makes a count of
            // zero or less return the zero vector. An index past either array throws
            // IndexOutOfRangeException.
            if (0 < count)
            {
                i0 = scaleIndex0;
                n = count;
                delta = valueIndex0 - scaleIndex0;
                do
                {
                    i = i0 + delta;
                    result.x += values[i].x * scales[i0];
                    result.y += values[i].y * scales[i0];

                    ++i0;
                    --n;
                } while (n > 0);
            }
            return result;
        }


        /// <summary>
        /// Return sum of an array of scaled DVector2d's
        /// </summary>
        /// <param name="values">Values to sum</param>
        /// <param name="scales">Factors</param>
        /// <returns>Sum of scaled points or vectors</returns>
        [ComponentModel.Description("Return sum of an array of scaled DVector2d's")]
        public static DVector2d FromSumOf(
            DVector2d[] values,
            double[] scales
            )
        {
            int i0 = 0;
            // The count comes from values only. A scales array shorter than values throws, a
            // longer one has its extra entries ignored, and a null array throws.
            int n = values.Length;
            DVector2d result = DVector2d.Zero;
            // An empty values array returns the zero vector, because the do-while would otherwise
            // run once.
            if (n > 0)
            {
                do
                {
                    result.x += values[i0].x * scales[i0];
                    result.y += values[i0].y * scales[i0];
                    ++i0;
                } while (i0 < n);
            }
            return result;
        }

        /// <summary>
        /// Return sum of DVector2d's by value.
        /// </summary>
        /// <param name="Vector1">First vector</param>
        /// <param name="scale1">scale factor for first vector</param>
        /// <param name="Vector2">Second vector</param>
        /// <param name="scale2">scale factor for second vector</param>
        /// <param name="Vector3">Third vector</param>
        /// <param name="scale3">scale factor for third vector</param>
        /// <returns> (sum of the three scaled vectors)</returns>
        [ComponentModel.Description("Return sum of DVector2d's by value.")]
        public static DVector2d FromSumOf(
            [ComponentModel.Description("First vector")]ref DVector2d Vector1,
            [ComponentModel.Description("scale factor for first vector")]double scale1,
            [ComponentModel.Description("Second vector")]ref DVector2d Vector2,
            [ComponentModel.Description("scale factor for second vector")]double scale2,
            [ComponentModel.Description("Third vector")]ref DVector2d Vector3,
            [ComponentModel.Description("scale factor for third vector")]double scale3)
        {
            DVector2d result;
            // Example: scales 1, -1, 0 give Vector1 - Vector2.
            result.x = Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3;
            result.y = Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3;
            return result;
        }

        /// <summary>
        /// Return a sum of scaled DVector2d's by value
        /// </summary>
        /// <param name="Vector1">First vector</param>
        /// <param name="scale1">scale factor for first vector</param>
        /// <param name="Vector2">Second vector</param>
        /// <param name="scale2">scale factor for second vector</param>
        /// <returns> (sum of the two scaled vectors)</returns>
        [ComponentModel.Description("Return a sum of scaled DVector2d's by value")]
        public static DVector2d FromSumOf(
            [ComponentModel.Description("First vector")]ref DVector2d Vector1,
            [ComponentModel.Description("scale factor for first vector")]double scale1,
            [ComponentModel.Description("Second vector")]ref DVector2d Vector2,
            [ComponentModel.Description("scale factor for second vector")]double scale2)
        {
            DVector2d result;
            result.x = Vector1.x * scale1 + Vector2.x * scale2;
            result.y = Vector1.y * scale1 + Vector2.y * scale2;
            return result;
        }

        /// <summary>
        /// Return the largest absolute value from the x,y parts.
        /// </summary>
        /// <param name="index">Index of algebraically largest absolute component</param>
        /// <returns>largest absolute value</returns>
        [ComponentModel.Description("Return the largest absolute value from the x,y,z parts.")]
        public double MaxAbs([ComponentModel.Description("Index of largest absolute value")]out int index)
        {
            // On ties the index stays 0 because the comparison is strict. NaN components never win
            // the comparison.
            index = 0;
            double a = Math.Abs(x);

            if (Math.Abs(y) > a)
            {
                a = Math.Abs(y);
                index = 1;
            }
            return a;
        }

        /// <summary>
        /// Return the largest absolute value from the x,y parts.
        /// </summary>
        /// <returns>largest absolute value</returns>
        [ComponentModel.Description("Return the largest absolute value from the x,y,z parts.")]
        public double MaxAbs()
        {
            // This is the same as the overload above without reporting the index. A NaN in x is
            // returned as is, while a NaN in y is skipped.
            double a = Math.Abs(x);

            if (Math.Abs(y) > a)
            {
                a = Math.Abs(y);
            }
            return a;
        }

        /// <summary>
        /// return the largest absolute value of x,y difference between this
        /// and another DVector2d.
        /// </summary>
        /// <param name="Target">Target for difference calculation</param>
        /// <returns>maximum absolute value difference</returns>
        [ComponentModel.Description("return the largest absolute value of x,y,z difference between this and another DVector2d.")]
        public double MaxAbsDiff([ComponentModel.Description("Target for difference calculation")]
                ref DVector2d Target)
        {
            // Starting from zero keeps the result non-negative.
            double a = 0.0;

            Geometry.UpdateMax(ref a, Math.Abs(Target.x - x));
            Geometry.UpdateMax(ref a, Math.Abs(Target.y - y));
            return a;
        }


        /// <summary>
        /// Test if all x,y parts are within a tolerance.
        /// </summary>
        /// <param name="Target">DVector2d to compare</param>
        /// <param name="tolerance">Absolute variation in all axes.</param>
        /// <returns>true if all components are within in components of the other.</returns>
        [ComponentModel.Description("Test if all x,y,z parts are within a tolerance.")]
        public bool IsEqual(
                [ComponentModel.Description("DVector2d to compare")]ref DVector2d Target,
                [ComponentModel.Description("per-axis tolerance")]double tolerance)
        {
            // Both bounds are inclusive. A negative tolerance always gives false, and a NaN in any
            // component gives false.
            return Math.Abs(x - Target.x) <= tolerance && Math.Abs(y - Target.y) <= tolerance;
        }


        /// <summary>
        /// Exact floating point equality test.
        /// </summary>
        /// <param name="Vector2">DVector2d to compare</param>
        /// <returns>true if parts are all exactly equal</returns>
        [ComponentModel.Description("Exact floating point equality test.")]
        public bool IsEqual(
            [ComponentModel.Description("DVector2d to compare")] ref DVector2d Vector2)
        {
            // This is an exact IEEE comparison, so a NaN component never compares equal, even to
            // itself, while 0.0 and -0.0 do compare equal.
            return x == Vector2.x && y == Vector2.y;
        }


        /// <summary>
        /// Distance to a target DVector2d
        /// </summary>
        /// <param name="Target">Target</param>
        /// <returns>Magnitude of difference between the two vectors.</returns>
        [ComponentModel.Description("Distance to a target DVector2d")]
        public double Distance([ComponentModel.Description("Target")]ref DVector2d Target)
        {
            // This is computed directly from the component differences, without building a
            // temporary vector.
            double dy = Target.y - y, dx = Target.x - x;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Squared distance to a target DVector2d
        /// </summary>
        /// <param name="Target">Target</param>
        /// <returns>Squared magnitude of difference between the two vectors.</returns>
        [ComponentModel.Description("Squared distance to a target DVector2d")]
        public double DistanceSquared([ComponentModel.Description("Target")] ref DVector2d Target)
        {
            double dy = Target.y - y, dx = Target.x - x;
            // This skips the square root, so it is cheaper for comparisons. It keeps the same
            // ordering as Distance.
            return dx * dx + dy * dy;
        }

        /// <summary>
        /// Distance to a DVector2d target point, using only xy parts
        /// </summary>
        /// <param name="Target">Target</param>
        /// <returns>Magnitude of difference in xy part</returns>
        [ComponentModel.Description("Distance to a DVector2d target point, using only xy parts")]
        public double DistanceXY([ComponentModel.Description("Target")]ref DVector2d Target)
        {
            // This is the same value as Distance, since the type has only x and y.
            double dy = Target.y - y, dx = Target.x - x;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Replace current vector by difference of two DPoint2d
        /// </summary>
        /// <param name="Target">Target of vector</param>
        /// <param name="Origin">Base of vector.</param>
        [Description("Replace current vector by difference of two DPoint2d")]
        public void DifferenceOf(
            [Description("Target of vector")]ref DPoint2d Target,
            [Description("Base of vector.")]ref DPoint2d Origin
        )
        {
            // The result is Target minus Origin, so the argument order sets the direction.
            x = Target.x - Origin.x;
            y = Target.y - Origin.y;
        }

        /// <summary>
        /// Replace current vector by difference of two DVector2d
        /// </summary>
        /// <param name="Target">Target of vector</param>
        /// <param name="Origin">Base of vector.</param>
        [Description("Replace current vector by difference of two DVector2d")]
        public void DifferenceOf(
            [Description("Target of vector")]ref DVector2d Target,
            [Description("Base of vector.")]ref DVector2d Origin
        )
        {
            x = Target.x - Origin.x;
            y = Target.y - Origin.y;
        }
        /// <summary>
        /// Replace current vector by normalized difference of two DPoint2d
        /// </summary>
        /// <param name="Target">Target of vector</param>
        /// <param name="Origin">Base of vector.</param>
        /// <returns>Magnitude of difference vector.  (That is, the distance between the two points.)</returns>
        [Description("Replace current vector by normalized difference of two DPoint2d")]
        public double NormalizedDifferenceOf(
            [Description("Target of vector")]ref DPoint2d Target,
            [Description("Base of vector.")]ref DPoint2d Origin
        )
        {
            // When Target equals Origin, the difference is zero, the vector stays zero and the
            // method returns 0.
            DifferenceOf(ref Target, ref Origin);
            return (NormalizeInPlace());
        }

        /// <summary>
        /// Replace current vector by normalized difference of two DVector2d
        /// </summary>
        /// <param name="Target">Target of vector</param>
        /// <param name="Origin">Base of vector.</param>
        /// <returns>Magnitude of difference vector.  (That is, the distance between the two points.)</returns>
        [Description("Replace current vector by normalized difference of two DVector2d")]
        public double NormalizedDifferenceOf(
            [Description("Target of vector")]ref DVector2d Target,
            [Description("Base of vector.")]ref DVector2d Origin
        )
        {
            // The return value is the distance between the inputs. A zero return means the stored
            // vector is the zero vector, not a unit vector.
            DifferenceOf(ref Target, ref Origin);
            return (NormalizeInPlace());
        }
        /// <summary>
        /// (DEPRECATED -- Use Interpolate(DVector2d,double,double,DVector2d))
        /// Compute a DVector2d at fractional position between two DVector2d, using
        /// separate fractions for each axis.  Replaces contents of the instance
        /// object.
        /// </summary>
        /// <param name="Vector0">DVector2d at fraction 0</param>
        /// <param name="zFraction">ignore</param>
        /// <param name="xFraction">x direction fraction</param>
        /// <param name="yFraction">y direction fraction</param>
        /// <param name="Vector1">DVector2d at fraction 1</param>
        [Description("(DEPRECATED -- Use Interpolate(DVector2d,double,double,DVector2d)) Compute a DVector2d at fractional position between two DVector2d, using separate fractions for each axis.  Replaces contents of the instance object.")]
        public void Interpolate(
            [Description("DVector2d at fraction 0")]ref DVector2d Vector0,
            [Description("x direction fraction")]double xFraction,
            [Description("y direction fraction")]double yFraction,
            [Description("z direction fraction")]double zFraction,
            [Description("DVector2d at fraction 1")]ref DVector2d Vector1
        )
        {
            // zFraction is ignored. Each axis uses its own fraction.
            x = (Vector1.x - Vector0.x) * xFraction + Vector0.x;
            y = (Vector1.y - Vector0.y) * yFraction + Vector0.y;
        }
        /// <summary>
        /// Compute a DVector2d at fractional position between two DVector2d, using
        /// separate fractions for each axis.  Replaces contents of the instance
        /// object.
        /// </summary>
        /// <param name="Vector0">DVector2d at fraction 0</param>
        /// <param name="xFraction">x direction fraction</param>
        /// <param name="yFraction">y direction fraction</param>
        /// <param name="Vector1">DVector2d at fraction 1</param>
        [Description("Compute a DVector2d at fractional position between two DVector2d, using separate fractions for each axis.  Replaces contents of the instance object.")]
        public void Interpolate(
            [Description("DVector2d at fraction 0")]ref DVector2d Vector0,
            [Description("x direction fraction")]double xFraction,
            [Description("y direction fraction")]double yFraction,
            [Description("DVector2d at fraction 1")]ref DVector2d Vector1
        )
        {
            // A fraction outside [0,1] extrapolates along that axis.
            x = (Vector1.x - Vector0.x) * xFraction + Vector0.x;
            y = (Vector1.y - Vector0.y) * yFraction + Vector0.y;
        }

        /// <summary>
        /// Compute a DVector2d at fractional position between two DVector2d.  Replaces
        /// contents of the instance object.
        /// </summary>
        /// <param name="Vector0">Start DVector2d.</param>
        /// <param name="fractionParameter">Fractional position.  0 is start, 1 is end</param>
        /// <param name="Vector1">End DVector2d.</param>
        [Description("Compute a DVector2d at fractional position between two DVector2d.  Replaces contents of the instance object.")]
        public void Interpolate(
            [Description("Start DVector2d.")]ref DVector2d Vector0,
            [Description("Fractional position.  0 is start, 1 is end")]double fractionParameter,
            [Description("End DVector2d.")]ref DVector2d Vector1
        )
        {
            // This is written as v0 + f*(v1 - v0), so f = 0 returns Vector0 exactly. At f = 1 the
            // result can differ from Vector1 by rounding.
            x = (Vector1.x - Vector0.x) * fractionParameter + Vector0.x;
            y = (Vector1.y - Vector0.y) * fractionParameter + Vector0.y;
        }
        /// <summary>
        /// Compute a DVector2d at fractional position between two DVector2d.  Returns
        /// result as static method value.
        /// </summary>
        /// <param name="Vector0">Start DVector2d.</param>
        /// <param name="fractionParameter">Fractional position.  0 is start, 1 is end</param>
        /// <param name="Vector1">End DVector2d.</param>
        /// <returns>Interpolated DVector2d.</returns>
        [Description("Compute a DVector2d at fractional position between two DVector2d.  Returns result as static method value.")]
        public static DVector2d FromInterpolate(
            [Description("Start DVector2d.")]ref DVector2d Vector0,
            [Description("Fractional position.  0 is start, 1 is end")]double fractionParameter,
            [Description("End DVector2d.")]ref DVector2d Vector1
            )
        {
            DVector2d result;
            // Example: (0,0) to (10,20) at 0.25 gives (2.5,5).
            result.x = (Vector1.x - Vector0.x) * fractionParameter + Vector0.x;
            result.y = (Vector1.y - Vector0.y) * fractionParameter + Vector0.y;
            return result;
        }
        /// <summary>
        /// Sum an origin and a polar shift.  Return result as static function value.
        /// </summary>
        /// <param name="Origin">Origin of sum</param>
        /// <param name="distance">Distance to move in xy plane</param>
        /// <param name="angle">Angle of movement in xy plane</param>
        /// <returns>point shifted from origin by polar method.</returns>
        [Description("Sum an origin and a polar shift.  Return result as static function value.")]
        public static DVector2d FromPolarOffset(
            [Description("Origin of sum")]ref DVector2d Origin,
            [Description("Distance to move in xy plane")]double distance,
            [Description("Angle of movement in xy plane")]Angle angle
            )
        {
            DVector2d result;
            // Example: origin (1,1), distance 2 at 0 degrees gives (3,1).
            result.x = angle.Cos * distance + Origin.x;
            result.y = angle.Sin * distance + Origin.y;
            return result;
        }

        /// <summary>
        /// Dot product of instance with a vector given as x, y  components.
        /// DEPRECATED METHOD: Use DotProduct (double ax, double ay)
        /// </summary>
        /// <param name="ax">x part of second vector</param>
        /// <param name="ay">y part of second vector</param>
        /// <param name="az">UNUSED ARG</param>
        /// <returns>Dot product</returns>
        [Description("Dot product of instance with a vector given as x, y  components. DEPRECATED METHOD: Use DotProduct (double ax, double ay)")]
        public double DotProduct(
            [Description("x part of second vector")]double ax,
            [Description("y part of second vector")]double ay,
            [Description("UNUSED ARG")]double az
            )
        {
            // az is not used. The result matches the two-argument overload.
            return x * ax + y * ay;
        }


        /// <summary>
        /// Dot product of instance with a vector given as x, y  components
        /// </summary>
        /// <param name="ax">x part of second vector</param>
        /// <param name="ay">y part of second vector</param>
        /// <returns>Dot product</returns>
        [Description("Dot product of instance with a vector given as x, y  components")]
        public double DotProduct(
            [Description("x part of second vector")]double ax,
            [Description("y part of second vector")]double ay
            )
        {
            return x * ax + y * ay;
        }

        /// <summary>
        /// Dot product of instance and vector from an origin to a target point.
        /// </summary>
        /// <param name="BasePoint">Base point for second vector.</param>
        /// <param name="TargetPoint">Target point for second vector.</param>
        /// <returns>Dot product</returns>
        [Description("Dot product of instance and vector from an origin to a target point.")]
        public double DotVectorToTarget(
            [Description("Base point for second vector.")]ref DPoint2d BasePoint,
            [Description("Target point for second vector.")]ref DPoint2d TargetPoint
            )
        {
            // This avoids building the difference vector. The z parts of the 3d overload are
            // ignored.
            double dx = TargetPoint.x - BasePoint.x, dy = TargetPoint.y - BasePoint.y;
            return dy * y + dx * x;
        }

        /// <summary>
        /// Dot product of instance and vector from an origin to a target point.
        /// </summary>
        /// <param name="BasePoint">Base point for second vector.</param>
        /// <param name="TargetPoint">Target point for second vector.</param>
        /// <returns>Dot product</returns>
        [Description("Dot product of instance and vector from an origin to a target point.")]
        public double DotVectorToTarget(
            [Description("Base point for second vector.")]ref DPoint3d BasePoint,
            [Description("Target point for second vector.")]ref DPoint3d TargetPoint
            )
        {
            double dx = TargetPoint.x - BasePoint.x, dy = TargetPoint.y - BasePoint.y;
            return dy * y + dx * x;
        }

        /// <summary>
        /// Dot product of instance and Vector2
        /// </summary>
        /// <param name="Vector2">Second vector for cross product.</param>
        /// <returns>Dot product</returns>
        [Description("Dot product of instance and Vector2")]
        public double DotProduct(
            [Description("Second vector for cross product.")]ref DVector2d Vector2
            )
        {
            // A zero result means perpendicular, and a negative result means the angle is more
            // than 90 degrees.
            return Vector2.y * y + Vector2.x * x;
        }

        /// <summary>
        /// Replace instance vector by scaled vector.
        /// </summary>
        /// <param name="Vector">Vector to be scaled.</param>
        /// <param name="scale">Scale factor.</param>
        [Description("Replace instance vector by scaled vector.")]
        public void Scale(
            [Description("Vector to be scaled.")]ref DVector2d Vector,
            [Description("Scale factor.")]double scale
            )
        {
            // The instance may be Vector itself, because each component is read before it is
            // written.
            x = Vector.x * scale;
            y = Vector.y * scale;
        }

        /// <summary>
        /// Replace instance vector by negation of Vector
        /// </summary>
        /// <param name="Vector">Vector to negate</param>
        [Description("Replace instance vector by negation of Vector")]
        public void Negate(
            [Description("Vector to negate")]ref DVector2d Vector
            )
        {
            // This is safe when Vector is the instance, since each component reads only itself.
            x = -Vector.x;
            y = -Vector.y;
        }

        /// <summary>
        /// Negate instance vector in place
        /// </summary>
        [Description("Negate instance vector in place")]
        public void NegateInPlace()
        {
            x = -x;
            y = -y;
        }

        /// <summary>
        /// Replace instance vector by unit vector in direction of Vector.  Return
        /// prior magnitude.
        /// </summary>
        /// <param name="Vector">Unnormalized vector</param>
        /// <returns>Magnitude of original vector</returns>
        [Description("Replace instance vector by unit vector in direction of Vector.  Return prior magnitude.")]
        public double Normalize(
            [Description("Unnormalized vector")]ref DVector2d Vector
            )
        {
            double d = Vector.Magnitude;
            // A zero or NaN magnitude skips the division, which avoids dividing by zero.
            if (d > 0)
            {
                double s = 1.0 / d;
                x = Vector.x * s;
                y = Vector.y * s;
            }
            else
            {
                // With no usable length, the source is copied unchanged and the return value of 0
                // or NaN reports it to the caller.
                x = Vector.x;
                y = Vector.y;
            }
            return d;
        }

        /// <summary>
        /// Replace instance vector by contents scaled to given length.  Returns
        /// value is prior magnitude.
        /// </summary>
        /// <param name="length">Length of result vector</param>
        /// <returns>Magnitude of original vector</returns>
        [Description("Replace instance vector by contents scaled to given length.  Returns value is prior magnitude.")]
        public double ScaleToLength(
            [Description("Length of result vector")]double length
            )
        {
            // The instance is passed by ref as the source, so the overload reads and writes the
            // same storage. That works only because each component is read before it is
            // overwritten, x first and then y.
            return ScaleToLength(ref this, length);
        }
        /// <summary>
        /// Replace instance vector by Vector scaled to given length.  Return prior
        /// magnitude.
        /// </summary>
        /// <param name="Vector">Source vector</param>
        /// <param name="length">Length of output vector</param>
        /// <returns>Length of original vector</returns>
        [Description("Replace instance vector by Vector scaled to given length.  Return prior magnitude.")]
        public double ScaleToLength(
            [Description("Source vector")]ref DVector2d Vector,
            [Description("Length of output vector")]double length
            )
        {

            // The prior magnitude is taken before any component changes and is the return value.
            double d = Vector.Magnitude;
            // A NaN magnitude also fails this test and takes the fallback branch.
            if (d > 0)
            {
                // Example: (3,4) with length 10 gives d = 5 and s = 2, so the result is (6,8).
                double s = length / d;
                x = Vector.x * s;
                y = Vector.y * s;
            }
            else
            {
                // A zero source has no direction, so the result is put along +x with the requested
                // length.
                x = length;
                y = 0.0;
            }
            return d;

        }
        /// <summary>
        /// Normalize the instance vector in place.  Return prior magnitude as
        /// method value.
        /// </summary>
        /// <returns>Magnitude of original vector</returns>
        [Description("Normalize the instance vector in place.  Return prior magnitude as method value.")]
        public double NormalizeInPlace()
        {
            // When the magnitude is zero or NaN, the vector is left as it is and that value is
            // returned, so callers must check the return value before treating the result as unit
            // length.
            double d = Magnitude;
            if (d > 0)
            {
                // Multiplying by the reciprocal uses one division instead of two.
                double s = 1.0 / d;
                x *= s;
                y *= s;
            }
            return d;
        }
        /// <summary>
        /// Replace instance value by normalized bisector of Vector1 and Vector2
        /// </summary>
        /// <param name="Vector1">First input vector</param>
        /// <param name="Vector2">Second input vector</param>
        [Description("Replace instance value by normalized bisector of Vector1 and Vector2")]
        public void NormalizedBisector(
            [Description("First input vector")]ref DVector2d Vector1,
            [Description("Second input vector")]ref DVector2d Vector2
            )
        {
            // Both inputs are normalized first so that a longer input does not pull the bisector
            // toward itself.
            DVector2d UnitU = new DVector2d(), UnitV = new DVector2d();
            UnitU.Normalize(ref Vector1);
            UnitV.Normalize(ref Vector2);

            // Example: (2,0) and (0,4) become (1,0) and (0,1). Their half-sum (0.5,0.5) normalizes
            // to about (0.707,0.707). Opposite inputs sum to zero, and NormalizeInPlace then
            // leaves the zero vector.
            SumOf(ref UnitU, 0.5, ref UnitV, 0.5);
            NormalizeInPlace();
        }

        /// <summary>
        /// Test if instance vector is parallel to parameter vector.
        /// </summary>
        /// <param name="Vector2">Candidate parallel vector</param>
        /// <returns>true if the vectors are parallel.</returns>
        [Description("Test if instance vector is parallel to parameter vector.")]
        public bool IsParallelTo(
            [Description("Candidate parallel vector")]ref DVector2d Vector2
            )
        {
            // The squared magnitudes are kept so the test compares squares and needs no square
            // roots.
            double c = MagnitudeSquared;
            double d = Vector2.MagnitudeSquared;
            double tol = Geometry.SmallAngle;
            double dot = DotProduct(ref Vector2);
            // A negative dot rejects vectors that point opposite. A zero dot, for example when
            // either vector is zero, passes on to the cross test.
            if (dot < 0.0)
                return false; // Non parallel but opposite
            double cross = CrossProduct(ref Vector2);
            // This holds when |sin(angle)| <= SmallAngle, written as cross^2 <= tol^2 * |u|^2 *
            // |v|^2. A zero vector on either side makes both sides zero, so it reports parallel to
            // every vector.
            return cross * cross <= tol * tol * d * c;
        }

        /// <summary>
        /// Test if the instance vector is parallel or opposite to parameter vector.
        /// </summary>
        /// <param name="Vector2">Candidate parallel vector.</param>
        /// <returns>true if parallel or opposite direction.</returns>
        [Description("Test if the instance vector is parallel or opposite to parameter vector.")]
        public bool IsParallelOrOppositeTo(
            [Description("Candidate parallel vector.")]ref DVector2d Vector2
            )
        {
            double c = MagnitudeSquared;
            double d = Vector2.MagnitudeSquared;
            double tol = Geometry.SmallAngle;
            double cross = CrossProduct(ref Vector2);
            // This is the same sine test without the dot-product sign check, so opposite
            // directions are also accepted. A zero vector also passes.
            return cross * cross <= tol * tol * d * c;
        }



        /// <summary>
        /// Test if instance is perpendicular to parameter vector.
        /// </summary>
        /// <param name="Vector2">Candidate perpendicular vector.</param>
        /// <returns>true if the instance vector is perpendicular to the parameter vector.</returns>
        [Description("Test if instance is perpendicular to parameter vector.")]
        public bool IsPerpendicularTo(
            [Description("Candidate perpendicular vector.")]ref DVector2d Vector2
            )
        {
            // This is the squared length of the instance, taken as a dot with itself.
            double a = DotProduct(ref this);
            double d = Vector2.DotProduct(ref Vector2);
            double dot = DotProduct(ref Vector2);
            double tol = Geometry.SmallAngle;
            // This holds when |cos(angle)| <= SmallAngle. Example: with (1,0) and (tol,1), dot^2 =
            // tol^2 and the right side is tol^2 * (1 + tol^2), so they count as perpendicular. A
            // zero vector on either side also passes.
            return dot * dot <= tol * tol * d * a;
        }

        /// <summary>
        /// Angle from instance vector to end vector, using only xy parts. Range is -PI to PI.
        /// </summary>
        /// <param name="Vector2">End Vector</param>
        /// <returns>Angle from instance vector to parameter vector</returns>
        [Description("Angle from instance vector to end vector, using only xy parts. Range is -PI to PI.")]
        public Angle AngleTo(
            [Description("End Vector")]ref DVector2d Vector2
            )
        {
            // Atan2 of the cross and dot gives the signed angle from the instance to Vector2,
            // positive counterclockwise. Its range is -PI to PI, and it stays accurate near 0 and
            // near PI, where an arccos of the dot would not. When either vector is zero,
            // Math.Atan2(0, 0) gives 0.
            double cross = CrossProduct(ref Vector2);
            double dot = DotProduct(ref Vector2);
            return Angle.FromRadians(Math.Atan2(cross, dot));
        }


        /// <summary>
        /// (DEPRECATED Use Rotate(DVec2d,Angle))
        /// Replace the instance vector by Vector rotated by angle theta around the
        /// z axis.
        /// </summary>
        /// <param name="Vector">Vector to rotate around z axis.</param>
        /// <param name="theta">Angle to rotate</param>
        [Description("(DEPRECATED Use Rotate(DVec2d,Angle)) Replace the instance vector by Vector rotated by angle theta around the z axis.")]
        public void Rotate(
            [Description("Vector to rotate around z axis.")]ref DVector3d Vector,
            [Description("Angle to rotate")]Angle theta
            )
        {
            // The source components are copied before the instance is written, so passing the
            // instance's own storage still rotates correctly. The z component of the source is
            // ignored.
            double vxtemp, vytemp, s, cth;
            s = theta.Sin;
            cth = theta.Cos;
            vxtemp = Vector.x;
            vytemp = Vector.y;
            // Counterclockwise rotation: (x cos - y sin, x sin + y cos). Example: rotating (1,0)
            // by 90 degrees gives (0,1), subject to rounding in Sin and Cos.
            x = vxtemp * cth - vytemp * s;
            y = vytemp * cth + vxtemp * s;
        }

        /// <summary>
        /// Rotate the instance vector in place around the z axis.
        /// </summary>
        /// <param name="theta">Angle to rotate.</param>
        [Description("Rotate the instance vector in place around the z axis.")]
        public void Rotate(
            [Description("Angle to rotate.")]
            Angle theta
            )
        {
            double vxtemp, vytemp, s, cth;
            s = theta.Sin;
            cth = theta.Cos;
            // The old x must be kept in a temporary, because y is computed from it after x has
            // already been overwritten.
            vxtemp = x;
            vytemp = y;
            x = vxtemp * cth - vytemp * s;
            y = vytemp * cth + vxtemp * s;
        }

        /// <summary>
        /// Replace the instance vector by Vector rotated by angle theta around the z axis.
        /// </summary>
        /// <param name="Vector">Vector to rotate around z axis.</param>
        /// <param name="theta">Angle to rotate</param>
        [Description("Replace the instance vector by Vector rotated by angle theta around the z axis.")]
        public void Rotate(
            [Description("Vector to rotate around z axis.")]ref DVector2d Vector,
            [Description("Angle to rotate")]Angle theta
            )
        {
            double vxtemp, vytemp, s, cth;
            s = theta.Sin;
            cth = theta.Cos;
            // The temporaries guard against Vector and the instance being the same storage.
            vxtemp = Vector.x;
            vytemp = Vector.y;
            x = vxtemp * cth - vytemp * s;
            y = vytemp * cth + vxtemp * s;
        }

        /// <summary>
        /// Cross product of instance vector and Vector2.
        /// </summary>
        /// <param name="Vector2">Second vector of cross product</param>
        /// <returns>Cross product</returns>
        [Description("Cross product of instance vector and Vector2.")]
        public double CrossProduct(
            [Description("Second vector of cross product")]ref DVector2d Vector2
            )
        {
            // This is the z component of the 3d cross product: x*v.y - y*v.x. It is positive when
            // Vector2 lies counterclockwise from the instance. Example: (1,0) x (0,1) = 1 and
            // (0,1) x (1,0) = -1.
            return Vector2.y*x - Vector2.x*y;
        }


        /// <summary>
        /// Test if the line containing the instance vector is in the smaller sector
        /// between the lines containing undirected Vector0 and Vector1.
        /// </summary>
        /// <param name="Vector0">First vector for bounding sectors.</param>
        /// <param name="Vector1">Second vector for bounding sectors.</param>
        /// <returns>true if the instance vector is in the sector between Vector0 and Vector1.</returns>
        [Description("Test if the line containing the instance vector is in the smaller sector between the lines containing undirected Vector0 and Vector1.")]
        public bool IsVectorInSmallerSector(
            [Description("First vector for bounding sectors.")]ref DVector2d Vector0,
            [Description("Second vector for bounding sectors.")]ref DVector2d Vector1
            )
        {
            // A cross product of V0 with V1 that is zero or more means V1 lies counterclockwise
            // from V0 within half a turn. The sector tested is then the one from V0
            // counterclockwise to V1. Otherwise the roles are swapped, so the narrower of the two
            // sectors is always the one tested.
            if (Vector0.CrossProduct(ref Vector1) >= 0.0)
            {
                // Both tests are inclusive, so a vector lying along either boundary counts as
                // inside. A zero instance vector gives zero crosses and also passes.
                return Vector0.CrossProduct(ref this) >= 0.0 && this.CrossProduct(ref Vector1) >= 0.0;
            }
            else
            {
                // With V1 counterclockwise behind V0, the smaller sector runs from V1
                // counterclockwise to V0.
                return Vector1.CrossProduct(ref this) >= 0.0 && this.CrossProduct(ref Vector0) >= 0.0;
            }
        }

        /// <summary>
        /// Test if the instance vector is in the CCW sector from (directed) Vector0 to
        /// Vector1, when viewed with the cross product of the two vectors towards eye.
        /// </summary>
        /// <param name="Vector0">Vector at start of sector.</param>
        /// <param name="Vector1">Vector at end of sector.</param>
        /// <returns>true if the instance vector is in the sector.</returns>
        [Description("Test if the instance vector is in the CCW sector from (directed) Vector0 to Vector1, when viewed with the cross product of the two vectors towards eye.")]
        public bool IsVectorInCCWSector(
            [Description("Vector at start of sector.")]ref DVector2d Vector0,
            [Description("Vector at end of sector.")]ref DVector2d Vector1
            )
        {
            // The sector always runs counterclockwise from V0 to V1. When V1 is within half a turn
            // (cross >= 0), the instance must satisfy both side tests.
            if (Vector0.CrossProduct(ref Vector1) >= 0.0)
            {
                return Vector0.CrossProduct(ref this) >= 0.0 && this.CrossProduct(ref Vector1) >= 0.0;
            }
            else
            {
                // When the sweep from V0 to V1 exceeds half a turn (cross < 0), the sector is the
                // union of two half-planes, so either test suffices. Example: V0 = (1,0), V1 =
                // (0,-1) spans 270 degrees. The instance (-1,0) gives V0 x this = 0, so it is
                // inside.
                return Vector0.CrossProduct(ref this) >= 0.0 || this.CrossProduct(ref Vector1) >= 0.0;
            }
        }

        /// <summary>
        /// Simultaneously replace VectorU by (c*VectorU+s*VectorV), and VectorV
        /// by (-s*VectorU + c*VectorV), with both vector specified by components.
        /// </summary>
        /// <param name="ux">x component of U vector (read/write)</param>
        /// <param name="uy">y component of U vector (read/write)</param>
        /// <param name="uz">z component of U vector (read/write)</param>
        /// <param name="vx">x component of V vector (read/write)</param>
        /// <param name="vy">y component of V vector (read/write)</param>
        /// <param name="vz">z component of V vector (read/write)</param>
        /// <param name="c">Cosine of rotation</param>
        /// <param name="s">Sine of rotation</param>
        [Description("Simultaneously replace VectorU by (c*VectorU+s*VectorV), and VectorV by (-s*VectorU + c*VectorV), with both vector specified by components.")]
        public static void GivensRotationInPlace(
            [Description("x component of U vector (read/write)")]ref double ux,
            [Description("y component of U vector (read/write)")]ref double uy,
            [Description("z component of U vector (read/write)")]ref double uz,
            [Description("x component of V vector (read/write)")]ref double vx,
            [Description("y component of V vector (read/write)")]ref double vy,
            [Description("z component of V vector (read/write)")]ref double vz,
            [Description("Cosine of rotation")]double c,
            [Description("Sine of rotation")]double s
            )
        {
            // The new values are built in temporaries because each new U component needs the old V
            // component, and each new V component needs the old U component. Writing ux before
            // tempV.x is computed would feed the already-rotated ux into V.
            DVector2d tempU, tempV;
            // U' = c*U + s*V. Example with c = 0, s = 1: U' = V and V' = -U, a quarter turn of the
            // pair.
            tempU.x = vx * s + c * ux;
            tempU.y = uy * c + vy * s;

            // V' = -s*U + c*V. This uses the original ux and uy, which are still unchanged at this
            // point.
            tempV.x = vx * c - s * ux;
            tempV.y = vy * c - uy * s;
            double wz = uz * c + vz * s;
            vz = vz * c - uz * s;
            uz = wz;

            // The outputs are written back only after all four new values exist. This keeps the
            // step correct even when the same variable is passed for more than one ref argument.
            ux = tempU.x;
            uy = tempU.y;

            vx = tempV.x;
            vy = tempV.y;
        }

        /// <summary>
        /// Simultaneously replace VectorU by (c*VectorU+s*VectorV), and VectorV
        /// by (-s*VectorU + c*VectorV)
        /// </summary>
        /// <param name="VectorU">U vector to rotate (read/write)</param>
        /// <param name="VectorV">V vector to rotate(read/write)</param>
        /// <param name="c">Cosine of rotation</param>
        /// <param name="s">Sine of rotation</param>
        [Description("Simultaneously replace VectorU by (c*VectorU+s*VectorV), and VectorV by (-s*VectorU + c*VectorV)")]
        public static void GivensRotationInPlace(
            [Description("U vector to rotate (read/write)")]ref DVector2d VectorU,
            [Description("V vector to rotate (read/write)")]ref DVector2d VectorV,
            [Description("Cosine of rotation")]double c,
            [Description("Sine of rotation")]double s
            )
        {
            // The temporaries keep the result right when VectorU and VectorV refer to the same
            // storage, and they keep each output from reading a half-updated input.
            DVector2d tempU, tempV;
            // U' = c*U + s*V. Example with c = 0.6, s = 0.8, U = (1,0), V = (0,1): U' = (0.6, 0.8)
            // and V' = (-0.8, 0.6).
            tempU.x = VectorU.x * c + VectorV.x * s;
            tempU.y = VectorU.y * c + VectorV.y * s;

            tempV.x = VectorV.x * c - VectorU.x * s;
            tempV.y = VectorV.y * c - VectorU.y * s;

            // Whole-struct assignment is done last, after both temporaries are complete.
            VectorU = tempU;
            VectorV = tempV;
        }

        /// <summary>
        /// Replace (possibly skewed) VectorU and VectorV by perpendicular major/minor
        /// axis vectors for the ellipse they span.
        /// Apply the same Givens rotation to VectorR and VectorS.
        /// </summary>
        /// <param name="VectorU">First vector to orthogonalize.</param>
        /// <param name="VectorV">Second vector to orthogonalize.</param>
        /// <param name="c">Computed cosine of rotation angle.</param>
        /// <param name="s">Computed sine of rotation angle.</param>
        /// <param name="VectorR">Vector to rotate (to indicate evolving composite rotation)</param>
        /// <param name="VectorS">Vector to rotate (to indciated evolving composite rotation)</param>
        [Description("Replace (possibly skewed) VectorU and VectorV by perpendicular major/minor axis vectors for the ellipse they span.  Apply the same Givens rotation to VectorR and VectorS.")]
        public static void ImplicitJacobiStep(
            [Description("First vector to orthogonalize.")]ref DVector2d VectorU,
            [Description("Second vector to orthogonalize.")]ref DVector2d VectorV,
            [Description("Computed cosine of rotation angle.")]out double c,
            [Description("Computed sine of rotation angle.")]out double s,
            [Description("Vector to rotate (to indicate evolving composite rotation)")]ref DVector2d VectorR,
            [Description("Vector to rotate (to indciated evolving composite rotation)")]ref DVector2d VectorS
            )
        {
            // u.u - v.v and 2 u.v are the diagonal difference and twice the off-diagonal of the
            // Gram matrix of U and V. This step picks the rotation that JacobiStep would pick for
            // that matrix, without building the matrix. When U and V are already perpendicular, 2
            // u.v is zero.
            Angle.HalfAngleFunctions(out c, out s,
                VectorU.DotProduct(ref VectorU) - VectorV.DotProduct(ref VectorV),
                VectorU.DotProduct(ref VectorV) * 2.0
                );

            // U and V are rotated together as a pair. The Givens call must read both old vectors
            // before writing either one.
            DVector2d.GivensRotationInPlace(ref VectorU, ref VectorV, c, s);
            // R and S get the identical c, s so they record the rotation that was applied to U and
            // V.
            DVector2d.GivensRotationInPlace(ref VectorR, ref VectorS, c, s);

        }
        /// <summary>
        /// Apply a two sided jacobi step to the xy rows and columns of a (presumably
        /// symmetric) 3x3 matrix.Also apply rotation to two row vectors, which are usually
        /// the rows of an evolving composite rotation matrix.
        /// </summary>
        /// <param name="axx">xx matrix entry (read/write)</param>
        /// <param name="axy">xy matrix entry (read/write)</param>
        /// <param name="axz">xz matrix entry (read/write)</param>
        /// <param name="ayx">yx matrix entry (read/write)</param>
        /// <param name="ayy">yy matrix entry (read/write)</param>
        /// <param name="ayz">yz matrix entry (read/write)</param>
        /// <param name="azx">zx matrix entry (read/write)</param>
        /// <param name="azy">zy matrix entry (read/write)</param>
        /// <param name="c"> returned cosine of rotation angle.</param>
        /// <param name="s"> returned sine of rotation angle.</param>
        /// <param name="VectorR">First vector of Givens rotation.  Usually a row
        /// of an evolving rotation matrix.</param>
        /// <param name="VectorS">Second vector of Givens rotation. Usually a row
        /// of an evolving rotation matrix.</param>
        [Description("Apply a two sided jacobi step to the xy rows and columns of a (presumably symmetric) 3x3 matrix.Also apply rotation to two row vectors, which are usually the rows of an evolving composite rotation matrix.")]
        public static void JacobiStep(
            [Description("xx matrix entry (read/write)")]ref double axx,
            [Description("xy matrix entry (read/write)")]ref double axy,
            [Description("xz matrix entry (read/write)")]ref double axz,
            [Description("yx matrix entry (read/write)")]ref double ayx,
            [Description("yy matrix entry (read/write)")]ref double ayy,
            [Description("yz matrix entry (read/write)")]ref double ayz,
            [Description("zx matrix entry (read/write)")]ref double azx,
            [Description("zy matrix entry (read/write)")]ref double azy,
            [Description(" returned cosine of rotation angle.")]out double c,
            [Description(" returned sine of rotation angle.")]out double s,
            [Description("First vector of Givens rotation.  Usually a row of an evolving rotation matrix.")]ref DVector2d VectorR,
            [Description("Second vector of Givens rotation. Usually a row of an evolving rotation matrix.")]ref DVector2d VectorS
            )
        {
            // The pair c, s is derived from the diagonal difference axx - ayy and twice the
            // off-diagonal axy. These are the two quantities that fix the rotation angle of a
            // symmetric 2x2 block. HalfAngleFunctions turns them into the cosine and sine that
            // both rotations below use.
            Angle.HalfAngleFunctions(out c, out s, axx - ayy, axy * 2.0);

            // This first call rotates the x and y columns: U is (axx, ayx, azx) and V is (axy,
            // ayy, azy). The call after it reads the updated axx, axy, ayx and ayy, so swapping
            // the two calls gives a different matrix when the input is not symmetric.
            GivensRotationInPlace(ref axx, ref ayx, ref azx, ref axy, ref ayy, ref azy, c, s);
            // This second call rotates the x and y rows: U is (axx, axy, axz) and V is (ayx, ayy,
            // ayz). Together with the column rotation this applies the rotation from both sides.
            // The z row entries azx and azy change only in the column step, and axz and ayz only
            // in the row step.
            GivensRotationInPlace(ref axx, ref axy, ref axz, ref ayx, ref ayy, ref ayz, c, s);
            // VectorR and VectorS get the same c, s, so repeated steps accumulate the composite
            // rotation in them. The matrix entries shift by that same rotation.
            GivensRotationInPlace(ref VectorR, ref VectorS, c, s);
        }

        /// <summary>
        /// The static constructor runs before the type's static fields are first used. Zero, UnitX
        /// and UnitY are ordinary public static fields, so any assignment to them is seen by all
        /// later users.
        /// </summary>
        static DVector2d()
        {
            Zero = new DVector2d(0.0, 0.0);
            UnitX = new DVector2d(1.0, 0.0);
            UnitY = new DVector2d(0.0, 1.0);
        }
    };
}
#endregion
