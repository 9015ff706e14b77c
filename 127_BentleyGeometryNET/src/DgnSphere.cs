using System;
using System.Runtime.ExceptionServices;

namespace Bentley.GeometryNET
{
    /// <summary>
    /// DgnSphere is a solid primitive sphere, possibly limited to a band of latitudes.
    /// </summary>
    /// <group>Solid Primitive</group>
    public partial class DgnSphere : StronglyTypedSolidPrimitive, Bentley.GeometryNET.Common.IDgnSphere
        {
        /// <summary>
        /// Call DDHandle on the object of the DDHandler.  The DDHandler will in turn call back to this DgnSphere to retrieve its properties.
        /// </summary>
        /// <param name="handler"></param>
        public virtual void DispatchToDDHandler(Bentley.GeometryNET.Common.AbstractDDHandler handler)
            {
            // The cast picks the IDgnSphere overload of DDHandle.
            handler.DDHandle((Bentley.GeometryNET.Common.IDgnSphere)this);
            }

        /// <summary>
        /// Return this DgnSphere instance
        /// </summary>
        public override Bentley.GeometryNET.Common.IGeometry AsIGeometry { get { return this; } }

        /// <summary>Return the shape parameters of this DgnSphere.</summary>
        public virtual void GetDgnSphere(out DPoint3d center, out DVector3d vectorX, out DVector3d vectorZ, out double radiusXY, out double radiusZ, out Angle startLatitude, out Angle latitudeSweep, out bool capped)
            {
            DgnSphereDetail dgnSphereDetail = this.TryGetDgnSphereDetail();
            
            if (null != dgnSphereDetail)
                {
                DTransform3d transform = dgnSphereDetail.LocalToWorld;
                center = transform.Translation;
                vectorX = transform.ColumnX;
                vectorZ = transform.ColumnZ;
                // The column lengths are the radii. For example, a column X of (3,0,0) gives
                // radiusXY 3 and unit vectorX (1,0,0).
                radiusXY = vectorX.NormalizeInPlace ();
                radiusZ = vectorZ.NormalizeInPlace ();
                // The detail stores latitudes in radians; they are wrapped as Angle values here.
                startLatitude = Angle.FromRadians (dgnSphereDetail.StartLatitude);
                latitudeSweep = Angle.FromRadians (dgnSphereDetail.LatitudeSweep);
                capped = dgnSphereDetail.Capped;
                }
            else throw new System.ArgumentException("DgnBox object does not have supporting native data");
            }
        }
}
