/*
 * COM-facing contract for a 3D plane given by an origin point and a normal vector, both as
 * IIsmPoint3D.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("2A10F9CE-D59B-4372-803F-BDF316D2E2FB")]
    public interface IIsmPlane3D : ZensaTia.IIsmSurface3D
    {
        ZensaTia.IIsmPoint3D OriginPoint { get; }
        ZensaTia.IIsmPoint3D NormalVector { get; }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmPlane3D GetInterface();

    }
}
