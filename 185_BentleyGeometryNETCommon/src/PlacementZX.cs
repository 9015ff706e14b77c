/*
 * Stores a frame as an origin plus z and x direction vectors and derives the rest on request.
 * Transforms come from GetNormalizedFrame, and the y axis appears only in GetScaledXYVectors. The
 * static helpers build z from given x and y vectors, or a full triad from z alone.
 */
using Bentley.GeometryNET.Structs;
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
{
	[System.Serializable]
	public class PlacementZX : IPlacement
	{
		#region Attributes
		/// <summary>
		/// The y axis is never stored; GetScaledXYVectors derives it as z cross x.
		/// </summary>
		private DPoint3d mPoint;
		private DVector3d mVectorZ;
		private DVector3d mVectorX;
		#endregion

        #region Constructors and factories
		public PlacementZX(DPoint3d xyz, DVector3d vectorZ, DVector3d vectorX)
		{
			mPoint = xyz;
			mVectorZ = vectorZ;
			mVectorX = vectorX;
		}

        /// <summary>
        /// A frame turned in the world xy plane: z is world z and x is a unit polar vector, so 90
        /// degrees puts x along world y.
        /// </summary>
        public PlacementZX(DPoint3d xyz, Angle angle)
        {
            mPoint = xyz;
            mVectorZ = DVector3d.UnitZ;
            mVectorX = DVector3d.Polar(1.0, angle);
        }

        public PlacementZX(DPoint3d xyz)
        {
            mPoint = xyz;
            mVectorZ = DVector3d.UnitZ;
            mVectorX = DVector3d.UnitX;
        }

        /// <summary>
        /// Only the origin is scaled and the axes are reused, so scale 10 turns origin (1,2,3) into
        /// (10,20,30) with the same orientation.
        /// </summary>
        public IPlacement CopyWithScaledOrigin(double scale)
        {
            DPoint3d point = this.mPoint;
            point.X *= scale;
            point.Y *= scale;
            point.Z *= scale;
            return new PlacementZX (point, this.mVectorZ, this.mVectorX);
        }

		/// <summary>
		/// z is vectorX cross vectorY and vectorY is not kept; x (1,0,0) with y (0,1,0) gives z
		/// (0,0,1).
		/// </summary>
		public static PlacementZX FromOriginXY (DPoint3d xyz, DVector3d vectorX, DVector3d vectorY)
		{
			DVector3d zz = DVector3d.Zero;
			zz = vectorX.CrossProduct (vectorY);
			return new PlacementZX (xyz, zz, vectorX);
		}

		/// <summary>
		/// Returns null when TryGetNormalizedTriad fails, so callers must check the result.
		/// </summary>
		public static PlacementZX FromOriginZ (DPoint3d xyz, DVector3d vectorZ)
		{
			DVector3d ax = default(DVector3d), ay = default(DVector3d), az = default(DVector3d);
			if (vectorZ.TryGetNormalizedTriad (ref ax, ref ay, ref az))
				return new PlacementZX (xyz, az, ax);
			return null;
			}


		public void GetOriginZX(out DPoint3d xyz, out DVector3d vectorZ, out DVector3d vectorX)
		{
			xyz = mPoint;
			vectorZ = mVectorZ;
			vectorX = mVectorX;
		}

		/// <summary>
		/// y is built first as z cross x, sized by aY, and x is then built from it as y cross z,
		/// sized by aX, so the returned x is perpendicular to z. Both outputs are zeroed first
		/// because out parameters must be assigned before being passed by ref.
		/// </summary>
		public void GetScaledXYVectors(double aX, double aY, out DPoint3d xyz, out DVector3d vectorX, out DVector3d vectorY)
		{
			xyz = mPoint;
			vectorX = vectorY = DVector3d.Zero;
			mVectorZ.TrySizedCrossProduct (mVectorX, aY, ref vectorY);
			vectorY.TrySizedCrossProduct (mVectorZ, aX, ref vectorX);
		}

        [Description("Get the normalized coordinate system (local to world transformation) defined by the z and x axes.")]

        public bool GetNormalizedFrame(out DTransform3d LocalToWorld)
        {
            // The world-to-local transform is computed as well and discarded here.
            return DTransform3d.TryOrthogonalFrameFromOriginAndXZVectors(mPoint, mVectorZ, mVectorX, out LocalToWorld, out var WorldToLocal);
        }

        [Description("Get the local to world and world to local transformations defined by the z and x axes.")]
        public bool GetNormalizedFrame(out DTransform3d LocalToWorld, out DTransform3d WorldToLocal)
        {
            return DTransform3d.TryOrthogonalFrameFromOriginAndXZVectors(mPoint, mVectorZ, mVectorX, out LocalToWorld, out WorldToLocal);
        }

		/// <summary>
		/// Returns true only when z is parallel to world z, and then the angle is x's angle in the
		/// xy plane. Otherwise the angle is zero. xyz is the origin in both cases.
		/// </summary>
		public bool IsXYRotation(out DPoint3d xyz, out Angle angle)
		{
			xyz = mPoint;
			if (mVectorZ.IsParallelTo (DVector3d.UnitZ))
			{
				angle = mVectorX.AngleXY;
				return true;
				}
			angle = Angle.Zero;
			return false;
		}


		#endregion  // Constructors and factories



		#region Getters and setters
		public virtual object NativeGeometry
		{
			get
			{
				return this;
			}
		}
		#endregion  // Class getters and setters
	}
}
