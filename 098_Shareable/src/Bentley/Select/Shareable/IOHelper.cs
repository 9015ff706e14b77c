using System;
using System.IO;
using System.Text;

namespace Bentley.Select.Shareable
{
    /// <summary>
    /// Provides static utility classes to read and write streams
    /// </summary>
    public class IOHelper
    {
        /// <summary>
        /// Copy an input stream to output stream
        /// </summary>
        /// <param name="input">input stream</param>
        /// <param name="output">output stream</param>
        /// <param name="IsStreamToBeClosed">True, if input and output streams are to be closed after copying</param>
        public static void CopyStream(Stream input, Stream output, bool IsStreamToBeClosed)
        {
            byte[] buffer = new byte[4096];     // Fixed size buffer
            int read;
            // Read returns 0 only at end of stream, and a short read writes just the bytes it got,
            // so stale buffer contents never reach output.
            while ((read = input.Read(buffer, 0, buffer.Length)) != 0)
            {
                output.Write(buffer, 0, read);
            }
            // When false, both streams stay open and positioned at their ends for the caller to
            // manage.
            if (IsStreamToBeClosed)
            {
                input.Close();
                output.Close();
            }
        }

        /// <summary>
        /// Copies a stream into a byte array
        /// </summary>
        /// <param name="input">input stream</param>
        /// <returns></returns>
        public static byte[] CopyStreamToByteArray(Stream input)
        {
            using (BinaryReader binReader = new BinaryReader(input))
            {
                // Length needs a seekable stream. Reading starts at the current position and may
                // return fewer bytes. Disposing the reader also closes input.
                return binReader.ReadBytes((int)input.Length);
            }
        }

        /// <summary>
        /// Copy a string to an output stream
        /// </summary>
        /// <param name="input">a string</param>
        /// <param name="output">output stream</param>
        /// <param name="IsStreamToBeClosed">True, if output stream is to be closed after writing is done</param>
        public static void CopyStringToStream(string input, Stream output, bool IsStreamToBeClosed)
        {
            using (StreamWriter streamWriter = new StreamWriter(output, new UTF8Encoding(false), 1024, true))
            {
                streamWriter.Write(input);
                streamWriter.Flush();
            }
            if (IsStreamToBeClosed)
            {
                output.Close();
            }
        }

        /// <summary>
        /// Converts a stream to a string
        /// </summary>
        /// <param name="stream">a stream</param>
        /// <returns>string converted from a stream</returns>
        public static string StreamToString(Stream stream)
        {
            // A null stream and a failed read both give null. An empty stream gives an empty
            // string.
            if (stream == null)
                return null;

            StringBuilder stringBuilder = new StringBuilder();

            try
            {
                // Reads as UTF-8 by default, switching encoding if a byte order mark is found.
                using (StreamReader reader = new StreamReader(stream))
                {
                    StringWriter writer = new StringWriter(stringBuilder);
                    writer.Write(reader.ReadToEnd());
                }
            }
            catch (Exception)
            {
                return null;
            }

            return stringBuilder.ToString();
        }
    }
}
