using System;
using System.Runtime.InteropServices;
using Bentley.Connect.Client.API.V1.Interface;

namespace Bentley.Connect.Client.API.V1
{
    /// <summary>
    /// Provides the information for a document on the ASWC cloud hosting site.
    /// </summary>
    [ComVisible(true),
    Guid("C4BD6C5E-3F22-4C06-9A0D-F461D9C55E88"),
    ClassInterface(ClassInterfaceType.None),
    ProgId("API.V1.FileInfo")]
    public class FileInfo : Bentley.Connect.Client.API.V1.Interface.IFileInfo
    {

        /// <summary>
        /// Document Instance Id
        /// </summary>
        public Guid InstanceId { get; set; }

        /// <summary>
        /// Document Name
        /// </summary>

        public string FileName { get; set; }

        /// <summary>
        /// Document Created By
        /// </summary>

        public string CreatedBy { get; set; }

        /// <summary>
        /// Document File Path
        /// </summary>

        public string Path { get; set; }

        /// <summary>
        /// Document Content Type
        /// </summary>

        public string ContentType { get; set; }

        /// <summary>
        /// Document Created Timestamp
        /// </summary>

        public string CreatedTimeStamp { get; set; }

        /// <summary>
        /// Document Modified By
        /// </summary>
        public string ModifiedBy { get; set; }

         /// <summary>
        /// Document Modified Timestamp
        /// </summary>

        public string ModifiedTimeStamp { get; set; }

        /// <summary>
        /// Document is a Root File 
        /// </summary>

        public bool RootFile { get; set; }

        /// <summary>
        /// Document size
        /// </summary>

        public string Size { get; set; }

        /// <summary>
        /// Document Description
        /// </summary>

        public string Description { get; set; }

        /// <summary>
        /// Docment Access URL
        /// </summary>

        public string AccessUrl { get; set; }

        /// <summary>
        /// Docment Alias
        /// </summary>

        public string Alias { get; set; }

        /// <summary>
        /// Docment Container Name
        /// </summary>

        public string ContainerName { get; set; }

        /// <summary>
        /// Docment Exists Flag
        /// </summary>

        public bool FileExists { get; set; }

        /// <summary>
        /// Docment Parent Relationship Guid
        /// </summary>

        public Guid ParentRelationshipGuid { get; set; }
    }

}
