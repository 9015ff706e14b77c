using System;
using System.ComponentModel;   // Required for Description attribute on methods.
using System.Messaging;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Bentley.Geometry
{
//! <summary>A structure containing three double precision floating-point (x,y,z) values.</summary>
[Serializable()]
public struct DPoint3d
{
    /// <summary>X component of the DPoint3d.</summary>
    public double x;
    /// <summary>Y component of the DPoint3d.</summary>
    public double y;
    /// <summary>Z component of the DPoint3d.</summary>
    public double z;
    /// <summary>Copy from a DVector3d</summary>
    /// <param name="Source">Source vector.</param>
    [Description ("Copy xyz from DVector3d."),]
        public DPoint3d ([Description ("Source vector.")]ref DVector3d Source){x = Source.x; y = Source.y; z = Source.z;} 
    /// <summary>Copy from a DVector2d</summary>
    /// <param name="Source">Source vector</param>
    [Description ("Copy xyz from DVector2d."),]
        public DPoint3d ([Description ("Source vector")]ref DVector2d Source){x = Source.x; y = Source.y; z = 0.0;} 
    /// <summary>Copy from a DPoint2d</summary>
    /// <param name="Source">Source point</param>
    [Description ("Copy from DPoint2d."),]
        public DPoint3d ([Description ("Source point")]ref DPoint2d Source){x = Source.x; y = Source.y; z = 0.0;} 

    //! <summary>Initalize DPoint3d to the switches x=aX, y=aY and the immediate z=0.0.</summary>
    [Description ("Constructor from immediate x,y"),]
        public DPoint3d ([Description ("x part")]double ax, [Description ("y part")]double ay){x = ax; y = ay; z = 0.0;}

    //! <summary>Initalize DPoint3d to the switches x=aX, y=aY, and z=az.</summary>
    [Description ("Constructor from immediate xyz"),]
        public DPoint3d ([Description ("x part")]double ax, [Description ("y part")]double ay, [Description ("z part")]double az){x = ax; y = ay; z = az;}

    /// <summary>Return a string representation of the DPoint3d using Bentley custom XML syntax in the following
    /// format: &lt;DPoint3d xyz="#,#,#"/&gt;.</summary>

    [Description("Return String representation")]
    public override string ToString() {return String.Format ("<DPoint3d xyz=\"{0},{1},{2}\"/>", x.ToString(), y.ToString(), z.ToString());}
        
        
    

    //! Assignment of double value with specific index.
    //! @param a new value
    //! @param index index to be modified
    [Description ("Set a single component identified by cylic index (0,1,2 = x,y,z)."),]
      public void SetComponent ([Description ("new value")]double a, [Description ("index")]int index) 
                {index = Geometry.Cyclic3dAxis(index); if (index == 0) x = a; else if (index == 1) y = a; else z = a;}

    //! query double value with specific index
    //! @param index index to be queried
    //! @return X property if index is zero, copy of Y if &lt;= 1. Otherwise copy of z.
    [Description ("Get a component by index.   Out of range index is interpretted cylclically."),]
    public double GetComponent ([Description ("Component index.  x,y,z are 0, 1, 2")]int index) {index = Geometry.Cyclic3dAxis (index); if (index == 0) return x; else if (index == 1) return y; else return z;}
 
    /// <summary>Property reader for a component by index.</summary>
    [IndexerName ("Component")][Description ("Property reader for a component by index.")]
    public double this[[Description ("Component index.")] int i] {get {return GetComponent(i);} set {SetComponent(value, i);}}

    /// <summary>Copies from a DPoint2d. The z-coordinate is set to z=0.0.</summary>
    /// <param name="Source">Source is of type &lt;DPoint2d&gt;.</param>
    [Description ("Copy from a DPoint2d"),]
      public void Init ([Description ("Point to copy")]ref DPoint2d Source)
        {x = Source.x; y = Source.y; z = 0.0;}

    /// <summary>Copies from a DVector2d. The z-coordinate is set to z=0.0.</summary>
    /// <param name="Source">Source is of type &lt;DVector2d&gt;.</param>
    [Description ("Copy from a DVector2d"),]
      public void Init ([Description ("Vector to copy")]ref DVector2d Source)
        {x = Source.x; y = Source.y; z = 0.0;}



    /// <summary>Copies from a DPoint3d.</summary>
    /// <param name="Source">Source is of type &lt;DPoint3d&gt;.</param>
    [Description ("Copy from a DPoint3d"),]
      public void Init ([Description ("Source DPoint3d")]ref DPoint3d Source)
        {x = Source.x; y = Source.y; z = Source.z;}

    /// <summary>Copies from a DVector3d.</summary>
    /// <param name="Source">Source is of type &lt;DVector3d&gt;.</param>
    [Description ("Copy from a DVector3d"),]
      public void Init ([Description ("Source DVector3d")]ref DVector3d Source)
        {x = Source.x; y = Source.y; z = Source.z;}

    //! <summary>Sets x=aX, y=aY, and the value z=0.0. Defines a 2D point (z=0).</summary>
    //! <param name="ax">X-coordinate of the &lt;DPoint3d&gt;.</param>
    //! <param name="ay">Y-coordinate of the &lt;DPoint3d&gt;.</param>
    [Description ("Initialize from immediate x,y values at z=0."),]
        public void Init ([Description ("x coordinate")]double ax, [Description ("y coordinate")]double ay){x = ax; y = ay; z = 0.0;}


    //! <summary>Set x=ax, y=ay, z=az. Fully 3D point.</summary>
    //! <param name="ax">X-coordinate of the &lt;DPoint3d&gt;.</param>
    //! <param name="ay">Y-coordinate of the &lt;DPoint3d&gt;.</param>
    //! <param name="az">Z-coordinate of the &lt;DPoint3d&gt;.</param>
    [Description ("Initialize from immediate x,y,z values"),]
    public void Init ([Description ("x coordinate")]double ax, [Description ("y coordinate")]double ay, [Description ("z coordinate")]double az){x = ax; y = ay; z = az; }

    /// <summary>Initialize a 2D DPoint3d (z=0) to polar coordinates (radius,angle).</summary>
    /// <remarks>Computes x=R*cos(angle), y=R*sin(angle), z=0.0</remarks>
    /// <param name="R">Radius of the point.</param>
    /// <param name="Theta">Angle of the point.</param>
    [Description ("Initialize from polar radius and angle at z=0."),]
        public void InitPolar ([Description ("Radius")]double R, [Description ("Angle")]Angle Theta)
        {x = Theta.Cos * R; y = Theta.Sin * R; z = 0.0;}

    //! <summary>Simple make-point method.</summary>
    //! <returns>A point &lt;DPoint3d&gt;.</returns>
    //! <param name="x">X-coordinate of the &lt;DPoint3d&gt;.</param>
    //! <param name="y">Y-coordinate of the &lt;DPoint3d&gt;.</param>
    //! <param name="z">Z-coordinate of the &lt;DPoint3d&gt;.</param>
    [Description ("Return a (newly constructed) DPoint3d from immedate xyz"),]
    public static DPoint3d FromXYZ ([Description ("x value")]double x, [Description ("y value")]double y, [Description ("z value")]double z){DPoint3d xyz; xyz.x = x; xyz.y = y; xyz.z = z; return xyz;}


    /// <summary>Simple make-point method.</summary>
    /// <returns>A point &lt;DPoint3d&gt;.</returns>
    /// <param name="source">A new &lt;DPoint4d&gt;.</param>
    [Description ("Return a (newly constructed) DPoint3d from immedate xyz (ignores weight part of source)"),]
        public static DPoint3d FromRealPart ([Description ("Source coordinates")]ref DPoint4d source)
        {DPoint3d xyz; xyz.x = source.x; xyz.y = source.y; xyz.z = source.z; return xyz;}


    /// <summary>Simple two dimensional make-point method.</summary>
    /// <returns>A point &lt;DPoint3d&gt;.</returns>
    /// <param name="x">X-coordinate of the &lt;DPoint3d&gt;.</param>
    /// <param name="y">Y-coordinate of the &lt;DPoint3d&gt;.</param>
    [Description ("Return a (newly constructed) DPoint3d from immedate xy."),]
      public static DPoint3d FromXY ([Description ("x value")]double x, [Description ("y value")]double y){DPoint3d xyz; xyz.x = x; xyz.y = y; xyz.z = 0.0; return xyz;}

    /// <summary>Simple two dimensional make-point method about the switches (radius, angle).</summary>
    /// <returns>A point in cartesian coordinates with z=0.</returns>
    /// <param name="R">Radius of the &lt;DPoint3d&gt;.</param>
    /// <param name="Theta">Angle of the &lt;DPoint3d&gt;.</param>
    [Description ("Return a (newly constructed) DPoint3d from polar radius and angle at z=0."),]
        public static DPoint3d FromPolar ([Description ("Radius")]double R, [Description ("Angle")]Angle Theta)
        {DPoint3d xyz; xyz.x = Theta.Cos * R; xyz.y = Theta.Sin * R; xyz.z = 0.0; return xyz;}

    //! <summary>Initalize in Cylindrical coordinates about the switches (radius, theta, zvalue).</summary>
    //! <remarks>Computes x=r*cos(theta), y=r*sin(theta), z=zvalue.</remarks>
    //! <param name="R">Cylindrical radius of the &lt;DPoint3d&gt;.</param>
    //! <param name="Theta">Cylindrical angle of the &lt;DPoint3d&gt;.</param>
    //! <param name="Z">Axial coordinate of the &lt;DPoint3d&gt;.</param>
    [Description ("Initialize cylindrical coordinates with radius and angle in xy plane, axiz along z"),]
        public void InitCylindrical ([Description ("Radius")]double R, [Description ("Angle")]Angle Theta, [Description ("Axial coordinate")]double Z)
        {x = Theta.Cos * R; y = Theta.Sin * R; z = Z;}
    //! <summary>Cylindrical coordinate make-point method.</summary>
    //! <returns>A point &lt;DPoint3d&gt; from cylindrical coordinates.</returns>
    //! <param name="R">Cylindrical radius of the &lt;DPoint3d&gt;.</param>
    //! <param name="Theta">Cylindrical angle of the &lt;DPoint3d&gt;.</param>
    //! <param name="Z">Axial coordinate of the &lt;DPoint3d&gt;.</param>
    [Description ("Return a (newly constructed) DPoint3d from cylinder radius, xy angle, and z axis."),]
    public static DPoint3d FromCylindrical ([Description ("Radius")]double R, [Description ("Angle")]Angle Theta, [Description ("Axial coordinate")]double Z){
        // Example: R=2, Theta=90 degrees, Z=5 gives about (0,2,5); x is only near zero because of
        // cosine rounding.
        DPoint3d xyz;
        xyz.x = Theta.Cos * R;
        xyz.y = Theta.Sin * R;
        xyz.z = Z;
        return xyz;
    }

    /// <summary>Initalize DPoint3d to spherical coordinates about the switches (radius, longitude, latitude).</summary>
    /// <remarks>Computes x=r*cos(longitude)*cos(latitude), y=r*sin(longitude)*cos(latitude), z=r*sin(latitude).</remarks>
    /// <param name="R">Spherical radius of the &lt;DPoint3d&gt;.</param>
    /// <param name="Longitude">Cylindrical angle of the &lt;DPoint3d&gt;.</param>
    /// <param name="Latitude">Latitude of the &lt;DPoint3d&gt;.</param>
    [Description ("Initalize in spherical coordinates with Longitude from X towards Y and Latitude from X towards Z."),]
        public void InitSpherical ([Description ("Sphere Radius")]double R, [Description ("Angle around equator")]Angle Longitude, [Description ("Angle from equator towards north pole on Z axis")]Angle Latitude)
        {
        // cos(latitude) scales the xy radius. At latitude ±90 degrees the point sits on the z
        // axis, up to rounding of the cosine.
        double cosPhi = Latitude.Cos;

        // Example: R=2, longitude 0, latitude 60 degrees gives x=1, y=0, z about 1.732.
        x = Longitude.Cos * cosPhi * R;
        y = Longitude.Sin * cosPhi * R;
        z = Latitude.Sin * R;
        }


    //! <summary>Spherical coordinate make-point method.</summary>
    //! <returns>A point &lt;DPoint3d&gt; from spherical coordinates.</returns>
    //! <param name="R">Spherical radius of the &lt;DPoint3d&gt;.</param>
    //! <param name="Longitude">Cylindrical angle of the &lt;DPoint3d&gt;.</param>
    //! <param name="Latitude">Latitude of the &lt;DPoint3d&gt;.</param>
    [Description ("Return a (newly constructed) DPoint3d in spherical coordinates with Longitude from X towards Y and Latitude from XY plane towards Z."),]
      public static DPoint3d FromSpherical ([Description ("Sphere Radius")]double R, [Description ("Angle around equator")]Angle Longitude, [Description ("Angle from equator towards north pole on Z axis")]Angle Latitude)
      {
        // Same formula as InitSpherical; the horizontal radius is R*cos(latitude).
        double cosPhi = Latitude.Cos;

        return DPoint3d.FromXYZ (Longitude.Cos * cosPhi * R, Longitude.Sin * cosPhi * R, Latitude.Sin * R);
        }

    //! <summary>Performs an inplace vector addition.</summary>
    //! <param name="Vector">Vector to be added to the &lt;DPoint3d&gt;.</param>
    [Description ("Inplace vector addition."),]
        public void AddInPlace ([Description ("Vector to add")]ref DVector3d Vector)
        {x = Vector.x + x; y = Vector.y + y; z = Vector.z + z;}

    //! <summary>Performs an inplace vector subtraction.</summary>
    //! <param name="Vector2">Vector to be subtracted from the &lt;DPoint3d&gt;.</param>
    [Description ("Inplace vector subtraction."),]
        public void SubtractInPlace ([Description ("Vector to subtract")]ref DVector3d Vector2)
        {x = x - Vector2.x; y = y - Vector2.y; z = z - Vector2.z;}

    //! <summary>Performs an inplace scaling.</summary>
    //! <param name="scale">Scale factor to be applied to the &lt;DPoint3d&gt;.</param>
    [Description ("Inplace scaling"),]
        public void ScaleInPlace ([Description ("scale factor")]double scale)
        {x = x * scale; y = y * scale; z = z * scale;}
    /// <summary>Adds an origin and 3 scaled vectors.</summary>
    /// <param name="Origin">Origin of the sum of vectors.</param>
    /// <param name="Vector1">Vector to be added to and scaled.</param>
    /// <param name="scale1">Scale factor for Vector1.</param>
    /// <param name="Vector2">Vector to be added to and scaled.</param>
    /// <param name="scale2">Scale factor for Vector2.</param>
    /// <param name="Vector3">Vector to be added to and scaled.</param>
    /// <param name="scale3">Scale factor for Vector3.</param>
    [Description("Sum an origin and 3 scaled vectors.  Place result in instance.")]
    public void SumOf([Description("Origin of sum")]ref DPoint3d Origin,
                [Description("First vector to be scaled and added.")]ref DVector3d Vector1, [Description("First scale factor.")]double scale1,
                [Description("Second vector to be scaled and added.")]ref DVector3d Vector2, [Description("Second scale factor.")]double scale2,
                [Description("Third vector to be scaled and added.")]ref DVector3d Vector3, [Description("Third scale factor")]double scale3)
        {x = Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3 + Origin.x;
        // Each vector has its own scale factor, and Origin is added last.
        y = Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3 + Origin.y; 
         z = Vector1.z * scale1 + Vector2.z * scale2 + Vector3.z * scale3 + Origin.z;}
    
    /// <summary>Adds an origin and 2 scaled vectors.</summary>
    /// <param name="Origin">Origin of the sum of vectors.</param>
    /// <param name="Vector1">Vector to be added to and scaled.</param>
    /// <param name="scale1">Scale factor for Vector1.</param>
    /// <param name="Vector2">Vector to be added to and scaled.</param>
    /// <param name="scale2">Scale factor for Vector2.</param>
    [Description("Sum an origin and 2 scaled vectors.  Place result in instance.")]
    public void SumOf([Description("Origin of sum")]ref DPoint3d Origin,
                [Description("First vector to be scaled and added.")]ref DVector3d Vector1, [Description("First scale factor.")]double scale1,
                [Description("Second vector to be scaled and added.")]ref DVector3d Vector2, [Description("Second scale factor.")]double scale2)
        {x = Vector1.x * scale1 + Vector2.x * scale2 + Origin.x;
        y = Vector1.y * scale1 + Vector2.y * scale2 + Origin.y; 
         z = Vector1.z * scale1 + Vector2.z * scale2 + Origin.z;}
    
    /// <summary>Adds an origin and a scaled vector.</summary>
    /// <param name="Origin">Origin of the sum.</param>
    /// <param name="Vector">Vector to be added to.</param>
    /// <param name="scale">Scale factor for Vector.</param>
    [Description("Sum an origin and scaled vector.  Place result in instance.")]
    public void SumOf ([Description("Origin of sum")]ref DPoint3d Origin,
                [Description("Vector to be scaled and added.")]ref DVector3d Vector, [Description("Scale factor.")]double scale)
        {x = Vector.x * scale + Origin.x; y = Vector.y * scale + Origin.y; z = Vector.z * scale + Origin.z;}
    
    //! <summary>Adds an origin and a vector product.</summary>
    //! <param name="Origin">Origin of the sum.</param>
    //! <param name="Matrix">Matrix to be multipled.</param>
    //! <param name="Vectorx">X-coordinate of Vector.</param>
    //! <param name="Vectory">Y-coordinate of Vector.</param>
    //! <param name="Vectorz">Z-coordinate of Vector.</param>
    [Description("Sum an origin and the product of a matrix and vector, with the vector given as xyz components. Place result in instance.")]
    public void SumOf ([Description("Origin of sum")]ref DPoint3d Origin, 
                [Description("Matrix part of product term")]ref DMatrix3d Matrix, [Description("x component of vector")]double Vectorx, [Description("y component of vector")]double Vectory, [Description("z component of vector")]double Vectorz)
        {x = Matrix.coffxx * Vectorx + Matrix.coffxy * Vectory + Matrix.coffxz * Vectorz + Origin.x;
         // Each row of the matrix is dotted with (Vectorx, Vectory, Vectorz), then Origin is
         // added.
         y = Matrix.coffyx * Vectorx + Matrix.coffyy * Vectory + Matrix.coffyz * Vectorz + Origin.y; 
         z = Matrix.coffzx * Vectorx + Matrix.coffzy * Vectory + Matrix.coffzz * Vectorz + Origin.z;}
    
    /// <summary>Adds an origin and a vector product.</summary>
    /// <param name="Origin">Origin of the sum.</param>
    /// <param name="Matrix">Matrix part of product term.</param>
    /// <param name="Vector">Vector part of product term.</param>
    [Description("Sum an origin and the product of a matrix and vector. Place result in instance.")]
    public void SumOf ([Description("Origin of sum.")]ref DPoint3d Origin, 
                [Description("Matrix part of product term.")]ref DMatrix3d Matrix, [Description("Vector part of product term.")]ref DVector3d Vector)
        {x = Matrix.coffxz * Vector.z + Matrix.coffxy * Vector.y + Matrix.coffxx * Vector.x + Origin.x;
         // Same row-times-vector product as the component overload, with the terms summed in
         // reverse order.
         y = Matrix.coffyz * Vector.z + Matrix.coffyy * Vector.y + Matrix.coffyx * Vector.x + Origin.y; 
         z = Matrix.coffzz * Vector.z + Matrix.coffzy * Vector.y + Matrix.coffzx * Vector.x + Origin.z;}
    
    /// <summary>Adds an origin point and vector.</summary>
    /// <param name="Origin">Origin of the sum.</param>
    /// <param name="Vector">Vector to be added.</param>
    [Description("Add an origin and vector.  Result overwrites the instance.")]
    public void SumOf([Description("Origin for sum")]ref DPoint3d Origin, [Description("Vector to add")]ref DVector3d Vector)
        {x = Origin.x + Vector.x; y = Origin.y + Vector.y; z = Origin.z + Vector.z;}
    

    /// <summary> Computes the sum of 3 x;y;z vectors multiplied by scalars.</summary>
    /// <param name="Vector1">First vector in the sum of vectors.</param>
    /// <param name="scale1">Scale factor for Vector1.</param>
    /// <param name="Vector2">Second vector in the sum of vectors.</param>
    /// <param name="scale2">Scale factor for Vector2.</param>
    /// <param name="Vector3">Third vector in the sum of vectors.</param>
    /// <param name="scale3">Scale factor for Vector3.</param>
    [Description("Replace contents by sum of scaled DPoint3d's"),]
    public void SumOf([Description("First vector")]ref DPoint3d Vector1, [Description("scale factor for first vector")]double scale1,
                [Description("Second vector")]ref DPoint3d Vector2, [Description("scale factor for second vector")]double scale2,
                [Description("Third vector")]ref DPoint3d Vector3, [Description("scale factor for third vector")]double scale3)
        {x = Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3;
         // No origin term here, so the scales act as weights; weights summing to 1 give an affine
         // combination of the points.
         y = Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3;
         z = Vector1.z * scale1 + Vector2.z * scale2 + Vector3.z * scale3;}


    /// <summary> Computes the sum of x;y;z vectors multiplied by scalars.</summary>
    /// <param name="Vector1">First vector in the sum of vectors.</param>
    /// <param name="scale1">Scale factor for Vector1.</param>
    /// <param name="Vector2">Second vector in the sum of vectors.</param>
    /// <param name="scale2">Scale factor for Vector2.</param>
    [Description("Replace contents by sum of scaled DPoint3d's"),]
    public void SumOf([Description("First vector")]ref DPoint3d Vector1, [Description("scale factor for first vector")]double scale1,
                [Description("Second vector")]ref DPoint3d Vector2, [Description("scale factor for second vector")]double scale2)
        {x = Vector1.x * scale1 + Vector2.x * scale2;
         y = Vector1.y * scale1 + Vector2.y * scale2;
         z = Vector1.z * scale1 + Vector2.z * scale2;}
    

    /// <summary>Adds an origin and 3 scaled vectors.</summary>
    /// <returns>Point for the sum of vectors.</returns>
    /// <param name="Origin">Origin of the sum of vectors.</param>
    /// <param name="Vector1">Vector to be added to and scaled.</param>
    /// <param name="scale1">Scale factor for Vector1.</param>
    /// <param name="Vector2">Vector to be added to and scaled.</param>
    /// <param name="scale2">Scale factor for Vector2.</param>
    /// <param name="Vector3">Vector to be added to and scaled.</param>
    /// <param name="scale3">Scale factor for Vector3.</param>
    [Description("Sum an origin and 2 scaled vectors.  Return result as function value."),]
    public static DPoint3d FromSumOf([Description("Origin of sum")]ref DPoint3d Origin,
                [Description("First vector to be scaled and added.")]ref DVector3d Vector1, [Description("First scale factor.")]double scale1,
                [Description("Second vector to be scaled and added.")]ref DVector3d Vector2, [Description("Second scale factor.")]double scale2,
                [Description("Third vector to be scaled and added.")]ref DVector3d Vector3, [Description("Third scale factor")]double scale3)
        {DPoint3d xyz;
         // Same as the three-vector SumOf overload, but returned as a new value.
         xyz.x = Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3 + Origin.x;
         xyz.y = Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3 + Origin.y;
         xyz.z = Vector1.z * scale1 + Vector2.z * scale2 + Vector3.z * scale3 + Origin.z;
         return xyz;}


    /// <summary>Adds an origin and 2 scaled vectors.</summary>
    /// <returns>Point for the sum of vectors.</returns>
    /// <param name="Origin">Origin of the sum of vectors.</param>
    /// <param name="Vector1">Vector to be added to and scaled.</param>
    /// <param name="scale1">Scale factor for Vector1.</param>
    /// <param name="Vector2">Vector to be added to and scaled.</param>
    /// <param name="scale2">Scale factor for Vector2.</param>
    [Description("Sum an origin and 2 scaled vectors.  Return result as function value."),]
    public static DPoint3d FromSumOf([Description("Origin of sum")]ref DPoint3d Origin,
                [Description("First vector to be scaled and added.")]ref DVector3d Vector1, [Description("First scale factor.")]double scale1,
                [Description("Second vector to be scaled and added.")]ref DVector3d Vector2, [Description("Second scale factor.")]double scale2)
        {DPoint3d xyz;
         xyz.x = Vector1.x * scale1 + Vector2.x * scale2 + Origin.x;
         xyz.y = Vector1.y * scale1 + Vector2.y * scale2 + Origin.y;
         xyz.z = Vector1.z * scale1 + Vector2.z * scale2 + Origin.z;
         return xyz;}


    /// <summary>Adds an origin and a scaled vector.</summary>
    /// <returns>Origin of the sum &lt;DPoint3d&gt;.</returns>
    /// <param name="Origin">Origin of the sum.</param>
    /// <param name="Vector">Vector to be added to.</param>
    /// <param name="scale">Scale factor for Vector.</param>
    [Description("Sum an origin and scaled vector.  Return result as static function value."),]
    public static DPoint3d FromSumOf ([Description("Origin of sum")]ref DPoint3d Origin, [Description("Vector to be scaled and added.")]ref DVector3d Vector, [Description("Scale factor.")]double scale)
        {DPoint3d xyz; xyz.x = Vector.x * scale + Origin.x; xyz.y = Vector.y * scale + Origin.y; xyz.z = Vector.z * scale + Origin.z; return xyz;}
    

    /// <summary>Adds an origin point and vector.</summary>
    /// <returns>Origin of the sum of vectors.</returns>
    /// <param name="Origin">Origin of the sum.</param>
    /// <param name="Vector">Vector to be added.</param>
    [Description("Add an origin and vector.  Sum returned as static function value."),]
    public static DPoint3d FromSumOf([Description("Origin for sum")]ref DPoint3d Origin, [Description("Vector to add")]ref DVector3d Vector)
        {DPoint3d xyz; xyz.x = Origin.x + Vector.x; xyz.y = Origin.y + Vector.y; xyz.z = Origin.z + Vector.z; return xyz;}
    

    /// <summary> Computes the sum of a subset of scaled vectors from an array </summary>
    /// <returns> Sum of specified elements of an array of vectors multiplied by scalar values </returns>
    /// <param name="values"> Array of vectors to sum </param>
    /// <param name="valueIndex0">First index for vectors</param>
    /// <param name="scales"> Array of scalar scale factors</param>
    /// <param name="scaleIndex0">First index for scalar array.  Scalar and Vector indices march in parallel.</param>
    /// <param name="count"> Number of vectors to include in sum.</param>
    [Description("Return sum of a subset of an array of scaled DPoint3d's"),]
    public static DPoint3d FromSumOf (DPoint3d[] values, int valueIndex0, double[] scales, int scaleIndex0, int count)
        {
        // The sum starts from Zero, so an empty range returns the origin.
        DPoint3d sum = Zero;
        int k;
        int kV;
        int delta = valueIndex0 - scaleIndex0;

        // delta keeps the value index a fixed offset from the scale index, so the two arrays march
        // in step. Example: valueIndex0=5, scaleIndex0=2, count=3 sums values[5..7] times
        // scales[2..4]. A count of zero or less leaves the sum at Zero. Any index past either
        // array's end throws IndexOutOfRangeException.
        for (k = scaleIndex0, kV = k + delta; count-- > 0; kV++, k++)
            {
            sum.x += values[kV].x * scales[k];
            sum.y += values[kV].y * scales[k];
            sum.z += values[kV].z * scales[k];
            }
        return sum;
        }


     /// <summary> Computes the sum of an array of scaled vectors</summary>
     /// <returns> Sum of elements of an array of vectors multiplied by scalar values </returns>
     /// <param name="values"> Array of vectors to sum </param>
     /// <param name="scales"> Corresponding array of scalar scale factors</param>
    [Description("Return sum of an array of scaled DPoint3d's"),]
    public static DPoint3d FromSumOf (DPoint3d[] values, double[] scales)
        {
        DPoint3d sum = Zero;
        int i, count;

        // The loop length comes from values alone. scales must be at least as long, or the access
        // throws; extra scales are ignored. An empty values array returns Zero.
        for (i = 0, count = values.Length; i < count; i++)
            {
            sum.x += values[i].x * scales[i];
            sum.y += values[i].y * scales[i];
            sum.z += values[i].z * scales[i];
            }
        return sum;
        }
    
    //! <remarks>Returns the sum of 3 vectors multiplied by scalars.</remarks>
    //! <returns>A sum of 3 vectors.</returns>
    //! <param name="Vector1">First point in the sum of points.</param>
    //! <param name="scale1">Scale factor for the first point.</param>
    //! <param name="Vector2">Second point in the sum of points.</param>
    //! <param name="scale2">Scale factor for the second point.</param>
    //! <param name="Vector3">Third point in the sum of points.</param>
    //! <param name="scale3">Scale factor for the third point.</param>
    [Description("Return sum of DPoint3d's by value."),]
    public static DPoint3d FromSumOf ([Description("First vector")]ref DPoint3d Vector1, [Description("scale factor for first vector")]double scale1, [Description("Second vector")]ref DPoint3d Vector2, [Description("scale factor for second vector")]double scale2, [Description("Third vector")]ref DPoint3d Vector3, [Description("scale factor for third vector")]double scale3)
      {DPoint3d sum;  sum.x = Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3; sum.y = Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3; sum.z = Vector1.z * scale1 + Vector2.z * scale2 + Vector3.z * scale3; return sum;}
    

    /// <summary>Computes the sum of two vectors multiplied by scalars.</summary>
    /// <returns>Point for the sum of points.</returns>
    /// <param name="Vector1">First point in the sum of points.</param>
    /// <param name="scale1">Scale factor for the first point.</param>
    /// <param name="Vector2">Second point in the sum of points.</param>
    /// <param name="scale2">Scale factor for the second point.</param>
    [Description("Return a sum of scaled DPoint3d's by value"),]
    public static DPoint3d FromSumOf([Description("First vector")]ref DPoint3d Vector1, [Description("scale factor for first vector")]double scale1, [Description("Second vector")]ref DPoint3d Vector2, [Description("scale factor for second vector")]double scale2)
      {DPoint3d sum;  sum.x = Vector1.x * scale1 + Vector2.x * scale2; sum.y = Vector1.y * scale1 + Vector2.y * scale2; sum.z = Vector1.z * scale1 + Vector2.z * scale2; return sum;}

    /// <summary>Returns the largest absolute value from the x;y;z parts.</summary>
    /// <param name="index">Index (xyz = 012) of component with largest magnitude.</param>
    [Description ("Return the largest absolute value from the x,y,z parts."),]
    public double MaxAbs ([Description ("Index of largest absolute value")]out int index)
        {double max;
         // Only a strictly larger magnitude takes over, so ties go to the lower index. Example:
         // (3,-3,1) gives index 0 and 3.
         index = 0;
         max = Math.Abs (x);
         if (Math.Abs (y) > max) {index = 1; max = Math.Abs (y);}
         if (Math.Abs (z) > max) {index = 2; max = Math.Abs (z);}
         return max;
        }
    /// <summary>Returns the largest absolute value from the x;y;z parts.</summary>
    [Description ("Return the largest absolute value from the x,y,z parts."),]
    public double MaxAbs ()
        {double max;
         // Strict comparison, as in the indexed overload; only the returned magnitude matters
         // here.
         max = Math.Abs (x);
         if (Math.Abs (y) > max) max = Math.Abs (y);
         if (Math.Abs (z) > max) max = Math.Abs (z);
         return max;
        }

    //! <summary> Returns the maximum x,y, z distance between this and an initialize DPoint3d.</summary>
    //! <returns> Maximum x,y, z distance between this and an initialize DPoint3d.</returns>
    //! <param name="Target">Target point.</param>
    [Description ("return the largest absolute value of x,y,z difference between this and another DPoint3d."),]
    public double MaxAbsDiff ([Description ("Target for difference calculation")]ref DPoint3d Target)
        {
        // Absolute differences are never below zero, so 0.0 is a neutral starting value.
        double max = 0.0;

        Geometry.UpdateMax (ref max, Math.Abs (Target.x - x));
        Geometry.UpdateMax (ref max, Math.Abs (Target.y - y));
        Geometry.UpdateMax (ref max, Math.Abs (Target.z - z));
        return max;
        }
    //! <summary>Computes whether this is inside a tolerance of another DPoint3d.</summary>
    //! <returns>True if this DPoint3d matches the Target DPoint3d in x, y and z within the tolerance.</returns>
    //! <param name="Target">Target point.</param>
    //! <param name="tolerance">Maximum coordinate difference at any point.</param>
    [Description ("Test if all x,y,z parts are within a tolerance."),]
        [return : MarshalAs (UnmanagedType.U1)]
        public bool IsEqual (
            [Description ("DPoint3d to compare")]
            ref DPoint3d Target,
            [Description ("per-axis tolerance")]
            double tolerance)
        {
        // The comparison is inclusive, so tolerance 0 means exact equality. A negative tolerance
        // always returns false, and any NaN component makes the test false.
        return (   Math.Abs(x - Target.x) <= tolerance
                && Math.Abs(y - Target.y) <= tolerance
                && Math.Abs(z - Target.z) <= tolerance
                );
        }


    /// <summary> Computes whether this is identical x,y,z parts of another DPoint3d.</summary>
    /// <returns> True if this DPoint3d matches the Target DPoint3d in x;y; and z.</returns>
    /// <param name="Vector2"> Target point.</param>
    [Description("Exact floating point equality test."),]
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsEqual([Description ("DPoint3d to compare")]ref DPoint3d Vector2)
        {return (x == Vector2.x && y == Vector2.y && z == Vector2.z);}

    //! <summary>Computes whether this is inside a tolerance of another DPoint3d.</summary>
    //! <returns>True if this DPoint3d matches the Target DPoint3d in x and y within the tolerance.</returns>
    //! <param name="Target">Target point.</param>
    //! <param name="tolerance">Maximum coordinate difference at any point.</param>
    [Description ("Test if x,y parts are within a tolerance."),]
    [return : MarshalAs (UnmanagedType.U1)]
    public bool IsEqualXY (
        [Description ("DPoint3d to compare")]
        ref DPoint3d Target,
        [Description ("per-axis tolerance")]
        double tolerance)
        {
        // z is not compared, so points differing only in z count as equal.
        return (   Math.Abs(x - Target.x) <= tolerance
                && Math.Abs(y - Target.y) <= tolerance
                );
        }


    
    /// <summary> Computes whether this is identical x,y parts of another DPoint3d.</summary>
    //! <returns> True if this DPoint3d matches the Target DPoint3d in x and y.</returns>
    //! <param name="Vector2"> Target point.</param>
    [Description ("Exact floating point equality test."),]
        [return : MarshalAs (UnmanagedType.U1)] 
        public bool IsEqualXY ([Description ("DPoint3d to compare")]ref DPoint3d Vector2)
        {
        // Exact comparison of x and y only; z is ignored.
        return (   x == Vector2.x
                && y == Vector2.y
                );
        }

    /// <summary>Returns the distance to another DPoint3d.</summary>
    /// <returns>Distance to another DPoint3d.</returns>
    /// <param name="Target">Target point.</param>
    [Description ("Distance to a target DPoint3d"),]
     public double Distance ([Description ("Target")]ref DPoint3d Target)
        {double ax, ay, az;
         // The subtraction order does not matter, because each difference is squared.
         ax = Target.x - x; ay = Target.y - y; az = Target.z - z;
         return Math.Sqrt (az * az + ay * ay + ax * ax);}
    /// <summary>Returns the squared distance to another DPoint3d.</summary>
    /// <returns>Squared distance to another DPoint3d point.</returns>
    /// <param name="Target">Target point.</param>
    [Description ("Squared distance to a target DPoint3d"),]
     public double DistanceSquared ([Description ("Target")]ref DPoint3d Target)
        {double ax, ay, az;
         // No square root is taken, which keeps this cheaper for comparisons. Compare against a
         // squared tolerance.
         ax = Target.x - x; ay = Target.y - y; az = Target.z - z;
         return az * az + ay * ay + ax * ax;}

    //! <summary>Returns the squared distance to another DPoint3d ignoring z axis.</summary>
    //! <returns>Distance to a DPoint3d target point, ignoring z axis.</returns>
    //! <param name="Target">Target point.</param>
    [Description ("Squared distance to a DPoint3d target point, using only xy parts"),]
    public double DistanceSquaredXY ([Description ("Target")]ref DPoint3d Target)
        {
        double ax, ay;

        // z is ignored, giving distance as seen in plan view.
        ax = Target.x - x; ay = Target.y - y;
        return ax * ax + ay * ay;
        }


    //! <summary>Returns the distance to another DPoint3d ignoring z axis.</summary>
    //! <returns>Distance to a DPoint3d target point, ignoring z axis.</returns>
    //! <param name="Target">Target point.</param>
    [Description ("Distance to a DPoint3d target point, using only xy parts"),]
    public double DistanceXY ([Description ("Target")]ref DPoint3d Target)
        {
        double ax, ay;

        ax = Target.x - x; ay = Target.y - y;
        return Math.Sqrt (ax * ax + ay * ay);
        }

    //! <summary>Evaluates an interpolated point between two points with different weights.</summary>
    //! <remarks>Result = xfraction * (Vector1 - Vector0) + Vector0 with zfraction in the z direction</remarks>
    //! <param name="Vector0">First point.</param>
    //! <param name="xFraction">Fraction in the x direction between VectorO and Vector1 (i.e. the weight).</param>
    //! <param name="yFraction">Fraction in the y direction between VectorO and Vector1 (i.e. the weight).</param>
    //! <param name="zFraction">Fraction in the z direction between VectorO and Vector1 (i.e. the weight).</param>
    //! <param name="Vector1">Second point.</param>
    [Description ("Compute a DPoint3d at fractional position between two DPoint3d, using separate fractions for each axis.  Replaces contents of the instance object."),]
    public void Interpolate ([Description ("DPoint3d at fraction 0")]ref DPoint3d Vector0, [Description ("x direction fraction")]double xFraction, [Description ("y direction fraction")]double yFraction, [Description ("z direction fraction")]double zFraction, [Description ("DPoint3d at fraction 1")]ref DPoint3d Vector1)
      {
       // Each axis uses its own fraction. Fractions outside 0..1 extrapolate beyond the two points
       // along that axis.
       x = (Vector1.x - Vector0.x) * xFraction + Vector0.x;
       y = (Vector1.y - Vector0.y) * yFraction + Vector0.y;
       z = (Vector1.z - Vector0.z) * zFraction + Vector0.z;
      }

    //! <summary>Evaluates an interpolated point between two points.</summary>
    //! <remarks>Result = fractionParameter * (Vector1 - Vector0) + Vector0</remarks>
    //! <param name="Vector0">Start point.</param>
    //! <param name="fractionParameter">Varying fraction, supposedly from zero to  one.</param>
    //! <param name="Vector1">End point.</param>
    [Description ("Compute a DPoint3d at fractional position between two DPoint3d.  Replaces contents of the instance object."),]
    public void Interpolate ([Description ("Start DPoint3d.")]ref DPoint3d Vector0, [Description ("Fractional position.  0 is start, 1 is end")]double fractionParameter, [Description ("End DPoint3d.")]ref DPoint3d Vector1)
      {x = (Vector1.x - Vector0.x) * fractionParameter + Vector0.x;
       // Example: Vector0=(0,0,0), Vector1=(10,20,0), fraction 0.25 gives (2.5,5,0). At fraction 1
       // the result can differ from Vector1 by rounding, because it is computed as a difference
       // plus a start.
       y = (Vector1.y - Vector0.y) * fractionParameter + Vector0.y;
       z = (Vector1.z - Vector0.z) * fractionParameter + Vector0.z;}

    //! <summary>Evaluates an interpolated point between two points.</summary>
    //! <returns>Point that is the specified fraction toward the end point.</returns>
    //! <remarks>Result = fractionParameter * (Vector1 - Vector0) + Vector0</remarks>
    //! <param name="Vector0">Start point.</param>
    //! <param name="fractionParameter">Varying fraction.</param>
    //! <param name="Vector1">End point.</param>
    [Description ("Compute a DPoint3d at fractional position between two DPoint3d.  Returns result as static method value."),]
    public static DPoint3d FromInterpolate ([Description ("Start DPoint3d.")]ref DPoint3d Vector0, [Description ("Fractional position.  0 is start, 1 is end")]double fractionParameter, [Description ("End DPoint3d.")]ref DPoint3d Vector1)
      {DPoint3d interpolatedPoint;
       // Same formula as Interpolate, but the result is returned instead of stored.
       interpolatedPoint.x = (Vector1.x - Vector0.x) * fractionParameter + Vector0.x;
       interpolatedPoint.y = (Vector1.y - Vector0.y) * fractionParameter + Vector0.y;
       interpolatedPoint.z = (Vector1.z - Vector0.z) * fractionParameter + Vector0.z;
       return interpolatedPoint;}
   
    /// <summary>Adds an origin and scaled polar components.</summary>
    /// <returns>Point for the sum.</returns>
    /// <param name="Origin">Origin for the sum.</param>
    /// <param name="distance">Distance scale factor.</param>
    /// <param name="angle">Angle scale factor.</param>
    [Description ("Sum an origin and a polar shift.  Return result as static function value."),]
    public static DPoint3d FromPolarOffset ([Description ("Origin of sum")]ref DPoint3d Origin, [Description ("Distance to move in xy plane")]double distance, [Description ("Angle of movement in xy plane")]Angle angle)
      {DPoint3d xyz;
       // Only x and y move; z is copied from Origin.
       xyz.x = angle.Cos * distance + Origin.x;
       xyz.y = angle.Sin * distance + Origin.y;
       xyz.z = Origin.z;
       return xyz;
      }

    /// <summary>Adds an origin and scaled polar components.</summary>
    /// <returns>Point for the sum.</returns>
    /// <param name="Origin">Origin for the sum.</param>
    /// <param name="xyDistance">Distance scale factor.</param>
    /// <param name="angle">Angle scale factor.</param>
    /// <param name="zDistance">Elevation change.</param>
    [Description ("Sum an origin and a cylindrical shift.  Return result as static function value."),]
    public static DPoint3d FromCylindricalOffset ([Description ("Origin of sum")]ref DPoint3d Origin, [Description ("Distance to move in xy plane")]double xyDistance, [Description ("Angle of movement in xy plane")]Angle angle, [Description ("Elevation change")]double zDistance)
      {DPoint3d xyz;
       // Same as FromPolarOffset, plus an independent z shift.
       xyz.x = angle.Cos * xyDistance + Origin.x;
       xyz.y = angle.Sin * xyDistance + Origin.y;
       xyz.z = Origin.z + zDistance;
       return xyz;
      }

    //! <summary>Adds an origin and scaled polar components.</summary>
    //! <returns>Point for the sum.</returns>
    //! <param name="Origin">Origin for the sum.</param>
    //! <param name="radius">Radial scale factor.</param>
    //! <param name="xyAngle">Cylindrical angle scale factor.</param>
    //! <param name="zAngle">Latitudinal angle scale factor.</param>
    [Description ("Sum an origin and a spherical shift.  Return result as function value."),]
    public static DPoint3d FromSphericalOffset ([Description ("Origin of sum")]ref DPoint3d Origin, [Description ("Sphere radius")]double radius, [Description ("Angle of movement in xy plane")]Angle xyAngle, [Description ("Angle above xy plane")]Angle zAngle)
      {DPoint3d xyz;
       // ra is the projection of the radius onto the xy plane. Example: radius 2, zAngle 60
       // degrees gives ra=1, so the xy shift is 1 and the z shift is about 1.732.
       double ra = zAngle.Cos * radius;
       xyz.x = xyAngle.Cos * ra + Origin.x;
       xyz.y = xyAngle.Sin * ra + Origin.y;
       xyz.z = zAngle.Sin * radius + Origin.z;
       return xyz;
      }

    /// <summary>Returns the cross product of the XY parts of vectors from the instance to two target points.</summary>
    //! <returns>The cross product.</returns>
    //! <param name="Target1">Target point.</param>
    //! <param name="Target2">Target point.</param>
    [Description ("Returns the (scalar) cross product of the XY parts of vectors from the instance to two target points."),]
    public double CrossProductToPointsXY ([Description ("Target point for first vector")]ref DPoint3d Target1, [Description ("Target point for second vector")]ref DPoint3d Target2)
        {return (Target1.x - x) * (Target2.y - y) - (Target1.y - y) * (Target2.x - x);}
    //! <summary>Returns the dot product of vectors from the instance point to two target points.</summary>
    //! <returns>The dot product.</returns>
    //! <param name="Target1">Target point.</param>
    //! <param name="Target2">Target point.</param>
    [Description ("Return dot products of vectors from the instance to target points."),]
    public double DotProductToPoints ([Description ("Target point for first vector")]ref DPoint3d Target1, [Description ("Target point for second vector")]ref DPoint3d Target2)
        {return (Target1.z - z) * (Target2.z - z) + (Target1.y - y) * (Target2.y - y) + (Target1.x - x) * (Target2.x - x);}
    /// <summary>Returns the dot product of vectors from the instance point to two target points, using x and y parts only.</summary>
    /// <returns>The dot product.</returns>
    /// <param name="Target1">Target point.</param>
    /// <param name="Target2">Target point.</param>
    [Description ("Returns the dot product of vectors from the instance point to two target points."),]
    public double DotProductToPointsXY ([Description ("Target point for first vector")]ref DPoint3d Target1, [Description ("Target point for second vector")]ref DPoint3d Target2)
        {return (Target1.y-y) * (Target2.y-y) + (Target1.x-x) * (Target2.x-x);}

    /// <summary>Returns the (scalar) triple product of vectors from the instance point to three target points.</summary>
    /// <returns>The (scalar) triple product of vectors from the instance point to three target points.</returns>
    /// <param name="Target1">Target point.</param>
    /// <param name="Target2">Target point.</param>
    /// <param name="Target3">Target point.</param>
    [Description ("Returns the (scalar) triple product of vectors from the instance vector to three target points"),]
    public double TripleProductToPoints ([Description ("Target point for first vector")]ref DPoint3d Target1, [Description ("Target point for second vector")]ref DPoint3d Target2, [Description ("Target point for third vector")]ref DPoint3d Target3)
        {DVector3d dV1F = new DVector3d (ref this, ref Target1);
         // All three vectors start at the instance point, so only the relative positions of the
         // targets matter.
         DVector3d xyzF; xyzF = new DVector3d (ref this, ref Target2);
         DVector3d xyzC; xyzC = new DVector3d (ref this, ref Target3);
         return dV1F.TripleProduct (ref xyzF, ref xyzC);}

    /// <summary>Tests if the target point is within a sweep between two others.</summary>
    /// <returns>True if a target point is within the sector.</returns>
    /// <remarks>Forms vectors from the origin parameter to the two target points.
    /// Also forms a vector from that origin to the instance point, and projects it into the plane of the
    /// other two vectors.
    /// Tests if the test vector is within the smaller angle between the other two vectors.</remarks>
    /// <param name="Origin">Origin for vectors formed.</param>
    /// <param name="Target1">Target point for first vector formed.</param>
    /// <param name="Target2">Target point for second vector formed.</param>
    [Description ("Form vectors from the origin parameter to the instance point and the two boundary vectors.    Also form a vector from that origin to the instance point, and project it into the plane of the     other two vectors.    Test if the test vector is within the smaller angle between the other two vectors."),]
    [return : MarshalAs (UnmanagedType.U1)]
    public bool IsPointInSmallerSector ([Description ("Origin for vectors")]ref DPoint3d Origin, [Description ("Target point for first vector.")]ref DPoint3d Target1, [Description ("Target point for second vector.")]ref DPoint3d Target2)
        {DVector3d xyzC, xyzF, dVF;

         xyzC = DVector3d.Zero; xyzF = DVector3d.Zero; dVF = DVector3d.Zero;
         // The boundaries are measured from Origin, not from the instance. The instance is the
         // point being tested.
         dVF.DifferenceOf (ref Target1, ref Origin);
         xyzF.DifferenceOf (ref Target2, ref Origin);
         xyzC.DifferenceOf (ref this, ref Origin);

         return xyzC.IsVectorInSmallerSector (ref dVF, ref xyzF);}

    /// <summary>Tests if the target point is within a 2D planar CCW sweep between two others.</summary>
    /// <returns>True if a target point is within the sector.</returns>
    /// <remarks>Forms vectors from the origin parameter to the two boundary points.
    /// Also forms a vector from that origin to the instance point.
    /// Projects all three vectors into the plane perpendicular to the up vector.
    /// Tests if the vector to the instance is within a CCW sweep from the first vector to the second,
    /// with the up vector pointing to the eye.</remarks>
    /// <param name="Origin">X;y;z point at the origin of the sweep.</param>
    /// <param name="Target0">X;y;z point defining the first sweep boundary.</param>
    /// <param name="Target1">X;y;z point defining the second sweep boundary.</param>
    /// <param name="pUVector">X;y;z vector toward the eye (i.e., ourselves).</param>
    [Description ("Form vectors from the origin parameter to the instance point and the two boundary vectors.    Also form a vector from that origin to the instance point.    Project all three vectors into the plane perpendicular to the up vector.    Test if the vector to the instance is within a CCW sweep from the first vector to the second,          with the up vector pointing to the eye."),]
    [return : MarshalAs (UnmanagedType.U1)]
    public bool IsPointInCCWSector ([Description ("Origin point")]ref DPoint3d Origin, [Description ("Target point for first vector")]ref DPoint3d Target0, [Description ("Target point for second vector")]ref DPoint3d Target1, [Description ("Vector from test plane towards eye")]ref DVector3d pUVector)
        {DVector3d xyzC, xyzF;
         DVector3d vF;

         xyzC = DVector3d.Zero; xyzF = DVector3d.Zero; vF = DVector3d.Zero;
         // Boundary order sets the sweep: it runs counterclockwise from Target0 to Target1, seen
         // with pUVector toward the eye. Swapping them selects the complementary sector.
         vF.DifferenceOf (ref Target0, ref Origin);
         xyzF.DifferenceOf (ref Target1, ref Origin);
         xyzC.DifferenceOf (ref this, ref Origin);

         // pUVector picks which side counts as counterclockwise; reversing it reverses the sense.
         return xyzC.IsVectorInCCWSector (ref vF, ref xyzF, ref pUVector);}
      

    /// <summary>Returns the product of a transform and a point given by x,y,z parts.</summary> 
    /// <param name="Transform">Transform with which to compute the product.</param>
    /// <param name="Ax">X part of point.</param>
    /// <param name="Ay">Y part of point.</param>
    /// <param name="Az">Z part of point.</param>
    [Description ("Replace the instance by product of a transform and point; the point is given as x,y,z parts"),]
    public void ProductOf ([Description ("Transform for product")]ref DTransform3d Transform, [Description ("x part of point")]double Ax, [Description ("y part of point")]double Ay, [Description ("z part of point")]double Az)
      {DPoint3d Point = new DPoint3d ();
       Point.x = Transform.coffxx * Ax + Transform.coffxy * Ay + Transform.coffxz * Az + Transform.coffxw;
       Point.y = Transform.coffyx * Ax + Transform.coffyy * Ay + Transform.coffyz * Az + Transform.coffyw;
       Point.z = Transform.coffzx * Ax + Transform.coffzy * Ay + Transform.coffzz * Az + Transform.coffzw;
       // The result is built in a local and copied into the instance in one step, matching the ref
       // overload.
       this = Point;
      }
    /// <summary>Returns the product of a transform and 3D point.</summary>
    //! <returns>x;y;z point for the product of a transform and point.</returns>
    //! <param name="Transform">Transform with which to compute the product.</param>
    //! <param name="Point">x;y;z point for multiply.</param>
    [Description ("Replace the instance by product of a transform and point.")]
    public void ProductOf ([Description ("Transform for product")]ref DTransform3d Transform, [Description ("Point for product")]ref DPoint3d Point)
      {DPoint3d prod = new DPoint3d ();
       // Each row of the matrix part is dotted with the point, and the row's w column is added as
       // the translation.
       prod.x = Transform.coffxz * Point.z + Transform.coffxy * Point.y + Transform.coffxx * Point.x + Transform.coffxw;
       prod.y = Transform.coffyz * Point.z + Transform.coffyy * Point.y + Transform.coffyx * Point.x + Transform.coffyw;
       prod.z = Transform.coffzz * Point.z + Transform.coffzy * Point.y + Transform.coffzx * Point.x + Transform.coffzw;
       // Point is passed by ref and may be this same instance, as in p.ProductOf(ref T, ref p).
       // The result is built in prod and assigned last, so all three outputs use the original x, y
       // and z.
       this = prod;
      }

    /// <summary>Returns the product of the inverse of a transform and point given by switches, ignoring any scale change.</summary>
    /// <remarks>The matrix portion of the transform argument must be orthogonal.</remarks>
    //! <returns>x;y;z point for the product.</returns>
    //! <param name="Transform">Transform for the product.</param>
    //! <param name="Ax">X part of point.</param>
    //! <param name="Ay">Y part of point.</param>
    //! <param name="Az">Z part of point.</param>
    [Description ("Muliply inverse transform times a point given as xyz parts, assuming (on caller's responsibility) that the matrix part is orthogonal.")]
    public void ProductOfOrthogonalInverse ([Description ("Transform part of product.  Assumed to have orthognoal matrix part.")]ref DTransform3d Transform, [Description ("x coordinate of point")]double Ax, [Description ("y coordinate of point")]double Ay, [Description ("z coordinate of point")]double Az)
      {
       DVector3d Point;
       DPoint3d prod = new DPoint3d ();

       // Subtract the translation first, then apply the transposed matrix. Example: with identity
       // matrix and translation (1,2,3), the point (4,6,8) maps back to (3,4,5).
       Point = new DVector3d (Ax - Transform.coffxw, Ay - Transform.coffyw, Az - Transform.coffzw);
       // Column reads give the transpose, which stands in for the inverse only under the
       // orthogonality the caller must guarantee.
       prod.x = Transform.coffzx * Point.z + Transform.coffyx * Point.y + Transform.coffxx * Point.x;
       prod.y = Transform.coffzy * Point.z + Transform.coffyy * Point.y + Transform.coffxy * Point.x;
       prod.z = Transform.coffzz * Point.z + Transform.coffyz * Point.y + Transform.coffxz * Point.x;
       this = prod;
      }

    /// <summary>Returns the product of the inverse of a transform and point (given) ignoring any scale change.</summary>
    /// <remarks>The matrix portion of the transform argument must be orthogonal.</remarks>
    //! <returns>x;y;z point for the product.</returns>
    //! <param name="Transform">Transform for the product.</param>
    //! <param name="Point">Point part of product.</param>
    [Description ("Muliply inverse transform times a point, assuming (on caller's responsibility) that the matrix part is orthogonal.")]
    public void ProductOfOrthogonalInverse ([Description ("Transform part of product.  Assumed to have orthognoal matrix part.")]ref DTransform3d Transform, [Description ("Point part of product")]ref DPoint3d Point)
      {
       DVector3d prePoint;
       DPoint3d prod = new DPoint3d ();

       // The translation column is removed before rotating back. This is the first half of
       // inverse(T) * P = transpose(M) * (P - t).
       prePoint = new DVector3d (Point.x - Transform.coffxw, Point.y - Transform.coffyw, Point.z - Transform.coffzw);
       // Coefficients are read down a column (coffxx, coffyx, coffzx), so this multiplies by the
       // transpose of the matrix part. The transpose is the inverse only when that part is
       // orthogonal. A scaled matrix gives a wrong result here, with no error.
       prod.x = Transform.coffzx * prePoint.z + Transform.coffyx * prePoint.y + Transform.coffxx * prePoint.x;
       prod.y = Transform.coffzy * prePoint.z + Transform.coffyy * prePoint.y + Transform.coffxy * prePoint.x;
       prod.z = Transform.coffzz * prePoint.z + Transform.coffyz * prePoint.y + Transform.coffxz * prePoint.x;
       // Point may alias this instance, so the product is held in prod until every component has
       // been computed from the untouched input.
       this = prod;
      }



    //! <summary>The x;y;z point (0.0;0.0;0.0).</summary>
    [Description("Read-only constant for DPoint3d (0,0,0)")] public static DPoint3d Zero = new DPoint3d (0.0, 0.0, 0.0);
    /// <summary>The x;y;z point (1.0;0.0;0.0).</summary>
    [Description("Read-only constant for DPoint3d (1,0,0)")] public static DPoint3d UnitX = new DPoint3d (1.0, 0.0, 0.0);
    /// <summary>The x;y;z point (0.0;1.0;0.0).</summary>
    [Description("Read-only constant for DPoint3d (0,1,0)")] public static DPoint3d UnitY = new DPoint3d (0.0, 1.0, 0.0);
    /// <summary>The x;y;z point (0.0;0.0;1.0).</summary>
    [Description("Read-only constant for DPoint3d (0,0,1)")] public static DPoint3d UnitZ = new DPoint3d (0.0, 0.0, 1.0);
    //! <summary>Implicit conversion from DPoint2d.</summary>
    //! <param name="source">The source point.</param>
    public static implicit operator DPoint3d (DPoint2d source)
        {
        // z is always 0.0 for conversions from 2d types.
        DPoint3d dest = new DPoint3d (source.x, source.y, 0.0);
        return dest;
        }
    //! <summary>Implicit conversion from DVector2d.</summary>
    //! <param name="source">The source vector.</param>
    public static implicit operator DPoint3d (DVector2d source)
        {
        DPoint3d dest = new DPoint3d (source.x, source.y, 0.0);
        return dest;
        }
    //! <summary>Implicit conversion from DVector3d.</summary>
    //! <param name="source">The source vector.</param>
    public static implicit operator DPoint3d (DVector3d source)
        {
        // A point and a vector share xyz storage, so the conversion copies the components
        // unchanged.
        DPoint3d dest = new DPoint3d (source.x, source.y, source.z);
        return dest;
        }    


    /// <summary>
    /// These properties read and write the public fields directly; they add no checks.
    /// </summary>
    [Description ("x component")]
        public double X {get {return x;} set {x = value;}}

    [Description ("y component")]
        public double Y {get {return y;} set {y = value;}}

    [Description ("x component (redundant property for VB.net access)")]
        public double XX {get {return x;} set {x = value;}}

    [Description ("y component (redundant property for VB.net access)")]
        public double YY {get {return y;} set {y = value;}}

    [Description ("z component")]
        public double Z {get {return z;} set {z = value;}}

    [Description ("z component (redundant property for VB.net access)")]
        public double ZZ {get {return z;} set {z = value;}}

    [Description ("magnitude of vector")]
        public double Magnitude
            {get
            {double x = this.x;
            // The locals shadow the fields, so this.x is needed to read the instance values.
            double y = this.y;
            double z = this.z;
            // No scaling is applied before squaring, so huge components can overflow to infinity.
            return Math.Sqrt(x*x+y*y+z*z);
            }
            }
    [Description ("magnitude of xy parts of vector")]
        public double MagnitudeXY
            {get
            {double x = this.x;
            double y = this.y;
            // Only x and y; z is ignored.
            return Math.Sqrt(x*x+y*y);
            }
            }
    [Description ("squared magnitude of vector")]
        public double MagnitudeSquared
            {get
            {double x = this.x;
            double y = this.y;
            double z = this.z;
            // No square root is taken; compare against squared lengths.
            return x*x+y*y+z*z;
            }
            }
    [Description ("squared magnitude of xy parts of vector")]
        public double MagnitudeSquaredXY
            {get
            {double x = this.x;
            double y = this.y;
            return x*x+y*y;
            }
            }


}
}
