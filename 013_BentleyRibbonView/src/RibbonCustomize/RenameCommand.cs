using System;
using System.Linq;
using System.Windows.Input;
using System.Windows;

namespace Bentley.RibbonView.RibbonCustomize
    {
    /**************************************************************************************/ /**
    * \brief The Rename/Edit context menu command.
    * The methods and events required to support a context menu\n
    * item's operation in WPF.
    ******************************************************************************************/
    internal class RenameCommand : ICommand
        {
        /// <summary>
        /// The Command's Can Execute implementation.
        /// </summary>
        /// <param name="parameter">The selected RadTreeViewItem.</param>
        /// <returns>True if the command can execute in the current context.  False otherwise.</returns>
        public bool CanExecute(object parameter)
            {
            // Rename is disabled while the session is closing, initializing or not ready for UI
            // work.
            if (MstnPlatformNET.Session.Instance.IsMasterFileClosing || !MstnPlatformNET.Session.Instance.IsReadyForUIProcessing ||
                        MstnPlatformNET.Session.Instance.IsInDrawingInitialization || !MstnPlatformNET.Session.Instance.IsDesignFileInitialized)
                return false;
            if ((null == parameter) || !(parameter is RibbonComponentSpec))
                {// Without a Tree Item, enabling can't be determined.
                return false;
                }
            var item = parameter as RibbonComponentSpec;
            // locked
            if (AddCommand.IsComponentLocked(item))
                return false;

            // addin-lock: Pattern for "protected" components (but we're not) -- items are protected from rename/delete/move while in-edit"
            if (item.ModifiesBaselineContainer || item.ModifiesBaselineRef)
                return false;

            // A container whose contents are locked also locks renaming of its children.
            if (AddCommand.IsTargetContainersContentsLocked(item.Parent))
                return false;
                
            if (item.IsDeleted)
                return false;

            // MicroStation defined items (compile-time required) cannot be renamed.
            if (item.SpecifyingItemOwner == null ||
                !item.SpecifyingItemOwner.IsReadOnly || item.SpecifyingItemOwner.IsPersonalDgnlib)
                return true;
            return false;
            }

        /// <summary>
        /// Handle the CanExecuteChanged event to enable or disable your command source 
        /// </summary>
        /// <remarks>
        /// (for example, menu items, toolbar buttons, or key bindings) when the command 
        /// corresponding to this command source is triggered.
        ///You can use the CanExecuteChanged event to reenable a command source by requerying CommandManager. 
        /// </remarks>
        public event EventHandler CanExecuteChanged
            {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
            }

        /// <summary>
        /// The Command's execute implementation.
        /// </summary>
        /// <param name="parameter">The selected RadTreeViewItem.</param>
        public void Execute(object parameter)
            {
            if ((null != parameter) && (parameter is RibbonComponentSpec))  // The tree view item passed in is the associated object of the context menu
                {
                var rtvi = parameter as RibbonComponentSpec;
                // Only starts inline editing; the new name is applied by whatever handles the
                // edit.
                rtvi.IsInEditMode = true;
                }
            }
        }
    }
