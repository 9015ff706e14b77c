/*
 * Describes one file transfer: the ID and total length travel in the data contract, while the open
 * stream and the bytes-moved counter stay local.
 */
using System.IO;
using System.Runtime.Serialization;


namespace Bentley.Structural.PropertyCatalog.ServerData
{
    [DataContract]
    public class SCSFileTransferInfo
    {
        [DataMemberAttribute]
        public string FileTransferID;

        [DataMemberAttribute]
        public long FileLength;

        public FileStream TransferStream;

        public long ByteTransfered;
    }
}
