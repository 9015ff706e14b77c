using System.Runtime.InteropServices;
using Bentley.GeometryNET.Common;


namespace Bentley.GeometryNET
{
public partial class DgnRuledSweep : StronglyTypedSolidPrimitive, IDgnRuledSweep, IDgnRuledSweepConstruction
    {
    public virtual void DispatchToDDHandler (AbstractDDHandler handler)
        {
        handler.DDHandle (this);
        }
    public override IGeometry AsIGeometry {get { return this;}}
    /// <summary>Returns true if the sweep is capped.</summary>
    [return:MarshalAs(UnmanagedType.U1)]
    public virtual bool GetCapped ()
        {
        // The capped flag is read through the ruled sweep detail. When
        // that detail is unavailable the result is false.
        DgnRuledSweepDetail detail = TryGetDgnRuledSweepDetail ();
        if (null != detail)
            return detail.Capped;
        return false;
        }

    /// <summary>Set capped flag.</summary>
    [return:MarshalAs(UnmanagedType.U1)]
    public virtual unsafe bool SetCapped ([MarshalAs(UnmanagedType.U1)] bool capped)
        {
        // Always returns true, whatever the native call did.
        Module1.SolidPrimitive_SetCapped (this.Native, capped);
        return true;
        }

    [return:MarshalAs(UnmanagedType.U1)]
    public virtual bool ValidateConstruction ()
        {
        return true;
        }
    }
}
