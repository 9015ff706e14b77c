/*
 * COM-facing contract for the axes at a rebar hook: a bar direction, hook directions at 0 and 90
 * degrees, and HookDirection for a given angle.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("235A6A8B-7849-49F3-9D1B-CACE5D08320F")]
    public interface IIsmRebarHookAxes
    {
        ZensaTia.IIsmPoint3D BarDirection {get;}

        ZensaTia.IIsmPoint3D HookDirection_0Degrees {get;}
        ZensaTia.IIsmPoint3D HookDirection_90Degrees {get;}

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmRebarHookAxes GetInterface();

        ZensaTia.IIsmPoint3D HookDirection(double angle);
    }
}
