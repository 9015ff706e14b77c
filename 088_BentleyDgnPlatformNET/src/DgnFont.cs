using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System;

using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
{

/// <summary>
/// Defines a mask of bits.
/// </summary>
public unsafe partial class BitMask : IDisposable
{
#pragma warning disable 1591
    #region Unmanaged methods

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern Bentley.BitMask* Bmk_ctor (bool defaultBitValue);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern uint Bmk_getCapacity (Bentley.BitMask* mask);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void Bmk_setCapacity (Bentley.BitMask* mask, uint capacity);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs (UnmanagedType.U1)]
    internal static extern bool Bmk_getDefaultBitValue (Bentley.BitMask* mask);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void Bmk_setDefaultBitValue (Bentley.BitMask* mask, bool value);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern uint Bmk_getNumberBitsSet (Bentley.BitMask* mask);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern Bentley.BitMask* Bmk_clone (Bentley.BitMask* source);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern StatusInt Bmk_ensureCapacity (Bentley.BitMask* mask, uint numBits);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs (UnmanagedType.U1)]
    internal static extern bool Bmk_test (Bentley.BitMask* thisMask, Bentley.BitMask* testMask);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs (UnmanagedType.U1)]
    internal static extern bool Bmk_testBit (Bentley.BitMask* mask, uint bitIndex);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern StatusInt Bmk_setBit (Bentley.BitMask* mask, uint bitIndex, bool value);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern StatusInt Bmk_set (Bentley.BitMask* mask, uint bitIndex);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void Bmk_setAll (Bentley.BitMask* mask);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern StatusInt Bmk_clear (Bentley.BitMask* mask, uint bitIndex);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void Bmk_clearAll (Bentley.BitMask* mask);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern StatusInt Bmk_invert (Bentley.BitMask* mask, uint bitIndex);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void Bmk_invertAll (Bentley.BitMask* mask);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void Bmk_or (Bentley.BitMask* mask, Bentley.BitMask* rhs);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void Bmk_and (Bentley.BitMask* mask, Bentley.BitMask* rhs);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void Bmk_xOr (Bentley.BitMask* mask, Bentley.BitMask* rhs);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void Bmk_nand (Bentley.BitMask* mask, Bentley.BitMask* rhs);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void Bmk_nor (Bentley.BitMask* mask, Bentley.BitMask* rhs);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern StatusInt Bmk_setFromBitMask (Bentley.BitMask* thisMask, Bentley.BitMask* source);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs (UnmanagedType.U1)]
    internal static extern bool Bmk_equals (Bentley.BitMask* mask, Bentley.BitMask* other);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs (UnmanagedType.U1)]
    internal static extern bool Bmk_anyBitSet (Bentley.BitMask* mask);

    [DllImport (dllName: "MstnPlatformDotNetNative", CallingConvention = CallingConvention.Cdecl), SuppressUnmanagedCodeSecurity]
    internal static extern void Bmk_logicalOperation (Bentley.BitMask* dest, Bentley.BitMask* rhs, BitMaskOperation operation);

    #endregion  // Unmanaged methods
