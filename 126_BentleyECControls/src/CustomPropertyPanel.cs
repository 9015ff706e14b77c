/*
 * Provides a WinForms search panel in which the user picks one property of the current search
 * classes, a relational operator and a value, and turns that choice into a PropertyExpression
 * wrapped in a CustomPropertyPanelCriterion. OnClassChanged must run first: it stores the parent
 * QueryForm and its AUIQueryBuilder and fills the property list. Later events depend on both.
 * Picking a property adjusts the operator list and sets up the value editor. Picking an operator
 * switches between the single-value editor, the value-list panel and the expression builder
 * button. Adding or accepting builds the expression from the current selections, and the text and
 * selection handlers keep the WhereControl's Modified flag in step with whether usable input is
 * pending.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;

using Bentley.EC.AbstractUI;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects;
using Bentley.ECObjects.Lightweight;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.EC.Plugin;
using Bentley.ECSystem;
using Bentley.Geometry.Common;
using Bentley.UI.Controls.WinForms;

namespace Bentley.EC.Controls
  {
  /// <summary>
  /// Acts as the renderer of one custom criterion type and as the hook that raises
  /// SyntaxGuidanceMenuRequested before the Like syntax menu opens.
  /// </summary>
  internal class CustomPropertyPanel :
    UserControl, ICustomCriterionRenderer, ISyntaxGuidanceMenuHook
    {
    /// <summary>
    /// Returned by both the Name and the CriterionName members of ICustomCriterionRenderer.
    /// </summary>
    internal const string CRITERIONNAME = "Bentley.EC.Controls.PropertyPanelCriterion";
    /// <summary>
    /// Set only by OnEditCriterion; OnAccept writes the rebuilt expression into it and throws while
    /// it is still null.
    /// </summary>
    private CustomPropertyPanelCriterion m_customCriterion = null;
    /// <summary>
    /// Taken from the parent form in OnClassChanged; supplies the search classes, the search type,
    /// the connection and the list that criteria are added to.
    /// </summary>
    private AUIQueryBuilder m_queryBuilder = null;
    /// <summary>
    /// Null until OnClassChanged runs; while it is null, the handlers that update
    /// WhereControl.Modified return without doing anything.
    /// </summary>
    private QueryForm m_queryForm = null;

    /// <summary>
    /// Ctor
    /// </summary>
    public CustomPropertyPanel()
      {
      // Must come first, because every control and the image list used below are created there.
      InitializeComponent();

      //The problem of using "pin.ico" on ListView items is that the 16x16 picture is stretched to fit to
      //the column width, which is undesirable. Instead, use ImageList that takes
      //16x16 icon representation as they are.
      m_imageList.ImageStream = (ImageListStreamer)Resource.ResourceManager.GetObject("imageList.ImageStream");


      // Load the relational operators
      foreach (RelationalOperator rel in Enum.GetValues(typeof(RelationalOperator)))
        {
        // IsNull and IsNotNull are listed only when QueryForm.ShowIsNullOperators allows them;
        // Regex is never listed. Like and NotLike start in enum order but are later removed or
        // moved to the end per property by AddRemoveLikeNotLikeOperators.
        if (QueryForm.ShowIsNullOperators || (rel != RelationalOperator.IsNull && rel != RelationalOperator.IsNotNull))
          {
          if (rel != RelationalOperator.Regex)   //Hide the Regex Operator
            {
            m_conditionComboBox.Items.Add(AUIQueryBuilder.RelationalOperatorToString(rel));
            }
          }
        }

      // Selection is matched by string equality, so the default has to be built with the same
      // RelationalOperatorToString call used to add the items.
      m_conditionComboBox.SelectedItem = AUIQueryBuilder.RelationalOperatorToString(RelationalOperator.EqualTo);
      }


    /// <summary>
    /// This is fired whenever the context menu that Expression builder is about to popup
    /// By hook into this event, subscriber can add/remove/change menu items and by using the 
    /// attached PropertyValueControl, the subscriber can change the final query syntax guidance to be used
    /// </summary>
    public event EventHandler<SyntaxGuidanceMenuEventArgs> SyntaxGuidanceMenuRequested;

    /// <summary>
    /// Subscribers may add, remove or change menu items; ExpressionBuilderButton_Click rechecks the
    /// item count after this returns.
    /// </summary>
    private void OnSyntaxGuidanceMenuRequested(SyntaxGuidanceMenuEventArgs e)
      {
      if (SyntaxGuidanceMenuRequested != null)
        {
        SyntaxGuidanceMenuRequested(this, e);
        }
      }

    #region ICustomCriterionRenderer Members

    #region get-only Properties
    /// <summary>
    /// Name of the PropertyPanel
    /// </summary>
    public string Label
      {
      get { return LocalizedStrings.PropertyPanelLabel; }
      }


    /// <summary>
    /// A description of the PropertyPanel
    /// </summary>
    public string Description
      {
      get { return LocalizedStrings.PropertyPanelDescription; }
      }


    /// <summary>
    /// Gets the image for the PropertyPanel
    /// </summary>
    public Image Image
      {
      // Builds a new ComponentResourceManager on every get, so each read loads the image from the
      // resources again.
      get
        {
        System.ComponentModel.ComponentResourceManager resources =
          new System.ComponentModel.ComponentResourceManager(typeof (CustomPropertyPanel));
        return ((Image) (resources.GetObject("Properties.Image")));
        }
      }

    /// <summary>
    /// Uses the same constant as CriterionName, so both identify this renderer by one string.
    /// </summary>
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
    /// Is this CriterionPane possible for the selected classes?
    /// </summary>
    public bool CanDisplay(IEnumerable<IECClass> classes)
      {
      // Accepts any set of classes, including an empty one.
      return true;
      }


    /// <summary>
    /// This function is called when the search class changes.
    /// This allows the plugin to cache the selected class value 
    /// </summary>
    public void OnClassChanged(QueryForm parent)
      {
      // Both references are kept for later handlers: AddRemoveLikeNotLikeOperators,
      // FindFirstSearchClass and CreateCriterion read m_queryBuilder, and the Modified bookkeeping
      // uses m_queryForm.
      m_queryForm = parent;

      m_queryBuilder = parent.QueryBuilder;

      m_propertyComboBox.Items.Clear();

      // Reset to the default/common value control state
      m_valueControl.InitializeControl(ECObjects.ECObjects.StringType.NativeCLRType, null);

      // Reset the combo box state
      m_conditionComboBox.SelectedItem = AUIQueryBuilder.RelationalOperatorToString(RelationalOperator.EqualTo);

      // A Class search offers only the properties common to all search classes, while an Instance
      // search offers every property of any search class.
      IList<IECProperty> allProperties;
      if (m_queryBuilder.SearchType == SearchType.Class)
        {
        allProperties = m_queryBuilder.GetCommonPropertiesOfSearchClasses();
        }
      else
        {
        allProperties = m_queryBuilder.GetAllPropertiesOfSearchClasses();
        }
      foreach (IECProperty prop in allProperties)
        {
        // Only visible primitive properties are listed; structs, arrays and hidden properties are
        // skipped.
        if ((false == ECPropertyPane.IsHidden(prop)) && (prop.Type is IECPrimitiveType))
          {
          Type theType = ((IECPrimitiveType)prop.Type).NativeCLRType;

          // Check if the property is not geometry of type IGeometry. If so do not add to list
          if (!theType.Equals(typeof(IGeometry)) && !ECGeometryType.TypeInheritsFromIGeometry(theType))
            {
            // Image index by type: string gives 0, DateTime 2, anything else 1; an Instance search
            // shifts each by 5, so a string property there gets 5 and a DateTime gets 7.
            int imageIndex = 1; // blank status icon
            if (((IECPrimitiveType)prop.Type).NativeCLRType == typeof(DateTime))
              {
              imageIndex = 2; // icon for dates
              }
            else if (((IECPrimitiveType)prop.Type).NativeCLRType == typeof(string))
              {
              imageIndex = 0; // string A icon
              }

            if (m_queryBuilder.SearchType == SearchType.Instance)
              {
              imageIndex = imageIndex + 5; // icons for instances on right
              }

            m_propertyComboBox.Items.Add(new PropertyItem(prop, imageIndex));
            }
          }
        }
      }


    /// <summary>
    /// This function is called when the user hits the 'AddCriterion' button.
    /// Create the criterion for the plugin
    /// </summary>
    public ICustomCriterion OnAddCriterion()
      {
      // Without a property, a warning is shown and null is returned so the caller adds nothing.
      IECProperty property = m_propertyComboBox.SelectedProperty;
      if (null == property)
        {
        // Show a message to let the user know that no property has been selected.
        string content = (LocalizedStrings.PropertyPanel_NoPropertySelected);
        string caption = (LocalizedStrings.QueryForm_Title);
        RightToLeftAwareMessageBox.Show(this, content, caption,
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
        return null;
        }
      // Errors inside CreateCriterion (missing list or value) are reported there by message box,
      // and null comes back.
      ICustomCriterion criterion = CreateCriterion();

      // If the PropertyExpression is invalid, CreateCriterion returns null.
      if (null != criterion)
        {
        // Reset the text box after the 'AddCriterion' has been successful.
        ClearPropertyValue();
        }

      // Runs on success and failure alike. Setting the property index to -1 fires
      // propertyComboBox_SelectedIndexChanged, which also clears the value fields.
      Reset();

      return criterion;
      }

    /// <summary>
    /// Only valid after OnEditCriterion has set m_customCriterion. It returns false and leaves the
    /// panel unchanged when the expression cannot be built, so the user can correct the input.
    /// </summary>
    public bool OnAccept()
      {
      if (null == m_customCriterion)
        {
        throw new Exception("Custom Criterion has not been created.");
        }

      AUIQueryBuilder.StringToRelationalOperator((string)m_conditionComboBox.SelectedItem);

      // Create the PropertyExpression.
      PropertyExpression propExp = CreatePropertyExpression();

      // If the PropertyExpression is invalid, CreatePropertyExpression returns null.
      if (null == propExp)
        {
        return false;
        }
      // The edited criterion object is updated in place instead of being replaced.
      m_customCriterion.WhereCriterion = propExp;

      // Clears the pending-change flag so the form no longer treats the panel as holding unsaved
      // input.
      if (m_queryForm != null)
        {
        m_queryForm.WhereControl.Modified = false;
        }

      Reset();

      return true;
      }


    /// <summary>
    /// Expects a CustomPropertyPanelCriterion whose WhereCriterion is a PropertyExpression; any
    /// other argument gives a null here and fails on the next line.
    /// </summary>
    public void OnEditCriterion(QueryForm parent, ICustomCriterion customCriterion)
      {
      m_customCriterion = customCriterion as CustomPropertyPanelCriterion;
      // The order below matters. Selecting the property fires its handler, which clears values and
      // rebuilds the editor; setting the operator then toggles the editor or list panel; the value
      // is written last so it is not wiped.
      PropertyExpression propExp = m_customCriterion.WhereCriterion as PropertyExpression;

      // Set the property combo.
      m_propertyComboBox.Select(propExp.LeftSideString);

      //Select the correct relational operator in the Combo Box
      RelationalOperator relOp = propExp.Operator;
      // Operators hidden from the list, such as Regex, find no matching item here.
      m_conditionComboBox.SelectedItem = AUIQueryBuilder.RelationalOperatorToString(relOp);

      // Set the Value Control
      if (RelationalOperator.In == relOp || RelationalOperator.NotIn == relOp)
        {
        // The list box shows the formatted text, while Tag keeps the values array that
        // CreatePropertyExpression and ValueListForm read back as object[].
        m_textBoxValueList.Text = propExp.RightSideString;
        m_textBoxValueList.Tag = propExp.RightSide;
        }
      else if (relOp == RelationalOperator.IsNull || relOp == RelationalOperator.IsNotNull)
        {
        // Null operators carry no right side, so the editor is blanked instead of showing the
        // stored empty string.
        m_valueControl.Value = string.Empty;
        }
      else
        {
        m_valueControl.Value = propExp.RightSide;
        }
      }


    /// <summary>
    /// Does nothing before OnClassChanged has supplied the parent form.
    /// </summary>
    public void OnCancel()
      {
      if (m_queryForm != null)
        {
        m_queryForm.WhereControl.Modified = false;
        Reset();
        }
      }
    #endregion

    /// <summary>
    /// Enter commits the entry: while the WhereControl is editing an existing criterion it triggers
    /// the accept button; otherwise it builds a new criterion and adds it straight to the query
    /// builder.
    /// </summary>
    private void valueTextBox_KeyDown(object sender, KeyEventArgs e)
      {
      if (e.KeyCode == Keys.Return)
        {
        if (m_queryForm.WhereControl.EditMode)
          {
          m_queryForm.WhereControl.ClickAccept();
          }
        else
          {
          // The flag is cleared before adding, so the form no longer counts the value as pending
          // once it has become a criterion.
          SetModifiedFlag(m_propertyComboBox.SelectedProperty, false);

          ICustomCriterion criterion = OnAddCriterion();
          if (null != criterion)
            {
            m_queryBuilder.Add(criterion);
            ClearPropertyValue();
            }
          }
        }
      }

    /// <summary>
    /// Fires on user picks and also when Reset or OnClassChanged change the list; the -1 case below
    /// is the reset path.
    /// </summary>
    private void propertyComboBox_SelectedIndexChanged(object sender, EventArgs e)
      {
      ClearPropertyValue();

      // Don't forget to check for no selections.
      if (-1 == m_propertyComboBox.SelectedIndex)
        {
        return;
        }

      IECProperty selectedProperty = m_propertyComboBox.SelectedProperty;
      // Marks input as pending at once for non-numeric properties; numeric ones wait until
      // valueTextBox_TextChanged sees a parsable number.
      SetModifiedFlag(selectedProperty, true);

      AddRemoveLikeNotLikeOperators(selectedProperty);

      // Lightweight properties get an editor built only from their CLR type; full properties get
      // one built from the property and the first search class that defines it, which may be null.
      if (selectedProperty is LightweightProperty)
        {
        IECPrimitiveType primType = selectedProperty.Type as IECPrimitiveType;
        m_valueControl.InitializeControl(primType.NativeCLRType, null);
        }
      else
        {
        m_valueControl.InitializeControl(selectedProperty,
                                         FindFirstSearchClass(selectedProperty.Name));
        }
      }

    /// <summary>
    /// Offers Like and NotLike only when three tests pass: any type converter of the property
    /// supports generic filter syntax, the property's CLR type is string, and a connected provider
    /// reports support for filter expressions. A property with no converter passes the first test.
    /// A null property changes nothing.
    /// </summary>
    private void AddRemoveLikeNotLikeOperators(IECProperty property)
      {
      string strLike = AUIQueryBuilder.RelationalOperatorToString(RelationalOperator.Like);
      string strNotLike = AUIQueryBuilder.RelationalOperatorToString(RelationalOperator.NotLike);

      if (property != null)
        {
        TypeConverter converter = null;
        ISupportFilterSyntax filterConverter = null;

        bool showLikeNotLike = true;
        // A converter that exists but does not implement ISupportFilterSyntax also disables Like.
        if ((converter = ECPropertyPane.GetTypeConverterInstance(property, false)) != null)
          {
          filterConverter = converter as ISupportFilterSyntax;
          if (filterConverter == null || !filterConverter.SupportsFilterSyntax(FilterSyntaxType.Generic))
            {
            showLikeNotLike = false;
            }
          }

        IECPrimitiveType primType = property.Type as IECPrimitiveType;
        if (primType == null || typeof(string) != primType.NativeCLRType)
          {
          // Do not show the like operator for anything other than strings.
          showLikeNotLike = false;
          }

        // A connectionless builder skips the provider query, so only the converter and type tests
        // apply there.
        if (showLikeNotLike && !m_queryBuilder.Connectionless)
          {
          // The provider policy is requested again for each property selection, asking only about
          // the SupportsFilterExpressions assertion.
          PersistenceService persistenceService = PersistenceServiceFactory.GetService();
          PersistenceServicePolicy policy =
            persistenceService.GetProviderPolicy(m_queryBuilder.Connection.RepositoryIdentifier.ECPluginID,
                                                 null,
                                                 new string[] { PersistenceServicePolicy.PolicyAssertionNames.SupportsFilterExpressions });

          if (!policy.SupportsFilterExpressions.Supported)
            {
            // Do not show the like operator for property expression not supported by the provider.
            showLikeNotLike = false;
            }
          }

        // IndexOf guards keep each operator from being added twice when several string properties
        // are picked in a row.
        if (showLikeNotLike)
          {
          // Check if the 'like' operator has already been added.
          if (-1 == m_conditionComboBox.Items.IndexOf(strLike))
            {
            // Add the 'like' operator to the end of the list.
            m_conditionComboBox.Items.Add(strLike);
            }

          // Add the 'not like' operator.
          if (-1 == m_conditionComboBox.Items.IndexOf(strNotLike))
            {
            // Add the 'not like' operator to the end of the list.
            m_conditionComboBox.Items.Add(strNotLike);
            }
          }
        else
          {
          // Check if the user has selected 'like' or 'not like' operator.
          if (null != m_conditionComboBox.SelectedItem)
            {
            // Switches to EqualTo before the items are removed, so the selection never points at
            // an operator that has left the list.
            RelationalOperator oper = AUIQueryBuilder.StringToRelationalOperator(m_conditionComboBox.SelectedItem.ToString());
            if (RelationalOperator.Like == oper || RelationalOperator.NotLike == oper)
              {
              m_conditionComboBox.SelectedItem = AUIQueryBuilder.RelationalOperatorToString(RelationalOperator.EqualTo);
              }
            }


          // Remove the 'like' operator.
          if (-1 != m_conditionComboBox.Items.IndexOf(strLike))
            {
            m_conditionComboBox.Items.Remove(strLike);
            }

          // Remove the 'not like' operator.
          if (-1 != m_conditionComboBox.Items.IndexOf(strNotLike))
            {
            m_conditionComboBox.Items.Remove(strNotLike);
            }
          }
        }
      }

    /// <summary>
    /// Looks at the classes configured in the QueryBuilder for one that extends the property passed in
    /// </summary>
    private IECClass FindFirstSearchClass(string propertyName)
      {
      // Scans the builder's classes in order and returns the first whose indexer finds the
      // property name, or null when none does.
      foreach (IECClass classInfo in m_queryBuilder.Classes)
        {
        if (classInfo[propertyName] != null)
          {
          return classInfo;
          }
        }

      return null;
      }

    /// <summary>
    /// The -1 case occurs while the list changes under Reset or the Like removal, and nothing is
    /// updated then.
    /// </summary>
    private void conditionComboBox_SelectedIndexChanged(object sender, EventArgs e)
      {
      // Don't forget to check for no selections.
      if (-1 == m_conditionComboBox.SelectedIndex)
        {
        return;
        }

      RelationalOperator oper = AUIQueryBuilder.StringToRelationalOperator((string)m_conditionComboBox.SelectedItem);
      bool needValueList =
        RelationalOperator.In == oper || RelationalOperator.NotIn == oper;

      // Either the single value control or the value list is shown.
      m_valueControl.Visible = !needValueList;
      // Both controls share table cell (2, 0), so only one of them is visible at a time.
      m_panelValueList.Visible = needValueList;

      if (oper == RelationalOperator.IsNull || oper == RelationalOperator.IsNotNull)
        {
        // Null tests ignore any value, so the editor is disabled and emptied.
        m_valueControl.Enabled = false;
        m_valueControl.Text = string.Empty;
        }
      else
        {
        m_valueControl.Enabled = true;
        }

      // With a list operator the editor is hidden, so this clears Modified until a list is chosen
      // and m_textBoxValueList_TextChanged sets it again.
      SetModifiedFlag(m_propertyComboBox.SelectedProperty, m_valueControl.Visible);

      //If the relational operator is RelationalOperator.Like or RelationalOperator.NotLike 
      //show the Expression Builder button
      if (RelationalOperator.Like == oper || RelationalOperator.NotLike == oper)
        {
        // Without a parent form the button is shown; otherwise the form's
        // ShowSyntaxGuidanceMenuForLikeOperator setting decides.
        bool displayExpressionBuilderButton = null == m_queryForm || m_queryForm.ShowSyntaxGuidanceMenuForLikeOperator;
        if (displayExpressionBuilderButton
            && false == tableLayoutPanel1.Controls.Contains(m_buttonExpressionBuilder))
          {
          // Add the ExpressionBuilderButton
          tableLayoutPanel1.Controls.Add(m_buttonExpressionBuilder, 3, 0);
          // Column 3 is kept at width 0 while the button is absent and widened to 24 when it is
          // placed there.
          tableLayoutPanel1.ColumnStyles[3].Width = 24;
          }
        }
      else
        {
        //If the relational operator is neither  RelationalOperator.Like nor RelationalOperator.NotLike hide the
        //Expression Builder button
        if (tableLayoutPanel1.Controls.Contains(m_buttonExpressionBuilder))
          {
          // Remove the ExpressionBuilderButton
          tableLayoutPanel1.Controls.Remove(m_buttonExpressionBuilder);
          // Collapsing the column returns its space to the other cells.
          tableLayoutPanel1.ColumnStyles[3].Width = 0;
          }
        }
      }

    /// <summary>
    /// Fills the menu with its full default item set whenever it is empty, which includes the first
    /// click.
    /// </summary>
    private void ExpressionBuilderButton_Click(object sender, EventArgs e)
      {
      if (m_expressionBuilderMenu.Items.Count == 0)
        {
        // Add the items to context menu
        m_expressionBuilderMenu.Items.AddRange(new ToolStripItem[]
          {
          m_toolStripMenuItemAny,
          m_toolStripMenuItemSingleCharacter,
          m_toolStripMenuItemStartsWith,
          m_toolStripMenuItemEndsWith,
          m_toolStripMenuItemMatchEntireText,
          m_toolStripMenuItemAND,
          m_toolStripMenuItemOR,
          m_toolStripMenuItemButNot,
          m_toolStripMenuItemLogicalGrouping,
          m_toolStripMenuItemCharacterRange,
          m_toolStripMenuItemNumberRange,
          m_toolStripMenuItemNumberLessThan,
          m_toolStripMenuItemAsterisk,
          m_toolStripMenuItemQuestionMark,
          m_toolStripMenuItemAmpersand,
          m_toolStripMenuItemHyphen,
          m_toolStripMenuItemLeftSquareBracket,
          m_toolStripMenuItemRightSquareBracket,
          m_toolStripMenuItemLeftParentheses,
          m_toolStripMenuItemRightParentheses
          });
        }

      //Raise this event to initialize the context menu.
      OnSyntaxGuidanceMenuRequested(new SyntaxGuidanceMenuEventArgs(m_expressionBuilderMenu, m_valueControl));

      // A subscriber may have removed every item, and an empty menu is not shown.
      if (m_expressionBuilderMenu.Items.Count == 0)
        {
        return;
        }

      // The menu opens to the right of the button, offset by the button's width from its screen
      // position.
      Point location = PointToScreen(m_buttonExpressionBuilder.Location);
      m_expressionBuilderMenu.Show(location.X + m_buttonExpressionBuilder.Width,
                                   location.Y);
      }

    /// <summary>
    /// Dispatches on the item Name assigned in InitializeComponent, so renaming an item there
    /// breaks its case here. Most cases insert a token at the caret and move the caret past it; for
    /// example, text "abc" with the caret at 1 and AND gives "a &amp; bc" with the caret at 4.
    /// </summary>
    private void m_expressionBuilderMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
      {
      int caretIndex = m_valueControl.SelectionStart;
      switch (e.ClickedItem.Name)
        {
        case "m_toolStripMenuItemAny":
          {
          m_valueControl.Text = m_valueControl.Text.Insert(caretIndex, "*");
          m_valueControl.SelectionStart = caretIndex + "*".Length;
          }
          break;

        case "m_toolStripMenuItemSingleCharacter":
          {
          m_valueControl.Text = m_valueControl.Text.Insert(caretIndex, "?");
          m_valueControl.SelectionStart = caretIndex + "?".Length;
          }
          break;

        // Appends "*" and puts the caret just before it: "abc" becomes "abc*" with the caret at 3.
        case "m_toolStripMenuItemStartsWith":
          {
          m_valueControl.Text += "*";
          m_valueControl.SelectionStart = m_valueControl.Text.Length - 1;
          }
          break;

        // Prefixes "*" and moves the caret to the end: "abc" becomes "*abc" with the caret at 4.
        case "m_toolStripMenuItemEndsWith":
          {
          m_valueControl.Text = m_valueControl.Text.Insert(0, "*");
          m_valueControl.SelectionStart = m_valueControl.Text.Length;
          }
          break;

        // Wraps the whole text in quotes and leaves the caret before the closing quote: "abc"
        // becomes "\"abc\"" with the caret at 4.
        case "m_toolStripMenuItemMatchEntireText":
          {
          m_valueControl.Text = m_valueControl.Text.Insert(0, "\"");
          m_valueControl.Text += "\"";
          m_valueControl.SelectionStart = m_valueControl.Text.Length - 1;
          }
          break;

        case "m_toolStripMenuItemAND":
          {
          m_valueControl.Text = m_valueControl.Text.Insert(caretIndex, " & ");
          m_valueControl.SelectionStart = caretIndex + 3;
          }
          break;

        case "m_toolStripMenuItemOR":
          m_valueControl.Text = m_valueControl.Text.Insert(caretIndex, " | ");
          m_valueControl.SelectionStart = caretIndex + 3;
          break;

        case "m_toolStripMenuItemButNot":
          {
          m_valueControl.Text = m_valueControl.Text.Insert(caretIndex, " - ");
          m_valueControl.SelectionStart = caretIndex + 3;
          }
          break;

        // The caret lands between the parentheses so the grouped text can be typed inside.
        case "m_toolStripMenuItemLogicalGrouping":
          {
          m_valueControl.Text = m_valueControl.Text.Insert(caretIndex, "()");
          m_valueControl.SelectionStart = caretIndex + 1;
          }
          break;

        // The caret lands just after "[", at the start of the range's lower bound.
        case "m_toolStripMenuItemCharacterRange":
          {
          m_valueControl.Text = m_valueControl.Text.Insert(caretIndex, "[ - ]");
          m_valueControl.SelectionStart = caretIndex + 1;
          }
          break;

        case "m_toolStripMenuItemNumberRange":
          {
          m_valueControl.Text = m_valueControl.Text.Insert(caretIndex, "[ - ]");
          m_valueControl.SelectionStart = caretIndex + 1;
          }
          break;

        // The caret lands before the closing "]": inserting at 0 gives length 5, so the caret goes
        // to 4.
        case "m_toolStripMenuItemNumberLessThan":
          {
          string message = "[ < ]";
          m_valueControl.Text = m_valueControl.Text.Insert(caretIndex, message);
          m_valueControl.SelectionStart = caretIndex + message.Length - 1;
          }
          break;


        // Escape entries insert a backslash and the character, two characters in all, and the
        // caret moves past both.
        case "m_toolStripMenuItemAsterisk":
          {
          m_valueControl.Text = m_valueControl.Text.Insert(caretIndex, "\\*");
          m_valueControl.SelectionStart = caretIndex + "\\*".Length;
          }
          break;

        case "m_toolStripMenuItemQuestionMark":
          {
          m_valueControl.Text = m_valueControl.Text.Insert(caretIndex, "\\?");
          m_valueControl.SelectionStart = caretIndex + "\\*".Length;
          }
          break;

        case "m_toolStripMenuItemAmpersand":
          {
          m_valueControl.Text = m_valueControl.Text.Insert(caretIndex, "\\&");
          m_valueControl.SelectionStart = caretIndex + "\\&".Length;
          }
          break;

        case "m_toolStripMenuItemHyphen":
          {
          m_valueControl.Text = m_valueControl.Text.Insert(caretIndex, "\\-");
          m_valueControl.SelectionStart = caretIndex + "\\-".Length;
          }
          break;

        case "m_toolStripMenuItemLeftSquareBracket":
          {
          m_valueControl.Text = m_valueControl.Text.Insert(caretIndex, "\\[");
          m_valueControl.SelectionStart = caretIndex + "\\[".Length;
          }
          break;

        case "m_toolStripMenuItemRightSquareBracket":
          {
          m_valueControl.Text = m_valueControl.Text.Insert(caretIndex, "\\]");
          m_valueControl.SelectionStart = caretIndex + "\\]".Length;
          }
          break;

        case "m_toolStripMenuItemLeftParentheses":
          {
          m_valueControl.Text = m_valueControl.Text.Insert(caretIndex, "\\(");
          m_valueControl.SelectionStart = caretIndex + "\\(".Length;
          }
          break;

        case "m_toolStripMenuItemRightParentheses":
          {
          m_valueControl.Text = m_valueControl.Text.Insert(caretIndex, "\\)");
          m_valueControl.SelectionStart = caretIndex + "\\)".Length;
          }
          break;

        default:
          break;
        }
      // Returns focus to the editor so typing can continue where the caret was placed.
      m_valueControl.Focus();
      }

    /// <summary>
    /// Needs a selected property, because the dialog is built for that property's values.
    /// </summary>
    private void buttonSelect_Click(object sender, EventArgs e)
      {
      IECProperty property = m_propertyComboBox.SelectedProperty;
      if (null == property)
        {
        return;
        }

      ValueListForm valueForm = new ValueListForm(property);
      // Seeds the dialog with the current array from Tag, or null after ClearPropertyValue.
      valueForm.Values = m_textBoxValueList.Tag as object[];
      // Cancelling keeps the previous list and text.
      if (valueForm.ShowDialog() != DialogResult.OK)
        {
        return;
        }

      // Changing Text fires m_textBoxValueList_TextChanged, which updates the Modified flag.
      m_textBoxValueList.Text = valueForm.DisplayString;
      m_textBoxValueList.Tag = valueForm.Values;
      }


    /// <summary>
    /// Keeps Modified in step with the single-value editor while a new criterion is being entered;
    /// edit mode and an unset form skip this entirely.
    /// </summary>
    private void valueTextBox_TextChanged(object sender, EventArgs e)
      {
      if (null == m_propertyComboBox.SelectedProperty)
        {
        // If there is no property, there is no way to create an expression.
        return;
        }

      if (null == m_queryForm || m_queryForm.WhereControl.EditMode)
        {
        return;
        }

      bool isNumeric = false;
      IECPrimitiveType prop = m_propertyComboBox.SelectedProperty.Type as IECPrimitiveType;
      if (null == prop)
        {
        return;
        }

      // Only int, double and long count as numeric here; other types such as DateTime are treated
      // like text.
      if ((typeof(int) == prop.NativeCLRType)
          || (typeof(double) == prop.NativeCLRType)
          || (typeof(long) == prop.NativeCLRType))
        {
        isNumeric = true;
        }

      // Empty input clears Modified for numeric properties but leaves it unchanged for others.
      if (string.IsNullOrEmpty(m_valueControl.Text) || m_valueControl.Text.Length <= 0)
        {
        if (isNumeric)
          {
          m_queryForm.WhereControl.Modified = false;
          }
        return;
        }

      double num;
      // The text is tried first and the editor's Value second; for example "12.5" marks the input
      // as pending, while "abc" clears the flag unless Value holds a number.
      if (isNumeric && !Double.TryParse(m_valueControl.Text, out num))
        {
        if (m_valueControl.Value == null || !Double.TryParse(m_valueControl.Value.ToString(), out num))
          {
          // If the property type is numeric, then the Value must be numeric.
          m_queryForm.WhereControl.Modified = false;
          return;
          }
        }

      m_queryForm.WhereControl.Modified = true;
      }


    /// <summary>
    /// A non-empty list text marks input as pending, and an empty one clears the flag.
    /// </summary>
    private void m_textBoxValueList_TextChanged(object sender, EventArgs e)
      {
      if (null == m_propertyComboBox.SelectedProperty)
        {
        // If there is no property, there is no way to create an expression.
        return;
        }

      if (null == m_queryForm || m_queryForm.WhereControl.EditMode)
        {
        return;
        }

      if (!String.IsNullOrEmpty(m_textBoxValueList.Text))
        {
        m_queryForm.WhereControl.Modified = true;
        return;
        }

      m_queryForm.WhereControl.Modified = false;
      }

    /// <summary>
    /// Tag is cleared as well, so a stale values array cannot reach CreatePropertyExpression or
    /// reseed ValueListForm.
    /// </summary>
    private void ClearPropertyValue()
      {
      m_textBoxValueList.Clear();
      m_textBoxValueList.Tag = null;

      m_valueControl.Clear();
      }

    /// <summary>
    /// Returns null when no property is selected or the expression cannot be built; otherwise the
    /// criterion's class is the first entry returned by the builder's GetClasses.
    /// </summary>
    private CustomPropertyPanelCriterion CreateCriterion()
      {
      IECProperty property = m_propertyComboBox.SelectedProperty;
      if (null == property)
        {
        return null;
        }

      PropertyExpression propExp = CreatePropertyExpression();
      if (null == propExp)
        {
        return null;
        }

      CustomPropertyPanelCriterion criterion = new CustomPropertyPanelCriterion();
      criterion.Class = m_queryBuilder.GetClasses()[0];
      criterion.WhereCriterion = propExp;
      return criterion;
      }

    /// <summary>
    /// Builds the expression from the selected property and operator in one of three ways: list
    /// operators take the object[] from the list box's Tag, null operators take an empty string,
    /// and all others take the editor's validated Value.
    /// </summary>
    private PropertyExpression CreatePropertyExpression()
      {
      IECProperty property = m_propertyComboBox.SelectedProperty;
      if (null == property)
        {
        return null;
        }

      RelationalOperator oper = AUIQueryBuilder.StringToRelationalOperator((string)m_conditionComboBox.SelectedItem);

      if (RelationalOperator.In == oper || RelationalOperator.NotIn == oper)
        {
        object[] values = m_textBoxValueList.Tag as object[];
        // No list has been chosen since the last clear, so an error is shown and null returned.
        if (null == values)
          {
          // Show a message to let the user know that no value has been entered.
          string content = (LocalizedStrings.PropertyPanel_NoValueEntered);
          string caption = (LocalizedStrings.QueryForm_Title);
          RightToLeftAwareMessageBox.Show(this, content, caption,
                                          MessageBoxButtons.OK,
                                          MessageBoxIcon.Error);
          return null;
          }
        return new PropertyExpression(oper, property, values);
        }
      else if (RelationalOperator.IsNull == oper || RelationalOperator.IsNotNull == oper)
        {
        return (new PropertyExpression(oper, property, string.Empty));
        }
      else
        {
        // A value that fails the editor's own validation stops the build and returns null.
        if (!m_valueControl.Validate())
          {
          return null;
          }

        if (null == m_valueControl.Value)
          {
          // Only properties whose type is exactly the schema's string type may compare against an
          // empty value; any other type reports a missing value.
          if (property.Type == ECObjects.ECObjects.StringType)
            {
            // String empty is ok
            return (new PropertyExpression(oper, property, string.Empty));
            }

          // Show a message to let the user know that no value has been entered.
          string content = (LocalizedStrings.PropertyPanel_NoValueEntered);
          string caption = (LocalizedStrings.QueryForm_Title);
          RightToLeftAwareMessageBox.Show(this, content, caption,
                                          MessageBoxButtons.OK,
                                          MessageBoxIcon.Error);
          return null;
          }

        return new PropertyExpression(oper, property, m_valueControl.Value);
        }
      }

    /// <summary>
    /// A false argument always clears Modified once the edit-mode and form checks pass. A true
    /// argument sets it only for primitive non-numeric properties; numeric, non-primitive or null
    /// properties leave it unchanged.
    /// </summary>
    private void SetModifiedFlag(IECProperty property, bool value)
      {
      if (null == m_queryForm || m_queryForm.WhereControl.EditMode)
        {
        return;
        }

      if (false == value)
        {
        m_queryForm.WhereControl.Modified = false;
        return;
        }

      if (null != property)
        {
        IECPrimitiveType prop = property.Type as IECPrimitiveType;
        if (null == prop)
          {
          return;
          }

        if ((typeof(int) != prop.NativeCLRType)
            && (typeof(double) != prop.NativeCLRType)
            && (typeof(long) != prop.NativeCLRType))
          {
          m_queryForm.WhereControl.Modified = true;
          }
        }
      }

    /// <summary>
    /// Setting the property index to -1 fires the property handler, which clears the values.
    /// Setting EqualTo fires the operator handler, which restores the single-value editor and
    /// removes the expression builder button. The editor is then reset to the string type and focus
    /// returns to the property list.
    /// </summary>
    private void Reset()
      {
      m_propertyComboBox.SelectedIndex = -1;
      m_conditionComboBox.SelectedItem = AUIQueryBuilder.RelationalOperatorToString(RelationalOperator.EqualTo);
      m_valueControl.InitializeControl(ECObjects.ECObjects.StringType.NativeCLRType, null);
      m_propertyComboBox.Focus();
      }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
      {
      // The container owns the image list and the context menu created with it in
      // InitializeComponent.
      if (disposing && (components != null))
        {
        components.Dispose();
        }
      base.Dispose(disposing);
      }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
      {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomPropertyPanel));
      this.m_imageList = new System.Windows.Forms.ImageList(this.components);
      this.m_conditionComboBox = new Bentley.UI.Controls.WinForms.HoverComboBox();
      this.m_panelValueList = new System.Windows.Forms.Panel();
      this.m_buttonSelect = new System.Windows.Forms.Button();
      this.m_textBoxValueList = new Bentley.UI.Controls.WinForms.PromptedTextBox();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.m_propertyComboBox = new Bentley.EC.Controls.IECPropertyComboBox();
      this.m_valueControl = new Bentley.EC.Controls.ECPropertyValueEditorControl();
      this.m_buttonExpressionBuilder = new System.Windows.Forms.Button();
      this.m_expressionBuilderMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.m_toolStripMenuItemAny = new System.Windows.Forms.ToolStripMenuItem();
      this.m_toolStripMenuItemSingleCharacter = new System.Windows.Forms.ToolStripMenuItem();
      this.m_toolStripMenuItemStartsWith = new System.Windows.Forms.ToolStripMenuItem();
      this.m_toolStripMenuItemEndsWith = new System.Windows.Forms.ToolStripMenuItem();
      this.m_toolStripMenuItemMatchEntireText = new System.Windows.Forms.ToolStripMenuItem();
      this.m_toolStripMenuItemAND = new System.Windows.Forms.ToolStripMenuItem();
      this.m_toolStripMenuItemOR = new System.Windows.Forms.ToolStripMenuItem();
      this.m_toolStripMenuItemButNot = new System.Windows.Forms.ToolStripMenuItem();
      this.m_toolStripMenuItemLogicalGrouping = new System.Windows.Forms.ToolStripMenuItem();
      this.m_toolStripMenuItemCharacterRange = new System.Windows.Forms.ToolStripMenuItem();
      this.m_toolStripMenuItemNumberRange = new System.Windows.Forms.ToolStripMenuItem();
      this.m_toolStripMenuItemNumberLessThan = new System.Windows.Forms.ToolStripMenuItem();
      this.m_toolStripMenuItemAsterisk = new System.Windows.Forms.ToolStripMenuItem();
      this.m_toolStripMenuItemQuestionMark = new System.Windows.Forms.ToolStripMenuItem();
      this.m_toolStripMenuItemAmpersand = new System.Windows.Forms.ToolStripMenuItem();
      this.m_toolStripMenuItemHyphen = new System.Windows.Forms.ToolStripMenuItem();
      this.m_toolStripMenuItemLeftSquareBracket = new System.Windows.Forms.ToolStripMenuItem();
      this.m_toolStripMenuItemRightSquareBracket = new System.Windows.Forms.ToolStripMenuItem();
      this.m_toolStripMenuItemLeftParentheses = new System.Windows.Forms.ToolStripMenuItem();
      this.m_toolStripMenuItemRightParentheses = new System.Windows.Forms.ToolStripMenuItem();
      this.m_expressionBuilderToolTip = new System.Windows.Forms.ToolTip();
      this.m_panelValueList.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // m_imageList
      // 
      this.m_imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      resources.ApplyResources(this.m_imageList, "m_imageList");
      this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // m_conditionComboBox
      // 
      resources.ApplyResources(this.m_conditionComboBox, "m_conditionComboBox");
      this.m_conditionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_conditionComboBox.Name = "m_conditionComboBox";
      this.m_conditionComboBox.ShowToolTip = true;
      this.m_conditionComboBox.SelectedIndexChanged += new System.EventHandler(this.conditionComboBox_SelectedIndexChanged);
      // 
      // m_panelValueList
      // 
      resources.ApplyResources(this.m_panelValueList, "m_panelValueList");
      this.m_panelValueList.Controls.Add(this.m_buttonSelect);
      this.m_panelValueList.Controls.Add(this.m_textBoxValueList);
      this.m_panelValueList.Name = "m_panelValueList";
      // 
      // m_buttonSelect
      // 
      resources.ApplyResources(this.m_buttonSelect, "m_buttonSelect");
      this.m_buttonSelect.Name = "m_buttonSelect";
      this.m_buttonSelect.UseVisualStyleBackColor = true;
      this.m_buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
      // 
      // m_textBoxValueList
      // 
      resources.ApplyResources(this.m_textBoxValueList, "m_textBoxValueList");
      this.m_textBoxValueList.FocusSelect = true;
      this.m_textBoxValueList.IsPromptDisplayed = true;
      this.m_textBoxValueList.Name = "m_textBoxValueList";
      this.m_textBoxValueList.PromptForeColor = System.Drawing.Color.DarkGray;
      this.m_textBoxValueList.PromptText = LocalizedStrings.CustomPropertyPanel_ClickButtonToAdd;
      this.m_textBoxValueList.ReadOnly = true;
      this.m_textBoxValueList.TextChanged += new System.EventHandler(this.m_textBoxValueList_TextChanged);
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
      this.tableLayoutPanel1.Controls.Add(this.m_propertyComboBox, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.m_conditionComboBox, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.m_valueControl, 2, 0);
      this.tableLayoutPanel1.Controls.Add(this.m_panelValueList, 2, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // m_propertyComboBox
      // 
      this.m_propertyComboBox.AllowItemTextWrapping = true;
      resources.ApplyResources(this.m_propertyComboBox, "m_propertyComboBox");
      this.m_propertyComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.m_propertyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.m_propertyComboBox.ImageList = this.m_imageList;
      this.m_propertyComboBox.Name = "m_propertyComboBox";
      this.m_propertyComboBox.SelectedProperty = null;
      this.m_propertyComboBox.ShowDisplayLabel = true;
      this.m_propertyComboBox.Sorted = true;
      this.m_propertyComboBox.ShowToolTip = true;
      this.m_propertyComboBox.SelectedIndexChanged += new System.EventHandler(this.propertyComboBox_SelectedIndexChanged);
      // 
      // m_valueControl
      // 
      resources.ApplyResources(this.m_valueControl, "m_valueControl");
      this.m_valueControl.AutoSize = false;
      this.m_valueControl.Editor = null;
      this.m_valueControl.ForeColor = System.Drawing.SystemColors.WindowText;
      this.m_valueControl.Name = "m_valueControl";
      this.m_valueControl.Size = new System.Drawing.Size(166, 21);
      this.m_valueControl.StringValue = "";
      this.m_valueControl.TabStop = true;
      this.m_valueControl.TextChanged += new System.EventHandler(this.valueTextBox_TextChanged);
      this.m_valueControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.valueTextBox_KeyDown);
      // 
      // m_buttonExpressionBuilder
      // 
      resources.ApplyResources(this.m_buttonExpressionBuilder, "m_buttonExpressionBuilder");
      this.m_buttonExpressionBuilder.Name = "m_buttonExpressionBuilder";
      this.m_buttonExpressionBuilder.UseVisualStyleBackColor = true;
      this.m_buttonExpressionBuilder.Click += new System.EventHandler(this.ExpressionBuilderButton_Click);
      this.m_expressionBuilderToolTip.SetToolTip(this.m_buttonExpressionBuilder, Bentley.EC.Controls.LocalizedStrings.CustomPropertyPanel_ExpressionBuilderToolTip);
      // 
      // m_expressionBuilderMenu
      // 
      resources.ApplyResources(this.m_expressionBuilderMenu, "m_expressionBuilderMenu");
      this.m_expressionBuilderMenu.Name = "m_expressionBuilderMenu";
      this.m_expressionBuilderMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_expressionBuilderMenu_ItemClicked);
      // 
      // m_toolStripMenuItemAny
      // 
      this.m_toolStripMenuItemAny.Name = "m_toolStripMenuItemAny";
      resources.ApplyResources(this.m_toolStripMenuItemAny, "m_toolStripMenuItemAny");
      // 
      // m_toolStripMenuItemSingleCharacter
      // 
      this.m_toolStripMenuItemSingleCharacter.Name = "m_toolStripMenuItemSingleCharacter";
      resources.ApplyResources(this.m_toolStripMenuItemSingleCharacter, "m_toolStripMenuItemSingleCharacter");
      // 
      // m_toolStripMenuItemStartsWith
      // 
      this.m_toolStripMenuItemStartsWith.Name = "m_toolStripMenuItemStartsWith";
      resources.ApplyResources(this.m_toolStripMenuItemStartsWith, "m_toolStripMenuItemStartsWith");
      // 
      // m_toolStripMenuItemEndsWith
      // 
      this.m_toolStripMenuItemEndsWith.Name = "m_toolStripMenuItemEndsWith";
      resources.ApplyResources(this.m_toolStripMenuItemEndsWith, "m_toolStripMenuItemEndsWith");
      // 
      // m_toolStripMenuItemMatchEntireText
      // 
      this.m_toolStripMenuItemMatchEntireText.Name = "m_toolStripMenuItemMatchEntireText";
      resources.ApplyResources(this.m_toolStripMenuItemMatchEntireText, "m_toolStripMenuItemMatchEntireText");
      // 
      // m_toolStripMenuItemAND
      // 
      this.m_toolStripMenuItemAND.Name = "m_toolStripMenuItemAND";
      resources.ApplyResources(this.m_toolStripMenuItemAND, "m_toolStripMenuItemAND");
      // 
      // m_toolStripMenuItemOR
      // 
      this.m_toolStripMenuItemOR.Name = "m_toolStripMenuItemOR";
      resources.ApplyResources(this.m_toolStripMenuItemOR, "m_toolStripMenuItemOR");
      // 
      // m_toolStripMenuItemButNot
      // 
      this.m_toolStripMenuItemButNot.Name = "m_toolStripMenuItemButNot";
      resources.ApplyResources(this.m_toolStripMenuItemButNot, "m_toolStripMenuItemButNot");
      // 
      // m_toolStripMenuItemLogicalGrouping
      // 
      this.m_toolStripMenuItemLogicalGrouping.Name = "m_toolStripMenuItemLogicalGrouping";
      resources.ApplyResources(this.m_toolStripMenuItemLogicalGrouping, "m_toolStripMenuItemLogicalGrouping");
      // 
      // m_toolStripMenuItemCharacterRange
      // 
      this.m_toolStripMenuItemCharacterRange.Name = "m_toolStripMenuItemCharacterRange";
      resources.ApplyResources(this.m_toolStripMenuItemCharacterRange, "m_toolStripMenuItemCharacterRange");
      // 
      // m_toolStripMenuItemNumberRange
      // 
      this.m_toolStripMenuItemNumberRange.Name = "m_toolStripMenuItemNumberRange";
      resources.ApplyResources(this.m_toolStripMenuItemNumberRange, "m_toolStripMenuItemNumberRange");
      // 
      // m_toolStripMenuItemNumberLessThan
      // 
      this.m_toolStripMenuItemNumberLessThan.Name = "m_toolStripMenuItemNumberLessThan";
      resources.ApplyResources(this.m_toolStripMenuItemNumberLessThan, "m_toolStripMenuItemNumberLessThan");
      // 
      // m_toolStripMenuItemAsterisk
      // 
      this.m_toolStripMenuItemAsterisk.Name = "m_toolStripMenuItemAsterisk";
      resources.ApplyResources(this.m_toolStripMenuItemAsterisk, "m_toolStripMenuItemAsterisk");
      // 
      // m_toolStripMenuItemQuestionMark
      // 
      this.m_toolStripMenuItemQuestionMark.Name = "m_toolStripMenuItemQuestionMark";
      resources.ApplyResources(this.m_toolStripMenuItemQuestionMark, "m_toolStripMenuItemQuestionMark");
      // 
      // m_toolStripMenuItemAmpersand
      // 
      this.m_toolStripMenuItemAmpersand.Name = "m_toolStripMenuItemAmpersand";
      resources.ApplyResources(this.m_toolStripMenuItemAmpersand, "m_toolStripMenuItemAmpersand");
      // 
      // m_toolStripMenuItemHyphen
      // 
      this.m_toolStripMenuItemHyphen.Name = "m_toolStripMenuItemHyphen";
      resources.ApplyResources(this.m_toolStripMenuItemHyphen, "m_toolStripMenuItemHyphen");
      // 
      // m_toolStripMenuItemLeftSquareBracket
      // 
      this.m_toolStripMenuItemLeftSquareBracket.Name = "m_toolStripMenuItemLeftSquareBracket";
      resources.ApplyResources(this.m_toolStripMenuItemLeftSquareBracket, "m_toolStripMenuItemLeftSquareBracket");
      // 
      // m_toolStripMenuItemRightSquareBracket
      // 
      this.m_toolStripMenuItemRightSquareBracket.Name = "m_toolStripMenuItemRightSquareBracket";
      resources.ApplyResources(this.m_toolStripMenuItemRightSquareBracket, "m_toolStripMenuItemRightSquareBracket");
      // 
      // m_toolStripMenuItemLeftParentheses
      // 
      this.m_toolStripMenuItemLeftParentheses.Name = "m_toolStripMenuItemLeftParentheses";
      resources.ApplyResources(this.m_toolStripMenuItemLeftParentheses, "m_toolStripMenuItemLeftParentheses");
      // 
      // m_toolStripMenuItemRightParentheses
      // 
      this.m_toolStripMenuItemRightParentheses.Name = "m_toolStripMenuItemRightParentheses";
      resources.ApplyResources(this.m_toolStripMenuItemRightParentheses, "m_toolStripMenuItemRightParentheses");
      // 
      // CustomPropertyPanel
      // 
      this.Controls.Add(this.tableLayoutPanel1);
      this.Name = "CustomPropertyPanel";
      resources.ApplyResources(this, "$this");
      this.m_panelValueList.ResumeLayout(false);
      this.m_panelValueList.PerformLayout();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

      }

    /// <summary>
    /// Container holding the designer components created with it, so Dispose releases them
    /// together.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private IECPropertyComboBox m_propertyComboBox;
    /// <summary>
    /// Single-value editor. Its Text drives the Modified checks, and its Value becomes the right
    /// side of non-list expressions.
    /// </summary>
    private ECPropertyValueEditorControl m_valueControl;
    private Bentley.UI.Controls.WinForms.HoverComboBox m_conditionComboBox;
    /// <summary>
    /// Panel holding the list text box and the select button; it replaces the value editor in the
    /// same table cell for In and NotIn.
    /// </summary>
    private System.Windows.Forms.Panel m_panelValueList;
    private System.Windows.Forms.Button m_buttonSelect;
    /// <summary>
    /// Read-only display of the chosen list; its Tag holds the object[] of values behind that text.
    /// </summary>
    private Bentley.UI.Controls.WinForms.PromptedTextBox m_textBoxValueList;
    /// <summary>
    /// Columns 0 to 2 hold property, operator and value; column 3 hosts the expression builder
    /// button only while a Like operator is selected.
    /// </summary>
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.ImageList m_imageList;
    private System.Windows.Forms.Button m_buttonExpressionBuilder;
    /// <summary>
    /// Starts empty and is filled by ExpressionBuilderButton_Click; its ItemClicked handler edits
    /// the value editor's text.
    /// </summary>
    private System.Windows.Forms.ContextMenuStrip m_expressionBuilderMenu;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemAny;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemSingleCharacter;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemStartsWith;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemEndsWith;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemMatchEntireText;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemAND;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemOR;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemButNot;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemLogicalGrouping;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemCharacterRange;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemNumberRange;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemNumberLessThan;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemAsterisk;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemQuestionMark;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemAmpersand;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemHyphen;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemLeftSquareBracket;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemRightSquareBracket;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemLeftParentheses;
    private System.Windows.Forms.ToolStripMenuItem m_toolStripMenuItemRightParentheses;
    private System.Windows.Forms.ToolTip m_expressionBuilderToolTip;

    #endregion
    }
  }
