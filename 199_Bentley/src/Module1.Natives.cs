// Stand-in for the native RCM application's functions that the bridge calls (its trees, grids, filters,
// navigation tool and project live in native memory the host owns). A native object is a block of
// unmanaged memory here: the fields the bridge reads are kept, and nothing else is modelled.
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal static char* ManagerRefString;
    internal static int ManagerRefStringBusy;
    internal static char* FilterRefString;
    internal static int FilterRefStringBusy;
    static int s_globalFlag, s_globalCounter;

    // A grid holds its queued operations' count and a row count.
    [StructLayout(LayoutKind.Sequential)] struct Grid { public long Ops; public int Rows; public int Visible; }
    // The navigation tool's state.
    [StructLayout(LayoutKind.Sequential)] struct Nav { public int Status, Index, Mode, Flags, Items; public IntPtr Window; }

    internal static void delete(void* p, ulong size) { Marshal.FreeHGlobal((IntPtr)p); }
    internal static void FreeMemory(void* p) { Marshal.FreeHGlobal((IntPtr)p); }
    internal static void ReleaseGridControl(ecR5InteropGridControl* g) { }
    internal static void SetGridVisible(ecR5InteropGridControl* g, bool visible) { if (g != null) ((Grid*)g)->Visible = visible ? 1 : 0; }
    internal static int GetGridRowCount(ecR5InteropGridControl* g) { return g == null ? 0 : ((Grid*)g)->Rows; }
    internal static long GetGridHandleValue(ecR5InteropGridControl* g) { return g == null ? 0 : ((Grid*)g)->Ops; }
    internal static ecR5InteropGridControl.Operation_t* GetGridOperation(ecR5InteropGridControl* g, long i) { return null; }
    internal static void CompareGridControls(ecR5InteropGridControl* a, ecR5InteropGridControl* b) { }
    internal static void GetFirstTreeNode(ecTree* t, ecR5InteropGridControl* g) { }
    internal static void GetNextTreeNode(ecTree* t, ecR5InteropGridControl* g) { }
    internal static void GetPrevTreeNode(ecTree* t, ecR5InteropGridControl* g) { }
    internal static void GetTreeNodeDepth(ecTree* t, ecR5InteropGridControl* g) { }
    internal static void ExpandTreeNode(ecTree* t, ecR5InteropGridControl* g) { }
    internal static ecTree.ecNodeInstance* GetTreeNodeInstance(ecTree* t, ecR5InteropGridControl* g, int row) { return null; }
    internal static void ResetFilter(ecFilter* f) { }
    internal static void ReleaseFilter(ecFilter* f) { }
    internal static void ClearFilterRange(ecFilter* f, ecR5InteropGridControl* g, int row, int col) { }
    internal static int SetFilterRange(ecFilter* f, ecR5InteropGridControl* g, int row, int col) { return f != null ? 1 : 0; }
    internal static void ShiftFilter(ecFilter* f, ecR5InteropGridControl* g, int row, int col) { }
    internal static long GetActiveWindow() { return 0; }
    internal static long GetNavigationWindow(ecR5NavigationToolManager* m) { return m == null ? 0 : (long)((Nav*)m)->Window; }
    internal static int GetNavigationStatus(ecR5NavigationToolManager* m) { return ((Nav*)m)->Status; }
    internal static void SetNavigationStatus(ecR5NavigationToolManager* m, ecR5NavigationToolManager.NavigationStatus_e s) { ((Nav*)m)->Status = (int)s; }
    internal static int GetNavigationIndex(ecR5NavigationToolManager* m) { return ((Nav*)m)->Index; }
    internal static void SetNavigationIndex(ecR5NavigationToolManager* m, int i) { ((Nav*)m)->Index = i; }
    internal static int GetNavigationMode(ecR5NavigationToolManager* m) { return ((Nav*)m)->Mode; }
    internal static void SetNavigationMode(ecR5NavigationToolManager* m, int i) { ((Nav*)m)->Mode = i; }
    internal static int GetNavigationFlags(ecR5NavigationToolManager* m) { return ((Nav*)m)->Flags; }
    internal static void SetNavigationFlags(ecR5NavigationToolManager* m, int i) { ((Nav*)m)->Flags = i; }
    internal static int GetNavigationItemCount(ecR5NavigationToolManager* m) { return ((Nav*)m)->Items; }
    internal static void ClearNavigation(ecR5NavigationToolManager* m) { ((Nav*)m)->Items = 0; }
    internal static void DetachNavigationGrid(ecR5NavigationToolManager* m, ecR5InteropGridControl* g) { }
    internal static int GetGlobalFlag() { return s_globalFlag; }
    internal static int GetGlobalCounter() { return s_globalCounter; }
    internal static void* ___getGlobalProjectObject() { return null; }
    internal static bool HasProjectChanges(void* project) { return project != null; }
    internal static void CopyUDAInstance(ecUDAs.ecUDAInstance* to, ecUDAs.ecUDAInstance* from) { *to = *from; }
}

internal unsafe partial class Module1
{
    /// <summary>The commands the placement dialogs sent to the native tool, in order.</summary>
    internal static readonly System.Collections.Generic.List<string> UICommands = new System.Collections.Generic.List<string>();
    internal static void CallUICommand(string command) { UICommands.Add(command); }
    internal static void RefreshHangerPreview(ecTree* tree) { }
    internal static void ModifyHanger(ecTree* tree) { }
}
