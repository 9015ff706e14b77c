/*
 * Holds a 3d coordinate frame as an origin plus a Z vector and an X vector, stored exactly as
 * given with no normalization or perpendicularity check. Constructors and the FromOriginXY and
 * FromOriginZ factories fill the three fields. Orthonormal axes are derived only when asked for:
 * GetScaledXYVectors builds perpendicular X and Y of chosen lengths, and GetNormalizedFrame passes
 * the stored vectors to DTransform3d. IsXYRotation tests whether the frame is only a rotation
 * about global Z.
 */
using System;
using System.Runtime.InteropServices;       // for Attribute classes "StructLayout" and "MarshalAs"
using System.ComponentModel;

namespace Bentley.GeometryNET
{
//! 3d coordinate system specified as an origin point, Z vector, X vector.
//! @ingroup GROUP_NETWrappers
[Serializable]
	[StructLayout(LayoutKind.Sequential)]
	public struct DPlacementZX
	{

	private DPoint3d  mOrigin;
	private DVector3d mVectorZ;
	private DVector3d mVectorX;

	/// <summary>
	/// Placement at the global origin with global Z and X axes.
	/// </summary>
	public static readonly DPlacementZX Identity;
	/// <summary>
	/// Builds Identity once, from origin (0,0,0), Z (0,0,1) and X (1,0,0), through the
	/// three-argument constructor.
	/// </summary>
	static DPlacementZX ()
	{
		DVector3d x = new DVector3d (1.0, 0.0, 0.0);
		DVector3d z = new DVector3d (0.0, 0.0, 1.0);
		DPoint3d origin = new DPoint3d (0.0, 0.0, 0.0);
		DPlacementZX frame = new DPlacementZX (origin, z, x);
		Identity = frame;
	}

	[DescriptionAttribute("origin")] public DPoint3d Origin { get { return mOrigin; } set { mOrigin = value; } }
	[DescriptionAttribute("Z direction vector")] public DVector3d VectorZ { get { return mVectorZ; } set { mVectorZ = value; } }
	[DescriptionAttribute("X direction vector")] public DVector3d VectorX { get { return mVectorX; } set { mVectorX = value; } }

		/// <summary>
		/// Takes global Z and X, so the result is Identity moved to the given origin.
		/// </summary>
		public DPlacementZX
			(
			[DescriptionAttribute("Frame origin")] DPoint3d origin
			)
			{
			this.mOrigin = origin;
			this.mVectorZ = DVector3d.UnitZ;
			this.mVectorX = DVector3d.UnitX;
			}

		/// <summary>
		/// Keeps global Z and sets X to the length-1 vector from Polar at the given angle in the XY
		/// plane; e.g. 90 degrees gives X along global Y.
		/// </summary>
		public DPlacementZX(
			[DescriptionAttribute("Frame origin")] DPoint3d origin,
			[DescriptionAttribute("angle from global X to local X")] Angle angleXY )
			{
			this.mOrigin = origin;
			this.mVectorZ = DVector3d.UnitZ;
			this.mVectorX = DVector3d.Polar (1.0, angleXY);
			}

		/// <summary>
		/// The second argument is stored as Z and the third as X, in the ZX order of the type name.
		/// </summary>
		public DPlacementZX
			(
			[DescriptionAttribute("Frame origin")] DPoint3d origin,
			[DescriptionAttribute("X Direction")] DVector3d vectorZ,
			[DescriptionAttribute("Z direction")] DVector3d vectorX
			)
			{
			this.mOrigin = origin;
			this.mVectorZ = vectorZ;
			this.mVectorX = vectorX;
			}

		public static DPlacementZX FromOriginXY (
			[DescriptionAttribute("orign")] DPoint3d origin,
			[DescriptionAttribute("x direction vector")] DVector3d vectorX,
			[DescriptionAttribute("y direction reference vector")] DVector3d vectorY
			)
		{
			// Z is X cross Y, so vectorY only decides which side Z points to and is not kept; e.g.
			// X=(1,0,0), Y=(0,1,0) gives Z=(0,0,1).
			DVector3d vectorZ = vectorX.CrossProduct (vectorY);
			DPlacementZX frame = new DPlacementZX (origin, vectorZ, vectorX);
			return frame;
		}

