/*
 * Adds a new small split button to the ribbon customization tree, next to or inside the current
 * selection. CanExecute accepts a panel or group whose own Locked flag is clear, or a component
 * whose parent's Locked flag is clear. Execute appends to a selected panel or group, or inserts
 * directly after a selected component within its parent. The item is built by
 * CreateSplitButtonItem from a label unique among its future siblings and registered through the
 * dialog's DefinitionsCache. After any insertion the dialog is marked dirty and the new node is
 * selected and put into edit mode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.UI.Threading;

namespace Bentley.RibbonView.RibbonCustomize
    {
    //**********************************************************************
    class NewSplitButtonCommand : ICommand
        {
        #region Properties
        /// <summary>
        /// Owning dialog view model; provides DefinitionsCache for building the item and receives
        /// IsDirty after an insertion.
        /// </summary>
        public OptionsWindowViewModel ParentDialogVm
            {
            get;
            set;
            }
        #endregion
        //**********************************************************************
        private string GenerateUniqueDefinitionName(IList<RibbonComponentSpec> siblingComponents, bool forCopy = false)
            {
            // The name is made unique only within the list given, so it must be the child list of
            // the container that receives the button.
            return AddCommand.GenerateUniqueName(siblingComponents, Properties.Resources.RibbonCustomize_NewSplitButton, forCopy);
            }
        //**********************************************************************
        private RibbonComponentSpec CreateSplitButtonItem(RibbonComponentSpec parentItem)
            {
            //Generate Unique Label
            string label = GenerateUniqueDefinitionName(parentItem.Items);

            // Name and label are both the generated text, the size is small and the third argument
            // is empty; no IconSpec is assigned in this method.
            RibbonSplitButtonDefinition newSplitButtonItem = new RibbonSplitButtonDefinition(label, label, string.Empty, RibbonButtonSize.Small);

            //Create RibbonComponentSpec for the newDropDownDef
            RibbonComponentSpec newRCSpec = RibbonComponentSpec.CreateItemFromDefiniton(newSplitButtonItem,
                                                                                      this.ParentDialogVm.DefinitionsCache);
            // Marked dirty at creation, independently of the dialog-level flag that Execute sets
            // later.
            newRCSpec.IsDirty = true;

            return newRCSpec;
            }
        //**********************************************************************
        public NewSplitButtonCommand(OptionsWindowViewModel parentVm)
            {
            this.ParentDialogVm = parentVm;
            }
        //**********************************************************************
        public bool CanExecute(object parameter)
            {
            RibbonComponentSpec selectedItem = (parameter as RibbonComponentSpec);

            if (selectedItem == null)
                return false;

            if (selectedItem.RibbonComponentType == RibbonComponentType.Group ||
                selectedItem.RibbonComponentType == RibbonComponentType.Panel)
                {
                // !! Warning !!
                // Buttons must only be allowed to be added when the selected RibbonComponentType is
                // RibbonComponentType.Group or RibbonComponentType.Panel and the selected element is NOT Locked or BaseObject
                //Check if selectedItem is the correct type and the Component is not Locked.
                return !RibbonHelper.CustomizationFlagSet(selectedItem.CustomizationFlags, CustomizationProcessingFlags.Locked);
                }
            else if (selectedItem.RibbonComponentType == RibbonComponentType.Component)
                {
                // A selected component is judged by its parent's lock, since the split button
                // would be inserted beside it in that parent.
                return !RibbonHelper.CustomizationFlagSet(selectedItem.Parent.CustomizationFlags, CustomizationProcessingFlags.Locked);
                }

            return false;
            }
        //**********************************************************************
        public event EventHandler CanExecuteChanged
            {
            // CanExecute is re-evaluated whenever WPF's CommandManager raises RequerySuggested.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
            }

        //**********************************************************************
        public void Execute(object parameter)
            {
            // Only the parameter and component types are checked here; the Locked gate lives in
            // CanExecute.
            if (parameter == null || !(parameter is RibbonComponentSpec))
                return;

            RibbonComponentSpec selectedItem = parameter as RibbonComponentSpec;

            //Create the Item
            RibbonComponentSpec newItem = null;

            // 1. In selected Panel/Group, insert and append to end
            if (selectedItem.RibbonComponentType == RibbonComponentType.Panel ||
                selectedItem.RibbonComponentType == RibbonComponentType.Group)
                {
                //Note: RibbonItem Name and Label must be unique
                newItem = CreateSplitButtonItem(selectedItem);
                newItem.IsCustom = true;
                // Appended at the end of the selected container, which is expanded so the new
                // child is visible.
                selectedItem.Items.Add(newItem);

                newItem.IsSelected = true;
                selectedItem.IsExpanded = true;
                }
                // 2. If not a Group/Panel, insert in same Group/Panel and return index.
            else if (selectedItem.RibbonComponentType == RibbonComponentType.Component)
                {
                RibbonComponentSpec parent = selectedItem.Parent;

                // Without a parent there is no list to insert into, so the command does nothing.
                if (parent == null)
                    {
                    return;
                    }

                // Insert position is one past the selection: with [X, Y] and Y selected at index
                // 1, the button goes to index 2, after Y.
                int selectedIndex = parent.Items.IndexOf(selectedItem);
                newItem = CreateSplitButtonItem(parent);
                newItem.IsCustom = true;
                parent.Items.Insert(selectedIndex + 1, newItem);

                newItem.IsSelected = true;
                }
            else
                {
                // Other component types make no change at all.
                return;
                }

            // Set only on the paths that inserted an item.
            this.ParentDialogVm.IsDirty = true;

            DispatcherHelper.DoEvents();
            // Edit mode comes after insertion, selection and the DoEvents call.
            newItem.IsInEditMode = true;
            }
        }
    }
