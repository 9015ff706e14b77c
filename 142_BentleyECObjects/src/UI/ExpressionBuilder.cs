/*
 * A WinForms user control for editing an expression string, choosing the named symbol sets it
 * needs, and test-evaluating it through an ECSymbolProviderManager that the host assigns.
 * RefreshAvailableSymbols has the manager write its documented symbols as XML into a memory
 * stream, then loads that into a navigable document and fills the combo box with the distinct Set
 * names. The same cached document drives the right-click menu, which lists each required set and
 * inserts "Set.Name(params)" text at the caret. Typing, adding a set and removing a set each raise
 * ExpressionDataChanged, and SynchButtons recomputes the enabled states after each change.
 */
namespace Bentley.ECObjects.UI
  {
  using System;
  using System.ComponentModel;
  using System.Collections.Generic;
  using System.Collections.Specialized;
  using System.Drawing;
  using System.Text;
  using System.Windows.Forms;
  using System.Xml;
  using System.Xml.XPath;
  using System.IO;

  using Bentley.ECObjects.Instance;
  using Bentley.ECObjects.Schema;
  using Bentley.ECObjects.XML;
  using Bentley.ECObjects.Expressions;
  
  public class ExpressionBuilder : System.Windows.Forms.UserControl
    {
    /// <summary>
    /// Shared by all instances and created on first use by GetLocalizedString.
    /// </summary>
    static System.ComponentModel.ComponentResourceManager s_stringResourceManager;

    ECSymbolProviderManager m_symbolManager;
    object                  m_contextObject     = null;
    /// <summary>
    /// Stays null until the RequiredSymbolSets getter or SetRequiredSymbolSets creates it, and it
    /// is passed as is to EvaluateExpression.
    /// </summary>
    StringCollection        m_requiredSymbolSets = null;
    String                  m_evaluationFailedString = null;
        /// <summary>
        /// Stays null until a RefreshAvailableSymbols call parses successfully, and a later failed
        /// parse keeps the previous document.
        /// </summary>
        IXPathNavigable         m_symbolsDoc        = null;

    /// <summary>
    /// Setting this does not call SynchButtons, so enabled states only follow on the next
    /// SynchButtons call or menu opening.
    /// </summary>
    bool                    m_dataIsReadonly    = false;

    /// <summary>
    /// These are rebuilt each time the context menu opens, and HandleStandardMenuItemsClick tells
    /// them apart by reference.
    /// </summary>
    private System.Windows.Forms.ToolStripMenuItem m_CutMenuItem;
    private System.Windows.Forms.ToolStripMenuItem m_CopyMenuItem;
    private System.Windows.Forms.ToolStripMenuItem m_PasteMenuItem;
    private System.Windows.Forms.ToolStripMenuItem m_DeleteMenuItem;
    private System.Windows.Forms.ToolStripMenuItem m_SelectAllMenuItem;
    private System.Windows.Forms.ToolStripMenuItem m_ClearMenuItem;
    private System.Windows.Forms.ToolStripMenuItem m_UndoMenuItem;
    private System.Windows.Forms.ToolStripMenuItem m_ReportItem;


    public event EventHandler<EventArgs>  ExpressionDataChanged;
    protected virtual void OnExpressionDataChanged (EventArgs eventArgsIn)
      {
      // Copying the delegate to a local means a handler removed between the null check and the
      // call cannot cause a null invocation.
      EventHandler<EventArgs> handler = ExpressionDataChanged;
      if (null != handler)
        handler (this, eventArgsIn);
      }
        
    void TriggerExpressionDataChanged ()
      {
      OnExpressionDataChanged (new EventArgs ());
      }
      
          public ExpressionBuilder()
          {
              InitializeComponent();
              
              // Sorting makes set names appear alphabetically whatever their order in the symbol
              // document, and SynchButtons starts with Test disabled because the text is empty.
              m_SymbolSetComboBox.Sorted = true;
              
              SynchButtons();
          }
          
          public object   ContextObject               {get {return m_contextObject;} 
                                                       set {m_contextObject = value;}}
          public bool     DataIsReadOnly              {get {return m_dataIsReadonly;} 
                                                       set {m_dataIsReadonly = value;}}
          
          
          public ECSymbolProviderManager SymbolManager             {get {return m_symbolManager;} 
                                                       set {m_symbolManager = value;}}
                                                       
          /// <summary>
          /// Without an explicit value this falls back to the localized string, which is
          /// "XX-ERROR_CantEvaluate-XX" if the resource key is missing.
          /// </summary>
          public String   EvaluationFailedString      {get {return m_evaluationFailedString==null? GetLocalizedString("ERROR_CantEvaluate"): m_evaluationFailedString;} 
                                                       set {m_evaluationFailedString = value;}}
    
          public String   Expression                  {get {return m_ExpressionTextBox.Text;}
                                                       set {m_ExpressionTextBox.Text = value;}}
                                                       
          /// <summary>
          /// This creates an empty collection on first access so callers can always add to it, but
          /// adding here does not update the list box until RefreshSymbolSetsListBox runs.
          /// </summary>
          public StringCollection RequiredSymbolSets              {get {if (null == m_requiredSymbolSets)
                                                                          m_requiredSymbolSets = new StringCollection ();
                                                                        return m_requiredSymbolSets;
                                                                        }}

    
          /// <summary>
          /// This replaces the collection instead of clearing it, so a collection taken earlier
          /// from RequiredSymbolSets is detached. Null or empty input gives an empty list, and no
          /// ExpressionDataChanged is raised.
          /// </summary>
          public void     SetRequiredSymbolSets (String[] symbolSets)
          {
              m_requiredSymbolSets = new StringCollection ();
          
              if (null != symbolSets && symbolSets.Length> 0)
                m_requiredSymbolSets.AddRange (symbolSets);
                
              RefreshSymbolSetsListBox();
          }
          
          public void RefreshAvailableSymbols ()
            {
            // Without a manager nothing is rebuilt, and both the cached document and the combo box
            // keep their contents.
            if (null == SymbolManager)
              return;
              
            MemoryStream    stream = new MemoryStream ();
            // The XML is written as UTF-16, and XmlDocument.Load detects that from the byte-order
            // mark.
            XmlTextWriter   writer = new XmlTextWriter (stream, Encoding.Unicode);
            
            writer.WriteStartDocument ();
            writer.WriteStartElement ("DocumentedSymbols");
            
            // The queries below expect the manager to write Symbol elements under this root, each
            // with Set and Name children and optional Parameter/Name children.
            SymbolManager.GetDocumentedSymbols (writer);
            
            writer.WriteEndElement ();
            writer.WriteEndDocument ();
            
            writer.Flush ();
            // The stream must be rewound, or Load would start reading at the end and find no
            // document.
            stream.Seek (0L, SeekOrigin.Begin);
            
            // A parse failure is swallowed, so m_symbolsDoc keeps whatever an earlier refresh
            // produced.
            try
              {
              XmlDocument   xmlDoc = new XmlDocument ();
              
              xmlDoc.Load (stream);
              m_symbolsDoc = xmlDoc.CreateNavigator ();
              }
            catch (Exception)
              {
              }
              
            writer.Close ();
            
            // The combo box is refilled even after a failed parse, using whichever document is
            // cached.
            LoadSymbolSetComboBox ();
            }

        public IXPathNavigable  SymbolsXmlDoc           {get {return m_symbolsDoc;}}
          
          public void RefreshSymbolSetsListBox ()
            {
            m_SymbolSetsListBox.Items.Clear ();
            if (null == m_requiredSymbolSets)
              return;
            
            foreach (String cntSetName in m_requiredSymbolSets)
              {
              m_SymbolSetsListBox.Items.Add (cntSetName);
              }
            }

          void LoadSymbolSetComboBox ()
            {
            m_SymbolSetComboBox.Items.Clear ();
            
            if (null == m_symbolsDoc)
              return;
    
            // This selects every Set element, and ToString yields its text. For example, three
            // symbols in set "Math" produce a single "Math" entry because of the Contains check.
            XPathNodeIterator setElemIter = m_symbolsDoc.CreateNavigator().Select ("//Symbol/Set");
            
            foreach (XPathNavigator setElem in setElemIter)
              {
              String    setName = setElem.ToString ();
            
              if (!m_SymbolSetComboBox.Items.Contains (setName))
                m_SymbolSetComboBox.Items.Add (setName);
              }
            }
            
                //****************************************************
                // UI Button Handlers
                //****************************************************
          void HandleTestButtonClick(object sender, EventArgs e)
            {
            // Empty text leaves the previous result box contents unchanged.
            if (string.IsNullOrEmpty (m_ExpressionTextBox.Text))
              return;
              
            Object result = null;
              
            try
              {
              // Any exception, including the one raised when SymbolManager is null, leaves result
              // null, so the failure string is shown, and the same happens for a genuinely null
              // result.
              result = SymbolManager.EvaluateExpression (m_ExpressionTextBox.Text, ContextObject, m_requiredSymbolSets);
              }
            catch (System.Exception)
              {
              }
              
              
            if (null != result)
              m_TestResultTextBox.Text = result.ToString ();
            else
              m_TestResultTextBox.Text = EvaluationFailedString;
            }

          /// <summary>
          /// One handler serves both buttons, told apart by sender. Read-only data blocks both
          /// actions.
          /// </summary>
          void HandleSymbolSetButtonsClick(object sender, EventArgs e)
            {
            if (sender == m_AddSetButton)
              {
              if (DataIsReadOnly)
                return;
            
              if (string.IsNullOrEmpty (m_SymbolSetComboBox.Text))
                return;
              
              // Reading RequiredSymbolSets here also ensures m_requiredSymbolSets exists before
              // the Add below. The match is exact and case-sensitive, so "math" and "Math" are
              // distinct sets.
              if (RequiredSymbolSets.Contains (m_SymbolSetComboBox.Text))
                return;
              
              m_requiredSymbolSets.Add (m_SymbolSetComboBox.Text);
              m_SymbolSetsListBox.Items.Add (m_SymbolSetComboBox.Text);
        
              TriggerExpressionDataChanged ();
              }
            else if (sender == m_DeleteSetButton)
              {
              if (DataIsReadOnly)
                return;
            
              if (null == m_SymbolSetsListBox.SelectedItem)
                return;
              
              String symbolSet = m_SymbolSetsListBox.SelectedItem as string;
              
              m_requiredSymbolSets.Remove (symbolSet);
              m_SymbolSetsListBox.Items.Remove (symbolSet);
              
              TriggerExpressionDataChanged ();
              }
            
            // This resyncs after either branch, so Add turns itself off once the combo text is in
            // the list.
            SynchButtons ();
            }

          public void SynchButtons()
            {
            bool dataIsWritable = !DataIsReadOnly;
            bool haveText = !string.IsNullOrEmpty (m_ExpressionTextBox.Text);
            
            // Any text edit or selection change therefore erases the previous test output.
            m_TestResultTextBox.Clear ();
            
            m_TestButton.Enabled = haveText;
            m_ExpressionTextBox.Enabled = dataIsWritable;
              
            if (m_SymbolSetsListBox.SelectedItems.Count > 0)
              {
              // Delete needs a selected set and writable data.
              m_DeleteSetButton.Enabled = dataIsWritable;
              }
            else
              {
              m_DeleteSetButton.Enabled = false;
              }

            // Add needs non-empty combo text that is not already listed and writable data.
            if (String.IsNullOrEmpty (m_SymbolSetComboBox.Text) ||
                m_SymbolSetsListBox.Items.Contains (m_SymbolSetComboBox.Text))
              {
              m_AddSetButton.Enabled = false;
              }
            else
              {
              m_AddSetButton.Enabled = dataIsWritable;
              }
            }

          void SymbolSetComboBoxDropDown(object sender, EventArgs e)
            {
            // Every drop-down reruns the full XML export, so sets registered since the last
            // refresh appear.
            RefreshAvailableSymbols();
            }

          void SymbolSetComboBoxSelectedIndexChanged(object sender, EventArgs e)
            {
            SynchButtons ();
            }
          
          void HandleExpressionTextChanged(object sender, System.EventArgs e)
            {
            TriggerExpressionDataChanged ();
            SynchButtons();
            }

          void HandleSymbolSetsListBoxChanged(object sender, System.EventArgs e)
            {
            SynchButtons();
            }
          
          void AddEntriesForSymbolSet (ToolStripMenuItem parentMenuItem, string setName)
            {
            if (null == m_symbolsDoc)
              return;

            XPathNavigator      docNav = m_symbolsDoc.CreateNavigator();
            
            // This selects Symbol elements whose Set child equals setName, and AddSort then orders
            // them by their Name text, ascending.
            string              xpathString = string.Format (System.Globalization.CultureInfo.InvariantCulture,
                                                "//Symbol[./Set=\"{0}\"]", setName);
            
            XPathExpression     xpathExpr = docNav.Compile (xpathString);
            xpathExpr.AddSort ("Name", System.Xml.XPath.XmlSortOrder.Ascending, System.Xml.XPath.XmlCaseOrder.None, "", System.Xml.XPath.XmlDataType.Text);

            if (null != xpathExpr)
              {
              XPathNodeIterator   nodeIter = docNav.Select (xpathExpr);
              
              while (nodeIter.MoveNext())
                {
                // nameNav holds the Set value and valueNav the Name value, and the menu caption
                // shows only the Name.
                XPathNavigator nameNav = nodeIter.Current.SelectSingleNode ("Set");
                XPathNavigator valueNav = nodeIter.Current.SelectSingleNode ("Name");
        
                if (null != nameNav && null != valueNav)
                  {
                  ToolStripMenuItem childMenuItem = new ToolStripMenuItem (valueNav.Value, null, HandleExpressionContextMenuClick);
                  
                  // For example, Set "Math" and Name "Abs" give "Math.Abs".
                  string      symbolString = string.Format (System.Globalization.CultureInfo.InvariantCulture, "{0}.{1}", nameNav.Value, valueNav.Value);
                  XPathNavigator paramNav = nodeIter.Current.SelectSingleNode ("Parameter");
                  
                  if (null != paramNav)
                  {
                      symbolString += "(";
                      XPathNodeIterator nameIter = nodeIter.Current.Select("Parameter/Name");
                      while (nameIter.MoveNext())
                      {
                          symbolString += nameIter.Current.Value;
                          // CurrentPosition is 1-based, so a comma follows every name except the
                          // last. For example, x and y give "Math.Max(x,y)", and a Parameter
                          // element with no Name children gives "()".
                          if (nameIter.CurrentPosition < nameIter.Count)
                              symbolString += ",";
                      }
                      symbolString += ")";
                  }

                  // HandleExpressionContextMenuClick reads this Tag as the text to insert.
                  childMenuItem.Tag = symbolString;


                  parentMenuItem.DropDownItems.Add (childMenuItem);
                  }
                }
              }
            }            

          void HandleStandardMenuItemsClick(object sender, EventArgs e)
            {
            ToolStripMenuItem   clickedItem = sender as ToolStripMenuItem;
            
            if (null == clickedItem)
              return;
              
            if (clickedItem == m_CutMenuItem)
              {
              m_ExpressionTextBox.Cut ();
              }
            else if (clickedItem == m_DeleteMenuItem)
              {
              // This sends EM_REPLACESEL with an empty string, which removes the selection, and
              // the non-zero wParam lets Undo restore it.
              SafeNativeMethods.SendMessage (m_ExpressionTextBox.Handle, 194 /* EM_REPLACESEL */, new IntPtr (-1), string.Empty);
              }
            else if (clickedItem == m_CopyMenuItem)
              {
              m_ExpressionTextBox.Copy ();
              }
            else if (clickedItem == m_PasteMenuItem)
              {
              m_ExpressionTextBox.Paste ();
              }
            else if (clickedItem == m_SelectAllMenuItem)
              {
              m_ExpressionTextBox.SelectAll ();
              }
            else if (clickedItem == m_ClearMenuItem)
              {
              m_ExpressionTextBox.Clear ();
              }
            else if (clickedItem == m_UndoMenuItem)
              {
              m_ExpressionTextBox.Undo ();
              }
            else if (clickedItem == m_ReportItem)
              {
                // This is only reachable after AddStandardEditSupport created m_ReportItem, which
                // happens only when SymbolsXmlDoc was non-null at that point.
                XPathNavigator navigator = SymbolsXmlDoc.CreateNavigator();

                ECSymbolProviderManager.ReportSymbols(null, navigator, true);
              }
            }

          /// <summary>
          /// The menu items are created fresh and their enabled states set from the current
          /// selection, text, clipboard and undo buffer.
          /// </summary>
          private void AddStandardEditSupport(ToolStripItemCollection items)
          {
              bool dataIsWritable = !DataIsReadOnly;

              m_UndoMenuItem = new ToolStripMenuItem(GetLocalizedString("MENULABEL_Undo"), null, HandleStandardMenuItemsClick);
              items.Add(m_UndoMenuItem);

              items.Add(new ToolStripSeparator());

              if (null != SymbolsXmlDoc)
              {
                  m_ReportItem = new ToolStripMenuItem(GetLocalizedString("MENULABEL_ShowAvailableSymbols"), null, HandleStandardMenuItemsClick);
                  items.Add(m_ReportItem);

                  items.Add(new ToolStripSeparator());
              }

              m_CutMenuItem = new ToolStripMenuItem(GetLocalizedString("MENULABEL_Cut"), null, HandleStandardMenuItemsClick);
              items.Add(m_CutMenuItem);

              m_CopyMenuItem = new ToolStripMenuItem(GetLocalizedString("MENULABEL_Copy"), null, HandleStandardMenuItemsClick);
              items.Add(m_CopyMenuItem);

              m_PasteMenuItem = new ToolStripMenuItem(GetLocalizedString("MENULABEL_Paste"), null, HandleStandardMenuItemsClick);
              items.Add(m_PasteMenuItem);

              m_DeleteMenuItem = new ToolStripMenuItem(GetLocalizedString("MENULABEL_Delete"), null, HandleStandardMenuItemsClick);
              items.Add(m_DeleteMenuItem);

              items.Add(new ToolStripSeparator());

              m_SelectAllMenuItem = new ToolStripMenuItem(GetLocalizedString("MENULABEL_SelectAll"), null, HandleStandardMenuItemsClick);
              items.Add(m_SelectAllMenuItem);

              m_ClearMenuItem = new ToolStripMenuItem(GetLocalizedString("MENULABEL_Clear"), null, HandleStandardMenuItemsClick);
              items.Add(m_ClearMenuItem);

              items.Add(new ToolStripSeparator());


              if (string.IsNullOrEmpty(m_ExpressionTextBox.SelectedText))
              {
                  // Cut, Copy and Delete need selected text, and all three are also disabled when
                  // the data is read-only.
                  m_CopyMenuItem.Enabled = m_CutMenuItem.Enabled = m_DeleteMenuItem.Enabled = false;
              }
              else
              {
                  m_CopyMenuItem.Enabled = m_CutMenuItem.Enabled = m_DeleteMenuItem.Enabled = dataIsWritable;
              }

              if (string.IsNullOrEmpty(m_ExpressionTextBox.Text))
              {
                  m_ClearMenuItem.Enabled = m_SelectAllMenuItem.Enabled = false;
              }
              else
              {
                  // Clear and Select All need text and writable data.
                  m_ClearMenuItem.Enabled = m_SelectAllMenuItem.Enabled = dataIsWritable;
              }

              if (Clipboard.ContainsText())
              {
                  m_PasteMenuItem.Enabled = dataIsWritable;
              }
              else
              {
                  m_PasteMenuItem.Enabled = false;
              }

              if (m_ExpressionTextBox.CanUndo)
              {
                  m_UndoMenuItem.Enabled = dataIsWritable;
              }
              else
              {
                  m_UndoMenuItem.Enabled = false;
              }
          }

          /// <summary>
          /// The standard items are added before RefreshAvailableSymbols runs, so whether the
          /// show-symbols item appears depends on a document loaded by an earlier refresh. The
          /// first opening after construction has none, so that item is absent.
          /// </summary>
          void HandleExpressionContextMenuStripOpening(object sender, CancelEventArgs e)
            {
            m_ExpressionContextMenuStrip.Items.Clear ();
            
            AddStandardEditSupport (m_ExpressionContextMenuStrip.Items);
            
            RefreshAvailableSymbols ();
            
            // One submenu is added for each set shown in the list box, whether or not the document
            // contains symbols for it.
            foreach (string cntSymbolSetName in m_SymbolSetsListBox.Items)
              {
              ToolStripMenuItem symbolSetMenuItem = new ToolStripMenuItem (cntSymbolSetName);
              AddEntriesForSymbolSet (symbolSetMenuItem, cntSymbolSetName);
              
              m_ExpressionContextMenuStrip.Items.Add (symbolSetMenuItem);
              }
            
            // Cancel stays false so the freshly rebuilt menu is shown.
            e.Cancel = false;
            }
          
          void HandleExpressionContextMenuClick(object sender, EventArgs e)
            {
            ToolStripMenuItem clickedItem = sender as ToolStripMenuItem;

            if (null == clickedItem || null == clickedItem.Tag)
              return;

            string  textToInsert = clickedItem.Tag as string;
            
            // A selection is replaced by the text. Otherwise the text is inserted at the caret, so
            // "a+" with the caret at 2 becomes "a+Math.Abs". Either way TextChanged raises
            // ExpressionDataChanged.
            if (0 < m_ExpressionTextBox.SelectionLength)
              {
              m_ExpressionTextBox.SelectedText = textToInsert;
              }
            else
              {
              m_ExpressionTextBox.Text = m_ExpressionTextBox.Text.Insert (m_ExpressionTextBox.SelectionStart, textToInsert);
              }
            }
          
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
      {
      // Disposing the components container also disposes the context menu strip, which was created
      // inside it.
      if( disposing )
        {
        if (components != null)
          {
          components.Dispose();
          }
        }
      
      base.Dispose( disposing );
      }
    
    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
      {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpressionBuilder));
      this.symbolsPanel = new System.Windows.Forms.Panel();
      this.m_SymbolSetComboBox = new System.Windows.Forms.ComboBox();
      this.m_AddSetButton = new System.Windows.Forms.Button();
      this.m_SymbolSetsListBox = new System.Windows.Forms.ListBox();
      this.m_DeleteSetButton = new System.Windows.Forms.Button();
      this.reqdSymbolSetsLabel = new System.Windows.Forms.Label();
      this.testPanel = new System.Windows.Forms.Panel();
      this.m_TestResultTextBox = new System.Windows.Forms.TextBox();
      this.m_TestButton = new System.Windows.Forms.Button();
      this.expressionPanel = new System.Windows.Forms.Panel();
      this.m_ExpressionTextBox = new System.Windows.Forms.TextBox();
      this.m_ExpressionLabel = new System.Windows.Forms.Label();
      this.m_ExpressionContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.symbolsPanel.SuspendLayout();
      this.testPanel.SuspendLayout();
      this.expressionPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // symbolsPanel
      // 
      this.symbolsPanel.Controls.Add(this.m_SymbolSetComboBox);
      this.symbolsPanel.Controls.Add(this.m_AddSetButton);
      this.symbolsPanel.Controls.Add(this.m_SymbolSetsListBox);
      this.symbolsPanel.Controls.Add(this.m_DeleteSetButton);
      this.symbolsPanel.Controls.Add(this.reqdSymbolSetsLabel);
      resources.ApplyResources(this.symbolsPanel, "symbolsPanel");
      this.symbolsPanel.Name = "symbolsPanel";
      // 
      // m_SymbolSetComboBox
      // 
      resources.ApplyResources(this.m_SymbolSetComboBox, "m_SymbolSetComboBox");
      this.m_SymbolSetComboBox.Name = "m_SymbolSetComboBox";
      this.m_SymbolSetComboBox.DropDown += new System.EventHandler(this.SymbolSetComboBoxDropDown);
      this.m_SymbolSetComboBox.SelectedIndexChanged += new System.EventHandler(this.SymbolSetComboBoxSelectedIndexChanged);
      // 
      // m_AddSetButton
      // 
      resources.ApplyResources(this.m_AddSetButton, "m_AddSetButton");
      this.m_AddSetButton.Name = "m_AddSetButton";
      this.m_AddSetButton.UseVisualStyleBackColor = true;
      this.m_AddSetButton.Click += new System.EventHandler(this.HandleSymbolSetButtonsClick);
      // 
      // m_SymbolSetsListBox
      // 
      resources.ApplyResources(this.m_SymbolSetsListBox, "m_SymbolSetsListBox");
      this.m_SymbolSetsListBox.FormattingEnabled = true;
      this.m_SymbolSetsListBox.Name = "m_SymbolSetsListBox";
      this.m_SymbolSetsListBox.SelectedIndexChanged += new System.EventHandler(this.HandleSymbolSetsListBoxChanged);
      // 
      // m_DeleteSetButton
      // 
      resources.ApplyResources(this.m_DeleteSetButton, "m_DeleteSetButton");
      this.m_DeleteSetButton.Name = "m_DeleteSetButton";
      this.m_DeleteSetButton.UseVisualStyleBackColor = true;
      this.m_DeleteSetButton.Click += new System.EventHandler(this.HandleSymbolSetButtonsClick);
      // 
      // reqdSymbolSetsLabel
      // 
      resources.ApplyResources(this.reqdSymbolSetsLabel, "reqdSymbolSetsLabel");
      this.reqdSymbolSetsLabel.Name = "reqdSymbolSetsLabel";
      // 
      // testPanel
      // 
      this.testPanel.Controls.Add(this.m_TestResultTextBox);
      this.testPanel.Controls.Add(this.m_TestButton);
      resources.ApplyResources(this.testPanel, "testPanel");
      this.testPanel.Name = "testPanel";
      // 
      // m_TestResultTextBox
      // 
      resources.ApplyResources(this.m_TestResultTextBox, "m_TestResultTextBox");
      this.m_TestResultTextBox.Name = "m_TestResultTextBox";
      this.m_TestResultTextBox.ReadOnly = true;
      // 
      // m_TestButton
      // 
      resources.ApplyResources(this.m_TestButton, "m_TestButton");
      this.m_TestButton.Name = "m_TestButton";
      this.m_TestButton.UseVisualStyleBackColor = true;
      this.m_TestButton.Click += new System.EventHandler(this.HandleTestButtonClick);
      // 
      // expressionPanel
      // 
      this.expressionPanel.Controls.Add(this.m_ExpressionTextBox);
      this.expressionPanel.Controls.Add(this.m_ExpressionLabel);
      resources.ApplyResources(this.expressionPanel, "expressionPanel");
      this.expressionPanel.Name = "expressionPanel";
      // 
      // m_ExpressionTextBox
      // 
      resources.ApplyResources(this.m_ExpressionTextBox, "m_ExpressionTextBox");
      this.m_ExpressionTextBox.ContextMenuStrip = this.m_ExpressionContextMenuStrip;
      this.m_ExpressionTextBox.Name = "m_ExpressionTextBox";
      this.m_ExpressionTextBox.TextChanged += new System.EventHandler(this.HandleExpressionTextChanged);
      // 
      // m_ExpressionLabel
      // 
      resources.ApplyResources(this.m_ExpressionLabel, "m_ExpressionLabel");
      this.m_ExpressionLabel.Name = "m_ExpressionLabel";
      // 
      // m_ExpressionContextMenuStrip
      // 
      this.m_ExpressionContextMenuStrip.BackColor = System.Drawing.SystemColors.MenuBar;
      this.m_ExpressionContextMenuStrip.Name = "m_MainMenuStrip";
      this.m_ExpressionContextMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
      resources.ApplyResources(this.m_ExpressionContextMenuStrip, "m_ExpressionContextMenuStrip");
      this.m_ExpressionContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.HandleExpressionContextMenuStripOpening);
      // 
      // ExpressionBuilder
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.expressionPanel);
      this.Controls.Add(this.testPanel);
      this.Controls.Add(this.symbolsPanel);
      this.Name = "ExpressionBuilder";
      this.symbolsPanel.ResumeLayout(false);
      this.symbolsPanel.PerformLayout();
      this.testPanel.ResumeLayout(false);
      this.testPanel.PerformLayout();
      this.expressionPanel.ResumeLayout(false);
      this.expressionPanel.PerformLayout();
      this.ResumeLayout(false);
      }
    #endregion
    
    /// <summary>
    /// This container owns the context menu strip and is disposed in Dispose.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel symbolsPanel;
    private System.Windows.Forms.Panel testPanel;
    private System.Windows.Forms.Label reqdSymbolSetsLabel;
    private System.Windows.Forms.ComboBox m_SymbolSetComboBox;
    private System.Windows.Forms.Button m_AddSetButton;
    private System.Windows.Forms.ListBox m_SymbolSetsListBox;
    private System.Windows.Forms.Button m_DeleteSetButton;
    private System.Windows.Forms.TextBox m_TestResultTextBox;
    private System.Windows.Forms.Button m_TestButton;
    private System.Windows.Forms.Panel expressionPanel;
    private System.Windows.Forms.TextBox m_ExpressionTextBox;
    private System.Windows.Forms.Label m_ExpressionLabel;
    private System.Windows.Forms.ContextMenuStrip m_ExpressionContextMenuStrip;

    
    internal static String GetLocalizedString (String key)
      {
      // The manager is created on the first call and reused for every later lookup.
      if (s_stringResourceManager == null)
        s_stringResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(ExpressionBuilder));

      String      resourceString = s_stringResourceManager.GetString (key);

      // A missing key returns a visible marker, so "MENULABEL_Cut" becomes "XX-MENULABEL_Cut-XX"
      // instead of null.
      return resourceString != null ? resourceString : string.Format (System.Globalization.CultureInfo.InvariantCulture, "XX-{0}-XX", key);
      }

    }
  }
