/*
 * Declares the base material contract: three read-only boolean flags named for the curve-member,
 * surface-member and feature material roles, a COM-hidden accessor, and a bool-returning
 * CopyShadowIdByName.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("60749DCA-EE00-4841-A54D-2937964C70BC")]
    public interface IIsmMaterial : IIsmObject, IIsmPropertyHolder
    {
        bool IsCurveMemberMaterial { get; }
        bool IsSurfaceMemberMaterial { get; }
        bool IsFeatureMaterial { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmMaterial GetInterface();
        bool CopyShadowIdByName();
    }
}
