/*
 * Describes one file block: offset, length, both checksums, and whether it is transferred (New) or
 * reused (Existing).
 */
namespace Bentley.Connect.Client.ProjectShareSync.DFT
{
    public class BlockData
    {
        public BlockDataType Type { get; set; }
        public long Offset { get; set; }
        public int Size { get; set; }
        public RollingChecksum RollingChecksum { get; set; }
        public byte[] Md5Signature { get; set; }
    }
}
