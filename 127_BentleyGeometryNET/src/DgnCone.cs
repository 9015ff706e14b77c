namespace Bentley.GeometryNET
{
using System;
using Bentley.GeometryNET.Common;

///<summary>
///<para> This class inherits from StronglyTypedSolidPrimitive and defines the DgnCone class in Bentley C# Native code. </para>
///</summary>
public partial class DgnCone : StronglyTypedSolidPrimitive, Bentley.GeometryNET.Common.IDgnCone
    {
    /// <summary> Overriden to avoid dual dispatch .
    /// <para>This function is a simpler entry point for IGeometry objects to enter the dispatch process. 
    ///       There is no shortage of IGeometry methods.  Publically expected callers should
    ///       start method calls that work on an individual geometry instance with this call. It
    ///       invokes the handler's doDDHanlde (IDgnCone) method.   </para>
    /// </summary>
    public virtual void DispatchToDDHandler(Bentley.GeometryNET.Common.AbstractDDHandler handler) { handler.DDHandle((Bentley.GeometryNET.Common.IDgnCone)this); }

    /// <summary>Overridden to avoid dual dispatch</summary>
    public override Bentley.GeometryNET.Common.IGeometry AsIGeometry
        {
        get { return this; }
        }
    ///<summary>
    /// <para> Returns the ConeData parameters of the DgnCone class. </para>
    ///</summary>
    public virtual void GetDgnCone(out Bentley.GeometryNET.DPoint3d centerA, out Bentley.GeometryNET.DPoint3d centerB, out Bentley.GeometryNET.DVector3d vectorX, 
                                    out Bentley.GeometryNET.DVector3d vectorY, out double radiusA, out double radiusB, out bool capped)
        {
        // Every out parameter is assigned only when native cone data exists; a cone wrapper with
        // no native detail always throws, so callers never see partly filled outputs.
        DgnConeDetail  detail = TryGetDgnConeDetail();
        if (null != detail)
            {
            Bentley.GeometryNET.DVector3d vector2;
            Bentley.GeometryNET.DVector3d vector0;
            Bentley.GeometryNET.DPoint3d point0;
            Bentley.GeometryNET.DPoint3d pointA;
            
            // The values are copied straight across: CenterA and CenterB give the axis ends, and
            // Vector0 and Vector90 give the in-plane directions at angles 0 and 90.
            point0 = detail.CenterA;
            centerA = point0;
            pointA = detail.CenterB;
            centerB = pointA;
            vector0 = detail.Vector0;
            vectorX = vector0;
            vector2 = detail.Vector90;
            vectorY = vector2;
            // The two radii are passed through unchanged, so a cylinder shows up here with RadiusA
            // equal to RadiusB.
            radiusA = detail.RadiusA;
            radiusB = detail.RadiusB;
            capped = detail.Capped;
            }
        else
            {
            throw new ArgumentException ("DgnCone object does not have supporting native data");
            }
        }
    }
}
