/*
 * Defines the enums for the criteria validation state, the two element sets A and B, the tree view
 * mode and node kinds, plus delegates for tree mode changes, context menus, sorting and lazy child
 * loading.
 */
namespace Bentley.ClashDetection
{
    internal enum CriteriaValidation
    {
        Valid,
        Warning,
        Error
    }
    public enum SetEnum
    {
        A,
        B
    }
    public enum ClashTreeViewMode
    {
        None,
        JobMode,
        ReportMode
    }

    public enum ClashTreeNodeType
    {
        AllJobs,
        Job,
        Report,
        Group
    }

    /// <summary>
    /// Both event delegates name their second parameter treeModeEventArgs, though each carries its
    /// own event-args type.
    /// </summary>
    internal delegate void ClashTreeViewModeChangedEventHandler(object sender, ClashTreeViewModeChangedEventArgs treeModeEventArgs);
    internal delegate void ClashContextMenuRequestedEventHandler(object sender, ClashContextMenuRequestedEventArgs treeModeEventArgs);
    internal delegate void SortNodes();
    internal delegate void LoadChildrenDelegate(ClashTreeNode parentNode);

}
