/*
 * Runs polygon booleans on planar loops lying in any 3D plane. Each wrapper first maps the input
 * onto the XY plane with VUimp.TransformToFirstPlane. It then calls the matching XY routine
 * (IntersectXY, UniteXY, ClassifyXY or ReformationXY) and maps the results back with
 * Poly_.PolyTransform, so this in-then-out order must be kept. The single-shape helpers wrap one
 * polygon in a list and reuse the list-based routines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.GeometryNET;
using Bentley.Interop.MicroStationDGN;

namespace Bentley.Building.Services.Geom
{
    public partial class PolygonBoolean
    {
        /// <summary>
        /// Chooses how ReformationXY rebuilds faces; here Convex is used by RemoveBridges,
        /// SeparateLoops by RemoveBridgesGetHoles and Triangulate by TriangulateXY.
        /// </summary>
        public enum FaceMode
        {
            Bridged,
            SeparateLoops,
            Convex,
            Triangulate
        }

        // IntersectXY, intersect a collection of polys with a single poly
        public static List<DPoint3d[]> IntersectXY(IEnumerable<DPoint3d[]> lstPolyA, DPoint3d[] PolyB)
        {
            // A one-element list lets the list-against-list overload do the work.
            List<DPoint3d[]> lst = new List<DPoint3d[]>(1);
            lst.Add(PolyB);
            return IntersectXY(lstPolyA, lst);
        }
        public static List<DPoint3d[]> Intersect(DPoint3d[] polyA, DPoint3d[] polyB)
        {
            DTransform3d dT = new DTransform3d();
            // The two-polygon overloads reuse one transform both for the mapping call and for
            // mapping results back.
            VUimp.TransformToFirstPlane(polyA, polyB, ref dT, true);
            List<DPoint3d[]> lIntersect = IntersectXY(polyA, polyB);
            Poly_.PolyTransform(lIntersect, ref dT);
            return lIntersect;
        }
        public static List<DPoint3d[]> Unite(IEnumerable<DPoint3d[]> lstPolygons)
        {
            DTransform3d itemp, tempT;
            tempT = new DTransform3d();
            itemp = new DTransform3d();
            // The list overloads fill two transforms; the second one is applied to the results.
            VUimp.TransformToFirstPlane(lstPolygons, ref itemp, ref tempT, false);
            List<DPoint3d[]> lUnion = UniteXY(lstPolygons);
            Poly_.PolyTransform(lUnion, ref tempT);
            return lUnion;
        }
        public static List<DPoint3d[]> Unite(DPoint3d[] polyA, DPoint3d[] polyB)
        {
            DTransform3d itemp = new DTransform3d();
            // Scale(1) sets the transform to identity before the mapping call fills it.
            itemp = Bentley.GeometryNET.DTransform3d.Scale(1);
            VUimp.TransformToFirstPlane(polyA, polyB, ref itemp, true);
            List<DPoint3d[]> lUnion = UniteXY(polyA, polyB);
            Poly_.PolyTransform(lUnion, ref itemp);
            return lUnion;
        }

        public static void Classify(IEnumerable<DPoint3d[]> lstPolyA, IEnumerable<DPoint3d[]> lstPolyB,
                                                  IList<DPoint3d[]> lstAandB, IList<DPoint3d[]> lstAorB,
                                                  IList<DPoint3d[]> lstAdiffB, IList<DPoint3d[]> lstBdiffA)
        {
            // Map to XY plane
            DTransform3d iT, iTemp;
            iTemp = new DTransform3d();
            iT = new DTransform3d();
            VUimp.TransformToFirstPlane(lstPolyA, ref iT, ref iTemp, false);
            // B is mapped with the same transform as A so both sets share the XY frame.
            Poly_.PolyTransform(lstPolyB, ref iT);

            // Any B loop with negative signed XY area is reversed, so every B loop reaches
            // ClassifyXY with positive orientation.
            foreach (DPoint3d[] dA in lstPolyB)
                if (Poly_.AreaXY(dA) < 0)
                    Poly_.Reverse(dA);

            ClassifyXY(lstPolyA, lstPolyB, lstAandB, lstAorB, lstAdiffB, lstBdiffA);

            // All four output lists are mapped back, including any that stay empty.
            Poly_.PolyTransform(lstAandB, ref iTemp);
            Poly_.PolyTransform(lstAorB, ref iTemp);
            Poly_.PolyTransform(lstAdiffB, ref iTemp);
            Poly_.PolyTransform(lstBdiffA, ref iTemp);
        }

        public static void Classify(DPoint3d[] polyA, DPoint3d[] polyB,
                                                    IList<DPoint3d[]> lstAandB, IList<DPoint3d[]> lstAorB,
                                                    IList<DPoint3d[]> lstAdiffB, IList<DPoint3d[]> lstBdiffA)
        {
            // Map to XY plane
            DTransform3d iT = new DTransform3d();
            VUimp.TransformToFirstPlane(polyA, polyB, ref iT, true);
            ClassifyXY(polyA, polyB, lstAandB, lstAorB, lstAdiffB, lstBdiffA);
            Poly_.PolyTransform(lstAandB, ref iT);
            Poly_.PolyTransform(lstAorB, ref iT);
            Poly_.PolyTransform(lstAdiffB, ref iT);
            Poly_.PolyTransform(lstBdiffA, ref iT);
        }
        public static List<DPoint3d[]> Reformation(IEnumerable<DPoint3d[]> lstPolygons, FaceMode faceMode)
        {
            // Passes null, so no hole loops are collected.
            return Reformation(lstPolygons, faceMode, null);
        }
        public static List<DPoint3d[]> Reformation(IEnumerable<DPoint3d[]> lstPolygons, FaceMode faceMode,
                                                      IList<DPoint3d[]> lstHoles)
        {
            DTransform3d iT, iTemp;
            iTemp = new DTransform3d();
            iT = new DTransform3d();
            VUimp.TransformToFirstPlane(lstPolygons, ref iT, ref iTemp, false);
            List<DPoint3d[]> lstRefine = ReformationXY(lstPolygons, faceMode, lstHoles);
            Poly_.PolyTransform(lstRefine, ref iTemp); // Return to original
            Poly_.PolyTransform(lstHoles, ref iTemp);

            return lstRefine;
        }
        public static List<DPoint3d[]> RemoveBridges(DPoint3d[] shape)
        {
            List<DPoint3d[]> lst = new List<DPoint3d[]>();
            lst.Add(shape);
            // Only shapes with bridge edges are rebuilt as convex pieces; any other shape comes
            // back unchanged as the only list entry.
            if (Poly_.HasBridgeEdges(shape))
                return Reformation(lst, FaceMode.Convex);
            return lst; // As it was
        }
        // Kinda similar but not really
        public static DPoint3d[] RemoveBridgesGetHoles(DPoint3d[] shape, IList<DPoint3d[]> lstHoles)
        {
            if (!Poly_.HasBridgeEdges(shape))
                return shape;

            List<DPoint3d[]> lst = new List<DPoint3d[]>();
            lst.Add(shape);
            // SeparateLoops splits the bridged shape; the first result is returned as the outer
            // loop and the holes go to lstHoles.
            lst = Reformation(lst, FaceMode.SeparateLoops, lstHoles);
            if (lst.Count > 0)
                return lst[0];
            // An empty array is returned when reformation yields no loops.
            return new DPoint3d[0];    // No extent :: :/
        }
        /// <summary>
        /// Works directly in XY with no plane mapping and no hole list.
        /// </summary>
        public static List<DPoint3d[]> TriangulateXY(DPoint3d[] shape)
        {
            List<DPoint3d[]> lst = new List<DPoint3d[]>();
            lst.Add(shape);
            return ReformationXY(lst, FaceMode.Triangulate, null);
        }
    }
}
