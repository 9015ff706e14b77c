using System;
using System.Collections.Generic;
using System.Windows.Input;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.UI.Threading;

namespace Bentley.RibbonView.RibbonCustomize
    {
    //**********************************************************************
    //This command is for creating a new Panel inside a group or after the selected panels
    class NewPanelCommand : ICommand
        {
        #region Properties
        public OptionsWindowViewModel ParentDialogVm
            {
            get;
            set;
            }
        #endregion

        #region Methods
        //**********************************************************************
        private string GenerateUniqueDefinitionName(IList<RibbonComponentSpec> siblingComponents, bool forCopy = false)
            {
            return AddCommand.GenerateUniqueName(siblingComponents, Properties.Resources.RibbonCustomize_NewPanel, forCopy);
            }
        //**********************************************************************
        private RibbonComponentSpec CreatePanelItem(RibbonComponentSpec parentItem)
            {
            //Generate Unique Label
            string label = GenerateUniqueDefinitionName(parentItem.Items);

            // The Source is left null here and set by Execute once the parent type is known.
            RibbonComponentSpec newRCSpec= new RibbonComponentSpec(label, label, null, RibbonComponentType.Panel, null);
            newRCSpec.IsDirty = true;
            return newRCSpec;
            }
        #endregion

        //**********************************************************************
        public NewPanelCommand(OptionsWindowViewModel parentVm)
            {
            this.ParentDialogVm = parentVm;
            }
        //**********************************************************************
        public bool CanExecute(object parameter)
            {
            RibbonComponentSpec selectedItem = (parameter as RibbonComponentSpec);
            if (selectedItem == null)
                return false;

            // A selected panel must not be locked. For a selected group the test uses the group's
            // parent, which must not be null.
            if (selectedItem.RibbonComponentType == RibbonComponentType.Panel)
                {
                // !! Warning !!
                // Panels (formerly known as groups) must only be allowed to be added when the selected RibbonComponentType is
                // RibbonComponentType.Group or Panel (formerly known as Group) and the selected element is NOT Locked or BaseObject
                //Check if selectedItem is the correct type and the Component is not Locked.
                return !RibbonHelper.CustomizationFlagSet(selectedItem.CustomizationFlags, CustomizationProcessingFlags.Locked);
                }
            else if (selectedItem.RibbonComponentType == RibbonComponentType.Group)
                {
                return !RibbonHelper.CustomizationFlagSet(selectedItem.Parent.CustomizationFlags, CustomizationProcessingFlags.Locked);
                }

            return false;
            }
        //**********************************************************************
        public event EventHandler CanExecuteChanged
            {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
            }
        //**********************************************************************
        public void Execute(object parameter)
            {
            if (parameter == null || !(parameter is RibbonComponentSpec))
                return;

            RibbonComponentSpec selectedItem = parameter as RibbonComponentSpec;

            //Create the Item
            RibbonComponentSpec newItem = null;
            RibbonComponentSpec parent;

            // panel, insert and append to the end
            if (selectedItem.RibbonComponentType == RibbonComponentType.Panel ||
                selectedItem.RibbonComponentType == RibbonComponentType.Group)
                {
                //Note: RibbonItem Name and Label must be unique
                parent = selectedItem;

                newItem = CreatePanelItem(selectedItem);
                newItem.IsCustom = true;
                selectedItem.Items.Add(newItem);

                newItem.IsSelected = true;
                selectedItem.IsExpanded = true;
                }
            else
                {
                RibbonComponentSpec panelParent;

                if (selectedItem.RibbonComponentType == RibbonComponentType.Component)
                    {
                    // button, insert as sibling and append to end
                    panelParent = selectedItem.Parent;
                    }
                else
                    {
                    // assume group
                    panelParent = selectedItem;
                    }
                // button within a panel, insert and return index
                parent = panelParent.Parent;
                int selectedIndex = parent.Items.IndexOf(panelParent);

                newItem = CreatePanelItem(parent);
                newItem.IsCustom = true;
                parent.Items.Insert(selectedIndex + 1, newItem);

                newItem.IsSelected = true;
                }
            // The definition type follows the container: under a Group it becomes a Group panel,
            // otherwise a Panel. The definition takes the item's unique name.
            RibbonGroupPanelType groupPanelType = RibbonComponentType.Group == parent.RibbonComponentType ? 
                    RibbonGroupPanelType.Group : RibbonGroupPanelType.Panel;
            newItem.Source = new RibbonGroupPanelDefinition(newItem.Name,
                    groupPanelType);

            this.ParentDialogVm.IsDirty = true;

            DispatcherHelper.DoEvents();
            newItem.IsInEditMode = true;
            }
        }
    }
