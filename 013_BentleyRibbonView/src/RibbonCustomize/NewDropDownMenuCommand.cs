using System;
using System.Collections.Generic;
using System.Windows.Input;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Commands;
using Bentley.MstnPlatformNET.WPF;
using Bentley.UI.Threading;

namespace Bentley.RibbonView.RibbonCustomize
    {
    //**********************************************************************
    //This command is for creating a new MenuButton under the context menu of a drop-down button (flyout, toggle button)
    //**********************************************************************
    class NewDropDownMenuCommand : ICommand
        {
        #region Properties
        public OptionsWindowViewModel ParentDialogVm
            {
            get;
            set;
            }
        #endregion
        //**********************************************************************
        private string GenerateUniqueDefinitionName(IList<RibbonComponentSpec> siblingComponents, bool forCopy = false)
            {
            // The label comes from the resource text made unique among the given siblings. Passing
            // forCopy changes how the name is built for copies.
            return AddCommand.GenerateUniqueName(siblingComponents, Properties.Resources.RibbonCustomize_NewDropDownMenu, forCopy);
            }
        //**********************************************************************
        private RibbonComponentSpec CreateSubMenuItem(RibbonComponentSpec parentItem)
            {
            //Generate Unique Label
            string label = GenerateUniqueDefinitionName(parentItem.Items);

            //RibbonItem Name and Label must be unique within a dropDown menu
            RibbonSubMenuItemDefinition newSubMenuItemDef = new RibbonSubMenuItemDefinition(label);
            newSubMenuItemDef.Label = label;

            //Create RibbonComponentSpec for the newButtonDef
            RibbonComponentSpec newRCSpec = RibbonComponentSpec.CreateMenuItemFromDefiniton(newSubMenuItemDef,
                                                                                      label,
                                                                                      this.ParentDialogVm.DefinitionsCache);

            // Marking the new spec dirty makes sure it is written out when the customization is
            // saved.
            newRCSpec.IsDirty = true;

            return newRCSpec;
            }
        //**********************************************************************
        public NewDropDownMenuCommand(OptionsWindowViewModel parentVm)
            {
            this.ParentDialogVm = parentVm;
            }
        //**********************************************************************
        public bool CanExecute(object parameter)
            {
            RibbonComponentSpec selectedItem = (parameter as RibbonComponentSpec);

            // Only custom items can take new submenus, so items that ship with the product are
            // never extended here.
            if (selectedItem == null || !selectedItem.IsCustom)
                return false;

            // For entries already inside a menu, the deciding test is whether an enclosing tab or
            // group is locked, not the entry's own flags.
            if (selectedItem.RibbonComponentType == RibbonComponentType.MenuItem ||
               selectedItem.RibbonComponentType == RibbonComponentType.SubMenuItem)
                {
                //Check if the selected item belongs to a CategoryRibbonTabSpec or a RibbonGroupSpec that is a baseObject/Locked.
                return AddCommand.IsTargetMenuContainersLocked(selectedItem) == false;
                }

            // !! Warning !!
            // SubMenus must only be allowed to be added when the selected RibbonComponentType is
            // RibbonComponentType.Component and the selected element is NOT Locked or BaseObject
            //Check if selectedItem is the correct type and the Component is not Locked.
            return (selectedItem.RibbonComponentType == RibbonComponentType.Component &&
                                (selectedItem.Source is ISupportsDropDownContainerDefinition) &&
                               !RibbonHelper.CustomizationFlagSet(selectedItem.CustomizationFlags, CustomizationProcessingFlags.Locked));
            }
        //**********************************************************************
        public event EventHandler CanExecuteChanged
            {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
            }
        //**********************************************************************
        private void SetParentRibbonItemDirty(RibbonComponentSpec item)
            {
            // Walks up past parents that have no RibbonItem until it reaches the owning ribbon
            // button, and marks that button dirty. A chain with no RibbonItem anywhere changes
            // nothing.
            RibbonComponentSpec parent = item.Parent;
            if (parent == null)
                return;

            // Submenu levels have no RibbonItem of their own, so the search goes on to their
            // parent.
            if (parent.RibbonItem == null)
                {
                // not a RibbonItem parent, must check upwards
                SetParentRibbonItemDirty(parent);
                return;
                }
            parent.IsDirty = true;
            }
        //**********************************************************************
        public void Execute(object parameter)
            {
            if (parameter == null || !(parameter is RibbonComponentSpec))
                return;

            RibbonComponentSpec selectedItem = parameter as RibbonComponentSpec;

            //Create the Item
            RibbonComponentSpec newItem = null;

            // drop-down button or toggle button, insert and append to the end
            if (selectedItem.RibbonComponentType == RibbonComponentType.Component)
                {
                //Note: RibbonItem Name and Label must be unique within a dropDown menu
                if (!(selectedItem.Source is ISupportsDropDownContainerDefinition))
                    {
                    return;
                    }

                // A drop-down button takes the new submenu as its last child, and the button is
                // expanded so the submenu is visible.
                newItem = CreateSubMenuItem(selectedItem);
                newItem.IsCustom = true;
                selectedItem.Items.Add(newItem);

                newItem.IsSelected = true;
                selectedItem.IsExpanded = true;
                }
            else if (selectedItem.RibbonComponentType == RibbonComponentType.MenuItem ||
                     selectedItem.RibbonComponentType == RibbonComponentType.SubMenuItem)
                {

                if (selectedItem.RibbonComponentType == RibbonComponentType.MenuItem)
                    {
                    // The new submenu goes directly after the selected menu entry, so it is
                    // inserted into that entry's parent.
                    RibbonComponentSpec originalSelectedItem = selectedItem;

                    //A MenuItem can only be added to SubMenu
                    selectedItem = originalSelectedItem.Parent;

                    if (selectedItem == null)
                        {
                        return;
                        }

                    int selectedIndex = selectedItem.Items.IndexOf(originalSelectedItem);

                    newItem = CreateSubMenuItem(selectedItem);
                    newItem.IsCustom = true;
                    // IndexOf returns -1 if the entry is not found. Insert then uses index 0, so
                    // the new submenu goes first.
                    selectedItem.Items.Insert(selectedIndex + 1, newItem);
                    }
                else
                    {
                    //A MenuItem can only be added to SubMenu
                    // If selectedType is SubMenuItem, then the parent must be the root DropDownMenu
                    if (selectedItem == null)
                        {
                        return;
                        }

                    newItem = CreateSubMenuItem(selectedItem);
                    newItem.IsCustom = true;
                    selectedItem.Items.Add(newItem);

                    }

                // The dirty flag is set on the nearest ancestor button of the original selection,
                // so the edit is saved with that button.
                SetParentRibbonItemDirty(parameter as RibbonComponentSpec);

                newItem.IsSelected = true;
                }
            else
                {
                return;
                }

            // The new definition is also attached to the container's own model, not only to the
            // tree. Without this call the submenu would exist only in the dialog.
            AddCommand.AddMenuItemDefToParent(selectedItem, newItem.Source as IMenuItemDefinition, false);

            this.ParentDialogVm.IsDirty = true;

            // Pending dispatcher work runs before edit mode starts, so the new tree node exists
            // when it is asked to edit its label.
            DispatcherHelper.DoEvents();
            newItem.IsInEditMode = true;
            }
        }
    }
