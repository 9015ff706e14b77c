/*
 * Parallel rebar whose bar positions are given explicitly as a settable list of 2D points.
 * GetInterface exposes the wrapped library object and is not COM-visible.
 */
namespace ValleDor
{
    using CalteRio;
    using System;
    using System.Runtime.InteropServices;

    [Guid("E4478FD2-0526-4CD9-B2BB-BF7EB89BAA52")]
    public interface IIsmCustomParallelRebar : IIsmParallelRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCustomParallelRebar GetInterface();
        IList_IIsmPoint2D_ BarPositions { get; set; }
    }
}
