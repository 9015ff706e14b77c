using System;
using System.Drawing;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;
using Bentley.Structural.Ism.ApiImp;
using Bentley.DesignSync.Interfaces;
using Bentley.Structural.Ism.SynchronizerSupport;
using Bentley.Structural.Ism.DgnRepository;
using Bentley.DgnNavigator;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;

namespace Bentley.Structural.Ism.Engine
{
	//-------------------------------------------------------------------------------------------
	// This form it used to manage the level visbility of graphics in the DgnDisplay area.
	//-------------------------------------------------------------------------------------------
	internal partial class LevelDisplayForm : Form
	{
		private IsmDgnRepository m_ismDgnRepository;
		private TreeNode m_defaultLevelNode;
		private TreeNode m_stickModelNode;
		private DgnNavigatorPanel m_navigatorPanel;
		/// <summary>
		/// Every tree node carrying a level id and no children, gathered during population; apply,
		/// reload and dirty checks walk only this list.
		/// </summary>
		private ArrayList m_leafNodes;
		/// <summary>
		/// Set when the form is shown and cleared on close or dispose, so at most one instance is
		/// reported as open.
		/// </summary>
		static private LevelDisplayForm s_openForm;

		// Holds the stored location and size of this form.
		private IApplicationSettings<string, object> m_applicationSettings;

		// Occurs when levels in the DgnDisplay area are updated.
		public event EventHandler LevelsUpdated;

		//-------------------------------------------------------------------------------------------
		// Returns the currently opened form.
		//-------------------------------------------------------------------------------------------
		static public LevelDisplayForm GetShownForm()
		{
			return s_openForm;
		}

		//-------------------------------------------------------------------------------------------
		// Standard constructor.
		//-------------------------------------------------------------------------------------------
		public LevelDisplayForm(IApplicationSettings<string, object> settings)
		{
			InitializeComponent();
			m_applicationSettings = settings;

			// The static open-form reference is set on Shown rather than here, so a constructed
			// but never shown form is not reported as open.
			this.Shown += new EventHandler(LevelDisplayForm_Shown);
			this.FormClosing += new FormClosingEventHandler(LevelDisplayForm_FormClosing);

			this.Icon = SynchronizerUiUtils.GetIsmIcon();
			this.FormBorderStyle = FormBorderStyle.Sizable;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.HelpButton = true;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Show;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = Resources.LevelDisplayTitle;
            IsmHelpManager.RegisterForm(this, IsmHelpManager.Topic.LevelManager);

			// Saved location and size are applied after the defaults above, so a valid stored
			// location replaces the centre-on-parent start position.
			LoadApplicationSettings();
		}

		//-------------------------------------------------------------------------------------------
		// Gets/sets the navigator panel that the levels derive from.
		//-------------------------------------------------------------------------------------------
		public DgnNavigatorPanel NavigatorPanel
		{
			get { return m_navigatorPanel; }
			set { m_navigatorPanel = value; }
		}

		//-------------------------------------------------------------------------------------------
		// Gets/sets the Ism DGN repository that the levels derive from.
		//-------------------------------------------------------------------------------------------
		public IsmDgnRepository DgnRepository
		{
			get { return m_ismDgnRepository; }
			set { m_ismDgnRepository = value; }
		}		

		//-------------------------------------------------------------------------------------------
		// Refreshes the current display
		//-------------------------------------------------------------------------------------------
		public void RefreshContent(bool valuesOnly)
		{
			// A values-only refresh keeps the existing nodes and leaf list and only resyncs check
			// states; a full refresh rebuilds the tree and discards unapplied edits.
			if (valuesOnly)
				ReloadValues();
			else
				PopulateTree();
		}

		//-------------------------------------------------------------------------------------------
		// Gathers the current level data from the DgnNavigator level cache.
		//-------------------------------------------------------------------------------------------
		private void LevelDisplayForm_Load(object sender, EventArgs e)
		{
			// Both properties must be assigned before the form loads; the tree cannot be built
			// without the repository's level cache and the panel's visibility mask.
			if (m_ismDgnRepository == null)
				throw new ArgumentNullException("DgnRepository");

			if (m_navigatorPanel == null)
				throw new ArgumentNullException("NavigatorPanel");

			PopulateTree();
		}

