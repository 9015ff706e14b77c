/*
 * Opens a DGN repository and shows its whole model read-only in the exchange differencing UI, with
 * an optional wait form shown while it loads. The model's instance list is given as both sides of
 * the source object set, with the opened repository as the working repository, so the model is
 * shown against itself.
 */
using System.Windows.Forms;
using Bentley.DesignSync.Interfaces;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.DgnRepository;
using Bentley.Structural.Ism.SynchronizerSupport;

namespace Bentley.Structural.Ism.Engine.Tasks
    {
    static class ViewerUtilities
        {
        public static void DisplayDgn (string dgnPath, string caption = null, bool showWaitForm = true)
            {
            IsmExceptionHelper.CheckForNullArgument (dgnPath, "dgnPath");

            try
                {
                // Opening and closing the wait form depend on the same flag, and the close sits in
                // finally, so a form that was shown is closed even if loading or the UI throws.
                if (showWaitForm)
                    SynchronizerWaitForm.ShowForm (Resources.ExchangeUiWait_LoadingViewer);

                using (var ismRepository = new IsmDgnRepository (dgnPath))
                    {
                    ismRepository.OpenConnection (true);

                    // Read instances
                    var model = IsmModel.CreateFromRepository (ismRepository, null, EcInstanceIdHandling.LeaveUntouched);
                    var instanceList = model.CreateEcInstanceList (true);

                    // Display in Diff Table
                    using (var exchangeUI = new IsmExchangeUI())
                        {
                        // Show in View only mode
                        exchangeUI.DisplayMode = DifferencingControlDisplayMode.RevisionData;
                        exchangeUI.Caption = caption;
                        exchangeUI.WorkingRepository = ismRepository;
                        exchangeUI.UseAlwaysReject = false;
                        // The same instance list is passed as both sides of the comparison.
                        exchangeUI.SourceObjectSet = ismRepository.GetSourceObjectSet (instanceList, instanceList, false);
                        // The nested using blocks dispose the exchange UI before the repository it
                        // was given as its working repository.
                        exchangeUI.ShowUI ();
                        }
                    }
                }
            finally
                {
                if (showWaitForm)
                    SynchronizerWaitForm.CloseForm ();
                }
            }
        }
     }
