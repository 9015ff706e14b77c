namespace Bentley.EC.Controls
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Special tree grouper implementation which handles single tree scenarios, and provides
	/// a common interface for getting/setting the ActiveTree for parent controls.
	/// </summary>
	internal class SingleTreeGrouper : Panel, ITreeGrouper
	{
		#region Construction
		/// <summary>
		/// A single tree fills the panel, with a small margin at the sides and bottom.
		/// </summary>
		public SingleTreeGrouper ()
		{
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = System.Drawing.Color.Transparent;
			this.Dock = DockStyle.Fill;
			this.Padding = new Padding(3,0,3,3);
		}
		#endregion

		#region ITreeGrouper Members

		public event EventHandler<ActiveTreeChangedEventArgs> ActiveTreeChanged;

		public void AddTree(TreeDefinition tree)
		{
			// There is no null check. A second tree is added as a further control, yet only
			// Controls[0] counts as the tree.
			Controls.Add(tree);
			if (ActiveTreeChanged != null)
			{
				ActiveTreeChanged.Invoke(this, new ActiveTreeChangedEventArgs(this.ActiveTree));
			}
		}

		public void RemoveTree(TreeDefinition tree, bool dispose)
		{
			if (Controls.Contains(tree))
				Controls.Remove(tree);
			// The tree is disposed even when it was not among this panel's controls.
			if (dispose)
				tree.Dispose();
		}

		/// <summary>
		/// Clear all added trees. This is typically called
		/// when the ECBrowser.ClearAllTrees method is called.
		/// </summary>
		public void ClearAll(bool dispose)
		{
			if (Controls.Count > 0)
			{
				var tree = Controls[0] as TreeDefinition;
				if (tree != null)
					RemoveTree(tree, dispose);
			}
		}

		#region ActiveTree

		public TreeDefinition ActiveTree
		{
			get
			{
				if (Controls.Count > 0)
				{
					// A hidden tree gives null, even though it stays in the panel.
					TreeDefinition td = Controls[0] as TreeDefinition;
					if (td != null && td.IsTreeVisible)
					{
						return td;
					}
				}
				return null;
			}

			set
			{
				// SingleTreeGrouper uses only a single tree. Setting the ActiveTree
				// doesn't do anything.
			}
		}

		#endregion
		#endregion
	}
}