		//-------------------------------------------------------------------------------------------
		// Populates the tree based on the levels in the navigator panel.
		//-------------------------------------------------------------------------------------------
		private void PopulateTree()
		{
			// Apply stays disabled until the user changes a check, because the freshly built tree
			// matches the current visibility.
			m_applyButton.Enabled = false;
			m_defaultLevelNode = null;
			m_stickModelNode = null;
			// The leaf list is rebuilt from scratch since GetLevelsData appends to it; reusing the
			// old list would duplicate entries and break the dictionary add in SetLevelsData.
			m_leafNodes = new ArrayList();
			m_levelsTreeView.Nodes.Clear();

			FileLevelCache levelCache = m_ismDgnRepository.DgnFile.GetLevelCache();
			LevelHandleCollection levelDefCollection = levelCache.GetHandles();
			foreach (LevelHandle levelDef in levelDefCollection)
			{
				// These two names are matched after trimming and held aside so they can be placed
				// after the other levels have built the top-level folders.
				if (levelDef.Name.Trim() == "Stick Model")
				{
					m_stickModelNode = new TreeNode("Stick Model");
					m_stickModelNode.Tag = levelDef.LevelId;                    
				}
				// Default level is treated differently and must always come first in the display area.
				else if (levelDef.Name.Trim() == "Default")
				{
					m_defaultLevelNode = new TreeNode("Default");
					m_defaultLevelNode.Tag = levelDef.LevelId;                    
				}
				else
				{
					ParseLevelNameAndCreateNodeHierarchy(levelDef);
				}
			}

			// if a Stick Model Node has been found then move into Analysis folder if it exists
			if (m_stickModelNode != null)
			{
				// This runs after the loop because the Analysis folder only exists once an
				// Analysis level has been parsed; without it the node stays at top level.
				if (m_levelsTreeView.Nodes.ContainsKey("Analysis"))
					m_levelsTreeView.Nodes["Analysis"].Nodes.Add(m_stickModelNode);
				else
					m_levelsTreeView.Nodes.Add(m_stickModelNode);
			}

			// Always add the default level first, no matter what the natural alphanumeric sorting that follows.
			if (m_defaultLevelNode != null)
				m_levelsTreeView.Nodes.Insert(0, m_defaultLevelNode);

			// The sorter keeps Default ahead of its siblings, so the insert at index 0 survives
			// the sort.
			m_levelsTreeView.TreeViewNodeSorter = new NodeSorter();
			m_levelsTreeView.Sort();
			
			//Set the checked state of the levels and folders based on the visibility of the levels
			Bitmask levelMask = m_navigatorPanel.GetDrawingLevelsMask(m_ismDgnRepository.DgnModel);

			// Check states are set after sorting and reach every node, so parents end up checked
			// when any descendant level is visible.
			foreach (TreeNode node in m_levelsTreeView.Nodes)
			{
				GetLevelsData(node, levelMask);
			}			
			
		}

		//-------------------------------------------------------------------------------------------
		// Recursively processes the given node and it's children to determine the checked state of the node.
		// (A node is considered checked if any of it's children are checked).
		//-------------------------------------------------------------------------------------------
		private void GetLevelsData(TreeNode node, Bitmask levelMask)
		{
			// Process any nodes that have levels associated with them
			if (node.Tag != null && node.Nodes.Count == 0)
			{
				// A node counts as a level only if it has a tag and no children; a tagged node
				// that later gained children is treated as a folder.
				m_leafNodes.Add(node);

				LevelId levelId = (LevelId)node.Tag;
				// Level ids start at 1 while mask bits start at 0, so level id 5 tests bit 4.
				uint levelBitMask = ((uint)levelId - 1U);
				// when a level is on, add it to the levels list and mark the levels visibility as true
				if (levelMask.Test(levelBitMask))
				{
					// Setting Checked here raises AfterCheck with an unknown action, which the
					// handler ignores, so loading does not enable Apply.
					node.Checked = true;
					for (TreeNode parentNode = node.Parent; parentNode != null; parentNode = parentNode.Parent)
						parentNode.Checked = true;
				}
			}
			
			foreach (TreeNode childNode in node.Nodes)				
				GetLevelsData(childNode, levelMask);
		}

