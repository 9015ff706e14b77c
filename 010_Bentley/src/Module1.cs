/*
 * Gives native Bentley DgnPlatform callbacks their managed bodies and declares the native entry
 * points that those bodies and the rest of the class call, covering EC relationship queries,
 * element handles, view drawing, AccuDraw, text styles and raw memory. Each callback receives the
 * native object it came through as self. Most of the drag, delete and edit-action hooks return a
 * fixed answer or do nothing, while BeginModifyTool hands an unlocked element to its managed
 * modify tool. Native objects that point at managed ones keep a GCHandle in their first
 * pointer-sized field, which matching Get, Set and Free methods read, swap (disposing the old
 * target) and release. Module start and stop run through LoadModuleOrThrow, which records a stage
 * message and increments wn, through OnAppDomainUnload, which decrements it once, and through a
 * startup lock nested by startupDepth, with the Reset methods returning the fixed-address progress
 * and flag fields to their starting values.
 */
using b;
using Bentley;
using Bentley.DgnPlatform;
using Bentley.ModelingFramework.Handlers;
using Bentley.ModelingFramework.Interfaces;
using Bentley.ModelingFramework.MicrostationTools;
using Bentley.MstnPlatform;
using NativeRuntime;
using msclr;
using std;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;

internal partial class Module1
{
    /// <summary>
    /// The first OnAppDomainUnload call sets this to 1 through Interlocked.Exchange, so every later
    /// call in the same domain skips the exit work, even when two calls race. ResetUnloadFlag puts
    /// it back to 0. FixedAddressValueType keeps each field marked with it at one address for its
    /// whole lifetime, so native code may keep a pointer to it.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe int unloadHandled;

    /// <summary>
    /// ResetAppDomainProgress returns this to Progress.NotStarted.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress AppDomainProgress;

    /// <summary>
    /// ResetExitProgress returns this to Progress.NotStarted.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress ExitProgress;

    /// <summary>
    /// OnAppDomainUnload does nothing while this is 0, and in that case it also leaves
    /// unloadHandled untouched, so a later call made after this becomes nonzero can still run the
    /// exit work. ResetHandlerRegistration clears it to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe int unloadHandlerRegistered;

    /// <summary>
    /// ResetNativeInitialized clears this to false.
    /// </summary>
    [FixedAddressValueType]
    internal static bool nativeInitialized;

    /// <summary>
    /// ResetStartupProgress returns this to Progress.NotStarted.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress StartupProgress;

    /// <summary>
    /// ResetShutdownProgress returns this to Progress.NotStarted.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress ShutdownProgress;

    /// <summary>
    /// _initatexit_app_domain sets this equal to __onexitbegin_app_domain, so the list starts with
    /// no entries. Both hold EncodePointer output and must go through DecodePointer before they are
    /// used as addresses.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Raw GCHandle value read by GetThreadState. When it is null, GetThreadState returns null
    /// instead of a handle. SetThreadState clears it before passing its value on to aen.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* threadStateHandle;

    /// <summary>
    /// Nesting count shared by AcquireStartupLock and ReleaseStartupLock. It is set to 0 when
    /// thread state is first created, raised by each acquire and lowered by each release, and aep
    /// runs when it falls back to 0. Example: acquire, acquire, release, release gives 1, 2, 1, 0,
    /// and only the last release calls aep.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe int startupDepth;

    /// <summary>
    /// Set to 32 next to the 256-byte block that _initatexit_app_domain allocates, which is room
    /// for 32 function pointers of 8 bytes each.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe ulong __exit_list_size_app_domain;

    /// <summary>
    /// Start of the app-domain exit list, stored only in EncodePointer form by
    /// _initatexit_app_domain.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Win32 call that reverses EncodePointer. A value can be decoded only in the process that
    /// encoded it.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* DecodePointer(void* _Ptr);

    /// <summary>
    /// Win32 call that combines a pointer with a per-process value. _initatexit_m and
    /// _initatexit_app_domain store their list starts only in this encoded form.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    public unsafe static extern void* EncodePointer(void* _Ptr);

    /// <summary>
    /// Declarations marked MethodImplOptions.Unmanaged have no managed body, and the runtime calls
    /// their native implementation. PreserveSig passes the native return value through as declared.
    /// RelationshipListBegin and RelationshipListEnd take the same list pointer and give its two
    /// ends.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern RelationshipEntry* RelationshipListBegin(Bentley.Bstdcxx.w* p0);


    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern RelationshipEntry* RelationshipListEnd(Bentley.Bstdcxx.w* p0);

    /// <summary>
    /// Pairs with ConstructRelationshipList. Each Construct function here takes the storage to
    /// build into as its first argument and returns a pointer of that type. The matching Destroy
    /// function takes only that pointer and no size, so freeing the storage is a separate step.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyRelationshipList(Bentley.Bstdcxx.w* p0);

    /// <summary>
    /// The second argument is an allocator built by ConstructRelationshipAllocator, which is the
    /// type this list is constructed with.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.Bstdcxx.w* ConstructRelationshipList(Bentley.Bstdcxx.w* p0, Bentley.x* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.x* ConstructRelationshipAllocator(Bentley.x* p0);

    /// <summary>
    /// Reads the specifier from a Bentley.y object, which CreateRelatedClassSpecifier builds and
    /// DestroyRelatedClassSpecifier tears down.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern QueryRelatedClassSpecifier* GetRelatedClassSpecifier(Bentley.y* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.aa* RelationshipInstanceListBegin(Bentley.Bstdcxx.z* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.aa* RelationshipInstanceListEnd(Bentley.Bstdcxx.z* p0);

    /// <summary>
    /// Pairs with ConstructRelationshipInstanceList. RelationshipInstanceListBegin and
    /// RelationshipInstanceListEnd give its two ends as Bentley.aa pointers.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyRelationshipInstanceList(Bentley.Bstdcxx.z* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.Bstdcxx.z* ConstructRelationshipInstanceList(Bentley.Bstdcxx.z* p0, Bentley.ab* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.ab* ConstructRelationshipInstanceAllocator(Bentley.ab* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyInstanceList(Bentley.Bstdcxx.ac* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.Bstdcxx.ac* ConstructInstanceList(Bentley.Bstdcxx.ac* p0, Bentley.ad* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.ad* ConstructInstanceAllocator(Bentley.ad* p0);

    /// <summary>
    /// Reads the relationship instance held by a Bentley.aa entry. ReleaseRelationshipInstancePtr
    /// releases that entry, and DestroyECInstanceNative calls it before any free.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern IDgnECRelationshipInstance* GetRelationshipInstance(Bentley.aa* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void ReleaseRelationshipInstancePtr(Bentley.aa* p0);

    /// <summary>
    /// Copies one Bentley.aa into the storage given as the first argument and returns a pointer to
    /// the result.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.aa* CopyRelationshipInstancePtr(Bentley.aa* p0, Bentley.aa* p1);

    /// <summary>
    /// The U1 return marshalling reads a one-byte native bool. Without it the value would be read
    /// as a four-byte Win32 BOOL. The same attribute appears on every bool in this class.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern bool IsInstancePtrValid(Bentley.ae* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern DgnECInstance* GetInstancePtr(Bentley.ae* p0);

    /// <summary>
    /// DestroyECValueNative calls this before it frees an af block.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void ReleaseValuePtr(Bentley.af* p0);

    /// <summary>
    /// GetValueString and GetInstanceValue both work on ECValue storage that ConstructECValue
    /// builds and DestroyECValue tears down.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern char* GetValueString(Bentley.ECN.ECValue* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.ECN.ECObjectsStatus GetInstanceValue(Bentley.ECN.IECInstance* p0, Bentley.ECN.ECValue* p1, char* p2);

