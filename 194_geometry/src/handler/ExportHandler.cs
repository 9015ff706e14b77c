/*
 * Prepares an export. The input file must exist; then the output file is recreated as a copy of
 * the configured civil seed file, and the input path is recorded as the repository name.
 */
using System.IO;
using System.Runtime.InteropServices;

using geometry.ieexport;

namespace handler
{
   public sealed class ExportHandler: FileHandler
   {
        public ExportHandler()
        {}
        private void CreateOutputFile()
        {
            // File.Copy without overwrite throws if the target already exists, so any old output
            // is deleted first.
            if (File.Exists(ofile_))
                File.Delete(ofile_);
            File.Copy(info.Civil.FileSeed, ofile_);
        }

        [return : MarshalAs (UnmanagedType.U1)]
        private bool InitExport()
        {
           if (!File.Exists(ifile_))
               return false;
           CreateOutputFile();
           geometry.Repository.Name = ifile_;
           return true;
        }
   }
}
