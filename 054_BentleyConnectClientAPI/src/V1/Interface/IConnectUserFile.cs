using System;
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API.V1.Interface
{
    /// <summary>
    /// A read-only COM view of ConnectUserFile. DispIds 1 to 4 are the late-bound contract.
    /// </summary>
    [ComVisible(true), Guid("AB6DA050-6B70-4972-85E7-B5865C3B4324"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IConnectUserFile
    {
        /// <summary>
        /// A unique identifier for the file
        /// </summary>
        [DispId(1)]
        String Id { get; }

        /// <summary>
        /// The file name
        /// </summary>
        [DispId(2)]
        String FileName { get; }

        /// <summary>
        /// The date of the last modification
        /// </summary>
        [DispId(3)]
        String DateModified { get; }

        /// <summary>
        /// The size of the file (in bytes)
        /// </summary>
        [DispId(4)]
        Int64 Size { get; }
    }
}