    /// <summary>
    /// Builds an instance host over a read-only ElementHandle. The overload taking
    /// EditElementHandle builds the same host type over an editable handle.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern DgnECInstanceHost* ConstructInstanceHost(DgnECInstanceHost* p0, ElementHandle* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyElementHandle(ElementHandle* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern char* GetWideChars(WString* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern DgnModel* GetElementModel(ElementHandle* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern ElementHandle* FindElementByInstanceId(DgnECManager* p0, ElementHandle* p1, char* p2, DgnModel* p3);

    /// <summary>
    /// GetRelationshipSource and GetRelationshipTarget both take a bg storage argument and return a
    /// bg pointer. ReleaseInstanceRef takes that same type.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern bg* GetRelationshipSource(Bentley.ECN.IECRelationshipInstance* p0, bg* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void ReleaseInstanceRef(bg* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern bg* GetRelationshipTarget(Bentley.ECN.IECRelationshipInstance* p0, bg* p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern DgnElementECInstance* AsElementInstance(DgnECInstance* p0);

    /// <summary>
    /// Takes the relationship instance list and the instance list as its second and third
    /// arguments. These are built by ConstructRelationshipInstanceList and ConstructInstanceList,
    /// and the specifier comes from GetRelatedClassSpecifier.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void FindRelatedInstances(ECXAProvider* p0, Bentley.Bstdcxx.z* p1, Bentley.Bstdcxx.ac* p2, DgnElementECInstance* p3, QueryRelatedClassSpecifier* p4, [MarshalAs(UnmanagedType.U1)] bool p5, DgnECInstanceCreateContext* p6);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyRelatedClassSpecifier(Bentley.y* p0);

    /// <summary>
    /// Pairs with DestroyRelatedClassSpecifier. The two bool flags are marshalled as single bytes.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.y* CreateRelatedClassSpecifier(Bentley.y* p0, Bentley.ECN.ECRelationshipClass* p1, Bentley.ECN.ECClass* p2, Bentley.ECN.ECRelatedInstanceDirection p3, [MarshalAs(UnmanagedType.U1)] bool p4, [MarshalAs(UnmanagedType.U1)] bool p5, ECQueryProcessFlags p6);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyCreateContext(DgnECInstanceCreateContext* p0);

    /// <summary>
    /// Builds create options into caller storage. ConstructCreateContext then takes those options
    /// together with the selected properties, and DestroyCreateContext tears the context down.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern DgnECInstanceCreateOptions* ConstructCreateOptions(DgnECInstanceCreateOptions* p0, [MarshalAs(UnmanagedType.U1)] bool p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern DgnECInstanceCreateContext* ConstructCreateContext(DgnECInstanceCreateContext* p0, SelectedProperties* p1, DgnECInstanceCreateOptions* p2);

    /// <summary>
    /// Loads into the Bentley.ae storage passed second. IsInstancePtrValid, GetInstancePtr and
    /// ReleaseInstancePtr read and release that same type.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.ae* LoadPrimaryInstance(IPrimaryDgnECInstanceProvider* p0, Bentley.ae* p1, DgnECInstanceHost* p2, [MarshalAs(UnmanagedType.U1)] bool p3, [MarshalAs(UnmanagedType.U1)] bool p4);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern DgnECInstanceHost* ConstructInstanceHost(DgnECInstanceHost* p0, EditElementHandle* p1);

    /// <summary>
    /// Takes a provider, an element reference and a Bentley.Bstdcxx.w list. That is the list type
    /// ConstructRelationshipList builds and RelationshipListBegin and RelationshipListEnd walk.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void GetElementRelationships(IDgnECRelationshipProvider* p0, ElementRefBase* p1, Bentley.Bstdcxx.w* p2);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern IDgnECProvider* GetProviderById(DgnECManager* p0, ushort p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern DgnECManager* GetECManager();

    /// <summary>
    /// C++ runtime helper that performs dynamic_cast. It returns null when the object is not of the
    /// requested type.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void* __RTDynamicCast(void* p0, int p1, void* p2, void* p3, int p4);

    /// <summary>
    /// AddSessionMonitor and DropSessionMonitor take the same SessionMonitor pointer, so a monitor
    /// is added and later dropped by its address.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void AddSessionMonitor(SessionMonitor* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DropSessionMonitor(SessionMonitor* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyECValue(Bentley.ECN.ECValue* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.ECN.ECValue* ConstructECValue(Bentley.ECN.ECValue* p0);

    /// <summary>
    /// DestroyLogicError, DestroyException and CopyException work on native C++ exception objects
    /// in caller storage. CopyException copies the second argument into the first.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyLogicError(std.logic_error* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyException(std.exception* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern std.exception* CopyException(std.exception* p0, std.exception* p1);

    /// <summary>
    /// ReleaseBstdcxxObject forwards here, passing a NativeStateBlock pointer reinterpreted as
    /// Bentley.bm.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.bm* ReleaseNativeObject(Bentley.bm* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern WString* ConstructWString(WString* p0, WString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void ReleaseInstancePtr(Bentley.ae* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyWString(WString* p0);

    /// <summary>
    /// Sized native delete used by the Destroy*Native methods. The size must equal the size the
    /// block was allocated with: 72 bytes for a RelationshipEntry, and 8 bytes for the aa, af and
    /// co objects.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void delete(void* p0, ulong p1);

    /// <summary>
    /// WorldToView and ViewToWorld each take a viewport, an output point array and an input point
    /// array, followed by an int argument.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void WorldToView(Viewport* p0, DPoint3d* p1, DPoint3d* p2, int p3);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern IViewOutput* GetViewOutput(Viewport* p0);

    /// <summary>
    /// GetEventPoint and GetEventViewport read the point and the viewport from the same button
    /// event.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern DPoint3d* GetEventPoint(DgnButtonEvent* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void ViewToWorld(Viewport* p0, DPoint3d* p1, DPoint3d* p2, int p3);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern IndexedViewport* GetEventViewport(DgnButtonEvent* p0);

    /// <summary>
    /// ConstructNativeList and DestroyNativeList pair over a cf object in caller storage.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern cf* ConstructNativeList(cf* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyNativeList(cf* p0);

    /// <summary>
    /// Frees a block from AllocateManipulatorMemory. The size must match the size requested.
    /// GetSharedThreeDDragManipulator asks for 72 bytes and frees 72 bytes if construction throws.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void FreeManipulatorMemory(void* p0, ulong p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void* AllocateManipulatorMemory(ulong p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void FreeNativeMemory(void* p0, ulong p1);

    /// <summary>
    /// ReleaseRefCounted and ReleaseElementState each take a single interface pointer, and no
    /// caller in this class uses them.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void ReleaseRefCounted(IRefCounted* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void ReleaseElementState(IElementState* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern DgnModelRef* mdlModelRef_getActive();

    /// <summary>
    /// DisplayDragElement calls this with the active model from mdlModelRef_getActive and the int
    /// argument 3.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void mdlElmdscr_display(MSElementDescr* p0, DgnModelRef* p1, int p2);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern MSElementDescr* GetElementDescr(ElementHandle* p0);

    /// <summary>
    /// HideDragElement calls this with both bool arguments false, and only after checking that the
    /// element reference is non-null.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void mdlLocate_hideElement(ElementRefBase* p0, DgnModelRef* p1, [MarshalAs(UnmanagedType.U1)] bool p2, [MarshalAs(UnmanagedType.U1)] bool p3);

