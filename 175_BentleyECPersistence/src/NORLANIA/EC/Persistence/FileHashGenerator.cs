/*
 * Computes an uppercase hexadecimal hash of a file's contents, using either a hand-written MD4
 * that can skip a given number of leading header bytes or a named algorithm from the .NET
 * cryptography library. FileHashGenerator.GetHash checks the file, then picks the MD4 class when
 * the name is missing, empty or "MD4", and otherwise streams the file through HashAlgorithm. The
 * MD4 constructor works out the padding and the 8-byte bit length once. GetMd4Hash then reads the
 * file in 64-byte blocks, appends that padding and length after the data, and folds each block
 * into the four state fields A to D. An empty result is turned into an exception, so callers never
 * receive an empty string.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Bentley.EC.Persistence;
using Bentley.Exceptions;
namespace NORLANIA.EC.Persistence
    {
    /// <summary>
    /// Keeps its hashing state in instance fields, so the constructor must set the padding and
    /// length before GetMd4Hash reads them.
    /// </summary>
    internal class MD4
        {
        // Fields
        System.Collections.BitArray padBuffer;
        System.IO.FileInfo fileInfo;
        /// <summary>
        /// Message length in bits, stored low byte first, which GetMd4Hash writes after the padding
        /// as the last 8 bytes of the final block.
        /// </summary>
        byte[] fileSize = new byte[8];
        /// <summary>
        /// A to D are the running state: each block's 48 steps start from their current values, and
        /// the block's result is added back into them.
        /// </summary>
        uint A = 0x67452301;
        uint B = 0xefcdab89;
        uint C = 0x98badcfe;
        uint D = 0x10325476;
        const uint ROUND_2_INIT = 0x5A827999;  // √2/2     
        const uint ROUND_3_INIT = 0x6ED9EBA1;  // √3/2
        // number of bytes in the file to ignore for calulation of MD4.  NORLANIA files have an header
        int headerSize;


        /// <summary>
        /// Uses a header size of zero, so the whole file is hashed.
        /// </summary>
        public MD4(string filename)
            : this(filename, 0)
            {
            }

        public MD4(string filename, int ignoreHeaderSize)
            {
            // Throws a plain Exception here, unlike the FileNotFoundException that GetHash raises
            // for the same case.
            if (!File.Exists(filename))
                {
                throw new System.Exception("Can not calculate MD4 because " + filename + " does not exist");
                }
            fileInfo = new System.IO.FileInfo(filename);
            // ignore header bytes 
            long fileLength = fileInfo.Length - ignoreHeaderSize;
            headerSize = ignoreHeaderSize;
            // Distance in bits to the end of the current 512-bit block; because the length is
            // whole bytes it runs from 8 to 512, and a length already on a boundary gives 512, not
            // 0.
            long bitsToBoundary = 0x200 - ((fileLength * 8) % 0x200);
            long padBits = 0L;
            // Exactly 64 bits left would fit the length but leave no room for the required first
            // padding bit, so a whole extra block is padded: a 56-byte file has 448 bits,
            // bitsToBoundary is 64, padding is 512 bits, and 56 + 64 + 8 = 128 bytes.
            if (bitsToBoundary == 0x40)
                {
                padBits = 0x200L;
                }
            else if (bitsToBoundary > 0x40)
                {
                // Example: a 10-byte file has 80 bits, so bitsToBoundary is 432 and the padding is 368 bits
                // (46 bytes). 10 + 46 + 8 = 64 bytes.
                padBits = bitsToBoundary - 0x40;
                }
            else
                {
                // Fewer than 64 bits remain, so the padding spills into the next block. Example: a
                // 60-byte file has 480 bits, bitsToBoundary is 32 and the padding is 480 bits (60 bytes). 60
                // + 60 + 8 = 128 bytes.
                padBits = 0x1c0L + bitsToBoundary;
                }
            // All bits start false except the first; GetByteFromBitArray treats index 0 as the
            // most significant bit, so the first padding byte is 0x80 and the rest are 0.
            padBuffer = new System.Collections.BitArray((int)padBits, false);
            padBuffer[0] = true;
            ulong bitLength = (ulong)(fileLength * 8L);
            // Example: a 10-byte file has 80 bits, so the bytes are 0x50 followed by seven zeros.
            for (int i = 0; i < 8; i++)
                {
                this.fileSize[i] = (byte)((bitLength >> (8 * i)) & 0xff);
                }
            // Confirms that data, padding and the 8 length bytes add up to whole 64-byte blocks
            // before any hashing is done.
            if ((fileLength + (padBuffer.Length / 8) + 8) % 0x40 != 0)
                {
                throw new System.Exception("MD4 padding failure on " + filename + " size: " + fileInfo.Length + " adjustedSize: " + fileLength);
                }
            }

        public string GetMd4Hash()
            {
            long fileLength = fileInfo.Length - headerSize;
            // Total message size in 4-byte words; the loop below runs wordCount / 16 blocks, so a
            // 10-byte file gives 64 bytes, 16 words and one block.
            long wordCount = ((fileLength + (padBuffer.Length / 8)) + 8) / 4L;
            uint padIndex = 0;
            uint lengthIndex = 0;
            uint[] words = new uint[0x10];
            byte[] buffer = new byte[0x40];
            FileStream file = null;
            BinaryReader reader = null;
            try
                {
                bool isEndOfFileReached = false;
                // FileShare.ReadWrite lets other handles stay open, while Lock over the whole
                // length stops other processes from changing that range during hashing.
                file = new FileStream(fileInfo.FullName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                file.Lock(0, file.Length);
                reader = new System.IO.BinaryReader(file);
                // Skips the header so those bytes stay out of the hash, matching the length
                // subtracted in the constructor.
                reader.ReadBytes(headerSize);

                for (uint i = 0; i <= ((wordCount / 0x10L) - 1L); i++)
                    {
                    byte[] chunk;
                    if (!isEndOfFileReached)
                        {
                        try
                            {
                            // ReadBytes returns fewer than 64 bytes at the end of the stream and
                            // an empty array after it, so the last blocks consist only of padding
                            // and length bytes.
                            chunk = reader.ReadBytes(0x40);
                            }
                        catch (Exception)
                            {
                            isEndOfFileReached = true;
                            chunk = new byte[0];
                            }
                        }
                    else
                        {
                        chunk = new byte[0];
                        }
                    // The buffer is reused across blocks, but every byte is rewritten each time:
                    // first the chunk, then the loop below fills the rest.
                    System.Array.Copy(chunk, 0, buffer, 0, chunk.Length);
                    // Fills the block first with the remaining padding bytes, then with the 8
                    // length bytes. padIndex and lengthIndex keep their positions across blocks.
                    for (int k = chunk.Length; k < 0x40; k++)
                        {
                        if ((padIndex < (padBuffer.Length / 8)))
                            {
                            buffer[k] = GetByteFromBitArray(padIndex, padBuffer);
                            padIndex++;
                            }
                        else
                            {
                            buffer[k] = fileSize[lengthIndex];
                            lengthIndex++;
                            }
                        }
                    for (uint m = 0; m <= 15; m++)
                        {
                        uint offset = m * 4;
                        // Assembles each word low byte first: bytes 01 02 03 04 become 0x04030201.
                        words[m] = (((uint)buffer[offset + 3]) << 0x18) | (((uint)buffer[offset + 2]) << 0x10) | (((uint)buffer[offset + 1]) << 8) | buffer[offset];
                        }

                    // These copies are added back after the 48 steps, chaining this block's result
                    // onto the previous state.
                    uint savedA = A;
                    uint savedB = B;
                    uint savedC = C;
                    uint savedD = D;
                    // Round 1 takes the words in order, updates the targets A, D, C, B in turn
                    // through ref, and uses shifts 3, 7, 11 and 19.
                    Round1(ref A, B, C, D, 0, 3, words);
                    Round1(ref D, A, B, C, 1, 7, words);
                    Round1(ref C, D, A, B, 2, 11, words);
                    Round1(ref B, C, D, A, 3, 0x13, words);
                    Round1(ref A, B, C, D, 4, 3, words);
                    Round1(ref D, A, B, C, 5, 7, words);
                    Round1(ref C, D, A, B, 6, 11, words);
                    Round1(ref B, C, D, A, 7, 0x13, words);
                    Round1(ref A, B, C, D, 8, 3, words);
                    Round1(ref D, A, B, C, 9, 7, words);
                    Round1(ref C, D, A, B, 10, 11, words);
                    Round1(ref B, C, D, A, 11, 0x13, words);
                    Round1(ref A, B, C, D, 12, 3, words);
                    Round1(ref D, A, B, C, 13, 7, words);
                    Round1(ref C, D, A, B, 14, 11, words);
                    Round1(ref B, C, D, A, 15, 0x13, words);
                    // Round 2 takes the words by column (0, 4, 8, 12, then 1, 5, 9, 13 and so on)
                    // with shifts 3, 5, 9 and 13.
                    Round2(ref A, B, C, D, 0, 3, words);
                    Round2(ref D, A, B, C, 4, 5, words);
                    Round2(ref C, D, A, B, 8, 9, words);
                    Round2(ref B, C, D, A, 12, 13, words);
                    Round2(ref A, B, C, D, 1, 3, words);
                    Round2(ref D, A, B, C, 5, 5, words);
                    Round2(ref C, D, A, B, 9, 9, words);
                    Round2(ref B, C, D, A, 13, 13, words);
                    Round2(ref A, B, C, D, 2, 3, words);
                    Round2(ref D, A, B, C, 6, 5, words);
                    Round2(ref C, D, A, B, 10, 9, words);
                    Round2(ref B, C, D, A, 14, 13, words);
                    Round2(ref A, B, C, D, 3, 3, words);
                    Round2(ref D, A, B, C, 7, 5, words);
                    Round2(ref C, D, A, B, 11, 9, words);
                    Round2(ref B, C, D, A, 15, 13, words);
                    // Round 3 takes the words in the order 0, 8, 4, 12, 2, 10, 6, 14, 1, 9, 5, 13,
                    // 3, 11, 7, 15 with shifts 3, 9, 11 and 15.
                    Round3(ref A, B, C, D, 0, 3, words);
                    Round3(ref D, A, B, C, 8, 9, words);
                    Round3(ref C, D, A, B, 4, 11, words);
                    Round3(ref B, C, D, A, 12, 15, words);
                    Round3(ref A, B, C, D, 2, 3, words);
                    Round3(ref D, A, B, C, 10, 9, words);
                    Round3(ref C, D, A, B, 6, 11, words);
                    Round3(ref B, C, D, A, 14, 15, words);
                    Round3(ref A, B, C, D, 1, 3, words);
                    Round3(ref D, A, B, C, 9, 9, words);
                    Round3(ref C, D, A, B, 5, 11, words);
                    Round3(ref B, C, D, A, 13, 15, words);
                    Round3(ref A, B, C, D, 3, 3, words);
                    Round3(ref D, A, B, C, 11, 9, words);
                    Round3(ref C, D, A, B, 7, 11, words);
                    Round3(ref B, C, D, A, 15, 15, words);
                    A += savedA;
                    B += savedB;
                    C += savedC;
                    D += savedD;
                    }

                // Four words of 8 hex digits each give a 32-character result.
                StringBuilder strarr = new StringBuilder();
                strarr.Append(GetHashString(A));
                strarr.Append(GetHashString(B));
                strarr.Append(GetHashString(C));
                strarr.Append(GetHashString(D));
                return strarr.ToString();
                }
            finally
                {
                // Unlocks while the stream is still open; closing the reader also closes the
                // stream, so the stream is closed directly only when the reader was never created.
                if (file != null)
                    {
                    file.Unlock(0, file.Length);
                    }
                if (reader != null)
                    {
                    reader.Close();
                    }
                else if (file != null)
                    {
                    file.Close();
                    }
                }
            }

        /// <summary>
        /// Writes the word's bytes from low to high, two uppercase hex digits each: 0x0A0B0C0D
        /// becomes "0D0C0B0A".
        /// </summary>
        private static string GetHashString(uint word)
            {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < 4; i++)
                {
                builder.Append((((byte)((word >> (8 * i)) & 0xffL))).ToString("X2", System.Globalization.CultureInfo.InvariantCulture));
                }
            return builder.ToString();
            }

        /// <summary>
        /// For each bit, takes Y where X is 1 and Z where X is 0.
        /// </summary>
        private static uint f(uint X, uint Y, uint Z)
            {
            return ((X & Y) | ((~X) & Z));
            }

        private static uint g(uint X, uint Y, uint Z)
            {
            // Sets a bit where at least two of the three inputs have it set.
            return (((X & Y) | (X & Z)) | (Y & Z));
            }

        private static uint h(uint X, uint Y, uint Z)
            {
            // Sets a bit where an odd number of the three inputs have it set.
            return ((X ^ Y) ^ Z);
            }

        private static uint rot(uint X, uint S)
            {
            // Left rotation: the right shift by 32 - S brings back the bits shifted out; this
            // holds for S from 1 to 31, and the calls use 3 to 19.
            return ((X << (int)S) | (X >> (0x20 - (int)S)));
            }

        private static void Round1(ref uint A, uint B, uint C, uint D, uint i, uint s, uint[] X)
            {
            A = rot(A + f(B, C, D) + X[i], s);
            }

        private static void Round2(ref uint A, uint B, uint C, uint D, uint i, uint s, uint[] X)
            {
            A = rot((A + g(B, C, D)) + X[i] + ROUND_2_INIT, s);
            }

        private static void Round3(ref uint A, uint B, uint C, uint D, uint i, uint s, uint[] X)
            {
            A = rot((A + h(B, C, D)) + X[i] + ROUND_3_INIT, s);
            }

        private static byte GetByteFromBitArray(uint bytepos, System.Collections.BitArray ba)
            {
            byte counter = 0;
            int firstBit = ((int)bytepos) * 8;
            for (int i = 0; i < 8; i++)
                {
                // The bit at firstBit + i weighs 2^(7 - i), so the earliest bit in the array
                // becomes the most significant bit of the byte.
                counter = (byte)(counter + ((byte)(Math.Pow(2.0, (7 - i)) * Convert.ToUInt32(ba[firstBit + i]))));
                }
            return counter;
            }
        }

    /// <summary>
    /// Helper class for generating hash values of files. 
    /// </summary>
    /// <remarks>
    /// The hash value algorithm defaults to MD4.
    /// </remarks>
    internal static class FileHashGenerator
        {
        /// <summary>
        /// A null file name raises ArgumentNullException and a missing file raises
        /// FileNotFoundException, both passed through ThrowingPolicy.Apply before any hashing.
        /// </summary>
        public static string GetHash(string fullFileName, string hashName)
            {
            if (fullFileName == null)
                {
                throw ThrowingPolicy.Apply(new System.ArgumentNullException("fullFileName"));
                }

            if (!(File.Exists(fullFileName)))
                throw ThrowingPolicy.Apply(new System.IO.FileNotFoundException("Can not generate hash because " + fullFileName + " does not exist."));

            string hexString = string.Empty;
            // The comparison is case-sensitive, so "md4" goes to HashAlgorithm.Create instead.
            // This path skips no header, and its exceptions are not caught here.
            if (hashName == null || hashName.Length == 0 || "MD4" == hashName)
                {
                MD4 md4 = new MD4(fullFileName);
                hexString = md4.GetMd4Hash();
                }
            else
                {
                FileStream fileStream = null;
                try
                    {
                    fileStream = new FileStream(fullFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                    fileStream.Lock(0, fileStream.Length);
                    // HashAlgorithm.Create returns null for an unknown name; the resulting
                    // exception is caught below and logged, and hexString stays empty.
                    HashAlgorithm hashAlgorithm = HashAlgorithm.Create(hashName);
                    byte[] hashBytes = hashAlgorithm.ComputeHash(fileStream);

                    //Convert hash to hex string for storage in Db, XML, etc...
                    StringBuilder stringBuilder = new StringBuilder();
                    foreach (byte hashByte in hashBytes)
                        stringBuilder.Append(String.Format(CultureInfo.InvariantCulture, "{0:X2}", hashByte));
                    hexString = stringBuilder.ToString();
                    }
                catch (Exception ex)
                    {
                    Logger.Instance.error(ex.ToString());
                    }
                finally
                    {
                    if (fileStream != null)
                        {
                        // Unlocks before closing, since Unlock needs the stream to be open.
                        fileStream.Unlock(0, fileStream.Length);
                        fileStream.Close();
                        }
                    }
                }
            // Any failure logged in the else branch ends here as an EnvironmentalException.
            if (hexString == null || hexString.Length == 0)
                {
                throw ThrowingPolicy.Apply(new Bentley.Exceptions.EnvironmentalException("Failed to generate hash for file " + fullFileName + ""));
                }
            return hexString;
            }
        }
    }
