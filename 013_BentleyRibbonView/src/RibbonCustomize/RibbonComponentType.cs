namespace Bentley.RibbonView.RibbonCustomize
{
    /// <summary>
    /// Type of ribbon component. Every node or item in the tree view corresponds to one of these.
    /// </summary>
    public enum RibbonComponentType
    {
        /// <summary>
        /// Unknown comes first, so it is the default value of an uninitialized field. Members carry
        /// no explicit values, so inserting one shifts every later value.
        /// </summary>
        Unknown,
        Task,
        Tasks,
        Tool,
        ToolBox,
        Workflow,
        Tab,
        Group,
        Component,
        MainTasks,
        MainTask,
        NamedToolboxes,
        NamedTool,
        SubMenuItem,
        MenuItem,
        CustomMenu,
        CustomMenuItem,
        RootTarget,
        Panel,
        NamedCommand,
    }
}
