using System;

using Bentley.Structural.Ism.Engine.Tasks;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.SynchronizerUI
{
    /// <summary>
    /// Opens a named document management document directly, with no selection dialogs.
    /// </summary>
    class ViewFromPwTask : ViewTask
    {
        public override SynchronizerUITask TaskType
        {
            get { return SynchronizerUITask.ViewFromPw; }
        }

        public override string[] CommandLineOptions
        {
            get { return new string[] { "pw" }; }
        }

        public override void ExecuteFromCommandLine(string[] args, int startIndex)
        {
            InitializeEngine();

            // A document name is required after the option word; without one this is treated as an
            // internal error rather than a fallback to a dialog.
            if (startIndex >= args.Length)
            {
                IsmExceptionHelper.ThrowInternalError("Unexpected command line arguments");
            }

            //OpenFromPublisher is used by PW navigation application so don't use message to error out as that stops the navigator
            //namely don't call SynchronizerUITaskBase.ValidateRepositorySelectionFromPW
            string pwDocumentName = args[startIndex];

            string documentTitle, localPath;
            // The local path and title come back from the open call. Failure throws instead of
            // prompting, so the navigator that started this is not stopped by a modal message.
            if (!IsmPwIntegration.Instance.OpenDocument(pwDocumentName, 
                                                        out localPath, out documentTitle, 
                                                        true))
            {
                // Either the document was not available or a conflit could not be resolved.
                throw new Exception(Resources.Error_FailedToOpenPWDocument);
            }

            DisplayRepository(localPath, true);
        }
    }
}
