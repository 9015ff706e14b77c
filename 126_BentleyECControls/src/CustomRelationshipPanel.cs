using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using Bentley.Collections;
using Bentley.EC;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.EC.AbstractUI;
using Bentley.UI.Controls.WinForms;
using Bentley.Exceptions;
using Bentley.Logging;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Defines the internal user control that is used for the where condition on the related class.
    /// </summary>
    internal class CustomRelationshipPanel : System.Windows.Forms.UserControl, ICustomCriterionRenderer
        {
        internal const string CRITERIONNAME = "Bentley.EC.Controls.RelationshipCustomCriterion";
        private RelationshipCustomCriterion m_customCriterion;
        private RelatedCriterion m_relatedCriterion;
        private QueryForm           m_queryForm;
        private EventHandler<CancelEventArgs> m_polymorphicChangingHandler;

        #region Construction
        public CustomRelationshipPanel()
            {
            InitializeComponent();
            m_polymorphicChangingHandler = new EventHandler<CancelEventArgs>(QueryForm_PolymorphicChanging);
            }
        #endregion
        #region ICustomCriterionRenderer Members

        /// <summary>
        /// Gets a localized display name to show to the user in a drop down list.
        /// </summary>
        /// <value>Returns the string "Relationship". This member is part of ICustomCriterionRenderer interface.</value>
        public string Label
            {
            get { return LocalizedStrings.RelationshipPanelLabel; }
            }

        /// <summary>
        /// Gets the description of the control.
        /// </summary>
        /// <value>Returns the string "Enter queries based on relationships with other classes". This member is part of ICustomCriterionRenderer interface.</value>
        public string Description
            {
            get { return Bentley.EC.Controls.LocalizedStrings.RelationshipPanelDescription; }
            }

        /// <summary>
        /// Gets the imageto be displayed in the drop drown.
        /// </summary>
        /// <value>Returns an image for the drop down list. This member is part of ICustomCriterionRenderer interface.</value>
        public Image Image
            {
            get { System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomRelationshipPanel));
                    return (Image)resources.GetObject("Relationship.Image1"); 
            }
        }

        #region explicit ICustomCriterionRenderer Members
        string ICustomCriterionRenderer.Name
            {
            get { return CRITERIONNAME; }
            }

        string ICustomCriterionRenderer.CriterionName
            {
            get { return CRITERIONNAME; }
            }
        #endregion

        /// <summary>
        /// Enables custome criterion editing and shows the control in edit mode.
        /// </summary>
        /// <param name="parent">Parent QueryForm.</param>
        /// <param name="customCriterion">Represents custom criterion to be edited.</param>
        public void OnEditCriterion(QueryForm parent, ICustomCriterion customCriterion)
            {
            if (customCriterion == null)
                throw new ArgumentNullException("customCriterion");

            //Initialize controls to have the values of the to be edited criterion.
            RelatedCriterion relCriterion = customCriterion.WhereCriterion as RelatedCriterion;
            // relCriterion is not checked for null, so the criterion being edited must wrap a
            // RelatedCriterion; if the relationship is no longer listed, the current selection
            // stays.
            RelationshipInfo relInfo = Find(relCriterion.RelatedClassSpecifier.RelatedDirection, relCriterion.RelatedClassSpecifier.RelationshipClass);
            if (relInfo != null)
                SelectedRelationship = relInfo;

            m_customCriterion = customCriterion as RelationshipCustomCriterion;
            m_relatedCriterion = customCriterion.WhereCriterion as RelatedCriterion;
            }

        /// <summary>
        /// Cancels editing criterion.
        /// </summary>
        public void OnCancel()
            {
            m_comboBox.SelectedIndex = -1;
            if (m_queryForm != null)
                m_queryForm.WhereControl.Modified = false;
            }

        /// <summary>
        /// Returns a bool value that tells if the control can be displayed for the given classes.
        /// </summary>
        /// <param name="classes">IEnumerable of class constraints.</param>
        /// <returns>true</returns>
        public bool CanDisplay(IEnumerable<IECClass> classes)
            {
            return true;
            }


        /// <summary>
        /// Method called when the form gets class changed.
        /// </summary>
        /// <param name="parent">Parent QueryForm.</param>
        public void OnClassChanged(QueryForm parent)
            {
            // The handler is unsubscribed from the old form before subscribing to the new one, so
            // a panel reused across forms never receives duplicate PolymorphicChanging calls.
            if (m_queryForm != null)
                m_queryForm.PolymorphicChanging -= m_polymorphicChangingHandler;

            m_buttonWhere.Enabled = false;

            m_queryForm = parent;
            m_queryForm.PolymorphicChanging += m_polymorphicChangingHandler;
            // Relationships are loaded for the current polymorphic setting, and the combo box is
            // rebuilt from scratch each time.
            this.LoadComboBox(parent.QueryBuilder.Classes, parent.QueryBuilder.GetRelationshipsOfSearchClasses(RelationshipEndpoint.Target, parent.QueryBuilder.IsPolymorphic));
            }

        /// <summary>
        /// Called when the user adds this criterion to the form.
        /// </summary>
        /// <returns>ICustomCriterion instance for the criterion created by the custom control.</returns>
        public ICustomCriterion OnAddCriterion()
            {
            if (m_comboBox.SelectedIndex == -1)
                {
                string message = LocalizedStrings.OnAddCriterion_ARelationshipMustBeSelected;
                string caption = LocalizedStrings.QueryForm_Title;  
                RightToLeftAwareMessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return null;
                }

            // m_relatedCriterion is set by the selection change handler, and CreateCriterion
            // throws if it is still null.
            return CreateCriterion(m_relatedCriterion);
            }

        /// <summary>
        /// Called when the user accepts an edited criterion on the form.
        /// </summary>
        /// <returns></returns>
        public bool OnAccept()
            {
            // OnEditCriterion must run first, because this method replaces the criterion that was
            // being edited.
            if (m_customCriterion == null)
                throw new Exception("Custom Criterion has not been created.");

            // The control is no longer modified.
            if (m_queryForm != null)
                m_queryForm.WhereControl.Modified = false;

            // Set the new criterion.
            m_customCriterion.WhereCriterion = m_relatedCriterion;

            m_comboBox.SelectedIndex = -1;
            return true;
            }

        #endregion
        #region Private Members
        private RelationshipInfo SelectedRelationship
            {
            get { return m_comboBox.SelectedItem as RelationshipInfo; }
            set { m_comboBox.SelectedItem = value; }
            }

        private RelationshipInfo Find(RelatedInstanceDirection direction, IECRelationshipClass relationshipClass)
            {
            foreach (RelationshipInfo info in m_comboBox.Items)
                {
                if (info.RelationshipClass == relationshipClass && info.Direction == direction)
                    return info;
                }

            return null;
            }

        private bool Contains(RelatedInstanceDirection direction, IECRelationshipClass relationshipClass)
            {
            return null != this.Find(direction, relationshipClass);
            }

        private void LoadComboBox(IEnumerable<IECClass> classContraints, IList<IECRelationshipClass> relationships)
            {
            if (classContraints == null)
                throw new ArgumentNullException("classContraints");

            if (relationships == null)
                throw new ArgumentNullException("relationships");

            this.m_comboBox.Items.Clear();

            foreach (IECRelationshipClass relationshipClass in relationships)
                {
                foreach (IECClass ecClass in classContraints)
                    {
                    // RelationshipSupportsClass always assigns this out value, so the initial
                    // Backward setting is never read.
                    RelatedInstanceDirection relationshipClassDirection = RelatedInstanceDirection.Backward;

                    if (!RelationshipSupportsClass(relationshipClass, ecClass, out relationshipClassDirection))
                        continue;

                    // A relationship can match more than one search class, and this check keeps
                    // each relationship and direction pair in the list only once.
                    if (!this.Contains(relationshipClassDirection, relationshipClass))
                        m_comboBox.Items.Add(new RelationshipInfo(relationshipClass, relationshipClassDirection));
                    }
                }
            }

        private static bool RelationshipSupportsClass(IECRelationshipClass relationshipClass, IECClass classToCheck, out RelatedInstanceDirection direction)
            {
            // Forward means the search class is on the source end, and Backward means it is on the
            // target end; the source end is checked first, so a class on both ends is listed as
            // Forward.
            direction = RelatedInstanceDirection.Forward;
            if (relationshipClass.Source.SupportsClass(classToCheck))
                {
                return true;
                }

            if (relationshipClass.Target.SupportsClass(classToCheck))
                {
                direction = RelatedInstanceDirection.Backward;
                return true;
                }

            // For polymorphic ends, a constraint class that Is the search class also counts, so a
            // relationship declared on a derived class is offered for its base class too.
            if (relationshipClass.Source.IsPolymorphic)
                {
                IECRelationshipConstraintClass[] derivedClasses = relationshipClass.Source.GetClasses();
                foreach (IECRelationshipConstraintClass constraintClass in derivedClasses)
                    {
                    if (constraintClass.Class.Is(classToCheck))
                        {
                        return true;
                        }
                    }
                }

            if (relationshipClass.Target.IsPolymorphic)
                {
                IECRelationshipConstraintClass[] derivedClasses = relationshipClass.Target.GetClasses();
                foreach (IECRelationshipConstraintClass constraintClass in derivedClasses)
                    {
                    if (constraintClass.Class.Is(classToCheck))
                        {
                        direction = RelatedInstanceDirection.Backward;
                        return true;
                        }
                    }
                }
            return false;
            }

        private RelationshipCustomCriterion CreateCriterion(RelatedCriterion relatedCriterion)
            {
            if (relatedCriterion == null)
                throw new ArgumentNullException("relatedCriterion");

            RelationshipCustomCriterion criterion = new RelationshipCustomCriterion();
            // The criterion takes the first search class, so GetClasses must return at least one
            // class.
            criterion.Class = m_queryForm.QueryBuilder.GetClasses()[0];
            criterion.WhereCriterion = relatedCriterion;

            // since we added the criterion, reset the combo box for the next addition.
            m_comboBox.SelectedIndex = -1;

            return criterion;
            }

        /// <summary>
        /// Gets a flat list of relationship classes that are not in the second list.
        /// </summary>
        /// <param name="currentList"></param>
        /// <param name="newList"></param>
        /// <returns></returns>
        private static List<IECRelationshipClass> GetMissingRelationshipClasses(List<IECRelationshipClass> currentList, List<IECRelationshipClass> newList)
            {
            List<IECRelationshipClass> missingRelationshipClasses = new List<IECRelationshipClass>();
            foreach (IECRelationshipClass bCriteria in currentList)
                {
                //The classes in newList are what WILL exist in the QueryBuilder if the Polymorphic change goes through.
                if (!newList.Contains(bCriteria))
                    missingRelationshipClasses.Add(bCriteria);
                }
            return missingRelationshipClasses;
            }
        private void QueryForm_PolymorphicChanging(object sender, CancelEventArgs e)
            {
            // Only the form this panel is subscribed to matters, and criteria can be lost only
            // when the search is currently polymorphic and is about to become restricted.
            if (m_queryForm == null || m_queryForm != sender || !m_queryForm.QueryBuilder.IsPolymorphic)
                return;

            if (m_queryForm.Query.WhereClause.Count == 0)
                return;

            // Passing false asks for the relationships that will remain once inherited classes are
            // excluded, before the change is applied.
            List<IECRelationshipClass> relsToBe = new List<IECRelationshipClass>(m_queryForm.QueryBuilder.GetRelationshipsOfSearchClasses(RelationshipEndpoint.Target, false));

            //Get the existing relationships.
            List<IECRelationshipClass> existingRels = new List<IECRelationshipClass>();
            foreach (RelationshipInfo relInfo in m_comboBox.Items)
                {
                existingRels.Add(relInfo.RelationshipClass);
                }
            //Compare the existing relationships with those after the polymorphic change.
            List<IECRelationshipClass> relationshipsLost = GetMissingRelationshipClasses(existingRels, relsToBe);

            //If no relationship lost, proceed with no prompt.
            if (relationshipsLost.Count == 0)
                return;

            List<int> indicesToRemove = new List<int>();
            // The summary list count bounds the loop, so index i in the list is assumed to match
            // QueryBuilder.ObjectAt(i).
            int itemIndex = m_queryForm.SummaryControl.HtmlListBox.Items.Count;
            if (itemIndex <= 0)
                return;

            for (int index = 0; index < itemIndex; index++)
                {
                Bentley.EC.Persistence.Query.WhereCriterion criterion = m_queryForm.QueryBuilder.ObjectAt(index) as WhereCriterion;
                RelatedCriterion relCriterion = criterion as RelatedCriterion;

                if (relCriterion != null)
                    {
                    foreach (IECRelationshipClass relClass in relationshipsLost)
                        {
                        //These criteria will be removed if polymorphic is changed to restricted.
                        if(relCriterion.RelatedClassSpecifier.RelationshipClass == relClass)
                            {
                            indicesToRemove.Add(index);
                            // One match is enough, and the break keeps each index from being
                            // queued more than once.
                            break;
                            }
                        }
                    }
                }

            if (indicesToRemove.Count == 0)
                return;

            // The user is prompted only when at least one existing criterion uses a relationship
            // that will disappear.
            DialogResult button = RightToLeftAwareMessageBox.Show(LocalizedStrings.QueryForm_PolymorphicChanging_RelatedWhereCriteria, LocalizedStrings.QueryForm_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

            if (DialogResult.No == button)
                {
                // Answering No sets Cancel, so the polymorphic change is refused and the criteria
                // stay as they are.
                e.Cancel = true;
                }
            else if (DialogResult.Yes == button)
                {
                //This is not being done a single item at a time before one of the subs fire; however, this will only happen if the user
                //clicks Yes and data will be lost in this case.
                m_queryForm.QueryBuilder.Remove(indicesToRemove.ToArray());
                }
            }

        private void relationship_SelectedIndexChanged(object sender, System.EventArgs e)
            {
            //return if the first item is clicked. - No change.
            if (-1 == m_comboBox.SelectedIndex)
                return;
            if (null == this.SelectedRelationship)
                throw new Exception("Invalid relationship.");

            if (m_queryForm != null && !m_queryForm.WhereControl.EditMode)
                m_queryForm.WhereControl.Modified = true;

            IList<IECClass> constraintClasses = this.SelectedRelationship.GetConstraintClasses();
            // An unconstrained end gives no class to search, so a related class specifier cannot
            // be built.
            if (0 == constraintClasses.Count)
                {
                throw ThrowingPolicy.Apply(new Bentley.Exceptions.EnvironmentalException("SearchForm does not yet support querying with unconstrained relationships, though it " +
                                "may in the future. ECRelationshipClass \"" + this.SelectedRelationship.RelationshipClass.Name + "\" is unconstrained in the " + this.SelectedRelationship.Direction +
                                " direction."));
                }
            // The first constraint class becomes the related class, and the where button edits
            // conditions on it.
            QueryRelatedClassSpecifier specifier = new QueryRelatedClassSpecifier(this.SelectedRelationship.RelationshipClass, this.SelectedRelationship.Direction, constraintClasses[0]);

            // The related end is Target when the direction is Forward and Source when it is
            // Backward, and that end's polymorphic flag decides whether subclasses are included.
            if ((RelatedInstanceDirection.Forward == this.SelectedRelationship.Direction && this.SelectedRelationship.RelationshipClass.Target.IsPolymorphic)
                || (RelatedInstanceDirection.Backward == this.SelectedRelationship.Direction && this.SelectedRelationship.RelationshipClass.Source.IsPolymorphic))
                {
                specifier.IsRelatedPolyMorphic = true;
                specifier.IsRelationshipPolyMorphic = true;
                }

            m_relatedCriterion = new RelatedCriterion(specifier);
            m_buttonWhere.Enabled = !(m_comboBox.SelectedIndex == -1);
            }

        private void buttonWhere_Click(object sender, System.EventArgs e)
            {
            if (this.SelectedRelationship == null)
                return;

            // You haven't chosen a criterion to define the where clause on, so don't bother
            // opening the WhereClause form.
            if (m_relatedCriterion == null)
                return;
            
            IECClass ecClass = m_relatedCriterion.RelatedClassSpecifier.RelatedClass;
            ECQuery query = new ECQuery(new SearchClass[] { new SearchClass(ecClass, m_relatedCriterion.RelatedClassSpecifier.IsRelatedPolyMorphic) });
            query.WhereClause = m_relatedCriterion.RelatedWhereCriteria;
            WhereClauseForm whereClauseForm = null;
            try
            {
                // When the related end is polymorphic, derived classes from the query's schemas
                // are added, and Contains prevents duplicates.
                List<IECClass> constraintClasses = this.SelectedRelationship.GetConstraintClasses();
                if ((RelatedInstanceDirection.Forward == this.SelectedRelationship.Direction && this.SelectedRelationship.RelationshipClass.Target.IsPolymorphic)
                || (RelatedInstanceDirection.Backward == this.SelectedRelationship.Direction && this.SelectedRelationship.RelationshipClass.Source.IsPolymorphic))
                    {
                    List<IECClass> ecClassesPoly = new List<IECClass>();
                    ecClassesPoly.AddRange(constraintClasses);
                    ECSchemaAnalyzer analyzer = new ECSchemaAnalyzer(false, m_queryForm.QueryBuilder.Schemas.ToArray());
                    foreach (IECClass ecClassPoly in ecClassesPoly)
                        {
                        ECSchemaAnalyzer.ECClassDescriptor classDescriptor = analyzer.GetClassDescriptor(ecClassPoly);
                        List<IECClass> derivedClasses = classDescriptor.GetDerivedClasses();
                        foreach(IECClass ecClassDerived in derivedClasses)
                            {
                            if(!constraintClasses.Contains(ecClassDerived))
                                constraintClasses.Add(ecClassDerived);
                            }
                        }
                    }

                whereClauseForm = new WhereClauseForm(m_queryForm.QueryBuilder.Connection, query, constraintClasses.ToArray());
                whereClauseForm.ShowSyntaxGuidanceMenuForLikeOperator = this.m_queryForm.ShowSyntaxGuidanceMenuForLikeOperator;
                for (int i = 0; i < whereClauseForm.Renderers.Count; i++)
                    {
                    int index = m_queryForm.Renderers.IndexOf(whereClauseForm.Renderers[i]);
                    // We should not have any fancy custom renderers in the where clause form
                    // The user can shoot themselves in the face if they want by adding awful custom controls,
                    // but not by default.
                    if (index == -1)
                        {
                        // The index is decremented after RemoveAt, so the item that moves into
                        // this slot is still checked.
                        whereClauseForm.Renderers.RemoveAt(i--);
                        }
                    }

                // Cancelling leaves m_relatedCriterion unchanged, and the finally block still
                // disposes the dialog.
                if (whereClauseForm.ShowDialog() != DialogResult.OK)
                    return;
                query = whereClauseForm.Query;

                // The class chosen in the dialog replaces the constraint class, and its
                // polymorphic flag sets both the related and relationship flags.
                QueryRelatedClassSpecifier relatedClassSpecifier = new QueryRelatedClassSpecifier(this.SelectedRelationship.RelationshipClass, this.SelectedRelationship.Direction, query.SearchClasses[0].Class);
                relatedClassSpecifier.IsRelatedPolyMorphic = query.SearchClasses[0].IsPolymorphic;
                relatedClassSpecifier.IsRelationshipPolyMorphic = query.SearchClasses[0].IsPolymorphic;
                if (query.WhereClause == null)
                    {
                    m_relatedCriterion = new RelatedCriterion(relatedClassSpecifier);
                    }
                else
                    {
                    m_relatedCriterion = new RelatedCriterion(relatedClassSpecifier, query.WhereClause);
                    }
                }
            catch (Exception except)
                {
                // Make a nice message pop up to the user 
                RightToLeftAwareMessageBox.Show(except.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            finally
                {
                // Even if a failure occurs, we want to properly dispose of our objects.
                if (whereClauseForm != null)
                    whereClauseForm.Dispose();
                }
            }

        /// <summary>
        /// Releases the unmanaged resources used by the System.Windows.Forms.UserControl and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
            {
            if (disposing)
                {
                // The form's event keeps a reference to this panel, so the handler is removed to
                // release it.
                if (m_queryForm != null)
                    m_queryForm.PolymorphicChanging -= m_polymorphicChangingHandler;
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
            // CustomRelationshipPanel
            // 
            this.Controls.Add(this.m_buttonWhere);
            this.Controls.Add(this.m_comboBox);
            this.Name = "CustomRelationshipPanel";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            }
        #endregion

        #endregion

        #region Sub-Classes
        /// <summary>
        /// This is the combo box item: a relationship class together with the direction that
        /// reaches the related end, displayed through ToString.
        /// </summary>
        private class RelationshipInfo
            {
            private IECRelationshipClass m_relationship;
            private RelatedInstanceDirection m_direction;

            public RelationshipInfo(IECRelationshipClass ecRelationship, RelatedInstanceDirection direction)
                {
                m_relationship = ecRelationship;
                m_direction = direction;
                }

            public IECRelationshipClass RelationshipClass
                {
                [System.Diagnostics.DebuggerStepThrough]
                get { return m_relationship; }
                }

            public RelatedInstanceDirection Direction
                {
                [System.Diagnostics.DebuggerStepThrough]
                get { return m_direction; }
                }

            public List<IECClass> GetConstraintClasses()
                {
                IECRelationshipConstraintClass[] constraints;

                // Forward traverses toward the target, so the target's classes are the related
                // classes; otherwise the source's classes are used.
                if (this.Direction == RelatedInstanceDirection.Forward)
                    constraints = this.RelationshipClass.Target.GetClasses();
                else
                    constraints = this.RelationshipClass.Source.GetClasses();

                List<IECClass> ecClasses = new List<IECClass>();

                foreach (IECRelationshipConstraintClass constraint in constraints)
                    ecClasses.Add(constraint.Class);

                return ecClasses;
                }

            public override string ToString()
                {
                return ECRelationshipClass.GetRoleLabel(this.RelationshipClass, this.Direction);
                }
            }
        #endregion
        #region Private Controls
        private System.Windows.Forms.ComboBox m_comboBox;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button m_buttonWhere;
        #endregion
        }
    }
