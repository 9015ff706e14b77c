// Stand-in for the HtmlHelp CHM reader library (not served), with the members that the advisor's CHM parser
// calls. Decoding a compiled help file (its LZX-compressed sections) is not done here: OpenFile checks that the file
// is a compiled help file (the "ITSF" signature) and refuses anything else; the dump folder is made but stays empty.
using System;
using System.IO;
using System.Text;
using HtmlHelp.ChmDecoding;

namespace HtmlHelp
{
    public class HtmlHelpSystem
    {
        public static string UrlPrefix { get; set; } = "mk:@MSITStore:";
        public static bool UseHH2TreePics { get; set; }

        public void OpenFile(string chmFile, DumpingInfo dumpingInfo)
        {
            byte[] signature = new byte[4];
            using (FileStream stream = File.OpenRead(chmFile))
            {
                if (stream.Read(signature, 0, 4) != 4 || Encoding.ASCII.GetString(signature) != "ITSF")
                    throw new InvalidDataException("Not a compiled help file: " + chmFile);
            }
            if (dumpingInfo != null && !string.IsNullOrEmpty(dumpingInfo.OutputDir))
                Directory.CreateDirectory(dumpingInfo.OutputDir);
        }
    }
}

namespace HtmlHelp.ChmDecoding
{
    public enum DumpCompression
    {
        None,
        Minimum,
        Normal,
        Maximum,
        // The advisor UI (039) dumps as a zip.
        ZIP
    }

    [Flags]
    public enum DumpingFlags
    {
        DumpTextTOC = 1,
        DumpBinaryTOC = 2,
        DumpTextIndex = 4,
        DumpBinaryIndex = 8,
        DumpStrings = 16,
        DumpUrlStr = 32,
        DumpUrlTbl = 64,
        DumpTopics = 128,
        DumpFullText = 256,
        DumpAll = 511,
        // Further parts that the advisor UI (039) asks to dump.
        Database = 512,
        FullTextIndex = 1024,
        RawFile = 2048,
        SystemFileContent = 4096,
        CommandLogging = 8192,
        Timestamp = 16384
    }

    public class DumpingInfo
    {
        public DumpingInfo(DumpingFlags flags, string outputDir, DumpCompression compressionLevel)
        {
            Flags = flags;
            OutputDir = outputDir;
            CompressionLevel = compressionLevel;
        }

        public DumpingFlags Flags { get; }
        public string OutputDir { get; }
        public DumpCompression CompressionLevel { get; }
    }
}
