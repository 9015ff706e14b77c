/*
 * A tree command that moves the selected ribbon component one place later among its container's
 * siblings. CanExecute refuses null parameters, workflows that are not custom or that modify a
 * baseline container, items whose container contents are locked, and the last sibling. Execute
 * removes the item and reinserts it one slot later, then marks the item and the dialog's view
 * model dirty. CanExecuteChanged relies on CommandManager.RequerySuggested, so WPF re-queries
 * enablement on its own schedule.
 */
using System;
using System.Linq;
using System.Windows.Input;

namespace Bentley.RibbonView.RibbonCustomize
    {
    internal class MoveDownCommand : ICommand
        {
        /// <summary>
        /// View model that Execute marks dirty after a move.
        /// </summary>
        public OptionsWindowViewModel ParentDialogVm { get; set; }
        public MoveDownCommand(OptionsWindowViewModel parentVm)
            {
            ParentDialogVm = parentVm;
            }
        #region ICommand Members

        public bool CanExecute(object parameter)
            {
            if (parameter == null)
                return false;

            RibbonComponentSpec treeItem = parameter as RibbonComponentSpec;
            // Only workflows get this test; other component types go straight to the container
            // checks.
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

                // Any sibling except the last can move down; an item with no parent never can.
                if ((parentContainer.Items.IndexOf(treeItem) != parentContainer.Items.Count - 1))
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
                // Selection is cleared before removal and set again after reinsertion, so the item
                // is selected in its new position.
                selectedComponent.IsSelected = false;
                RibbonComponentSpec parent = selectedComponent.Parent;
                int index = parent.Items.IndexOf(selectedComponent);
                parent.Items.RemoveAt(index);
                // For items [A, B, C] with B at 1: removal leaves [A, C], index becomes min(2, 2)
                // = 2 and insertion gives [A, C, B]; Min keeps the index within the shortened
                // list.
                index = (System.Math.Min(parent.Items.Count, (index + 1)));
                selectedComponent.IsDirty = true;
                parent.Items.Insert(index, selectedComponent);
                selectedComponent.IsSelected = true;
                // Marks the dialog dirty so it knows there are changes.
                ParentDialogVm.IsDirty = true;
                }
            }
        #endregion ICommand Members
        }
    }
