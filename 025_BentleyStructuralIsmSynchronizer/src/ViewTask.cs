/*
 * Implements the view command: it resolves a repository read-only and shows it with a DisplayDgn
 * engine task. DisplayRepository is protected so a subclass can supply its own path and origin
 * flag. It closes any IsmPwIntegration document in the finally block after the display task
 * returns or throws.
 */
using System;

using Bentley.Structural.Ism.Engine.Tasks;
using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.SynchronizerUI
{
    class ViewTask : SynchronizerUITaskBase
    {
        private readonly DisplayDgn m_engineTask = new DisplayDgn();

        public override SynchronizerUITask TaskType
        {
            get { return SynchronizerUITask.View; }
        }

        public override string[] CommandLineOptions
        {
            get { return new string[]{"view"}; }
        }

        public override void ExecuteFromCommandLine(string[] args, int startIndex)
        {
            InitializeEngine();

            string repositoryPath;
            bool fromPW;
            // Viewing asks the selection dialogs for read-only access.
            bool readOnlyMode = true;
            if (!FetchIsmRepositoryPath(args, startIndex, ref readOnlyMode, out repositoryPath, out fromPW))
            {
                return;
            }

            DisplayRepository(repositoryPath, fromPW);
        }

        /// <summary>
        /// fromPW controls the cleanup: when it is true and the path is non-empty, the document is
        /// closed with false after display, even if the engine failed.
        /// </summary>
        protected void DisplayRepository(string repositoryPath, bool fromPW)
        {
            try
            {
                //call engine
                m_engineTask.DgnPath = repositoryPath;
                // A false result is turned into an exception carrying LastException as its inner
                // exception, after which the finally block still runs.
                if (!m_engineTask.Execute(false))
                {
                    throw new Exception(Resources.Error_ViewRepository, m_engineTask.LastException);
                }
            }
            finally
            {
                if (fromPW && !string.IsNullOrEmpty(repositoryPath))
                {
                    IsmPwIntegration.Instance.CloseDocument(repositoryPath, false);
                }
            }
        }
    }
}
