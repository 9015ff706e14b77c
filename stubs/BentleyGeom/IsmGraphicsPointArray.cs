// Stands in for the native geometry core's graphics-point arrays (GraphicsPointArray), the ISM's native region
// routines over them (ISMGraphicsPointArray*) and the native int arrays (f, Newf/Freef/Countf) that hold a
// region's loop start indices. A loop is a run of points closed off by a point carrying the break mask; the
// boolean and offset work is handed to Clipper2.
using System;
using System.Collections.Generic;
using Bentley;
using Bentley.bentley_containers;
using Clipper2Lib;

namespace Bentley
    {
    public partial struct GraphicsPoint
        {
        public double x, y, z;
        public int mask;
        }

    public struct GraphicsPointArray
        {
        public BVector<GraphicsPoint> points;
        }
    }

namespace Bentley.bentley_containers
    {
    /// <summary>Native array of ints.</summary>
    public struct f
        {
        public BVector<int> v;
        }
    }

public static unsafe class IsmGraphicsPointArrayNatives
    {
    /// <summary>Mask on the last point of a loop.</summary>
    public const int MaskLoopBreak = 0x1;

    // Clipper's rounding: coordinates keep 8 decimals.
    const int Precision = 8;

    public static GraphicsPointArray* ISMGraphicsPointArrayNew ()
        {
        return NativeHeap.Alloc<GraphicsPointArray> ();
        }

    public static void ISMGraphicsPointArrayFree (GraphicsPointArray* gpa)
        {
        if (null == gpa)
            return;
        if (null != gpa->points.data)
            System.Runtime.InteropServices.Marshal.FreeHGlobal ((IntPtr)gpa->points.data);
        System.Runtime.InteropServices.Marshal.FreeHGlobal ((IntPtr)gpa);
        }

    public static f* Newf ()
        {
        return NativeHeap.Alloc<f> ();
        }

    public static void Freef (f* a)
        {
        if (null == a)
            return;
        if (null != a->v.data)
            System.Runtime.InteropServices.Marshal.FreeHGlobal ((IntPtr)a->v.data);
        System.Runtime.InteropServices.Marshal.FreeHGlobal ((IntPtr)a);
        }

    public static uint Countf (f* a)
        {
        return a->v.Count;
        }

    /// <summary>Appends a point to the open loop; a repeat of the loop's last point is dropped.</summary>
    public static void ISMGraphicsPointArrayAddPoint (GraphicsPointArray* gpa, double x, double y, double z)
        {
        uint n = gpa->points.Count;
        if (n > 0)
            {
            GraphicsPoint* last = gpa->points.At (n - 1);
            if (0 == (last->mask & MaskLoopBreak) && last->x == x && last->y == y && last->z == z)
                return;
            }
        gpa->points.Add (new GraphicsPoint { x = x, y = y, z = z });
        }

    /// <summary>Closes the open loop, so the next point begins a new one.</summary>
    public static void ISMGraphicsPointArrayMarkLoopBegin (GraphicsPointArray* gpa)
        {
        uint n = gpa->points.Count;
        if (n > 0)
            gpa->points.At (n - 1)->mask |= MaskLoopBreak;
        }

    /// <summary>
    /// Fills startIndices, solid by solid, with the first point index of each loop of the solid and then the index
    /// after the solid's last point. The first loop begins a solid, and so does every later counter-clockwise loop;
    /// a clockwise loop is a hole of the solid before it. A solid's end equals the next solid's start.
    /// </summary>
    public static void ISMGraphicsPointArrayLoopStartIndices (GraphicsPointArray* gpa, f* startIndices)
        {
        startIndices->v.Clear ();
        List<int[]> loops = Loops (gpa);
        for (int i = 0; i < loops.Count; i++)
            {
            if (i > 0 && SignedArea (gpa, loops[i]) > 0)
                startIndices->v.Add (loops[i][0]);
            startIndices->v.Add (loops[i][0]);
            }
        if (loops.Count > 0)
            startIndices->v.Add (loops[loops.Count - 1][1]);
        }

    public static int ISMGraphicsPointArraySolidCount (GraphicsPointArray* gpa)
        {
        List<int[]> loops = Loops (gpa);
        int count = 0;
        for (int i = 0; i < loops.Count; i++)
            if (0 == i || SignedArea (gpa, loops[i]) > 0)
                count++;
        return count;
        }

    public static bool ISMGraphicsPointArrayUnion (GraphicsPointArray* result, f* startIndices, GraphicsPointArray* op1, GraphicsPointArray* op2)
        {
        return Boolean (ClipType.Union, result, startIndices, op1, op2);
        }

    public static bool ISMGraphicsPointArrayIntersection (GraphicsPointArray* result, f* startIndices, GraphicsPointArray* op1, GraphicsPointArray* op2)
        {
        return Boolean (ClipType.Intersection, result, startIndices, op1, op2);
        }

    public static bool ISMGraphicsPointArraySubtraction (GraphicsPointArray* result, f* startIndices, GraphicsPointArray* op1, GraphicsPointArray* op2)
        {
        return Boolean (ClipType.Difference, result, startIndices, op1, op2);
        }

    /// <summary>
    /// Offsets the region's loops by distance to the left of the first loop's direction (inwards for a
    /// counter-clockwise outer loop), with round corners. The arc angle and chamfer angle are not used.
    /// </summary>
    public static bool ISMGraphicsPointArrayOffsetRegionTolerant (GraphicsPointArray* result, GraphicsPointArray* source, double arcAngle, double maxChamferAngle, double distance, bool outputCurves)
        {
        PathsD paths = ToPaths (source);
        if (0 == paths.Count)
            return false;
        double delta = Clipper.Area (paths[0]) > 0 ? -distance : distance;
        PathsD offset = Clipper.InflatePaths (paths, delta, JoinType.Round, EndType.Polygon, 2.0, Precision, 0.0);
        ClipperD clipper = new ClipperD (Precision);
        clipper.AddSubject (offset);
        PolyTreeD tree = new PolyTreeD ();
        bool status = clipper.Execute (ClipType.Union, FillRule.NonZero, tree);
        AddTree (result, tree);
        return status;
        }

    static bool Boolean (ClipType clipType, GraphicsPointArray* result, f* startIndices, GraphicsPointArray* op1, GraphicsPointArray* op2)
        {
        ClipperD clipper = new ClipperD (Precision);
        clipper.AddSubject (ToPaths (op1));
        clipper.AddClip (ToPaths (op2));
        PolyTreeD tree = new PolyTreeD ();
        bool status = clipper.Execute (clipType, FillRule.EvenOdd, tree);
        AddTree (result, tree);
        ISMGraphicsPointArrayLoopStartIndices (result, startIndices);
        return status;
        }

    /// <summary>Each outer polygon counter-clockwise, followed by its holes clockwise; islands in holes follow as solids.</summary>
    static void AddTree (GraphicsPointArray* gpa, PolyPathD node)
        {
        for (int i = 0; i < node.Count; i++)
            {
            PolyPathD outer = node[i];
            AddLoop (gpa, outer.Polygon, true);
            for (int j = 0; j < outer.Count; j++)
                AddLoop (gpa, outer[j].Polygon, false);
            }
        for (int i = 0; i < node.Count; i++)
            for (int j = 0; j < node[i].Count; j++)
                AddTree (gpa, node[i][j]);
        }

    static void AddLoop (GraphicsPointArray* gpa, PathD path, bool counterClockwise)
        {
        if (null == path || path.Count < 3)
            return;
        if ((Clipper.Area (path) > 0) != counterClockwise)
            path.Reverse ();
        foreach (PointD p in path)
            ISMGraphicsPointArrayAddPoint (gpa, p.x, p.y, 0.0);
        ISMGraphicsPointArrayMarkLoopBegin (gpa);
        }

    static PathsD ToPaths (GraphicsPointArray* gpa)
        {
        PathsD paths = new PathsD ();
        foreach (int[] loop in Loops (gpa))
            {
            PathD path = new PathD ();
            for (int i = loop[0]; i < loop[1]; i++)
                path.Add (new PointD (gpa->points.At ((uint)i)->x, gpa->points.At ((uint)i)->y));
            paths.Add (path);
            }
        return paths;
        }

    /// <summary>[first, end) point indices of each loop.</summary>
    static List<int[]> Loops (GraphicsPointArray* gpa)
        {
        List<int[]> loops = new List<int[]> ();
        int start = 0, n = (int)gpa->points.Count;
        for (int i = 0; i < n; i++)
            {
            if (0 != (gpa->points.At ((uint)i)->mask & MaskLoopBreak) || i == n - 1)
                {
                loops.Add (new[] { start, i + 1 });
                start = i + 1;
                }
            }
        return loops;
        }

    static double SignedArea (GraphicsPointArray* gpa, int[] loop)
        {
        double sum = 0.0;
        for (int i = loop[0]; i < loop[1]; i++)
            {
            GraphicsPoint* p = gpa->points.At ((uint)i);
            GraphicsPoint* q = gpa->points.At ((uint)(i + 1 < loop[1] ? i + 1 : loop[0]));
            sum += p->x * q->y - q->x * p->y;
            }
        return sum / 2.0;
        }
    }
