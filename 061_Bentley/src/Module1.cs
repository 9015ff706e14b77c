/*
 * Holds the static state and helpers behind a component-set add-in that runs inside a host design
 * application. It declares the native functions it calls: host mdl* and element APIs, the C
 * runtime, and Windows. Setter helpers such as SetExpression, SetDisplay, SetColor and
 * SetTransparency share one pattern. Each updates a field of a native ComponentSet through a fixed
 * byte offset, returns early when the value is unchanged, fetches the named group with ls and
 * pushes the new value to it. Change-tracking and message callbacks forward element events to mo,
 * mf and me. The rest manages strings, tree iterators, GCHandle slots, and module load and unload,
 * using the shared counter jq, the lock reference count and the exit tables.
 */
using Bentley.ComponentSetAgent;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

#region Module

internal partial class Module1
{
    /// <summary>
    /// Switched from 0 to 1 by the Interlocked.Exchange in OnDomainUnload, so the unload work there
    /// runs at most once until ResetUninitializedFlag sets it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static System.Int32 uninitializedFlag;

    /// <summary>
    /// Set back to its default value by ResetProgressStateA.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State progressStateA;

    /// <summary>
    /// Set back to false by ResetStateFlag.
    /// </summary>
    [FixedAddressValueType]
    internal static System.Boolean stateFlag;

    /// <summary>
    /// Set back to its default value by ResetProgressStateB.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State progressStateB;

    /// <summary>
    /// OnDomainUnload does nothing while this is 0; ResetInitializedFlag sets it to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static System.Int32 initializedFlag;

    /// <summary>
    /// Set back to its default value by ResetProgressStateC.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State progressStateC;

    /// <summary>
    /// Set back to its default value by ResetProgressStateD.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State progressStateD;

    /// <summary>
    /// Capacity of the per-domain exit table in entries, set to 32 by _initatexit_app_domain for a
    /// 128-byte block: 128 / 32 = 4 bytes per entry. That matches the 32-bit pointers this file
    /// assumes wherever it stores pointers in int fields.
    /// </summary>
    [FixedAddressValueType]
    internal static System.UInt32 __exit_list_size_app_domain;

    /// <summary>
    /// Start of the per-domain exit table, stored in the form returned by _encode_pointer rather
    /// than as a raw address.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// End of the used part of the per-domain exit table, also encoded; _initatexit_app_domain
    /// makes it equal to the start, so a fresh table holds no entries.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Raw GCHandle value for the lock object; GetLock turns it back into a GCHandle, and
    /// AddLockReference sets it to null before handing a new lock object to qm.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* lockHandle;

    /// <summary>
    /// Number of outstanding lock references: AddLockReference adds one and RemoveLockReference
    /// removes one, calling qo when the count returns to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static System.Int32 lockCount;

    /// <summary>
    /// C runtime routine that encodes a pointer; the exit-table initializers store their table
    /// addresses only in this encoded form.
    /// </summary>
    [DllImport("MSVCR80.dll", EntryPoint = "_encode_pointer", CallingConvention = CallingConvention.Cdecl)]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encode_pointer(void* p0);

    /// <summary>
    /// C runtime counterpart of _encode_pointer; it turns an encoded value back into the original
    /// address.
    /// </summary>
    [DllImport("MSVCR80.dll", EntryPoint = "_decode_pointer", CallingConvention = CallingConvention.Cdecl)]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _decode_pointer(void* p0);

    /// <summary>
    /// Returns the encoded form of a null pointer, which is the value to compare encoded slots
    /// against instead of plain null.
    /// </summary>
    [DllImport("MSVCR80.dll", EntryPoint = "_encoded_null", CallingConvention = CallingConvention.Cdecl)]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();

    /// <summary>
    /// Wide-character copy from the second buffer into the first; the caller sizes the destination.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void CopyWideString(char* p0, char* p1);

    /// <summary>
    /// Copies characters with explicit sizes for destination and source; TidyString calls it with a
    /// destination capacity of 8 to move heap characters back into the inline buffer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe char* CopyChars(char* p0, uint p1, char* p2, uint p3);

    /// <summary>
    /// Node constructors and copy routines for the node embedded 4 bytes into an XAttributeHandle;
    /// CopyXAttributeHandle uses CopyNode and DestroyXAttributeHandle uses DestroyNode.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe Bentley.Ustn.Element.XAttributeHandle.Node* ConstructNode(Bentley.Ustn.Element.XAttributeHandle.Node* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe Bentley.Ustn.Element.XAttributeHandle.Node* ConstructNodeCopy(Bentley.Ustn.Element.XAttributeHandle.Node* p0, Bentley.Ustn.Element.XAttributeHandle.Node* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe Bentley.Ustn.Element.XAttributeHandle.Node* CopyNode(Bentley.Ustn.Element.XAttributeHandle.Node* p0, Bentley.Ustn.Element.XAttributeHandle.Node* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe void DestroyNode(Bentley.Ustn.Element.XAttributeHandle.Node* p0);

    /// <summary>
    /// Narrow-string constructors for the std.ap string type, one from a C string and one from
    /// another std.ap, with DestroyString as their matching teardown.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe std.ap* ConstructString(std.ap* p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe std.ap* ConstructString(std.ap* p0, std.ap* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe void DestroyString(std.ap* p0);

    /// <summary>
    /// Returns the character data of a std.ap string; GetLogicErrorMessage uses it to reach the
    /// message stored inside a std.logic_error.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe sbyte* GetStringChars(std.ap* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void mdlState_getCommandName(int* p0, int* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern int iswdigit(ushort p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void* @new(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    public static extern unsafe void GetSystemTime(_SYSTEMTIME* p0);

    /// <summary>
    /// Persists a named group; SetExpression brackets this call by setting he to 1 before and back
    /// to 0 after.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlNamedGroup_writeToFile(NamedGroup* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlResource_loadFromStringList(sbyte* p0, uint p1, uint p2, uint p3);

    /// <summary>
    /// Host allocator used for the ComponentSet expression buffer; the second argument is a tag
    /// value passed through unchanged, and blocks from here are released with memutil_free.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void* memutil_malloc(uint p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern int __CxxQueryExceptionSize();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int __CxxDetectRethrow(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    public static extern unsafe int FileTimeToLocalFileTime(_FILETIME* p0, _FILETIME* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void mdlNamedGroup_setNonModelCacheFlag(NamedGroup* p0, int p1);

    /// <summary>
    /// Releases blocks from memutil_malloc; DestroyComponentSet, SetExpression and TidyString call
    /// it.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void memutil_free(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlNamedGroup_deleteFromFile(NamedGroup* p0);

    /// <summary>
    /// Both counts come back through out-pointers; the int return is a status.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlNamedGroup_getMemberCount(NamedGroup* p0, int* p1, int* p2);

    /// <summary>
    /// Completion-bar helpers: open returns a dialog pointer, update sets text and progress, and
    /// close takes the same pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void mdlDialog_completionBarUpdate(guidialog* p0, sbyte* p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void mdlFile_parseNameW(char* p0, char* p1, char* p2, char* p3, char* p4);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern void mdlUndo_mark();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlModelRefList_add(Bentley.Ustn.DgnModelRefList* p0, Bentley.Ustn.DgnModelRef* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int fseek(_iobuf* p0, int p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int util_findFileW(uint* p0, char* p1, char* p2, char* p3, char* p4, int p5);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern int mdlSystem_getWorkmode();

