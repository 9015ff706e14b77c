/*
 * Implements the publishimodel command by running a WriteIModelWithUi engine task on a repository
 * selected read-only. It follows the same steps as export: fetch the path, set TxrOrDgnPath, wrap
 * an engine failure, and close any IsmPwIntegration document in the finally block.
 */
using System;

using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.Engine.Tasks;
using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.SynchronizerUI
{
    class PublishIModelTask : SynchronizerUITaskBase
    {
        /// <summary>
        /// IsDgn is set once when the object is created. The factory keeps one instance of this
        /// task, so the same engine task serves every run.
        /// </summary>
        private readonly WriteIModelWithUi m_engineTask = new WriteIModelWithUi{IsDgn = true};

        public override SynchronizerUITask TaskType
        {
            get { return SynchronizerUITask.PublishIModel; }
        }

        public override string[] CommandLineOptions
        {
            get { return new string[]{"publishimodel"}; }
        }

        public override void ExecuteFromCommandLine(string[] args, int startIndex)
        {
            InitializeEngine();

            string repositoryPath;
            bool fromPW;
            // Publishing reads the repository only, so the selection dialogs receive a read-only
            // request.
            bool readOnlyMode = true;
            if (!FetchIsmRepositoryPath(args, startIndex,
                                        ref readOnlyMode,
                                        out repositoryPath, out fromPW))
            {
                return;
            }

            try
            {
                m_engineTask.TxrOrDgnPath = repositoryPath;
                // On failure the engine's LastException becomes the inner exception, so its
                // details survive in the thrown exception.
                if (!m_engineTask.Execute(false))
                {
                    throw new Exception(Resources.Error_IModelPublish, m_engineTask.LastException);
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
