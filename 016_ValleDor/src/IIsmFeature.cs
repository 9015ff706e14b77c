/*
 * Base contract for features attached to a spanning member, exposing the owning Member and an
 * INullableInt Priority. IIsmFeatureAddition and IIsmFeatureSubtraction extend it.
 */
namespace ValleDor
{
    using CalteRio;
    using System;
    using System.Runtime.InteropServices;

    [Guid("3B0CD143-1577-4A00-99DD-312106DCA3CE")]
    public interface IIsmFeature : IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmFeature GetInterface();
        INullableInt Priority { get; }
        IIsmSpanningMember Member { get; }
    }
}
