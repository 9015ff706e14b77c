/*
 * COM-facing contract for a radial grid made of radial and circular grid lines, each offered as a
 * plain list and an InOrder list, plus angle and radius limits. New lines are added by id through
 * AddRadialGridLine and AddCircularGridLine.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("2D10ACD2-1B07-4C13-9643-BEDCCA22ADC4")]
    public interface IIsmRadialGrid : ZensaTia.IIsmGrid
    {

        ZensaTia.IList_IIsmCircularGridLine_ CircularGridLines {get;}

        ZensaTia.IList_IIsmCircularGridLine_ CircularGridLinesInOrder {get;}

        WellaNor.INullableDouble MaximumAngle {get;}

        WellaNor.INullableDouble MaximumRadius {get;}

        WellaNor.INullableDouble MinimumAngle {get;}

        WellaNor.INullableDouble MinimumRadius {get;}

        ZensaTia.IList_IIsmRadialGridLine_ RadialGridLines {get;}

        ZensaTia.IList_IIsmRadialGridLine_ RadialGridLinesInOrder {get;}

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmRadialGrid GetInterface();

        /// <summary>
        /// Takes separate angle and radius tolerances.
        /// </summary>
        bool CopyGridLineShadowIds(double angleTolerance, double radiusTolerance);

        ZensaTia.IIsmRadialGridLine AddRadialGridLine(string id);

        ZensaTia.IIsmCircularGridLine AddCircularGridLine(string id);
    }
}
