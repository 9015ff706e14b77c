/*
 * Bridges to native code and converts point types. MSParasolid uses P/Invoke into ustation.dll to
 * start the solid kernel and to ask whether it is initialized. Convert copies X, Y and Z field by
 * field between DPoint3d and the interop Point3d, for single points or whole sequences.
 */
using Bentley.GeometryNET;
using Bentley.Interop.MicroStationDGN;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Bentley.Common.Convert
{
    public struct MSParasolid
    {
        [DllImport("ustation.dll")]
        private static extern int mdlSolid_startKernel();

        /// <summary>
        /// The native bool is read as one byte.
        /// </summary>
        [DllImport("ustation.dll")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool mdlSolid_isKernelInitialized();

        public static int StartModeller()
        {
            return mdlSolid_startKernel();
        }

        /// <summary>
        /// Returns the native flag as a one-byte bool to any native caller.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsModellerStarted()
        {
            return mdlSolid_isKernelInitialized();
        }
    }
}

namespace Bentley.Building.Services.Geom
{
    public class Convert
    {
        public static Point3d Point(ref DPoint3d pt)
        {
            Point3d mspt = new Point3d();
            Point(ref mspt, ref pt);
            return mspt;
        }
        public static DPoint3d Point(ref Point3d mspt)
        {
            DPoint3d dpt = new DPoint3d(mspt.X, mspt.Y, mspt.Z);
            return dpt;
        }
        public static void Point(ref Point3d mspt, ref DPoint3d dpt)
        {
            DPoint3d pt = dpt;
            mspt.X = pt.X;
            mspt.Y = pt.Y;
            mspt.Z = pt.Z;
        }
        public static void Point(ref DPoint3d dpt, ref Point3d mspt)
        {
            dpt.X = mspt.X;
            dpt.Y = mspt.Y;
            dpt.Z = mspt.Z;
        }

        /// <summary>
        /// Z is dropped and set to 0, so (3, 4, 7) becomes (3, 4, 0).
        /// </summary>
        public static DPoint3d PointXY(ref Point3d mspt)
        {
            DPoint3d dpt = new DPoint3d(mspt.X, mspt.Y, 0);
            return dpt;
        }
        public static Point3d[] Points(IEnumerable<DPoint3d> rpt)
        {
            // Count() enumerates the sequence once to size the array and foreach enumerates it
            // again, so both passes must yield the same points; three points give an array of
            // length 3 filled at n = 0, 1, 2.
            Point3d[] ppts = new Point3d[rpt.Count()];
            int n = 0;
            foreach (DPoint3d r in rpt)
            {
                DPoint3d p = r;
                // Passing the array element by ref writes the converted point straight into the
                // array.
                Point(ref ppts[n++], ref p);
            }
            return ppts;
        }
        public static DPoint3d[] Points(IEnumerable<Point3d> rpt)
        {
            DPoint3d[] ppts = new DPoint3d[rpt.Count()];
            int n = 0;
            foreach (Point3d r in rpt)
            {
                Point3d p = r;
                Point(ref ppts[n++], ref p);
            }
            return ppts;
        }

    }

}
