/*
 * A feature with a settable 3D volume Location and an IIsmFeatureMaterial, plus a read-only
 * INullable Use. GetInterface is not COM-visible.
 */
namespace ValleDor
{
    using CalteRio;
    using System;
    using System.Runtime.InteropServices;

    [Guid("B0C78A4B-1A4B-42BA-95A6-43799928A090")]
    public interface IIsmFeatureAddition : IIsmFeature, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmFeatureAddition GetInterface();
        /// <summary>
        /// Takes both a proportional and an absolute tolerance, unlike the single-tolerance
        /// CopyShadowId on curve members.
        /// </summary>
        bool CopyShadowId(double proportionalTolerance, double absoluteTolerance);
        IIsmFeatureMaterial Material { get; set; }
        IIsmVolume3D Location { get; set; }
        INullableIsmFeatureAdditionUse Use { get; }
    }
}
