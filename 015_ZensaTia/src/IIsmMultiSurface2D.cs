/*
 * Declares a 2D multi-surface shape, which adds only the COM-hidden GetInterface accessor to the
 * inherited 2D shape and geometry interfaces.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("E2F00B29-4F1B-426D-AD95-18088652A717")]
    public interface IIsmMultiSurface2D : IIsmShape2D, IIsmGeometric2D, IIsmGeometric
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmMultiSurface2D GetInterface();
    }
}
