/*
 * Extends IIsmFeature for COM clients with a nullable use kind and settable geometry that is an
 * IIsmSpace3D, where IIsmFeatureAddition uses an IIsmVolume3D.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("9FB94A5A-E317-4A6D-8F69-D5CDBBEC55DA")] public interface IIsmFeatureSubtraction: IIsmFeature {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmFeatureSubtraction GetInterface();
        INullableIsmFeatureSubtractionUse Use { get; }
        IIsmSpace3D Geometry { get; set; }
        bool CopyShadowId(double proportionalTolerance, double absoluteTolerance);
    }
}
