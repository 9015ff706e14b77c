/*
 * A tree command that moves the selected ribbon component one place earlier among its container's
 * siblings. CanExecute rejects null parameters, workflows that are not custom or that modify a
 * baseline container, items in a locked container, and the first sibling. Execute removes the item
 * and reinserts it one slot earlier, then flags the item and the dialog's view model dirty.
 * Enablement is re-queried through CommandManager.RequerySuggested.
 */
using System;
using System.Linq;
using System.Windows.Input;

namespace Bentley.RibbonView.RibbonCustomize
    {
    internal class MoveUpCommand : ICommand
        {
        /// <summary>
        /// Dialog view model flagged dirty by Execute.
        /// </summary>
        public OptionsWindowViewModel ParentDialogVm { get; set; }
        public MoveUpCommand(OptionsWindowViewModel parentVm)
            {
            ParentDialogVm = parentVm;
            }
        #region ICommand Members

        public bool CanExecute(object parameter)
            {
            if (parameter == null)
                return false;

            RibbonComponentSpec treeItem = parameter as RibbonComponentSpec;
            // The custom, non-baseline requirement applies to workflows only.
            if (treeItem.RibbonComponentType == RibbonComponentType.Workflow)
                // Workflows can only be customized via New Tab 
                if (!treeItem.IsCustom || treeItem.ModifiesBaselineContainer)
                    return false;

            RibbonComponentSpec parentContainer = treeItem.Parent;
            if (null != parentContainer)
                {
                //  MoveUp() and MoveDown() move items among the siblings of its container 
                if (AddCommand.IsTargetContainersContentsLocked(parentContainer))   // Parent already handles child special casing
                    return false;

                // Any sibling except the first can move up; parentless items never can.
                if (parentContainer.Items.IndexOf(treeItem) != 0)
                    return true;
                }
            return false;
            }

        public event EventHandler CanExecuteChanged
            {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
            }
        public void Execute(object parameter)
            {
            if (parameter != null && parameter is RibbonComponentSpec)
                {
                RibbonComponentSpec selectedComponent = parameter as RibbonComponentSpec;
                // Clearing and restoring selection around the removal leaves the moved item
                // selected.
                selectedComponent.IsSelected = false;
                RibbonComponentSpec parent = selectedComponent.Parent;
                int index = parent.Items.IndexOf(selectedComponent);
                parent.Items.RemoveAt(index);
                // For [A, B, C] with C at 2: removal leaves [A, B], index becomes max(0, 1) = 1
                // and insertion gives [A, C, B]; Max stops a first item from getting index -1.
                index = (System.Math.Max(0, (index - 1)));
                selectedComponent.IsDirty = true;
                parent.Items.Insert(index, selectedComponent);
                selectedComponent.IsSelected = true;
                // Records that the dialog has changes.
                ParentDialogVm.IsDirty = true;
                }
            }
        #endregion ICommand Members
        }
    }
