using System;
using System.Collections;
using System.Security.Cryptography;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Text;


using Bentley.Interop.MicroStationDGN;
using Bentley.MicroStation;
using Bentley.Internal.MicroStation;

namespace Bentley.MarkupManager
{
    /// <summary>
    /// Static callback functions that can be keyed in and placed as cells
    /// </summary>
    public class Utilities
    {
        //=======================================================================
        /// 
        /// <summary>
        /// Removes doublequote characters from both ends of the string
        /// </summary>
        /// 
        public static string TrimQuotes(string str)
        {
            if (String.IsNullOrEmpty(str))
            {
                return str;
            }
            // Spaces are trimmed along with quotes, so "\" a \"" becomes "a" and any run of quotes
            // and spaces at either end is removed, not just one pair.
            return str.Trim(new char[] { '\"', ' ' });
        }
        //=======================================================================
        /// 
        /// <summary>
        /// Parses the string into tokens, separated by whitespace. Consecutive strings consisting of multiple tokens enclosed in double quotes are assumed to be
        /// the same token.
        /// </summary>
        /// <remarks>
        /// ParseCmdLine("1 2 3") 
        /// gives an array of 3 strings whose Value is "1", "2", "3".
        /// ParseCmdLine("\"1 2 3\"") 
        /// gives an array of 1 string whose Value is "1 2 3".
        /// ParseCmdLine("\"1 2\" 3") 
        /// gives an array of 2 strings whose Value are "1 2" and "3".
        /// ParseCmdLine("1 2 \"3 4\"") 
        /// gives an array of 3 strings whose Value are "1", "2", and "3 4".
        /// ParseCmdLine("\"1 2\" \"3 4\"") 
        /// gives an array of 2 strings whose Value are "1 2" and "3 4".
        /// </remarks>
        /// 
        public static string[] ParseCmdLine(string str)
        {
            if (String.IsNullOrEmpty(str))
            {
                return new string[0];
            }

            // The space test runs on the trimmed text, so input that is only one token plus outer
            // spaces returns a single element with quotes and spaces stripped.
            int endpos = str.Trim().IndexOf(" ");
            if (endpos == -1)
            {
                return new string[] { TrimQuotes(str) };
            }

            int totLen = str.Length;

            ArrayList results = new ArrayList();

            while (totLen > 0)
            {
                // A token that opens with a double quote ends at its closing quote, and endpos is
                // moved past that quote so the quote goes into the extracted arg; an unquoted
                // token ends at the space found before the loop or at the end of the previous
                // pass.
                if (str[0] == '\"')
                {
                    // extract arg until next quote
                    endpos = str.IndexOf("\"", 1, str.Length - 1);
                    // look for other sets of quotes in this arg - due
                    // to a bug in the string tokenizer, sometimes quotes are given in the middle of a string.
                    while (str[endpos - 1] == '\\')
                    {
                        // A quote preceded by a backslash does not close the token, so the search
                        // resumes after it; the backslash itself stays in the token.
                        endpos = str.IndexOf("\"", endpos + 1, str.Length - endpos - 1);
                    }
                    endpos++;
                }

                // extract arg before space
                string arg = str.Substring(0, endpos);
                // Everything after the extracted token is kept and then trimmed, so runs of spaces
                // between tokens never yield empty tokens.
                int newLen = totLen - endpos;
                // remove extracted arg from original string
                str = str.Substring(endpos, newLen);
                // trim spaces, get rid of quotes, add to results
                str = str.Trim();
                results.Add(TrimQuotes(arg));

                totLen = str.Length;
                endpos = str.IndexOf(" ");
                // With no space left, the remainder is the last token; it is added only when not
                // empty after trimming quotes, so a trailing "\"\"" adds nothing.
                if (endpos == -1)
                {
                    // Only one parameter left
                    string tmpStr = TrimQuotes(str);
                    if (tmpStr.Length > 0)
                    {
                        results.Add(tmpStr);
                    }
                    break;
                }
            }

            return (string[])results.ToArray(typeof(string));
        }
        //=======================================================================
        /// <summary>
        /// Change the mouse cursor to a busy symbol.
        /// </summary>
        public static void BeginWaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        //=======================================================================
        /// <summary>
        /// Change the mouse cursor to its default.
        /// </summary>
        public static void EndWaitCursor()
        {
            Cursor.Current = Cursors.Default;
        }
        //========================================================================
        //========================================================================
        /// <summary>
        /// Uses String Format to format strings. Strings can be localized for international.
        /// </summary>
        public static string FormatString(string rsckeyFormatString, params object[] args )
        {
            // localize the format string
            string localFormat = MarkupManagerAddIn.GetLocalizedString(rsckeyFormatString);

            // The arguments must match the placeholders in the localized text; a localized string
            // with a placeholder index beyond the supplied arguments throws FormatException.
            return String.Format(localFormat, args);
        }
        //========================================================================
        }

