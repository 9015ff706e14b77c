// Stands in for the CAD platform's native solid kernel as far as the ISM design-file repository's support assembly
// (200: MemberFeature, SolidGeometryHelper, BooleanHelper, MSElementHelper) calls it. A native list of solids, a
// plane face or a Boolean operand is known by its address and holds managed bodies; a Boolean operation gives one
// body that keeps the operation and copies of its two lists (the kernel evaluates no boundary).
using System;
using System.Collections.Generic;
using Bentley.bentley_containers;

public unsafe partial class DgnPlatformNativeModule
    {
    /// <summary>A body made by a Boolean operation (0 union, 1 intersection, 2 difference, 3/4 cut by a sheet keeping the front/back) of two lists.</summary>
    public sealed class SolidBoolean
        {
        public int Operation;
        public List<object> Left, Right;
        }

    static readonly Dictionary<IntPtr, List<object>> s_solidLists = new Dictionary<IntPtr, List<object>> ();

    /// <summary>The bodies kept at that address (a list that nothing keeps, for a null address).</summary>
    public static List<object> SolidList (void* list)
        {
        List<object> bodies;
        if (!s_solidLists.TryGetValue ((IntPtr)list, out bodies))
            {
            bodies = new List<object> ();
            if (null != list)
                s_solidLists[(IntPtr)list] = bodies;
            }
        return bodies;
        }

    /// <summary>Forgets the bodies kept at that address.</summary>
    public static void FreeSolidList (void* list) { s_solidLists.Remove ((IntPtr)list); }

    public static DVectorList* ConstructSolidEntityList (DVectorList* memory) { SolidList (memory).Clear (); return memory; }
    public static void DestroySolidEntityList (DVectorList* list, uint freeMemory) { FreeSolidList (list); }
    public static Bentley.Dt3dface* ConstructPlaneFace (Bentley.Dt3dface* memory) { SolidList (memory).Clear (); return memory; }
    public static void DestroyPlaneFace (Bentley.Dt3dface* face, uint freeMemory) { FreeSolidList (face); }
    public static void delete (void* memory) { FreeSolidList (memory); }

    public static void DVectorList_clear (DVectorList* list) { SolidList (list).Clear (); }
    public static ulong DVectorList_size (DVectorList* list) { return (ulong)SolidList (list).Count; }
    public static object DVectorList_get (DVectorList* list, ulong index) { return SolidList (list)[(int)index]; }
    public static void DVectorList_copy (DVectorList* to, DVectorList* from)
        {
        List<object> bodies = new List<object> (SolidList (from));
        SolidList (to).Clear ();
        SolidList (to).AddRange (bodies);
        }

    /// <summary>results gets the one body of the operation on copies of both lists (results may be one of them).</summary>
    public static bool SolidBooleanOperation (void* results, void* solids1, void* solids2, int operation)
        {
        SolidBoolean body = new SolidBoolean { Operation = operation, Left = new List<object> (SolidList (solids1)), Right = new List<object> (SolidList (solids2)) };
        SolidList (results).Clear ();
        SolidList (results).Add (body);
        return true;
        }
    }
