/*
 * Pushes an application TXR into a DGN repository after the user reviews the differences. An
 * outdated repository is first upgraded in place, but only after the user confirms. The
 * application model is loaded next. If the filter has an effect, the changes that filtering makes
 * to a fresh repository model are recorded and undone on the application model. The repository
 * file is then copied to a temporary file that serves as the dialog's working repository. The
 * changes the user accepts are committed to the original repository with the user's message and
 * major-change flag.
 */
using System.Windows.Forms;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;
using Bentley.Structural.Ism.SynchronizerSupport;
using Bentley.EC.Persistence;

namespace Bentley.Structural.Ism.Engine.Tasks
	{
	public class UpdateRepositoryWithUi : UpdateRepository
		{
		#region Task Results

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
			return IsmLicensingManager.IsmFeatures.UpdateRepositoryUI;
			}

		#endregion

		/// <summary>
		/// Executes the operation.
		/// </summary>
		protected override void ExecuteInternal()
			{
			// Declining the upgrade returns before the try, so no wait form or temporary file
			// exists yet and OperationCompleted stays false.
			if (IsmDgnRepositoryUpgrader.RequiresUpgrade(DgnRepositoryPath))
				{
				string caption = Resources.UpgradeAlertCaption;
				string text = string.Format(Resources.UpgradeAlertText, DgnRepositoryPath, IsmSchema.EcSchemaMajorVersion, IsmSchema.EcSchemaMinorVersion);

				if (DialogResult.Yes != MessageBox.Show(text, caption, MessageBoxButtons.YesNo))
					return;

				using (new SynchronizerWaitForm(Resources.ExchangeUiWait_UpgradingRepository))
					{
					IsmDgnRepositoryUpgrader.Upgrade(DgnRepositoryPath, true);
					}
				}

			string copyPath = null;
            ChangeSet parsedChangeSet = null;

			try
				{
				SynchronizerWaitForm.ShowForm(Resources.ExchangeUiWait_LoadingChangeManagement);

				using (var ecrep = new IsmDgnRepository(DgnRepositoryPath)
					{
					ApplicationModelId = ApplicationModelId,
					})
					{
					ecrep.OpenConnection(false);

					// load model filter
					var modelFilter = new IsmModelFilter(FilterDllPath, FilterClassName, FilterInitializer);

					// load applicaiton model
					var applicationModel = IsmModel.CreateFromTxr(AppTxrPath, EcInstanceIdHandling.Reassign);

					// apply filter
					if (modelFilter.HasEffectiveFilter)
						{
						// This model is loaded only so the filter's effects can be recorded; the
						// unfiltered model used for the comparison is loaded again below.
						var repositoryModel = IsmModel.CreateFromRepository(ecrep, null, EcInstanceIdHandling.Reassign);

						// filter repository model objects which were filtered in the application
						repositoryModel.TrackChanges(ModelChangeHandling.ReverseFilter);

						modelFilter.FilterModel(
							IsmApiImplementation.GetApi(),
							repositoryModel);

						// The tracked changes are exactly what the filter did to the repository
						// model under ReverseFilter tracking.
						var undoList = repositoryModel.GetTrackedChanges(out var _);

						repositoryModel.StopTrackingChanges();

						// reverting the changes instead of writing another filtered repository copy
						applicationModel.UndoChanges(undoList, ModelChangeHandling.ReverseFilter);
						applicationModel.RemoveInvalidObjects(null);

						applicationModel.UpdateModel();
						}

					// load repository model
					var fullRepositoryModel = IsmModel.CreateFromRepository(ecrep, null, EcInstanceIdHandling.Reassign);

					// The dialog works on a writable copy, so the original repository changes only
					// through the commit below.
					copyPath = IsmUtilities.GenerateRandomTempDgnPath();
					IsmUtilities.CopyFileEnsureWritable(ecrep.Path, copyPath);

					bool isMajorChange;
					string commitMessage;

					using (var repositoryCopy = new IsmDgnRepository(copyPath)
						{
						ApplicationModelId = ApplicationModelId,
						})
						{
						repositoryCopy.OpenConnection(false);

						using (var form = new IsmExchangeUI())
							{
							form.WorkingRepository = repositoryCopy;
							form.TargetRepositoryPath = DgnRepositoryPath;
							form.RepositoryDisplayVersion = IsmSchema.GetVersionString(ecrep.ConnectionSchema);

							form.SourceObjectSet = repositoryCopy.GetSourceObjectSet(
								applicationModel,
								fullRepositoryModel,
								true);

							// On cancel, the finally still disposes, deletes the copy and closes
							// the wait form.
							if (!form.ShowUI())
								return;

							// The change set is kept after the dialog and the copy are disposed;
							// the finally releases it.
							parsedChangeSet = form.AcceptedChangeSet;

							isMajorChange = form.IsMajorChange;
							commitMessage = form.CommitMessageText;
							}
						}

					SynchronizerWaitForm.ShowForm(Resources.ExchangeUiWait_ProcessingChanges);

					// commit the accepted changes
					ecrep.CommitChangeSet(parsedChangeSet, false, commitMessage, isMajorChange);
					}

				OperationCompleted = true;
				}
			finally
				{
                parsedChangeSet?.Dispose();

				IsmUtilities.RemoveFileIfExists(copyPath);

				SynchronizerWaitForm.CloseForm();
				}
			}
		}
	}