		//-------------------------------------------------------------------------------------------
		// Sets the levels visibility based on check state of the levels in the  tree
		//-------------------------------------------------------------------------------------------
		private void SetLevelsData()
		{			
			// Populate dictionary with updated level settings
			Dictionary<LevelId, bool> levelsDictionary = new Dictionary<LevelId, bool>();
			// Every known level is sent with an explicit true or false, so unchecking a level
			// hides it rather than leaving it unchanged.
			foreach (TreeNode treeNode in m_leafNodes)
			{
				if (treeNode.Checked)
					levelsDictionary.Add((LevelId)treeNode.Tag, true);
				else
					levelsDictionary.Add((LevelId)treeNode.Tag, false);
			}

			// Update the levels in the navigator panel.
			m_navigatorPanel.SetDrawingLevels(levelsDictionary, m_ismDgnRepository.DgnModel);
			m_applyButton.Enabled = false;

			// Update the level symbology in the controller's level panel
			OnLevelsUpdated();
		}		

		//-------------------------------------------------------------------------------------------
		// Reloads the level visiblity values only, not the hierarchy (used when model display settings
		// have changed on the file menu.
		//-------------------------------------------------------------------------------------------
		private void ReloadValues()
		{
			Bitmask levelMask = m_navigatorPanel.GetDrawingLevelsMask(m_ismDgnRepository.DgnModel);

			foreach (TreeNode treeNode in m_leafNodes)
			{
				LevelId levelId = (LevelId)treeNode.Tag;
				uint levelBitMask = ((uint)levelId - 1U);				

				// Only leaves whose state differs are touched, and each change is propagated to
				// parents and children the same way a user click would be.
				if (treeNode.Checked != levelMask.Test(levelBitMask))
				{
					treeNode.Checked = (levelMask.Test(levelBitMask));
					UpdateTreeNodesCheckedState(treeNode);
				}
			}

			// After resyncing to the model, the tree matches current visibility, so there is
			// nothing left to apply.
			m_applyButton.Enabled = false;
		}

		//-------------------------------------------------------------------------------------------
		// Returns true if the current form is dirty, i.e. the checked state of the controls doesn't
		// match the current level settings.
		//-------------------------------------------------------------------------------------------
		private bool IsDirty()
		{
			bool isDirty = false;
			Bitmask levelMask = m_navigatorPanel.GetDrawingLevelsMask(m_ismDgnRepository.DgnModel);

			// Only leaf levels are compared; folder check states are derived and never make the
			// form dirty by themselves.
			foreach (TreeNode treeNode in m_leafNodes)
			{
				LevelId levelId = (LevelId)treeNode.Tag;
				uint levelBitMask = ((uint)levelId - 1U);

				if (levelMask.Test(levelBitMask) != treeNode.Checked)
				{
					isDirty = true;
					break;
				}
			}

			return isDirty;
		}

		//-------------------------------------------------------------------------------------------
		// Signals that the levels in the levels panel have been updated.
		//-------------------------------------------------------------------------------------------
		private void OnLevelsUpdated()
		{
			if (this.LevelsUpdated != null)
			{
				// Signal that the level symbology has been updated
				LevelsUpdated(this, EventArgs.Empty);
			}
		}