    /// <summary>
    /// One of four ConstructWString overloads, all building into the WString storage given first.
    /// This one reads a narrow sbyte string. The others copy a WString, read a char string, or
    /// build an empty one.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern WString* ConstructWString(WString* p0, sbyte* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    /// <summary>
    /// Returns the element id as a ulong. BeginModifyTool wraps it in a managed ElementId.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern ulong GetElementId(ElementRefBase* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern DgnModelRef* GetModelRef(ElementHandle* p0);

    /// <summary>
    /// Can return null. BeginModifyTool and HideDragElement both check for null before they use the
    /// result.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern ElementRefBase* GetElementRef(ElementHandle* p0);

    /// <summary>
    /// BeginModifyTool calls this with the third argument true and refuses any element it reports
    /// as locked.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern bool mdlElementRef_isEffectivelyLocked(DgnModelRef* p0, ElementRefBase* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void FreeListMemory(void* p0, ulong p1);

    /// <summary>
    /// ConstructNativeHelper and DestroyNativeHelper pair over a cl object. AllocateHelperMemory
    /// and FreeHelperMemory supply and release its storage, and the size must be the same in both
    /// calls.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern cl* ConstructNativeHelper(cl* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyNativeHelper(cl* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void FreeHelperMemory(void* p0, ulong p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void* AllocateHelperMemory(ulong p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyEditActionHolder(Bentley.co* p0);

    /// <summary>
    /// Builds a holder around an IEditAction. DestroyEditActionHolder tears it down, and
    /// DestroyCoNative calls that before it frees an 8-byte co block.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.co* ConstructEditActionHolder(Bentley.co* p0, IEditAction* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyDeleteManipulatorHolder(ck* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern ck* ConstructDeleteManipulatorHolder(ck* p0, IDeleteManipulator* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyDragManipulatorHolder(ci* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern ci* ConstructDragManipulatorHolder(ci* p0, IDragManipulator* p1, [MarshalAs(UnmanagedType.U1)] bool p2);

    /// <summary>
    /// Adds a co holder built by ConstructEditActionHolder to a Bentley.Bstdcxx.cj list.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void AddEditAction(Bentley.Bstdcxx.cj* p0, Bentley.co* p1);

    /// <summary>
    /// C runtime free and malloc. A block from malloc must go back through free, not through delete
    /// or the sized Free*Memory functions.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void free(void* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void* malloc(ulong p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void mdlSelect_freeAll();

    /// <summary>
    /// SetCompassMode, SetContextRotation and SetAccuDrawContext all act on the AccuDraw object
    /// from GetAccuDraw.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void SetCompassMode(AccuDraw* p0, AccuDraw.CompassMode p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void SetContextRotation(AccuDraw* p0, RotMatrix* p1);

    /// <summary>
    /// The pointer arguments after the flags can each be passed as null when that part of the
    /// context is not given. Callers pass addresses of locals, not managed references.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.BentleyStatus SetAccuDrawContext(AccuDraw* p0, AccuDrawFlags p1, DPoint3d* p2, DVec3d* p3, DVec3d* p4, double* p5, double* p6, Transform* p7);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern int mdlRMatrix_fromXVector(RotMatrix* p0, DPoint3d* p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern double NormalizeVector(DVec3d* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern DVec3d* InitVectorFromPoints(DVec3d* p0, DPoint3d* p1, DPoint3d* p2);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void ActivateAccuDraw(AccuDraw* p0);

    /// <summary>
    /// IsAccuDrawActive and IsAccuDrawEnabled are separate checks, matched by ActivateAccuDraw and
    /// DeactivateAccuDraw.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern bool IsAccuDrawActive(AccuDraw* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DeactivateAccuDraw(AccuDraw* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern bool IsAccuDrawEnabled(AccuDraw* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern AccuDraw* GetAccuDraw();

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern AccuSnap* GetAccuSnap();

    /// <summary>
    /// Acts on the AccuSnap object from GetAccuSnap, and the bool argument is marshalled as a
    /// single byte.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void EnableSnap(AccuSnap* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void StartDefaultDrag(IDragManipulator* p0, ElementHandle* p1, DgnButtonEvent* p2);

    /// <summary>
    /// AssignWString replaces the first string's content with the second's. AppendWString adds the
    /// second string to the end of the first. Both return the first argument's type.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern WString* AssignWString(WString* p0, WString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern WString* AppendWString(WString* p0, WString* p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void InitRotationFromColumns(RotMatrix* p0, DVec3d* p1, DVec3d* p2, DVec3d* p3);

    /// <summary>
    /// RegisterDeleteExtension, RegisterEditActionExtension and RegisterDragExtension attach an
    /// extension to a Handler and report the outcome as a BentleyStatus.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.BentleyStatus RegisterDeleteExtension(Handler* p0, IDeleteManipulatorExtension* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.BentleyStatus RegisterEditActionExtension(Handler* p0, IEditActionSourceExtension* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.BentleyStatus RegisterDragExtension(Handler* p0, IDragManipulatorExtension* p1);

    /// <summary>
    /// ApplyDelete calls this with a null descriptor, both flags false and a null model reference.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void SetElementDescr(EditElementHandle* p0, MSElementDescr* p1, [MarshalAs(UnmanagedType.U1)] bool p2, [MarshalAs(UnmanagedType.U1)] bool p3, DgnModelRef* p4);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern WString* ConstructWString(WString* p0, char* p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern ElementHandle* GetActionElement(DgnActionItemContext* p0, ElementHandle* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void* AllocateEditActionMemory(ulong p0);

    /// <summary>
    /// Queues a key-in string. Its position in the queue comes from the MSInputQueuePos argument.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void mdlInput_sendKeyin(char* p0, [MarshalAs(UnmanagedType.U1)] bool p1, MSInputQueuePos p2, char* p3);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyEditAction(DgnEditAction* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyActionData(Bentley.ca* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void FreeEditActionMemory(void* p0, ulong p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern WString* ConstructWString(WString* p0);

    /// <summary>
    /// Builds an edit action from four WString arguments into caller storage. DestroyEditAction
    /// tears it down, and FreeEditActionMemory releases storage from AllocateEditActionMemory.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern DgnEditAction* ConstructEditAction(DgnEditAction* p0, WString* p1, WString* p2, WString* p3, WString* p4);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyPresentationProvider(Bentley.ECN.IECPresentationProvider* p0);

    /// <summary>
    /// RegisterPresentationCommands calls this on its own self pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void InitCommandProvider(Bentley.ECN.ECPresentationCommandProvider* p0);

    /// <summary>
    /// The @ prefix lets the C# keyword new serve as the name of this native allocator.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void* @new(ulong p0);

    /// <summary>
    /// Steps the style iterator that ConstructStyleIterator builds. GetCurrentStyle reads the style
    /// it stands on, and DestroyStyleIterator tears it down.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern bool MoveToNextStyle(dc* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern DgnTextStyle* GetCurrentStyle(dc* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyStyleIterator(dc* p0);

    /// <summary>
    /// DeleteQvElem and DrawQvElem take a QvElem, the type EndCachedDraw returns.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DeleteQvElem(QvElem* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DrawQvElem(IViewDraw* p0, QvElem* p1, int p2);

    /// <summary>
    /// Sets drawing symbology on a viewport from two uint values and two int values. The color
    /// getters below return uint values of that kind.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void SetSymbology(Viewport* p0, uint p1, uint p2, int p3, int p4);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern uint MakeTransparentColor(uint p0, int p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern uint GetHiliteColor(Viewport* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern uint GetContrastColor(Viewport* p0, uint p1, uint p2);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern uint GetMenuColor(Viewport* p0, int p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern uint GetBackgroundColor(Viewport* p0);

