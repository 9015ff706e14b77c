using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Linq;
using System.Drawing;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.UI.Controls.WinForms;

using Bentley.EC.AbstractUI;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// A custom criterion renderer designed to be used in the WhereCriterianControl.
    /// </summary>
    internal class CustomPropertyPanel : UserControl, ICustomCriterionRenderer, ISyntaxGuidanceMenuHook
        {
        /// <summary>
        /// Returned as both the Name and the CriterionName of this renderer.
        /// </summary>
        internal const string CRITERIONNAME = "Bentley.EC.Controls.PropertyPanelCriterion";

        CustomPropertyPanelCriterion    m_customCriterion;
        AUIQueryBuilder                 m_queryBuilder;
        QueryControl                    m_queryControl;

        private System.ComponentModel.IContainer                    components;
        private IECPropertyComboBox                                 m_propertyComboBox;
        private ECPropertyValueEditorControl                        m_valueControl;
        private Bentley.UI.Controls.WinForms.HoverComboBox          m_conditionComboBox;
        private System.Windows.Forms.Panel                          m_panelValueList;
        private System.Windows.Forms.Button                         m_buttonSelect;
        private Bentley.UI.Controls.WinForms.PromptedTextBox        m_textBoxValueList;
        private System.Windows.Forms.TableLayoutPanel               tableLayoutPanel1;
        private System.Windows.Forms.ImageList                      m_imageList;
        private System.Windows.Forms.Button                         m_buttonExpressionBuilder;
        private System.Windows.Forms.ContextMenuStrip               m_expressionBuilderMenu;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemAny;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemSingleCharacter;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemStartsWith;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemEndsWith;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemMatchEntireText;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemAND;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemOR;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemButNot;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemLogicalGrouping;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemCharacterRange;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemNumberRange;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemNumberLessThan;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemAsterisk;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemQuestionMark;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemAmpersand;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemHyphen;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemLeftSquareBracket;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemRightSquareBracket;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemLeftParentheses;
        private System.Windows.Forms.ToolStripMenuItem              m_toolStripMenuItemRightParentheses;
        private System.Windows.Forms.ToolTip                        m_expressionBuilderToolTip;

        /// <summary>
        /// Constructor for CustomPropertyPanel
        /// </summary>
        public CustomPropertyPanel()
            {
            InitializeComponent();

            // The image stream is applied after InitializeComponent has created the list.
            // OnClassChanged uses indices 0, 1 and 2 and the same plus 5, up to 7. The condition
            // box starts with every operator except the extended one (X), string-matching ones included.
            // AddRemoveStringMatchingOperators prunes these once a property is chosen.
            m_imageList.ImageStream = (System.Windows.Forms.ImageListStreamer) (Resource.ResourceManager.GetObject("imageList.ImageStream"));

            // Fill condition combo box
            foreach (RelationalOperator op in Enum.GetValues(typeof(RelationalOperator)))
                {
                // Exclude the extended relation operator (X)
                // as it is not currently supported by the criterion expression conditions
                if (op != RelationalOperator.X)
                    m_conditionComboBox.Items.Add (AUIQueryBuilder.RelationalOperatorToString (op));
                }
            // Make "Equal To" the default for the condition combo box
            m_conditionComboBox.SelectedItem = AUIQueryBuilder.RelationalOperatorToString(RelationalOperator.EQ);
            }

        /// <summary>
        /// Raised when the user requests the syntax guidance menu by clicking the Expression Builder button.
        /// Event allows callers to customize / override the menu and its commands.
        /// Binding handler is optional; if not handled / no handlers to the event, a default syntax guidance menu is shown.
        /// To override default menu, bind a handler to this event and add your commands to the menu.
        /// To cancel the menu, you may return without adding any menu items.
        /// </summary>
        public event EventHandler<SyntaxGuidanceMenuEventArgs> SyntaxGuidanceMenuRequested;

        /// <summary>
        /// Raise the <see cref="SyntaxGuidanceMenuRequested"/> event; allows callers to customize, perform additional actions and cancel.
        /// If no event handlers are attached, this will leave e.Menu empty.
        /// </summary>
        /// <param name="e">Arguments passed to the <see cref="SyntaxGuidanceMenuRequested"/> event.</param>
        private void OnSyntaxGuidanceMenuRequested (SyntaxGuidanceMenuEventArgs e)
            {
            if (null != SyntaxGuidanceMenuRequested)
                SyntaxGuidanceMenuRequested (this, e);
            }

        #region ICustomCriterionRenderer properties

        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public string Label
            {
            get { return LocalizedStrings.PropertyPanelLabel; }
            }
        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
            {
            get { return LocalizedStrings.PropertyPanelDescription; }
            }
        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <value>
        /// The image.
        /// </value>
        public Image Image
            {
            get
                {
                // A new resource manager is created on every get.
                ComponentResourceManager resources = new ComponentResourceManager(typeof(CustomPropertyPanel));
                return (Image)resources.GetObject("Properties.Image");
                }
            }
        string ICustomCriterionRenderer.Name
            {
            get { return CRITERIONNAME; }
            }
        string ICustomCriterionRenderer.CriterionName
            {
            get { return CRITERIONNAME; }
            }
        #endregion

        #region ICustomCriterionRenderer methods

        /// <summary>
        /// Determines whether the custom criterion can be displayed based on a list of classes. Returns true in all cases.
        /// </summary>
        /// <param name="classes">The classes.</param>
        /// <returns>
        ///   <c>true</c> if this renderer should be displayed on the classes otherwise, <c>false</c>.
        /// </returns>
        public bool CanDisplay(IEnumerable<IECClass> classes)
            {
            // No class filtering: the panel is offered for any set of classes, empty included.
            return true;
            }

        /// <summary>
        /// Called when the active class has changed (usually just renderer was selected and active class was set).
        /// </summary>
        /// <param name="parent">The parent.</param>
        public void OnClassChanged(QueryControl parent)
            {
            m_queryControl = parent;
            // Most handlers need these fields. Until this runs they are null, and only the
            // handlers that test m_queryControl for null skip their work.
            m_queryBuilder = parent.QueryBuilder;

            m_propertyComboBox.Items.Clear();
            m_valueControl.InitializeControl(ECObjects.ECObjects.StringType.NativeCLRType, null);
            m_conditionComboBox.SelectedItem = AUIQueryBuilder.RelationalOperatorToString(RelationalOperator.EQ);

            IList<IECProperty> properties;
            // Single-class searches offer only the properties shared by the search classes. Other
            // search types offer every property of any search class.
            if (m_queryBuilder.SearchType == SearchType.Class)
                properties = m_queryBuilder.GetCommonPropertiesOfSearchClasses();
            else
                properties = m_queryBuilder.GetAllPropertiesOfSearchClasses();

            // Populate propertyComboBox
            foreach (IECProperty property in properties)
                {
                // Only visible, non-geometry primitive properties are listed. The is-check runs
                // before the casts, so every item in the combo box has a primitive type, which
                // later casts in this class rely on.
                if (ECPropertyPane.IsHidden(property) || !(property.Type is IECPrimitiveType) || ClassHelper.IsGeometryPropertyType((IECPrimitiveType) property.Type))
                    continue;

                // Image index is 0 for string, 2 for DateTime and 1 for any other primitive.
                // Properties-first searches add 5, so such a DateTime property gets 7.
                int image = 1; // Attribute image
                if (((IECPrimitiveType) property.Type).NativeCLRType == typeof(DateTime))
                    image = 2; // DateTime image
                else if (((IECPrimitiveType) property.Type).NativeCLRType == typeof(string))
                    image = 0; // String image

                // Indicate instance properties
                if (m_queryBuilder.SearchType == SearchType.PropertyFirst)
                    image += 5;

                m_propertyComboBox.Items.Add(new PropertyItem(property, image));
                }
            }

        /// <summary>
        /// Called when the Add button is clicked and must return a new instance of a criterion to be added to the builder and UI.
        /// An error message will be displayed if this method returns null.
        /// </summary>
        /// <returns></returns>
        public ICustomCriterion OnAddCriterion()
            {
            IECProperty property = m_propertyComboBox.SelectedProperty;
            // With no property chosen, a warning is shown and null is returned without resetting
            // the panel.
            if (null == property)
                {
                string msg = LocalizedStrings.PropertyPanel_NoPropertySelected;
                string caption = LocalizedStrings.QueryForm_Title;
                RightToLeftAwareMessageBox.Show (this, msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
                }

            // Null here means a missing value, with a message already shown, or a failed Validate.
            ICustomCriterion criterion = CreateCriterion();

            if (null != criterion)
                ClearPropertyValue();

            // Reset runs whether or not a criterion was built, so property and condition return to
            // defaults either way.
            Reset();

            return criterion;
            }

        /// <summary>
        /// Called when the OK button is clicked while editing a custom criterion and should set the necessary
        /// fields on the custom criterion.
        /// </summary>
        /// <returns>
        /// Returns False to prevent closing the dialog.
        /// </returns>
        public bool OnAccept()
            {
            // Only OnEditCriterion sets m_customCriterion, so accepting is valid only after an
            // edit has begun.
            if (null == m_customCriterion)
            throw new Exception ("Custom Criterion has not been created.");
            
            RelationalOperator op = AUIQueryBuilder.StringToRelationalOperator((string)m_conditionComboBox.SelectedItem);
            
            PropertyExpression expression = CreatePropertyExpression ();
                
            // A missing or invalid value returns false and leaves the panel untouched, so the user
            // can correct the entry.
            if (null == expression)
                return false;

            // Only the expression is replaced; the criterion keeps the Class it was created with.
            m_customCriterion.WhereCriterion = expression;

            // We do not want to prompt the user to cancel changes (i.e.  clear text box and selected criterion)
            // since that choice has already been done when actively stored for the where control.
            if (null != m_queryControl)
                m_queryControl.WhereControl.Modified = false;

            Reset();
            return true;
            }


        /// <summary>
        /// Called when a custom criterion is being edited. Renderer should place data into the editable controls.
        /// Base implementation is in place for inheritors.
        /// </summary>
        /// <param name="parent">The Query Control</param>
        /// <param name="customCriterion">An existing criterion to be edited.</param>
        public void OnEditCriterion(QueryControl parent, ICustomCriterion customCriterion)
        {
            m_customCriterion = customCriterion as CustomPropertyPanelCriterion;
            // customCriterion must be a CustomPropertyPanelCriterion whose WhereCriterion is a
            // PropertyExpression. With any other type the as-casts yield null and the following
            // lines throw NullReferenceException.
            PropertyExpression expression = m_customCriterion.WhereCriterion as PropertyExpression;

            // First, select txe proper property to restore search from generated expression.
            m_propertyComboBox.Select(expression.LeftSideString);

            // Next, select the proper condition to restore search from generated expression.
            RelationalOperator op = expression.Operator;
            // The condition is set only after the property. Selecting the property runs
            // propertyComboBox_SelectedIndexChanged, which clears the values, re-initializes the
            // editor and adds or removes the string-matching operators. A Like condition chosen
            // earlier could be missing from the list, and a value set earlier would be wiped.
            m_conditionComboBox.SelectedItem = AUIQueryBuilder.RelationalOperatorToString (op);

            // Then place (if any) proper data into either value control, or list, according to op.
            if (RelationalOperator.IN == op || RelationalOperator.NOTIN == op)
            {
                // If property does not exist in property list, then the value may fail to compare on reproduction of search.
                // Because the PropertyItem struct does not have an IComparable, but only an IEquatable, I cannot easily find
                // whether the generated property exists in the value list without writing a manual loop.  Instead,
                // we choose to relax that constraint.
                // Instead set the text of the value list.
                m_textBoxValueList.Text = expression.RightSideString;

                // and set the tag to the actual value, as object[]
                m_textBoxValueList.Tag = expression.RightSide;
            }
            else
            {
                // IsNull and IsNotNull carry an empty string as right side, matching what
                // CreatePropertyExpression builds.
                if (RelationalOperator.ISNULL == op || RelationalOperator.ISNOTNULL == op)
                    m_valueControl.Value = string.Empty;
                else
                    m_valueControl.Value = expression.RightSide;
            }
        }

        /// <summary>
        /// Called when the Cancel button is clicked while editing a custom criterion and should clear all controls.
        /// </summary>
        public void OnCancel()
            {
            // Nothing is reset before OnClassChanged has supplied the query control.
            if (null != m_queryControl)
                {
                m_queryControl.WhereControl.Modified = false;

                Reset();
                }
            }

        #endregion

        #region Event Handlers

        private void valueTextBox_KeyDown (object sender, KeyEventArgs e)
            {
            if (e.KeyCode == Keys.Return)
                {
                // m_queryControl is not tested here, so OnClassChanged must have run first. In
                // edit mode Enter acts as the where control's accept; otherwise it adds the
                // criterion directly.
                if (m_queryControl.WhereControl.EditMode)
                    {
                    m_queryControl.WhereControl.ClickAccept ();
                    }
                else
                    {
                    // Modified is cleared before the add, as OnAccept does after storing an edit.
                    SetModifiedFlag (m_propertyComboBox.SelectedProperty, false);
                    ICustomCriterion criterion = OnAddCriterion ();
                    if (null != criterion)
                        {
                        // OnAddCriterion only builds the criterion; on this path it is added to
                        // the query builder here.
                        m_queryBuilder.Add (criterion);
                        ClearPropertyValue ();
                        }
                    }
                }
            }
      
        private void propertyComboBox_SelectedIndexChanged(object sender, EventArgs e)
            {
            // Values are cleared on every change, including deselection by Reset, so an old value
            // or value list never carries over to another property.
            ClearPropertyValue ();

            // Exit on deslection
            if (-1 == m_propertyComboBox.SelectedIndex)
                return;

            // Get property/relationship from selected item
            IECProperty property = m_propertyComboBox.SelectedProperty;
            // Non-numeric properties are marked modified at once. Numeric ones wait for a parsable
            // value in valueTextBox_TextChanged.
            SetModifiedFlag (property, true);

            // make sure we add and remove string matching operators
            AddRemoveStringMatchingOperators (property);

            // Lightweight properties get an editor from their CLR type alone. Listed items are
            // always primitive (see OnClassChanged), so type is not null here. Other properties
            // use the first search class that declares them.
            if (property is Bentley.ECObjects.Lightweight.LightweightProperty)
                {
                IECPrimitiveType type = property.Type as IECPrimitiveType;
                m_valueControl.InitializeControl (type.NativeCLRType, null);
                }
            else   
                {
                // Initialize editor for value
                m_valueControl.InitializeControl (property, this.FindFirstSearchClass (property.Name));
                }
            }

        private void AddRemoveStringMatchingOperators (IECProperty property)
            {
            if (null == property)
                return;

            // These operators are offered only as a group, added or removed together.
            RelationalOperator[] stringMatchingOperators = 
                { 
                RelationalOperator.LIKE, 
                RelationalOperator.NOTLIKE
                };

            // see if the property can support rich operators (like LIKE) with a type converter
            // NOTE: property may not be an ECInstance property, in which case there's no way to get a type converter to determine if it supports filtering
            TypeConverter typeConverter = null;
            ISupportFilterSyntax supportsFilterSyntax = null;
            // Starts true, and each check below can only turn it off.
            bool addStringMatchingOperators = true; // innocent until proven guilty
            // Without a type converter this check leaves the flag alone. With a converter, the
            // converter must implement ISupportFilterSyntax and report Comprehensive support.
            if ((typeConverter = ECPropertyPane.GetTypeConverterInstance (property, false)) != null)
                {
                supportsFilterSyntax = typeConverter as ISupportFilterSyntax;
                if (supportsFilterSyntax == null || !supportsFilterSyntax.SupportsFilterSyntax (FilterSyntaxType.Comprehensive))
                    addStringMatchingOperators = false;
                }
            // also, see if this is a string type
            if ((!(property.Type is IECPrimitiveType)) || (typeof(string) != ((IECPrimitiveType) property.Type).NativeCLRType))
                {
                // A non-string property loses the operators whatever its converter reports.
                addStringMatchingOperators = false;
                }

            // finally, if we have a candidate for posting a matching operator ask the RootContentProvider of the connection
            if (addStringMatchingOperators && (!this.m_queryBuilder.Connectionless))
                {
                // Connectionless queries skip this provider check, so their string properties keep
                // the operators whenever the converter allows them.
                PersistenceService ps = PersistenceServiceFactory.GetService ();
                PersistenceServicePolicy policy = ps.GetProviderPolicy (this.m_queryBuilder.Connection.RepositoryIdentifier.ECPluginID, null, new string[] { PersistenceServicePolicy.PolicyAssertionNames.SupportsFilterExpressions });
                if (!policy.SupportsFilterExpressions.Supported)
                    addStringMatchingOperators = false;
                }

            // adding operators code
            if (addStringMatchingOperators)
                {
                foreach (RelationalOperator op in stringMatchingOperators)
                    {
                    string opString = AUIQueryBuilder.RelationalOperatorToString (op);
                    // Contains keeps repeated property changes from adding the same operator
                    // twice.
                    if (!m_conditionComboBox.Items.Contains (opString))
                        m_conditionComboBox.Items.Add (opString);
                    }
                // Returning here skips the removal block below.
                return;
                }

            // removing operators code
                // if the string matching operators have previously been added, see if we have to remove them
                if (m_conditionComboBox.SelectedItem != null)
                    {
                    // A string-matching selection moves to Equal To before the items are removed,
                    // so the condition box is never left on a removed entry.
                    RelationalOperator selectedOp = AUIQueryBuilder.StringToRelationalOperator (m_conditionComboBox.SelectedItem.ToString ());
                    // IndexOf returns -1 when the selected operator is not one of the
                    // string-matching ones.
                    if (-1 != Array.IndexOf<RelationalOperator> (stringMatchingOperators, selectedOp))
                        m_conditionComboBox.SelectedItem = AUIQueryBuilder.RelationalOperatorToString (RelationalOperator.EQ);
                    }

                foreach (RelationalOperator op in stringMatchingOperators)
                    {
                    string opString = AUIQueryBuilder.RelationalOperatorToString (op);
                    if (m_conditionComboBox.Items.Contains (opString))
                        m_conditionComboBox.Items.Remove (opString);
                    }
            }

        /// <summary>
        /// Returns the first class, in query-builder order, that has the property, or null when
        /// none has it.
        /// </summary>
        private IECClass FindFirstSearchClass (string propertyName)
            {
            foreach (IECClass searchClass in m_queryBuilder.Classes)
                {
                if (null != searchClass[propertyName])
                    return searchClass;
                }

            return null;
            }

        private void conditionComboBox_SelectedIndexChanged(object sender, EventArgs e)
            {
            // Exit on deslection
            if (-1 == m_conditionComboBox.SelectedIndex)
                return;

            // If IN or NOT IN, hide value text box
            RelationalOperator op = AUIQueryBuilder.StringToRelationalOperator((string)m_conditionComboBox.SelectedItem);
            // The value editor and the value-list panel share cell (2, 0) of the table, so exactly
            // one is visible: the list for In and NotIn, the editor for every other operator.
            m_valueControl.Visible = (RelationalOperator.IN != op && RelationalOperator.NOTIN != op);

            // if IN or NOT IN criteria, show the value list control. Don't show the standard value controls.
            m_panelValueList.Visible = (RelationalOperator.IN == op || RelationalOperator.NOTIN == op);

            // IsNull and IsNotNull take no value. The editor is disabled and blanked, and
            // CreatePropertyExpression supplies an empty string.
            if (RelationalOperator.ISNOTNULL == op || RelationalOperator.ISNULL == op)
                {
                m_valueControl.Enabled = false;
                m_valueControl.Text = string.Empty;
                }
            else
                {
                m_valueControl.Enabled = true;
                }

            // Passing Visible clears Modified for In and NotIn until a value list is chosen (see
            // m_textBoxValueList_TextChanged). For other operators, non-numeric properties count
            // as modified at once.
            SetModifiedFlag (m_propertyComboBox.SelectedProperty, m_valueControl.Visible);

            if (RelationalOperator.LIKE == op || RelationalOperator.NOTLIKE == op)
                {
                // Before OnClassChanged there is no query control, and the button is shown.
                bool showExpressionBuilder = ((null == m_queryControl)
                                              ? true
                                              : m_queryControl.ShowSyntaxGuidanceMenuForLikeOperator);
                if (showExpressionBuilder && !tableLayoutPanel1.Controls.Contains(m_buttonExpressionBuilder))
                    {
                    // The button sits in column 3 only while Like or NotLike is selected. The
                    // column is widened to 24 when the button is added and collapsed to 0 when it
                    // is removed. ColumnStyles[3] must exist in the applied resources.
                    tableLayoutPanel1.Controls.Add(m_buttonExpressionBuilder, 3, 0);
                    tableLayoutPanel1.ColumnStyles[3].Width = 24;
                    }
                }
            else
                {
                if (tableLayoutPanel1.Controls.Contains(m_buttonExpressionBuilder))
                    {
                    tableLayoutPanel1.Controls.Remove(m_buttonExpressionBuilder);
                    tableLayoutPanel1.ColumnStyles[3].Width = 0;
                    }
                }
            }

        private void ExpressionBuilderButton_Click(object sender, EventArgs e)
            {
            // The event handler may clear the entire expression
            if (0 == m_expressionBuilderMenu.Items.Count)
                {
                m_expressionBuilderMenu.Items.AddRange (new System.Windows.Forms.ToolStripItem[] {
                    this.m_toolStripMenuItemAny,
                    this.m_toolStripMenuItemSingleCharacter,
                    this.m_toolStripMenuItemStartsWith,
                    this.m_toolStripMenuItemEndsWith,
                    this.m_toolStripMenuItemMatchEntireText,
                    this.m_toolStripMenuItemAND,
                    this.m_toolStripMenuItemOR,
                    this.m_toolStripMenuItemButNot,
                    this.m_toolStripMenuItemLogicalGrouping,
                    this.m_toolStripMenuItemCharacterRange,
                    this.m_toolStripMenuItemNumberRange,
                    this.m_toolStripMenuItemNumberLessThan,
                    this.m_toolStripMenuItemAsterisk,
                    this.m_toolStripMenuItemQuestionMark,
                    this.m_toolStripMenuItemAmpersand,
                    this.m_toolStripMenuItemHyphen,
                    this.m_toolStripMenuItemLeftSquareBracket,
                    this.m_toolStripMenuItemRightSquareBracket,
                    this.m_toolStripMenuItemLeftParentheses,
                    this.m_toolStripMenuItemRightParentheses});
                }

            // Handlers receive the menu and the value editor and may add, replace or remove items.
            OnSyntaxGuidanceMenuRequested (new SyntaxGuidanceMenuEventArgs (this.m_expressionBuilderMenu, this.m_valueControl));

            // An empty menu after the event means the handler cancelled it, and nothing is shown.
            if (0 == m_expressionBuilderMenu.Items.Count)
                return;

            Point loc = PointToScreen(m_buttonExpressionBuilder.Location);
            // The menu opens to the right of the button, top-aligned with it.
            m_expressionBuilderMenu.Show(loc.X + m_buttonExpressionBuilder.Width, loc.Y);
            }
 
        private void m_expressionBuilderMenu_ItemClicked (object sender, ToolStripItemClickedEventArgs e)
            {
            // The caret is read before Text is reassigned, and every insert is placed relative to
            // it. Example: text "abc" with the caret at 1, then Any, gives "a*bc" with the caret
            // at 2.
            int index = m_valueControl.SelectionStart;

            // Dispatch is by item Name, so these strings must match the Names set in
            // InitializeComponent. Any other item, such as one added by a
            // SyntaxGuidanceMenuRequested handler, falls to default and only refocuses the editor.
            switch (e.ClickedItem.Name)
                {
                case "m_toolStripMenuItemAny":
                    {
                    m_valueControl.Text = m_valueControl.Text.Insert (index, "*");
                    m_valueControl.SelectionStart = index + "*".Length;
                    break;
                    }
                case "m_toolStripMenuItemSingleCharacter":
                    {
                    m_valueControl.Text = m_valueControl.Text.Insert (index, "?");
                    m_valueControl.SelectionStart = index + "?".Length;
                    break;
                    }
                case "m_toolStripMenuItemStartsWith":
                    {
                    // Starts-with appends at the end whatever the caret. "abc" becomes "abc*" with
                    // the caret at 3, before the asterisk.
                    m_valueControl.Text += "*";
                    m_valueControl.SelectionStart = m_valueControl.Text.Length - 1;
                    break;
                    }
                case "m_toolStripMenuItemEndsWith":
                    {
                    // Ends-with prepends. "abc" becomes "*abc" with the caret at the end, 4.
                    m_valueControl.Text = m_valueControl.Text.Insert (0, "*");
                    m_valueControl.SelectionStart = m_valueControl.Text.Length;
                    break;
                    }
                case "m_toolStripMenuItemMatchEntireText":
                    {
                    // Both quotes wrap the whole text. abc becomes five characters with the caret
                    // at 4, just inside the closing quote.
                    m_valueControl.Text = m_valueControl.Text.Insert (0, "\"");
                    m_valueControl.Text += "\"";
                    m_valueControl.SelectionStart = m_valueControl.Text.Length - 1;
                    break;
                    }
                case "m_toolStripMenuItemAND":
                    {
                    m_valueControl.Text = m_valueControl.Text.Insert (index, " & ");
                    m_valueControl.SelectionStart = index + " & ".Length;
                    break;
                    }
                case "m_toolStripMenuItemOR":
                    {
                    m_valueControl.Text = m_valueControl.Text.Insert (index, " | ");
                    m_valueControl.SelectionStart = index + " | ".Length;
                    break;
                    }
                case "m_toolStripMenuItemButNot":
                    {
                    m_valueControl.Text = m_valueControl.Text.Insert (index, " - ");
                    m_valueControl.SelectionStart = index + " - ".Length;
                    break;
                    }
                case "m_toolStripMenuItemLogicalGrouping":
                    {
                    // The caret goes between the parentheses, at index + 1.
                    m_valueControl.Text = m_valueControl.Text.Insert (index, "()");
                    m_valueControl.SelectionStart = index + 1;
                    break;
                    }
                case "m_toolStripMenuItemCharacterRange":
                    {
                    // The caret goes right after the opening bracket of "[ - ]". The number-range
                    // item inserts the same text.
                    m_valueControl.Text = m_valueControl.Text.Insert (index, "[ - ]");
                    m_valueControl.SelectionStart = index + 1;
                    break;
                    }
                case "m_toolStripMenuItemNumberRange":
                    {
                    m_valueControl.Text = m_valueControl.Text.Insert (index, "[ - ]");
                    m_valueControl.SelectionStart = index + 1;
                    break;
                    }
                case "m_toolStripMenuItemNumberLessThan":
                    {
                    // The caret lands at index + 4, just before the closing bracket. In an empty
                    // box "[ < ]" leaves it at 4.
                    string str = "[ < ]";
                    m_valueControl.Text = m_valueControl.Text.Insert (index, str);
                    m_valueControl.SelectionStart = index + str.Length - 1;
                    break;
                    }
                case "m_toolStripMenuItemAsterisk":
                    {
                    // Escape items insert a backslash and the literal character, two characters in
                    // all, and put the caret after both.
                    m_valueControl.Text = m_valueControl.Text.Insert (index, @"\*");
                    m_valueControl.SelectionStart = index + @"\*".Length;
                    break;
                    }
                case "m_toolStripMenuItemQuestionMark":
                    {
                    m_valueControl.Text = m_valueControl.Text.Insert (index, @"\?");
                    m_valueControl.SelectionStart = index + @"\*".Length;
                    break;
                    }
                case "m_toolStripMenuItemAmpersand":
                    {
                    m_valueControl.Text = m_valueControl.Text.Insert (index, @"\&");
                    m_valueControl.SelectionStart = index + @"\&".Length;
                    break;
                    }
                case "m_toolStripMenuItemHyphen":
                    {
                    m_valueControl.Text = m_valueControl.Text.Insert (index, @"\-");
                    m_valueControl.SelectionStart = index + @"\-".Length;
                    break;
                    }
                case "m_toolStripMenuItemLeftSquareBracket":
                    {
                    m_valueControl.Text = m_valueControl.Text.Insert (index, @"\[");
                    m_valueControl.SelectionStart = index + @"\[".Length;
                    break;
                    }
                case "m_toolStripMenuItemRightSquareBracket":
                    {
                    m_valueControl.Text = m_valueControl.Text.Insert (index, @"\]");
                    m_valueControl.SelectionStart = index + @"\]".Length;
                    break;
                    }
                case "m_toolStripMenuItemLeftParentheses":
                    {
                    m_valueControl.Text = m_valueControl.Text.Insert (index, @"\(");
                    m_valueControl.SelectionStart = index + @"\(".Length;
                    break;
                    }
                case "m_toolStripMenuItemRightParentheses":
                    {
                    m_valueControl.Text = m_valueControl.Text.Insert (index, @"\)");
                    m_valueControl.SelectionStart = index + @"\)".Length;
                    break;
                    }
                default:
                    {
                    break;
                    }
                }

            // Focus returns to the editor so typing continues at the caret placed above.
            m_valueControl.Focus();
            }

        private void buttonSelect_Click (object sender, EventArgs e)
            {
            IECProperty property = m_propertyComboBox.SelectedProperty;
            if (null == property)
                return;

            // open the value list form, passing in the property for which to show available values.
            ValueListForm valueListForm = new ValueListForm (property);

            // give back previous values
            valueListForm.Values = m_textBoxValueList.Tag as object[];

            // Previous values, null on first use, are handed to the form. Cancel leaves the text
            // and Tag as they were.
            DialogResult ret = valueListForm.ShowDialog ();
            if (DialogResult.OK != ret)
                return;

            // show the display string of the properties selected to the text box
            m_textBoxValueList.Text = valueListForm.DisplayString;

            // store the native values of the properties into tag.
            m_textBoxValueList.Tag = valueListForm.Values;
            }

        private void valueTextBox_TextChanged (object sender, EventArgs e)
            {
            // ignore new text while editing or if property or value has not been selected
            if ((null == m_propertyComboBox.SelectedProperty) || (null == m_queryControl) || m_queryControl.WhereControl.EditMode)
                return;

            bool isNumberType = false;
            IECPrimitiveType type = m_propertyComboBox.SelectedProperty.Type as IECPrimitiveType;
            if (type == null)
                return;

            // Only int, double and long count as numbers here and in SetModifiedFlag. Other CLR
            // types follow the text rules.
            if (typeof(int) == type.NativeCLRType || typeof(double) == type.NativeCLRType || typeof(long) == type.NativeCLRType)
                isNumberType = true;

            // If we don't have a value, we want to keep the find now button disabled
            if (string.IsNullOrEmpty (m_valueControl.Text) || 0 >= m_valueControl.Text.Length)
                {
                // With empty text, numeric properties clear Modified. For other properties, the
                // flag set when the property was chosen stays.
                if (isNumberType)
                    m_queryControl.WhereControl.Modified = false;
                return;
                }

            // If it's a number, we need to validate it before we accept it
            if (isNumberType)
                {
                // See if we can still find a number in the control's text.
                double dblResult;
                // Text is parsed with the current culture. If that fails, the editor's Value is
                // tried, so either a parsable text or a parsable Value keeps Modified on. "12.5"
                // passes; "12a" fails unless Value parses.
                if (!double.TryParse (m_valueControl.Text, out dblResult))
                    {
                    if (null == m_valueControl.Value || !double.TryParse (m_valueControl.Value.ToString(), out dblResult))
                        {
                        m_queryControl.WhereControl.Modified = false;
                        return;
                        }
                    }
                }

            m_queryControl.WhereControl.Modified = true;
            }

        private void m_textBoxValueList_TextChanged (object sender, EventArgs e)
            {
            // ignore new text while editing or if property has not been selected
            if ((null == m_propertyComboBox.SelectedProperty) || (null == m_queryControl) || m_queryControl.WhereControl.EditMode)
                return;

            // The list box is read-only, so its text changes only through code: the value-list
            // form, OnEditCriterion and ClearPropertyValue. Modified follows whether the text is
            // non-empty.
            if (!string.IsNullOrEmpty (m_textBoxValueList.Text))
                m_queryControl.WhereControl.Modified = true;
            else
                m_queryControl.WhereControl.Modified = false;
            }
        #endregion

        #region Private Methods
        private void ClearPropertyValue()
            {
            m_textBoxValueList.Clear();
            // Tag is cleared with the text because CreatePropertyExpression reads the values from
            // Tag.
            m_textBoxValueList.Tag = null;
            m_valueControl.Clear ();
            }

        private CustomPropertyPanelCriterion CreateCriterion ()
            {
            IECProperty property = m_propertyComboBox.SelectedProperty;
            if (null == property)
                return null;

            // attempt to add the criterion for the selected relationship 
            PropertyExpression expression = CreatePropertyExpression ();
            if (null == expression)
                return null;

            // The criterion is tied to the first class from GetClasses, which must not be empty.
            CustomPropertyPanelCriterion criterion = new CustomPropertyPanelCriterion()
                {
                Class           = m_queryBuilder.GetClasses()[0],
                WhereCriterion  = expression,
                };

            return criterion;
            }

        private PropertyExpression CreatePropertyExpression()
            {
            IECProperty property = m_propertyComboBox.SelectedProperty;
            if (null == property)
                return null;

            // The condition box is a drop-down list of operator strings, so SelectedItem maps back
            // to one operator.
            RelationalOperator op = AUIQueryBuilder.StringToRelationalOperator ((string) m_conditionComboBox.SelectedItem);

            if (RelationalOperator.IN == op || RelationalOperator.NOTIN == op)
                {
                // The values come from Tag, not Text. Tag holds the object[] from the value-list
                // form or the RightSide stored by OnEditCriterion. If that RightSide is not an
                // object[], this cast gives null and the no-value message appears.
                object[] data = m_textBoxValueList.Tag as object[];
                if (null == data)
                    {
                    // prevent criterion from getting added to the where criterion list, show message
                    string msg = LocalizedStrings.PropertyPanel_NoValueEntered;
                    string caption = LocalizedStrings.QueryForm_Title;
                    RightToLeftAwareMessageBox.Show (this, msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return null;
                    }


                // Every expression built in this method has UseDisplayValue set to true.
                return new PropertyExpression (op, property, data)
                        {
                        UseDisplayValue = true // by default, modify the expression to search against display values instead of native criterion. Clients can change this to false to search against native properties.
                        };
                
                }
            else if (RelationalOperator.ISNULL == op || RelationalOperator.ISNOTNULL == op)
                {
                // IsNull and IsNotNull skip Validate and ignore the editor entirely.
                return new PropertyExpression (op, property, string.Empty)
                        {
                        UseDisplayValue = true // by default, modify the expression to search against display values instead of native criterion. Clients can change this to false to search against native properties.
                        };
                }

            // Validate user entered data
            if (!m_valueControl.Validate())
                return null;

            // A null Value is accepted only for the string type, compared by reference to the
            // shared StringType object. Any other type shows the no-value message.
            if (null == m_valueControl.Value)
                {
                // It IS okay to compare an empty string against PropertyType.String. 
                if ((object) property.Type == (object) ECObjects.ECObjects.StringType)
                    {
                    return new PropertyExpression (op, property, string.Empty)
                        {
                        UseDisplayValue = true // by default, modify the expression to search against display values instead of native criterion. Clients can change this to false to search against native properties.
                        };
                    }

                // prevent criterion from getting added to the where criterion list, show message
                string msg = LocalizedStrings.PropertyPanel_NoValueEntered;
                string caption = LocalizedStrings.QueryForm_Title;
                RightToLeftAwareMessageBox.Show (this, msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
                }

            // NOTE: May throw ArgumentException if value is incompatible with property.Type; but we validate before.
            return new PropertyExpression (op, property, m_valueControl.Value)
                {
                UseDisplayValue = true // by default, modify the expression to search against display values instead of native criterion. Clients can change this to false to search against native properties.
                };
            }

        /// <summary>
        /// Edit mode never touches the flag, and false always clears it. True sets it only for
        /// primitive types other than int, double and long. A null property or non-primitive type
        /// leaves it unchanged.
        /// </summary>
        private void SetModifiedFlag (IECProperty property, bool value)
            {
            // Don't set the flag when we're loading data to edit.
            if (null == m_queryControl || m_queryControl.WhereControl.EditMode)
                return;

            // We do not want the text box to warn the user when the condition/field is simply cleared
            if (!value)
                {
                m_queryControl.WhereControl.Modified = false;
                return;
                }

            // Skip number fields for the purposes of this test
            if (null != property)
                {
                IECPrimitiveType type = property.Type as IECPrimitiveType;
                if (null == type)
                    return;

                if (typeof(int) != type.NativeCLRType && typeof(double) != type.NativeCLRType && typeof(long) != type.NativeCLRType)
                    m_queryControl.WhereControl.Modified = true;
                }
            }

        private void Reset()
            {
            // Deselecting fires propertyComboBox_SelectedIndexChanged, which clears the values and
            // then returns early.
            m_propertyComboBox.SelectedIndex = -1;
            // When Equal To differs from the current choice,
            // conditionComboBox_SelectedIndexChanged runs. It brings back the value editor and
            // removes the expression builder button.
            m_conditionComboBox.SelectedItem = AUIQueryBuilder.RelationalOperatorToString (RelationalOperator.EQ);
            // This is the same default editor OnClassChanged installs: string type with no class.
            m_valueControl.InitializeControl(ECObjects.ECObjects.StringType.NativeCLRType, null);

            m_propertyComboBox.Focus();
            }
        #endregion

        protected override void Dispose (bool disposing)
            {
            // components owns the image list and the expression builder menu, both created with it
            // as container.
            if (disposing && (components != null))
                components.Dispose ();

            base.Dispose (disposing);
            }

        private void InitializeComponent ()
            {
            this.components = new System.ComponentModel.Container ();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (CustomPropertyPanel));
            this.m_imageList = new System.Windows.Forms.ImageList (this.components);
            this.m_conditionComboBox = new Bentley.UI.Controls.WinForms.HoverComboBox ();
            this.m_panelValueList = new System.Windows.Forms.Panel ();
            this.m_buttonSelect = new System.Windows.Forms.Button ();
            this.m_textBoxValueList = new Bentley.UI.Controls.WinForms.PromptedTextBox ();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel ();
            this.m_propertyComboBox = new Bentley.EC.Controls.IECPropertyComboBox ();
            this.m_valueControl = new Bentley.EC.Controls.ECPropertyValueEditorControl ();
            this.m_buttonExpressionBuilder = new System.Windows.Forms.Button ();
            this.m_expressionBuilderMenu = new System.Windows.Forms.ContextMenuStrip (this.components);
            this.m_toolStripMenuItemAny = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_toolStripMenuItemSingleCharacter = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_toolStripMenuItemStartsWith = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_toolStripMenuItemEndsWith = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_toolStripMenuItemMatchEntireText = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_toolStripMenuItemAND = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_toolStripMenuItemOR = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_toolStripMenuItemButNot = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_toolStripMenuItemLogicalGrouping = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_toolStripMenuItemCharacterRange = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_toolStripMenuItemNumberRange = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_toolStripMenuItemNumberLessThan = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_toolStripMenuItemAsterisk = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_toolStripMenuItemQuestionMark = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_toolStripMenuItemAmpersand = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_toolStripMenuItemHyphen = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_toolStripMenuItemLeftSquareBracket = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_toolStripMenuItemRightSquareBracket = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_toolStripMenuItemLeftParentheses = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_toolStripMenuItemRightParentheses = new System.Windows.Forms.ToolStripMenuItem ();
            this.m_expressionBuilderToolTip = new System.Windows.Forms.ToolTip ();
            this.m_panelValueList.SuspendLayout ();
            this.tableLayoutPanel1.SuspendLayout ();
            this.SuspendLayout ();
            // 
            // m_imageList
            // 
            this.m_imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources (this.m_imageList, "m_imageList");
            this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // m_conditionComboBox
            // 
            resources.ApplyResources (this.m_conditionComboBox, "m_conditionComboBox");
            this.m_conditionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_conditionComboBox.Name = "m_conditionComboBox";
            this.m_conditionComboBox.ShowToolTip = true;
            this.m_conditionComboBox.SelectedIndexChanged += new System.EventHandler (this.conditionComboBox_SelectedIndexChanged);
            // 
            // m_panelValueList
            // 
            resources.ApplyResources (this.m_panelValueList, "m_panelValueList");
            this.m_panelValueList.Controls.Add (this.m_buttonSelect);
            this.m_panelValueList.Controls.Add (this.m_textBoxValueList);
            this.m_panelValueList.Name = "m_panelValueList";
            // 
            // m_buttonSelect
            // 
            resources.ApplyResources (this.m_buttonSelect, "m_buttonSelect");
            this.m_buttonSelect.Name = "m_buttonSelect";
            this.m_buttonSelect.UseVisualStyleBackColor = true;
            this.m_buttonSelect.Click += new System.EventHandler (this.buttonSelect_Click);
            // 
            // m_textBoxValueList
            // 
            resources.ApplyResources (this.m_textBoxValueList, "m_textBoxValueList");
            this.m_textBoxValueList.FocusSelect = true;
            this.m_textBoxValueList.IsPromptDisplayed = true;
            this.m_textBoxValueList.Name = "m_textBoxValueList";
            this.m_textBoxValueList.PromptForeColor = System.Drawing.Color.DarkGray;
            this.m_textBoxValueList.PromptText = Bentley.EC.Controls.LocalizedStrings.CustomPropertyPanel_ClickButtonToAdd;
            // Read-only, so values arrive only through the Select button's value-list form.
            this.m_textBoxValueList.ReadOnly = true;
            this.m_textBoxValueList.TextChanged += new System.EventHandler (this.m_textBoxValueList_TextChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources (this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.Controls.Add (this.m_propertyComboBox, 0, 0);
            this.tableLayoutPanel1.Controls.Add (this.m_conditionComboBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add (this.m_valueControl, 2, 0);
            // Both controls occupy cell (2, 0). Column 3 stays empty here and receives the
            // expression builder button on demand.
            this.tableLayoutPanel1.Controls.Add (this.m_panelValueList, 2, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // m_propertyComboBox
            // 
            this.m_propertyComboBox.AllowItemTextWrapping = true;
            resources.ApplyResources (this.m_propertyComboBox, "m_propertyComboBox");
            this.m_propertyComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_propertyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_propertyComboBox.ImageList = this.m_imageList;
            this.m_propertyComboBox.Name = "m_propertyComboBox";
            this.m_propertyComboBox.SelectedProperty = null;
            this.m_propertyComboBox.ShowDisplayLabel = true;
            // Sorted, so the list order is not the order in which OnClassChanged adds the items.
            this.m_propertyComboBox.Sorted = true;
            this.m_propertyComboBox.ShowToolTip = true;
            this.m_propertyComboBox.SelectedIndexChanged += new System.EventHandler (this.propertyComboBox_SelectedIndexChanged);
            // 
            // m_valueControl
            // 
            resources.ApplyResources (this.m_valueControl, "m_valueControl");
            this.m_valueControl.AutoSize = false;
            this.m_valueControl.Editor = null;
            this.m_valueControl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.m_valueControl.Name = "m_valueControl";
            this.m_valueControl.StringValue = "";
            this.m_valueControl.TabStop = true;
            this.m_valueControl.TextChanged += new System.EventHandler (this.valueTextBox_TextChanged);
            this.m_valueControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.valueTextBox_KeyDown);
            // 
            // m_buttonExpressionBuilder
            // 
            resources.ApplyResources (this.m_buttonExpressionBuilder, "m_buttonExpressionBuilder");
            this.m_buttonExpressionBuilder.Name = "m_buttonExpressionBuilder";
            this.m_buttonExpressionBuilder.UseVisualStyleBackColor = true;
            this.m_buttonExpressionBuilder.Click += new System.EventHandler (this.ExpressionBuilderButton_Click);
            this.m_expressionBuilderToolTip.SetToolTip (this.m_buttonExpressionBuilder, Bentley.EC.Controls.LocalizedStrings.CustomPropertyPanel_ExpressionBuilderToolTip);
            // 
            // m_expressionBuilderMenu
            // 
            resources.ApplyResources (this.m_expressionBuilderMenu, "m_expressionBuilderMenu");
            this.m_expressionBuilderMenu.Name = "m_expressionBuilderMenu";
            // ItemClicked switches on the item Names assigned below.
            this.m_expressionBuilderMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler (this.m_expressionBuilderMenu_ItemClicked);
            // 
            // m_toolStripMenuItemAny
            // 
            this.m_toolStripMenuItemAny.Name = "m_toolStripMenuItemAny";
            resources.ApplyResources (this.m_toolStripMenuItemAny, "m_toolStripMenuItemAny");
            // 
            // m_toolStripMenuItemSingleCharacter
            // 
            this.m_toolStripMenuItemSingleCharacter.Name = "m_toolStripMenuItemSingleCharacter";
            resources.ApplyResources (this.m_toolStripMenuItemSingleCharacter, "m_toolStripMenuItemSingleCharacter");
            // 
            // m_toolStripMenuItemStartsWith
            // 
            this.m_toolStripMenuItemStartsWith.Name = "m_toolStripMenuItemStartsWith";
            resources.ApplyResources (this.m_toolStripMenuItemStartsWith, "m_toolStripMenuItemStartsWith");
            // 
            // m_toolStripMenuItemEndsWith
            // 
            this.m_toolStripMenuItemEndsWith.Name = "m_toolStripMenuItemEndsWith";
            resources.ApplyResources (this.m_toolStripMenuItemEndsWith, "m_toolStripMenuItemEndsWith");
            // 
            // m_toolStripMenuItemMatchEntireText
            // 
            this.m_toolStripMenuItemMatchEntireText.Name = "m_toolStripMenuItemMatchEntireText";
            resources.ApplyResources (this.m_toolStripMenuItemMatchEntireText, "m_toolStripMenuItemMatchEntireText");
            // 
            // m_toolStripMenuItemAND
            // 
            this.m_toolStripMenuItemAND.Name = "m_toolStripMenuItemAND";
            resources.ApplyResources (this.m_toolStripMenuItemAND, "m_toolStripMenuItemAND");
            // 
            // m_toolStripMenuItemOR
            // 
            this.m_toolStripMenuItemOR.Name = "m_toolStripMenuItemOR";
            resources.ApplyResources (this.m_toolStripMenuItemOR, "m_toolStripMenuItemOR");
            // 
            // m_toolStripMenuItemButNot
            // 
            this.m_toolStripMenuItemButNot.Name = "m_toolStripMenuItemButNot";
            resources.ApplyResources (this.m_toolStripMenuItemButNot, "m_toolStripMenuItemButNot");
            // 
            // m_toolStripMenuItemLogicalGrouping
            // 
            this.m_toolStripMenuItemLogicalGrouping.Name = "m_toolStripMenuItemLogicalGrouping";
            resources.ApplyResources (this.m_toolStripMenuItemLogicalGrouping, "m_toolStripMenuItemLogicalGrouping");
            // 
            // m_toolStripMenuItemCharacterRange
            // 
            this.m_toolStripMenuItemCharacterRange.Name = "m_toolStripMenuItemCharacterRange";
            resources.ApplyResources (this.m_toolStripMenuItemCharacterRange, "m_toolStripMenuItemCharacterRange");
            // 
            // m_toolStripMenuItemNumberRange
            // 
            this.m_toolStripMenuItemNumberRange.Name = "m_toolStripMenuItemNumberRange";
            resources.ApplyResources (this.m_toolStripMenuItemNumberRange, "m_toolStripMenuItemNumberRange");
            // 
            // m_toolStripMenuItemNumberLessThan
            // 
            this.m_toolStripMenuItemNumberLessThan.Name = "m_toolStripMenuItemNumberLessThan";
            resources.ApplyResources (this.m_toolStripMenuItemNumberLessThan, "m_toolStripMenuItemNumberLessThan");
            // 
            // m_toolStripMenuItemAsterisk
            // 
            this.m_toolStripMenuItemAsterisk.Name = "m_toolStripMenuItemAsterisk";
            resources.ApplyResources (this.m_toolStripMenuItemAsterisk, "m_toolStripMenuItemAsterisk");
            // 
            // m_toolStripMenuItemQuestionMark
            // 
            this.m_toolStripMenuItemQuestionMark.Name = "m_toolStripMenuItemQuestionMark";
            resources.ApplyResources (this.m_toolStripMenuItemQuestionMark, "m_toolStripMenuItemQuestionMark");
            // 
            // m_toolStripMenuItemAmpersand
            // 
            this.m_toolStripMenuItemAmpersand.Name = "m_toolStripMenuItemAmpersand";
            resources.ApplyResources (this.m_toolStripMenuItemAmpersand, "m_toolStripMenuItemAmpersand");
            // 
            // m_toolStripMenuItemHyphen
            // 
            this.m_toolStripMenuItemHyphen.Name = "m_toolStripMenuItemHyphen";
            resources.ApplyResources (this.m_toolStripMenuItemHyphen, "m_toolStripMenuItemHyphen");
            // 
            // m_toolStripMenuItemLeftSquareBracket
            // 
            this.m_toolStripMenuItemLeftSquareBracket.Name = "m_toolStripMenuItemLeftSquareBracket";
            resources.ApplyResources (this.m_toolStripMenuItemLeftSquareBracket, "m_toolStripMenuItemLeftSquareBracket");
            // 
            // m_toolStripMenuItemRightSquareBracket
            // 
            this.m_toolStripMenuItemRightSquareBracket.Name = "m_toolStripMenuItemRightSquareBracket";
            resources.ApplyResources (this.m_toolStripMenuItemRightSquareBracket, "m_toolStripMenuItemRightSquareBracket");
            // 
            // m_toolStripMenuItemLeftParentheses
            // 
            this.m_toolStripMenuItemLeftParentheses.Name = "m_toolStripMenuItemLeftParentheses";
            resources.ApplyResources (this.m_toolStripMenuItemLeftParentheses, "m_toolStripMenuItemLeftParentheses");
            // 
            // m_toolStripMenuItemRightParentheses
            // 
            this.m_toolStripMenuItemRightParentheses.Name = "m_toolStripMenuItemRightParentheses";
            resources.ApplyResources (this.m_toolStripMenuItemRightParentheses, "m_toolStripMenuItemRightParentheses");
            // 
            // CustomPropertyPanel
            // 
            this.Controls.Add (this.tableLayoutPanel1);
            this.Name = "CustomPropertyPanel";
            resources.ApplyResources (this, "$this");
            this.m_panelValueList.ResumeLayout (false);
            this.m_panelValueList.PerformLayout ();
            this.tableLayoutPanel1.ResumeLayout (false);
            this.ResumeLayout (false);
            this.PerformLayout ();

            }
        }
    }