		//-------------------------------------------------------------------------------------------
		// Splits the given level name up into a node by node hierarchy.  The hierarchy is always
		// defined as:
		// - Analysis->{UniqueId}
		// - Feature Outline->{UniqueId}
		// - Proxy->{UniqueId}
		// - Rebar->{UniqueId}
		// - Full Model->Aluminum->{Subtype}
		// - Full Model->Concrete->{Subtype}
		// - Full Model->Masonry->{Subtype}
		// - Full Model->Steel->{Subtype}
		// - Full Model->Timber->{Subtype}
		// - Full Model->Other Material->{MaterialId}
		// - Full Model->Undefined Material->{Subtype}
		// - Loads->{Subtype}->{Load type} Load
		// - Loads->{Subtype}->{Load type} Location
		// - Reactions->{UniqueId}
		// - Grids
		//-------------------------------------------------------------------------------------------
		private void ParseLevelNameAndCreateNodeHierarchy(LevelHandle levelDef)
		{
			LevelId levelId = levelDef.LevelId;
			string levelName = levelDef.Name;
			if (levelName.StartsWith("Analysis") || 
				levelName.StartsWith("Feature Outline") ||
				levelName.StartsWith("Proxy") ||
				levelName.StartsWith("Rebar"))
			{
				TreeNode analysisNode = null;
				// Expects "Parent - Child"; text after a second hyphen is dropped, and a name with
				// no hyphen throws when reading the second part.
				string [] split = levelName.Split(new char[]{'-'});
				string parentNodeName = split[0];
				string childNodeName = split[1];
				parentNodeName = parentNodeName.Trim();
				childNodeName = childNodeName.Trim();
				if (!m_levelsTreeView.Nodes.ContainsKey(parentNodeName))
					analysisNode = m_levelsTreeView.Nodes.Add(parentNodeName, parentNodeName);
				else
					analysisNode = m_levelsTreeView.Nodes[parentNodeName];

				// If a child name repeats under a parent, only the first level is kept and later
				// ones get no node.
				if (!analysisNode.Nodes.ContainsKey(childNodeName))
					analysisNode.Nodes.Add(childNodeName).Tag = levelId;
			}
			else if (levelName.StartsWith("Full Model"))
			{
				string [] split = levelName.Split(new char[]{'-'});
				string fullModelName = split[0];
				string materialName = split[1];
				fullModelName = fullModelName.Trim();
				materialName = materialName.Trim();
				TreeNode fullModelNode = null;
				if (!m_levelsTreeView.Nodes.ContainsKey(fullModelName))
					fullModelNode = m_levelsTreeView.Nodes.Add(fullModelName, fullModelName);
				else
					fullModelNode = m_levelsTreeView.Nodes[fullModelName];				

				// Aluminum, Concrete, Masonry, Steel, and Timber
				if (materialName.StartsWith("Aluminum") ||
					materialName.StartsWith("Concrete") ||
					materialName.StartsWith("Masonry") ||
					materialName.StartsWith("Steel") ||
					materialName.StartsWith("Timber"))
				{
					// The material part is split on its first space, e.g. "Steel Beam" gives
					// material "Steel" and subtype "Beam"; a material with no space throws here.
					string [] materialSplit = materialName.Split(new char[]{' '});
					string materialNodeName = materialSplit[0];
					string subTypeNodeName = materialSplit[1];
					materialNodeName = materialNodeName.Trim();
					subTypeNodeName = subTypeNodeName.Trim();
					TreeNode materialNode = null;
					if (!fullModelNode.Nodes.ContainsKey(materialNodeName))
						materialNode = fullModelNode.Nodes.Add(materialNodeName, materialNodeName);
					else
						materialNode = fullModelNode.Nodes[materialNodeName];
					
					if (!materialNode.Nodes.ContainsKey(subTypeNodeName))
						materialNode.Nodes.Add(subTypeNodeName, subTypeNodeName).Tag = levelId;				
				}
				// Other material type
				else if (materialName.StartsWith("Other Material"))
				{
					// PadLeft only pads shorter strings, so the name keeps its full "Other
					// Material ..." text once trimmed.
					string materialNodeName = materialName.PadLeft(15);
					materialNodeName = materialNodeName.Trim();
					TreeNode otherMaterialNode = null;
					if (!fullModelNode.Nodes.ContainsKey("Other Material"))
						otherMaterialNode = fullModelNode.Nodes.Add("Other Material", "Other Material");
					else
						otherMaterialNode = fullModelNode.Nodes["Other Material"];

					if (!otherMaterialNode.Nodes.ContainsKey(materialNodeName))
						otherMaterialNode.Nodes.Add(materialNodeName).Tag = levelId;
				}
				// Must be undefined at this stage
				else
				{
					TreeNode undefinedMaterialNode = null;
					// Any material text not matched above goes under Undefined Material using the
					// full material text as its node name.
					string materialNodeName = materialName;
					if (!fullModelNode.Nodes.ContainsKey("Undefined Material"))
						undefinedMaterialNode = fullModelNode.Nodes.Add("Undefined Material", "Undefined Material");
					else
						undefinedMaterialNode = fullModelNode.Nodes["Undefined Material"];

					if (!undefinedMaterialNode.Nodes.ContainsKey(materialNodeName))
						undefinedMaterialNode.Nodes.Add(materialNodeName, materialNodeName).Tag = levelId;
				}
			}
			// Loads->*->*
			else if (levelName.EndsWith("Load") ||
					 levelName.EndsWith("Location"))
			{
				TreeNode loadsNode = null;
				if (!m_levelsTreeView.Nodes.ContainsKey("Loads"))
					loadsNode = m_levelsTreeView.Nodes.Add("Loads", "Loads");
				else
					loadsNode = m_levelsTreeView.Nodes["Loads"];

				if (levelName.EndsWith("Load"))
				{
					// Finds the second-to-last space, e.g. "Member Dead Load" gives load name
					// "Dead", so the load node is "Dead Load" and the subtype is "Member".
					int start = levelName.LastIndexOf(' ', levelName.LastIndexOf(' ') - 1, levelName.LastIndexOf(' '));
					start += 1;
					string loadName = levelName.Substring(start, levelName.LastIndexOf(' ') - start);
					loadName += " Load";
					// The subtype is everything before the load name minus the separating space,
					// so the name needs at least two spaces before "Load".
					string subTypeName = levelName.Substring(0, levelName.LastIndexOf(loadName) - 1);
					TreeNode loadNode = null;
					if (!loadsNode.Nodes.ContainsKey(subTypeName))
						loadNode = loadsNode.Nodes.Add(subTypeName, subTypeName);
					else
						loadNode = loadsNode.Nodes[subTypeName];

					if (!loadNode.Nodes.ContainsKey(loadName))
						loadNode.Nodes.Add(loadName, loadName).Tag = levelId;
				}
				else if (levelName.EndsWith("Location"))
				{
					// Finds the third-to-last space, e.g. "Member Dead Load Location" gives "Dead
					// Load", so the node is "Dead Load Location" and the subtype "Member".
					int start = levelName.LastIndexOf(' ', levelName.LastIndexOf(' ', levelName.LastIndexOf(' ') - 1, levelName.LastIndexOf(' ')) - 1, levelName.LastIndexOf(' ', levelName.LastIndexOf(' ') - 1, levelName.LastIndexOf(' ')));
					start += 1;
					string loadName = levelName.Substring(start, levelName.LastIndexOf(' ') - start);
					loadName += " Location";
					string subTypeName = levelName.Substring(0, levelName.LastIndexOf(loadName) - 1);
					TreeNode loadNode = null;
					if (!loadsNode.Nodes.ContainsKey(subTypeName))
						loadNode = loadsNode.Nodes.Add(subTypeName, subTypeName);
					else
						loadNode = loadsNode.Nodes[subTypeName];

					if (!loadNode.Nodes.ContainsKey(loadName))
						loadNode.Nodes.Add(loadName).Tag = levelId;
				}


			}
			else if (levelName.EndsWith("Reactions"))
			{
				TreeNode reactionsNode = null;
				if (!m_levelsTreeView.Nodes.ContainsKey("Reactions"))
					reactionsNode = m_levelsTreeView.Nodes.Add("Reactions", "Reactions");
				else
					reactionsNode = m_levelsTreeView.Nodes["Reactions"];

				// The reaction node drops the last word, e.g. "Support Reactions" becomes
				// "Support".
				string reactionNodeName = levelName.Substring(0, levelName.LastIndexOf(' '));
				if (!reactionsNode.Nodes.ContainsKey(reactionNodeName))
					reactionsNode.Nodes.Add(reactionNodeName).Tag = levelId;
			}
			else if (levelName.EndsWith("Grids"))
			{
				// Only the first level ending in "Grids" gets a node, which is always labelled
				// "Grids".
				if (!m_levelsTreeView.Nodes.ContainsKey("Grids"))
					m_levelsTreeView.Nodes.Add("Grids").Tag = levelId;
			}
			else
			{
				// Unrecognised names become top-level levels; repeated names keep only the first.
				if (!m_levelsTreeView.Nodes.ContainsKey(levelName))
					m_levelsTreeView.Nodes.Add(levelName).Tag = levelId;
			}
		}

