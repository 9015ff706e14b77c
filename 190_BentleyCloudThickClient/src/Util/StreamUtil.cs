using System;
using System.IO;
using System.Linq;

namespace Bentley.Cloud.ThickClient.Util
{
    /// <summary>
    /// Utilities for reading streams
    /// </summary>
    public static class StreamUtil
    {
        /// <summary>
        /// Reads a specific number of bytes from the input stream.
        /// </summary>
        /// <exception cref="EndOfStreamException">
        /// The end of stream was reached before reading the specified number of bytes.
        /// </exception>
        public static void ReadExactly(Stream input, byte[] buffer, int bytesToRead)
        {
            // Stream.Read may return fewer bytes than asked for, so the loop continues until the
            // count is reached. A return of 0 means end of stream. A count of 0 or less returns
            // without reading.
            int read = 0;
            while (read < bytesToRead)
            {
                int readThisTime = input.Read(buffer, read, bytesToRead - read);
                if (readThisTime == 0)
                {
                    // The message gives the shortfall. Asking for 10 bytes when 4 remain gives "6
                    // bytes left to read."
                    throw new EndOfStreamException
                        (String.Format("End of stream reached with {0} byte{1} left to read.", bytesToRead - read, bytesToRead - read != 1 ? "s" : ""));
                }
                read += readThisTime;
            }
        }
    }
}
