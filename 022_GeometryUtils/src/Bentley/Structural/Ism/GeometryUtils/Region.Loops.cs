using System;
using System.Collections.Generic;
using System.Text;

using Bentley.bentley_containers;
using Bentley.Geometry.Common;
using Bentley.Structural.Ism.ApiImp;
using static IsmGraphicsPointArrayNatives;
using GPoint = Bentley.Geometry.DPoint3d;

namespace Bentley.Structural.Ism.GeometryUtils
    {
    /// <summary>
    /// The region's loops in its graphics-point array, and the start index buffer that groups them into solids:
    /// for each solid, the first point index of its outer loop and of each hole, then the index after its last
    /// point (which is also the next solid's first). Arcs are stroked into line strings.
    /// </summary>
    public partial class Region
        {
        /// <summary>Chords per radian when arcs are stroked: 2 degrees a chord.</summary>
        const double StrokesPerRadian = 90.0 / Math.PI;

        public unsafe Region (ICurve outerBoundary, ICurve [] holes)
            {
            GraphicsPointArray* gpa;
            f* startIndices;
            CreateGpaData (outerBoundary, holes, &gpa, &startIndices);
            m_gpa = new IntPtr ((void*) gpa);
            m_startIndices = new IntPtr ((void*) startIndices);
            m_solidCount = CountSolids (startIndices);
            }

        /// <summary>A solid starts at the first entry and wherever an entry repeats the one before it.</summary>
        static unsafe int CountSolids (f* startIndices)
            {
            int count = (int) Countf (startIndices);
            int solids = count > 1 ? 1 : 0;
            for (int i = 1; i < count - 1; i++)
                {
                if (StartIndex (startIndices, i) == StartIndex (startIndices, i - 1))
                    solids++;
                }
            return solids;
            }

        static unsafe int StartIndex (f* startIndices, int i)
            {
            return *startIndices->v.At ((uint) i);
            }

        unsafe int SolidLoopArrayIndex (int solidIndex)
            {
            if (solidIndex < 0 || solidIndex >= m_solidCount)
                {
                throw new Exception ("SolidLoopArrayIndex called with solidIndex " + solidIndex + " of a region with " + m_solidCount + " solids");
                }
            f* startIndices = (f*) m_startIndices.ToPointer ();
            int solid = 0;
            int i = 0;
            while (solid < solidIndex)
                {
                i++;
                if (StartIndex (startIndices, i) == StartIndex (startIndices, i - 1))
                    solid++;
                }
            return i;
            }

        /// <summary>The loop as a closed line string.</summary>
        unsafe ICurve ParseLoop (int loopArrayIndex)
            {
            GraphicsPointArray* gpa = (GraphicsPointArray*) m_gpa.ToPointer ();
            f* startIndices = (f*) m_startIndices.ToPointer ();
            int first = StartIndex (startIndices, loopArrayIndex);
            int end = StartIndex (startIndices, loopArrayIndex + 1);
            LineString lineString = new LineString ();
            for (int i = first; i < end; i++)
                {
                GraphicsPoint* p = gpa->points.At ((uint) i);
                lineString.AddPoint (new GPoint (p->x, p->y, p->z));
                }
            GraphicsPoint* start = gpa->points.At ((uint) first);
            GraphicsPoint* last = gpa->points.At ((uint) (end - 1));
            if (start->x != last->x || start->y != last->y)
                {
                lineString.AddPoint (new GPoint (start->x, start->y, start->z));
                }
            return lineString;
            }

        unsafe f* DetermineStartLoopIndices (GraphicsPointArray* gpa)
            {
            f* startIndices = Newf ();
            ISMGraphicsPointArrayLoopStartIndices (gpa, startIndices);
            return startIndices;
            }

        unsafe void AddGpaData (GraphicsPointArray* gpa, ILineSegment segment)
            {
            Bentley.Geometry.DPoint3d start, end;
            segment.GetLineSegment (out start, out end);
            ISMGraphicsPointArrayAddPoint (gpa, start.x, start.y, start.z);
            ISMGraphicsPointArrayAddPoint (gpa, end.x, end.y, end.z);
            }

        unsafe void AddGpaData (GraphicsPointArray* gpa, ILineString lineString)
            {
            foreach (GPoint point in lineString.Points ())
                {
                ISMGraphicsPointArrayAddPoint (gpa, point.x, point.y, point.z);
                }
            }

        unsafe void AddGpaData (GraphicsPointArray* gpa, ICircularArc arc)
            {
            IPlacement placement;
            double radius;
            Bentley.Geometry.Angle start, sweep;
            arc.GetCircularArc (out placement, out radius, out start, out sweep);
            AddStrokes (gpa, arc, sweep.Radians);
            }

        unsafe void AddGpaData (GraphicsPointArray* gpa, IEllipticArc arc)
            {
            IPlacement placement;
            double radiusA, radiusB;
            Bentley.Geometry.Angle start, sweep;
            arc.GetEllipticArc (out placement, out radiusA, out radiusB, out start, out sweep);
            AddStrokes (gpa, arc, sweep.Radians);
            }

        unsafe void AddStrokes (GraphicsPointArray* gpa, IBoundedParametricCurve curve, double sweep)
            {
            int count = Math.Max (1, (int) Math.Ceiling (Math.Abs (sweep) * StrokesPerRadian));
            for (int i = 0; i <= count; i++)
                {
                GPoint point = curve.PointAtFraction ((double) i / count);
                ISMGraphicsPointArrayAddPoint (gpa, point.x, point.y, point.z);
                }
            }

        /// <summary>Loops as lists of points without a repeated closing point.</summary>
        unsafe List<double []> LoopPoints (int loopArrayIndex)
            {
            GraphicsPointArray* gpa = (GraphicsPointArray*) m_gpa.ToPointer ();
            f* startIndices = (f*) m_startIndices.ToPointer ();
            int first = StartIndex (startIndices, loopArrayIndex);
            int end = StartIndex (startIndices, loopArrayIndex + 1);
            List<double []> points = new List<double []> ();
            for (int i = first; i < end; i++)
                {
                GraphicsPoint* p = gpa->points.At ((uint) i);
                points.Add (new [] { p->x, p->y });
                }
            if (points.Count > 1 && points [0] [0] == points [points.Count - 1] [0] && points [0] [1] == points [points.Count - 1] [1])
                {
                points.RemoveAt (points.Count - 1);
                }
            return points;
            }

        /// <summary>Every loop of every solid: outer loops, then holes, as stored.</summary>
        List<List<double []>> AllLoops ()
            {
            List<List<double []>> loops = new List<List<double []>> ();
            for (int s = 0; s < m_solidCount; s++)
                {
                int index = SolidLoopArrayIndex (s);
                for (int h = 0, holes = HoleCount (s); h <= holes; h++)
                    {
                    loops.Add (LoopPoints (index + h));
                    }
                }
            return loops;
            }

        /// <summary>
        /// Outer loops count positive and holes negative, whatever their winding. An empty region gives zeros.
        /// </summary>
        public virtual void AreaAndCentroid (ref double area, ref double centroidX, ref double centroidY)
            {
            double a = 0.0, mx = 0.0, my = 0.0;
            for (int s = 0; s < m_solidCount; s++)
                {
                int index = SolidLoopArrayIndex (s);
                for (int h = 0, holes = HoleCount (s); h <= holes; h++)
                    {
                    List<double []> loop = LoopPoints (index + h);
                    double la = 0.0, lx = 0.0, ly = 0.0;
                    for (int i = 0; i < loop.Count; i++)
                        {
                        double [] p = loop [i];
                        double [] q = loop [(i + 1) % loop.Count];
                        double cross = p [0] * q [1] - q [0] * p [1];
                        la += cross / 2.0;
                        lx += (p [0] + q [0]) * cross / 6.0;
                        ly += (p [1] + q [1]) * cross / 6.0;
                        }
                    // moments follow the loop's winding; the sign makes the outer loop add and a hole take away
                    double sign = ((la >= 0) == (h == 0)) ? 1.0 : -1.0;
                    a += sign * la;
                    mx += sign * lx;
                    my += sign * ly;
                    }
                }
            area = a;
            centroidX = (a != 0.0) ? mx / a : 0.0;
            centroidY = (a != 0.0) ? my / a : 0.0;
            }

        /// <summary>
        /// Lines at the angle (radians from the x axis) through the region, spacing apart and placed at whole
        /// multiples of spacing from the origin, cut where they cross a loop; lines that only touch a corner are left out.
        /// </summary>
        public virtual List<ILineSegment> CrossHatchLines (double angleInRadians, double spacing)
            {
            if (spacing <= 0.0)
                {
                throw new Exception ("Invalid Region Operation - cross-hatch spacing must be positive.");
                }
            double cos = Math.Cos (angleInRadians);
            double sin = Math.Sin (angleInRadians);
            // each point in the frame of the lines: u along them, v across
            List<List<double []>> loops = new List<List<double []>> ();
            double minV = double.MaxValue, maxV = double.MinValue;
            foreach (List<double []> loop in AllLoops ())
                {
                List<double []> local = new List<double []> ();
                foreach (double [] p in loop)
                    {
                    double v = -p [0] * sin + p [1] * cos;
                    local.Add (new [] { p [0] * cos + p [1] * sin, v });
                    minV = Math.Min (minV, v);
                    maxV = Math.Max (maxV, v);
                    }
                loops.Add (local);
                }
            List<ILineSegment> lines = new List<ILineSegment> ();
            for (double k = Math.Ceiling (minV / spacing); k * spacing <= maxV; k++)
                {
                double v = k * spacing;
                List<double> crossings = new List<double> ();
                foreach (List<double []> loop in loops)
                    {
                    for (int i = 0; i < loop.Count; i++)
                        {
                        double [] p = loop [i];
                        double [] q = loop [(i + 1) % loop.Count];
                        if ((p [1] <= v) != (q [1] <= v))
                            {
                            crossings.Add (p [0] + (v - p [1]) * (q [0] - p [0]) / (q [1] - p [1]));
                            }
                        }
                    }
                crossings.Sort ();
                for (int i = 0; i + 1 < crossings.Count; i += 2)
                    {
                    double u0 = crossings [i], u1 = crossings [i + 1];
                    if (u1 - u0 <= 1.0e-12 * spacing)
                        {
                        // a line that only touches a loop's corner
                        continue;
                        }
                    lines.Add (new LineSegment (new GPoint (u0 * cos - v * sin, u0 * sin + v * cos, 0.0),
                                                new GPoint (u1 * cos - v * sin, u1 * sin + v * cos, 0.0)));
                    }
                }
            return lines;
            }

        /// <summary>The region's points, loop by loop, as "&lt;label&gt;" XML with one element a point.</summary>
        public virtual unsafe string ToXml (string label)
            {
            StringBuilder builder = new StringBuilder ();
            builder.Append ("<" + label + ">\n");
            foreach (List<double []> loop in AllLoops ())
                {
                builder.Append ("  <Loop>\n");
                fixed (byte* spaces = Encoding.ASCII.GetBytes ("    \0"), name = Encoding.ASCII.GetBytes ("Point\0"))
                    {
                    foreach (double [] p in loop)
                        {
                        Module1.AppendValueElement (builder, (sbyte*) spaces, (sbyte*) name, p [0], p [1], double.MaxValue);
                        }
                    }
                builder.Append ("  </Loop>\n");
                }
            builder.Append ("</" + label + ">\n");
            return builder.ToString ();
            }

        /// <summary>One character a point: "|" for a point that closes a loop, "." for any other.</summary>
        public virtual unsafe string GraphicPointMasks ()
            {
            GraphicsPointArray* gpa = (GraphicsPointArray*) m_gpa.ToPointer ();
            StringBuilder builder = new StringBuilder ();
            for (uint i = 0; i < gpa->points.Count; i++)
                {
                builder.Append (0 != (gpa->points.At (i)->mask & IsmGraphicsPointArrayNatives.MaskLoopBreak) ? '|' : '.');
                }
            return builder.ToString ();
            }
        }
    }