		//-------------------------------------------------------------------------------------------
		//On check of a level node, sets the check state of all its parent nodes and its child nodes.
		//-------------------------------------------------------------------------------------------
		private void m_levelsTreeView_AfterCheck(object sender, TreeViewEventArgs e)
		{
			// Programmatic changes arrive with an unknown action and are ignored, so cascading
			// parent and child updates do not recurse back into this handler.
			if (e.Action != TreeViewAction.Unknown)
			{
				m_applyButton.Enabled = true;
				UpdateTreeNodesCheckedState(e.Node);
			}
		}

		//-------------------------------------------------------------------------------------------
		// Checks out all the child nodes while checking a node and checks in a node only if none of its
		// child nodes are not checked
		//-------------------------------------------------------------------------------------------
		private void UpdateTreeNodesCheckedState(TreeNode node)
		{
			// Sets the check state of parent nodes
			if (node.Checked)
			{
				// Check the parent nodes going all the way up the tree
				for (TreeNode parentNode = node.Parent; parentNode != null; parentNode = parentNode.Parent)
					parentNode.Checked = true;

				// Check all child nodes if the node is a parent node
				if (node.Nodes.Count > 0)
					CheckAllChildNodes(node, true);
			}
			else
			{
				// Uncheck all child nodes if the node is unchecked
				if (node.Nodes.Count > 0)
					CheckAllChildNodes(node, false);

				// Uncheck the parent node if none of the other child nodes are checked
				UncheckParentNodes(node);
				
			}
		}

