using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Bentley.Geometry
{
	[Serializable]
	public struct DVector3d
		{
		public double x;
		public double y;
		public double z;

		[Description ("Read-only constant for DVector3d (0,0,0)")]
		public static DVector3d Zero;
		[Description ("Read-only constant for DVector3d (1,0,0)")]
		public static DVector3d UnitX;
		[Description ("Read-only constant for DVector3d (0,1,0)")]
		public static DVector3d UnitY;
		[Description ("Read-only constant for DVector3d (0,0,1)")]
		public static DVector3d UnitZ;

		/// <summary>
		/// The static constructor sets the constants. The fields themselves are writable, so
		/// assigning to them changes the value for every user.
		/// </summary>
		static DVector3d ()
					{
					Zero  = new DVector3d (0.0, 0.0, 0.0);
					UnitX = new DVector3d (1.0, 0.0, 0.0);
					UnitY = new DVector3d (0.0, 1.0, 0.0);
					UnitZ = new DVector3d (0.0, 0.0, 1.0);
					}

		/// <summary>
		///        Angle from x axis to xy projection of the instance vector
		/// </summary>
			  public Angle
			AngleXY
					{
					[Description ("Property accessor for Angle from x axis to xy projection of the instance vector")]
					get
						{
						// Atan2 is given y first, so the angle runs from +x towards +y with a
						// range of -PI to PI.
						return Angle.Atan2 (y, x);
						}
					}
		/// <summary>
		///        Angle from the xy plane towards the z axis.
		/// </summary>
			  public Angle
			AngleXYPlaneTowardsZ
					{
					[Description ("Property accessor for Angle from instance vector to z axis.")]
					get
						{
						// The angle is atan2(z, |xy|), so it runs from -PI/2 to PI/2 and is zero
						// in the xy plane.
						double xyMagnitude = Math.Sqrt (x * x + y * y);
						return Angle.Atan2 (z, xyMagnitude);
						}
					}
		/// <summary>
		///        x component
		/// </summary>
				[Description ("x component"), ]
			  public double
			X
					{
					get { return x; }
					set { x = value; }
					}
		/// <summary>
		///        y component
		/// </summary>
				[Description ("y component"), ]
			  public double
			Y
					{
					get { return y; }
					set { y = value; }
					}
		/// <summary>
		///        x component (redundant property for VB.net access)
		/// </summary>
				[Description ("x component (redundant property for VB.net access)"), ]
			  public double
			XX
					{
					get { return x; }
					set { x = value; }
					}
		/// <summary>
		///        y component (redundant property for VB.net access)
		/// </summary>
				[Description ("y component (redundant property for VB.net access)"), ]
			  public double
			YY
					{
					get { return y; }
					set { y = value; }
					}
		/// <summary>
		///        z component
		/// </summary>
				[Description ("z component"), ]
			  public double
			Z
					{
					get { return z; }
					set { z = value; }
					}
		/// <summary>
		///        z component (redundant property for VB.net access)
		/// </summary>
				[Description ("z component (redundant property for VB.net access)"), ]
			  public double
			ZZ
					{
					get { return z; }
					set { z = value; }
					}
		/// <summary>
		///        magnitude of vector
		/// </summary>
				[Description ("magnitude of vector"), ]
			  public double
			Magnitude
					{
					get
						{
						return Math.Sqrt (x * x + y * y + z * z);
						}
					}
		/// <summary>
		///        magnitude of xy parts of vector
		/// </summary>
				[Description ("magnitude of xy parts of vector"), ]
			  public double
			MagnitudeXY
					{
					get
						{
						return Math.Sqrt (x * x + y * y);
						}
					}
		/// <summary>
		///        squared magnitude of vector
		/// </summary>
				[Description ("squared magnitude of vector"), ]
			  public double
			MagnitudeSquared
					{
					get
						{
						return x * x + y * y + z * z;
						}
					}
		/// <summary>
		///        squared magnitude of xy parts of vector
		/// </summary>
				[Description ("squared magnitude of xy parts of vector"), ]
			  public double
			MagnitudeSquaredXY
					{
					get
						{
						return x * x + y * y;
						}
					}
		/// <summary>
		///        Copy from a point.
		/// </summary>
		/// <param name="Source">Source Point</param>
				[Description ("Copy from a point."), ]
			  public
			DVector3d
					(
			[Description ("Source Point")]
			ref DPoint3d			Source
					)
					{
					x = Source.x;
					y = Source.y;
					z = Source.z;
					}
		/// <summary>
		///        Copy from a point.
		/// </summary>
		/// <param name="Source">Source point</param>
				[Description ("Copy from a point."), ]
			  public
			DVector3d
					(
			[Description ("Source point")]
			ref DPoint2d			Source
					)
					{
					x = Source.x;
					y = Source.y;
					z = 0.0;
					}
		/// <summary>
		///        Copy from DVector2d.
		/// </summary>
		/// <param name="Source">Source vector</param>
				[Description ("Copy from DVector2d."), ]
			  public
			DVector3d
					(
			[Description ("Source vector")]
			ref DVector2d			Source
					)
					{
					x = Source.x;
					y = Source.y;
					z = 0.0;
					}
		/// <summary>
		///        Construct a vector from origin to target
		/// </summary>
		/// <param name="Origin">Origin vector</param>
		/// <param name="Target">Target vector</param>
				[Description ("Construct a vector from origin to target"), ]
			  public
			DVector3d
					(
			[Description ("Origin vector")]
			ref DVector3d			Origin,
			[Description ("Target vector")]
			ref DVector3d			Target
					)
					{
					x = Target.x - Origin.x;
					y = Target.y - Origin.y;
					z = Target.z - Origin.z;
					}
		/// <summary>
		///        Construct a vector from origin to target
		/// </summary>
		/// <param name="Origin">Origin point</param>
		/// <param name="Target">Target point</param>
				[Description ("Construct a vector from origin to target"), ]
			  public
			DVector3d
					(
			[Description ("Origin point")]
			ref DPoint3d			Origin,
			[Description ("Target point")]
			ref DPoint3d			Target
					)
					{
					x = Target.x - Origin.x;
					y = Target.y - Origin.y;
					z = Target.z - Origin.z;
					}
		/// <summary>
		///        Construct a vector from origin to target
		/// </summary>
		/// <param name="Origin">Origin point</param>
		/// <param name="Target">Target point</param>
				[Description ("Construct a vector from origin to target"), ]
			  public
			DVector3d
					(
			[Description ("Origin point")]
			ref DVector2d			Origin,
			[Description ("Target point")]
			ref DVector2d			Target
					)
					{
					x = Target.x - Origin.x;
					y = Target.y - Origin.y;
					z = 0.0;
					}
		/// <summary>
		///        Construct a vector from origin to target
		/// </summary>
		/// <param name="Origin">Origin point</param>
		/// <param name="Target">Target point</param>
				[Description ("Construct a vector from origin to target"), ]
			  public
			DVector3d
					(
			[Description ("Origin point")]
			ref DPoint2d			Origin,
			[Description ("Target point")]
			ref DPoint2d			Target
					)
					{
					x = Target.x - Origin.x;
					y = Target.y - Origin.y;
					z = 0.0;
					}
		/// <summary>
		///        Constructor from immediate x,y
		/// </summary>
		/// <param name="ax">x part</param>
		/// <param name="ay">y part</param>
				[Description ("Constructor from immediate x,y"), ]
			  public
			DVector3d
					(
			[Description ("x part")]
				  double				ax,
			[Description ("y part")]
				  double				ay
					)
					{
					x = ax;
					y = ay;
					z = 0.0;
					}
		/// <summary>
		///        Constructor from immediate xyz
		/// </summary>
		/// <param name="ax">x part</param>
		/// <param name="ay">y part</param>
		/// <param name="az">z part</param>
				[Description ("Constructor from immediate xyz"), ]
			  public
			DVector3d
					(
			[Description ("x part")]
				  double				ax,
			[Description ("y part")]
				  double				ay,
			[Description ("z part")]
				  double				az
					)
					{
					x = ax;
					y = ay;
					z = az;
					}
		/// <summary>
		///        Return String representation
		/// </summary>
				[Description ("Return String representation"), ]
			  public override string
			ToString ()
					{
					// The output uses the default culture formatting of double, so the separators
					// may vary by locale.
					return String.Format ("<DVector3d xyz=\"{0},{1},{2}\"/>", x.ToString (), y.ToString (), z.ToString ());
					}
		/// <summary>
		///        Set a single component identified by cylic index (0,1,2 = x,y,z).
		/// </summary>
		/// <param name="a">new value</param>
		/// <param name="index">index</param>
				[Description ("Set a single component identified by cylic index (0,1,2 = x,y,z)."), ]
			  public void
			SetComponent
					(
			[Description ("new value")]
				  double				a,
			[Description ("index")]
				  int					index
					)
					{
					// The index is reduced cyclically, so 3 means x and -1 means z, and
					// out-of-range indices never throw.
					index = Geometry.Cyclic3dAxis (index);
					if (index == 0)
						x = a;
					else if (index == 1)
						y = a;
					else
						z = a;
					}
		/// <summary>
		///        Get a component by index.   Out of range index is interpretted cylclically.
		/// </summary>
		/// <param name="index">Component index.  x,y,z are 0, 1, 2</param>
				[Description ("Get a component by index.   Out of range index is interpretted cylclically."), ]
			  public double
			GetComponent
					(
			[Description ("Component index.  x,y,z are 0, 1, 2")]
				  int					index
					)
					{
					index = Geometry.Cyclic3dAxis (index);
					if (index == 0)
						return x;
					if (index == 1)
						return y;
					return z;
					}
		/// <summary>
		///        Property reader for a component by index.
		/// </summary>
		/// <param name="i">Component index.</param>
				[System.Runtime.CompilerServices.IndexerName ("Component")]
				[Description ("Property reader for a component by index."), ]
			  public double
			this
					[
			[Description ("Component index.")]
				  int					i
					]
					{
					get { return GetComponent (i); }
					set { SetComponent (value, i); }
					}
		/// <summary>
		///        Initialize vector from Origin to Target
		/// </summary>
		/// <param name="Origin">Origin of vector</param>
		/// <param name="Target">Target of vector</param>
				[Description ("Initialize vector from Origin to Target"), ]
			  public void
			Init
					(
			[Description ("Origin of vector")]
			ref DPoint3d			Origin,
			[Description ("Target of vector")]
			ref DPoint3d			Target
					)
					{
					x = Target.x - Origin.x;
					y = Target.y - Origin.y;
					z = Target.z - Origin.z;
					}
		/// <summary>
		///        Initialize vector from Origin to Target.
		/// </summary>
		/// <param name="Origin">Origin of vector</param>
		/// <param name="Target">Target of vector</param>
				[Description ("Initialize vector from Origin to Target."), ]
			  public void
			Init
					(
			[Description ("Origin of vector")]
			ref DPoint2d			Origin,
			[Description ("Target of vector")]
			ref DPoint2d			Target
					)
					{
					x = Target.x - Origin.x;
					y = Target.y - Origin.y;
					z = 0.0;
					}
		/// <summary>
		///        Copy from a DPoint2d
		/// </summary>
		/// <param name="Source">Point to copy</param>
				[Description ("Copy from a DPoint2d"), ]
			  public void
			Init
					(
			[Description ("Point to copy")]
			ref DPoint2d			Source
					)
					{
					x = Source.x;
					y = Source.y;
					z = 0.0;
					}
		/// <summary>
		///        Copy from a DVector2d
		/// </summary>
		/// <param name="Source">Vector to copy</param>
				[Description ("Copy from a DVector2d"), ]
			  public void
			Init
					(
			[Description ("Vector to copy")]
			ref DVector2d			Source
					)
					{
					x = Source.x;
					y = Source.y;
					z = 0.0;
					}
		/// <summary>
		///        Copy from a DPoint3d
		/// </summary>
		/// <param name="Source">Source DPoint3d</param>
				[Description ("Copy from a DPoint3d"), ]
			  public void
			Init
					(
			[Description ("Source DPoint3d")]
			ref DPoint3d			Source
					)
					{
					x = Source.x;
					y = Source.y;
					z = Source.z;
					}
		/// <summary>
		///        Copy from a DVector3d
		/// </summary>
		/// <param name="Source">Source DVector3d</param>
				[Description ("Copy from a DVector3d"), ]
			  public void
			Init
					(
			[Description ("Source DVector3d")]
			ref DVector3d			Source
					)
					{
					x = Source.x;
					y = Source.y;
					z = Source.z;
					}
		/// <summary>
		///        Initialize from immediate x,y values at z=0.
		/// </summary>
		/// <param name="ax">x coordinate</param>
		/// <param name="ay">y coordinate</param>
				[Description ("Initialize from immediate x,y values at z=0."), ]
			  public void
			Init
					(
			[Description ("x coordinate")]
				  double				ax,
			[Description ("y coordinate")]
				  double				ay
					)
					{
					x = ax;
					y = ay;
					z = 0.0;
					}
		/// <summary>
		///        Initialize from immediate x,y,z values
		/// </summary>
		/// <param name="ax">x coordinate</param>
		/// <param name="ay">y coordinate</param>
		/// <param name="az">z coordinate</param>
				[Description ("Initialize from immediate x,y,z values"), ]
			  public void
			Init
					(
			[Description ("x coordinate")]
				  double				ax,
			[Description ("y coordinate")]
				  double				ay,
			[Description ("z coordinate")]
				  double				az
					)
					{
					x = ax;
					y = ay;
					z = az;
					}
		/// <summary>
		///        Initialize from polar radius and angle at z=0.
		/// </summary>
		/// <param name="R">Radius</param>
		/// <param name="Theta">Angle</param>
				[Description ("Initialize from polar radius and angle at z=0."), ]
			  public void
			InitPolar
					(
			[Description ("Radius")]
				  double				R,
			[Description ("Angle")]
			Angle					Theta
					)
					{
					x = Theta.Cos * R;
					y = Theta.Sin * R;
					z = 0.0;
					}
		/// <summary>
		///        Return a (newly constructed) DVector3d from immedate xyz
		/// </summary>
		/// <param name="x">x value</param>
		/// <param name="y">y value</param>
		/// <param name="z">z value</param>
				[Description ("Return a (newly constructed) DVector3d from immedate xyz"), ]
			  public static DVector3d
			FromXYZ
					(
			[Description ("x value")]
				  double				x,
			[Description ("y value")]
				  double				y,
			[Description ("z value")]
				  double				z
					)
					{
					DVector3d result = new DVector3d (x, y, z);
					return result;
					}
		/// <summary>
		///        Return a (newly constructed) DVector3d from immedate xyz (ignores weight part of source)
		/// </summary>
		/// <param name="source">Source coordinates</param>
				[Description ("Return a (newly constructed) DVector3d from immedate xyz (ignores weight part of source)"), ]
			  public static DVector3d
			FromRealPart
					(
			[Description ("Source coordinates")]
			ref DPoint4d			source
					)
					{
					DVector3d result = new DVector3d (source.x, source.y, source.z);
					return result;
					}
		/// <summary>
		///        Return a (newly constructed) DVector3d from immedate xy.
		/// </summary>
		/// <param name="x">x value</param>
		/// <param name="y">y value</param>
				[Description ("Return a (newly constructed) DVector3d from immedate xy."), ]
			  public static DVector3d
			FromXY
					(
			[Description ("x value")]
				  double				x,
			[Description ("y value")]
				  double				y
					)
					{
					DVector3d result = new DVector3d (x, y, 0.0);
					return result;
					}
		/// <summary>
		///        Return a (newly constructed) DVector3d from polar radius and angle at z=0.
		/// </summary>
		/// <param name="R">Radius</param>
		/// <param name="Theta">Angle</param>
				[Description ("Return a (newly constructed) DVector3d from polar radius and angle at z=0."), ]
			  public static DVector3d
			FromPolar
					(
			[Description ("Radius")]
				  double				R,
			[Description ("Angle")]
			Angle					Theta
					)
					{
					DVector3d result = new DVector3d (Theta.Cos * R, Theta.Sin * R);
					return result;
					}
		/// <summary>
		///        Initialize cylindrical coordinates with radius and angle in xy plane, axiz along z
		/// </summary>
		/// <param name="R">Radius</param>
		/// <param name="Theta">Angle</param>
		/// <param name="Z">Axial coordinate</param>
				[Description ("Initialize cylindrical coordinates with radius and angle in xy plane, axiz along z"), ]
			  public void
			InitCylindrical
					(
			[Description ("Radius")]
				  double				R,
			[Description ("Angle")]
			Angle					Theta,
			[Description ("Axial coordinate")]
				  double				Z
					)
					{
					x = Theta.Cos * R;
					y = Theta.Sin * R;
					z = Z;
					}
		/// <summary>
		///        Return a (newly constructed) DVector3d from cylinder radius, xy angle, and z axis.
		/// </summary>
		/// <param name="R">Radius</param>
		/// <param name="Theta">Angle</param>
		/// <param name="Z">Axial coordinate</param>
				[Description ("Return a (newly constructed) DVector3d from cylinder radius, xy angle, and z axis."), ]
			  public static DVector3d
			FromCylindrical
					(
			[Description ("Radius")]
				  double				R,
			[Description ("Angle")]
			Angle					Theta,
			[Description ("Axial coordinate")]
				  double				Z
					)
					{
					DVector3d result = new DVector3d (Theta.Cos * R, Theta.Sin * R, Z);
					return result;
					}
		/// <summary>
		///        Initalize in spherical coordinates with Longitude from X towards Y and Latitude from X towards Z.
		/// </summary>
		/// <param name="R">Sphere Radius</param>
		/// <param name="Longitude">Angle around equator</param>
		/// <param name="Latitude">Angle from equator towards north pole on Z axis</param>
				[Description ("Initalize in spherical coordinates with Longitude from X towards Y and Latitude from X towards Z."), ]
			  public void
			InitSpherical
					(
			[Description ("Sphere Radius")]
				  double				R,
			[Description ("Angle around equator")]
			Angle					Longitude,
			[Description ("Angle from equator towards north pole on Z axis")]
			Angle					Latitude
					)
					{
					// The latitude is measured from the xy plane, so the radius is split into
					// cos(lat) in the xy plane and sin(lat) along z.
					double cc = Latitude.Cos;
					x = Longitude.Cos * cc * R;
					y = Longitude.Sin * cc * R;
					z = Latitude.Sin * R;
					}
		/// <summary>
		///        Return a (newly constructed) DVector3d in spherical coordinates with Longitude from X towards Y and Latitude from XY plane towards Z.
		/// </summary>
		/// <param name="R">Sphere Radius</param>
		/// <param name="Longitude">Angle around equator</param>
		/// <param name="Latitude">Angle from equator towards north pole on Z axis</param>
				[Description ("Return a (newly constructed) DVector3d in spherical coordinates with Longitude from X towards Y and Latitude from XY plane towards Z."), ]
			  public static DVector3d
			FromSpherical
					(
			[Description ("Sphere Radius")]
				  double				R,
			[Description ("Angle around equator")]
			Angle					Longitude,
			[Description ("Angle from equator towards north pole on Z axis")]
			Angle					Latitude
					)
					{
					double cc = Latitude.Cos;
					DVector3d result = new DVector3d (Longitude.Cos * cc * R, Longitude.Sin * cc * R, Latitude.Sin * R);
					return result;
					}
		/// <summary>
		///        Inplace vector addition.
		/// </summary>
		/// <param name="Vector">Vector to add</param>
				[Description ("Inplace vector addition."), ]
			  public void
			AddInPlace
					(
			[Description ("Vector to add")]
			ref DVector3d			Vector
					)
					{
					x = Vector.x + x;
					y = Vector.y + y;
					z = Vector.z + z;
					}
		/// <summary>
		///        Inplace vector subtraction.
		/// </summary>
		/// <param name="Vector2">Vector to subtract</param>
				[Description ("Inplace vector subtraction."), ]
			  public void
			SubtractInPlace
					(
			[Description ("Vector to subtract")]
			ref DVector3d			Vector2
					)
					{
					x = x - Vector2.x;
					y = y - Vector2.y;
					z = z - Vector2.z;
					}
		/// <summary>
		///        Inplace scaling
		/// </summary>
		/// <param name="scale">scale factor</param>
				[Description ("Inplace scaling"), ]
			  public void
			ScaleInPlace
					(
			[Description ("scale factor")]
				  double				scale
					)
					{
					x = x * scale;
					y = y * scale;
					z = z * scale;
					}
		/// <summary>
		///        Sum an origin and 3 scaled vectors.  Place result in instance.
		/// </summary>
		/// <param name="Origin">Origin of sum</param>
		/// <param name="Vector1">First vector to be scaled and added.</param>
		/// <param name="scale1">First scale factor.</param>
		/// <param name="Vector2">Second vector to be scaled and added.</param>
		/// <param name="scale2">Second scale factor.</param>
		/// <param name="Vector3">Third vector to be scaled and added.</param>
		/// <param name="scale3">Third scale factor</param>
				[Description ("Sum an origin and 3 scaled vectors.  Place result in instance."), ]
			  public void
			SumOf
					(
			[Description ("Origin of sum")]
			ref DVector3d			Origin,
			[Description ("First vector to be scaled and added.")]
			ref DVector3d			Vector1,
			[Description ("First scale factor.")]
				  double				scale1,
			[Description ("Second vector to be scaled and added.")]
			ref DVector3d			Vector2,
			[Description ("Second scale factor.")]
				  double				scale2,
			[Description ("Third vector to be scaled and added.")]
			ref DVector3d			Vector3,
			[Description ("Third scale factor")]
				  double				scale3
					)
					{
					x = Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3 + Origin.x;
					y = Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3 + Origin.y;
					z = Vector1.z * scale1 + Vector2.z * scale2 + Vector3.z * scale3 + Origin.z;
					}
		/// <summary>
		///        Sum an origin and 2 scaled vectors.  Place result in instance.
		/// </summary>
		/// <param name="Origin">Origin of sum</param>
		/// <param name="Vector1">First vector to be scaled and added.</param>
		/// <param name="scale1">First scale factor.</param>
		/// <param name="Vector2">Second vector to be scaled and added.</param>
		/// <param name="scale2">Second scale factor.</param>
				[Description ("Sum an origin and 2 scaled vectors.  Place result in instance."), ]
			  public void
			SumOf
					(
			[Description ("Origin of sum")]
			ref DVector3d			Origin,
			[Description ("First vector to be scaled and added.")]
			ref DVector3d			Vector1,
			[Description ("First scale factor.")]
				  double				scale1,
			[Description ("Second vector to be scaled and added.")]
			ref DVector3d			Vector2,
			[Description ("Second scale factor.")]
				  double				scale2
					)
					{
					x = Vector1.x * scale1 + Vector2.x * scale2 + Origin.x;
					y = Vector1.y * scale1 + Vector2.y * scale2 + Origin.y;
					z = Vector1.z * scale1 + Vector2.z * scale2 + Origin.z;
					}
		/// <summary>
		///        Sum an origin and scaled vector.  Place result in instance.
		/// </summary>
		/// <param name="Origin">Origin of sum</param>
		/// <param name="Vector">Vector to be scaled and added.</param>
		/// <param name="scale">Scale factor.</param>
				[Description ("Sum an origin and scaled vector.  Place result in instance."), ]
			  public void
			SumOf
					(
			[Description ("Origin of sum")]
			ref DVector3d			Origin,
			[Description ("Vector to be scaled and added.")]
			ref DVector3d			Vector,
			[Description ("Scale factor.")]
				  double				scale
					)
					{
					x = Vector.x * scale + Origin.x;
					y = Vector.y * scale + Origin.y;
					z = Vector.z * scale + Origin.z;
					}
		/// <summary>
		///        Sum an origin and the product of a matrix and vector, with the vector given as xyz components. Place result in instance.
		/// </summary>
		/// <param name="Origin">Origin of sum</param>
		/// <param name="Matrix">Matrix part of product term</param>
		/// <param name="Vectorx">x component of vector</param>
		/// <param name="Vectory">y component of vector</param>
		/// <param name="Vectorz">z component of vector</param>
				[Description ("Sum an origin and the product of a matrix and vector, with the vector given as xyz components. Place result in instance."), ]
			  public void
			SumOf
					(
			[Description ("Origin of sum")]
			ref DVector3d			Origin,
			[Description ("Matrix part of product term")]
			ref DMatrix3d			Matrix,
			[Description ("x component of vector")]
				  double				Vectorx,
			[Description ("y component of vector")]
				  double				Vectory,
			[Description ("z component of vector")]
				  double				Vectorz
					)
					{
					x = Matrix.coffxx * Vectorx + Matrix.coffxy * Vectory + Matrix.coffxz * Vectorz + Origin.x;
					y = Matrix.coffyx * Vectorx + Matrix.coffyy * Vectory + Matrix.coffyz * Vectorz + Origin.y;
					z = Matrix.coffzx * Vectorx + Matrix.coffzy * Vectory + Matrix.coffzz * Vectorz + Origin.z;
					}
		/// <summary>
		///        Sum an origin and the product of a matrix and vector. Place result in instance.
		/// </summary>
		/// <param name="Origin">Origin of sum.</param>
		/// <param name="Matrix">Matrix part of product term.</param>
		/// <param name="Vector">Vector part of product term.</param>
				[Description ("Sum an origin and the product of a matrix and vector. Place result in instance."), ]
			  public void
			SumOf
					(
			[Description ("Origin of sum.")]
			ref DVector3d			Origin,
			[Description ("Matrix part of product term.")]
			ref DMatrix3d			Matrix,
			[Description ("Vector part of product term.")]
			ref DVector3d			Vector
					)
					{
					x = Matrix.coffxz * Vector.z + Matrix.coffxy * Vector.y + Matrix.coffxx * Vector.x + Origin.x;
					y = Matrix.coffyz * Vector.z + Matrix.coffyy * Vector.y + Matrix.coffyx * Vector.x + Origin.y;
					z = Matrix.coffzz * Vector.z + Matrix.coffzy * Vector.y + Matrix.coffzx * Vector.x + Origin.z;
					}
		/// <summary>
		///        Add an origin and vector.  Result overwrites the instance.
		/// </summary>
		/// <param name="Origin">Origin for sum</param>
		/// <param name="Vector">Vector to add</param>
				[Description ("Add an origin and vector.  Result overwrites the instance."), ]
			  public void
			SumOf
					(
			[Description ("Origin for sum")]
			ref DVector3d			Origin,
			[Description ("Vector to add")]
			ref DVector3d			Vector
					)
					{
					x = Origin.x + Vector.x;
					y = Origin.y + Vector.y;
					z = Origin.z + Vector.z;
					}
		/// <summary>
		///        Replace contents by sum of scaled DVector3d's
		/// </summary>
		/// <param name="Vector1">First vector</param>
		/// <param name="scale1">scale factor for first vector</param>
		/// <param name="Vector2">Second vector</param>
		/// <param name="scale2">scale factor for second vector</param>
		/// <param name="Vector3">Third vector</param>
		/// <param name="scale3">scale factor for third vector</param>
				[Description ("Replace contents by sum of scaled DVector3d's"), ]
			  public void
			SumOf
					(
			[Description ("First vector")]
			ref DVector3d			Vector1,
			[Description ("scale factor for first vector")]
				  double				scale1,
			[Description ("Second vector")]
			ref DVector3d			Vector2,
			[Description ("scale factor for second vector")]
				  double				scale2,
			[Description ("Third vector")]
			ref DVector3d			Vector3,
			[Description ("scale factor for third vector")]
				  double				scale3
					)
					{
					x = Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3;
					y = Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3;
					z = Vector1.z * scale1 + Vector2.z * scale2 + Vector3.z * scale3;
					}
		/// <summary>
		///        Replace contents by sum of scaled DVector3d's
		/// </summary>
		/// <param name="Vector1">First vector</param>
		/// <param name="scale1">scale factor for first vector</param>
		/// <param name="Vector2">Second vector</param>
		/// <param name="scale2">scale factor for second vector</param>
				[Description ("Replace contents by sum of scaled DVector3d's"), ]
			  public void
			SumOf
					(
			[Description ("First vector")]
			ref DVector3d			Vector1,
			[Description ("scale factor for first vector")]
				  double				scale1,
			[Description ("Second vector")]
			ref DVector3d			Vector2,
			[Description ("scale factor for second vector")]
				  double				scale2
					)
					{
					x = Vector1.x * scale1 + Vector2.x * scale2;
					y = Vector1.y * scale1 + Vector2.y * scale2;
					z = Vector1.z * scale1 + Vector2.z * scale2;
					}
		/// <summary>
		///        Sum an origin and 3 scaled vectors.  Return result as function value.
		/// </summary>
		/// <param name="Origin">Origin of sum</param>
		/// <param name="Vector1">First vector to be scaled and added.</param>
		/// <param name="scale1">First scale factor.</param>
		/// <param name="Vector2">Second vector to be scaled and added.</param>
		/// <param name="scale2">Second scale factor.</param>
		/// <param name="Vector3">Third vector to be scaled and added.</param>
		/// <param name="scale3">Third scale factor</param>
				[Description ("Sum an origin and 2 scaled vectors.  Return result as function value."), ]
			  public static DVector3d
			FromSumOf
					(
			[Description ("Origin of sum")]
			ref DVector3d			Origin,
			[Description ("First vector to be scaled and added.")]
			ref DVector3d			Vector1,
			[Description ("First scale factor.")]
				  double				scale1,
			[Description ("Second vector to be scaled and added.")]
			ref DVector3d			Vector2,
			[Description ("Second scale factor.")]
				  double				scale2,
			[Description ("Third vector to be scaled and added.")]
			ref DVector3d			Vector3,
			[Description ("Third scale factor")]
				  double				scale3
					)
					{
					DVector3d result =
					new DVector3d (Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3 + Origin.x,
							Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3 + Origin.y,
							Vector1.z * scale1 + Vector2.z * scale2 + Vector3.z * scale3 + Origin.z
							);
					return result;
					}
		/// <summary>
		///        Sum an origin and 2 scaled vectors.  Return result as function value.
		/// </summary>
		/// <param name="Origin">Origin of sum</param>
		/// <param name="Vector1">First vector to be scaled and added.</param>
		/// <param name="scale1">First scale factor.</param>
		/// <param name="Vector2">Second vector to be scaled and added.</param>
		/// <param name="scale2">Second scale factor.</param>
				[Description ("Sum an origin and 2 scaled vectors.  Return result as function value."), ]
			  public static DVector3d
			FromSumOf
					(
			[Description ("Origin of sum")]
			ref DVector3d			Origin,
			[Description ("First vector to be scaled and added.")]
			ref DVector3d			Vector1,
			[Description ("First scale factor.")]
				  double				scale1,
			[Description ("Second vector to be scaled and added.")]
			ref DVector3d			Vector2,
			[Description ("Second scale factor.")]
				  double				scale2
					)
					{
					DVector3d result =
					new DVector3d (Vector1.x * scale1 + Vector2.x * scale2 + Origin.x,
							Vector1.y * scale1 + Vector2.y * scale2 + Origin.y,
							Vector1.z * scale1 + Vector2.z * scale2 + Origin.z
							);
					return result;
					}
		/// <summary>
		///        Sum an origin and scaled vector.  Return result as static function value.
		/// </summary>
		/// <param name="Origin">Origin of sum</param>
		/// <param name="Vector">Vector to be scaled and added.</param>
		/// <param name="scale">Scale factor.</param>
				[Description ("Sum an origin and scaled vector.  Return result as static function value."), ]
			  public static DVector3d
			FromSumOf
					(
			[Description ("Origin of sum")]
			ref DVector3d			Origin,
			[Description ("Vector to be scaled and added.")]
			ref DVector3d			Vector,
			[Description ("Scale factor.")]
				  double				scale
					)
					{
					DVector3d result =
					new DVector3d (Vector.x * scale + Origin.x, Vector.y * scale + Origin.y, Vector.z * scale + Origin.z);
					return result;
					}
		/// <summary>
		///        Add an origin and vector.  Sum returned as static function value.
		/// </summary>
		/// <param name="Origin">Origin for sum</param>
		/// <param name="Vector">Vector to add</param>
				[Description ("Add an origin and vector.  Sum returned as static function value."), ]
			  public static DVector3d
			FromSumOf
					(
			[Description ("Origin for sum")]
			ref DVector3d			Origin,
			[Description ("Vector to add")]
			ref DVector3d			Vector
					)
					{
					DVector3d result =
					new DVector3d (Origin.x + Vector.x, Origin.y + Vector.y, Origin.z + Vector.z);
					return result;
					}
		/// <summary>
		///        Return sum of a subset of an array of scaled DVector3d's
		/// </summary>
		/// <param name="values">Vectors to sum</param>
		/// <param name="valueIndex0">Index of first vector</param>
		/// <param name="scales">Scale factors</param>
		/// <param name="scaleIndex0">Index of first scale factor</param>
		/// <param name="count">Number of terms</param>
				[Description ("Return sum of a subset of an array of scaled DVector3d's"), ]
			  public static DVector3d
			FromSumOf
					(
			DVector3d[]				values,
				  int					valueIndex0,
				  double[]				scales,
				  int					scaleIndex0,
				  int					count
					)
					{
					DVector3d result = Zero;
					// The caller must keep valueIndex0+count and scaleIndex0+count within both
					// arrays, or the indexing throws. A count of zero or less returns Zero.
					for (int i = 0; i < count; i++)
						{
						int valueIndex = valueIndex0 + i;
						int scaleIndex = scaleIndex0 + i;
						result.x = values [valueIndex].x * scales [scaleIndex] + result.x;
						result.y = values [valueIndex].y * scales [scaleIndex] + result.y;
						result.z = values [valueIndex].z * scales [scaleIndex] + result.z;
						}
					return result;
					}
		/// <summary>
		///        Return sum of an array of scaled DVector3d's
		/// </summary>
		/// <param name="values">Vectors to sum</param>
		/// <param name="scales">Scale factors</param>
				[Description ("Return sum of an array of scaled DVector3d's"), ]
			  public static DVector3d
			FromSumOf
					(
			DVector3d[]				values,
				  double[]				scales
					)
					{
					DVector3d result = Zero;
					int count = values.Length;
					// The count comes from values alone, so scales must be at least as long. An
					// empty values array returns Zero.
					for (int i = 0; i < count; i++)
						{
						result.x = values [i].x * scales [i] + result.x;
						result.y = values [i].y * scales [i] + result.y;
						result.z = values [i].z * scales [i] + result.z;
						}
					return result;
					}
		/// <summary>
		///        Return sum of DVector3d's by value.
		/// </summary>
		/// <param name="Vector1">First vector</param>
		/// <param name="scale1">scale factor for first vector</param>
		/// <param name="Vector2">Second vector</param>
		/// <param name="scale2">scale factor for second vector</param>
		/// <param name="Vector3">Third vector</param>
		/// <param name="scale3">scale factor for third vector</param>
				[Description ("Return sum of DVector3d's by value."), ]
			  public static DVector3d
			FromSumOf
					(
			[Description ("First vector")]
			ref DVector3d			Vector1,
			[Description ("scale factor for first vector")]
				  double				scale1,
			[Description ("Second vector")]
			ref DVector3d			Vector2,
			[Description ("scale factor for second vector")]
				  double				scale2,
			[Description ("Third vector")]
			ref DVector3d			Vector3,
			[Description ("scale factor for third vector")]
				  double				scale3
					)
					{
					DVector3d result =
					new DVector3d (Vector1.x * scale1 + Vector2.x * scale2 + Vector3.x * scale3,
							Vector1.y * scale1 + Vector2.y * scale2 + Vector3.y * scale3,
							Vector1.z * scale1 + Vector2.z * scale2 + Vector3.z * scale3
							);
					return result;
					}
		/// <summary>
		///        Return a sum of scaled DVector3d's by value
		/// </summary>
		/// <param name="Vector1">First vector</param>
		/// <param name="scale1">scale factor for first vector</param>
		/// <param name="Vector2">Second vector</param>
		/// <param name="scale2">scale factor for second vector</param>
				[Description ("Return a sum of scaled DVector3d's by value"), ]
			  public static DVector3d
			FromSumOf
					(
			[Description ("First vector")]
			ref DVector3d			Vector1,
			[Description ("scale factor for first vector")]
				  double				scale1,
			[Description ("Second vector")]
			ref DVector3d			Vector2,
			[Description ("scale factor for second vector")]
				  double				scale2
					)
					{
					DVector3d result =
					new DVector3d (Vector1.x * scale1 + Vector2.x * scale2,
							Vector1.y * scale1 + Vector2.y * scale2,
							Vector1.z * scale1 + Vector2.z * scale2
							);
					return result;
					}
		/// <summary>
		///        Return the largest absolute value from the x,y,z parts.
		/// </summary>
		/// <param name="index">Index of largest absolute value</param>
				[Description ("Return the largest absolute value from the x,y,z parts."), ]
			  public double
			MaxAbs
					(
			[Description ("Index of largest absolute value")]
			out int					index
					)
					{
					index = 0;
					// Ties keep the lower index, because only strictly larger values replace the
					// current one. For example, (3,-3,1) gives index 0.
					double maxAbs = Math.Abs (x);
					if (Math.Abs (y) > maxAbs)
						{
						maxAbs = Math.Abs (y);
						index = 1;
						}
					if (Math.Abs (z) > maxAbs)
						{
						maxAbs = Math.Abs (z);
						index = 2;
						}
					return maxAbs;
					}
		/// <summary>
		///        Return the largest absolute value from the x,y,z parts.
		/// </summary>
				[Description ("Return the largest absolute value from the x,y,z parts."), ]
			  public double
			MaxAbs ()
					{
					double maxAbs = Math.Abs (x);
					if (Math.Abs (y) > maxAbs)
						maxAbs = Math.Abs (y);
					if (Math.Abs (z) > maxAbs)
						maxAbs = Math.Abs (z);
					return maxAbs;
					}
		/// <summary>
		///        return the largest absolute value of x,y,z difference between this and another DVector3d.
		/// </summary>
		/// <param name="Target">Target for difference calculation</param>
				[Description ("return the largest absolute value of x,y,z difference between this and another DVector3d."), ]
			  public double
			MaxAbsDiff
					(
			[Description ("Target for difference calculation")]
			ref DVector3d			Target
					)
					{
					double maxDiff = 0.0;
					Geometry.UpdateMax (ref maxDiff, Math.Abs (Target.x - x));
					Geometry.UpdateMax (ref maxDiff, Math.Abs (Target.y - y));
					Geometry.UpdateMax (ref maxDiff, Math.Abs (Target.z - z));
					return maxDiff;
					}
		/// <summary>
		///        Test if all x,y,z parts are within a tolerance.
		/// </summary>
		/// <param name="Target">DVector3d to compare</param>
		/// <param name="tolerance">per-axis tolerance</param>
				[Description ("Test if all x,y,z parts are within a tolerance."), ]
			  [return: MarshalAs(UnmanagedType.U1)]
			  public bool
			IsEqual
					(
			[Description ("DVector3d to compare")]
			ref DVector3d			Target,
			[Description ("per-axis tolerance")]
				  double				tolerance
					)
					{
					// Each axis is tested on its own with a box tolerance, not by Euclidean
					// distance.
					return Math.Abs (x - Target.x) <= tolerance
						&& Math.Abs (y - Target.y) <= tolerance
						&& Math.Abs (z - Target.z) <= tolerance;
					}
		/// <summary>
		///        Exact floating point equality test.
		/// </summary>
		/// <param name="Vector2">DVector3d to compare</param>
				[Description ("Exact floating point equality test."), ]
			  [return: MarshalAs(UnmanagedType.U1)]
			  public bool
			IsEqual
					(
			[Description ("DVector3d to compare")]
			ref DVector3d			Vector2
					)
					{
					return x == Vector2.x && y == Vector2.y && z == Vector2.z;
					}
		/// <summary>
		///        Test if x,y parts are within a tolerance.
		/// </summary>
		/// <param name="Target">DVector3d to compare</param>
		/// <param name="tolerance">per-axis tolerance</param>
				[Description ("Test if x,y parts are within a tolerance."), ]
			  [return: MarshalAs(UnmanagedType.U1)]
			  public bool
			IsEqualXY
					(
			[Description ("DVector3d to compare")]
			ref DVector3d			Target,
			[Description ("per-axis tolerance")]
				  double				tolerance
					)
					{
					return Math.Abs (x - Target.x) <= tolerance
						&& Math.Abs (y - Target.y) <= tolerance;
					}
		/// <summary>
		///        Exact floating point equality test of x,y parts.
		/// </summary>
		/// <param name="Vector2">DVector3d to compare</param>
				[Description ("Exact floating point equality test."), ]
			  [return: MarshalAs(UnmanagedType.U1)]
			  public bool
			IsEqualXY
					(
			[Description ("DVector3d to compare")]
			ref DVector3d			Vector2
					)
					{
					return x == Vector2.x && y == Vector2.y;
					}
		/// <summary>
		///        Distance to a target DVector3d
		/// </summary>
		/// <param name="Target">Target</param>
		/// <returns></returns>
				[Description ("Distance to a target DVector3d"), ]
			  public double
			Distance
					(
			[Description ("Target")]
			ref DVector3d			Target
					)
					{
					double dx = Target.x - this.x;
					double dy = Target.y - this.y;
					double dz = Target.z - this.z;
					return Math.Sqrt (dz * dz + dy * dy + dx * dx);
					}
		/// <summary>
		///        Squared distance to a target DVector3d
		/// </summary>
		/// <param name="Target">Target</param>
		/// <returns></returns>
				[Description ("Squared distance to a target DVector3d"), ]
			  public double
			DistanceSquared
					(
			[Description ("Target")]
			ref DVector3d			Target
					)
					{
					double dx = Target.x - this.x;
					double dy = Target.y - this.y;
					double dz = Target.z - this.z;
					return dz * dz + dy * dy + dx * dx;
					}
		/// <summary>
		///        Squared distance to a DVector3d target point, using only xy parts
		/// </summary>
		/// <param name="Target">Target</param>
		/// <returns></returns>
				[Description ("Squared distance to a DVector3d target point, using only xy parts"), ]
			  public double
			DistanceSquaredXY
					(
			[Description ("Target")]
			ref DVector3d			Target
					)
					{
					double dx = Target.x - this.x;
					double dy = Target.y - this.y;
					return dy * dy + dx * dx;
					}
		/// <summary>
		///        Distance to a DVector3d target point, using only xy parts
		/// </summary>
		/// <param name="Target">Target</param>
		/// <returns></returns>
				[Description ("Distance to a DVector3d target point, using only xy parts"), ]
			  public double
			DistanceXY
					(
			[Description ("Target")]
			ref DVector3d			Target
					)
					{
					double dx = Target.x - this.x;
					double dy = Target.y - this.y;
					return Math.Sqrt (dy * dy + dx * dx);
					}
		/// <summary>
		///        Replace current vector by difference of two DPoint3d
		/// </summary>
		/// <param name="Target">Target of vector</param>
		/// <param name="Origin">Base of vector.</param>
				[Description ("Replace current vector by difference of two DPoint3d"), ]
			  public void
			DifferenceOf
					(
			[Description ("Target of vector")]
			ref DPoint3d	Target,
			[Description ("Base of vector.")]
			ref DPoint3d	Origin
					)
					{
					this.x = Target.x - Origin.x;
					this.y = Target.y - Origin.y;
					this.z = Target.z - Origin.z;
					}
		/// <summary>
		///        Replace current vector by difference of two DVector3d
		/// </summary>
		/// <param name="Target">Target of vector</param>
		/// <param name="Origin">Base of vector.</param>
				[Description ("Replace current vector by difference of two DVector3d"), ]
			  public void
			DifferenceOf
					(
			[Description ("Target of vector")]
			ref DVector3d	Target,
			[Description ("Base of vector.")]
			ref DVector3d	Origin
					)
					{
					this.x = Target.x - Origin.x;
					this.y = Target.y - Origin.y;
					this.z = Target.z - Origin.z;
					}
		/// <summary>
		///        Replace current vector by normalized difference of two DPoint3d
		/// </summary>
		/// <param name="Target">Target of vector</param>
		/// <param name="Origin">Base of vector.</param>
				[Description ("Replace current vector by normalized difference of two DPoint3d"), ]
			  public double
			NormalizedDifferenceOf
					(
			[Description ("Target of vector")]
			ref DPoint3d	Target,
			[Description ("Base of vector.")]
			ref DPoint3d	Origin
					)
					{
					DifferenceOf (ref Target, ref Origin);
					return NormalizeInPlace ();
					}
		/// <summary>
		///        Replace current vector by normalized difference of two DVector3d
		/// </summary>
		/// <param name="Target">Target of vector</param>
		/// <param name="Origin">Base of vector.</param>
				[Description ("Replace current vector by normalized difference of two DVector3d"), ]
			  public double
			NormalizedDifferenceOf
					(
			[Description ("Target of vector")]
			ref DVector3d	Target,
			[Description ("Base of vector.")]
			ref DVector3d	Origin
					)
					{
					DifferenceOf (ref Target, ref Origin);
					return NormalizeInPlace ();
					}
		/// <summary>
		///        Compute a DVector3d at fractional position between two DVector3d, using separate fractions for each axis.  Replaces contents of the instance object.
		/// </summary>
		/// <param name="Vector0">DVector3d at fraction 0</param>
		/// <param name="xFraction">x direction fraction</param>
		/// <param name="yFraction">y direction fraction</param>
		/// <param name="zFraction">z direction fraction</param>
		/// <param name="Vector1">DVector3d at fraction 1</param>
				[Description ("Compute a DVector3d at fractional position between two DVector3d, using separate fractions for each axis.  Replaces contents of the instance object."), ]
			  public void
			Interpolate
					(
			[Description ("DVector3d at fraction 0")]
			ref DVector3d		Vector0,
			[Description ("x direction fraction")]
				  double				xFraction,
			[Description ("y direction fraction")]
				  double				yFraction,
			[Description ("z direction fraction")]
				  double				zFraction,
			[Description ("DVector3d at fraction 1")]
			ref DVector3d		Vector1
					)
					{
					// Each axis uses its own fraction. A fraction of 0 gives Vector0 and 1 gives
					// Vector1, and values outside 0 to 1 extrapolate.
					this.x = (Vector1.x - Vector0.x) * xFraction + Vector0.x;
					this.y = (Vector1.y - Vector0.y) * yFraction + Vector0.y;
					this.z = (Vector1.z - Vector0.z) * zFraction + Vector0.z;
					}
		/// <summary>
		///        Compute a DVector3d at fractional position between two DVector3d.  Replaces contents of the instance object.
		/// </summary>
		/// <param name="Vector0">Start DVector3d.</param>
		/// <param name="fractionParameter">Fractional position.  0 is start, 1 is end</param>
		/// <param name="Vector1">End DVector3d.</param>
				[Description ("Compute a DVector3d at fractional position between two DVector3d.  Replaces contents of the instance object."), ]
			  public void
			Interpolate
					(
			[Description ("Start DVector3d.")]
			ref DVector3d			Vector0,
			[Description ("Fractional position.  0 is start, 1 is end")]
				  double				fractionParameter,
			[Description ("End DVector3d.")]
			ref DVector3d			Vector1
					)
					{
					this.x = (Vector1.x - Vector0.x) * fractionParameter + Vector0.x;
					this.y = (Vector1.y - Vector0.y) * fractionParameter + Vector0.y;
					this.z = (Vector1.z - Vector0.z) * fractionParameter + Vector0.z;
					}
		
		/// <summary>
		///        Compute a DVector3d at fractional position between two DVector3d.  Returns result as static method value.
		/// </summary>
		/// <param name="Vector0">Start DVector3d.</param>
		/// <param name="fractionParameter">Fractional position.  0 is start, 1 is end</param>
		/// <param name="Vector1">End DVector3d.</param>
				[Description ("Compute a DVector3d at fractional position between two DVector3d.  Returns result as static method value."), ]
			  public static DVector3d
			FromInterpolate
					(
			[Description ("Start DVector3d.")]
			ref DVector3d			Vector0,
			[Description ("Fractional position.  0 is start, 1 is end")]
				  double				fractionParameter,
			[Description ("End DVector3d.")]
			ref DVector3d			Vector1
					)
					{
					DVector3d result =
					new DVector3d ((Vector1.x - Vector0.x) * fractionParameter + Vector0.x,
							(Vector1.y - Vector0.y) * fractionParameter + Vector0.y,
							(Vector1.z - Vector0.z) * fractionParameter + Vector0.z
							);
					return result;
					}
		/// <summary>
		///        Sum an origin and a polar shift.  Return result as static function value.
		/// </summary>
		/// <param name="Origin">Origin of sum</param>
		/// <param name="distance">Distance to move in xy plane</param>
		/// <param name="angle">Angle of movement in xy plane</param>
				[Description ("Sum an origin and a polar shift.  Return result as static function value."), ]
			  public static DVector3d
			FromPolarOffset
					(
			[Description ("Origin of sum")]
			ref DVector3d			Origin,
			[Description ("Distance to move in xy plane")]
				  double				distance,
			[Description ("Angle of movement in xy plane")]
			Angle					angle
					)
					{
					DVector3d result =
					new DVector3d (angle.Cos * distance + Origin.x, angle.Sin * distance + Origin.y, Origin.z);
					return result;
					}
		/// <summary>
		///        Sum an origin and a cylindrical shift.  Return result as static function value.
		/// </summary>
		/// <param name="Origin">Origin of sum</param>
		/// <param name="xyDistance">Distance to move in xy plane</param>
		/// <param name="angle">Angle of movement in xy plane</param>
		/// <param name="zDistance">Elevation change</param>
				[Description ("Sum an origin and a cylindrical shift.  Return result as static function value."), ]
			  public static DVector3d
			FromCylindricalOffset
					(
			[Description ("Origin of sum")]
			ref DVector3d			Origin,
			[Description ("Distance to move in xy plane")]
				  double				xyDistance,
			[Description ("Angle of movement in xy plane")]
			Angle					angle,
			[Description ("Elevation change")]
				  double				zDistance
					)
					{
					DVector3d result =
					new DVector3d (angle.Cos * xyDistance + Origin.x, angle.Sin * xyDistance + Origin.y, Origin.z + zDistance);
					return result;
					}
		/// <summary>
		///        Sum an origin and a spherical shift.  Return result as function value.
		/// </summary>
		/// <param name="Origin">Origin of sum</param>
		/// <param name="radius">Sphere radius</param>
		/// <param name="xyAngle">Angle of movement in xy plane</param>
		/// <param name="zAngle">Angle above xy plane</param>
				[Description ("Sum an origin and a spherical shift.  Return result as function value."), ]
			  public static DVector3d
			FromSphericalOffset
					(
			[Description ("Origin of sum")]
			ref DVector3d			Origin,
			[Description ("Sphere radius")]
				  double				radius,
			[Description ("Angle of movement in xy plane")]
			Angle					xyAngle,
			[Description ("Angle above xy plane")]
			Angle					zAngle
					)
					{
					// cc is the xy-plane share of the radius, and z gets the sin share. For
					// example, with radius 2 and zAngle 30 degrees, cc is about 1.732 and the z
					// offset is 1.
					double cc = zAngle.Cos * radius;
					DVector3d result =
					new DVector3d (xyAngle.Cos * cc + Origin.x, xyAngle.Sin * cc + Origin.y, zAngle.Sin * radius + Origin.z);
					return result;
					}
		/// <summary>
		///        Cross product of Vector1 and Vector2 as method return value.
		/// </summary>
		/// <param name="Vector2">Second vector of cross product.</param>
				[Description ("Cross product of Vector1 and Vector2 as method return value."), ]
			  public DVector3d
			CrossProduct
					(
			[Description ("Second vector of cross product.")]
			ref DVector3d			Vector2
					)
					{
					DVector3d result =
					    new DVector3d (
							Vector2.z * this.y - Vector2.y * this.z,
							Vector2.x * this.z - Vector2.z * this.x,
							Vector2.y * this.x - Vector2.x * this.y
								    );
					return result;
					}
		/// <summary>
		///        Replace instance vector by cross product of Vector1 and Vector2.
		/// </summary>
		/// <param name="Vector1">First vector in cross product.</param>
		/// <param name="Vector2">Second vector in cross product.</param>
				[Description ("Replace instance vector by cross product of Vector1 and Vector2."), ]
			  public void
			CrossProduct
					(
			[Description ("First vector in cross product.")]
			ref DVector3d		Vector1,
			[Description ("Second vector in cross product.")]
			ref DVector3d		Vector2
					)
					{
					// Results go into temporaries because Vector1 or Vector2 may be this instance
					// passed by ref. Writing x first would corrupt the y and z formulas.
					double xx = Vector1.z * Vector2.x - Vector1.x * Vector2.z;
					double zz = Vector1.x * Vector2.y - Vector1.y * Vector2.x;
					this.x = Vector1.y * Vector2.z - Vector1.z * Vector2.y;
					this.y = xx;
					this.z = zz;
					}
		/// <summary>
		///        Cross product of Vector1 and Vector2 as method return value.
		/// </summary>
		/// <param name="Vector1">First vector of cross product.</param>
		/// <param name="Vector2">Second vector of cross product.</param>
				[Description ("Cross product of Vector1 and Vector2 as method return value."), ]
			  public static DVector3d
			FromCrossProduct
					(
			[Description ("First vector of cross product.")]
			ref DVector3d			Vector1,
			[Description ("Second vector of cross product.")]
			ref DVector3d			Vector2
					)
					{
					DVector3d result =
					    new DVector3d (
							Vector1.y * Vector2.z - Vector1.z * Vector2.y,
							Vector1.z * Vector2.x - Vector1.x * Vector2.z,
							Vector1.x * Vector2.y - Vector1.y * Vector2.x
								    );
					return result;
					}
		/// <summary>
		///        Normalized cross product of Vector1 and Vector2 as method return value.
		/// </summary>
		/// <param name="Vector1">First vector of cross product.</param>
		/// <param name="Vector2">Second vector of cross product.</param>
				[Description ("Normalized cross product of Vector1 and Vector2 as method return value."), ]
			  public static DVector3d
			FromNormalizedCrossProduct
					(
			[Description ("First vector of cross product.")]
			ref DVector3d			Vector1,
			[Description ("Second vector of cross product.")]
			ref DVector3d			Vector2
					)
					{
					DVector3d result;
					result = new DVector3d ();
					result.NormalizedCrossProduct (ref Vector1, ref Vector2);        
					return result;
					}
		/// <summary>
		///        Replace instance vector by cross product of Vector1 and Vector2 scaled to specified length.
		/// </summary>
		/// <param name="Vector1">First vector of cross product.</param>
		/// <param name="Vector2">Second vector of cross product.</param>
		/// <param name="productLength">length to impose on product.</param>
				[Description ("Replace instance vector by cross product of Vector1 and Vector2 scaled to specified length."), ]
			  public double
			SizedCrossProduct
					(
			[Description ("First vector of cross product.")]
			ref DVector3d			Vector1,
			[Description ("Second vector of cross product.")]
			ref DVector3d			Vector2,
			[Description ("length to impose on product.")]
				  double				productLength
					)
					{
					double magnitude;
					this.CrossProduct (ref Vector1, ref Vector2);
					magnitude = Magnitude;
					// A zero cross product (parallel or zero inputs) is left as zero, because it
					// cannot be scaled to a length. The raw magnitude is returned so callers can
					// detect that case.
					if (magnitude != 0.0)
					Scale (ref this, productLength / magnitude);
					return magnitude;
					}
		/// <summary>
		///        Replace instance value by normalized cross product of Vector1 and Vector2
		/// </summary>
		/// <param name="Vector1">First vector of cross product.</param>
		/// <param name="Vector2">Second vector of cross product.</param>
				[Description ("Replace instance value by normalized cross product of Vector1 and Vector2"), ]
			  public double
			NormalizedCrossProduct
					(
			[Description ("First vector of cross product.")]
			ref DVector3d		Vector1,
			[Description ("Second vector of cross product.")]
			ref DVector3d		Vector2
					)
					{
					this.CrossProduct (ref Vector1, ref Vector2);
					return NormalizeInPlace ();
					}
		/// <summary>
		///        Replace instance vector by cross product of Vector1 and Vector2, scaled to geometric mean of their lengths.
		/// </summary>
		/// <param name="Vector1">First vector of cross product.</param>
		/// <param name="Vector2">Second vector of cross product.</param>
				[Description ("Replace instance vector by cross product of Vector1 and Vector2, scaled to geometric mean of their lengths."), ]
			  public double
			GeometricMeanCrossProduct
					(
			[Description ("First vector of cross product.")]
			ref DVector3d		Vector1,
			[Description ("Second vector of cross product.")]
			ref DVector3d		Vector2
					)
					{
					double magnitude;
					double scaleFactor, a0, a1;
					this.CrossProduct (ref Vector1, ref Vector2);
					magnitude = Magnitude;
					a0 = Vector1.MagnitudeSquared;
					a1 = Vector2.MagnitudeSquared;
					if (magnitude != 0.0)
					{
					// The fourth root of |V1|^2*|V2|^2 is sqrt(|V1|*|V2|). For example, lengths 4
					// and 9 give a product length of 6.
					scaleFactor = Math.Sqrt (Math.Sqrt (a1 * a0));
					Scale (ref this, scaleFactor / magnitude);
					}
					return magnitude;
					}
		/// <summary>
		///        Replace instance vector by cross product of vectors from Origin to Target1 and Target2
		/// </summary>
		/// <param name="Origin">Origin for both vectors</param>
		/// <param name="Target1">Target point for first vector.</param>
		/// <param name="Target2">Target point for second vector.</param>
				[Description ("Replace instance vector by cross product of vectors from Origin to Target1 and Target2"), ]
			  public void
			CrossProductToPoints
					(
			[Description ("Origin for both vectors")]
			ref DPoint3d				Origin,
			[Description ("Target point for first vector.")]
			ref DPoint3d				Target1,
			[Description ("Target point for second vector.")]
			ref DPoint3d				Target2
					)
					{
					double aX, aY, aZ, bX, bY, bZ;
					bX = Target1.x - Origin.x;
					bY = Target1.y - Origin.y;
					bZ = Target1.z - Origin.z;
					aX = Target2.x - Origin.x;
					aY = Target2.y - Origin.y;
					aZ = Target2.z - Origin.z;
					// This computes (Target1-Origin) × (Target2-Origin), with the two differences
					// stored in b and a respectively.
					this.x = aZ * bY - aY * bZ;
					this.y = aX * bZ - aZ * bX;
					this.z = aY * bX - aX * bY;
					}
		/// <summary>
		///        Dot product of instance with a vector given as x, y ,z components
		/// </summary>
		/// <param name="ax">x part of second vector</param>
		/// <param name="ay">y part of second vector</param>
		/// <param name="az">z part of second vector</param>
				[Description ("Dot product of instance with a vector given as x, y ,z components"), ]
			  public double
			DotProduct
					(
			[Description ("x part of second vector")]
				  double				ax,
			[Description ("y part of second vector")]
				  double				ay,
			[Description ("z part of second vector")]
				  double				az
					)
					{
					return this.x * ax + this.y*ay + this.z*az;
					}
		/// <summary>
		///        Dot product of instance and Vector2
		/// </summary>
		/// <param name="Vector2">Second vector for cross product.</param>
				[Description ("Dot product of instance and Vector2"), ]
			  public double
			DotProduct
					(
			[Description ("Second vector for cross product.")]
			ref DVector3d			Vector2
					)
					{
					return Vector2.z* this.z + Vector2.y* this.y + Vector2.x* this.x;
					}
		/// <summary>
		///        Dot product of instance and vector from an origin to a target point.
		/// </summary>
		/// <param name="BasePoint">Base point for second vector.</param>
		/// <param name="TargetPoint">Target point for second vector.</param>
				[Description ("Dot product of instance and vector from an origin to a target point."), ]
			  public double
			DotVectorToTarget
					(
			[Description ("Base point for second vector.")]
			ref DPoint3d			BasePoint,
			[Description ("Target point for second vector.")]
			ref DPoint3d			TargetPoint
					)
					{
					return  (TargetPoint.z - BasePoint.z) * this.z
						 + (TargetPoint.y - BasePoint.y) * this.y
						 + (TargetPoint.x - BasePoint.x) * this.x;
					}
		/// <summary>
		///        Replace instance vector by scaled vector.
		/// </summary>
		/// <param name="Vector">Vector to be scaled.</param>
		/// <param name="scale">Scale factor.</param>
				[Description ("Replace instance vector by scaled vector."), ]
			  public void
			Scale
					(
			[Description ("Vector to be scaled.")]
			ref DVector3d		Vector,
			[Description ("Scale factor.")]
				  double			scale
					)
					{
					this.x = Vector.x * scale;
					this.y = Vector.y * scale;
					this.z = Vector.z * scale;
					}
		/// <summary>
		///        Replace instance vector by negation of Vector
		/// </summary>
		/// <param name="Vector">Vector to negate</param>
				[Description ("Replace instance vector by negation of Vector"), ]
			  public void
			Negate
					(
			[Description ("Vector to negate")]
			ref DVector3d		Vector
					)
					{
					this.x = - Vector.x;
					this.y = - Vector.y;
					this.z = - Vector.z;
					}
		/// <summary>
		///        Negate instance vector in place
		/// </summary>
				[Description ("Negate instance vector in place"), ]
			  public void
			NegateInPlace ()
					{
					this.x = - this.x;
					this.y = - this.y;
					this.z = - this.z;
					}
		/// <summary>
		///        Replace instance vector by unit vector in direction of Vector.  Return prior magnitude.
		/// </summary>
		/// <param name="Vector">Unnormalized vector</param>
				[Description ("Replace instance vector by unit vector in direction of Vector.  Return prior magnitude."), ]
			  public double
			Normalize
					(
			[Description ("Unnormalized vector")]
			ref DVector3d		Vector
					)
					{
					double a;
					double magnitude = Vector.Magnitude;
					// A zero-length input is copied unchanged and 0 is returned, so callers must
					// check the return value rather than assume a unit result.
					if (magnitude > 0.0)
						{
						a = 1.0 / magnitude;
						this.x = Vector.x * a;
						this.y = Vector.y * a;
						this.z = Vector.z * a;
						}
					else
						{
						this.x = Vector.x;
						this.y = Vector.y;
						this.z = Vector.z;
						}
					return magnitude;
					}
		/// <summary>
		///        Replace instance vector by contents scaled to given length.  Returns value is prior magnitude.
		/// </summary>
		/// <param name="length">Length of result vector</param>
				[Description ("Replace instance vector by contents scaled to given length.  Returns value is prior magnitude."), ]
			  public double
			ScaleToLength
					(
			[Description ("Length of result vector")]
				  double				length
					)
					{
					return ScaleToLength (ref this, length);
					}
		/// <summary>
		///        Replace instance vector by Vector scaled to given length.  Return prior magnitude.
		/// </summary>
		/// <param name="Vector">Source vector</param>
		/// <param name="length">Length of output vector</param>
				[Description ("Replace instance vector by Vector scaled to given length.  Return prior magnitude."), ]
			  public double
			ScaleToLength
					(
			[Description ("Source vector")]
			ref DVector3d			Vector,
			[Description ("Length of output vector")]
				  double				length
					)
					{
					double a;
					double magnitude = Vector.Magnitude;
					if (magnitude > 0.0)
						{
						a = length / magnitude;
						this.x = Vector.x * a;
						this.y = Vector.y * a;
						this.z = Vector.z * a;
						}
					else
						{
						// A zero-length source gives a vector of the requested length along x
						// instead of dividing by zero.
						this.x = length;
						this.y = 0.0;
						this.z = 0.0;
						}
					return magnitude;
					}

		/// <summary>
		///        Normalize the instance vector in place.  Return prior magnitude as method value.
		/// </summary>
				[Description ("Normalize the instance vector in place.  Return prior magnitude as method value."), ]
			  public double
			NormalizeInPlace ()
					{
					double a;
					double magnitude = this.Magnitude;
					// A zero vector is left as it is, and the returned 0 signals that no
					// normalization happened.
					if (magnitude > 0.0)
						{
						a = 1.0 / magnitude;
						this.x = this.x * a;
						this.y = this.y * a;
						this.z = this.z * a;
						}
					return magnitude;
					}
		/// <summary>
		///        Replace instance value by normalized bisector of Vector1 and Vector2
		/// </summary>
		/// <param name="Vector1">First input vector</param>
		/// <param name="Vector2">Second input vector</param>
				[Description ("Replace instance value by normalized bisector of Vector1 and Vector2"), ]
			  public void
			NormalizedBisector
					(
			[Description ("First input vector")]
			ref DVector3d		Vector1,
			[Description ("Second input vector")]
			ref DVector3d		Vector2
					)
					{
					DVector3d	unitVector1 = new DVector3d (), unitVector2 = new DVector3d ();
					unitVector1.Normalize (ref Vector1);
					unitVector2.Normalize (ref Vector2);
					// The average of the unit vectors points along the bisector. Opposite inputs
					// average to zero, and then the result stays zero after normalizing.
					this.SumOf (ref unitVector1, 0.5, ref unitVector2, 0.5);
					this.NormalizeInPlace ();
					}
		/// <summary>
		///        Test if instance vector is parallel to parameter vector.
		/// </summary>
		/// <param name="Vector2">Candidate parallel vector</param>
				[Description ("Test if instance vector is parallel to parameter vector."), ]
			  [return: MarshalAs(UnmanagedType.U1)]
			  public bool
			IsParallelTo
					(
			[Description ("Candidate parallel vector")]
			ref DVector3d			Vector2
					)
					{
					DVector3d crossProduct;
					double tolerance, mag1, mag2;
					mag1 = this.MagnitudeSquared;
					mag2 = Vector2.MagnitudeSquared;
					tolerance = Geometry.SmallAngle;
					// Vectors with a negative dot product point away from each other
					// and are excluded quickly.
					if (this.DotProduct (ref Vector2) < 0.0)
					return false;
					crossProduct = new DVector3d ();
					crossProduct.CrossProduct (ref this, ref Vector2);
					// Squared terms avoid square roots. The test is |a×b| <= SmallAngle*|a|*|b|,
					// so the tolerance is a relative angle. A zero vector passes, because both
					// sides become zero.
					return
						(crossProduct.MagnitudeSquared <= tolerance * tolerance*mag1*mag2) ? true : false;
					}
		/// <summary>
		///        Test if the instance vector is parallel or opposite to parameter vector.
		/// </summary>
		/// <param name="Vector2">Candidate parallel vector.</param>
				[Description ("Test if the instance vector is parallel or opposite to parameter vector."), ]
			  [return: MarshalAs(UnmanagedType.U1)]
			  public bool
			IsParallelOrOppositeTo
					(
			[Description ("Candidate parallel vector.")]
			ref DVector3d	Vector2
					)
					{
					DVector3d crossProduct;
					double tolerance, mag1, mag2;
					mag1 = this.MagnitudeSquared;
					mag2 = Vector2.MagnitudeSquared;
					tolerance = Geometry.SmallAngle;
					crossProduct = new DVector3d ();
					crossProduct.CrossProduct (ref this, ref Vector2);
					// The parallel test is run without the dot product check, so opposite vectors
					// also pass. A zero-length input always passes.
					return
								(crossProduct.MagnitudeSquared <= tolerance * tolerance*mag1*mag2) ? true : false;
					}
		/// <summary>
		///        Test if instance is perpendicular to parameter vector.
		/// </summary>
		/// <param name="Vector2">Candidate perpendicular vector.</param>
				[Description ("Test if instance is perpendicular to parameter vector."), ]
			  [return: MarshalAs(UnmanagedType.U1)]
			  public bool
			IsPerpendicularTo
					(
			[Description ("Candidate perpendicular vector.")]
			ref DVector3d	Vector2
					)
					{
					double dotProduct, tolerance, mag1, mag2;
					mag1 = this.DotProduct (ref this);
					mag2 = Vector2.DotProduct (ref Vector2);
					dotProduct = this.DotProduct (ref Vector2);
					tolerance = Geometry.SmallAngle;
					// The test is |a.b| <= SmallAngle*|a|*|b| in squared form. A zero-length
					// vector counts as perpendicular to everything.
					return (dotProduct * dotProduct <= tolerance * tolerance * mag2 * mag1)
					? true : false;
					}
		/// <summary>
		///        Replace instance vector by a vector perpendicular to the xy projection of Vector.
		/// </summary>
		/// <param name="Vector">Source vector</param>
				[Description ("Replace instance vector by a vector perpendicular to the xy projection of Vector."), ]
			  [return: MarshalAs(UnmanagedType.U1)]
			  public bool
			UnitPerpendicularXY
					(
			[Description ("Candidate perpendicular vector.")]
			ref DVector3d	Vector
					)
					{
					double a, sum;
					x = -Vector.y;
					y = Vector.x;
					z = 0.0;
					sum = Vector.y*Vector.y + Vector.x*Vector.x;
					// The result is set to the unnormalized perpendicular (-y, x, 0) before this
					// check, so a zero xy input leaves a zero vector and returns false.
					if (sum == 0.0)
						return false;
					a = 1.0 / Math.Sqrt (sum);
					x = x * a;
					y = y * a;
					return true;
					}
		/// <summary>
		///        Return the cross product of the xy parts of the instance vector and Vector2.
		/// </summary>
		/// <param name="Vector2">Second vector for cross product.</param>
				[Description ("Return the cross product of the xy parts of the instance vector and Vector2."), ]
			  public double
			CrossProductXY
					(
			[Description ("Second vector for cross product.")]
			ref DVector3d	Vector2
					)
					{
					return Vector2.y*this.x - Vector2.x*this.y;
					}
		/// <summary>
		///        Return the dot product of the xy parts of the instance vector and Vector2
		/// </summary>
		/// <param name="Vector2">Second Vector for dot product</param>
				[Description ("Return the dot product of the xy parts of the instance vector and Vector2"), ]
			  public double
			DotProductXY
					(
			[Description ("Second Vector for dot product")]
			ref DVector3d	Vector2
					)
					{
					return Vector2.y*this.y + Vector2.x*this.x;
					}
		/// <summary>
		///        Return the triple product of the instance vector and two other vectors.
		/// </summary>
		/// <param name="Vector2">Second vector of triple product.</param>
		/// <param name="Vector3">Third vector of triple product.</param>
				[Description ("Return the triple product of the instance vector and two other vectors."), ]
			  public double
			TripleProduct
					(
			[Description ("Second vector of triple product.")]
			ref DVector3d	Vector2,
			[Description ("Third vector of triple product.")]
			ref DVector3d	Vector3
					)
					{
					return (Vector2.y * Vector3.z - Vector2.z * Vector3.y) * this.x
						+ (Vector2.z * Vector3.x - Vector2.x * Vector3.z) * this.y
						+ (Vector2.x * Vector3.y - Vector2.y * Vector3.x) * this.z;
					}
		/// <summary>
		///        Return (as output parameters) a 3 mutually perpendicular vectors of same length as the instance vector, with Z aligned with the instance vector.
		///        Returns true if success. If input vector length is 0, pseudo-unit-length output vectors are generated along the axes and return value is set to false.
		/// </summary>
		/// <param name="pXAxis">Computed x direction</param>
		/// <param name="pYAxis">Computed y direction</param>
		/// <param name="pZAxis">Computed z direction</param>
				[Description ("Return (as output parameters) a 3 mutually perpendicular vectors of same length as the instance vector, with Z aligned with the instance vector."), ]
			  [return: MarshalAs(UnmanagedType.U1)]
			  public bool
			GetTriad
					(
			[Description ("Computed x direction")]
			out DVector3d	pXAxis,
			[Description ("Computed y direction")]
			out DVector3d	pYAxis,
			[Description ("Computed z direction")]
			out DVector3d	pZAxis
					)
					{
					double zLength;
					bool    retval;
					double zzmag;
					DVector3d unitVector = new DVector3d ();
					zLength = Magnitude;
					// The threshold is 1/64 of the length. If both x and y are below it, Z is
					// nearly along the z axis, so the y axis is used as the helper instead. This
					// keeps the cross product with the helper well away from zero.
					zzmag = zLength * 0.015625;
					retval = true;

					pXAxis = Zero;
					pYAxis = Zero;
					pZAxis = this;

					// For a zero vector, Z is forced to the unit z axis and the length to 1, so
					// the outputs are a unit triad along the global axes and the method returns
					// false.
					if (0.0 == zLength) {
						pZAxis.z = 1.0; // arbitrary;
						zLength = 1.0;
						zzmag = zLength * 0.015625;
						retval = false;
					}

					unitVector.z = unitVector.y = unitVector.x = 0;
					//  Pick a helper axis that is not nearly parallel to Z.
					if (Math.Abs (pZAxis.x) < zzmag && Math.Abs (pZAxis.y) < zzmag)
						unitVector.y = 1;
					else
						unitVector.z = 1;
					// X = helper × Z and then Y = Z × X, which gives a right-handed set with Z
					// along the instance vector.
					pXAxis.CrossProduct (ref unitVector, ref pZAxis);
					pYAxis.CrossProduct (ref pZAxis, ref pXAxis);

					pXAxis.NormalizeInPlace ();
					pYAxis.NormalizeInPlace ();
					pZAxis.NormalizeInPlace ();

					// Each axis is rescaled to the original length after normalization. For
					// example, an instance of (0,0,3) gives X=(3,0,0), Y=(0,3,0) and Z=(0,0,3).
					pXAxis.Scale (ref pXAxis, zLength);
					pYAxis.Scale (ref pYAxis, zLength);
					pZAxis.Scale (ref pZAxis, zLength);

					return retval;
					}

		/// <summary>
		///        Return (as output parameters) a 3 mutually perpendicular unit vectors, with Z in the directino of the instance vector.
		///        Returns true if success.
		///        Returns false and produces output original vectors if input vector is zero length, and sets unit z axis to unit vector.
		/// </summary>
		/// <param name="pXAxis">Computed x direction</param>
		/// <param name="pYAxis">Computed y direction</param>
		/// <param name="pZAxis">Computed z direction</param>
				[Description ("Return (as output parameters) a 3 mutually perpendicular unit vectors, with Z in the directino of the instance vector."), ]
			  [return: MarshalAs(UnmanagedType.U1)]
			  public bool
			GetNormalizedTriad
					(
			[Description ("Computed x direction")]
			out DVector3d	pXAxis,
			[Description ("Computed y direction")]
			out DVector3d	pYAxis,
			[Description ("Computed z direction")]
			out DVector3d	pZAxis
					)
					{
					bool retval;
					double zLength, zzmag;
					DVector3d unitVector = new DVector3d ();

					zLength = Magnitude;
					// This is the same 1/64 helper-axis threshold as in GetTriad. Here the outputs
					// stay at unit length.
					zzmag = zLength * 0.015625;
					retval = true;

					pXAxis = Zero;
					pYAxis = Zero;
					pZAxis = this;

					// The zero-length case substitutes the unit z axis for Z and returns false,
					// with the global axes as output.
					if (0.0 == zLength)
						{
						pZAxis.z = 1.0; // arbitrary;
						zzmag = 0.015625;
						retval = false;
						}

					unitVector.z = unitVector.y = unitVector.x = 0;
					//  Pick a helper axis that is not nearly parallel to Z.
					if (Math.Abs (pZAxis.x) < zzmag && Math.Abs (pZAxis.y) < zzmag)
						unitVector.y = 1;
					else
						unitVector.z = 1;
					pXAxis.CrossProduct (ref unitVector, ref pZAxis);
					pYAxis.CrossProduct (ref pZAxis, ref pXAxis);

					pXAxis.NormalizeInPlace ();
					pYAxis.NormalizeInPlace ();
					pZAxis.NormalizeInPlace ();

					return retval;
					}

		/// <summary>
		///        Angle from the instance vector to parameter vector.  Range is 0 to PI.
		/// </summary>
		/// <param name="Vector2">End vector for angle calculation</param>
				[Description ("Angle from the instance vector to parameter vector.  Range is 0 to PI."), ]
			  public Angle
			AngleTo
					(
			[Description ("End vector for angle calculation")]
			ref DVector3d		Vector2
					)
					{
					double ss, cc;
					DVector3d crossProd = new DVector3d ();
					// atan2 of the cross magnitude and the dot product is accurate near 0 and PI,
					// where acos of the normalized dot loses precision. The magnitude is never
					// negative, so the range is 0 to PI.
					crossProd.CrossProduct (ref this, ref Vector2);
					ss = crossProd.Magnitude;
					cc = this.DotProduct (ref Vector2);
					return Angle.FromRadians (Math.Atan2 (ss, cc));
					}
		/// <summary>
		///        Smaller angle from the instance vector to the line containing parameter vector. Range is 0 to PI/2
		/// </summary>
		/// <param name="Vector2">Direction of line</param>
				[Description ("Smaller angle from the instance vector to the line containing parameter vector. Range is 0 to PI/2"), ]
			  public Angle
			SmallerUnorientedAngleTo
					(
			[Description ("Direction of line")]
			ref DVector3d		Vector2
					)
					{
					double ss, cc;
					DVector3d crossProd = new DVector3d ();
					crossProd.CrossProduct (ref this, ref Vector2);
					ss = crossProd.Magnitude;
					cc = this.DotProduct (ref Vector2);
					// Taking the absolute value of the dot product folds the angle into 0 to PI/2.
					// For example, 135 degrees becomes 45.
					return Angle.FromRadians (Math.Atan2 (ss, Math.Abs (cc)));
					}
		/// <summary>
		///        Test if the instance vector is in the smaller sector between the lines of two parameter vectors.
		/// </summary>
		/// <param name="Vector0">Vector along first line.</param>
		/// <param name="Vector1">Vector along second line.</param>
				[Description ("Test if the instance vector is in the smaller sector between the lines of two parameter vectors."), ]
			  [return: MarshalAs(UnmanagedType.U1)]
			  public bool
				IsVectorInSmallerSector
					(
			[Description ("Vector along first line.")]
			ref DVector3d		Vector0,
			[Description ("Vector along second line.")]
			ref DVector3d		Vector1
					)
					{
					DVector3d normalVector = new DVector3d ();
					normalVector.CrossProduct (ref Vector0, ref Vector1);
					// The normal is Vector0 × Vector1. The instance is inside when it lies CCW
					// from Vector0 and Vector1 lies CCW from it, both seen about that normal.
					// Parallel or zero inputs give a zero normal, so the result is false.
					return (Vector0.TripleProduct (ref this, ref normalVector) > 0.0
						 && this.TripleProduct (ref Vector1, ref normalVector) > 0.0) ? true : false;
					}

		/// <summary>
		///        Test if the instance vector is in the CCW sector from Vector0 to Vector1 as viewed in plane perpendicular to UpVector.
		/// </summary>
		/// <param name="Vector0">Start vector</param>
		/// <param name="Vector1">End vector</param>
		/// <param name="UpVector">Vector normal to plane in which CCW is defined</param>
				[Description ("Test if the instance vector is in the CCW sector from Vector0 to Vector1 as viewed in plane perpendicular to UpVector."), ]
			  [return: MarshalAs(UnmanagedType.U1)]
			  public bool
				IsVectorInCCWSector
					(
			[Description ("Start vector")]
			ref DVector3d		Vector0,
			[Description ("End vector")]
			ref DVector3d		Vector1,
			[Description ("Vector normal to plane in which CCW is defined")]
			ref DVector3d		UpVector
					)
					{
					DVector3d normalVector = new DVector3d ();
					normalVector.CrossProduct (ref Vector0, ref Vector1);
					// When the Vector0 to Vector1 turn is CCW about UpVector, the sector is the
					// smaller one. Otherwise the CCW sector is the reflex complement, and that is
					// tested as "not inside the smaller sector". Boundary vectors count as inside
					// in that branch.
					if (normalVector.DotProduct (ref UpVector) > 0.0)
						{
						return
						(
						Vector0.TripleProduct (ref this, ref normalVector) > 0.0
							&& this.TripleProduct (ref Vector1, ref normalVector) > 0.0
						)
						? true : false;
						}
					else
						{
						return
						(
						Vector0.TripleProduct (ref this, ref normalVector) <= 0.0
							|| this.TripleProduct (ref Vector1, ref normalVector) <= 0.0
						)
						? true : false;
						}
					}
		/// <summary>
		///        Angle from instance vector to end vector, using only xy parts. Range is -PI to PI.
		/// </summary>
		/// <param name="Vector2">End Vector</param>
				[Description ("Angle from instance vector to end vector, using only xy parts. Range is -PI to PI."), ]
			  public Angle
			AngleToXY
					(
			[Description ("End Vector")]
			ref DVector3d Vector2
					)
					{
					double ss, cc;
					ss = CrossProductXY (ref Vector2);
					cc = DotProductXY (ref Vector2);
					return Angle.FromRadians (Math.Atan2 (ss, cc));
					}
		/// <summary>
		///        Smaller angle from instance vector to line containing parameter vector.  Range is 0 to PI/2.
		/// </summary>
		/// <param name="Vector2">Vector along target line</param>
				[Description ("Smaller angle from instance vector to line containing parameter vector.  Range is 0 to PI/2."), ]
			  public Angle
			SmallerUnorientedAngleToXY
					(
			[Description ("Vector along target line")]
			ref DVector3d	Vector2
					)
					{
					double cross, dot;
					cross = CrossProductXY (ref Vector2);
					dot = this.DotProductXY (ref Vector2);
					// Both terms are taken as absolute values, so the result ignores the direction
					// and orientation of both vectors and stays in 0 to PI/2.
					return Angle.FromRadians (Math.Atan2 (Math.Abs (cross), Math.Abs (dot)));
					}
		/// <summary>
		///        Rotate the instance vector in place around the z axis.
		/// </summary>
		/// <param name="theta">Angle to rotate.</param>
				[Description ("Rotate the instance vector in place around the z axis."), ]
			  public void
			RotateXY
					(
			[Description ("Angle to rotate.")]
			Angle	theta
					)
					{
					// z is not touched here, unlike the overload below, which copies Vector.z.
					double sine = theta.Sin;
					double cosine = theta.Cos;
					double xx = x;
					double yy = y;
					this.x = xx * cosine - yy * sine;
					this.y = yy * cosine + xx * sine;
					}
		/// <summary>
		///        Replace the instance vector by Vector rotated by angle theta around the z axis.
		/// </summary>
		/// <param name="Vector">Vector to rotate around z axis.</param>
		/// <param name="theta">Angle to rotate</param>
				[Description ("Replace the instance vector by Vector rotated by angle theta around the z axis."), ]
			  public void
			RotateXY
					(
			[Description ("Vector to rotate around z axis.")]
			ref DVector3d	Vector,
			[Description ("Angle to rotate")]
			Angle			theta
					)
					{
					double sine = theta.Sin;
					double cosine = theta.Cos;
					double vectorX = Vector.x;
					double vectorY = Vector.y;
					this.x = vectorX * cosine - vectorY * sine;
					this.y = vectorY * cosine + vectorX * sine;
					this.z = Vector.z;
					}
		/// <summary>
		///        Angle from instance vector to parameter vector2, in their common plane. Range is -PI to PI.  The positive normal of the common plane is chosen as the one with positive dot product with the OrientationVector.
		/// </summary>
		/// <param name="Vector2">End vector for rotation.</param>
		/// <param name="OrientationVector">Orientation vector.</param>
				[Description ("Angle from instance vector to parameter vector2, in their common plane. Range is -PI to PI.  The positive normal of the common plane is chosen as the one with positive dot product with the OrientationVector."), ]
			  public Angle
			SignedAngleTo
					(
			[Description ("End vector for rotation.")]
			ref DVector3d		Vector2,
			[Description ("Orientation vector.")]
			ref DVector3d		OrientationVector
					)
					{
					Angle	result, negResult;
					double ss, cc;
					DVector3d crossProd = new DVector3d ();
					crossProd.CrossProduct (ref this, ref Vector2);
					ss = crossProd.Magnitude;
					cc = this.DotProduct (ref Vector2);
					result = Angle.FromRadians (Math.Atan2 (ss, cc));
					negResult = result;
					// The magnitude-based angle is never negative. The sign comes from which side
					// of the plane the cross product points to, relative to OrientationVector. A
					// dot product of exactly zero keeps the positive angle.
					if (crossProd.DotProduct (ref OrientationVector) < 0.0)
						return negResult.Negation ();
					else
						return result;
					}
		/// <summary>
		///        Angle from the instance vector to Vector2, measured between the projections in the plane perpendicular to Normal.  (Range -PI to PI). Return zero if Normal is a zero vector.
		/// </summary>
		/// <param name="Vector2">End vector of rotation</param>
		/// <param name="Normal">Normal to plane in which rotation is measured</param>
				[Description ("Angle from the instance vector to Vector2, measured between the projections in the plane perpendicular to Normal.  Range -PI to PI."), ]
			  public Angle
			PlanarAngleTo
					(
			[Description ("End vector of rotation")]
			ref DVector3d		Vector2,
			[Description ("Normal to plane in which rotation is measured")]
			ref DVector3d		Normal
					)
					{
					double mag2;
					DVector3d thisProj = new DVector3d ();
					DVector3d target = new DVector3d ();
					double coff;
					mag2 = Normal.DotProduct (ref Normal);
					// A zero normal defines no plane, so the method returns zero rather than
					// divide by zero.
					if (mag2 == 0.0)
						return Angle.FromRadians (0.0);
					else
						coff = 1.0 / mag2;
					// Each vector has its component along Normal removed (v - (v.n/n.n) n), so the
					// angle is measured between the projections in the plane.
					thisProj.SumOf (ref this, ref Normal, -coff * this.DotProduct (ref Normal));
					target.SumOf (ref Vector2, ref Normal, -coff * Vector2.DotProduct (ref Normal));
					return thisProj.SignedAngleTo (ref target, ref Normal);
					}
		/// <summary>
		///        Replace the instance vector by the product Matrix and a vector given as components.
		/// </summary>
		/// <param name="Matrix">Matrix part of product.</param>
		/// <param name="Ax">x part of vector</param>
		/// <param name="Ay">y part of vector</param>
		/// <param name="Az">z part of vector</param>
				[Description ("Replace the instance vector by the product Matrix and a vector given as components."), ]
			  public void
			ProductOf
					(
			[Description ("Matrix part of product.")]
			ref DMatrix3d	Matrix,
			[Description ("x part of vector")]
				  double			Ax,
			[Description ("y part of vector")]
				  double			Ay,
			[Description ("z part of vector")]
				  double			Az
					)
					{
					DVector3d newVector;
					newVector.x = Matrix.coffxx * Ax + Matrix.coffxy * Ay + Matrix.coffxz * Az;
					newVector.y = Matrix.coffyx * Ax + Matrix.coffyy * Ay + Matrix.coffyz * Az;
					newVector.z = Matrix.coffzx * Ax + Matrix.coffzy * Ay + Matrix.coffzz * Az;
					// The result is built in a local and assigned at the end, so the instance can
					// also be passed in as an operand.
					this = newVector;
					}
		/// <summary>
		///        Replace the instance vector by the product of the matrix part of a transform with a vector given as components.  This uses only the matrix part of the transform.
		/// </summary>
		/// <param name="Transform">Transform whose matrix part is used in the product.</param>
		/// <param name="Ax">x part of vector</param>
		/// <param name="Ay">y part of vector</param>
		/// <param name="Az">z part of vector</param>
				[Description ("Replace the instance vector by the product of transposed matrix part of a transform with a vector given as components.  This uses only the matrix part of the transform."), ]
			  public void
			ProductOf
					(
			[Description ("Transform whose matrix part is used in the product.")]
			ref DTransform3d	Transform,
			[Description ("x part of vector")]
				  double			Ax,
			[Description ("y part of vector")]
				  double			Ay,
			[Description ("z part of vector")]
				  double			Az
					)
					{
					DVector3d newVector;
					// This uses the matrix entries untransposed, which is M times (Ax,Ay,Az). The
					// translation part of the transform is ignored.
					newVector.x = Transform.coffxx * Ax + Transform.coffxy * Ay + Transform.coffxz * Az;
					newVector.y = Transform.coffyx * Ax + Transform.coffyy * Ay + Transform.coffyz * Az;
					newVector.z = Transform.coffzx * Ax + Transform.coffzy * Ay + Transform.coffzz * Az;
					this = newVector;
					}
		/// <summary>
		///        Replace the instance vector by the product of the Transform and Vector.  This uses only the matrix part of the transform.
		/// </summary>
		/// <param name="Transform">Transform part of product.</param>
		/// <param name="Vector">Vector part of product.</param>
				[Description ("Replace the instance vector by the product of the Transform and Vector.  This uses only the matrix part of the transform."), ]
			  public void
			ProductOf
					(
			[Description ("Transform part of product.")]
			ref DTransform3d			Transform,
			[Description ("Vector part of product.")]
			ref DVector3d		Vector
					)
					{
					DVector3d newVector;
					newVector.x =
					    Transform.coffxz*Vector.z
					  + Transform.coffxy*Vector.y
					  + Transform.coffxx*Vector.x;
					newVector.y =
					    Transform.coffyz*Vector.z
					  + Transform.coffyy*Vector.y
					  + Transform.coffyx*Vector.x;
					newVector.z =
					    Transform.coffzz*Vector.z
					  + Transform.coffzy*Vector.y
					  + Transform.coffzx*Vector.x;
					// Assigning at the end allows the Vector argument to be this instance.
					this = newVector;
					}
		/// <summary>
		///        Replace the instance vector by the product of the Matrix and Vector (with Vector as a column on the right).
		/// </summary>
		/// <param name="Matrix">Matrix part of product</param>
		/// <param name="Vector">Vector part of product</param>
				[Description ("Replace the instance vector by the product of the Matrix and Vector (with Vector as a column on the right)."), ]
			  public void
			ProductOf
					(
			[Description ("Matrix part of product")]
			ref DMatrix3d		Matrix,
			[Description ("Vector part of product")]
			ref DVector3d		Vector
					)
					{
					DVector3d newVector;
					newVector.x = Matrix.coffxz*Vector.z
					  + Matrix.coffxy*Vector.y
					  + Matrix.coffxx*Vector.x;
					newVector.y = Matrix.coffyz*Vector.z
					  + Matrix.coffyy*Vector.y
					  + Matrix.coffyx*Vector.x;
					newVector.z = Matrix.coffzz*Vector.z
					  + Matrix.coffzy*Vector.y
					  + Matrix.coffzx*Vector.x;
					// Assigning at the end allows the Vector argument to be this instance.
					this = newVector;
					}
		/// <summary>
		///        Replace the instance vector by a transposed matrix times a vector given as components.
		/// </summary>
		/// <param name="Matrix">Matrix part of product.</param>
		/// <param name="Ax">x part of vector</param>
		/// <param name="Ay">y part of vector</param>
		/// <param name="Az">z part of vector</param>
				[Description ("Replace the instance vector by a transposed matrix times a vector given as components."), ]
			  public void
			ProductOfTranspose
					(
			[Description ("Matrix part of product.")]
			ref DMatrix3d	Matrix,
			[Description ("x part of vector")]
				  double			Ax,
			[Description ("y part of vector")]
				  double			Ay,
			[Description ("z part of vector")]
				  double			Az
					)
					{
					DVector3d newVector;
					newVector.x = Matrix.coffxx * Ax + Matrix.coffyx * Ay + Matrix.coffzx * Az;
					newVector.y = Matrix.coffxy * Ax + Matrix.coffyy * Ay + Matrix.coffzy * Az;
					newVector.z = Matrix.coffxz * Ax + Matrix.coffyz * Ay + Matrix.coffzz * Az;
					this = newVector;
					}
		/// <summary>
		///        Replace the instance vector by the product of the transposed matrix part of the Transform and a vector given as components. 
		/// </summary>
		/// <param name="Transform">Transform whose matrix part is used in the product.</param>
		/// <param name="Ax">x part of vector</param>
		/// <param name="Ay">y part of vector</param>
		/// <param name="Az">z part of vector</param>
				[Description ("Replace the instance vector by the product of the transposed matrix part of the Transform and a vector given as components. "), ]
			  public void
			ProductOfTranspose
					(
			[Description ("Transform whose matrix part is used in the product.")]
			ref DTransform3d	Transform,
			[Description ("x part of vector")]
				  double			Ax,
			[Description ("y part of vector")]
				  double			Ay,
			[Description ("z part of vector")]
				  double			Az
					)
					{
					DVector3d newVector;
					newVector.x = Transform.coffxx * Ax + Transform.coffyx * Ay + Transform.coffzx * Az;
					newVector.y = Transform.coffxy * Ax + Transform.coffyy * Ay + Transform.coffzy * Az;
					newVector.z = Transform.coffxz * Ax + Transform.coffyz * Ay + Transform.coffzz * Az;
					this = newVector;
					}
		/// <summary>
		///        Replace the instance vector by the product of transposed Matrix times Vector.
		/// </summary>
		/// <param name="Matrix">Matrix part of product</param>
		/// <param name="Vector">Vector part of product</param>
				[Description ("Replace the instance vector by the product of transposed Matrix times Vector."), ]
			  public void
			ProductOfTranspose
					(
			[Description ("Matrix part of product")]
			ref DMatrix3d		Matrix,
			[Description ("Vector part of product")]
			ref DVector3d		Vector
					)
					{
					// The sums run down the columns, giving transpose(M) times Vector. The local
					// result keeps aliasing with this harmless.
					DVector3d newVector = new DVector3d ();
					newVector.x = Matrix.coffzx * Vector.z
					  + Matrix.coffyx * Vector.y
					  + Matrix.coffxx * Vector.x;
					newVector.y = Matrix.coffzy * Vector.z
					  + Matrix.coffyy * Vector.y
					  + Matrix.coffxy * Vector.x;
					newVector.z = Matrix.coffzz * Vector.z
					  + Matrix.coffyz * Vector.y
					  + Matrix.coffxz * Vector.x;
					this = newVector;
					}
		/// <summary>
		///        Replace the instance vector by the product of the transposed matrix part of the Transform and the Vector. 
		/// </summary>
		/// <param name="Transform">Transform part of product</param>
		/// <param name="Vector">Vector part of product</param>
				[Description ("Replace the instance vector by the product of the transposed matrix part of the Transform and the Vector. "), ]
			  public void
			ProductOfTranspose
					(
			[Description ("Transform part of product")]
			ref DTransform3d	Transform,
			[Description ("Vector part of product")]
			ref DVector3d		Vector
					)
					{
					DVector3d newVector;
					newVector.x = Transform.coffzx * Vector.z
					  + Transform.coffyx * Vector.y
					  + Transform.coffxx * Vector.x;
					newVector.y = Transform.coffzy * Vector.z
					  + Transform.coffyy * Vector.y
					  + Transform.coffxy * Vector.x;
					newVector.z = Transform.coffzz * Vector.z
					  + Transform.coffyz * Vector.y
					  + Transform.coffxz * Vector.x;
					// The translation part of the transform is ignored, and only its transposed
					// matrix part is applied.
					this = newVector;
					}
		/// <summary>
		///        Simultaneously replace VectorU by (c*VectorU+s*VectorV), and VectorV by (-s*VectorU + c*VectorV), with both vector specified by components.
		/// </summary>
		/// <param name="ux">x component of U vector (read/write)</param>
		/// <param name="uy">y component of U vector (read/write)</param>
		/// <param name="uz">z component of U vector (read/write)</param>
		/// <param name="vx">x component of V vector (read/write)</param>
		/// <param name="vy">y component of V vector (read/write)</param>
		/// <param name="vz">z component of V vector (read/write)</param>
		/// <param name="c">Cosine of rotation</param>
		/// <param name="s">Sine of rotation</param>
				[Description ("Simultaneously replace VectorU by (c*VectorU+s*VectorV), and VectorV by (-s*VectorU + c*VectorV), with both vector specified by components."), ]
			  public static void
			GivensRotationInPlace
					(
			[Description ("x component of U vector (read/write)")]
			ref double		ux,
			[Description ("y component of U vector (read/write)")]
			ref double		uy,
			[Description ("z component of U vector (read/write)")]
			ref double		uz,
			[Description ("x component of V vector (read/write)")]
			ref double		vx,
			[Description ("y component of V vector (read/write)")]
			ref double		vy,
			[Description ("z component of V vector (read/write)")]
			ref double		vz,
			[Description ("Cosine of rotation")]
				  double			c,
			[Description ("Sine of rotation")]
				  double			s
					)
					{
					// Every output is computed into temporaries before any ref parameter is
					// written. The new V needs the old u values, and the same variable may be
					// passed in more than one slot, as JacobiStep does with axx and ayy.
					DVector3d tempU, tempV;
					tempU.x = vx * s + c * ux;
					tempU.y = uy * c + vy * s;
					tempU.z = uz * c + vz * s;
					tempV.x = vx * c - s * ux;
					tempV.y = vy * c - uy * s;
					tempV.z = vz * c - uz * s;
					ux = tempU.x;
					uy = tempU.y;
					uz = tempU.z;
					vx = tempV.x;
					vy = tempV.y;
					vz = tempV.z;
					}
		/// <summary>
		///        Simultaneously replace VectorU by (c*VectorU+s*VectorV), and VectorV by (-s*VectorU + c*VectorV)
		/// </summary>
		/// <param name="VectorU">U vector to rotate (read/write)</param>
		/// <param name="VectorV">V vector to rotate (read/write)</param>
		/// <param name="c">Cosine of rotation</param>
		/// <param name="s">Sine of rotation</param>
				[Description ("Simultaneously replace VectorU by (c*VectorU+s*VectorV), and VectorV by (-s*VectorU + c*VectorV)"), ]
			  public static void
			GivensRotationInPlace
					(
			[Description ("U vector to rotate (read/write)")]
			ref DVector3d	VectorU,
			[Description ("V vector to rotate (read/write)")]
			ref DVector3d	VectorV,
			[Description ("Cosine of rotation")]
				  double			c,
			[Description ("Sine of rotation")]
				  double			s
					)
					{
					// The temporaries keep the update simultaneous. Writing VectorU first would
					// feed its new value into the VectorV formula.
					DVector3d tempU, tempV;
					tempU.x = VectorU.x * c + VectorV.x * s;
					tempU.y = VectorU.y * c + VectorV.y * s;
					tempU.z = VectorU.z * c + VectorV.z * s;
					tempV.x = VectorV.x * c - VectorU.x * s;
					tempV.y = VectorV.y * c - VectorU.y * s;
					tempV.z = VectorV.z * c - VectorU.z * s;

					VectorU = tempU;
					VectorV = tempV;
					}
		/// <summary>
		///        Replace (possibly skewed) VectorU and VectorV by perpendicular major/minor axis vectors for the ellipse they span.  Apply the same Givens rotation to VectorR and VectorS.
		/// </summary>
		/// <param name="VectorU">First vector to orthogonalize.</param>
		/// <param name="VectorV">Second vector to orthogonalize.</param>
		/// <param name="c">Computed cosine of rotation angle.</param>
		/// <param name="s">Computed sine of rotation angle.</param>
		/// <param name="VectorR">Vector to rotate (to indicate evolving composite rotation)</param>
		/// <param name="VectorS">Vector to rotate (to indciated evolving composite rotation)</param>
				[Description ("Replace (possibly skewed) VectorU and VectorV by perpendicular major/minor axis vectors for the ellipse they span.  Apply the same Givens rotation to VectorR and VectorS."), ]
			  public static void
			ImplicitJacobiStep
					(
			[Description ("First vector to orthogonalize.")]
			ref DVector3d	VectorU,
			[Description ("Second vector to orthogonalize.")]
			ref DVector3d	VectorV,
			[Description ("Computed cosine of rotation angle.")]
			out double			c,
			[Description ("Computed sine of rotation angle.")]
			out double			s,
			[Description ("Vector to rotate (to indicate evolving composite rotation)")]
			ref DVector3d	VectorR,
			[Description ("Vector to rotate (to indciated evolving composite rotation)")]
			ref DVector3d	VectorS
					)
					{
					// Half-angle functions of (|U|^2 - |V|^2, 2 U.V) give the rotation that makes
					// U and V perpendicular. For example, U=(1,1,0) and V=(1,0,0) give the
					// arguments 1 and 2, and the rotation angle is half of atan2(2,1).
					Angle.HalfAngleFunctions (
						out c, out s,
						VectorU.DotProduct (ref VectorU) - VectorV.DotProduct (ref VectorV),
						VectorU.DotProduct (ref VectorV) * 2.0);
					// The rotation is applied to U and V first and then to R and S with the same c
					// and s, so R and S accumulate the composite rotation. Changing either call
					// alone breaks the pairing between the axis vectors and the rotation record.
					GivensRotationInPlace (ref VectorU, ref VectorV, c, s);
					GivensRotationInPlace (ref VectorR, ref VectorS, c, s);
					}
		/// <summary>
		///        Apply a two sided jacobi step to the xy rows and columns of a (presumably symmetric) 3x3 matrix.Also apply rotation to two row vectors, which are usually the rows of an evolving composite rotation matrix.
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
		/// <param name="VectorR">First vector of Givens rotation.  Usually a row of an evolving rotation matrix.</param>
		/// <param name="VectorS">Second vector of Givens rotation. Usually a row of an evolving rotation matrix.</param>
				[Description ("Apply a two sided jacobi step to the xy rows and columns of a (presumably symmetric) 3x3 matrix.Also apply rotation to two row vectors, which are usually the rows of an evolving composite rotation matrix."), ]
			  public static void
			JacobiStep
					(
			[Description ("xx matrix entry (read/write)")]
			ref double		axx,
			[Description ("xy matrix entry (read/write)")]
			ref double		axy,
			[Description ("xz matrix entry (read/write)")]
			ref double		axz,
			[Description ("yx matrix entry (read/write)")]
			ref double		ayx,
			[Description ("yy matrix entry (read/write)")]
			ref double		ayy,
			[Description ("yz matrix entry (read/write)")]
			ref double		ayz,
			[Description ("zx matrix entry (read/write)")]
			ref double		azx,
			[Description ("zy matrix entry (read/write)")]
			ref double		azy,
			[Description (" returned cosine of rotation angle.")]
			out double			c,
			[Description (" returned sine of rotation angle.")]
			out double			s,
			[Description ("First vector of Givens rotation.  Usually a row of an evolving rotation matrix.")]
			ref DVector3d	VectorR,
			[Description ("Second vector of Givens rotation. Usually a row of an evolving rotation matrix.")]
			ref DVector3d	VectorS
					)
					{
					// The angle comes from the xy block of the matrix, half of atan2(2*axy,
					// axx-ayy), which is the angle that zeroes the xy entry of a symmetric matrix.
					Angle.HalfAngleFunctions (out c, out s,
								axx - ayy,
								axy * 2.0);
					// The first call rotates the x and y columns, and the second rotates the x and
					// y rows of the already column-rotated entries. Both sides are needed for a
					// similarity transform, and running them in this order makes axy and ayx come
					// out near zero when the matrix is symmetric.
					GivensRotationInPlace (ref axx, ref ayx, ref azx, ref axy, ref ayy, ref azy, c, s);
					// The z column entries axz and ayz change only here, in the row pass. The zx
					// and zy row entries change only in the column pass above, and azz is never
					// touched.
					GivensRotationInPlace (ref axx, ref axy, ref axz, ref ayx, ref ayy, ref ayz, c, s);
					// R and S receive the same rotation, so they record the transform applied to
					// the matrix.
					GivensRotationInPlace (ref VectorR, ref VectorS, c, s);
					}
					}   // DVector3d
	}	// Namespace
