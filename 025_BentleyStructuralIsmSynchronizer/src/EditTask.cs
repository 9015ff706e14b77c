/*
 * Implements the edit command by launching a separate editor executable on an ISM repository and
 * waiting for it to close. The path comes from the base class, either from the command-line
 * argument or from interactive selection. A document that came through IsmPwIntegration is closed
 * in the finally block only after the editor process has exited.
 */
using System.Diagnostics;
using System.IO;

using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.SynchronizerUI
{
    class EditTask : SynchronizerUITaskBase
    {
        #region Virtual methods & Properties

        public override SynchronizerUITask TaskType
        {
            get { return SynchronizerUITask.Edit; }
        }

        public override string[] CommandLineOptions
        {
            get { return new string[] { "edit" }; }
        }

        public override void ExecuteFromCommandLine(string[] args, int startIndex)
        {
            InitializeEngine();

            string repositoryPath;
            bool fromPW;
            // Unlike view, export and publish, edit asks the selection dialogs for a writable
            // document. The flag is passed by reference, but its returned value is not used here.
            bool readOnlyMode = false;
            if (!FetchIsmRepositoryPath(args, startIndex, ref readOnlyMode, out repositoryPath, out fromPW))
            {
                return;
            }

            try
            {
                string dllDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                // Takes the directory two levels above the assembly's directory. For example, an
                // assembly in X\A\B\ gives dllDir X\A\B, then X\A, then bentley X, so the editor
                // is started from X\Editor\.
                string bentley = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(dllDir));
                string launchDir = bentley + Path.DirectorySeparatorChar + "Editor" + Path.DirectorySeparatorChar;

                string editorExe = launchDir + "Bentley.Structural.Ism.Editor.exe";

                Process newEditor = new Process();
                newEditor.StartInfo.FileName = editorExe;
                // Quotes the path so a repository path containing spaces reaches the editor as one
                // argument.
                newEditor.StartInfo.Arguments = string.Format("\"{0}\"", repositoryPath);
                newEditor.StartInfo.UseShellExecute = false;
                newEditor.Start();
                // Blocking here keeps the finally block from closing the document while the editor
                // still has it open.
                newEditor.WaitForExit();
            }
            finally
            {
                // Only documents obtained through IsmPwIntegration are closed; a local file chosen
                // by the user is left untouched.
                if (fromPW && !string.IsNullOrEmpty(repositoryPath))
                {
                    IsmPwIntegration.Instance.CloseDocument(repositoryPath, false);
                }
            }
        }

        #endregion
    }
}