    /// <summary>
    /// Converts at most p1 wide characters into at most p3 bytes; BuildQuotedArguments adds the
    /// return value to its write index as the number of bytes written.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlCnv_convertUnicodeToMultibyte(char* p0, int p1, sbyte* p2, int p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlLinkage_deleteFromElement(msElementUnion* p0, int p1, uint p2, void** p3, void* p4, void* p5);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe Bentley.Ustn.DgnModelRef* mdlModelRefIterator_getNext(modelRefIterator* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlColor_rgbColorFromRawColor(rgbColorDef* p0, uint p1, Bentley.Ustn.DgnModelRef* p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlColor_rawColorFromRGBColor(uint* p0, rgbColorDef* p1, Bentley.Ustn.DgnModelRef* p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern int mdlSystem_isGraphicsInitialized();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int ftell(_iobuf* p0);

    /// <summary>
    /// Case-insensitive wide-string comparisons; CompareNames relies on mdlwcscmpi returning a
    /// negative value when the first name orders first.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int wcsicmp(char* p0, char* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlDialog_hookDialogSendUserMsg(guidialog* p0, int p1, void* p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void mdlDialog_cmdNumberSyncQueueByTaskId(sbyte* p0, int p1, sbyte* p2, int p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlColorDescr_getRgb(rgbColorDef* p0, colordescr* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe guidialog* mdlDialog_statusAreaGet();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlNamedGroup_setDescription(NamedGroup* p0, char* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlColorPal_getElemColorDescrByModelRef(colordescr** p0, int p1, Bentley.Ustn.DgnModelRef* p2, int p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    public static extern unsafe HINSTANCE__* LoadLibraryA(sbyte* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe uint mdlElmdscr_getByElemRef(msElementDescr** p0, Bentley.IElementRef* p1, Bentley.Ustn.DgnModelRef* p2, int p3, uint* p4);

    /// <summary>
    /// Returns the address of the group's element-descriptor pointer, so callers can read through
    /// it or let linkage routines replace the descriptor in place.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe msElementDescr** mdlNamedGroup_getLinkageHolder(NamedGroup* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern int mdlActiveModel_isReadonly();

    /// <summary>
    /// Adds one element, by its 64-bit id, to a group; AddMemberToGroup treats a return of 0 as
    /// success.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlNamedGroup_addMember(NamedGroup* p0, ulong p1, Bentley.Ustn.DgnModelRef* p2, int p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlLinkage_setWords(LinkageHeader* p0, int p1);

    /// <summary>
    /// Looks up a group by name; on success the group, its descriptor and a file position come back
    /// through the out-pointers.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlNamedGroup_findByName(NamedGroup** p0, msElementDescr** p1, uint* p2, char* p3, Bentley.Ustn.DgnModelRef* p4);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe Bentley.Ustn.DgnModelRef* mdlModelRef_getActive();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe mdlDesc* mdlSystem_getCurrMdlDesc();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe mdlDesc* mdlSystem_findMdlDesc(sbyte* p0);

    /// <summary>
    /// Flag accessors for a named group; SetExpression reads the flags and writes them back with
    /// only the bit of value 8 changed.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void mdlNamedGroup_setFlags(NamedGroup* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void delete(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe guidialog* mdlDialog_completionBarOpen(sbyte* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlChangeTrack_dropFunction(CHANGE_TRACK_Callbacks p0, void* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void* mdlSystem_setFunction(int p0, void* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern int isdigit(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe Bentley.IElementRef* mdlNamedGroup_getElementRef(NamedGroup* p0);

    /// <summary>
    /// Writes a string linkage with the given 16-bit id onto the descriptor behind the holder
    /// pointer; SetExpression passes id 79 and the stored expression.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlLinkage_setStringLinkageUsingDescr(msElementDescr** p0, ushort p1, char* p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlNamedGroup_setName(NamedGroup* p0, char* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void ReleaseBlock(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe Bentley.IElementRef* dgnCache_findElemByID(Bentley.DgnCache* p0, ulong p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    public static extern unsafe int FileTimeToSystemTime(_FILETIME* p0, _SYSTEMTIME* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void csv_getToken(sbyte** p0, int* p1, sbyte** p2, sbyte* p3, sbyte p4, int p5);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlNamedGroup_fromElementDescr(NamedGroup** p0, msElementDescr* p1, Bentley.Ustn.DgnModelRef* p2, Bentley.Ustn.DgnModelRef* p3);

    /// <summary>
    /// Returns a pointer to the linkage matching the id found in the element data, or null when
    /// there is none; SetNamedGroup passes id 22297.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void* mdlLinkage_extractFromElement(void* p0, msElementUnion* p1, int p2, uint p3, void** p4, void* p5, void* p6);

