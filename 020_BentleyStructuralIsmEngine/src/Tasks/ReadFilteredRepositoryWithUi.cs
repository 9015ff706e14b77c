using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.EC.Persistence;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;
using Bentley.Structural.Ism.SynchronizerSupport;
using Bentley.DesignSync.Differencing;
using Bentley.ECObjects.Instance;
using Bentley.DesignSync.Interfaces;

namespace Bentley.Structural.Ism.Engine.Tasks
{
    /// <summary>
    /// Like ReadFilteredRepository, but the user reviews the changes, and can cancel, before the
    /// TXR is written.
    /// </summary>
    public class ReadFilteredRepositoryWithUi : ReadFilteredRepository
    {
        /// <summary>
        /// VSA lets us specify which model of the application DGN is to be displayed after the import.
        /// </summary>
        public string ApplicationModelId { get; set; }

        /// <summary>
        /// Returns true if work was successfully completely.
        /// </summary>
        public bool OperationCompleted { get; private set; }

        /// <summary>
        /// Running this task requires the AdministrativeImportUi licence feature.
        /// </summary>
        internal override IsmLicensingManager.IsmFeatures GetTaskFeature()
        {
            return IsmLicensingManager.IsmFeatures.ReadRepositoryUI;
        }

        protected override void ExecuteInternal()
        {
            string historicalFile = null;
            string historicalPath = null;
            string workingFile = null;

            ChangeSet acceptedChangeSet = null;
            ChangeSet scratchChanges = null;
            try
            {
                // The wait form is always closed in the outer finally, including on cancel.
                SynchronizerWaitForm.ShowForm(Resources.ExchangeUiWait_LoadingChangeManagement);

                // If needed, create historical repo and copy the target repo to it.
                string repoPath = this.DgnRepositoryPath;
                if (this.MajorVersion > 0)
                {
                    historicalFile = IsmUtilities.GenerateRandomTempDgnPath();
                    IsmUtilities.CopyFileEnsureWritable(this.DgnRepositoryPath, historicalFile);

                    // Roll back to the requested historical revision
                    IsmDgnRepositoryHistory.RecoverRevision(historicalFile, this.MajorVersion, this.MinorVersion, string.Empty);
                    repoPath = historicalFile;
                }

                bool readOnly = false;
                // Load the target repository and create a view of objects filtered from the target. This is used
                // as the target source set and will be the base of the rejected/accepted change set result.
                IsmDgnRepository targetRepository = new IsmDgnRepository(repoPath);
                targetRepository.ApplicationModelId = this.ApplicationModelId;
                try
                {
                    try
                    {
                        // Read/write is tried first, so always-reject changes can be saved back to
                        // the repository later.
                        targetRepository.OpenConnection(readOnly);
                    }
                    catch
                    {
                        // Unable to open repository read/write. Try again - open in read-only mode. This may occur when attempting
                        // to extract data from a backup repository.
                        readOnly = true;
                        // If the read-only open also fails, the exception goes to the callers.
                        targetRepository.OpenConnection(readOnly);
                    }

                    // CreateNew gives the filtered instances fresh ids for the source object set.
                    IsmModel targetModel = ExchangeUtilities.CreateFilteredModel(targetRepository, this.FilterDllPath, this.FilterClassName,
                            this.FilterInitializer, EcInstanceIdHandling.Reassign);
                    List<IECInstance> sourceInstances = targetModel.CreateEcInstanceList(true);
                    ISourceObjectSet targetSos = targetRepository.GetSourceObjectSet(sourceInstances, null, true);

                    // Load the txr data into a temporary repository. This is used as the scratch source set and will provide the new data
                    workingFile = IsmUtilities.GenerateRandomTempDgnPath();
                    // The scratch repository receives only the changes the user accepts; its temp
                    // file is deleted in the outer finally.
                    IsmDgnRepository workingRepository = new IsmDgnRepository(workingFile);
                    try
                    {
                        workingRepository.CreateRepository(false);

                        // Have the user evaluate data changes
                        IsmExchangeUI ux = new IsmExchangeUI();
                        try
                        {
                            // Every change starts as accepted, so the user only has to reject
                            // changes.
                            ux.StartAllAccepted = true;
                            ux.ShowCommitMessage = false;
                            ux.TargetRepositoryPath = this.DgnRepositoryPath;
                            ux.RepositoryDisplayVersion = IsmSchema.GetVersionString(targetRepository.ConnectionSchema);
                            ux.WorkingRepository = workingRepository;
                            ux.SourceObjectSet = targetSos;
                            // A cancel returns with OperationCompleted false, so the outer finally
                            // deletes the temp files and no TXR is produced.
                            if (ux.ShowUI() == false)
                            {
                                // The user cancelled
                                return;
                            }
                            acceptedChangeSet = ux.AcceptedChangeSet;
                        }
                        finally
                        {
                            if (ux != null)
                            {
                                ((IDisposable)ux).Dispose();
                            }
                        }

                        SynchronizerWaitForm.ShowForm(Resources.ExchangeUiWait_ProcessingChanges);
                        // Always-reject entries are only persisted for the current file, never for
                        // a historical copy.
                        if (string.IsNullOrEmpty(historicalFile) && acceptedChangeSet.HasChanges == true)
                        {
                            // Filter out always-reject changes that are present in the accept set. This will look at the accepted change set for any
                            // source objects that are marked as AlwaysReject. If those exist, it will create changeSet with equivalent source objects
                            // in the scratch source set and mark them as ChangeSourceObjectState.Deleted.
                            //
                            // If the source object has no RdlInstance then it was erroneously associated and it is removed
                            // because it was not created by Bentley.Structural.Ism.
                            scratchChanges = SourceObjectSetHelper.ExtractRejectAlwaysInstances(acceptedChangeSet, false);
                            // Only changes flagged as always-reject are committed here; accepted
                            // data is never written to the target.
                            if (scratchChanges != null && scratchChanges.HasChanges == true)
                            {
                                if (readOnly == true)
                                {
                                    // We could not filter out the Always-reject changes because the repository is read-only - odd
                                    string title = Resources.CannotPersistAlwaysReject;
                                    string message = string.Format(Resources.CannotPersistAlwaysRejectToRO, this.DgnRepositoryPath);
                                    // Any answer but Yes cancels the whole task; Yes continues
                                    // without persisting the rejections.
                                    if (DialogResult.Yes != MessageBox.Show(message, title, MessageBoxButtons.YesNo))
                                    {
                                        // user says to cancel.
                                        return;
                                    }
                                }
                                else if(!string.IsNullOrEmpty(historicalFile))
                                {
                                    // We could not filter out the Always-reject changes because the repository is historical - odd
                                    string title = Resources.CannotPersistAlwaysReject;
                                    // historicalPath is never assigned in this method, so null is
                                    // passed to the format string.
                                    string message = string.Format(Resources.CannotPersistAlwaysRejectToHistorical, this.DgnRepositoryPath, historicalPath);
                                    if (DialogResult.Yes != MessageBox.Show(message, title, MessageBoxButtons.YesNo))
                                    {
                                        // user says to cancel.
                                        return;
                                    }
                                }
                                else
                                {
                                    // Write the changeSet to the repository so always-rejected changes are removed.
                                    targetRepository.CommitChangeSet(scratchChanges, true, Resources.CommitMessageAlwaysRejectUpdated, false);
                                }
                            }
                        }
                        // Write the accept changeset to the new repository.
                        workingRepository.CommitChangeSet(acceptedChangeSet, false, null, false);

                        // Write the new working repository to another txr
                        TargetFilteredTxrPath = IsmUtilities.GenerateRandomTempPath();
                        // No filter here, because the working repository already holds only the
                        // accepted data.
                        ExchangeUtilities.DgnToTxr(workingFile, null, null, null,
                            TargetFilteredTxrPath, EcInstanceIdHandling.Reassign);
                    }
                    finally
                    {
                        if (workingRepository != null)
                        {
                            // Close the working repository holding the current data.
                            ((IDisposable)workingRepository).Dispose();
                        }
                    }
                }
                finally
                {
                    if (targetRepository != null)
                    {
                        ((IDisposable)targetRepository).Dispose();
                    }
                }

                // This flag must be set last; the finally block relies on it to decide whether to
                // delete the output TXR.
                this.OperationCompleted = true;
            }
            finally
            {
                // If failure, remove the targetFilteredTxrPath if it was populated
                if (!OperationCompleted)
                {
                    // Clears any partial output left by a failure or a cancel, so a caller never
                    // sees a stale path.
                    IsmUtilities.RemoveFileIfExists(this.TargetFilteredTxrPath);
                    this.TargetFilteredTxrPath = null;
                }
                if (acceptedChangeSet != null)
                {
                    acceptedChangeSet.Dispose();
                }
                if (scratchChanges != null)
                {
                    scratchChanges.Dispose();
                }
                IsmUtilities.RemoveFileIfExists(workingFile);
                IsmUtilities.RemoveFileIfExists(historicalFile);

                SynchronizerWaitForm.CloseForm();
            }
        }
    }
}
