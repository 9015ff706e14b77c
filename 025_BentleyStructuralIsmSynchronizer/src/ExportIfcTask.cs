/*
 * Implements the exportifc command by running a WriteIfc engine task on a repository that is
 * selected read-only. Engine failure is turned into an exception that wraps the engine's last
 * exception. Any document opened through IsmPwIntegration is closed afterwards, whether the export
 * succeeded or not.
 */
using System;

using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.Engine.Tasks;
using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.SynchronizerUI
{
    class ExportIfcTask : SynchronizerUITaskBase
    {
        /// <summary>
        /// This task object is created once per task, and the factory keeps a single task instance.
        /// Repeated runs therefore reuse it and only reset TxrOrDgnPath.
        /// </summary>
        private readonly WriteIfc m_engineTask = new WriteIfc{IsDgn = true};

        public override SynchronizerUITask TaskType
        {
            get { return SynchronizerUITask.ExportIfc; }
        }

        public override string[] CommandLineOptions
        {
            get { return new string[]{"exportifc"}; }
        }

        public override void ExecuteFromCommandLine(string[] args, int startIndex)
        {
            InitializeEngine();

            string repositoryPath;
            bool fromPW;
            // Export only reads the repository, so the selection dialogs are asked for read-only
            // access.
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
                // Execute(false) reports failure by its return value, and the cause is read from
                // LastException.
                if (!m_engineTask.Execute(false))
                {
                    throw new Exception(Resources.Error_IFCExport, m_engineTask.LastException);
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
