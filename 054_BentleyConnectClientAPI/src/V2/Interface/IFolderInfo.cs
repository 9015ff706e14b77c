/*
 * Read-only COM view of one shared folder's metadata, returned in arrays by folder queries and
 * searches. Each property has a fixed DispId. Timestamps and Size are strings, as in IFileInfo.
 */
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API.V2.Interface
{
    [ComVisible(true)]
    [Guid("1E094A90-8A93-4FAE-8AE6-6E33A405A2EB")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFolderInfo
    {
        [DispId(1)]
        string InstanceId { get; }

        [DispId(2)]
        string FolderName { get; }

        [DispId(3)]
        string CreatedBy { get; }

        [DispId(4)]
        string Path { get; }

        [DispId(5)]
        string CreatedTimeStamp { get; }

        [DispId(6)]
        string ModifiedBy { get; }

        [DispId(7)]
        string ModifiedTimeStamp { get; }

        [DispId(8)]
        bool RootFolder { get; }

        [DispId(9)]
        string Size { get; }

        [DispId(10)]
        string Description { get; }

        /// <summary>
        /// Despite its name this is a string, not a bool, so callers must compare its text
        /// themselves.
        /// </summary>
        [DispId(11)]
        string IsAutomatedPublishingFolder { get; }

        [DispId(12)]
        string ContentType { get; }

        [DispId(13)]
        string ParentRelationshipId { get; }

        [DispId(14)]
        string Name { get; }

        /// <summary>
        /// An int, matching the Deleted member of IFileInfo.
        /// </summary>
        [DispId(15)]
        int Deleted { get; }
    }
}
