/*
 * COM-exposed logger contract with one message method per severity, from Trace up to Error.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API
{
    /// <summary>
    /// Wrapper for the internal logger implementation
    /// </summary>
    [ComVisible(true), Guid("894CA47A-74D8-44CB-9D3F-0893365AA0E9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICCLogger
    {
        /// <summary>
        /// The interface is IUnknown-only, so callers bind by vtable slot in declaration order, and
        /// reordering these methods breaks existing COM clients.
        /// </summary>
        void Trace(string message);
        void Debug(string message);
        void Info(string message);
        void Warn(string message);
        void Error(string message);
    }
}
