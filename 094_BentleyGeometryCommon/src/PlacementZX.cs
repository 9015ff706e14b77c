using System;

using Bentley.Collections;

namespace Bentley.Geometry.Common
    {
    /// <summary>
    /// Holds "Z first" placement description for a local coordinate space.
    /// A given such placement may map to more than one coordinate
    /// system.
    /// The z axis holds priority over the partial x axis, so that a
    /// rotation about the z axis can be specified independently when the z axis moves.
    /// </summary>
    [Serializable]
    public class PlacementZX : IPlacement
        {
        /// <summary>
        /// Axes are stored as given, neither normalized nor checked for being parallel; the getters
        /// normalize them on demand.
        /// </summary>
        DPoint3d mPoint;
        DVector3d mVectorZ;
        DVector3d mVectorX;
        /// <summary>
        /// Constructor given origin, z and x vectors.
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="vectorZ"></param>
        /// <param name="vectorX"></param>
        public PlacementZX (DPoint3d xyz, DVector3d vectorZ, DVector3d vectorX)
            {
            mPoint = xyz;
            mVectorZ = vectorZ;
            mVectorX = vectorX;
            }

        /// <summary>
        /// Constructor with xy origin and 2d rotation angle
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="angle"></param>
        public PlacementZX (DPoint3d xyz, Angle angle)
            {
            mPoint = xyz;
            mVectorZ = DVector3d.UnitZ;
            // A unit x axis in the world xy plane at the given angle.
            mVectorX = DVector3d.FromPolar (1.0, angle);
            }

        /// <summary>
        /// Constructor with xyz origin with x and z UNit axes.
        /// </summary>
        /// <param name="xyz"></param>
        public PlacementZX (DPoint3d xyz)
            {
            mPoint = xyz;
            mVectorZ = DVector3d.UnitZ;
            mVectorX = DVector3d.UnitX;
            }


        /// <summary>
        /// Return a copy of this placement with the origin scaled.
        /// </summary>
        /// <param name="scale">Scale factor for the origin.</param>
        /// <returns></returns>
        public IPlacement CopyWithScaledOrigin (double scale)
            {
            // Scaling the origin only is correct for a uniform unit change; the axes are direction
            // data.
            DPoint3d newPoint = mPoint;
            newPoint.x *= scale;
            newPoint.y *= scale;
            newPoint.z *= scale;
            return new PlacementZX (newPoint, mVectorZ, mVectorX);
            }

        /// <summary>
        /// Factory method for carterisan placement.
        /// </summary>
        /// <param name="xyz">origin</param>
        /// <param name="vectorX">x axis</param>
        /// <param name="vectorY">y axis</param>
        /// <returns></returns>
        public static PlacementZX
        FromOriginXY (DPoint3d xyz, DVector3d vectorX, DVector3d vectorY)
            {
            DVector3d vectorZ = DVector3d.Zero;
            // z = x cross y. A y that is not perpendicular to x still gives the correct normal; a
            // y parallel to x gives a zero z.
            vectorZ.CrossProduct (ref vectorX, ref vectorY);
            return new PlacementZX (xyz, vectorZ, vectorX);
            }

        /// <summary>
        /// Factory method for standard Right handed placement around a specified z axis.
        /// </summary>
        /// <param name="xyz"></param>
        /// <param name="vectorZ"></param>
        /// <returns></returns>
        public static PlacementZX
        FromOriginZ (DPoint3d xyz, DVector3d vectorZ)
            {
            DVector3d vectorX, vectorY, vectorZU;
            vectorZ.GetNormalizedTriad (out vectorX, out vectorY, out vectorZU);
            // The normalized z is stored, not the input, so the length of vectorZ is lost.
            return new PlacementZX (xyz, vectorZU, vectorX);
            }

        /// <summary>
        /// Retrieve the origin, z and x vectors.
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
        /// Retrieve the origin and x and y vectors with the given lengths.
        /// </summary>
        /// <param name="aX"></param>
        /// <param name="aY"></param>
        /// <param name="xyz"></param>
        /// <param name="vectorX"></param>
        /// <param name="vectorY"></param>
        public void GetScaledXYVectors (double aX, double aY, out DPoint3d xyz, out DVector3d vectorX, out DVector3d vectorY)
            {
            xyz = mPoint;
            vectorX = vectorY = DVector3d.Zero;
            // Y is formed first as z cross x, then X as y cross z. This makes X perpendicular to z
            // even when the stored x is not. Example: z = (0,0,1), x = (1,1,0), aX = 2, aY = 3
            // gives y = (0,3,0) and x = (2,0,0).
            vectorY.SizedCrossProduct (ref mVectorZ, ref mVectorX, aY);
            vectorX.SizedCrossProduct (ref vectorY, ref mVectorZ, aX);
            }

        /// <summary>
        /// Retrieve the coordinate transformation mapping the local space of the placement to and fromworld space.
        /// </summary>
        /// <param name="LocalToWorld">Returned transformation.</param>
        /// <returns>True if the x and z axes are not parallel.</returns>
        [System.ComponentModel.Description ("Get the normalized coordinate system (local to world transformation) defined by the z and x axes.")]
        public
        bool
        GetNormalizedFrame (out DTransform3d LocalToWorld)
            {
            DTransform3d worldToLocal;
            return DTransform3d.OrthogonalFrameFromOriginAndZXVectors (ref mPoint, ref mVectorZ, ref mVectorX, out LocalToWorld, out worldToLocal);
            }
        /// <summary>
        /// Retrieve the coordinate transformations mapping the local space of the 
        /// placement to and fromworld space.
        /// </summary>
        /// <param name="LocalToWorld">Returned transformation mapping from local to world space.</param>
        /// <param name="WorldToLocal">Returned transformation mapping from world to local space.</param>
        /// <returns>True if the x and z axes are not parallel.</returns>
        [System.ComponentModel.Description ("Get the local to world and world to local transformations defined by the z and x axes.")]
        public
        bool
        GetNormalizedFrame (out DTransform3d LocalToWorld, out DTransform3d WorldToLocal)
            {
            return DTransform3d.OrthogonalFrameFromOriginAndZXVectors (ref mPoint, ref mVectorZ, ref mVectorX, out LocalToWorld, out WorldToLocal);
            }

        /// <summary>
        /// Reeturn true if the z axis is the world z axis (pure translation
        /// and rotation about z axis only)
        /// If so, return x,y,z and angle.
        /// </summary>
        /// <param name="xyz">Origin</param>
        /// <param name="angle">2d rotation angle.</param>
        /// <returns></returns>
        public
        bool
        IsXYRotation (out DPoint3d xyz, out Angle angle)
            {
            xyz = mPoint;
            // A z that is parallel but opposite (0,0,-1) also passes. The angle is then measured
            // in world xy, not in the flipped frame.
            if  (mVectorZ.IsParallelTo (ref DVector3d.UnitZ))
                {
                angle = mVectorX.AngleXY;
                return true;
                }
            else
                {
                angle = Angle.Zero;
                return false;
                }
            }

        /// <summary>
        /// Retrieve a pointer to "the plecement object"
        /// </summary>
        public
        virtual
        object NativeGeometry
            {
            get { return this; }
            }
        }
    }
