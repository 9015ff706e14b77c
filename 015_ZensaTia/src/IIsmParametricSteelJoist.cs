/*
 * Declares a parametric steel joist with two getters that each return a bool plus out values.
 * GetParallelChord yields depth and bearing, and GetSjiGirderParallelChord adds spaces, a point
 * load and an IsmLimitState load kind.
 */
using System;
using System.Runtime.InteropServices;
using WellaNor;

namespace ZensaTia
{
    [Guid("580F3C9B-A42A-4766-874D-259F51D29219")]
    public interface IIsmParametricSteelJoist : IIsmSteelJoist, IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelJoist GetInterface();
        bool GetParallelChord(out double depth, out IsmSteelJoistBearing bearing);
        bool GetSjiGirderParallelChord(out double depth, out int spaces, out double pointLoad, out IsmLimitState loadKind, out IsmSteelJoistBearing bearing);
    }
}
