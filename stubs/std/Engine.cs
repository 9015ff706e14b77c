// Stand-in for the slope-design host's native calculation engine, the C++ half of the std
// assembly: its memory, matrices, data tables, result-context scope, reinforcement objects,
// document object containers and named quantity ids, under the names the assembly's Module1
// calls them by. It keeps the engine's state in managed memory and computes no slope physics:
// interpolation on a mesh takes the nearest node, and a reinforcement's force is its tensile
// capacity over its reduction factor along its orientation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Ixtador.Impl;

internal unsafe partial class Module1
{
    // ---- native memory
    internal static void* @new(ulong size)
    {
        byte* p = (byte*)Marshal.AllocHGlobal((IntPtr)(long)size);
        Zero(p, size);
        return p;
    }

    static void Zero(void* p, ulong size)
    {
        for (ulong i = 0; i < size; i++)
            ((byte*)p)[i] = 0;
    }

    internal static void delete(void* p, ulong size)
    {
        if (p != null)
            Marshal.FreeHGlobal((IntPtr)p);
    }

    // A managed object handed to the managed side as a native pointer, and back.
    static void* Pin(object o) { return (void*)GCHandle.ToIntPtr(GCHandle.Alloc(o)); }
    static T Unpin<T>(void* p) where T : class { return p == null ? null : (T)GCHandle.FromIntPtr((IntPtr)p).Target; }
    static void Free(void* p) { if (p != null) GCHandle.FromIntPtr((IntPtr)p).Free(); }

    // ---- globals, object pool, GC manager
    internal static p.ThreadObjectPool* rb;
    internal static WrappedMatrixCache* qy;
    internal static bool qt;
    internal static int age;
    internal static int agg;
    static ixtador.mngsrv.impl.GCManager* gcManager;

    internal static p.ThreadObjectPool* blz(p.ThreadObjectPool* memory) { return memory; }
    internal static p.ThreadObjectPool* blx() { return rb; }
    internal static WrappedMatrixCache* ajm(WrappedMatrixCache* memory) { return memory; }
    // The pool owns what is handed to it for the life of the process.
    internal static void bly(p.ThreadObjectPool* pool, polymorphic.HandledObject* handled) { }
    internal static void bos(polymorphic.Object* handled) { }

    internal static ixtador.mngsrv.impl.GCManager* bhu()
    {
        if (gcManager == null)
            gcManager = (ixtador.mngsrv.impl.GCManager*)@new((ulong)sizeof(ixtador.mngsrv.impl.GCManager));
        return gcManager;
    }

    // Resolves an assembly that the host's add-ins name from the folder this assembly lies in.
    internal static Assembly aji(object sender, ResolveEventArgs args)
    {
        string path = Path.Combine(Path.GetDirectoryName(typeof(Module1).Assembly.Location), new AssemblyName(args.Name).Name + ".dll");
        return File.Exists(path) ? Assembly.LoadFrom(path) : null;
    }

    // ---- floating-point exception control: managed code has none to switch
    internal static bool bor() { return false; }
    internal static uint boy() { return 0u; }
    internal static void box(uint control) { }

    // ---- platform, strings, versions, roots
    internal static bool bop() { return Environment.Is64BitProcess; }
    internal static bool boq() { return !Environment.Is64BitProcess; }
    internal static string as_String(std.bj* text) { return new string(text->chars); }
    internal static uint as_unsigned(int value) { return (uint)value; }
    internal static void bmo(ixtador.version.cp* v) { *v = default(ixtador.version.cp); }
    internal static void bmm(ixtador.version.cp* v, ushort n) { v->major = n; }
    internal static void bml(ixtador.version.cp* v, ushort n) { v->minor = n; }
    internal static void bmj(ixtador.version.cp* v, ushort n) { v->build = n; }
    internal static void bmk(ixtador.version.cp* v, ushort n) { v->revision = n; }
    internal static object aoz(df* root) { return GCHandle.FromIntPtr(root->handle).Target; }
    internal static void bhy(std.CppBlock64* block) { Zero(block, 64); }
    internal static void btq(NativeLayouts.CppHandle8* handle) { *(long*)handle = 0; }
    internal static void bqe(std.CppHandle8Copyable* target, std.CppHandle8Copyable* source) { *target = *source; }

    // ---- named quantities: each name gets the next id on its first lookup; 0 is no quantity
    static readonly Dictionary<string, uint> quantityIds = new Dictionary<string, uint>();

