using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Xml;
using System.Xml.XPath;
using System.Windows.Forms;
using ConfigAttr = Bentley.Axe.ConfigurationTemplateAttribute;
using BriefAttr = Bentley.Axe.BriefDescriptionAttribute;

namespace Bentley.Axe
{
    /// <summary>
    /// TreeViewNavigator implements a standard TreeView Navigator control.
    /// </summary>
    [BriefAttr("Implements a standard TreeView Navigator.")]
    [ConfigAttr("<Extension  navigator-name='Tree' show-test='true()' render-attributes=''" +
                "image=' ' tooltip='Tree View Navigator' />")]
    public class TreeViewNavigator : UserControl, INavigator, IExtension
    {
        #region Constants

        public const string SHOW_TEST_ATTRIBUTE = "show-test";
        public const string RENDER_ATTRIBUTES_TEST_ATTRIBUTE = "render-attributes";
        public const string SORTED_ATTRIBUTE = "sorted";
        public const string OPEN_DEFAULT_IMAGE_ATTRIBUTE = "open-image";
        public const string CLOSED_DEFAULT_IMAGE_ATTRIBUTE = "closed-image";
        public const string DEFAULT_IMAGE_ATTRIBUTE = "default-image";
        public const string SHOW_LINES_ATTRIBUTE = "show-lines";
        public const string HOT_TRACKING_ATTRIBUTE = "hot-tracking";
        public const string AUTO_EXPAND_ATTRIBUTE = "auto-expand";
        public const string ROOT_NODE_ATTRIBUTE = "root-node";

        #endregion

        private Hashtable               m_xmlToTree;
        private Hashtable               m_treeToXml;
        private IEditor                 m_editor;

        private XmlElement              m_configData;
        private string                  m_showTest;
        private XPathExpression         m_expr;
        private bool                    m_renderAttributes;
        private int                     m_doNotRespond;
        private int                     m_defaultImage;
        private int                     m_openImage;
        private int                     m_closedImage;
        private TreeNodeSelection       m_sel = new TreeNodeSelection();
        private bool					m_autoExpand;
		private TreeNode				m_prevSel;
        private string                  m_rootNode;

        private string m_creatingNodesMessage;
        private string m_nodesCreatedMessage;
        private string m_labelEditMessage;
        private string m_copyMessage;

        /// <summary>
        /// This control is the one that draws the entire tree, including the nodes
        /// </summary>
        protected TreeView renderedTreeView;
		
        private System.ComponentModel.Container components = null;

        public TreeViewNavigator()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        public virtual void Init(IEditor editor, XmlElement configurationData)
        {
            m_xmlToTree   = new Hashtable();
            m_treeToXml   = new Hashtable();
            System.Resources.ResourceManager resManager = new System.Resources.ResourceManager("Bentley.Axe.Navigators.LocalizableStrings", System.Reflection.Assembly.GetAssembly(this.GetType()));

            m_editor      = editor;
            m_configData  = configurationData;

            m_creatingNodesMessage = editor.GetExpandedString(Utility.GetAttribute(configurationData, "creating-nodes-message", resManager.GetString("creating_nodes_message")));
            m_nodesCreatedMessage = editor.GetExpandedString(Utility.GetAttribute(configurationData, "nodes-created-message", resManager.GetString("nodes_created_message")));
            m_labelEditMessage = editor.GetExpandedString(Utility.GetAttribute(configurationData, "label-edit-message", resManager.GetString("label_edit_message")));
            m_copyMessage = editor.GetExpandedString(Utility.GetAttribute(configurationData, "copy-message", resManager.GetString("copy_message")));

            renderedTreeView.ImageList = editor.NavigatorImageList;
            renderedTreeView.ContextMenu = editor.NavigatorContextMenu;

            // process the attributes
            m_showTest   = configurationData.GetAttribute(SHOW_TEST_ATTRIBUTE);
            if (String.Empty == m_showTest)
            {
                m_showTest = null;
            }
            
            m_renderAttributes = Utility.GetBoolAttribute(configurationData, RENDER_ATTRIBUTES_TEST_ATTRIBUTE, true);
            renderedTreeView.Sorted = Utility.GetBoolAttribute(configurationData, SORTED_ATTRIBUTE, false);
            renderedTreeView.ShowLines = Utility.GetBoolAttribute(configurationData, SHOW_LINES_ATTRIBUTE, true);
            renderedTreeView.HotTracking = Utility.GetBoolAttribute(configurationData, HOT_TRACKING_ATTRIBUTE, false);
            m_autoExpand = Utility.GetBoolAttribute(configurationData, AUTO_EXPAND_ATTRIBUTE, false);
            if (m_autoExpand)
                renderedTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.HandleTreeViewBeforeSelect);
            m_rootNode   = configurationData.GetAttribute(ROOT_NODE_ATTRIBUTE);

