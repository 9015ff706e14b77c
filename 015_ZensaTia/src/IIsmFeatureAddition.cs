/*
 * Extends IIsmFeature for COM clients with a nullable use kind, a settable feature material and
 * settable 3D volume geometry.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("95ED4472-2F0F-49DA-9FF2-EF70F8C0615F")] public interface IIsmFeatureAddition: IIsmFeature {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition GetInterface();
        INullableIsmFeatureAdditionUse Use { get; }
        IIsmFeatureMaterial Material { get; set; }
        IIsmVolume3D Geometry { get; set; }
        /// <summary>
        /// Takes the same pair of proportional and absolute tolerances as IIsmGeometric.Equals.
        /// </summary>
        bool CopyShadowId(double proportionalTolerance, double absoluteTolerance);
    }
}
