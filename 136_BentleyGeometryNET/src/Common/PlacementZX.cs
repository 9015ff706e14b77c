namespace Bentley.GeometryNET.Common
{
    using System;
    using System.ComponentModel;
    using Bentley.GeometryNET.Common;

    /// <summary>
    /// A PlacementZX is a coordinate system defined by a single origin point, a z vector (typically the vertical axis)
    /// and an x vector (typically a horizontal axis)
    /// </summary>
    [Serializable]
    public class PlacementZX : IPlacement
        {
        /// <summary>
        /// Origin, z axis and x axis are stored raw, neither normalized nor made perpendicular;
        /// frames are derived on demand.
        /// </summary>
        DPoint3d mPoint;
        DVector3d mVectorZ;
        DVector3d mVectorX;

        #region Constructors

        /// <summary>
        /// Create a IPlacement from members.  Those members may be for either right or left handed axes.
        /// </summary>
        /// <param name="xyz">origin point</param>
        /// <param name="vectorZ">vector in z direction</param>
        /// <param name="vectorX">vector in x direction</param>
        public PlacementZX (DPoint3d xyz, DVector3d vectorZ, DVector3d vectorX)
            {
            // No check that the vectors are nonzero or non-parallel; a degenerate pair is caught
            // only when a frame is requested.
            mPoint = xyz;
            mVectorZ = vectorZ;
            mVectorX = vectorX;
            }
        /// <summary>
        /// Create a PlacementZX with a z rotation based on angle, xy axes are angle, perpendicular.
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="angle"></param>
        public PlacementZX(DPoint3d xyz, Angle angle)
            {
            mPoint = xyz;
            // z is world up and x lies in the xy plane at the angle: 90 degrees gives x = (0,1,0).
            mVectorZ = DVector3d.UnitZ;
            // Unit length from radius 1.0, so this x axis needs no later normalization.
            mVectorX = DVector3d.Polar(1.0, angle);
            }
        /// <summary>
        /// Create a PlacementZX as a "free flying" set of xyz without any scale or rotaiton, with z up, xy as standard cartesian
        /// </summary>
        /// <param name="xyz"></param>
        public PlacementZX(DPoint3d xyz)
            {
            mPoint = xyz;
            mVectorZ = DVector3d.UnitZ;
            mVectorX = DVector3d.UnitX;
            }
        #endregion
        #region Interface

        /// <summary>
        /// Create an IPlacement with translation operation uniformly scaled by <paramref name="scale"/>
        /// </summary>
        /// <param name="scale"></param>
        /// <returns></returns>
        public IPlacement CopyWithScaledOrigin (double scale)
            {
            // DPoint3d is a struct, so this local copy is scaled without touching mPoint.
            DPoint3d point = mPoint;
            // Only the origin is scaled: scale 2 turns origin (1,2,3) into (2,4,6) while the axis
            // vectors stay as they are.
            point.X *= scale;
            point.Y *= scale;
            point.Z *= scale;
            return new PlacementZX(point, mVectorZ, mVectorX);
            }

        /// <summary>
        /// Create a new IPlacement as a copy of this one
        /// </summary>
        public IPlacement Clone()
            {
            // The copy shares nothing mutable, since all three fields are structs.
            return new PlacementZX(mPoint, mVectorZ, mVectorX);
            }


        /// <summary>
        /// Create an IPlacement with origin and xy axis vectors.  The corresponding z vector is determined as a cross product.
        /// </summary>
        public static PlacementZX FromOriginXY(DPoint3d xyz, DVector3d vectorX, DVector3d vectorY)
            {
            DVector3d vectorZ = DVector3d.Zero;
            // z = x cross y: x = (1,0,0) and y = (0,1,0) give z = (0,0,1). Parallel inputs give a
            // zero z, which is not caught here.
            vectorZ = vectorX.CrossProduct(vectorY);
            return new PlacementZX(xyz, vectorZ, vectorX);
            }

        /// <summary>
        /// Create an IPlacement with the supplied z vector.  The x vector is arbitrary.  (Produced by normalizing 
        /// the supplied z vector and rotating in the xy plane until neither new x nor y vectors are mostly horizontal.)
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="vectorZ"></param>
        /// <returns></returns>
        public static PlacementZX FromOriginZ(DPoint3d xyz, DVector3d vectorZ)
            {
            DVector3d xVector, yVector, zVector;

            // The success result is ignored, so a zero z vector still yields a placement from
            // whatever the triad call outputs.
            vectorZ.TryGetNormalizedTriad (out xVector, out yVector, out zVector);
            return new PlacementZX (xyz, zVector, xVector);
            }

        /// <summary>
        /// Return placement information as xyz origin, z axis, and x axis
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="vectorZ"></param>
        /// <param name="vectorX"></param>
        public void GetOriginZX (out DPoint3d xyz, out DVector3d vectorZ, out DVector3d vectorX)
            {
            xyz = mPoint;
            vectorZ = mVectorZ;
            vectorX = mVectorX;
            }

        /// <summary>
        /// Return placement information with x and y axes scaled by aX and aY respectively.
        /// </summary>
        /// <param name="aX"></param>
        /// <param name="aY"></param>
        /// <param name="xyz"></param>
        /// <param name="vectorX"></param>
        /// <param name="vectorY"></param>
        public void GetScaledXYVectors(double aX, double aY, out DPoint3d xyz, out DVector3d vectorX, out DVector3d vectorY)
            {
            xyz = mPoint;
            // Both outputs must be assigned before the calls, because the out parameters are
            // written only through those calls.
            vectorX = vectorY = DVector3d.Zero;
            // y is z cross x sized to length aY, so it is perpendicular to both stored axes even
            // when they are not.
            mVectorZ.TrySizedCrossProduct (mVectorX, aY, out vectorY);
            // x is rebuilt as y cross z with length aX, which makes it perpendicular to z even
            // when the stored x was not. With z=(0,0,1), x=(1,0,0), aX=3, aY=2: y=(0,2,0),
            // x=(3,0,0).
            vectorY.TrySizedCrossProduct (mVectorZ, aX, out vectorX);
            }
        /// <summary>
        /// Return the Z and X coordinates of a frame.  If available, normalize them to unit coordinates first.  The Y coordinate
        /// is always a unit vector.
        /// 
        /// This returns true iff does NOT return any normalized frame (X = Y = Z = identity)
        /// </summary>
        [Description("Get the normalized coordinate system (local to world transformation) defined by the z and x axes.")]
        public bool GetNormalizedFrame(out DPoint3d origin, out DVector3d vectorX, out DVector3d vectorY, out DVector3d vectorZ)
            {
            DTransform3d frame;
            bool ok = GetNormalizedFrame (out frame);
            // The columns are read even when the frame call fails, so callers must check the
            // returned flag before trusting them.
            origin = frame.Translation;
            vectorX = frame.ColumnX;
            vectorY = frame.ColumnY;
            vectorZ = frame.ColumnZ;
            return ok;
            }

        /// <summary>
        /// Return the central origin point and up Z vector for the placement.
        /// </summary>
        /// <param name="center">center of coordinates</param>
        /// <param name="unitZ">up vector</param>
        /// <returns>true if the Z vector an orthogoal vector is definitely parallel to the z axis of the placement coordinate system.  false if a specific additional up vector is required.</returns>
        public bool GetCenterNormalizedZ (out DPoint3d center, out DVector3d unitZ)
            {
            DTransform3d frame;
            // Only origin and z are returned, but the full frame must still be built to get them
            // normalized.
            bool ok = GetNormalizedFrame (out frame);
            center = frame.Translation;
            unitZ = frame.ColumnZ;
            return ok;
            }
        /// <summary>
        /// Return the Z and X coordinates of a frame.  If available, normalize them to unit coordinates first.  The Y coordinate
        /// is always a unit vector.
        /// 
        /// This returns true iff does NOT return any normalized frame (X = Y = Z = identity)
        /// </summary>
        [Description("Get the normalized coordinate system (local to world transformation) defined by the z and x axes.")]
        public bool GetNormalizedFrame(out DTransform3d LocalToWorld)
            {
            DTransform3d notUsed;
            // The world-to-local output is required by the call signature and discarded here.
            return DTransform3d.TryOrthogonalFrameFromOriginAndZXVectors (mPoint, mVectorZ, mVectorX, out LocalToWorld, out notUsed);
            }

        /// <summary>
        /// Returns both directions of the same frame from one call.
        /// </summary>
        [Description("Get the local to world and world to local transformations defined by the z and x axes.")]
        public bool GetNormalizedFrame(out DTransform3d LocalToWorld, out DTransform3d WorldToLocal)
            {
            return DTransform3d.TryOrthogonalFrameFromOriginAndZXVectors (mPoint, mVectorZ, mVectorX, out LocalToWorld, out WorldToLocal);
            }

        /// <summary>
        /// Test if the IPlacement is just a rotation about the z axis.
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public bool IsXYRotation(out DPoint3d xyz, out Angle angle)
            {
            xyz = mPoint;
            // True only when the z axis is parallel to world z; a tilted placement reports angle
            // zero.
            if (mVectorZ.IsParallelTo (DVector3d.UnitZ))
                {
                // Angle of x measured in the xy plane, so x = (0,1,0) gives 90 degrees.
                angle = mVectorX.AngleXY;
                return true;
                }
            angle = Angle.Zero;
            return false;
            }

        /// <summary>
        /// Materialize a DEllipse3d 
        /// </summary>
        /// <param name="placement"></param>
        /// <param name="radiusA"></param>
        /// <param name="radiusB"></param>
        /// <param name="startAngle"></param>
        /// <param name="sweepAngle"></param>
        /// <param name="ellipse"></param>
        /// <returns></returns>
        public static bool ToDEllipse3d(IPlacement placement, double radiusA, double radiusB, Angle startAngle, Angle sweepAngle, out DEllipse3d ellipse)
            {
            DPoint3d xyz;
            DVector3d vectorX, vectorY;
            // The placement axes become the ellipse vectors scaled by the two radii, so radiusA 4
            // with a unit x axis gives a vector of length 4.
            placement.GetScaledXYVectors (radiusA, radiusB, out xyz, out vectorX, out vectorY);
            // Always reports success; a degenerate placement still produces an ellipse from
            // whatever vectors came back.
            ellipse = new DEllipse3d (xyz, vectorX, vectorY, startAngle, sweepAngle);
            return true;
            }

        /// <summary>
        /// Inverse of ToDEllipse3d: splits an ellipse into a placement plus radii and angles.
        /// </summary>
        public static bool FromDEllipse3d (DEllipse3d ellipse, out PlacementZX placement, out double radiusA, out double radiusB, out Angle startAngle, out Angle sweepAngle)
            {
            DPoint3d xyz;
            DMatrix3d localToWorld;
            // The radii and angle outputs come straight from this call, on success and failure
            // alike.
            if (ellipse.GetMajorMinorData (out xyz, out localToWorld, out radiusA, out radiusB, out startAngle, out sweepAngle))
                {
                placement = new PlacementZX (xyz, localToWorld.ColumnZ, localToWorld.ColumnX);
                return true;
                }
            // On failure the placement falls back to the ellipse center with world axes so that
            // callers still receive a usable object.
            placement = new PlacementZX (ellipse.Center);
                
            return false;
            }

        #endregion
        #region IGeometry
        /// <summary>
        /// Return <paramref name="this"/> instance as the native object of the concrete DLL.   (In .NET this is simplify <paramref name="this"/>.
        /// But when a .NET wrapper calls unmanaged C++, the wrapper caches a C++ IPlacement pointer here.)
        /// </summary>
        public virtual object NativeGeometry
            {
            get
                {
                // A managed placement is its own native object.
                return this;
                }
            }
        #endregion
        }
    }
