namespace Bentley.GeometryNET
{
using System;
using Bentley.GeometryNET.Common;

///<summary>
///<para> This class inherits from StronglyTypedSolidPrimitive and defines the DgnTorus class in Bentley C# Native code. </para>
///</summary>
public partial class DgnTorusPipe : StronglyTypedSolidPrimitive, Bentley.GeometryNET.Common.IDgnTorusPipe
    {
    /// <summary> Overriden to avoid dual dispatch .
    /// <para>This function is a simpler entry point for IGeometry objects to enter the dispatch process. 
    ///       There is no shortage of IGeometry methods.  Publically expected callers should
    ///       start method calls that work on an individual geometry instance with this call. It
    ///       invokes the handler's doDDHanlde (IDgnTorusPipe) method.   </para>
    /// </summary>
    public virtual void DispatchToDDHandler(Bentley.GeometryNET.Common.AbstractDDHandler handler) { handler.DDHandle((Bentley.GeometryNET.Common.IDgnTorusPipe)this); }

    /// <summary>Overridden to avoid dual dispatch</summary>
    public override Bentley.GeometryNET.Common.IGeometry AsIGeometry
        {
        get { return this; }
        }

    ///<summary>
    /// <para> Returns the TorusParms lineage of the DgnTorus class. </para>
    ///</summary>
    public virtual void GetDgnTorusPipe(out Bentley.GeometryNET.DPoint3d center, out Bentley.GeometryNET.DVector3d vectorX, out Bentley.GeometryNET.DVector3d vectorY,
                                    out double majorRadius, out double minorRadius, out Bentley.GeometryNET.Angle sweepAngle, out bool capped)
        {
        // Without native torus data this always throws, so every out parameter is set only on the
        // success path.
        DgnTorusPipeDetail  detail = TryGetDgnTorusPipeDetail();
        if (null != detail)
            {
            Bentley.GeometryNET.Angle angle;
            Bentley.GeometryNET.DVector3d vector1;
            Bentley.GeometryNET.DVector3d vector0;
            Bentley.GeometryNET.DPoint3d point0;
            
            point0 = detail.Center;
            center = point0;
            vector1 = detail.VectorX;
            vectorX = vector1;
            vector0 = detail.VectorY;
            vectorY = vector0;
            majorRadius = detail.MajorRadius;
            minorRadius = detail.MinorRadius;
            // The native sweep is a plain radian count; it is wrapped as an Angle so callers need
            // not know its unit, for example 3.14159 radians becomes a half turn.
            angle = Angle.FromRadians (detail.SweepAngle);
            sweepAngle = angle;
            capped = detail.Capped;
            }
        else
            {
            throw new ArgumentException ("DgnTorusPipe object does not have supporting native data");
            }
        }
    }
}
