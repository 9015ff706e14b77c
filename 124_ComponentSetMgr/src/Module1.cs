internal partial class Module1
{
  /// <summary>
  /// Only OnDomainUnload and ResetExitGuard touch this. OnDomainUnload swaps in 1 with
  /// Interlocked.Exchange and goes on only if it read 0, so its exit work runs at most once until
  /// ResetExitGuard writes 0 again. FixedAddressValueType keeps this static, and each one below, at
  /// one address for its whole lifetime.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static int exitGuard;
  /// <summary>
  /// ResetProgressState writes state 0 back here. The other reset methods near the end of the class
  /// do the same for their own fields.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static b.Progress.State progressState;
  /// <summary>
  /// ResetIsRunning sets this back to false.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static bool isRunning;
  /// <summary>
  /// ResetSecondaryProgressState returns this to state 0.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static b.Progress.State secondaryProgressState;
  /// <summary>
  /// OnDomainUnload does nothing while this is 0, whatever exitGuard holds. ResetExitHandlerFlag
  /// writes 0 here.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static int exitHandlerRegistered;
  /// <summary>
  /// ResetCancelProgressState returns this to state 0.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static b.Progress.State cancelProgressState;
  /// <summary>
  /// ResetFinalProgressState returns this to state 0.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static b.Progress.State finalProgressState;
  /// <summary>
  /// _initatexit_app_domain sets this to 32 when it allocates a 128-byte block. At the 4-byte
  /// pointer size this class uses throughout, 32 entries × 4 bytes = 128 bytes.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static uint __exit_list_size_app_domain;
  /// <summary>
  /// _initatexit_app_domain stores the start of the 128-byte block here after passing it through
  /// _encode_pointer. The stored value is therefore the encoded form, not a usable address.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static unsafe delegate*<void>* __onexitbegin_app_domain;
  /// <summary>
  /// _initatexit_app_domain sets this equal to __onexitbegin_app_domain, so begin and end start out
  /// as the same encoded pointer.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static unsafe delegate*<void>* __onexitend_app_domain;
  /// <summary>
  /// GetManagedHandleValue turns a non-null value here into a GCHandle with GCHandle.FromIntPtr and
  /// returns null when it is null. EnsureManagedHandle clears it to null before it calls sp on a
  /// fresh owner object.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static unsafe void* managedObjectHandle;
  /// <summary>
  /// Counts EnsureManagedHandle calls not yet matched by ReleaseManagedHandle. For example, Ensure,
  /// Ensure, Release leaves 1, and a second Release brings it to 0, which calls sr.
  /// EnsureManagedHandle resets it to 0 first whenever HasManagedHandle is false.
  /// </summary>
  [System.Runtime.CompilerServices.FixedAddressValueType]
  internal static int initRefCount;
  /// <summary>
  /// Imported from MSVCR80.dll with Cdecl. Both _initatexit methods pass their newly allocated
  /// HGlobal block through this before storing it. The ReliabilityContract declares that the call
  /// will not corrupt state and will succeed, which lets it be called inside constrained execution
  /// regions.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("MSVCR80.dll", EntryPoint = "_encode_pointer", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* _encode_pointer(void* p0);
  /// <summary>
  /// The counterpart of _encode_pointer in the same runtime library. The exit-list pointers that
  /// this class stores were encoded, so any reader needs this call to turn them back into
  /// addresses.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("MSVCR80.dll", EntryPoint = "_decode_pointer", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* _decode_pointer(void* p0);
  /// <summary>
  /// A third import from MSVCR80.dll with the same reliability contract. It takes no argument and
  /// returns a void pointer.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("MSVCR80.dll", EntryPoint = "_encoded_null", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
  public static extern unsafe void* _encoded_null();
  /// <summary>
  /// ThisCall passes p0 as the native object pointer, so callers supply the memory to construct
  /// into and get that same kind of pointer back. The empty library name and entry point on these
  /// imports mean the binding is not described by the DllImport text itself.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe Bentley.Ustn.StdAdvancedColorGuiClient* ConstructAdvancedColorClient(Bentley.Ustn.StdAdvancedColorGuiClient* p0, uint p1, rawitemhdr* p2);
  /// <summary>
  /// Copies one null-terminated wide string onto another through raw pointers. The destination must
  /// already be large enough, because no size is passed.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void CopyWideString(char* p0, char* p1);
  /// <summary>
  /// AppendStdString(char*) and AssignStdString(char*) use this to count the characters before the
  /// terminator and pass that count on.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe uint WideStringLength(char* p0);
  /// <summary>
  /// Called as (destination, destination capacity in chars, source, count). AppendStdString,
  /// AssignStdString and ResetStdString always pass the room left in the destination as the second
  /// argument.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe char* CopyWideCharsChecked(char* p0, uint p1, char* p2, uint p3);
  /// <summary>
  /// Has the same argument order as CopyWideCharsChecked. EraseStdString reaches it through
  /// MoveWideChars because the source and destination ranges overlap inside one buffer.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe char* MoveWideCharsChecked(char* p0, uint p1, char* p2, uint p3);
  /// <summary>
  /// A ThisCall constructor for an attribute node placed at p0. It returns the node pointer.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe Bentley.Ustn.Element.XAttributeHandle.Node* ConstructAttributeNode(Bentley.Ustn.Element.XAttributeHandle.Node* p0);
  /// <summary>
  /// ReleaseAttributeHandle calls this on the node that sits 4 bytes into an XAttributeHandle.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void DestroyAttributeNode(Bentley.Ustn.Element.XAttributeHandle.Node* p0);
  /// <summary>
  /// These three Release imports each take one native DesignLinks reference pointer and return
  /// nothing.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void ReleaseLinkRef(Bentley.DesignLinks.Native.ILinkRef* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void ReleaseLinkTreeRef(Bentley.DesignLinks.Native.ILinkTreeRef* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void ReleaseLinkTreeBranchRef(Bentley.DesignLinks.Native.ILinkTreeBranchRef* p0);
  /// <summary>
  /// There are two ThisCall overloads: one builds exception data from a narrow C string, the other
  /// from an existing exception data block.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.StdExceptionData* ConstructExceptionData(std.StdExceptionData* p0, sbyte* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.StdExceptionData* ConstructExceptionData(std.StdExceptionData* p0, std.StdExceptionData* p1);
  /// <summary>
  /// A ThisCall teardown for an exception data block. The block's memory stays with its caller.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void DestroyExceptionData(std.StdExceptionData* p0);
  /// <summary>
  /// GetExceptionMessage obtains its text through this, on a block located 12 bytes into a
  /// logic_error.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe sbyte* GetExceptionDataText(std.StdExceptionData* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlWindow_contentRectGetLocal(_norlaniaRect* p0, mswindow* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void mdlState_getCommandName(int* p0, int* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListCell_setDisplayText(listCell* p0, sbyte* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void mdlWindow_findUsableSpace(_norlaniaRect* p0, int p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlTreeNode_setDisplayTextW(guiTreeNode* p0, char* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe guidialog* mdlDialog_open(uint p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlTreeNode_getAllowsChildren(guiTreeNode* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* @new(uint p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe guiTreeNode* mdlTreeNode_getFirstChild(guiTreeNode* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_isSubEditing(guidialog* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlNamedGroup_writeToFile(NamedGroup* p0, int p1);
  /// <summary>
  /// cleanupCallback reads a lock with 509 as the single argument and branches on whether the
  /// result is 0.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern int mdlParams_getLock(int p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlResource_loadFromStringList(sbyte* p0, uint p1, uint p2, uint p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListCell_getInfoField(listCell* p0, int p1, int* p2);
  /// <summary>
  /// AllocateWideString calls this with a byte count (characters × 2) and a fixed second argument.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* memutil_malloc(uint p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern int __CxxQueryExceptionSize();
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_listBoxNRowsChangedRedraw(rawitemhdr* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int __CxxDetectRethrow(void* p0);
  /// <summary>
  /// ResetStdString releases a heap buffer through this. That buffer is the one whose pointer the
  /// string header holds at offset +4.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void memutil_free(void* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_rItemHide(rawitemhdr* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListCell_setDisplayTextW(listCell* p0, char* p1);
  /// <summary>
  /// cleanupCallback and locateCallback both pass slot 9 with a null function through this.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* mdlLocate_setFunction(MDL_LOCATE_Callbacks p0, void* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void advancedcolorGui_initializeIconPopup(Bentley.Ustn.IAdvancedColorGuiClient* p0, rawitemhdr* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListCell_setEditor(listCell* p0, int p1, int p2, void* p3, int p4, int p5);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_findItemIndex(guidialog* p0, _point2d* p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_rItemDraw(rawitemhdr* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void mdlDialog_setAutoOpenKeyin(guidialog* p0, char* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDataObject_destroy(IDataObject* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_isAutoHideCollapsed(guidialog* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void mdlFile_parseNameW(char* p0, char* p1, char* p2, char* p3, char* p4);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlTreeModel_destroy(guiTreeModel* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_treeModelUpdated(rawitemhdr* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern void mdlUndo_mark();
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlResource_free(void* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void mdlFile_buildNameW(char* p0, char* p1, char* p2, char* p3, char* p4);
  /// <summary>
  /// Each componentSet_ query declared in this class takes a wide-character set name first and
  /// writes its answer through its second pointer: isDisplayed, getLastRebuildDate, isActivated,
  /// getCount, getExpressionSummary, getColor, getPriority and getTransparency.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int componentSet_isDisplayed(char* p0, int* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* mdlDataObject_getApplicationData(IDataObject* p0, uint p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_textPDMItemGetInfo(textpdm_item* p0, ditem_pulldownmenuitem* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlColorDescr_destroy(colordescr** p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe listCell* mdlListRow_getCellAtIndex(listRow* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlWindow_restore(mswindow* p0);
  /// <summary>
  /// cleanupCallback calls this last, after it has cleared its state and locate hooks.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern void mdlState_startDefaultCommand();
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int componentSet_getLastRebuildDate(char* p0, char* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDataObject_isFromThisSession(IDataObject* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListCell_getLongValue(listCell* p0, int* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlWindow_contentRectGetGlobal(_norlaniaRect* p0, mswindow* p1);
  /// <summary>
  /// QuoteCommandArgs calls this once per UTF-16 unit, with one source character and 2 bytes of
  /// room. It adds the returned value to its running byte length.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlCnv_convertUnicodeToMultibyte(char* p0, int p1, sbyte* p2, int p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern void mdlResource_closeFile(uint p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int componentSet_isActivated(char* p0, int* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlColor_rgbColorFromRawColor(rgbColorDef* p0, uint p1, Bentley.Ustn.DgnModelRef* p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int componentSet_getCount(char* p0, uint* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlTreeModel_getDisplayRowIndex(guiTreeModel* p0, guiTreeNode* p1);
  /// <summary>
  /// Declared StdCall, unlike the Cdecl C++ runtime helpers around it. It takes the thrown object
  /// and its throw-info description.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_rItemBalloonTextSetW(rawitemhdr* p0, char* p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe uint mdlClipboard_registerClipboardFormat(sbyte* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlModelRef_isSheet(Bentley.Ustn.DgnModelRef* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_listBoxGetEditCell(int* p0, int* p1, rawitemhdr* p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_rItemReloadData(rawitemhdr* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_textPDMItemSetEnabled(ditem_pulldownmenuitem* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_textPDMItemSetInfo(ditem_pulldownmenuitem* p0, textpdm_item* p1, textpdm_itemmodify* p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlTreeNode_isParentPopulated(guiTreeNode* p0);
  /// <summary>
  /// componentSet_delete, componentSet_rename and componentSet_create take only a narrow string.
  /// RenameComponentSet passes its argument straight through, after a null check.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int componentSet_delete(sbyte* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlTreeNode_addChild(guiTreeNode* p0, guiTreeNode* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListCell_setIconColorOverrides(listCell* p0, colordescr* p1, colordescr* p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListCell_getIconColorOverrides(listCell* p0, colordescr** p1, colordescr** p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_menuBarGetSelection(uint* p0, int* p1, int* p2, int* p3, rawitemhdr* p4);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe guiTreeNode* mdlTreeNode_create(guiTreeModel* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_listBoxGetSelectionsX(int* p0, _point2d** p1, rawitemhdr* p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void mdlWindow_setIconName(mswindow* p0, char* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_isAutoHideExpanded(guidialog* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_listBoxColumnSetIcon(rawitemhdr* p0, int p1, uint* p2, int* p3, uint* p4, void** p5, colordescr** p6, colordescr** p7);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* mdlResource_load(uint p0, uint p1, uint p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlColorDescr_getRgb(rgbColorDef* p0, colordescr* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void mdlWindow_setNETDockable(mswindow* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_publishComplexVariable(void* p0, sbyte* p1, sbyte* p2, void* p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int componentSet_getExpressionSummary(char* p0, char* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe dialogitem* mdlDialog_itemGetByTypeAndId(guidialog* p0, int p1, int p2, int p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlColorPal_getElemColorDescrByModelRef(colordescr** p0, int p1, Bentley.Ustn.DgnModelRef* p2, int p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_autoHideCollapse(guidialog* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlNamedGroup_fromGroupElementRef(NamedGroup** p0, msElementDescr** p1, uint* p2, Bentley.IElementRef* p3, Bentley.Ustn.DgnModelRef* p4, Bentley.Ustn.DgnModelRef* p5);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_focusWinForm(guidialog* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe guiTreeModel* mdlTreeModel_create(int p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListCell_setLongValue(listCell* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListCell_setInfoField(listCell* p0, int p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int componentSet_getColor(char* p0, uint* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern int mdlActiveModel_isReadonly();
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_menuBarGetItem(ditem_pulldownmenuitem* p0, ditem_pulldownmenu** p1, rawitemhdr* p2, uint p3, int p4, int p5);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlNamedGroup_addMember(NamedGroup* p0, ulong p1, Bentley.Ustn.DgnModelRef* p2, int p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_listBoxFindCell(int* p0, int* p1, rawitemhdr* p2, _point2d* p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern void mdlWindow_windowEventsProcessAll();
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlNamedGroup_findByName(NamedGroup** p0, msElementDescr** p1, uint* p2, char* p3, Bentley.Ustn.DgnModelRef* p4);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe Bentley.Ustn.DgnModelRef* mdlModelRef_getActive();
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe mdlDesc* mdlSystem_getCurrMdlDesc();
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void mdlNamedGroup_setFlags(NamedGroup* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe mdlDesc* mdlSystem_findMdlDesc(sbyte* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe listModel* mdlListModel_create(int p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_listBoxSetSelectionsX(rawitemhdr* p0, int p1, _point2d* p2, int p3, int p4);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void mdlInput_sendKeyinExtended(sbyte* p0, int p1, int p2, sbyte* p3, int p4, int p5, int p6);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void @delete(void* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_treeGetSelections(int* p0, _point2d** p1, rawitemhdr* p2);
  /// <summary>
  /// OnModelClosing removes callback ia from change-tracking slot 1 through this. OnModelOpened
  /// installs it again through mdlChangeTrack_setFunction.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlChangeTrack_dropFunction(CHANGE_TRACK_Callbacks p0, void* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* mdlSystem_setFunction(int p0, void* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_textPDMItemSetUserP(ditem_pulldownmenuitem* p0, void* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_menuBarDeleteItem(ditem_pulldownmenuitem* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int componentSet_getPriority(char* p0, uint* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_listBoxSetSelections(rawitemhdr* p0, int p1, spoint2d* p2, int p3, int p4);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe ditem_pulldownmenu* mdlDialog_menuBarGetMenu(rawitemhdr* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListCell_getStringValueW(listCell* p0, char** p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe Bentley.IElementRef* mdlNamedGroup_getElementRef(NamedGroup* p0);
  /// <summary>
  /// RenameComponentSet calls this only with a non-null argument.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int componentSet_rename(sbyte* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void mdlNamedGroup_getUniqueName(char* p0, int p1, char* p2, Bentley.Ustn.DgnModelRef* p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlTreeNode_setAllowsChildren(guiTreeNode* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_hookPublish(int p0, dialoghookinfo* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_autoHideExpand(guidialog* p0, _norlaniaRect* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern int mdlSelect_isActive();
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_listBoxMakeRowVisible(rawitemhdr* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlNamedGroup_containsGroups(NamedGroup* p0, Bentley.IElementRef* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListCell_setStringValue(listCell* p0, sbyte* p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_type1ResizeContents(_norlaniaRect* p0, int* p1, guidialog* p2, _norlaniaRect* p3, _norlaniaRect* p4, int p5, int p6, int p7, int p8, int p9, int p10, int p11, int p12, int p13, int p14);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_userPrefFileOpen(uint* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void DeleteArray(void* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_rItemShow(rawitemhdr* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlTreeNode_getDisplayTextW(guiTreeNode* p0, char** p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_treeSetTreeModelP(rawitemhdr* p0, guiTreeModel* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe symbolSet* mdlCExpression_initializeSet(uint p0, int p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void wtrim(char* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlColorDescr_duplicate(colordescr** p0, colordescr* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlWin32_getInternalData(void* p0, uint p1, int p2, void* p3, void* p4);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListCell_setValue(listCell* p0, valuedescr* p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_rectHeight(_norlaniaRect* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlNamedGroup_fromElementDescr(NamedGroup** p0, msElementDescr* p1, Bentley.Ustn.DgnModelRef* p2, Bentley.Ustn.DgnModelRef* p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe guiTreeNode* mdlTreeModel_getRootNode(guiTreeModel* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_rItemFocusInMsgSend(rawitemhdr* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* mdlLinkage_extractFromElement(void* p0, msElementUnion* p1, int p2, uint p3, void** p4, void* p5, void* p6);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_itemSetEnabledState(guidialog* p0, int p1, int p2, int p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void mdlDialog_setAutoOpen(guidialog* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void advancedColorsGui_colorIconPopupHook(dialogitemmessage* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlColor_colorBookFromRawColor(char* p0, char* p1, rgbColorDef* p2, uint p3, Bentley.Ustn.DgnModelRef* p4);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe NamedGroupMember* mdlNamedGroup_findMemberByElementRef(NamedGroup* p0, int* p1, Bentley.IElementRef* p2, Bentley.Ustn.DgnModelRef* p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe sbyte* mdlSystem_getCurrTaskID();
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe listColumn* mdlListModel_getColumnAtIndex(listModel* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void mdlInput_sendKeyin(sbyte* p0, int p1, int p2, sbyte* p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlCnv_convertMultibyteToUnicode(sbyte* p0, int p1, char* p2, int p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlWindow_isMinimized(mswindow* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe guiTreeNode* mdlTreeNode_getNextChild(guiTreeNode* p0, guiTreeNode* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDataObject_isFormatAvailable(IDataObject* p0, uint p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_listBoxSetListModelP(rawitemhdr* p0, listModel* p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_menuBarGetNItems(ditem_pulldownmenu** p0, rawitemhdr* p1, uint p2, int p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListModel_search(listModel* p0, valuedescr* p1, int* p2, int p3, int p4, int p5, int* p6);
  /// <summary>
  /// cleanupCallback and locateCallback use state slots 5 and 2 with this: locateCallback installs
  /// ho in both, and cleanupCallback installs null in both.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* mdlState_setFunction(int p0, void* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlColorDescr_create(colordescr** p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_isWinFormTabbed(guidialog* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_openMessageBox(int p0, sbyte* p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern void mdlState_registerStringIds(int p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlTreeNode_search(guiTreeNode* p0, valuedescr* p1, int* p2, int p3, int p4, int p5, int p6, guiTreeNode** p7);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlWindow_screenNumGet(mswindow* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_listBoxDrawContents(rawitemhdr* p0, int p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_listBoxLastCellClicked(int* p0, int* p1, rawitemhdr* p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe ulong elementRef_getElemID(Bentley.IElementRef* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlTreeNode_getValue(guiTreeNode* p0, valuedescr* p1);
  /// <summary>
  /// Creates a component set from a narrow string and returns an int status.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int componentSet_create(sbyte* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_listBoxSetColInfo(int* p0, int* p1, uint* p2, sbyte* p3, rawitemhdr* p4, int p5, int p6);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void mdlState_setCommandName(int* p0, int* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlResource_openFile(uint* p0, sbyte* p1, uint p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_listBoxGetHeights(int* p0, int* p1, int* p2, rawitemhdr* p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlColor_stringFromRawColor(sbyte* p0, int p1, uint p2, Bentley.Ustn.DgnModelRef* p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern uint mdlColor_v8ColorFromRawColor(uint p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_fitListToContainer(guidialog* p0, int p1, int p2, _norlaniaRect* p3, int p4);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_textPDMItemInsert(ditem_pulldownmenu* p0, ditem_pulldownmenuitem* p1, textpdm_item* p2, textpdm_itemmodify* p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe guiTreeNode* mdlTreeNode_getParent(guiTreeNode* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDataObject_getDataHere(void* p0, int p1, IDataObject* p2, uint p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void dlmSystem_mdlFree(void* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlModelRef_isReadOnly(Bentley.Ustn.DgnModelRef* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlNamedGroup_removeMember(NamedGroup* p0, uint p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void mdlWindow_extentSet(mswindow* p0, int p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* __RTDynamicCast(void* p0, int p1, void* p2, void* p3, int p4);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int componentSet_getTransparency(char* p0, uint* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe char* wcsncpy(char* p0, char* p1, uint p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_focusItemIndexGet(guidialog* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlNamedGroup_findGroupsContaining(Bentley.IElementRef** p0, uint p1, Bentley.IElementRef* p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_textPDMItemIns(ditem_pulldownmenuitem* p0, ditem_pulldownmenu* p1, ditem_pulldownmenuitem* p2, textpdm_item* p3, textpdm_itemmodify* p4);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe listModel* mdlDialog_listBoxGetListModelP(rawitemhdr* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe Bentley.Ustn.IAdvancedColorGuiClient* advancedcolorGui_getIconPopupClient(rawitemhdr* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListCell_setIcon(listCell* p0, int p1, int p2, void* p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_closeCommandQueue(guidialog* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern int mdlDialog_capabilityDisabledInfoBox();
  /// <summary>
  /// StartTimer and StartDeferredTimer both call this with a null first argument, 10 as the second,
  /// and a function pointer as the third. Only the fourth argument differs.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlSystem_setTimerFunction(int* p0, int p1, void* p2, int p3, int p4);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlTreeNode_setValue(guiTreeNode* p0, valuedescr* p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlNamedGroup_getFlags(NamedGroup* p0);
  /// <summary>
  /// CreateNamedGroupRow calls this and checks the returned row for null before it fills the row
  /// in.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe listRow* mdlListRow_create(listModel* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_textPDMItemGetUserP(void** p0, ditem_pulldownmenuitem* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_isWinFormActive(guidialog* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void mdlDialog_cmdNumberQueue(int p0, int p1, sbyte* p2, int p3);
  /// <summary>
  /// Used by OnModelOpened with slot 1 and callback ia. This mirrors the drop call in
  /// OnModelClosing.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void mdlChangeTrack_setFunction(CHANGE_TRACK_Callbacks p0, void* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListModel_destroy(listModel* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void ConstructAttributeIter(Bentley.Ustn.Element.XAttributeHandle* p0, Bentley.IElementRef* p1, Bentley.Ustn.Element.XAttributeHandlerId p2, uint p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe Bentley.WString* GetDocumentFileName(Bentley.Ustn.MSDocument* p0, Bentley.WString* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe Bentley.Ustn.MSDocumentOpenDialogParams* ConstructOpenDialogParams(Bentley.Ustn.MSDocumentOpenDialogParams* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe Bentley.ar* OpenDocumentWithDialog(Bentley.Ustn.MSDocumentManager* p0, Bentley.ar* p1, DgnOpenStatus* p2, Bentley.Ustn.MSDocumentOpenDialogParams* p3, int p4, Bentley.Ustn.MSDocumentOpenMode p5);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe Bentley.Ustn.MSDocumentManager* GetDocumentManager();
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe Bentley.DesignLinks.Native.ILinkManagerRef* GetLinkManager();
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern int mdlResource_delete(uint p0, uint p1, uint p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlNamedGroup_free(NamedGroup** p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlWindow_hide(mswindow* p0, int p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void free(void* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_listBoxEditCell(rawitemhdr* p0, int p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_listBoxSetTopRowRedraw(rawitemhdr* p0, int p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListModel_getRowCount(listModel* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlResource_add(uint p0, uint p1, uint p2, void* p3, uint p4, sbyte* p5);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern int mdlParams_setLock(int p0, int p1);
  /// <summary>
  /// RefreshDialogFromMotion looks up a dialog with 7001 and a null second argument. It acts only
  /// when the result is non-null.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe guidialog* mdlDialog_find(int p0, void* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe IDataObject* mdlDataObject_create(uint p0, void* p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlNamedGroup_getDescription(NamedGroup* p0, char* p1, uint p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlNamedGroup_getName(NamedGroup* p0, char* p1, uint p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int strcmpi(sbyte* p0, sbyte* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlLinkage_extractNamedStringLinkageByIndex(char* p0, int p1, msElementUnion* p2, ushort p3, int p4);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_listBoxSelectCells(rawitemhdr* p0, int p1, int p2, int p3, int p4, int p5, int p6);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListCell_setStringValueW(listCell* p0, char* p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void mdlDialog_setCacheName(guidialog* p0, sbyte* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe dialogitem* mdlDialog_itemGetByIndex(guidialog* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* mdlDataObject_getData(IDataObject* p0, uint p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe char* CharToMSWChar(char* p0, sbyte* p1, uint p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* dlmSystem_mdlMalloc(int p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlSystem_getProcessNumberFromMdlDesc(mdlDesc* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_listBoxGetColInfo(int* p0, int* p1, uint* p2, sbyte* p3, rawitemhdr* p4, int p5);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void transparencyGui_initialize(Bentley.Ustn.ITransparencyGuiClient* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_treeSelectCells(rawitemhdr* p0, int p1, int p2, int p3, int p4, int p5, int p6);
  /// <summary>
  /// ResizeStdString and AppendStdString call this when a requested length is too large. No return
  /// value is expected.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern void ThrowLengthError();
  /// <summary>
  /// AppendStdString, AssignStdString and EraseStdString call this when a start offset lies beyond
  /// the current size.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern void ThrowOutOfRange();
  /// <summary>
  /// Three ThisCall constructors for std.exception (copy, from a string pointer's address, default)
  /// and one destructor. Each takes the object memory as p0.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.exception* ConstructStdException(std.exception* p0, std.exception* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.exception* ConstructStdException(std.exception* p0, sbyte** p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe std.exception* ConstructStdException(std.exception* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void DestroyStdException(std.exception* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_menuBarFindItem(ditem_pulldownmenuitem* p0, ditem_pulldownmenu** p1, rawitemhdr* p2, uint p3, int p4, int p5);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern int mdlCapability_isEnabled(uint p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_treeMakeRowVisible(rawitemhdr* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlOutput_messageCenter(int p0, sbyte* p1, sbyte* p2, int p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlTreeNode_removeChild(guiTreeNode* p0, guiTreeNode* p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_listBoxIsCellSelected(rawitemhdr* p0, int p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe guiTreeNode* mdlTreeModel_getDisplayRowAtIndex(guiTreeModel* p0, int p1);
  /// <summary>
  /// A bounded wide copy that takes a destination size in characters followed by a source and
  /// count.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int wcsncpy_s(char* p0, uint p1, char* p2, uint p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlTreeModel_empty(guiTreeModel* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_listBoxGetNColumns(rawitemhdr* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlColorDescr_setByRgb(colordescr* p0, rgbColorDef* p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListModel_insertRow(listModel* p0, listRow* p1, int p2);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListColumn_setInfoFieldCount(listColumn* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void mdlDialog_cmdNumberQueueByTaskId(sbyte* p0, int p1, sbyte* p2, int p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDialog_type1ResizeDlg(_norlaniaRect* p0, int* p1, dialogmessage* p2, int p3, int p4, int p5, int p6, int p7, int p8, int p9, int p10, int p11, int p12);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlListModel_empty(listModel* p0, int p1);
  /// <summary>
  /// MoveBackwardsRange and MoveForwardRange call this with the same byte count as both the
  /// destination size and the amount to move. Overlapping ranges are allowed.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int memmove_s(void* p0, uint p1, void* p2, uint p3);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe listRow* mdlListModel_getRowAtIndex(listModel* p0, int p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlDataObject_isUnicodeCustomFormatAvailable(IDataObject* p0, char* p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int mdlNamedGroup_getContainedGroups(NamedGroup* p0, Bentley.IElementRef** p1, uint p2);
  /// <summary>
  /// This declaration has no DllImport. MethodImplOptions.Unmanaged with PreserveSig marks its body
  /// as native code inside this module, and its return is taken as is.
  /// </summary>
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe void* _getFiberPtrId();
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern void _amsg_exit(int p0);
  /// <summary>
  /// Declared like _getFiberPtrId: an unmanaged body within the module, with no arguments and no
  /// result.
  /// </summary>
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern void __security_init_cookie();
  /// <summary>
  /// The Win32 Sleep function, declared StdCall to match that API. It takes a delay in
  /// milliseconds.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern void Sleep(uint p0);
  /// <summary>
  /// InitializeNativeModule calls one of these two overloads, passing the message currently stored
  /// in the support handle slot. It passes the caught exception where there is one.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern void ThrowModuleLoadException(string p0, System.Exception p1);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern void ThrowModuleLoadException(string p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern void ThrowInvalidModuleState();
  /// <summary>
  /// HandleUnloadFailure calls this with the load exception and whatever the cleanup itself threw,
  /// or null for a non-Exception throw.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern void ThrowModuleUnloadException(System.Exception p0, System.Exception p1);
  /// <summary>
  /// RegisterUnloadEvents passes an EventHandler bound to OnDomainUnload through this.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern void RegisterModuleUnloadHandler(System.EventHandler p0);
  /// <summary>
  /// OnProcessExit calls this only while jl is true, and resets the startup state right after.
  /// </summary>
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern void _cexit();
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
  [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
  [System.Security.SuppressUnmanagedCodeSecurity]
  public static extern void terminate();
  /// <summary>
  /// Treats the memory 12 bytes into the logic_error as an exception data block and returns the
  /// narrow text that GetExceptionDataText gives for it. The 12-byte offset must match the native
  /// object layout.
  /// </summary>
  internal static unsafe sbyte* GetExceptionMessage(std.logic_error* error)
  {
    return GetExceptionDataText((std.StdExceptionData*)((nint)error + 12));
  }

  /// <summary>
  /// Reinterprets the WString as a wide string buffer and initialises it to an empty string. It
  /// returns the same pointer so the call can be chained.
  /// </summary>
  internal static unsafe Bentley.WString* CreateWString(Bentley.WString* str)
  {
    InitStdString((std.WideStringBuffer*)str);
    return str;
  }

  /// <summary>
  /// Initialises an empty buffer and then assigns the null-terminated text through
  /// AssignStdString(char*), which measures the text with WideStringLength first.
  /// </summary>
  internal static unsafe Bentley.WString* CreateWString(Bentley.WString* str, char* text)
  {
    InitStdString((std.WideStringBuffer*)str, text);
    return str;
  }

  /// <summary>
  /// Releases any heap storage the buffer owns and returns it to the empty inline state. This is
  /// the same step that DestroyStdString performs.
  /// </summary>
  internal static unsafe void ResetWString(Bentley.WString* str)
  {
    ResetStdString((std.WideStringBuffer*)str, true, 0);
  }

  /// <summary>
  /// The handle keeps its node 4 bytes in, so only that node is destroyed. The handle's own memory
  /// belongs to the caller.
  /// </summary>
  internal static unsafe void ReleaseAttributeHandle(Bentley.Ustn.Element.XAttributeHandle* handle)
  {
    DestroyAttributeNode((Bentley.Ustn.Element.XAttributeHandle.Node*)((nint)handle + 4));
  }

  /// <summary>
  /// The iterator is passed to ki as if it were an XAttributeHandle, together with the element
  /// reference, handler id and id unchanged. ReleaseAttributeIter undoes this through the same
  /// handle view.
  /// </summary>
  internal static unsafe Bentley.Ustn.Element.XAttributeIter* InitAttributeIter(Bentley.Ustn.Element.XAttributeIter* iter, Bentley.IElementRef* elRef, Bentley.Ustn.Element.XAttributeHandlerId handler, uint id)
  {
    ki((Bentley.Ustn.Element.XAttributeHandle*)iter, elRef, handler, id);
    return iter;
  }

  /// <summary>
  /// Writes the first wide string as a double-quoted narrow argument into argString. If pString2 is
  /// non-null, it appends a space and the second string quoted the same way, then a NUL. Each
  /// embedded double quote gets a backslash before it. The returned length counts bytes written,
  /// not including the NUL. The buffer must hold up to 2 + 3 per char of the first string, plus 3 +
  /// 3 per char of the second, plus the NUL.
  /// </summary>
  internal static unsafe int QuoteCommandArgs(sbyte* argString, char* pString1, char* pString2)
  {
    int length;
    int count;
    char* source2;
    char* end2;
    char* source1;
    // The scan starts at pString1 and stops on the first 16-bit zero. For an empty string the
    // pointer stays where it started.
    char* end1 = pString1;
    if (*(short*)pString1 != 0)
    {
      do
      {
        end1 = end1 + 1;
      }
      while (*(short*)end1 != 0);
    }

    // The byte distance is halved to give UTF-16 units. For example, an end pointer 6 bytes past
    // the start gives count 3.
    count = (int)((nint)end1 - (nint)pString1 >> 1);
    *argString = 34;
    // Byte 0 already holds 34, the ASCII double quote that opens the first argument, so output
    // continues at offset 1.
    length = 1;
    uint remaining2;
    if (0 < count)
    {
      source1 = pString1;
      uint remaining1 = (uint)count;
      do
      {
        // 34 is the double quote. A backslash (92) is written before it so the quote survives
        // inside the quoted argument; for example, a"b becomes a\"b.
        if (34 == (int)*(ushort*)source1)
        {
          *(sbyte*)(length + argString) = 92;
          length = length + 1;
        }

        // Each character is converted on its own into at most 2 bytes at the current end. Tracing
        // a"b with one byte per character gives lengths 1, 2, 3, 4, 5; the closing quote then
        // brings the length to 6.
        length = mdlCnv_convertUnicodeToMultibyte(source1, 1, (sbyte*)(length + (nint)argString), 2) + length;
        source1 = source1 + 1;
        remaining1 = remaining1 - 1;
      }
      while (remaining1 > 0);
    }

    *(sbyte*)(length + argString) = 34;
    length = length + 1;
    // With a null second string, only the first quoted argument and the NUL are written.
    if (0 != (nint)pString2)
    {
      end2 = pString2;
      if (*(short*)pString2 != 0)
      {
        do
        {
          end2 = end2 + 1;
        }
        while (*(short*)end2 != 0);
      }

      // Measured the same way as the first string: the byte distance is halved into a count of
      // UTF-16 units.
      count = (int)((nint)end2 - (nint)pString2 >> 1);
      *(sbyte*)(length + argString) = 32;
      // Offset length - 1 now holds the space (32), and the opening quote of the second argument
      // goes next.
      length = length + 1;
      *(sbyte*)(length + argString) = 34;
      length = length + 1;
      if (0 < count)
      {
        source2 = pString2;
        remaining2 = (uint)count;
        do
        {
          // The second string gets the same backslash escaping for embedded double quotes as the
          // first.
          if (34 == (int)*(ushort*)source2)
          {
            *(sbyte*)(length + (nint)argString) = 92;
            length = length + 1;
          }

          length = mdlCnv_convertUnicodeToMultibyte(source2, 1, (sbyte*)(length + (nint)argString), 2) + length;
          source2 = source2 + 1;
          remaining2 = remaining2 - 1;
        }
        while (remaining2 > 0);
      }

      *(sbyte*)(length + argString) = 34;
      length = length + 1;
    }

    *(sbyte*)(length + argString) = 0;
    // The NUL is at argString[length] and is not counted. For example, a"b with a null second
    // string returns 6.
    return length;
  }

  /// <summary>
  /// This and the four GetColorFlag methods below never read the client. Low and LowAlt always
  /// return 0; High, HighAlt and HighAlt2 always return 1.
  /// </summary>
  internal static unsafe int GetColorFlagLow(CSMColorClient* client)
  {
    return 0;
  }

  internal static unsafe int GetColorFlagHigh(CSMColorClient* client)
  {
    return 1;
  }

  internal static unsafe int GetColorFlagHighAlt(CSMColorClient* client)
  {
    return 1;
  }

  internal static unsafe int GetColorFlagLowAlt(CSMColorClient* client)
  {
    return 0;
  }

  internal static unsafe int GetColorFlagHighAlt2(CSMColorClient* client)
  {
    return 1;
  }

  /// <summary>
  /// Returns the 32-bit value stored 4 bytes into the client object.
  /// </summary>
  internal static unsafe int GetTransparencyValue(CSMTransparencyClient* client)
  {
    return *(int*)((nint)client + 4);
  }

  /// <summary>
  /// Returns 0 whatever client is passed. GetTransparencyDisabled below does the same.
  /// </summary>
  internal static unsafe int GetTransparencyNone(CSMTransparencyClient* client)
  {
    return 0;
  }

  internal static unsafe int GetTransparencyDisabled(CSMTransparencyClient* client)
  {
    return 0;
  }

  /// <summary>
  /// fi acts as a once-only latch. The first call sets it to 1 and registers timer function hz;
  /// later calls do nothing until OnFileStateChanged with state 0 writes 0 back into fi.
  /// </summary>
  internal static unsafe void StartTimer()
  {
    if (fi == 0)
    {
      fi = 1;
      mdlSystem_setTimerFunction(null, 10, (void*)hz, 0, 0);
    }
  }

  /// <summary>
  /// Calls are matched against BeginChangeTracking through et. For example, two Begins leave et at
  /// 2 and eq at 1. The first End brings et to 1 and does nothing else; the second brings it to 0,
  /// clears eq and calls StartTimer. An End while et is already 0 changes nothing.
  /// </summary>
  internal static unsafe void EndChangeTracking(sbyte* args)
  {
    if (et > 0)
    {
      et = et - 1;
      if (et == 0 && eq != 0)
      {
        eq = 0;
        StartTimer();
      }
    }
  }

  /// <summary>
  /// eq is set only when et is 0, that is, on the outermost Begin of a nested series.
  /// OnModelClosing sets et to 1, so after it a Begin does not set eq.
  /// </summary>
  internal static unsafe void BeginChangeTracking(sbyte* args)
  {
    if (0 == et)
      eq = 1;
    et = et + 1;
  }

  /// <summary>
  /// A null argument is skipped, so componentSet_rename is never called with null from here.
  /// </summary>
  internal static unsafe void RenameComponentSet(sbyte* args)
  {
    if (0 != (nint)args)
    {
      componentSet_rename(args);
    }
  }

  /// <summary>
  /// The lock read with 509 is written only when it currently reads 0 and gm is non-zero. Then
  /// state slots 5 and 2 and locate slot 9 are cleared. The default command starts only after all
  /// three hooks are removed.
  /// </summary>
  internal static unsafe void cleanupCallback()
  {
    if (mdlParams_getLock(509) == 0 && gm != 0)
    {
      mdlParams_setLock(1, 509);
    }

    mdlState_setFunction(5, null);
    mdlState_setFunction(2, null);
    mdlLocate_setFunction((MDL_LOCATE_Callbacks)9, null);
    mdlState_startDefaultCommand();
  }

  /// <summary>
  /// ho is installed in both state slots 5 and 2, the same slots that cleanupCallback clears.
  /// Locate slot 9 is emptied in the same step.
  /// </summary>
  internal static unsafe void locateCallback()
  {
    int handler = ho;
    mdlState_setFunction(5, (void*)handler);
    mdlState_setFunction(2, (void*)handler);
    mdlLocate_setFunction((MDL_LOCATE_Callbacks)9, null);
  }

  /// <summary>
  /// The name string sits 8 bytes into the action. Resetting it releases any heap storage and
  /// leaves it empty.
  /// </summary>
  internal static unsafe void ResetDesignLinksName(DesignLinksAction* action)
  {
    ResetWString((Bentley.WString*)((nint)action + 8));
  }

  /// <summary>
  /// Copies the whole source: offset 0 and count uint.MaxValue, which AssignStdString clamps to the
  /// source size. When target and source are the same object, it takes AssignStdString's
  /// self-assignment path.
  /// </summary>
  internal static unsafe Bentley.WString* AssignWString(Bentley.WString* target, Bentley.WString* source)
  {
    AssignStdString((std.WideStringBuffer*)target, (std.WideStringBuffer*)source, 0, uint.MaxValue);
    return target;
  }

  internal static unsafe void* DestroyDesignLinksAction(DesignLinksAction* action, uint flags)
  {
    ResetDesignLinksName(action);
    if ((flags & 1) != 0)
      @delete((void*)action);
    return (void*)action;
  }

  /// <summary>
  /// The iterator starts with the same layout as an XAttributeHandle, so releasing it destroys the
  /// node that ReleaseAttributeHandle finds 4 bytes in.
  /// </summary>
  internal static unsafe void ReleaseAttributeIter(Bentley.Ustn.Element.XAttributeIter* iter)
  {
    ReleaseAttributeHandle((Bentley.Ustn.Element.XAttributeHandle*)iter);
  }

  /// <summary>
  /// When mdlListRow_create returns null, the null is returned without calling mz. Otherwise mz
  /// receives the new row with the group, its element reference and its model reference.
  /// </summary>
  internal static unsafe listRow* CreateNamedGroupRow(listModel* pListModel, NamedGroup* namedGroup, Bentley.IElementRef* groupElementRef, Bentley.Ustn.DgnModelRef* groupModelRef)
  {
    listRow* row = mdlListRow_create(pListModel);
    if (0 != (nint)row)
      mz(row, namedGroup, groupElementRef, groupModelRef);
    return row;
  }

  /// <summary>
  /// Returns 0 whatever nb does with the descriptor and model.
  /// </summary>
  internal static unsafe int AddNamedGroupToList(msElementDescr* ngElementDescr, listModel* csListModel)
  {
    nb(csListModel, ngElementDescr);
    return 0;
  }

  /// <summary>
  /// Works like StartTimer, but with its own latch ga and timer function hs. force becomes 1 or 0
  /// as the fourth timer argument. Once ga is 1, later calls are skipped even if force differs.
  /// </summary>
  internal static unsafe void StartDeferredTimer([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool force)
  {
    if (ga == 0)
    {
      ga = 1;
      mdlSystem_setTimerFunction(null, 10, (void*)hs, force ? 1 : 0, 0);
    }
  }

  /// <summary>
  /// The change action is read as the first int of ctInfo. It is passed to no with 0 as the last
  /// argument, where the undo/redo path passes 1.
  /// </summary>
  internal static unsafe void OnChangeTracked(msElementDescr* newEdP, msElementDescr* oldEdP, changeTrackInfo* ctInfo, int cantBeUndoneFlag)
  {
    no(newEdP, oldEdP, (CHANGE_TRACK_Action)(*(int*)ctInfo), 0);
  }

  /// <summary>
  /// Actions 1 and 2 swap when isUndo is non-zero and keep their value otherwise; actions 3 and 4
  /// pass through unchanged. For example, undoing action 1 calls no with action 2 and flag 1, while
  /// redoing it passes 1. Any other action returns without calling no.
  /// </summary>
  internal static unsafe void OnChangeTrackUndoRedo(msElementDescr* afterUndoRedo, msElementDescr* beforeUndoRedo, CHANGE_TRACK_Action action, int isUndo, CHANGE_TRACK_Source source)
  {
    CHANGE_TRACK_Action effectiveAction;
    if ((CHANGE_TRACK_Action)2 == action)
    {
      int mapped;
      if (0 == isUndo)
        mapped = 2;
      else
        mapped = 1;
      effectiveAction = (CHANGE_TRACK_Action)mapped;
    }
    else if ((CHANGE_TRACK_Action)1 == action)
    {
      int mapped;
      if (0 == isUndo)
        mapped = 1;
      else
        mapped = 2;
      effectiveAction = (CHANGE_TRACK_Action)mapped;
    }
    else if ((CHANGE_TRACK_Action)3 == action || (CHANGE_TRACK_Action)4 == action)
    {
      effectiveAction = action;
    }
    else
    {
      return;
    }

    if ((CHANGE_TRACK_Action)0 != effectiveAction)
    {
      no(afterUndoRedo, beforeUndoRedo, effectiveAction, 1);
    }
  }

  /// <summary>
  /// State 1 calls StartTimer. State 0 clears fi, so the next StartTimer schedules again. Any other
  /// state changes nothing.
  /// </summary>
  internal static unsafe void OnFileStateChanged(sbyte* pFileName, int iState)
  {
    if (0 != iState)
    {
      if (1 == iState)
      {
        StartTimer();
      }
      return;
    }

    fi = 0;
  }

  /// <summary>
  /// Stops change-tracking callback ia and sets et to 1, so BeginChangeTracking calls before the
  /// next open do not set eq. It always returns 0.
  /// </summary>
  internal static unsafe int OnModelClosing(Bentley.Ustn.DgnModelRef* modelRef)
  {
    mdlChangeTrack_dropFunction((CHANGE_TRACK_Callbacks)1, (void*)ia);
    et = 1;
    return 0;
  }

  /// <summary>
  /// Installs ia again and clears et before calling StartTimer. If fi is still 1, that call does
  /// not register a new timer.
  /// </summary>
  internal static unsafe void OnModelOpened(Bentley.Ustn.DgnModelRef* modelRef, sbyte* szFile, int iReason)
  {
    mdlChangeTrack_setFunction((CHANGE_TRACK_Callbacks)1, (void*)ia);
    et = 0;
    StartTimer();
  }

  /// <summary>
  /// Columns 0, 4 and 10 give 1; every other value gives 0.
  /// </summary>
  internal static int IsSpecialColumn(int column)
  {
    int result;
    switch (column)
    {
    case 10:
    case 0:
    case 4:
      result = 1;
      break;
    default:
      result = 0;
      break;
    }

    return result;
  }

  /// <summary>
  /// Returns 1 for columns 0, 4, 5, 6 and 10 and 0 for the rest. For example, column 5 fails the !=
  /// 5 test and gives 1, while column 3 passes all three tests and gives 0.
  /// </summary>
  internal static int IsEditableColumn(int column)
  {
    int result;
    if (0 == IsSpecialColumn(column) && column != 6 && column != 5)
      result = 0;
    else
      result = 1;
    return result;
  }

  /// <summary>
  /// Does nothing when no dialog is found. Otherwise it calls le with that dialog, 1 and gf, the
  /// same call the message handler below makes.
  /// </summary>
  internal static unsafe void RefreshDialogFromMotion(motionfuncarg* mfaP)
  {
    guidialog* dialog = mdlDialog_find(7001, null);
    if (0 != (nint)dialog)
    {
      le(dialog, 1, gf);
    }
  }

  /// <summary>
  /// The first int of the message is the result: 1 by default and 0 when the message code 4 bytes
  /// in is not 54. For code 54, the subtype 48 bytes in decides the action. Subtype 2 writes ht
  /// into the field 36 bytes in; subtype 1 may call le. Other subtypes leave the result at 1 and do
  /// nothing else.
  /// </summary>
  internal static unsafe void HandleDialogItemMessage(dialogitemmessage* dimP)
  {
    *(int*)dimP = 1;
    if (54 != *(int*)((nint)dimP + 4))
    {
      *(int*)dimP = 0;
      return;
    }

    int messageType = *(int*)((nint)dimP + 48);
    if (2 == messageType)
    {
      *(int*)((nint)dimP + 36) = ht;
      return;
    }

    if (1 == messageType)
    {
      // The auxiliary info pointer sits 28 bytes in and the dialog pointer 8 bytes in. Both are
      // read as 32-bit values, matching the 4-byte pointers used across this class.
      sash_buttonupauxinfo* info = (sash_buttonupauxinfo*)*(int*)((nint)dimP + 28);
      uint dialog = (uint)(*(int*)((nint)dimP + 8));
      // le runs only for a non-null dialog whose info has different values at offsets 12 and 8.
      if (0 != dialog && *(int*)((nint)info + 12) != *(int*)((nint)info + 8))
      {
        le((guidialog*)dialog, 1, gf);
      }
    }
  }

  /// <summary>
  /// When fromInitApp is zero, the argument is returned unchanged. Otherwise it must start with -i
  /// or -I (45, then 105 or 73) and the text after those two bytes is returned, so "-Ifoo" gives
  /// "foo". Any other start gives null, and the argument must be non-null because its first byte is
  /// read.
  /// </summary>
  internal static unsafe sbyte* ParseInitArg(sbyte* inArgP, int fromInitApp)
  {
    if (fromInitApp != 0)
    {
      if (*inArgP == 45)
      {
        sbyte option = *(sbyte*)((nint)inArgP + 1);
        if (option == 105 || option == 73)
        {
          return (sbyte*)((nint)inArgP + 2);
        }
      }
      return null;
    }

    return inArgP;
  }

  /// <summary>
  /// Calls pa and reports 0 for any reason code.
  /// </summary>
  internal static int OnShutdownReason(int reason)
  {
    pa();
    return 0;
  }

  /// <summary>
  /// A non-zero byte 4 bytes in makes this return 0 without touching anything else. Otherwise the
  /// managed string in the handle slot at +8 is copied once into an ANSI HGlobal buffer and cached
  /// at +12, and later calls return that cached address. Freeing the buffer is not done here.
  /// </summary>
  internal static unsafe nint GetScopedStringPointer(Bentley.Interop.ScopedString* scoped)
  {
    if (0 != *(byte*)((nint)scoped + 4))
      return 0;
    if (0 == *(int*)((nint)scoped + 12))
    {
      nint buffer = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(GetManagedHandleTarget((ManagedHandleSlot*)((nint)scoped + 8)));
      *(int*)((nint)scoped + 12) = (int)buffer;
    }

    return *(int*)((nint)scoped + 12);
  }

  /// <summary>
  /// Applies the same +4 byte test as GetScopedStringPointer, so a set flag gives null. Otherwise
  /// it returns the cached ANSI buffer as a narrow string pointer.
  /// </summary>
  internal static unsafe sbyte* GetScopedStringValue(Bentley.Interop.ScopedString* scoped)
  {
    if (0 != *(byte*)((nint)scoped + 4))
    {
      return null;
    }

    System.IntPtr buffer = GetScopedStringPointer(scoped);
    return (sbyte*)buffer.ToPointer();
  }

  /// <summary>
  /// Forwards argc and argv unchanged to ComponentSetMgrAddin.Main and returns its result.
  /// </summary>
  internal static unsafe int MdlMain(int argc, sbyte** argv)
  {
    return Bentley.ComponentSetMgr.ComponentSetMgrAddin.Main(argc, argv);
  }

  /// <summary>
  /// Wide buffer layout as this class reads it: +4 holds either up to 8 inline characters or a heap
  /// pointer, +20 holds the size, and +24 holds the capacity. A capacity of 7 or less means inline.
  /// Capacity 7 is written before pm is called with 0.
  /// </summary>
  internal static unsafe std.WideStringBuffer* InitStdString(std.WideStringBuffer* str)
  {
    *(int*)((nint)str + 24) = 7;
    pm(str, 0);
    return str;
  }

  /// <summary>
  /// Starts from the same empty inline state as the one-argument overload, then assigns the
  /// null-terminated text.
  /// </summary>
  internal static unsafe std.WideStringBuffer* InitStdString(std.WideStringBuffer* str, char* _Ptr)
  {
    *(int*)((nint)str + 24) = 7;
    pm(str, 0);
    AssignStdString(str, _Ptr);
    return str;
  }

  /// <summary>
  /// Drops any heap storage and leaves the buffer as an empty inline string, size 0.
  /// </summary>
  internal static unsafe void DestroyStdString(std.WideStringBuffer* str)
  {
    ResetStdString(str, true, 0);
  }

  /// <summary>
  /// Measures the text with WideStringLength and hands the pointer and count to pk.
  /// </summary>
  internal static unsafe std.WideStringBuffer* AppendStdString(std.WideStringBuffer* str, char* _Ptr)
  {
    return pk(str, _Ptr, WideStringLength(_Ptr));
  }

  /// <summary>
  /// Acts only when the new capacity is at least the current size and differs from the current
  /// capacity. For example, with size 3 and capacity 7, a request for 20 goes through
  /// ResizeStdString and pm then restores size 3, while a request for 2 does nothing.
  /// </summary>
  internal static unsafe void ReserveStdString(std.WideStringBuffer* str, uint _Newcap)
  {
    uint size = (uint)(*(int*)((nint)str + 20));
    if (size <= _Newcap && (uint)(*(int*)((nint)str + 24)) != _Newcap)
    {
      uint oldSize = size;
      if (ResizeStdString(str, _Newcap, true))
        pm(str, oldSize);
    }
  }

  /// <summary>
  /// This and the next two methods each pass their buffer to one helper: qs, qt or qu.
  /// </summary>
  internal static unsafe void DisposeManagedBufferA(Bentley.Managed.an* buffer)
  {
    qs(buffer);
  }

  internal static unsafe void DisposeManagedBufferB(Bentley.Managed.ao* buffer)
  {
    qt(buffer);
  }

  internal static unsafe void DisposeManagedBufferC(Bentley.Managed.ap* buffer)
  {
    qu(buffer);
  }

  /// <summary>
  /// Releases the vector's storage and clears all three of its pointers through ReleaseWideVector.
  /// </summary>
  internal static unsafe void DestroyWidePointerVector(std.WidePointerVector* vector)
  {
    ReleaseWideVector(vector);
  }

  /// <summary>
  /// Allocates a normal GCHandle with no target and stores it as a 32-bit value in the slot. Every
  /// slot filled here must later be freed with FreeManagedHandle.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  internal static unsafe ManagedHandleSlot* AllocManagedHandle(ManagedHandleSlot* slot)
  {
    System.IntPtr handle = (nint)System.Runtime.InteropServices.GCHandle.Alloc((object)null);
    *(int*)slot = (int)handle;
    return slot;
  }

  /// <summary>
  /// Frees the handle and zeroes the slot. A second call on the same slot would convert a zero
  /// IntPtr back into a GCHandle, which GCHandle does not allow, so each slot must be freed only
  /// once.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  internal static unsafe void FreeManagedHandle(ManagedHandleSlot* slot)
  {
    nint pointer = new System.IntPtr(*(int*)slot);
    System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
    handle.Free();
    *(int*)slot = 0;
  }

  /// <summary>
  /// Replaces the target of an already allocated handle. The load and unload paths store a fresh
  /// failure message here before each risky step, so an exception reports the stage that was
  /// reached.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  internal static unsafe ManagedHandleSlot* SetManagedHandleTarget(ManagedHandleSlot* slot, string target)
  {
    nint pointer = new System.IntPtr(*(int*)slot);
    System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
    handle.Target = (object)target;
    return slot;
  }

  /// <summary>
  /// The handle's target is cast to string, so it must hold a string or null.
  /// </summary>
  internal static unsafe string GetManagedHandleTarget(ManagedHandleSlot* slot)
  {
    System.IntPtr pointer = new System.IntPtr(*(int*)slot);
    System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
    return (string)handle.Target;
  }

  /// <summary>
  /// Appends up to _Count characters of _Right starting at _Roff. An offset past _Right's size
  /// throws out of range; a count past the end is clamped; a result that would overflow uint throws
  /// a length error. For example, "ab" appended with "xyz" from offset 1 and count uint.MaxValue
  /// gives a count of 2, a new size of 4 and the result "abyz".
  /// </summary>
  internal static unsafe std.WideStringBuffer* AppendStdString(std.WideStringBuffer* str, std.WideStringBuffer* _Right, uint _Roff, uint _Count)
  {
    if ((uint)(*(int*)((nint)_Right + 20)) < _Roff)
      ThrowOutOfRange();
    uint available = (uint)(*(int*)((nint)_Right + 20)) - _Roff;
    if (available < _Count)
      _Count = available;
    uint size = (uint)(*(int*)((nint)str + 20));
    if (!(uint.MaxValue - size > _Count && size + _Count >= size))
      ThrowLengthError();
    if (0 < _Count)
    {
      uint newSize = (uint)(*(int*)((nint)str + 20)) + _Count;
      if (ResizeStdString(str, newSize, false))
      {
        // The old size and both data pointers are read after ResizeStdString. When str and _Right
        // are the same object, the copy therefore reads from the buffer as it is after the resize.
        uint oldSize = (uint)(*(int*)((nint)str + 20));
        CopyWideCharsChecked((char*)((int)(oldSize * 2) + (nint)GetStdStringData(str)), (uint)(*(int*)((nint)str + 24)) - oldSize, (char*)((int)(_Roff * 2) + (nint)GetStdStringSource(_Right)), _Count);
        pm(str, newSize);
      }
    }

    return str;
  }

  /// <summary>
  /// Copies up to _Count characters of _Right from _Roff into str, replacing its contents, with the
  /// same out-of-range check as the append. A count that resizes to 0 makes ResizeStdString return
  /// false and leaves str empty.
  /// </summary>
  internal static unsafe std.WideStringBuffer* AssignStdString(std.WideStringBuffer* str, std.WideStringBuffer* _Right, uint _Roff, uint _Count)
  {
    if ((uint)(*(int*)((nint)_Right + 20)) < _Roff)
      ThrowOutOfRange();
    uint count = (uint)(*(int*)((nint)_Right + 20)) - _Roff;
    if (_Count < count)
      count = _Count;
    if ((nint)str != (nint)_Right)
    {
      if (ResizeStdString(str, count, false))
      {
        CopyWideCharsChecked(GetStdStringData(str), (uint)(*(int*)((nint)str + 24)), (char*)((int)(_Roff * 2) + (nint)GetStdStringSource(_Right)), count);
        pm(str, count);
      }
    }
    else
    {
      // Self-assignment is done in place. The tail after count + _Roff is erased first so the kept
      // part still starts at _Roff, then the first _Roff characters are erased. For example,
      // "abcdef" with offset 1 and count 3 becomes "abcd" and then "bcd".
      EraseStdString(str, count + _Roff, uint.MaxValue);
      EraseStdString(str, 0, _Roff);
    }

    return str;
  }

  /// <summary>
  /// Measures the text with WideStringLength and passes the pointer and count to px.
  /// </summary>
  internal static unsafe std.WideStringBuffer* AssignStdString(std.WideStringBuffer* str, char* _Ptr)
  {
    return px(str, _Ptr, WideStringLength(_Ptr));
  }

  /// <summary>
  /// Requests above 2147483646 throw a length error. A size above the capacity grows through qi. A
  /// trim to below 8 moves the text back inline, keeping at most the smaller of the new and old
  /// size. Size 0 without a trim calls pm with 0. The result is true for any non-zero size; callers
  /// copy only on true and then call pm.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  internal static unsafe bool ResizeStdString(std.WideStringBuffer* str, uint _Newsize, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool _Trim)
  {
    if (2147483646 < _Newsize)
      ThrowLengthError();
    if ((uint)(*(int*)((nint)str + 24)) < _Newsize)
    {
      qi(str, _Newsize, (uint)(*(int*)((nint)str + 20)));
    }
    else if (_Trim && _Newsize < 8)
    {
      uint keep;
      uint size = (uint)(*(int*)((nint)str + 20));
      if (_Newsize < size)
      {
        keep = _Newsize;
      }
      else
      {
        keep = size;
      }

      ResetStdString(str, true, keep);
    }
    else if (_Newsize == 0)
      pm(str, 0);
    return (byte)(0 < _Newsize ? 1 : 0) != 0;
  }

  /// <summary>
  /// The heap pointer at +4 is read into heapBuffer before any inline copy, because the inline
  /// characters overwrite that same field. _Newsize must be 7 or less for the characters and
  /// terminator to fit the 8 inline slots. Afterwards the capacity is 7 and the size is _Newsize.
  /// </summary>
  internal static unsafe void ResetStdString(std.WideStringBuffer* str, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool _Built, uint _Newsize)
  {
    if (_Built && 8 <= (uint)(*(int*)((nint)str + 24)))
    {
      char* localBuffer = (char*)((nint)str + 4);
      char* heapBuffer = (char*)*(int*)localBuffer;
      if (0 < _Newsize)
        CopyWideCharsChecked(localBuffer, 8, heapBuffer, _Newsize);
      memutil_free((void*)heapBuffer);
    }

    *(int*)((nint)str + 24) = 7;
    pm(str, _Newsize);
  }

  /// <summary>
  /// A capacity of 8 or more means +4 holds a heap pointer to dereference. Below 8, the characters
  /// themselves start at +4.
  /// </summary>
  internal static unsafe char* GetStdStringData(std.WideStringBuffer* str)
  {
    nint data;
    if (8 <= (uint)(*(int*)((nint)str + 24)))
      data = *(int*)((nint)str + 4);
    else
      data = (nint)str + 4;
    return (char*)data;
  }

  /// <summary>
  /// Reads the same way as GetStdStringData. The copy routines use it for the source side of a
  /// copy.
  /// </summary>
  internal static unsafe char* GetStdStringSource(std.WideStringBuffer* str)
  {
    nint data;
    if (8 <= (uint)(*(int*)((nint)str + 24)))
      data = *(int*)((nint)str + 4);
    else
      data = (nint)str + 4;
    return (char*)data;
  }

  /// <summary>
  /// Elements are 4-byte pointers. The count is the distance from the first slot to the last used
  /// slot stored at +8, divided by 4. An unallocated vector (first == 0) gives 0.
  /// </summary>
  internal static unsafe uint GetWideVectorSize(std.WidePointerVector* vector)
  {
    uint first = (uint)(*(int*)((nint)vector + 4));
    int count;
    if (0 == first)
    {
      count = 0;
    }
    else
    {
      // For example, a first slot at 0x1000 and a last used slot at 0x100C give 12 >> 2 = 3
      // pointers.
      count = *(int*)((nint)vector + 8) - (int)first >> 2;
    }

    return (uint)count;
  }

  /// <summary>
  /// This measures to the end of storage stored at +12, with the same 4-byte element size and the
  /// same 0 for an unallocated vector.
  /// </summary>
  internal static unsafe uint GetWideVectorCapacity(std.WidePointerVector* vector)
  {
    uint first = (uint)(*(int*)((nint)vector + 4));
    int count;
    if (0 == first)
    {
      count = 0;
    }
    else
    {
      // For example, storage at 0x2000 with its end at 0x2010 gives a capacity of 4 even when the
      // size is still 0.
      count = *(int*)((nint)vector + 12) - (int)first >> 2;
    }

    return (uint)count;
  }

  /// <summary>
  /// Clears all three pointers before anything else, so any storage the vector held is not released
  /// here; use it only on an empty or released vector. A capacity of 0 returns false with the
  /// vector empty. Above 1073741823, calls ql, because 4 × capacity would not fit in 32 bits.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  internal static unsafe bool ReserveWideVector(std.WidePointerVector* vector, uint _Capacity)
  {
    *(int*)((nint)vector + 4) = 0;
    *(int*)((nint)vector + 8) = 0;
    *(int*)((nint)vector + 12) = 0;
    if (0 == _Capacity)
      return false;
    if (1073741823 < _Capacity)
    {
      ql();
    }

    // The first and last pointers both point at the new storage, so the size is 0. The end pointer
    // is placed capacity × 4 bytes later; for example, 3 slots at 0x2000 end at 0x200C.
    char** storage = qz(_Capacity, 0);
    *(int*)((nint)vector + 4) = (int)storage;
    *(int*)((nint)vector + 8) = (int)storage;
    *(int*)((nint)vector + 12) = (int)((int)_Capacity * 4 + (nint)storage);
    return true;
  }

  /// <summary>
  /// Frees the storage if there is any and zeroes the three pointers. A second call sees first == 0
  /// and only zeroes them again.
  /// </summary>
  internal static unsafe void ReleaseWideVector(std.WidePointerVector* vector)
  {
    uint first = (uint)(*(int*)((nint)vector + 4));
    if (0 != first)
    {
      @delete((void*)first);
    }

    *(int*)((nint)vector + 4) = 0;
    *(int*)((nint)vector + 8) = 0;
    *(int*)((nint)vector + 12) = 0;
  }

  /// <summary>
  /// Fills _Count slots with the pointer at _Val and returns the address just past the last one
  /// filled, which is _Ptr + _Count × 4 bytes.
  /// </summary>
  internal static unsafe char** FillWideVectorRange(std.WidePointerVector* vector, char** _Ptr, uint _Count, char** _Val)
  {
    FillPointerRange(_Ptr, _Count, _Val);
    return (char**)((int)(_Count * 4) + (nint)_Ptr);
  }

  /// <summary>
  /// An offset equal to the size is allowed and erases nothing; a larger offset throws out of
  /// range. The count is clamped to the characters after the offset. For example, "abcdef" with
  /// offset 1 and count 2 moves "def" down to index 1, giving "adef" with size 4.
  /// </summary>
  internal static unsafe std.WideStringBuffer* EraseStdString(std.WideStringBuffer* str, uint _Off, uint _Count)
  {
    if ((uint)(*(int*)((nint)str + 20)) < _Off)
      ThrowOutOfRange();
    uint tail = (uint)(*(int*)((nint)str + 20)) - _Off;
    if (tail < _Count)
      _Count = tail;
    if (0 < _Count)
    {
      // The destination and source lie in the same buffer and overlap, which is why MoveWideChars
      // is used rather than CopyWideChars.
      MoveWideChars((char*)((int)(_Off * 2) + (nint)GetStdStringData(str)), (uint)(*(int*)((nint)str + 24)) - _Off, (char*)((int)((_Off + _Count) * 2) + (nint)GetStdStringData(str)), tail - _Count);
      pm(str, (uint)(*(int*)((nint)str + 20)) - _Count);
    }

    return str;
  }

  /// <summary>
  /// True only for a pointer in the half-open range from the data start to data + size × 2 bytes.
  /// The terminator position itself gives false.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  internal static unsafe bool IsStdStringPointer(std.WideStringBuffer* str, char* _Ptr)
  {
    if ((nuint)(nint)_Ptr >= (nuint)(nint)GetStdStringData(str) && (nuint)(*(int*)((nint)str + 20) * 2 + (nint)GetStdStringData(str)) > (nuint)(nint)_Ptr)
      return true;
    return false;
  }

  internal static unsafe void DeallocatePointerVector(std.NativeBuffer* buffer, char** _Ptr, uint count)
  {
    @delete((void*)_Ptr);
  }

  /// <summary>
  /// Requests _Count × 2 bytes, one per wide character, from memutil_malloc with a fixed second
  /// argument. The caller must include room for a terminator in _Count if it needs one.
  /// </summary>
  internal static unsafe char* AllocateWideString(Bentley.Memory.NativeMemoryCell* cell, uint _Count)
  {
    return (char*)memutil_malloc(_Count << 1, 1299005804);
  }

  /// <summary>
  /// Forwards to CopyWideCharsChecked with the same argument order: destination, its size in
  /// characters, source, count.
  /// </summary>
  internal static unsafe char* CopyWideChars(char* _First1, uint _Size, char* _First2, uint _Count)
  {
    return CopyWideCharsChecked(_First1, _Size, _First2, _Count);
  }

  /// <summary>
  /// Forwards to MoveWideCharsChecked, which EraseStdString relies on for overlapping ranges.
  /// </summary>
  internal static unsafe char* MoveWideChars(char* _First1, uint _Size, char* _First2, uint _Count)
  {
    return MoveWideCharsChecked(_First1, _Size, _First2, _Count);
  }

  /// <summary>
  /// Passes the three positions to rj with the vector viewed as a NativeBuffer, and returns rj's
  /// result.
  /// </summary>
  internal static unsafe char** MoveWideVectorTail(std.WidePointerVector* vector, char** _First, char** _Last, char** _Ptr)
  {
    return rj(_First, _Last, _Ptr, (std.NativeBuffer*)vector);
  }

  /// <summary>
  /// Despite its name, every slot from _First up to, but not including, _Last receives the same
  /// value read from _Val; nothing is copied across a range. When _First equals _Last, nothing is
  /// written.
  /// </summary>
  internal static unsafe void CopyPointerRange(char** _First, char** _Last, char** _Val)
  {
    char** current = _First;
    if ((nint)_First != (nint)_Last)
    {
      do
      {
        *(int*)current = *(int*)_Val;
        current = (char**)((nint)current + 4);
      }
      while ((nint)current != (nint)_Last);
    }
  }

  /// <summary>
  /// Writes the value at _Val into _Count consecutive 4-byte slots starting at _First. A count of 0
  /// writes nothing.
  /// </summary>
  internal static unsafe void FillPointerRange(char** _First, uint _Count, char** _Val)
  {
    char** current;
    uint remaining = _Count;
    current = _First;
    if (0 < _Count)
    {
      do
      {
        *(int*)current = *(int*)_Val;
        remaining = remaining - 1;
        current = (char**)((nint)current + 4);
      }
      while (remaining > 0);
    }
  }

  /// <summary>
  /// Moves [_First, _Last) so that it ends at _Dest and returns the new start. For example, _First
  /// 0x100 and _Last 0x10C give 3 pointers, or 12 bytes; with _Dest 0x200 they land at 0x1F4, which
  /// is returned. The three tag arguments are not read.
  /// </summary>
  internal static unsafe char** MoveBackwardsRange(char** _First, char** _Last, char** _Dest, std.random_access_iterator_tag __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
  {
    int byteCount;
    char** start;
    int count = (int)((nint)_Last - (nint)_First >> 2);
    byteCount = count * 4;
    start = (char**)((nint)_Dest - byteCount);
    if (count > 0)
      memmove_s((void*)start, (uint)byteCount, (void*)_First, (uint)byteCount);
    return start;
  }

  /// <summary>
  /// Moves [_First, _Last) to start at _Dest and returns the address just past the moved block. For
  /// example, 3 pointers to 0x300 return 0x30C. An empty range moves nothing but still returns
  /// _Dest.
  /// </summary>
  internal static unsafe char** MoveForwardRange(char** _First, char** _Last, char** _Dest, std.NativeBuffer* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004, std._Range_checked_iterator_tag __unnamed005)
  {
    int byteCount;
    uint count = (uint)(int)((nint)_Last - (nint)_First >> 2);
    byteCount = (int)count * 4;
    nint end = byteCount + (nint)_Dest;
    if (count > 0)
    {
      memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
    }
    return (char**)end;
  }

  /// <summary>
  /// Gives true when __native_dllmain_reason is uint.MaxValue. Otherwise it gives true when
  /// __native_vcclrit_reason is anything other than uint.MaxValue. Otherwise it gives true only
  /// when the dllmain reason is neither 0 nor 1. For example, a dllmain reason of 1 with the
  /// vcclrit reason at MaxValue gives false, and a dllmain reason of 3 gives true.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  internal static bool IsRuntimeShuttingDown()
  {
    int dllMainActive;
    if (uint.MaxValue == __native_dllmain_reason)
      dllMainActive = 0;
    else
      dllMainActive = 1;
    if (0 == (byte)dllMainActive)
      return true;
    int vcclritActive;
    if (uint.MaxValue == __native_vcclrit_reason)
      vcclritActive = 0;
    else
      vcclritActive = 1;
    if (0 != (byte)vcclritActive)
      return true;
    int result;
    if (0 == (byte)(1U == __native_dllmain_reason ? 1 : 0) && 0 == (byte)(0U == __native_dllmain_reason ? 1 : 0))
      result = 1;
    else
      result = 0;
    return 0 != (byte)result;
  }

  /// <summary>
  /// Keeps a boxed int alive through GC.KeepAlive and always returns 0.
  /// </summary>
  internal static unsafe int KeepAliveCookie(void* cookie)
  {
    System.GC.KeepAlive((object)2147483647);
    return 0;
  }

  /// <summary>
  /// True when rn() holds and jf is false. Failing that, it is true when ro() holds, jh is false
  /// and the native startup state is 0. In all other cases it is false.
  /// </summary>
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  internal static unsafe bool ShouldRunExitCallbacks()
  {
    int result;
    if (rn() && !jf)
      result = 1;
    else
    {
      if (ro() && !jh && (int)__native_startup_state == 0)
        result = 1;
      else
        result = 0;
    }
    return 0 != (byte)result;
  }

  /// <summary>
  /// Writing 0 here makes OnDomainUnload skip its exit work even when exitGuard is still 0.
  /// </summary>
  internal static void ResetExitHandlerFlag()
  {
    exitHandlerRegistered = 0;
  }

  /// <summary>
  /// Reopens the once-only guard that OnDomainUnload closes with Interlocked.Exchange.
  /// </summary>
  internal static void ResetExitGuard()
  {
    exitGuard = 0;
  }

  internal static void ResetIsRunning()
  {
    isRunning = false;
  }

  internal static void ResetCancelProgressState()
  {
    cancelProgressState = (b.Progress.State)0;
  }

  internal static void ResetSecondaryProgressState()
  {
    secondaryProgressState = (b.Progress.State)0;
  }

  internal static void ResetFinalProgressState()
  {
    finalProgressState = (b.Progress.State)0;
  }

  internal static void ResetProgressState()
  {
    progressState = (b.Progress.State)0;
  }

  /// <summary>
  /// The failure message is stored before rq runs, so a load exception raised during rq reports the
  /// default-appdomain stage.
  /// </summary>
  internal static unsafe void SetDefaultAppDomainLoadFailure(b.LanguageSupport* support)
  {
    SetManagedHandleTarget((ManagedHandleSlot*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
    rq();
  }

  /// <summary>
  /// The handle slot is given the registration-stage message first, so a failure while adding
  /// OnDomainUnload is reported as that stage.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  internal static unsafe void RegisterUnloadEvents(b.LanguageSupport* support)
  {
    SetManagedHandleTarget((ManagedHandleSlot*)support, "The C++ module failed to load during registration for the unload events.\n");
    RegisterModuleUnloadHandler(new System.EventHandler(OnDomainUnload));
  }

  internal static void RunAppExitCallback()
  {
    _app_exit_callback();
  }

  /// <summary>
  /// Runs _exit_callback and clears jf. If jl is set, it also runs _cexit, returns the startup
  /// state to 0 and clears jl. jh is cleared in every case, and the result is always 0.
  /// </summary>
  internal static unsafe int OnProcessExit(void* cookie)
  {
    _exit_callback();
    jf = false;
    if (jl)
    {
      _cexit();
      __native_startup_state = (__enative_startup_state)0;
      jl = false;
    }

    jh = false;
    return 0;
  }

  /// <summary>
  /// Runs only when exitHandlerRegistered is non-zero and this call is the first to swap exitGuard
  /// from 0 to 1. The ji count is decremented before _app_exit_callback, and sh runs afterwards
  /// only if that decrement reached 0.
  /// </summary>
  [System.Runtime.ConstrainedExecution.PrePrepareMethod]
  [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
  internal static void OnDomainUnload(object source, System.EventArgs arguments)
  {
    if (exitHandlerRegistered != 0 && 0 == System.Threading.Interlocked.Exchange(ref exitGuard, 1))
    {
      bool lastReference = 0 == System.Threading.Interlocked.Decrement(ref ji);
      _app_exit_callback();
      if (lastReference)
        sh();
    }
  }

  /// <summary>
  /// Undoes the ji increment from InitializeNativeModule the same way OnDomainUnload does, but
  /// without the exitGuard check. Any exception from that cleanup is wrapped together with the
  /// original load exception through ThrowModuleUnloadException. A non-Exception throw is passed on
  /// with null.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
  internal static unsafe void HandleUnloadFailure(b.LanguageSupport* support, System.Exception innerException)
  {
    try
    {
      bool lastReference = 0 == System.Threading.Interlocked.Decrement(ref ji);
      RunAppExitCallback();
      if (lastReference)
        sh();
    }
    catch (System.Exception ex)
    {
      ThrowModuleUnloadException(innerException, ex);
    }
    catch
    {
      ThrowModuleUnloadException(innerException, null);
    }
  }

  /// <summary>
  /// Stores the generic load message, increments ji, then runs se. On any exception it first undoes
  /// the increment through HandleUnloadFailure, if the increment happened, and then throws a load
  /// exception. That exception carries the message the slot holds at that moment.
  /// </summary>
  [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
  [System.Diagnostics.DebuggerStepThrough]
  internal static unsafe void InitializeNativeModule(b.LanguageSupport* support)
  {
    bool initialized = false;
    System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
    try
    {
      SetManagedHandleTarget((ManagedHandleSlot*)support, "The C++ module failed to load.\n");
      System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
      // The increment and the initialized flag sit in a finally block of an empty try within a
      // constrained region. A thread abort cannot land between them, so initialized is true
      // exactly when ji was incremented.
      try
      {
      }
      finally
      {
        System.Threading.Interlocked.Increment(ref ji);
        initialized = true;
      }

      se(support);
    }
    catch (System.Exception ex)
    {
      if (initialized)
        HandleUnloadFailure(support, ex);
      ThrowModuleLoadException(GetManagedHandleTarget((ManagedHandleSlot*)support), ex);
    }
    catch
    {
      if (initialized)
        HandleUnloadFailure(support, null);
      ThrowModuleLoadException(GetManagedHandleTarget((ManagedHandleSlot*)support), (System.Exception)null);
    }
  }

  /// <summary>
  /// Allocates the GCHandle stored at the start of the support block and returns the block.
  /// EndManagedHandle must later free it.
  /// </summary>
  internal static unsafe b.LanguageSupport* BeginManagedHandle(b.LanguageSupport* support)
  {
    AllocManagedHandle((ManagedHandleSlot*)support);
    return support;
  }

  /// <summary>
  /// Frees the handle allocated by BeginManagedHandle and zeroes the slot, so it must run once per
  /// Begin.
  /// </summary>
  internal static unsafe void EndManagedHandle(b.LanguageSupport* support)
  {
    FreeManagedHandle((ManagedHandleSlot*)support);
  }

  /// <summary>
  /// A null managedObjectHandle gives null. Otherwise the pointer is converted with
  /// GCHandle.FromIntPtr and returned boxed as a ValueType.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  internal static unsafe System.ValueType GetManagedHandleValue()
  {
    if (null != managedObjectHandle)
    {
      nint pointer = new System.IntPtr(managedObjectHandle);
      return (System.ValueType)System.Runtime.InteropServices.GCHandle.FromIntPtr(pointer);
    }

    return null;
  }

  /// <summary>
  /// True exactly when sq() returns non-null.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  internal static bool HasManagedHandle()
  {
    int result;
    if (null == sq())
      result = 0;
    else
      result = 1;
    return 0 != (byte)result;
  }

  /// <summary>
  /// When no handle exists, a new owner object is created, managedObjectHandle is nulled, the owner
  /// is passed to sp, and the count restarts at 0. The count is then incremented, so the first call
  /// leaves initRefCount at 1.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  internal static unsafe void EnsureManagedHandle()
  {
    if (!HasManagedHandle())
    {
      object owner = new object();
      managedObjectHandle = null;
      sp(owner);
      initRefCount = 0;
    }

    initRefCount = initRefCount + 1;
  }

  /// <summary>
  /// Increments initRefCount even when HasManagedHandle then returns false. Callers must call
  /// ReleaseManagedHandle once for every call here.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
  internal static bool TryInitManagedHandle()
  {
    EnsureManagedHandle();
    return HasManagedHandle();
  }

  /// <summary>
  /// When the count reaches exactly 0, sr runs. A further call would take the count negative, and
  /// sr would not run again.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  internal static void ReleaseManagedHandle()
  {
    initRefCount = initRefCount - 1;
    if (0 == initRefCount)
      sr();
  }

  /// <summary>
  /// Returns 1 and sets up a 128-byte HGlobal block for 32 pointer-sized entries only when
  /// TryInitManagedHandle succeeds; otherwise it returns 0. jq and jr both receive the same encoded
  /// pointer, so the list starts empty, and jp records the 32-entry size.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  internal static unsafe int _initatexit_m()
  {
    bool expected = true;
    int result = 0;
    if (TryInitManagedHandle() == expected)
    {
      System.IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
      jq = (delegate*<void>*)_encode_pointer(buffer.ToPointer());
      jr = jq;
      jp = 32;
      result = 1;
    }

    return result;
  }

  /// <summary>
  /// Sets up the app-domain exit list the same way, using the three named fields. Unlike
  /// _initatexit_m, it returns 1 even when TryInitManagedHandle fails and no block is allocated.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  internal static unsafe int _initatexit_app_domain()
  {
    bool expected = true;
    if (TryInitManagedHandle() == expected)
    {
      System.IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(128);
      __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(buffer.ToPointer());
      __onexitend_app_domain = __onexitbegin_app_domain;
      __exit_list_size_app_domain = 32;
    }
    return 1;
  }

  /// <summary>
  /// Returns the handle of the module that defines b.ThisModule. ResolveFunctionPointer resolves
  /// method tokens against that module.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  internal static System.ModuleHandle GetThisModuleHandle()
  {
    return typeof(b.ThisModule).Module.ModuleHandle;
  }

  /// <summary>
  /// The incoming pointer value is reinterpreted as a 32-bit method metadata token and resolved in
  /// this module; the resulting method's native entry point is returned. The value must be a valid
  /// method token for this module, or ResolveMethodHandle throws.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  internal static unsafe delegate*<void*> ResolveFunctionPointer(delegate*<void*> methodToken)
  {
    System.IntPtr functionPointer;
    System.RuntimeMethodHandle methodHandle;
    System.ModuleHandle moduleHandle = GetThisModuleHandle();
    methodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
    functionPointer = methodHandle.GetFunctionPointer();
    return (delegate*<void*>)functionPointer.ToPointer();
  }
}
