/*
 * Holds static debug hooks that take points, polygons, segments, solid edges, faces or bodies
 * together with a color, plus calls to clear output and pick a dump model by name. Every public
 * method has an empty body, so none of these calls has any effect or returns anything. The private
 * model and level lookups return null, and the private element hook does nothing.
 */
using Bentley.Interop.MicroStationDGN;
using System.Collections.Generic;
using Bentley.Solids.Common;
using System.Runtime.InteropServices;
using Bentley.GeometryNET;

namespace Bentley.Building.Services.Geom
{
    public class Dump
    {
        public static void Points(IEnumerable<DPoint3d> rpt, int color)
        {
        }

        public static void PointsMs(IEnumerable<Point3d> rpt, int color)
        { 
        }
        /// <summary>
        /// The U1 attribute marshals the flag as a single byte only when the method is reached
        /// through interop; ordinary managed calls are unaffected.
        /// </summary>
        public static void PolyPoints(IEnumerable<DPoint3d[]> rrpt, int color, 
            [MarshalAs(UnmanagedType.U1)] bool oneColor)
        {
        }

        public static void Edge(Bentley.Solids.Common.IEdge edge, int color)
        {
        }
        public static void Face(Bentley.Solids.Common.IFace face, int color)
        {
        }
        public static void Faces( IEnumerable<IFace> faces, int color)
        {
        }
        public static void Body(IBody body, int color)
        {
        }
        public static void Bodies(IEnumerable<IBody> bodies, 
            int color, Bentley.Parasolid.UTL.Coloring coloring)
        {
        }
        public static void Bodies(IEnumerable<IBody> bodies)
        {
        }
        public static void Segments(IEnumerable<DSegment3d> rseg, int color, 
            [MarshalAs(UnmanagedType.U1)] bool oneColor)
        {
        }
        public static void Clean()
        {
        }
        public static void SetDumpModel(string name)
        {
        }
        private static void ToDumpModel(Element elem)
        {
        }
        /// <summary>
        /// Always returns null, so callers of this lookup get no model reference.
        /// </summary>
        private static ModelReference GetDebugDumpModel()
        {
            return null;
        }
        /// <summary>
        /// Always returns null, so no dump level is ever supplied.
        /// </summary>
        private static Level GetDebugDumpLevel()
        {
            return null;
        }
    }
}
