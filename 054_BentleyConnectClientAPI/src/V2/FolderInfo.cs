using System;
using System.Runtime.InteropServices;
using Bentley.Connect.Client.API.V2.Interface;

namespace Bentley.Connect.Client.API.V2
{
    /// <summary>
    /// Provides the information for a folder on the ASWC cloud hosting site.
    /// </summary>
    [ComVisible(true)]
    [Guid("BA6AC13C-786E-4970-8AB7-CECDC7AEAAC9")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("API.V2.FolderInfo")]
    public class FolderInfo : Bentley.Connect.Client.API.V2.Interface.IFolderInfo
    {
       
        /// <summary>
        /// Folder Instance Id
        /// </summary>
        public string InstanceId { get; set; }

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

        public string ParentRelationshipId { get; set; }

        /// <summary>
        /// Folder Name 
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Folder Deleted Status 0-Active, 1-Deleted
        /// </summary>
        public int Deleted { get; set; }
    }
}