		//-------------------------------------------------------------------------------------------
		//Uncheck the parent nodes going all the way up the tree
		//-------------------------------------------------------------------------------------------		
		private void UncheckParentNodes(TreeNode treeNode)
		{
			// look to see if any preceeding node is checked.
			TreeNode findNode = treeNode.PrevNode;
			// A parent stays checked while any sibling on either side is still checked.
			while (findNode != null)
			{
				// If we find a node that is checked, then stop processing.
				if (findNode.Checked == true)
					return;
				
				findNode = findNode.PrevNode;
			}

			// look to see if any siblings nodes are checked.
			findNode = treeNode.NextNode;
			while (findNode != null)
			{
				// If we find a node that is checked, then stop processing.
				if (findNode.Checked == true)
					return;

				findNode = findNode.NextNode;
			}

			// If no nodes were checked, then uncheck the parent and recurse.
			if (treeNode.Parent != null)
			{
				// Unchecking the parent then repeats the sibling test one level up, so clearing
				// the last visible leaf can clear every ancestor.
				treeNode.Parent.Checked = false;
				UncheckParentNodes(treeNode.Parent);
			}
		}
		//-------------------------------------------------------------------------------------------
		//Override check/uncheck on child of nodes
		//-------------------------------------------------------------------------------------------		
		private void CheckAllChildNodes(TreeNode treeNode, bool nodeChecked)
		{
			// Any bulk change enables Apply, including the all-on and all-off buttons.
			m_applyButton.Enabled = true;

			foreach (TreeNode node in treeNode.Nodes)
			{
				node.Checked = nodeChecked;
				if (node.Nodes.Count > 0)
					CheckAllChildNodes(node, nodeChecked);
			}
		}

		//-------------------------------------------------------------------------------------------
		//Expand all the TreeView nodes
		//-------------------------------------------------------------------------------------------
		private void m_expandAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			m_levelsTreeView.ExpandAll();
		}