    /// <summary>
    /// Returns a QvElem from the ICachedDraw that GetCachedDraw supplies. BeginCachedDraw on the
    /// same ICachedDraw takes the cache from GetTempQvCache and the flags from GetViewFlags.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern QvElem* EndCachedDraw(ICachedDraw* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DrawTextString(IDrawGeom* p0, TextString* p1, double* p2);

    /// <summary>
    /// Writes the extents of a TextString into the DPoint2d given. ConstructTextString and
    /// DestroyTextString build and tear down that TextString.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void GetTextExtents(TextString* p0, DPoint2d* p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.BentleyStatus GetTextOrigin(TextString* p0, DPoint3d* p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern TextElemHandler* GetTextHandler();

    /// <summary>
    /// Fills a TextString from an element using the handler from GetTextHandler.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.BentleyStatus InitTextString(TextElemHandler* p0, ElementHandle* p1, TextString* p2);

    /// <summary>
    /// Builds a text element into an EditElementHandle. ConstructEditElementHandle and
    /// DestroyEditElementHandle manage that handle's storage.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern Bentley.BentleyStatus CreateTextElement(EditElementHandle* p0, ElementHandle* p1, DPoint3d* p2, RotMatrix* p3, DPoint2d* p4, TextParamWide* p5, char* p6, [MarshalAs(UnmanagedType.U1)] bool p7, DgnModelRef* p8);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyEditElementHandle(EditElementHandle* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern EditElementHandle* ConstructEditElementHandle(EditElementHandle* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyTextString(TextString* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern TextString* ConstructTextString(TextString* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern double mdlModelRef_getEffectiveAnnotationScale(DgnModelRef* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern DgnModel* GetDgnModel(DgnModelRef* p0);

    /// <summary>
    /// Applies a DgnTextStyle to text parameters from ConstructTextParams. The two double pointers
    /// and the uint pointer each take the address of a local, and the model comes from GetDgnModel.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern int ApplyTextStyle(DgnTextStyle* p0, TextParamWide* p1, double* p2, double* p3, uint* p4, DgnModel* p5);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern dc* ConstructStyleIterator(dc* p0, char* p1, StyleIteratorMode p2);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern TextParamWide* ConstructTextParams(TextParamWide* p0);

    /// <summary>
    /// The mdlRMatrix_ and mdlVec_ functions take DPoint3d arguments. The names without that prefix
    /// work on DVec3d, RotMatrix and DPoint3d with the same kinds of operations.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void mdlRMatrix_fromColumnVectors(RotMatrix* p0, DPoint3d* p1, DPoint3d* p2, DPoint3d* p3);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void mdlVec_crossProduct(DPoint3d* p0, DPoint3d* p1, DPoint3d* p2);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void mdlVec_negate(DPoint3d* p0, DPoint3d* p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern double mdlVec_dotProduct(DPoint3d* p0, DPoint3d* p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void mdlRMatrix_getRowVector(DPoint3d* p0, RotMatrix* p1, int p2);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void mdlRMatrix_getColumnVector(DPoint3d* p0, RotMatrix* p1, int p2);

