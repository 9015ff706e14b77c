using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.RibbonView.Properties;

namespace Bentley.RibbonView.RibbonCustomize
    {
    /**************************************************************************************/ /**
    * \brief The New Tab context menu command.
    * The methods and events required to support a context menu\n
    * item's operation in WPF.
    ******************************************************************************************/
    internal class NewTabCommand : ICommand
        {
        /// <summary>
        /// Returns a Ribbon component name unique among its siblings.
        /// </summary>
        /// <param name="siblingComponents">Component siblings within the container</param>
        /// <param name="forCopy">Whether we're copying; tolerate differeing Ribbon content from originating workflow</param>
        /// <returns>The unique name</returns>
        public static string GenerateUniqueDefinitionName(IList<RibbonComponentSpec> siblingComponents, bool forCopy = false)
            {
            // Delegates to the shared helper with the localized New Tab text as the base name.
            return AddCommand.GenerateUniqueName(siblingComponents, Resources.RibbonCustomize_NewTab, forCopy);
            }

        /// <summary>
        /// The parent dialog's view model
        /// </summary>
        public OptionsWindowViewModel ParentDialogVm { get; set; }

        /// <summary>
        /// The <see cref="NewTabCommand"/> constructor.
        /// </summary>
        /// <param name="parentVm">The parent dialog's view model.</param>
        public NewTabCommand(OptionsWindowViewModel parentVm)
            {
            ParentDialogVm = parentVm;
            }
        #region ICommand Members

        public bool CanExecute(object parameter)
            {
            var ribbonComponentSpec = parameter as RibbonComponentSpec;
            if (ribbonComponentSpec == null)
                return false;

            // On a workflow the tab goes inside it, so the workflow's own flags decide.
            if (ribbonComponentSpec.RibbonComponentType == RibbonComponentType.Workflow)
                // This item is a workflow, allow new tab in ITEM scope; otherwise, use BASELINE scope.
                return !RibbonHelper.CustomizationFlagSet(ribbonComponentSpec.CustomizationFlags, CustomizationProcessingFlags.WorkflowPreventsUserAdditionOfTabs);
            // On a tab the new tab becomes a sibling, so the parent workflow's flags decide;
            // Parent must not be null here.
            if (ribbonComponentSpec.RibbonComponentType == RibbonComponentType.Tab)
                // This tab must allow new tab; otherwise, use BASELINE scope to add new tab to parent workflow
                return !RibbonHelper.CustomizationFlagSet(ribbonComponentSpec.Parent.CustomizationFlags, CustomizationProcessingFlags.WorkflowPreventsUserAdditionOfTabs);
            // Any other component type cannot take a new tab.
            return false;
            }

        /* REMARKS (from documentation):
         * Handle the CanExecuteChanged event to enable or disable your command source 
         * (for example, menu items, toolbar buttons, or key bindings) when the command 
         * corresponding to this command source is triggered.
         * You can use the CanExecuteChanged event to reenable a command source by requerying CommandManager. 
         */
        public event EventHandler CanExecuteChanged
            {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
            }
        private RibbonComponentSpec CreateTabItem(RibbonComponentSpec workflowItem)
            {
            // Uniqueness is checked only against the workflow's current tabs.
            string nameToConfirm = GenerateUniqueDefinitionName(workflowItem.Items);
            // Both name and label start as the generated unique name, and the item is born dirty
            // so it gets saved.
            return new RibbonComponentSpec(nameToConfirm, nameToConfirm, null, RibbonComponentType.Tab, null) { IsDirty = true };
            }

        public void Execute(object parameter)
            {
            if (null == parameter || !(parameter is RibbonComponentSpec))
                return;

            RibbonComponentSpec selectedItem = parameter as RibbonComponentSpec;
            RibbonComponentSpec workflowItem;
            RibbonComponentSpec newTab;
            if (selectedItem.RibbonComponentType == RibbonComponentType.Workflow)
                {
                workflowItem = selectedItem;
                newTab = CreateTabItem(workflowItem);
                workflowItem.Items.Add(newTab);
                selectedItem.IsExpanded = true;
                newTab.IsSelected = true;
                }
            else if (selectedItem.RibbonComponentType == RibbonComponentType.Tab)
                {
                workflowItem = selectedItem.Parent;
                newTab = CreateTabItem(workflowItem);
                int index = workflowItem.Items.IndexOf(selectedItem);
                // Inserting at index + 1 places the new tab right after the selected tab.
                workflowItem.Items.Insert(index + 1, newTab);
                newTab.IsSelected = true;
                }
            else
                return;

            newTab.IsCustom = true;
            // Gives the new tab a definition source so it is a real tab definition, not only a
            // tree node.
            newTab.Source = new MstnPlatformNET.Ribbon.Models.RibbonTabDefinition(newTab.Name);
            ParentDialogVm.IsDirty = true;
            // Pumps pending dispatcher work so the new tree node is realized before edit mode is
            // switched on for it.
            Bentley.UI.Threading.DispatcherHelper.DoEvents();
            newTab.IsInEditMode = true;
            }
        #endregion ICommand Members
        }
    }
