/*
 * Imports a vertical profile from a curve chain, a line string or a single line. Each toItem
 * overload returns null for null input. Otherwise it makes an empty Valignment, attaches the
 * relation item and adds curve pieces.
 */
using System;
using System.Runtime.InteropServices;
using Bentley.Geometry.Common;
using relation;

namespace geometry.ieimport
{
    public sealed partial class Valignment : Val, IImportItem
    {
        [return: MarshalAs(UnmanagedType.U1)]
        public bool canImport()
        {
            // Import requires at least one curve piece.
            return this.isValid();
        }

        public void setNames(Names names)
        {
            this.Names = names;

            // Val passes a null feature name, so unless Names supplies one, Globals.createName
            // provides it.
            if (String.IsNullOrWhiteSpace(FeatureName))
                FeatureName = Globals.createName("Valignment");
        }

        public void setNotes(string notes)
        {
            this.Notes = notes;
        }

        public static ieimport.IImportItem toItem(CurveChain curveChain, relation.Item r)
        {
            if (curveChain == null) return null;

            Valignment res = new Valignment();
            res.RelationItem = r;

            // The tests run in this order: line segment, B-spline, circular arc, line string.
            // B-splines are read as parabolas, arcs as vertical arcs, and line strings are split
            // into one line per pair of neighbouring points.
            foreach (IPrimitiveCurve curve in curveChain.Curves())
            {
                LineSegment line = curve as LineSegment;
                if (line != null)
                {
                    res.addItem(CurveLine.toLine(line));
                    continue;
                }

                BsplineCurve parabola = curve as BsplineCurve;
                if (parabola != null)
                {
                    res.addItem((geometry.CurveParabola.toParabola(parabola)));
                    continue;
                }

                CircularArc arc = curve as CircularArc;
                if (arc != null)
                {
                    res.addItem(CurveArc.toVerArc(arc));
                    continue;
                }

                LineString str = curve as LineString;
                if (str != null)
                {
                    res.addSegments(str);
                    continue;
                }

                // Other primitives are logged and skipped, so the result may hold no pieces and
                // then fail canImport.
                icm.Log.Error(String.Format("Found unsupported an IPrimitiveCurve item [{0}]", curve.ToString()));
            }
            return res;
        }

        public static ieimport.IImportItem toItem(LineString str, relation.Item r)
        {
            if (str == null) return null;

            Valignment res = new Valignment();
            res.RelationItem = r;
            // A 3-point string gives 2 line pieces.
            res.addSegments(str);
            return res;
        }

        public static ieimport.IImportItem toItem(LineSegment line, relation.Item r)
        {
            if (line == null) return null;

            Valignment res = new Valignment();
            res.RelationItem = r;
            res.addItem(CurveLine.toLine(line));
            return res;
        }
    }
}
