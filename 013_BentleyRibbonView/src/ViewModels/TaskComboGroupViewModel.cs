/*
 * Builds a ribbon group that holds a task drop-down button and that button's tool split button,
 * configured from a ribbon group definition. CreateGroupViewModelFromDefinition runs the
 * constructor, which creates the drop-down button (which in turn creates the split button) and
 * adds both to Items. It then applies definition properties, the label, optional application
 * parameters, an override label and context settings. Last, it stores a new context paired with a
 * loaded hidden tools list as TaskGroupContext.
 */
namespace Bentley.RibbonView.ViewModels
{
    using Bentley.Internal.MstnPlatformNET;
    using Bentley.MstnPlatformNET;
    using Bentley.MstnPlatformNET.GUI;
    using Bentley.MstnPlatformNET.Ribbon;
    using Bentley.MstnPlatformNET.Ribbon.Models;
    using Bentley.MstnPlatformNET.Ribbon.ViewModels;
    using Bentley.RibbonView.Properties;

    /// <summary>
    /// Task Combo Group View Model.
    /// </summary>
    public class TaskComboGroupViewModel : RibbonGroupViewModel
    {
        #region Fields
        /// <summary>
        /// TaskDropDownButtonViewModel instance.
        /// </summary>
        private TaskDropDownButtonViewModel m_taskButtonVM = null;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets TaskGroup Context.
        /// </summary>
        internal ViewModelContext TaskGroupContext
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the group width.
        /// </summary>
        public int GroupWidth
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskComboGroupViewModel"/> class.
        /// </summary>
        /// <param name="name">FullyQualified Name for the TaskComboGroupViewModel.</param>
        /// <param name="context">View Model context.</param>
        public TaskComboGroupViewModel(string name, ViewModelContext context)
            : base(name)
        {
            // The button gets an empty label and description and receives the caller's context; it
            // creates and owns the split button that is later exposed through
            // TaskToolSplitButtonVM.
            this.m_taskButtonVM = new TaskDropDownButtonViewModel("Mstn.TaskComboGroup.TaskToolDropDownButton", string.Empty, string.Empty, RibbonButtonSize.Large, context);

            // Zero is the default width; CreateGroupViewModelFromDefinition replaces it only when
            // "TaskGroup.Width" parses to a non-negative integer.
            this.GroupWidth = 0;

            // These default access keys for both buttons can each be overridden by a matching
            // "TaskGroup.*AccessText" application parameter.
            this.m_taskButtonVM.AccessText = "TCT";
            this.m_taskButtonVM.PopupAccessText = "T";

            this.m_taskButtonVM.TaskToolSplitButtonVM.AccessText = "TCL";
            this.m_taskButtonVM.TaskToolSplitButtonVM.PopupAccessText = "L";

            // The drop-down button is added before the split button, so Items holds them in that
            // order.
            this.Items.Add(this.m_taskButtonVM);
            this.Items.Add(this.m_taskButtonVM.TaskToolSplitButtonVM);

            // The group listens for active model and task navigation task changes; the drop-down
            // button registers its own wider set of interests, including available tasks changes.
            UISyncInterestList uISyncInterestList = new UISyncInterestList();
            uISyncInterestList.AddSyncInterest(UMDialogManager.GetSyncInterest("SystemEvent.ActiveModelChanged"));
            uISyncInterestList.AddSyncInterest(UMDialogManager.GetSyncInterest("CustomizationChanged.TaskNavigationTaskChanged"));
            this.SyncInterestList = uISyncInterestList;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets TaskDropDownButtonVM.
        /// </summary>
        internal TaskDropDownButtonViewModel TaskDropDownButtonVM
        {
            get
            {
                return this.m_taskButtonVM;
            }
        }

        /// <summary>
        /// Gets TaskToolSplitButtonVM.
        /// </summary>
        internal TaskComboToolSplitButtonViewModel TaskToolSplitButtonVM
        {
            get
            {
                // This returns the same split button instance that the constructor added to Items,
                // so changes made through it affect the displayed item.
                return this.m_taskButtonVM.TaskToolSplitButtonVM;
            }
        }
        #endregion

        #region Private Method

        /// <summary>
        /// Method to initialize ViewModel with given context.
        /// </summary>
        /// <param name="vm">View Model.</param>
        /// <param name="context">ViewModel Context.</param>
        /// <returns>IRibbonItemViewModel.</returns>
        private static IRibbonItemViewModel InitializeVm(IRibbonItemViewModel vm, ViewModelContext context)
        {
            RibbonViewModelHelper.ApplySettingFromContext(vm, context);
            return vm;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates group view model from <see cref="RibbonGroupDefinition" /> and <see cref="ViewModelContext" /> using default implementation.
        /// </summary>
        /// <param name="def">The def.</param>
        /// <param name="context">The context.</param>
        /// <returns>Attached Task group view model.</returns>
        public static IRibbonItemViewModel CreateGroupViewModelFromDefinition(RibbonGroupDefinition def, ViewModelContext context)
        {
            // The definition name is used first; it may gain a root task path suffix further down.
            TaskComboGroupViewModel groupViewModel = new TaskComboGroupViewModel(def.Name, context);

            RibbonViewModelHelper.CopyPropertiesFromDefinition(groupViewModel, def);

            // The label is set after the properties are copied. A blank definition label falls
            // back to the resource default.
            groupViewModel.Label = string.IsNullOrWhiteSpace(def.Label) ? Bentley.RibbonView.Properties.Resources.TaskComboGroup_Label : def.Label;

            // Every application parameter is optional, and no parameter is read when
            // ApplicationParams is null.
            if (null != groupViewModel.ApplicationParams)
            {
                string dataValue = null;

                if (groupViewModel.ApplicationParams.TryGetValue("TaskGroup.Width", out dataValue))
                {
                    int width = 0;
                    // An invalid value keeps the width at zero. For example, "120" sets 120, while
                    // "-5" or "abc" leave it at 0.
                    if (int.TryParse(dataValue, out width) && width >= 0)
                    {
                        groupViewModel.GroupWidth = width;
                    }
                }

                if (groupViewModel.ApplicationParams.TryGetValue("TaskGroup.TaskButton.AccessText", out dataValue))
                {
                    groupViewModel.TaskDropDownButtonVM.AccessText = dataValue;
                }

                if (groupViewModel.ApplicationParams.TryGetValue("TaskGroup.TaskButton.PopupAccessText", out dataValue))
                {
                    groupViewModel.TaskDropDownButtonVM.PopupAccessText = dataValue;
                }

                if (groupViewModel.ApplicationParams.TryGetValue("TaskGroup.TaskToolButton.AccessText", out dataValue))
                {
                    groupViewModel.TaskToolSplitButtonVM.AccessText = dataValue;
                }

                if (groupViewModel.ApplicationParams.TryGetValue("TaskGroup.TaskToolButton.PopupAccessText", out dataValue))
                {
                    groupViewModel.TaskToolSplitButtonVM.PopupAccessText = dataValue;
                }

                // Setting RootTaskPath makes the button clear its active task and resync against
                // that root. The name then gets the path as a suffix, so "Grp" with path "Draw"
                // becomes "Grp_Draw".
                if (groupViewModel.ApplicationParams.TryGetValue("TaskGroup.TaskButton.RootTaskPath", out dataValue))
                {
                    groupViewModel.TaskDropDownButtonVM.RootTaskPath = dataValue;
                    groupViewModel.Name = string.Format("{0}_{1}", groupViewModel.Name, groupViewModel.TaskDropDownButtonVM.RootTaskPath);
                }
            }

            // The override label is applied after the definition label and the parameters, so a
            // non-blank override takes precedence over both.
            if (def is ISupportsOverrideLabel)
            {
                ISupportsOverrideLabel overrideLabel = def as ISupportsOverrideLabel;
                if (!string.IsNullOrWhiteSpace(overrideLabel.OverrideLabel))
                {
                    groupViewModel.Label = overrideLabel.OverrideLabel;
                }
            }

            RibbonViewModelHelper.ApplySettingFromContext(groupViewModel, context);

            // The hidden tools list is keyed by the group's item type and UniqueOccurrenceName,
            // and it is built after any name change above. It must be loaded before it is handed
            // to the context.
            HiddenToolsList hiddenToolsList = new HiddenToolsList(RibbonViewModelHelper.GetHiddenRscTypeIdFromItemType(groupViewModel.ItemType), groupViewModel.UniqueOccurrenceName, "MGDSHOOK");
            hiddenToolsList.Load();

            // The new context pairs this group with its hidden tools list and reuses the caller's
            // search category, root workflow and definitions cache.
            ViewModelContext vmContext = new ViewModelContext(groupViewModel, hiddenToolsList, context.SearchCategory, context.RootWorkflow, context.DefinitionsCache);
            groupViewModel.TaskGroupContext = vmContext;
            return groupViewModel;
        }
        #endregion
    }
}
