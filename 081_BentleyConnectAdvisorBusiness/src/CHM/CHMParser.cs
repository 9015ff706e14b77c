/*
 * Prepares a per-product dump folder under the common application data directory, then opens CHM
 * help files through one shared HtmlHelpSystem, using dumping settings that point at that folder.
 * Both constructors run UpdateVariables first, because OpenFile needs the reader and dumping info
 * it creates. Initialize then scans a documentation directory on a background task, reuses the
 * same reader and _dmpInfo for every file, and stores the paths that opened in the session
 * information. Failures are logged rather than thrown, so Initialize returns false only if
 * starting the task itself fails.
 */
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.Advisor.Logging;
using HtmlHelp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;



namespace Bentley.Connect.Advisor.Business.CHM
{
    using Globals = Bentley.Connect.Advisor.Entity.Globals;
    public class CHMParser
    {
        /// <summary>
        /// Output folder for the dumped help data
        /// </summary>
        private string _prefDumpOutput = "";
        /// <summary>
        /// Help system used to open the CHM files
        /// </summary>
        public HtmlHelpSystem _reader;

        /// <summary>
        /// Compression used for dumping
        /// </summary>
        private HtmlHelp.ChmDecoding.DumpCompression _prefDumpCompression = HtmlHelp.ChmDecoding.DumpCompression.Normal;
       
        /// <summary>
        /// Flags used for dumping
        /// </summary>
        private HtmlHelp.ChmDecoding.DumpingFlags _prefDumpFlags = HtmlHelp.ChmDecoding.DumpingFlags.DumpAll;

        /// <summary>
        /// Default URL prefix
        /// </summary>
        private string _prefURLPrefix = "mk:@MSITStore:";

        /// <summary>
        /// Default useHH2TreePics setting
        /// </summary>
        private bool _prefUseHH2TreePics;

        /// <summary>
        /// Dumping information passed when opening files
        /// </summary>
        public HtmlHelp.ChmDecoding.DumpingInfo _dmpInfo;

        public CHMParser()
        {
            UpdateVariables();
        }

        /// <summary>
        /// CHM File Parser
        /// </summary>
        public CHMParser(string fullFile)
        {
            // UpdateVariables creates _reader and _dmpInfo, which OpenFile uses, so it has to run
            // before the file is opened.
            UpdateVariables();
            _reader.OpenFile(fullFile, _dmpInfo);
        }

        /// <summary>
        /// Update the variables - Called from constructor
        /// </summary>
        private void UpdateVariables()
        {
            try
            {
                _reader = new HtmlHelpSystem();
                HtmlHelpSystem.UrlPrefix = "mk:@MSITStore:";

                string basePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string productPath = basePath + "\\Bentley\\AdvisoryService";
                if (!Directory.Exists(productPath))
                {
                    Directory.CreateDirectory(productPath);
                }
                // For ProductId P and ReleaseLabel R the folder becomes
                // <CommonApplicationData>\Bentley\AdvisoryService\P_R; with a null or empty label
                // it is ...\AdvisoryService\P.
                string releasePath = productPath + "\\" + Globals.CASessionInformation.ProductId;
                if (!string.IsNullOrEmpty(Globals.CASessionInformation.ReleaseLabel))
                {
                    releasePath = releasePath + "_" + Globals.CASessionInformation.ReleaseLabel;
                }
                if (!Directory.Exists(releasePath))
                {
                    Directory.CreateDirectory(releasePath);
                }
                _prefDumpOutput = releasePath;
                // Dumping is set up with DumpAll and Normal compression written directly here, not
                // read from _prefDumpFlags and _prefDumpCompression, which hold the same values.
                _dmpInfo = new HtmlHelp.ChmDecoding.DumpingInfo(HtmlHelp.ChmDecoding.DumpingFlags.DumpAll, _prefDumpOutput, 
                    HtmlHelp.ChmDecoding.DumpCompression.Normal);
                // UrlPrefix and UseHH2TreePics are static, so these settings apply to every
                // HtmlHelpSystem in the process, not just _reader.
                HtmlHelpSystem.UrlPrefix = _prefURLPrefix;
                HtmlHelpSystem.UseHH2TreePics = _prefUseHH2TreePics;

                _prefDumpCompression = HtmlHelp.ChmDecoding.DumpCompression.Normal;

            }            
            catch (Exception ex)
            {
                // Any failure, such as a folder that cannot be created, is logged and swallowed,
                // and fields assigned after the failing step keep their earlier values.
                Logger.OperationError("CHM UpdateVariables Method", ex);
            }
        }


        /// <summary>
        /// Initialize file
        /// </summary>
        public bool Initialize()
        {
            try
            {
                // The task is not awaited, so returning true only means the scan was started;
                // ChmFileList is filled in later, once the task finishes.
                Task.Run(() =>
                {
                    try
                    {
                        List<string> chmFiles = new List<string>();
                        string DirName;

                        if (string.IsNullOrEmpty(Globals.CASessionInformation.ProductDocumentationDirectory))
                        {
                            DirName = Application.StartupPath;
                            // Without a configured directory, the parent of the executable's
                            // folder is searched; a startup path of C:\App\bin gives C:\App\.
                            DirName = Path.GetFullPath(Path.Combine(DirName, @"..\"));
                            if (!System.IO.Directory.Exists(DirName))
                            {
                                return;
                            }
                        }
                        else
                        {
                            DirName = Globals.CASessionInformation.ProductDocumentationDirectory;
                        }

                        // The search is recursive; GetFiles throws if a configured directory does
                        // not exist, which ends the task through the outer catch without setting
                        // ChmFileList.
                        List<String> chm_files = System.IO.Directory.GetFiles(DirName, "*.CHM", SearchOption.AllDirectories).ToList(); ;
                        if (Globals.CASessionInformation.IsDeveloperMode)
                        {
                            Logger.Info("Chm directory Name : " + DirName);
                            if(chm_files != null)
                            Logger.Info("Chm List of files : " + String.Join(",", chm_files));
                        }
                        
                  
                        if (chm_files != null)
                        {
                            foreach (string file in chm_files)
                            {
                                try
                                {
                                    // A file that fails to open is logged and skipped, so chmFiles
                                    // holds only the paths that opened without an exception.
                                    _reader.OpenFile(file, _dmpInfo);
                                    chmFiles.Add(file);
                                }
                                catch (Exception ex)
                                {
                                    Logger.OperationError("CHM file dumping error ", ex);
                                    continue;
                                }
                            }

                            // This replaces any earlier ChmFileList, even with an empty list when
                            // no file opened.
                            Globals.CASessionInformation.ChmFileList = chmFiles;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.OperationError("CHMParser Task Run ", ex);
                    }
                });
                return true;
            }
            catch (Exception ex)
            {
                Logger.OperationError("CHM Initialize Method", ex);
                return false;
            }
        }
    }
}
