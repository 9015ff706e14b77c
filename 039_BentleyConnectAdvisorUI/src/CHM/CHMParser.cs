using HtmlHelp;
using HtmlHelp.ChmDecoding;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.ServiceModel;
using System.Net.Http;
using System.Windows;
using System.Windows.Forms;
using Bentley.Connect.Advisor.Logging;

namespace Bentley.Connect.Advisor.UI.CHM
{ 
    /// <summary>
    /// This is used to dump the CHM file data
    /// </summary>
    public class CHMParser
    {
        /// <summary>
        /// Reads a compiled help file.
        /// </summary>
        public HtmlHelpSystem _reader;

        /// <summary>
        /// Information for the dumping process (targetdirectory, ...)
        /// </summary>
        public DumpingInfo _dmpInfo;
        


        /// <summary>
        /// Name of the Output Path to store CHM file data and dumped PDF files
        /// </summary>
        private string _prefDumpOutput = "";

        /// <summary>
        /// State if we need to compress the output to make easier folder
        /// managment.
        /// </summary>
        private DumpCompression _prefDumpCompression = DumpCompression.ZIP;

        /// <summary>
        /// Flags to indicate what to dump.
        /// </summary>
        private DumpingFlags _prefDumpFlags = (DumpingFlags.CommandLogging | DumpingFlags.Database |
                                              DumpingFlags.FullTextIndex | DumpingFlags.RawFile |
                                              DumpingFlags.SystemFileContent | DumpingFlags.Timestamp);

        /// <summary>
        /// Prefix used to generate URLs.
        /// </summary>
        private string _prefURLPrefix = "mk:@MSITStore:";

        /// <summary>
        /// Should we use hh2 TreePics for the table of contents? 
        /// </summary>
        private bool _prefUseHH2TreePics;

        /// <summary>
        /// Constructor. Prepares the reader and the dumping information.
        /// </summary>        
        public CHMParser()
        {
            // Load user preferences
            UpdateVariables();
            
        }

        /// <summary>
        /// Constructor that also opens the given CHM file.
        /// </summary>
        /// <param name="fullFile">Full path of the CHM file to open.</param>
        public CHMParser(string fullFile)
        {
            // Load user preferences
            UpdateVariables();

            // UpdateVariables must run first, since it creates _reader and _dmpInfo.
            _reader.OpenFile(fullFile, _dmpInfo);
        }
        #region Methods

        #region Preferences

        /// <summary>
        /// Update all preferences
        /// </summary>
        private void UpdateVariables()
        {
            try
            {
                _reader = new HtmlHelp.HtmlHelpSystem();

                // UrlPrefix and UseHH2TreePics are static, so they apply to every HtmlHelpSystem
                // in the process, not only this reader.
                HtmlHelpSystem.UrlPrefix = "mk:@MSITStore:";

                string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                // Output goes under CommonApplicationData\Bentley\AdvisoryService\<ProductId>,
                // shared by all users of the machine.
                string directoryPath = folderPath + @"\Bentley\AdvisoryService";
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
                string productPath = directoryPath + @"\" + SmartAdvisorInformation.ProductId;
                if (!Directory.Exists(productPath))
                {
                    Directory.CreateDirectory(productPath);
                }
                _prefDumpOutput = productPath;


                _dmpInfo = new DumpingInfo(DumpingFlags.CommandLogging |

                    DumpingFlags.Database |


                DumpingFlags.FullTextIndex |
                    DumpingFlags.RawFile |

                    DumpingFlags.SystemFileContent |

                   DumpingFlags.Timestamp, productPath, DumpCompression.ZIP);

                HtmlHelpSystem.UrlPrefix = _prefURLPrefix;

                HtmlHelpSystem.UseHH2TreePics = _prefUseHH2TreePics;


                _prefDumpCompression = DumpCompression.ZIP;
            }
            catch (Exception ex)
            {
                // Errors are only logged, so _reader or _dmpInfo can be left null after a failure.
                CALogger.Instance.Error($"CHM UpdateVariables Method", ex);
            }



        }
        #endregion

        #region Search CMS
        /// <summary>
        /// Finds the product's CHM files in the background and opens them.
        /// </summary>
        public bool Initialize()
        {
            try
            {
                // The search runs on a thread-pool thread. Initialize returns true as soon as the
                // work is queued, not when the files are open.
                Task.Run(() =>
                {
                    try
                    {
                        string DROOT;
                        List<string> tempList = new List<string>();
                        if (string.IsNullOrEmpty(SmartAdvisorInformation.ProductDocumentationDirectory))
                        {
                            DROOT = System.Windows.Forms.Application.StartupPath;
                            // With no configured directory, the documentation is looked for in the
                            // folder above the application's startup folder.
                            DROOT = System.IO.Path.GetFullPath((Path.Combine(DROOT, @"..\")));
                            if(!Directory.Exists(DROOT))
                                return;
                            //Set the DOC folder name
                            DROOT = Directory.GetDirectories(DROOT).ToList().Find(i => i.ToLower().Contains("doc"));
                            // Find returns null when no subfolder path contains "doc", and the
                            // search then stops. The test is case-insensitive and runs on the full
                            // path, not only the folder name.
                            if (string.IsNullOrEmpty(DROOT))
                                return;
                        }
                        else
                        {
                            DROOT = SmartAdvisorInformation.ProductDocumentationDirectory;
                        }
                        // Searches all subfolders and opens only the ten largest CHM files by
                        // size.
                        List<string> chmFiles = Directory.GetFiles(DROOT, "*.CHM", SearchOption.AllDirectories).ToList()?.OrderByDescending(i => new FileInfo(i).Length).Take(10).ToList();
                        if(SmartAdvisorInformation.IsDeveloperMode)
                        {
                            CALogger.Instance.Info("Chm directory Name : " + DROOT);
                            if (chmFiles != null)
                                CALogger.Instance.Info("Chm List of files : " + string.Join(",", chmFiles));
                        }
                        if (chmFiles != null)
                        {
                            foreach (var chmfile in chmFiles)
                            {
                                // Each file is opened on its own, so a bad file is logged and
                                // skipped without stopping the rest.
                                try
                                {
                                    _reader.OpenFile(chmfile, _dmpInfo);
                                    tempList.Add(chmfile);
                                }
                                catch (Exception ex)
                                {
                                    CALogger.Instance.Error("CHM file dumping error ", ex);
                                }
                            }
                            // The list is replaced in one assignment after the loop. It holds only
                            // the files that opened.
                            SmartAdvisorInformation.ChmFileList = tempList;
                        }
                    }
                    catch(Exception ex)
                    {
                        CALogger.Instance.Error("CHMParser Task Run ", ex);
                    }
                    
                });
                return true;
            }
            catch (Exception ex)
            {
                CALogger.Instance.Error($"CHM Initialize Method", ex);
                return false;
            }

        }

        #endregion Search CMS
        #endregion
    }
}
