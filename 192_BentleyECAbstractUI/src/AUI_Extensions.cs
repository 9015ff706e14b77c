using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.EC.Persistence.Query;

namespace Bentley.EC.AbstractUI
{
    /// <summary>
    /// Specifies how multiple menu drop-down or toolbar command button items are grouped, that is, placed within logical groupings on the menu or toolbar.
    /// </summary>
    public enum DisplayStyle
    {
        /// <summary>
        /// Members take implicit values 0, 1 and 2 in declaration order, so Image is the default of
        /// an unset DisplayStyle field. Inserting or reordering members changes the number behind
        /// every later member, which shifts the meaning of any value stored or cast as an integer.
        /// </summary>
        Image,
        ImageAndText,
        Text
    }

    /// <summary>
    /// This enum protocol describes the direction the flyout docking panel is
    /// going to fly out; or which side of the client display area the flyout
    /// is docked to when it is locked.
    /// </summary>
    public enum DockLocation
    {
        /// <summary>
        /// Top is 0 and is therefore the location of an unset DockLocation. The four sides take
        /// implicit values 0 to 3 in this order, so adding a member anywhere but the end renumbers
        /// the following sides.
        /// </summary>
        Top,
        Bottom,
        Left,
        Right
    }

    /// <summary>
    /// Specifies how to insert a new node in a tree relative to existing nodes in the tree.
    /// </summary>
    public enum TreeNodeInsertLocation
    {
        /// <summary>
        /// AtRootLevelLast is 0 and is the default of an unset TreeNodeInsertLocation. The two
        /// BeforeAnchor members place the new node relative to an anchor node, so a caller choosing
        /// them has to have an anchor to give. The two Last members place it after the existing
        /// nodes at that level.
        /// </summary>
        AtRootLevelLast,
        AtRootLevelBeforeAnchor,
        AtChildLevelLast,
        AtChildLevelBeforeAnchor
    }

    /// <summary>
    /// Specifies the Ascending or Descending seach mode.
    /// </summary>
    public enum SortMode
    {
        /// <summary>
        /// None is 0, so a default SortMode means no sorting rather than Ascending. Keeping None
        /// first keeps that default; moving it would make an uninitialized field silently sort.
        /// </summary>
        None,
        Ascending,
        Descending
    }

    /// <summary>
    /// Specifies the criteria defining type 
    /// </summary>
    /// <see cref="WhereCriterion"/>
    public enum SearchType
    {
        /// <summary>
        ///	Where property is [condition] value
        /// </summary>
        PropertyFirst,
        /// <summary>
        ///	Where class is [condition] (ecclass = value)
        /// </summary>
        ClassFirst,
        /// <summary>
        ///	Where property [condition] value and class is [condition] (ecclass = value)
        /// </summary>
        Class
    }

    /// <summary>
    /// A custom search criterion supplied by an add-in. Name and NaturalLanguage have only getters,
    /// so the implementer alone decides both. Class and WhereCriterion are set from outside. The UI
    /// reads Class to list the properties it offers, so Class has to be set before that list can be
    /// built. OnUpdateQuery receives the whole WhereCriteria together with this criterion's own
    /// WhereCriterion. It may therefore rewrite the standard criteria already filled in, but, as
    /// its own comment says, it must not touch the dialog's controls.
    /// </summary>
    public interface ICustomCriterion
    {
        /// <summary>
        /// Returns the name of this custom criterion.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets/sets the ECClass which is required by the UI to query the available properties.
        /// </summary>
        IECClass Class { get; set; }

        /// <summary>
        /// Gets/sets the WhereCriterion for this instance of the custom criterion.
        /// </summary>
        /// <see cref="WhereCriterion"/>
        WhereCriterion WhereCriterion { get; set; }

        /// <summary>
        /// Gets/sets the WhereCriterion for this instance of the custom criterion in natural language format.
        /// </summary>
        string NaturalLanguage { get; }

        /// <summary>
        /// This gets called in InitializeUI before all the control of the dialog is hooked up with the manager.
        /// This means you cannot change any controls in this method. Also, by the time this is called, all the
        /// standard criteria controls are filled in.
        /// <p>Therefore, in this method you can 
        ///   <ul>
        ///     <li>manage the other controls in the dialog</li>
        ///     <li>Change the standard criteria in the where criteria</li>
        ///  </ul>
        /// </p> 
        /// </summary>
        /// <param name="whereCriteria">the current where criteria (potentially there could be some standard criteria set</param>
        /// <param name="whereCriterion">this custom criterion</param>
        void OnUpdateQuery(WhereCriteria whereCriteria, WhereCriterion whereCriterion);
    }

