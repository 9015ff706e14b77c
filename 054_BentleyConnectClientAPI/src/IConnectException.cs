using System;
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API
{
    /// <summary>
    /// Public Access API version of the exception.
    /// </summary>
    [ComVisible(true), Guid("BC6F2444-5494-40AD-ACC4-3AB4EEE8B1B5"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IConnectException
    {
        /// <summary>
        /// This is a dual interface, so script callers bind by DispId 1. The DispId must stay
        /// stable even if the method is renamed.
        /// </summary>
        [DispId(1)]
        int GetErrorCode();
    }
}
