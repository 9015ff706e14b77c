/*
 * Declares native entry points from the C runtime, the C++ standard library and a mesher library,
 * and pairs them with small managed helpers that work on raw native memory. The helpers cover
 * tree, list and vector internals, shape functions for 4-node quads and 3-node triangles, a
 * floating-point tolerance setup, a seeded random generator, and module start-up and shutdown
 * bookkeeping. The Delete* helpers share one pattern: run a destroy step, then free the block
 * through the native delete only when bit 0 of the flags is set. Start-up and unload share the
 * counter os, the state fields here, and an error message held through a GCHandle.
 * InitializeModule increments os before running the real initializer. CleanupOnFailure and
 * OnDomainUnload each decrement it and finish process-wide teardown when it reaches zero.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Bentley.Structural.PropertyCatalog.Calc;
using Bentley.Structural.PropertyCatalog.Calc.TriMesh;
using g;

internal partial class Module1
{
	/// <summary>
	/// FixedAddressValueType keeps each of these static fields at one address for its whole
	/// lifetime, so native code can keep a pointer to it. The ResetVtablesState group below writes
	/// Uninitialized into the Progress.State fields.
	/// </summary>
	[FixedAddressValueType]
	internal static g.Progress.State vtablesState;

	[FixedAddressValueType]
	internal static bool isDefaultDomain;

	[FixedAddressValueType]
	internal static g.Progress.State nativeState;

	[FixedAddressValueType]
	internal static g.Progress.State perProcessState;

	/// <summary>
	/// OnDomainUnload swaps this to 1 with Interlocked.Exchange, so its teardown body runs at most
	/// once however many unload events arrive.
	/// </summary>
	[FixedAddressValueType]
	internal static int uninitialized;

	/// <summary>
	/// OnDomainUnload does nothing while this is zero; ResetInitialized puts it back to zero.
	/// </summary>
	[FixedAddressValueType]
	internal static int initialized;

	[FixedAddressValueType]
	internal static g.Progress.State perAppDomainState;

	/// <summary>
	/// _initatexit_app_domain sets this to 32 for a 256-byte buffer, which is 32 slots of 8 bytes
	/// on a 64-bit process.
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Holds the encoded start of the per-domain exit list. It must go through _decode_pointer
	/// before use. The end pointer below starts equal to it, which marks the list as empty.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Counts RegisterAppDomain calls that have not yet been matched by ReleaseAppDomain; the
	/// release that takes it to zero calls aqx.
	/// </summary>
	[FixedAddressValueType]
	internal static int appDomainRefCount;

	/// <summary>
	/// Raw GCHandle value. GetAppDomainHandle returns null while it is null, and RegisterAppDomain
	/// clears it before registering.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* appDomainHandle;

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??2@YAPEAX_K@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* @new(ulong p0);

	/// <summary>
	/// Unlike the two-argument delete overload further down, whose body is empty, this one does
	/// release the block.
	/// </summary>
	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??3@YAXPEAX@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void delete(void* p0);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "exit")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void exit(int p0);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "__CxxQueryExceptionSize")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int __CxxQueryExceptionSize();

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "__CxxDetectRethrow")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int __CxxDetectRethrow(void* p0);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "__CxxUnregisterExceptionObject")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void __CxxUnregisterExceptionObject(void* p0, int p1);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "__CxxExceptionFilter")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "__CxxRegisterExceptionObject")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int __CxxRegisterExceptionObject(void* p0, void* p1);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "free")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void free(void* p0);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "_CxxThrowException")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	/// <summary>
	/// The arguments are destination, destination capacity in bytes, and source. It returns zero on
	/// success and a nonzero error code when the source, terminator included, does not fit or a
	/// pointer is null.
	/// </summary>
	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "strcpy_s")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int strcpy_s(sbyte* p0, ulong p1, sbyte* p2);

	/// <summary>
	/// Returns null when the request cannot be met. Blocks from here are released with free, not
	/// with delete.
	/// </summary>
	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "malloc")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* malloc(ulong p0);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??4?$allocator@D@std@@QEAAAEBV01@PEBV01@@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.ap* StringAssign(std.ap* p0, sbyte* p1);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??4?$allocator@D@std@@QEAAAEAV01@AEBV01@@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.ap* StringAssign(std.ap* p0, std.ap* p1);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?deallocate@?$allocator@D@std@@QEAAXPEAD_K@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void StringDestroy(std.ap* p0);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?c_str@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QEBAPEBDXZ")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern sbyte* StringData(std.ap* p0);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??_Evector_base_node@details@?1??_Buy_nonzero@?$vector@N@std@@AEAAX_K@Z@QEAAPEAXI@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern cm2.bz* PointInit(cm2.bz* p0, double p1, double p2, double p3);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??3@YAXPEAXAEBUnothrow_t@std@@@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void DeleteNoThrow(void* p0);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??_U@YAPEAX_KAEBUnothrow_t@std@@@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* NewArrayNoThrow(ulong p0);

	/// <summary>
	/// Three ExceptionInit overloads follow. They differ only in the arguments marshalled, so the
	/// caller picks the native constructor by the argument list it passes.
	/// </summary>
	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??0logic_error@std@@QEAA@AEBQEBDAEBVtype_info@1@@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.exception* ExceptionInit(std.exception* p0, std.exception* p1);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??0logic_error@std@@QEAA@AEBQEBD@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.exception* ExceptionInit(std.exception* p0, sbyte** p1);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??0logic_error@std@@QEAA@AEBV01@@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.exception* ExceptionInit(std.exception* p0);

	/// <summary>
	/// This declaration has the same EntryPoint as the previous one, so it calls the same native
	/// function with the same single argument.
	/// </summary>
	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??0logic_error@std@@QEAA@AEBV01@@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void ExceptionDestroy(std.exception* p0);

	/// <summary>
	/// The arguments are destination, destination size, source and byte count. It returns nonzero
	/// without copying when the count exceeds the destination size. Overlapping ranges are allowed.
	/// </summary>
	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "memmove_s")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int memmove_s(void* p0, ulong p1, void* p2, ulong p3);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??0?$allocator@D@std@@QEAA@XZ")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.ap* StringAssign(std.ap* p0);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??4?$allocator@D@std@@QEAAAEAV01@AEBV01@@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.ap* StringCopy(std.ap* p0, std.ap* p1);

	[DllImport("msvcp140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?swap@?$allocator@D@std@@QEAAXAEAV12@@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void StringSwap(std.ap* p0, std.ap* p1);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??0FullQuadMesh@quadmesh@mesher@CM2@@QEAA@AEBUdata_type@123@@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern cm2.quadmesh.mesher.data_type* MeshDataInit(cm2.quadmesh.mesher.data_type* p0, cm2.bw* p1, cm2.bv* p2);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??1FullQuadMeshGenerator@quadmesh@mesher@CM2@@QEAA@XZ")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void MeshDataDestroy(cm2.quadmesh.mesher.data_type* p0);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??0?$allocator@D@std@@QEAA@PEBV01@@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.ap* StringFromChars(std.ap* p0, sbyte* p1);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??0Mesh@quadmesh@Triangle2D@CM2@@QEAA@XZ")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void MeshInit(cm2.bt* p0);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?getNe@Mesh@quadmesh@Triangle2D@CM2@@QEFAIXZ")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint* MeshElementCount(cm2.bt* p0);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?getEN_top@Mesh@quadmesh@Triangle2D@CM2@@QEAAQEAIXZ")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint* MeshTopology(cm2.bt* p0);

	/// <summary>
	/// MarshalAs U1 reads the native return as one byte, where zero is false and any other value is
	/// true. The other bool externs below use the same rule.
	/// </summary>
	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?isExterior@Mesh@quadmesh@Triangle2D@CM2@@QEAA_NI@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool MeshIsExterior(cm2.bt* p0, uint p1);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?getDu@Mesh@quadmesh@Triangle2D@CM2@@QEFAAEAMXZ")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void MeshReset(cm2.bt* p0);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??1Leg@quadmesh@Triangle2D@CM2@@QEAA@XZ")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void MeshDestroy(cm2.bt* p0);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?getIA@Leg@quadmesh@Triangle2D@CM2@@QEBAPEBNI@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern float* LegValues(cm2.bu* p0, ulong p1);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?_Emplace_reallocate@?$vector@_KV?$allocator@_K@std@@@std@@AEAAPEA_K_KAEB_K@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool LegSetValue(cm2.bu* p0, ulong p1, float p2);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??1MeshElement@quadmesh@Triangle2D@CM2@@QEAA@XZ")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern cm2.bv* ElementInit(cm2.bv* p0);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??1MeshPoint@quadmesh@Triangle2D@CM2@@QEAA@XZ")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void ElementDestroy(cm2.bv* p0);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?getTop@MeshElement@quadmesh@Triangle2D@CM2@@QEAAPEAUMeshPoint@234@AEAU34@@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern cm2.bv* ElementCopy(cm2.bv* p0, cm2.bv* p1);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?_Divvy_in_place@_Vector_val@std@@QEAA_K_K0@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern uint* ElementNodes(cm2.bv* p0, ulong p1, ulong p2);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?isTerminal@MeshElement@quadmesh@Triangle2D@CM2@@QEAA_NXZ")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern ulong ElementCount(cm2.bv* p0);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??1MeshPoint@quadmesh@mesher@CM2@@QEAA@XZ")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern cm2.bw* NodesInit(cm2.bw* p0);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?getIJ@MeshPoint@quadmesh@mesher@CM2@@QEBANI@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void NodesDestroy(cm2.bw* p0);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?getTop@MeshPoint@quadmesh@Triangle2D@CM2@@QEAAPEAVMeshElement@234@AEAU34@@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern cm2.bw* NodesCopy(cm2.bw* p0, cm2.bw* p1);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?_Divvy_in_place@_Vector_val@std@@QEAA_K_K0@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern double* NodeCoordinates(cm2.bw* p0, ulong p1, ulong p2);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?isTerminal@MeshPoint@quadmesh@Triangle2D@CM2@@QEAA_NXZ")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern ulong NodeCount(cm2.bw* p0);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?getR11@HGmat@quadmesh@mesher@CM2@@AEAAPEAGPEAU23@NN@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern cm2.bx* MatrixInit(cm2.bx* p0, double p1, double p2);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?_Emplace_reallocate@?$vector@NV?$allocator@N@std@@@std@@AEAAPEANQEBNAEB_K@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern double* NodeRow(cm2.bw* p0, ulong p1);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??1MeshElement@quadmesh@mesher@CM2@@QEAA@XZ")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern ulong NodeCapacity(cm2.bw* p0);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?HGmatexception@mesher@CM2@@YA_NPEBN0N1@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool NodesEmpty(cm2.bw* p0);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?getRX@HGmat@quadmesh@mesher@CM2@@QEFA_KPEBN@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern ulong NodeDimension(cm2.bw* p0);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?check@HGmat@quadmesh@mesher@CM2@@QEBA_NII@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool NodesCheck(cm2.bw* p0, ulong p1, ulong p2);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?check_sym@HGmat@quadmesh@mesher@CM2@@QEBA_NII@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static extern bool NodesCheckSymmetric(cm2.bw* p0, ulong p1, ulong p2);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?getImpl@HGise@quadmesh@mesher@CM2@@AEBAPEBNXZ")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern double* MatrixData(cm2.bx* p0);

	/// <summary>
	/// This overload and the next one share one EntryPoint. They resolve to the same native
	/// function and differ only in the arguments pushed, so the argument list must match what that
	/// function reads.
	/// </summary>
	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?symeig_sv@HGmat@quadmesh@mesher@CM2@@QEFAXIID_NPEA_KPEAI@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int SolveEigen(cm2.bw* p0, uint p1, uint p2, double p3, double p4, [MarshalAs(UnmanagedType.U1)] bool p5, cm2.bt* p6);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?symeig_sv@HGmat@quadmesh@mesher@CM2@@QEFAXIID_NPEA_KPEAI@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int SolveEigen(cm2.bw* p0, uint p1, uint p2, uint p3, cm2.bt* p4);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?eigsolveU@HGmat@quadmesh@mesher@CM2@@AEAAHI_KN_NPEAN22PEBPEBW4shift_invert@42@@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int SolveEigenShifted(cm2.bw* p0, uint p1, cm2.bx* p2, double p3, uint p4, cm2.bt* p5);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?getH@HGmat@quadmesh@mesher@CM2@@QEFAPEANAEA_K@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int MeshAddElement(cm2.bt* p0, cm2.bv* p1);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??1HGmat@quadmesh@mesher@CM2@@QEAA@XZ")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern cm2.bt* MeshClone(cm2.bt* p0);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?SVDX@mesher@CM2@@QEAAPEAXXZ")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern cm2.quadmesh.mesher* MesherInit(cm2.quadmesh.mesher* p0);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "dispatch_init_data_struct")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void MesherRun(cm2.quadmesh.mesher* p0, cm2.quadmesh.mesher.data_type* p1);

	/// <summary>
	/// No size argument is taken here. The destination must already have room for the whole source
	/// plus its terminator.
	/// </summary>
	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "strcpy")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void CopyChars(sbyte* p0, sbyte* p1);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "_Insert_range@?$vector@PEAUelement@mesher@CM2@@V?$allocator@PEAUelement@mesher@CM2@@@std@@@std@@QEAAXQEA_K00@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int Remesh(cm2.bw* p0, cm2.bv* p1, double p2, uint p3);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?write_material_gene@mesher@CM2@@QEAAHPEBDAEBVHGmat@12@W4element_type@234@@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int WriteMesh(sbyte* p0, cm2.bw* p1, cm2.bv* p2, cm2.element_type p3);

	/// <summary>
	/// Returns the quotient and remainder of p0 / p1 together in one struct.
	/// </summary>
	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "div")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern _div_t div(int p0, int p1);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "??4?$vector@DV?$allocator@D@std@@@std@@QEAAAEAV01@$$QEAV01@@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern std.ap* StringConcat(std.ap* p0, std.ap* p1, std.ap* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _getFiberPtrId();

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "_amsg_exit")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _amsg_exit(int p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void __security_init_cookie();

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "Sleep")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint p0);

	/// <summary>
	/// Both ThrowModuleLoadException overloads bind the same entry point; one passes an inner
	/// exception and the other does not. InitializeModule reports load failures through them with
	/// the stored error message.
	/// </summary>
	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "_FindAndUnlinkFrame")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ThrowModuleLoadException(string p0, Exception p1);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "_FindAndUnlinkFrame")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ThrowModuleLoadException(string p0);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "_execute_onexit_table")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ExecuteExitTable();

	/// <summary>
	/// CleanupOnFailure calls this with the exception that started the cleanup and the one the
	/// cleanup itself raised, or null in their place.
	/// </summary>
	[DllImport("msvcp140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "?_Throw_objects@@YAXAEAVexception@@0@Z")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ThrowModuleUninitializationException(Exception p0, Exception p1);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "_register_thread_local_exe_atexit_callback")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void RegisterUnloadHandler(EventHandler p0);

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "_cexit")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _cexit();

	[DllImport("ucrtbased.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "terminate")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void terminate();

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "__FrameUnwindFilter")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	/// <summary>
	/// A pointer stored after this call must be turned back with _decode_pointer before it is
	/// dereferenced. _encoded_null gives the encoded form of null, for comparing against stored
	/// values.
	/// </summary>
	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "_encode_pointer")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _encode_pointer(void* p0);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "_decode_pointer")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _decode_pointer(void* p0);

	[DllImport("msvcr140d.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true, EntryPoint = "_encoded_null")]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _encoded_null();

	/// <summary>
	/// Frees a binary tree of native nodes post-order through the pointer slot that holds its root.
	/// Each node keeps its two child pointers at byte offsets 8 and 16, and the children are freed
	/// first. Recursion depth equals the tree height. Because every freed slot is zeroed, a second
	/// call on the same slot, or on a child slot already cleared, returns straight away.
	/// </summary>
	internal unsafe static void DeleteShapeTree(sbt_t_shape** sbtree)
	{
		// The slot holds a node address as a 64-bit value; zero means an empty subtree and stops
		// the recursion.
		ulong num = (ulong)(*(long*)sbtree);
		if (num != 0UL)
		{
			// The address of a child slot is passed, not the child itself, so the recursive call
			// can zero that slot after freeing the child.
			DeleteShapeTree((sbt_t_shape**)(num + 8UL));
			DeleteShapeTree((sbt_t_shape**)(*(long*)sbtree + 16L));
			// Reads the slot again after the children are freed and frees only if it is still
			// non-zero.
			num = (ulong)(*(long*)sbtree);
			if (num != 0UL)
			{
				// Zeroing the slot right after delete leaves the parent holding null instead of a
				// freed address.
				delete((void*)num);
				*(long*)sbtree = 0L;
			}
		}
	}

	internal unsafe static void DestroyTriMeshGenerator(TriMeshGeneratorNative* generator)
	{
	}

	/// <summary>
	/// Sets up the shared floating-point constants. The loop halves hw until adding it to 1.0 no
	/// longer changes the sum; on IEEE doubles that ends at hw = 2^-53, after 53 halvings. iw
	/// doubles on every other halving, 27 times in those 53 passes, so it ends at 2^27 + 1 =
	/// 134217729. The seven values after the loop are fixed polynomials in hw. For example, jq = (3
	/// + 8·hw)·hw, which is slightly more than 3·2^-53. These globals must be set before any code
	/// reads them.
	/// </summary>
	internal unsafe static void InitExactArithmetic(TriMeshGeneratorNative* generator)
	{
		double check;
		double lastCheck;
		int everyOther = 1;
		hw = 1.0;
		iw = 1.0;
		check = 1.0;
		do
		{
			// lastCheck holds the previous sum. The second loop test ends the loop if the sum
			// stops changing between passes, even when it never rounds to exactly 1.0.
			lastCheck = check;
			hw = hw * 0.5;
			// The toggle makes iw grow by one doubling for every two halvings of hw, so iw tracks
			// roughly the square root of 1/hw.
			if (everyOther != 0)
			{
				iw *= 2.0;
				everyOther = 0;
			}
			else
			{
				everyOther = 1;
			}
			check = hw + 1.0;
		}
		while (check != 1.0 && check != lastCheck);
		iw++;
		jq = (hw * 8.0 + 3.0) * hw;
		jb = (hw * 16.0 + 3.0) * hw;
		jx = (hw * 12.0 + 2.0) * hw;
		hy = (hw * 64.0 + 9.0) * hw * hw;
		ik = (hw * 96.0 + 10.0) * hw;
		ji = (hw * 48.0 + 4.0) * hw;
		jk = (hw * 576.0 + 44.0) * hw * hw;
	}

	/// <summary>
	/// Linear congruential step on the shared state ir, followed by scaling into the range 0 to
	/// choices - 1. ir stays below 714025, so ir·1366 + 150889 is at most about 975 million and
	/// fits in a uint without overflow. For choices = 3 the divisor is 714025/3 + 1 = 238009, and
	/// the largest state 714024 maps to 2. choices = 0 divides by zero and throws. The sequence is
	/// fixed by ir's starting value, and every caller shares that one state.
	/// </summary>
	internal unsafe static uint NextRandom(TriMeshGeneratorNative* generator, uint choices)
	{
		ir = (ir * 1366 + 150889) % 714025;
		return ir / (714025 / choices + 1);
	}

	/// <summary>
	/// Builds the matrix in two steps. _mat_create sizes the row-pointer array for row by col. If
	/// that returns null, null comes back without calling mat_fill; otherwise mat_fill receives the
	/// type and its result is returned.
	/// </summary>
	internal unsafe static double** mat_create(int row, int col, int type)
	{
		double** ptr;
		ptr = _mat_create(row, col);
		if (ptr != null)
		{
			return mat_fill(ptr, type);
		}
		return null;
	}

	/// <summary>
	/// Runs the destroy step, then frees the block only when bit 0 of flags is set; other bits are
	/// ignored. The same pointer is returned either way, so after a freeing call it must not be
	/// dereferenced.
	/// </summary>
	internal unsafe static void* DeleteShapeFunction(ShapeFunction* shape, uint flags)
	{
		DestroyShapeFunction(shape);
		if ((flags & 1U) != 0U)
		{
			delete((void*)shape);
		}
		return shape;
	}

	internal unsafe static void DestroyShapeFunction(ShapeFunction* shape)
	{
	}

	/// <summary>
	/// Bilinear shape functions on the reference square with zi and eta each in [-1, 1], with
	/// 1-based node index i. Node 1 is where (-1,-1) gives 1, node 2 (1,-1), node 3 (1,1) and node
	/// 4 (-1,1). At the centre (0,0) each returns 0.25, so they sum to 1. Any other i returns 0, so
	/// a 0-based index silently gives zeros. The shape argument is not read.
	/// </summary>
	internal unsafe static double QuadShape(ShapeFunction* shape, int i, double zi, double eta)
	{
		switch (i)
		{
		case 1:
			return (1.0 - zi) * (1.0 - eta) * 0.25;
		case 2:
			return (1.0 - eta) * (zi + 1.0) * 0.25;
		case 3:
			return (zi + 1.0) * (eta + 1.0) * 0.25;
		case 4:
			return (1.0 - zi) * (eta + 1.0) * 0.25;
		default:
			return 0.0;
		}
	}

	/// <summary>
	/// Partial derivatives of QuadShape with respect to zi. They depend only on eta; for example,
	/// node 2 at eta = -1 gives 0.5. The index rules match QuadShape.
	/// </summary>
	internal unsafe static double QuadShapeDZi(ShapeFunction* shape, int i, double zi, double eta)
	{
		switch (i)
		{
		case 1:
			return (1.0 - eta) * -0.25;
		case 2:
			return (1.0 - eta) * 0.25;
		case 3:
			return (eta + 1.0) * 0.25;
		case 4:
			return (eta + 1.0) * -0.25;
		default:
			return 0.0;
		}
	}

	/// <summary>
	/// Partial derivatives of QuadShape with respect to eta. They depend only on zi; for example,
	/// node 3 at zi = 1 gives 0.5. The four values sum to zero for any zi.
	/// </summary>
	internal unsafe static double QuadShapeDEta(ShapeFunction* shape, int i, double zi, double eta)
	{
		switch (i)
		{
		case 1:
			return (1.0 - zi) * -0.25;
		case 2:
			return (zi + 1.0) * -0.25;
		case 3:
			return (zi + 1.0) * 0.25;
		case 4:
			return (1.0 - zi) * 0.25;
		default:
			return 0.0;
		}
	}

	/// <summary>
	/// Linear triangle shape functions in area coordinates. Node 1 is 1 where zi = 1, node 2 is 1
	/// where eta = 1, and node 3 is 1 at the origin, so the three always sum to 1. Points with zi +
	/// eta &gt; 1 lie outside the triangle and give a negative node-3 value. Indices outside 1 to 3
	/// return 0.
	/// </summary>
	internal unsafe static double TriShape(ShapeFunction* shape, int i, double zi, double eta)
	{
		switch (i)
		{
		case 1:
			return zi;
		case 2:
			return eta;
		case 3:
			return 1.0 - zi - eta;
		default:
			return 0.0;
		}
	}

	/// <summary>
	/// The derivatives are constant because the functions are linear: +1, 0 and -1 across the three
	/// nodes, summing to zero.
	/// </summary>
	internal unsafe static double TriShapeDZi(ShapeFunction* shape, int i, double zi, double eta)
	{
		switch (i)
		{
		case 1:
			return 1.0;
		case 2:
			return 0.0;
		case 3:
			return -1.0;
		default:
			return 0.0;
		}
	}

	/// <summary>
	/// Same constant pattern as TriShapeDZi, with the roles of nodes 1 and 2 swapped.
	/// </summary>
	internal unsafe static double TriShapeDEta(ShapeFunction* shape, int i, double zi, double eta)
	{
		switch (i)
		{
		case 1:
			return 0.0;
		case 2:
			return 1.0;
		case 3:
			return -1.0;
		default:
			return 0.0;
		}
	}

	/// <summary>
	/// Same destroy-then-maybe-free pattern as DeleteShapeFunction, with vn as the destroy step.
	/// </summary>
	internal unsafe static void* DeleteInputHolder(tagInputHolder* holder, uint flags)
	{
		vn(holder);
		if ((flags & 1U) != 0U)
		{
			delete((void*)holder);
		}
		return holder;
	}

	/// <summary>
	/// The body is empty, so the ConstructInPlace helpers release nothing through this overload
	/// when their copy fails.
	/// </summary>
	internal unsafe static void delete(void* pointer, void* place)
	{
	}

	/// <summary>
	/// Calls DestroyTriMeshGenerator, whose body is empty, then frees the block when bit 0 of flags
	/// is set.
	/// </summary>
	internal unsafe static void* DeleteTriMeshGenerator(TriMeshGeneratorNative* generator, uint flags)
	{
		DestroyTriMeshGenerator(generator);
		if ((flags & 1U) != 0U)
		{
			delete((void*)generator);
		}
		return generator;
	}

	/// <summary>
	/// Each ReleaseContainer overload reinterprets the pointer as the type named in its cast and
	/// hands it to the matching helper. The overloads differ only in which helper and cast they
	/// use.
	/// </summary>
	internal unsafe static void ReleaseContainer(std.bh* container)
	{
		zo((std.aw*)container);
	}

	internal unsafe static void ReleaseContainer(std.bj* container)
	{
		zy((std.ax*)container);
	}

	internal unsafe static void ReleaseContainer(std.bk* container)
	{
		aak((std.ay*)container);
	}

	internal unsafe static void ReleaseContainer(std.bi* container)
	{
		aau((std.az*)container);
	}

	internal unsafe static void ReleaseContainer(std.bl* container)
	{
		aay((std.ba*)container);
	}

	internal unsafe static void ReleaseContainer(std.bm* container)
	{
		abc((std.bb*)container);
	}

	internal unsafe static void ReleaseContainer(std.bn* container)
	{
		abk((std.bc*)container);
	}

	/// <summary>
	/// Copies source into target through xq and returns target, so calls can be chained like an
	/// assignment.
	/// </summary>
	[SpecialName]
	internal unsafe static std.bk* CopyContainer(std.bk* target, std.bk* source)
	{
		xq((std.ay*)target, (std.ay*)source);
		return target;
	}

	[SpecialName]
	internal unsafe static std.bj* CopyContainer(std.bj* target, std.bj* source)
	{
		xj((std.ax*)target, (std.ax*)source);
		return target;
	}

	[SpecialName]
	internal unsafe static std.bh* CopyContainer(std.bh* target, std.bh* source)
	{
		xc((std.aw*)target, (std.aw*)source);
		return target;
	}

	/// <summary>
	/// Passes 0 as the second argument to zd, then returns the same pointer so construction can be
	/// used inline.
	/// </summary>
	internal unsafe static std.bs* InitContainer(std.bs* container)
	{
		zd(container, 0UL);
		return container;
	}

	internal unsafe static void ClearContainer(std.bs* container)
	{
		ze(container);
	}

	internal unsafe static std.bq* InitContainer(std.bq* container)
	{
		aad(container, 0UL);
		return container;
	}

	internal unsafe static void ClearContainer(std.bq* container)
	{
		aae(container);
	}

	internal unsafe static std.cd* InitContainer(std.cd* container)
	{
		aao(container, 0UL);
		return container;
	}

	internal unsafe static void ClearContainer(std.cd* container)
	{
		aap(container);
	}

	/// <summary>
	/// An iterator is a single 64-bit node address. The element is stored 24 bytes into the node,
	/// and this returns its address without checking for an end or null node.
	/// </summary>
	internal unsafe static std.cb* Dereference(std.aw.iterator* iterator)
	{
		return (std.cb*)(*(long*)iterator + 24L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NotEqual(std.aw.const_iterator* left, std.aw.const_iterator* right)
	{
		// Two iterators are equal exactly when they hold the same node address; element values are
		// not compared.
		return (byte)((*(long*)left != *(long*)right) ? 1 : 0) != 0;
	}

	internal unsafe static std.ci* Dereference(std.az.iterator* iterator)
	{
		return (std.ci*)(*(long*)iterator + 24L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NotEqual(std.az.const_iterator* left, std.az.const_iterator* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1 : 0) != 0;
	}

	/// <summary>
	/// Strict less-than on the two pointed-to ints, so equal keys compare false both ways. The
	/// comparer argument is not read.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsLess(std.bf* comparer, int* left, int* right)
	{
		return (byte)((*left < *right) ? 1 : 0) != 0;
	}

	/// <summary>
	/// Returns the node itself viewed as the address of its first pointer-sized field.
	/// </summary>
	internal unsafe static std.dj._Node** FirstLink(std.dj._Node* node)
	{
		return (std.dj._Node**)node;
	}

	/// <summary>
	/// zl does the construction. The comparer and allocator arguments are not read by any
	/// ConstructTree overload.
	/// </summary>
	internal unsafe static std.aw* ConstructTree(std.aw* tree, std.bf* comparer, std.cn* allocator)
	{
		zl(tree);
		return tree;
	}

	internal unsafe static std.dk._Node** FirstLink(std.dk._Node* node)
	{
		return (std.dk._Node**)node;
	}

	internal unsafe static std.ax* ConstructTree(std.ax* tree, std.bf* comparer, std.ct* allocator)
	{
		zv(tree);
		return tree;
	}

	internal unsafe static std.ay* ConstructTree(std.ay* tree, std.bf* comparer, std.db* allocator)
	{
		aai(tree);
		return tree;
	}

	internal unsafe static std.az* ConstructTree(std.az* tree, std.bf* comparer, std.du* allocator)
	{
		adr(tree);
		return tree;
	}

	internal unsafe static std.ba* ConstructTree(std.ba* tree, std.bf* comparer, std.eb* allocator)
	{
		ady(tree);
		return tree;
	}

	internal unsafe static std.bb* ConstructTree(std.bb* tree, std.bg* comparer, std.eh* allocator)
	{
		aef(tree);
		return tree;
	}

	internal unsafe static std.dq._Node** FirstLink(std.dq._Node* node)
	{
		return (std.dq._Node**)node;
	}

	internal unsafe static std.bc* ConstructTree(std.bc* tree, std.bg* comparer, std.en* allocator)
	{
		aek(tree);
		return tree;
	}

	/// <summary>
	/// Stores the node address as the iterator's only field; passing null gives an iterator that
	/// must not be dereferenced.
	/// </summary>
	internal unsafe static std.ax.iterator* InitIterator(std.ax.iterator* iterator, std.dk._Node* node)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	/// <summary>
	/// Advances in place through afg and returns the same iterator, the pre-increment form.
	/// </summary>
	internal unsafe static std.ax.iterator* Increment(std.ax.iterator* iterator)
	{
		afg((std.ax.const_iterator*)iterator);
		return iterator;
	}

	internal unsafe static std.aw.iterator* InitIterator(std.aw.iterator* iterator, std.dj._Node* node)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static std.aw.iterator* Increment(std.aw.iterator* iterator)
	{
		afh((std.aw.const_iterator*)iterator);
		return iterator;
	}

	internal unsafe static std.bc.iterator* InitIterator(std.bc.iterator* iterator, std.dq._Node* node)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static std.bc.iterator* Increment(std.bc.iterator* iterator)
	{
		afj((std.bc.const_iterator*)iterator);
		return iterator;
	}

	internal unsafe static std.az.iterator* InitIterator(std.az.iterator* iterator, std.dm._Node* node)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	/// <summary>
	/// The element count is not read; the whole block is released in one delete whatever count is
	/// passed.
	/// </summary>
	internal unsafe static void Deallocate(std.cj* allocator, int* pointer, ulong count)
	{
		delete((void*)pointer);
	}

	/// <summary>
	/// Forwards to the three-argument DestroyRange with the owning container reinterpreted as its
	/// allocator.
	/// </summary>
	internal unsafe static void DestroyRange(std.bs* owner, std.ap* first, std.ap* last)
	{
		DestroyRange(first, last, (std.cl*)owner);
	}

	internal unsafe static void Deallocate(std.cl* allocator, std.ap* pointer, ulong count)
	{
		delete((void*)pointer);
	}

	internal unsafe static void Deallocate(std.et* allocator, std.dj._Node* pointer, ulong count)
	{
		delete((void*)pointer);
	}

	internal unsafe static void Deallocate(std.eu* allocator, std.dk._Node* pointer, ulong count)
	{
		delete((void*)pointer);
	}

	/// <summary>
	/// Passes flags 0 to DeleteNode, so aht runs on the node but its memory is not released here.
	/// </summary>
	internal unsafe static void FreeNode(std.eu* allocator, std.dk._Node* node)
	{
		DeleteNode(node, 0U);
	}

	internal unsafe static void DestroyRange(std.bq* owner, std.bj* first, std.bj* last)
	{
		DestroyRange(first, last, (std.cz*)owner);
	}

	internal unsafe static void Deallocate(std.cz* allocator, std.bj* pointer, ulong count)
	{
		delete((void*)pointer);
	}

	internal unsafe static std.dl._Node** FirstLink(std.dl._Node* node)
	{
		return (std.dl._Node**)node;
	}

	internal unsafe static void Deallocate(std.ev* allocator, std.dl._Node* pointer, ulong count)
	{
		delete((void*)pointer);
	}

	internal unsafe static void Deallocate(std.dh* allocator, sMeshPoint** pointer, ulong count)
	{
		delete((void*)pointer);
	}

	internal unsafe static std.dm._Node** FirstLink(std.dm._Node* node)
	{
		return (std.dm._Node**)node;
	}

	internal unsafe static void Deallocate(std.ew* allocator, std.dm._Node* pointer, ulong count)
	{
		delete((void*)pointer);
	}

	internal unsafe static std.dn._Node** FirstLink(std.dn._Node* node)
	{
		return (std.dn._Node**)node;
	}

	internal unsafe static void Deallocate(std.ex* allocator, std.dn._Node* pointer, ulong count)
	{
		delete((void*)pointer);
	}

	internal unsafe static std.dp._Node** FirstLink(std.dp._Node* node)
	{
		return (std.dp._Node**)node;
	}

	internal unsafe static void Deallocate(std.ey* allocator, std.dp._Node* pointer, ulong count)
	{
		delete((void*)pointer);
	}

	internal unsafe static void Deallocate(std.ez* allocator, std.dq._Node* pointer, ulong count)
	{
		delete((void*)pointer);
	}

	/// <summary>
	/// Each AllocateNodes overload forwards the count to its helper with 0 as the second argument;
	/// the allocator argument is not read.
	/// </summary>
	internal unsafe static std.dj._Node* AllocateNodes(std.et* allocator, ulong count)
	{
		return ahl(count, 0L);
	}

	internal unsafe static std.dk._Node* AllocateNodes(std.eu* allocator, ulong count)
	{
		return ahm(count, 0L);
	}

	internal unsafe static std.dl._Node* AllocateNodes(std.ev* allocator, ulong count)
	{
		return ahn(count, 0L);
	}

	internal unsafe static std.dq._Node* AllocateNodes(std.ez* allocator, ulong count)
	{
		return aho(count, 0L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NotEqual(std.ax.const_iterator* left, std.ax.const_iterator* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1 : 0) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NotEqual(std.ay.const_iterator* left, std.ay.const_iterator* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1 : 0) != 0;
	}

	internal unsafe static std.dm._Node* AllocateNodes(std.ew* allocator, ulong count)
	{
		return ahp(count, 0L);
	}

	/// <summary>
	/// Copies the range [first, last) into destination through ahu, with the owner reinterpreted as
	/// the allocator, and returns the helper's result.
	/// </summary>
	internal unsafe static std.bj* CopyRange(std.bq* owner, std.at first, std.at last, std.bj* destination)
	{
		return ahu(first, last, destination, (std.cz*)owner);
	}

	internal unsafe static int* CopyRange(std.br* owner, std.ar first, std.ar last, int* destination)
	{
		return ahv(first, last, destination, (std.cj*)owner);
	}

	internal unsafe static int* CopyRange(std.br* owner, int* first, int* last, int* destination)
	{
		return aiu(first, last, destination, (std.cj*)owner);
	}

	/// <summary>
	/// aia is called with the range and a pointer to the value; the value is passed by address, not
	/// by value.
	/// </summary>
	internal unsafe static void FillRange(int* first, int* last, int* value)
	{
		aia(first, last, value);
	}

	internal unsafe static void DestroyRange(std.ap* first, std.ap* last, std.cl* allocator)
	{
		// The default-constructed tag value carries no data; only its type is passed, which picks
		// the aha overload.
		std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
		aha(first, last, allocator, tag);
	}

	internal unsafe static void DestroyRange(std.bj* first, std.bj* last, std.cz* allocator)
	{
		std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
		ahc(first, last, allocator, tag);
	}

	internal unsafe static std.bj* CopyRange(std.bq* owner, std.bj* first, std.bj* last, std.bj* destination)
	{
		return aic(first, last, destination, (std.cz*)owner);
	}

	internal unsafe static sMeshPoint** CopyRange(std.cd* owner, sMeshPoint** first, sMeshPoint** last, sMeshPoint** destination)
	{
		return aiv(first, last, destination, (std.dh*)owner);
	}

	internal unsafe static void FillRange(sMeshPoint** first, sMeshPoint** last, sMeshPoint** value)
	{
		aif(first, last, value);
	}

	/// <summary>
	/// When both pointers are the same the swap is skipped, so a character swapped with itself is
	/// left untouched.
	/// </summary>
	internal unsafe static void SwapChars(sbyte* left, sbyte* right)
	{
		if ((nint)left != (nint)right)
		{
			sbyte b = *left;
			*left = *right;
			*right = b;
		}
	}

	/// <summary>
	/// aht runs first. Bit 0 of flags then decides whether the node memory is released. FreeNode
	/// passes 0, so only the aht step runs.
	/// </summary>
	internal unsafe static void* DeleteNode(std.dk._Node* node, uint flags)
	{
		aht(node);
		if ((flags & 1U) != 0U)
		{
			delete((void*)node);
		}
		return node;
	}

	/// <summary>
	/// The constructed flag tracks whether the copy completed. It is set even when target is null,
	/// in which case nothing is copied. If CopyContainer throws, the finally block runs the empty
	/// two-argument delete before the exception continues to the caller.
	/// </summary>
	internal unsafe static void ConstructInPlace(std.bj* target, std.bj* value)
	{
		bool constructed = false;
		try
		{
			if (target != null)
			{
				CopyContainer(target, value);
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)target, (void*)target);
			}
		}
	}

	/// <summary>
	/// StringDestroy releases the string's contents; bit 0 of flags then decides whether the string
	/// object's own memory is freed as well.
	/// </summary>
	internal unsafe static void* DeleteString(std.ap* text, uint flags)
	{
		StringDestroy(text);
		if ((flags & 1U) != 0U)
		{
			delete((void*)text);
		}
		return text;
	}

	internal unsafe static void* DeleteContainer(std.bj* container, uint flags)
	{
		ReleaseContainer(container);
		if ((flags & 1U) != 0U)
		{
			delete((void*)container);
		}
		return container;
	}

	/// <summary>
	/// akl is the destroy step here, the same call ReleaseList makes for this type, followed by the
	/// flag-controlled free.
	/// </summary>
	internal unsafe static void* DeleteContainer(std.fp* list, uint flags)
	{
		akl(list);
		if ((flags & 1U) != 0U)
		{
			delete((void*)list);
		}
		return list;
	}

	internal unsafe static void ReleaseList(std.fm* list)
	{
		akf(list);
	}

	internal unsafe static void ReleaseList(std.fp* list)
	{
		akl(list);
	}

	/// <summary>
	/// Writes a zero node address, leaving an iterator that points at no node.
	/// </summary>
	internal unsafe static std.fp.fr* ResetIterator(std.fp.fr* iterator)
	{
		*(long*)iterator = 0L;
		return iterator;
	}

	/// <summary>
	/// For this list type the value sits 16 bytes into the node, unlike the tree nodes, where it
	/// sits at 24.
	/// </summary>
	internal unsafe static int* ListValue(std.fp.fr* iterator)
	{
		return (int*)(*(long*)iterator + 16L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NotEqual(std.fp.fq* left, std.fp.fq* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1 : 0) != 0;
	}

	internal unsafe static void Deallocate(std.fv* allocator, std.ft._Node* pointer, ulong count)
	{
		delete((void*)pointer);
	}

	internal unsafe static void Deallocate(std.fw* allocator, std.fu._Node* pointer, ulong count)
	{
		delete((void*)pointer);
	}

	/// <summary>
	/// Copies the node address from value into the slot only when the slot pointer is non-null; a
	/// null slot is skipped silently.
	/// </summary>
	internal unsafe static void ConstructPointer(std.fx* allocator, std.ft._Node** pointer, std.ft._Node** value)
	{
		if (pointer != null)
		{
			*(long*)pointer = *(long*)value;
		}
	}

	internal unsafe static void ConstructPointer(std.fy* allocator, std.fu._Node** pointer, std.fu._Node** value)
	{
		if (pointer != null)
		{
			*(long*)pointer = *(long*)value;
		}
	}

	/// <summary>
	/// Copies the string range [first, last) to destination through alg and returns what alg
	/// returns.
	/// </summary>
	internal unsafe static std.ap* CopyRange(std.bs* owner, std.ap* first, std.ap* last, std.ap* destination)
	{
		return alg(first, last, destination, (std.cl*)owner);
	}

	/// <summary>
	/// Same guarded pattern as the container ConstructInPlace, but the copy is done with
	/// StringAssign.
	/// </summary>
	internal unsafe static void ConstructInPlace(std.ap* target, std.ap* value)
	{
		bool constructed = false;
		try
		{
			if (target != null)
			{
				StringAssign(target, value);
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete((void*)target, (void*)target);
			}
		}
	}

	internal unsafe static void ReleaseMap(std.gg* map)
	{
		anf((std.ge*)map);
	}

	internal unsafe static void ReleaseMap(std.gh* map)
	{
		ann((std.gf*)map);
	}

	internal unsafe static void DestroyQuadMesh(CQuadMeshCM2* mesh)
	{
	}

	/// <summary>
	/// Returns the element address 24 bytes into the iterator's current node, the same layout as
	/// the other tree iterators.
	/// </summary>
	internal unsafe static std.gl* Dereference(std.gf.iterator* iterator)
	{
		return (std.gl*)(*(long*)iterator + 24L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NotEqual(std.gf.const_iterator* left, std.gf.const_iterator* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1 : 0) != 0;
	}

	internal unsafe static std.gj* Dereference(std.ge.iterator* iterator)
	{
		return (std.gj*)(*(long*)iterator + 24L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NotEqual(std.ge.const_iterator* left, std.ge.const_iterator* right)
	{
		return (byte)((*(long*)left != *(long*)right) ? 1 : 0) != 0;
	}

	internal unsafe static std.fa* Dereference(std.ay.iterator* iterator)
	{
		return (std.fa*)(*(long*)iterator + 24L);
	}

	internal unsafe static std.bp* Dereference(std.ax.iterator* iterator)
	{
		return (std.bp*)(*(long*)iterator + 24L);
	}

	internal unsafe static std.gp._Node** FirstLink(std.gp._Node* node)
	{
		return (std.gp._Node**)node;
	}

	internal unsafe static std.ge* ConstructTree(std.ge* tree, std.bf* comparer, std.gr* allocator)
	{
		aoa(tree);
		return tree;
	}

	/// <summary>
	/// The key is taken from the first 4 bytes of the value, read as an int.
	/// </summary>
	internal unsafe static int* KeyOf(std.gj* value)
	{
		return (int*)value;
	}

	internal unsafe static std.gq._Node** FirstLink(std.gq._Node* node)
	{
		return (std.gq._Node**)node;
	}

	internal unsafe static std.gf* ConstructTree(std.gf* tree, std.bf* comparer, std.gx* allocator)
	{
		aok(tree);
		return tree;
	}

	internal unsafe static std.gf.iterator* InitIterator(std.gf.iterator* iterator, std.gq._Node* node)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static std.gf.iterator* Increment(std.gf.iterator* iterator)
	{
		aox((std.gf.const_iterator*)iterator);
		return iterator;
	}

	internal unsafe static std.ge.iterator* InitIterator(std.ge.iterator* iterator, std.gp._Node* node)
	{
		*(long*)iterator = (long)node;
		return iterator;
	}

	internal unsafe static std.ge.iterator* Increment(std.ge.iterator* iterator)
	{
		aoz((std.ge.const_iterator*)iterator);
		return iterator;
	}

	/// <summary>
	/// Equality counterpart of NotEqual, again comparing only the node addresses.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool AreEqual(std.ge.const_iterator* left, std.ge.const_iterator* right)
	{
		return (byte)((*(long*)left == *(long*)right) ? 1 : 0) != 0;
	}

	/// <summary>
	/// Unwraps the iterator to its raw node address.
	/// </summary>
	internal unsafe static std.gp._Node* NodeOf(std.ge.const_iterator* iterator)
	{
		return (std.gp._Node*)(*(long*)iterator);
	}

	internal unsafe static std.az.iterator* Increment(std.az.iterator* iterator)
	{
		apb((std.az.const_iterator*)iterator);
		return iterator;
	}

	internal unsafe static void Deallocate(std.hd* allocator, std.gp._Node* pointer, ulong count)
	{
		delete((void*)pointer);
	}

	internal unsafe static void Deallocate(std.he* allocator, std.gq._Node* pointer, ulong count)
	{
		delete((void*)pointer);
	}

	/// <summary>
	/// Steps the iterator backwards in place through apa and returns it for chaining.
	/// </summary>
	internal unsafe static std.ge.const_iterator* Decrement(std.ge.const_iterator* iterator)
	{
		apa(iterator);
		return iterator;
	}

	internal unsafe static std.ge.const_iterator* Increment(std.ge.const_iterator* iterator)
	{
		aoz(iterator);
		return iterator;
	}

	internal unsafe static std.gp._Node* AllocateNodes(std.hd* allocator, ulong count)
	{
		return apk(count, 0L);
	}

	internal unsafe static std.gq._Node* AllocateNodes(std.he* allocator, ulong count)
	{
		return apl(count, 0L);
	}

	/// <summary>
	/// A reason of uint.MaxValue in __native_dllmain_reason gives true straight away. So does any
	/// value other than uint.MaxValue in __native_vcclrit_reason. Otherwise the result is false
	/// only for dllmain reasons 0 and 1. For example, dllmain reason 1 with vcclrit reason
	/// uint.MaxValue gives false, while dllmain reason 2 gives true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsSafeForManagedCode()
	{
		if (__native_dllmain_reason == uint.MaxValue)
		{
			return true;
		}
		if (__native_vcclrit_reason != uint.MaxValue)
		{
			return true;
		}
		return __native_dllmain_reason != 1U && __native_dllmain_reason != 0U;
	}

	/// <summary>
	/// The cookie is not read. GC.KeepAlive receives a boxed int, and the callback always reports
	/// 0.
	/// </summary>
	internal unsafe static int KeepAliveCallback(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True when app() holds and ol is clear, or when apq() holds, oq is clear and the native
	/// start-up state is still uninitialized. Otherwise false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool NeedsInitialization()
	{
		if ((app() && !ol) || (apq() && !oq && __native_startup_state == __enative_startup_state.uninitialized))
		{
			return true;
		}
		return false;
	}

	internal static void ResetInitialized()
	{
		initialized = 0;
	}

	internal static void ResetUninitialized()
	{
		uninitialized = 0;
	}

	internal static void ResetIsDefaultDomain()
	{
		isDefaultDomain = false;
	}

	internal static void ResetVtablesState()
	{
		vtablesState = g.Progress.State.Uninitialized;
	}

	internal static void ResetPerProcessState()
	{
		perProcessState = g.Progress.State.Uninitialized;
	}

	internal static void ResetPerAppDomainState()
	{
		perAppDomainState = g.Progress.State.Uninitialized;
	}

	internal static void ResetNativeState()
	{
		nativeState = g.Progress.State.Uninitialized;
	}

	/// <summary>
	/// The message is stored before aps runs. If aps throws, the module-load failure reports this
	/// text through GetErrorMessage.
	/// </summary>
	internal unsafe static void InitializeDefaultDomain(LanguageSupport* languageSupport)
	{
		SetErrorMessage((hf*)languageSupport, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		aps();
	}

	/// <summary>
	/// Sets the failure text first, then hooks OnDomainUnload to the unload events through the
	/// native registration entry point.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void InitializeUninitializer(LanguageSupport* languageSupport)
	{
		SetErrorMessage((hf*)languageSupport, "The C++ module failed to load during registration for the unload events.\n");
		RegisterUnloadHandler(new EventHandler(OnDomainUnload));
	}

	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs the exit callback and clears ol and oq. _cexit runs only while ov is set. ov is then
	/// cleared and the start-up state reset, so a second call skips _cexit until something sets ov
	/// again. The cookie is not read, and the return value is always 0.
	/// </summary>
	internal unsafe static int NativeExitCallback(void* cookie)
	{
		_exit_callback();
		ol = false;
		if (ov)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.uninitialized;
			ov = false;
		}
		oq = false;
		return 0;
	}

	[PrePrepareMethod]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal static void OnDomainUnload(object source, EventArgs arguments)
	{
		// Requires initialized to be non-zero. The Interlocked.Exchange makes only the first
		// caller, across all threads, enter the block.
		if (initialized != 0 && Interlocked.Exchange(ref uninitialized, 1) == 0)
		{
			// The decrement mirrors the increment in InitializeModule. Only the call that brings
			// os to zero runs aqj, after the app exit callback.
			bool lastDomain = Interlocked.Decrement(ref os) == 0;
			_app_exit_callback();
			if (lastDomain)
			{
				aqj();
			}
		}
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void CleanupOnFailure(LanguageSupport* languageSupport, Exception innerException)
	{
		// Undoes the os increment made by InitializeModule and runs the same exit path as an
		// unload.
		try
		{
			bool lastDomain = Interlocked.Decrement(ref os) == 0;
			RunAppExitCallback();
			if (lastDomain)
			{
				aqj();
			}
		}
		catch (Exception exception)
		{
			// A failure while cleaning up is reported together with the load exception that
			// triggered the cleanup. The untyped catch below handles throws that are not Exception
			// objects and passes null in their place.
			ThrowModuleUninitializationException(innerException, exception);
		}
		catch
		{
			ThrowModuleUninitializationException(innerException, null);
		}
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void InitializeModule(LanguageSupport* languageSupport)
	{
		// flag records whether os has been incremented, so the catch blocks call CleanupOnFailure
		// only when there is an increment to undo.
		bool flag = false;
		// Runs the increment inside a finally of a constrained region. The increment and the flag
		// update then complete together, without an asynchronous interruption falling between
		// them.
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			// Stored before any work, so GetErrorMessage in the catch blocks has a message even if
			// the first later step fails. Inner steps such as InitializeDefaultDomain overwrite it
			// with more specific text.
			SetErrorMessage((hf*)languageSupport, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref os);
				flag = true;
			}
			aqg(languageSupport);
		}
		catch (Exception exception)
		{
			if (flag)
			{
				CleanupOnFailure(languageSupport, exception);
			}
			// The exception is rethrown as a load exception carrying the last message set, after
			// any counter cleanup has run.
			ThrowModuleLoadException(GetErrorMessage((hf*)languageSupport), exception);
		}
		catch
		{
			if (flag)
			{
				CleanupOnFailure(languageSupport, null);
			}
			ThrowModuleLoadException(GetErrorMessage((hf*)languageSupport), (Exception)null);
		}
	}

	/// <summary>
	/// Gives the support object its GCHandle slot, which SetErrorMessage and GetErrorMessage need.
	/// DestroyLanguageSupport must be called later to release the handle.
	/// </summary>
	internal unsafe static LanguageSupport* ConstructLanguageSupport(LanguageSupport* languageSupport)
	{
		AllocateHandle((hf*)languageSupport);
		return languageSupport;
	}

	internal unsafe static void DestroyLanguageSupport(LanguageSupport* languageSupport)
	{
		FreeHandle((hf*)languageSupport);
	}

	[DebuggerStepThrough]
	internal unsafe static hf* AllocateHandle(hf* holder)
	{
		// Allocates a normal GCHandle with no target and stores its raw value in the first 8 bytes
		// of the holder. SetErrorMessage later fills the target.
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(long*)holder = (long)intPtr.ToPointer();
		return holder;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeHandle(hf* holder)
	{
		// Rebuilds the handle from the stored value, frees it, and zeroes the slot. Every other
		// holder helper must be called only between AllocateHandle and this call.
		GCHandle gCHandle = (GCHandle)new IntPtr(*(long*)holder);
		gCHandle.Free();
		*(long*)holder = 0L;
	}

	[DebuggerStepThrough]
	internal unsafe static hf* SetErrorMessage(hf* holder, string t)
	{
		// Replaces the handle's target with the string. The handle stays the same, so earlier
		// readers of the slot see the new message.
		GCHandle gCHandle = (GCHandle)new IntPtr(*(long*)holder);
		gCHandle.Target = t;
		return holder;
	}

	internal unsafe static string GetErrorMessage(hf* holder)
	{
		GCHandle gCHandle = (GCHandle)new IntPtr(*(long*)holder);
		// Casts the target to string. The result is null if no message has been stored since
		// AllocateHandle.
		return (string)gCHandle.Target;
	}

	[DebuggerStepThrough]
	internal unsafe static ValueType GetAppDomainHandle()
	{
		// A null handle value gives null instead of a boxed GCHandle, so callers must test the
		// result before unboxing.
		if (appDomainHandle != null)
		{
			IntPtr intPtr = new IntPtr(appDomainHandle);
			return GCHandle.FromIntPtr(intPtr);
		}
		return null;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsAppDomainRegistered()
	{
		// Registered means aqw() returns a non-null value.
		return (byte)((aqw() != null) ? 1 : 0) != 0;
	}

	[DebuggerStepThrough]
	internal unsafe static void RegisterAppDomain()
	{
		// On first registration the handle field is cleared, aqv is given a fresh object, and the
		// count is reset to 0. The increment after the if then brings the count to 1. For example,
		// two calls give a count of 2, and two ReleaseAppDomain calls bring it back to 0 and call
		// aqx once.
		if (!IsAppDomainRegistered())
		{
			object obj = new object();
			appDomainHandle = null;
			aqv(obj);
			appDomainRefCount = 0;
		}
		appDomainRefCount++;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool EnsureAppDomainRegistered()
	{
		// Always registers, and so increments the reference count, before checking. Each
		// successful call therefore needs its own ReleaseAppDomain.
		RegisterAppDomain();
		return IsAppDomainRegistered();
	}

	[DebuggerStepThrough]
	internal static void ReleaseAppDomain()
	{
		// The call that brings the count to zero calls aqx. A count already at zero goes negative,
		// and aqx does not run again.
		appDomainRefCount--;
		if (appDomainRefCount == 0)
		{
			aqx();
		}
	}

	/// <summary>
	/// Allocates 256 bytes from the process heap, enough for 32 pointer slots of 8 bytes, and
	/// stores the encoded start in both pj and pk. Equal begin and end pointers mean the list is
	/// empty. Returns 1 only when registration succeeded; otherwise pj, pk and pi are left as they
	/// were and 0 is returned. AllocHGlobal throws OutOfMemoryException if the block cannot be
	/// obtained.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		bool flag = true;
		int result = 0;
		if (EnsureAppDomainRegistered() == flag)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			pj = (delegate*<void>*)_encode_pointer((void*)intPtr);
			pk = pj;
			pi = 32uL;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Same set-up as _initatexit_m, but it fills the per-domain fields and returns 1 whether or
	/// not registration succeeded.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		bool flag = true;
		if (EnsureAppDomainRegistered() == flag)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer((void*)intPtr);
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		// Uses the ThisModule type to reach the module this code is loaded from, so method tokens
		// resolve against its metadata.
		return typeof(ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// The pointer argument carries a metadata method token. It is cut to its low 32 bits, resolved
	/// in this module, and the runtime's native entry point for that method is returned. A token
	/// not found in this module makes ResolveMethodHandle throw.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		ModuleHandle moduleHandle = GetThisModuleHandle();
		RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)(long)methodToken);
		IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
