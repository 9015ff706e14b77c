/*
 * Enumerates 3D surface kinds Plane, Cylinder and EllipticalCylinder at 10, 20 and 30.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("B0B2555C-4A6C-49B0-B052-7F0BE124C971")]
    public enum IsmSurface3DType
    {
        Unset = 0,
        Plane = 10,
        Cylinder = 20,
        EllipticalCylinder = 30
    }
}
