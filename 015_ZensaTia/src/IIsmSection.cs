/*
 * COM-facing base contract for a section that lists the curve members using it and reports whether
 * it includes a material.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("FF9A7508-D0C6-42A9-9587-D426E3364B69")]
    public interface IIsmSection : ZensaTia.IIsmObject
    {
        ZensaTia.IList_IIsmCurveMember_ UsedByCurveMembers { get; }

        bool IncludesMaterial { get; }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmSection GetInterface();
    }
}