		/// <summary>
		/// Scales only the origin coordinates and leaves both vectors alone; e.g. origin (1,2,3)
		/// with scale 2 becomes (2,4,6).
		/// </summary>
		public void ScaleOrigin
			(
			[DescriptionAttribute ("scale factor")] double scale
			)
			{
			mOrigin.x = mOrigin.x * scale;
			mOrigin.y = mOrigin.y * scale;
			mOrigin.z = mOrigin.z * scale;
			}

		public static DPlacementZX FromOriginZ
			(
			[DescriptionAttribute("origin")] DPoint3d origin,
			[DescriptionAttribute("Z vector")] DVector3d vectorZ
			)
			{
			DVector3d vectorX;
			DVector3d vectorY, unitZ;
			// The triad gives a perpendicular X and a unit Z from vectorZ; Y is discarded, and the
			// triad's success flag is not passed on.
			vectorZ.TryGetNormalizedTriad (out vectorX, out vectorY, out unitZ);
			DPlacementZX frame = new DPlacementZX (origin, unitZ, vectorX);
			return frame;
			}

		public void GetOriginZX
			(
			[DescriptionAttribute("coordinate system origin")] out DPoint3d origin,
			[DescriptionAttribute("z vector")] out DVector3d vectorZ,
			[DescriptionAttribute("z vector")] out DVector3d vectorX
			)
			{
			origin = mOrigin;
			vectorZ = mVectorZ;
			vectorX = mVectorX;
			}

		public void GetScaledXYVectors
			(
			[DescriptionAttribute("x axis length")] double aX,
			[DescriptionAttribute("y axis length")] double aY,
			[DescriptionAttribute("coordinate system origin")] out DPoint3d origin,
			[DescriptionAttribute("x vector")] out DVector3d vectorX,
			[DescriptionAttribute("y vector")] out DVector3d vectorY
			)
			{
			origin = mOrigin;
			// Y is Z cross X at length aY, then X is rebuilt as Y cross Z at length aX, so the
			// returned X is perpendicular to Z even if the stored X is not. E.g. Z=(0,0,1),
			// X=(1,0,0), aX=2, aY=3 gives Y=(0,3,0) and X=(2,0,0).
			mVectorZ.TrySizedCrossProduct (mVectorX, aY, out vectorY);
			vectorY.TrySizedCrossProduct (mVectorZ, aX, out vectorX);
			}

		[DescriptionAttribute("Get the local to world and world to local transformations defined by the z and x axes.")]
		[return: MarshalAs (UnmanagedType.U1) ]
		public bool GetNormalizedFrame
			(
			[DescriptionAttribute("Local to world transformation")] out DTransform3d localToWorld,
			[DescriptionAttribute("World to local transformation")] out DTransform3d worldToLocal
			)
			{
			return DTransform3d.TryOrthogonalFrameFromOriginAndZXVectors (mOrigin, mVectorZ, mVectorX, out localToWorld, out worldToLocal);
			}

		[DescriptionAttribute("Get the normalized coordinate system (local to world transformation) defined by the z and x axes.")]
		[return: MarshalAs (UnmanagedType.U1)]
		public bool GetNormalizedFrame
			(
			[DescriptionAttribute("Local to world transformation")] out DTransform3d localToWorld
			)
			{
			DTransform3d worldToLocal;
			return DTransform3d.TryOrthogonalFrameFromOriginAndZXVectors (mOrigin, mVectorZ, mVectorX, out localToWorld, out worldToLocal);
			}

		[return: MarshalAs (UnmanagedType.U1)]
		public bool IsXYRotation
			(
			[DescriptionAttribute ("returned origin")] out DPoint3d origin,
			[DescriptionAttribute ("returned angle.  Zero i f"
		)]
				out Angle angle
				)
		{
			origin = mOrigin;
			DVector3d globalZ = DVector3d.UnitZ;
			// The XY angle of X describes the frame only when Z is parallel to global Z; otherwise
			// angle is set to zero and false is returned.
			if (mVectorZ.IsParallelTo (globalZ))
			{
				Angle theta = mVectorX.AngleXY;
				angle = theta;
				return true;
			}
			angle = Angle.Zero;
			return false;
		}
		}
}
