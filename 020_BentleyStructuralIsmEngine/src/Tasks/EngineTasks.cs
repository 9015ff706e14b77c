/*
 * Defines engine tasks: command objects whose public properties the caller sets before running
 * them through Execute or ExecuteInServerMainThread, and whose result properties, LastException
 * and IsFinished are read afterwards. Both entry points mark the task's licensing feature, call
 * ValidateParameters and then the subclass's ExecuteInternal. Execute runs on the calling thread
 * and reports a bool, while ExecuteInServerMainThread hands the work to
 * IsmEngineServer.DoTaskInMainThread and returns an error string or null. The Pw tasks wrap a
 * shared integration instance and report through OperationSuccessful, the repository tasks open,
 * create or convert repositories, and a static helper runs an external importer process with
 * escaped arguments.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Bentley.Structural.Ism.IpcContract;
using Bentley.Structural.Ism.ApiImp;

namespace Bentley.Structural.Ism.Engine.Tasks
{
    /// <summary>
    /// Base for every engine task: subclasses override ExecuteInternal and may override
    /// ValidateParameters and GetTaskFeature, while the two public entry points fix the order
    /// feature, then validation, then work.
    /// </summary>
    public abstract class IsmEngineTask
    {
        /// <summary>
        /// Holds the exception caught by either entry point; it is not cleared between runs, so a
        /// reused task keeps an earlier failure until a new one replaces it.
        /// </summary>
        public Exception LastException { get; set; }

        /// <summary>
        /// Volatile so that IsFinished reads the latest value when another thread polls it while
        /// the task runs on the server's main thread.
        /// </summary>
        private volatile bool m_finished;
        public bool IsFinished { get { return this.m_finished; } }

        /// <summary>
        /// The default returns the enum's zero value; tasks that need a specific licensing feature
        /// override this.
        /// </summary>
        internal virtual SynchronizerSupport.IsmLicensingManager.IsmFeatures GetTaskFeature()
        {
            return 0;
        }

        /// <summary>
        /// Runs before ExecuteInternal in both entry points, so an override that throws stops the
        /// task before any work is done.
        /// </summary>
        protected virtual void ValidateParameters()
        {
        }

        /// <summary>
        /// Returns null on success, otherwise the formatted text of LastException; the caller gets
        /// a string rather than an exception.
        /// </summary>
        internal string ExecuteInServerMainThread()
        {
            try
            {
                // A throw from marking or validation lands in the catch below, and since
                // SafeExecute never ran, m_finished stays false on that path.
                this.MarkTaskFeature();
                this.ValidateParameters();
                // SafeExecute stores its own exception instead of throwing, so failures inside
                // ExecuteInternal show up only through LastException, checked once this call
                // returns.
                IsmEngineServer.DoTaskInMainThread(SafeExecute);
                if (this.LastException == null)
                    return null;
            }
            catch (Exception ex)
            {
                this.LastException = ex;
            }
            // Reached both when SafeExecute recorded an exception and when the catch above ran.
            LogException(LastException);
            return FormatExceptionMessage(LastException);
        }

        protected abstract void ExecuteInternal();

        /// <summary>
        /// Returns true only when marking, validation and ExecuteInternal all complete without
        /// throwing. With doThrow set, the original exception is rethrown after being stored and
        /// logged.
        /// </summary>
        public bool Execute(bool doThrow=false)
        {
            try
            {
                this.MarkTaskFeature();
                this.ValidateParameters();
                this.ExecuteInternal();
                return true;
            }
            catch (Exception ex)
            {
                this.LastException = ex;
                LogException(LastException);
                if (doThrow)
                    throw;
            }
            finally
            {
                // Runs on success and on failure, including a validation failure, so IsFinished
                // becomes true however Execute ends.
                this.m_finished = true;
            }
            return false;
        }

        /// <summary>
        /// The bool from MarkFeature is not read by either caller.
        /// </summary>
        private bool MarkTaskFeature()
        {
            return SynchronizerSupport.IsmLicensingManager.MarkFeature(GetTaskFeature());
        }

        private static void LogException(Exception ex)
        {
            if (ex != null)
            {
                IsmLogger.error("Exception executing IsmEngine task (details below)");
                IsmLogger.error(ex);
            }
        }

        /// <summary>
        /// Example: an exception with message "x" yields "x(" followed by the exception's ToString
        /// text, which repeats the type, message and stack trace, and then ")".
        /// </summary>
        private static string FormatExceptionMessage(Exception ex)
        {
            if (ex == null)
                return null;

            return string.Format("{0}({1})", ex.Message, ex.ToString());
        }
        /// <summary>
        /// Used as the delegate for the main thread: it catches every exception so nothing
        /// propagates into the server's dispatch, and it always sets m_finished.
        /// </summary>
        private void SafeExecute()
        {
            try
            {
                this.ExecuteInternal();
            }
            catch (Exception ex)
            {
                this.LastException = ex;
            }
            finally
            {
                this.m_finished = true;
            }
        }
    }

    public class CheckForUpdates : IsmEngineTask
    {
        public bool InteractiveMode { get; set; }

        protected override void ExecuteInternal()
        {
        }
    }

/// <summary>
/// Wraps an external converter executable launched as a child process; nothing here reads the
/// converter's exit code.
/// </summary>
internal static class DgnDbImodelUtilities
    {
        /// <summary>
        /// Validates the inputs, builds a quoted command line, runs the importer and blocks until
        /// it exits. issuesLogFile is set to the issues log path only if the importer left one
        /// behind.
        /// </summary>
        public static void ConvertIDgnToImodel(string sourceImodelPath, string sourceImodelPassword, string targetPath, IEnumerable<string> documentsToEmbed, out string issuesLogFile)
        {
            // Assigned first so that every normal return leaves the out parameter defined; null
            // means no issues log was found.
            issuesLogFile = null;
            if (string.IsNullOrEmpty(sourceImodelPath))
                IsmExceptionHelper.ThrowNullArgument(sourceImodelPath);

            // The importer is looked for at a fixed folder under Program Files and is also used as
            // the working directory; a missing executable raises a plain Exception before any
            // process starts.
            string programFiles = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
            string dgnDbImporterFolder = System.IO.Path.Combine(programFiles, @"Bentley\ItgDgnDbImporter 1.5\");
            string dgnDbImporterPath = System.IO.Path.Combine(dgnDbImporterFolder, "IDgnToIDgnDb.exe");
            if (!System.IO.File.Exists(dgnDbImporterPath))
            {
                string errMessage = string.Format("DgnDb i-model Importer application ({0}) is missing.\nPlease check DgnDb i-model Importer installation.", dgnDbImporterPath);
                throw new System.Exception(errMessage);
            }
            if (!System.IO.File.Exists(sourceImodelPath))
                throw new ArgumentException("Source i-model file does not exist");
            // The conversion refuses to overwrite an existing target.
            if (System.IO.File.Exists(targetPath))
                throw new ArgumentException("Target file already exist");

            // Example: a target of C:\out\model.dgndb gives the log C:\out\model.dgndb-issues.log.
            // A stale log is deleted first, so the existence check after the run only sees output
            // from this run.
            string issuesLog = targetPath + "-issues.log";

            if (System.IO.File.Exists(issuesLog))
                System.IO.File.Delete(issuesLog);

            string extention = System.IO.Path.GetExtension(targetPath);
            // Only a ".dgndb" extension, compared ignoring case, selects the --output switch;
            // every other extension, including none, selects -z.
            bool isDgnDb = string.Compare(extention, ".dgndb", StringComparison.InvariantCultureIgnoreCase) == 0;

            // Set on this process so the child started below inherits it through the default
            // environment copied into the process start info.
            System.Environment.SetEnvironmentVariable("BENTLEY_DGNDBIMPORTER_LOGGING_ENABLE", "TRUE");
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo.FileName = dgnDbImporterPath;
            // Every value goes through QuoteArgument, so paths with spaces or quotes reach the
            // importer as single arguments.
            p.StartInfo.Arguments = string.Format(" -i {0}", QuoteArgument(sourceImodelPath));
            p.StartInfo.Arguments += string.Format(" {0} {1}", isDgnDb ? "--output" : "-z", QuoteArgument(targetPath));
            if (!string.IsNullOrEmpty(sourceImodelPassword))
                p.StartInfo.Arguments += string.Format(" --drmPassword {0}", QuoteArgument(sourceImodelPassword));
            // A null list embeds nothing; each path adds its own -e pair.
            if (null != documentsToEmbed)
            {
                foreach (string documentPath in documentsToEmbed)
                    p.StartInfo.Arguments += string.Format(" -e {0}", QuoteArgument(documentPath));
            }
            p.StartInfo.WorkingDirectory = dgnDbImporterFolder;
            p.StartInfo.CreateNoWindow = true;
            // Shell execute is off, so the executable starts directly with the working directory
            // and inherited environment set here.
            p.StartInfo.UseShellExecute = false;

            p.Start();
            p.WaitForExit();

            if (System.IO.File.Exists(issuesLog))
                issuesLogFile = issuesLog;
        }

        /// <summary>
        /// Wraps a value in double quotes following the Windows command-line parsing rules, where
        /// backslashes are literal unless they come before a quote. A null value becomes an empty
        /// quoted argument.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            StringBuilder quoted = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value ?? string.Empty)
            {
                // Backslashes are counted rather than written, because how many to emit depends on
                // the next character.
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Before a quote each pending backslash is doubled and one more escapes the quote;
                // before any other character they are written unchanged. Example: a\"b becomes
                // a\\\"b, since one backslash gives 1*2+1 = 3.
                quoted.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                quoted.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so they do not escape the closing quote. Example:
            // C:\a b\ becomes "C:\a b\\".
            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');
            return quoted.ToString();
        }
    }

    /// <summary>
    /// OperationSuccessful reports what the integration call returned, separately from the task's
    /// own success: Execute can return true while OperationSuccessful stays false because the
    /// integration was unavailable or the call returned false.
    /// </summary>
    public class PwIntegrationTask : IsmEngineTask
    {
        public bool OperationSuccessful { get; protected set; }
        public bool IsIntegrationAvailable { get; private set; }

        /// <summary>
        /// The base task only probes availability and marks success even when
        /// IsIntegrationAvailable comes out false.
        /// </summary>
        protected override void ExecuteInternal()
        {
            this.CheckIntegrationAvailable();
            this.SetOperationSuccessful();
        }

        /// <summary>
        /// Reads IsInitialized from the shared integration instance on each call and caches it in
        /// IsIntegrationAvailable.
        /// </summary>
        protected bool CheckIntegrationAvailable()
        {
            this.IsIntegrationAvailable = SynchronizerSupport.IsmPwIntegration.Instance.IsInitialized;
            return this.IsIntegrationAvailable;
        }

        public void SetOperationSuccessful()
        {
            this.OperationSuccessful = true;
        }
    }

    public class PwOpenRepositoryDialog : PwIntegrationTask
    {
        public bool ReadOnly { get; set; }
        public string LocalFilePath { get; private set; }
        public string DocumentTitle { get; private set; }
        protected override void ExecuteInternal()
        {
            // Each Pw subclass leaves OperationSuccessful false and its outputs unset when the
            // integration is not initialized.
            if (!this.CheckIntegrationAvailable())
                return;

            string localFilePath;
            string documentTitle;
            // ReadOnly is passed in and out through a local and copied back only when the dialog
            // returns true, so a cancelled dialog leaves ReadOnly, LocalFilePath and DocumentTitle
            // as they were.
            bool readOnly = this.ReadOnly;
            if (!SynchronizerSupport.IsmPwIntegration.Instance.OpenIsmDocumentDlg(out localFilePath, out documentTitle, ref readOnly))
                return;

            this.LocalFilePath = localFilePath;
            this.DocumentTitle = documentTitle;
            this.ReadOnly = readOnly;
            this.SetOperationSuccessful();
        }
    }

    public class PwSaveRepositoryDialog : PwIntegrationTask
    {
        public string LocalFilePath { get; set; }
        public string FileName { get; set; }
        protected override void ExecuteInternal()
        {
            if (!this.CheckIntegrationAvailable())
                return;

            // LocalFilePath is both the suggested path and the result; it is updated only when
            // SaveIsmDocumentDlg returns true.
            string localFilePath = this.LocalFilePath;
            if (!SynchronizerSupport.IsmPwIntegration.Instance.SaveIsmDocumentDlg(this.FileName, ref localFilePath))
                return;

            this.LocalFilePath = localFilePath;
            this.SetOperationSuccessful();
        }
    }

    public class PwIsProjectWiseDocument : PwIntegrationTask
    {
        public string LocalFilePath { get; set; }
        public bool IsOpen { get; private set; }
        public bool IsOutToMe { get; private set; }
        public bool IsProjectWiseDocument { get; private set; }
        protected override void ValidateParameters()
        {
            IsmExceptionHelper.CheckForNullArgument(this.LocalFilePath, "LocalFilePath");
        }
        protected override void ExecuteInternal()
        {
            if (!this.CheckIntegrationAvailable())
                return;

            bool isOpen;
            bool isOutToMe;
            // All three outputs are written on every available call, so a path that is not such a
            // document still counts as a successful query with IsProjectWiseDocument false.
            this.IsProjectWiseDocument = SynchronizerSupport.IsmPwIntegration.Instance.IsProjectWiseDocument(this.LocalFilePath, out isOpen, out isOutToMe);
            this.IsOpen = isOpen;
            this.IsOutToMe = isOutToMe;
            this.SetOperationSuccessful();
        }
    }

    public class PwGetDocumentProperties : PwIntegrationTask
    {
        public string LocalFilePath { get; set; }
        public string DocumentTitle { get; private set; }
        public string DocumentMoniker { get; private set; }
        protected override void ValidateParameters()
        {
            IsmExceptionHelper.CheckForNullArgument(this.LocalFilePath, "LocalFilePath");
        }
        protected override void ExecuteInternal()
        {
            if (!this.CheckIntegrationAvailable())
                return;

            string documentTitle;
            string documentMoniker;
            // The title and moniker are assigned only when GetDocumentProperties returns true;
            // otherwise they keep any earlier values.
            if (!SynchronizerSupport.IsmPwIntegration.Instance.GetDocumentProperties(this.LocalFilePath, out documentTitle, out documentMoniker))
                return;

            this.DocumentTitle = documentTitle;
            this.DocumentMoniker = documentMoniker;
            this.SetOperationSuccessful();
        }
    }

    public class PwGetAllOpenDocuments : PwIntegrationTask
    {
        public string[] LocalFilePaths { get; private set; }
        protected override void ExecuteInternal()
        {
            if (!this.CheckIntegrationAvailable())
                return;

            string[] localFilePaths;
            // LocalFilePaths stays null unless GetAllOpenedDocuments returns true.
            if (!SynchronizerSupport.IsmPwIntegration.Instance.GetAllOpenedDocuments(out localFilePaths))
                return;

            this.LocalFilePaths = localFilePaths;
            this.SetOperationSuccessful();
        }
    }

    public class PwOpenDocument : PwIntegrationTask
    {
        public string LocalFilePath { get; set; }
        public bool ReadOnly { get; set; }
        protected override void ValidateParameters()
        {
            IsmExceptionHelper.CheckForNullArgument(this.LocalFilePath, "LocalFilePath");
        }
        protected override void ExecuteInternal()
        {
            if (!this.CheckIntegrationAvailable())
                return;

            // OpenDocument may replace the path through its ref parameter, and the replacement is
            // stored only on success.
            string localFilePath = this.LocalFilePath;
            if (!SynchronizerSupport.IsmPwIntegration.Instance.OpenDocument(ref localFilePath, this.ReadOnly))
                return;

            this.LocalFilePath = localFilePath;
            this.SetOperationSuccessful();
        }
    }

    public class PwCloseDocument : PwIntegrationTask
    {
        public string LocalFilePath { get; set; }
        public bool FreeDocument { get; set; }
        protected override void ValidateParameters()
        {
            IsmExceptionHelper.CheckForNullArgument(this.LocalFilePath, "LocalFilePath");
        }
        protected override void ExecuteInternal()
        {
            if (!this.CheckIntegrationAvailable())
                return;

            // OperationSuccessful mirrors the result of CloseDocument; FreeDocument is passed
            // through unchanged.
            if (!SynchronizerSupport.IsmPwIntegration.Instance.CloseDocument(this.LocalFilePath, this.FreeDocument))
                return;

            this.SetOperationSuccessful();
        }
    }

    /// <summary>
    /// Treats a repository as valid when a connection to DgnPath opens without throwing, and also
    /// reports whether its schema is the current version.
    /// </summary>
    public class IsValidIsmRepository : IsmEngineTask
    {
        public string DgnPath { get; set; }
        public bool CheckWritePermissions { get; set; }
        public bool IsValid { get; private set; }
        public bool IsCurrentVersion { get; private set; }
        protected override void ValidateParameters()
        {
            IsmExceptionHelper.CheckForNullArgument(this.DgnPath, "DgnPath");
        }
        protected override void ExecuteInternal()
        {
            try
            {
                using (DgnRepository.IsmDgnRepository dgnRepository = new DgnRepository.IsmDgnRepository(this.DgnPath))
                {
                    // Passes the negation of CheckWritePermissions, so asking for write permission
                    // passes false.
                    dgnRepository.OpenConnection(!this.CheckWritePermissions);
                    this.IsCurrentVersion = IsmSchema.IsCurrentVersion(dgnRepository.ConnectionSchema);
                    this.IsValid = true;
                }
            }
            catch (Exception)
            {
                // IsValid is reset before the rethrow, so after a failed open Execute returns
                // false with IsValid false and the cause in LastException.
                this.IsValid = false;
                throw;
            }
        }
    }

    public class ImportIfc : IsmEngineTask
    {
        public string IfcPath { get; set; }
        public string TargetTxrPath { get; set; }
        public bool OperationCompleted { get; private set; }
        /// <summary>
        /// Passed straight to the IFC conversion and not validated, so it may be null.
        /// </summary>
        public System.Collections.Generic.IList<string> TableSectionStandards { get; set; }

        internal override SynchronizerSupport.IsmLicensingManager.IsmFeatures GetTaskFeature()
        {
            return SynchronizerSupport.IsmLicensingManager.IsmFeatures.IfcImport;
        }

        protected override void ValidateParameters()
        {
            IsmExceptionHelper.CheckForNullArgument(this.IfcPath, "IfcPath");
            IsmExceptionHelper.CheckForNullArgument(this.TargetTxrPath, "TargetTxrPath");
        }

        protected override void ExecuteInternal()
        {
            // OperationCompleted records the converter's bool result; a false result is not an
            // exception, so Execute still returns true.
            if (IfcIO.IsmIfcIO.IfcToTxr(this.IfcPath, this.TargetTxrPath, this.TableSectionStandards))
                this.OperationCompleted = true;
        }
    }

    public class ShowRevisionHistory : IsmEngineTask
    {
        public string DgnPath { get; set; }
        public bool LatestVersionChanged { get; private set; }

        protected override void ValidateParameters()
        {
            IsmExceptionHelper.CheckForNullArgument(this.DgnPath, "DgnPath");
        }

        protected override void ExecuteInternal()
        {
            // Opening the connection before the form means a repository that cannot be opened
            // throws here and no dialog is shown; the connection is disposed before the form opens
            // the path itself.
            using (DgnRepository.IsmDgnRepository dgnRepository = new DgnRepository.IsmDgnRepository(this.DgnPath))
            {
                dgnRepository.OpenConnection(true);
            }

            using (DesignHistoryForm displayForm = new DesignHistoryForm(this.DgnPath))
            {
                displayForm.ShowDialog();
                // Read after the modal dialog closes but before the form is disposed.
                this.LatestVersionChanged = displayForm.ChangedLatestVersion;
            }
        }
    }

    public class GetDesignHistory : IsmEngineTask
    {
        public string DgnRepositoryPath { get; set; }
        public int[] MajorRevisions { get; protected set; }
        public int[] MinorRevisions { get; protected set; }
        public string[] Authors { get; protected set; }
        public string[] Descriptions { get; protected set; }
        protected override void ValidateParameters()
        {
            IsmExceptionHelper.CheckForNullArgument(this.DgnRepositoryPath, "DgnRepositoryPath");
        }
        protected override void ExecuteInternal()
        {
            using (var dgnRepository = new DgnRepository.IsmDgnRepository(this.DgnRepositoryPath))
            {
                dgnRepository.OpenConnection(true);

                int[] majorRevisions;
                int[] minorRevisions;
                string[] authors;
                string[] descriptions;
                // A false result becomes an exception carrying the repository path, so the four
                // result arrays are assigned only when history retrieval succeeds.
                if (!DgnRepository.IsmDgnRepositoryHistory.GetDesignHistoryRevisionInfos(dgnRepository, out majorRevisions, out minorRevisions, out authors, out descriptions))
                    IsmExceptionHelper.ThrowInternalError(string.Format(Resources.Error_FailedToGetDesignHistory, this.DgnRepositoryPath));

                this.MajorRevisions = majorRevisions;
                this.MinorRevisions = minorRevisions;
                this.Authors = authors;
                this.Descriptions = descriptions;
            }
        }
    }

    /// <summary>
    /// Builds a new repository at DgnPath from a TXR file without user interaction; HistoryLog may
    /// be null since it is not validated.
    /// </summary>
    public class CreateRepository : IsmEngineTask
    {
        public string TxrPath { get; set; }
        public string DgnPath { get; set; }
        public string HistoryLog { get; set; }

        internal override SynchronizerSupport.IsmLicensingManager.IsmFeatures GetTaskFeature()
        {
            return SynchronizerSupport.IsmLicensingManager.IsmFeatures.CreateRepositoryNoUI;
        }
        protected override void ValidateParameters()
        {
            IsmExceptionHelper.CheckForNullArgument(this.TxrPath, "TxrPath");
            IsmExceptionHelper.CheckForNullArgument(this.DgnPath, "DgnPath");
            // Refuses an existing target before any work, and CreateRepositoryWithUi inherits this
            // check.
            if (System.IO.File.Exists(DgnPath))
                IsmExceptionHelper.Throw(string.Format(Resources.Error_FileAlreadyExists, this.DgnPath));
        }

        protected override void ExecuteInternal()
        {
            ExchangeUtilities.TxrToDgn(TxrPath, DgnPath, this.HistoryLog, true);
        }
    }

    /// <summary>
    /// Lets the user review the TXR content as a change set in a temporary repository, then creates
    /// the real repository at DgnPath and commits only the accepted changes.
    /// </summary>
    public class CreateRepositoryWithUi : CreateRepository
        {
        public string ApplicationModelId { get; set; }

        public bool OperationCompleted { get; protected set; }

        internal override SynchronizerSupport.IsmLicensingManager.IsmFeatures GetTaskFeature()
        {
            return SynchronizerSupport.IsmLicensingManager.IsmFeatures.CreateRepositoryUI;
        }

        /// <summary>
        /// The finally block runs on success, on exceptions and when the user declines the exchange
        /// UI, so the wait form is closed and the temporary file removed in all three cases.
        /// </summary>
        protected override void ExecuteInternal()
        {
            string tempDgnPath = null;
            Bentley.EC.Persistence.ChangeSet acceptedChangeSet = null;
            try
            {
                SynchronizerSupport.SynchronizerWaitForm.ShowForm(Resources.ExchangeUiWait_LoadingChangeManagement);

                // The temporary repository holds the TXR content only to produce the change set
                // shown in the exchange UI.
                tempDgnPath = IsmUtilities.GenerateRandomTempDgnPath();

                bool isMajorChangeSet;
                string changeSetDescription;
                using (var tempRepostiory = new DgnRepository.IsmDgnRepository(tempDgnPath))
                {
                    tempRepostiory.CreateRepository(false);
                    var ismInstances = IsmTxrIO.ReadTxr(TxrPath, true);
                    var targetObjectSet = tempRepostiory.GetSourceObjectSet(ismInstances, null, false);

                    using (var exchangeForm = new IsmExchangeUI())
                    {
                        // All changes start out accepted and the always-reject option is off.
                        exchangeForm.StartAllAccepted = true;
                        exchangeForm.UseAlwaysReject = false;
                        exchangeForm.TargetRepositoryPath = this.DgnPath;
                        exchangeForm.WorkingRepository = tempRepostiory;
                        exchangeForm.SourceObjectSet = targetObjectSet;

                        // When ShowUI returns false the task ends here without creating the
                        // target, and OperationCompleted stays false.
                        if (!exchangeForm.ShowUI())
                            return;

                        // The change set is kept past the disposal of the form and the temporary
                        // repository and is disposed in the finally block below.
                        acceptedChangeSet = exchangeForm.AcceptedChangeSet;
                        isMajorChangeSet = exchangeForm.IsMajorChange;
                        changeSetDescription = exchangeForm.CommitMessageText;
                    }
                }

                using (var targetRepository = new DgnRepository.IsmDgnRepository(this.DgnPath) { ApplicationModelId = this.ApplicationModelId })
                {
                    // The target is created with setupForExchange true, and the accepted change
                    // set becomes its first commit with the user's description and major-change
                    // flag.
                    targetRepository.CreateRepository(/*setupForExchange:*/ true);
                    targetRepository.CommitChangeSet(acceptedChangeSet, /*closeConnection*/ false, changeSetDescription, isMajorChangeSet);
                }
                this.OperationCompleted = true;
            }
            finally
            {
                if (null != acceptedChangeSet)
                    acceptedChangeSet.Dispose();

                IsmUtilities.RemoveFileIfExists(tempDgnPath);

                SynchronizerSupport.SynchronizerWaitForm.CloseForm();
            }
        }
    }

    public class DgnToFsr : IsmEngineTask
    {
        public string FsrPath { get; set; }
        public string DgnPath { get; set; }
        protected override void ValidateParameters()
        {
            IsmExceptionHelper.CheckForNullArgument(this.FsrPath, "FsrPath");
            IsmExceptionHelper.CheckForNullArgument(this.DgnPath, "DgnPath");
        }

        protected override void ExecuteInternal()
        {
            // Both paths are checked for null in ValidateParameters; the conversion itself is
            // delegated unchanged.
            ExchangeUtilities.DgnToFsr(this.DgnPath, this.FsrPath);
        }
    }

    public class DgnToTxr : IsmEngineTask
    {
        /// <summary>
        /// Public fields rather than properties, set directly by the caller.
        /// </summary>
        public string DgnPath;
        public string TxrPath;

        protected override void ValidateParameters()
        {
            IsmExceptionHelper.CheckForNullArgument(this.TxrPath, "TxrPath");
            IsmExceptionHelper.CheckForNullArgument(this.DgnPath, "DgnPath");
        }

        protected override void ExecuteInternal()
        {
            // The three nulls and LeaveUntouched are fixed choices here, so this task cannot pass
            // other options to DgnToTxr.
            ExchangeUtilities.DgnToTxr(DgnPath, null, null, null, TxrPath, EcInstanceIdHandling.LeaveUntouched);
        }
    }

    public class FsrToDgn : IsmEngineTask
    {
        public string FsrPath;
        public string DgnPath;
        /// <summary>
        /// Not validated, so it may be null when passed to the conversion.
        /// </summary>
        public string HistoryLogMessage;

        protected override void ValidateParameters()
        {
            IsmExceptionHelper.CheckForNullArgument(this.FsrPath, "FsrPath");
            IsmExceptionHelper.CheckForNullArgument(this.DgnPath, "DgnPath");
        }

        protected override void ExecuteInternal()
        {
            ExchangeUtilities.FsrToDgn(this.FsrPath, this.DgnPath, this.HistoryLogMessage);
        }
    }

}
