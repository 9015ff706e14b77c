/*
 * Read-only COM view of one shared file's metadata, returned in arrays by the share file queries.
 * Each property has a fixed DispId for late-bound callers. Timestamps and Size are plain strings,
 * so any parsing is up to the caller.
 */
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API.V2.Interface
{
    [ComVisible(true)]
    [Guid("1F9B4D82-3377-4E97-8230-18AD5D534332")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFileInfo
    {
        [DispId(1)]
        string InstanceId { get; }

        [DispId(2)]
        string FileName { get; }

        [DispId(3)]
        string CreatedBy { get; }

        [DispId(4)]
        string Path { get; }

        [DispId(5)]
        string ContentType { get; }

        [DispId(6)]
        string CreatedTimeStamp { get; }

        [DispId(7)]
        string ModifiedBy { get; }

        [DispId(8)]
        string ModifiedTimeStamp { get; }

        [DispId(9)]
        bool RootFile { get; }

        [DispId(10)]
        string Size { get; }

        [DispId(11)]
        string Description { get; }

        [DispId(12)]
        string AccessUrl { get; }

        [DispId(13)]
        string Alias { get; }

        [DispId(14)]
        string ContainerName { get; }

        [DispId(15)]
        bool FileExists { get; }

        [DispId(16)]
        string ParentRelationshipId { get; }

        [DispId(17)]
        string Name { get; }

        /// <summary>
        /// The element type is the class CustomProperty, whereas the create and update methods take
        /// ICustomProperty arrays.
        /// </summary>
        [DispId(18)]
        CustomProperty[] CustomProperties { get; }

        /// <summary>
        /// Typed as int, while the other flags here, RootFile, FileExists and Locked, are bool.
        /// </summary>
        [DispId(19)]
        int Deleted { get; }

        [DispId(20)]
        bool Locked { get; }
    }
}
