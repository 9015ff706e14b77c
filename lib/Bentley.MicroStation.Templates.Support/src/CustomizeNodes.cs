// The Customize dialog's node kinds and icons of the template support library, written from the template manager
// add-in's (112) tree views: the kinds of menu and tool-box tree nodes, and the image keys of the dialog's icons
// (blank placeholders of the requested size, the art being missing).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.MicroStation.Templates.Support
    {
    public enum MenuEntryNodeType
        {
        None,
        AppMenu,
        AppMenuItem,
        ApplicationTool,
        ApplicationToolRef,
        CmdMenuItem,
        ContextContainer,
        ContextMenu,
        ContextMenuItem,
        DELETE,
        DataAppMenu,
        DataAppMenuItem,
        DataCascadeItem,
        DataFolder,
        DataItem,
        DataReadOnlySubMenu,
        DataRoot,
        DataRscMenu,
        DataSubMenu,
        DataSubMenuRef,
        File,
        GenericContainer,
        GenericItem,
        Group,
        Item,
        Keyin,
        MAIN_MENU,
        MOD_CMD,
        MOD_MENU,
        Menu,
        MenuToolsTreeNodes,
        NamedTool,
        NamedToolRef,
        NewMenuGroupRoot,
        NewMenuItemGroupRoot,
        PopupMenu,
        RSC_CMD,
        RSC_MENU,
        Root,
        RscMenu,
        RscMenuItem,
        RscType,
        SRC_CMD,
        SRC_MENU,
        ToolMenuItem,
        USR_CMD,
        USR_MENU,
        Volatile,
        Volatiles,
        }

    public enum ToolBoxEntryNodeType
        {
        None,
        ApplicationTaskRefNode,
        ApplicationToolRef,
        Category,
        DGNLIBNode,
        Folder,
        GenericContainerEntry,
        GenericItemEntry,
        HeaderNode,
        ItemNode,
        LeafNode,
        LeafSeparatorNode,
        MainTask,
        NamedToolRef,
        NavLink,
        Root,
        Separator,
        TaskRootGroup,
        TaskTool,
        Tool,
        ToolBox,
        ToolBoxContainer,
        ToolBoxFile,
        ToolBoxFiles,
        ToolBoxLeaf,
        ToolBoxLibrary,
        ToolBoxProducts,
        ToolContainer,
        ToolContainerNode,
        ToolContainerRefNode,
        ToolNotLoaded,
        ToolTask,
        UserMainTasksTreeNode,
        UserTasksFolder,
        }

    /// <summary>The image keys of the Customize dialog's icons.</summary>
    public static class CustomizeIcons
        {
        public const string APPLICATIONTASKS = "APPLICATIONTASKS";
        public const string APPLICATIONTOOLS = "APPLICATIONTOOLS";
        public const string BLANK = "BLANK";
        public const string COPY = "COPY";
        public const string CUT = "CUT";
        public const string DELETE = "DELETE";
        public const string DGNFILE = "DGNFILE";
        public const string DOWNITEM = "DOWNITEM";
        public const string FOLDER = "FOLDER";
        public const string FOLDEROPEN = "FOLDEROPEN";
        public const string MENU = "MENU";
        public const string NEWCONTEXT = "NEWCONTEXT";
        public const string NEWMENU = "NEWMENU";
        public const string NEWMENUITEM = "NEWMENUITEM";
        public const string NEWSEPARATOR = "NEWSEPARATOR";
        public const string NEWTASK = "NEWTASK";
        public const string NEWTEMPLATE = "NEWTEMPLATE";
        public const string NEWTEMPLATEGROUP = "NEWTEMPLATEGROUP";
        public const string NEWTOOL = "NEWTOOL";
        public const string NEWTOOLBOX = "NEWTOOLBOX";
        public const string NEWTOOLSEPARATOR = "NEWTOOLSEPARATOR";
        public const string PASTE = "PASTE";
        public const string REFERENCEDGN = "REFERENCEDGN";
        public const string TASK = "TASK";
        public const string TEMPLATE = "TEMPLATE";
        public const string TOOLBOX = "TOOLBOX";
        public const string UNKNOWN = "UNKNOWN";
        public const string UPITEM = "UPITEM";
        public const string USERTASKS = "USERTASKS";
        public const string USERTOOLS = "USERTOOLS";
        public const string WORKFLOW = "WORKFLOW";

        internal static readonly string[] All = { APPLICATIONTASKS, APPLICATIONTOOLS, BLANK, COPY, CUT, DELETE, DGNFILE, DOWNITEM, FOLDER, FOLDEROPEN, MENU, NEWCONTEXT, NEWMENU, NEWMENUITEM, NEWSEPARATOR, NEWTASK, NEWTEMPLATE, NEWTEMPLATEGROUP, NEWTOOL, NEWTOOLBOX, NEWTOOLSEPARATOR, PASTE, REFERENCEDGN, TASK, TEMPLATE, TOOLBOX, UNKNOWN, UPITEM, USERTASKS, USERTOOLS, WORKFLOW };

        /// <summary>A tool-bar button showing the icon of the key.</summary>
        public static ToolStripButton CreateToolStripButton (string name, string imageKey, string toolTip)
            {
            return new ToolStripButton { Name = name, ImageKey = imageKey, ToolTipText = toolTip, DisplayStyle = ToolStripItemDisplayStyle.Image };
            }

        /// <summary>An image list holding every icon key, its images of the size given.</summary>
        public static ImageList CreateImageList (Size size)
            {
            ImageList list = new ImageList { ImageSize = size, ColorDepth = ColorDepth.Depth32Bit };
            foreach (string key in All)
                list.Images.Add (key, new Bitmap (size.Width, size.Height));
            return list;
            }
        }
    }
