/*
 * Wraps a native reference-counted interpolation curve and covers conversion and lifetime. The
 * constructors accept either the reference-counted holder or a plain native pointer, which is
 * first mapped to its holder, and pass it to RegisterNativePointer. GetNativeMSInterpolationCurveP
 * and DereferenceToNative turn a wrapper back into the inner pointer, and they return null for a
 * null wrapper when allowNull is true. Explicit Dispose runs DisposeExposure; the finalizer path
 * releases the native reference through m_marshaller.
 */
namespace Bentley.GeometryNET
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;

    public partial class MSInterpolationCurve : System.IDisposable
    {
        unsafe internal Bentley.RefCountedMSInterpolationCurve* m_native;
        unsafe internal MSInterpolationCurve (Bentley.RefCountedMSInterpolationCurve * nativeRef)
            {
            RegisterNativePointer (nativeRef);
            }
        unsafe internal MSInterpolationCurve (Bentley.MSInterpolationCurve* nativePtr)
            {
            // Looks up the reference-counted holder for the plain pointer through Native before
            // registering it.
            RegisterNativePointer(Native.GetRefCountedMSInterpolationCurvePFromMSInterpolationCurveP(nativePtr));
            }
        unsafe Bentley.ReleaseMarshaller* m_marshaller;
        unsafe void ManagedRelease()
            {
            // With a null m_native nothing is released; otherwise the marshaller and holder go to
            // Native.ReleaseManagedMarshaller.
            if (null != m_native)
                Native.ReleaseManagedMarshaller(m_marshaller, (Bentley.IRefCounted*)m_native);
            }
        internal static unsafe Bentley.MSInterpolationCurve* GetNativeMSInterpolationCurveP(MSInterpolationCurve managed, [MarshalAs (UnmanagedType.U1)] bool allowNull)
            {
            if ((null == managed) && allowNull)
            return (Bentley.MSInterpolationCurve*)0;
            Bentley.RefCountedMSInterpolationCurve* nativeRef = managed.m_native;
            return (Bentley.MSInterpolationCurve*)((nativeRef != null) ? nativeRef->GetCountedPointer() : null);
            }
        public static unsafe System.IntPtr DereferenceToNative(MSInterpolationCurve source, [MarshalAs (UnmanagedType.U1)] bool allowNull)
            {
            if ((null == source) && allowNull)
            return new System.IntPtr ((void*)0);
            Bentley.RefCountedMSInterpolationCurve* nativeRef = source.m_native;
            Bentley.MSInterpolationCurve * native_source = (Bentley.MSInterpolationCurve*)((nativeRef != null) ? nativeRef->GetCountedPointer() : null);
            return new System.IntPtr ((void*)native_source);
            }
        public static unsafe MSInterpolationCurve CreateFromNative(System.IntPtr nativeBits)
            {
            // A zero IntPtr returns null; other values are treated as a reference-counted holder.
            Bentley.RefCountedMSInterpolationCurve* native_nativeBits = (Bentley.RefCountedMSInterpolationCurve*)(void*)(nativeBits);
            if ((System.IntPtr)0 == nativeBits)
            return null;
            return new MSInterpolationCurve (native_nativeBits);
            }
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            if (disposing == true)
                {
                    // Dispose exposure.
                DisposeExposure();
                }
            else
                {
                ManagedRelease();
                }
            }
        ~MSInterpolationCurve()
            {
            Dispose (false);
            }
        public void Dispose()
            {
            Dispose (true);
            // Suppressing finalization keeps ManagedRelease from also running later for an
            // explicitly disposed wrapper.
            GC.SuppressFinalize (this);
            }
    }
}
