/*
 * Read-only COM view of a folder's metadata, with the same identity, authorship and timestamp
 * members as the file view, plus a folder name and root flag. It is dual, so DispIds 1 to 13 stay
 * fixed for late-bound callers.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API.V1.Interface
{
    [ComVisible(true), Guid("CEB58A5D-9456-47ED-8369-41BF21629E76"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFolderInfo
    {
        [DispId(1)]
        Guid InstanceId
        {
            get;
        }
        [DispId(2)]
        String FolderName
        {
            get;
        }
        [DispId(3)]
        String CreatedBy
        {
            get;
        }
        [DispId(4)]
        String Path
        {
            get;
        }
        [DispId(5)]
        String CreatedTimeStamp
        {
            get;
        }
        [DispId(6)]
        String ModifiedBy
        {
            get;
        }
        [DispId(7)]
        String ModifiedTimeStamp
        {
            get;
        }
        [DispId(8)]
        Boolean RootFolder
        {
            get;
        }
        [DispId(9)]
        String Size
        {
            get;
        }
        [DispId(10)]
        String Description
        {
            get;
        }
        /// <summary>
        /// IsAutomatedPublishingFolder is a String, not a Boolean like RootFolder, so callers
        /// compare its text rather than test it as a flag.
        /// </summary>
        [DispId(11)]
        String IsAutomatedPublishingFolder
        {
            get;
        }
        [DispId(12)]
        String ContentType
        {
            get;
        }
        [DispId(13)]
        Guid ParentRelationshipGuid
        {
            get;
        }
    }
}
