using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Bentley.GeometryNET
{
	/// <summary>
	/// Quaternion with a vector part and a weight, representing a rotation and scale.
	/// </summary>
	[Serializable]
	public struct DQuaternion
	{
		/// <summary>
		/// The vector part holds x,y,z and mW holds the weight. A default-constructed value is all
		/// zeros, not Identity, so callers wanting no rotation must use Identity.
		/// </summary>
		DVector3d mVector;
		double mW;
		/// <summary>
		/// Return a quaternion for the identity rotation-scale.
		/// </summary>
		public static readonly DQuaternion Identity = new DQuaternion (0, 0, 0, 1.0);

		#region Properties
		/// <summary>
		/// Read and write the &apos;weight&apos; or &apos;scale&apos; part of the quaternion.
		/// </summary>
		[Description ("WeightComponent")]
		public double W
			{
			get { return mW; } 
			set { mW = value; }
			}
		/// <summary>
		/// Read and write the x coordinate of the vector part of the quaternion.
		/// </summary>
		[Description ("X Component")]
		public double X
			{
			get { return mVector.x;}
			set { mVector.x = value;}
			}
		/// <summary>
		/// Read and write the y coordinate of the vector part of the quaternion.
		/// </summary>
		[Description ("Y Component")]
		public double Y
			{
			get { return mVector.y;}
			set { mVector.y = value;}
			}
		/// <summary>
		/// Read and write the z coordinate of the vector part of the quaternion.
		/// </summary>
		[Description ("Z Component")]
		public double Z
			{
			get { return mVector.z;}
			set { mVector.z = value;}
			}
		/// <summary>
		/// Read and write the vector part of the quaternion as a coordinate triple.
		/// </summary>
		[Description ("Vector part")]
		public DVector3d Vector
			{
			get { return mVector;}
			set { mVector = value;}
			}
		/// <summary>
		/// Computes and returns the rotation angle induced by the quaternion.
		/// </summary>
		[Description ("Rotation angle")]
		public Angle Angle
			{
			// The angle is twice atan2(|vector|, w), so a common scale on all four parts cancels.
			// Example: w = cos 30° and |vector| = sin 30° give 60°. With the non-negative first
			// argument, the result lies in [0, 2π].
			get { return Angle.FromRadians (2 * Math.Atan2 (mVector.Magnitude, mW));}
			}
		/// <summary>
		/// Returns the magnitude of all 4 components of the quaternion.
		/// </summary>
		[Description ("Magnitude of all 4 parts of the quaternion")]
		public double Magnitude
			{
			get 
				{
				double x = mVector.x;
				double y = mVector.y;
				double z = mVector.z;
				double w = mW;
				return Math.Sqrt (x * x + y * y + z * z + w * w);
				}
			}
		/// <summary>
		/// Computes and returns the 3x3 matrix form of the quaternion.  This includes the quaternion scale factor.
		/// </summary>
		[Description ("Property read for 3x3 matrix form of quaternion.  This includes the quaternion scale factor.")]
		public DMatrix3d AsDMatrix3d
			{
			// Every entry is quadratic in the components. A quaternion of magnitude m therefore
			// yields a rotation scaled by m², and q and -q give the same matrix. Example: Identity
			// (0,0,0,1) gives the identity matrix.
			get { return new DMatrix3d
			 (
			  (mW * mW + mVector.x * mVector.x - mVector.y * mVector.y - mVector.z * mVector.z),
			  2.0 * (mVector.x * mVector.y  - mW * mVector.z),
			  2.0 * ( mW * mVector.y  + mVector.z * mVector.x) ,
			  2.0 * (mW * mVector.z + mVector.x * mVector.y) ,
			  (mW * mW + mVector.y * mVector.y - mVector.x * mVector.x - mVector.z * mVector.z),        
			  2.0 * (mVector.y * mVector.z - mW  * mVector.x),
			  2.0 * (mVector.z * mVector.x  - mW * mVector.y),
			  2.0 * (mW * mVector.x + mVector.y * mVector.z),
			  (mW * mW + mVector.z * mVector.z - mVector.x * mVector.x - mVector.y * mVector.y)

			  );
				}
			}
		/// <summary>
		/// Computes and returns the unit vector along the rotation axis.
		/// </summary>
		[Description ("Unit vector on rotation axis.")]
		public DVector3d NormalizedAxis
			{
			get 
				{
				// A zero vector part, as for Identity, has no axis. The result then depends on how
				// SafeDivideInPlace treats a zero divisor.
				double vm = mVector.Magnitude;
				double x = mVector.x;
				double y = mVector.y;
				double z = mVector.z;
				Geometry.SafeDivideInPlace (ref x, ref y, ref z, vm);
				DVector3d result = new DVector3d (x, y, z);
				return result;
				}
			}
		/// <summary>
		/// Returns true if the quaternion induces no rotation, i.e. scale is 1 and vector part is 000.
		/// </summary>
		[Description ("Property read to test if the quaternion induces no rotation or scaling.")]
		public bool IsIdentity
			{
			[return: MarshalAs (UnmanagedType.U1)]
			get
				{
				// The same tolerance serves both weight and vector parts. Abs(mW) lets w = -1 pass
				// as well, since -q induces the same rotation as q.
				double a = Geometry.SmallAngle;
				return System.Math.Abs (System.Math.Abs (mW) - 1.0) <= a
					&& System.Math.Abs (mVector.x) <= a
					&& System.Math.Abs (mVector.y) <= a
					&& System.Math.Abs (mVector.z) <= a;
				}
			}

		#endregion
		/// <summary>
		/// Returns a quaternion by negating the vector part of the instance.
		/// </summary>
		[Description ("Return a quaternion (as function value) with vector part negated.")]
		public DQuaternion Conjugate ()
			{
			// Only the vector part flips. For a unit quaternion this is the inverse rotation.
			return new DQuaternion (-mVector.x, -mVector.y, -mVector.z, mW);
			}
		/// <summary>
		/// Replace the instance quaternion with conjugate of input (i.e. vector part negated).
		/// </summary>
		/// <param name="quat">Input quaternion</param>
		[Description ("Replace the instance quaternion with conjugate of input (i.e. vector part negated).")]
		public void ConjugateOf ([Description ("(Input) quaternion to conjugate.")]ref DQuaternion quat)
			{
			// This reads every field of quat before writing, so passing this instance as quat
			// conjugates it in place.
			mVector.x = -quat.mVector.x;
			mVector.y = -quat.mVector.y;
			mVector.z = -quat.mVector.z;
			mW = quat.mW;
			}
		/// <summary>
		/// Replace instance x,y,z,w values with caller specified x,y,z,w
		/// </summary>
		[Description ("Replace instance contents by x,y,z,w values.")]
		public void SetComponents ([Description ("x component")]double x, [Description ("y component")]double y, [Description ("z component")]double z, [Description ("w component")]double w)
			{
			mVector.x = x;
			mVector.y = y;
			mVector.z = z;
			mW = w;
			}
		/// <summary>
		/// Replace instance contents by specified vector and weight.
		/// </summary>
		[Description ("Replace instance contents by vector and weight.")]
		public void SetVectorAndWeight ([Description ("vector part.")]ref DVector3d vec, [Description ("w component")]double w)
			{
			// The vector is copied by value, so later changes to vec do not affect the quaternion.
			mVector = vec;
			mW = w;
			}
		/// <summary>
		/// Constructor from vector and weight
		/// </summary>
		private DQuaternion (double x, double y, double z, double w)
			{
			mVector.x = x;
			mVector.y = y;
			mVector.z = z;
			mW = w;
			}
		/// <summary>
		/// Returns an xml representation
		/// </summary>
		[Description ("Returns xml string ")]
		public override string ToString ()
			{
			return string.Format ("<DQuaternion xyzw=\"{0},{1},{2},{3}\"/>",
					 mVector.x, mVector.y, mVector.z, mW);
			}
		/// <summary>
		/// Returns a quaternion by x,y,z,w values.
		/// </summary>
		[Description ("Returns a quaternion given by separate x,y,z,w values.")]
		public static DQuaternion FromComponents ([Description ("x component")]double x, [Description ("y component")]double y, [Description ("z component")]double z, [Description ("w component")]double w)
			{
			return new DQuaternion (x, y, z, w);
			}
		/// <summary>
		/// Returns a quaternion initialized with caller supplied vector and weight.
		/// </summary>
		[Description ("Returns a quaternion given by vector and weight.")]
		public static DQuaternion FromVectorAndWeight ([Description ("vector part.")]ref DVector3d vector, [Description ("w component")]double w)
			{
			return new DQuaternion (vector.x, vector.y, vector.z, w);
			}
		/// <summary>
		/// Returns a quaternion initialized as a rotation about the given axis.
		/// </summary>
		[Description ("Returns a quaternion representing rotation by specified angle about specified axis.")]
		public static DQuaternion FromAxisAndAngle ([Description ("Rotation axis")]ref DVector3d vector, [Description ("Rotation angle")]Angle angle)
			{
			// Components use half the angle. Example: 90° about unit z gives (0, 0, sin 45°, cos
			// 45°). The axis is normalized first, so the result has unit magnitude whenever the
			// axis is nonzero.
			double rad = 0.5 * angle.Radians;
			double cr = System.Math.Cos (rad), sr;
			sr = System.Math.Sin (rad);
			// This works on a copy so the caller's ref axis is left unnormalized.
			DVector3d normal = vector;
			normal.NormalizeInPlace ();
			return new DQuaternion (normal.x * sr, normal.y * sr, normal.z * sr, cr);
			}
		/// <summary>
		/// Normalize by dividing all components by magnitude.
		/// </summary>
		/// <returns>Prior magnitude</returns>
		[Description ("Divide all components by magnitude.  Return prior magnitude")]
		public double NormalizeInPlace ()
			{
			// Components are divided in locals and written back only on success. If the magnitude
			// is zero, the instance stays unchanged and 0 is returned instead of the prior
			// magnitude.
			double mag = this.Magnitude;
			double x, y, z, w;
			x = this.mVector.x;
			y = this.mVector.y;
			z = this.mVector.z;
			w = this.mW;
			if (Geometry.SafeDivideInPlace (ref x, ref y, ref z, ref w, mag))
				{
				mVector.x = x;
				mVector.y = y;
				mVector.z = z;
				mW = w;
				return mag;
				}
			return 0.0;
			}
		/// <summary>
		/// Negate the vector part in place
		/// </summary>
		[Description ("Negate the vector part in place.")]
		public void ConjugateInPlace ()
			{
				mVector.x = -mVector.x;
				mVector.y = -mVector.y;
				mVector.z = -mVector.z;
			}
		/// <summary>
		/// Replace instance contents by product of caller specified quaternions.
		/// </summary>
		/// <param name="quat0">First factor</param>
		/// <param name="quat1">Second factor</param>
		[Description ("Replace instance contents by product of two parameters")]
		public void ProductOf ([Description ("First factor")]ref DQuaternion quat0, [Description ("Second factor")]ref DQuaternion quat1)
			{
			// This is a quaternion product: vector = v0×v1 plus each vector scaled by the other
			// weight, and w = w0·w1 - v0·v1. The cross product makes it order-dependent, so
			// swapping quat0 and quat1 rotates the other way for non-parallel axes.
			DVector3d crossProduct = quat0.mVector.CrossProduct (quat1.mVector);
			DVector3d temp;
			temp = DVector3d.Add (crossProduct, quat0.mVector, quat1.mW, quat1.mVector,
						quat0.mW);
			mW = quat0.mW * quat1.mW - quat0.mVector.DotProduct (quat1.mVector);
			mVector = temp;
			}
		/// <summary>
		/// Returns a quaternion that rotates one vector to match a second vector
		/// </summary>
		/// <param name="vectorU">Start vector</param>
		/// <param name="vectorV">Final vector</param>
		/// <returns></returns>
		[Description ("Return quaternion of rotation from vectorU to vectorV")]
		public static DQuaternion FromRotationBetweenVectors ([Description ("Start vector")]ref DVector3d vectorU, 
															[Description ("Final vector")]ref DVector3d vectorV)
			{
			DVector3d unitU, unitV;

			// If either input has no direction, this falls through to Identity.
			if (vectorU.TryNormalize (out unitU) && vectorV.TryNormalize (out unitV))
				{
				DVector3d crossProduct = unitU.CrossProduct (unitV);
				double cosine = unitU.DotProduct (unitV);
				// After normalizing, crossProduct is the unit rotation axis and sineMagnitude is
				// |sin θ|, because both inputs are unit vectors.
				double sineMagnitude = crossProduct.NormalizeInPlace ();
				// Near-parallel vectors give an unreliable cross-product axis. The test is
				// relative to the cosine, so it applies to both same and opposite directions.
				if (System.Math.Abs (sineMagnitude) <= System.Math.Abs (cosine) * Geometry.SmallAngle)
					{
					if (cosine < 0.0)
						{
						// For opposite vectors, any axis perpendicular to U works. A 180° rotation
						// about that axis has weight cos 90° = 0.
						DVector3d vector0, vector1, vector2;
						unitU.TryGetTriad (out vector0, out vector1, out vector2);
						return FromVectorAndWeight (ref vector0, 0.0);
						}
					else
						return DQuaternion.Identity;
					}
				// Atan2 with a non-negative sine keeps the angle in [0, π].
				Angle rotationAngle = Angle.FromRadians (System.Math.Atan2 (sineMagnitude, cosine));
				return FromAxisAndAngle (ref crossProduct, rotationAngle);
				}
			return DQuaternion.Identity;
			}
		/// <summary>
		/// Returns true and a quaternion that corresponds to a caller-supplied matrix.
		/// Returns false if the matrix does not represent a pure rotation, and the Quaternion reports an identity rotation.
		/// </summary>
		/// <param name="matrix">Matrix to convert</param>
		/// <param name="inverse">True to return the inverse quaternion</param>
		/// <param name="result">Computed quaternion.</param>
		[Description ("Return the quaternion form of a pure rotation matrix.")]
		[return: MarshalAs (UnmanagedType.U1)]
		public static bool TryByRotMatrix ([Description ("Matrix to convert")] DMatrix3d matrix,
														[MarshalAs (UnmanagedType.U1)][Description ("True to return the inverse quaternion")] bool inverse,
														[Description ("Computed quaternion.")] out DQuaternion result)
			{
			DVector3d vector;
			Angle angle;

			// A matrix with no axis-angle form reports false and yields Identity, so callers must
			// check the return value.
			if (!matrix.ToAxisAndAngleOfRotation (out vector, out angle))
				{
				result = Identity;
				return false;
				}
			// The quaternion needs the half angle. Example: 180° gives cosine 0 and sine 1.
			Angle halfAngle = 0.5 * angle;
			double cosine;
			double sine;
			double wFactor;
			cosine = halfAngle.Cos;
			sine = halfAngle.Sin;
			// The inverse flag changes only the sign of the weight, and the vector part is
			// unchanged.
			wFactor = inverse ? -cosine : cosine;
			result = new DQuaternion (vector.x * sine, vector.y * sine, vector.z * sine, wFactor);
			return true;
			}
		}

}
