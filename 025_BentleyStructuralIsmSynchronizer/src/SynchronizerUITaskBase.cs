/*
 * Defines the command kinds and the abstract base shared by every synchronizer UI task. The base
 * provides one-time engine initialization and repository path resolution. FetchIsmRepositoryPath
 * first tries a command-line path, and if there is none or the user chooses to retry,
 * SelectIsmDgnPath loops through IsmPwIntegration and local file dialogs until a valid repository
 * is chosen or the user cancels. Both validators show a Yes/No/Cancel message on failure, and only
 * Yes sends the user back to selection.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.Engine;
using Bentley.Structural.Ism.Engine.Tasks;
using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.SynchronizerUI
{
    /// <summary>
    /// Each value here is returned as TaskType by exactly one task in the factory registry, so
    /// lookup by value always finds a match.
    /// </summary>
    enum SynchronizerUITask
    {
        View,
        ViewFromPw,
        Edit,
        History,
        ImportIfc,
        ExportIfc,
        PublishIModel,
        Help
    }

     abstract class SynchronizerUITaskBase
    {
        /// <summary>
        /// This static flag is shared by all task types, so the engine is initialized once per
        /// process no matter which tasks run.
        /// </summary>
        private static bool s_engineInitialized = false;

        public abstract SynchronizerUITask TaskType
        {
            get;
        }

        public abstract string[] CommandLineOptions
        {
            get;
        }

        public abstract void ExecuteFromCommandLine(string[] args, int startIndex);

        /// <summary>
        /// The default runs the command-line path with no arguments. Since index 0 is not below
        /// length 0, tasks that use FetchIsmRepositoryPath go straight to interactive selection.
        /// </summary>
        public virtual void Execute()
        {
            ExecuteFromCommandLine(new string[] {}, 0);
        }

        /// <summary>
        /// Every ExecuteFromCommandLine shown calls this before using engine tasks. Later calls do
        /// nothing.
        /// </summary>
        protected static void InitializeEngine()
        {
            if (!s_engineInitialized)
            {
                IsmEngine.InitializeForInteractiveMode();
                s_engineInitialized = true;
            }
        }

        /// <summary>
        /// Loops until a repository is accepted or the user gives up. Each pass first offers the
        /// IsmPwIntegration dialog and falls back to a local OpenFileDialog when that returns
        /// false. A retry from either branch restarts the loop at the IsmPwIntegration dialog. On
        /// success repositoryPath is set and fromPw says which branch produced it. On cancellation
        /// the method returns false with repositoryPath null.
        /// </summary>
        protected static bool SelectIsmDgnPath(ref bool readOnly, out string repositoryPath, out bool fromPw)
        {
            repositoryPath = null;
            fromPw = false;

            string pwDocument, localCopy;
            bool pwDocSelected;
            bool fromPwOpened;
            bool fromPwFailed;
            bool retry;

            while (true)
            {
                // readOnly is forwarded by reference, so the dialog can change the caller's
                // read-only request.
                pwDocSelected = IsmPwIntegration.Instance.OpenIsmDocumentDlg(out pwDocument, out localCopy, ref readOnly);
                if (pwDocSelected)
                {
                    //at this point 3 optoins:
                    //1. User cancelled out of dialog - enter() returns false
                    //2. Dialog returned but the progress of download failed - return value false. pwDocument will be empty.
                    //3. All ok - progress succeeded - return true

                    //catch 1
                    if (string.IsNullOrEmpty(pwDocument))
                    {
                        return false;
                    }

                    //now validate that what is downloaded is a valid repository
                    fromPwOpened = ValidateRepositorySelectionFromPW(pwDocument, localCopy, out fromPwFailed);
                    // The first argument, pwDocument, is what the validator checks on disk and
                    // passes to the validity task. The second argument is used only in its
                    // messages.
                    if (!fromPwOpened)
                    {
                        //close and free the document opened.
                        try
                        {
                            // A rejected document is closed with true, whereas accepted documents
                            // are later closed by the tasks with false. Failure to close is logged
                            // and does not stop selection.
                            IsmPwIntegration.Instance.CloseDocument(pwDocument, true);
                        }
                        catch (Exception ex)
                        {
                            IsmLogger.error("Failed to free PW document. Details below");
                            IsmLogger.error(ex);
                        }

                        if (fromPwFailed)
                        {
                            // Retrying after a rejected document reopens the IsmPwIntegration
                            // dialog.
                            continue;
                        }
                        return false;
                    }

                    repositoryPath = pwDocument;
                    fromPw = true;
                    return true;
                }
                else
                {
                    // Disposing the dialog in using frees it on every exit, including return and
                    // continue.
                    using (OpenFileDialog openDialog = new OpenFileDialog())
                    {
                        openDialog.Title = Resources.MessageTitle_SelectLocal;
                        openDialog.InitialDirectory = SynchronizerUiUtils.GetDefaultIsmFilesDirectory();
                        openDialog.SupportMultiDottedExtensions = true;
                        openDialog.DefaultExt = Resources.FileExtension_IsmDgnRepository;
                        openDialog.Filter = Resources.FileFilter_IsmDgnRepository;
                        openDialog.RestoreDirectory = true;

                        if (DialogResult.OK != openDialog.ShowDialog())
                        {
                            return false;
                        }

                        bool fileValidated = ValidateLocalRepositorySelection(openDialog.FileName, out retry);
                        if (!fileValidated)
                        {
                            if (retry)
                            {
                                // continue restarts the outer loop, so a local retry shows the
                                // IsmPwIntegration dialog again before the file dialog.
                                continue;
                            }
                            return false;
                        }

                        repositoryPath = openDialog.FileName;
                        fromPw = false;
                    }

                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true only if localPath exists on disk and IsValidIsmRepository accepts it.
        /// Otherwise it shows a message titled with documentTitle and sets retry from the user's
        /// choice.
        /// </summary>
        protected static bool ValidateRepositorySelectionFromPW(string localPath, string documentTitle, out bool retry)
        {
            IsmExceptionHelper.CheckForNullArgument(localPath, "localPath");
            IsmExceptionHelper.CheckForNullArgument(documentTitle, "documentTitle");
            
            retry = false;

            //if can't checkout then display the error option and return false
            if (!File.Exists(localPath))
            {
                string msg = string.Format(Resources.Message_FailedToCheckoutFromPW, documentTitle);
                DialogResult result = MessageBox.Show(msg, Resources.MessageTitle_SelectFromPW, MessageBoxButtons.YesNoCancel);

                // Yes means retry; No and Cancel both leave retry false, which ends selection.
                retry = (result == DialogResult.Yes);
                return false;
            }


            //if checked out local version is not an ISM repository then display proper message and return false.
            IsValidIsmRepository isValidRepoTask = new IsValidIsmRepository();
            // Execute's return value is ignored, and the decision rests only on IsValid.
            isValidRepoTask.DgnPath = localPath;
            isValidRepoTask.Execute(false);

            if (!isValidRepoTask.IsValid)
            {
                string msg = string.Format(Resources.Message_RepositoryNotValidPW, documentTitle);
                DialogResult result = MessageBox.Show(msg,
                                                      Resources.MessageTitle_SelectFromPW,
                                                      MessageBoxButtons.YesNoCancel);

                retry = (result == DialogResult.Yes);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same checks as the IsmPwIntegration validator, but on a local path: the file must exist
        /// and IsValidIsmRepository must report it valid. The messages name filePath itself.
        /// </summary>
        protected static bool ValidateLocalRepositorySelection(string filePath, out bool retry)
        {
            IsmExceptionHelper.CheckForNullArgument(filePath, "filePath");

            retry = false;

            //if the file doesn't exist then display the error option and return false
            if (!File.Exists(filePath))
            {
                string msg = string.Format(Resources.Message_FileDoesNotExist, filePath);
                DialogResult result = MessageBox.Show(msg, Resources.MessageTitle_SelectLocal, MessageBoxButtons.YesNoCancel);

                retry = (result == DialogResult.Yes);
                return false;
            }


            //if the file is not an ISM repository then display proper message and return false.
            IsValidIsmRepository isValidRepoTask = new IsValidIsmRepository();
            isValidRepoTask.DgnPath = filePath;
            isValidRepoTask.Execute(false);

            if (!isValidRepoTask.IsValid)
            {
                string msg = string.Format(Resources.Message_RepositoryNotValid, filePath);
                DialogResult result = MessageBox.Show(msg,
                                                      Resources.MessageTitle_SelectLocal,
                                                      MessageBoxButtons.YesNoCancel);
                // Only Yes allows another attempt.
                retry = (result == DialogResult.Yes);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Resolves the repository for a task. If args[index] exists and validates, it is returned
        /// with fromPw false and no dialogs are shown. If it fails and the user declines to retry,
        /// the method returns false. If it fails with Yes, or no argument exists, interactive
        /// selection decides the result.
        /// </summary>
        protected static bool FetchIsmRepositoryPath(string[] args, int index, 
                                                    ref bool openAsReadOnly,
                                                    out string repositoryPath, out bool fromPw)
        {
            fromPw = false;
            repositoryPath = null;

            //short circuit of args or empty string
            if (index < args.Length)
            {
                bool retry;
                bool validated = ValidateLocalRepositorySelection(args[index], out retry);

                if (validated)
                {
                    repositoryPath = args[index];
                    fromPw = false;
                    return true;
                }

                // Falling through here on Yes leads to the dialogs rather than to re-checking the
                // same argument.
                if (!retry)
                {
                    return false;
                }
            }
            
            return SelectIsmDgnPath(ref openAsReadOnly, out repositoryPath, out fromPw);
        }
    }
}
