using System;
using System.Collections.Generic;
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

	/// <summary>
	/// Non-interactive variant that converts straight to a .imodel, embedding the given documents.
	/// </summary>
	public class WriteDgnDbIModel : WriteIModelWithUi
		{
		/// <summary>
		/// this is the package file. Currently there is no packageing in place. The imodel becomes the package
		/// Shall the imodel be published to a specific directory then the publisher will create it
		/// </summary>
		public string IModelPath { get; set; }


		public IList<string> DocumentsToEmbed { get; set; }

		/// <summary>
		/// Performs the parameter validation common to all specialized classes
		/// </summary>
		protected override void ValidateParameters()
			{
			base.ValidateParameters();

			IsmExceptionHelper.CheckForNullArgument(IModelPath, "IModelPath");

			// Refuses to overwrite an existing file; the check runs before any work starts.
			if (File.Exists(this.IModelPath))
				{
				IsmExceptionHelper.Throw(string.Format("Destination file \"{0}\" already exist", this.IModelPath));
				}
			}

		/// <summary>
		/// Executes the operation.
		/// </summary>
		protected override void ExecuteInternal()
			{
			string sourceRepositoryPath = null;
			try
				{
				// Unlike the base task, no options dialog is shown; all settings come from the
				// task properties.
				using (var wf = new SynchronizerWaitForm(Resources.ExchangeUiWait_PublishingImodel))
					{
					sourceRepositoryPath = IsmUtilities.GenerateRandomTempDgnPath();
					if (IsDgn)
						{
						IsmUtilities.CopyFileEnsureWritable(this.TxrOrDgnPath, sourceRepositoryPath);
						}
					else
						{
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
					// Success is judged only by the output file existing afterwards.
					DgnDbImodelUtilities.ConvertIDgnToImodel(sourceRepositoryPath, null, IModelPath, this.DocumentsToEmbed, out string errorLog);
					if (!File.Exists(this.IModelPath))
						{
						throw new Exception(string.Format("Failed to create file \"{0}\"", this.IModelPath));
						}
					}
				}
			finally
				{
				IsmUtilities.RemoveFileIfExists(sourceRepositoryPath);
				}
			}
		}

	/// <summary>
	/// Non-interactive variant that publishes a protected .i.dgn at IModelPath.
	/// </summary>
	public class WriteIModel : WriteIModelWithUi
		{
		/// <summary>
		/// this is the package file. Currently there is no packageing in place. The imodel becomes the package
		/// Shall the imodel be published to a specific directory then the publisher will create it
		/// </summary>
		public string IModelPath { get; set; }
		public bool AllowPrinting { get; set; }
		public bool AllowExport { get; set; }
		public string Password { get; set; }
		public DateTime? ExpiryDate { get; set; }

		public WriteIModel()
			{
			// Printing and export are permitted unless the caller turns them off.
			this.AllowPrinting = true;
			this.AllowExport = true;
			}
		/// <summary>
		/// Performs the parameter validation common to all specialized classes
		/// </summary>
		protected override void ValidateParameters()
			{
			base.ValidateParameters();

			IsmExceptionHelper.CheckForNullArgument(IModelPath, "IModelPath");

			if (File.Exists(this.IModelPath))
				{
				IsmExceptionHelper.Throw(string.Format("Destination file \"{0}\" already exist", this.IModelPath));
				}
			}

		/// <summary>
		/// Executes the operation.
		/// </summary>
		protected override void ExecuteInternal()
			{
			string sourceRepositoryPath = null;
			// The temporary repository is removed even if publishing throws.
			try
				{
				using (var wf = new SynchronizerWaitForm(Resources.ExchangeUiWait_PublishingImodel))
					{
					sourceRepositoryPath = IsmUtilities.GenerateRandomTempDgnPath();
					if (IsDgn)
						{
						IsmUtilities.CopyFileEnsureWritable(this.TxrOrDgnPath, sourceRepositoryPath);
						}
					else
						{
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
						var publisher = new Engine.Support.ImodelPublisher(sourceRepository);
						publisher.TargetImodelPath = IModelPath;
						publisher.AllowExport = this.AllowExport;
						publisher.AllowPrint = this.AllowPrinting;
						// Null ExpiryDate and Password are passed through unchanged, unlike the
						// dialog path, which sets them only when enabled.
						publisher.ExpiryDate = this.ExpiryDate;
						publisher.Password = this.Password;
						publisher.Publish();
						}
					}
				}
			finally
				{
				IsmUtilities.RemoveFileIfExists(sourceRepositoryPath);
				}
			}

		}

	}
