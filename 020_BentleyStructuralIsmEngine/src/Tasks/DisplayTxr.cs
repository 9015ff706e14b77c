using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.Engine.Tasks
	{
	/// <summary>
	/// This task displays a TXR in a diff table in view only mode.
	/// </summary>
	public class DisplayTxr : IsmEngineTask
       {
	   /// <summary>
        /// The absolute path to the TXR file to display
        /// </summary>
        public string TxrPath
            {
            get;
            set;
            }

        /// <summary>
        /// An optional description of the TXR (used as window caption)
        /// </summary>
        public string Caption
            {
            get;
            set;
            }

        protected override void ValidateParameters()
            {
            IsmExceptionHelper.CheckForNullArgument (TxrPath, "TxrPath");
            }

        protected override void ExecuteInternal()
            {
            string tempDgnPath = null;

            try
                {
                SynchronizerWaitForm.ShowForm (Resources.ExchangeUiWait_LoadingViewer);

                // convert to DGN bc of diff table
                tempDgnPath = IsmUtilities.GenerateRandomTempDgnPath ();
                // The temporary DGN is written from the TXR so the diff-table viewer can open it;
                // the final true is passed as skipModelUpdateAfterCommit, since the file is only
                // viewed and then deleted.
                ExchangeUtilities.TxrToDgn (TxrPath, tempDgnPath, null, true);

                // display in diff table
                ViewerUtilities.DisplayDgn (tempDgnPath, Caption, false);
                }
            finally
                {
                // Runs even if conversion or display throws, so the temporary DGN never outlives
                // the task; tempDgnPath stays null if path generation itself failed.
                IsmUtilities.RemoveFileIfExists (tempDgnPath);
                // The wait form is closed here and not before display, so it covers both
                // conversion and loading.
                SynchronizerWaitForm.CloseForm ();
                }
            }
        }
     }
