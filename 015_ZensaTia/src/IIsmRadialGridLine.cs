/*
 * COM-facing contract for one radial grid line: its angle, owning grid and 3D line segment, and
 * its radius limits.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("FBDFC865-C845-47CF-8127-E83757F76359")]
    public interface IIsmRadialGridLine : ZensaTia.IIsmGridLine
    {

        WellaNor.INullableDouble Angle {get;}

        ZensaTia.IIsmRadialGrid Grid {get;}

        /// <summary>
        /// The Effective radius limits form a separate pair beside the stored MinimumRadius and
        /// MaximumRadius.
        /// </summary>
        WellaNor.INullableDouble EffectiveMaximumRadius {get;}

        WellaNor.INullableDouble EffectiveMinimumRadius {get;}

        ZensaTia.IIsmLineSegment3D Line {get;}

        WellaNor.INullableDouble MaximumRadius {get;}

        WellaNor.INullableDouble MinimumRadius {get;}

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine GetInterface();

        bool CopyShadowId(double tolerance);
    }
}
