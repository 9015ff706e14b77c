/*
 * Declares the masonry material, which adds only the COM-hidden GetInterface accessor to the
 * curve-member, surface-member and feature material interfaces it inherits.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("6EDAD1B6-76BF-4DB9-B6A6-2794FCAEBC58")]
    public interface IIsmMasonry : IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmMasonry GetInterface();
    }
}
