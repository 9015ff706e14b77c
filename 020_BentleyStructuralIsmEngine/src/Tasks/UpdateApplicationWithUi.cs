/*
 * Brings changes from a synchronizer text repository (TXR) back into the application, with a
 * review dialog in between. It opens the DGN repository, writable if it can and read-only
 * otherwise, and loads two models: the filtered objects from the repository and the updated
 * application model from the TXR. The updated model is written into a temporary working
 * repository, and the exchange dialog compares the two models there. Any always-reject changes in
 * what the user accepts are committed back to the repository when it is writable. The accepted set
 * is then parsed into the four result TXR paths. OperationCompleted becomes true only when the
 * whole path runs without a cancel.
 */
using System.Windows.Forms;
using Bentley.ECObjects.Instance;
using Bentley.EC.Persistence;
using Bentley.DesignSync.Interfaces;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;
using Bentley.Structural.Ism.SynchronizerSupport;
using Bentley.DesignSync.Differencing;

namespace Bentley.Structural.Ism.Engine.Tasks
	{
	/// <summary>
	/// This is updating the application on the mixer side by using a text repository coming from the synchronizer.
	/// </summary>
	public class UpdateApplicationWithUi : UpdateApplication
		{
		#region Task Results

		/// <summary>
		/// Copied onto the repository before its connection is opened.
		/// </summary>
		public string ApplicationModelId { get; set; }

		/// <summary>
		/// True if synchronization has been completed. False if cancelled.
		/// </summary>
		public bool OperationCompleted { get; private set; }

		#endregion

		#region Base

		/// <summary>
		/// Gets the feature necessary to access this plugin task. (Derived class might do more checks.)
		/// </summary>
		internal override IsmLicensingManager.IsmFeatures GetTaskFeature()
			{
			return IsmLicensingManager.IsmFeatures.UpdateApplicationUI;
			}

		#endregion

		/// <summary>
		/// Executes the operation.
		/// </summary>
		protected override void ExecuteInternal()
			{
			try
				{
				// The outer finally closes this wait form on every exit, including a cancel or an
				// exception; it is shown again with another message once the dialog closes.
				SynchronizerWaitForm.ShowForm(Resources.ExchangeUiWait_LoadingChangeManagement);

				bool readOnly = false;
				using (var ecrep = new IsmDgnRepository(DgnRepositoryPath)
					{
					ApplicationModelId = ApplicationModelId,
					})
					{
					// If opening for writing throws for any reason, the repository is opened again
					// read-only; an exception from that second attempt is not caught here. The
					// readOnly flag later decides whether always-reject changes can be stored.
					try
						{
						ecrep.OpenConnection(readOnly);
						}
					catch
						{
						readOnly = true;
						ecrep.OpenConnection(readOnly);
						}

					// load mixer objects
					IsmModel mixerModel = ExchangeUtilities.CreateFilteredModel(
						ecrep,
						FilterDllPath,
						FilterClassName,
						FilterInitializer,
						EcInstanceIdHandling.LeaveUntouched
						);

					// load repository objects
					var mixerInstances = mixerModel.CreateEcInstanceList(true);

					// load updated applicaiton model
					var updatedModel = IsmModel.CreateFromTxr(
						AppTxrPath,
						EcInstanceIdHandling.Reassign
						);

					var updatedInstances = updatedModel.CreateEcInstanceList(true);

					// create mapping which allows us to abitrarily match new items as well
					var syncIdToEcId = new System.Collections.Generic.Dictionary<string, string>();
					// The loop stops at the first relationship instance, so the map holds only the
					// instances listed before it.
					foreach (var instance in updatedInstances)
						{
						if (instance is Bentley.ECObjects.Instance.IECRelationshipInstance)
							break;

						var syncId = instance.GetPropertyValue("SyncId").StringValue;
						var ecId = instance.GetPropertyValue("Id").StringValue;

						// The indexer overwrites, so a repeated SyncId keeps the Id of its last
						// occurrence rather than throwing.
						syncIdToEcId[syncId] = ecId;
						}

					// These are declared outside the try so the finally can release them and
					// delete the temporary file at any point of failure or cancel.
					ChangeSet parsedChangeSet = null;
					ChangeSet invalidChanges = null;
					string mixerCopyPath = null;

					try
						{
						mixerCopyPath = IsmUtilities.GenerateRandomTempDgnPath();

						using (var workingRep = new IsmDgnRepository(mixerCopyPath))
							{
							workingRep.CreateRepository(false);
							updatedModel.Write(workingRep);

							using (var form = new IsmExchangeUI())
								{
								form.ShowCommitMessage = false;
								form.TargetRepositoryPath = DgnRepositoryPath;
								form.RepositoryDisplayVersion = IsmSchema.GetVersionString(ecrep.ConnectionSchema);
								form.WorkingRepository = workingRep;

								// get sObjSet representing all changes
								form.SourceObjectSet = ecrep.GetSourceObjectSet(
									mixerInstances,
									updatedInstances,
									true);

								// A cancelled dialog returns here; OperationCompleted stays false
								// and both finally blocks still run.
								if (!form.ShowUI())
									return;

								parsedChangeSet = form.AcceptedChangeSet;
								}

							SynchronizerWaitForm.ShowForm(Resources.ExchangeUiWait_ProcessingChanges);

							if (parsedChangeSet.HasChanges)
								{
								// When the accepted set is empty, this step is skipped and only
								// the parsing below runs.
								invalidChanges = SourceObjectSetHelper.ExtractRejectAlwaysInstances(parsedChangeSet, false);
								if (invalidChanges != null && invalidChanges.HasChanges)
									{
									// A read-only repository cannot store always-reject instances,
									// so the user is asked whether to go on. No ends the task
									// without results; Yes continues without storing them.
									if (readOnly)
										{
										string cap = Resources.CannotPersistAlwaysReject;
										string text = string.Format(Resources.CannotPersistAlwaysRejectToRO, DgnRepositoryPath);
										if (DialogResult.Yes != System.Windows.Forms.MessageBox.Show(text, cap, MessageBoxButtons.YesNo))
											return;
										}
									else
										ecrep.CommitChangeSet(invalidChanges, true, Resources.CommitMessageAlwaysRejectUpdated, false);
									}
								}

							// The parse uses the working repository and the SyncId-to-Id map to
							// produce the four TXR paths exposed as task results.
							ExchangeUtilities.UpdateApplicationParseChangeSet(
								workingRep,
								parsedChangeSet,
								syncIdToEcId,
								out string updatedAppTxrPath,
								out string addedObjectsPath,
								out string deletedObjectsPath,
								out string modifiedObjectsPath);

							UpdatedAppTxrPath = updatedAppTxrPath;
							AddedObjectsTxrPath = addedObjectsPath;
							DeletedObjectsTxrPath = deletedObjectsPath;
							ModifiedObjectsTxrPath = modifiedObjectsPath;

							parsedChangeSet.Dispose();
							}

						OperationCompleted = true;
						}
					finally
						{
						// The null checks cover exits that happen before the change sets are
						// assigned, such as a cancelled dialog.
						parsedChangeSet?.Dispose();
						invalidChanges?.Dispose();
						IsmUtilities.RemoveFileIfExists(mixerCopyPath);
						}
					}
				}
			finally
				{
				SynchronizerWaitForm.CloseForm();
				}
			}
		}

	}
