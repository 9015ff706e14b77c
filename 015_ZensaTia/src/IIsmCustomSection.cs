/*
 * Describes, for COM clients, a constant section whose cross-section is an arbitrary settable 2D
 * shape.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("756E1352-1F23-4E5D-A87E-6627682AFCD3")] public interface IIsmCustomSection: IIsmConstantSection {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmCustomSection GetInterface();
        IIsmShape2D Shape { get; set; }
    }
}
