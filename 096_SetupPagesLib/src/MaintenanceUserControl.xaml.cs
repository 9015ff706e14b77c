/*
 * Drives navigation from the maintenance page by watching three view-model values through
 * dependency properties bound in code. A DataContext change binds InstallState. Once that is
 * Ready, its callback binds PlannedAction and MaintenanceModeAction, so the two action callbacks
 * cannot fire earlier. Each action callback either presses Next on the visible maintenance page
 * or, at a display level above Passive, switches to the page named after the planned action. The
 * registered properties live in static fields shared by all instances.
 */
namespace SetupPagesLib
{
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using WixInstallBA;

    public partial class MaintenanceUserControl : UserControlBase
    {
        /// <summary>
        /// Actions that count as maintenance work; both action callbacks stop on anything else,
        /// including LaunchAction.Unknown, the PlannedAction default. The Ready branch uses the set
        /// the other way: a command action of Repair skips the page switch, while Layout, being
        /// outside the set, selects the Maintenance page.
        /// </summary>
        private static readonly LaunchAction[] s_maintenanceActions = {
            LaunchAction.Install,
            LaunchAction.Repair,
            LaunchAction.Uninstall,
            LaunchAction.Cache,
            LaunchAction.Modify,
            LaunchAction.UpdateReplace
        };

        /// <summary>
        /// Bound to InstallState; its callback is where the PlannedAction and MaintenanceModeAction
        /// bindings get set up.
        /// </summary>
        private static DependencyProperty s_maitenanceUserControlProperty;
        private static DependencyProperty s_maintenanceUserControlPlannedActionProperty;
        private static DependencyProperty s_maintenanceUserControlActionModifiedProperty;

        public MaintenanceUserControl()
        {
            this.InitializeComponent();

            // Registration happens in the instance constructor, but only the first instance
            // registers; later instances reuse the static fields, so the callbacks always read
            // through the single registered property.
            s_maitenanceUserControlProperty = s_maitenanceUserControlProperty ?? DependencyProperty.Register(
                "InstallState",
                typeof(InstallState),
                typeof(MaintenanceUserControl),
                new PropertyMetadata(InstallState.Initializing, IsMaintenanceModeOccurredCallback));

            s_maintenanceUserControlPlannedActionProperty = s_maintenanceUserControlPlannedActionProperty ?? DependencyProperty.Register(
                "PlannedAction",
                typeof(LaunchAction),
                typeof(MaintenanceUserControl),
                new PropertyMetadata(LaunchAction.Unknown, IsPlannedActionChangeOccurredCallBack));

            s_maintenanceUserControlActionModifiedProperty = s_maintenanceUserControlActionModifiedProperty ?? DependencyProperty.Register(
                    "MaintenanceModeAction",
                    typeof(string),
                    typeof(MaintenanceUserControl),
                    new PropertyMetadata(string.Empty, IsActionModifiedChangeOccurredCallBack));
        }

        /// <summary>
        /// The binding's Source is the DataContext object at the time of the call and does not
        /// follow later changes, so the binding is rebuilt on each DataContext change; SetBinding
        /// replaces the earlier binding on the same property.
        /// </summary>
        private void MaintenancePage_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            PropertyPath myPropertyPath = new PropertyPath("InstallState");
            Binding binding = new Binding { Path = myPropertyPath, Source = this.DataContext };
            this.SetBinding(s_maitenanceUserControlProperty, binding);
        }

        /// <summary>
        /// Acts only when the DataContext is a SetupViewModel, SetupView exists and the view
        /// model's InstallState, read directly rather than from e.NewValue, is Ready. A later Ready
        /// transition just rebinds both action properties to the current DataContext.
        /// </summary>
        private static void IsMaintenanceModeOccurredCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var actionUserControl = d as MaintenanceUserControl;
            if (actionUserControl != null)
            {
                var setupViewModel = actionUserControl.DataContext as SetupViewModel;
                if (setupViewModel == null)
                {
                    return;
                }

                if (WixInstallBA.SetupView == null)
                {
                    return;
                }

                if (setupViewModel.InstallState == InstallState.Ready)
                {
                    if (!s_maintenanceActions.Contains(WixInstallBA.SetupModel.Command.Action))
                    {
                        // This selection is needed only the splash screen is up
                        WixInstallBA.SetupView.UpdateCurrentPageAndUISequence("Maintenance");
                    }

                    PropertyPath myPropertyPath = new PropertyPath("PlannedAction");
                    Binding binding = new Binding { Path = myPropertyPath, Source = actionUserControl.DataContext };
                    actionUserControl.SetBinding(s_maintenanceUserControlPlannedActionProperty, binding);

                    PropertyPath myPropertyPathAction = new PropertyPath("MaintenanceModeAction");
                    Binding bindingModifyMode = new Binding { Path = myPropertyPathAction, Source = actionUserControl.DataContext };
                    actionUserControl.SetBinding(s_maintenanceUserControlActionModifiedProperty, bindingModifyMode);
                }
            }
        }

        /// <summary>
        /// Example: PlannedAction changing to Repair while the maintenance page is visible advances
        /// as if Next were clicked; with the page hidden and a display level above Passive, it
        /// switches to the page named Repair. Null or non-LaunchAction values return early.
        /// </summary>
        private static void IsPlannedActionChangeOccurredCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var actionUserControl = d as MaintenanceUserControl;
            LaunchAction newAction;
            if ((actionUserControl != null) && (e.NewValue is LaunchAction))
            {
                newAction = (LaunchAction)e.NewValue;
            }
            else
            {
                return;
            }

            // check if the plannedAction is part of valid actions "Install","Repair","Uninstall","Cache","Change" to proceed
            if (!s_maintenanceActions.Contains(newAction))
            {
                return;
            }

            if (actionUserControl.MaintenancePage.Visibility == Visibility.Visible)
            {
                // have to manually click here as visibility not available on the first page for registry loop-back to do
                actionUserControl.ButtonClick_PageChangeNext(actionUserControl, new RoutedEventArgs());
            }
            else if (WixInstallBA.SetupModel.Display > Display.Passive)
            {
                WixInstallBA.SetupView.UpdateCurrentPageAndUISequence(newAction.ToString());
            }
        }

        /// <summary>
        /// Replays the navigation of the PlannedAction callback whenever the MaintenanceModeAction
        /// string changes, except that on the visible page it clears the UI sequence before
        /// advancing.
        /// </summary>
        private static void IsActionModifiedChangeOccurredCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Read from the model, not from e.NewValue, which carries only the string and is never
            // used.
            var plannedActionNow = WixInstallBA.SetupModel.PlannedAction;
            var actionUserControl = d as MaintenanceUserControl;
            if (actionUserControl == null)
            {
                return;
            }

            // check if the plannedAction is part of valid actions "Install","Repair","Uninstall","Cache","Change" to proceed
            if (!s_maintenanceActions.Contains(plannedActionNow))
            {
                return;
            }

            if (actionUserControl.MaintenancePage.Visibility == Visibility.Visible)
            {
                // clear ui items selected already
                WixInstallBA.SetupView.ClearUISequence();

                // have to manually click here as visibility not available on the first page for registry loop-back to do
                actionUserControl.ButtonClick_PageChangeNext(actionUserControl, new RoutedEventArgs());
            }
            else if (WixInstallBA.SetupModel.Display > Display.Passive)
            {
                WixInstallBA.SetupView.UpdateCurrentPageAndUISequence(plannedActionNow.ToString());
            }
        }
    }
}