    /// <summary>
    /// Takes a point and a DgnCoordSystem, so the size it returns depends on where the point lies
    /// in the view.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern double GetPixelSize(Viewport* p0, DPoint3d* p1, DgnCoordSystem p2);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern DgnModelRef* GetViewModelRef(Viewport* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern RotMatrix* GetViewRotation(Viewport* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern QvCache* GetTempQvCache();

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern ViewFlags* GetViewFlags(Viewport* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void BeginCachedDraw(ICachedDraw* p0, [MarshalAs(UnmanagedType.U1)] bool p1, QvCache* p2, ViewFlags* p3, ulong p4);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern ICachedDraw* GetCachedDraw(Viewport* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern double VectorMagnitude(DVec3d* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern double DotProduct(DVec3d* p0, DVec3d* p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void GetRotationColumn(RotMatrix* p0, DVec3d* p1, int p2);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern double ScaleToLength(DVec3d* p0, double p1);

    /// <summary>
    /// DrawLineString, DrawOrientedMarker, DrawCone, DrawArc and DrawTextString all draw through
    /// the same IDrawGeom interface.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DrawLineString(IDrawGeom* p0, int p1, DPoint3d* p2, [MarshalAs(UnmanagedType.U1)] bool p3, DPoint3d* p4);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DrawOrientedMarker(IDrawGeom* p0, DPoint3d* p1, RotMatrix* p2, double p3);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void InitIdentityRotation(RotMatrix* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DrawCone(IDrawGeom* p0, DPoint3d* p1, DPoint3d* p2, double p3, double p4, [MarshalAs(UnmanagedType.U1)] bool p5);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void AddVector(DPoint3d* p0, DVec3d* p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void ScaleVector(DVec3d* p0, double p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DrawArc(IDrawGeom* p0, DPoint3d* p1, DVec3d* p2, DVec3d* p3, double p4, double p5, double p6, [MarshalAs(UnmanagedType.U1)] bool p7);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void MultiplyRotation(RotMatrix* p0, DPoint3d* p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void InitRotationAboutAxis(RotMatrix* p0, DVec3d* p1, double p2);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void CrossProduct(DVec3d* p0, DVec3d* p1, DVec3d* p2);

    /// <summary>
    /// Takes the address of the caller's ElementRefBase** variable, not a list.
    /// area_findElementsInArea forwards here with the bool set to false.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern int area_findElementsInAreaExt(DgnModelRef* p0, ElementRefBase* p1, [MarshalAs(UnmanagedType.U1)] bool p2, ElementRefBase*** p3);

    /// <summary>
    /// AddAgendaListener and DropAgendaListener take the same listener pointer, so a listener is
    /// added and later dropped by its address.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void AddAgendaListener(IElementAgendaEvents* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DropAgendaListener(IElementAgendaEvents* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void ReleaseEditElementHandle(EditElementHandle* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern bool mdlModelRef_areSame(DgnModelRef* p0, DgnModelRef* p1);

    /// <summary>
    /// AgendaBegin and AgendaEnd give the two ends of an ElemAgendaEntry list.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern ElemAgendaEntry* AgendaBegin(Bentley.Bstdcxx.di* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern ElemAgendaEntry* AgendaEnd(Bentley.Bstdcxx.di* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern bool mdlDialog_isUstnTaskIdP(char* p0);

    /// <summary>
    /// ConstructNativeBuffer and DestroyNativeBuffer pair over a std.NativeBuffer in caller
    /// storage.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void DestroyNativeBuffer(std.NativeBuffer* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern std.NativeBuffer* ConstructNativeBuffer(std.NativeBuffer* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern void* _getFiberPtrId();

    /// <summary>
    /// C runtime _cexit runs the exit-time cleanup without ending the process. OnAppExit calls it
    /// only while wp is true.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void abort();

    /// <summary>
    /// Sets up the value that the C runtime's stack-overrun checks compare against.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal unsafe static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void terminate();

    /// <summary>
    /// Session-monitor hook with an empty body, so choosing a master file triggers nothing here.
    /// </summary>
    internal unsafe static void OnChooseMasterFile(MicrostationSessoinMonitor* self, ChooseMasterFileStatus* status, v* reserved, char* modelName)
    {
    }

    /// <summary>
    /// Raises NewDesignFileEvent tagged WhenCode.After. Neither self nor dgnFile is read, so
    /// listeners learn only the phase and not which file changed.
    /// </summary>
    internal unsafe static void OnNewDesignFileAfter(MicrostationSessoinMonitor* self, DgnFile* dgnFile)
    {
        NewDesignFileEvent newDesignFileEvent = new NewDesignFileEvent("", WhenCode.After);
        newDesignFileEvent.Trigger(false);
    }

    /// <summary>
    /// Raises the same event tagged WhenCode.Before. changingFiles is ignored, so this event looks
    /// the same whether or not files are being changed.
    /// </summary>
    internal unsafe static void OnNewDesignFileBefore(MicrostationSessoinMonitor* self, DgnFile* dgnFile, [MarshalAs(UnmanagedType.U1)] bool changingFiles)
    {
        NewDesignFileEvent newDesignFileEvent = new NewDesignFileEvent("", WhenCode.Before);
        newDesignFileEvent.Trigger(false);
    }

    /// <summary>
    /// OnModelRefChanged and OnModelRefChanging have empty bodies, and both model references are
    /// ignored.
    /// </summary>
    internal unsafe static void OnModelRefChanged(MicrostationSessoinMonitor* self, DgnModelRef* newModelRef, DgnModelRef* oldModelRef)
    {
    }

    internal unsafe static void OnModelRefChanging(MicrostationSessoinMonitor* self, DgnModelRef* newModelRef, DgnModelRef* oldModelRef)
    {
    }

    /// <summary>
    /// Passes self to xq, then frees the 72-byte block only when bit 0 of flags is set. Example:
    /// flags 1 or 3 release the contents and free the block; flags 0 or 2 release the contents only
    /// and leave the storage with the caller. Returns self in every case.
    /// </summary>
    internal unsafe static void* DestroyRelationshipEntry(RelationshipEntry* self, uint flags)
    {
        xq(self);
        if ((flags & 1u) != 0u)
        {
            delete((void*)self, 72uL);
        }
        return (void*)self;
    }

    /// <summary>
    /// Same flags rule as DestroyRelationshipEntry over an 8-byte block.
    /// ReleaseRelationshipInstancePtr always runs first, so the held instance is released even when
    /// the storage is kept.
    /// </summary>
    internal unsafe static void* DestroyECInstanceNative(Bentley.aa* self, uint flags)
    {
        ReleaseRelationshipInstancePtr(self);
        if ((flags & 1u) != 0u)
        {
            delete((void*)self, 8uL);
        }
        return (void*)self;
    }

    /// <summary>
    /// Releases the held value through ReleaseValuePtr, then frees the 8 bytes only when flags has
    /// bit 0 set. The address returned is self.
    /// </summary>
    internal unsafe static void* DestroyECValueNative(Bentley.af* self, uint flags)
    {
        ReleaseValuePtr(self);
        if ((flags & 1u) != 0u)
        {
            delete((void*)self, 8uL);
        }
        return (void*)self;
    }

    /// <summary>
    /// Hands the block to ReleaseNativeObject under the Bentley.bm type, then returns the same
    /// pointer so the caller can keep using the address.
    /// </summary>
    internal unsafe static NativeStateBlock* ReleaseBstdcxxObject(NativeStateBlock* self)
    {
        ReleaseNativeObject((Bentley.bm*)self);
        return self;
    }

    /// <summary>
    /// Every element is refused here, whatever self and elHandle hold.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CanDragElement(BaseDragManipulator* self, ElementHandle* elHandle)
    {
        return false;
    }

    /// <summary>
    /// OnDragStart and OnDragDisplay have empty bodies.
    /// </summary>
    internal unsafe static void OnDragStart(BaseDragManipulator* self, ElementHandle* elHandle)
    {
    }

    internal unsafe static void OnDragDisplay(BaseDragManipulator* self, ElementHandle* elHandle, DisplayPath* path)
    {
    }

    /// <summary>
    /// Starts the element's managed modify tool in place of a plain drag. The checks run in order:
    /// an effectively locked element gives false, a null element reference gives false, a
    /// DgnECInstance whose Setup fails for the element id gives false, and no ModifyTool gives
    /// false. Only when a tool exists is it started with a null add-in, and true is returned.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool BeginModifyTool(BaseDragManipulator* self, ElementHandle* elHandle, DisplayPath* path)
    {
        if (mdlElementRef_isEffectivelyLocked(GetModelRef(elHandle), GetElementRef(elHandle), true))
        {
            return false;
        }
        ElementRefBase* elementRef = GetElementRef(elHandle);
        if (elementRef == null)
        {
            return false;
        }
        Bentley.ModelingFramework.DgnECInstance dgnECInstance = new Bentley.ModelingFramework.DgnECInstance();
        Bentley.DgnPlatformNET.ElementId elementId;
        // The ElementId constructor takes its id by ref, so the value is first copied into a
        // local.
        ulong id = GetElementId(elementRef);
        elementId = new Bentley.DgnPlatformNET.ElementId(ref id);
        if (!dgnECInstance.Setup(elementId))
        {
            return false;
        }
        IModifyTool modifyTool = dgnECInstance.ModifyTool;
        if (null != modifyTool)
        {
            // The null add-in argument means the tool is started without an owning add-in.
            modifyTool.Start(dgnECInstance, (Bentley.MstnPlatformNET.AddIn)null);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Both IsDragAccepted overloads return false, for a button event and for a hit path.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsDragAccepted(BaseDragManipulator* self, ElementHandle* elHandle, DgnButtonEvent* ev)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsDragAccepted(BaseDragManipulator* self, ElementHandle* elHandle, HitPath* hitPath)
    {
        return false;
    }

    /// <summary>
    /// Both TrySelectElement overloads return false for every selectMode, so nothing is selected
    /// through this manipulator.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TrySelectElement(BaseDragManipulator* self, ElementHandle* elHandle, DgnButtonEvent* ev, SelectionMode selectMode)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool TrySelectElement(BaseDragManipulator* self, ElementHandle* elHandle, FenceParams* fp, SelectionMode selectMode)
    {
        return false;
    }

    /// <summary>
    /// OnViewportChanged ignores the new viewport.
    /// </summary>
    internal unsafe static void OnViewportChanged(BaseDragManipulator* self, ElementHandle* elHandle, Viewport* viewport)
    {
    }

    /// <summary>
    /// Every data point is refused.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsDataPointAccepted(BaseDragManipulator* self, ElementHandle* elHandle, DgnButtonEvent* ev)
    {
        return false;
    }

    /// <summary>
    /// Key presses and releases are ignored.
    /// </summary>
    internal unsafe static void OnKeyStateChanged(BaseDragManipulator* self, ElementHandle* elHandle, [MarshalAs(UnmanagedType.U1)] bool wentDown, int key)
    {
    }

    /// <summary>
    /// Refuses every edit, whatever the event and handle.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CanEditElement(BaseDragManipulator* self, DgnButtonEvent* ev, EditElementHandle* elHandle)
    {
        return false;
    }

    /// <summary>
    /// Hides the element from locating only when it has an element reference. A handle without one
    /// falls through with no effect.
    /// </summary>
    internal unsafe static void HideDragElement(BaseDragManipulator* self, ElementHandle* elHandle, DgnButtonEvent* ev)
    {
        ElementRefBase* elementRef = GetElementRef(elHandle);
        if (elementRef != null)
        {
            mdlLocate_hideElement(elementRef, GetModelRef(elHandle), false, false);
        }
    }

    /// <summary>
    /// Draws the element's descriptor into the active model only while isDynamics is true, passing
    /// 3 unchanged to the display call. Outside dynamics nothing is drawn. The result is 0 in both
    /// cases.
    /// </summary>
    internal unsafe static int DisplayDragElement(BaseDragManipulator* self, EditElementHandle* elHandle, DgnButtonEvent* ev, [MarshalAs(UnmanagedType.U1)] bool isDynamics)
    {
        if (isDynamics)
        {
            mdlElmdscr_display(GetElementDescr((ElementHandle*)elHandle), mdlModelRef_getActive(), 3);
        }
        return 0;
    }

    /// <summary>
    /// GetDefaultDragFlags, GetDragFlags and GetDragFlagsForEdit all return 32768, whatever the
    /// handle or event.
    /// </summary>
    internal unsafe static int GetDefaultDragFlags(BaseDragManipulator* self, EditElementHandle* elHandle, DgnButtonEvent* ev)
    {
        return 32768;
    }

    internal unsafe static int GetDragFlags(BaseDragManipulator* self, EditElementHandle* elHandle, DgnButtonEvent* ev)
    {
        return 32768;
    }

    /// <summary>
    /// OnDragRedraw has an empty body.
    /// </summary>
    internal unsafe static void OnDragRedraw(BaseDragManipulator* self, ElementHandle* elHandle, DgnButtonEvent* ev)
    {
    }

    /// <summary>
    /// Refuses dragging in every viewport.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CanDragInViewport(BaseDragManipulator* self, ElementHandle* elHandle, Viewport* vp)
    {
        return false;
    }

    internal unsafe static int GetDragFlagsForEdit(BaseDragManipulator* self, EditElementHandle* elHandle, DgnButtonEvent* ev)
    {
        return 32768;
    }

    /// <summary>
    /// OnDragReset has an empty body.
    /// </summary>
    internal unsafe static void OnDragReset(BaseDragManipulator* self)
    {
    }

    /// <summary>
    /// Refuses every action value, so no edit action is offered for the element.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CanAcceptAction(HandlerEditActionSourceExtension* self, ElementHandle* elHandle, int action)
    {
        return false;
    }

    /// <summary>
    /// Reinterprets self as an ECPresentationCommandProvider and initializes it in place. This
    /// relies on self pointing at memory laid out as that type.
    /// </summary>
    internal unsafe static void RegisterPresentationCommands(IEditActionSource* self)
    {
        InitCommandProvider((Bentley.ECN.ECPresentationCommandProvider*)self);
    }

    /// <summary>
    /// Clears the handle's element descriptor by passing a null descriptor and a null model
    /// reference, then reports 0.
    /// </summary>
    internal unsafe static int ApplyDelete(DeleteManipulator* self, EditElementHandle* elHandle)
    {
        SetElementDescr(elHandle, null, false, false, null);
        return 0;
    }

    /// <summary>
    /// Accepts every delete and leaves cantAcceptReason and agenda unread.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CanAcceptDelete(DeleteManipulator* self, ElementHandle* elHandle, WString* cantAcceptReason, ElementAgenda* agenda)
    {
        return true;
    }

    /// <summary>
    /// Returns the ThreeDDragManipulator held in ln and builds it on the first call. Once ln is
    /// non-null, later calls return it without allocating.
    /// </summary>
    internal unsafe static ThreeDDragManipulator* GetSharedThreeDDragManipulator()
    {
        if (ln == null)
        {
            // Takes 72 bytes from AllocateManipulatorMemory. If the memory has to be freed, the
            // same size goes back to FreeManipulatorMemory.
            ThreeDDragManipulator* ptr = (ThreeDDragManipulator*)AllocateManipulatorMemory(72uL);
            bool constructed = false;
            ThreeDDragManipulator* manipulator;
            try
            {
                if (ptr != null)
                {
                    manipulator = yx(ptr);
                }
                else
                {
                    manipulator = null;
                }
                // constructed becomes true only after yx returns or the null path is taken. If yx
                // throws, the finally frees the block and the exception propagates with ln
                // unchanged.
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    FreeManipulatorMemory((void*)ptr, 72uL);
                }
            }
            // When the allocation returned null, this stores null, so the next call tries again.
            ln = manipulator;
        }
        return ln;
    }

    /// <summary>
    /// Replaces the ManipulatorList behind self's GCHandle. When the new object differs from the
    /// stored one, the old one is disposed if it implements IDisposable before the new one is
    /// stored. Passing the object already stored does nothing, so it is not disposed while it stays
    /// referenced. Passing null disposes the old object and clears the target.
    /// </summary>
    internal unsafe static void SetManipulatorList(NativeHandleHolder* self, ManipulatorList _new_ptr)
    {
        if (GetManipulatorList((ManipulatorListHandle*)self) != _new_ptr)
        {
            if (GetManipulatorList((ManipulatorListHandle*)self) != null)
            {
                IDisposable disposable = GetManipulatorList((ManipulatorListHandle*)self) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetManipulatorListTarget((ManipulatorListHandle*)self, _new_ptr);
        }
    }

    /// <summary>
    /// True when the GCHandle in self currently has no target.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsManipulatorListNull(NativeHandleHolder* self)
    {
        return GetManipulatorList((ManipulatorListHandle*)self) == null;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsStandardComponentNull(NativeRefTracker* self)
    {
        return GetStandardComponent((StandardComponentHandle*)self) == null;
    }

    /// <summary>
    /// Treats the first pointer-sized field of self as a GCHandle value and returns its target as
    /// ManipulatorList. A zero field makes the conversion to GCHandle throw
    /// InvalidOperationException, so this must not run after FreeManipulatorListHandle.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static ManipulatorList GetManipulatorList(ManipulatorListHandle* self)
    {
        return (ManipulatorList)((GCHandle)(*(nint*)self)).Target;
    }

    /// <summary>
    /// GCHandle is a struct, but the copy names the same runtime handle slot, so setting Target
    /// here is seen by every later read through self.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static ManipulatorListHandle* SetManipulatorListTarget(ManipulatorListHandle* self, ManipulatorList t)
    {
        GCHandle handle = (GCHandle)(*(nint*)self);
        handle.Target = t;
        return self;
    }

    /// <summary>
    /// Releases the handle and zeroes the field, so a later Get fails at once instead of reading a
    /// stale handle.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeManipulatorListHandle(ManipulatorListHandle* self)
    {
        GCHandle obj = (GCHandle)(*(nint*)self);
        obj.Free();
        *(nint*)self = 0;
    }

    /// <summary>
    /// Same layout as GetManipulatorList: reads the GCHandle in self's first field and casts its
    /// target to IStandardComponent.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static IStandardComponent GetStandardComponent(StandardComponentHandle* self)
    {
        return (IStandardComponent)((GCHandle)(*(nint*)self)).Target;
    }

    /// <summary>
    /// Writes the target through a copy of the handle, which still changes the shared slot.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static StandardComponentHandle* SetStandardComponentTarget(StandardComponentHandle* self, IStandardComponent t)
    {
        GCHandle handle = (GCHandle)(*(nint*)self);
        handle.Target = t;
        return self;
    }

    /// <summary>
    /// Frees the handle and then zeroes the field in self.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeStandardComponentHandle(StandardComponentHandle* self)
    {
        GCHandle obj = (GCHandle)(*(nint*)self);
        obj.Free();
        *(nint*)self = 0;
    }

    /// <summary>
    /// Swaps the IStandardComponent behind self. A different object causes the old one to be
    /// disposed when it is IDisposable. The same object leaves everything unchanged.
    /// </summary>
    internal unsafe static void SetStandardComponent(NativeRefTracker* self, IStandardComponent _new_ptr)
    {
        if (GetStandardComponent((StandardComponentHandle*)self) != _new_ptr)
        {
            if (GetStandardComponent((StandardComponentHandle*)self) != null)
            {
                IDisposable disposable = GetStandardComponent((StandardComponentHandle*)self) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetStandardComponentTarget((StandardComponentHandle*)self, _new_ptr);
        }
    }

    /// <summary>
    /// Tears down the edit-action holder, then frees its 8 bytes only when bit 0 of flags is set.
    /// Returns self either way.
    /// </summary>
    internal unsafe static void* DestroyCoNative(Bentley.co* self, uint flags)
    {
        DestroyEditActionHolder(self);
        if ((flags & 1u) != 0u)
        {
            delete((void*)self, 8uL);
        }
        return (void*)self;
    }

    /// <summary>
    /// Calls the extended search with its bool argument fixed to false and passes its result
    /// straight back.
    /// </summary>
    internal unsafe static int area_findElementsInArea(DgnModelRef* modelRef, ElementRefBase* areaElement, ElementRefBase*** elemRefList)
    {
        return area_findElementsInAreaExt(modelRef, areaElement, false, elemRefList);
    }

    /// <summary>
    /// OnAgendaModified has an empty body, so agenda changes reach this listener without effect.
    /// </summary>
    internal unsafe static void OnAgendaModified(CoreAgendaListener* self, ElementAgenda* agenda, AgendaOperation operation, AgendaModify modify, ElementCopyContext* copyContext)
    {
    }

    /// <summary>
    /// Reads the _AgendaListenerConveyor target from the GCHandle stored in self's first field.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static _AgendaListenerConveyor GetAgendaListener(AgendaListenerHandle* self)
    {
        return (_AgendaListenerConveyor)((GCHandle)(*(nint*)self)).Target;
    }

    /// <summary>
    /// Releases the agenda listener handle and zeroes the stored value.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void FreeAgendaListenerHandle(AgendaListenerHandle* self)
    {
        GCHandle obj = (GCHandle)(*(nint*)self);
        obj.Free();
        *(nint*)self = 0;
    }

    /// <summary>
    /// Swaps the agenda listener target, disposing the previous one when it differs from the new
    /// one and implements IDisposable.
    /// </summary>
    internal unsafe static void SetAgendaListener(NativeSyncBlock* self, _AgendaListenerConveyor _new_ptr)
    {
        if (GetAgendaListener((AgendaListenerHandle*)self) != _new_ptr)
        {
            if (GetAgendaListener((AgendaListenerHandle*)self) != null)
            {
                IDisposable disposable = GetAgendaListener((AgendaListenerHandle*)self) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            SetAgendaListenerTarget((AgendaListenerHandle*)self, _new_ptr);
        }
    }

    /// <summary>
    /// Sets the target through a struct copy, which still updates the same handle slot.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static AgendaListenerHandle* SetAgendaListenerTarget(AgendaListenerHandle* self, _AgendaListenerConveyor t)
    {
        GCHandle handle = (GCHandle)(*(nint*)self);
        handle.Target = t;
        return self;
    }

    /// <summary>
    /// Always throws. Both the exception from the first failure and the one raised while handling
    /// it travel in a single ModuleLoadExceptionHandlerException, so neither is lost.
    /// </summary>
    internal static void ThrowNestedLoadException(Exception innerException, Exception nestedException)
    {
        throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    /// <summary>
    /// Always throws ModuleLoadException with the given message.
    /// </summary>
    internal static void ThrowLoadException(string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }

    /// <summary>
    /// Always throws, wrapping innerException so that the first cause stays visible.
    /// </summary>
    internal static void ThrowLoadException(string errorMessage, Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }

    /// <summary>
    /// Adds the handler to ModuleUninitializer's list. RegisterUnloadEvents uses this for
    /// OnAppDomainUnload.
    /// </summary>
    internal static void RegisterUninitializer(EventHandler handler)
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// True only when __scrt_native_dllmain_reason is above 1. Example: 2 gives true, while 0 or 1
    /// give false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        int result;
        if (__scrt_native_dllmain_reason > 1u)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result != 0;
    }

    /// <summary>
    /// Ignores cookie. The only work is a GC.KeepAlive call on a boxed int.MaxValue, and the result
    /// is always 0.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static int KeepAliveSentinel(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    /// <summary>
    /// Returns true straight away when adf() is true and wm is false. Otherwise it returns true
    /// only when adg() is true, ws is false and the native startup state is still uninitialized.
    /// Example: adf() false, adg() true, ws false and the state uninitialized gives true, while the
    /// same values with ws true give false.
    /// </summary>
    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsManagedStartupPending()
    {
        int result;
        if (!adf() || wm)
        {
            if (adg() && !ws && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized)
            {
                result = 1;
                return result != 0;
            }
            result = 0;
            return result != 0;
        }
        result = 1;
        return result != 0;
    }

    /// <summary>
    /// Reports the current value of wk.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsInitialized()
    {
        return wk;
    }

    /// <summary>
    /// ResetHandlerRegistration sets unloadHandlerRegistered to 0, which makes OnAppDomainUnload
    /// return without effect until the field is set again.
    /// </summary>
    internal static void ResetHandlerRegistration()
    {
        unloadHandlerRegistered = 0;
    }

    /// <summary>
    /// With unloadHandled back at 0, the next OnAppDomainUnload can run the exit work again, as
    /// long as the handler is registered.
    /// </summary>
    internal static void ResetUnloadFlag()
    {
        unloadHandled = 0;
    }

    internal static void ResetNativeInitialized()
    {
        nativeInitialized = false;
    }

    internal static void ResetStartupProgress()
    {
        StartupProgress = Progress.NotStarted;
    }

    internal static void ResetAppDomainProgress()
    {
        AppDomainProgress = Progress.NotStarted;
    }

    internal static void ResetShutdownProgress()
    {
        ShutdownProgress = Progress.NotStarted;
    }

    internal static void ResetExitProgress()
    {
        ExitProgress = Progress.NotStarted;
    }

    /// <summary>
    /// Stores the appdomain stage message in self's error-message handle, then calls adj. Any
    /// failure that LoadModuleOrThrow catches afterwards reports this text.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static void ThrowAppDomainInitFailure(LanguageSupport* self)
    {
        SetErrorMessage((ErrorMessageHandle*)self, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        adj();
    }

    /// <summary>
    /// Records the unload-registration message first, so a failure inside RegisterUninitializer is
    /// reported with that stage, and then adds OnAppDomainUnload as an uninitializer.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void RegisterUnloadEvents(LanguageSupport* self)
    {
        SetErrorMessage((ErrorMessageHandle*)self, "The C++ module failed to load during registration for the unload events.\n");
        RegisterUninitializer(new EventHandler(OnAppDomainUnload));
    }

    /// <summary>
    /// Calls _app_exit_callback. OnAppDomainUnload and ReleaseAfterFailedLoad both go through this.
    /// </summary>
    [SecurityCritical]
    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs _exit_callback and clears wm. Only when wp is true does it call _cexit, set the native
    /// startup state back to uninitialized and clear wp, in that order. It then clears ws and
    /// returns 0. cookie is not read.
    /// </summary>
    [SecurityCritical]
    internal unsafe static int OnAppExit(void* cookie)
    {
        _exit_callback();
        wm = false;
        if (wp)
        {
            _cexit();
            __scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            wp = false;
        }
        ws = false;
        return 0;
    }

    /// <summary>
    /// PrePrepareMethod and the reliability contract have the runtime prepare this method ahead of
    /// time, so it can run during unload without new compilation. The first call with registration
    /// active runs RunAppExitCallback, and calls aea as well when decrementing wn reaches 0. Later
    /// calls, or calls while unloadHandlerRegistered is 0, do nothing.
    /// </summary>
    [PrePrepareMethod]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void OnAppDomainUnload(object sender, EventArgs args)
    {
        if (unloadHandlerRegistered != 0 && Interlocked.Exchange(ref unloadHandled, 1) == 0)
        {
            if (Interlocked.Decrement(ref wn) == 0)
            {
                RunAppExitCallback();
                aea();
                return;
            }
            RunAppExitCallback();
        }
    }

    /// <summary>
    /// Undoes the Interlocked.Increment of wn made in LoadModuleOrThrow, running RunAppExitCallback
    /// in both branches and aea only when wn reaches 0. If this cleanup throws,
    /// ThrowNestedLoadException raises both exceptions together, and that exception leaves
    /// LoadModuleOrThrow's catch before ThrowLoadException is reached.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void ReleaseAfterFailedLoad(LanguageSupport* self, Exception innerException)
    {
        try
        {
            if (Interlocked.Decrement(ref wn) == 0)
            {
                RunAppExitCallback();
                aea();
            }
            else
            {
                RunAppExitCallback();
            }
        }
        catch (Exception nestedException)
        {
            ThrowNestedLoadException(innerException, nestedException);
        }
    }

    /// <summary>
    /// Creates the error-message handle in self's first field. This must run before any
    /// SetErrorMessage, GetErrorMessage or LoadModuleOrThrow call on the same self.
    /// </summary>
    [SecurityCritical]
    internal unsafe static LanguageSupport* AllocateLanguageSupport(LanguageSupport* self)
    {
        AllocateErrorMessageHandle((ErrorMessageHandle*)self);
        return self;
    }

    /// <summary>
    /// Frees the error-message handle. Afterwards no error-message call may use this self.
    /// </summary>
    [SecurityCritical]
    internal unsafe static void FreeLanguageSupport(LanguageSupport* self)
    {
        FreeErrorMessageHandle((ErrorMessageHandle*)self);
    }

    /// <summary>
    /// Sets a general failure message, increments wn inside a finally block, then calls adx. On any
    /// exception the catch undoes the increment only if it happened, then throws
    /// ModuleLoadException carrying the last message stored on self and the original exception.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void LoadModuleOrThrow(LanguageSupport* self)
    {
        bool flag = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetErrorMessage((ErrorMessageHandle*)self, "The C++ module failed to load.\n");
            // The empty try with the work in its finally keeps a thread abort from landing between
            // the increment and setting flag, so the catch always knows whether wn was raised.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref wn);
                flag = true;
            }
            // Any exception from adx goes to the catch below, which relies on flag already being
            // true at this point.
            adx(self);
        }
        catch (Exception ex)
        {
            // If the increment never ran, there is nothing to undo, and only the load exception is
            // thrown.
            if (flag)
            {
                ReleaseAfterFailedLoad(self, ex);
            }
            ThrowLoadException(GetErrorMessage((ErrorMessageHandle*)self), ex);
        }
    }

    /// <summary>
    /// Casts the handle's target to string. This returns null until SetErrorMessage has stored a
    /// message, because AllocateErrorMessageHandle creates the handle with no target.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static string GetErrorMessage(ErrorMessageHandle* self)
    {
        return (string)((GCHandle)(*(nint*)self)).Target;
    }

    /// <summary>
    /// Replaces the message held by the handle. Later calls overwrite earlier ones, so only the
    /// last stage message is kept.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static ErrorMessageHandle* SetErrorMessage(ErrorMessageHandle* self, string t)
    {
        GCHandle handle = (GCHandle)(*(nint*)self);
        handle.Target = t;
        return self;
    }

    /// <summary>
    /// Frees the message handle and zeroes the field. GetErrorMessage must not be called
    /// afterwards.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeErrorMessageHandle(ErrorMessageHandle* self)
    {
        GCHandle obj = (GCHandle)(*(nint*)self);
        obj.Free();
        *(nint*)self = 0;
    }

    /// <summary>
    /// Allocates a normal GCHandle with a null target and writes its IntPtr into self's first
    /// pointer-sized field. This is the layout that every Get, Set and Free handle method here
    /// reads.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal unsafe static ErrorMessageHandle* AllocateErrorMessageHandle(ErrorMessageHandle* self)
    {
        IntPtr value = (IntPtr)GCHandle.Alloc(null);
        *(nint*)self = (nint)value.ToPointer();
        return self;
    }

    /// <summary>
    /// Wraps threadStateHandle back into a GCHandle and returns it boxed as ValueType. When the
    /// field is null it returns null, so callers must check for null before unboxing.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static ValueType GetThreadState()
    {
        if (threadStateHandle != null)
        {
            nint handle = new IntPtr(threadStateHandle);
            return GCHandle.FromIntPtr(handle);
        }
        return null;
    }

    /// <summary>
    /// Clears threadStateHandle, then passes the value to aen.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void SetThreadState(object value)
    {
        threadStateHandle = null;
        aen(value);
    }

    /// <summary>
    /// True when aeo() returns a non-null object.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasThreadState()
    {
        return aeo() != null;
    }

    /// <summary>
    /// On the first entry without thread state, it creates a new lock object and resets
    /// startupDepth to 0. Every call then raises the depth by one, so nested calls stack and the
    /// first call leaves it at 1.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void AcquireStartupLock()
    {
        if (!HasThreadState())
        {
            SetThreadState(new object());
            startupDepth = 0;
        }
        startupDepth++;
    }

    /// <summary>
    /// Lowers startupDepth, and calls aep only when the count reaches 0. Each acquire therefore
    /// needs exactly one release, or aep runs too early or never.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ReleaseStartupLock()
    {
        startupDepth--;
        if (startupDepth == 0)
        {
            aep();
        }
    }

    /// <summary>
    /// Monitor.Enter on the object from aeo(). A null object makes Monitor.Enter throw
    /// ArgumentNullException, which is why TryEnterThreadLock checks HasThreadState first.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnterThreadLock()
    {
        Monitor.Enter(aeo());
    }

    /// <summary>
    /// Monitor.Exit must run on the thread that entered, or it throws SynchronizationLockException.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ExitThreadLock()
    {
        Monitor.Exit(aeo());
    }

    /// <summary>
    /// Enters the lock only when thread state exists, and returns whether it did. A false result
    /// means nothing was entered and nothing needs to be exited.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterThreadLock()
    {
        bool result = false;
        if (HasThreadState())
        {
            EnterThreadLock();
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Exits only when thread state exists, and reports whether it did.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitThreadLock()
    {
        bool result = false;
        if (HasThreadState())
        {
            ExitThreadLock();
            result = true;
        }
        return result;
    }

    /// <summary>
    /// AcquireStartupLock runs whether or not the result is true, so startupDepth rises on every
    /// call, and the return value only reports whether thread state now exists.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryAcquireStartup()
    {
        AcquireStartupLock();
        return HasThreadState();
    }

    /// <summary>
    /// Counterpart to TryAcquireStartup, lowering startupDepth through ReleaseStartupLock.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void ReleaseStartup()
    {
        ReleaseStartupLock();
    }

    /// <summary>
    /// Follows the same steps as _initatexit_app_domain, but stores into xe, xi and xf, and returns
    /// 1 only when TryAcquireStartup succeeds and 0 otherwise.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static int _initatexit_m()
    {
        int result = 0;
        if (TryAcquireStartup())
        {
            IntPtr intPtr = Marshal.AllocHGlobal(256);
            xe = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
            xi = xe;
            xf = 32uL;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Allocates 256 bytes of unmanaged memory for 32 function pointers and stores the encoded
    /// start as both begin and end, so the list begins empty. Unlike _initatexit_m, it returns 1
    /// even when TryAcquireStartup is false and nothing was allocated.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static int _initatexit_app_domain()
    {
        if (TryAcquireStartup())
        {
            IntPtr intPtr = Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32uL;
        }
        return 1;
    }

    /// <summary>
    /// Uses the module that holds ThisModule, which is the module containing this code, so method
    /// tokens resolve against it.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof(ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Casts the incoming pointer value to an int metadata token, so only its low 32 bits are used.
    /// It resolves that token in this module and returns the method's native entry point. A token
    /// not defined in this module makes ResolveMethodHandle throw.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        IntPtr functionPointer = GetThisModuleHandle().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}
