/*
 * A constant section whose cross-section is a settable 2D shape. GetInterface returns the wrapped
 * library interface and is not COM-visible.
 */
namespace ValleDor
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("87A1041E-A517-4506-A561-AFA070348974")]
    public interface IIsmCustomSection : IIsmConstantSection, IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCustomSection GetInterface();
        IIsmShape2D Shape { get; set; }
    }
}
