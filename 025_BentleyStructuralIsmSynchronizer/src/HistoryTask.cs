/*
 * Implements the history command by running a ShowRevisionHistory engine task on a repository that
 * is selected writable. It follows the same steps as the other repository tasks: select, run the
 * engine task, wrap a failure, then close any IsmPwIntegration document in the finally block.
 */
using System;
using System.Windows.Forms;

using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.Engine.Tasks;
using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.SynchronizerUI
{
    class HistoryTask : SynchronizerUITaskBase
    {
        private readonly ShowRevisionHistory m_engineTask = new ShowRevisionHistory();

        public override SynchronizerUITask TaskType
        {
            get { return SynchronizerUITask.History; }
        }

        public override string[] CommandLineOptions
        {
            get { return new string[]{"history"}; }
        }

        public override void ExecuteFromCommandLine(string[] args, int startIndex)
        {
            InitializeEngine();

            string repositoryPath;
            bool fromPW;
            // History requests a non-read-only selection, like edit; the value returned through
            // ref is not read afterwards.
            bool readOnlyMode = false;
            if (!FetchIsmRepositoryPath(args, startIndex, ref readOnlyMode, out repositoryPath, out fromPW))
            {
                return;
            }

            try
            {
                //call engine
                m_engineTask.DgnPath = repositoryPath;
                // This engine task takes DgnPath, whereas the export and publish tasks set
                // TxrOrDgnPath.
                if (!m_engineTask.Execute(false))
                {
                    throw new Exception(Resources.Error_ShowHistory, m_engineTask.LastException);
                }
            }
            finally
            {
                // The close runs even when the engine throws, so a document opened for history is
                // released on every path that reached this try.
                if (fromPW && !string.IsNullOrEmpty(repositoryPath))
                {
                    IsmPwIntegration.Instance.CloseDocument(repositoryPath, false);
                }
            }
        }
    }
}
