/*
 * Wraps a rotational sweep solid primitive held in native code. Each getter fetches the detail
 * record through TryGetDgnRotationalSweepDetail and returns a fixed default when that yields null.
 * SetCapped writes the flag straight to the native object.
 */
using System.Runtime.InteropServices;
using Bentley.GeometryNET.Common;


namespace Bentley.GeometryNET
{
public partial class DgnRotationalSweep : StronglyTypedSolidPrimitive, IDgnRotationalSweep, IDgnRotationalSweepConstruction
    {
    /// <summary>
    /// Calls the handler's DDHandle overload for this class, so handlers can treat rotational
    /// sweeps on their own terms.
    /// </summary>
    public virtual void DispatchToDDHandler (AbstractDDHandler handler)
        {
        handler.DDHandle (this);
        }
    public override IGeometry AsIGeometry {get { return this;}}

    /// <summary>
    /// No checks are made; every construction state is reported as valid.
    /// </summary>
    [return:MarshalAs(UnmanagedType.U1)]
    public virtual bool ValidateConstruction ()
        {
        return true;
        }

    /// <summary> Returns the rotation center. </summary>
    public virtual DPoint3d GetCenter ()
        {
        DgnRotationalSweepDetail detail = TryGetDgnRotationalSweepDetail ();
        if (null != detail)
            {
            DRay3d axisOfRotation = detail.AxisOfRotation;
            return axisOfRotation.Origin;
            }
        // A null detail yields the origin. Together with the UnitZ fallback in GetAxis, this
        // describes an axis along global Z through the origin.
        return DPoint3d.Zero;
        }
    /// <summary> Returns the rotation axis vector. </summary>
    public virtual DVector3d GetAxis ()
        {
        DgnRotationalSweepDetail detail = TryGetDgnRotationalSweepDetail ();
        if (null != detail)
            {
            DRay3d axisOfRotation = detail.AxisOfRotation;
            return axisOfRotation.Direction;
            }
        return DVector3d.UnitZ;
        }

    /// <summary>Returns the rotation sweep angle.</summary>
    public virtual Angle GetSweepAngle ()
        {
        DgnRotationalSweepDetail detail = TryGetDgnRotationalSweepDetail ();
        if (null != detail)
            return detail.SweepAngle;
        // A zero sweep is the fallback when no detail is available, like the false default in
        // GetCapped.
        return Angle.Zero;
        }

    /// <summary>Returns true if the sweep is capped.</summary>
    [return:MarshalAs(UnmanagedType.U1)]
    public virtual bool GetCapped ()
        {
        DgnRotationalSweepDetail detail = TryGetDgnRotationalSweepDetail ();
        if (null != detail)
            return detail.Capped;
        return false;
        }
    /// <summary>Set capped flag.</summary>
    [return:MarshalAs(UnmanagedType.U1)]
    public virtual unsafe bool SetCapped ([MarshalAs(UnmanagedType.U1)] bool capped)
        {
        // The native call's outcome is not inspected, so this returns true in every case. A later
        // GetCapped reads the flag back through the detail.
        Module1.SolidPrimitive_SetCapped (this.Native, capped);
        return true;
        }
    }
}
