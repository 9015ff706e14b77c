/*
 * Declares the static state, native entry points and helper routines through which this module
 * calls a native license client and runs its own per-process and per-application-domain startup
 * and teardown. The extern declarations pass raw pointers and native structs, so callers own every
 * buffer, struct and list pointer they hand over. Initialize runs module load with an error
 * message kept in a GCHandle on the LanguageSupport block. If loading fails, Cleanup calls
 * ExitAppDomain before the error is rethrown as a module load exception. DomainUnload, registered
 * through InitializeUninitializer, and ProcessExitCallback undo setup, and the _initatexit methods
 * take a reference on a counted monitor lock before allocating their exit lists.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Timers;

using Bentley.SelectServer.ManagedClient;

namespace Bentley.Managed
{
	internal partial class Module1
	{
		/// <summary>
		/// Set to 1 by the first DomainUnload call that passes its Interlocked.Exchange, so later
		/// unload events skip teardown; ResetUninitialized puts it back to 0. FixedAddressValueType
		/// keeps each of these static fields at one fixed address, so native code can hold a
		/// pointer to it.
		/// </summary>
		[FixedAddressValueType]
		internal static int uninitialized;

		/// <summary>
		/// Within this class the Progress fields are written only by their Reset methods, which
		/// return them to NotStarted.
		/// </summary>
		[FixedAddressValueType]
		internal static Progress vtablesProgress;

		[FixedAddressValueType]
		internal static Progress nativeProgress;

		/// <summary>
		/// DomainUnload does nothing while this is 0, so clearing it through ResetInitialized turns
		/// later unload events into no-ops.
		/// </summary>
		[FixedAddressValueType]
		internal static int initialized;

		/// <summary>
		/// Cleared by ResetDefaultDomainFlag; no other code in this class reads or writes it.
		/// </summary>
		[FixedAddressValueType]
		internal static bool isDefaultDomain;

		[FixedAddressValueType]
		internal static Progress perProcessProgress;

		[FixedAddressValueType]
		internal static Progress perAppDomainProgress;

		/// <summary>
		/// Holds an EncodePointer-encoded address that _initatexit_app_domain sets equal to
		/// __onexitbegin_app_domain; it must go through DecodePointer before it is used as a real
		/// pointer.
		/// </summary>
		[FixedAddressValueType]
		internal static unsafe delegate*<void>* __onexitend_app_domain;

		/// <summary>
		/// Raw GCHandle value that GetLockHandle turns back into a boxed GCHandle; null means there
		/// is no handle, and CreateLockHandle clears it before calling gg.
		/// </summary>
		[FixedAddressValueType]
		internal static unsafe void* lockHandle;

		/// <summary>
		/// Counts InitializeLock calls not yet matched by ReleaseLock. AddLockRef restarts it at 0
		/// whenever it creates a new lock object, and RemoveLockRef calls gi when the count drops
		/// to 0, so calls must come in balanced pairs.
		/// </summary>
		[FixedAddressValueType]
		internal static int lockRefCount;

		/// <summary>
		/// Set to 32 by _initatexit_app_domain, which is how many 8-byte function pointers fit in
		/// the 256-byte block that method allocates.
		/// </summary>
		[FixedAddressValueType]
		internal static ulong __exit_list_size_app_domain;

		/// <summary>
		/// Encoded with EncodePointer when _initatexit_app_domain allocates it; read it back
		/// through DecodePointer, because the stored value is not the raw address.
		/// </summary>
		[FixedAddressValueType]
		internal static unsafe delegate*<void>* __onexitbegin_app_domain;

		/// <summary>
		/// Reverses EncodePointer in the same process and returns the original pointer. The
		/// ReliabilityContract promises no state corruption, so it may be called inside constrained
		/// execution regions such as the one Initialize sets up.
		/// </summary>
		[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
		[SuppressUnmanagedCodeSecurity]
		[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
		[SecurityCritical]
		public static extern unsafe void* DecodePointer(void* _Ptr);

		/// <summary>
		/// Scrambles a pointer with a per-process secret, so the value stored in a field is not the
		/// raw address. Both _initatexit methods store their exit-list addresses in this form.
		/// </summary>
		[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
		[SuppressUnmanagedCodeSecurity]
		[SecurityCritical]
		[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
		public static extern unsafe void* EncodePointer(void* _Ptr);

		/// <summary>
		/// Every LicenseClient declaration below is a Cdecl call into native code with SetLastError
		/// set, so the runtime saves the thread's last Win32 error after the call for
		/// Marshal.GetLastWin32Error. SuppressUnmanagedCodeSecurity skips the per-call security
		/// stack walk. A char* argument is passed as a raw pointer with no string conversion, so
		/// the caller must pin or allocate that memory and keep it alive for the call.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern int LicenseClient_InternalLicenseSimulatorShutdownProduct(int p0);

		/// <summary>
		/// The _GUID argument is copied by value onto the call stack, so the native side cannot
		/// change the caller's copy.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern int LicenseClient_UpdateUsageEndTime(int p0, _GUID p1);

		/// <summary>
		/// The U1 return marshalling reads the native result as one byte, and any nonzero byte
		/// becomes true. Every bool-returning declaration in this class uses the same rule.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool LicenseClient_ProxyUsesDefaultCredentials();

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool LicenseClient_HasCustomProxy();

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool LicenseClient_IsNamedKeySystemProcess();

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool LicenseClient_IsServerModeEnabled();

		/// <summary>
		/// p4 and p5 are passed as _GUID values, while CheckServerLicenseForUser below takes a
		/// _GUID*, which lets native code read or write the caller's struct in place.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe LICENSE_STATUS LicenseClient_NamedKeyCheckServerLicenseForUser(char* p0, int p1, char* p2, char* p3, _GUID p4, _GUID p5);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe LICENSE_STATUS LicenseClient_CheckServerLicenseForUser(int p0, char* p1, char* p2, _GUID* p3);

		/// <summary>
		/// Returns a whole _GUID struct by value, so no caller buffer is needed for the result.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe _GUID LicenseClient_GetNamedAccessKeyIMS(char* p0);

		/// <summary>
		/// ClientAttrStruct* and _GUID* point at memory the caller holds, and that memory must not
		/// move or be freed until the call returns.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe LICENSE_STATUS LicenseClient_LogServerUsageForLegacyUser(int p0, char* p1, char* p2, char* p3, char* p4, ClientAttrStruct* p5, _GUID* p6, char* p7);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe LICENSE_STATUS LicenseClient_LogServerUsageForUserWithSAML(int p0, char* p1, char* p2, char* p3, char* p4, char* p5, ClientAttrStruct* p6, _GUID* p7, _GUID p8, char* p9);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe LICENSE_STATUS LicenseClient_LogServerUsageForUserWithOIDC(int p0, char* p1, char* p2, char* p3, char* p4, char* p5, ClientAttrStruct* p6, _GUID* p7, _GUID p8, char* p9);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe LICENSE_STATUS LicenseClient_LogServerUsageForUser(int p0, char* p1, char* p2, char* p3, char* p4, _GUID p5, ClientAttrStruct* p6, _GUID* p7, _GUID p8, char* p9);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern int LicenseClient_StopServerLicense(_GUID p0);

		/// <summary>
		/// Returns a LICENSE_RUN_STATUS instead of the LICENSE_STATUS that the usage-logging calls
		/// above return, so callers must not mix the two enums.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe LICENSE_RUN_STATUS LicenseClient_StartServerLicense(int p0, char* p1, char* p2, ClientAttrStruct* p3, _GUID* p4);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_ActivateServerProduct(int p0, char* p1, char* p2);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe LICENSE_RUN_STATUS LicenseClient_StartApplication(char* p0, ulong p1, int p2, char* p3, char* p4, ClientAttrStruct* p5, _GUID* p6, _GUID p7);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe LICENSE_RUN_STATUS LicenseClient_StartApplicationForProject(char* p0, ulong p1, int p2, char* p3, char* p4, ClientAttrStruct* p5, _GUID* p6, _GUID p7);

		/// <summary>
		/// A bool parameter marked U1 is sent as a single byte holding 0 or 1, not as a 4-byte
		/// Win32 BOOL.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_CreateNamedAccessKey(char* p0, _GUID p1, int p2, char* p3, [MarshalAs(UnmanagedType.U1)] bool p4, char* p5);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_RegisterServer(_GUID p0, int p1, char* p2, [MarshalAs(UnmanagedType.U1)] bool p3, char* p4);

		/// <summary>
		/// ProductItemList* is used here as an input; it is the same list type that
		/// LicenseClient_InitProductList and LicenseClient_GetListOfProducts fill through a
		/// ProductItemList**.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_SetRelatedProducts(ProductItemList* p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetFeatureLevelString(int p0, char* p1, uint p2, [MarshalAs(UnmanagedType.U1)] bool p3);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe LICENSE_STATUS LicenseClient_GetStatusServerProduct(int p0, char* p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe LICENSE_STATUS LicenseClient_GetStatus(int p0, char* p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool LicenseClient_IsConfiguredNonProductionMode(int p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetLicenseToolPath(char* p0, uint p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetInstallLocation(char* p0, uint p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetActivatedCountry(char* p0, uint p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetCurrentUserName(char* p0, uint p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetOrganizationName(char* p0, uint p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetOrganizationId(_GUID* p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetCurrentCulture(char* p0, uint p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe LICENSE_TYPE LicenseClient_GetLicenseTypeNamedAccessKey(int p0, char* p1, char* p2, char* p3, _GUID p4);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe LICENSE_TYPE LicenseClient_GetLicenseType(int p0, char* p1, char* p2);

		/// <summary>
		/// The uint* and long* parameters are addresses the native side can write through, so pass
		/// the address of a fixed local or pinned field.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetDaysUntilDisabled(int p0, char* p1, uint* p2);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetExpirationDate(int p0, char* p1, char* p2, long* p3);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetProductName(int p0, char* p1, uint p2);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool LicenseClient_TryPolicyRefresh();

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_UploadPolicyFileAsString(char* p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern int LicenseClient_StartLicenseService();

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool LicenseClient_IsLicenseServiceRunning();

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool LicenseClient_IsLicenseServiceInstalled();

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool LicenseClient_GetClientLogging();

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern int LicenseClient_SetClientLogging([MarshalAs(UnmanagedType.U1)] bool p0);

		/// <summary>
		/// The enum is passed as its underlying integer value, so the managed and native numbering
		/// of LICENSE_LOG_LEVEL must match.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern int LicenseClient_SetServiceLoggerOutputLevel(LICENSE_LOG_LEVEL p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern int LicenseClient_EndFeature(int p0);

		/// <summary>
		/// int* lets native code write an integer back into the caller's variable.
		/// FeatureUserDataMap* and _SYSTEMTIME* point at caller-held structures that must stay
		/// valid for the call.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_StartFeature(_GUID p0, _GUID p1, int* p2, FeatureUserDataMap* p3, _SYSTEMTIME* p4);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool LicenseClient_DoesServiceSessionSupportGui();

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool LicenseClient_TrackServerProductUninstall(int p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool LicenseClient_TrackServerProductInstall(int p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern int LicenseClient_InstalledServerProductCount();

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe LICENSE_TYPE LicenseClient_PeekEntitlementServer(int p0, char* p1, char* p2, char* p3);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe LICENSE_TYPE LicenseClient_PeekEntitlement(int p0, char* p1, char* p2);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_MarkFeature(_GUID p0, _GUID p1, FeatureUserDataMap* p2, _SYSTEMTIME* p3);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int FileTimeToSystemTime(_FILETIME* p0, _SYSTEMTIME* p1);

		/// <summary>
		/// Bound to native code through MethodImplOptions.Unmanaged with PreserveSig instead of
		/// DllImport, so the declared signature is used as is and the void* result comes back
		/// unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe void* @new(ulong p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern int LicenseClient_UpdateWindowHandle(_GUID p0, int p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_ConnectionClientAvailable(int p0, char* p1, char* p2, _GUID p3, _GUID p4);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern int LicenseClient_StopLicenseOnBehalfOf(_GUID p0);

		/// <summary>
		/// p9 is a _GUID* into which native code can write, while p5 and p8 are copied in by value.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe LICENSE_STATUS Legacy_LicenseClient_StartLicenseOnBehalfOf(ulong p0, int p1, char* p2, char* p3, char* p4, _GUID p5, char* p6, ClientAttrStruct* p7, _GUID p8, _GUID* p9);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern int LicenseClient_StopLicense(_GUID p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool LicenseClient_TryPolicyReset([MarshalAs(UnmanagedType.U1)] bool p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool LicenseClient_IsUserAdmin();

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_CheckInLicense(int p0, char* p1, char* p2);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_CheckOutOnBehalfOf(int p0, char* p1, char* p2, char* p3, uint p4, char* p5, uint p6);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_CheckOutLicense(int p0, char* p1, char* p2, uint p3);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe LICENSE_RUN_STATUS LicenseClient_StartLicenseForProject(ulong p0, int p1, char* p2, char* p3, ClientAttrStruct* p4, _GUID* p5, _GUID p6);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe LICENSE_STATUS Legacy_LicenseClient_StartLicense(ulong p0, int p1, char* p2, char* p3, ClientAttrStruct* p4, _GUID p5, _GUID* p6);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern unsafe bool LicenseClient_IsCheckedOutLicense(int p0, char* p1, char* p2, char* p3);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern unsafe bool LicenseClient_SetSAML(char* p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern unsafe bool LicenseClient_SetOIDC(char* p0);

		/// <summary>
		/// bool* is a raw pointer to a one-byte managed bool, so native code reads and writes that
		/// byte directly with no marshalling.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_SetProxyInformation(bool* p0, char* p1, bool* p2, char* p3, char* p4);

		/// <summary>
		/// Each char* output here is followed by a uint and gets no marshalling, so the caller
		/// supplies the memory itself and must keep it pinned for the call.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetProxyInformation(char* p0, uint p1, bool* p2, char* p3, uint p4, char* p5, uint p6, char* p7);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetComputerUserSID(char* p0, char* p1, uint p2);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetComputerUserName(char* p0, uint p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetComputerSID(char* p0, char* p1, uint p2);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetComputerName(char* p0, uint p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern ARCHITECTURE LicenseClient_GetComputerArchitecture();

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool LicenseClient_IsTerminalServerOrCitrixRunning();

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern void LicenseClient_UnInitialize();

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern int LicenseClient_Initialize(LICENSECLIENT_THREADING_MODE p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetProductPlatformVersion(ClientAttrStruct* p0, char* p1, uint p2);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_SetPlatformVersion(ClientAttrStruct* p0, char* p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_SetPlatformType(ClientAttrStruct* p0, PLATFORM_TYPE p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetProductPlatformType(ClientAttrStruct* p0, PLATFORM_TYPE* p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetProductArchitecture(ClientAttrStruct* p0, ARCHITECTURE* p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_SetArchitecture(ClientAttrStruct* p0, ARCHITECTURE p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_SetOSVersion(ClientAttrStruct* p0, char* p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetProductOSVersion(ClientAttrStruct* p0, char* p1, uint p2);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetProductLocale(ClientAttrStruct* p0, char* p1, uint p2);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_SetLocale(ClientAttrStruct* p0, char* p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetClientAttributeKeys(ClientAttrStruct* p0, char* p1, uint p2);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetClientAttribute(ClientAttrStruct* p0, char* p1, char* p2, uint p3, char* p4, uint p5);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_AddClientAttribute(ClientAttrStruct* p0, char* p1, char* p2, char* p3);

		/// <summary>
		/// Takes the address of the caller's ClientAttrStruct* variable instead of the pointer
		/// itself, the same shape as LicenseClient_InitClientAttributesStruct below.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe void LicenseClient_FreeClientAttributesStruct(ClientAttrStruct** p0);

		/// <summary>
		/// Receives the address of the caller's ClientAttrStruct* variable, so native code can
		/// store a struct pointer there.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_InitClientAttributesStruct(ClientAttrStruct** p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe uint LicenseClient_GetFeatureUserDataMapSize(FeatureUserDataMap* p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_AddFeatureUserData(FeatureUserDataMap* p0, char* p1, char* p2);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe void LicenseClient_FreeFeatureUserDataMap(FeatureUserDataMap** p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_InitFeatureUserDataMap(FeatureUserDataMap** p0);

		/// <summary>
		/// The first argument is the address of a list pointer variable, and the second is a list
		/// pointer passed directly.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_PeekEntitlementBatch(PeekEntitlementInfoList** p0, PeekEntitlementInfoList* p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_PeekEntitlementServerBatch(PeekEntitlementInfoList** p0, PeekEntitlementInfoList* p1, char* p2);

		/// <summary>
		/// Several pointer outputs (int*, two char* and a LICENSE_TYPE*) are written through raw
		/// pointers, so each must refer to fixed memory.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetPeekInfoFromList(PeekEntitlementInfoList* p0, int p1, int* p2, char* p3, int p4, char* p5, int p6, LICENSE_TYPE* p7);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe uint LicenseClient_GetPeekListSize(PeekEntitlementInfoList* p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_AddPeekInfoToList(PeekEntitlementInfoList* p0, int p1, char* p2, char* p3);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe void LicenseClient_FreePeekList(PeekEntitlementInfoList** p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_InitPeekList(PeekEntitlementInfoList** p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetProductInfoFromList(ProductItemList* p0, int p1, int* p2, char* p3, int p4, char* p5, int p6, char* p7, int p8, int* p9);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe uint LicenseClient_GetProductListSize(ProductItemList* p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_AddProductToList(ProductItemList* p0, int p1, char* p2, char* p3, char* p4);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_InitProductList(ProductItemList** p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetListOfProducts(ProductItemList** p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe void LicenseClient_FreeProductList(ProductItemList** p0);

		/// <summary>
		/// The feature list is handled as an untyped void*, and LicenseClient_GetFeatureList and
		/// LicenseClient_FreeFeatureList take the address of that pointer as void**.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetFeatureString(void* p0, int p1, char* p2, uint p3);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetFeatureListSize(void* p0, int* p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe void LicenseClient_FreeFeatureList(void** p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetFeatureList(void** p0, int p1);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetAvailableLicenseInfoFromList(AvailableLicenseItemList* p0, int p1, int* p2, char* p3, int p4, char* p5, int p6, char* p7, int p8, int* p9);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe uint LicenseClient_GetAvailableLicensesListSize(AvailableLicenseItemList* p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe void LicenseClient_FreeAvailableLicensesList(AvailableLicenseItemList** p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int LicenseClient_GetAllAvailableLicensesList(AvailableLicenseItemList** p0);

		/// <summary>
		/// Another extern bound with Unmanaged and PreserveSig and no DllImport; it takes no
		/// arguments and returns a raw void*.
		/// </summary>
		[MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe void* _getFiberPtrId();

		/// <summary>
		/// Called by ProcessExitCallback only while be is set, right before the native startup
		/// state is reset.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern void _cexit();

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern void Sleep(uint p0);

		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern void abort();

		[MethodImpl(MethodImplOptions.Unmanaged|MethodImplOptions.PreserveSig)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern void __security_init_cookie();

		/// <summary>
		/// Takes a pointer to a native _EXCEPTION_POINTERS record and returns an int.
		/// </summary>
		[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
		[MethodImpl(MethodImplOptions.Unmanaged)]
		[SuppressUnmanagedCodeSecurity]
		internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

		/// <summary>
		/// Maps a managed LicenseStatus to a LicenseRunStatus by shifting its integer value down by
		/// 101 and switching on the result. Only the listed offsets give Ok or Limited; every other
		/// value, including any value below 101, gives Shutdown.
		/// </summary>
		internal static LicenseRunStatus ToLicenseRunStatus(LicenseStatus licenseStatus)
		{
			// Worked values: 101 gives 0 and 102 gives 1, both Ok; 104 and 109 also give Ok. 107
			// and 108 give 6 and 7, which mean Limited. 103 gives 2, which is not listed, and 90
			// gives -11, so both fall to the default case.
			switch ((int)licenseStatus - 101)
			{
			default:
				return LicenseRunStatus.Shutdown;
			case 0:
			case 1:
			case 3:
			case 8:
				return LicenseRunStatus.Ok;
			case 6:
			case 7:
				return LicenseRunStatus.Limited;
			}
		}

		/// <summary>
		/// Always throws and never returns. The exception carries both the exception that first
		/// stopped the module load and the one raised while cleaning up; nestedException may be
		/// null when the second throw was not a System.Exception.
		/// </summary>
		internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
		{
			throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
		}

		/// <summary>
		/// Always throws a ModuleLoadException with the given message and no inner exception.
		/// </summary>
		internal static void ThrowModuleLoadException(string errorMessage)
		{
			throw new ModuleLoadException(errorMessage);
		}

		/// <summary>
		/// Always throws a ModuleLoadException that wraps innerException, which Initialize passes
		/// as null when the caught object was not a System.Exception.
		/// </summary>
		internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
		{
			throw new ModuleLoadException(errorMessage, innerException);
		}

		/// <summary>
		/// Adds the handler to the shared ModuleUninitializer._ModuleUninitializer instance;
		/// InitializeUninitializer uses this to hook DomainUnload.
		/// </summary>
		internal static void RegisterModuleUninitializer(EventHandler handler)
		{
			ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
		}

		/// <summary>
		/// Returns true only when __scrt_native_dllmain_reason is greater than 1. Because the
		/// comparison is unsigned, 0 and 1 give false and 2 or more gives true.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool __scrt_is_safe_for_managed_code()
		{
			int num;
			if (__scrt_native_dllmain_reason > 1u)
			{
				num = 1;
			}
			else
			{
				num = 0;
			}
			return num != 0;
		}

		/// <summary>
		/// Ignores cookie and always returns 0, so any caller that checks the result sees the same
		/// value every time.
		/// </summary>
		[SecuritySafeCritical]
		internal static unsafe int EmptyCallback(void* cookie)
		{
			GC.KeepAlive(2147483647);
			return 0;
		}

		/// <summary>
		/// Decides whether startup still has work to do by checking the flags bb and bh and the
		/// native startup state, together with the results of ez and fa.
		/// </summary>
		[SecuritySafeCritical]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool IsInitializationNeeded()
		{
			int num;
			// && binds tighter than ||, so this reads as (ez() && !bb) || (fa() && !bh && state is
			// uninitialized); the uninitialized-state test applies only to the second branch.
			if (ez() && !bb || fa() && !bh && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized)
			{
				num = 1;
			}
			else
			{
				num = 0;
			}
			return (byte)num != 0;
		}

		/// <summary>
		/// Returns the value of az unchanged, with U1 marshalling when the result goes to native
		/// code.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool IsNativeInitialized()
		{
			return az;
		}

		/// <summary>
		/// Once this runs, DomainUnload fails its first test and does nothing until initialized is
		/// set nonzero again.
		/// </summary>
		internal static void ResetInitialized()
		{
			initialized = 0;
		}

		/// <summary>
		/// Clears the once-only guard that DomainUnload sets with Interlocked.Exchange, so another
		/// unload event can run teardown again.
		/// </summary>
		internal static void ResetUninitialized()
		{
			uninitialized = 0;
		}

		internal static void ResetDefaultDomainFlag()
		{
			isDefaultDomain = false;
		}

		internal static void ResetPerProcessProgress()
		{
			perProcessProgress = Progress.NotStarted;
		}

		internal static void ResetVtablesProgress()
		{
			vtablesProgress = Progress.NotStarted;
		}

		internal static void ResetPerAppDomainProgress()
		{
			perAppDomainProgress = Progress.NotStarted;
		}

		internal static void ResetNativeProgress()
		{
			nativeProgress = Progress.NotStarted;
		}

		/// <summary>
		/// The message is stored in e before fd runs. If fd throws, a catch that reads e's message,
		/// as the one in Initialize does, reports this text instead of the generic one.
		/// </summary>
		[SecuritySafeCritical]
		internal static unsafe void InitializeDefaultAppDomain(LanguageSupport* e)
		{
			SetMessage((l*)e, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
			fd();
		}

		/// <summary>
		/// Sets its own failure message, then hooks DomainUnload for unload events through
		/// RegisterModuleUninitializer.
		/// </summary>
		[DebuggerStepThrough]
		[SecurityCritical]
		internal static unsafe void InitializeUninitializer(LanguageSupport* e)
		{
			SetMessage((l*)e, "The C++ module failed to load during registration for the unload events.\n");
			RegisterModuleUninitializer(DomainUnload);
		}

		/// <summary>
		/// Calls _app_exit_callback. Both DomainUnload and Cleanup call this before they decide
		/// whether to call fu.
		/// </summary>
		[SecurityCritical]
		internal static void ExitAppDomain()
		{
			_app_exit_callback();
		}

		/// <summary>
		/// Tears down process-level state in a fixed order: first _exit_callback, then bb is
		/// cleared, then native runtime shutdown runs only while be is set, and finally bh is
		/// cleared. The cookie is ignored and the result is always 0.
		/// </summary>
		[SecurityCritical]
		internal static unsafe int ProcessExitCallback(void* cookie)
		{
			_exit_callback();
			bb = false;
			if (be)
			{
				// _cexit runs before the startup state is reset to uninitialized and before be is
				// cleared, so if it throws, the state still shows native startup as complete.
				_cexit();
				__scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
				be = false;
			}
			bh = false;
			return 0;
		}

		/// <summary>
		/// Handler for unload events. It runs teardown at most once, and only after initialized is
		/// nonzero: the first caller swaps uninitialized from 0 to 1 and every later caller sees 1
		/// and does nothing.
		/// </summary>
		[SecurityCritical]
		[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
		[PrePrepareMethod]
		internal static void DomainUnload(object A_0, EventArgs A_1)
		{
			if (initialized != 0 && Interlocked.Exchange(ref uninitialized, 1) == 0)
			{
				// The decrement of bc is taken before ExitAppDomain runs, and fu is called
				// afterwards only when the decrement reached 0. Example: with bc at 2 the result
				// is 1, so only ExitAppDomain runs; with bc at 1 the result is 0, so fu runs as
				// well.
				int num = ((Interlocked.Decrement(ref bc) == 0) ? 1 : 0);
				ExitAppDomain();
				if ((byte)num != 0)
				{
					fu();
				}
			}
		}

		/// <summary>
		/// Undoes the increment made in Initialize after a failed load, using the same
		/// decrement-then-exit order as DomainUnload. Any exception thrown during cleanup is
		/// rethrown together with the load failure as a nested module load exception, so the first
		/// error is not lost.
		/// </summary>
		[DebuggerStepThrough]
		[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
		[SecurityCritical]
		internal static unsafe void Cleanup(LanguageSupport* e, Exception innerException)
		{
			try
			{
				byte num = ((Interlocked.Decrement(ref bc) == 0) ? ((byte)1) : ((byte)0));
				ExitAppDomain();
				if (num != 0)
				{
					fu();
				}
			}
			catch (Exception exc)
			{
				ThrowNestedModuleLoadException(innerException, exc);
			}
			catch
			{
				ThrowNestedModuleLoadException(innerException, null);
			}
		}

		/// <summary>
		/// Sets up e's message slot with a fresh GCHandle and returns the same pointer. It must run
		/// before Initialize, SetMessage or GetMessage touch e, and Destruct must follow to free
		/// the handle.
		/// </summary>
		[SecurityCritical]
		internal static unsafe LanguageSupport* Construct(LanguageSupport* e)
		{
			AllocMessageHandle((l*)e);
			return e;
		}

		/// <summary>
		/// Frees the GCHandle created by Construct; call it once per Construct, after the last
		/// GetMessage on e.
		/// </summary>
		[SecurityCritical]
		internal static unsafe void Destruct(LanguageSupport* e)
		{
			FreeMessageHandle((l*)e);
		}

		/// <summary>
		/// Loads the module under a constrained execution region. It sets a default failure
		/// message, increments bc, then calls fr. On any throw it calls Cleanup, but only if the
		/// increment happened, and then throws a ModuleLoadException carrying whatever message is
		/// stored in e at that moment.
		/// </summary>
		[SecurityCritical]
		[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
		[DebuggerStepThrough]
		internal static unsafe void Initialize(LanguageSupport* e)
		{
			bool flag = false;
			// PrepareConstrainedRegions prepares the following try block ahead of time. The inner
			// empty try with its finally relies on the fact that finally blocks of a constrained
			// region are not interrupted by thread aborts, so the increment and the flag are set
			// together or not at all.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				SetMessage((l*)e, "The C++ module failed to load.\n");
				RuntimeHelpers.PrepareConstrainedRegions();
				try
				{
				}
				finally
				{
					// flag records that bc was incremented, so the catch blocks call Cleanup to
					// undo the increment only when it really happened; without it a failure before
					// this point would decrement bc wrongly.
					Interlocked.Increment(ref bc);
					flag = true;
				}
				// Any SetMessage on e during fr replaces the default text, so the exception thrown
				// on failure reports the last message set before the failure.
				fr(e);
			}
			catch (Exception innerException)
			{
				if (flag)
				{
					Cleanup(e, innerException);
				}
				ThrowModuleLoadException(GetMessage((l*)e), innerException);
			}
			catch
			{
				if (flag)
				{
					Cleanup(e, null);
				}
				ThrowModuleLoadException(GetMessage((l*)e), null);
			}
		}

		/// <summary>
		/// Reads the first 8 bytes at e as a GCHandle value and returns that handle's target as a
		/// string. Construct must have run first; after FreeMessageHandle the slot holds 0, and
		/// converting 0 to a GCHandle throws.
		/// </summary>
		[SecuritySafeCritical]
		internal static unsafe string GetMessage(l* e)
		{
			// The handle is stored as a 64-bit value at offset 0 of the block. AllocMessageHandle
			// writes it there, and all three message helpers read it from the same spot.
			nint intPtr = new IntPtr(*(long*)e);
			GCHandle gCHandle = (GCHandle)intPtr;
			return (string)gCHandle.Target;
		}

		/// <summary>
		/// Replaces the target of e's existing GCHandle instead of allocating a new handle, so
		/// repeated calls never leak handles; it returns e so calls can be chained.
		/// </summary>
		[DebuggerStepThrough]
		[SecurityCritical]
		internal static unsafe l* SetMessage(l* e, string t)
		{
			nint intPtr = new IntPtr(*(long*)e);
			GCHandle gCHandle = (GCHandle)intPtr;
			gCHandle.Target = t;
			return e;
		}

		/// <summary>
		/// Frees e's GCHandle and then writes 0 into the slot, so the block no longer holds the
		/// value of a freed handle.
		/// </summary>
		[DebuggerStepThrough]
		[SecurityCritical]
		internal static unsafe void FreeMessageHandle(l* e)
		{
			nint intPtr = new IntPtr(*(long*)e);
			GCHandle gCHandle = (GCHandle)intPtr;
			gCHandle.Free();
			*(long*)e = 0L;
		}

		/// <summary>
		/// Allocates a normal GCHandle whose target starts as null and stores its 64-bit value at
		/// offset 0 of e. GetMessage returns null until SetMessage stores a string in the handle.
		/// </summary>
		[SecuritySafeCritical]
		[DebuggerStepThrough]
		internal static unsafe l* AllocMessageHandle(l* e)
		{
			nint intPtr = (nint)GCHandle.Alloc((object)null);
			*(long*)e = (long)intPtr;
			return e;
		}

		/// <summary>
		/// Returns the handle stored in lockHandle, boxed as a GCHandle, or null when lockHandle is
		/// null; the handle is looked up, not copied into a new one.
		/// </summary>
		[SecurityCritical]
		[DebuggerStepThrough]
		internal static unsafe ValueType GetLockHandle()
		{
			if (lockHandle != null)
			{
				nint intPtr = new IntPtr(lockHandle);
				return (ValueType)GCHandle.FromIntPtr(intPtr);
			}
			return null;
		}

		/// <summary>
		/// Clears lockHandle first and then hands value to gg, so whatever handle was stored in
		/// lockHandle before is dropped, not reused.
		/// </summary>
		[DebuggerStepThrough]
		[SecurityCritical]
		internal static unsafe void CreateLockHandle(object value)
		{
			lockHandle = null;
			gg(value);
		}

		/// <summary>
		/// Reports whether gh returns a non-null object. EnterLock and ExitLock both use that
		/// object as their monitor.
		/// </summary>
		[SecurityCritical]
		[DebuggerStepThrough]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool IsLockInitialized()
		{
			int num;
			if (gh() == null)
			{
				num = 0;
			}
			else
			{
				num = 1;
			}
			return (byte)num != 0;
		}

		/// <summary>
		/// On first use, or after the lock has been torn down, creates a new lock object and
		/// restarts lockRefCount at 0 before incrementing it. Example: the first call leaves the
		/// count at 1, and a second call without a release raises it to 2.
		/// </summary>
		[SecurityCritical]
		[DebuggerStepThrough]
		internal static void AddLockRef()
		{
			if (!IsLockInitialized())
			{
				CreateLockHandle(new object());
				lockRefCount = 0;
			}
			lockRefCount++;
		}

		/// <summary>
		/// Each call must match an earlier AddLockRef. When the count falls from 1 to 0, gi is
		/// called; an unmatched call drives the count below 0, and gi is then not called.
		/// </summary>
		[DebuggerStepThrough]
		[SecurityCritical]
		internal static void RemoveLockRef()
		{
			lockRefCount--;
			if (lockRefCount == 0)
			{
				gi();
			}
		}

		/// <summary>
		/// Precondition: the lock must be initialized, because Monitor.Enter throws
		/// ArgumentNullException on a null object. TryEnterLock performs this check for callers
		/// that cannot be sure.
		/// </summary>
		[SecurityCritical]
		[DebuggerStepThrough]
		internal static void EnterLock()
		{
			Monitor.Enter(gh());
		}

		/// <summary>
		/// Must be called on the same thread that entered the lock, or Monitor.Exit throws
		/// SynchronizationLockException.
		/// </summary>
		[DebuggerStepThrough]
		[SecurityCritical]
		internal static void ExitLock()
		{
			Monitor.Exit(gh());
		}

		/// <summary>
		/// Enters the lock only when it exists and reports whether it did, so the caller knows
		/// whether a matching ExitLock or TryExitLock is needed.
		/// </summary>
		[DebuggerStepThrough]
		[SecurityCritical]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool TryEnterLock()
		{
			bool result = false;
			if (IsLockInitialized())
			{
				EnterLock();
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Checks only that the lock exists, not that this thread holds it; call it only after a
		/// successful TryEnterLock.
		/// </summary>
		[DebuggerStepThrough]
		[SecurityCritical]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool TryExitLock()
		{
			bool result = false;
			if (IsLockInitialized())
			{
				ExitLock();
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Takes one lock reference, creating the lock if needed, and reports whether a lock object
		/// now exists. Each true result must later be paired with ReleaseLock.
		/// </summary>
		[DebuggerStepThrough]
		[SecurityCritical]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static bool InitializeLock()
		{
			AddLockRef();
			return IsLockInitialized();
		}

		[DebuggerStepThrough]
		[SecurityCritical]
		internal static void ReleaseLock()
		{
			RemoveLockRef();
		}

		/// <summary>
		/// Sets up the exit list held in dc, dg and dd. It returns 1 only when InitializeLock
		/// succeeds; otherwise nothing is allocated and the result is 0.
		/// </summary>
		[DebuggerStepThrough]
		[SecurityCritical]
		internal static unsafe int _initatexit_m()
		{
			bool flag = true;
			int num = 0;
			if (InitializeLock() == flag)
			{
				// 256 bytes of unmanaged memory hold 32 function pointers of 8 bytes each, which
				// is the 32 stored in dd. The block is stored only in encoded form, and dg starts
				// equal to dc.
				IntPtr intPtr = Marshal.AllocHGlobal(256);
				dc = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
				dg = dc;
				dd = 32uL;
				num = 1;
			}
			return num;
		}

		/// <summary>
		/// Works like _initatexit_m but fills the app-domain fields. Its result is always 1, even
		/// when InitializeLock fails and nothing is allocated, so callers cannot detect that
		/// failure from the return value.
		/// </summary>
		[DebuggerStepThrough]
		[SecurityCritical]
		internal static unsafe int _initatexit_app_domain()
		{
			bool flag = true;
			if (InitializeLock() == flag)
			{
				IntPtr intPtr = Marshal.AllocHGlobal(256);
				// The block from AllocHGlobal is kept only as an encoded pointer, and the end
				// pointer starts equal to the begin pointer; the size is set to the 32 slots that
				// fit in 256 bytes.
				__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
				__onexitend_app_domain = __onexitbegin_app_domain;
				__exit_list_size_app_domain = 32uL;
			}
			return 1;
		}

		/// <summary>
		/// Returns the handle of the module that defines ThisModule; ResolveFunctionPointer
		/// resolves method tokens against it.
		/// </summary>
		[DebuggerStepThrough]
		internal static ModuleHandle GetModuleHandle()
		{
			return typeof(ThisModule).Module.ModuleHandle;
		}

		/// <summary>
		/// Treats the value of methodToken as a metadata method token of this module, not as a
		/// callable address. It resolves that token to a method handle and returns the native entry
		/// point of that method as a function pointer.
		/// </summary>
		[SecurityCritical]
		[DebuggerStepThrough]
		internal static unsafe delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
		{
			// The cast to int keeps only the low 32 bits of the pointer value. A value above 32
			// bits is truncated before the lookup, and a token that names no method in this module
			// makes ResolveMethodHandle throw.
			nint functionPointer = GetModuleHandle().ResolveMethodHandle((int)(nint)methodToken).GetFunctionPointer();
			return (delegate*<void*>)functionPointer.ToPointer();
		}
	}
}
