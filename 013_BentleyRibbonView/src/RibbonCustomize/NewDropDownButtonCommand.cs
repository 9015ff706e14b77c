/*
 * Adds a new small drop-down button to the ribbon customization tree from a selected panel, group
 * or component. CanExecute admits panels and groups whose own Locked flag is clear, and components
 * whose parent's Locked flag is clear. Execute either appends the new button to the selected
 * container or inserts it right after the selected component inside that component's parent.
 * CreateDropDownButtonItem builds the definition with a label unique among the destination's
 * children, wraps it through the dialog's DefinitionsCache and marks it dirty. Execute finishes by
 * flagging the dialog dirty, selecting the new node and putting it into edit mode.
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
    class NewDropDownButtonCommand : ICommand
        {
        #region Properties
        /// <summary>
        /// Owning dialog view model: it supplies DefinitionsCache when the item is built and has
        /// its IsDirty set after each successful insertion.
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
            // Uniqueness is judged only against the siblings passed in, so callers pass the
            // children of the container that will actually receive the new item.
            return AddCommand.GenerateUniqueName(siblingComponents, Properties.Resources.RibbonCustomize_NewDropDownButton, forCopy);
            }
        //**********************************************************************
        private RibbonComponentSpec CreateDropDownButtonItem(RibbonComponentSpec parentItem)
            {
            //Generate Unique Label
            string label = GenerateUniqueDefinitionName(parentItem.Items);

            // The unique label serves as both the name and the label, and the button starts at
            // RibbonButtonSize.Small with an empty third argument.
            RibbonDropDownButtonDefinition newDropDownButtonItem = new RibbonDropDownButtonDefinition(label, 
                                                                            label,
                                                                            string.Empty,
                                                                            RibbonButtonSize.Small);
            // a null icon has strange conseqences in MS when at small button level
            // most ms buttons have one large and two small icons
            newDropDownButtonItem.IconSpec = Bentley.MstnPlatformNET.Ribbon.Models.IconSpecification.
                CreateNameIconSpecification("Tool");                                                             
 
            //Create RibbonComponentSpec for the newDropDownDef
            RibbonComponentSpec newRCSpec = RibbonComponentSpec.CreateItemFromDefiniton(newDropDownButtonItem,
                                                                                      this.ParentDialogVm.DefinitionsCache);
            // The new spec is flagged dirty as soon as it is built; Execute separately flags the
            // whole dialog once the spec is placed in the tree.
            newRCSpec.IsDirty = true;

            return newRCSpec;
            }
        //**********************************************************************
        public NewDropDownButtonCommand(OptionsWindowViewModel parentVm)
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
                // For a component the lock test moves to its parent, because the new button goes
                // into that parent and not into the component itself.
                return !RibbonHelper.CustomizationFlagSet(selectedItem.Parent.CustomizationFlags, CustomizationProcessingFlags.Locked);
                }

            // Any other RibbonComponentType disables the command.
            return false;
            }
        //**********************************************************************
        public event EventHandler CanExecuteChanged
            {
            // Forwarding to CommandManager.RequerySuggested lets WPF re-run CanExecute on its own
            // requery triggers, so this class never raises the event itself.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
            }

        //**********************************************************************
        public void Execute(object parameter)
            {
            // Execute does not repeat CanExecute's Locked checks; it filters only on the
            // parameter's type and on the component type.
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
                newItem = CreateDropDownButtonItem(selectedItem);
                newItem.IsCustom = true;
                // In the container case the new button goes to the end of the selected panel or
                // group, which is then expanded so the new child shows.
                selectedItem.Items.Add(newItem);

                newItem.IsSelected = true;
                selectedItem.IsExpanded = true;
                }
                // 2. If not a Group/Panel, insert in same Group/Panel and return index.
            else if (selectedItem.RibbonComponentType == RibbonComponentType.Component)
                {
                RibbonComponentSpec parent = selectedItem.Parent;

                // A component without a parent has nowhere to take a sibling, so nothing is
                // created and the dialog stays clean.
                if (parent == null)
                    {
                    return;
                    }

                // The new button goes right after the selected component. For example, with
                // children [A, B, C] and B selected, selectedIndex is 1 and the new button lands
                // at 2, giving [A, B, New, C].
                int selectedIndex = parent.Items.IndexOf(selectedItem);
                newItem = CreateDropDownButtonItem(parent);
                newItem.IsCustom = true;
                parent.Items.Insert(selectedIndex + 1, newItem);

                newItem.IsSelected = true;
                }
            else
                {
                // Any other type leaves the tree unchanged and also skips the dirty flag and edit
                // mode.
                return;
                }

            // Reached only after an insertion, so the dialog is flagged dirty exactly when the
            // tree changed.
            this.ParentDialogVm.IsDirty = true;

            DispatcherHelper.DoEvents();
            // Edit mode is turned on last, after the node has been inserted and selected and
            // DoEvents has returned.
            newItem.IsInEditMode = true;
            }
        }
    }
