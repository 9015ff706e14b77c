/*
 * Tracks one file transfer; only its ID and length are serialized, while the stream and byte count
 * stay local.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.IO;

namespace Bentley.Structural.PropertyCatalog.ServerData
{
	[DataContract]
	public class SCSFileTransferInfo
	{
		[DataMember]
		public string FileTransferID;

		[DataMember]
		public long FileLength;

		public FileStream TransferStream;

		public long ByteTransfered;
	}

}