    internal static void IxtadorVars_InitializeGlobals()
    {
        InitializeGlobalFromDefault();
    }

    internal static uint QuantityId(string name)
    {
        if (name == null)
            throw new ArgumentNullException("name");
        lock (quantityIds)
        {
            uint id;
            if (!quantityIds.TryGetValue(name, out id))
                quantityIds.Add(name, id = (uint)quantityIds.Count + 1);
            return id;
        }
    }

    internal static DataParamType as_DataParamType(uint id) { DataParamType t; t.id = id; return t; }

    // ---- parameter lists
    internal static std.NativeGrid* bpm(uint count)
    {
        std.NativeGrid* list = (std.NativeGrid*)@new((ulong)sizeof(std.NativeGrid));
        list->count = count;
        list->items = (DataParamType*)@new(count * (ulong)sizeof(DataParamType) + 1);
        return list;
    }

    internal static void bpn(std.NativeGrid* list, uint index, DataParamType param) { list->items[index] = param; }
    internal static void bpo(std.NativeGrid* list) { delete(list->items, 0); delete(list, 0); }
    internal static std.NativeGrid* azf(uint[] @params) { return CreateParamTypeList(@params); }

    // ---- matrices: row-major doubles; flag 1 marks a wrapper that does not own its memory
    internal static int brb(ixtador.mngsrv.impl.MatrixData* m) { return m->rows; }
    internal static int brc(ixtador.mngsrv.impl.MatrixData* m) { return m->columns; }
    internal static double* brd(ixtador.mngsrv.impl.MatrixData* m, int i, int j) { return m->data + (long)i * m->columns + j; }
    internal static bool bqx(int flags) { return (flags & 1) == 0; }

    internal static ixtador.mngsrv.impl.MatrixData* brg(ixtador.mngsrv.impl.MatrixData* m, int rows, int columns)
    {
        if (m != null)
            delete(m->data, 0);
        else
            m = (ixtador.mngsrv.impl.MatrixData*)@new((ulong)sizeof(ixtador.mngsrv.impl.MatrixData));
        m->rows = rows;
        m->columns = columns;
        m->data = (double*)@new((ulong)rows * (ulong)columns * sizeof(double) + 1);
        return m;
    }

    internal static void bcl(ref IntPtr mem, int flags)
    {
        var m = (ixtador.mngsrv.impl.MatrixData*)mem.ToPointer();
        if (m != null && bqx(flags))
        {
            delete(m->data, 0);
            delete(m, 0);
        }
        mem = IntPtr.Zero;
    }

    internal static void bcm(ref IntPtr mem, int flags)
    {
        var m = (ixtador.mngsrv.impl.MatrixData*)mem.ToPointer();
        if (m == null)
            return;
        int rows = m->rows, columns = m->columns;
        double[] copy = new double[rows * columns];
        Marshal.Copy((IntPtr)m->data, copy, 0, copy.Length);
        m->rows = columns;
        m->columns = rows;
        for (int i = 0; i < rows; i++)
            for (int j = 0; j < columns; j++)
                m->data[(long)j * rows + i] = copy[i * columns + j];
    }

    // ---- data tables
    sealed class Table
    {
        internal uint key;
        internal uint[] @params;
        internal double[,] values;

        internal int Column(uint param)
        {
            int column = Array.IndexOf(@params, param);
            if (column < 0)
                throw new ArgumentOutOfRangeException("param");
            return column;
        }
    }

    internal static void* aze(IntPtr mem) { return mem.ToPointer(); }
    internal static uint azd(uint tableId) { return tableId; }

    internal static void* bqc(DataParamType key, std.NativeGrid* @params, uint rows)
    {
        var table = new Table { key = key.id, @params = new uint[@params->count], values = new double[rows, @params->count] };
        for (uint i = 0; i < @params->count; i++)
            table.@params[i] = @params->items[i].id;
        return Pin(table);
    }

    internal static void bqb(void* table, uint row, DataParamType param, double value)
    {
        Table t = Unpin<Table>(table);
        t.values[row - 1, t.Column(param.id)] = value;
    }

    internal static void bpy(void* table) { Free(table); }