            m_defaultImage = Utility.LoadImageByAttribute(editor, configurationData, DEFAULT_IMAGE_ATTRIBUTE, true);
            m_openImage = Utility.LoadImageByAttribute(editor, configurationData, OPEN_DEFAULT_IMAGE_ATTRIBUTE, true);
            m_closedImage = Utility.LoadImageByAttribute(editor, configurationData, CLOSED_DEFAULT_IMAGE_ATTRIBUTE, true);
            
            // connect editor events
            renderedTreeView.AfterSelect += new TreeViewEventHandler(this.HandleTreeViewSelect);
            
            editor.AfterAdd   += new AfterAddHandler(this.AfterAdd);
            editor.AfterRemove += new AfterRemoveHandler(AfterRemove);
            editor.AfterSelect += new AfterSelectHandler(AfterSelect);
            
            m_doNotRespond = 0;
        }

        public Control NavigatorControl
        {
            get { return this; }
        }

        public void Activated()
        {
            TreeNode treeNode = renderedTreeView.SelectedNode;

            if (treeNode == null)
            {
                if (renderedTreeView.Nodes.Count > 0)
                {
                    renderedTreeView.SelectedNode = renderedTreeView.Nodes[0];
                }
            }
            else
            {
                Reselect();
            }
        }

        /// <summary>
        /// Test to see if a given <see cref="T:System.Xml.XmlNode"/> is accessible from this TreeView.
        /// </summary>
        /// <param name="node">The node being tested</param>
        /// <returns>true if the node can be visibly selected within the tree</returns>
        public bool ContainsXmlNode(XmlNode node)
        {
            return (null != Lookup(node));
        }

        /// <summary>
        /// Ensures that a given XmlNode is visible and selected within the tree structure.
        /// </summary>
        /// <param name="node">The node being selected</param>
        public void SelectXmlNode(XmlNode node)
        {
            TreeNode treeNode = Lookup(node);
            
            if (treeNode != null)
            {
                m_doNotRespond ++;
                renderedTreeView.SelectedNode = null;
                m_doNotRespond --;
                renderedTreeView.SelectedNode = treeNode;
            }
        }

