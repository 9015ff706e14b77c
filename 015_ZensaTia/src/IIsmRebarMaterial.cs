/*
 * COM-facing contract for a rebar material, covering area, diameter, yield stress, coating,
 * surface and detailing code, plus the bars that use it. Every property is read-only.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("705DFA4F-57B4-472C-BE51-125481D72AD5")]
    public interface IIsmRebarMaterial : ZensaTia.IIsmObject
    {
        WellaNor.INullableDouble Area {get;}

        WellaNor.INullableDouble Diameter {get;}

        WellaNor.INullableDouble YieldStress {get;}

        ZensaTia.INullableIsmRebarCoating Coating {get;}

        ZensaTia.INullableIsmRebarSurface Surface {get;}

        ZensaTia.IList_IIsmRebar_ UsedByBars {get;}

        ZensaTia.INullableIsmRebarDetailingCode DetailingCode {get;}

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial GetInterface();

        /// <summary>
        /// Takes one tolerance for each numeric value above: area, diameter and stress.
        /// </summary>
        bool CopyShadowId(double areaTolerance, double diameterTolerance, double stressTolerance);
    }
}