    /// <summary>
    /// Runs the host's dependency processing; OnMessage calls it for message 2 just before me(0).
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern dependencyErrorStatus mdlDependency_processAffected();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlColor_colorBookFromRawColor(char* p0, char* p1, rgbColorDef* p2, uint p3, Bentley.Ustn.DgnModelRef* p4);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void mdlInput_sendKeyin(sbyte* p0, int p1, int p2, sbyte* p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlCnv_convertMultibyteToUnicode(sbyte* p0, int p1, char* p2, int p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlLinkage_appendUsingDescr(msElementDescr** p0, LinkageHeader* p1, void* p2, uint p3, void** p4, int p5);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlModelRefList_create(Bentley.Ustn.DgnModelRefList** p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlModelRefList_getCount(Bentley.Ustn.DgnModelRefList* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe Bentley.DgnCache* mdlModelRef_getCache(Bentley.Ustn.DgnModelRef* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlDialog_openMessageBox(int p0, sbyte* p1, int p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern void mdlState_registerStringIds(int p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void mdlInput_sendSynchronizedKeyin(sbyte* p0, int p1, int p2, sbyte* p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern int mdlView_isActive(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe Bentley.DgnFile* mdlDgnFileObj_getMasterFile();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void mdlDialog_completionBarClose(guidialog* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlModelRefList_free(Bentley.Ustn.DgnModelRefList** p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern void mdlSystem_pumpMessages();

    /// <summary>
    /// Returns the 64-bit element id that mdlNamedGroup_addMember expects.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe ulong elementRef_getElemID(Bentley.IElementRef* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe Bentley.Ustn.DgnModelRef* mdlModelRefIterator_getFirst(modelRefIterator* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void mdlElmdscr_freeAll(msElementDescr** p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void mdlState_setCommandName(int* p0, int* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlOutput_messageCenterExW(int p0, char* p1, char* p2, int p3, int p4);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    public static extern unsafe char* CharUpperW(char* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlResource_openFile(uint* p0, sbyte* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void mdlNamedGroup_setDefaultMemberFlags(NamedGroup* p0, int p1);

    /// <summary>
    /// Opens a file by wide name and mode; toolSubsystem_fclose, fseek and ftell operate on the
    /// returned _iobuf pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe _iobuf* _wfopen(char* p0, char* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlOutput_messageCenterW(int p0, char* p1, char* p2, int p3);

    /// <summary>
    /// Creates a group; the new group comes back through the first argument and the int return is a
    /// status.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlNamedGroup_create(NamedGroup** p0, char* p1, char* p2, int p3, Bentley.Ustn.DgnModelRef* p4);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern uint mdlColor_v8ColorFromRawColor(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    public static extern unsafe int GetDateFormatA(uint p0, uint p1, _SYSTEMTIME* p2, sbyte* p3, sbyte* p4, int p5);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlFile_find(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void mdlOutput_error(sbyte* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe char* wcsncpy(char* p0, char* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern int mdlSelect_numSelected();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlSystem_registerCommandNames(tagMdlCommandName* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    public static extern unsafe int GetTimeFormatA(uint p0, uint p1, _SYSTEMTIME* p2, sbyte* p3, sbyte* p4, int p5);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlSystem_setTimerFunction(int* p0, int p1, void* p2, int p3, int p4);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlResource_loadFromStringListW(char* p0, uint p1, uint p2, uint p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlNamedGroup_getFlags(NamedGroup* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void mdlDialog_cmdNumberQueue(int p0, int p1, sbyte* p2, int p3);

    /// <summary>
    /// Registers a change-tracking callback for the given slot; OnNewDesignFile registers ik as the
    /// Changed callback each time a design file is opened.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void mdlChangeTrack_setFunction(CHANGE_TRACK_Callbacks p0, void* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe void InitXAttributeHandle(Bentley.Ustn.Element.XAttributeHandle* p0, Bentley.IElementRef* p1, Bentley.Ustn.Element.XAttributeHandlerId p2, uint p3);

    /// <summary>
    /// Extended-attribute operations on an element, each returning an int status; the handle forms
    /// expect a handle first set up by InitXAttributeHandle.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int AddXAttribute(Bentley.IElementRef* p0, Bentley.Ustn.Element.XAttributeHandlerId p1, uint p2, byte* p3, uint p4, int p5, uint* p6);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int ModifyXAttribute(Bentley.Ustn.Element.XAttributeHandle* p0, byte* p1, uint p2, int p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int ReplaceXAttribute(Bentley.Ustn.Element.XAttributeHandle* p0, byte* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int DeleteXAttribute(Bentley.IElementRef* p0, Bentley.Ustn.Element.XAttributeHandle* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe Bentley.Ustn.IViewManager* GetViewManager();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe void QueryViewManager(Bentley.Ustn.IViewManager* p0, int* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe Bentley.WString* GetDocumentName(Bentley.Ustn.MSDocument* p0, Bentley.WString* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe int QueryDocument(Bentley.Ustn.MSDocument* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe int PutDocument(Bentley.Ustn.MSDocument* p0, Bentley.Ustn.MSDocumentPutOptions p1, char* p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe Bentley.Ustn.MSDocumentOpenDialogParams* ConstructOpenDialogParams(Bentley.Ustn.MSDocumentOpenDialogParams* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe Bentley.ay* OpenDocumentDialog(Bentley.Ustn.MSDocumentManager* p0, Bentley.ay* p1, DgnOpenStatus* p2, Bentley.Ustn.MSDocumentOpenDialogParams* p3, int p4, Bentley.Ustn.MSDocumentOpenMode p5);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe Bentley.ay* CreateDocumentDialog(Bentley.Ustn.MSDocumentManager* p0, Bentley.ay* p1, DgnOpenStatus* p2, Bentley.Ustn.MSDocumentOpenDialogParams* p3, Bentley.Ustn.MSDocumentCreateOptions p4);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe Bentley.Ustn.MSDocumentManager* GetDocumentManager();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe Bentley.Ustn.DgnModelRef* mdlModelRefList_get(Bentley.Ustn.DgnModelRefList* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlSelect_getElement(int p0, Bentley.IElementRef** p1, Bentley.Ustn.DgnModelRef** p2);

    /// <summary>
    /// Frees a group through its slot, which is why DestroyComponentSet and SetNamedGroup pass the
    /// address of the ComponentSet field rather than its value.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlNamedGroup_free(NamedGroup** p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlNamedGroup_removeAllMembers(NamedGroup* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    public static extern unsafe int SystemTimeToFileTime(_SYSTEMTIME* p0, _FILETIME* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlModelRefIterator_free(modelRefIterator** p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlModelRefIterator_create(modelRefIterator** p0, Bentley.Ustn.DgnModelRef* p1, int p2, int p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlNamedGroup_getDescription(NamedGroup* p0, char* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlNamedGroup_getName(NamedGroup* p0, char* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int strcmpi(sbyte* p0, sbyte* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlLinkage_extractNamedStringLinkageByIndex(char* p0, int p1, msElementUnion* p2, ushort p3, int p4);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void strpspc(sbyte* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlSystem_getProcessNumberFromMdlDesc(mdlDesc* p0);

    /// <summary>
    /// std.exception constructors for copy, message and default forms, plus the destructor.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe std.exception* ConstructException(std.exception* p0, std.exception* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe std.exception* ConstructException(std.exception* p0, sbyte** p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe std.exception* ConstructException(std.exception* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
    public static extern unsafe void DestroyException(std.exception* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlNamedGroup_isMemberOf(NamedGroup* p0, Bentley.IElementRef* p1, Bentley.Ustn.DgnModelRef* p2);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlOutput_messageCenter(int p0, sbyte* p1, sbyte* p2, int p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int toolSubsystem_fclose(_iobuf* p0);

    /// <summary>
    /// Display-path accessors used by AddMemberToGroup: index 0 gives the element and the path root
    /// gives its model.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe Bentley.Ustn.DgnModelRef* mdlDisplayPath_getPathRoot(DisplayPath* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern void mdlSystem_cancelTimer(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe void mdlDialog_cmdNumberQueueByTaskId(sbyte* p0, int p1, sbyte* p2, int p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int msDgnFile_modelRefFromModelName(Bentley.Ustn.DgnModelRef** p0, int* p1, Bentley.DgnFile* p2, char* p3, int p4, int p5, int p6);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe Bentley.IElementRef* mdlDisplayPath_getElem(DisplayPath* p0, int p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe Bentley.IElementRef* elementRef_getParent(Bentley.IElementRef* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe sbyte* csv_getLine(sbyte* p0, int p1, _iobuf* p2, int p3);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlwcscmpi(char* p0, char* p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int mdlWindow_isDisplayed(mswindow* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern void _amsg_exit(int p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    public static extern void Sleep(uint p0);

    /// <summary>
    /// Raises a managed error built from a message and an optional inner exception; Initialize
    /// passes the text currently held in the language-support handle.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern void ThrowModuleLoadException(string p0, System.Exception p1);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern void ThrowModuleLoadException(string p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern void RaiseModuleFailure();

    /// <summary>
    /// Raises a managed error that combines the load failure with an error from cleanup; Cleanup
    /// uses it so neither is lost.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern void ThrowNestedException(System.Exception p0, System.Exception p1);

    /// <summary>
    /// Registers a handler for domain unload; RegisterUnload passes OnDomainUnload.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern void RegisterUnloadHandler(System.EventHandler p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern void _cexit();

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern void terminate();

    /// <summary>
    /// Two-argument overload with an empty body, so a call to it releases nothing.
    /// </summary>
    internal static unsafe void delete(void* s, void* t)
    {
    }

    /// <summary>
    /// The message string is embedded 12 bytes into the logic_error object; this returns whatever
    /// GetStringChars yields for it and copies nothing.
    /// </summary>
    internal static unsafe System.SByte* GetLogicErrorMessage(std.logic_error* error)
    {
        return GetStringChars((std.ap*)((nint)error + 12));
    }

    /// <summary>
    /// Releases a WString through the std.au helper with _Built true and a new size of 0. Any heap
    /// buffer is freed without copying characters back, and the string is left in its inline state
    /// with capacity 7.
    /// </summary>
    internal static unsafe void DestroyWString(Bentley.WString* text)
    {
        TidyString((std.au*)text, true, 0u);
    }

    /// <summary>
    /// The node sits 4 bytes into the handle and is its only part that needs teardown; the int
    /// fields at offsets 0 and 16 are left as they are.
    /// </summary>
    internal static unsafe void DestroyXAttributeHandle(Bentley.Ustn.Element.XAttributeHandle* handle)
    {
        DestroyNode((Bentley.Ustn.Element.XAttributeHandle.Node*)((nint)handle + 4));
    }

    /// <summary>
    /// The iterator shares the handle layout, so kr sets it up as a handle; the same pointer is
    /// returned so a construction can be used as an expression.
    /// </summary>
    internal static unsafe Bentley.Ustn.Element.XAttributeIter* ConstructXAttributeIter(Bentley.Ustn.Element.XAttributeIter* iter, Bentley.IElementRef* elRef, Bentley.Ustn.Element.XAttributeHandlerId handler, System.UInt32 id)
    {
        kr((Bentley.Ustn.Element.XAttributeHandle*)iter, elRef, handler, id);
        return iter;
    }

    /// <summary>
    /// Null-first ordering for a sort. A null name1 gives true even when name2 is also null. A
    /// non-null name1 against a null name2 gives false. Otherwise the result is a case-insensitive
    /// "less than" through mdlwcscmpi, so "abc" vs "ABD" is true and "b" vs "A" is false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe System.Boolean CompareNames(NameCompare* comparer, System.Char* name1, System.Char* name2)
    {
        if (name1 == null)
        {
            return true;
        }
        if (name2 == null)
        {
            return false;
        }
        return mdlwcscmpi(name1, name2) < 0;
    }

    /// <summary>
    /// Callback that adds the first element of a display path to a group. pUserData points to a
    /// block with an int success counter at offset 0 and the target NamedGroup pointer at offset 4.
    /// The counter grows only when mdlNamedGroup_addMember returns 0. A null path returns 0 without
    /// adding anything; a null pUserData or element returns 32768.
    /// </summary>
    internal static unsafe System.Int32 AddMemberToGroup(DisplayPath* displayPath, NamedGroup* namedGroup, System.Int32 memberIndex, void* pUserData)
    {
        if (displayPath == null)
        {
            return 0;
        }
        Bentley.IElementRef* elementRef = mdlDisplayPath_getElem(displayPath, 0);
        Bentley.Ustn.DgnModelRef* modelRef = mdlDisplayPath_getPathRoot(displayPath);
        if (pUserData != null && elementRef != null)
        {
            System.UInt64 elementId = elementRef_getElemID(elementRef);
            NamedGroup* targetGroup = *(NamedGroup**)((nint)pUserData + 4);
            if (0 == mdlNamedGroup_addMember(targetGroup, elementId, modelRef, 0))
            {
                (*(int*)pUserData)++;
            }
            return 0;
        }
        return 32768;
    }

    /// <summary>
    /// Frees in this order: the named group in the slot at offset 52, the buffer at offset 4, then
    /// the expression buffer at offset 0. Each is skipped when its field is 0, so a zero-filled
    /// ComponentSet frees nothing.
    /// </summary>
    internal static unsafe void DestroyComponentSet(ComponentSet* componentSet)
    {
        NamedGroup** namedGroupSlot = (NamedGroup**)((nint)componentSet + 52);
        if (*(int*)namedGroupSlot != 0)
        {
            mdlNamedGroup_free(namedGroupSlot);
        }
        uint secondBuffer = (uint)(*(int*)((nint)componentSet + 4));
        if (0u != secondBuffer)
        {
            memutil_free((void*)secondBuffer);
        }
        uint expressionBuffer = (uint)(*(int*)componentSet);
        if (0u != expressionBuffer)
        {
            memutil_free((void*)expressionBuffer);
        }
    }

    /// <summary>
    /// Length is counted in wide characters up to the terminator. At 512 or more the method returns
    /// -148 before touching the ComponentSet, so the old expression stays in place.
    /// </summary>
    internal static unsafe System.Int32 SetExpression(ComponentSet* componentSet, System.Char* expression)
    {
        System.Char* end = expression;
        while (*end != 0)
        {
            end++;
        }
        int length = (int)(end - expression);
        if (length >= 512)
        {
            return -148;
        }

        // The old buffer is freed before the new one is allocated, so from here on the field
        // points at fresh memory even if a later step fails.
        uint oldExpression = (uint)(*(int*)componentSet);
        if (0u != oldExpression)
        {
            memutil_free((void*)oldExpression);
        }

        System.Char* copyEnd = expression;
        while (*copyEnd != 0)
        {
            copyEnd++;
        }
        // Byte size is two per character plus two for the terminator: "abc" gives 3 * 2 + 2 = 8
        // bytes. An empty expression gives 2 bytes holding just the terminator.
        void* buffer = memutil_malloc((uint)((int)(copyEnd - expression) * 2 + 2), 1702391922);
        *(int*)componentSet = (int)buffer;

        // do-while so the terminating zero is copied too; the loop stops only after writing it.
        System.Char* source = expression;
        System.Char* target = (System.Char*)buffer;
        System.Char current;
        do
        {
            current = *source;
            *target = current;
            source++;
            target++;
        } while (current != 0);

        // Reached after the expression is stored, so a missing group returns 32768 with the
        // ComponentSet already holding the new text.
        NamedGroup* namedGroup = ls(componentSet);
        if (namedGroup == null)
        {
            return 32768;
        }
        int flags = mdlNamedGroup_getFlags(namedGroup);
        // Bit value 8 in the group flags follows whether the expression is non-empty: set when
        // length > 0, cleared otherwise. flags & -9 clears only that bit, since -9 is every bit
        // except 8. setFlags is skipped when the bit already has the wanted value.
        if (0 < length)
        {
            if (0 == (flags & 8))
            {
                mdlNamedGroup_setFlags(namedGroup, flags | 8);
            }
        }
        else if (0 != (flags & 8))
        {
            mdlNamedGroup_setFlags(namedGroup, flags & -9);
        }
        // Writes the stored copy, not the caller's string, as string linkage 79 on the group's
        // descriptor, then persists the group with he raised to 1 for the duration of the write.
        mdlLinkage_setStringLinkageUsingDescr(mdlNamedGroup_getLinkageHolder(namedGroup), 79, (System.Char*)(*(int*)componentSet));
        he = 1;
        mdlNamedGroup_writeToFile(namedGroup, 1);
        he = 0;
        return 0;
    }

    /// <summary>
    /// The iterator starts with a handle, so destroying it means destroying that handle's node.
    /// </summary>
    internal static unsafe void DestroyXAttributeIter(Bentley.Ustn.Element.XAttributeIter* iter)
    {
        DestroyXAttributeHandle((Bentley.Ustn.Element.XAttributeHandle*)iter);
    }

    /// <summary>
    /// Copies the int at offset 0, the node at offset 4 through CopyNode and the int at offset 16,
    /// so the node occupies bytes 4 to 15. Returns target so copies can be chained.
    /// </summary>
    internal static unsafe Bentley.Ustn.Element.XAttributeHandle* CopyXAttributeHandle(Bentley.Ustn.Element.XAttributeHandle* target, Bentley.Ustn.Element.XAttributeHandle* source)
    {
        *(int*)target = *(int*)source;
        CopyNode((Bentley.Ustn.Element.XAttributeHandle.Node*)((nint)target + 4), (Bentley.Ustn.Element.XAttributeHandle.Node*)((nint)source + 4));
        *(int*)((nint)target + 16) = *(int*)((nint)source + 16);
        return target;
    }

    /// <summary>
    /// Replaces the group in the slot at offset 52 and loads the ComponentSet's cached settings
    /// from the group's linkage. When the slot is empty and hq is nonzero, it returns 0 without
    /// storing namedGroupIn. A null namedGroupIn frees any current group, leaves the slot null and
    /// returns 0.
    /// </summary>
    internal static unsafe System.Int32 SetNamedGroup(ComponentSet* componentSet, NamedGroup* namedGroupIn)
    {
        NamedGroup** groupSlot = (NamedGroup**)((nint)componentSet + 52);
        uint currentGroup = (uint)(*(int*)groupSlot);
        if (0u == currentGroup && hq != 0)
        {
            return 0;
        }
        if (0u != currentGroup)
        {
            mdlNamedGroup_free(groupSlot);
        }
        *groupSlot = namedGroupIn;
        if (namedGroupIn != null)
        {
            msElementDescr** edPP = mdlNamedGroup_getLinkageHolder(namedGroupIn);
            // The linkage is searched in the element data that begins 40 bytes into the descriptor
            // the holder points to; id 22297 selects which linkage to take.
            componentSetLinkage* linkage = (componentSetLinkage*)mdlLinkage_extractFromElement(null, (msElementUnion*)(*(int*)edPP + 40), 22297, 0u, null, null, null);
            // The new group is already in the slot here, so a missing linkage returns 32768 with
            // the group installed but the cached fields unchanged.
            if (linkage == null)
            {
                return 32768;
            }
            // Offset 48 keeps the previous kz result; when the new one differs, offset 20 is set
            // to 1, and it is never cleared here.
            int prevRepId = *(int*)((nint)componentSet + 48);
            int repId = kz(*(int*)groupSlot);
            *(int*)((nint)componentSet + 48) = repId;
            if (repId != prevRepId)
            {
                *(int*)((nint)componentSet + 20) = 1;
            }
            *(int*)((nint)componentSet + 8) = *(int*)((nint)linkage + 12);
            uint color = (uint)(*(int*)((nint)linkage + 24));
            *(int*)((nint)componentSet + 28) = (int)color;
            *(int*)((nint)componentSet + 32) = (int)ld(color);
            *(int*)((nint)componentSet + 24) = *(int*)((nint)linkage + 20);
            *(int*)((nint)componentSet + 36) = *(int*)((nint)linkage + 28);
            *(int*)((nint)componentSet + 40) = *(int*)((nint)linkage + 4);
            *(int*)((nint)componentSet + 44) = *(int*)((nint)linkage + 8);
            // The display value from linkage offset 16 goes to ComponentSet offset 12, the field
            // SetDisplay uses; ky runs only when that value actually changed.
            uint display = (uint)(*(int*)((nint)linkage + 16));
            if (*(int*)((nint)componentSet + 12) != (int)display)
            {
                *(int*)((nint)componentSet + 12) = (int)display;
                ky();
            }
        }
        return 0;
    }

    /// <summary>
    /// Updates the display field at offset 12 and pushes it to the group through la. An unchanged
    /// value returns 0 at once without calling la or ky.
    /// </summary>
    internal static unsafe System.Int32 SetDisplay(ComponentSet* componentSet, System.Int32 displayIn)
    {
        int* display = (int*)((nint)componentSet + 12);
        if (displayIn == *display)
        {
            return 0;
        }
        *display = displayIn;
        // The field is written before the group lookup, so a missing group returns 32768 with the
        // new display value already cached.
        NamedGroup* namedGroup = ls(componentSet);
        if (namedGroup == null)
        {
            return 32768;
        }
        // The two undo_prepareForWrite calls bracket the write to the group, and the second runs
        // before any result check, so it is reached whether la succeeds or not.
        undo_prepareForWrite(1, 111, 0);
        int res = la(namedGroup, null, display, null, null, null, null, null);
        undo_prepareForWrite(0, 0, 0);
        // A nonzero la status is returned as-is and ky is skipped; ky runs only after a successful
        // write.
        if (0 != res)
        {
            return res;
        }
        ky();
        return 0;
    }

    /// <summary>
    /// Stores the raw color at offset 28 and its ld value at offset 32 before anything else, so
    /// both stay in step even when the later steps fail.
    /// </summary>
    internal static unsafe System.Int32 SetColor(ComponentSet* componentSet, System.UInt32 colorIn)
    {
        uint* color = (uint*)((nint)componentSet + 28);
        if ((int)colorIn == *(int*)color)
        {
            return 0;
        }
        *(int*)color = (int)colorIn;
        *(int*)((nint)componentSet + 32) = (int)ld(colorIn);
        NamedGroup* namedGroup = ls(componentSet);
        if (namedGroup == null)
        {
            return 32768;
        }
        // The color pointer goes in la's fifth argument position; as in SetDisplay, a nonzero
        // status is returned unchanged.
        int res = la(namedGroup, null, null, null, color, null, null, null);
        if (0 != res)
        {
            return res;
        }
        // ky runs only when the field at offset 8 is nonzero and the value at offset 48 is
        // positive; with 0 at offset 48 the color is saved but ky is not called.
        if (*(int*)((nint)componentSet + 8) != 0 && *(int*)((nint)componentSet + 48) > 0)
        {
            ky();
        }
        return 0;
    }

    /// <summary>
    /// Same pattern as SetColor for the transparency field at offset 36, which is passed to la in
    /// the sixth argument position.
    /// </summary>
    internal static unsafe System.Int32 SetTransparency(ComponentSet* componentSet, System.UInt32 transparencyPctIn)
    {
        uint* transparency = (uint*)((nint)componentSet + 36);
        if ((int)transparencyPctIn == *(int*)transparency)
        {
            return 0;
        }
        *(int*)transparency = (int)transparencyPctIn;
        NamedGroup* namedGroup = ls(componentSet);
        if (namedGroup == null)
        {
            return 32768;
        }
        // Unlike SetColor, any nonzero la status is reported as 32768 instead of being passed
        // through.
        if (0 != la(namedGroup, null, null, null, null, transparency, null, null))
        {
            return 32768;
        }
        if (*(int*)((nint)componentSet + 8) != 0 && *(int*)((nint)componentSet + 48) > 0)
        {
            ky();
        }
        return 0;
    }

    /// <summary>
    /// Builds a keyin argument string. It writes string 1 in double quotes, then, if pString2 is
    /// given, a space and string 2 in double quotes. Each '"' inside a string gets a backslash
    /// before it, each character goes through multibyte conversion with room for two bytes, and the
    /// byte length without the terminator is returned. The caller's buffer must allow up to three
    /// bytes per input character plus five.
    /// </summary>
    internal static unsafe System.Int32 BuildQuotedArguments(System.SByte* argString, System.Char* pString1, System.Char* pString2)
    {
        System.Char* end1 = pString1;
        while (*end1 != 0)
        {
            end1++;
        }
        // Example: pString1 = a"b and pString2 null. This writes '"', 'a', '\\', '"', 'b', '"' and
        // a zero byte, and returns 6.
        int numChar = (int)(end1 - pString1);
        *argString = 34;
        int i = 1;
        System.Char* pChar = pString1;
        for (int n = 0; n < numChar; n++, pChar++)
        {
            if (34 == *(ushort*)pChar)
            {
                argString[i] = 92;
                i++;
            }
            i = mdlCnv_convertUnicodeToMultibyte(pChar, 1, argString + i, 2) + i;
        }
        argString[i] = 34;
        i++;
        // A null pString2 leaves just the one quoted argument; an empty pString2 still appends a
        // space and a pair of quotes.
        if (pString2 != null)
        {
            System.Char* end2 = pString2;
            while (*end2 != 0)
            {
                end2++;
            }
            numChar = (int)(end2 - pString2);
            argString[i] = 32;
            i++;
            argString[i] = 34;
            i++;
            pChar = pString2;
            for (int n = 0; n < numChar; n++, pChar++)
            {
                if (34 == *(ushort*)pChar)
                {
                    argString[i] = 92;
                    i++;
                }
                i = mdlCnv_convertUnicodeToMultibyte(pChar, 1, argString + i, 2) + i;
            }
            argString[i] = 34;
            i++;
        }
        argString[i] = 0;
        return i;
    }

    /// <summary>
    /// Destroys the contents; bit 0 of flags selects whether the memory itself is also released.
    /// The same pointer is returned in both cases.
    /// </summary>
    internal static unsafe void* DeleteComponentSet(ComponentSet* componentSet, System.UInt32 flags)
    {
        DestroyComponentSet(componentSet);
        if ((flags & 1u) != 0u)
        {
            delete((void*)componentSet);
        }
        return (void*)componentSet;
    }

    /// <summary>
    /// The change action is the first int of ctInfo; it is forwarded to mo with 0 in the last
    /// argument, where OnUndoRedo passes 1.
    /// </summary>
    internal static unsafe void OnElementChanged(msElementDescr* newEdP, msElementDescr* oldEdP, changeTrackInfo* ctInfo, System.Int32 cantBeUndoneFlag)
    {
        mo(newEdP, oldEdP, (CHANGE_TRACK_Action)(*(int*)ctInfo), 0);
    }

    /// <summary>
    /// Maps an undo or redo back to the change it is equivalent to and forwards it to mo with 1 in
    /// the last argument. Undoing an Add reports a Delete, and undoing a Delete reports an Add; a
    /// redo keeps the action. Modify and ModifyFence pass through in both directions.
    /// </summary>
    internal static unsafe void OnUndoRedo(msElementDescr* afterUndoRedo, msElementDescr* beforeUndoRedo, CHANGE_TRACK_Action action, System.Int32 isUndo, CHANGE_TRACK_Source source)
    {
        CHANGE_TRACK_Action actionToNotify = default(CHANGE_TRACK_Action);
        if (action == CHANGE_TRACK_Action.CHANGE_TRACK_ACTION_Add)
        {
            actionToNotify = (isUndo == 0) ? CHANGE_TRACK_Action.CHANGE_TRACK_ACTION_Add : CHANGE_TRACK_Action.CHANGE_TRACK_ACTION_Delete;
        }
        else if (action == CHANGE_TRACK_Action.CHANGE_TRACK_ACTION_Delete)
        {
            actionToNotify = (isUndo == 0) ? CHANGE_TRACK_Action.CHANGE_TRACK_ACTION_Delete : CHANGE_TRACK_Action.CHANGE_TRACK_ACTION_Add;
        }
        else if (action == CHANGE_TRACK_Action.CHANGE_TRACK_ACTION_Modify || action == CHANGE_TRACK_Action.CHANGE_TRACK_ACTION_ModifyFence)
        {
            actionToNotify = action;
        }
        // Any other action leaves actionToNotify at the enum's default value, and this check then
        // drops the event instead of calling mo.
        if (default(CHANGE_TRACK_Action) != actionToNotify)
        {
            mo(afterUndoRedo, beforeUndoRedo, actionToNotify, 1);
        }
    }

    /// <summary>
    /// Message 1 calls mf, message 2 runs dependency processing and then me(0), and all other
    /// values do nothing. The return is 0 every time.
    /// </summary>
    internal static unsafe System.Int32 OnMessage(System.SByte* pMsg, System.Int32 message)
    {
        if (message == 1)
        {
            mf();
        }
        else if (message == 2)
        {
            mdlDependency_processAffected();
            me(0);
        }
        return 0;
    }

    /// <summary>
    /// Same deleting pattern as DeleteComponentSet: om tears down the contents, and bit 0 of flags
    /// decides whether the list memory is freed.
    /// </summary>
    internal static unsafe void* DeleteList(std.at* list, System.UInt32 flags)
    {
        om((std.ao*)list);
        if ((flags & 1u) != 0u)
        {
            delete((void*)list);
        }
        return (void*)list;
    }

    /// <summary>
    /// Runs when a design file opens: clears hq, which lets SetNamedGroup install a group into an
    /// empty slot again, and registers ik as the change-tracking callback.
    /// </summary>
    internal static unsafe void OnNewDesignFile(Bentley.Ustn.DgnModelRef* modelRef, System.SByte* pFileName, System.Int32 reason)
    {
        hq = 0;
        mdlChangeTrack_setFunction(CHANGE_TRACK_Callbacks.CHANGE_TRACK_FUNC_Changed, (void*)ik);
    }

    /// <summary>
    /// ScopedString layout: a byte flag at offset 4, a GCHandle slot with the managed string at 8,
    /// a cached ANSI copy at 12 and a cached Unicode copy at 16. A nonzero flag gives IntPtr.Zero.
    /// </summary>
    internal static unsafe System.IntPtr GetAnsiPointer(Bentley.Interop.ScopedString* scoped)
    {
        if (*(byte*)((nint)scoped + 4) != 0)
        {
            return System.IntPtr.Zero;
        }
        // The ANSI copy is made with StringToHGlobalAnsi only on the first call and reused
        // afterwards; this method never frees it.
        if (0 == *(int*)((nint)scoped + 12))
        {
            System.IntPtr ansi = Marshal.StringToHGlobalAnsi(GetHandleTarget((ax*)((nint)scoped + 8)));
            *(int*)((nint)scoped + 12) = (int)ansi;
        }
        return (System.IntPtr)(*(int*)((nint)scoped + 12));
    }

    /// <summary>
    /// Pointer form of GetAnsiPointer; it checks the flag itself so a set flag yields null.
    /// </summary>
    internal static unsafe System.SByte* GetAnsiString(Bentley.Interop.ScopedString* scoped)
    {
        if (*(byte*)((nint)scoped + 4) != 0)
        {
            return null;
        }
        System.IntPtr result = GetAnsiPointer(scoped);
        return (System.SByte*)result.ToPointer();
    }

    /// <summary>
    /// Keeps its own lazily made copy at offset 16, independent of the ANSI copy, so both can exist
    /// at once; a set flag at offset 4 yields null.
    /// </summary>
    internal static unsafe System.Char* GetUnicodeString(Bentley.Interop.ScopedString* scoped)
    {
        if (*(byte*)((nint)scoped + 4) != 0)
        {
            return null;
        }
        if (0 == *(int*)((nint)scoped + 16))
        {
            System.IntPtr unicode = Marshal.StringToHGlobalUni(GetHandleTarget((ax*)((nint)scoped + 8)));
            *(int*)((nint)scoped + 16) = (int)unicode.ToPointer();
        }
        return (System.Char*)(*(int*)((nint)scoped + 16));
    }

    /// <summary>
    /// Closes the shared repository connection through the service factory and clears the static
    /// field, so a second call finds null and does nothing. The return is 0 every time.
    /// </summary>
    internal static System.Int32 CloseRepositoryConnection()
    {
        if ((object)Bentley.ComponentSetAgent.ComponentSetAddin.RepConnection != null)
        {
            Bentley.ECSystem.Repository.RepositoryConnectionServiceFactory.GetService().Close(Bentley.ComponentSetAgent.ComponentSetAddin.RepConnection, (Bentley.Collections.IExtendedParameters)null);
            Bentley.ComponentSetAgent.ComponentSetAddin.RepConnection = null;
        }
        return 0;
    }

    /// <summary>
    /// Entry point for the host: hands argc and argv unchanged to ComponentSetAddin.Main and
    /// returns its status.
    /// </summary>
    internal static unsafe System.Int32 MdlMain(System.Int32 argc, System.SByte** argv)
    {
        return Bentley.ComponentSetAgent.ComponentSetAddin.Main(argc, argv);
    }

    /// <summary>
    /// Sets the list up with os and returns the same pointer.
    /// </summary>
    internal static unsafe std.at* ConstructList(std.at* list)
    {
        os((std.ao*)list);
        return list;
    }

    /// <summary>
    /// The end iterator is the head node pointer held at offset 4 of the list.
    /// </summary>
    internal static unsafe std.ao.iterator* ListEnd(std.ao* list, std.ao.iterator* result)
    {
        *(int*)result = *(int*)((nint)list + 4);
        return result;
    }

    /// <summary>
    /// A node's stored value begins 12 bytes into the node, after its left, parent and right links.
    /// </summary>
    internal static unsafe std.aw* IteratorValue(std.ao.iterator* iterator)
    {
        return (std.aw*)(*(int*)iterator + 12);
    }

    /// <summary>
    /// Iterators compare by node address only.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe System.Boolean IteratorsEqual(std.ao.const_iterator* left, std.ao.const_iterator* _Right)
    {
        return *(int*)left == *(int*)_Right;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe System.Boolean IteratorsDiffer(std.ao.const_iterator* left, std.ao.const_iterator* _Right)
    {
        return *(int*)left != *(int*)_Right;
    }

    /// <summary>
    /// Allocates a normal GCHandle with a null target and stores its value as a 32-bit int in the
    /// slot. It stays allocated until FreeHandle is called on the same slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ax* AllocHandle(ax* slot)
    {
        System.IntPtr handle = (System.IntPtr)GCHandle.Alloc((object)null);
        *(int*)slot = (int)handle.ToPointer();
        return slot;
    }

    /// <summary>
    /// Frees the handle held in the slot and zeroes the slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeHandle(ax* slot)
    {
        GCHandle handle = (GCHandle)new System.IntPtr(*(int*)slot);
        handle.Free();
        *(int*)slot = 0;
    }

    /// <summary>
    /// Retargets an existing handle; the slot must already hold a handle from AllocHandle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe ax* SetHandleTarget(ax* slot, System.String text)
    {
        GCHandle handle = (GCHandle)new System.IntPtr(*(int*)slot);
        handle.Target = (object)text;
        return slot;
    }

    /// <summary>
    /// The cast expects the target to be a string, which is what SetHandleTarget stores; a null
    /// target gives null.
    /// </summary>
    internal static unsafe System.String GetHandleTarget(ax* slot)
    {
        GCHandle handle = (GCHandle)new System.IntPtr(*(int*)slot);
        return (System.String)handle.Target;
    }

    /// <summary>
    /// True when the first 4 bytes of the object are zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe System.Boolean IsNull(Bentley.ay* pointer)
    {
        return *(int*)pointer == 0;
    }

    /// <summary>
    /// String layout: offset 4 holds either inline characters or a heap pointer, and offset 24
    /// holds the capacity. A capacity of 8 or more means the heap is in use; 16 inline bytes fit 7
    /// characters plus a terminator.
    /// </summary>
    internal static unsafe void TidyString(std.au* text, [MarshalAs(UnmanagedType.U1)] System.Boolean _Built, System.UInt32 _Newsize)
    {
        if (_Built && 8u <= (uint)(*(int*)((nint)text + 24)))
        {
            std.au* buffer = (std.au*)((nint)text + 4);
            System.Char* heapChars = (System.Char*)(*(int*)buffer);
            // Example: capacity 15 and _Newsize 3. The first 3 characters are copied from the heap
            // into the inline buffer at offset 4, the heap block is freed and the capacity becomes
            // 7.
            if (0u < _Newsize)
            {
                CopyChars((System.Char*)buffer, 8u, heapChars, _Newsize);
            }
            memutil_free((void*)heapChars);
        }
        *(int*)((nint)text + 24) = 7;
        nl(text, _Newsize);
    }

    /// <summary>
    /// Returns the heap pointer from offset 4 when the capacity at 24 is 8 or more, otherwise the
    /// address of the inline buffer at offset 4. Capacity 7 gives text + 4.
    /// </summary>
    internal static unsafe System.Char* GetStringPointer(std.au* text)
    {
        nint chars;
        if (8u <= (uint)(*(int*)((nint)text + 24)))
        {
            chars = *(int*)((nint)text + 4);
        }
        else
        {
            chars = (nint)text + 4;
        }
        return (System.Char*)chars;
    }

    /// <summary>
    /// Same selection as GetStringPointer.
    /// </summary>
    internal static unsafe System.Char* GetStringBuffer(std.au* text)
    {
        nint chars;
        if (8u <= (uint)(*(int*)((nint)text + 24)))
        {
            chars = *(int*)((nint)text + 4);
        }
        else
        {
            chars = (nint)text + 4;
        }
        return (System.Char*)chars;
    }

    /// <summary>
    /// Tree node layout: left link at 0, parent at 4, right at 8, value from 12, color byte at 20
    /// and nil byte at 21; these accessors return addresses of those fields.
    /// </summary>
    internal static unsafe System.SByte* IsNilFlag(std.az._Node* _Pnode)
    {
        return (System.SByte*)((nint)_Pnode + 21);
    }

    internal static unsafe std.az._Node** LeftNode(std.az._Node* _Pnode)
    {
        return (std.az._Node**)_Pnode;
    }

    internal static unsafe std.az._Node** RightNode(std.az._Node* _Pnode)
    {
        return (std.az._Node**)((nint)_Pnode + 8);
    }

    /// <summary>
    /// Deletes every node under _Rootnode: it recurses into each right child and loops down the
    /// left chain. Nodes whose byte at 21 is nonzero end the walk and are never deleted. Recursion
    /// depth follows the right links only.
    /// </summary>
    internal static unsafe void EraseSubtree(std.ao* list, std.az._Node* _Rootnode)
    {
        std.az._Node* node = _Rootnode;
        while (*(sbyte*)((nint)node + 21) == 0)
        {
            EraseSubtree(list, *(std.az._Node**)((nint)node + 8));
            node = *(std.az._Node**)node;
            delete((void*)_Rootnode);
            _Rootnode = node;
        }
    }

    /// <summary>
    /// The list's head node is at offset 4 of the list, and the root is kept in the head's parent
    /// field 4 bytes in.
    /// </summary>
    internal static unsafe std.az._Node** RootNode(std.ao* list)
    {
        return (std.az._Node**)(*(int*)((nint)list + 4) + 4);
    }

    /// <summary>
    /// An iterator is just the node pointer; the same iterator pointer is returned.
    /// </summary>
    internal static unsafe std.ao.iterator* ConstructIterator(std.ao.iterator* iterator, std.az._Node* _Pnode)
    {
        *(std.az._Node**)iterator = _Pnode;
        return iterator;
    }

    internal static unsafe System.SByte* ColorFlag(std.az._Node* _Pnode)
    {
        return (System.SByte*)((nint)_Pnode + 20);
    }

    internal static unsafe std.az._Node** ParentNode(std.az._Node* _Pnode)
    {
        return (std.az._Node**)((nint)_Pnode + 4);
    }

    /// <summary>
    /// The count argument is ignored, so each node is released individually with delete.
    /// </summary>
    internal static unsafe void DeallocateNode(std.bb* allocator, std.az._Node* _Ptr, System.UInt32 __unnamed001)
    {
        delete((void*)_Ptr);
    }

    internal static unsafe void SwapBytes(System.SByte* _Left, System.SByte* _Right)
    {
        System.SByte value = *_Left;
        *_Left = *_Right;
        *_Right = value;
    }

    /// <summary>
    /// Passes a bidirectional_iterator_tag so that ph receives the range, _Off and the category
    /// together.
    /// </summary>
    internal static unsafe void Distance(std.ao.iterator _First, std.ao.iterator _Last, System.UInt32* _Off)
    {
        std.bidirectional_iterator_tag category = default(std.bidirectional_iterator_tag);
        ph(_First, _Last, _Off, category);
    }

    /// <summary>
    /// Returns true when __native_dllmain_reason is still uint.MaxValue or __native_vcclrit_reason
    /// has been set. Otherwise it returns true only when the dllmain reason is neither 0 nor 1; for
    /// example, 1 gives false and 2 gives true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static System.Boolean CheckNativeReason()
    {
        if (__native_dllmain_reason == uint.MaxValue)
        {
            return true;
        }
        if (__native_vcclrit_reason != uint.MaxValue)
        {
            return true;
        }
        return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }

    /// <summary>
    /// Keeps a boxed value alive and returns 0; the cookie is not read.
    /// </summary>
    internal static unsafe System.Int32 KeepAliveCallback(void* cookie)
    {
        System.GC.KeepAlive((object)System.Int32.MaxValue);
        return 0;
    }

    /// <summary>
    /// True when pk() holds and jn is false, or when pl() holds, jp is false and
    /// __native_startup_state is still at its default value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static System.Boolean NeedsInitialization()
    {
        return (pk() && !jn) || (pl() && !jp && __native_startup_state == default(__enative_startup_state));
    }

    /// <summary>
    /// These resets put the flags and progress states back to 0, false or their default value.
    /// </summary>
    internal static void ResetInitializedFlag()
    {
        initializedFlag = 0;
    }

    internal static void ResetUninitializedFlag()
    {
        uninitializedFlag = 0;
    }

    internal static void ResetStateFlag()
    {
        stateFlag = false;
    }

    internal static void ResetProgressStateC()
    {
        progressStateC = default(b.Progress.State);
    }

    internal static void ResetProgressStateB()
    {
        progressStateB = default(b.Progress.State);
    }

    internal static void ResetProgressStateD()
    {
        progressStateD = default(b.Progress.State);
    }

    internal static void ResetProgressStateA()
    {
        progressStateA = default(b.Progress.State);
    }

    /// <summary>
    /// Records the failure text in the support handle before calling pn. If a failure reaches
    /// Initialize's handlers, they report the handle's current text, so each stage names itself
    /// before it runs.
    /// </summary>
    internal static unsafe void InitializeDefaultDomain(b.LanguageSupport* support)
    {
        SetHandleTarget((ax*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        pn();
    }

    /// <summary>
    /// Records its own failure text, then registers OnDomainUnload for the unload event.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void RegisterUnload(b.LanguageSupport* support)
    {
        SetHandleTarget((ax*)support, "The C++ module failed to load during registration for the unload events.\n");
        RegisterUnloadHandler(new System.EventHandler(OnDomainUnload));
    }

    internal static void ExitAppDomain()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs _exit_callback and clears jn. Only when jt is set does it also call _cexit, reset
    /// __native_startup_state and clear jt. It then clears jp and returns 0.
    /// </summary>
    internal static unsafe System.Int32 ExitProcessCallback(void* cookie)
    {
        _exit_callback();
        jn = false;
        if (jt)
        {
            _cexit();
            __native_startup_state = default(__enative_startup_state);
            jt = false;
        }
        jp = false;
        return 0;
    }

    /// <summary>
    /// Runs only when initializedFlag is nonzero and this caller is the one that turned
    /// uninitializedFlag from 0 to 1. It decrements jq, runs the domain exit callback, and calls qe
    /// only if the decrement reached 0.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [PrePrepareMethod]
    internal static void OnDomainUnload(System.Object source, System.EventArgs arguments)
    {
        if (initializedFlag != 0 && System.Threading.Interlocked.Exchange(ref uninitializedFlag, 1) == 0)
        {
            bool lastDomain = System.Threading.Interlocked.Decrement(ref jq) == 0;
            _app_exit_callback();
            if (lastDomain)
            {
                qe();
            }
        }
    }

    /// <summary>
    /// Undoes Initialize's increment of jq the same way OnDomainUnload does. Any exception here,
    /// managed or not, is raised again together with innerException through ThrowNestedException.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void Cleanup(b.LanguageSupport* support, System.Exception innerException)
    {
        try
        {
            bool lastDomain = System.Threading.Interlocked.Decrement(ref jq) == 0;
            ExitAppDomain();
            if (lastDomain)
            {
                qe();
            }
        }
        catch (System.Exception exception)
        {
            ThrowNestedException(innerException, exception);
        }
        catch
        {
            ThrowNestedException(innerException, null);
        }
    }

    /// <summary>
    /// Increments jq and then runs qb. On failure it undoes the increment through Cleanup and
    /// raises a load error carrying the handle's current text.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void Initialize(b.LanguageSupport* support)
    {
        bool appDomainCounting = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetHandleTarget((ax*)support, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            // The increment sits in a finally under a constrained region, which runtime thread
            // aborts do not interrupt. So jq and appDomainCounting change together, and Cleanup
            // runs only when the increment really happened.
            try
            {
            }
            finally
            {
                System.Threading.Interlocked.Increment(ref jq);
                appDomainCounting = true;
            }
            qb(support);
        }
        catch (System.Exception exception)
        {
            // Both catch clauses follow the same order: Cleanup first when needed, then
            // ThrowModuleLoadException, with null as the inner exception for non-managed errors.
            if (appDomainCounting)
            {
                Cleanup(support, exception);
            }
            ThrowModuleLoadException(GetHandleTarget((ax*)support), exception);
        }
        catch
        {
            if (appDomainCounting)
            {
                Cleanup(support, null);
            }
            ThrowModuleLoadException(GetHandleTarget((ax*)support), (System.Exception)null);
        }
    }

    /// <summary>
    /// The support object's first field is a GCHandle slot; construction allocates it and
    /// DestroyLanguageSupport frees it.
    /// </summary>
    internal static unsafe b.LanguageSupport* ConstructLanguageSupport(b.LanguageSupport* support)
    {
        AllocHandle((ax*)support);
        return support;
    }

    internal static unsafe void DestroyLanguageSupport(b.LanguageSupport* support)
    {
        FreeHandle((ax*)support);
    }

    /// <summary>
    /// Returns the lock's GCHandle boxed as a ValueType, or null while lockHandle is null.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe System.ValueType GetLock()
    {
        if (lockHandle != null)
        {
            System.IntPtr handle = new System.IntPtr(lockHandle);
            return (System.ValueType)GCHandle.FromIntPtr(handle);
        }
        return null;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static System.Boolean IsLockCreated()
    {
        return qn() != null;
    }

    /// <summary>
    /// The first call, or the first after the lock is gone, creates a new lock object through qm
    /// and starts the count at 0. Each call then adds one: the first call leaves lockCount at 1,
    /// and the second at 2 with no new object.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void AddLockReference()
    {
        if (!IsLockCreated())
        {
            object lockObject = new object();
            lockHandle = null;
            qm(lockObject);
            lockCount = 0;
        }
        lockCount = lockCount + 1;
    }

    /// <summary>
    /// Adds a reference and reports whether a lock exists afterwards; the exit-table initializers
    /// proceed only when it does.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static System.Boolean AddLockReferenceAndCheck()
    {
        AddLockReference();
        return IsLockCreated();
    }

    /// <summary>
    /// Removes one reference; the call that brings lockCount to 0 runs qo.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static void RemoveLockReference()
    {
        lockCount = lockCount - 1;
        if (lockCount == 0)
        {
            qo();
        }
    }

    /// <summary>
    /// Allocates a 128-byte table for 32 entries and stores its encoded address in jy and jz, so
    /// the table starts empty, with jx set to 32. Returns 1 on success and 0 when no lock could be
    /// set up, in which case nothing is allocated.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        int result = 0;
        if (AddLockReferenceAndCheck())
        {
            System.IntPtr table = Marshal.AllocHGlobal(128);
            jy = (delegate*<void>*)_encode_pointer(table.ToPointer());
            jz = jy;
            jx = 32u;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Same setup for the per-domain exit table fields, but it returns 1 even when the lock check
    /// fails and no table was allocated.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        if (AddLockReferenceAndCheck())
        {
            System.IntPtr table = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(table.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }

    /// <summary>
    /// The module that defines b.ThisModule; ResolveMethod resolves tokens against it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static System.ModuleHandle GetThisModuleHandle()
    {
        return typeof(b.ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the function-pointer argument as a metadata method token and resolves it in this
    /// module. It returns the native entry point that GetFunctionPointer reports for the resolved
    /// method.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethod(delegate*<void*> methodToken)
    {
        System.ModuleHandle moduleHandle = GetThisModuleHandle();
        System.RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
        System.IntPtr functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}

#endregion
