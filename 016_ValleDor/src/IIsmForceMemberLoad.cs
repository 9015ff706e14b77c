/*
 * Base contract for force member loads. It adds a single-tolerance CopyShadowId and a read-only
 * INullableBool UseProjectedScale, and IIsmCurveForceMemberLoad extends it.
 */
namespace ValleDor
{
    using CalteRio;
    using System;
    using System.Runtime.InteropServices;

    [Guid("1C73A0D5-9A1C-4F83-8F55-8348975A94BE")]
    public interface IIsmForceMemberLoad : IIsmMemberLoad, IIsmLoad, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmForceMemberLoad GetInterface();
        bool CopyShadowId(double tolerance);
        INullableBool UseProjectedScale { get; }
    }
}
