// Stands in for the plant host's component helper (Bentley.Building.Mechanical.Components.ComponentHelper) that the
// plant modeller API (012) calls: conversions between the host's native points and transforms (stubs/BentleyGeom's
// layout: x, y, z doubles; a 3x4 row-major matrix) and the managed geometry, and the switch that defers level-table
// rewrites. The location of a port, which the host computes from the component's geometry, is kept on the port.
using System;

namespace Bentley.Building.Mechanical.Components
{
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    using DTransform3d = Bentley.GeometryNET.DTransform3d;

    public partial class ComponentHelper
    {
        static readonly ComponentHelper s_instance = new ComponentHelper();

        public static ComponentHelper Instance { get { return s_instance; } }

        /// <summary>True while level-table rewrites are deferred.</summary>
        public bool DeferLevelRewrite { get; set; }

        public unsafe DPoint3d ConvertToManagedPoint3d(IntPtr point)
        {
            double* p = (double*)point;
            return null == p ? new DPoint3d(0, 0, 0) : new DPoint3d(p[0], p[1], p[2]);
        }

        public unsafe void ConvertToNativeTransform(IntPtr transform, DTransform3d managed)
        {
            double* t = (double*)transform;
            if (null == t)
                return;
            DPoint3d o = managed.Translation;
            double[] form = { managed.RowX.X, managed.RowX.Y, managed.RowX.Z, o.X, managed.RowY.X, managed.RowY.Y, managed.RowY.Z, o.Y, managed.RowZ.X, managed.RowZ.Y, managed.RowZ.Z, o.Z };
            for (int i = 0; i < 12; i++)
                t[i] = form[i];
        }

        public unsafe DTransform3d ConvertFromNativeTransform(IntPtr transform)
        {
            double* t = (double*)transform;
            return new DTransform3d(t[0], t[1], t[2], t[3], t[4], t[5], t[6], t[7], t[8], t[9], t[10], t[11]);
        }
    }

    public partial class Port
    {
        /// <summary>Where the port is, as the host placed it.</summary>
        public DPoint3d Location;
    }
}

namespace Bentley.Building.Mechanical.Components
{
    /// <summary>The host's disciplines of a component end (the design-file discipline codes).</summary>
    public enum BMechDiscipline : ushort { BMdDgnCmStd = 0, BMdDgnCeTube = 1, BMdDgnCeTray = 2 }
}
