/*
 * Builds and holds the ribbon's task view models from the session's root task trees and tracks
 * which task is active. The root list is loaded lazily on the first read of RootTasks. Each loader
 * walks the task nodes and resolves each one's effective container. It keeps only containers that
 * allow children, carry a user-interface EC instance with a non-blank UIType, and are not hidden
 * by their visibility spec. The active task's full path is stored in RibbonViewState, so after a
 * reload SyncActiveTask can find the same task again by path, falling back to the first root.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Bentley.DgnPlatformNET.XDataTree;
using Bentley.ECObjects.Instance;
using Bentley.Internal.MstnPlatformNET;
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.MstnPlatformNET.XDataTree;
using Bentley.RibbonView.Properties;
using Bentley.RibbonView.ViewModels;

namespace Bentley.RibbonView
    {
    /// <summary>
    /// Container for task-related data for the Ribbon UI.
    /// </summary>
    public class TaskPickerData
        {
        /// <summary>
        /// Cached root list. It is null until RootTasks is first read or RefreshTaskList runs, and
        /// it is replaced only through the RootTasks setter.
        /// </summary>
        ReadOnlyCollection<TaskNodeViewModel> m_visibleRootTasks;
        /// <summary>
        /// Current task. It may be null, in which case the stored active path is empty.
        /// </summary>
        TaskNodeViewModel m_ActiveTask;

        /// <summary>
        /// Gets or sets the currently active task
        /// </summary>
        public TaskNodeViewModel ActiveTask
            {
            get
                {
                return m_ActiveTask;
                }

            set
                {
                // Assigning the task that is already active does nothing, so one selection never
                // sends the sync message or session update twice.
                if (m_ActiveTask == value)
                    return;

                m_ActiveTask = value;
                if (null != m_ActiveTask)
                    {
                    // Only the new task's IsSelected is set here.
                    m_ActiveTask.IsSelected = true;
                    // The full path is saved so SyncActiveTask can look the task up again after
                    // the list is rebuilt.
                    RibbonViewState.StateData.ActiveTaskPath = m_ActiveTask.TaskDataTreeNode.FullPath;
                    // The path is stored before listeners are notified of the task change.
                    Bentley.Internal.MstnPlatformNET.UMDialogManager.SendUISyncMessage ("CustomizationChanged.TaskNavigationTaskChanged");
                    // The session receives the tool path string that UserInterfaceMgr builds for
                    // the node, not the full path stored above.
                    Bentley.MstnPlatformNET.Session.SyncActiveTaskNavigationPath(UserInterfaceMgr.GetToolPathString (m_ActiveTask.TaskDataTreeNode));
                    }
                else
                    {
                    // Clearing the task empties both the stored path and the session's navigation
                    // path, and still sends the same sync message.
                    RibbonViewState.StateData.ActiveTaskPath = string.Empty;
                    Bentley.Internal.MstnPlatformNET.UMDialogManager.SendUISyncMessage ("CustomizationChanged.TaskNavigationTaskChanged");
                    Bentley.MstnPlatformNET.Session.SyncActiveTaskNavigationPath(string.Empty);
                    }
                }
            }

        /// <summary>
        /// Search for the node with the given path.
        /// </summary>
        /// <param name="tasks">a sorted list of tasks</param>
        /// <param name="path">the path (relative to the startup task group) of the item to find</param>
        /// <returns>the found node; may be null</returns>
        public static TaskNodeViewModel FindTaskNodeByPath (ICollection<TaskNodeViewModel> tasks, string path)
            {
            // A null list or a blank path yields null. Otherwise matching goes one path segment at
            // a time, descending into the matched node's Children.
            if (null == tasks || string.IsNullOrWhiteSpace (path))
                return null;

            TaskNodeViewModel parent = null;
            // A backslash separates segments and empty entries are dropped, so leading, trailing
            // or doubled backslashes are ignored. A path made only of backslashes gives no parts,
            // so the loop never runs and null is returned.
            string[] parts = path.Split (new char[]{'\\'}, System.StringSplitOptions.RemoveEmptyEntries);
            for (int n1 = 0; n1 < parts.Length; n1++)
                {
                bool found = false;
                string name = parts[n1];
                // Takes the first task whose node name equals the segment exactly, with case
                // counted. Later tasks with the same name are never reached.
                foreach (TaskNodeViewModel task in tasks)
                    {
                    if (task.TaskDataTreeNode.Name.Equals (name))
                        {
                        parent = task;
                        found = true;
                        // Narrows the search to the match's children for the next segment.
                        // Example: for "Drawing\Annotate", "Drawing" is found among the given
                        // tasks, then "Annotate" is searched only among Drawing's children and is
                        // the node returned.
                        tasks = task.Children;
                        break;
                        }
                    }
                // Any segment without a match ends the search with null, even if earlier segments
                // matched.
                if (!found)
                    {
                    return null;
                    }
                }

            return parent;
            }

        /// <summary>
        /// Search for the node with the given path.
        /// </summary>
        /// <param name="path">the path (relative to the startup task group) of the item to find</param>
        /// <returns>the found node; may be null</returns>
        internal TaskNodeViewModel FindTaskNodeByPath (string path)
            {
            // Reading RootTasks loads the list first if it has not been loaded yet.
            return FindTaskNodeByPath (RootTasks, path);
            }

        /// <summary>
        /// Gets or sets the root tasks
        /// </summary>
        public ReadOnlyCollection<TaskNodeViewModel> RootTasks
            {
            get
                {
                // Only null triggers loading, so an empty loaded list is kept and not reloaded on
                // later reads.
                if (null == m_visibleRootTasks)
                    m_visibleRootTasks = LoadTaskList();

                return m_visibleRootTasks;
                }

            set
                {
                // The setter raises no change notification. RefreshTaskList follows it with
                // SyncActiveTask.
                if (m_visibleRootTasks == value)
                    return;

                m_visibleRootTasks = value;
                }
            }

        /// <summary>
        /// Load and synch tasks.
        /// </summary>
        public void RefreshTaskList()
            {
            // Loading comes first so that SyncActiveTask's fallback to the first root reads the
            // new list.
            RootTasks = LoadTaskList();
            SyncActiveTask();
            }

        /// <summary>
        /// Gets the possible tasks.
        /// </summary>
        /// <returns>the possible tasks</returns>
        public ReadOnlyCollection<TaskNodeViewModel> LoadPossibleRootTasks()
            {
            TaskNodeViewModel node;

            List<TaskNodeViewModel> tasks = new List<TaskNodeViewModel>();
            // The list always starts with a placeholder node labelled with the None resource. It
            // is built from a new XDataTreeNode under the task trees' handler, so a choice of no
            // task is offered first.
            XDataTreeNode none = new XDataTreeNode (Resources.LABEL_None, 0, 0, 0, false, null, XDataTreeSessionMgr.TaskDataTrees.HandlerID);
            node = new TaskNodeViewModel (none, null, false, false);
            tasks.Add (node);

            // The root node collection is disposed when the loop ends.
            using (RootTaskNodesCollection rootTaskNodes = new RootTaskNodesCollection())
                {

                foreach (XDataTreeNode task in rootTaskNodes)
                    {
                    // Reset for each item so a node from an earlier pass is never added again.
                    node = null;
                    // Each root task is mapped to its effective container node, and tasks without
                    // one are skipped.
                    XDataTreeNode container = UserInterfaceMgr.GetEffectiveTaskContainerNode (task);
                    if (null != container)
                        {
                        // Containers that do not allow children leave node null and are dropped.
                        if (container.AllowChildren)
                            {
                            // Unlike LoadTaskList, a candidate is kept only when all of its child
                            // nodes are containers too.
                            if (!TaskNodeViewModel.AllChildNodesAreContainers (container))
                                continue;
                            // The user-interface EC instance supplies the UIType and the
                            // visibility rules, so a container without it is skipped.
                            IECInstance uiInstance = container.GetECInstanceByClassName (Bentley.DgnPlatformNET.XDataTree.DgnlibUserInterfaceManager.BaseClassName);

                            if (null == uiInstance)
                                continue;
                            string uiType = ((IECValueContainer) uiInstance)["UIType"].StringValue;
                            if (string.IsNullOrWhiteSpace (uiType))
                                continue;
                            ItemVisibilitySpec visibilitySpec = Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonViewModelHelper.CreateItemVisibilitySpec (uiInstance, uiType);
                            // A missing visibility spec counts as visible. Only a spec that
                            // reports not visible hides the task.
                            if (null != visibilitySpec && !visibilitySpec.IsVisible())
                                continue;

                            // The view model wraps the container node, not the root task it was
                            // resolved from.
                            node = new TaskNodeViewModel (container, null, false, true);
                            }

                        if (null != node)
                            {
                            tasks.Add (node);
                            }
                        }
                    }
                }

            // Always holds at least the None entry, even when no root task qualifies.
            return new ReadOnlyCollection<TaskNodeViewModel> (tasks);
            }

        /// <summary>
        /// Gets the tasks.
        /// </summary>
        /// <returns>the tasks</returns>
        public ReadOnlyCollection<TaskNodeViewModel> LoadTaskList()
            {
            // Applies the same filters as LoadPossibleRootTasks except the
            // all-children-are-containers check. It adds no None entry, so the result can be
            // empty.
            List<TaskNodeViewModel> tasks = new List<TaskNodeViewModel>();

            using (Internal.MstnPlatformNET.RootTaskNodesCollection rootTaskNodes = new Internal.MstnPlatformNET.RootTaskNodesCollection())
                {

                foreach (XDataTreeNode task in rootTaskNodes)
                    {
                    TaskNodeViewModel node = null;
                    XDataTreeNode container = UserInterfaceMgr.GetEffectiveTaskContainerNode (task);
                    if (null != container)
                        {
                        if (container.AllowChildren)
                            {
                            IECInstance uiInstance = container.GetECInstanceByClassName (Bentley.DgnPlatformNET.XDataTree.DgnlibUserInterfaceManager.BaseClassName);

                            if (null == uiInstance)
                                continue;
                            string uiType = ((IECValueContainer) uiInstance)["UIType"].StringValue;
                            if (string.IsNullOrWhiteSpace (uiType))
                                continue;
                            ItemVisibilitySpec visibilitySpec = Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonViewModelHelper.CreateItemVisibilitySpec (uiInstance, uiType);
                            if (null != visibilitySpec && !visibilitySpec.IsVisible())
                                continue;

                            // Wraps the effective container using the single-argument constructor.
                            node = new TaskNodeViewModel (container);
                            }

                        if (null != node)
                            {
                            tasks.Add (node);
                            }
                        }
                    }
                }

            return new ReadOnlyCollection<TaskNodeViewModel> (tasks);
            }

        /// <summary>
        /// Load the tasks rooted at the given root path.
        /// </summary>
        /// <param name="rootTaskPath">the path of the root task</param>
        /// <returns>the found tasks</returns>
        public ReadOnlyCollection<TaskNodeViewModel> LoadTaskList (string rootTaskPath)
            {
            // An unknown root path returns null rather than an empty collection, so callers have
            // to tell the two apart.
            XDataTreeNode rootTask = XDataTreeSessionMgr.TaskDataTrees.FindNodeByPath (rootTaskPath);
            if (null == rootTask)
                return null;

            List<TaskNodeViewModel> tasks = new List<TaskNodeViewModel>();

            // Iterates the children of the found node instead of the session's root task nodes,
            // and disposes the collection afterwards.
            using (DisposableXDataTreeNodesCollection rootTaskNodes = new DisposableXDataTreeNodesCollection (rootTask))
                {
                foreach (XDataTreeNode task in rootTaskNodes)
                    {
                    TaskNodeViewModel node = null;
                    XDataTreeNode container = UserInterfaceMgr.GetEffectiveTaskContainerNode (task);
                    if (null != container)
                        {
                        if (container.AllowChildren)
                            {
                            IECInstance uiInstance = container.GetECInstanceByClassName (Bentley.DgnPlatformNET.XDataTree.DgnlibUserInterfaceManager.BaseClassName);

                            if (null == uiInstance)
                                continue;
                            string uiType = ((IECValueContainer) uiInstance)["UIType"].StringValue;
                            if (string.IsNullOrWhiteSpace (uiType))
                                continue;
                            ItemVisibilitySpec visibilitySpec = Bentley.MstnPlatformNET.Ribbon.ViewModels.RibbonViewModelHelper.CreateItemVisibilitySpec (uiInstance, uiType);
                            if (null != visibilitySpec && !visibilitySpec.IsVisible())
                                continue;

                            // The filters are applied to the effective container, but here the
                            // view model is built from the child task node itself.
                            node = new TaskNodeViewModel (task);
                            }

                        if (null != node)
                            {
                            tasks.Add (node);
                            }
                        }
                    }
                }

            return new ReadOnlyCollection<TaskNodeViewModel> (tasks);
            }

        /// <summary>
        /// Syncs the currently active task.
        /// </summary>
        public void SyncActiveTask()
            {
            // The path last stored by the ActiveTask setter, which may date from before a reload.
            string activeTaskPath = RibbonViewState.StateData.ActiveTaskPath;
            TaskNodeViewModel task = null;
            if (!string.IsNullOrWhiteSpace (activeTaskPath))
                {
                // The lookup goes through the application's TaskData instance.
                task = RibbonViewApp.Instance.TaskData.FindTaskNodeByPath (activeTaskPath);
                }

            if (null == task)
                {

                // With no stored path or no match, the first root task is used. Reading RootTasks
                // here loads the list if needed.
                foreach (TaskNodeViewModel root in RootTasks)
                    {
                    task = root;
                    break;
                    }
                }

            // With an empty root list the active task is left unchanged.
            if (null != task)
                ActiveTask = task;
            }
        }
    }
