using System;
using System.Runtime.InteropServices;
using Bentley.Connect.Client.API.V1.Interface;

namespace Bentley.Connect.Client.API.V1
{
    /// <summary>
    /// Provides the information for a folder on the ASWC cloud hosting site.
    /// </summary>
    [ComVisible(true),
    Guid("B5AE7BC5-C24A-4E56-9A0E-EF12B1824BD2"),
    ClassInterface(ClassInterfaceType.None),
    ProgId("API.V1.FolderInfo")]
    public class FolderInfo : Bentley.Connect.Client.API.V1.Interface.IFolderInfo
    {
       
        /// <summary>
        /// Folder Instance Id
        /// </summary>
        public Guid InstanceId { get; set; }

        /// <summary>
        /// Folder Name
        /// </summary>

        public string FolderName { get; set; }

        /// <summary>
        /// Folder Created By
        /// </summary>

        public string CreatedBy { get; set; }

        /// <summary>
        /// Folder Content Type
        /// </summary>

        public string ContentType { get; set; }

        /// <summary>
        /// Folder Path
        /// </summary>

        public string Path { get; set; }

        /// <summary>
        /// Folder Created Timestamp
        /// </summary>

        public string CreatedTimeStamp { get; set; }

        /// <summary>
        /// Folder Modified By
        /// </summary>

        public string ModifiedBy { get; set; }

        /// <summary>
        /// Folder Modified Timestamp
        /// </summary>

        public string ModifiedTimeStamp { get; set; }

        /// <summary>
        /// Folder is a Root Folder 
        /// </summary>

        public bool RootFolder { get; set; }

        /// <summary>
        /// Folder size
        /// </summary>

        public string Size { get; set; }

        /// <summary>
        /// Folder Description
        /// </summary>

        public string Description { get; set; }

        /// <summary>
        /// Folder Automatic Publishing Flag
        /// </summary>

        public string IsAutomatedPublishingFolder { get; set; }


        /// <summary>
        /// Folder ParentRelationshipGuid
        /// </summary>

        public Guid ParentRelationshipGuid { get; set; }
    }
}
