using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;
using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.Engine.Tasks
	{
	/// <summary>
	/// This is updating the application on the mixer side by using a text repository coming from the synchronizer.
	/// </summary>
	public class UpdateApplication : IsmEngineTask
		{

		#region Task Parameters

		public string DgnRepositoryPath { get; set; }

		public string FilterDllPath { get; set; }
		public string FilterClassName { get; set; }
		public string FilterInitializer { get; set; }

		public string AppTxrPath { get; set; }

		public string UpdatedAppTxrPath { get; protected set; }
		public string AddedObjectsTxrPath { get; protected set; }
		public string DeletedObjectsTxrPath { get; protected set; }
		public string ModifiedObjectsTxrPath { get; protected set; }

		#endregion

		#region Base

		/// <summary>
		/// Gets the feature necessary for executing this engine task.
		/// </summary>
		/// <returns>Feature enumeration value</returns>
		internal override IsmLicensingManager.IsmFeatures GetTaskFeature()
			{
			return IsmLicensingManager.IsmFeatures.UpdateApplicationNoUI;
			}

		/// <summary>
		/// Performs the parameter validation common to all specialized classes
		/// </summary>
		protected override void ValidateParameters()
			{
			IsmExceptionHelper.CheckForNullArgument(DgnRepositoryPath, "DgnRepositoryPath");
			IsmExceptionHelper.CheckForNullArgument(AppTxrPath, "AppTxrPath");
			}

		#endregion

		/// <summary>
		/// Executes the task.
		/// </summary>
		protected override void ExecuteInternal()
			{
			using (IsmDgnRepository ecrep = new IsmDgnRepository(DgnRepositoryPath))
				{
				// Opened with false, unlike the UI variant, which retries with true when this open
				// fails.
				ecrep.OpenConnection(false);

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

				var updatedInstanceList = updatedModel.CreateEcInstanceList(true);

				// create mapping which allows us to abitrarily match new items as well
				var syncIdToEcId = new System.Collections.Generic.Dictionary<string, string>();
				foreach (var instance in updatedInstanceList)
					{
					// Relationship instances are assumed to follow all plain instances in the
					// list, so the first one ends the scan; any instance after it is never mapped.
					if (instance is Bentley.ECObjects.Instance.IECRelationshipInstance)
						break;

					// Keys come from SyncId because the updated model was loaded with
					// IgnoreAndCreate, so its Id values are freshly created and only SyncId ties
					// them back to the repository.
					var syncId = instance.GetPropertyValue("SyncId").StringValue;
					var ecId = instance.GetPropertyValue("Id").StringValue;

					// Indexer assignment rather than Add, so a repeated SyncId keeps the last Id
					// instead of throwing.
					syncIdToEcId[syncId] = ecId;
					}

			    // Declared outside the try so the finally block can delete the temporary copy; it
			    // stays null if path generation throws.
			    string workingcopyPath = null;
				try
					{
					workingcopyPath = IsmUtilities.GenerateRandomTempDgnPath();
					using (var workingRep = new IsmDgnRepository(workingcopyPath))
						{
						workingRep.CreateRepository(false);

						// The working repository holds the updated model so the change set parser
						// can resolve instances against it.
						updatedModel.Write(workingRep);

						var sourceObjectSet = ecrep.GetSourceObjectSet(
							mixerInstances,
							updatedInstanceList,
							false);

						using (var parsedChangeSet = sourceObjectSet.CreateChangeSet(false))
							{
							string updatedAppTxrPath, addedObjectsPath, deletedObjectsPath, modifiedObjectsPath;

							ExchangeUtilities.UpdateApplicationParseChangeSet(
								workingRep,
								parsedChangeSet,
								syncIdToEcId,
								out updatedAppTxrPath,
								out addedObjectsPath,
								out deletedObjectsPath,
								out modifiedObjectsPath);

							// Result paths are assigned only after parsing returns, so on failure
							// the output properties keep their earlier values.
							UpdatedAppTxrPath = updatedAppTxrPath;
							AddedObjectsTxrPath = addedObjectsPath;
							DeletedObjectsTxrPath = deletedObjectsPath;
							ModifiedObjectsTxrPath = modifiedObjectsPath;
							}
						}
					}
				finally
					{
					IsmUtilities.RemoveFileIfExists(workingcopyPath);
					}
				}
			}
		}

	}
