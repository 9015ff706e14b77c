/*
 * Computes a two-part weak checksum over a block and slides it one byte at a time without
 * rescanning. Part A is the byte sum. Part B weights each byte by its distance from the end.
 * Example [1,2]: A=3, B=2*1+1*2=4. Rolling out 1 and in 3 gives A=5, B=4-2+5=7, matching [2,3]
 * directly. Uint arithmetic wraps modulo 2^32.
 */
using System.IO.MemoryMappedFiles;

namespace Bentley.Connect.Client.ProjectShareSync.DFT
{
    public struct RollingChecksum
    {
        public uint AChecksum;
        public uint BChecksum;
    }

    public class Utils
    {
        public static RollingChecksum CalculateRollingChecksum(byte[] block, int length)
        {
            uint a = 0;
            uint b = 0;
            for (uint i = 0; i < length; ++i)
            {
                a = a + block[i];
                b = b + ((uint)length - i) * block[i];
            }

            return new RollingChecksum() { AChecksum = a, BChecksum = b };
        }

        public static RollingChecksum RollRollingChecksum(int length, byte firstByte, byte lastByte, RollingChecksum oldRollingChecksum)
        {
            uint a = oldRollingChecksum.AChecksum - firstByte + lastByte;
            uint b = oldRollingChecksum.BChecksum - ((uint)length * firstByte) + a;
            return new RollingChecksum() { AChecksum = a, BChecksum = b };
        }
    }
}
