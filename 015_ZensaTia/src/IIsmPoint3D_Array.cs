/*
 * COM-facing indexed array of 3D points, whose GetInterface returns the underlying Api_5_0
 * IIsmPoint3D array.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("C3213064-A491-44D7-AAD9-FEF94348D01F")]
    public interface IIsmPoint3D_Array
    {
        ZensaTia.IIsmPoint3D this[int Index] { get; set; }
        int Length { get; }

        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D[] GetInterface();
    }
}
