/*
 * Shows a modal dialog where the user picks which properties a query returns. It has a flat tree
 * of properties common to the searched classes and a second tree of relationships leading from
 * those classes, each listing the properties common to the classes at its far end. The constructor
 * fills both trees from the AUIQueryBuilder it is given, leaving out hidden properties and, when
 * there is a connection, relationship classes that the persistence policy does not allow to be
 * selected. After an OK result, callers read CheckedProperties and CheckedRelatedProperties, whose
 * getters rebuild their lists from the trees' check states on each call. Select All, Clear All and
 * tab changes keep the link labels and OK button in step with the trees, and the header link lets
 * the user change the searched classes, which rebuilds the properties tree in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.UI.Attributes;
using Bentley.UI.Controls.WinForms;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Class that allows the user to create indirect select criteria of an ECPropertyPane
    /// </summary>
    [DialogInformation(OpenKeyin = "NEEDSWORK_OPENKEYIN", CloseKeyin = "", EnglishTitle = "EC Query Selected Properties", FeatureTrackingId = "b940dcbb-3aa8-11e4-afd8-6894231a2840", SourceFile = "$Source: ecservices/controls/query/SelectedPropertiesForm.cs $")]
    internal class SelectedPropertiesForm : Form
        {
        /// <summary>
        /// Supplies the searched classes, search type, connection and potential classes;
        /// Header_LinkClicked writes a new class list back into it, so the caller's builder changes
        /// even if this form is later cancelled.
        /// </summary>
        private AUIQueryBuilder m_queryBuilder;
        /// <summary>
        /// Read only in buttonOK_Click and passed on to SelectClassesForm; it is false by default,
        /// so OK then needs at least one checked property or related criterion.
        /// </summary>
        private bool m_allowNoSelectedProperties;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Kept as a field because the constructor reads the relationship icon from it after
        /// InitializeComponent has finished.
        /// </summary>
        private System.ComponentModel.ComponentResourceManager resources;
        private TableLayoutPanel m_tableLayoutPanel;
        private TableLayoutPanel tableLayoutPanel3;
        private LinkLabel m_linkLabelSelectAll;
        private LinkLabel m_linkLabelClearAll;
        private TableLayoutPanel tableLayoutPanel2;
        private Button m_buttonOk;
        private Button m_buttonCancel;
        private TableLayoutPanel tableLayoutPanel1;
        private TreeView m_treeViewProperties;
        private TreeView m_treeViewRelatedProperties;
        private TabControl m_tabControl;
        private TabPage m_tabPageProperties;
        private TabPage m_tabPageRelatedProperties;
        private HeaderPanel m_headerPanel;
        /// <summary>
        /// Shared by both trees: property nodes use numeric indices into the images loaded from the
        /// stream, and relationship nodes use the image added under the key RelationshipIcon.
        /// </summary>
        private ImageList m_imageList;

        /// <summary>
        /// Creates a new instance of an <see cref="SelectedPropertiesForm"/> using the given
        /// <see cref="AUIQueryBuilder"/>.
        /// </summary>
        /// <param name="queryBuilder"></param>
        public SelectedPropertiesForm(AUIQueryBuilder queryBuilder)
            {
            // The builder is dereferenced throughout, including by every later icon choice and
            // header click, so a null is rejected before any control is created.
            if (null == queryBuilder)
                {
                throw new ArgumentNullException("queryBuilder");
                }

            m_queryBuilder = queryBuilder;
            InitializeComponent();

            Cursor.Current = Cursors.WaitCursor;
            if (m_queryBuilder.SearchType == SearchType.Class)
                {
                // When searching one class the header has a zero-length link area, so nothing is
                // clickable and the class selection dialog cannot be opened from here.
                m_headerPanel.Text = LocalizedStrings.SelectedPropertiesForm_Label;
                m_headerPanel.LinkLabel.LinkArea = new LinkArea(0, 0);
                }
            else
                {
                // For other search types the header text is built from a format string and the
                // lower-case items word, and only that word is made the link that opens the class
                // selection dialog.
                m_headerPanel.Text = String.Format(CultureInfo.CurrentCulture, LocalizedStrings.SelectedPropertiesForm_LabelItems_MainString, LocalizedStrings.ItemsString_Lower);
                int index = m_headerPanel.Text.IndexOf(LocalizedStrings.ItemsString_Lower, StringComparison.CurrentCulture);
                // If the localized text does not contain the word, IndexOf gives -1 and the link
                // area from the resources stays as it is; if the word starts at character 20 and
                // is 5 long, the link covers characters 20 through 24.
                if (-1 < index)
                    {
                    m_headerPanel.LinkLabel.LinkArea = new LinkArea(index, LocalizedStrings.ItemsString_Lower.Length);
                    }
                }

            // Top-level properties are those common to every searched class and are added checked,
            // so by default every visible common property is selected.
            AddProperties(ECClassHelper.GetCommonProperties(m_queryBuilder.Classes));
            // filter selectable relationship classes from other relationship classes.
            IList<IECRelationshipClass> selectableRelationshipClasses = GetSelectableRelationshipClasses(m_queryBuilder.GetCommonRelationshipsOfSearchClasses());
            // Relationship nodes are built only from classes that passed the policy filter; their
            // selections leave the form through CheckedRelatedProperties.
            AddRelatedProperties(selectableRelationshipClasses, m_queryBuilder.Classes);
            // Runs with tab 0 selected, so both links are shown and enabled only if at least one
            // property node was added, and OK is disabled if the properties tree is empty.
            EnableSelectButtons();
            // Related nodes name this image by key, set before it exists in the list; appending it
            // after the stream's images leaves the numeric indices used by property nodes
            // unchanged.
            Icon relationshipIcon = (Icon)(resources.GetObject("RelationshipIcon", System.Globalization.CultureInfo.CurrentUICulture));
            m_imageList.Images.Add("RelationshipIcon", relationshipIcon);
            this.Cursor = Cursors.Default;

            DialogInformation.FeatureTrackOpen(this);
            }

        /// <summary>
        /// Gets or sets if the form will allow no properties to be selected or not.
        /// </summary>
        public bool AllowNoSelectedProperties
            {
            get { return m_allowNoSelectedProperties; }
            set { m_allowNoSelectedProperties = value; }
            }

        /// <summary>
        /// Returns if all the properties in the properties ListView
        /// are selected or not
        /// </summary>
        public bool SelectAllProperties
            {
            // Stops at the first unchecked node, and returns true for an empty tree as well, since
            // no node fails the check.
            get
                {
                foreach (TreeNode node in m_treeViewProperties.Nodes)
                    {
                    if (!node.Checked)
                        {
                        return false;
                        }
                    }
                return true;
                }
            // Each node change raises PropertiesTreeView_AfterCheck, so the link states follow the
            // new value.
            set
                {
                SelectAll(m_treeViewProperties.Nodes, value);
                }
            }

        /// <summary>
        /// Gets or sets the selected <see cref="IECProperty"/>s.
        /// </summary>
        public List<IECProperty> CheckedProperties
            {
            // Builds a fresh list on every call from the nodes' check states, in tree order; each
            // Tag holds the IECProperty set by CreateTreeNode.
            get
                {
                List<IECProperty> checkedProperties = new List<IECProperty>();
                foreach (TreeNode node in m_treeViewProperties.Nodes)
                    {
                    if (node.Checked)
                        {
                        checkedProperties.Add(node.Tag as IECProperty);
                        }
                    }
                return checkedProperties;
                }
            // Matching uses the list's Contains, so it relies on IECProperty equality rather than
            // the name comparison used in Header_LinkClicked; nodes absent from the value are
            // unchecked, and a null value throws once any node exists.
            set
                {
                foreach (TreeNode node in m_treeViewProperties.Nodes)
                    {
                    node.Checked = value.Contains(node.Tag as IECProperty);
                    }
                }
            }
#pragma warning disable 1584,1711,1572,1573,1580
        /// <summary>
        /// Gets the selected <see cref=" RelatedInstanceSelectCriteria"/> objects
        /// </summary>
#pragma warning restore 1584,1711,1572,1573,1580
        public List<RelatedInstanceSelectCriteria> CheckedRelatedProperties
            {
            // Only checked relationship nodes produce criteria, one per class at the
            // relationship's far end: a forward node uses the target constraint, a backward node
            // the source. For example, a checked forward relationship whose target lists two
            // classes, with three property nodes checked, yields two criteria sharing one list of
            // those three properties.
            get
                {
                List<RelatedInstanceSelectCriteria> relatedSelectCriteria = new List<RelatedInstanceSelectCriteria>();
                foreach (TreeNode relationshipClassNode in m_treeViewRelatedProperties.Nodes)
                    {
                    if (relationshipClassNode.Tag is RelationshipInfo)
                        {
                        // A checked relationship node with no checked children still yields
                        // criteria, each with an empty property list, and counts as a selection in
                        // buttonOK_Click.
                        if (relationshipClassNode.Checked)
                            {
                            List<IECProperty> relatedProperties = new List<IECProperty>();
                            foreach (TreeNode childNode in relationshipClassNode.Nodes)
                                {
                                if (childNode.Checked)
                                    {
                                    relatedProperties.Add(childNode.Tag as IECProperty);
                                    }
                                }

                            RelationshipInfo relationshipInfo = relationshipClassNode.Tag as RelationshipInfo;
                            IECRelationshipConstraintClass[] constraintClasses;
                            if (relationshipInfo.Direction == RelatedInstanceDirection.Forward)
                                {
                                constraintClasses = relationshipInfo.RelationshipClass.Target.GetClasses();
                                }
                            else
                                {
                                constraintClasses = relationshipInfo.RelationshipClass.Source.GetClasses();
                                }

                            foreach (IECRelationshipConstraintClass constraintClass in constraintClasses)
                                {
                                QueryRelatedClassSpecifier relatedClass = new QueryRelatedClassSpecifier(relationshipInfo.RelationshipClass, relationshipInfo.Direction, constraintClass.Class);
                                relatedSelectCriteria.Add(new RelatedInstanceSelectCriteria(relatedClass, relatedProperties));
                                }
                            }
                        }
                    }
                return relatedSelectCriteria;
                }
            // Every criterion is compared with every relationship node by relationship class
            // reference and direction; nodes with no matching criterion keep their current check
            // state.
            set
                {
                foreach (TreeNode relationshipClassNode in m_treeViewRelatedProperties.Nodes)
                    {
                    RelationshipInfo relationshipInfo = relationshipClassNode.Tag as RelationshipInfo;
                    foreach (RelatedInstanceSelectCriteria criteria in value)
                        {
                        if (criteria.RelatedClassSpecifier.RelationshipClass == relationshipInfo.RelationshipClass && criteria.RelatedClassSpecifier.RelatedDirection == relationshipInfo.Direction)
                            {
                            // Checking the node can raise RelatedPropertiesTreeView_AfterCheck,
                            // which checks all its children; the loop below then resets each
                            // child, so only the criterion's properties stay checked.
                            relationshipClassNode.Checked = true;
                            foreach (TreeNode propertyNode in relationshipClassNode.Nodes)
                                {
                                propertyNode.Checked = false;
                                IECProperty property = propertyNode.Tag as IECProperty;
                                if (criteria.SelectAllProperties)
                                    {
                                    propertyNode.Checked = true;
                                    }
                                else
                                    {
                                    // Properties are matched by name, not by reference. When
                                    // several criteria match the same node, as the getter makes
                                    // one per far-end class, each pass redoes the children and the
                                    // last match decides.
                                    foreach (IECProperty selectedProperty in criteria.SelectedProperties)
                                        {
                                        if (property.Name == selectedProperty.Name)
                                            {
                                            propertyNode.Checked = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

        private void buttonOK_Click(object sender, EventArgs e)
            {
            // Both getters rebuild their lists here; CheckedRelatedProperties counts criteria, so
            // one checked relationship node is enough even with no property checked under it.
            if (false == AllowNoSelectedProperties && 0 == CheckedProperties.Count && 0 == CheckedRelatedProperties.Count)
                {
                String message = LocalizedStrings.SelectedPropertiesForm_NoPropertiesSelected;
                String caption = LocalizedStrings.QueryForm_Title;
                RightToLeftAwareMessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
                }
            else
                {
                // Setting DialogResult ends ShowDialog for the caller; the Cancel button closes
                // the dialog through its own DialogResult without reaching this handler.
                DialogResult = DialogResult.OK;
                Close();
                }
            }

        // event handlers
        private void RelatedPropertiesTreeView_AfterSelect(object sender, TreeViewEventArgs e)
            {
            // Selecting a related node re-runs the enable logic, which on that tab only decides
            // whether OK is enabled.
            EnableSelectButtons();
            }

        private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
            {
            // Switching tabs shows or hides the Select All and Clear All links and re-evaluates OK
            // for the tree now on display.
            EnableSelectButtons();
            }

        private void LinkLabelSelectAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
            {
            // NOTE: Use AfterCheck event instead of AfterChecked event.
            // The latter causes StackOverflow due to resursive calls between linkLabel and TreeView.
            m_treeViewProperties.AfterCheck -= new TreeViewEventHandler(PropertiesTreeView_AfterCheck);

            // On tab 0 every top-level property is checked; on the related tab the selection
            // decides the scope, with a selected property node checking its siblings and a
            // selected relationship node checking its children.
            if (m_tabControl.SelectedIndex == 0)
                {
                SelectAll(m_treeViewProperties.Nodes, true);
                }
            else
                {
                TreeNode selectedNode = m_treeViewRelatedProperties.SelectedNode;
                if (null == selectedNode)
                    {
                    return;
                    }

                // Property nodes carry an IECProperty tag and relationship nodes a
                // RelationshipInfo tag, so the tag tells which level is selected.
                if (selectedNode.Tag is IECProperty)
                    {
                    SelectAll(selectedNode.Parent.Nodes, true);
                    }
                else
                    {
                    SelectAll(selectedNode.Nodes, true);
                    }
                }
            // While the handler was detached, the properties tree's check changes updated no
            // links, so the link states are set directly below.
            m_treeViewProperties.AfterCheck += new TreeViewEventHandler(PropertiesTreeView_AfterCheck);

            // After checking everything nothing is left to select, so only Clear All stays usable.
            m_linkLabelSelectAll.Enabled = false;
            m_linkLabelClearAll.Enabled = true;
            }

        private void LinkLabelClearAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
            {
            // NOTE: Use AfterCheck event instead of AfterChecked event.
            // The latter causes StackOverflow due to resursive calls between linkLabel and TreeView.
            m_treeViewProperties.AfterCheck -= new TreeViewEventHandler(PropertiesTreeView_AfterCheck);

            // Mirrors the Select All handler with false; on the related tab, clearing a
            // relationship node's children leaves the relationship node's own check state as it
            // was.
            if (m_tabControl.SelectedIndex == 0)
                {
                SelectAll(m_treeViewProperties.Nodes, false);
                }
            else
                {
                TreeNode selectedNode = m_treeViewRelatedProperties.SelectedNode;
                if (null == selectedNode)
                    {
                    return;
                    }

                if (selectedNode.Tag is IECProperty)
                    {
                    SelectAll(selectedNode.Parent.Nodes, false);
                    }
                else
                    {
                    SelectAll(selectedNode.Nodes, false);
                    }
                }
            m_treeViewProperties.AfterCheck += new TreeViewEventHandler(PropertiesTreeView_AfterCheck);

            // After clearing everything only Select All stays usable.
            m_linkLabelSelectAll.Enabled = true;
            m_linkLabelClearAll.Enabled = false;
            }

        private void Header_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
            {
            // The class dialog lists every potential class from the builder, each pre-checked when
            // it is already among the searched classes.
            SelectClassesForm form = new SelectClassesForm(m_queryBuilder);
            form.AllowNoSelectedProperties = AllowNoSelectedProperties;
            List<IECClass> potentialClasses = m_queryBuilder.GetPotentialClasses();
            bool isChecked;
            foreach (IECClass ecClass in potentialClasses)
                {
                isChecked = ECClassHelper.Contains(m_queryBuilder.Classes, ecClass);
                form.AddClass(ecClass, isChecked);
                }
            // Cancelling leaves both the builder's classes and the trees unchanged.
            if (DialogResult.Cancel == form.ShowDialog())
                {
                return;
                }

            m_queryBuilder.Classes = form.CheckedClasses;
            // After the builder takes the new classes, the properties tree is reconciled by name:
            // nodes still common keep their check state, the rest are removed, and only the
            // leftover common properties become new nodes.
            IList<IECProperty> commonProperties = ECClassHelper.GetCommonProperties(m_queryBuilder.Classes);

            // remove non-common properties that are currently in this form
            for (int i = 0; i < m_treeViewProperties.Nodes.Count; ++i)
                {
                // Each match is removed from commonProperties so that afterwards the list holds
                // only properties with no node yet. Removing a node steps i back so the node
                // moving into slot i is not skipped; with nodes A, B, C and B no longer common, B
                // is removed at i = 1, i drops to 0, the loop raises it to 1 and C is checked
                // next.
                IECProperty parsedProperty = m_treeViewProperties.Nodes[i].Tag as IECProperty;
                int index = GetIndex(parsedProperty, commonProperties);
                if (-1 == index)
                    {
                    m_treeViewProperties.Nodes.RemoveAt(i);
                    --i;
                    }
                else
                    {
                    commonProperties.RemoveAt(index);
                    }
                }

            // add new common properties
            foreach (IECProperty commonProperty in commonProperties)
                {
                // NOTE: # Don't display hidden properties.
                if (!ECPropertyPane.IsHidden(commonProperty))
                    {
                    // New properties are added unchecked, unlike the checked nodes the constructor
                    // adds; this handler does not rebuild the related tree for the new classes.
                    TreeNode node = CreateTreeNode(commonProperty, false);
                    m_treeViewProperties.Nodes.Add(node);
                    }
                }
            }

        private void RelatedPropertiesTreeView_AfterCheck(object sender, TreeViewEventArgs e)
            {
            // NOTE: # When checking a relationship class, all of its properties should be checked.
            foreach (TreeNode node in e.Node.Nodes)
                {
                // Each child takes the parent's state; the children are property nodes with no
                // children of their own, so any nested raise of this handler goes no further.
                node.Checked = e.Node.Checked;
                }
            }

        private void PropertiesTreeView_AfterCheck(object sender, TreeViewEventArgs e)
            {
            // The whole checked list is rebuilt on every check change and compared with the node
            // count.
            List<IECProperty> checkedProperties = CheckedProperties;
            // Special condition: Regardless of the check state of relationship classes or their properties,
            // If all properties are checked, simply enable the 'Clear All' Link & disable the 'Select All' Link.
            if (m_treeViewProperties.Nodes.Count == checkedProperties.Count)
                {
                m_linkLabelSelectAll.Enabled = false;
                m_linkLabelClearAll.Enabled = true;
                }
            else
                {
                // With five property nodes, five checked disables Select All, none checked
                // disables Clear All, and three checked enables both.
                if (0 == checkedProperties.Count)
                    {
                    m_linkLabelSelectAll.Enabled = true;
                    m_linkLabelClearAll.Enabled = false;
                    }
                else
                    {
                    m_linkLabelSelectAll.Enabled = true;
                    m_linkLabelClearAll.Enabled = true;
                    }
                }
            }

        /// <summary>
        /// Returns the index where the given <see cref="IECProperty"/> is in the given
        /// collection of <see cref="IECProperty"/>s. This method returns -1 if the given
        /// property is not in the collection.
        /// </summary>
        /// <param name="property"></param>
        /// <param name="properties"></param>
        /// <returns></returns>
        private int GetIndex(IECProperty property, IList<IECProperty> properties)
            {
            // Compares names with the string == operator, which is ordinal and case-sensitive, and
            // returns the first match, so a property is identified by its name only.
            for (int i = 0; i < properties.Count; ++i)
                {
                if (properties[i].Name == property.Name)
                    {
                    return i;
                    }
                }
            return -1;
            }

        /// <summary>
        /// Adds the given collection of <see cref="IECProperty"/>s to the
        /// properties ListView
        /// </summary>
        /// <param name="properties"></param>
        private void AddProperties(IList<IECProperty> properties)
            {
            // Properties appear in the order given; hidden ones get no node at all, so they can
            // never appear in CheckedProperties.
            foreach (IECProperty property in properties)
                {
                // NOTE: # Don't display hidden properties.
                if (!ECPropertyPane.IsHidden(property))
                    {
                    TreeNode node = CreateTreeNode(property, true);
                    m_treeViewProperties.Nodes.Add(node);
                    }
                }
            }

        /// <summary>
        /// Adds the given collection of related properties to the has control
        /// </summary>
        /// <param name="relationshipClasses"></param>
        /// <param name="classes"></param>
        private void AddRelatedProperties(IList<IECRelationshipClass> relationshipClasses, IEnumerable<IECClass> classes)
            {
            // A relationship is offered forward when a searched class fits its source end and
            // backward when one fits its target end, so a relationship with searched classes on
            // both ends gets one node per direction; Contains stops duplicates when several
            // searched classes fit the same end.
            foreach (IECRelationshipClass relationship in relationshipClasses)
                {
                foreach (IECClass ecClass in classes)
                    {
                    if (relationship.Source.SupportsClass(ecClass))
                        {
                        AddRelationship(relationship, RelatedInstanceDirection.Forward);
                        }

                    if (relationship.Target.SupportsClass(ecClass))
                        {
                        AddRelationship(relationship, RelatedInstanceDirection.Backward);
                        }
                    }
                }
            }

        /// <summary>
        /// Returns if the given relationship class with the given direction
        /// is in the controll or not
        /// </summary>
        /// <param name="relationshipClass"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        private bool Contains(IECRelationshipClass relationshipClass, RelatedInstanceDirection direction)
            {
            // The == comparison on these interface types is reference identity, so two distinct
            // objects for the same relationship class count as different.
            foreach (TreeNode node in m_treeViewRelatedProperties.Nodes)
                {
                RelationshipInfo info = node.Tag as RelationshipInfo;
                if (info.RelationshipClass == relationshipClass && info.Direction == direction)
                    {
                    return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// Adds the given relationship class with the given direction to the
        /// has control
        /// </summary>
        /// <param name="relationshipClass"></param>
        /// <param name="direction"></param>
        private void AddRelationship(IECRelationshipClass relationshipClass, RelatedInstanceDirection direction)
            {
            // Each relationship and direction pair gets at most one root node.
            if (Contains(relationshipClass, direction))
                {
                return;
                }

            IECRelationshipConstraint constraint;
            // The far end supplies the properties: forward looks at the target and backward at the
            // source, the same choice CheckedRelatedProperties and
            // RelationshipInfo.GetConstraintClasses make.
            if (direction == RelatedInstanceDirection.Forward)
                {
                constraint = relationshipClass.Target;
                }
            else
                {
                constraint = relationshipClass.Source;
                }
            string roleLabel = ECRelationshipClass.GetRoleLabel(relationshipClass, direction);
            IECRelationshipConstraintClass[] constraintClasses = constraint.GetClasses();

            List<IECClass> classes = new List<IECClass>();
            foreach (IECRelationshipConstraintClass constraintClass in constraintClasses)
                {
                classes.Add(constraintClass.Class);
                }

            // The node shows the role label for this direction, with the relationship's display
            // label as tooltip; the tree is sorted, so nodes appear alphabetically by text rather
            // than in insertion order.
            TreeNode relationshipClassNode = new TreeNode(roleLabel);
            relationshipClassNode.Tag = new RelationshipInfo(relationshipClass, direction);
            relationshipClassNode.ImageKey = relationshipClassNode.SelectedImageKey = "RelationshipIcon";
            relationshipClassNode.ToolTipText = relationshipClass.DisplayLabel;
            m_treeViewRelatedProperties.Nodes.Add(relationshipClassNode);

            // Only properties common to every far-end class are listed, each starting checked, so
            // checking the relationship node alone already selects all of them.
            IList<IECProperty> commonProperties = ECClassHelper.GetCommonProperties(classes);
            // Add relatedProperties to relationshipClassNode
            foreach (IECProperty commonProperty in commonProperties)
                {
                // NOTE: # Don't display hidden properties.
                if (!ECPropertyPane.IsHidden(commonProperty))
                    {
                    TreeNode relatedPropertyNode = new TreeNode(commonProperty.DisplayLabel);
                    relatedPropertyNode.Checked = true;
                    relatedPropertyNode.Tag = commonProperty;

                    // Add the icons for each member. A primitive DateTime type gets image index 2,
                    // a primitive string type 0, an array property 3, an instance of a class 4,
                    // anything else 1. Add 5 to the index if there is more than one class.
                    int iconIndex = 1;
                    if (commonProperty.Type is IECPrimitiveType)
                        {
                        if (((IECPrimitiveType)commonProperty.Type).NativeCLRType == typeof(DateTime))
                            {
                            iconIndex = 2;
                            }
                        else if (((IECPrimitiveType)commonProperty.Type).NativeCLRType == typeof(String))
                            {
                            iconIndex = 0;
                            }
                        }
                    else if (commonProperty.Type is IECArrayType)
                        {
                        iconIndex = 3;
                        }
                    else if (commonProperty.Type is IECClass)
                        {
                        iconIndex = 4;
                        }

                    // A DateTime property common to two far-end classes gets 2 + 5 = 7, and with a
                    // single class it keeps 2; an integer property stays at 1, or 6 with several
                    // classes.
                    if (1 < classes.Count)
                        {
                        iconIndex += 5;
                        }

                    relatedPropertyNode.ImageIndex = relatedPropertyNode.SelectedImageIndex = iconIndex;
                    relationshipClassNode.Nodes.Add(relatedPropertyNode);
                    }
                }
            }

        /// <summary>
        /// Creates a <see cref="TreeNode"/> for the given <see cref="IECProperty"/>
        /// and checks the node if the given flag is true
        /// </summary>
        /// <param name="property"></param>
        /// <param name="bChecked"></param>
        /// <returns></returns>
        private TreeNode CreateTreeNode(IECProperty property, bool bChecked)
            {
            // Top-level nodes carry their IECProperty in Tag, which CheckedProperties, its setter
            // and Header_LinkClicked read back.
            TreeNode node = new TreeNode(property.DisplayLabel);
            node.Tag = property;
            node.Checked = bChecked;

            // setting icon index here.
            // 0 - string type image
            // 1 - other type image
            // 2 - DateTime type image
            // 3 - Array property image
            // 4 - Instance of a class image
            int iconIndex = 1;
            if (property.Type is IECPrimitiveType)
                {
                if (((IECPrimitiveType)property.Type).NativeCLRType == typeof(DateTime))
                    {
                    iconIndex = 2;
                    }
                else if (((IECPrimitiveType)property.Type).NativeCLRType == typeof(String))
                    {
                    iconIndex = 0;
                    }
                }
            else if (property.Type is IECArrayType)
                {
                iconIndex = 3;
                }
            else if (property.Type is IECClass)
                {
                iconIndex = 4;
                }

            // The images for properties-first searches sit five slots after the others. For example, an array
            // property gets 3, or 8 in a properties-first search.
            if (SearchType.PropertyFirst == m_queryBuilder.SearchType)
                {
                iconIndex += 5;
                }

            node.ImageIndex = node.SelectedImageIndex = iconIndex;

            return node;
            }

        /// <summary>
        /// Enables the 'Select All' & 'Clear All' link labels based on the current
        /// tab selected
        /// </summary>
        private void EnableSelectButtons()
            {
            // On the properties tab both links are enabled whenever any node exists, whatever the
            // check states; later checks refine this through PropertiesTreeView_AfterCheck.
            if (m_tabControl.SelectedIndex == 0)
                {
                m_linkLabelSelectAll.Visible = true;
                m_linkLabelClearAll.Visible = true;
                m_linkLabelSelectAll.Enabled = !(0 == m_treeViewProperties.Nodes.Count);
                m_linkLabelClearAll.Enabled = !(0 == m_treeViewProperties.Nodes.Count);
                m_buttonOk.Enabled = !(0 == m_treeViewProperties.Nodes.Count);
                }
            else
                {
                // The related tab hides both links and enables OK only when at least one
                // relationship node exists.
                m_linkLabelSelectAll.Visible = false;
                m_linkLabelClearAll.Visible = false;
                m_buttonOk.Enabled = !(0 == m_treeViewRelatedProperties.Nodes.Count);
                }
            }

        /// <summary>
        /// Sets the check state of all the <see cref="TreeView"/> nodes in the
        /// given collection based on the given flag
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="selectAll"></param>
        private void SelectAll(TreeNodeCollection collection, bool selectAll)
            {
            // Each assignment raises the tree's AfterCheck handler if one is attached; the link
            // handlers detach the properties handler around these calls and set the link states
            // themselves.
            foreach (TreeNode node in collection)
                {
                node.Checked = selectAll;
                }
            }

        /// <summary>
        /// Returns the selectable <see cref="IECRelationshipClass"/>s
        /// among the given collection of relationship classes
        /// </summary>
        /// <param name="relationshipClasses"></param>
        /// <returns></returns>
        private IList<IECRelationshipClass> GetSelectableRelationshipClasses(IList<IECRelationshipClass> relationshipClasses)
            {
            IList<IECRelationshipClass> selectedClasses = new List<IECRelationshipClass>();
            foreach (IECRelationshipClass eachClass in relationshipClasses)
                {
                // Connectionless builders skip the policy check and keep every relationship class.
                if (m_queryBuilder.Connectionless)
                    {
                    selectedClasses.Add(eachClass);
                    continue;
                    }

                // With a connection, the persistence service is queried once per relationship
                // class for the two selectability assertions, and the class is kept if either is
                // supported.
                string[] assertions = new String[2] { Persistence.PersistenceServicePolicy.PolicyAssertionNames.Selectable, Persistence.PersistenceServicePolicy.PolicyAssertionNames.SelectablePolymorphically };
                Persistence.PersistenceServicePolicy policy = Persistence.PersistenceServiceFactory.GetService().GetClassPolicy(this.m_queryBuilder.Connection, eachClass, null, assertions);
                if (policy.Selectable.Supported || policy.SelectablePolymorphically.Supported)
                    {
                    selectedClasses.Add(eachClass);
                    }
                }
            return selectedClasses;
            }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
            {
            // The container owns the image list, which was created with it in InitializeComponent.
            if (disposing && (components != null))
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        /// <summary>
        /// Lays out the controls and wires every event handler; resources applies the localized
        /// sizes and text, while the image list stream comes from the separate Resource manager.
        /// SuspendLayout calls defer layout until the matching ResumeLayout calls at the end.
        /// </summary>
        private void InitializeComponent()
            {
            this.components = new System.ComponentModel.Container();
            this.resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectedPropertiesForm));
            this.m_tableLayoutPanel = new TableLayoutPanel();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.m_linkLabelSelectAll = new LinkLabel();
            this.m_linkLabelClearAll = new LinkLabel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.m_buttonOk = new Button();
            this.m_buttonCancel = new Button();
            this.m_treeViewProperties = new TreeView();
            this.m_imageList = new ImageList(this.components);
            this.m_treeViewRelatedProperties = new TreeView();
            this.m_tabControl = new TabControl();
            this.m_tabPageProperties = new TabPage();
            this.m_tabPageRelatedProperties = new TabPage();
            this.m_headerPanel = new HeaderPanel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.m_tableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.m_tabControl.SuspendLayout();
            this.m_tabPageProperties.SuspendLayout();
            this.m_tabPageRelatedProperties.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // m_tableLayoutPanel
            //
            resources.ApplyResources(this.m_tableLayoutPanel, "m_tableLayoutPanel");
            this.m_tableLayoutPanel.Controls.Add(this.tableLayoutPanel3, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.tableLayoutPanel2, 1, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            //
            // tableLayoutPanel3
            //
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.m_linkLabelSelectAll, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.m_linkLabelClearAll, 1, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            //
            // m_linkLabelSelectAll
            //
            resources.ApplyResources(this.m_linkLabelSelectAll, "m_linkLabelSelectAll");
            this.m_linkLabelSelectAll.LinkBehavior = LinkBehavior.HoverUnderline;
            this.m_linkLabelSelectAll.Name = "m_linkLabelSelectAll";
            this.m_linkLabelSelectAll.TabStop = true;
            this.m_linkLabelSelectAll.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLabelSelectAll_LinkClicked);
            //
            // m_linkLabelClearAll
            //
            resources.ApplyResources(this.m_linkLabelClearAll, "m_linkLabelClearAll");
            this.m_linkLabelClearAll.LinkBehavior = LinkBehavior.HoverUnderline;
            this.m_linkLabelClearAll.Name = "m_linkLabelClearAll";
            this.m_linkLabelClearAll.TabStop = true;
            this.m_linkLabelClearAll.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkLabelClearAll_LinkClicked);
            //
            // tableLayoutPanel2
            //
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.m_buttonOk, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.m_buttonCancel, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            //
            // m_buttonOk
            //
            resources.ApplyResources(this.m_buttonOk, "m_buttonOk");
            this.m_buttonOk.Name = "m_buttonOk";
            this.m_buttonOk.UseVisualStyleBackColor = true;
            this.m_buttonOk.Click += new EventHandler(this.buttonOK_Click);
            //
            // m_buttonCancel
            //
            this.m_buttonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.m_buttonCancel, "m_buttonCancel");
            this.m_buttonCancel.Name = "m_buttonCancel";
            this.m_buttonCancel.UseVisualStyleBackColor = true;
            //
            // m_treeViewProperties
            //
            this.m_treeViewProperties.CheckBoxes = true;
            resources.ApplyResources(this.m_treeViewProperties, "m_treeViewProperties");
            this.m_treeViewProperties.ImageList = this.m_imageList;
            this.m_treeViewProperties.Name = "m_treeViewProperties";
            this.m_treeViewProperties.ShowLines = false;
            this.m_treeViewProperties.ShowRootLines = false;
            this.m_treeViewProperties.AfterCheck += new TreeViewEventHandler(this.PropertiesTreeView_AfterCheck);
            //
            // m_imageList
            //
            this.m_imageList.ColorDepth = ColorDepth.Depth8Bit;
            this.m_imageList.ImageStream = (ImageListStreamer)Resource.ResourceManager.GetObject("imageList.ImageStream");
            this.m_imageList.TransparentColor = Color.Transparent;
            //
            // m_treeViewRelatedProperties
            //
            this.m_treeViewRelatedProperties.CheckBoxes = true;
            resources.ApplyResources(this.m_treeViewRelatedProperties, "m_treeViewRelatedProperties");
            this.m_treeViewRelatedProperties.HideSelection = false;
            this.m_treeViewRelatedProperties.ImageList = this.m_imageList;
            this.m_treeViewRelatedProperties.Name = "m_treeViewRelatedProperties";
            this.m_treeViewRelatedProperties.ShowNodeToolTips = true;
            this.m_treeViewRelatedProperties.Sorted = true;
            this.m_treeViewRelatedProperties.AfterCheck += new TreeViewEventHandler(this.RelatedPropertiesTreeView_AfterCheck);
            this.m_treeViewRelatedProperties.AfterSelect += new TreeViewEventHandler(this.RelatedPropertiesTreeView_AfterSelect);
            //
            // m_tabControl
            //
            this.m_tabControl.Controls.Add(this.m_tabPageProperties);
            this.m_tabControl.Controls.Add(this.m_tabPageRelatedProperties);
            resources.ApplyResources(this.m_tabControl, "m_tabControl");
            this.m_tabControl.Name = "m_tabControl";
            this.m_tabControl.SelectedIndex = 0;
            this.m_tabControl.SelectedIndexChanged += new EventHandler(this.TabControl_SelectedIndexChanged);
            //
            // m_tabPageProperties
            //
            this.m_tabPageProperties.Controls.Add(this.m_treeViewProperties);
            resources.ApplyResources(this.m_tabPageProperties, "m_tabPageProperties");
            this.m_tabPageProperties.Name = "m_tabPageProperties";
            this.m_tabPageProperties.UseVisualStyleBackColor = true;
            //
            // m_tabPageRelatedProperties
            //
            this.m_tabPageRelatedProperties.Controls.Add(this.m_treeViewRelatedProperties);
            resources.ApplyResources(this.m_tabPageRelatedProperties, "m_tabPageRelatedProperties");
            this.m_tabPageRelatedProperties.Name = "m_tabPageRelatedProperties";
            this.m_tabPageRelatedProperties.UseVisualStyleBackColor = true;
            //
            // m_headerPanel
            //
            this.m_headerPanel.BackColor = SystemColors.Control;
            resources.ApplyResources(this.m_headerPanel, "m_headerPanel");
            this.m_headerPanel.Image = (Image)resources.GetObject("m_headerPanel.Image");
            this.m_headerPanel.LinkLabel.Anchor = (AnchorStyles)resources.GetObject("m_headerPanel.LinkLabel.Anchor");
            this.m_headerPanel.LinkLabel.BackColor = Color.Transparent;
            this.m_headerPanel.LinkLabel.LinkArea = (LinkArea)resources.GetObject("m_headerPanel.LinkLabel.LinkArea");
            this.m_headerPanel.LinkLabel.Location = (Point)resources.GetObject("m_headerPanel.LinkLabel.Location");
            this.m_headerPanel.LinkLabel.MinimumSize = new Size(0, 31);
            this.m_headerPanel.LinkLabel.Name = "m_label";
            this.m_headerPanel.LinkLabel.Padding = (Padding)resources.GetObject("m_headerPanel.LinkLabel.Padding");
            this.m_headerPanel.LinkLabel.Size = (Size)resources.GetObject("m_headerPanel.LinkLabel.Size");
            this.m_headerPanel.LinkLabel.TabIndex = (int)resources.GetObject("m_headerPanel.LinkLabel.TabIndex");
            this.m_headerPanel.LinkLabel.Text = resources.GetString("m_headerPanel.LinkLabel.Text");
            this.m_headerPanel.LinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.Header_LinkClicked);
            this.m_headerPanel.Name = "m_headerPanel";
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.m_tabControl, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_tableLayoutPanel, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // SelectedPropertiesForm
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.m_headerPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectedPropertiesForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.m_tabControl.ResumeLayout(false);
            this.m_tabPageProperties.ResumeLayout(false);
            this.m_tabPageRelatedProperties.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            }

        /// <summary>
        /// Store the relationship info
        /// </summary>
        private class RelationshipInfo
            {
            /// <summary>
            /// Root nodes of the related tree carry one of these in Tag, pairing a relationship
            /// class with the direction in which the searched classes reach it.
            /// </summary>
            private IECRelationshipClass m_relationship;
            private RelatedInstanceDirection m_direction;

            /// <summary>
            /// Creates a new instance of <see cref="RelationshipInfo"/>
            /// </summary>
            /// <param name="ecRelationship"></param>
            /// <param name="direction"></param>
            public RelationshipInfo(IECRelationshipClass ecRelationship, RelatedInstanceDirection direction)
                {
                m_relationship = ecRelationship;
                m_direction = direction;
                }

            /// <summary>
            /// Gets the <see cref=" IECRelationshipClass"/>
            /// </summary>
            public IECRelationshipClass RelationshipClass
                {
                get { return m_relationship; }
                }

            /// <summary>
            /// Gets the <see cref="RelatedInstanceDirection"/>
            /// </summary>
            public RelatedInstanceDirection Direction
                {
                get { return m_direction; }
                }

            /// <summary>
            /// Gets the constraint classes found in the <see cref="IECRelationshipClass"/>
            /// based on the direction this object was constructed with.
            /// </summary>
            /// <returns></returns>
            public List<IECClass> GetConstraintClasses()
                {
                // Same far-end rule as AddRelationship: forward uses the target constraint's
                // classes, backward the source's.
                IECRelationshipConstraintClass[] constraintClasses;
                if (Direction == RelatedInstanceDirection.Forward)
                    {
                    constraintClasses = RelationshipClass.Target.GetClasses();
                    }
                else
                    {
                    constraintClasses = RelationshipClass.Source.GetClasses();
                    }

                List<IECClass> classes = new List<IECClass>();
                foreach (IECRelationshipConstraintClass constraintClass in constraintClasses)
                    {
                    classes.Add(constraintClass.Class);
                    }

                return classes;
                }

            /// <summary>
            /// Returns the string representation of this <see cref="RelationshipInfo"/>
            /// </summary>
            /// <returns></returns>
            public override string ToString()
                {
                // Returns the near end's role label, the source for forward and the target for
                // backward; node text comes instead from ECRelationshipClass.GetRoleLabel.
                if (Direction == RelatedInstanceDirection.Forward)
                    {
                    return RelationshipClass.Source.RoleLabel;
                    }
                return RelationshipClass.Target.RoleLabel;
                }
            }
        }
    }
