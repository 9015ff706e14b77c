/*
 * Serves as the COM-facing root of the geometry types; its Equals compares against another
 * geometry within both a proportional and an absolute tolerance.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("37A2ED66-31B4-4E7D-9226-0B6DC0A1F913")] public interface IIsmGeometric {
        [ComVisible(false)] Bentley.Structural.Ism.Api_5_0.IIsmGeometric GetInterface();
        bool Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance);
    }
}
