/*
 * Turns a selected ribbon tab, group or component in the customization dialog into a local,
 * editable copy, acting as a WPF command. CanExecute rejects application-provided items and items
 * whose own or any ancestor's state locks them, and it accepts only certain baseline or custom
 * shapes. Execute then takes one of three paths. For custom containers that modify a baseline, it
 * strips base definition names across the subtree. For custom drop-down components, it clones the
 * definition and detaches it from its owner. Otherwise it inserts a newly created component after
 * the selected tree container and flags the original as deleted.
 */
namespace Bentley.RibbonView.RibbonCustomize
{
    using System;
    using System.Windows.Input;
    using Bentley.MstnPlatformNET.Ribbon.Models;
    using Telerik.Windows.Controls;

    internal class ImportLocalCopyCommand : ICommand
    {
        /// <summary>
        /// Execute reads this for its dirty flag, definitions cache and category content, and never
        /// checks it for null.
        /// </summary>
        public OptionsWindowViewModel ParentDialogVm { get; set; }

        public ImportLocalCopyCommand(OptionsWindowViewModel parentVm)
        {
            this.ParentDialogVm = parentVm;
        }

        /// <summary>
        /// Walks up the Parent chain and stops at the first node that is system-locked or pending
        /// revert. For example, a group whose tab has RevertPending returns true. The recursion
        /// ends at a root whose Parent is null.
        /// </summary>
        internal static bool IsTargetContainerLocked(RibbonComponentSpec target)
        {
            if (RibbonHelper.CustomizationFlagSet(target.CustomizationFlags, CustomizationProcessingFlags.SystemPreventCustomization)) // System locked
            {
                return true;
            }

            if (target.RevertPending)
            {
                return true;
            }

            if (target.Parent != null)
            {
                return IsTargetContainerLocked(target.Parent);
            }

            return false;// Not locked
        }

