/*
 * Combines two groups of static helpers. The first group classifies schema primitive types and
 * works out byte layouts for instance data. ToPrimitiveType maps a type to a PrimitiveType,
 * IsFixedSizePrimitive and CalculateFixedArraySize decide whether an array is fixed and how large
 * it is, and GetNullflagsOffsetAndMask finds a value's null bit; both of the last two pack 32 null
 * bits into each four-byte word. The second group drives module load and unload. InitializeModule
 * bumps the shared counter r and reports failures through an error string held in a GCHandle,
 * whose value sits in the first four bytes of the language-support block. DomainUnloadHandler and
 * CallExitOnLoadFailure undo that count and run the exit callbacks, while BeforeEntry and
 * AfterExit adjust the shared entry depth and token state in pairs.
 */
using System;
using System.Security;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Threading;

internal partial class Module1
{
    /// <summary>
    /// Pointers stored by the _initatexit methods are encoded with EncodePointer, so a reader has
    /// to pass them through DecodePointer before dereferencing them.
    /// </summary>
    [DllImport("KERNEL32.dll")]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public unsafe static extern void* DecodePointer(void* _Ptr);

    [DllImport("KERNEL32.dll")]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public unsafe static extern void* EncodePointer(void* _Ptr);

    /// <summary>
    /// FixedAddressValueType keeps each such static at one address for its whole lifetime, so a
    /// native pointer to it stays valid.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress firstStageProgress;

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static Bentley.ECN.ECDBuffer.StringEncoding GetStringEncoding();

    /// <summary>
    /// The MarshalAs U1 attribute passes p1 as a one-byte bool.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern unsafe static Bentley.ECN.ECDHeader_v0* InitializeHeader(Bentley.ECN.ECDHeader_v0* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// The first DomainUnloadHandler run sets this to 1 through Interlocked.Exchange, so later runs
    /// skip teardown until ResetDomainUnloading writes 0 again.
    /// </summary>
    [FixedAddressValueType]
    internal static int domainUnloading;

    [FixedAddressValueType]
    internal static b.Progress secondStageProgress;

    /// <summary>
    /// DomainUnloadHandler does nothing while this is zero; in this class the only write to it is
    /// ResetDomainInitialized, which sets it to zero.
    /// </summary>
    [FixedAddressValueType]
    internal static int domainInitialized;

    [FixedAddressValueType]
    internal static b.Progress thirdStageProgress;

    [FixedAddressValueType]
    internal static b.Progress fourthStageProgress;

    [FixedAddressValueType]
    internal static bool initializedFlag;

