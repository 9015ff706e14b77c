namespace Bentley.RibbonView.ViewModels
{
    using Bentley.MstnPlatformNET.Ribbon;
    using Bentley.MstnPlatformNET.Ribbon.ViewModels;

    /// <summary>
    /// TaskComboToolSplitButtonViewModel class.
    /// </summary>
    internal class TaskComboToolSplitButtonViewModel : RibbonSplitButtonViewModel
    {
        #region Properties

        /// <summary>
        /// Gets or sets if Task Drop Down Container Should Be Refreshed.
        /// </summary>
        public bool DropDownContainerIsDirty
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets active Task.
        /// </summary>
        public TaskNodeViewModel ActiveTask
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskComboToolSplitButtonViewModel"/> class.
        /// </summary>
        /// <param name="name">FullyQualified Name for the TaskComboToolSplitButtonViewModel.</param>
        /// <param name="label">Display Label.</param>
        /// <param name="description">Tool Tip .</param>
        /// <param name="size">Button Size.</param>
        /// <param name="context">View Model context.</param>
        public TaskComboToolSplitButtonViewModel(string name, string label, string description, RibbonButtonSize size, ViewModelContext context)
            : base(name, label, description, size)
        {
            // Starts dirty so the first drop-down open builds its container.
            this.DropDownContainerIsDirty = true;
            // With UpdateCommandToSelected set, picking a tool from the drop-down makes it the
            // button's main command.
            this.UpdateCommandToSelected = true;

            RibbonViewModelHelper.ApplySettingFromContext(this, context);
        }
        #endregion
    }
}
