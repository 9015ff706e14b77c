namespace Bentley.GeometryNET
{
using System;
using Bentley.GeometryNET.Common;

///<summary>
///<para> This class inherits from StronglyTypedSolidPrimitive and defines the DgnBox class in Bentley C# Native code. </para>
///</summary>
public partial class Block : StronglyTypedSolidPrimitive, Bentley.GeometryNET.Common.IBlock
    {
    /// <summary> Overriden to avoid dual dispatch .
    /// <para>This function is a simpler entry point for IGeometry objects to enter the dispatch process. 
    ///       There is no shortage of IGeometry methods.  Publically expected callers should
    ///       start method calls that work on an individual geometry instance with this call. It
    ///       invokes the handler's doDDHanlde (IBlock) method.   </para>
    /// </summary>
    public virtual void DispatchToDDHandler(Bentley.GeometryNET.Common.AbstractDDHandler handler) { handler.DDHandle((Bentley.GeometryNET.Common.IBlock)this); }

    /// <summary>Overridden to avoid dual dispatch</summary>
    public override Bentley.GeometryNET.Common.IGeometry AsIGeometry
        {
        get { return this; }
        }

    ///<summary>
    /// <para> Returns the PlacementZX and corners of a Block object (Dgnbox class in Native). </para>
    ///</summary>
    public virtual void GetBlock(out Bentley.GeometryNET.Common.IPlacement placement, out Bentley.GeometryNET.DPoint3d cornerA, out Bentley.GeometryNET.DPoint3d cornerB, out bool bSolidFlag)
        {
        // The box is given back in its own local frame, so cornerA is always the local origin and
        // cornerB is the far corner measured in that frame.
        DgnBoxDetail  detail = TryGetDgnBoxDetail();
        if (null != detail)
            {
            Bentley.GeometryNET.DPoint3d origin = detail.BaseOrigin;
            Bentley.GeometryNET.DPoint3d topOrigin = detail.TopOrigin;
            Bentley.GeometryNET.DVector3d vectorX = detail.VectorX;
            Bentley.GeometryNET.DVector3d vectorY = detail.VectorY;
            double xSize = detail.BaseX;
            double ySize = detail.BaseY;
            DTransform3d localToWorld;
            DTransform3d worldToLocal;
            bSolidFlag = detail.Capped;
            // A frame can only be built when vectorX and vectorY are independent; if they are not,
            // control falls through to the same exception as missing native data.
            if (DTransform3d.TryOrthogonalFrameFromOriginAndXYVectors (origin, vectorX, vectorY, out localToWorld, out worldToLocal))
                {
                // worldToLocal maps world points into the local frame, so point0.Z is the box height
                // measured along the frame's Z axis. For example, a top origin 5 units above the
                // base gives cornerB = (BaseX, BaseY, 5).
                Bentley.GeometryNET.DPoint3d point0 = worldToLocal * topOrigin;
                Bentley.GeometryNET.DPoint3d point1 = new Bentley.GeometryNET.DPoint3d (0.0, 0.0, 0.0);
                Bentley.GeometryNET.DPoint3d point2 = new Bentley.GeometryNET.DPoint3d (xSize, ySize, point0.Z);
                Bentley.GeometryNET.DVector3d zVector = localToWorld.ColumnZ;
                Bentley.GeometryNET.DVector3d xVector = localToWorld.ColumnX;
                cornerA = point1;
                cornerB = point2;
                // PlacementZX takes Z before X, so the frame columns are passed in that order.
                placement = new Bentley.GeometryNET.Common.PlacementZX (origin, zVector, xVector);
                return;
                }
            }
        throw new ArgumentException ("Block object does not have supporting native data");
        }
    }
}