    // The row whose key column holds id; a table without a key column is keyed by row number.
    internal static double DataTable_Get(void* table, uint id, DataParamType param)
    {
        Table t = Unpin<Table>(table);
        int keyColumn = Array.IndexOf(t.@params, t.key);
        for (int row = 0; row < t.values.GetLength(0); row++)
        {
            if (keyColumn < 0 ? row + 1 == id : t.values[row, keyColumn] == id)
                return t.values[row, t.Column(param.id)];
        }
        throw new ArgumentOutOfRangeException("id");
    }

    // ---- mesh: the value of the nearest node
    internal static double bpx(void* table, double x, double y, DataParamType param) { return Nearest(Unpin<Table>(table), new[] { x, y }, param); }
    internal static double bpw(void* table, double x, double y, double z, DataParamType param) { return Nearest(Unpin<Table>(table), new[] { x, y, z }, param); }

    static double Nearest(Table t, double[] point, DataParamType param)
    {
        string[] axes = { "X", "Y", "Z" };
        int best = -1;
        double bestDistance = double.MaxValue;
        for (int row = 0; row < t.values.GetLength(0); row++)
        {
            double distance = 0;
            for (int a = 0; a < point.Length; a++)
            {
                double d = t.values[row, t.Column(QuantityId(axes[a]))] - point[a];
                distance += d * d;
            }
            if (distance < bestDistance)
            {
                best = row;
                bestDistance = distance;
            }
        }
        if (best < 0)
            throw new InvalidOperationException();
        return t.values[best, t.Column(param.id)];
    }

    // ---- tables and function instances linked for testing
    static readonly Dictionary<uint, IntPtr> associatedTables = new Dictionary<uint, IntPtr>();
    static readonly Dictionary<uint, int> functionInstances = new Dictionary<uint, int>();

    internal static void bpv() { associatedTables.Clear(); functionInstances.Clear(); }
    internal static void bpl() { IxtadorVars_InitializeGlobals(); }
    internal static void bpr() { bpv(); contextValues.Clear(); previousValues.Clear(); }
    internal static void bpu(uint tableId, void* table) { associatedTables[tableId] = (IntPtr)table; }
    internal static void* bpt(uint tableId) { IntPtr table; return associatedTables.TryGetValue(tableId, out table) ? (void*)table : null; }
    internal static void bps(uint tableId, int id) { functionInstances[tableId] = id; }

    // ---- result-context scope of the calculation running on this thread
    [ThreadStatic] static IntPtr scope;

    internal static tablecontext.ScopedAccess* bqj()
    {
        if (scope == IntPtr.Zero)
            scope = (IntPtr)@new((ulong)sizeof(tablecontext.ScopedAccess));
        return (tablecontext.ScopedAccess*)scope;
    }

    internal static tablecontext.ScopedAccess* bts() { return bqj(); }
    internal static tablecontext.Optional* bcb(tablecontext.ScopedAccess* s) { return &s->type; }
    internal static tablecontext.Optional* bcc(tablecontext.ScopedAccess* s) { return &s->id; }
    internal static bool bqo(tablecontext.Optional* o) { return o->hasValue; }
    internal static ResultType bhl(tablecontext.Optional* o) { return o->hasValue ? (ResultType)o->value : ResultType.Controller; }

    // ---- parameter values of the table instances, this step's and the previous step's
    static readonly Dictionary<Tuple<uint, uint, uint>, double> contextValues = new Dictionary<Tuple<uint, uint, uint>, double>();
    static readonly Dictionary<Tuple<uint, uint, uint>, double> previousValues = new Dictionary<Tuple<uint, uint, uint>, double>();

    internal static double Context_Get(uint type, uint id, uint param, bool previousStep)
    {
        double value;
        (previousStep ? previousValues : contextValues).TryGetValue(Tuple.Create(type, id, param), out value);
        return value;
    }

    internal static void Context_Set(uint type, uint id, uint param, double value)
    {
        var key = Tuple.Create(type, id, param);
        double old;
        if (contextValues.TryGetValue(key, out old))
            previousValues[key] = old;
        contextValues[key] = value;
    }

    // ---- reinforcement line forces
    sealed class LineForce
    {
        internal double tensileCapacity, reductionFactor, orientation;
    }

    internal static void* btm(bool isFOSDependent, bool isLoadDistributed, bool isAnchorage, double tensileCapacity, double reinforcementForceReductionFactor, double bondPulloutResistance, double pulloutReductionFactor, double forceOrientation)
    {
        return Pin(new LineForce { tensileCapacity = tensileCapacity, reductionFactor = reinforcementForceReductionFactor, orientation = forceOrientation });
    }

