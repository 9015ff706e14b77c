/*
 * Gives the buttons of a selected panel one fixed margin, supplied at construction, to space them
 * apart. CanExecute and Execute accept only a Panel whose contents
 * AddCommand.IsTargetContainersContentsLocked does not report as locked. SetButtonMargins walks
 * the panel's children except the last one. It skips locked children and those whose Source does
 * not implement ISupportsMargin, and it sets the margin only where it differs, marking each
 * changed child dirty. The panel and the dialog are marked dirty only when at least one margin
 * actually changed.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;

namespace Bentley.RibbonView.RibbonCustomize
    {
    //**********************************************************************
    //This command is for adding space between buttons in a group/panel.
    class SpacePanelButtonsCommand : ICommand
        {
        /// <summary>
        /// Fixed per instance, so different spacings need separate command instances.
        /// </summary>
        private Thickness m_margin;
        #region Properties
        public OptionsWindowViewModel ParentDialogVm
            {
            get;
            set;
            }
        #endregion

        //**********************************************************************
        public SpacePanelButtonsCommand(OptionsWindowViewModel parentVm, Thickness margin)
            {
            this.ParentDialogVm = parentVm;
            m_margin = margin;
            }
        //**********************************************************************
        public bool CanExecute(object parameter)
            {
            if (parameter != null && parameter is RibbonComponentSpec)
                {
                RibbonComponentSpec selectedItem = parameter as RibbonComponentSpec;

                //Selected Item must be a Panel and not Locked/BaseObject
                if (selectedItem.RibbonComponentType == RibbonComponentType.Panel &&
                    AddCommand.IsTargetContainersContentsLocked(selectedItem) == false)
                    return true;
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
        private bool SetButtonMargins(RibbonComponentSpec selectedGroupPanelItem)
            {
            bool bSpaced = false;

            int count = selectedGroupPanelItem.Items.Count;
            // Only items before the last are updated, e.g. with 4 items indexes 0 to 2 change and
            // index 3 keeps its margin. With 0 or 1 item nothing changes and false is returned.
            if (count > 1)
                {
                for (int i = 0; i < count - 1; ++i)
                    {
                    RibbonComponentSpec tempItem = selectedGroupPanelItem.Items[i];

                    if (RibbonHelper.CustomizationFlagSet(tempItem.CustomizationFlags, CustomizationProcessingFlags.Locked))
                        {
                        continue;
                        }

                    //Button should support Margin to be spaced out.
                    if (tempItem.Source is ISupportsMargin)
                        {
                        ISupportsMargin buttonDef = (tempItem.Source as ISupportsMargin);

                        // Comparing first keeps buttons that already have the margin from being
                        // marked dirty, so running the command a second time reports no change.
                        if (!buttonDef.Margin.Equals(m_margin))
                            {
                            buttonDef.Margin = m_margin;
                            tempItem.IsDirty = true;
                            bSpaced = true;
                            }
                        }
                    }
                }

            return bSpaced;
            }
        //**********************************************************************
        public void Execute(object parameter)
            {
            if (parameter != null && parameter is RibbonComponentSpec)
                {
                RibbonComponentSpec selectedItem = parameter as RibbonComponentSpec;

                // The CanExecute test is repeated because Execute can be invoked without it.
                if (selectedItem.RibbonComponentType != RibbonComponentType.Panel ||
                    AddCommand.IsTargetContainersContentsLocked(selectedItem))
                    {
                    return;
                    }

                bool result = SetButtonMargins(selectedItem);
                // False means no margin changed, so no dirty flags are set.
                if (result)
                    {
                    selectedItem.IsDirty = true;
                    this.ParentDialogVm.IsDirty = true;
                    }
                }
            }
        }
    }