		//-------------------------------------------------------------------------------------------
		//Collapse all the TreeView nodes
		//-------------------------------------------------------------------------------------------
		private void m_collapseAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			m_levelsTreeView.CollapseAll();
		}		

		//-------------------------------------------------------------------------------------------
		// Checks all levels
		//-------------------------------------------------------------------------------------------
		private void m_allLevelsOnButton_Click(object sender, EventArgs e)
		{
			foreach (TreeNode treeNode in m_levelsTreeView.Nodes)
			{
				treeNode.Checked = true;
				CheckAllChildNodes(treeNode, true);
			}

		}

		//-------------------------------------------------------------------------------------------
		// Un-checks all levels
		//-------------------------------------------------------------------------------------------
		private void m_allLevelsOffButton_Click(object sender, EventArgs e)
		{
			foreach (TreeNode treeNode in m_levelsTreeView.Nodes)
			{
				treeNode.Checked = false;
				CheckAllChildNodes(treeNode, false);
			}
		}

		//-------------------------------------------------------------------------------------------
		// Closes the form without applying levels.
		//-------------------------------------------------------------------------------------------
		private void m_closeButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		//-------------------------------------------------------------------------------------------
		// Applies/modifies the current level buttons.
		//-------------------------------------------------------------------------------------------
		private void m_applyButton_Click(object sender, EventArgs e)
		{
			SetLevelsData();
		}

		//-------------------------------------------------------------------------------------------
		// Sets the current form instance.
		//-------------------------------------------------------------------------------------------
		void LevelDisplayForm_Shown(object sender, EventArgs e)
		{
			s_openForm = this;
		}

		//-------------------------------------------------------------------------------------------
		// Checks to see if the user would like to save the current settings before closing.
		//-------------------------------------------------------------------------------------------
		void LevelDisplayForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing with unapplied changes asks the user; Cancel keeps the form open and skips
			// saving the window settings.
			if (IsDirty())
			{
				string caption = Resources.LevelDisplayTitle;
				string message = Resources.SaveChanges;
				DialogResult result = MessageBox.Show(	message,
															caption,
															MessageBoxButtons.YesNoCancel,
															MessageBoxIcon.Warning);

				if (result == DialogResult.Cancel)
				{
					e.Cancel = true;
					return;
				}
				else if (result == DialogResult.Yes)
					SetLevelsData();
			}

			SaveApplicationSettings();

			// Cleared only once closing is going ahead, so a cancelled close keeps the form
			// registered as open.
			s_openForm = null;
		}

		//-------------------------------------------------------------------------------------------
		// Loads the location and size of this form from the application settings.
		//-------------------------------------------------------------------------------------------
		private void LoadApplicationSettings()
		{
			try
			{
				// The following setting should specify the location of this form.
				//    Expected format:  "<form location x>/<form location y>"
				if (m_applicationSettings.ContainsKey("LevelDisplayForm.Location"))
				{
					// A stored value that is not a string throws here and is logged by the catch
					// below, leaving the defaults in place.
					string locationString = (string)m_applicationSettings["LevelDisplayForm.Location"];
					if (!string.IsNullOrEmpty(locationString))
					{
						int locationX = 0;
						int locationY = 0;
						string[] locationValues = locationString.Split('/');
						if (locationValues.Length == 2
							&& int.TryParse(locationValues[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out locationX)
							&& int.TryParse(locationValues[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out locationY))
						{
							// Manual start is needed, or the centre-on-parent start position would
							// override the stored location when the form is shown.
							this.StartPosition = FormStartPosition.Manual;
							this.Location = new Point(locationX, locationY);
						}
					}
				}

				// The following setting should specify the size of this form.
				//    Expected format:  "<form width>/<form height>"
				if (m_applicationSettings.ContainsKey("LevelDisplayForm.Size"))
				{
					string sizeString = (string)m_applicationSettings["LevelDisplayForm.Size"];
					if (!string.IsNullOrEmpty(sizeString))
					{
						int size_X = 0;
						int size_Y = 0;
						string[] sizeValues = sizeString.Split('/');
						if (sizeValues.Length == 2
							&& int.TryParse(sizeValues[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out size_X)
							&& int.TryParse(sizeValues[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out size_Y)
							&& size_X > 0 && size_Y > 0)
						{
							this.Width = size_X;
							this.Height = size_Y;
						}
					}
				}

			}
			catch (Exception ex)
			{
				IsmLogger.error("Exception loading LevelDisplayForm application settings (details below)");
				IsmLogger.error(ex, (string)null);
			}
		}

		//-------------------------------------------------------------------------------------------
		// Saves the window state, location and size of this form to the application settings.
		//-------------------------------------------------------------------------------------------
		private void SaveApplicationSettings()
		{
			try
			{
				// If this window is closed while it is minimized, we do not want to save this information,
				// since it is not useful.
				if (this.WindowState == FormWindowState.Minimized)
					return;

				// The window state is saved but is not read back by LoadApplicationSettings.
				m_applicationSettings["LevelDisplayForm.WindowState"] = Enum.GetName(typeof(FormWindowState), this.WindowState);

				// If this window was closed while it was maximized, we do not want to save this information,
				// since the width and height that we get in this maximized situation will be the maximized width
				// and height... and if it is restored, we will want the width and height that it used to be,
				// before it was maximized.
				if (this.WindowState != FormWindowState.Maximized)
				{
					string locationString = string.Format("{0}/{1}",
														  this.Location.X.ToString(System.Globalization.CultureInfo.InvariantCulture),
														  this.Location.Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
					m_applicationSettings["LevelDisplayForm.Location"] = locationString;

					string sizeString = string.Format("{0}/{1}",
													  this.Width.ToString(System.Globalization.CultureInfo.InvariantCulture),
													  this.Height.ToString(System.Globalization.CultureInfo.InvariantCulture));
					m_applicationSettings["LevelDisplayForm.Size"] = sizeString;

				}
			}
			catch (Exception ex)
			{
				IsmLogger.error("Exception saving LevelDisplayForm application settings (detailsd below)");
				IsmLogger.error(ex, (string)null);
			}
		}

		//-------------------------------------------------------------------------------------------
		//Overrides the dispose method to free any resources being used.
		//-------------------------------------------------------------------------------------------		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();

			// Disposing without closing also clears the open-form reference so no disposed form is
			// returned.
			s_openForm = null;

			base.Dispose(disposing);
		}
	}
}
