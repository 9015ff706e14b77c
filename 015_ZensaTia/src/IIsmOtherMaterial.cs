/*
 * Declares a general material kind that, like IIsmMasonry, adds only the COM-hidden GetInterface
 * accessor to the curve-member, surface-member and feature material interfaces.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("CCDEA1FE-F1A0-43A7-994D-D2CA5E494349")]
    public interface IIsmOtherMaterial : IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmOtherMaterial GetInterface();
    }
}
