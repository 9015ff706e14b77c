using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq; 
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Diagnostics.CodeAnalysis;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem;
using Bentley.EC.Persistence;
using Bentley.ECSystem.Repository;
using Bentley.EC.Presentation;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.UI;
using Bentley.Collections;
using System.ComponentModel;
using Bentley.EC.Presentation.Image;
using Bentley.UI.Controls.WinForms;
using Bentley.ECObjects;
using Bentley.ECSystem.Extensibility;

namespace Bentley.EC.Controls
	{
	/// <summary>
	/// This is the search bar control which visualizes the search entry 
	/// and that there could be multiple search criteria which shrink searchable 
	/// requests.This can be used as a search container control whose search can 
	///  be based on class or Standards rather than multiple query. 
	/// </summary>
	[ToolboxItemFilter("Bentley.EC.Controls", ToolboxItemFilterType.Require), ToolboxBitmap(typeof(SearchBar))]
	[Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design", typeof(System.ComponentModel.Design.IDesigner))]
	public partial class SearchBar : UserControl, IEventHookHandler
		{
		private bool m_expanded;
		
		private Popup m_popup;

		private IEnumerable<IECClass> m_supportedClasses;
		private RepositoryConnection m_connection;
		private IECClass m_activeClass;
		private bool m_initialized;
		private Color m_borderColor = Color.FromArgb(121, 153, 194);
		private IList<IECClass> m_classes = new List<IECClass>();
		private string m_searchString = string.Empty;

		/// <summary>
		/// Only events whose application key matches this entry are routed to EventCallback.
		/// </summary>
		private string [] m_applTypes = new string[] {InstanceChangedEvent.ApplicationKey};
		
		/// <summary>
		/// The extended data key used on returned queries to identify it as a query from the search bar
		/// </summary>
		public const string KeySearchBarResults = "SEARCHBARRESULTS";


		/// <summary>
		/// Initializes a new instance of the <see cref="SearchBar"/> class.
		/// </summary>
		/// <param name="connection">The connection.</param>
		public SearchBar(RepositoryConnection connection) : this(connection, (IEnumerable<IECClass>) null)
			{
			}

	

		/// <summary>
		/// Initializes a new instance of the <see cref="SearchBar"/> class.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="supportedClasses"></param>
		public SearchBar(RepositoryConnection connection, IEnumerable<IECClass> supportedClasses) : this(connection, supportedClasses, null)
			{
			}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SearchBar"/> class.
		/// </summary>
		/// <param name="connection">The connection.</param>
		/// <param name="supportedClasses"></param>
		/// <param name="extendedParameters">Name-value pairs that specify filter(s) for displayed properties.
		/// Kind of criteria is <see cref="PropertyFilterList"/></param>
		public SearchBar(RepositoryConnection connection, IEnumerable<IECClass> supportedClasses, IExtendedParameters extendedParameters)
			{
			InitializeComponent();
			m_connection = connection;
			m_supportedClasses = supportedClasses;

			PropertySelectorControl propertySelector = new PropertySelectorControl();

			PropertyFilterList filters = extendedParameters == null ? null : PropertyFilterList.GetFrom(extendedParameters);

			if (filters != null)
				{
				propertySelector.Filters = filters.Filters;
				}

			m_popup = new Popup(propertySelector); 
			m_popup.Resizable = true;
			m_popup.FocusOnOpen = true;
			m_popup.AcceptAlt = false;
			m_popup.Opening += Popup_Opening;
			m_popup.Opened += Popup_Opened;
			m_popup.Closed += Popup_Closed;
			DropDown.ItemSelected += AutoCompletePopup_ItemSelected;
			// Registration here is paired with the unregistration in Dispose. Without that
			// pairing, the hook would keep this control reachable after disposal.
			EventHookManager.RegisterEventHook(this);
			}


/// <summary>
/// Clean up any resources being used.
/// </summary>
/// <param name="disposing"></param>
[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "components", Justification="Suppress error to dispose without knowing missing items")]
protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
			EventHookManager.UnregisterEventHook(this);
		}
		base.Dispose(disposing);
	}

		#region Public Access methods

		/// <summary>
		/// Gets the control collection of the criteria controls added 
		/// </summary>
		/// <remarks></remarks>
		public Control.ControlCollection CriteriaControls 
			{
			get { return m_flowLayoutPanel.Controls; }
			}
		
		/// <summary>
		/// Gets the <see cref="System.Windows.Forms.Panel"/> content control.
		/// </summary>
		/// <remarks></remarks>
		public System.Windows.Forms.Panel ContentPanel
			{
			get { return m_contentPanel; }
			}

		/// <summary>
		/// Gets or sets a value indicating whether the search bar is expanded.
		/// </summary>
		/// <remarks></remarks>
		public bool Expanded
			{
			get { return m_expanded; }
			set 
				{ if (value == m_expanded)
					return;

				m_tableLayoutPanelButtons.Visible = value;
				m_flowLayoutPanel.Visible = value;
				// The content panel is hidden on every change, whether expanding or collapsing.
				m_contentPanel.Visible = false; 
				Visible = value;
				m_expanded = value;
				ResetControlSize(); }
			}

		/// <summary>
		/// Gets the <c>SearchString</c>. The formated and concatenated string of the criteria added.
		/// </summary>
		/// <remarks></remarks>
		public string SearchString
			{
			get { return m_searchString; }
			}
		
		/// <summary>
		/// Gets or sets the text of the header label.
		/// </summary>
		/// <remarks></remarks>
		public string InfoText
			{
			set 
				{
				// Null and empty text both give an empty label.
				if (value == null || value.Length == 0)
					{
					m_label.Text = string.Empty;
					return; 
					}

				m_label.Text = value; m_label.Update();
				}
			get { return m_label.Text; }
			}

		/// <summary>
		/// Gets or sets a list of criteria specified in the control.
		/// The list of queries is treated as a logical "or", but the queries inside each item are treated as a logical "and".
		/// </summary>
		public IList<ECQuery> Queries
			{
			get
				{
				IList<ECQuery> queries = new List<ECQuery>();

				// Return null if there are no classes to search
				if (Class == null)
					{
					// With no active class and no known classes, null is returned instead of an
					// empty list.
					if (m_classes == null || m_classes.Count == 0)
						return null;
					
					IList<IECClass> classList = m_classes;
					// Make the class list as small as possible
					foreach (CriteriaControl criteriaControl in CriteriaControls)
						{
						if (!criteriaControl.IsValidValue)
							continue;
						
						IECProperty property = criteriaControl.Property;
						// Each valid criterion narrows the candidate classes to those that have a
						// property with the same display label and type. For example, 10 classes
						// and two criteria can leave 3 classes, and only those are queried.
						classList = ClassHelper.ContainsProperty(property.DisplayLabel, property.Type, classList, DropDown.Filters);
						}

					// With no active class, the result can hold several queries, one per group of
					// classes that resolve the criteria to the same property names.
					queries = CreateSearchQueries(classList, CriteriaControls.OfType<CriteriaControl>());
					}
				else	// Return a single query for the specified criteria
					{
					ECQuery query = new ECQuery();
					query.SelectClause.SelectAllProperties = true;
					query.IsCaseSensitive = false;
					
					// This marker lets consumers recognize queries that came from the search bar.
					query.ExtendedDataValueSetter.Add(KeySearchBarResults, true);
					SearchOptions searchOptions = EncapsulatedECCustomAttribute<IExtensibleMetadata, SearchOptions>.Get(Class);
					// Derived classes are searched only when the class's SearchOptions asks for
					// polymorphic search.
					query.AddSearchClass(Class, searchOptions != null && searchOptions.SearchPolymorphically);
					
					foreach (CriteriaControl criteriaControl in CriteriaControls)
						{
						if (!criteriaControl.IsValidValue)
							continue;

						IECProperty property = criteriaControl.Property;
						// Criteria are matched to the active class by display label and type, not
						// by the property object. A criterion with no matching property is
						// skipped, so the query can have fewer conditions than there are criteria.
						IECProperty activeClassProperty = ECClassHelper.FindPropertyByDisplayLabel(Class, true, property.DisplayLabel, property.Type);
						
						if (activeClassProperty != null)
							{
							PropertyExpression propertyExpression = new PropertyExpression(criteriaControl.Operator, activeClassProperty, criteriaControl.Value);
							propertyExpression.UseDisplayValue = true;
							query.WhereClause.Add(propertyExpression);
							}
						}

					queries.Add(query);
					}

				return queries;
				}
			
			set
				{
				if (value == null || value.Count == 0)
					return;

				ClearCriteria();

				// Only the first query's where clause is turned back into criteria. With several
				// queries, the others are assumed to carry the same criteria under other property
				// names.
				for (int i = 0; i < value[0].WhereClause.Count; i++)
					{
					PropertyExpression propertyExpression = value[0].WhereClause[i] as PropertyExpression;
					if (propertyExpression != null)
						{
						propertyExpression.UseDisplayValue = true;
						// Each criterion is bound to the class that declares its property, not to
						// the active class, which is not set until the line below.
						AddCriteria(CreateCriteria(propertyExpression.LeftSideProperty, propertyExpression.LeftSideProperty.ClassDefinition, propertyExpression.Operator, propertyExpression.RightSide));
						}
					}

				// The active class is restored only when there is exactly one query with exactly
				// one search class. Any other shape falls back to null, meaning all classes.
				// Assigning Class also rebuilds the search string, so this must run after the
				// criteria are re-added.
				Class = (value.Count > 1 || (value[0].SearchClasses.Count > 1) ? null : value[0].SearchClasses[0].Class); // This will initialize the search string
				}
			}

		/// <summary>
		/// Gets or sets the active class, an instance of IECClass.
		/// </summary>
		/// <remarks></remarks>
		[Category("Search Criteria"), Description("Get or set the ECClass.")]
		public IECClass Class 
			{
			get { return m_activeClass; }
			set 
				{
				m_activeClass = value;

				foreach (CriteriaControl criteriaControl in m_flowLayoutPanel.Controls)
					criteriaControl.Class = m_activeClass;

				DropDown.ActiveClass = m_activeClass;

				OnSearchStringChanged();
				}
			}
		
		/// <summary>
		/// Gets the connection.
		/// </summary>
		/// <remarks></remarks> 
		public RepositoryConnection Connection
			{
			get { return m_connection; }
			
			set 
				{
				m_connection = value;
				// A new connection invalidates the cached classes and clears all criteria. It also
				// resets to all classes.
				m_initialized = false;
				ClearCriteria();
				Class = null; 
				}
			}
			#endregion
		#region Events

		#region CriteriaRemoved
			
		/// <summary>
		/// Occurs when a criteria control is going to be removed.
		/// </summary>
		/// <remarks></remarks>
		public event ControlEventHandler CriteriaRemoved;
			
		#endregion
		#region CriteriaAdded

		/// <summary>
		/// Occurs when a criteria control has just be added.
		/// </summary>
		/// <remarks></remarks>
		public event ControlEventHandler CriteriaAdded; 
			
		#endregion
		#region CriteriaValueChanged

		/// <summary>
		/// Occurs when the criteria control's value has been changed.
		/// </summary>
		/// <remarks></remarks>
		public event ControlEventHandler CriteriaValueChanged; 
		#endregion
		#region SearchStringChanging

			public event HandledEventHandler SearchStringChanging;
		#endregion
		#region OnExecuteSearch

		/// <summary>
		/// Occurs after the Search button clicked.
		/// </summary>
		/// <remarks></remarks>
		public event EventHandler<ExecuteSearchEventArgs> ExecuteSearch;

		#endregion
		#region SearchStringChanged

		/// <summary>
		/// Occurs after the search string changes.
		/// </summary>
		/// <remarks></remarks>
		public event EventHandler SearchStringChanged;

		#endregion
		#region OnAddCriteria

		protected virtual void OnAddCriteria(Control control)
			{
			m_flowLayoutPanel.Controls.Add(control);
			ResetControlSize();
			}
		#endregion
		#region SearchBar_Resize

		private void SearchBar_Resize(object sender, EventArgs e)
			{
			ResetControlSize();
			}
		#endregion
		#region ResetControlSize

		/// <summary>
		/// Resets the size of the control.
		/// </summary>
		protected void ResetControlSize()
			{
			// Resize the width of the flow layout controls here to maintain at most 4 columns
			if (m_tableLayoutPanel == null || m_flowLayoutPanel == null || m_contentPanel == null || m_tableLayoutPanelButtons == null)
				return;

            if (m_flowLayoutPanel.Controls.Count > 0)
				{
				int controlWidth = 270;
				int clientWidth = m_flowLayoutPanel.ClientRectangle.Width;
				// The margin of the first child is assumed to hold for every child.
				int flowPanelChildMargin = m_flowLayoutPanel.Controls[0].Margin.Horizontal;

				int width = clientWidth - flowPanelChildMargin;

				// This keeps columns at least 270 wide and spreads the leftover width evenly. For
				// example, a client width of 820 gives 3 columns and an extra of (820 - 810) / 3 =
				// 3, so each control is 273 minus its horizontal margin. A single control, or a
				// panel narrower than 540, takes the full width minus the margin.
				int columns = Math.Max(1, clientWidth / controlWidth);

					if (columns > 1 && m_flowLayoutPanel.Controls.Count > 1)
						{
						int extra = (clientWidth - (controlWidth * columns)) / columns;
						width = controlWidth + extra - flowPanelChildMargin;
						}

				foreach (Control control in m_flowLayoutPanel.Controls)
					control.Width = width;
				}

			// Layout is suspended so that both height changes produce a single relayout.
			m_tableLayoutPanel.SuspendLayout();
			SuspendLayout();

			try
				{
				// When collapsed, both heights drop to 0, so the bar takes no space in its parent.
				m_tableLayoutPanel.Height = m_expanded ? m_tableLayoutPanelButtons.Height + m_flowLayoutPanel.Height + m_contentPanel.Height + m_tableLayoutPanelButtons.Margin.Top + Padding.Top : 0;
				Height = m_expanded ? m_tableLayoutPanel.Height : 0;
				}
			finally
				{
				ResumeLayout();
				m_tableLayoutPanel.ResumeLayout();
				}
			}
		#endregion
		#region OnRemoveCriteria

		protected virtual void OnRemoveCriteria(Control control)
			{
			m_flowLayoutPanel.Controls.Remove(control);
			// The removed control is disposed here, so callers must not reuse it.
			control.Dispose();
			ResetControlSize();
			}
		#endregion
		#region OnCriteriaValueChanged

		protected virtual void OnCriteriaValueChanged(Control control)
			{

			if (CriteriaValueChanged != null)
				{
				CriteriaValueChanged(this, new ControlEventArgs(control));
				}
			}
			
		#endregion
		#region OnSearch

		protected virtual void OnSearch()
			{
			if (ExecuteSearch != null)
				{
				IList<ECQuery> queries = Queries;
				if (queries == null)
					queries = new List<ECQuery>();
				// The first argument is the number of queries, formatted as invariant text.
				ExecuteSearchEventArgs execSearchArgs = new ExecuteSearchEventArgs(queries.Count.ToString(System.Globalization.CultureInfo.InvariantCulture), queries);
				ExecuteSearch(this, execSearchArgs);
				}

			// If any criterion still holds an invalid value, the "searching" message and the
			// summary refresh are skipped. The search event has already fired by then.
			Validate();
			foreach (CriteriaControl criteriaControl in CriteriaControls)
				{
				if (!criteriaControl.IsValidValue)
					return;
				}

			ResourceManager resourceManager = new ResourceManager(typeof(SearchBar));

			InfoText = (string)resourceManager.GetObject("InfoMessage_Searching");
			OnSearchStringChanged();
			}
			
		#endregion
		#region OnSearchStringChanged
		
		protected virtual void OnSearchStringChanged()
			{
			ResourceManager resourceManager = new ResourceManager(typeof(SearchBar));
			m_searchString = string.Empty;
		
			foreach (CriteriaControl criteriaControl in m_flowLayoutPanel.Controls)
				{
				// Criteria with a blank value are left out of the summary, so the summary can be
				// empty while criteria exist.
				if (criteriaControl.StringValue.Trim().Length == 0)
					continue;
				
				if (m_searchString.Length != 0)
					m_searchString += string.Format(CultureInfo.CurrentCulture, " {0} ", (string)resourceManager.GetObject("InfoMessage_And"));

				m_searchString += criteriaControl.Text + criteriaControl.OperatorString + criteriaControl.StringValue;
				}

			// A handler that sets Handled keeps the label unchanged and suppresses
			// SearchStringChanged, but m_searchString has already been rebuilt.
			if (SearchStringChanging != null)
				{
				HandledEventArgs e = new HandledEventArgs();
				SearchStringChanging(this, e);
				if (e.Handled)
					return;
				}

			InfoText = m_searchString;

			if (SearchStringChanged != null)
				SearchStringChanged(this, EventArgs.Empty);
			}
			
		#endregion
		#region OnClearCriteria
		
		protected virtual void OnClearCriteria()
			{
			// Clearing does not dispose the criteria controls.
			m_flowLayoutPanel.Controls.Clear();
			ResetControlSize();
			}
			
		#endregion
		#endregion
		#region Event handle functions
		#region DropDown

		private PropertySelectorControl DropDown
			{
			get { return m_popup.Content as PropertySelectorControl; }
			}

		#endregion
		#region Popup_Opening

		private void Popup_Opening(object sender, CancelEventArgs e)
			{
			DropDown.ResetWatermarkText();			
			}
			#endregion
		#region Popup_Closed

		private void Popup_Closed(object sender, ToolStripDropDownClosedEventArgs e)
			{

			}
			#endregion
		#region AutoCompletePopup_Opened

		private void Popup_Opened(object sender, EventArgs e)
			{
			if (m_connection == null)
				return;

			if (m_initialized)
				return;

			Cursor cursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			// The class list is rebuilt at most once per connection, until a connection change or
			// a repository event clears m_initialized.
			if (m_supportedClasses != null)
				{
				// If the enumeration is empty, then don't bother finding classes with instances
				if (m_supportedClasses.FirstOrDefault() != null)
					{
					m_classes.Clear();
					IDictionary<IECClass, IECClass> subClasses = new Dictionary<IECClass, IECClass>();
					IList<IECClass> classList = ClassHelper.GetClassesWithInstances(m_connection, m_supportedClasses);

					foreach (IECClass ecClass in classList)
						{
						SearchOptions searchOptions = EncapsulatedECCustomAttribute<IExtensibleMetadata, SearchOptions>.Get(ecClass);
						if (searchOptions != null && searchOptions.Hidden)
							continue;

						m_classes.Add(ecClass);
						// Base classes are collected as candidates. Below, they are added only
						// when their SearchOptions opts in with ShowWhenDerivedClassIsShown and
						// nothing hides the class or its schema.
						ClassHelper.CollectBaseClassesRecursively(subClasses, ecClass);
						}

					foreach (IECClass ecClass in subClasses.Keys)
						{
						DisplayOptions displayOptions = EncapsulatedECCustomAttribute<IExtensibleMetadata, DisplayOptions>.Get(ecClass);
						if (displayOptions != null && displayOptions.Hidden)
							continue;

						DisplayOptions schemaDisplayOptions = ecClass.Schema != null ? EncapsulatedECCustomAttribute<IExtensibleMetadata, DisplayOptions>.Get(ecClass.Schema) : null;
						if (schemaDisplayOptions != null && schemaDisplayOptions.Hidden)
							continue;

						SearchOptions searchOptions = EncapsulatedECCustomAttribute<IExtensibleMetadata, SearchOptions>.Get(ecClass);
						if (searchOptions != null && !searchOptions.Hidden && searchOptions.ShowWhenDerivedClassIsShown)
							{
							if (!m_classes.Contains(ecClass))
								m_classes.Add(ecClass);
							}
						}
					}
				}
			else
				{
				m_classes = ClassHelper.GetClassesWithInstances(m_connection);
				}

			DropDown.SetClassList(m_connection, m_classes);
			
			m_initialized = true;
			// The previous cursor is restored only on normal completion.
			Cursor.Current = cursor;
			}
			#endregion
		#region ToolStripButtonClear_Click

		private void ToolStripButtonClear_Click(object sender, EventArgs e)
			{
			OnClearCriteria();
			}
			#endregion
		#region FlowLayoutPanel_ControlAdded
		
		private void FlowLayoutPanel_ControlAdded(object sender, ControlEventArgs e)
			{
			UpdateLabelState();

			if (CriteriaAdded != null)
				{
				CriteriaAdded(this, new ControlEventArgs(e.Control));
				}
			}
			#endregion
		#region FlowLayoutPanel_ControlRemoved

		private void FlowLayoutPanel_ControlRemoved(object sender, ControlEventArgs e)
			{
			UpdateLabelState();
			// Removing the last criterion resets the search to all classes.
			if (m_flowLayoutPanel.Controls.Count == 0)
				Class = null;

			if (CriteriaRemoved != null)
				{
				CriteriaRemoved(this, new ControlEventArgs(e.Control));
				}
			}
			#endregion
		#region TableLayoutPanel_Paint

		private void TableLayoutPanel_Paint(object sender, PaintEventArgs e)
			{
			// Draw a rectangle around the bounding rectangle.			
			Rectangle drawRectangle = new Rectangle(
				0,	
				0,
				Width - Padding.Left - Padding.Right - 1,	// Adjust for right and bottom lines
				Height - Padding.Top - 1);				

			e.Graphics.DrawRectangle(new Pen(m_borderColor), drawRectangle);
			}
			#endregion
		#region AddCriteria_Click

		private void AddCriteria_Click(object sender, EventArgs e)
			{
			Control control = sender as Control;
			// The popup is anchored to the button that was clicked.
			m_popup.Show(control);
			}
			#endregion
		#region Search_Click

		private void Search_Click(object sender, EventArgs e)
			{
			OnSearch();
			}
			#endregion
		#region AutoCompletePopup_ItemSelected

		private void AutoCompletePopup_ItemSelected(object sender, ItemSelectedEventArgs args)
		{
			ProcessItemSelection(args.AutoCompleteEntry);
		}
		#endregion
		#region ProcessItemSelection

		private void ProcessItemSelection(AutoCompleteEntry selectedEntry)
		{
			PropertyNode pNode = selectedEntry as PropertyNode;
			if (pNode == null)
				return;			

			// String properties default to a "contains" match. Every other type defaults to "value
			// not null", so a new criterion is usable before a value is entered.
			RelationalOperator RelOp = RelationalOperator.ISNOTNULL;
			if (pNode.Property.Type is IECPrimitiveType && (pNode.Property.Type as IECPrimitiveType).NativeCLRType == typeof(string))
				RelOp = RelationalOperator.LIKE;
			
			CriteriaControl crt = CreateCriteria(pNode.Property, Class, RelOp, null);
			AddCriteria(crt);
			crt.Focus();
		}
		#endregion
		#region UpdateLabelState

		private void UpdateLabelState()
			{
			OnSearchStringChanged();
			UpdateContextMenus();
		
			// The drop-down is given the properties already in use, then refreshed so it reflects
			// the current criteria.
			DropDown.Properties.Clear();
			foreach (CriteriaControl criteriaControl in m_flowLayoutPanel.Controls)
				{
				// Only the first criterion gets a drop-down.
				criteriaControl.DropDownEnabled = (m_flowLayoutPanel.Controls.IndexOf(criteriaControl)) == 0;
				DropDown.Properties.Add(criteriaControl.Property);
				}

			DropDown.RefreshList();
			}
			#endregion
		#region MenuStrip_ItemClicked

		private void MenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
			{
			if (e.ClickedItem is ToolStripSeparator)
				return;

			Class = e.ClickedItem.Tag as IECClass;
			}
			#endregion
		#region Criteria_KeyDown

		private void Criteria_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
			{
			if (e.KeyCode == System.Windows.Forms.Keys.Enter)
				OnSearch();
			}
			#endregion
		#region Criteria_RemoveClick

		private void Criteria_RemoveClick(object sender, EventArgs e)
			{
			CriteriaControl criteriaControl = sender as CriteriaControl;
			RemoveCriteria(criteriaControl);
			}
			#endregion
		#region Criteria_ValueChanged

		private void Criteria_ValueChanged(object sender, EventArgs e)
			{
			CriteriaControl criteriaControl = sender as CriteriaControl;
			OnCriteriaValueChanged(criteriaControl);
			OnSearchStringChanged();
			}
			#endregion
		#region Criteria_OperatorChanged

		private void Criteria_OperatorChanged(object sender, EventArgs e)
			{
			CriteriaControl criteriaControl = sender as CriteriaControl;
			OnCriteriaValueChanged(criteriaControl);
			OnSearchStringChanged();
			}
			#endregion

		#endregion
		#region Misc helper functions

		#region CreateCriteria

		private CriteriaControl CreateCriteria(IECProperty property, IECClass ecClass, RelationalOperator relOperator, object value)
            {
			CriteriaControl criteriaControl = new CriteriaControl(property, ecClass);
			criteriaControl.Operator = relOperator;
			criteriaControl.Value = value;
			criteriaControl.CancelClick += this.Criteria_RemoveClick;
			criteriaControl.ValueChanged += this.Criteria_ValueChanged;
			criteriaControl.OperatorChanged += this.Criteria_OperatorChanged;
			criteriaControl.KeyDown += this.Criteria_KeyDown;
			return criteriaControl;
			}
			#endregion
		#region UpdateContextMenus

			private void UpdateContextMenus()
				{
				// One menu is shared by all criteria and rebuilt on every add or remove, because
				// the offered classes depend on every criterion.
				ContextMenuStrip contextMenuStrip	= CreateContextMenuStrip();

				foreach (CriteriaControl criteriaControl in m_flowLayoutPanel.Controls)
					{
					criteriaControl.ContextMenuStrip = contextMenuStrip;
					}
				}
			#endregion
		#region CreateContextMenuStrip

			/// <summary>
			/// Classes are ordered by display label, case-insensitively, in the current culture.
			/// </summary>
			private class ClassComparer : IComparer<IECClass>
				{
				public int Compare(IECClass class1, IECClass class2)
					{
					int result = 0;
					result = string.Compare(class1.DisplayLabel, class2.DisplayLabel, StringComparison.CurrentCultureIgnoreCase);
					if (result != 0)
						return result;

					return result;
					}
				}

			private ContextMenuStrip CreateContextMenuStrip()
				{
				// An exception is thrown if m_classes is null.
				if (m_classes == null)
					throw new ProgrammerException("Attempted to create the class list context menu without any classes.");

				IList<IECClass> tempClassList = new List<IECClass>(m_classes);

				foreach (CriteriaControl criteriaControl in m_flowLayoutPanel.Controls)
					{
					// The menu lists only classes that have every criterion's property.
					tempClassList = ClassHelper.ContainsProperty(criteriaControl.Property.DisplayLabel, criteriaControl.Property.Type, tempClassList, DropDown.Filters);
					}

				ContextMenuStrip menuStrip = new ContextMenuStrip();
				menuStrip.ItemClicked += MenuStrip_ItemClicked;

				//Localized menu
				ResourceManager resourceManager = new ResourceManager(typeof(SearchBar));
				ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem((string)resourceManager.GetObject("DropDown_All"));
				// A null tag marks the "All" entry. Choosing it sets Class to null through
				// MenuStrip_ItemClicked.
				toolStripMenuItem.Tag = null;
				menuStrip.Items.Add(toolStripMenuItem);
				menuStrip.Items.Add(new ToolStripSeparator());

				// Add a new entry to the menu for all of the classes in the list
				ImageService imageService = ImageServiceFactory.GetService();
			
                if (tempClassList.Count > 0)
					{
					foreach (IECClass ecClass in tempClassList.OrderBy(x => x, new ClassComparer()))
						{
						toolStripMenuItem = new ToolStripMenuItem(ecClass.DisplayLabel);
						// Class images are looked up only when a connection exists. A missing
						// image leaves the item without an icon.
						if (m_connection != null)
							{
							// Show an optional image
							ImageKey key = new ImageKey(ImageKey.CreateECClassImageMoniker(ecClass, "Collapsed"));
							ECImage image = imageService.GetImage(m_connection, key);
							if (image != null && image.Image != null)
								{
								toolStripMenuItem.Image = image.Image;
								}
							}
						toolStripMenuItem.Tag = ecClass;
						menuStrip.Items.Add(toolStripMenuItem);
						}
					}
				return menuStrip;
				}
			#endregion

		private static IList<ECQuery> CreateSearchQueries(IList<IECClass> classes, IEnumerable<CriteriaControl> criteriaControls)
            {
			List<ECQuery> queries = new List<ECQuery>();
			if (classes == null || classes.Count == 0)
				return queries;

			// Classes are grouped by a fingerprint built from the names of the properties the
			// criteria resolve to. Classes in a group share one query. For example, criteria
			// "Length" and "Name" that resolve to properties LEN and NAME in classes A and B, but
			// to L and NAME in class C, give two queries: {A, B} and {C}.
			IDictionary<string, IList<IECClass>> classesByPropertiesUsed = new Dictionary<string, IList<IECClass>>();
			IDictionary<string, IList<PropertyExpression>> propertiesByProperties = new Dictionary<string, IList<PropertyExpression>>();

			foreach (IECClass ecClass in classes)
				{
				// Build a fingerprint of the property criteria from the names of the class's properties
				IList<PropertyExpression> propertyExpressions = new List<PropertyExpression>();
				string fingerprint = string.Empty;
				foreach (CriteriaControl criteriaControl in criteriaControls)
					{
					if (!criteriaControl.IsValidValue)
						{
						continue;
						}

					IECProperty activeClassProperty = ECClassHelper.FindPropertyByDisplayLabel(ecClass, true, criteriaControl.Property.DisplayLabel, criteriaControl.Property.Type);
					PropertyExpression propertyExpression = new PropertyExpression(criteriaControl.Operator, activeClassProperty, criteriaControl.Value);
					propertyExpression.UseDisplayValue = true;
					propertyExpressions.Add(propertyExpression);
					// Names are joined in criteria order, so the fingerprint depends on the order
					// of the criteria controls.
					fingerprint += activeClassProperty.Name;
					}

				// Find the query with the same fingerprint, or create a new query if none exists
				IList<IECClass> classesToFingerprint = null;
				if (!classesByPropertiesUsed.TryGetValue(fingerprint, out classesToFingerprint))
					{
					classesToFingerprint = new List<IECClass>();
					classesByPropertiesUsed[fingerprint] = classesToFingerprint;
					// The first class of a group supplies the where clause for the whole group.
					// Later classes with the same fingerprint reuse those expressions.
					propertiesByProperties[fingerprint] = propertyExpressions;
					}

				classesToFingerprint.Add(ecClass);
				}

			// Build one query for each fingerprint
			foreach (KeyValuePair<string, IList<IECClass>> queryFingerPrint in classesByPropertiesUsed)
				{
				ECQuery query = new ECQuery();
				query.SelectClause.SelectAllProperties = true;
				query.IsCaseSensitive = false;
				query.ExtendedDataValueSetter.Add(KeySearchBarResults, true);

				foreach (PropertyExpression propertyExpression in propertiesByProperties[queryFingerPrint.Key])
					{
					query.WhereClause.Add(propertyExpression);
					}

				queries.Add(query);

				foreach (IECClass ecClass in queryFingerPrint.Value)
					{
					// Grouped classes are always searched polymorphically, unlike the single-class
					// query.
					query.AddSearchClass(ecClass, true);
					}
				}

			return queries;
			}

		#endregion

		#region Public method

		/// <summary>
		/// Clears the info text.
		/// </summary>
		/// <remarks></remarks>
		public void ClearInfoText()
			{
			InfoText = String.Empty;
			}

	    
	    #region CriteriaControl Management
	    
		/// <summary>
		/// Adds a criteria control into current search bar.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <remarks></remarks>
	    public void AddCriteria(Control control)
            {
			OnAddCriteria(control);
            }
		
		/// <summary>
		/// Removes the criteria from current search bar.
		/// </summary>
		/// <param name="control">The control.</param>
		/// <remarks></remarks>
	    public void RemoveCriteria(Control control)
            {
			OnRemoveCriteria(control);
            }

		/// <summary>
		/// Clears the criteria.
		/// </summary>
		/// <remarks></remarks>
		public void ClearCriteria()
            {
			OnClearCriteria();
            }
        #endregion
	    
		/// <summary>
		/// Clears the values.
		/// </summary>
		/// <remarks></remarks>
		public void ClearValues()
			{
			foreach (CriteriaControl criteriaControl in m_flowLayoutPanel.Controls)
				{
				criteriaControl.Value = null;
				}

			ClearInfoText();
		}
	 
		/// <summary>
		/// Starts the search.
		/// </summary>
		/// <remarks></remarks>
		public void StartSearch()
			{
			OnSearch();
			}

        /// <summary>
        /// Attempts to reduce the search classes based on the active criteria controls
        /// </summary>
        /// <param name="queries">The queries to reduce</param>
        public bool UpdateSearchQueries(IList<ECQuery> queries)
            {
            if (m_connection == null || queries == null)
                return false;

            // If there is only one query with one class, there is no need to reduce
            if (queries.Count == 1 && queries[0].SearchClasses.Count == 1)
                return false;

            // Make sure the class list is initialized
            Popup_Opened(this, null);
            
            // With no classes that have instances, every query is left with no search classes, and
            // true reports that the queries changed.
            if (m_classes == null || m_classes.Count == 0)
                {
                foreach (ECQuery query in queries)
                    query.SearchClasses.Clear();
                
                return true;
                }

            IDictionary<IECClass, IECClass> masterClassList = new Dictionary<IECClass, IECClass>();
            foreach (ECQuery query in queries)
                {
                foreach (SearchClass sclass in query.SearchClasses)
                    masterClassList.Add(sclass.Class, sclass.Class);
                }
    
            IList<IECClass> searchClasses = m_classes;
            IList<CriteriaControl> criteriaControls = new List<CriteriaControl>();

            // From active criteria controls, build up a find filter
            for (int i = 0; i < queries[0].WhereClause.Count; i++)
                {
                CriteriaControl criteriaControl = null;
                PropertyExpression propertyExpression = queries[0].WhereClause[i] as PropertyExpression;
                if (propertyExpression != null)
                    {
                    propertyExpression.UseDisplayValue = true;
                    criteriaControl = CreateCriteria(propertyExpression.LeftSideProperty, propertyExpression.LeftSideProperty.ClassDefinition, propertyExpression.Operator, propertyExpression.RightSide);
                    }

                if (criteriaControl != null && criteriaControl.IsValidValue)
                    {
                    criteriaControls.Add(criteriaControl);
                    IECProperty property = criteriaControl.Property;
                    // Unlike the Queries getter, this narrowing does not apply the drop-down's
                    // property filters.
                    searchClasses = ClassHelper.ContainsProperty(property.DisplayLabel, property.Type, searchClasses);
                    }
                }
          

            // This may not be optimized (e.g, IsKindOf may be applicable), but the find criteria removes any necessary queries
            if (searchClasses.Count == masterClassList.Count)
                {
                bool allClassesFound = true;
                foreach (IECClass ecClass in searchClasses)
                    {
                    if (!masterClassList.ContainsKey(ecClass))
                        {
                        allClassesFound = false;
                        break;
                        }
                    }

                if (allClassesFound)
                    {
                    // There is no need to change the queries folder
                    return false;
                    }
                }
            
            
            IList<ECQuery> tempQueries = CreateSearchQueries(searchClasses, criteriaControls);
            // The caller's list is replaced in place, so the caller sees the regrouped queries
            // without needing a return value.
            queries.Clear();
            foreach (ECQuery query in tempQueries)
                queries.Add(query);

            return true;
            }
		#endregion

        /// <summary>
        /// Gets the search applications types.
        /// </summary>
        /// <value>
        /// The search applications types.
        /// </value>
        public string[] ApplicationTypes
            {
            get { return m_applTypes; }
            }
        
        /// <summary>
        /// MicroStation is going to call this method when an event occurs.
        /// </summary>
        /// <param name="application">Calling application</param>
        /// <param name="hookCode">Code of event.</param>
        /// <param name="args">Additional event args</param>
        /// <param name="returnCode">Return code</param>
        /// <returns>Should return true if it handled the event</returns>
        public bool EventCallback(string application, int hookCode, object args, ref int returnCode )
            {
            
            // Only instance-change events from the data repository are handled, and only when the
            // hook code is 1. The event must come from this bar's own connection and be more than
            // a property-only change. Then the cached class list is marked stale and is rebuilt
            // the next time the popup opens or UpdateSearchQueries runs. Returning true reports
            // the event as handled.
            if ((application == InstanceChangedEvent.ApplicationKey) &&
                 (hookCode == 1) )
                {
                InstanceChangedEvent instEvent = args as InstanceChangedEvent;
                InstanceChangedEventArguments evArgs = instEvent.Arguments;
                // A property-only change is ignored because it does not change which classes hold
                // instances.
                if (evArgs.Connection == m_connection && ChangeClassification.Property !=  evArgs.ChangeClassification)
                    {
                    m_initialized = false;
                    return true;
                    }
                }
            return false;
            }
    }
}
