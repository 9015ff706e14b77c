// The template support library's types for the Customize dialog of the template manager add-in (112): the tree
// nodes that show tool-box and menu entries, the template data grid that edits a node's instances, the property
// filter of that grid, hidden-tool and edit-menu entries, the task of a task tree and the icon editor. Written from
// their callers; their members are still to be filled from the callers (see the part's report).
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Bentley.MicroStation.Templates.Support
    {
    /// <summary>A tree node that shows a tool box, tool or task entry of a data tree (a node, or a file entry at the root).</summary>
    public partial class ToolBoxEntryNode : TreeNode
        {
        public ToolBoxEntryNode (string text) : base (text) { NodeType = ToolBoxEntryNodeType.HeaderNode; }
        public ToolBoxEntryNode (DgnFileEntry fileEntry) : base (fileEntry.RootNodeName) { ToolBoxData = fileEntry; Tag = fileEntry; NodeType = ToolBoxEntryNodeType.DGNLIBNode; }
        public ToolBoxEntryNode (ECXDataTreeNode dataTreeNode) : base (dataTreeNode.Name)
            {
            DataTreeNode = dataTreeNode;
            ToolBoxData = dataTreeNode;
            Tag = dataTreeNode;
            NodeType = dataTreeNode.AllowChildren ? ToolBoxEntryNodeType.ToolContainerNode : ToolBoxEntryNodeType.LeafNode;
            }

        public ECXDataTreeNode DataTreeNode { get; set; }
        /// <summary>The data the node shows: an ECXDataTreeNode or a DgnFileEntry.</summary>
        public object ToolBoxData { get; set; }
        public ToolBoxEntryNodeType NodeType { get; set; }
        public bool LoadChildrenOnExpand { get; set; }
        public bool IsRscMod { get; set; }
        public bool IsReadOnly
            {
            get { return null != DataTreeNode ? DataTreeNode.IsReadOnly : !(ToolBoxData is DgnFileEntry) || ((DgnFileEntry)ToolBoxData).IsReadOnly; }
            }

        public static ImageList CreateAndInitializeImageList (System.Drawing.Size size) { return CustomizeIcons.CreateImageList (size); }

        public void SetImageKey (ImageList imageList, string imageKey = null)
            {
            ImageKey = SelectedImageKey = imageKey ?? (NodeType == ToolBoxEntryNodeType.DGNLIBNode ? CustomizeIcons.DGNFILE
                : null != DataTreeNode && DataTreeNode.AllowChildren ? CustomizeIcons.TOOLBOX : CustomizeIcons.BLANK);
            }

        public void LoadImagesForChildTools (TreeView treeView)
            {
            foreach (TreeNode child in Nodes)
                if (child is ToolBoxEntryNode)
                    ((ToolBoxEntryNode)child).SetImageKey (treeView.ImageList);
            LoadChildrenOnExpand = false;
            }

        public void RefreshToolLabel ()
            {
            if (null != DataTreeNode)
                Text = DataTreeNode.Name;
            }
        }

    /// <summary>A tree node that shows a menu entry of a data tree (a node, or a file entry at the root).</summary>
    public partial class MenuEntryNode : TreeNode
        {
        public MenuEntryNode (object menuData, string imageKey, string selectedImageKey)
            : base (menuData is ECXDataTreeNode ? ((ECXDataTreeNode)menuData).Name : menuData is DgnFileEntry ? ((DgnFileEntry)menuData).RootNodeName : Convert.ToString (menuData))
            {
            ImageKey = imageKey;
            SelectedImageKey = selectedImageKey;
            MenuData = menuData;
            Tag = menuData;
            DataTreeNode = menuData as ECXDataTreeNode;
            NodeType = null != DataTreeNode ? GetNodeTypeUsingNodeData (DataTreeNode) : menuData is DgnFileEntry ? MenuEntryNodeType.File : MenuEntryNodeType.Root;
            }

        public object MenuData { get; private set; }
        public ECXDataTreeNode DataTreeNode { get; set; }
        public MenuEntryNodeType NodeType { get; set; }
        private bool? m_isReadOnly;

        /// <summary>Whether the entry can't be edited: as set, else as its data is.</summary>
        public bool IsReadOnly
            {
            get { return m_isReadOnly ?? (null != DataTreeNode ? DataTreeNode.IsReadOnly : !(MenuData is DgnFileEntry) || ((DgnFileEntry)MenuData).IsReadOnly); }
            set { m_isReadOnly = value; }
            }

        public static MenuEntryNodeType GetNodeTypeUsingNodeData (ECXDataTreeNode dataNode)
            {
            return dataNode.AllowChildren ? MenuEntryNodeType.DataSubMenu : MenuEntryNodeType.DataItem;
            }

        public static ImageList CreateAndInitializeImageList (System.Drawing.Size size) { return CustomizeIcons.CreateImageList (size); }

        public static string GetMenuContainerImageKey (ECXDataTreeNode dataNode, ImageList imageList)
            {
            return dataNode.AllowChildren ? CustomizeIcons.MENU : CustomizeIcons.BLANK;
            }

        public void SetImageKey (ImageList imageList)
            {
            ImageKey = SelectedImageKey = null == DataTreeNode ? CustomizeIcons.DGNFILE : GetMenuContainerImageKey (DataTreeNode, imageList);
            }
        }

    public delegate void TemplateDataGridDataChangedEventHandler (object sender, Bentley.ECObjects.Instance.ECPropertyValueChangedEventArgs args);
    public delegate void BeforeMultiInstanceChangeEventHandler (object sender, Bentley.ECObjects.Instance.ECMultiInstanceChangeEventArgs args);
    public delegate void AfterMultiInstanceChangeEventHandler (object sender, Bentley.ECObjects.Instance.ECMultiInstanceChangeEventArgs args);

    /// <summary>The grid that edits the instances of the selected data tree nodes: a property pane over their instances.</summary>
    public partial class TemplateDataGrid : UserControl
        {
        private readonly Bentley.ECObjects.UI.ECPropertyPane m_pane;
        private readonly List<ECXDataTreeNode> m_selected = new List<ECXDataTreeNode> ();

        public TemplateDataGrid (Bentley.ECObjects.UI.ECFilterList filters, Bentley.ECObjects.UI.ECMenuProviderList menuProviders, string requestor, string stateFileName, IPropertyGridParent parent, bool readOnly = false)
            {
            Parent_ = parent;
            m_pane = new Bentley.ECObjects.UI.ECPropertyPane (new Bentley.ECObjects.Instance.ECInstanceListSet (), filters, menuProviders, requestor, false, true, true, stateFileName, 0, readOnly, false);
            m_pane.Dock = DockStyle.Fill;
            m_pane.BeforePropertyValueEdit += (sender, args) => { if (null != BeforeMultiInstanceChange) BeforeMultiInstanceChange (sender, args); };
            m_pane.AfterPropertyValueEdit += (sender, args) => { if (null != AfterMultiInstanceChange) AfterMultiInstanceChange (sender, args); };
            Controls.Add (m_pane);
            AllowRefreshes = true;
            }

        private IPropertyGridParent Parent_ { get; set; }
        public bool AllowRefreshes { get; set; }
        /// <summary>The nodes whose instances the grid shows.</summary>
        public List<ECXDataTreeNode> SelectedDataTreeNodes { get { return m_selected; } }

        public event TemplateDataGridDataChangedEventHandler DataGridDataChanged;
        public event BeforeMultiInstanceChangeEventHandler BeforeMultiInstanceChange;
        public event AfterMultiInstanceChangeEventHandler AfterMultiInstanceChange;

        /// <summary>Shows the instances of the nodes given (ECXDataTreeNodes; other items are skipped).</summary>
        public void SetDataToEdit (System.Collections.IList data)
            {
            m_selected.Clear ();
            Bentley.ECObjects.Instance.ECInstanceListSet set = new Bentley.ECObjects.Instance.ECInstanceListSet ();
            Bentley.ECObjects.Instance.ECInstanceList list = new Bentley.ECObjects.Instance.ECInstanceList ();
            if (null != data)
                foreach (object item in data)
                    {
                    ECXDataTreeNode node = item as ECXDataTreeNode;
                    if (null == node)
                        continue;
                    m_selected.Add (node);
                    list.AddRange (node.ECInstanceList);
                    }
            set.Add (list);
            m_pane.SetInstanceListSet (set);
            }

        /// <summary>Hands a changed value on to the grid's listeners, as an edit in the grid does.</summary>
        public void InstanceDataChanged (object sender, Bentley.ECObjects.Instance.ECPropertyValueChangedEventArgs args)
            {
            if (null != DataGridDataChanged)
                DataGridDataChanged (sender ?? this, args);
            if (AllowRefreshes)
                m_pane.RefreshProperties ();
            }

        public void ClearECInstanceChangeProcessing ()
            {
            m_selected.Clear ();
            m_pane.SetInstanceListSet (new Bentley.ECObjects.Instance.ECInstanceListSet ());
            }
        }

    /// <summary>Filters the grid's properties by category: the categories named read-only are shown read-only.</summary>
    public partial class CategoryPropertyFilter : Bentley.ECObjects.UI.IECPresentationFilter
        {
        private readonly List<string> m_readOnly = new List<string> ();

        public void AddReadOnlyCategoryName (string category) { m_readOnly.Add (category); }

        public Bentley.ECObjects.UI.PresentationFilterReturnValue FilterProperty (string requestor, string controlType, string propertyEnabler, string category, string stateFileName,
            Bentley.ECObjects.Instance.IECPropertyValue propertyValue, Bentley.ECObjects.Instance.ECInstanceListSet instanceListSet)
            {
            return m_readOnly.Contains (category) ? Bentley.ECObjects.UI.PresentationFilterReturnValue.ShowReadOnly : Bentley.ECObjects.UI.PresentationFilterReturnValue.NoEffect;
            }
        }

    /// <summary>A tool the user hid from a tool box: its task and resource type and id.</summary>
    public partial class HiddenToolData
        {
        public HiddenToolData (string task, int rscType, int rscId)
            {
            this.task = task;
            this.rscType = rscType;
            this.rscId = rscId;
            }

        public string task;
        public int rscType;
        public int rscId;
        }

    /// <summary>A host edit-menu entry (its label and key-in).</summary>
    public partial class ManagedEditMenuData
        {
        public string Label { get; set; }
        public string Keyin { get; set; }
        }

    public partial class Task
        {
        }

    /// <summary>The Customize dialog's icon editor tab: a list of the active file's icons.</summary>
    public partial class IconEditorControl : UserControl
        {
        private readonly ListView m_list = new ListView { Dock = DockStyle.Fill, View = View.List };

        public IconEditorControl (AddIn addIn) { Controls.Add (m_list); }

        public void LoadListView () { RefreshListView (); }
        public void ClearListView () { m_list.Items.Clear (); }

        /// <summary>Lists the icon models of the active design file.</summary>
        public void RefreshListView ()
            {
            m_list.Items.Clear ();
            Bentley.DgnPlatform.Store.DesignFileData file = Session.Instance.ActiveDesignFile;
            if (null != file)
                foreach (Bentley.DgnPlatform.Store.ModelData model in file.Models)
                    if (VectorIconHelper.IsIconModel (model))
                        m_list.Items.Add (model.Name);
            }
        }
    }
