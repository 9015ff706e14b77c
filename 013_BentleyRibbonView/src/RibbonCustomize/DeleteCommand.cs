/*
 * Implements the WPF delete command for ribbon customization items held as RibbonComponentSpec.
 * CanExecute refuses items that are already deleted, that carry the HideDeleteButton flag or whose
 * parent container is locked. Execute either removes a custom item outright and moves the
 * selection to a neighbour, or only flags the item as deleted so that the baseline entry is hidden
 * when saved. Both paths mark the parent and the owning options dialog view model dirty so that a
 * save is allowed.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Bentley;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;


namespace Bentley.RibbonView.RibbonCustomize
    {
    class DeleteCommand : ICommand
        {    
        /// <summary>
        /// Used in Execute to find the ribbon customization view model that records deleted
        /// workflows, and to mark the dialog dirty.
        /// </summary>
        public OptionsWindowViewModel ParentDialogVm { get; set; }
       
        public DeleteCommand (OptionsWindowViewModel parentVm)
            {
            this.ParentDialogVm = parentVm;
            }

        #region ICommand Members

        /// <summary>
        /// Returns false for any parameter that is not a RibbonComponentSpec, including null.
        /// </summary>
        public bool CanExecute(object parameter)
            {
            if (parameter == null || !(parameter is RibbonComponentSpec))
                {
                return false;
                }
            RibbonComponentSpec item = parameter as RibbonComponentSpec;
            //    Allowable commands are those not Locked and not from product
            if (AddCommand.IsTargetContainersContentsLocked (item.Parent) || item.IsDeleted || 
                RibbonHelper.CustomizationFlagSet (item.CustomizationFlags, CustomizationProcessingFlags.HideDeleteButton)               
                )
                return false;
            return true;
            }

        /// <summary>
        /// Forwarding to CommandManager.RequerySuggested lets WPF re-evaluate CanExecute on its own
        /// input and focus events, so no explicit notification is raised.
        /// </summary>
        public event System.EventHandler CanExecuteChanged
            {
            add { CommandManager.RequerySuggested += value; }
            remove   { CommandManager.RequerySuggested -= value; }
            }

        /// <summary>
        /// Also removes the child's menu definition from the parent's drop-down menu collection or
        /// sub-menu items. It returns the result of the collection's Remove, or false when the
        /// child is not a menu item or the parent is neither container type.
        /// </summary>
        private bool RemoveMenuItemFromDropDownParent (object childItem, object parentItem)
            {
            IMenuItemDefinition childMenuItem = childItem as IMenuItemDefinition;
            if (null == childMenuItem)
                return false;

            IMenuItemDefinition childMenuInContainer = childItem as IMenuItemDefinition;

            if (parentItem is ISupportsDropDownContainerDefinition)
                {
                 ISupportsDropDownContainerDefinition dropdown = parentItem as ISupportsDropDownContainerDefinition;
                RibbonMenuItemCollectionDefinition menuItemCollectionDef = dropdown.DropDownContainer as RibbonMenuItemCollectionDefinition;
                return menuItemCollectionDef.Items.Remove (childMenuInContainer);
                }
            else if (parentItem is RibbonSubMenuItemDefinition)
                {
                RibbonSubMenuItemDefinition itemsContainer = parentItem as RibbonSubMenuItemDefinition;
                return itemsContainer.Items.Remove (childMenuInContainer);
                }

            return false;
            }
        public void Execute(object parameter)
            {
            RibbonComponentSpec selItem = parameter as RibbonComponentSpec;
            RibbonComponentSpec parentItem = selItem.Parent;

            // Direct removal applies to custom items that are plain components or do not modify a
            // baseline reference, and that do not modify a baseline container. All other items are
            // only flagged deleted.
            bool straightRemoval = (selItem.RibbonComponentType == RibbonComponentType.Component || !selItem.ModifiesBaselineRef);
            if (selItem.IsCustom && straightRemoval 
                 && !selItem.ModifiesBaselineContainer)
                {
                #region execute
                // Records on the parent that a persisted custom child was removed, since that
                // child no longer appears in its Items.
                if (selItem.IsPersistedCustomComponent)
                    parentItem.HasDeletedPersistedChild = true;

                // Update the workflow panels

                if (selItem.RibbonComponentType == RibbonComponentType.Workflow)
                    {
                    // If the ribbon customization control or its view model cannot be found, the
                    // method returns before anything is removed and before anything is marked
                    // dirty.
                    RibbonCustomizeControl ribbonCtrl = ParentDialogVm.GetCategoryContent(OptionsCategory.RibbonCustomization) as RibbonCustomizeControl;
                    if (null == ribbonCtrl)
                        return;

                    RibbonCustomizeViewModel propsVM = ribbonCtrl.DataContext as RibbonCustomizeViewModel;
                    if (null == propsVM)
                        return;

                    propsVM.DeletedWorkflows.Add(selItem);
                    }
                // The index is kept so that the selection can move to the item now in that
                // position.
                int index = parentItem.Items.IndexOf (selItem);                
                parentItem.Items.RemoveAt (index);

                // If the object is a member of childlist of a MenuItem, and not a member of that item's ribbon item menu definition
                // then remove it from the dropdown directly as the parent's ribbon item definition was already saved earlier on.                          
                RemoveMenuItemFromDropDownParent (selItem.Source, parentItem.Source);
                if (parentItem.Items.Count > 0)
                    {
                    // Clamps the selection to the new last item. For example, deleting index 2 of
                    // 3 leaves 2 items and selects index 1. An emptied parent becomes selected
                    // itself.
                    index = Math.Min (index, parentItem.Items.Count - 1);
                    parentItem.Items[index].IsSelected = true;
                    }
                else
                    {
                    parentItem.IsSelected = true;
                    }
                #endregion
                }
            else
                {                
                // Items that cannot be removed stay in the tree and are flagged deleted and dirty.
                // Create then treats such an item as entirely read-only.
                selItem.IsDeleted = true;
                selItem.IsDirty = true;
                }

            parentItem.IsDirty = true;  // Allow a save
            this.ParentDialogVm.IsDirty = true;
            }
        #endregion
        }
    }
