namespace Bentley.EC.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Bentley.EC.AbstractUI;
    using Bentley.EC.Controls;
    using Bentley.EC.Persistence.Query;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.Standards;
    using Bentley.Exceptions;
    using Bentley.UI.Controls.WinForms;

    /// <summary>
    /// Renders the criterion allowing filtering by relationship.
    /// </summary>
    internal class CustomRelationshipPanel : UserControl, ICustomCriterionRenderer
        {
        /// <summary>
        /// This one string serves as the renderer name, the criterion name and the criterion's
        /// Name, so the three always match and must change together.
        /// </summary>
        internal const string CRITERIONNAME = "Bentley.EC.Controls.RelationshipCustomCriterion";
        /// <summary>
        /// One delegate instance is kept so that the -= calls remove exactly the handler that +=
        /// added.
        /// </summary>
        private readonly EventHandler<CancelEventArgs> m_polymorphicChangingHandler;
        private System.ComponentModel.IContainer components;
        private ComboBox m_comboBox;
        private RelationshipCustomCriterion m_customCriterion;
        private RelatedCriterion m_relatedCriterion;
        private QueryControl m_queryControl;
        private Button m_buttonWhere;
        private Panel m_panel;
        /// <summary>
        /// The RelationshipInfo object is a wrapper object required as a 
        /// result of ECRelationships no longer having a concept of direction.
        /// </summary>
        private class RelationshipInfo
            {
            /// <summary>
            /// Combo entries are compared by reference to this class and by direction, so one
            /// relationship can appear once per direction.
            /// </summary>
            private IECRelationshipClass m_relationship;
            private RelatedInstanceDirection m_direction;

            /// <summary>
            /// Initializes a new instance of the RelationshipInfo class. 
            /// </summary>
            /// <param name="ecRelationship">ECRelationship for this wrapper</param>
            /// <param name="direction">Direction of this wrapper</param>
            public RelationshipInfo(IECRelationshipClass ecRelationship, RelatedInstanceDirection direction)
                {
                m_relationship = ecRelationship;
                m_direction = direction;
                }

            /// <summary>
            /// Gets the relationship in the selected direction.
            /// </summary>
            public IECRelationshipClass RelationshipClass
                {
                [DebuggerStepThrough]
                get { return m_relationship; }
                }

            /// <summary>
            /// Gets the direction if this wrapper is for a specific direction of the relationship.
            /// </summary>
            public RelatedInstanceDirection Direction
                {
                [DebuggerStepThrough]
                get { return m_direction; }
                }

            /// <summary>
            /// Gets classes from relationship constraint class of selected relationship.
            /// </summary>
            public List<IECClass> GetConstraintClasses()
                {
                IECRelationshipConstraintClass[] classes;
                // Forward means the related instances sit at the Target end, so the Target classes
                // are listed; any other direction uses Source.
                if (Direction == RelatedInstanceDirection.Forward)
                    {
                    classes = RelationshipClass.Target.GetClasses();
                    }
                else
                    {
                    classes = RelationshipClass.Source.GetClasses();
                    }

                List<IECClass> resultClasses = new List<IECClass>();
                // An empty constraint gives an empty list; relationship_SelectedIndexChanged
                // throws for that case.
                foreach (IECRelationshipConstraintClass constraintClass in classes)
                    {
                    resultClasses.Add(constraintClass.Class);
                    }

                return resultClasses;
                }

            /// <summary>
            /// Override ToString to return the relationship name for the selected direction.
            /// </summary>
            /// <returns>Name of the relationship for the selected direction.</returns>
            public override string ToString()
                {
                // The role label depends on direction, so the same relationship shows different
                // text for each direction in the combo box.
                return ECRelationshipClass.GetRoleLabel(RelationshipClass, Direction);
                }
            }

        /// <summary>
        /// Initializes a new instance of the CustomRelationshipPanel class.
        /// </summary>
        public CustomRelationshipPanel()
            {
            this.InitializeComponent();
            // The handler is built once here and not per OnClassChanged, so repeated detach and
            // attach stays balanced.
            m_polymorphicChangingHandler = new EventHandler<CancelEventArgs>(this.QueryForm_PolymorphicChanging);
            }

        #region ICustomCriterion Members

        /// <summary>
        /// Gets the label for the custom criterion renderer. This will appear in the drop down list box next to choices such as Basic and Advanced.
        /// </summary>
        public string Label
            {
            get { return LocalizedStrings.RelationshipPanelLabel; }
            }

        /// <summary>
        /// Gets the description for the custom criterion renderer. This will appear next to the combo box.
        /// </summary>
        public string Description
            {
            get { return LocalizedStrings.RelationshipPanelDescription; }
            }

        /// <summary>
        /// Gets the image to show for this custom criterion renderer.
        /// </summary>
        public Image Image
            {
            get
                {
                // A new resource manager is created on each get, so every read loads the image
                // again.
                ComponentResourceManager resources = new ComponentResourceManager(typeof(CustomRelationshipPanel));
                return (Image)(resources.GetObject("Relationship.Image1"));
                }
            }

        #endregion ICustomCriterion Members

        #region ICustomCriterionRenderer Members

        /// <summary>
        /// Gets the Name of the custom criterion renderer.
        /// </summary>
        string ICustomCriterionRenderer.Name
            {
            get { return CRITERIONNAME; }
            }

        string ICustomCriterionRenderer.CriterionName
            {
            get { return CRITERIONNAME; }
            }

        /// <summary>
        /// Method called when an existing CustomCriterion needs to be edited.
        /// </summary>
        /// <param name="parent">The QueryControl that is the parent of this doodad.</param>
        /// <param name="customCriterion">The particular custom criterion that is being edited.</param>
        public void OnEditCriterion(QueryControl parent, ICustomCriterion customCriterion)
            {
            if (null == customCriterion)
                {
                throw new ArgumentNullException("customCriterion");
                }

            // Based on custom criterion object...set relationship as selected.
            RelatedCriterion relatedCriterion = customCriterion.WhereCriterion as RelatedCriterion;
            // Throws NullReferenceException if the criterion's WhereCriterion is not a
            // RelatedCriterion; OnClassChanged must have loaded the combo first, or Find returns
            // null.
            RelationshipInfo relationship = Find(relatedCriterion.RelatedClassSpecifier.RelatedDirection, relatedCriterion.RelatedClassSpecifier.RelationshipClass);
            // If the stored relationship is no longer listed, the selection stays as it was and no
            // error is raised.
            if (relationship != null)
                {
                this.SelectedRelationship = relationship;
                }

            // Both fields are set after the selection change above, because setting the selection
            // runs relationship_SelectedIndexChanged, which overwrites m_relatedCriterion.
            m_customCriterion = customCriterion as RelationshipCustomCriterion;
            m_relatedCriterion = customCriterion.WhereCriterion as RelatedCriterion;
            }

        /// <summary>
        /// Method called when the users cancels a custom criterion.
        /// </summary>
        public void OnCancel()
            {
            // Setting -1 raises SelectedIndexChanged, and that handler returns at once for -1
            // without touching state.
            m_comboBox.SelectedIndex = -1;
            if (null != m_queryControl)
                {
                m_queryControl.WhereControl.Modified = false;
                }
            }

        /// <summary>
        /// Method called to determine if this renderer is accessible by the given array of IECClass objects.
        /// </summary>
        /// <param name="classes">An array of IECClass objects to check for polymorphism</param>
        /// <returns>Always true.</returns>
        public bool CanDisplay(IEnumerable<IECClass> classes)
            {
            return true;
            }

        /// <summary>
        /// Method called when the class selection changes in the QueryForm.
        /// </summary>
        /// <param name="parent">The QueryControl that is the parent of this doodad.</param>
        public void OnClassChanged(QueryControl parent)
            {
            // The handler is detached from the old parent first, so switching parents never leaves
            // two subscriptions.
            if (null != m_queryControl)
                {
                m_queryControl.PolymorphicChanging -= m_polymorphicChangingHandler;
                }

            // The button stays disabled until a relationship is picked, because the reload below
            // clears the selection.
            m_buttonWhere.Enabled = false;

            m_queryControl = parent;
            m_queryControl.PolymorphicChanging += m_polymorphicChangingHandler;

            // Load combobox
            LoadComboBox(parent.QueryBuilder.Classes, parent.QueryBuilder.GetRelationshipsOfSearchClasses(RelationshipEndpoint.Target, parent.QueryBuilder.IsPolymorphic));
            }

        /// <summary>
        /// On Adding CustomCriterion
        /// </summary>
        /// <returns>ICustomCriterion</returns>
        public ICustomCriterion OnAddCriterion()
            {
            // A -1 index means nothing is picked; returning null after the warning leaves no
            // criterion added.
            if (-1 == m_comboBox.SelectedIndex)
                {
                string msg = LocalizedStrings.OnAddCriterion_ARelationshipMustBeSelected;
                string title = LocalizedStrings.QueryForm_Title;
                RightToLeftAwareMessageBox.Show(this, msg, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
                }

            // m_relatedCriterion was built when the selection changed, or rebuilt by the Where
            // dialog, so it matches the current pick.
            return this.CreateCriterion(m_relatedCriterion);
            }

        /// <summary>
        /// On Accept.
        /// </summary>
        /// <returns>false if an error occurs</returns>
        public bool OnAccept()
            {
            // Add custom.
            if (null == m_customCriterion)
                {
                // OnEditCriterion must run first, because it is the only place that sets
                // m_customCriterion.
                throw new Exception("Custom Criterion has not been created.");
                }

            if (null != m_queryControl)
                {
                m_queryControl.WhereControl.Modified = false;
                }

            // The setter copies the criterion into a new RelatedCriterion, so later edits to
            // m_relatedCriterion do not reach the stored criterion.
            m_customCriterion.WhereCriterion = m_relatedCriterion;

            // Start fresh next time.
            m_comboBox.SelectedIndex = -1;
            return true;
            }

        #endregion ICustomCriterionRenderer Members

        /// <summary>
        /// Gets or sets the selected relationship in the list.
        /// </summary>
        private RelationshipInfo SelectedRelationship
            {
            get { return m_comboBox.SelectedItem as RelationshipInfo; }
            // Assigning an item not in the list leaves the selection unchanged; Find is used
            // before this to return the listed instance.
            set { m_comboBox.SelectedItem = value; }
            }

        /// <summary>
        /// Search for the relationship.
        /// </summary>
        /// <param name="direction">Direction of the relationship.</param>
        /// <param name="relationshipClass">IECRelationshipClass of the relationship.</param>
        /// <returns>RelationshipInfo if found, otherwise null.</returns>
        private RelationshipInfo Find(RelatedInstanceDirection direction, IECRelationshipClass relationshipClass)
            {
            foreach (RelationshipInfo rel in m_comboBox.Items)
                {
                // The match is by reference identity of the relationship class plus direction, not
                // by name.
                if (ReferenceEquals(rel.RelationshipClass, relationshipClass) && rel.Direction == direction)
                    {
                    return rel;
                    }
                }

            return null;
            }

        /// <summary>
        /// Determine if comboBox contains the give relationship.
        /// </summary>
        /// <param name="direction">Direction of the relationship.</param>
        /// <param name="relationshipClass">IECRelationshipClass of the relationship.</param>
        /// <returns>True if the combobox contains the relationship class for the give direction.</returns>
        private bool Contains(RelatedInstanceDirection direction, IECRelationshipClass relationshipClass)
            {
            // Used to skip duplicates when several search classes map to the same relationship and
            // direction.
            return !(null == Find(direction, relationshipClass));
            }

        /// <summary>
        /// Perform initial load of the comboxbox.
        /// </summary>
        /// <param name="classContraints">The array of classes in the FROM clause used to verify that the relationship is valid.</param>
        /// <param name="relationships">relationship classes to load into the combobox</param>
        private void LoadComboBox(IEnumerable<IECClass> classContraints, IList<IECRelationshipClass> relationships)
            {
            if (null == classContraints)
                {
                throw new ArgumentNullException("classContraints");
                }

            if (null == relationships)
                {
                throw new ArgumentNullException("relationships");
                }

            // The combo is cleared before loading, so each class change rebuilds the list from
            // scratch.
            m_comboBox.Items.Clear();

            foreach (IECRelationshipClass relClass in relationships)
                {
                var searchOptions = EncapsulatedECCustomAttribute<IExtensibleMetadata, SearchOptions>.Get(relClass);
                // Relationships marked Hidden in their search options are never offered.
                if (null != searchOptions && searchOptions.Hidden)
                    {
                    continue;
                    }

                foreach (IECClass classConstraint in classContraints)
                    {
                    // The starting value is only a placeholder; RelationshipSupportsClass always
                    // sets direction.
                    RelatedInstanceDirection direction = RelatedInstanceDirection.Backward;
                    if (RelationshipSupportsClass(relClass, classConstraint, out direction))
                        {
                        // A relationship that fits several search classes in the same direction is
                        // added only once.
                        if (!Contains(direction, relClass))
                            {
                            m_comboBox.Items.Add(new RelationshipInfo(relClass, direction));
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Determine if the relationship supports the classToCheck.  Takes into account Polymorphism.
        /// </summary>
        /// <param name="relationshipClass">The relationship class to check</param>
        /// <param name="classToCheck">The class to verify if in the relationships class list (polymorphic)</param>
        /// <param name="direction">The direction of the relationship in respect to a class.</param>
        /// <returns>True if the relationshipClass supports the classToCheck, otherwise false.</returns>
        private static bool RelationshipSupportsClass(IECRelationshipClass relationshipClass, IECClass classToCheck, out RelatedInstanceDirection direction)
            {
            // Source matches win over Target, so for a self-relationship where both ends match,
            // only Forward is reported.
            direction = RelatedInstanceDirection.Forward;

            if (relationshipClass.Source.SupportsClass(classToCheck))
                {
                return true;
                }
            else if (relationshipClass.Target.SupportsClass(classToCheck))
                {
                direction = RelatedInstanceDirection.Backward;
                return true;
                }

            // The polymorphic checks test whether a constraint class Is classToCheck, which lets a
            // derived constraint class match a base search class.
            if (relationshipClass.Source.IsPolymorphic)
                {
                IECRelationshipConstraintClass[] sourceClasses = relationshipClass.Source.GetClasses();
                foreach (IECRelationshipConstraintClass sourceClass in sourceClasses)
                    {
                    if (sourceClass.Class.Is(classToCheck))
                        {
                        return true;
                        }
                    }
                }

            // The Target polymorphic check runs only after every Source check has failed, so
            // Source keeps priority here too.
            if (relationshipClass.Target.IsPolymorphic)
                {
                IECRelationshipConstraintClass[] targetClasses = relationshipClass.Target.GetClasses();
                foreach (IECRelationshipConstraintClass targetClass in targetClasses)
                    {
                    if (targetClass.Class.Is(classToCheck))
                        {
                        direction = RelatedInstanceDirection.Backward;
                        return true;
                        }
                    }
                }

            return false;
            }

        /// <summary>
        /// Creates a RelationshipCustomCriterion object with the given RelatedCriterion object.
        /// </summary>
        /// <param name="relatedCriterion">RelatedCriterion indicating how the class is related.</param>
        /// <returns>RelationshipCustomCriterion object</returns>
        private RelationshipCustomCriterion CreateCriterion(RelatedCriterion relatedCriterion)
            {
            if (null == relatedCriterion)
                {
                throw new ArgumentNullException("relatedCriterion");
                }

            RelationshipCustomCriterion customCriterion = new RelationshipCustomCriterion();
            // Only the first search class is recorded; this throws if the query builder has no
            // classes.
            customCriterion.Class = m_queryControl.QueryBuilder.GetClasses()[0];
            customCriterion.WhereCriterion = relatedCriterion;

            // The selection is cleared after creation so the next add starts fresh; that fires the
            // handler, which ignores -1.
            m_comboBox.SelectedIndex = -1;
            return customCriterion;
            }

        /// <summary>
        /// Retrieve new IECRelationshipClass objects in currentList not in new List.
        /// </summary>
        /// <param name="currentList">List of IECRelationshipClass objects.</param>
        /// <param name="newList">List of IECRelationshipClass objects</param>
        /// <returns>The IECRelationshipClass objects of currentList that are not in newList.</returns>
        private static List<IECRelationshipClass> GetMissingRelationshipClasses(List<IECRelationshipClass> currentList, List<IECRelationshipClass> newList)
            {
            // Uses List.Contains equality, not ReferenceEquals; a relationship listed under both
            // directions is checked twice and may be added twice.
            List<IECRelationshipClass> relationshipClasses = new List<IECRelationshipClass>();
            foreach (IECRelationshipClass relationshipClass in currentList)
                {
                if (!newList.Contains(relationshipClass))
                    {
                    relationshipClasses.Add(relationshipClass);
                    }
                }

            return relationshipClasses;
            }

        /// <summary>
        /// Checks for items in the Query Summary that use a relationship that is no longer applicable when the user
        /// switches the Polymorphic State.  This will occur when going from true to false, since the non-polymorphic
        /// search may have fewer relationship classes (e.g. a derived class with additional relationship classes).
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void QueryForm_PolymorphicChanging(object sender, CancelEventArgs e)
            {
            // Only acts when the event comes from the attached control and the search is switching
            // away from polymorphic, because only that switch can drop relationships.
            if (null == m_queryControl || !ReferenceEquals(m_queryControl, sender) || !m_queryControl.QueryBuilder.IsPolymorphic)
                {
                return;
                }

            // No need to continue if there are no criteria in the Query control.            
            if (0 == m_queryControl.Query.WhereClause.Count)
                {
                return;
                }

            // Determine existing list of classes that are referenced by classes added to the Query control.
            List<IECRelationshipClass> classes = new List<IECRelationshipClass>(m_queryControl.QueryBuilder.GetRelationshipsOfSearchClasses(RelationshipEndpoint.Target, false));

            List<IECRelationshipClass> checkClasses = new List<IECRelationshipClass>();
            foreach (object item in m_comboBox.Items)
                {
                checkClasses.Add(((RelationshipInfo)item).RelationshipClass);
                }

            // Determine if the query summary contains any classes that are no longer going to handled by the new class selections added
            // to the Where Panel.
            List<IECRelationshipClass> missingRelationshipClasses = GetMissingRelationshipClasses(checkClasses, classes);
            if (0 == missingRelationshipClasses.Count)
                {
                return;
                }

            // Determine the relationship classes that removed.  These lists don't indicate the direction, but then again that shouldn't matter at this point.
            List<int> itemsToRemove = new List<int>();
            // The summary's item count limits the loop, and each index is used as a position in
            // QueryBuilder.ObjectAt, so the two must line up.
            int count = m_queryControl.SummaryControl.HtmlListBox.Items.Count;
            if (count <= 0)
                {
                return;
                }

            for (int i = 0; i < count; i++)
                {
                // Matching is by relationship class only and ignores direction, so both directions
                // of a dropped relationship are removed.
                WhereCriterion whereCriterion = m_queryControl.QueryBuilder.ObjectAt(i) as WhereCriterion;
                RelatedCriterion relatedCriterion = whereCriterion as RelatedCriterion;
                if (null != relatedCriterion)
                    {
                    foreach (IECRelationshipClass rel in missingRelationshipClasses)
                        {
                        if (ReferenceEquals(relatedCriterion.RelatedClassSpecifier.RelationshipClass, rel))
                            {
                            itemsToRemove.Add(i);
                            break;
                            }
                        }
                    }
                }

            if (0 == itemsToRemove.Count)
                {
                return;
                }

            DialogResult dialog = RightToLeftAwareMessageBox.Show(LocalizedStrings.QueryForm_PolymorphicChanging_RelatedWhereCriteria, LocalizedStrings.QueryForm_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (DialogResult.No == dialog)
                {
                // Setting Cancel keeps the polymorphic setting as it was and leaves the criteria
                // alone.
                e.Cancel = true;
                return;
                }
            else if (DialogResult.Yes == dialog)
                {
                // Every affected index is removed in one call.
                m_queryControl.QueryBuilder.Remove(itemsToRemove.ToArray());
                }
            }

        private void relationship_SelectedIndexChanged(object sender, EventArgs e)
            {
            // -1 comes from clearing the combo in code; returning keeps m_relatedCriterion as it
            // was.
            if (-1 == m_comboBox.SelectedIndex)
                {
                return;
                }

            // CustomCriterion EAF2
            if (null == SelectedRelationship)
                {
                throw new Exception("Invalid relationship.");
                }

            // Edit mode is skipped, so loading a criterion for editing does not mark the panel as
            // modified.
            if (null != m_queryControl && !m_queryControl.WhereControl.EditMode)
                {
                m_queryControl.WhereControl.Modified = true;
                }

            // Create the RelatedClassSpecifier immediately.
            // 1. So that user "buttonWhere_Click" can create RelatedWhereCriterion object.
            // 2. So that RelatedClassSpecifier can be returned the moment user clicks the Add button.
            IList<IECClass> classConstraints = SelectedRelationship.GetConstraintClasses();

            // An empty constraint list is treated as unsupported; a plain criterion is never built
            // for it.
            if (0 == classConstraints.Count)
                {
                // The default GetConstraints return all subclasses, so in theory we should never get here. 
                throw ThrowingPolicy.Apply(new EnvironmentalException("SearchForm does not yet support querying with unconstrained relationships, though it may in the future. ECRelationshipClass \"" + SelectedRelationship.RelationshipClass.Name + "\" is unconstrained in the " + SelectedRelationship.Direction + " direction."));
                }

            // The specifier starts with the first constraint class; the Where dialog may replace
            // it with the class the user picks.
            QueryRelatedClassSpecifier relatedClassSpecifier = new QueryRelatedClassSpecifier(SelectedRelationship.RelationshipClass, SelectedRelationship.Direction, classConstraints[0]);

            // The related end counts as polymorphic when the far constraint is polymorphic, which
            // is Target for Forward and Source for Backward.
            if ((RelatedInstanceDirection.Forward == SelectedRelationship.Direction && SelectedRelationship.RelationshipClass.Target.IsPolymorphic) ||
               (RelatedInstanceDirection.Backward == SelectedRelationship.Direction && SelectedRelationship.RelationshipClass.Source.IsPolymorphic))
                {
                relatedClassSpecifier.IsRelatedPolyMorphic = true;
                relatedClassSpecifier.IsRelationshipPolyMorphic = true;
                }

            m_relatedCriterion = new RelatedCriterion(relatedClassSpecifier);

            // Associate panel to select where criteria.
            m_buttonWhere.Enabled = (-1 != m_comboBox.SelectedIndex);
            }

        private void buttonWhere_Click(object sender, EventArgs e)
            {
            // Nothing happens until a relationship is selected and a criterion exists.
            if (null == SelectedRelationship)
                {
                return;
                }

            if (null == m_relatedCriterion)
                {
                return;
                }

            IECClass selectedClass = m_relatedCriterion.RelatedClassSpecifier.RelatedClass;

            ECQuery query = new ECQuery(new SearchClass[] { new SearchClass(selectedClass, m_relatedCriterion.RelatedClassSpecifier.IsRelatedPolyMorphic) });
            query.WhereClause = m_relatedCriterion.RelatedWhereCriteria;
            WhereClauseForm whereForm = null;
            try
                {
                IList<IECClass> classConstraints = SelectedRelationship.GetConstraintClasses();
                // A single AnyClass constraint is replaced by every class that has instances on
                // the connection, since AnyClass by itself gives nothing useful to pick from.
                if (null != classConstraints && 1 == classConstraints.Count && classConstraints[0].Is(StandardClassesHelper.AnyClass))
                    {
                    classConstraints = ClassHelper.GetClassesWithInstances(m_queryControl.QueryBuilder.Connection);
                    }
                else if ((RelatedInstanceDirection.Forward == SelectedRelationship.Direction && SelectedRelationship.RelationshipClass.Target.IsPolymorphic) ||
                    (RelatedInstanceDirection.Backward == SelectedRelationship.Direction && SelectedRelationship.RelationshipClass.Source.IsPolymorphic))
                    {
                    List<IECClass> subclasses = new List<IECClass>();
                    // The loop walks a copy, so adding derived classes to classConstraints does
                    // not change what is being looped over.
                    subclasses.AddRange(classConstraints);
                    ECSchemaAnalyzer analyzer = new ECSchemaAnalyzer(false, m_queryControl.QueryBuilder.Schemas.ToArray());
                    foreach (IECClass relationship in subclasses)
                        {
                        ECSchemaAnalyzer.ECClassDescriptor descriptor = analyzer.GetClassDescriptor(relationship);
                        List<IECClass> newClasses = descriptor.GetDerivedClasses();
                        foreach (IECClass newClass in newClasses)
                            {
                            if (!classConstraints.Contains(newClass))
                                {
                                // Contains prevents duplicates when derived class trees overlap.
                                classConstraints.Add(newClass);
                                }
                            }
                        }
                    }

                whereForm = new WhereClauseForm(m_queryControl.QueryBuilder.Connection, query, classConstraints.ToArray());
                whereForm.ShowSyntaxGuidanceMenuForLikeOperator = m_queryControl.ShowSyntaxGuidanceMenuForLikeOperator;
                // Renderers the parent query control does not have are dropped; i is decremented
                // after RemoveAt so the next item is not skipped.
                for (int i = 0; i < whereForm.Renderers.Count; i++)
                    {
                    int index = m_queryControl.Renderers.IndexOf(whereForm.Renderers[i]);
                    if (-1 == index)
                        {
                        whereForm.Renderers.RemoveAt(i);
                        i--;
                        }
                    }

                // On Cancel m_relatedCriterion keeps its earlier value.
                if (whereForm.ShowDialog() != DialogResult.OK)
                    {
                    return;
                    }

                query = whereForm.Query;

                // CustomCriterion 40A9
                QueryRelatedClassSpecifier relatedClassSpecifier = new QueryRelatedClassSpecifier(SelectedRelationship.RelationshipClass, SelectedRelationship.Direction, query.SearchClasses[0].Class);
                relatedClassSpecifier.IsRelatedPolyMorphic = query.SearchClasses[0].IsPolymorphic;
                relatedClassSpecifier.IsRelationshipPolyMorphic = query.SearchClasses[0].IsPolymorphic;
                if (null == query.WhereClause)
                    {
                    m_relatedCriterion = new RelatedCriterion(relatedClassSpecifier);
                    }
                else
                    {
                    m_relatedCriterion = new RelatedCriterion(relatedClassSpecifier, query.WhereClause);
                    }
                }
            catch (Exception ex)
                {
                // Errors are shown to the user rather than raised, and m_relatedCriterion then
                // keeps its last good value.
                RightToLeftAwareMessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            finally
                {
                if (null != whereForm)
                    {
                    whereForm.Dispose();
                    }
                }
            }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
            {
            // The handler is detached so the query control does not keep this panel alive after
            // disposal.
            if (disposing)
                {
                if (m_queryControl != null)
                    {
                    m_queryControl.PolymorphicChanging -= m_polymorphicChangingHandler;
                    }

                if (components != null)
                    {
                    components.Dispose();
                    }
                }

            base.Dispose(disposing);
            }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
            {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomRelationshipPanel));
            this.m_comboBox = new System.Windows.Forms.ComboBox();
            this.m_buttonWhere = new System.Windows.Forms.Button();
            this.m_panel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_comboBox
            // 
            resources.ApplyResources(this.m_comboBox, "m_comboBox");
            this.m_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBox.FormattingEnabled = true;
            this.m_comboBox.Name = "m_comboBox";
            this.m_comboBox.Sorted = true;
            this.m_comboBox.SelectedIndexChanged += new System.EventHandler(this.relationship_SelectedIndexChanged);
            // 
            // m_buttonWhere
            // 
            resources.ApplyResources(this.m_buttonWhere, "m_buttonWhere");
            this.m_buttonWhere.Name = "m_buttonWhere";
            this.m_buttonWhere.UseVisualStyleBackColor = true;
            this.m_buttonWhere.Click += new System.EventHandler(this.buttonWhere_Click);
            // 
            // m_panel
            //
            this.m_panel.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_panel.Name = "m_panel";
            this.m_panel.AutoSize = true;
            this.m_panel.Size = new Size(66, 20);
            this.m_panel.Padding = new System.Windows.Forms.Padding(5, 0, 0, 2);
            this.m_panel.Controls.Add(this.m_buttonWhere);
            // 
            // CustomRelationshipPanel
            // 
            this.Controls.Add(this.m_comboBox);
            this.Controls.Add(this.m_panel);
            this.Name = "CustomRelationshipPanel";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            }

        #endregion
        }
    }
