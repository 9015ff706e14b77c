/*
 * Shows each tree in its own collapsible group panel inside a container that allows only one open
 * group, and treats the open group's tree as the active one. AddTree wraps the tree as the first
 * control of a new panel's content area, and every later lookup finds a tree's panel by scanning
 * the panels for that first control. Handlers on each tree's name and visibility events keep the
 * panel header and visibility in step. Any change to a panel's open or closed state raises
 * ActiveTreeChanged with the tree that is active after the change.
 */
namespace Bentley.EC.Controls
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Tree Grouper implementation based on the new GroupPanel control.
	/// </summary>
	internal class GroupPanelGrouper : Bentley.UI.Controls.WinForms.GroupPanel.GroupPanelContainer, ITreeGrouper
	{
		#region Construction, Initialization, and Cleanup

		public GroupPanelGrouper ()
		{
			this.AllowGroupPanelReordering = false;
			// With only one group open at a time, the ActiveTree getter can stop at the first
			// group that is not closed.
			this.AllowMultipleOpenGroups = false;
			this.Dock = DockStyle.Fill;
			this.LayoutPreset = Bentley.UI.Controls.WinForms.GroupPanel.GroupLayoutPreset.StrictTopDownFitted;
		}
		#endregion

		#region ITreeGrouper Members

		/// <summary>
		/// Raised from OnGroupPanelDisplayStateChanged and nowhere else, so adding or removing a
		/// tree does not raise it.
		/// </summary>
		public event EventHandler<ActiveTreeChangedEventArgs> ActiveTreeChanged;

		public void AddTree(TreeDefinition tree)
		{
			if (tree == null)
			{
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("tree"));
			}

			tree.Dock = DockStyle.Fill;
			tree.TreeNameChanged += TreeDefinition_TreeNameChanged;
			tree.TreeVisibleChanged += TreeDefinition_TreeVisibleChanged;

			var groupPanel = new Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel();
			groupPanel.Header.Title = tree.TreeName;
			groupPanel.Header.ToolTip = tree.ToolTip;
			// The tooltip is shown only when the tree supplies non-empty text.
			groupPanel.Header.ShowToolTip = !String.IsNullOrEmpty(tree.ToolTip);
			groupPanel.ContentPanel.AutoSize = true;
			groupPanel.ContentPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			// New panels start closed, so adding a tree does not make it the active one.
			groupPanel.DisplayState = Bentley.UI.Controls.WinForms.GroupPanel.GroupDisplayState.Closed;
			// The icon is set only when the tree asks for one and its image is a Bitmap; otherwise
			// the panel has no icon.
			groupPanel.Icon = tree.DisplayTreeIcon ? tree.GetTreeImage() as System.Drawing.Bitmap : null;
			// A hidden tree still gets its panel, kept invisible until
			// TreeDefinition_TreeVisibleChanged shows it.
			groupPanel.Visible = tree.IsTreeVisible;
			
			groupPanel.ContentPanel.Controls.Add (tree);
			this.Controls.Add(groupPanel);

		}

		public void RemoveTree(TreeDefinition tree, bool dispose)
		{
			if (tree == null)
			{
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("tree"));
			}

			// Unsubscribing first stops the handlers from running for a tree that no longer has a
			// panel.
			tree.TreeNameChanged -= TreeDefinition_TreeNameChanged;
			tree.TreeVisibleChanged -= TreeDefinition_TreeVisibleChanged;

			Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel groupPanel = FindTreeGroupPanel(tree);
			if (groupPanel != null)
			{
				Controls.Remove(groupPanel);
				// Disposing the panel also disposes its child controls, so clearing the content
				// area first lets the tree outlive its panel when the caller keeps it.
				if (!dispose)
					groupPanel.ContentPanel.Controls.Clear();
				groupPanel.Dispose();
			}
		}

		/// <summary>
		/// Clear all added trees. This is typically called
		/// when the ECBrowser.ClearAllTrees method is called.
		/// </summary>
		public void ClearAll(bool dispose)
		{
			// Walks from the last panel to the first while RemoveTree takes panels out of
			// Controls.
			for (int ii = GroupPanels.Count - 1; ii >= 0; ii--)
			{
				if (GroupPanels[ii].ContentPanel.Controls.Count > 0)
				{
					var tree = GroupPanels[ii].ContentPanel.Controls[0] as TreeDefinition;
					if (tree != null)
					{
						RemoveTree(tree, dispose);
					}
				}
			}
		}

		#region ActiveTree

		public TreeDefinition ActiveTree
		{
			get
			{
				foreach (var panel in GroupPanels)
				{
					// The group that is not minimized is the active tree
					if (Bentley.UI.Controls.WinForms.GroupPanel.GroupDisplayState.Closed != panel.DisplayState)
					{
						if (panel.ContentPanel.Controls.Count > 0)
						{
							var tree = panel.ContentPanel.Controls[0] as TreeDefinition;
							if (tree != null && tree.IsTreeVisible)
							{
								return tree;
							}
						}
						return null;
					}
				}
				return null;
			}

			set
			{
				// A tree that was never added, or null, matches no panel and leaves the open group
				// as it is.
				Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel groupPanel = FindTreeGroupPanel(value);
				if (groupPanel != null)
				{
					ActivateGroup(groupPanel);
				}
			}
		}

		/// <summary>
		/// Find the group panel for the tree
		/// </summary>
		private Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel FindTreeGroupPanel(TreeDefinition tree)
		{
			foreach (var groupPanel in GroupPanels)
			{
				// Compares by reference against the tree that AddTree placed first in the content
				// area.
				if (groupPanel.ContentPanel.Controls.Count > 0 && tree == groupPanel.ContentPanel.Controls[0])
				{
					return groupPanel;
				}
			}

			return null;
		}

		#endregion
		#endregion

		#region Overrides

		protected override void OnGroupPanelDisplayStateChanged(Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel sender, Bentley.UI.Controls.WinForms.GroupPanel.GroupDisplayStateChangedEventArgs args)
		{
			base.OnGroupPanelDisplayStateChanged(sender, args);

			if (ActiveTreeChanged != null)
			{
				// ActiveTree is read again after the base handling, so listeners get the tree for
				// the new state, or null when every group is closed.
				ActiveTreeChanged.Invoke(this, new ActiveTreeChangedEventArgs(this.ActiveTree));
			}
		}
		#endregion

		#region Event Handlers
		private void TreeDefinition_TreeNameChanged(object sender, EventArgs e)
		{
			TreeDefinition tree = sender as TreeDefinition;
			if (tree == null)
				return;

			Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel groupPanel = FindTreeGroupPanel(tree);
			if (groupPanel != null)
			{
				groupPanel.Header.Title = tree.TreeName;
			}
		}

		private void TreeDefinition_TreeVisibleChanged(object sender, EventArgs e)
		{
			TreeDefinition tree = sender as TreeDefinition;
			if (tree == null)
				return;

			Bentley.UI.Controls.WinForms.GroupPanel.GroupPanel groupPanel = FindTreeGroupPanel(tree);
			if (groupPanel != null)
			{
				groupPanel.Visible = tree.IsTreeVisible;
			}
		}
		#endregion
	}
}
