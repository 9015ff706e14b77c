/*
 * Property bags for share instances. ShareObject holds a list of ShareInstance,
 * ShareSingleInstance wraps one together with request options, and ShareChangedInstance pairs a
 * change string with the instance after the change. ShareInstance nests through
 * relationshipInstances to ShareRelationshipInstance, whose relatedInstance is another
 * ShareInstance, so the tree can go arbitrarily deep. ShareProperties carries both folder-like and
 * file-like fields in one type.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


#region Using directives
#endregion Using directives
namespace Bentley.Connect.Client.CloudLib.Cloud
{
    public class ShareRelationshipInstance
    {
        public string instanceId { get; set; }

        public string schemaName { get; set; }

        public string className { get; set; }

        /// <summary>
        /// Plain strings; no values are checked here.
        /// </summary>
        public string direction { get; set; }

        public string changeState { get; set; }

        public ShareProperties properties { get; set; }

        public ShareInstance relatedInstance { get; set; }

        public string eTag { get; set; }
    };

    public class ShareCustomProperty
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public bool IsDeleted { get; set; }
    };

    public class ShareProperties
    {

        public String FolderName { get; set; }

        public string ContentType { get; set; }

        /// <summary>
        /// Each entry carries its own IsDeleted flag.
        /// </summary>
        public List<ShareCustomProperty> CustomProperties { get; set; }
        public string CreatedBy { get; set; }

        public string Path { get; set; }

        public string CreatedTimeStamp { get; set; }

        public string ModifiedBy { get; set; }

        public string ModifiedTimeStamp { get; set; }

        /// <summary>
        /// Nullable bools and ints let an absent value stay null, distinct from false or 0.
        /// </summary>
        public bool? RootFolder { get; set; }

        /// <summary>
        /// Kept as a string, like the timestamps, so callers parse it.
        /// </summary>
        public string Size { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// A string, not a bool like RootFolder.
        /// </summary>
        public string IsAutomatedPublishingFolder { get; set; }

        public string ProjectId { get; set; }

        public string AccessUrl { get; set; }

        public string Alias { get; set; }

        public string ContainerName { get; set; }

        public bool? FileExists { get; set; }

        public string FileName { get; set; }

        public bool? RootFile { get; set; }

        public string Name { get; set; }

        public int? Deleted { get; set; }

        public bool? Locked { get; set; }

    }
    public class ShareInstance
    {
        public string instanceId { get; set; }

        public string schemaName { get; set; }

        public string className { get; set; }

        public ShareProperties properties { get; set; }

        public string changeState { get; set; }

        public List<ShareRelationshipInstance> relationshipInstances { get; set; }
        public string eTag { get; set; }
    };

    public class ShareObject
    {
        public List<ShareInstance> instances { get; set; }
    };

    public class ShareSingleInstance
    {
        public ShareInstance instance { get; set; }

        /// <summary>
        /// The type name is lowercase, unlike the other types here.
        /// </summary>
        public shareRequestOptions requestOptions { get;set;}
    };

    /// <summary>
    /// Flags and a parent folder id carried in shareRequestOptions.CustomOptions.
    /// </summary>
    public class ShareCustomOptions
    {
        public bool IsMoved { get; set; }
        public string ParentFolderId { get; set; }

        public bool EnableAdHocChangeset { get; set; }
    }; 

    public class shareRequestOptions
    {
        public ShareCustomOptions CustomOptions { get; set; }
    };

    public class ShareChangedInstance
    {
        public string change { get; set; }

        public ShareInstance instanceAfterChange { get; set; }
    };
}
