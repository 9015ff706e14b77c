/*
 * Provides module support for the Reporting assembly. ModuleUninitializer is a lock-guarded stack
 * of EventHandler callbacks that runs when the application domain unloads or the process exits.
 * ModuleLoadException and its handler-exception subclass carry a failed module load together with
 * a second exception raised while handling it. The many value types marked NativeCppClass each
 * have a fixed byte size and no accessible contents. When the type is first used, the single
 * _ModuleUninitializer subscribes itself to both shutdown events; callers add handlers with
 * AddHandler, and at shutdown SingletonDomainUnload invokes them newest first under the same lock.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security.Policy;
using System.Threading;

namespace Reporting
{
    /// <summary>
    /// Derives from the non-generic Stack, so handlers are stored as objects and enumerated
    /// starting from the most recently pushed.
    /// </summary>
    internal class ModuleUninitializer : Stack
    {
        /// <summary>
        /// One lock object is shared by AddHandler and SingletonDomainUnload, so a handler cannot
        /// be pushed while the stack is being walked.
        /// </summary>
        private static Object @lock = new Object();
        /// <summary>
        /// Creating this instance runs the private constructor, which subscribes to the shutdown
        /// events. It is the only instance the code here creates.
        /// </summary>
        internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        [System.Security.SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            // Monitor.Enter with a ref flag sets lockTaken only when the lock is acquired, so the
            // finally block never exits a lock it does not hold.
            bool lockTaken = false;
            // Marks the following try block as a constrained execution region, so the runtime
            // prepares the finally block in advance and the unlock is ready to run.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                // Prepares the handler's method now, so it can be called later from the
                // constrained shutdown path without being prepared at that moment.
                RuntimeHelpers.PrepareDelegate(handler);
                // Pushing means handlers run in reverse order: if A is added and then B, shutdown
                // calls B first and then A.
                this.Push(handler);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(@lock);
            }
        }

        /// <summary>
        /// An explicit static constructor, even an empty one, stops the type from being marked
        /// beforefieldinit. The static fields are then initialized on first use of the type, not at
        /// a time the runtime chooses.
        /// </summary>
        [System.Security.SecurityCritical]
        static ModuleUninitializer()
        {
        }

        [System.Security.SecuritySafeCritical]
        private ModuleUninitializer()
        {
            // One delegate serves both events, so either DomainUnload or ProcessExit runs the
            // whole stack.
            EventHandler handler = new EventHandler(this.SingletonDomainUnload);
            System.AppDomain.CurrentDomain.DomainUnload += handler;
            System.AppDomain.CurrentDomain.ProcessExit += handler;
        }

        /// <summary>
        /// PrePrepareMethod asks for this method to be prepared ahead of time, so it is ready when
        /// invoked during shutdown.
        /// </summary>
        [System.Security.SecurityCritical]
        [PrePrepareMethod]
        private void SingletonDomainUnload(Object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                // The lock is held for the whole walk, so an AddHandler call from another thread
                // waits until every handler has run.
                Monitor.Enter(@lock, ref lockTaken);
                // Each handler receives the event's own sender and arguments. An exception from
                // one handler skips the rest and propagates once the finally block has released
                // the lock.
                foreach (EventHandler handler in this)
                    handler(source, arguments);
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(@lock);
            }
        }
    }
}

namespace Reporting
{
    /// <summary>
    /// Represents an exception that occurs when a module fails to load.
    /// </summary>
    [Serializable()]
    internal class ModuleLoadException : Exception
    {
        /// <summary>
        /// Identifies a nested exception.
        /// </summary>
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        /// <summary>
        /// Prevents default creation of the object from serialized data.
        /// </summary>
        /// <param name="info">Object that contains serialized information about the ModuleLoadException.</param>
        /// <param name="context">Object that contains contextual information about the serialization stream.</param>
        protected ModuleLoadException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Initializes a new instance of the ModuleLoadException class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">Error message that explains the reason for the exception.</param>
        /// <param name="innerException">Exception that is the cause of the current exception.</param>
        public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Initializes a new instance of the ModuleLoadException class with a specified error message.
        /// </summary>
        /// <param name="message">Error message that explains the reason for the exception.</param>
        public ModuleLoadException(string message) : base(message) { }
    }
}

namespace Reporting
{
    /// <summary>
    /// Adds a second exception, the one raised while a module load failure was being handled, on
    /// top of the base class's inner exception, and keeps it through serialization.
    /// </summary>
    [Serializable()]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        /// <summary>
        /// ToString fills the placeholders: {0} with the exception type, {1} with the message, {2}
        /// with the inner exception text and {3} with the nested exception text, each between start
        /// and end markers.
        /// </summary>
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

        /// <summary>
        /// Backing field of NestedException. It may be null, which ToString prints as an empty
        /// section.
        /// </summary>
        private System.Exception nested;

        /// <summary>
        /// Prevents default creation of the object from serialized data.
        /// </summary>
        /// <param name="info">Object that contains serialized information about the ModuleLoadExceptionHandlerException.</param>
        /// <param name="context">Object that contains contextual information about the serialization stream.</param>
        protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // The key "NestedException" must match the one written in GetObjectData, or reading
            // this value fails during deserialization.
            this.NestedException = (System.Exception)info.GetValue("NestedException", typeof(System.Exception));
        }

        /// <summary>
        /// Initializes a new instance of the ModuleLoadExceptionHandlerException class with a specified error message and a reference to the inner exception that is the cause of the parent exception (a ModuleLoadException) and a reference to the exception that represents the primary exception.
        /// </summary>
        /// <param name="message">Error message that explains the reason for the exception.</param>
        /// <param name="innerException">Exception that is the cause of the current exception. If innerException is not a null reference (Nothing in Visual Basic), the current exception is raised in a catch block that handles the inner exception.</param>
        /// <param name="nestedException">Nested exception that caused the current exception.</param>
        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
        {
            // The nested exception is stored apart from innerException, which the base class keeps
            // as InnerException.
            this.NestedException = nestedException;
        }

        /// <summary>
        /// Gets or sets the nested exception.
        /// </summary>
        public System.Exception NestedException
        {
            get { return this.nested; }
            set { this.nested = value; }
        }

        /// <summary>
        /// Returns the fully qualified name of this exception with its primary and nested exceptions.
        /// </summary>
        /// <returns>Fully qualified name of the exception.</returns>
        public override string ToString()
        {
            // Unlike the base ToString, this output has no stack trace of its own. It shows only
            // the type, the message and the full text of the inner and nested exceptions.
            string innerException;
            if (this.InnerException != null)
                innerException = this.InnerException.ToString();
            else
                innerException = string.Empty;

            string nestedException;
            if (this.NestedException != null)
                nestedException = this.NestedException.ToString();
            else
                nestedException = string.Empty;

            // Example: message "load failed" with no inner exception and a nested one gives a
            // header line with the type and "load failed", an empty primary section, then the
            // nested exception's own ToString inside the nested markers.
            return string.Format(formatString, this.GetType(), (this.Message != null) ? this.Message : string.Empty,
                (innerException != null) ? innerException : string.Empty,
                (nestedException != null) ? nestedException : string.Empty);
        }

        /// <summary>
        /// Retrieves serialization data.
        /// </summary>
        /// <param name="info">Object that contains serialized information about the ModuleLoadExceptionHandlerException.</param>
        /// <param name="context">Object that contains contextual information about the serialization stream.</param>
        [System.Security.SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data goes in first so the standard exception fields are written. The nested
            // exception is then added under the key the serialization constructor reads back.
            base.GetObjectData(info, context);
            info.AddValue("NestedException", this.NestedException, typeof(System.Exception));
        }
    }
}

/// <summary>
/// Each value type from here on has a single private field and no methods or properties, so managed
/// code cannot read its contents. StructLayout Size fixes the total byte size, here 4, whatever the
/// field is, and NativeCppClass marks the type as a native C++ type.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HICON__
{
    private int _dummy;
}

/// <summary>
/// UnsafeValueType marks the struct as holding an unmanaged buffer that can be overrun. Size = 16
/// reserves 16 bytes although the only declared field is a 4-byte int.
/// </summary>
[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _GUID
{
    private int _dummy;
}

/// <summary>
/// Has the same 16-byte layout as _GUID, but the two are distinct types and neither is assignable
/// to the other.
/// </summary>
[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct __s_GUID
{
    private int _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct OpaqueBlock12
{
    private int _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 20), NativeCppClass]
internal struct OpaqueBlock20
{
    private int _dummy;
}

/// <summary>
/// From here most structs declare one 8-byte long field, and the Size value, 112 here, supplies the
/// rest of the space.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 112)]
internal struct CArchive
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 105), UnsafeValueType]
internal struct OpaqueBlock105
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 30), UnsafeValueType, NativeCppClass]
internal struct OpaqueBlock30
{
    private long _dummy;
}

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 79)]
internal struct OpaqueBlock79
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 104), UnsafeValueType]
internal struct OpaqueBlock104
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 34), UnsafeValueType]
internal struct OpaqueBlock34
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 159), UnsafeValueType, NativeCppClass]
internal struct OpaqueBlock159
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 36), NativeCppClass, UnsafeValueType]
internal struct OpaqueBlock36
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 37), UnsafeValueType]
internal struct OpaqueBlock37
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 38), UnsafeValueType]
internal struct OpaqueBlock38
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 39), UnsafeValueType, NativeCppClass]
internal struct OpaqueBlock39
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40), UnsafeValueType]
internal struct OpaqueBlock40A
{
    private long _dummy;
}

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 43)]
internal struct OpaqueBlock43
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 44), NativeCppClass, UnsafeValueType]
internal struct OpaqueBlock44
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 45), UnsafeValueType, NativeCppClass]
internal struct OpaqueBlock45
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 46), NativeCppClass, UnsafeValueType]
internal struct OpaqueBlock46
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 49), UnsafeValueType, NativeCppClass]
internal struct OpaqueBlock49
{
    private long _dummy;
}

[UnsafeValueType, NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 50)]
internal struct OpaqueBlock50
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 51), UnsafeValueType, NativeCppClass]
internal struct OpaqueBlock51
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 53), NativeCppClass, UnsafeValueType]
internal struct OpaqueBlock53
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 59), NativeCppClass, UnsafeValueType]
internal struct OpaqueBlock59
{
    private long _dummy;
}

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 61)]
internal struct OpaqueBlock61
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 63), UnsafeValueType]
internal struct OpaqueBlock63
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 67), UnsafeValueType]
internal struct OpaqueBlock67
{
    private long _dummy;
}

[NativeCppClass, UnsafeValueType, StructLayout(LayoutKind.Sequential, Size = 69)]
internal struct OpaqueBlock69
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct OpaqueBlock40D
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass]
internal struct OpaqueBlock40E
{
    private long _dummy;
}

/// <summary>
/// Declared public, unlike most of its neighbours, so this type can be used outside the assembly.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass]
public struct OpaqueBlock40F
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass]
internal struct OpaqueBlock40I
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct OpaqueBlock40R
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass]
internal struct OpaqueBlock40B
{
    private long _dummy;
}

/// <summary>
/// Size 16 with one long field, so 8 bytes beyond the declared field are reserved.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
internal struct PostDllMain
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct CBitmap
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 16), NativeCppClass]
internal struct CDumpContext
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct CException
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct CGdiObject
{
    private long _dummy;
}

/// <summary>
/// Here Size = 8 equals the size of the single long field, so nothing extra is reserved.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct CObject
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CPlex
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _EXCEPTION_POINTERS
{
    private long _dummy;
}

/// <summary>
/// Here the only field is a 2-byte short while Size reserves 64 bytes.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 64), UnsafeValueType]
internal struct _IMAGE_DOS_HEADER
{
    private short _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct _RTL_CRITICAL_SECTION
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HWND__
{
    private int _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct IUnknown
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct ProfileInfo_t2
{
    private long _dummy;
}

/// <summary>
/// The largest reservation in this file: 528 bytes.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 528), UnsafeValueType]
internal struct LevelsInfo
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HBITMAP__
{
    private int _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HINSTANCE__
{
    private int _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ICLRRuntimeHost
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
internal struct ICorRuntimeHost
{
    private long _dummy;
}

/// <summary>
/// Contains a nested 24-byte CNode. Nesting keeps it apart from the CNode inside OpaqueBlock56B, so
/// the two share a name without clashing.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 56), NativeCppClass]
internal struct OpaqueBlock56A
{
    private long _dummy;

    [NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct CNode
    {
        private long _dummy;
    }
}

[StructLayout(LayoutKind.Sequential, Size = 56), NativeCppClass]
internal struct OpaqueBlock56C
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 56)]
internal struct OpaqueBlock56D
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 56)]
internal struct OpaqueBlock56B
{
    private long _dummy;

    /// <summary>
    /// A separate CNode, reachable as OpaqueBlock56B.CNode, with the same 24-byte size as the one
    /// in OpaqueBlock56A.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
    internal struct CNode
    {
        private long _dummy;
    }
}

/// <summary>
/// Another public 40-byte block. The many 40-byte structs here all have the same size, but each is
/// its own type, so none converts to another.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass]
public struct OpaqueBlock40K
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40)]
public struct OpaqueBlock40L
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass]
public struct OpaqueBlock40M
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40)]
public struct OpaqueBlock40P
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass]
public struct OpaqueBlock40Q
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct COleDispatchException
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 24), NativeCppClass]
internal struct COleVariant
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct CStringArray
{
    private long _dummy;
}

/// <summary>
/// Reserves 424 bytes with one long field; like the rest, it has nothing to read or set from
/// managed code.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 424)]
internal struct CVsflexgridn1
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 232)]
internal struct CWnd
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass]
public struct OpaqueBlock40S
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass]
internal struct OpaqueBlock40J
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct OpaqueBlock40O
{
    private long _dummy;
}

[StructLayout(LayoutKind.Sequential, Size = 40), NativeCppClass]
internal struct OpaqueBlock40N
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct OpaqueBlock40T
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct OpaqueBlock40G
{
    private long _dummy;
}

[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct OpaqueBlock40H
{
    private long _dummy;
}

/// <summary>
/// The last of the 40-byte blocks, with the same layout and attributes as the others and marked
/// internal.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct OpaqueBlock40C
{
    private long _dummy;
}
