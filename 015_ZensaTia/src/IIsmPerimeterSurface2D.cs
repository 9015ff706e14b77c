/*
 * COM-facing contract for a 2D perimeter surface that narrows GetInterface to the matching Api_5_0
 * type.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("885AC6A7-534D-4C7E-8301-B4A0F6FE49AC")]
    public interface IIsmPerimeterSurface2D : ZensaTia.IIsmSurface2D
    {
        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmPerimeterSurface2D GetInterface();

    }
}
