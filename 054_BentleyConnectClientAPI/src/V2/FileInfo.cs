using System;
using System.Runtime.InteropServices;
using Bentley.Connect.Client.API.V2.Interface;

namespace Bentley.Connect.Client.API.V2
{
    /// <summary>
    /// Provides the information for a document on the ASWC cloud hosting site.
    /// </summary>
    [ComVisible(true)]
    [Guid("DD1714F8-52A8-4CCD-915B-4D7CD4145918")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("API.V2.FileInfo")]
    public class FileInfo : Bentley.Connect.Client.API.V2.Interface.IFileInfo
    {

        /// <summary>
        /// Document Instance Id
        /// </summary>
        public string InstanceId { get; set; }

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

        public string ParentRelationshipId { get; set; }

        /// <summary>
        /// File Name 
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Filled from the server's custom properties, including those flagged Deleted; the
        /// converter passes them through without filtering. It is an empty array, not null, when
        /// the server sent none.
        /// </summary>
        public CustomProperty[] CustomProperties { get; set; }

        /// <summary>
        /// Document Deleted Status 0-Active, 1-Deleted
        /// </summary>
        public int Deleted { get; set; }

        /// <summary>
        /// Document lock state
        /// </summary>
        public bool Locked { get; set; }
    }

}
