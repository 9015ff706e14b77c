/*
 * Plain struct of raw byte pointers, gap sizes and a flags word, passed by reference to
 * EmbeddedInstanceCallback; it only carries addresses and has no methods to allocate or free them.
 */
namespace Bentley.DgnPlatformNET.DgnEC
{
    public unsafe struct MemoryCallbackData
    {
        public byte* dataAddress;
        public uint gapSize;
        public byte* gapAddress;
        public uint instanceGapSize;
        public byte* instanceGapAddress;
        public byte* newDataAddress;
        public ushort useFlags;
    }
}
