using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Bentley.Exceptions;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// A user control that displays various trees using different layouts
    /// with tree grouping.
    /// </summary>
    /// <remarks>
    ///
    /// To store the trees in the best way, the user control will use three 
    /// different mechanisms for displaying trees. When the 
    /// <see cref="TreeGroupingControl"/> is constructed, the 
    /// <see cref="TreeGroupingType"/> property determines which mechanism 
    /// is used.<br/>
    /// Only when the number of trees in a treeGroupingControl is > 1, trees
    /// get grouped by the <see cref="TreeGroupingType"/>. Otherwise they will
    /// be grouped by the <see cref="SingleTreeGrouper"/>.
    /// 
    /// <list type="table">
    /// <item>
    /// <term><see cref="SingleTreeGrouper"/></term>
    /// <description>
    /// The first implementation displays trees with no grouping: the 
    /// currently active tree is the only one visible, and the other 
    /// registered trees must be switched to the active tree before they 
    /// are visible.
    /// </description>
    /// </item>
    /// <item>
    /// <term><see cref="TabGrouper"/></term>
    /// <description>
    /// The second implementation displays trees with group-by-tab.
    /// </description>
    /// </item>
    /// <item>
    /// <term><see cref="GroupPanelGrouper"/></term>
    /// <description>
    /// The third implementation displays trees with group-by-panel.
    /// </description>
    /// </item>
    /// </list>
    /// 
    /// </remarks>
    internal class TreeGroupingControl : Control 
        {
        /// <summary>
        /// The type chosen when more than one tree is present or when grouping is forced; with
        /// fewer trees SingleTreeGrouper is used whatever this says.
        /// </summary>
        TreeGroupingType m_treeGroupingType;
        bool m_alwaysDoGrouping;
        ITreeGrouper m_grouper;
        /// <summary>
        /// The authoritative list and order of trees; the current grouper is refilled from it every
        /// time it is rebuilt.
        /// </summary>
        List<TreeDefinition> m_trees;

        //-----------------------EVENTS---------------------
        /// <summary>The active tree has changed.</summary>
        public event EventHandler<ActiveTreeChangedEventArgs> ActiveTreeChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGroupingControl"/> class.
        /// </summary>
        /// <param name="treeGroupingType">Determines how multiple trees are grouped.</param>
        public TreeGroupingControl(TreeGroupingType treeGroupingType)
            {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            m_treeGroupingType = treeGroupingType;
            m_alwaysDoGrouping = false;
            m_trees = new List<TreeDefinition>();
            // Builds the first grouper here so that m_grouper is never null after construction.
            ChangeGroupingType();
            }

        /// <summary>Gets or sets the type of the tree grouping.</summary>
        /// <value>The type of the tree grouping.</value>
        public TreeGroupingType TreeGroupingType
            {
            get
                {
                return m_treeGroupingType;
                }
            set
                {
                // Rebuilding disposes the current grouper, so it is skipped when the value is
                // unchanged.
                if (value == m_treeGroupingType)
                    return;

                m_treeGroupingType = value;

                ChangeGroupingType();
                }
            }

        /// <summary>
        /// Indicates whether we should always do a real group no matter how many trees are in the <see cref="TreeGroupingControl"/>.
        /// </summary>
        public bool AlwaysDoTreeGrouping
            {
            get
                {
                return m_alwaysDoGrouping;
                }
            set
                {
                if (value == m_alwaysDoGrouping)
                    return;

                m_alwaysDoGrouping = value;

                ChangeGroupingType();
                }
            }


        /// <summary>
        /// Gets or sets the <see cref="TreeDefinition">tree</see> that is currently shown in the 
        /// <see cref="TreeGroupingControl"/>.
        /// </summary>
        /// <value>The active <see cref="TreeDefinition">tree</see>.</value>
        /// <remarks>
        /// When the <see cref="ActiveTree"/>property is set, it 
        /// also indicates that the <see cref="TreeDefinition">tree</see> is 
        /// "visible." In the <see cref="GroupPanelGrouper"/> and 
        /// <see cref="TabGrouper"/> implementations, trees are displayed whether 
        /// or not they are visible, so this property starts to make little sense.
        /// </remarks>
        public TreeDefinition ActiveTree
            {
            get
                {
                // Delegates to the current grouper; after a rebuild this reflects whatever the new
                // grouper chose, not necessarily the previous active tree.
                return m_grouper.ActiveTree;
                }
            set
                {
                if (value == null)
                    {
                    throw ThrowingPolicy.Apply(new ArgumentNullException("value"));
                    }

                // Hidden trees cannot become active in any grouper.
                if (!value.IsTreeVisible)
                    {
                    throw ThrowingPolicy.Apply(new ProgrammerException("Can not activate hidden TreeDefinition."));
                    }

                m_grouper.ActiveTree = value;
                }
            }

        /// <summary>
        /// Adds a <see cref="TreeDefinition">tree</see> to the 
        /// <see cref="TreeGroupingControl"/>.
        /// </summary>
        /// <param name="tree">The <see cref="TreeDefinition">tree</see> to add.</param>
        public void AddTree(TreeDefinition tree)
            {
            if (tree == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("tree"));
                }

            // Adding a tree that is already present is ignored, so each tree appears only once.
            if (m_trees.Contains(tree))
                return;

            m_trees.Add(tree);

            // When the second tree arrives, the single-tree grouper is replaced with a grouping
            // one; the rebuild re-adds every tree, including this one, so AddTree is not called
            // again.
            if (m_trees.Count > 1 && m_grouper is SingleTreeGrouper)
                {
                ChangeGroupingType();
                }
            else 
                {
                m_grouper.AddTree(tree);
                }
            }

        /// <summary>
        /// Removes a <see cref="TreeDefinition">tree</see> from the 
        /// <see cref="TreeGroupingControl"/>. If fewer than two
        /// <see cref="TreeDefinition">trees</see> remain, then
        /// <see cref="SingleTreeGrouper"/> is chosen unless grouping is always done.
        /// </summary>
        /// <param name="tree">The <see cref="TreeDefinition">tree</see> to remove.</param>
        /// <param name="dispose">if set to <c>true</c> tree is to be disposed after removal.</param>
        public void RemoveTree(TreeDefinition tree, bool dispose)
            {
            if (tree == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("tree"));
                }

            if (!m_trees.Contains(tree))
                return;

            m_trees.Remove(tree);

            // When falling back to fewer than two trees, the rebuild clears the old grouper
            // without disposing trees, so the removed tree is disposed here when asked.
            if (m_trees.Count < 2 && !(m_grouper is SingleTreeGrouper))
                {
                ChangeGroupingType();

                if (dispose)
                    tree.Dispose();
                }
            else 
                {
                m_grouper.RemoveTree(tree, dispose);
                }
            }

        /// <summary>
        /// Move a <see cref="TreeDefinition">tree</see> to a new location in the
        /// list of <see cref="TreeDefinition">trees</see>.
        /// </summary>
        /// <param name="tree">The <see cref="TreeDefinition">tree</see> to move.</param>
        /// <param name="newIndex">The new index of the <see cref="TreeDefinition">tree</see>. This
        /// parameter is ignored if it is invalid.</param>
        /// <remarks>
        /// This will only work with the <see cref="GroupPanelGrouper"/> and <see cref="TabGrouper"/>
        /// implementations because the <see cref="SingleTreeGrouper"/> implementation
        /// does not show all the trees.
        /// </remarks>
        public void ChangeTreeOrder(TreeDefinition tree, int newIndex)
            {
            if (tree == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("tree"));
                }

            // An index outside 0..Count-1 is ignored silently, as documented, rather than raising
            // an error.
            if (!m_trees.Contains(tree) || newIndex < 0 || newIndex >= m_trees.Count)
                return;

            // Remember the active tree so we can restore it after the shuffle
            TreeDefinition eActiveTree = ActiveTree;

            // Layout is suspended on both this control and the grouper so the full
            // remove-and-re-add cycle causes a single layout pass.
            this.SuspendLayout();

            ((Control)m_grouper).SuspendLayout();

            try
                {
                // Move the tree, then remove and re-add all trees so the grouper shows the new order
                m_trees.Remove(tree);
                m_trees.Insert(newIndex, tree);

                foreach (TreeDefinition eachTree in m_trees)
                    {
                    // false: trees are only detached and must not be disposed, because they are
                    // added straight back.
                    m_grouper.RemoveTree(eachTree, false);
                    }

                foreach (TreeDefinition eachTree in m_trees)
                    {
                    m_grouper.AddTree(eachTree);
                    }

                // Restore the active tree
                if (eActiveTree != null)
                    ActiveTree = eActiveTree;
                }
            finally
                {
                ((Control)m_grouper).ResumeLayout(false);

                ((Control)m_grouper).PerformLayout();

                // Resumed in the finally block so that an exception during the reorder cannot
                // leave layout suspended.
                this.ResumeLayout(false);

                this.PerformLayout();
                }
            }

        /// <summary>
        /// Rebuilds the grouper according to the number of trees, <see cref="AlwaysDoTreeGrouping"/>
        /// and <see cref="TreeGroupingType"/>, choosing <see cref="SingleTreeGrouper"/>,
        /// <see cref="GroupPanelGrouper"/> or <see cref="TabGrouper"/>.
        /// </summary>
        private void ChangeGroupingType()
            {
            // Suspended so that removing the old grouper and adding the new one plus all trees
            // lays out only once.
            this.SuspendLayout();

            try
                {
                if (m_grouper != null)
                    {
                    // false keeps the trees alive, because they are re-added to the new grouper.
                    m_grouper.ClearAll(false);
                    }

                if (m_grouper != null)
                    {
                    // Unsubscribed before disposal so a disposed grouper cannot raise events on
                    // this control.
                    m_grouper.ActiveTreeChanged -= new EventHandler<ActiveTreeChangedEventArgs>(TreeGrouper_ActiveTreeChanged);

                    Control toDestroy = (Control)m_grouper;

                    this.Controls.Remove(toDestroy);
                    toDestroy.Dispose();
                    }

                // With one or no trees a single-tree view is used unless AlwaysDoTreeGrouping
                // forces grouping; any type other than GroupPanel gives tabs.
                if (!AlwaysDoTreeGrouping && m_trees.Count <= 1)
                    {
                    m_grouper = new SingleTreeGrouper();
                    }
                else if (TreeGroupingType.GroupPanel == this.TreeGroupingType)
                    {
                    m_grouper = new GroupPanelGrouper();
                    }
                else
                    {
                    m_grouper = new TabGrouper();
                    }

                m_grouper.ActiveTreeChanged += new EventHandler<ActiveTreeChangedEventArgs>(TreeGrouper_ActiveTreeChanged);

                this.Controls.Add((Control)m_grouper);

                // Trees are added in m_trees order, so the display order follows the list.
                foreach (TreeDefinition tree in m_trees)
                    {
                    m_grouper.AddTree(tree);
                    }
                }
            finally
                {
                this.ResumeLayout(false);

                this.PerformLayout();
                }
            }

        void TreeGrouper_ActiveTreeChanged(object sender, ActiveTreeChangedEventArgs args)
            {
            // Changes to a null tree are not passed on, and a new args object is raised with this
            // control as the sender.
            if (ActiveTreeChanged != null && args.ActiveTree != null)
                ActiveTreeChanged(this, new ActiveTreeChangedEventArgs(args.ActiveTree));
            }
        }
    }
