/*
 * COM-facing indexed array of 2D points, whose GetInterface returns the underlying Api_5_0
 * IIsmPoint2D array.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("7E9A858A-C6B2-4B32-8DC0-24D695D386F6")]
    public interface IIsmPoint2D_Array
    {
        ZensaTia.IIsmPoint2D this[int Index] { get; set; }
        int Length { get; }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPoint2D[] GetInterface();
    }
}
