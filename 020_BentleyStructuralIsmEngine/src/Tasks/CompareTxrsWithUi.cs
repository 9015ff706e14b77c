using Bentley.DesignSync.Interfaces;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;
using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.Engine.Tasks
	{
	/// <summary>
	/// This task opens TxrA and TxrB and displays them in a Differencing Table.
	/// TxrB is used as the "working repository".
	/// </summary>
	public class CompareTxrsWithUi : IsmEngineTask
       {
       /// <summary>
        /// The absolute path to the TXR file to use as the base for the comparison
        /// </summary>
        public string BaseTxrPath
            {
            get;
            set;
            }

       /// <summary>
        /// The absolute path to the TXR file to use as the revised file for the comparison
        /// </summary>
        public string RevisedTxrPath
            {
            get;
            set;
            }

        /// <summary>
        /// An optional description of the exchange (used as window caption)
        /// </summary>
        public string Caption
            {
            get;
            set;
            }

        internal override IsmLicensingManager.IsmFeatures GetTaskFeature ()
            {
            return IsmLicensingManager.IsmFeatures.CompareTwoRepositories;
            }

        protected override void ValidateParameters()
            {
            IsmExceptionHelper.CheckForNullArgument (BaseTxrPath, "BaseTxrPath");
            IsmExceptionHelper.CheckForNullArgument (RevisedTxrPath, "RevisedTxrPath");
            }

        protected override void ExecuteInternal()
            {
            // Both models are loaded before the wait form opens and outside the try block, so a
            // bad TXR path fails without a temp file to clean up; new instance IDs are generated
            // for each model.
            IsmModel revisedModel = IsmModel.CreateFromTxr (RevisedTxrPath, EcInstanceIdHandling.Reassign);
            IsmModel baseModel = IsmModel.CreateFromTxr (BaseTxrPath, EcInstanceIdHandling.Reassign);

            string tempDgnPath = null;

            try
                {
                SynchronizerWaitForm.ShowForm (Resources.ExchangeUiWait_LoadingChangeManagement);

                // Use a temp file
                tempDgnPath = IsmUtilities.GenerateRandomTempDgnPath ();

                // The base model is written into an empty temporary repository, which becomes the
                // working side of the comparison; the revised model is only supplied as the source
                // object set.
                using (var workingRepository = new IsmDgnRepository (tempDgnPath))
                    {
                    workingRepository.CreateRepository (false);
                    baseModel.Write (workingRepository);

                    // Create IsmExchangeUI
                    using (var exchangeUI = new IsmExchangeUI())
                        {
                        // Show Diff Table in View Only mode
                        exchangeUI.DisplayMode = DifferencingControlDisplayMode.RevisionData;
                        exchangeUI.Caption = Caption;
                        exchangeUI.ShowCommitMessage = false;
                        // Set before WorkingRepository and SourceObjectSet, matching the order
                        // used by the viewer, so the UI is fully configured before ShowUI blocks.
                        exchangeUI.UseAlwaysReject = false;
                        exchangeUI.WorkingRepository = workingRepository;
                        exchangeUI.SourceObjectSet = workingRepository.GetSourceObjectSet(revisedModel, baseModel, false);
                        exchangeUI.ShowUI ();
                        }
                    }
                }
            finally
                {
                // The temporary repository has already been disposed by the using block here, so
                // the file can be removed.
                IsmUtilities.RemoveFileIfExists (tempDgnPath);

                SynchronizerWaitForm.CloseForm ();
                }
            }
        }
     }