        private void Reselect()
        {
            TreeNode treeNode = renderedTreeView.SelectedNode;

            if (treeNode != null)
            {
                m_doNotRespond++;
                renderedTreeView.SelectedNode = null;
                m_doNotRespond--;
                renderedTreeView.SelectedNode = treeNode;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Method-section data. <b>Do not edit.</b>
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TreeViewNavigator));
            this.renderedTreeView = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // renderedTreeView
            // 
            this.renderedTreeView.AccessibleDescription = resources.GetString("renderedTreeView.AccessibleDescription");
            this.renderedTreeView.AccessibleName = resources.GetString("renderedTreeView.AccessibleName");
            this.renderedTreeView.AllowDrop = true;
            this.renderedTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("renderedTreeView.Anchor")));
            this.renderedTreeView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("renderedTreeView.BackgroundImage")));
            this.renderedTreeView.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("renderedTreeView.Dock")));
            this.renderedTreeView.Enabled = ((bool)(resources.GetObject("renderedTreeView.Enabled")));
            this.renderedTreeView.Font = ((System.Drawing.Font)(resources.GetObject("renderedTreeView.Font")));
            this.renderedTreeView.HideSelection = false;
            this.renderedTreeView.ImageIndex = ((int)(resources.GetObject("renderedTreeView.ImageIndex")));
            this.renderedTreeView.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("renderedTreeView.ImeMode")));
            this.renderedTreeView.Indent = ((int)(resources.GetObject("renderedTreeView.Indent")));
            this.renderedTreeView.ItemHeight = ((int)(resources.GetObject("renderedTreeView.ItemHeight")));
            this.renderedTreeView.Location = ((System.Drawing.Point)(resources.GetObject("renderedTreeView.Location")));
            this.renderedTreeView.Name = "renderedTreeView";
            this.renderedTreeView.PathSeparator = "/";
            this.renderedTreeView.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("renderedTreeView.RightToLeft")));
            this.renderedTreeView.SelectedImageIndex = ((int)(resources.GetObject("renderedTreeView.SelectedImageIndex")));
            this.renderedTreeView.Size = ((System.Drawing.Size)(resources.GetObject("renderedTreeView.Size")));
            this.renderedTreeView.TabIndex = ((int)(resources.GetObject("renderedTreeView.TabIndex")));
            this.renderedTreeView.Text = resources.GetString("renderedTreeView.Text");
            this.renderedTreeView.Visible = ((bool)(resources.GetObject("renderedTreeView.Visible")));
            this.renderedTreeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
            this.renderedTreeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HandleMouseDown);
            this.renderedTreeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.HandleAfterExpand);
            this.renderedTreeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.HandleAfterCollapse);
            this.renderedTreeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.HandleLabelEdit);
            // 
            // TreeViewNavigator
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.renderedTreeView);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "TreeViewNavigator";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);
        }

		private delegate void InsertTreeNode(int index, TreeNode treeNode);
		private void ConstructTreeNodes(TreeNode parentTreeNode, XmlNode childXmlNode)
		{
			ConstructTreeNodes(parentTreeNode, childXmlNode, true);
		}
        private void ConstructTreeNodes(TreeNode parentTreeNode, XmlNode childXmlNode, bool reposition)
        {
            if (parentTreeNode == null)
            {
                return;
            }

            bool showThisNode = true;
            if (m_expr != null)
            {
                showThisNode = Utility.TestMask(childXmlNode, m_expr, m_editor);
            }
            else if (m_showTest != null && m_showTest.Length > 0)
            {
                showThisNode = Utility.TestMask(childXmlNode, m_showTest, m_editor);
            }

            if (! showThisNode)
            {
                return;
            }

            TreeNode newTreeNode = NewTreeNode(null, parentTreeNode);
            m_sel.TreeNode = newTreeNode;
            m_sel.XmlNode  = childXmlNode;
            if (! m_editor.ApplyRenderers(m_sel))
            {
                return;
            }

            int index = 0;

            if (reposition && !(childXmlNode is XmlAttribute))
            {
                TreeNode sibling = null;

                for (XmlNode n = childXmlNode.PreviousSibling;
                    sibling == null && n != null;
                    sibling = Lookup(n), n = n.PreviousSibling)
                {
                }

                if (sibling == null && childXmlNode.ParentNode != null && childXmlNode.ParentNode.Attributes != null)
                {
                    foreach (XmlAttribute att in childXmlNode.ParentNode.Attributes)
                    {
                        if (Lookup(att) != null)
                        {
                            index ++;
                        }
                    }
                }

                while (sibling != null)
                {
                    index ++;
                    sibling = sibling.PrevNode;
                }
            }
            else
            {
                index = parentTreeNode.Nodes.Count;
            }

            SetImageIndex(newTreeNode);

			if (renderedTreeView.InvokeRequired)
			{
				object [] dumArgs = {index, newTreeNode};
                renderedTreeView.Invoke(
					new InsertTreeNode(parentTreeNode.Nodes.Insert), 
					dumArgs
					);
			}
			else
			{
				parentTreeNode.Nodes.Insert(index, newTreeNode); 
			}
	
			if (parentTreeNode.Nodes.Count == 1)
			{
				SetImageIndex(parentTreeNode);
			}

            m_xmlToTree.Add(childXmlNode, newTreeNode);
            m_treeToXml.Add(newTreeNode, childXmlNode);
                    
            if (m_renderAttributes && childXmlNode.Attributes != null)
            {
                foreach (XmlAttribute att in childXmlNode.Attributes)
                {
                    ConstructTreeNodes(newTreeNode, att, false);
                }
            }

            if (childXmlNode.ChildNodes != null)
            {
                foreach (XmlNode chldNode in childXmlNode.ChildNodes)
                {
                    ConstructTreeNodes(newTreeNode, chldNode, false);
                }
            }
        }

        // returns true if the given node is available in the tree space
        private bool RefreshAncestry(XmlNode xmlNode)
        {
            XmlNode parentXmlNode = null;

            TreeNode treeNode = Lookup(xmlNode);

            if (xmlNode is XmlAttribute)
            {
                if (((XmlAttribute)xmlNode).OwnerElement == null ||
                    ! RefreshAncestry(((XmlAttribute)xmlNode).OwnerElement) )
                {
                    if (treeNode != null)
                    {
                        Remove(treeNode);
                    }
                    return false;
                }
                else
                {
                    parentXmlNode = ((XmlAttribute)xmlNode).OwnerElement;
                }
            }
            else if (xmlNode is XmlDocument)
            {
                return true;
            }
            else
            {
                if (xmlNode.ParentNode == null || ! RefreshAncestry(xmlNode.ParentNode))
                {
                    if (treeNode != null)
                    {
                        Remove(treeNode);
                    }
                    return false;
                }
                else
                {
                    parentXmlNode = xmlNode.ParentNode;
                }
            }

            if (treeNode != null)
            {
                m_sel.TreeNode = treeNode;
                m_sel.XmlNode  = xmlNode;
                
                if (m_editor.ApplyRenderers(m_sel))
                {
                    return true;
                }
                
                Remove(treeNode);
                
                return false;
            }
            
            ConstructTreeNodes(Lookup(parentXmlNode), xmlNode);

            return true;
        }

        private void Remove(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                return;
            }

            foreach (TreeNode child in treeNode.Nodes)
            {
                RemoveSubtree(child);
            }

            XmlNode xmlNode = Lookup(treeNode);
            if (xmlNode != null)
            {
                m_xmlToTree.Remove(xmlNode);
            }
            m_treeToXml.Remove(treeNode);
            
            TreeNode parent = treeNode.Parent;
            treeNode.Remove();
            if (parent != null)
            {
                SetImageIndex(parent);
            }
        }

        private void RemoveSubtree(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                return;
            }
            
            foreach (TreeNode child in treeNode.Nodes)
            {
                RemoveSubtree(child);
            }
            
            XmlNode xmlNode = Lookup(treeNode);
            if (xmlNode != null)
            {
                m_xmlToTree.Remove(xmlNode);
            }
            m_treeToXml.Remove(treeNode);
        }

        private void AddRootNode(XmlElement nodeToAdd)
        {
            if (nodeToAdd == null)
            {
                return;
            }

            try
            {
                Utility.ShowStatusMessage(m_editor, m_creatingNodesMessage, MessagePriority.Debug, true);

            m_expr = null;
            try
            {
                m_expr = nodeToAdd.CreateNavigator().Compile(m_showTest);
            }
            catch
            {
            }
    
            TreeNode treeNode = NewTreeNode (nodeToAdd.OwnerDocument.BaseURI, null);
            m_sel.TreeNode = treeNode;
            m_sel.XmlNode  = nodeToAdd;
            m_editor.ApplyRenderers(m_sel);
            m_treeToXml.Add(treeNode, nodeToAdd);
            m_xmlToTree.Add(nodeToAdd, treeNode);

            if (m_renderAttributes)
            {
                foreach (XmlAttribute att in nodeToAdd.Attributes)
                {
                    ConstructTreeNodes(treeNode, att, false);
                }
            }
            
            foreach (XmlNode child in nodeToAdd.ChildNodes)
            {
                ConstructTreeNodes(treeNode, child, false);
            }

            SetImageIndex(treeNode);
            treeNode.Expand();
			
			if (renderedTreeView.InvokeRequired)
			{
				object [] dumArgs = {0, treeNode};
                renderedTreeView.Invoke(
					new InsertTreeNode(renderedTreeView.Nodes.Insert), 
					dumArgs
					);
            }
			else
			{
         	   renderedTreeView.Nodes.Add(treeNode);
			}

            nodeToAdd.OwnerDocument.NodeChanged  += new XmlNodeChangedEventHandler(this.HandleXmlNodeChanged);
            nodeToAdd.OwnerDocument.NodeInserted += new XmlNodeChangedEventHandler(this.HandleXmlNodeChanged);
            nodeToAdd.OwnerDocument.NodeRemoved  += new XmlNodeChangedEventHandler(this.HandleXmlNodeChanged);
            Reselect();
                Utility.ShowStatusMessage(m_editor, m_nodesCreatedMessage, MessagePriority.Debug, true);
            }
            catch (System.Exception e)
            {
                m_editor.ReportException(e);
            }
        }

        private TreeNode NewTreeNode(string text, TreeNode parent)
        {
            TreeNode t;
            if (text != null && text.Length > 0)
            {
                t = new NavTreeNode(text);
            }
            else
            {
                t = new NavTreeNode();
            }
            if (parent != null)
            {
				((NavTreeNode)t).SortIndex = parent.Nodes.Count;
            }
            // during construction to speed things up
            t.ImageIndex = m_defaultImage;
            t.SelectedImageIndex = m_defaultImage;
            return t;
		}
		private void HandleTreeViewBeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			this.m_prevSel = ((TreeView)sender).SelectedNode;
		}

		private static bool IsChild(TreeNode parent, TreeNode child)
		{
			for (TreeNode t = child; t != null; t = t.Parent)
			{
				if (t == parent)
					return true;
			}
			return false;
		}

		private void HandleTreeViewSelect(object sender, System.Windows.Forms.TreeViewEventArgs eventArgs)
		{
			if (0 < m_doNotRespond)
			{
				return;
			}

            if (this.InvokeRequired)
            {
                Object[] parameters = {sender, eventArgs};
                this.Invoke(new TreeViewEventHandler(HandleTreeViewSelect), parameters);
                return;
            }

            if (m_editor.UndoManager != null)
            {
                m_editor.UndoManager.Suspend();
            }

			try
			{
			    XmlNode xmlNode = Lookup(eventArgs.Node);
			    if (xmlNode == null)
			    {
			        return;
                }

                m_editor.SetSelection(
                    new TreeNodeSelection(eventArgs.Node, xmlNode), 
                    new NavigationHistoryEntry(this, xmlNode, eventArgs.Node.FullPath));

                // auto-expantion may be done as a result of a click
                if (m_autoExpand && !eventArgs.Node.IsExpanded && eventArgs.Action == TreeViewAction.ByMouse && !IsChild(eventArgs.Node, m_prevSel))
                {
                    eventArgs.Node.Expand();
                }
			}
			catch (Exception e)
			{
				m_editor.ReportException(e);
			}
			finally
			{
                if (m_editor.UndoManager != null)
                {
                    m_editor.UndoManager.Resume();
                }
			}

			//necessary to give the focus to the TreeView
			this.ActiveControl = renderedTreeView;
		}

		/// <summary>
        /// Creates an XPath expression string that represents all the attributes that make up
        /// the "natural key" for the XML document node.
  		/// </summary>
        /// <param name="attribs">Attributes whose values make up the natural key.</param>
        /// <param name="xPath">The xpath string that matches a node with its "natural key" attributes.</param>
		private void GetNodeXpath(XmlAttributeCollection attribs, ref string xPath)
		{
			string key = string.Empty;

			foreach(XmlAttribute attrib in attribs)
			{
				// skip any namespace declarations
				//
				if((0 >= attrib.NamespaceURI.Length))
				{
                    // quote the strings that are made from the XML document
					if(0 == key.Length)
					{
						key = "[@" + attrib.Name + "='" + attrib.InnerXml + "'";
					}
					else
					{
						key += " and @" + attrib.Name + "='" + attrib.InnerXml + "'";
					}
				}
			}

			xPath += (key + "]");
		}

		/// <summary>
		/// Iterates through the previous and next node sibling nodes to determine 
		/// the index of the XmlNode in the context of the Parent node. (index will be one-based)
  		/// </summary>
		/// <param name="node">The node for which the index will be determined.</param>
		/// <returns>The index of the node.</returns>
		private int GetNodeIndex(XmlNode node)
		{
			int index = 1;
			XmlNode curNode = node.PreviousSibling;

			while(null != curNode)
			{
				if(0 == (curNode.Name.ToLower()).CompareTo(node.Name.ToLower()))
					index++;

				curNode = curNode.PreviousSibling;
			}

			return index;
		}

        /// <summary>
        /// Creates a xpath string that represents an expanded node and all the expanded nodes
        /// that are descendent of it.
        /// </summary>
        /// <param name="node">The root node for recursion</param>
        /// <param name="currXPath">The current xpath containing the parent.</param>
        /// <param name="xpathList">The list of xpaths</param>
		private void GetExpandedNodeXpaths(TreeNode node, string currXPath, ArrayList xpathList)
		{
			// create the xpath string
			//
			XmlNode xmlNode = Lookup(node);
			if(null == xmlNode)
				return;

			string newXPathStr = string.Empty;

			if(0 < currXPath.Length)
				newXPathStr += currXPath;

			newXPathStr += "/";
			newXPathStr += xmlNode.Name;

			if(null != xmlNode.Attributes && 0 < xmlNode.Attributes.Count)
			{
				// use the attributes for the "natural key"
				//
				GetNodeXpath(xmlNode.Attributes, ref newXPathStr);
			}
			else
			{
				// no attributes, use the index as the "natural key"
				//
				int index = GetNodeIndex(xmlNode);
				newXPathStr += "[";
				newXPathStr += index.ToString();
				newXPathStr += "]";
			}

			xpathList.Add(newXPathStr);

			// process any child nodes
			//
			foreach(TreeNode childNode in node.Nodes)
			{
				if(childNode.IsExpanded)
				{
					GetExpandedNodeXpaths(childNode, newXPathStr, xpathList);
				}
			}
		}

        /// <summary>
        /// Saves the paths of the nodes that are expanded.
        /// </summary>
        /// <returns>An ArrayList containing string xpath per expanded node.</returns>
		public ArrayList GetExpandedNodeXpaths()
		{
			ArrayList xpathsList = new ArrayList();

			foreach(TreeNode node in renderedTreeView.Nodes)
			{
				if(node.IsExpanded)
				{
					GetExpandedNodeXpaths(node, string.Empty, xpathsList);
				}
			}

			return xpathsList;
		}

		/// <summary>
		/// Expands the nodes based on previously saved xpaths.
		/// </summary>
		/// <param name="xpaths">The list of previously saved xpaths.</param>
		public void ExpandNodes(ArrayList xpaths)
		{
			if(null == xpaths)
				return;

			foreach(string xpathStr in xpaths)
			{
				try
				{
                    XmlNode xmlNode = m_editor.DocumentWithFocus.SelectSingleNode(xpathStr);
					if(null != xmlNode)
					{
						// get the treenode
						//
						TreeNode treeNode = Lookup(xmlNode);
						if(null != treeNode)
						{
							treeNode.Expand();
						}
					}
				}
				catch(XPathException)
				{
					// skip expansion
				}
			}
		}

        public XmlNode Lookup(TreeNode treeNode)
        {
            if (m_treeToXml == null)
            {
                return null;
            }
     
            return (XmlNode)m_treeToXml[treeNode];
        }

        public TreeNode Lookup(XmlNode xmlNode)
        {
            if (m_xmlToTree == null)
            {
                return null;
            }
     
            return (TreeNode)m_xmlToTree[xmlNode];
        }

        private void HandleXmlNodeChanged(object sender, XmlNodeChangedEventArgs eventArgs)
        {
            if (this.InvokeRequired)
            {
                Object[] parameters = {sender, eventArgs};
                this.Invoke(new XmlNodeChangedEventHandler(HandleXmlNodeChanged), parameters);
                return;
            }

            if (m_editor.UndoManager != null)
            {
                m_editor.UndoManager.Suspend();
            }

			try
			{
				if (XmlNodeChangedAction.Remove == eventArgs.Action)
				{
					RefreshAncestry(eventArgs.OldParent);
				}
				RefreshAncestry(eventArgs.Node);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
			}
			finally
			{
				if (m_editor.UndoManager != null)
				{
					m_editor.UndoManager.Resume();
				}
			}
        }

        internal void AfterAdd(IEditor editor, XmlDocument document)
        {
            XmlElement rootNode = document.DocumentElement;
            if (m_rootNode != null && m_rootNode.Length > 0)
            {
                XmlNode xn = document.DocumentElement.SelectSingleNode(m_rootNode, m_editor.NamespaceManager);
                rootNode = xn as XmlElement;

                if (rootNode == null)
                {
                    return;
                }
            }

            if (m_editor.UndoManager != null)
            {
                m_editor.UndoManager.Suspend();
            }
            try
            {
                AddRootNode(rootNode);
            }
            finally
            {
                if (m_editor.UndoManager != null)
                {
                    m_editor.UndoManager.Resume();
                }
            }
        }

        private void AfterRemove(IEditor editor, XmlDocument xmlDocument)
        {
            xmlDocument.NodeChanged  -= new XmlNodeChangedEventHandler(this.HandleXmlNodeChanged);
            xmlDocument.NodeInserted -= new XmlNodeChangedEventHandler(this.HandleXmlNodeChanged);
            xmlDocument.NodeRemoved  -= new XmlNodeChangedEventHandler(this.HandleXmlNodeChanged);
            
            int i = 0;
            while(i < renderedTreeView.Nodes.Count)
            {
                TreeNode treeNode = renderedTreeView.Nodes[i];
                
                XmlNode xmlNode = Lookup(treeNode);
                
                if (xmlNode != null && xmlNode.OwnerDocument == xmlDocument)
                {
                    Remove(treeNode);
                }
                else
                {
                    i++;
                }
            }
        }
    
        private void AfterSelect(IEditor editor, ISelection newSelection)
        {
            if (! this.Visible || newSelection == null || newSelection.XmlNode == null)
            {
                return;
            }
            
            m_doNotRespond ++;

            try
            {
                XmlNode xmlNode = newSelection.XmlNode;

                TreeNode treeNode = Lookup(xmlNode);

                while (treeNode == null)
                {
                    if (xmlNode is XmlAttribute)
                    {
                        xmlNode = ((XmlAttribute)xmlNode).OwnerElement;
                    }
                    else
                    {
                        xmlNode = xmlNode.ParentNode;
                    }
                    if (xmlNode == null)
                    {
                        break;
                    }
                    treeNode = Lookup(xmlNode);
                }

                if (treeNode != null)
                {
                    treeNode.EnsureVisible();
                    renderedTreeView.SelectedNode = treeNode;
                }
            }

            finally
            {
                m_doNotRespond --;
            }
        }


        private void HandleLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Label == null)
            {
                return;
            }
            if (m_editor.UndoManager != null)
            {
                m_editor.UndoManager.StartGroup(m_labelEditMessage);
                
                try
                {
                    m_editor.Selection.Text = e.Label;
                    if (!m_editor.ApplyChangers(m_editor.Selection))
                    {
                        e.CancelEdit = true;
                    }
                }
                finally
                {
                    m_editor.UndoManager.EndGroup();
                }
            }
            else
            {
                m_editor.Selection.Text = e.Label;
                if (!m_editor.ApplyChangers(m_editor.Selection))
                {
                    e.CancelEdit = true;
                }
            }
        }

        private void HandleMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Clicks != 1 || e.Button != MouseButtons.Right)
            {
                return;
            }
 
            TreeNode treeNode = renderedTreeView.GetNodeAt(e.X, e.Y);

            if (treeNode != null)
            {
                if (m_editor.Selection != null && m_editor.Selection is TreeNodeSelection && ((TreeNodeSelection)m_editor.Selection).TreeNode == treeNode)
                {
                    return;
                }
                m_doNotRespond ++;
                renderedTreeView.SelectedNode = null;
                m_doNotRespond --;
                renderedTreeView.SelectedNode = treeNode;
            }

        }

        private void SetImageIndex(TreeNode treeNode)
        {
            // only allow these standard image indexes if overriding...they might have changed
            if (treeNode.ImageIndex != m_defaultImage &&
                treeNode.ImageIndex != m_openImage &&
                treeNode.ImageIndex != m_closedImage)
            {
                return;
            }

            // default in case conditions don't match up
            int imageIndex = m_defaultImage;
            if (treeNode.Nodes.Count > 0)
            {
                if (m_closedImage >= 0 && ! treeNode.IsExpanded)
                {
                    imageIndex = m_closedImage;
                }
                else if (m_openImage >= 0 && treeNode.IsExpanded)
                {
                    imageIndex = m_openImage;
                }
            }

            if (treeNode.ImageIndex != imageIndex)
            {
                treeNode.ImageIndex = imageIndex;
            }
            if (treeNode.SelectedImageIndex != imageIndex)
            {
                treeNode.SelectedImageIndex = imageIndex;
            }
        }

        private void HandleAfterCollapse(object sender, TreeViewEventArgs e)
        {
            SetImageIndex(e.Node);
        }

        private void HandleAfterExpand(object sender, TreeViewEventArgs e)
        {
            SetImageIndex(e.Node);
        }

        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            TreeView treeView = sender as TreeView;
            if (treeView.SelectedNode != null)
            {
                // need to distinguish between multiply (complete expand operator) and '*' char
                if (e.KeyCode == Keys.Multiply || (e.KeyCode == Keys.D8 && e.Shift))
                {
                    treeView.BeginUpdate();
                    treeView.SelectedNode.ExpandAll();
                    treeView.SelectedNode.EnsureVisible();
                    treeView.EndUpdate();
                    e.Handled = true;
                }
            }
        }


        internal NavTreeNode SelectedNode
        {
            get { return renderedTreeView.SelectedNode as NavTreeNode; }
        }
        internal bool TreeSorted
        {
            get { return renderedTreeView.Sorted; }
        }

        public XmlElement ConfigurationData
        {
            get { return m_configData; }
        }

        public override string Text
        {
			get { return m_configData.GetAttribute("navigator-name"); }
            set { m_configData.SetAttribute("navigator-name", value); }
        }
        internal class NavTreeNode : TreeNode, IComparable
        {
            private bool m_sorted;
            private int m_index;

            public NavTreeNode() : base()
            {
            }
            public NavTreeNode(string text) : base(text)
            {
            }

            public bool Sorted
            {
                get
                {
                    return m_sorted;
                }
                set
                {
                    m_sorted = value;
                    Sort();
                }
            }
            public int SortIndex
            {
                get
                {
                    return m_index;
                }
                set
                {
                    m_index = value;
                }
            }
            private void Sort()
            {
                System.Collections.ArrayList sortedNodes = new System.Collections.ArrayList(Nodes.Count);
                foreach (NavTreeNode n in Nodes)
                {
                    sortedNodes.Add(n);
                }
                sortedNodes.Sort();
                Nodes.Clear();
                foreach (NavTreeNode n in sortedNodes)
                {
                    Nodes.Add(n);
                }
            }
            public override string ToString()
            {
                return Text;
            }
            public int CompareTo(object obj)
            {
                NavTreeNode n = obj as NavTreeNode;
                if (n == null)
                {
                    return -1;
                }
                NavTreeNode p = this.Parent as NavTreeNode;
                if (p != null && p.Sorted)
                {
                    return this.Text.CompareTo(n.Text);
                }
                else
                {
                    return m_index.CompareTo(n.SortIndex);
                }
            }
        }
    }
}
