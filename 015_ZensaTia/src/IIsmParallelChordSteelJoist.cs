/*
 * Declares a parallel-chord steel joist with a read-only Depth and Bearing, and a shadow id copy
 * that takes a single depth tolerance instead of the three tolerances that parametric sections
 * use.
 */
using System;
using System.Runtime.InteropServices;
using WellaNor;

namespace ZensaTia
{
    [Guid("FEF6C207-65F4-4FAE-B906-4D8E417249D9")]
    public interface IIsmParallelChordSteelJoist : IIsmParametricSteelJoist, IIsmSteelJoist, IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        WellaNor.INullableDouble Depth { get; }
        INullableIsmSteelJoistBearing Bearing { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist GetInterface();
        bool CopyShadowId(double depthTolerance);
    }
}
