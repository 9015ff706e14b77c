/*
 * Declares static entry points that are bound to native code and called from unsafe managed code.
 * Every extern here carries MethodImplOptions.Unmanaged and PreserveSig, so a call goes straight
 * to the native function and its return value comes back exactly as declared, with no conversion
 * into exceptions. SuppressUnmanagedCodeSecurity skips the code-access security stack walk that
 * would otherwise run on each call. Most of these methods take and return raw pointers to native
 * structures, so callers have to keep the memory behind each pointer valid and fixed for the
 * duration of the call. Only three methods have managed bodies: two are empty, and one reads a
 * single byte from a structure.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using Bentley.Ustn.Element;
using Bentley.Ustn;
using Bentley.Memory;

/// <summary>
/// Internal, so only this assembly can call these methods; the unsafe modifier lets the class
/// declare pointer parameters, and every caller must also be compiled with unsafe code enabled.
/// </summary>
internal unsafe class Module
{
    /// <summary>
    /// Declared with three parameters: two untyped pointers and a 32-bit unsigned value. Because
    /// PreserveSig is set, the int comes back as the native function returns it, and the caller has
    /// to interpret it.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int _DllMainCRTStartup(void* p0, uint p1, void* p2);

    /// <summary>
    /// The Win32 Sleep function, which suspends the calling native thread for p0 milliseconds. A
    /// value of 0 only gives up the rest of the current time slice.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint p0);

    /// <summary>
    /// The Win32 InterlockedExchange function, which atomically stores p1 into *p0 and returns the
    /// value that was there before. p0 must point at a 32-bit aligned int that cannot move during
    /// the call, for example a fixed field or native memory.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern int InterlockedExchange(int* p0, int p1);

    /// <summary>
    /// The Win32 GetCurrentThreadId function, which returns the operating-system thread ID. This is
    /// a different number from the managed thread ID, so the two cannot be compared.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint GetCurrentThreadId();

    /// <summary>
    /// SpecialName marks this method, and the others that carry it, as having a special meaning to
    /// tools. It does not change how the call is dispatched, which still goes directly to native
    /// code.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName]
    [SuppressUnmanagedCodeSecurity]
    public static extern HandlerId* em(HandlerId* p0, ushort p1, ushort p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName]
    [SuppressUnmanagedCodeSecurity]
    public static extern XAttributeHandlerId* en(XAttributeHandlerId* p0, ushort p1, ushort p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName]
    [SuppressUnmanagedCodeSecurity]
    public static extern DgnFileLicenseDef* eo(DgnFileLicenseDef* p0, DgnFileLicenseDef* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName]
    [SuppressUnmanagedCodeSecurity]
    public static extern IXAttributeHandler* ep(IXAttributeHandler* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern msElementDescr* eq(ElemHandle* p0, ElemDescrPool** p1);

    /// <summary>
    /// Returns void, so it reports no status. Its outputs can only travel through the pointer
    /// parameters, so the caller must pass valid, writable storage for each DgnModelRef** and int*
    /// argument.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void mdlCopyContext_getModelRefInfo(DgnModelRef** p0, DgnModelRef** p1, int* p2, int* p3, copyContext* p4, ElemHandle* p5);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern uint er(XAttributeHandle* p0);

    /// <summary>
    /// Returns a raw pointer to 16-bit code units and builds no managed string. Turning the result
    /// into a System.String, and deciding how long the pointed-to data stays valid, is left to the
    /// caller.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern ushort* dgnFileObj_wGetName(Bentley.DgnFile* p0);

    /// <summary>
    /// Its return type, Bentley.DgnFile*, is the parameter type of dgnFileObj_wGetName, so the two
    /// can be chained: first get the file pointer from a model reference, then get the name from
    /// that file pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern Bentley.DgnFile* mdlModelRef_getDgnFile(DgnModelRef* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.t* es(std.t* p0, std.t* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.u* et(std.u* p0, std.u* p1);

    /// <summary>
    /// MarshalAs(UnmanagedType.U1) reads the native result as a single byte, where 0 becomes false
    /// and any other value becomes true. Without it, bool would be marshalled as a 4-byte value and
    /// could pick up unrelated bytes. The same attribute appears on every other bool-returning
    /// extern here.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool eu(std.q.sentry* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ev(std.r.sentry* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ew(std.r._Sentry_base* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool ex(std.s.sentry* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ey(std.s._Sentry_base* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint ez(std.aj* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.q._Sentry_base* fa(std.q._Sentry_base* p0, std.q* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void fb(std.q._Sentry_base* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.r._Sentry_base* fc(std.r._Sentry_base* p0, std.r* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.s._Sentry_base* fd(std.s._Sentry_base* p0, std.s* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort* fe(std.aj* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe Bentley.Memory.al* ff(Bentley.Memory.al* p0, Bentley.Memory.al* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort* gr(std.aj* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void fg(Bentley.Memory.al* p0, ushort* p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void fh(std.w* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.w* fi(std.af* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void fj(std.w* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe ushort* fk(Bentley.Memory.al* p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint fl(Bentley.Memory.al* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.o* fm(std.locale* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.p* fn(std.locale* p0);

    /// <summary>
    /// This is the first of five overloads of fo that differ only in whether the second or third
    /// argument is a std.m*, an sbyte* or a single sbyte. C# overload resolution picks the overload
    /// from the static argument types, so passing an sbyte value rather than a pointer binds a
    /// different native entry point.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.m* fo(std.m* p0, std.m* p1, std.m* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.m* fo(std.m* p0, sbyte* p1, std.m* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.m* fo(std.m* p0, sbyte p1, std.m* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.m* fo(std.m* p0, std.m* p1, sbyte* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.m* fo(std.m* p0, std.m* p1, sbyte p2);

    /// <summary>
    /// The overloads of fp follow the same pattern as fo but use 16-bit ushort and ushort*
    /// arguments instead of 8-bit sbyte ones. A plain ushort value and a ushort pointer therefore
    /// select different overloads.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.ac* fp(std.ac* p0, std.ac* p1, std.ac* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.ac* fp(std.ac* p0, ushort* p1, std.ac* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.ac* fp(std.ac* p0, ushort p1, std.ac* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.ac* fp(std.ac* p0, std.ac* p1, ushort* p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.ac* fp(std.ac* p0, std.ac* p1, ushort p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void fq(std.r.sentry* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void fr(std.s.sentry* p0);

    /// <summary>
    /// The @ prefix lets the C# keyword new be used as a method name. The size is a uint, so a
    /// single request is limited to 32 bits, and the result is an untyped pointer that callers must
    /// cast.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint p0);

    /// <summary>
    /// delete is not a C# keyword, so it needs no @ prefix. The method returns void, so it cannot
    /// report a failure.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* p0);

    /// <summary>
    /// Takes no arguments and returns an IMstnApp*, which is the parameter type of fs.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe IMstnApp* mdlSystem_getMstnApplication();

    /// <summary>
    /// The IMstnApp* argument can come from mdlSystem_getMstnApplication; the result is a raw
    /// native pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe Bentley.Ustn.Element.IXAttributeHandlerManager* fs(Bentley.Ustn.IMstnApp* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.q.sentry* ft(std.q.sentry* p0, std.q* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void fu(std.q.sentry* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.r.sentry* fv(std.r.sentry* p0, std.r* p1, bool p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.s.sentry* fw(std.s.sentry* p0, std.s* p1, bool p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void fx(std.aj* p0, uint p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void fy(std.aj* p0, bool p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.ak* fz(std.ak* p0, Bentley.Memory.al* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.d* ga(std.d* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.d* gb(std.af* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool gc(std.ios_base* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void gd(std.d* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool ge();

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.aj* gf(std.aj* p0, uint p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint gg(std.aj* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void gh(std.aj* p0, uint p1, uint p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.s* gi(std.s* p0, std.m* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.s* gj(std.s* p0, std.m* p1, sbyte p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.d* gk(std.d* p0, std.m* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.r* gl(std.r* p0, std.ac* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.r* gm(std.r* p0, std.ac* p1, ushort p2);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.q* gn(std.q* p0, std.ac* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool go(std.aj* p0, uint p1, bool p2);

    /// <summary>
    /// This two-argument gj is a separate overload from the three-argument one that also takes an
    /// sbyte. Which one is called depends only on how many arguments are passed.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.s* gj(std.s* p0, std.m* p1);

    /// <summary>
    /// Likewise, this gm has no trailing ushort, which sets it apart from the three-argument gm
    /// declared earlier.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.r* gm(std.r* p0, std.ac* p1);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.aj* gp(std.aj* p0, std.aj* p1, uint p2, uint p3);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SpecialName]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.aj* gq(std.aj* p0, std.aj* p1);

    public static void bentleyForwardStructDefintions()
    {
    }

    public static unsafe void ee(Bentley.DesignLinksHandler.DesignLinksXAttributeHandler* @as, XAttributeHandlerId xaHandler, System.Int32 xaId, ElemHandle* wfVersion, ElemHandle* sfVersion, ElemHandle* baseVersion, System.Int32 mid, Bentley.DgnHistory.WorkfileUpdater* wfup)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe System.Boolean ej(std.d.sentry* @as)
    {
        // The cast to a byte pointer makes the index count in single bytes, so [4] is the fifth
        // byte no matter how std.d.sentry's fields are laid out in the managed declaration.
        return ((System.Byte*)@as)[4] != ((System.Byte)0);
    }
}
