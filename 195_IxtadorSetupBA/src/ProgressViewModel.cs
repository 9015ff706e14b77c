/*
 * Keeps the progress page's percentage and current package up to date by subscribing to four
 * bootstrapper engine events. Each handler passes the engine's proposed result through Answer, so
 * once the root view model reports Canceled, the next callback of any of them returns Cancel.
 * Progress and Status notify only on a real change. When the root enters Applying, both are reset
 * and the planned-action description is re-read.
 */
using System.ComponentModel;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Ixtador.Setup.BA
{
    /// <summary>
    /// Progress page state: the overall percentage and the package being worked on, reported by the
    /// engine during apply. A cancel chosen by the user is answered to the engine here.
    /// </summary>
    public class ProgressViewModel : PropertyNotifyBase
    {
        RootViewModel root;
        int progress;
        string status;

        public ProgressViewModel(RootViewModel root)
        {
            this.root = root;
            // Root state changes drive the reset in RootPropertyChanged.
            this.root.PropertyChanged += new PropertyChangedEventHandler(RootPropertyChanged);

            // Status shows the id of the package whose execution is starting.
            IxtadorBA.Model.Bootstrapper.ExecutePackageBegin += (sender, e) => { Status = e.PackageId; e.Result = Answer(e.Result); };
            // These two events are used only to pass a cancel back to the engine.
            IxtadorBA.Model.Bootstrapper.CacheAcquireProgress += (sender, e) => { e.Result = Answer(e.Result); };
            IxtadorBA.Model.Bootstrapper.ExecuteProgress += (sender, e) => { e.Result = Answer(e.Result); };
            // The overall percentage, not the per-package one, drives the bar.
            IxtadorBA.Model.Bootstrapper.Progress += (sender, e) => { Progress = e.OverallPercentage; e.Result = Answer(e.Result); };
        }

        /// <summary>
        /// Cancel once the user has confirmed cancelling, otherwise the engine's own answer.
        /// </summary>
        Result Answer(Result result)
        {
            // For example, once Canceled is true, a Progress callback proposing Ok is answered
            // with Cancel.
            return root.Canceled ? Result.Cancel : result;
        }

        public int Progress
        {
            get { return this.progress; }
            set
            {
                // The equality check stops repeated values from re-raising PropertyChanged.
                if (this.progress != value)
                {
                    this.progress = value;
                    OnPropertyChanged("Progress");
                }
            }
        }

        public string Status
        {
            get { return this.status; }
            set
            {
                if (this.status != value)
                {
                    this.status = value;
                    OnPropertyChanged("Status");
                }
            }
        }

        public string ProgressDescription
        {
            get
            {
                // Both update actions share one text; any other action gets the unknown-action
                // text.
                switch (IxtadorBA.Model.PlannedAction)
                {
                    case LaunchAction.Install:
                        return IxtadorBA.GetLocalizedString("PVM_ProgressDescription_Install");
                    case LaunchAction.Repair:
                        return IxtadorBA.GetLocalizedString("PVM_ProgressDescription_Repair");
                    case LaunchAction.Uninstall:
                        return IxtadorBA.GetLocalizedString("PVM_ProgressDescription_Uninstall");
                    case LaunchAction.UpdateReplace:
                    case LaunchAction.UpdateReplaceEmbedded:
                        return IxtadorBA.GetLocalizedString("PVM_ProgressDescription_Update");
                    default:
                        return IxtadorBA.GetLocalizedString("PVM_ProgressDescription_UnknownAction");
                }
            }
        }

        void RootPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other root properties and other states are ignored, so the values reset only when
            // Applying starts.
            if ("State" == e.PropertyName && InstallationState.Applying == root.State)
            {
                Progress = 0;
                Status = IxtadorBA.GetLocalizedString("PVM_StatusPreparing");
                // ProgressDescription has no backing field, so its change is raised here for
                // bindings to re-read the planned action.
                OnPropertyChanged("ProgressDescription");
            }
        }
    }
}