    // -- MDL keyins that perform the same function as clicking a button on the MarkupManager -------------------------------------
    public class KeyinCommands
    {
        /// <summary>
        /// The native lookup returns IntPtr.Zero when no application with the given task name is
        /// loaded, which is how SelectMarkup tests for the markup viewer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(@"ustation.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "mdlSystem_findMdlDesc")]
        public static extern IntPtr mdlSystem_findMdlDesc(String taskName);

        public static void Close(String unparsed)
        {
            MarkupManagerAddIn.CloseMainForm();
        }
        //===============================================================

        public static void Open(String unparsed)
        {
            MarkupManagerAddIn.GetInstance().OpenMainForm();
        }
        //===============================================================

        public static void Toggle(String unparsed)
        {
            MarkupManagerAddIn.ShowMainForm(true, true);
        }
        //===============================================================
        // Refresh Buttonjmdl keyin markup refresh
        public static void Refresh(String unparsed)
        {
            MarkupManagerAddIn.GetInstance().RefreshMainForm();
        }
        //===============================================================
        // SelectMarkupjmdl keyin markup select x
        // The argument is the markup name, e.g. "mur-0035", as seen in the Markup Manager's list.
        public static void SelectMarkup(String unparsed)
        {
            String[] Strings = Utilities.ParseCmdLine(unparsed);
            if (Strings.Length > 0)
            {
                String MarkupName = Strings[0];
                // With the Markup Manager window open, selection goes through its list; otherwise
                // the markup viewer, if loaded, is asked to preview the markup against the master
                // file.
                if (MarkupManagerAddIn.MainForm != null)
                {
                    MarkupManagerAddIn.MainForm.SelectMarkup(MarkupName);
                }
                else if (IntPtr.Zero != mdlSystem_findMdlDesc("markupview"))
                {
                    DgnFileObject msDoc = DgnFileObject.GetMasterFile();

                    String markupFile = msDoc.Filename;
                    // Both the markup name and the master file name are wrapped in quotes so
                    // either may contain spaces and still reach the viewer as one argument each.
                    Bentley.Markup.MarkupAddin.CmdShowPreview(String.Format("\"{0}\" \"{1}\"", MarkupName, markupFile));
                }
            }
        }
        //===============================================================
        // jmdl keyin markup dump {foldername}
        public static void  Dump(String unparsed)
        {
            String[] Strings = Utilities.ParseCmdLine(unparsed);
            if (Strings.Length == 0)
            {
                return;
            }

            String Filename = Strings[0];

            // Any existing file at that path is removed first, and if the new file cannot be
            // created the keyin returns silently without writing anything.
            if (File.Exists(Filename))
            {
                File.Delete(Filename);
            }
            FileStream fileStream = null;
            try
            {
                fileStream = new FileStream(Filename, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
            }
            catch
            {
                return;
            }

            StreamWriter writer = new StreamWriter(fileStream as Stream);
            // The main form must be open here; the list is read from it with no check for a closed
            // window.
            StringCollection strCol = MarkupManagerAddIn.MainForm.GetMarkupList();
            foreach (string curr in strCol)
            {
                writer.Write(curr);
                // Each entry is written on its own line using the writer's newline sequence.
                writer.Write(writer.NewLine);
            }

            writer.Close();
            fileStream.Close();
        }
        //===============================================================

        public static void GetLocation(ref MSDocument msDocument, string exportFilePath)
        {
            MSDocumentManager miDocMgr = MSDocumentManager.GetInstance();
            
            // seperate path from file name
            char[] splitBackSlashOrForwardSlash = new[] { '\\', '/' };
            // The last backslash or forward slash splits folder from file name, so "C:\a\b.csv"
            // gives the folder "C:\a"; a bare file name with no slash is reported as an invalid
            // path.
            int lastindex = exportFilePath.LastIndexOfAny(splitBackSlashOrForwardSlash);
            if (lastindex < 0)
            {
                System.Windows.Forms.MessageBox.Show(
                    MarkupManagerAddIn.GetLocalizedString("ERR_MarkupExportFilePathInvalid"),
                    MarkupManagerAddIn.GetLocalizedString("STR_Error"),
                    System.Windows.Forms.MessageBoxButtons.OK
                );
                return ;
            }
            string pathOfFileFromArgs = exportFilePath.Substring(0, lastindex);

            // get folder containing file
            MSFolderMoniker fldrMoniker = miDocMgr.MonikerFromFolderName(pathOfFileFromArgs, null, null);
            // Each failure shows a localized error and leaves msDocument unchanged, so the caller
            // sees null and stops.
            if (fldrMoniker == null)
            {
                System.Windows.Forms.MessageBox.Show(
                    MarkupManagerAddIn.GetLocalizedString("ERR_MarkupExportFilePathInvalid"),
                    MarkupManagerAddIn.GetLocalizedString("STR_Error"),
                    System.Windows.Forms.MessageBoxButtons.OK
                );
                return ;
            }
            MSFolder fldr = miDocMgr.FolderFromMoniker(fldrMoniker);
            if (fldr == null)
            {
                System.Windows.Forms.MessageBox.Show(
                    MarkupManagerAddIn.GetLocalizedString("ERR_MarkupExportFilePathInvalid"),
                    MarkupManagerAddIn.GetLocalizedString("STR_Error"),
                    System.Windows.Forms.MessageBoxButtons.OK
                );
                return ;
            }

           // make file
            if (fldr.IsDMSDocument())
            {
                msDocument = miDocMgr.CreateNewDocument(exportFilePath, fldr, null, // default rsc file
                    (MSDocumentOpenAttributes.MSDOCUMENT_ATTRIBUTE_ADD_TO_BACKUP_FILE_LIST | MSDocumentOpenAttributes.MSDOCUMENT_ATTRIBUTE_CREATE_AS_VERSION)
                    , null, MSDocumentCreateOptions.MSDOCUMENT_CREATE_OPTIONS_NONE); // default replacetext file no options
            }
            else
            {
                 msDocument = miDocMgr.CreateNewDocument(exportFilePath,
                                                                    null,// default rsc file
                                                                     (MSDocumentOpenAttributes.MSDOCUMENT_ATTRIBUTE_ADD_TO_BACKUP_FILE_LIST | MSDocumentOpenAttributes.MSDOCUMENT_ATTRIBUTE_CREATE_AS_VERSION)
                                                                    , null, MSDocumentCreateOptions.MSDOCUMENT_CREATE_OPTIONS_NONE); // default replacetext file no options
            }
            if (msDocument == null)
            {
                System.Windows.Forms.MessageBox.Show(
                    MarkupManagerAddIn.GetLocalizedString("ERR_MarkupExportFileCreateFailed"),
                    MarkupManagerAddIn.GetLocalizedString("STR_Error"),
                    System.Windows.Forms.MessageBoxButtons.OK
                );
            }
            return ;
        }

        public static void CreateLocalFile(string exportFilePath)
        {
            // The details are gathered before the write, so a closed main form fails here rather
            // than inside the try.
            StringBuilder stringBuild = MarkupManagerAddIn.MainForm.GetAllMarkupDetails();
            try
            {
				File.WriteAllText(exportFilePath, stringBuild.ToString());
            }
            catch (Exception ex)
            {
                string errorMsg = ex.Message;

                Exception innerEx = ex.InnerException;
                while (innerEx != null)
                {
                    errorMsg = errorMsg + "\r\n" + innerEx.Message ;
                    innerEx = innerEx.InnerException;
                }

                // All inner exception messages are listed one per line, followed by the outer
                // stack trace, so nested I/O failures are visible in the message box.
                errorMsg = errorMsg + "\r\n\r\n" + ex.StackTrace;

                System.Windows.Forms.MessageBox.Show( errorMsg, "Error");
            }

        }



        public static void Export(String unparsed)
        {
            String[] parsedStrings = Utilities.ParseCmdLine(unparsed);

			// Used only as the name suggested in the save dialog; the real path always comes from
			// the created document.
			String exportFilePath = "ExportedMarkup.csv";
            MSDocument msDoc = null;

            // prompt for file name on dialog when none is supplied
            if (0 == parsedStrings.Length)
			{
                // Prompts for output path and creates file
				MSDocumentOpenDialogParams param = new MSDocumentOpenDialogParams();
                if (null != param)
				{
					param.SetSuggestedFileName( exportFilePath );

					param.SetDialogTitle( MarkupManagerAddIn.GetLocalizedString("MSG_SelectCsvName") );
					param.SetFilterInfoString( MarkupManagerAddIn.GetLocalizedString("FILTER_CSVFILES") );
					
					FileListAttr attrs = FileListAttr.FILELIST_ATTR_DISPLAY_DIALOG
									   | FileListAttr.FILELIST_ATTR_NOT_EXIST_MSG_OFF
									   | FileListAttr.FILELIST_ATTR_PROMPT_OVERWRITE
									   | FileListAttr.FILELIST_ATTR_NOERASE_CONFIRM;
					
					param.SetOpenCreate( attrs );

                    MSDocumentManager pInstance = MSDocumentManager.GetInstance();
                    // The dialog returns null when the user cancels, which ends the export below
                    // without writing.
                    msDoc = pInstance.CreateNewDocumentDialog(param, MSDocumentCreateOptions.MSDOCUMENT_CREATE_OPTIONS_COPY_RSC_DATA);
				}
				param.Dispose();
			}
            else 
            {
                // file name provided on command line, and no user/dialog interaction
                string argLocation = parsedStrings[0];
                // A path argument skips the dialog; any failure is reported inside GetLocation and
                // leaves msDoc null.
                GetLocation(ref msDoc, argLocation);
            }
            if (msDoc == null)
            {
                return ;
            }
            // The file is written at the path the document manager chose, which may differ from
            // the one typed or suggested.
            exportFilePath = msDoc.GetFileName();

            // The CSV content has to exist on disk before the new-file notification so that a
            // check-in stores the written data.
            CreateLocalFile(exportFilePath);
                                
            // got location success
            // check in speacial document check in (save to DMS/Deferred ckin), path is preserved
            // so item type can change on DMS/Deferred Ckin, not in this keyin anyway, otherwise just keep local path
	        if (msDoc.OnNewFileCreated() == 0)
            {
                // Only a document chosen through the dialog is checked in with unlock; a document
                // named on the command line is left as created.
                if (parsedStrings.Length == 0)
                {
                    msDoc.PutByOptions(MSDocumentPutOptions.MSDOCUMENT_PUT_OPTIONS_UNLOCK);
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(
                    MarkupManagerAddIn.GetLocalizedString("ERR_MarkupExportCheckinFailed"),
                    MarkupManagerAddIn.GetLocalizedString("STR_Error"),
                    System.Windows.Forms.MessageBoxButtons.OK
                );
            }

            // cleanup temporary pointer 
            if (msDoc != null)
            {
                // The document object is disposed on both the success and the check-in failure
                // paths.
                msDoc.Dispose();
            }
            return ;
        }

        //- -------------------------------------------------------------
        public static void FilterActive(String unparsed)
        {
            // Each filter keyin requires the main form to be open; the enum is passed as its
            // integer value.
            MarkupManagerAddIn.MainForm.SetSelectedMarkupFilter((int)selectedFilter.Active);
        }
        //===============================================================

        public static void FilterRelated(String unparsed)
        {
            MarkupManagerAddIn.MainForm.SetSelectedMarkupFilter((int)selectedFilter.Related);
        }
        //===============================================================

        public static void FilterAll(String unparsed)
        {
            MarkupManagerAddIn.MainForm.SetSelectedMarkupFilter((int)selectedFilter.All);
        }

        //===============================================================
    }
}