    /// <summary>
    /// RandomInt scales the value this returns.
    /// </summary>
    [DllImport("msvcrt.dll", EntryPoint = "rand", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int rand();

    /// <summary>
    /// Copies p2 bytes from p1 to p0; the C standard requires memmove to handle overlapping ranges.
    /// </summary>
    [DllImport("msvcrt.dll", EntryPoint = "memmove", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern unsafe static void* memmove(void* p0, void* p1, UInt32 p2);

    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// GetTokenHandle treats a non-null value here as the IntPtr form of a GCHandle; SetToken sets
    /// it to null before calling cl.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static void* tokenHandle;

    /// <summary>
    /// Holds the nesting count kept by IncrementEntry and DecrementEntry; it is set to 0 when no
    /// token exists, so a fresh token starts counting at 1.
    /// </summary>
    [FixedAddressValueType]
    internal static int entryDepth;

    /// <summary>
    /// Holds the size that _initatexit_app_domain records for the 128-byte list it allocates.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    [DllImport("msvcrt.dll", EntryPoint = "__CxxQueryExceptionSize", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static int __CxxQueryExceptionSize();

    [DllImport("msvcrt.dll", EntryPoint = "__CxxDetectRethrow", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern unsafe static int __CxxDetectRethrow(void* p0);

    [DllImport("msvcrt.dll", EntryPoint = "__CxxUnregisterExceptionObject", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern unsafe static void __CxxUnregisterExceptionObject(void* p0, int p1);

    [DllImport("msvcrt.dll", EntryPoint = "__CxxExceptionFilter", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern unsafe static int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [DllImport("msvcrt.dll", EntryPoint = "__CxxRegisterExceptionObject", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern unsafe static int __CxxRegisterExceptionObject(void* p0, void* p1);

    /// <summary>
    /// Stores the start of the app-domain exit list in encoded form; right after allocation,
    /// __onexitend_app_domain holds the same value.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static delegate*<void>* __onexitbegin_app_domain;

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern unsafe static void* _getFiberPtrId();

    [DllImport("msvcrt.dll", EntryPoint = "_cexit", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void _cexit();

    [DllImport("KERNEL32.dll", EntryPoint = "Sleep", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void Sleep(uint p0);

    [DllImport("msvcrt.dll", EntryPoint = "abort", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void abort();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void __security_init_cookie();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal extern static bool _Init_thread_wait(uint p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void _Init_thread_notify();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void _Init_thread_unlock();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal extern static void _Init_thread_lock();

    [DllImport("msvcrt.dll", EntryPoint = "__FrameUnwindFilter", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal extern unsafe static int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    /// <summary>
    /// Tests NativeCLRType in a fixed order and returns the first match. The geometry check is
    /// reached only for a primitive type whose CLR type matched none of the earlier tests. A
    /// non-primitive type, or a primitive type with any other CLR type, gives Unknown. For example,
    /// a primitive type whose NativeCLRType is typeof(long) yields Long, because Int64 and long are
    /// the same type.
    /// </summary>
    internal static Bentley.ECObjects.Instance.PrimitiveType ToPrimitiveType(Bentley.ECObjects.Schema.IECType type)
    {
        if (type is Bentley.ECObjects.Schema.IECPrimitiveType)
        {
            if (typeof(int) == ((Bentley.ECObjects.Schema.IECPrimitiveType)type).NativeCLRType)
            {
                return Bentley.ECObjects.Instance.PrimitiveType.Integer;
            }
            else if (typeof(string) == ((Bentley.ECObjects.Schema.IECPrimitiveType)type).NativeCLRType)
            {
                return Bentley.ECObjects.Instance.PrimitiveType.String;
            }
            else if (typeof(double) == ((Bentley.ECObjects.Schema.IECPrimitiveType)type).NativeCLRType)
            {
                return Bentley.ECObjects.Instance.PrimitiveType.Double;
            }
            else if (typeof(Bentley.GeometryNET.DPoint3d) == ((Bentley.ECObjects.Schema.IECPrimitiveType)type).NativeCLRType)
            {
                return Bentley.ECObjects.Instance.PrimitiveType.Point3D;
            }
            else if (typeof(Bentley.GeometryNET.DPoint2d) == ((Bentley.ECObjects.Schema.IECPrimitiveType)type).NativeCLRType)
            {
                return Bentley.ECObjects.Instance.PrimitiveType.Point2D;
            }
            else if (typeof(Int64) == ((Bentley.ECObjects.Schema.IECPrimitiveType)type).NativeCLRType)
            {
                return Bentley.ECObjects.Instance.PrimitiveType.Long;
            }
            else if (typeof(Boolean) == ((Bentley.ECObjects.Schema.IECPrimitiveType)type).NativeCLRType)
            {
                return Bentley.ECObjects.Instance.PrimitiveType.Boolean;
            }
            else if (typeof(DateTime) == ((Bentley.ECObjects.Schema.IECPrimitiveType)type).NativeCLRType)
            {
                return Bentley.ECObjects.Instance.PrimitiveType.DateTime;
            }
            else if (typeof(byte[]) == ((Bentley.ECObjects.Schema.IECPrimitiveType)type).NativeCLRType)
            {
                return Bentley.ECObjects.Instance.PrimitiveType.Binary;
            }
            else if (type is Bentley.ECObjects.Schema.ECGeometryType)
            {
                return Bentley.ECObjects.Instance.PrimitiveType.IGeometry;
            }
        }
        return Bentley.ECObjects.Instance.PrimitiveType.Unknown;
    }

    /// <summary>
    /// Binary, String and IGeometry are variable length and return false. Unknown, and any value
    /// without a case, falls through to the final false. That leaves seven kinds that return true:
    /// Boolean, DateTime, Double, Integer, Long, Point2D and Point3D.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFixedSizePrimitive(Bentley.ECObjects.Instance.PrimitiveType primitiveType)
    {
        switch (primitiveType)
        {
            case Bentley.ECObjects.Instance.PrimitiveType.Binary: 
            {
                return false;
            }
            case Bentley.ECObjects.Instance.PrimitiveType.Boolean: 
            {
                return true;
            }
            case Bentley.ECObjects.Instance.PrimitiveType.DateTime: 
            {
                return true;
            }
            case Bentley.ECObjects.Instance.PrimitiveType.Double: 
            {
                return true;
            }
            case Bentley.ECObjects.Instance.PrimitiveType.Integer: 
            {
                return true;
            }
            case Bentley.ECObjects.Instance.PrimitiveType.Long: 
            {
                return true;
            }
            case Bentley.ECObjects.Instance.PrimitiveType.Point2D: 
            {
                return true;
            }
            case Bentley.ECObjects.Instance.PrimitiveType.Point3D: 
            {
                return true;
            }
            case Bentley.ECObjects.Instance.PrimitiveType.String: 
            {
                return false;
            }
            case Bentley.ECObjects.Instance.PrimitiveType.IGeometry: 
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true only when the descriptor is a primitive array and its element type passes
    /// IsFixedSizePrimitive; a struct array or a String array gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsFixedSizePrimitiveArray(Bentley.ECObjects.Instance.ECTypeDescriptor typedescriptor)
    {
        if ((typedescriptor.IsPrimitiveArray() && IsFixedSizePrimitive(typedescriptor.GetPrimitiveType())))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Computes the byte size of a fixed-count array: one four-byte null-flag word for each started
    /// group of 32 elements, followed by the element bytes. For 40 Integers, 40 &gt;&gt; 5 = 1 and
    /// 40 &amp; 31 = 8, so two words are needed, giving 2*4 + 4*40 = 168. A count of zero gives 0.
    /// </summary>
    internal static uint CalculateFixedArraySize(uint fixedCount, Bentley.ECObjects.Instance.PrimitiveType primitiveType)
    {
        uint primitiveSize;
        // Rounds fixedCount/32 up without dividing: the shift counts the full groups, and the
        // remainder test adds one word for a partial group.
        uint nullArraySize = fixedCount >> 5;
        if ((fixedCount & 31) > 0)
        {
            nullArraySize = nullArraySize + 1;
        }
        switch (primitiveType)
        {
            case Bentley.ECObjects.Instance.PrimitiveType.Boolean: 
            {
                primitiveSize = 1;
                break;
            }
            case Bentley.ECObjects.Instance.PrimitiveType.DateTime: 
            {
                primitiveSize = 8;
                break;
            }
            case Bentley.ECObjects.Instance.PrimitiveType.Double: 
            {
                primitiveSize = 8;
                break;
            }
            case Bentley.ECObjects.Instance.PrimitiveType.Integer: 
            {
                primitiveSize = 4;
                break;
            }
            case Bentley.ECObjects.Instance.PrimitiveType.Long: 
            {
                primitiveSize = 8;
                break;
            }
            case Bentley.ECObjects.Instance.PrimitiveType.Point2D: 
            {
                primitiveSize = 16;
                break;
            }
            // Point3D takes 24 bytes. Every other type that reaches this case, including String,
            // Binary, IGeometry and Unknown, gets element size 0, so only the null words are
            // counted.
            default: 
            {
                primitiveSize = (uint)(primitiveType == Bentley.ECObjects.Instance.PrimitiveType.Point3D ? 24 : 0);
                break;
            }
        }
        // This is uint arithmetic, and C# does not check overflow by default, so a very large
        // fixedCount wraps around instead of throwing.
        return nullArraySize * 4 + primitiveSize * fixedCount;
    }

    /// <summary>
    /// Scales rand(), which is 0 to 32767 in the C runtime, onto positive ints, and the (int) cast
    /// truncates toward zero. For example, rand() = 0 gives 1, 16384 gives 1 + 1073741823 =
    /// 1073741824, and 32767 gives 1 + 2147418110 = 2147418111.
    /// </summary>
    internal static Int32 RandomInt()
    {
        return 1 - (int)((Module1.rand() * -2147483646.0) / 32768.0);
    }

    /// <summary>
    /// Hashes a null-terminated UTF-16 string byte by byte: each step multiplies by 16777619 and
    /// then XORs in the next byte. It starts from the caller's hashValue, so hashes can be chained
    /// across strings. A null pointer or an empty string returns hashValue unchanged. On a
    /// little-endian machine, "A" supplies the bytes 0x41 and 0x00, giving h1 = (16777619*h) ^ 0x41
    /// and then 16777619*h1.
    /// </summary>
    internal unsafe static uint HashString(Char* buf, uint hashValue)
    {
        if ((((IntPtr)buf)) != IntPtr.Zero && *buf != 0)
        {
            Byte* firstChar;
            Char* nextChar = buf;
            // The first char is already known to be nonzero, so the scan starts at the second; it
            // stops at the terminator, which is not hashed.
            do
            {
                nextChar += 1;
            } while (*nextChar != 0);
            firstChar = (Byte*)buf;
            // Each Char is two bytes, so this byte range covers every char before the terminator.
            Byte* lastChar = (Byte*)buf + (nextChar - buf) * 2;
            if (firstChar < lastChar)
            {
                do
                {
                    // The uint product wraps modulo 2^32 under the default unchecked arithmetic.
                    hashValue = (16777619 * hashValue) ^ *(firstChar);
                    firstChar = (Byte*)firstChar + 1;
                } while (firstChar < lastChar);
            }
            return hashValue;
        }
        return hashValue;
    }

    /// <summary>
    /// Checks in one direction only. Every property in testLayout must exist in classLayout under
    /// the same access string, with the same kind and struct-array flag, and for primitives and
    /// primitive arrays the same primitive type. Extra properties in classLayout are ignored, so an
    /// empty testLayout is compatible with any layout. A failed lookup returns false rather than
    /// throwing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLayoutCompatible(Bentley.ECObjects.Instance.ClassLayout testLayout, Bentley.ECObjects.Instance.ClassLayout classLayout)
    {
        uint propertyCount = testLayout.GetPropertyCount();
        for (uint index = 0; index < propertyCount; index++)
        {
            Bentley.ECObjects.Instance.PropertyLayout testProperty = null;
            if (Bentley.ECObjects.Instance.ECOStatus.Success != testLayout.GetPropertyLayoutByIndex(ref testProperty, index))
            {
                return false;
            }
            Bentley.ECObjects.Instance.PropertyLayout classProperty = null;
            // Properties are matched by access string, not by index, so the two layouts may list
            // them in different orders.
            if (Bentley.ECObjects.Instance.ECOStatus.Success != classLayout.GetPropertyLayout(ref classProperty, testProperty.m_accessString))
            {
                return false;
            }
            if (testProperty.m_typeDescriptor.GetTypeKind() != classProperty.m_typeDescriptor.GetTypeKind())
            {
                return false;
            }
            if (testProperty.m_typeDescriptor.IsStructArray() != classProperty.m_typeDescriptor.IsStructArray())
            {
                return false;
            }
            // Primitive arrays must also have the same element type; matching kind and
            // struct-array flag alone would let an int array match a string array.
            if (testProperty.m_typeDescriptor.IsPrimitiveArray())
            {
                if (!classProperty.m_typeDescriptor.IsPrimitiveArray())
                {
                    return false;
                }
                if (testProperty.m_typeDescriptor.GetPrimitiveType() != classProperty.m_typeDescriptor.GetPrimitiveType())
                {
                    return false;
                }
            }
            if (testProperty.m_typeDescriptor.GetTypeKind() == Bentley.ECObjects.Instance.ValueKind.Primitive)
            {
                if (classProperty.m_typeDescriptor.GetTypeKind() != Bentley.ECObjects.Instance.ValueKind.Primitive)
                {
                    return false;
                }
                if (testProperty.m_typeDescriptor.GetPrimitiveType() != classProperty.m_typeDescriptor.GetPrimitiveType())
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Finds the 32-bit word and the bit that hold the null flag for entry index. When bit 0 of
    /// m_typeFlags is set, the flags start at m_offset itself. Otherwise the uint stored in data at
    /// m_offset is read as an offset, and the flags start four bytes past it. For index 37, (37
    /// &gt;&gt; 5) &lt;&lt; 2 adds 4 bytes, and the mask 1 &lt;&lt; 37 becomes 1 &lt;&lt; 5 = 32,
    /// because C# int shifts use only the low five bits of the count.
    /// </summary>
    internal unsafe static void GetNullflagsOffsetAndMask(uint* nullflagsOffset, uint* nullflagsBitmask, byte* data, Bentley.ECObjects.Instance.PropertyLayout propertyLayout, uint index)
    {
        if (((uint)propertyLayout.m_typeFlags & 1) != 0)
        {
            *nullflagsOffset = (uint)propertyLayout.m_offset;
        }
        else
        {
            *nullflagsOffset = *(uint*)(data + (int)propertyLayout.m_offset) + 4;
        }
        *nullflagsOffset = *nullflagsOffset + ((index >> 5) << 2);
        *nullflagsBitmask = (uint)(1 << (int)index);
    }

    /// <summary>
    /// Wraps the failure that stopped the load and the failure raised while cleaning it up into one
    /// exception that keeps both.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        throw new b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new b.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new b.ModuleLoadException(errorMessage, innerException);
    }

    internal static void RegisterModuleUninitializer(EventHandler handler)
    {
        b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Reads the 16 bytes in GUID field order, each in the machine's byte order: a uint at offset
    /// 0, ushorts at 4 and 6, then eight single bytes, so the managed Guid matches the native one
    /// field for field.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static Guid ToGuid(_GUID* guid)
    {
        byte* bytes = (byte*)guid;
        return new Guid(*(uint*)bytes, *(ushort*)(bytes + 4), *(ushort*)(bytes + 6), bytes[8], bytes[9], bytes[10], bytes[11], bytes[12], bytes[13], bytes[14], bytes[15]);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        // Returns true once __scrt_native_dllmain_reason is above 1.
        return __scrt_native_dllmain_reason > 1u;
    }

    [SecuritySafeCritical]
    internal unsafe static int ExitModule(void* cookie)
    {
        GC.KeepAlive(Int32.MaxValue);
        return 0;
    }

    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldInitializeNative()
    {
        // Returns true when bd() holds and q is false, or when be() holds, y is false and the
        // native startup state still has its default value.
        return (bd() && !q) || (be() && !y && __scrt_current_native_startup_state == default(__scrt_native_startup_state));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GetStateFlag()
    {
        return o;
    }

    /// <summary>
    /// Each Reset method returns its matching static to the default value (zero, false or default
    /// Progress); none of them takes a lock.
    /// </summary>
    internal static void ResetDomainInitialized()
    {
        domainInitialized = 0;
    }

    internal static void ResetDomainUnloading()
    {
        domainUnloading = 0;
    }

    internal static void ResetInitializedFlag()
    {
        initializedFlag = false;
    }

    internal static void ResetFourthStageProgress()
    {
        fourthStageProgress = default(b.Progress);
    }

    internal static void ResetThirdStageProgress()
    {
        thirdStageProgress = default(b.Progress);
    }

    internal static void ResetFirstStageProgress()
    {
        firstStageProgress = default(b.Progress);
    }

    internal static void ResetSecondStageProgress()
    {
        secondStageProgress = default(b.Progress);
    }

    [SecuritySafeCritical]
    internal unsafe static void InitializeDefaultDomain(b.LanguageSupport* languageSupport)
    {
        // Stores a step-specific message before calling bh, so a failure raised by bh and then
        // reported through GetErrorMessage names this step.
        SetErrorMessage((d*)languageSupport, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        bh();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void RegisterUnloadHandler(b.LanguageSupport* languageSupport)
    {
        // Stores its own message first, then passes DomainUnloadHandler to
        // RegisterModuleUninitializer.
        SetErrorMessage((d*)languageSupport, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new EventHandler(DomainUnloadHandler));
    }

    [SecurityCritical]
    internal static void ExitDomain()
    {
        _app_exit_callback();
    }

    [SecurityCritical]
    internal unsafe static int ExitNativeModule(void* cookie)
    {
        // Runs _exit_callback and then clears q. The C runtime exit and the reset of the startup
        // state happen only when v is set, and clearing v afterwards stops a second call from
        // repeating them. y is cleared in every case, and the method returns 0.
        _exit_callback();
        q = false;
        if (v)
        {
            _cexit();
            __scrt_current_native_startup_state = default(__scrt_native_startup_state);
            v = false;
        }
        y = false;
        return 0;
    }

    [SecurityCritical]
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void DomainUnloadHandler(object sender, EventArgs e)
    {
        // Runs teardown at most once while domainUnloading stays 1: the Exchange lets only the
        // first caller through, and nothing happens while domainInitialized is zero. It decrements
        // r, calls ExitDomain, and calls bz only if that decrement reached zero; the zero test is
        // taken before ExitDomain runs.
        if (domainInitialized != 0 && Interlocked.Exchange(ref domainUnloading, 1) == 0)
        {
            bool isLastDomain = Interlocked.Decrement(ref r) == 0;
            ExitDomain();
            if (isLastDomain)
            {
                bz();
            }
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal unsafe static void CallExitOnLoadFailure(b.LanguageSupport* languageSupport, Exception innerException)
    {
        // Undoes InitializeModule's increment of r after a failed load, using the same ExitDomain
        // and bz sequence as DomainUnloadHandler. An exception raised during this cleanup is
        // rethrown as a nested module-load exception carrying both the original failure and the
        // new one; the parameterless catch passes null as the nested exception.
        try
        {
            bool isLastDomain = Interlocked.Decrement(ref r) == 0;
            ExitDomain();
            if (isLastDomain)
            {
                bz();
            }
        }
        catch (Exception nestedException)
        {
            ThrowNestedModuleLoadException(innerException, nestedException);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [SecurityCritical]
    internal unsafe static b.LanguageSupport* PinLanguageSupport(b.LanguageSupport* languageSupport)
    {
        // Allocates the error-message GCHandle in the block's first four bytes and returns the
        // same pointer. SetErrorMessage and GetErrorMessage read that handle, so this must run
        // before them; UnpinLanguageSupport frees it.
        AllocateHandle((d*)languageSupport);
        return languageSupport;
    }

    [SecurityCritical]
    internal unsafe static void UnpinLanguageSupport(b.LanguageSupport* languageSupport)
    {
        FreeHandle((d*)languageSupport);
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void InitializeModule(b.LanguageSupport* languageSupport)
    {
        bool incremented = false;
        // Sets a generic failure message, increments r, and then calls bv. The increment sits in
        // the finally block of an empty try inside a constrained region, so once started it cannot
        // be cut short, and incremented records whether it happened. On failure, the count is
        // undone only if it was raised. A module-load exception is then thrown with whatever
        // message the slot holds at that moment, so a later step that stored its own message is
        // the one reported.
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetErrorMessage((d*)languageSupport, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref r);
                incremented = true;
            }
            bv(languageSupport);
        }
        catch (Exception loadException)
        {
            if (incremented)
            {
                CallExitOnLoadFailure(languageSupport, loadException);
            }
            ThrowModuleLoadException(GetErrorMessage((d*)languageSupport), loadException);
        }
        catch
        {
            if (incremented)
            {
                CallExitOnLoadFailure(languageSupport, null);
            }
            ThrowModuleLoadException(GetErrorMessage((d*)languageSupport), null);
        }
    }

    [SecuritySafeCritical]
    internal unsafe static string GetErrorMessage(d* handleSlot)
    {
        // Reads the int in the slot as a GCHandle value and returns its target as a string; the
        // target stays null until SetErrorMessage stores a message.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)handleSlot));
        return (string)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static d* SetErrorMessage(d* handleSlot, string message)
    {
        // Replaces the handle's target in place, leaving the slot value unchanged, and returns the
        // same pointer so calls can be chained.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)handleSlot));
        handle.Target = message;
        return handleSlot;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void FreeHandle(d* handleSlot)
    {
        // Frees the handle and sets the slot to zero, so the slot must be allocated again before
        // another Set or Get.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)handleSlot));
        handle.Free();
        *(int*)handleSlot = 0;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal unsafe static d* AllocateHandle(d* handleSlot)
    {
        // Allocates a GCHandle with no target and stores its value as an int in the slot.
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(int*)handleSlot = (int)handle.ToPointer();
        return handleSlot;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static ValueType GetTokenHandle()
    {
        // Returns the GCHandle as a boxed value when tokenHandle is set, and null otherwise.
        if (tokenHandle != null)
        {
            IntPtr handle = new IntPtr(tokenHandle);
            return (ValueType)GCHandle.FromIntPtr(handle);
        }
        return null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void SetToken(object value)
    {
        // tokenHandle is cleared before cl runs, so GetTokenHandle returns null from this point
        // whatever cl stores.
        tokenHandle = null;
        cl(value);
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasToken()
    {
        // Returns true whenever cm() returns something other than null.
        return cm() != null;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void IncrementEntry()
    {
        // An entry made when no token exists creates one and restarts the count at 0, so a fresh
        // token's count begins at 1.
        if (!HasToken())
        {
            SetToken(new object());
            entryDepth = 0;
        }
        entryDepth = entryDepth + 1;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void DecrementEntry()
    {
        // When the count falls back to 0, cn is called. Each DecrementEntry must match an earlier
        // IncrementEntry; otherwise the count drops below zero and cn is not reached.
        entryDepth = entryDepth - 1;
        if (entryDepth == 0)
        {
            cn();
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool BeforeEntry()
    {
        // Counts an entry, then reports whether a token exists.
        IncrementEntry();
        return HasToken();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void AfterExit()
    {
        DecrementEntry();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static int _initatexit_m()
    {
        bool expected = true;
        int hr = 0;

        // Sets up the ai/am/aj exit list only when BeforeEntry returns true. In that case it
        // allocates 128 unmanaged bytes, stores the encoded start in ai and the same value in am,
        // records a size of 32 and returns 1; otherwise nothing is allocated and it returns 0.
        if (BeforeEntry() == expected)
        {
            IntPtr mallocHeap = Marshal.AllocHGlobal(128);
            ai = (delegate*<void>*)EncodePointer(mallocHeap.ToPointer());
            am = ai;
            aj = 32u;
            hr = 1;
        }
        return hr;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static int _initatexit_app_domain()
    {
        bool expected = true;
        // Performs the same allocation for the app-domain list, but the method returns 1 even when
        // BeforeEntry gives false and nothing was allocated.
        if (BeforeEntry() == expected)
        {
            IntPtr mallocHeap = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(mallocHeap.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetModuleHandle()
    {
        // Gets the handle of the module that defines b.ThisModule; ResolveMethodPointer resolves
        // metadata tokens against it.
        return typeof(b.ThisModule).Module.ModuleHandle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        // The incoming pointer is never called: its low 32 bits are read as a method metadata
        // token, resolved within this module, and the method's native entry address is returned as
        // a function pointer. A token that is not valid in this module makes ResolveMethodHandle
        // throw.
        ModuleHandle moduleHandle = GetModuleHandle();
        RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
        IntPtr pMethod = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)pMethod.ToPointer();
    }
}
