/*
 * Inserts a new, uniquely named workflow node into the top level of a RadTreeView, which is passed
 * as the command parameter. CanExecute allows this only when nothing is selected or a workflow is
 * selected. Execute repeats that check, picks the insertion index and builds a WorkflowDefinition
 * with a generated name. It wraps the definition in a RibbonComponentSpec and inserts it into the
 * tree's ItemsSource. It then marks the node and the owning dialog dirty, lets pending dispatcher
 * work run, and only after that puts the new node into edit mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.UI.Threading;
using Telerik.Windows.Controls;

namespace Bentley.RibbonView.RibbonCustomize
    {
    //**********************************************************************
    /// <summary>
    /// Creates a new workflow entry in the ribbon customization tree
    /// </summary>
    internal class NewWorkflowCommand : ICommand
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
        public static string GenerateUniqueDefinitionName(IList<RibbonComponentSpec> siblingComponents, bool forCopy = false)
            {
            // Uniqueness is decided by AddCommand.GenerateUniqueName against the given siblings,
            // using the new-workflow resource string as the base name.
            return AddCommand.GenerateUniqueName(siblingComponents, Properties.Resources.RibbonCustomize_NewWorkflow, forCopy);
            }
        #endregion

        //**********************************************************************
        public NewWorkflowCommand(OptionsWindowViewModel parentVm)
            {
            this.ParentDialogVm = parentVm;
            }
        //**********************************************************************
        public bool CanExecute(object parameter)
            {
            RadTreeView tree = parameter as RadTreeView;
            if (tree == null)
                return false;

            // A direct cast: a null selection passes through, but a selected object of another
            // type throws InvalidCastException.
            RibbonComponentSpec selectedItem = (RibbonComponentSpec)tree.SelectedItem;
            // A null selection counts as valid, so a workflow can be added to an empty tree or one
            // with nothing selected.
            if (selectedItem == null || selectedItem.RibbonComponentType == RibbonComponentType.Workflow)
                return true;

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
            if (parameter == null)
                return;

            RadTreeView tree = parameter as RadTreeView;
            if (tree == null)
                return;
            RibbonCustomizeViewModel vm = tree.DataContext as RibbonCustomizeViewModel;
            if (vm == null)
                return;

            RibbonComponentSpec selectedItem = (RibbonComponentSpec)tree.SelectedItem;
            if (selectedItem != null && selectedItem.RibbonComponentType != RibbonComponentType.Workflow)
                return;

            // get selected indices, shared by both trees
            IList source = (IList)tree.ItemsSource;
            int targetIndex = 0;
            // With no selection the node is appended, e.g. 3 existing items give targetIndex 3.
            // With a selected workflow, inserting at its index puts the new node before it and
            // shifts the selected one down.
            if (selectedItem == null)
                {
                targetIndex = source.Count;
                }
            else
                {
                targetIndex = source.IndexOf(selectedItem);
                }

            // gather the labels of the tree items to be used in the name generator,
            // this is super inefficient in collecting but reuse allows cleaner generator
            List<RibbonComponentSpec> siblings = new List<RibbonComponentSpec>(source.Count);
            // The typed foreach casts each element, so the ItemsSource must hold only
            // RibbonComponentSpec items.
            foreach (RibbonComponentSpec spec in source)
                {
                siblings.Add(spec);
                }
            // create and insert new ribbonDefinition
            string newName = GenerateUniqueDefinitionName(siblings);
            WorkflowDefinition newDef = new WorkflowDefinition(newName);
            // The label starts out equal to the generated unique name.
            newDef.Label = newDef.Name;

            // create tree child object
            RibbonComponentSpec newChild = new RibbonComponentSpec(newDef.Name, newDef.Label, newDef, RibbonComponentType.Workflow, null);
            newChild.IsDirty = true;
            // Inserting into the ItemsSource list is what places the node in the tree.
            source.Insert(targetIndex, newChild);
            newChild.IsCustom = true;
            newChild.IsSelected = true;

            this.ParentDialogVm.IsDirty = true;

            // Queued dispatcher work, such as the tree reacting to the insertion, runs first so
            // the node is shown before edit mode is switched on.
            DispatcherHelper.DoEvents();
            newChild.IsInEditMode = true;
            }
        }
    }
