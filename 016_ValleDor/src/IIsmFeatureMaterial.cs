/*
 * Material for feature additions. UsedByFeatures lists only IIsmFeatureAddition objects, since
 * subtractions carry no material. GetInterface is not COM-visible.
 */
namespace ValleDor
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("1601F936-0CF1-402D-A5EA-8D3181946D05")]
    public interface IIsmFeatureMaterial : IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmFeatureMaterial GetInterface();
        IList_IIsmFeatureAddition_ UsedByFeatures { get; }
    }
}
