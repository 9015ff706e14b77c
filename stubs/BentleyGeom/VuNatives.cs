// Stands in for the native geometry core (BentleyGeom) that Bentley.GeometryNET calls into:
// the VU half-edge graph. Nodes are linked in face loops (fsucc) and vertex loops (vsucc); the
// edge mate of a node is vsucc (fsucc (node)). Merging loops into a planar arrangement
// (vu_vcumulateOrUnionFaceLoops, regularize, parity marking) is not done by this stand-in.
using System;
using Bentley;

namespace Bentley
    {
    public unsafe struct VuNode
        {
        internal VuNode* fs, vs;
        internal uint mask;
        internal int id, userData;
        internal DPoint3d xyz;
        }

    public unsafe struct _VuSet
        {
        internal BVector<IntPtr> nodes;
        internal uint grabbedMasks;
        internal BVector<uint> stack;
        }

    public struct vuArray
        {
        internal BVector<IntPtr> nodes;
        }
    }

public unsafe partial class NativeModule
    {
    const uint FreeMaskBits = 0xFFFF0000u;

    static VuNode* NewNode (_VuSet* graph, double x, double y, double z)
        {
        VuNode* node = NativeHeap.Alloc<VuNode> ();
        node->id = (int)graph->nodes.Count;
        node->xyz = new DPoint3d { x = x, y = y, z = z };
        node->fs = node->vs = node;
        graph->nodes.Add ((IntPtr)node);
        return node;
        }

    static VuNode* Node (_VuSet* graph, uint i) { return (VuNode*)*graph->nodes.At (i); }

    static VuNode* Pred (VuNode* node, bool face)
        {
        VuNode* p = node;
        while ((face ? p->fs : p->vs) != node)
            p = face ? p->fs : p->vs;
        return p;
        }

    static int Count (VuNode* start, bool face, uint mask, bool useMask, bool mate)
        {
        int n = 0;
        VuNode* p = start;
        do
            {
            VuNode* test = mate ? xs (p) : p;
            if (!useMask || 0 != (test->mask & mask))
                n++;
            p = face ? p->fs : p->vs;
            } while (p != start);
        return n;
        }

    static void SetAround (VuNode* start, bool face, uint mask)
        {
        VuNode* p = start;
        do { p->mask |= mask; p = face ? p->fs : p->vs; } while (p != start);
        }

    // ---- graph
    public static _VuSet* adb (int unused) { return NativeHeap.Alloc<_VuSet> (); }
    public static void abs (_VuSet* graph, bool value) { }
    public static void aim (_VuSet* graph, int value) { }

    public static void aij (_VuSet* graph)
        {
        xb (graph);
        System.Runtime.InteropServices.Marshal.FreeHGlobal ((IntPtr)graph);
        }

    public static void xb (_VuSet* graph)
        {
        for (uint i = 0; i < graph->nodes.Count; i++)
            System.Runtime.InteropServices.Marshal.FreeHGlobal (*graph->nodes.At (i));
        graph->nodes.Clear ();
        graph->grabbedMasks = 0;
        }

    public static int wv (_VuSet* graph) { return (int)graph->nodes.Count; }
    public static int vu_getCount (_VuSet* graph) { return wv (graph); }

    /// <summary>Edge freeing is not done by this stand-in: the nodes stay in the graph.</summary>
    public static void wr (_VuSet* graph, uint mask) { }
    public static void ahh (_VuSet* graph, uint mask) { }
    public static void vu_freeNonMarkedEdges (_VuSet* graph, uint mask) { }
    public static void vu_returnOrphans (_VuSet* graph) { }
    public static void xa (_VuSet* graph, vumergetype type) { }
    public static void vu_vcumulateOrUnionFaceLoops (_VuSet* graph, vumergetype type) { }
    public static void vu_markBreaks (_VuSet* graph) { }
    public static void wz (_VuSet* graph) { }
    public static bool wy (_VuSet* graph, uint exteriorMask, uint parityMask, uint boundaryMask) { return false; }
    public static void wt (_VuSet* graph, uint barrierMask) { }

    // ---- node arrays
    public static vuArray* xl (_VuSet* graph) { return NativeHeap.Alloc<vuArray> (); }

    public static void xp (_VuSet* graph, vuArray* array)
        {
        if (null != array->nodes.Begin ())
            System.Runtime.InteropServices.Marshal.FreeHGlobal ((IntPtr)array->nodes.Begin ());
        System.Runtime.InteropServices.Marshal.FreeHGlobal ((IntPtr)array);
        }

    public static void xm (vuArray* array, _VuSet* graph) { for (uint i = 0; i < graph->nodes.Count; i++) array->nodes.Add (*graph->nodes.At (i)); }
    public static void acw (vuArray* array, _VuSet* graph, uint mask) { for (uint i = 0; i < graph->nodes.Count; i++) if (0 != (Node (graph, i)->mask & mask)) array->nodes.Add (*graph->nodes.At (i)); }
    public static void aik (vuArray* array, _VuSet* graph, uint mask) { for (uint i = 0; i < graph->nodes.Count; i++) if (0 == (Node (graph, i)->mask & mask)) array->nodes.Add (*graph->nodes.At (i)); }

    /// <summary>One node per vertex loop.</summary>
    public static void ade (vuArray* array, _VuSet* graph)
        {
        uint mask = xk (graph);
        xj (graph, mask);
        for (uint i = 0; i < graph->nodes.Count; i++)
            if (0 == (Node (graph, i)->mask & mask))
                { array->nodes.Add (*graph->nodes.At (i)); SetAround (Node (graph, i), false, mask); }
        xj (graph, mask);
        ws (graph, mask);
        }

    /// <summary>One node per face loop.</summary>
    public static void vuArray_collectFaces (vuArray* array, _VuSet* graph)
        {
        uint mask = xk (graph);
        xj (graph, mask);
        for (uint i = 0; i < graph->nodes.Count; i++)
            if (0 == (Node (graph, i)->mask & mask))
                { array->nodes.Add (*graph->nodes.At (i)); SetAround (Node (graph, i), true, mask); }
        xj (graph, mask);
        ws (graph, mask);
        }

    public static int vuArray_getCount (vuArray* array) { return (int)array->nodes.Count; }
    public static VuNode* vuArray_getNode (vuArray* array, int i) { return (VuNode*)*array->nodes.At ((uint)i); }

    // ---- topology
    public static VuNode* xd (VuNode* node) { return node->fs; }
    public static VuNode* vu_fsucc (VuNode* node) { return node->fs; }
    public static VuNode* xf (VuNode* node) { return node->vs; }
    public static VuNode* vu_vsucc (VuNode* node) { return node->vs; }
    public static VuNode* aih (VuNode* node) { return Pred (node, true); }
    public static VuNode* xe (VuNode* node) { return Pred (node, false); }
    public static VuNode* xs (VuNode* node) { return node->fs->vs; }
    public static VuNode* vu_edgeMate (VuNode* node) { return xs (node); }

    /// <summary>Swaps the vertex successors of the two nodes (joins or splits vertex loops).</summary>
    public static void wq (_VuSet* graph, VuNode* a, VuNode* b)
        {
        VuNode* t = a->vs;
        a->vs = b->vs;
        b->vs = t;
        }

    /// <summary>Two nodes forming one edge from xyzA to xyzB.</summary>
    public static void vu_makePair (_VuSet* graph, DPoint3d* xyzA, DPoint3d* xyzB, VuNode** nodeA, VuNode** nodeB)
        {
        VuNode* a = NewNode (graph, xyzA->x, xyzA->y, xyzA->z), b = NewNode (graph, xyzB->x, xyzB->y, xyzB->z);
        a->fs = b; b->fs = a;
        *nodeA = a; *nodeB = b;
        }

    /// <summary>
    /// Inserts a vertex at xyz into the edge leaving node (a null node starts a one-edge loop at xyz);
    /// returns the new node on node's side.
    /// </summary>
    public static VuNode* vu_splitEdge (_VuSet* graph, VuNode* node, DPoint3d* xyz, uint leftMask, uint rightMask)
        {
        VuNode* left = NewNode (graph, xyz->x, xyz->y, xyz->z), right = NewNode (graph, xyz->x, xyz->y, xyz->z);
        left->mask = leftMask; right->mask = rightMask;
        left->vs = right; right->vs = left;
        if (null != node)
            {
            VuNode* mate = xs (node);
            left->fs = node->fs; node->fs = left;
            right->fs = mate->fs; mate->fs = right;
            }
        return left;
        }

    public static void vu_getDPoint3d (DPoint3d* xyz, VuNode* node) { *xyz = node->xyz; }

    // ---- counts
    public static int xh (VuNode* node) { return Count (node, true, 0, false, false); }
    public static int acz (VuNode* node) { return Count (node, false, 0, false, false); }
    public static int acu (VuNode* node, uint mask) { return Count (node, true, mask, true, false); }
    public static int adt (VuNode* node, uint mask) { return Count (node, false, mask, true, false); }
    public static int ail (VuNode* node, uint mask) { return Count (node, true, mask, true, true); }
    public static int acs (VuNode* node, uint mask) { return Count (node, false, mask, true, true); }

    // ---- masks
    public static uint xk (_VuSet* graph)
        {
        for (int bit = 16; bit < 32; bit++)
            if (0 == (graph->grabbedMasks & (1u << bit)))
                { graph->grabbedMasks |= 1u << bit; return 1u << bit; }
        return 0;
        }

    public static uint vu_grabMask (_VuSet* graph) { return xk (graph); }
    public static void ws (_VuSet* graph, uint mask) { graph->grabbedMasks &= ~mask; }
    public static void vu_dropMask (_VuSet* graph, uint mask) { ws (graph, mask); }
    public static void xj (_VuSet* graph, uint mask) { for (uint i = 0; i < graph->nodes.Count; i++) Node (graph, i)->mask &= ~mask; }
    public static void vu_clearMaskInSet (_VuSet* graph, uint mask) { xj (graph, mask); }
    public static void aaa (_VuSet* graph, uint mask) { for (uint i = 0; i < graph->nodes.Count; i++) Node (graph, i)->mask |= mask; }
    public static uint xr (VuNode* node, uint mask) { return node->mask & mask; }
    public static uint vu_getMask (VuNode* node, uint mask) { return xr (node, mask); }
    public static void xc (VuNode* node, uint mask, int value) { if (0 != value) node->mask |= mask; else node->mask &= ~mask; }
    public static void xv (VuNode* node, uint mask) { node->mask |= mask; }
    public static void vu_setMask (VuNode* node, uint mask) { xv (node, mask); }
    public static void xq (VuNode* node, uint mask) { node->mask &= ~mask; }
    public static void vu_clrMask (VuNode* node, uint mask) { xq (node, mask); }
    public static void xg (VuNode* node, uint mask) { SetAround (node, true, mask); }
    public static void aig (VuNode* node, uint mask) { SetAround (node, false, mask); }
    public static void aji (VuNode* node, uint mask) { node->mask |= mask; xs (node)->mask |= mask; }

    // ---- node data
    public static void ain (VuNode* node, int value) { node->userData = value; }
    public static int zs (VuNode* node) { return node->userData; }
    public static int wx (VuNode* node) { return node->id; }
    public static void xu (VuNode* node, double x, double y, double z) { node->xyz = new DPoint3d { x = x, y = y, z = z }; }

    public static void zr (VuNode* node, double x, double y, double z)
        {
        VuNode* p = node;
        do { xu (p, x, y, z); p = p->vs; } while (p != node);
        }

    /// <summary>Signed xy area of the face loop (positive counterclockwise).</summary>
    public static double wu (VuNode* node)
        {
        double area = 0.0;
        VuNode* p = node;
        do
            {
            area += (p->xyz.x - node->xyz.x) * (p->fs->xyz.y - node->xyz.y) - (p->fs->xyz.x - node->xyz.x) * (p->xyz.y - node->xyz.y);
            p = p->fs;
            } while (p != node);
        return 0.5 * area;
        }

    // ---- graph stack: only its depth is kept by this stand-in
    public static void zt (_VuSet* graph) { graph->stack.Add (graph->nodes.Count); }
    public static void zq (_VuSet* graph) { zt (graph); }
    public static void act (_VuSet* graph, int n) { for (int i = 0; i < n; i++) ahg (graph); }
    public static void ahg (_VuSet* graph) { if (graph->stack.Count > 0) graph->stack.RemoveAt (graph->stack.Count - 1); }
    public static void acy (_VuSet* graph) { graph->stack.Clear (); }
    public static void ada (_VuSet* graph) { }
    public static int ads (_VuSet* graph) { return (int)graph->stack.Count; }
    }
