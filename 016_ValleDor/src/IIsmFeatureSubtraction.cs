/*
 * A feature whose settable Location is a 3D space rather than a volume, with a read-only INullable
 * Use. Its CopyShadowId takes proportional and absolute tolerances like the addition's.
 */
namespace ValleDor
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("81ED75D3-265E-42B9-A202-DC46A4329FD7")]
    public interface IIsmFeatureSubtraction : IIsmFeature, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmFeatureSubtraction GetInterface();
        bool CopyShadowId(double proportionalTolerance, double absoluteTolerance);
        IIsmSpace3D Location { get; set; }
        INullableIsmFeatureSubtractionUse Use { get; }
    }
}
