/*
 * Read-only COM view of a file's metadata: identity, name and path, authorship, timestamps,
 * description and storage details. Being a dual interface, it can be read through the vtable or
 * late-bound by DispId, so DispIds 1 to 16 are part of the contract and must not be renumbered.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API.V1.Interface
{
    [ComVisible(true), Guid("B7859477-0AA5-41CB-A7D9-C266B54B747E"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IFileInfo
    {
        [DispId(1)]
        Guid InstanceId
        {
            get;
        }
        [DispId(2)]
        String FileName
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
        String ContentType
        {
            get;
        }
        /// <summary>
        /// Timestamps are strings rather than DateTime, so their format is set by whatever fills
        /// them.
        /// </summary>
        [DispId(6)]
        String CreatedTimeStamp
        {
            get;
        }
        [DispId(7)]
        String ModifiedBy
        {
            get;
        }
        [DispId(8)]
        String ModifiedTimeStamp
        {
            get;
        }
        [DispId(9)]
        Boolean RootFile
        {
            get;
        }
        /// <summary>
        /// Size is typed String here, so numeric use needs parsing by the caller.
        /// </summary>
        [DispId(10)]
        String Size
        {
            get;
        }
        [DispId(11)]
        String Description
        {
            get;
        }
        [DispId(12)]
        String AccessUrl
        {
            get;
        }
        [DispId(13)]
        String Alias
        {
            get;
        }
        [DispId(14)]
        String ContainerName
        {
            get;
        }
        [DispId(15)]
        Boolean FileExists
        {
            get;
        }
        [DispId(16)]
        Guid ParentRelationshipGuid
        {
            get;
        }
    }
}
