#define LOGGING_VS

using System;

#region Using directives

#endregion Using directives
namespace Bentley.Connect.Client.CloudLib.Cloud
{
    /// <summary>
    /// Class used to factory and store the response from 
    /// a file manipulation call to the Information Sharing Service
    /// </summary>
    internal class AzureFileAccess
    {

        public string Provider { get; set; }

        public string AccessSignature { get; set; }

        /// <summary>
        /// The URI and the access signature arrive as separate strings.
        /// </summary>
        public string Uri { get; set; }

        public string BlobName { get; set; }
    };

    /// <summary>
    /// Class used to factory and store the response from 
    /// a file manipulation call to the Information Sharing Service
    /// </summary>
    internal class AzureFileAccessV2
    {

        /// <summary>
        /// Version 2 of the reply: the blob is identified by a GUID instead of a name.
        /// </summary>
        public string Provider { get; set; }

        public string AccessSignature { get; set; }

        public string Uri { get; set; }

        /// <summary>
        /// Deserialisation fails on a BlobId that is not a GUID string.
        /// </summary>
        public Guid BlobId { get; set; }
    };

    /// <summary>
    /// Class used to factory and store the response from 
    /// the file details call to the Information Sharing Service
    /// </summary>
    internal class FileDetails
    {
        public string BlobName { get; set; }
        public string LogicalFileName { get; set; }
        /// <summary>
        /// Kept as the raw string from the reply; no date parsing happens here.
        /// </summary>
        public string DateModified { get; set; }
        /// <summary>
        /// 64-bit, so sizes above 2 GB fit.
        /// </summary>
        public Int64 Size { get; set; }
    };

    internal class PersonalPublishingFileDetails
    {
        public Guid BlobId { get; set; }
        public string LogicalFileName { get; set; }
        public string FileDescription { get; set; }
        /// <summary>
        /// Not nullable: a missing ProjectGuid becomes Guid.Empty.
        /// </summary>
        public Guid ProjectGuid { get; set; }
    };

    /// <summary>
    /// Name/value pair. Published items carry their fields as an array of these rather than as
    /// named properties.
    /// </summary>
    internal class PersonalPublishingPropertyDTO
    {
        public string Name { get; set; }
        public string Value { get; set; }
    };

    internal class PublishedFileLinkDTO
    {
        public string Rel { get; set; }
        public string Href { get; set; }
        public string Name { get; set; }
    };

    /// <summary>
    /// One published file: Data holds its fields and Links holds related resources.
    /// </summary>
    internal class PublishedFileDTO
    {
        public string Href { get; set; }
        public PersonalPublishingPropertyDTO[] Data { get; set; }
        public PublishedFileLinkDTO[] Links { get; set; }
    };

    /// <summary>
    /// No members, so any template content in a reply is dropped.
    /// </summary>
    internal class PersonalPublishingTemplateDTO
    {
    };

    internal class PublishedFilesCollectionDTO
    {
        public string Version { get; set; }
        public string Href { get; set; }
        public PublishedFileDTO[] Items { get; set; }
        public PersonalPublishingTemplateDTO Template { get; set; }
    };

    /// <summary>
    /// Outer wrapper of the form {"Collection": {...}}.
    /// </summary>
    internal class PublishedFilesContainerDTO
    {
        public PublishedFilesCollectionDTO Collection { get; set; }
    };
}
