using System.IO;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;
using Bentley.Structural.Ism.SynchronizerSupport;
using Bentley.DesignSync.Differencing;

namespace Bentley.Structural.Ism.Engine.Tasks
{
    /// <summary>
    /// Writes filtered repository data, taken from the current file or from a historical revision,
    /// to a new temp TXR file.
    /// </summary>
    public class ReadFilteredRepository : IsmEngineTask
    {
        /// <summary>
        /// Path to DGN repository where the TXR data is to be applied.
        /// </summary>
        public string DgnRepositoryPath { get; set; }

        /// <summary>
        /// Major version number to read; if 0, read from the current file.
        /// </summary>
        public int MajorVersion { get; set; }

        /// <summary>
        /// Minor version number to read; if 0, read the latest version.
        /// </summary>
        public int MinorVersion { get; set; }

        /// <summary>
        /// FilterDLL to use.
        /// </summary>
        public string FilterDllPath { get; set; }

        /// <summary>
        /// Full name of SourceFilter class to use.
        /// </summary>
        public string FilterClassName { get; set; }

        /// <summary>
        /// Filter initialization string, may be null.
        /// </summary>
        public string FilterInitializer { get; set; }

        /// <summary>
        /// Path to target TXR file.
        /// </summary>
        public string TargetFilteredTxrPath { get; protected set; }

        internal override IsmLicensingManager.IsmFeatures GetTaskFeature()
        {
            // Running this task requires the AdminImport licence feature.
            return IsmLicensingManager.IsmFeatures.ReadRepositoryNoUI;
        }

        protected override void ValidateParameters()
        {
            // Filter fields may be null; only the repository path is required.
            IsmExceptionHelper.CheckForNullArgument(DgnRepositoryPath, "DgnRepositoryPath");
        }

        protected override void ExecuteInternal()
        {
            string historicalFile = null;

            try
            {
                // If needed, create historical repo and copy the target repo to it.
                string repoPath = this.DgnRepositoryPath;
                // Zero or a negative value reads the current file directly, and MinorVersion is
                // then ignored.
                if (this.MajorVersion > 0)
                {
                    historicalFile = IsmUtilities.GenerateRandomTempDgnPath();
                    // The rollback is done on a writable temp copy, so the repository at
                    // DgnRepositoryPath is left unchanged.
                    IsmUtilities.CopyFileEnsureWritable(this.DgnRepositoryPath, historicalFile);

                    // Roll back to the requested historical revision
                    IsmDgnRepositoryHistory.RecoverRevision(historicalFile, this.MajorVersion, this.MinorVersion, string.Empty);
                    // The rest of the method reads from the rolled-back copy.
                    repoPath = historicalFile;
                }

                // Create the target path and write the data there.
                string filteredPath = IsmUtilities.GenerateRandomTempPath();
                try
                {
                    ExchangeUtilities.DgnToTxr(
                        repoPath,
                        this.FilterDllPath,
                        this.FilterClassName,
                        this.FilterInitializer,
                        filteredPath,
                        EcInstanceIdHandling.Reassign);
                }
                catch
                {
                    // A partly written TXR is deleted before the exception is rethrown, so no
                    // output path is set on failure.
                    IsmUtilities.RemoveFileIfExists(filteredPath);
                    throw;
                }

                // The caller owns this temp file and must delete it.
                this.TargetFilteredTxrPath = filteredPath;
            }
            finally
            {
                // Delete the historical repository
                IsmUtilities.RemoveFileIfExists(historicalFile);
            }
        }
    }
}
