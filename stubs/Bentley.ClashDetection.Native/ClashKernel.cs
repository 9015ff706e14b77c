// Stands in for the CAD host's native clash-detection kernel as Bentley.ClashDetection (164, 119, 155) calls it: display
// paths to elements, the interference engine, its element filters and the hilite settings of the viewer.
// The engine does NO exact solid test: it finds clashes between element ranges (axis-aligned boxes) of the stand-in
// design file. Two boxes that overlap with a positive volume are a hard clash; two boxes apart by no more than the
// clearance are a clearance clash, reported with the distance between the boxes (in the file's units).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Bentley;
using Bentley.DgnPlatform.Store;
using Bentley.Ustn;
using DisplayPath = Bentley.DisplayPath;

/// <summary>A named group of elements (the stand-in file has none).</summary>
public partial struct NamedGroup { internal int handle; }

/// <summary>A view of the host (the stand-in host has one, of the active model).</summary>
public partial struct Viewport { internal int handle; }

public partial struct _dPoint3d
    {
    public double x, y, z;

    /// <summary>This point set to a + f (b - a).</summary>
    public void Interpolate (ref _dPoint3d a, double f, ref _dPoint3d b)
        {
        x = a.x + f * (b.x - a.x);
        y = a.y + f * (b.y - a.y);
        z = a.z + f * (b.z - a.z);
        }
    }

public partial struct _dRange3d
    {
    public _dPoint3d low, high;

    /// <summary>Not 0 for a range that can't be used (empty: low above high).</summary>
    public int SK () { return low.x > high.x || low.y > high.y || low.z > high.z ? 1 : 0; }
    }

/// <summary>One clash that the engine found: the two elements, hard or clearance, and the distance for a clearance clash.</summary>
public unsafe partial struct ClashInfo
    {
    public DisplayPath* pathA;
    public DisplayPath* pathB;
    /// <summary>2 hard, 3 clearance (the values of InterferenceType).</summary>
    public int type;
    public double clearance;
    }

/// <summary>The base of the engine's element filters; a filter that says true for a pair keeps the pair out.</summary>
public unsafe partial struct ContainerFilter { internal int kind; }
public unsafe partial struct ComponentFilter { internal int kind; }
public unsafe partial struct ContainerPairFilter { internal int kind; }
public unsafe partial struct ComponentPairFilter { internal int kind; }
public unsafe partial struct SameLevelFilter { internal int kind; }
public unsafe partial struct SameFileFilter { internal int kind; }

/// <summary>Makes the engine's built-in pair filters.</summary>
public static unsafe partial class FilterFactory
    {
    /// <summary>Callback: a filter whose block holds, after its kind, a native function (pathA, pathB) that says true to keep a pair out.</summary>
    public const int SameLevel = 1, SameFile = 2, Callback = 3;

    static T* New<T> (int kind) where T : unmanaged
        {
        int* p = (int*)Marshal.AllocHGlobal (16);
        *p = kind;
        return (T*)p;
        }

    public static SameLevelFilter* CreateSameLevelFilter () { return New<SameLevelFilter> (SameLevel); }
    public static SameFileFilter* CreateSameFileFilter () { return New<SameFileFilter> (SameFile); }
    }

