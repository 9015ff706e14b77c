namespace Bentley.GeometryNET
{
using System;
using Bentley.GeometryNET.Common;

///<summary>
///<para> This class inherits from SolidPrimitive and defines the DgnCircularCylinder class in Bentley C# Native code. </para>
///</summary>
public partial class CircularCylinder : SolidPrimitive, Bentley.GeometryNET.Common.ICircularCylinder
    {
    /// <summary> Overriden to avoid dual dispatch .
    /// <para>This function is a simpler entry point for IGeometry objects to enter the dispatch process. 
    ///       There is no shortage of IGeometry methods.  Publically expected callers should
    ///       start method calls that work on an individual geometry instance with this call. It
    ///       invokes the handler's doDDHanlde ICircularCylinder   </para>
    /// </summary>
    public virtual void DispatchToDDHandler(Bentley.GeometryNET.Common.AbstractDDHandler handler) { handler.DDHandle((Bentley.GeometryNET.Common.ICircularCylinder)this); }

    /// <summary>Overridden to avoid dual dispatch</summary>
    public override Bentley.GeometryNET.Common.IGeometry AsIGeometry
        {
        get { return this; }
        }

    ///<summary>
    /// <para> Returns the Placement, height and radius of the ICircularCylinder class. </para>
    ///</summary>
    public virtual void GetCircularCylinder(out Bentley.GeometryNET.Common.IPlacement placement, out double height, out double radius, out bool bSolidFlag)
        {
        // A circular cylinder is read from cone data; only RadiusA is reported, so RadiusB is
        // assumed to match it.
        DgnConeDetail  coneDetail = TryGetDgnConeDetail();
        if (null != coneDetail)
            {
            Bentley.GeometryNET.DPoint3d origin = coneDetail.CenterA;
            Bentley.GeometryNET.DPoint3d end = coneDetail.CenterB;
            Bentley.GeometryNET.DVector3d xVector = coneDetail.Vector0;
            Bentley.GeometryNET.DVector3d yVector = coneDetail.Vector90;
            radius = coneDetail.RadiusA;
            DTransform3d  localToWorld;
            DTransform3d  worldToLocal;
            bSolidFlag = coneDetail.Capped;
            // When the axis vectors cannot form a frame, this returns a null placement and a zero
            // height instead of throwing, unlike Block.
            if (DTransform3d.TryOrthogonalFrameFromOriginAndXYVectors (origin, xVector, yVector, out localToWorld, out worldToLocal))
                {
                Bentley.GeometryNET.DVector3d vector0 = localToWorld.ColumnX;
                Bentley.GeometryNET.DVector3d vector1 = localToWorld.ColumnZ;
                placement = new Bentley.GeometryNET.Common.PlacementZX (origin, vector1, vector0);
                // The height is the distance between the two centers, so it is never negative; for
                // example, centers at (0,0,0) and (0,0,4) give a height of 4.
                height = origin.Distance (end);
                }
            else
                {
                // Callers must check for a null placement, because this branch returns normally.
                placement = null;
                height = 0.0;
                }
            }
        else
            {
            throw new ArgumentException ("CircularCylinder object does not have correct supporting native data");
            }
        }
    }
}
