/*
 * Holds a ProjectShare folder's metadata as plain auto-properties with no logic or checks; Size
 * and timestamps stay strings.
 */
using System;
using Bentley.Connect.Cloud.Interface;

namespace Bentley.Connect.Client.CloudLib.Model
{
    public class ProjectShareFolderInfo : IProjectShareFolderInfo
    {
        public String InstanceId { get; set; }
        public String FolderName { get; set; }
        public String CreatedBy { get; set; }
        public String Path { get; set; }
        public String ContentType { get; set; }
        public String CreatedTimeStamp { get; set; }
        public String ModifiedBy { get; set; }
        public String ModifiedTimeStamp { get; set; }
        public Boolean RootFolder { get; set; }
        public String Size { get; set; }
        public String Description { get; set; }
        /// <summary>
        /// Kept as a string, while RootFolder is a Boolean, so a value here is not checked or
        /// converted.
        /// </summary>
        public String IsAutomatedPublishingFolder { get; set; }
        public String ParentRelationshipId { get; set; }
        public String Name { get; set; }
        public int Deleted { get; set; }
    }
}