#pragma warning restore 1591

    private bool m_isDisposed;
    private unsafe Bentley.BitMask* m_native;
    private unsafe ReleaseMarshaller* m_marshaller;

    /// <summary>
    /// </summary>
    /// <returns></returns>
    internal unsafe Bentley.BitMask* GetNativeP() { return m_native; }

    /// <summary>
    /// With allowNull false, a null managed mask throws NullReferenceException on the m_native
    /// read.
    /// </summary>
    internal static unsafe Bentley.BitMask* GetNativeBitMaskP (BitMask managed, [MarshalAs (UnmanagedType.U1)] bool allowNull)
        {
        // Null maps to a null pointer only when the caller allows it.
        if (null == managed && allowNull)
            return null;

        return managed.m_native;
        }

    /// <summary>
    /// Creates an instance of BitMask.
    /// </summary>
    /// <param name="defaultBitValue">Value of bits beyond the capacity of the mask.</param>
    public unsafe BitMask ([MarshalAs (UnmanagedType.U1)] bool defaultBitValue)
        {
        // defaultBitValue decides what bits beyond the capacity read as.
        m_native = Bmk_ctor (defaultBitValue);
        // Sets up the marshaller used later when the native mask is released.
        m_marshaller = ReleaseMarshaller.GetStatic();
        }

    /// <summary>
    /// Wraps an existing native mask. This wrapper takes the pointer as its own, so the pointer
    /// must not be released elsewhere.
    /// </summary>
    internal unsafe BitMask (Bentley.BitMask* peer)
        {
        m_native = peer;
        m_marshaller = ReleaseMarshaller.GetStatic();
        }

    /// <summary>
    /// Gets or sets the number of bits held by the mask.
    /// </summary>
    public unsafe uint Capacity
        {
        get {return Bmk_getCapacity (m_native);}
        // Setting the capacity may shrink the mask; bits past the new capacity then read as
        // DefaultBitValue.
        set {Bmk_setCapacity (m_native, value);}
        }

    /// <summary>
    /// Gets or sets the value of bits beyond the capacity of the mask.
    /// </summary>
    public unsafe bool DefaultBitValue
        {
        [return: MarshalAs (UnmanagedType.U1)]
        get {return Bmk_getDefaultBitValue (m_native);}
        [param: MarshalAs (UnmanagedType.U1)]
        set {Bmk_setDefaultBitValue (m_native, value);}
        }

    /// <summary>
    /// Gets the number of bits which are set.
    /// </summary>
    public unsafe uint NumberBitsSet
        {
        get {return Bmk_getNumberBitsSet (m_native);}
        }

    /// <summary>
    /// Creates a copy of a bit mask.
    /// </summary>
    public static unsafe BitMask Clone (BitMask source)
        {
        // source must not be null; its native pointer is read directly.
        Bentley.BitMask* pClone = Bmk_clone (source.m_native);
        // Keeps the source alive until the native clone has been made.
        GC.KeepAlive (source);
        // The clone is a separate native mask owned by the new wrapper, so it has to be disposed
        // on its own.
        return Convert.BitMaskToManaged (pClone);
        }

    /// <summary>
    /// Releases the bit mask.
    /// </summary>
    public void Free()
        {
        ((IDisposable) this).Dispose();
        }

    /// <summary>
    /// Makes sure the mask can hold at least the given number of bits.
    /// </summary>
    public unsafe StatusInt EnsureCapacity (uint numBits)
        {
        // Native code may grow the mask; any failure comes back as a status, not an exception.
        return Bmk_ensureCapacity (m_native, numBits);
        }

    /// <summary>
    /// Tests this mask against another mask.
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)]
    public unsafe bool Test (BitMask testMask)
        {
        // testMask must not be null, because its pointer is read directly.
        bool retVal = Bmk_test (m_native, testMask.m_native);
        // Keeps testMask's native memory alive during the compare.
        GC.KeepAlive (testMask);
        return retVal;
        }

    /// <summary>
    /// Tests a single bit.
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)]
    public unsafe bool Test (uint bitIndex)
        {
        // An index past the capacity reads as DefaultBitValue.
        return Bmk_testBit (m_native, bitIndex);
        }

    /// <summary>
    /// Sets a single bit to the given value.
    /// </summary>
    public unsafe StatusInt SetBit (uint bitIndex, [MarshalAs (UnmanagedType.U1)] bool value)
        {
        // The status reports whether the bit could be set, for example if the mask had to grow to
        // reach bitIndex.
        return Bmk_setBit (m_native, bitIndex, value);
        }

    /// <summary>
    /// Sets a single bit.
    /// </summary>
    public unsafe StatusInt Set (uint bitIndex)
        {
        return Bmk_set (m_native, bitIndex);
        }

    /// <summary>
    /// Sets all bits.
    /// </summary>
    public unsafe void SetAll()
        {
        Bmk_setAll (m_native);
        }

    /// <summary>
    /// Clears a single bit.
    /// </summary>
    public unsafe StatusInt Clear (uint bitIndex)
        {
        return Bmk_clear (m_native, bitIndex);
        }

    /// <summary>
    /// Clears all bits.
    /// </summary>
    public unsafe void ClearAll()
        {
        Bmk_clearAll (m_native);
        }

    /// <summary>
    /// Inverts a single bit.
    /// </summary>
    public unsafe StatusInt Invert (uint bitIndex)
        {
        return Bmk_invert (m_native, bitIndex);
        }

    /// <summary>
    /// Inverts all bits.
    /// </summary>
    public unsafe void InvertAll()
        {
        Bmk_invertAll (m_native);
        }

    /// <summary>
    /// Combines this mask with another by OR.
    /// </summary>
    public unsafe void Or (BitMask rhs)
        {
        // rhs must not be null; the result is stored in this mask and rhs is left unchanged.
        Bmk_or (m_native, rhs.m_native);
        // Keeps rhs alive until the native call has used its pointer.
        GC.KeepAlive (rhs);
        }

    /// <summary>
    /// Combines this mask with another by AND.
    /// </summary>
    public unsafe void And (BitMask rhs)
        {
        Bmk_and (m_native, rhs.m_native);
        GC.KeepAlive (rhs);
        }

    /// <summary>
    /// Combines this mask with another by XOR.
    /// </summary>
    public unsafe void XOr (BitMask rhs)
        {
        Bmk_xOr (m_native, rhs.m_native);
        GC.KeepAlive (rhs);
        }

    /// <summary>
    /// Combines this mask with another by NAND.
    /// </summary>
    public unsafe void NAnd (BitMask rhs)
        {
        Bmk_nand (m_native, rhs.m_native);
        GC.KeepAlive (rhs);
        }

    /// <summary>
    /// Combines this mask with another by NOR.
    /// </summary>
    public unsafe void NOr (BitMask rhs)
        {
        Bmk_nor (m_native, rhs.m_native);
        GC.KeepAlive (rhs);
        }

    /// <summary>
    /// Copies the bits of another mask into this mask.
    /// </summary>
    public unsafe StatusInt SetFromBitMask (BitMask source)
        {
        // Replaces this mask's bits with those of source; the status reports whether that
        // succeeded.
        StatusInt retVal = Bmk_setFromBitMask (m_native, source.m_native);
        GC.KeepAlive (source);
        return retVal;
        }

    /// <summary>
    /// Compares the bits of two masks.
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)]
    public unsafe bool Equals (BitMask other)
        {
        // A null other is passed to native as a null pointer, and native decides the result for
        // that case.
        Bentley.BitMask* pOther = (null == other) ? null : other.m_native;
        bool retVal = Bmk_equals (m_native, pOther);
        // KeepAlive on null is allowed and does nothing.
        GC.KeepAlive (other);
        return retVal;
        }

    /// <summary>
    /// Checks whether any bit is set.
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)]
    public unsafe bool AnyBitSet()
        {
        return Bmk_anyBitSet (m_native);
        }

    /// <summary>
    /// Combines this mask with another by the given operation.
    /// </summary>
    public unsafe void LogicalOperation (BitMask rhs, BitMaskOperation operation)
        {
        // The result is written into this mask; rhs must be non-null.
        Bmk_logicalOperation (m_native, rhs.m_native, operation);
        GC.KeepAlive (rhs);
        }

    /// <summary>
    /// Dispose the instance value
    /// </summary>
    /// <param name="isDisposing"></param>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool isDisposing)
        {
        // The Dispose(true) path runs DisposeInternals; the finalizer path runs FinalizeInternals.
        if (isDisposing)
            DisposeInternals();
        else
            FinalizeInternals();
        }

    /// <summary>
    /// Dispose by Object by releasing unmanaged resources
    /// </summary>
    public void Dispose()
        {
        Dispose (true);
        // Native state is already released, so finalization is skipped.
        GC.SuppressFinalize (this);
        }
}