/// <summary>
/// The interference engine: elements are added to set A and/or B, Run tests each pair of one element of A and one of B
/// (each pair once, an element never against itself) and calls back for every clash, and now and then for progress.
/// </summary>
public unsafe partial struct NativeDetectionEngine
    {
    public float percentComplete;
    public ulong maxAddressSpace;
    public double cpuTime, elapsedTime;
    internal int handle;

    public delegate void ClashCallback (NativeDetectionEngine* engine, ClashInfo* clash);
    [return: MarshalAs (UnmanagedType.U1)]
    public delegate bool UpdateCallback (NativeDetectionEngine* engine);
    public delegate void ClearanceCallback (NativeDetectionEngine* engine, double* uors, IElementRef* elemRef, DgnModelRef* modelRef);

    sealed class State
        {
        public readonly List<ElementData> A = new List<ElementData> (), B = new List<ElementData> ();
        public readonly List<int> PairFilters = new List<int> ();
        public readonly List<PairTest> Callbacks = new List<PairTest> ();
        public double Clearance;
        public ClashCallback OnClash;
        public UpdateCallback OnUpdate;
        public ClearanceCallback OnClearance;
        }

    /// <summary>The function behind a native function pointer (under Mono, a pointer made from a managed delegate gives that delegate back).</summary>
    static T Fn<T> (IntPtr function) where T : class
        {
        Delegate d = Marshal.GetDelegateForFunctionPointer (function, typeof (T));
        return d as T ?? (T)(object)Delegate.CreateDelegate (typeof (T), d.Target, d.Method);
        }

    static State S (NativeDetectionEngine* engine) { return (State)NativeObjects.Target (&engine->handle); }

    /// <summary>A new engine; clearance is in the file's units (0: hard clashes only); the callbacks are native function pointers.</summary>
    public static NativeDetectionEngine* create (double clearance, IntPtr onClash, IntPtr onUpdate, IntPtr onClearance)
        {
        State state = new State { Clearance = clearance,
            OnClash = Fn<ClashCallback> (onClash),
            OnUpdate = IntPtr.Zero == onUpdate ? null : Fn<UpdateCallback> (onUpdate),
            OnClearance = IntPtr.Zero == onClearance ? null : Fn<ClearanceCallback> (onClearance) };
        NativeDetectionEngine* engine = (NativeDetectionEngine*)Marshal.AllocHGlobal (sizeof (NativeDetectionEngine));
        *engine = new NativeDetectionEngine { maxAddressSpace = 1UL << 31 };
        engine->handle = *(int*)NativeObjects.New<int> (state);
        return engine;
        }

    public static void destroy (NativeDetectionEngine* engine) { Marshal.FreeHGlobal ((IntPtr)engine); }

    /// <summary>Adds an element to set A and/or B.</summary>
    public static void addElement (NativeDetectionEngine* engine, DisplayPath* path, bool inA, bool inB)
        {
        State s = S (engine);
        if (inA) s.A.Add (path->Element);
        if (inB) s.B.Add (path->Element);
        }

    public static void addFilter (NativeDetectionEngine* engine, ContainerFilter* filter) { S (engine).PairFilters.Add (*(int*)filter); }
    public static void addFilter (NativeDetectionEngine* engine, ComponentFilter* filter) { S (engine).PairFilters.Add (*(int*)filter); }
    public static void addFilter (NativeDetectionEngine* engine, ContainerPairFilter* filter) { AddPairFilter (S (engine), (int*)filter); }
    public static void addFilter (NativeDetectionEngine* engine, ComponentPairFilter* filter) { AddPairFilter (S (engine), (int*)filter); }

    public delegate bool PairTest (DisplayPath* a, DisplayPath* b);

    static void AddPairFilter (State s, int* filter)
        {
        if (FilterFactory.Callback != *filter)
            s.PairFilters.Add (*filter);
        else
            {
            s.Callbacks.Add (Fn<PairTest> (*(IntPtr*)((byte*)filter + IntPtr.Size)));
            }
        }
    public static void clearAllFilters (NativeDetectionEngine* engine) { S (engine).PairFilters.Clear (); S (engine).Callbacks.Clear (); }

    /// <summary>Bytes the engine holds: the element lists.</summary>
    public static uint getMemInUse (NativeDetectionEngine* engine, bool peak) { State s = S (engine); return (uint)((s.A.Count + s.B.Count) * IntPtr.Size); }

    /// <summary>The distance between two ranges (0 when they touch or overlap), and whether they overlap with a positive volume.</summary>
    public static double BoxDistance (double[] a, double[] b, out bool overlap)
        {
        double sum = 0;
        overlap = true;
        for (int i = 0; i < 3; i++)
            {
            double gap = Math.Max (a[i] - b[i + 3], b[i] - a[i + 3]);
            if (gap >= 0)
                overlap = false;
            if (gap > 0)
                sum += gap * gap;
            }
        return Math.Sqrt (sum);
        }

    /// <summary>Tests every pair; returns false when the update callback stopped the run.</summary>
    public static bool run (NativeDetectionEngine* engine)
        {
        State s = S (engine);
        DateTime start = DateTime.Now;
        HashSet<Tuple<ulong, ulong>> seen = new HashSet<Tuple<ulong, ulong>> ();
        int done = 0;
        foreach (ElementData a in s.A)
            {
            if (null != s.OnUpdate && !s.OnUpdate (engine))
                return false;
            foreach (ElementData b in s.B)
                {
                if (ReferenceEquals (a, b) || !seen.Add (Tuple.Create (Math.Min (a.Id, b.Id), Math.Max (a.Id, b.Id))))
                    continue;
                if (s.PairFilters.Contains (FilterFactory.SameLevel) && a.Level == b.Level)
                    continue;
                if (s.PairFilters.Contains (FilterFactory.SameFile) && ReferenceEquals (a.Model.File, b.Model.File))
                    continue;
                if (s.Callbacks.Any (test => test (DisplayPath.FromElement (a), DisplayPath.FromElement (b))))
                    continue;
                bool overlap;
                double distance = BoxDistance (a.Range, b.Range, out overlap);
                double clearance = s.Clearance;
                if (null != s.OnClearance && !overlap && clearance > 0)
                    s.OnClearance (engine, &clearance, NativeObjects.Ptr<IElementRef> (a), Bentley.Ustn.DgnModelRef.FromModel (a.Model));
                ClashInfo info = new ClashInfo { pathA = DisplayPath.FromElement (a), pathB = DisplayPath.FromElement (b) };
                if (overlap)
                    info.type = 2;
                else if (clearance > 0 && distance <= clearance)
                    {
                    info.type = 3;
                    info.clearance = distance;
                    }
                else
                    continue;
                s.OnClash (engine, &info);
                }
            engine->percentComplete = 100f * ++done / s.A.Count;
            }
        engine->elapsedTime = engine->cpuTime = (DateTime.Now - start).TotalSeconds;
        return true;
        }
    }