    internal static void* btl(bool isFOSDependent, bool isLoadDistributed, bool isAnchorage, double tensileCapacity, double reinforcementForceReductionFactor, double pulloutReductionFactor, double forceOrientation, double surfaceAreaFactor, double interfaceShearAngle, double interfaceAdhesion)
    {
        return Pin(new LineForce { tensileCapacity = tensileCapacity, reductionFactor = reinforcementForceReductionFactor, orientation = forceOrientation });
    }

    internal static void* bgi(IntPtr mem) { return mem.ToPointer(); }
    internal static void btp(void* reinforcement) { Free(reinforcement); }

    // force is a 2x1 column: the capacity over the reduction factor at baseAngle + orientation
    // (degrees); there is no shear force.
    internal static void LineForce_Calculate(void* reinforcement, IMatrix force, double baseAngle, bool shear)
    {
        LineForce f = Unpin<LineForce>(reinforcement);
        double magnitude = shear ? 0.0 : f.tensileCapacity / f.reductionFactor;
        double angle = (baseAngle + f.orientation) * Math.PI / 180.0;
        force.Assign(new double[,] { { magnitude * Math.Cos(angle) }, { magnitude * Math.Sin(angle) } });
    }

    // ---- document object containers
    sealed class OC : IOC, IDisposable
    {
        internal object value;
        public T GetValue<T>() { return (T)value; }
        public void Dispose() { }
    }

    static readonly Dictionary<string, object> document = new Dictionary<string, object>();

    internal static void Document_Set(string tag, object value) { document[tag] = value; }

    internal static IOC Document_GetOC(string tag)
    {
        object value;
        document.TryGetValue(tag, out value);
        return new OC { value = value };
    }

    internal static IntPtr OCView_New()
    {
        var view = (NativeViews.OCViewEnumeratorImpl*)@new(40UL);
        view->names = (IntPtr)Pin(new List<string>(document.Keys));
        view->position = -1;
        return (IntPtr)view;
    }

    internal static void btb(NativeViews.OCViewEnumeratorImpl* view) { Free((void*)view->names); }
    internal static bool btd(NativeViews.OCViewEnumeratorImpl* view) { return ++view->position < Unpin<List<string>>((void*)view->names).Count; }
    internal static void btf(NativeViews.OCViewEnumeratorImpl* view) { view->position = -1; }
    internal static string OCView_Name(NativeViews.OCViewEnumeratorImpl* view) { return Unpin<List<string>>((void*)view->names)[view->position]; }

    // ---- 2D functions
    internal static void Function2D_Release(ref IntPtr mem, ref IntPtr memSafeAccess)
    {
        if (mem != IntPtr.Zero)
            Free((void*)mem);
        mem = IntPtr.Zero;
        memSafeAccess = IntPtr.Zero;
    }
}

// ---- the engine's native layouts
namespace Ixtador
{
    // The host's managed types of external-function variables; only their identity is used here.
    internal sealed class Matrix { }
    internal sealed class PlasticStateSet { }
}

internal struct DataParamType { internal uint id; }
internal struct WrappedMatrixCache { private long data; }
internal struct df { internal IntPtr handle; }

namespace p { internal struct ThreadObjectPool { private long data; } }

namespace polymorphic
{
    internal struct Object { private long data; }
    internal struct HandledObject { private long data; }
}

namespace std
{
    internal unsafe struct bj { internal char* chars; }
    internal unsafe struct NativeGrid { internal uint count; internal global::DataParamType* items; }
}

namespace ixtador.external
{
    internal struct Variable
    {
        internal enum Type { Unknown, Void, Bool, Int, UInt, Double, Enum, String, Matrix, PlasticStateSet }
    }

    internal struct ScopedManagedFPUExceptionDisable { private int control; }
}

namespace ixtador.version { internal struct cp { internal ushort major, minor, build, revision; } }

namespace ixtador.mngsrv.impl
{
    internal unsafe struct MatrixData { internal int rows; internal int columns; internal double* data; }
    internal struct GCManager { private long data; }
}

namespace tablecontext
{
    internal struct Optional { internal int value; internal bool hasValue; }
    internal struct ScopedAccess { internal Optional type; internal Optional id; }
}

namespace NativeViews
{
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    internal struct OCViewEnumeratorImpl { internal IntPtr names; internal int position; }
}
