/*
 * Reverts every ribbon customization and then reloads the dialog's data. CanExecute picks the file
 * to check: the active file when it is a GUI dgnlib, otherwise the personal dgnlib. The command is
 * enabled only when that file has a RibbonDataHost that reports ribbon definitions available.
 * Execute runs the revert keyin and then asks the dialog to reload.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Bentley.DgnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET;
using Telerik.Windows.Controls;
using System.Windows.Controls;

namespace Bentley.RibbonView.RibbonCustomize
    {
    //**********************************************************************
    class RevertAllCommand : ICommand
        {
        #region Properties
        public OptionsWindowViewModel ParentDialogVm
            {
            get;
            set;
            }
        #endregion

        //**********************************************************************
        public RevertAllCommand(OptionsWindowViewModel parentVm)
            {
            this.ParentDialogVm = parentVm;
            }
        //**********************************************************************
        public bool CanExecute(object parameter)
            {
            DgnFile target = null;
            if (RibbonViewApp.Instance.ActiveFileIsGuiDgnlib)
                target = Session.Instance.GetActiveDgnFile();
            else
                {
                // Without a personal dgnlib there is nothing to revert, so the command stays
                // disabled.
                target = Session.Instance.GetPersonalDgnlib();
                if (target == null)
                    return false;
                }

            RibbonDataHost dataHost = RibbonDataHost.GetForFile(target, false);
            // No data host for the chosen file means no ribbon data to revert.
            if (dataHost == null)
                return false;

            return dataHost.AreRibbonDefinitionsAvailable(null);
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
            Keyins.RevertAllCustomizations(null);
            // The reload follows the revert so the dialog stops showing customizations that were
            // just removed.
            this.ParentDialogVm.ReloadCustomizationData(true, false);
            }
        }
   }
