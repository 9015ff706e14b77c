using System.Collections.Generic;
using Bentley.EC.Persistence;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;
using Bentley.DesignSync.Interfaces;
using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.Engine.Tasks
{
    /// <summary>
    /// Applies filtered TXR data to a DGN repository as a single committed change set with a
    /// history message.
    /// </summary>
    public class UpdateRepository : IsmEngineTask
    {
        #region Task API
        /// <summary>
        /// Path to DGN repository where the TXR data is to be applied.
        /// </summary>
        public string DgnRepositoryPath { get; set; }
        /// <summary>
        /// Path to DLL containing SourceFilter class (or null if none).
        /// </summary>
        public string FilterDllPath { get; set; }
        /// <summary>
        /// Class name of source filter (or null if none).
        /// </summary>
        public string FilterClassName { get; set; }
        /// <summary>
        /// Initialization string for source filter (or null if none).
        /// </summary>
        public string FilterInitializer { get; set; }
        /// <summary>
        /// Path to the application TXR file.
        /// </summary>
        public string AppTxrPath { get; set; }
        /// <summary>
        /// History log message to apply.
        /// </summary>
        public string HistoryLogMessage { get; set; }
        /// <summary>
        /// Whether to mark this update as a major change.
        /// </summary>
        public bool IsMajorChange { get; set; }

        internal override IsmLicensingManager.IsmFeatures GetTaskFeature()
        {
            return IsmLicensingManager.IsmFeatures.UpdateRepositoryNoUI;
        }

        protected override void ValidateParameters()
        {
            IsmExceptionHelper.CheckForNullArgument(DgnRepositoryPath, "DgnRepositoryPath");
            IsmExceptionHelper.CheckForNullArgument(AppTxrPath, "AppTxrPath");
        }

        /// <summary>
        /// Subclasses override this to change how property values are compared when the change set
        /// is built; Standard is the default.
        /// </summary>
        protected virtual IsmPropertyComparer.ComparerMode GetComparerMode()
        {
            return IsmPropertyComparer.ComparerMode.Standard;
        }
        #endregion // Task API

        #region Task implementation
        protected override void ExecuteInternal()
        {
            // Upgrade the schema to current
            IsmDgnRepositoryUpgrader.Upgrade(DgnRepositoryPath, false);

            // Create a source object set from the updated DB (dest)
            // and the TXR data (src).
            using (IsmDgnRepository repository = new IsmDgnRepository(DgnRepositoryPath))
            {
                // Opened read/write, because the change set is committed to this repository.
                repository.OpenConnection(false);

                // Determine what data the filter would extract from the stored DB
                IsmModelFilter filter = new IsmModelFilter(FilterDllPath, FilterClassName, FilterInitializer);
                IsmModel filteredDbDataModel = IsmModel.CreateFromTxr(AppTxrPath, EcInstanceIdHandling.Reassign);
                // With no effective filter, the whole TXR model is used as the source data.
                if (filter.HasEffectiveFilter)
                {
                    IsmModel dbModel = IsmModel.CreateFromRepository(repository, null, EcInstanceIdHandling.Reassign);
                    // Changes are tracked so the edits the filter makes to the stored model can be
                    // captured as a list of changes.
                    dbModel.TrackChanges(ModelChangeHandling.ReverseFilter);

                    filter.FilterModel(IsmApiImplementation.GetApi(), dbModel);

                    ModelChangeHandling modelChangeHandling;
                    List<IsmModelChange> trackedModelChanges = dbModel.GetTrackedChanges(out modelChangeHandling);
                    dbModel.StopTrackingChanges();

                    // Undoing the filter's changes on the TXR model is meant to restore the stored
                    // data the filter removed, so the commit below does not delete it.
                    filteredDbDataModel.UndoChanges(trackedModelChanges, ModelChangeHandling.ReverseFilter);
                    // Undo may leave objects that are no longer valid; they are removed before the
                    // model is updated.
                    filteredDbDataModel.RemoveInvalidObjects(null);
                    filteredDbDataModel.UpdateModel();
                }

                repository.ComparerMode = this.GetComparerMode();

                // This scratch model is read after the filter step, so it holds the unfiltered
                // repository data to compare against. Its instances keep their ids in the file, so
                // the change set's updates and deletes name the stored instances.
                IsmModel dgnRepoScratchModel = IsmModel.CreateFromRepository(repository, null, EcInstanceIdHandling.LeaveUntouched);
                ISourceObjectSet sos = repository.GetSourceObjectSet(filteredDbDataModel, dgnRepoScratchModel, false);
                using (ChangeSet changeSet = sos.CreateChangeSet(false))
                {
                    // Import the changes into the repository.
                    repository.CommitChangeSet(changeSet, false, this.HistoryLogMessage, this.IsMajorChange);
                }
            }
        }
        #endregion // Task implementation
    }
}