/// <summary>How the viewer hilites an element: colour and transparency.</summary>
public partial struct HiliteSettings
    {
    int m_rgb, m_transparency;
    public void SetRgbColor (int rgb) { m_rgb = rgb; }
    public int GetRgbColor () { return m_rgb; }
    public void SetTransparency (int transparency) { m_transparency = transparency; }
    public int GetTransparency () { return m_transparency; }
    }

/// <summary>The colours of point clouds in the viewer.</summary>
public partial struct PointCloudColorSettings
    {
    public int HardClashColor, ClearanceClashColor, HNoClashColor;
    public PointCloudColor NoClashPointCloudColor;
    }

/// <summary>How points that clash with nothing are shown: transparency, weight, and whether they are coloured at all.</summary>
public partial struct PointCloudColor
    {
    int m_transparency;
    public bool IsEnabled;
    public int Weight;
    public void SetTransparency (int transparency) { m_transparency = transparency; }
    public int GetTransparency () { return m_transparency; }
    }

/// <summary>Which sets an element of a shown clash belongs to.</summary>
public partial struct ClashElementDetails
    {
    public bool m_IsSetA, m_IsSetB, m_HasHardClash;
    }

/// <summary>A document of the host's document list (a file the host can open).</summary>
public partial struct MSDocument { internal int handle; }
public enum MSDocumentPutMode { Free = 0 }
public enum SUCCESS { SUCCESS = 0 }

/// <summary>The host's document list: releasing a document frees its block.</summary>
public static unsafe partial class DLSystem
    {
    public static SUCCESS DocumentReleaseReference (MSDocument* document, MSDocumentPutMode mode)
        {
        if (null != document)
            Marshal.FreeHGlobal ((IntPtr)document);
        return SUCCESS.SUCCESS;
        }
    }

namespace Bentley.Ustn
    {
    /// <summary>
    /// The host's native functions that the clash-detection assembly's Module1 calls: units of a model (the stand-in file
    /// has one unit: 1000 units a metre, the master unit a metre), display paths, and the session's configuration
    /// variables (the process environment stands in for them).
    /// </summary>
    public unsafe class ClashNativeModule
        {
        public const double UorPerMeter = 1000, UorPerMaster = 1000;

        public static string GetConfigVariable (string name) { return string.IsNullOrEmpty (name) ? null : Environment.GetEnvironmentVariable (name); }

        public static double mdlCnv_uorsToMasterUnits (double uors) { return uors / UorPerMaster; }
        public static double mdlModelRef_getUorPerMaster (DgnModelRef* model) { return UorPerMaster; }
        public static double mdlModelRef_getUorPerMeter (DgnModelRef* model) { return UorPerMeter; }
        public static IElementRef* mdlDisplayPath_getElem (Bentley.DisplayPath* path, int index) { return path->GetElem (index); }
        public static DgnModelRef* mdlDisplayPath_getPathRoot (Bentley.DisplayPath* path) { return path->GetPathRoot (); }
        /// <summary>Display paths live as long as their element: counting references keeps them.</summary>
        public static int mdlDisplayPath_addRef (Bentley.DisplayPath* path) { return 1; }
        public static int mdlDisplayPath_release (Bentley.DisplayPath* path) { return 1; }
        }
    }