    /// <summary>
    /// Provides the menus to be displayed in the framework-provided main app menu and context menus.
    /// </summary>
    public interface IECMenuProvider
    {
        /// <summary>
        /// Returns the menus to be displayed.
        /// </summary>
        /// <param name="session">the session on which this method would operate.</param>
        /// <returns>an array of AUICommandItemLists, each of which is to be represented by its own menu.</returns>
        AUICommandItemList[] GetMenus(ECSession session);
    }

    /// <summary>
    /// Provides the toolbars to be displayed in the framework-provided main app window.
    /// </summary>
    public interface IECToolBarProvider
    {
        /// <summary>
        /// Returns the toolbars to be displayed.
        /// </summary>
        /// <param name="session">the session on which this method would operate.</param>
        /// <param name="extendedParameters">Interface to pass parameters from host to dlls. E.g., IViewport could be passed.</param>
        /// <returns>an array of AUICommandItemLists, each of which is to be represented by its own toolbar.</returns>
        AUICommandItemList[] GetToolBars(ECSession session, IExtendedParameters extendedParameters);
    }

    /// <summary>
    /// Implement this interface to manage the single-item command items displayed in a command manager.
    /// </summary>
    public interface IAUICommandManagerExtension
    {
        /// <summary>
        /// Returns the command items for a single selected item.
        /// </summary>
        /// <param name="session">the session on which this method would operate.</param>
        /// <param name="displayItem">the single selected object whose associated command items will be retrieved.</param>
        /// <param name="context">placeholder for any future context the caller would want to provide.</param>
        /// <returns>a list of command item ID's representing the available commands that can be performed on the supplied object.</returns>
        AUICommandItemList GetCommandItems(
            ECSession session,
            AUIDisplayItem displayItem,
            IExtendedParameters context);
    }

    /// <summary>
    /// Allows the AUI client to define a custom selection control for managing multi-item commands. 
    /// <see cref="AUISelectionControl"/> and <see cref="ExtendedParametersList"/>.
    /// </summary>
    /// Aside from a selection control being defined in the extendedParameters, our standard assumption is 
    /// that a context menu would be occurring at its source.  More specifically, it means MouseUp and 
    /// MouseDown to initialize and DataItemSelection to clear everything.  However, a client may want to go
    /// beyond this standard and include things that have simply been checked, etc.
    /// <seealso cref="AUISelectionControl"/>
    /// <seealso cref="ExtendedParametersList"/>
    public interface IAUIMultiItemCommandManagerExtension
    {
        /// <summary>
        /// Returns the command items for a multi-selection condition, as represented by a <see cref="AUISelectionControl"/>.
        /// </summary>
        /// <param name="session">the session on which this method would operate.</param>
        /// <param name="selectionControl">the selection control for defining a multi-selection.</param>
        /// <param name="context">placeholder for any future context the caller would want to provide.</param>
        /// <returns>a list of command item ID's representing the available commands that can be performed on the multiple selected items.</returns>
        AUICommandItemList GetCommandItems(
            ECSession session,
            IAUISelectionControl selectionControl,
            IExtendedParameters context);
    }

    /// <summary>
    /// Allows the AUI client to define a custom selection control for managing multi-item column header commands. 
    /// Implement this interface to manage the column header commands for a selection.
    /// <see cref="AUISelectionControl"/> and <see cref="ExtendedParametersList"/>.
    /// </summary>
    /// Aside from a selection control being defined in the extendedParameters, our standard assumption is 
    /// that a context menu would be occurring at its source.  More specifically, it means MouseUp and 
    /// MouseDown to initialize and DataItemSelection to clear everything.  However, a client may want to go
    /// beyond this standard and include things that have simply been checked, etc.
    /// <seealso cref="AUISelectionControl"/>
    /// <seealso cref="ExtendedParametersList"/>
    public interface IAUIColumnCommandManagerExtension
    {
        /// <summary>
        /// Returns the AUI defined column header commands for a multi-selection condition, as represented by a 
        /// selection control.
        /// </summary>
        /// <param name="session">the session on which this method would operate.</param>
        /// <param name="column">the column which contains the selected rows for which we will supply the context menu.</param>
        /// <param name="context">an extended paramters container
        /// <see cref="ExtendedParametersList"/>
        /// will contain the selection control.
        /// </param>
        /// <returns>a list of command item ID's representing the available commands that can be performed on the multiple selected items in the supplied column.</returns>
        AUICommandItemList GetCommandItems(
            ECSession session,
            AUIColumn column,
            IExtendedParameters context);
    }

