/*
 * Holds a ProjectShare file's metadata as plain auto-properties with no logic or checks.
 * Timestamps and Size are kept as strings and are not parsed here.
 */
using System;
using System.Collections.Generic;
using Bentley.Connect.Cloud.Interface;

namespace Bentley.Connect.Client.CloudLib.Model
{
    public class ProjectShareFileInfo : IProjectShareFileInfo
    {
        public String InstanceId { get; set; }
        public String CreatedBy { get; set; }
        public String Path { get; set; }
        public String ContentType { get; set; }
        public String CreatedTimeStamp { get; set; }
        public String ModifiedBy { get; set; }
        public String ModifiedTimeStamp { get; set; }
        public String Size { get; set; }
        public String Description { get; set; }
        /// <summary>
        /// Defaults to null until assigned, so readers must allow for a missing list as well as an
        /// empty one.
        /// </summary>
        public List<ICustomProperty> CustomProperties { get; set; }
        public String AccessUrl { get; set; }
        public String Alias { get; set; }
        public String ContainerName { get; set; }
        public Boolean FileExists { get; set; }
        public String FileName { get; set; }
        public String Name { get; set; }
        public Boolean RootFile { get; set; }
        public String ParentRelationshipId { get; set; }
        /// <summary>
        /// Deleted is an int, unlike Locked, which is a Boolean.
        /// </summary>
        public int Deleted { get; set; }
        public Boolean Locked { get; set; }

    }
}
