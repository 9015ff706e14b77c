/*
 * Enumerates 3D space constructions: half plane and solid extrusion, then Space operations from
 * 300 to 600 with no 500, and Volume operations from 700 to 1000.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("CBF5045C-D0F4-4796-B595-905BCD4A438D")]
    public enum IsmSpace3DType
    {
        Unset = 0,
        HalfPlaneSpace = 100,
        SolidExtrusion = 200,
        SpaceDifference = 300,
        SpaceIntersection = 400,
        SpaceUnion = 600,
        VolumeDifference = 700,
        VolumeExtrusion = 800,
        VolumeIntersection = 900,
        VolumeUnion = 1000
    }
}
