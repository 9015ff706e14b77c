// The template support library's types for the Customize dialog of the template manager add-in (112): the tree
// nodes that show tool-box and menu entries, the template data grid that edits a node's instances, the property
// filter of that grid, hidden-tool and edit-menu entries, the task of a task tree and the icon editor. Written from
// their callers; their members are still to be filled from the callers (see the part's report).
using System;
using System.Windows.Forms;

namespace Bentley.MicroStation.Templates.Support
    {
    /// <summary>A tree node that shows a tool box, tool or task entry of a data tree.</summary>
    public partial class ToolBoxEntryNode : TreeNode
        {
        public ToolBoxEntryNode (string text) : base (text) { }
        public ToolBoxEntryNode (ECXDataTreeNode dataTreeNode) : base (dataTreeNode.Name) { DataTreeNode = dataTreeNode; Tag = dataTreeNode; }
        public ECXDataTreeNode DataTreeNode { get; private set; }
        }

    /// <summary>A tree node that shows a menu entry of a data tree (a node, or a file entry at the root).</summary>
    public partial class MenuEntryNode : TreeNode
        {
        public MenuEntryNode (object menuData, string imageKey, string selectedImageKey) : base (menuData is ECXDataTreeNode ? ((ECXDataTreeNode)menuData).Name : ((DgnFileEntry)menuData).RootNodeName)
            {
            ImageKey = imageKey;
            SelectedImageKey = selectedImageKey;
            MenuData = menuData;
            Tag = menuData;
            }

        public object MenuData { get; private set; }
        }

    /// <summary>The grid that edits the instances of the selected data tree nodes.</summary>
    public partial class TemplateDataGrid : UserControl
        {
        }

    /// <summary>Filters the grid's properties by category.</summary>
    public partial class CategoryPropertyFilter
        {
        }

    public partial class HiddenToolData
        {
        }

    public partial class ManagedEditMenuData
        {
        }

    public partial class Task
        {
        }

    /// <summary>The Customize dialog's icon editor tab.</summary>
    public partial class IconEditorControl : UserControl
        {
        public IconEditorControl (AddIn addIn) { }
        }
    }
