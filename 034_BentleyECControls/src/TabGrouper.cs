/*
 * Shows each tree on its own tab of a multiline tab control and treats the selected tab's tree as
 * the active one. m_tabs remembers the page of every added tree, hidden or not, while only visible
 * trees' pages sit in the control, so the dictionary and the visible tab strip can differ. Name
 * and visibility handlers keep tab text and membership in step. Selecting a tab, by the user or
 * through the ActiveTree setter, raises ActiveTreeChanged.
 */
namespace Bentley.EC.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	/// <summary>
	/// Tree grouper implementation for use with the TreeView
	/// </summary>
	internal class TabGrouper : TabControl, ITreeGrouper
	{
		#region Construction, Initialization, and Cleanup

		public TabGrouper ()
		{
			Dock = DockStyle.Fill;
			Multiline = true;
			ImageList = new ImageList();
			m_tabs = new Dictionary<TreeDefinition, TabPage>();
		}

		protected override void Dispose (bool disposing)
		{
			base.Dispose(disposing);

			if (disposing)
			{
				// Goes through m_tabs rather than the visible tabs, so pages of hidden trees are
				// disposed too.
				foreach (TabPage tab in m_tabs.Values)
				{
					tab.Dispose();
				}
			}
		}
		#endregion

		#region ITreeGrouper Members
		/// <summary>
		/// Tree Definition changed event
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
			
			TabPage tab = new TabPage();
			tab.Text = tree.TreeName;
			tab.UseVisualStyleBackColor = true;
			tab.Padding = new Padding(0, 0, 2, 1);

			if (tree.DisplayTreeIcon)
			{
				ImageList.Images.Add(tree.GetTreeImage());
				// Points at the image just appended; with two icons already in the list, the new
				// one gets index 2.
				tab.ImageIndex = ImageList.Images.Count - 1;
			}

			// Dictionary.Add throws for a tree that was already added.
			m_tabs.Add(tree, tab);
			tab.Controls.Add(tree);
			if (tree.IsTreeVisible)
			{
				Controls.Add(tab);
			}
		}

		public void RemoveTree(TreeDefinition tree, bool dispose)
		{
			if (tree == null)
			{
				throw Bentley.Exceptions.ThrowingPolicy.Apply(new ArgumentNullException("tree"));
			}

			tree.TreeNameChanged -= TreeDefinition_TreeNameChanged;
			tree.TreeVisibleChanged -= TreeDefinition_TreeVisibleChanged;

			var tab = FindTreeTabControl(tree);
			if (tab != null)
			{
				TabPages.Remove(tab);
				// Clearing the page first keeps the tree alive when the page is disposed and the
				// caller keeps the tree.
				if (!dispose)
					tab.Controls.Clear();
				tab.Dispose();
			}
			m_tabs.Remove(tree);
		}

		/// <summary>
		/// Clear all added trees. This is typically called
		/// when the ECBrowser.ClearAllTrees method is called.
		/// </summary>
		public void ClearAll(bool dispose)
		{
			// Copies the keys because RemoveTree removes from m_tabs, and changing a Dictionary
			// while enumerating it throws.
			var tabs = new List<TreeDefinition>(m_tabs.Keys);
			for (int ii = tabs.Count - 1; ii >= 0; ii--)
			{
				RemoveTree(tabs[ii], dispose);
			}
		}

		#region ActiveTree

		public TreeDefinition ActiveTree
		{
			get 
			{ 
				// Unlike the group panel grouper, this does not check whether the tree is visible.
				if (SelectedTab != null && SelectedTab.Controls.Count > 0)
				{
					return SelectedTab.Controls[0] as TreeDefinition;
				}
				return null;
			}
			set 
			{
				var currentActive = ActiveTree;

				var tab = FindTreeTabControl(value);
				if (tab != null)
				{
					SelectedTab = tab;

					// Compares with the tree read before the switch, so selecting the tab that is
					// already selected raises nothing here.
					if (ActiveTreeChanged != null && ActiveTree != currentActive)
					{
						ActiveTreeChanged.Invoke(this, new ActiveTreeChangedEventArgs(ActiveTree));
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Find the tab control for the tree
		/// </summary>
		private TabPage FindTreeTabControl(TreeDefinition tree)
		{
			TabPage retVal;
			// A null tree makes TryGetValue throw ArgumentNullException, so the ActiveTree setter
			// cannot take null.
			if (m_tabs.TryGetValue(tree, out retVal))
			{
				return retVal; 
			}
			return null;
		}

		#endregion

		#region Overrides
		protected override void OnSelected(TabControlEventArgs e)
		{
			base.OnSelected(e);

			if (ActiveTreeChanged != null)
			{
				ActiveTreeChanged.Invoke(this, new ActiveTreeChangedEventArgs(ActiveTree));
			}
		}
		#endregion

		#region Event Handlers
		private void TreeDefinition_TreeNameChanged (object sender, EventArgs e)
		{
			TreeDefinition tree = sender as TreeDefinition;
			if (tree == null)
				return;

			TabPage tab = FindTreeTabControl(tree);
			if (tab != null)
			{
				tab.Text = tree.TreeName;
			}
		}

		private void TreeDefinition_TreeVisibleChanged (object sender, EventArgs e)
		{
			TreeDefinition tree = sender as TreeDefinition;
			if (tree == null)
				return;

			if (tree.IsTreeVisible)
			{
				// clears out any visible tabs that shouldn't be.
				Controls.Clear();

				foreach(var entry in m_tabs)
				{
					if (entry.Key.IsTreeVisible)
					{
						Controls.Add(entry.Value);
					}
				}
			}
			else
			{
				// Removes only the page from the tab strip; the tree stays in m_tabs so it can be
				// shown again.
				Controls.Remove(m_tabs[tree]);
			}
		}
		#endregion

		#region Fields

		/// <summary>
		/// Maps every added tree to its tab page, filled by AddTree and emptied by RemoveTree.
		/// </summary>
		Dictionary<TreeDefinition, TabPage> m_tabs;
		#endregion
	}
}