/// <summary>
/// Defines a subunit range used to limit a geometry scan.
/// </summary>
public struct ScanRange
    {
    /// <summary>
    /// Low X Subunit limit. Only geometry with X subunits greater than or equal to this value will be returned.  
    /// </summary>
    public long	m_xlowlim;       
    /// <summary>
    /// Low Y Subunit limit. Only geometry with Y subunits greater than or equal to this value will be returned.  
    /// </summary>
    public long	m_ylowlim;     
    /// <summary>
    /// Low Z Subunit limit. Only geometry with Z subunits greater than or equal to this value will be returned.  
    /// </summary>
    public long	m_zlowlim;    
    /// <summary>
    /// High X Subunit limit. Only geometry with X subunits less than or equal to this value will be returned.  
    /// </summary>
    public long	m_xhighlim;    
    /// <summary>
    /// High Y Subunit limit. Only geometry with Y subunits less than or equal to this value will be returned.  
    /// </summary>
    public long	m_yhighlim;      
    /// <summary>
    /// High Z Subunit limit. Only geometry with Z subunits less than or equal to this value will be returned.  
    /// </summary> 
    public long	m_zhighlim;    
     /// <summary>
     /// Structure constructor.
     /// </summary>
     /// <param name="xLow">Low X Subunit limit.</param>
     /// <param name="yLow">Low Y Subunit limit.</param>
     /// <param name="zLow">Low Z Subunit limit.</param>
     /// <param name="xHigh">High X Subunit limit.</param>
     /// <param name="yHigh">High Y Subunit limit.</param>
     /// <param name="zHigh">High Z Subunit limit.</param> 
    public ScanRange (long xLow, long yLow, long zLow, long xHigh, long yHigh, long zHigh)
        {
        // Values are stored as given; the code does not check that each low limit is no greater
        // than its high limit.
        this.m_xlowlim = xLow;
        this.m_ylowlim = yLow;
        this.m_zlowlim = zLow;
        this.m_xhighlim = xHigh;
        this.m_yhighlim = yHigh;
        this.m_zhighlim = zHigh; 
        }
    }

