using System.IO;
using System.IO.Compression;

namespace EasyUpdateAddOn
{
    /// <summary>
    /// A zip file that gathers the setup's logs: each file added is written into the archive at once, under its
    /// file name (a later file of the same name replaces the earlier one); a file that does not exist is skipped.
    /// </summary>
    public class ZipFile
    {
        private readonly string _path;

        public ZipFile(string path)
        {
            _path = path;
        }

        public void AddFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                return;
            using (ZipArchive archive = System.IO.Compression.ZipFile.Open(_path, ZipArchiveMode.Update))
            {
                string name = Path.GetFileName(filePath);
                archive.GetEntry(name)?.Delete();
                archive.CreateEntryFromFile(filePath, name);
            }
        }
    }
}
