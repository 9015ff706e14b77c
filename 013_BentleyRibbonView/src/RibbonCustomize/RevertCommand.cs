using System;
using System.Linq;
using System.Windows.Input;

using Telerik.Windows.Controls;

namespace Bentley.RibbonView.RibbonCustomize
    {
    /**************************************************************************************/ /**
    * \brief The Revert context menu command.
    * The methods and events required to support a context menu\n
    * item's operation in WPF.
    ******************************************************************************************/
    internal class RevertCommand : ICommand
        {
        /// <summary>
        /// The parent dialog's view model
        /// </summary>
        public OptionsWindowViewModel ParentDialogVm { get; set; }

        /// <summary>
        /// The <see cref="RevertCommand"/> constructor.
        /// </summary>
        /// <param name="parentVm">The parent dialog's view model.</param>
        public RevertCommand(OptionsWindowViewModel parentVm)
            {
            ParentDialogVm = parentVm;
            }
        #region ICommand Members

        /// <summary>
        /// The Command's Can Execute implementation.
        /// </summary>
        /// <param name="parameter">The selected component.</param>
        /// <returns>True if the command can execute in the current context.  False otherwise.</returns>
        public bool CanExecute(object parameter)
            {
            // Unlike the other commands, the parameter is the whole tree view, and the selected
            // item is read from it.
            if ((null == parameter) || !(parameter is RadTreeView))  // The tree view item passed in is the associated object of the context menu
                return false;

            RadTreeView theTreeView = parameter as RadTreeView;
            RibbonComponentSpec ribbonComponentSpec = theTreeView.SelectedItem as RibbonComponentSpec;
            if (null != ribbonComponentSpec)
                {
                return ribbonComponentSpec.IsRevertable;
                }
            return false;
            }

        /// <summary>
        /// Handle the CanExecuteChanged event to enable or disable your command source 
        /// (for example, menu items, toolbar buttons, or key bindings) when the command 
        /// corresponding to this command source is triggered.
        /// </summary>
        /// <remarks>You can use the CanExecuteChanged event to reenable 
        /// a command source by requerying CommandManager. </remarks>
        public event EventHandler CanExecuteChanged
            {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
            }
        /// <summary>
        /// Recursive routine to cascade PendingRevert throughout the container contents.
        /// </summary>
        /// <param name="selectedItem">Item to be processed.</param>
        /// <param name="revertFlag">Value to apply during recursion.</param>
        private static void SetPendingRevert(RibbonComponentSpec selectedItem, bool revertFlag)
            {
            // The flag is set on the item before the deleted check, so a deleted item is still
            // marked but its children are left alone.
            selectedItem.RevertPending = revertFlag;
            if (selectedItem.IsDeleted)
                return;

            foreach (RibbonComponentSpec child in selectedItem.Items)
                {
                // Revertable children take the same flag recursively.
                if (child.IsRevertable)
                    SetPendingRevert(child, revertFlag);
                else
                    {
                    // Non-revertable custom containers get the flag but their children are not
                    // visited.
                    if (child.IsCustom && RibbonComponentSpec.IsContainerType(child))
                        child.RevertPending= revertFlag;
                    }
                }
            }
        /// <summary>
        /// The Command's execute implementation.
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
            {
            if ((null == parameter) || !(parameter is RadTreeView))  // The tree view item passed in is the associated object of the context menu
                return;

            RadTreeView theTreeView = parameter as RadTreeView;
            RibbonComponentSpec ribbonComponentSpec = theTreeView.SelectedItem as RibbonComponentSpec;
            if (null != ribbonComponentSpec)
                {
                // Toggling the Do Revert switch: off->on stores parent container to be cached for revert; on->off removes parent container from cache for revert.
                SetPendingRevert(ribbonComponentSpec, !ribbonComponentSpec.RevertPending);
                // Parent must not be null; marking it dirty makes the change in the container get
                // saved.
                ribbonComponentSpec.Parent.IsDirty= true;
                ParentDialogVm.IsDirty = true;
                }
            }
        #endregion ICommand Members
        }
    }
