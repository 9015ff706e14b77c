using System;
using System.Runtime.ExceptionServices;

namespace Bentley.GeometryNET
{
    /// <summary>
    /// DgnBox is a solid primitive box described by a base and a top rectangle.
    /// </summary>
    /// <group>Solid Primitive</group>
    public partial class DgnBox : StronglyTypedSolidPrimitive, Bentley.GeometryNET.Common.IDgnBox
        {
        /// <summary>
        /// Call DDHandle on the object of the DDHandler.  The DDHandler will in turn call back to this DgnBox to retrieve its properties.
        /// </summary>
        /// <param name="handler"></param>
        public virtual void DispatchToDDHandler(Bentley.GeometryNET.Common.AbstractDDHandler handler)
            {
            // The cast picks the IDgnBox overload of DDHandle.
            handler.DDHandle((Bentley.GeometryNET.Common.IDgnBox)this);
            }

        /// <summary>
        /// Return this DgnBox instance
        /// </summary>
        public override Bentley.GeometryNET.Common.IGeometry AsIGeometry { get { return this; } }

        /// <summary>Return the shape parameters of this DgnBox.</summary>
        public virtual void GetDgnBox(out DPoint3d baseOrigin, out DPoint3d topOrigin, out DVector3d vectorX, out DVector3d vectorY, out double baseX, out double baseY, out double topX, out double topY, out bool capped)
            {
            // Without native detail data the method throws instead of returning default values.
            DgnBoxDetail dgnBoxDetailP = this.TryGetDgnBoxDetail();
            
            if (null != dgnBoxDetailP)
                {
                baseOrigin = dgnBoxDetailP.BaseOrigin;
                topOrigin = dgnBoxDetailP.TopOrigin;
                vectorX = dgnBoxDetailP.VectorX;
                vectorY = dgnBoxDetailP.VectorY;
                baseX = dgnBoxDetailP.BaseX;
                baseY = dgnBoxDetailP.BaseY;
                topX = dgnBoxDetailP.TopX;
                topY = dgnBoxDetailP.TopY;
                capped = dgnBoxDetailP.Capped;
                }
            else throw new System.ArgumentException("DgnBox object does not have supporting native data");
            }
        }
}
