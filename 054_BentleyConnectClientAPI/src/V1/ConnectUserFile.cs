using System.Runtime.InteropServices;
using Bentley.Connect.Client.API.V1.Interface;

namespace Bentley.Connect.Client.API.V1
{
    /// <summary>
    /// COM creates this class through the ProgId and Guid, so changing either breaks clients that
    /// are already registered. With no class interface, callers only see the members of
    /// IConnectUserFile.
    /// </summary>
    [ComVisible(true), Guid("62125EFF-5532-4366-A282-93C317AC0839"), ClassInterface(ClassInterfaceType.None), ProgId("API.V1.ConnectUserFile")]
    public class ConnectUserFile : IConnectUserFile
    {
        /// <summary>
        /// A unique identifier for the file
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The file name
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The date of the last modification
        /// </summary>
        public string DateModified { get; set; }

        /// <summary>
        /// The size of the file (in bytes)
        /// </summary>
        public long Size { get; set; }
    }
}