/*=================================================================================**//**
*    Defines an object that represents a scan criteria.
+===============+===============+===============+===============+===============+======*/
public partial class ScanCriteria : IDisposable
    {
    private unsafe Bentley.DgnPlatform.ScanCriteria* m_native;
    private unsafe ReleaseMarshaller* m_marshaller;

    /// <summary>
    /// Keeps the managed model ref reachable for as long as this criteria holds its native pointer,
    /// and lets GetModelRef return it.
    /// </summary>
    DgnModelRef m_modelRef;

    /// <summary>
    /// Creates an instance of ScanCriteria.
    /// </summary>
    public unsafe ScanCriteria()
        {
        // Creates a new native criteria object that this wrapper owns.
        m_native = ScanCriteriaApiFuncs.Scr_ctor();
        m_marshaller = ReleaseMarshaller.GetStatic();
        }

    /// <summary>
    /// Takes ownership of a native criteria object created elsewhere.
    /// </summary>
    internal unsafe ScanCriteria(Bentley.DgnPlatform.ScanCriteria* peer)
        {
        this.m_native = peer;
        m_marshaller = ReleaseMarshaller.GetStatic();
        }

    /// <summary>
    /// Sets the DgnModelRef whose geometry is to be scanned.
    /// </summary>
    /// <param name="modelRef"></param>
    /// <returns>Returns SUCCESS if the DgnModelRef was successfully set; Otherwise, returns an error code.</returns>
    public unsafe StatusInt SetModelRef (DgnModelRef modelRef)
        {
        // The reference is stored before the native call, so GetModelRef returns it even if the
        // native set fails.
        m_modelRef = modelRef;
        // True allows null, which is passed to native as a null model ref.
        var result = ScanCriteriaApiFuncs.Scr_SetModelRef (m_native, DgnModelRef.GetNativeDgnModelRefP (modelRef, true));
        GC.KeepAlive (modelRef);
        return result;
        }

    /// <summary>
    /// Gets the DgnModelRef whose geometry is to be scanned.
    /// </summary>
    /// <returns>DgnModelRef whose geometry is to be scanned</returns>
    public DgnModelRef GetModelRef()
        {
        // Returns the last value passed to SetModelRef, whatever status that call returned.
        return m_modelRef;
        }

    /// <summary>
    /// Sets the DgnModelSections whose geometry is to be scanned.
    /// </summary>
    /// <param name="section"></param>
    public unsafe void SetModelSections (DgnModelSections section)
        {
        ScanCriteriaApiFuncs.Scr_SetModelSections (m_native, section);
        }

    /// <summary>
    /// Sets a mask for element properties that will be tested during scanning.
    /// </summary>
    /// <param name="propertiesValue">Element properties value. Only values set in the mask parameter will be considered. </param>
    /// <param name="propertiesMask">Element properties mask.  Only elements that contain these property bits will be returned.</param>
    public unsafe void SetPropertiesTest (UInt16 propertiesValue, UInt16 propertiesMask)
        {
        ScanCriteriaApiFuncs.Scr_SetPropertiesTest (m_native, propertiesValue, propertiesMask);
        }

    /// <summary>
    /// Sets a mask for element types that will be tested during scanning.
    /// </summary>
    /// <param name="elementTypeMask">Element types mask. Only geometry which contains bits which are set in this bit mask will be returned.</param>
    public unsafe void SetElementTypeTest (BitMask elementTypeMask)
        {
        // A null mask sends a null pointer and zero length to native.
        if (null == elementTypeMask)
            ScanCriteriaApiFuncs.Scr_SetElementTypeTest (m_native, null, 0);
        else
            {
            Bentley.BitMask* pNative = elementTypeMask.GetNativeP();    
            // Capacity is rounded up to whole 16-bit units, e.g. 17 bits gives (17+15)>>4 = 2. The
            // + binds tighter than >>, and the int cast applies to the capacity before the
            // addition.
            ScanCriteriaApiFuncs.Scr_SetElementTypeTest (m_native, (void*) BitMask.GetBits (pNative), (int) BitMask.Bmk_getCapacity (pNative) + 15 >> 4);
            }

        // Keeps the mask alive while native code reads its bits.
        GC.KeepAlive (elementTypeMask);
        }

    /// <summary>
    /// Sets a mask for element class types that will be tested during scanning
    /// </summary>
    /// <param name="classMask">Geometry class mask. Only geometry which contains bits which are set in this value will be returned.</param>
    public unsafe void SetClassTest (int classMask)
        {
        ScanCriteriaApiFuncs.Scr_SetClassTest (m_native, classMask);
        }

    /// <summary>
    /// The method sets a flag to scan only the elements/geometry which are currently
	/// being drawn (ignoring visibility).
    /// </summary>
    public unsafe void SetDrawnElements ()
        {
        // Only a flag is set here; the drawn state is applied when the scan runs.
        ScanCriteriaApiFuncs.Scr_SetDrawnElements (m_native);
        }

    /// <summary>
    /// Sets priority values that will be tested during scanning.
    /// </summary>
    /// <param name="minPriority">Minimum priority value.  Geometry with a lower priority value will be excluded.</param>
    /// <param name="maxPriority">Maximum priority value.  Geometry with a higher priority value will be excluded.</param>
    public unsafe void SetPriorityTest (UInt32 minPriority, UInt32 maxPriority)
        {
        // Both bounds are inclusive, as the parameter docs describe.
        ScanCriteriaApiFuncs.Scr_SetPriorityTest (m_native, minPriority, maxPriority);
        }

    /// <summary>
    /// Dispose the instance value
    /// </summary>
    /// <param name="isDisposing"></param>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool isDisposing)
        {
        // The finalizer passes false, so managed members must not be touched on that path.
        if (isDisposing)
            DisposeInternals();
        else
            FinalizeInternals();
        }

    /// <summary>
    /// Dispose by Object by releasing unmanaged resources
    /// </summary>
    public void Dispose()
        {
        Dispose (true);
        // Native state is already freed, so finalization is not needed.
        GC.SuppressFinalize (this);
        }
    }
}