        public bool CanExecute(object parameter)
        {
            if (parameter != null)
            {
                var targetItem = parameter as RibbonComponentSpec;

                if (targetItem == null)
                {
                    return false;
                }

                if (targetItem.IsApplicationProvided)
                {
                    return false;
                }

                // A tab or group qualifies when no ancestor is locked and it is either a baseline
                // item or a custom item with a named base definition. A custom container with a
                // blank BaseDefinitionName is not a Component, so it ends at the final false.
                if (targetItem.RibbonComponentType == RibbonComponentType.Tab ||
                    targetItem.RibbonComponentType == RibbonComponentType.Group)
                {
                    if (IsTargetContainerLocked(targetItem))
                    {
                        return false;
                    }

                    if ((targetItem.IsCustom && !string.IsNullOrWhiteSpace(targetItem.BaseDefinitionName)) ||
                        !targetItem.IsCustom)
                    {
                        return true;
                    }
                }

                if (targetItem.RibbonComponentType == RibbonComponentType.Component)
                {
                    if (RibbonHelper.CustomizationFlagSet(targetItem.CustomizationFlags, CustomizationProcessingFlags.ApplicationPreventCustomization))
                    {
                        return false;
                    }

                    // The component's own RevertPending is not tested here. Only its ancestors'
                    // lock state matters.
                    if (targetItem.Parent != null && IsTargetContainerLocked(targetItem.Parent))
                    {
                        return false;
                    }

                    // Only components whose source supports drop-down container definitions can be
                    // imported. Any other component falls through to false.
                    if (targetItem.Source is ISupportsDropDownContainerDefinition)
                    {
                        if (!targetItem.IsCustom || (targetItem.IsCustom && targetItem.ModifiesBaselineRef && !targetItem.IsDeleted && !targetItem.RevertPending) ||
                            (targetItem.IsCustom && !targetItem.IsPersistedCustomComponent))
                        {
                            // Able to import container for custom-modified commands, shared commands, or custom components that don't override baseline commands
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public event EventHandler CanExecuteChanged
        {
            // Hooking RequerySuggested lets WPF re-query CanExecute after its own input events,
            // since this class never raises the event itself.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Depth-first pass that marks the item and every descendant dirty and enabled. It runs
        /// after cloning so the whole imported copy is active.
        /// </summary>
        internal static void EnableChildItemsRecursive(RibbonComponentSpec item)
        {
            item.IsDirty = true;
            item.IsEnabled = true;

            foreach (var childItem in item.Items)
            {
                EnableChildItemsRecursive(childItem);
            }
        }

        /// <summary>
        /// Clears BaseDefinitionName on each tab and group in the subtree, marking every node
        /// dirty, so no container there still points at a base definition.
        /// </summary>
        internal static void ProcessChildContainersRecursive(RibbonComponentSpec item)
        {
            item.IsDirty = true;

            if ((item.RibbonComponentType == RibbonComponentType.Tab) ||
                (item.RibbonComponentType == RibbonComponentType.Group))
            {
                if (!string.IsNullOrWhiteSpace(item.BaseDefinitionName))
                {
                    item.BaseDefinitionName = null;
                }
            }

            foreach (var childItem in item.Items)
            {
                ProcessChildContainersRecursive(childItem);
            }
        }

        public void Execute(object parameter)
        {
            if (parameter == null)
            {
                return;
            }

            var ribbonComponentSpec = parameter as RibbonComponentSpec;

            if (ribbonComponentSpec == null)
            {
                return;
            }

            // This path marks the dialog dirty but not the spec's parent, and it skips the clone
            // and insert logic below.
            if (ribbonComponentSpec.IsCustom && ribbonComponentSpec.ModifiesBaselineContainer)
            {
                // "Unmark" (and recursively clean up modified containers) for any custom-modified tab or group
                // (such as a sibling tab to the application's backstage)
                ProcessChildContainersRecursive(ribbonComponentSpec);
                ParentDialogVm.IsDirty = true;

                return;
            }

            if (ribbonComponentSpec.IsCustom && (ribbonComponentSpec.ModifiesBaselineRef || !ribbonComponentSpec.IsPersistedCustomComponent) && ribbonComponentSpec.Source is ISupportsDropDownContainerDefinition)
            {
                // Cloning gives the spec its own definition. If the clone is not an
                // IRibbonItemDefinition, item is null and the method returns with nothing changed.
                var item = (ribbonComponentSpec.RibbonItem as ICloneable).Clone() as IRibbonItemDefinition;

                if (item != null)
                {
                    RibbonComponentSpec.ClearCustomizationFlags(item);

                    ((ISupportsRibbonItemOwner)item).Owner = null; // Remove the new definition item's link to any "owner" spec
                    ribbonComponentSpec.Source = item;
                    // Resetting the flags and ModifiesBaselineRef detaches the spec from the
                    // baseline, so afterwards CanExecute sees a custom item that no longer
                    // modifies a baseline reference.
                    ribbonComponentSpec.CustomizationFlags = CustomizationProcessingFlags.NoCustomizations;
                    ribbonComponentSpec.ModifiesBaselineRef = false;
                    ribbonComponentSpec.ImportLocalCopy = true;

                    ribbonComponentSpec.DefinitionItemOwner = null;
                    ribbonComponentSpec.IsDirty = true;
                    ribbonComponentSpec.IsCustom = true; // Associated with import and converting to custom (and hopefully should already be set)
                    EnableChildItemsRecursive(ribbonComponentSpec);

                    ParentDialogVm.IsDirty = true;
                    if (ribbonComponentSpec.Parent != null)
                    {
                        ribbonComponentSpec.Parent.IsDirty = true;
                    }
                }

                return;
            }

            // Remaining case: a baseline item or a custom container with a base definition gets a
            // new component placed beside the selected tree container.
            var rootPanel = ParentDialogVm.GetCategoryContent(OptionsCategory.RibbonCustomization) as RibbonCustomizeControl;

            if (rootPanel == null)
            {
                return;
            }

            System.Collections.IList targetList = null;
            var targetTreeView = rootPanel.targetTreeView;
            var targetContainer = targetTreeView.SelectedContainer;
            var targetTreeParentItem = targetTreeView.SelectedContainer.ParentItem;

            var initialCandidateParent = ribbonComponentSpec.Parent;

            bool insertBeforeTarget = false;

            // Siblings of the selected container live in its parent's ItemsSource. At the top
            // level they live in the tree's own ItemsSource.
            targetList = (targetTreeParentItem != null) ? (System.Collections.IList)targetTreeParentItem.ItemsSource : (System.Collections.IList)targetTreeView.ItemsSource;
            // insertBeforeTarget is always false here, so a container at index 2 gets its new
            // sibling at index 3.
            int newTargetInsertPosition = insertBeforeTarget ? targetContainer.Index : targetContainer.Index + 1;

            var newItem = RibbonComponentSpec.CreateNewTargetComponent(ribbonComponentSpec, ParentDialogVm.DefinitionsCache, true);

            if (newItem != null)
            {
                newItem.IsDirty = true;
                targetList.Insert(newTargetInsertPosition, newItem);

                // The original stays in its list, flagged as deleted rather than removed.
                ribbonComponentSpec.IsDeleted = true;
                ribbonComponentSpec.IsDirty = true;

                if (initialCandidateParent != null)
                {
                    initialCandidateParent.IsDirty = true;
                }

                ParentDialogVm.IsDirty = true;

                // Selecting the inserted item moves the tree selection onto the new copy.
                newItem.IsSelected = true;
            }
        }
    }
}
