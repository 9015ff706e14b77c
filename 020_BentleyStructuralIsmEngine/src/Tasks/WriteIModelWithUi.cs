/*
 * Publishes a TXR or DGN source as an .i.dgn package, an .imodel, or both, and can also publish
 * the .imodel to the CONNECT client. A dialog collects the options. The source is copied, or built
 * from the TXR, into a temporary DGN that is transformed and then reopened read-only for the
 * publish steps. Each step asks before overwriting an existing target, and declining ends the task
 * with no success message. A failure in a step is rethrown with that step's message. The temporary
 * source is deleted on every exit.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;
using Bentley.Structural.Ism.Engine.Support;
using Bentley.Structural.Ism.SynchronizerSupport;

using Bentley.Connect.Client.API.V1;

namespace Bentley.Structural.Ism.Engine.Tasks
	{
	public class WriteIModelWithUi : IsmEngineTask
		{

		#region Task Parameters

		public string TxrOrDgnPath { get; set; }
		public bool IsDgn { get; set; }

		#endregion

		#region Base

		/// <summary>
		/// Gets the feature necessary for executing this engine task.
		/// </summary>
		/// <returns>Feature enumeration value</returns>
		internal override IsmLicensingManager.IsmFeatures GetTaskFeature()
			{
			return IsmLicensingManager.IsmFeatures.CreateIModel;
			}

		/// <summary>
		/// Performs the parameter validation common to all specialized classes
		/// </summary>
		protected override void ValidateParameters()
			{
			IsmExceptionHelper.CheckForNullArgument(TxrOrDgnPath, "TxrOrDgnPath");
			}

		#endregion


		/// <summary>
		/// Executes the operation.
		/// </summary>
		protected override void ExecuteInternal()
			{
			string sourceRepositoryPath = null;
			try
				{
				// Any result other than OK ends the task before any file is created.
				var form = new ImodelPublisherForm(TxrOrDgnPath, IsDgn);
				if (DialogResult.OK != form.ShowDialog())
					return;

				// For example, folder C:\out with package name Tower gives C:\out\Tower.i.dgn and
				// C:\out\Tower.imodel.
				var targetiDgnPath = Path.Combine(form.OutputFolder, form.PackageName + ".i.dgn");
				var targetiModelPath = Path.Combine(form.OutputFolder, form.PackageName + ".imodel");

				using (var wf = new SynchronizerWaitForm(Resources.ExchangeUiWait_PublishingImodel))
					{
					sourceRepositoryPath = IsmUtilities.GenerateRandomTempDgnPath();
					if (IsDgn)
						{
						// A DGN source is copied, so the transform below never changes the user's
						// file.
						IsmUtilities.CopyFileEnsureWritable(TxrOrDgnPath, sourceRepositoryPath);
						}
					else
						{
						// The repository is disposed before the transform, so the file is closed
						// when Transform opens it by path.
						var instances = IsmTxrIO.ReadTxr(TxrOrDgnPath, true);
						using (var sourceRepository = new IsmDgnRepository(sourceRepositoryPath))
							{
							sourceRepository.CreateRepository(false);
							sourceRepository.CommitInstances(
								instances,
								true,
								true,
								null,
								false);
							}
						}

					IsmImodelTransformer.Transform(sourceRepositoryPath);

					using (var sourceRepository = new IsmDgnRepository(sourceRepositoryPath))
						{
						sourceRepository.OpenConnection(true);

						if (form.EnableIdgnPublish)
							{
							try
								{
								if (File.Exists(targetiDgnPath))
									{
									string text = string.Format("Destination file '{0}' already exists. Overwrite?", targetiDgnPath);

									// Both No and Cancel return, which skips the later steps and
									// the success message; files already written stay in place.
									if (DialogResult.Yes != MessageBox.Show(text, form.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
										return;

									File.Delete(targetiDgnPath);
									}

								var publisher = new ImodelPublisher(sourceRepository);
								publisher.TargetImodelPath = targetiDgnPath;
								publisher.AllowExport = form.EnableExport;
								publisher.AllowPrint = form.EnablePrint;
								if (form.EnableExpiry)
									{
									publisher.ExpiryDate = form.Expiry;
									}
								if (form.EnablePassword)
									{
									publisher.Password = form.Password;
									}
								publisher.Publish();
								}
							catch (Exception e)
								{
								throw new Exception("Failed to publish i-model (.i.dgn)", e);
								}
							}
						if (form.EnableImodelPublish)
							{
							try
								{
								if (File.Exists(targetiModelPath))
									{
									string text = string.Format("Destination file '{0}' already exists. Overwrite?", targetiModelPath);

									if (DialogResult.Yes != MessageBox.Show(text, form.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
										return;

									File.Delete(targetiModelPath);
									}

								string errorLog = null;
								// Success is judged only by whether the target file exists
								// afterwards; errorLog is not read.
								DgnDbImodelUtilities.ConvertIDgnToImodel(sourceRepository.Path, null, targetiModelPath, form.EmbedDocuments, out errorLog);
								if (!File.Exists(targetiModelPath))
									{
									throw new Exception(string.Format("Failed to create file \"{0}\"", targetiModelPath));
									}
								}
							catch (Exception e)
								{
								throw new Exception("Failed to publish i-model (.imodel)", e);
								}

							// This check sits inside the .imodel branch, so publishing to CONNECT
							// needs .imodel publishing to be enabled as well.
							if (form.PublishToConnect)
								{
								try
									{
                                    ConnectClientAPI connectClientAPI = new ConnectClientAPI();
									if (!connectClientAPI.IsRunning())
										{
										throw new Exception("CONNECTION Client is not running");
										}
									if (!connectClientAPI.IsLoggedIn())
										{
										throw new Exception("Please sign in into CONNECTION Client");
										}

									// The published name is the target's file name, for example
									// Tower.imodel.
									string pkgPath = Path.GetFileName(targetiModelPath);

									connectClientAPI.PublishFileAsync(pkgPath, targetiModelPath, null, System.Guid.Empty, true);
									}
								catch (Exception e)
									{
									throw new Exception("Failed to publish i-model (.imodel) to My Shared Files", e);
									}
								}
							}
						}
					}

				// The message lists only the enabled outputs and is reached only when no overwrite
				// prompt was declined and no exception was thrown.
				string successmsg = "Successfully published:";
				if (form.EnableIdgnPublish)
					successmsg += "\n" + targetiDgnPath;
				if (form.EnableImodelPublish)
					successmsg += "\n" + targetiModelPath;
				MessageBox.Show(successmsg, form.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			finally
				{
				// This runs on every exit, including a cancelled dialog, when the path is still
				// null.
				IsmUtilities.RemoveFileIfExists(sourceRepositoryPath);
				}
			}

		}
	}
