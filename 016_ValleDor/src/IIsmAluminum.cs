using System;
using System.Runtime.InteropServices;

namespace ValleDor
{
    /// <summary>
    ///     Interface for Aluminum material definitions. Intended for use with feature definitions.
    /// </summary>
    [Guid("56A10FCA-7D5D-487B-A9C7-0A29D1E39D25")]
    public interface IIsmAluminum
    : IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial, IIsmPipingMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        //
        // Summary:
        //     Returns an interface pointer to the actual managed object.
        //
        //
        // Returns:
        //     An object clients can use to access a managed object.
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmAluminum GetInterface();
    }
}
