/*
 * Converts text to and from a Base64 string of GZip data, and packs files into or extracts them
 * from zip archives. Compress and Decompress share one layout: a 4-byte uncompressed length, then
 * the GZip bytes, all Base64-encoded. ZipFiles and UnZipFiles do not reference SharpZipLib at
 * compile time. Each one first makes sure a copy of the embedded SharpZipLib assembly under TEMP
 * matches the resource byte for byte, writing it out if needed. It then loads that copy and calls
 * its stream and entry types only through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;



namespace Bentley.DesignSync.Utilities
{
    /// <summary>
    /// Text Compression Utility. Compresss and Decompress string text
    /// </summary>
    public static class CompressionUtility
    {



        /// <summary>
        /// Compress a string using GZIP
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static String Compress(string text)
        {
            // The length prefix written later counts UTF-8 bytes, not characters. For example,
            // "abc" gives 3 bytes, so the prefix holds 3.
            byte[] input = System.Text.Encoding.UTF8.GetBytes(text);

            // Create the compression stream
            MemoryStream compressedStream = new MemoryStream();
            // The GZip stream is created with leaveOpen set to true, so disposing it flushes the
            // final compressed block but keeps compressedStream readable for the copy below.
            using (GZipStream zipStream = new GZipStream(compressedStream, CompressionMode.Compress, true))
            {
                zipStream.Write(input, 0, input.Length);
            }
            // The stream must be rewound after the write, or the Read below would start at the end
            // and copy nothing.
            compressedStream.Position = 0;

            //Have to add the uncompressed number of bytes to the front
            Byte[] compressedText = new Byte[compressedStream.Length];
            compressedStream.Read(compressedText, 0, compressedText.Length);

            // The 4 extra bytes hold the uncompressed length. BitConverter uses the machine's byte
            // order, so Decompress must run with the same endianness to read it back.
            Byte[] zippedData = new Byte[compressedText.Length + 4];
            System.Buffer.BlockCopy(compressedText, 0, zippedData, 4, compressedText.Length);
            System.Buffer.BlockCopy(BitConverter.GetBytes(input.Length), 0, zippedData, 0, 4);

            compressedStream.Close();
            compressedStream = null;

            return Convert.ToBase64String(zippedData);
        }

        /// <summary>
        /// Decompress using GZIP
        /// </summary>
        /// <param name="compressedText"></param>
        /// <returns></returns>
        public static String Decompress(string compressedText)
        {
            // The first 4 bytes are the length prefix written by Compress. The rest is the GZip
            // payload, copied into memStream so it can be decompressed.
            Byte[] zipBuffer = Convert.FromBase64String(compressedText);
            using (MemoryStream memStream = new MemoryStream())
            {
                int dataLength = BitConverter.ToInt32(zipBuffer, 0);
                memStream.Write(zipBuffer, 4, zipBuffer.Length - 4);

                // The prefix sizes the output buffer exactly, so the loop below stops once that
                // many bytes are read, or earlier if the GZip stream ends first.
                Byte[] buffer = new Byte[dataLength];
                memStream.Position = 0;

                using (GZipStream gzip = new GZipStream(memStream,CompressionMode.Decompress))
                {
                    int totalRead = 0;
                    int bytesRead;
                    // A single GZip Read may return fewer bytes than requested, so reads repeat at
                    // the advancing offset until the buffer is full or Read returns 0.
                    while (totalRead < buffer.Length && (bytesRead = gzip.Read(buffer, totalRead, buffer.Length - totalRead)) > 0)
                    {
                        totalRead += bytesRead;
                    }
                }

                return System.Text.Encoding.UTF8.GetString(buffer);
            }
        }



        /// <summary>
        /// Zip a list of file paths
        /// </summary>
        /// <param name="listOfFiles"></param>
        /// <param name="outputPathAndFile"></param>
        /// <param name="deleteFilesAfter"></param>
        public static void ZipFiles(IEnumerable<string> listOfFiles, string outputPathAndFile, bool deleteFilesAfter)
        {
            if (listOfFiles == null)
                throw new ArgumentNullException("listOfFiles");
            if (outputPathAndFile == null)
                throw new ArgumentNullException("outputPathAndFile");
            // SharpZipLib is loaded from TEMP through reflection; when the file is absent or differs
            // from the embedded resource it is first written from that resource, and the second
            // check catches a failed write.
            string zipModule = Environment.GetEnvironmentVariable("TEMP") + "\\ICSharpCode.SharpZipLib.dll";
            // The module is written only when the TEMP copy is absent or differs from the embedded
            // resource, so repeated calls reuse a matching file.
            if (!MatchesEmbeddedModule(zipModule))
            {
                DeflateCSharpZipModule(zipModule);  // Stream content of DLL using SharpZipLib with MS dll zip to a file
            }
            if (!MatchesEmbeddedModule(zipModule))
                throw new FileNotFoundException("Unable to defalte Temp Zip Module");

            // File.Create truncates an existing archive at this path.
            FileStream ostream = File.Create(outputPathAndFile);

            // use reflection to implement SharpzZipLib.
            Assembly assembly = Assembly.LoadFile(zipModule);
            // ZipOutputStream is constructed over ostream. Closing it later through reflection
            // finishes the archive before ostream itself is closed.
            Type typeZipOutputStream = assembly.GetType("ICSharpCode.SharpZipLib.Zip.ZipOutputStream");
            object oZipOutputStream = Activator.CreateInstance(typeZipOutputStream, new object[] { ostream });

            // 0 - store only to 9 - means best compression
            MethodInfo methInfoSetLevel = typeZipOutputStream.GetMethod("SetLevel");
            object[] param = new object[] { 9 };
            methInfoSetLevel.Invoke(oZipOutputStream, param);

            Type typeZipEntry = assembly.GetType("ICSharpCode.SharpZipLib.Zip.ZipEntry");
            // Each entry is named by file name only, so folder structure is not kept. Paths that
            // do not exist are skipped without error.
            foreach (string strFullPath in listOfFiles)
            {
                if (File.Exists(strFullPath))
                {
                    object[] parameters = new object[] { Path.GetFileName(strFullPath) };
                    object oZipEntry = Activator.CreateInstance(typeZipEntry, parameters);

                    MethodInfo methInfoPutNextEntry = typeZipOutputStream.GetMethod("PutNextEntry");
                    param = new object[] { oZipEntry };
                    methInfoPutNextEntry.Invoke(oZipOutputStream, param);

                    // Must copy file to TEMP directory before writing, else an exception in distributecommand.cs occurrs when Worker is still holding on the DgnFile
                    string tmpFullPath = Environment.GetEnvironmentVariable("TEMP") + "\\Replica" + Path.GetFileName(strFullPath);
                    // The copy is overwritten on each call. The deleteFilesAfter cleanup removes
                    // only the original paths, not these Replica copies.
                    File.Copy(strFullPath, tmpFullPath, true);

                    FileStream fs = File.OpenRead(tmpFullPath);
                    try
                    {
                        byte[] buffer = new byte[1024 * 1024];
                        int sourceBytes;
                        while ((sourceBytes = fs.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            // The parameter types select the Write(byte[], int, int) overload,
                            // because a name-only lookup could match more than one method.
                            MethodInfo methInfoWrite = typeZipOutputStream.GetMethod("Write", new[] { typeof(byte[]), typeof(int), typeof(int) });
                            param = new object[] { buffer, 0, sourceBytes };
                            methInfoWrite.Invoke(oZipOutputStream, param);
                        }
                        fs.Close();
                    }
                    finally
                    {
                        if (fs != null)
                            fs.Dispose();
                    }
                }
            }

            MethodInfo methInfoClose = typeZipOutputStream.GetMethod("Close");
            methInfoClose.Invoke(oZipOutputStream, null);
            ostream.Close();
            // Cleanup - Delete files.
            if (deleteFilesAfter)
            {
                // Deletion happens only after the archive is closed, so each file is already
                // packed when it is removed.
                foreach (string strFile in listOfFiles)
                {
                    if (File.Exists(strFile))
                    {
                        File.Delete(strFile);
                    }
                }
            }
        }
        public static void UnZipFiles(string zipPathAndFile, string outputFolder, bool deleteZipFile)
        {
            if (zipPathAndFile == null)
                throw new ArgumentNullException("zipPathAndFile");
            if (outputFolder == null)
                throw new ArgumentNullException("outputFolder");
            string zipModule = Environment.GetEnvironmentVariable("TEMP") + "\\ICSharpCode.SharpZipLib.dll";
            if (!MatchesEmbeddedModule(zipModule))
            {
                DeflateCSharpZipModule(zipModule);  // Stream content of DLL using SharpZipLib with MS dll zip to a file
            }
            if (!MatchesEmbeddedModule(zipModule))
                throw new FileNotFoundException("Unable to defalte Temp Zip Module");

            // ZipInputStream wraps this stream. Closing the zip stream later is the only close it
            // gets here.
            FileStream istream = File.OpenRead(zipPathAndFile);

            // use reflection to implement SharpzZipLib.
            Assembly assembly = Assembly.LoadFile(zipModule);
            Type typeZipInputStream = assembly.GetType("ICSharpCode.SharpZipLib.Zip.ZipInputStream");
            object oZipInputStream = Activator.CreateInstance(typeZipInputStream, new object[] { istream });

            MethodInfo methInfoGetNextEntry = typeZipInputStream.GetMethod("GetNextEntry");
            object[] param = null;
            object oZipEntry = null;
            // GetNextEntry returns null after the last entry, which ends extraction.
            while ((oZipEntry = methInfoGetNextEntry.Invoke(oZipInputStream, null)) != null)
            {
                string directoryName = outputFolder;

                Type typeZipEntry = assembly.GetType("ICSharpCode.SharpZipLib.Zip.ZipEntry");
                PropertyInfo propInfoName = typeZipEntry.GetProperty("Name");
                string themOriginalFileName = propInfoName.GetValue(oZipEntry, null) as string;
                // Entries with an empty name are skipped. Entries whose name ends in a separator
                // give an empty file name and are not written as files.
                if (!string.IsNullOrEmpty(themOriginalFileName))
                {
                    string filename = Path.GetFileName(themOriginalFileName);

                    // create directory
                    Directory.CreateDirectory(directoryName);

                    // Any entry whose full name contains ".ini" is never extracted.
                    if (filename.Length != 0 && themOriginalFileName.IndexOf(".ini") < 0)
                    {
                        // create file
                        string strFullPath = directoryName + "\\" + themOriginalFileName;
                        // A space after a backslash is dropped, so "out\ a.txt" becomes
                        // "out\a.txt".
                        strFullPath = strFullPath.Replace("\\ ", "\\");
                        // Entries that resolve outside outputFolder, such as "..\x.txt", are
                        // skipped without being written.
                        if (!IsInsideFolder(strFullPath, directoryName))
                            continue;
                        string directoryFileName = Path.GetDirectoryName(strFullPath);
                        if (!Directory.Exists(directoryFileName))
                            Directory.CreateDirectory(directoryFileName);
                        {
                            FileStream streamWriter = File.Create(strFullPath);

                            int size = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                MethodInfo methInfoRead = typeZipInputStream.GetMethod("Read", new[] { typeof(byte[]), typeof(int), typeof(int) });
                                param = new object[] { data, 0, data.Length };
                                // Read returns the bytes left in the current entry and returns 0
                                // at the entry's end, which breaks the loop without advancing to
                                // the next entry.
                                size = (int)methInfoRead.Invoke(oZipInputStream, param);

                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                            streamWriter.Close();
                        }
                    }
                }
            }

            MethodInfo methInfoClose = typeZipInputStream.GetMethod("Close");
            methInfoClose.Invoke(oZipInputStream, null);

            // Clean up zip file
            if (deleteZipFile)
                File.Delete(zipPathAndFile);
        }
        private static bool MatchesEmbeddedModule(string dllPath)
        {
            // Returns true only when the file exists, the embedded resource exists, and both have
            // the same length and identical bytes.
            if (!File.Exists(dllPath))
                return false;
            using (Stream res = Assembly.GetExecutingAssembly().GetManifestResourceStream("Bentley.DesignSync.ICSharpCode.SharpZipLib.dll"))
            {
                if (res == null)
                    return false;
                byte[] expected = new byte[res.Length];
                int read = 0, n;
                // Reads repeat until the whole resource is buffered, because one Read call may
                // return fewer bytes than requested.
                while (read < expected.Length && (n = res.Read(expected, read, expected.Length - read)) > 0)
                    read += n;
                byte[] actual = File.ReadAllBytes(dllPath);
                if (actual.Length != expected.Length)
                    return false;
                for (int i = 0; i < actual.Length; i++)
                    if (actual[i] != expected[i])
                        return false;
                return true;
            }
        }
        private static bool IsInsideFolder(string path, string folder)
        {
            // A trailing separator is added so a sibling with a shared prefix does not match. For
            // example, with folder "C:\out", the path "C:\output\a" fails because the base is
            // "C:\out\".
            string basePath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }
        private static void DeflateCSharpZipModule(string dllPath)
        {
            Assembly a = System.Reflection.Assembly.GetExecutingAssembly();
            Stream zip = new MemoryStream();

            try
            {
                zip = a.GetManifestResourceStream("Bentley.DesignSync.ICSharpCode.SharpZipLib.dll");

                if (zip.Length < 0)
                    return;

                zip.Seek(0, SeekOrigin.Begin);

                // Opening and closing a StreamWriter creates or empties the file before the
                // resource bytes are written to it.
                StreamWriter wr = new StreamWriter(dllPath);
                wr.Close();

                byte[] data = new byte[zip.Length];
                zip.Seek(0, SeekOrigin.Begin);
                zip.Read(data, 0, (int)zip.Length);
                // Any exception in this block is swallowed, so a failed write shows up only when
                // the caller checks the file against the resource again.
                File.WriteAllBytes(dllPath, data);
            }
            catch
            {
            }
            finally
            {
                zip.Close();
                zip.Dispose();
            }
        }


    }
}