    /// <summary>
    /// Interface for all AUI client commands to be executed within a repository connection.
    /// </summary>
    public interface IAUICommandExecutorExtension
    {
        /// <summary>
        /// Execute an AUI client command
        /// </summary>
        /// <param name="connection">the repository connection</param>
        /// <param name="commandID">string determining which command to execute</param>
        /// <param name="parameters">the parameters defining the context in which the command
        /// is to be executed</param>
        /// <returns>true if the command was handled by this tool layer, false otherwise.</returns>
        bool ExecuteCommand(RepositoryConnection connection, string commandID, IExtendedParameters parameters);
    }

    /// <summary>
    /// Interface for all AUI client commands to be executed by the application framework.
    /// </summary>
    public interface IAUICommandConnectionlessExecutorExtension : IAUICommandExecutorExtension
    {
        /// <summary>
        /// Execute an AUI client command which does not require a connection.
        /// </summary>
        /// <param name="commandId">id of the command</param>
        /// <param name="parameters">the parameters defining the context in which the command
        /// is to be executed</param>
        /// <returns>true if command was dispatched else false</returns>
        bool ExecuteCommand(string commandId, IExtendedParameters parameters);
    }

    /// <summary>
    /// Interface for all drag and drop commands executed by the application framework.
    /// </summary>
    public interface IAUIDragNDropExecutor
    {
        /// <summary>
        /// Execute an AUI client drag and drop command used to process a drop 
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="args">extended parameters used to process the command</param>
        /// <param name="context">context for the drag n drop command</param>
        /// <returns>the dragObject if successful in preparing one, else null</returns>
        IDataObject ExecuteCommand(ECSession session, Hashtable args, Hashtable context);

        /// <summary>
        /// Called when the user releases the mouse button during a drag 
        /// and drop operation. To complete your drag and drop operation 
        /// you need to return an appropriate DragDropEffect value from 
        /// this event as well.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="context">context for the drag n drop command</param>
        /// <param name="eventArgs">the data provider</param>
        void DragDrop(ECSession session, Hashtable context, DragEventArgs eventArgs);

        /// <summary>
        /// Called when an object is dragged over the client. You should use 
        /// this event to set the return value on DragEventArgs.Effect, 
        /// so that the correct mouse cursor appears.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="context">context for the drag n drop command</param>
        /// <param name="eventArgs">the data provider</param>
        void DragEnter(ECSession session, Hashtable context, DragEventArgs eventArgs);
        
        /// <summary>
        /// Called when an object is dragged out of your AUI client.
        /// Use this event to deselect any graphics you might have selected.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="context">context for the drag n drop command</param>
        /// <param name="eventArgs">the data provider</param>
        void DragLeave(ECSession session, Hashtable context, EventArgs eventArgs);
        
        /// <summary>
        /// Called when an object is being dragged over the client. You can 
        /// use this event to change the mouse cursor underneath the mouse 
        /// pointer, as your client is being dragged over.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="context">context for the drag n drop command</param>
        /// <param name="eventArgs">the data provider</param>
        void DragOver(ECSession session, Hashtable context, DragEventArgs eventArgs);
        
        /// <summary>
        /// Called whilst you are performing a drag and a drop operation. Use this event to modify the 
        /// display of the mouse cursor using DragDrop.UseDefaultCursors if 
        /// you require a custom cursor.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="context">context for the drag n drop command</param>
        /// <param name="eventArgs">the data provider</param>
        void GiveFeedback(ECSession session, Hashtable context, GiveFeedbackEventArgs eventArgs);
        
        /// <summary>
        /// Called when your client is the drag source of a drag and drop 
        /// operation which has just been initiated. You should use this to check 
        /// the state of escape and shift keys on the keyboard.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="context">context for the drag n drop command</param>
        /// <param name="eventArgs">the data provider
        /// </param>
        void QueryContinueDrag(ECSession session, Hashtable context, QueryContinueDragEventArgs eventArgs);
    }

    /// <summary>
    /// The interface for returning the selection control with selected <see cref="AUIDisplayItem"/>'s
    /// </summary>
    public interface IAUISelectionControl
    {
        /// <summary>
        /// Gets the enumerator of all <see cref="AUIDisplayItem"/>'s selected within the selection control
        /// </summary>
        IEnumerable<AUIDisplayItem> SelectedDisplayItems { get; }

        /// <summary>
        /// Gets the count of all of the <see cref="AUIDisplayItem"/>'s selected within this selection control
        /// </summary>
        int SelectedDisplayItemsCount { get; }

        /// <summary>
        /// The API to set the <see cref="IECInstance"/> as one of the selected AUIDisplayItem's
        /// </summary>
        /// <param name="instances">an enumerable for <see cref="IECInstance"/> to select</param>
        void SelectIECInstances(IEnumerable<IECInstance> instances);
    }

}
