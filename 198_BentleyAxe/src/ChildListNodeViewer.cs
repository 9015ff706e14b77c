/*
 * Shows an XML node's rows in a configurable details-mode list view. Init reads the extension
 * element (Column children, optional XSLT, row-select XPath, renderer override, auto-size and
 * grid-line flags) and builds the list with one column per Column element. View takes the selected
 * node, optionally transforms it, moves document change subscriptions to the resulting node and
 * rebuilds the rows through UpdateView. UpdateView lists either the nodes matched by row-select,
 * or the node's attributes followed by its children, and AddListBoxItem fills each row from the
 * columns' select XPaths. Selection changes, double-click and Enter pass the chosen rows back to
 * the editor, so Init must run before any other member.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Resources;
using System.Xml;
using System.Xml.Xsl;

namespace Bentley.Axe
{
  [ConfigurationTemplate("<Extension  menu=' ' view-mask=' ' view-name=' ' row-select=' ' xslt=' '> <Column title='Column Header1'         select=' ' /> <Column title='Column Header2'         select=' ' /> </Extension>")]
	[BriefDescription("A viewer designed to view nodes with child nodes (in a list view).")]
	public class ChildListNodeViewer : INodeViewer, IExtension
  {
    // Extension control XML element definitions
    protected const string COLUMN_ELEMENT		= "Column";
    protected const string TITLE_ATTRIBUTE		= "title";
    protected const string SELECT_ATTRIBUTE		= "select";
    protected const string XSLT_ATTRIBUTE		= "xslt";
    protected const string ROW_SELECT_ATTRIBUTE = "row-select";
    protected const string OVERRIDE_RENDERERS_ATTRIBUTE = "override";
    protected const string AUTO_SIZE_ATTRIBUTE = "auto-size";
    protected const string GRID_LINES_ATTRIBUTE = "grid-lines";
		
    /// <summary>
    /// The extension element given to Init; it is read again for every row to get the Column
    /// definitions.
    /// </summary>
    private XmlElement m_configurationData;
    /// <summary>
    /// Node whose rows are shown: the selection's own node, or the document element of the XSLT
    /// output when a transform is configured.
    /// </summary>
    private XmlNode m_xmlNode;
    private IEditor m_editor;
    private XslTransform m_xslt = null;
    private string m_rowSelect = null;
    private bool m_overrideRenderers = false;
    private bool m_autoSize = true;

    protected SortableListView childListView;

    public ChildListNodeViewer()
    {}

    /// <summary>
    /// Runs before View; it builds the list view and caches the configuration flags that UpdateView
    /// and AddListBoxItem read later.
    /// </summary>
    public virtual void Init(IEditor editor, XmlElement configurationData)
    {
			m_configurationData = configurationData;
			m_editor = editor;
			bool showImages = Utility.GetBoolAttribute(configurationData,"show-images",true);

			// CreateListView reads m_configurationData and m_editor, so both must be assigned
			// before this call, and the image lists can only be set once the list exists.
			CreateListView();

			if (showImages)
			{
				childListView.LargeImageList = editor.NavigatorImageList;
				childListView.SmallImageList = editor.NavigatorImageList;
			}

			// The list is rebuilt after every rendered selection, but HandleSelectionRendered
			// skips this while the list is hidden.
			editor.SelectionRendered += new SelectionRenderedHandler(HandleSelectionRendered);
			m_xslt = Utility.LoadTransform(editor,configurationData);
			// XmlElement.GetAttribute returns an empty string when the attribute is missing, and
			// UpdateView treats empty or blank text as no row-select, so rows then come from
			// attributes and children.
			m_rowSelect = m_configurationData.GetAttribute(ROW_SELECT_ATTRIBUTE);
			m_overrideRenderers = Utility.GetBoolAttribute(configurationData,OVERRIDE_RENDERERS_ATTRIBUTE,false);
			m_autoSize = Utility.GetBoolAttribute(configurationData,AUTO_SIZE_ATTRIBUTE,true);
			childListView.GridLines = Utility.GetBoolAttribute(configurationData,GRID_LINES_ATTRIBUTE,false);
			childListView.HideSelection = false;
    }

    private void CreateListView()
    {
      childListView = new SortableListView();

      try
      {

        childListView.View = System.Windows.Forms.View.Details;
        //----------------------------
        //  Set up the list view columns
        XmlNodeList columns = m_configurationData.SelectNodes(COLUMN_ELEMENT,m_editor.NamespaceManager);

        foreach (XmlNode colNode in columns)
        {
          string colText = "";

          if (colNode.Attributes[TITLE_ATTRIBUTE] != null)
          {
            colText = m_editor.GetExpandedString(colNode.Attributes[TITLE_ATTRIBUTE].Value);
          }

          // A width of -2 makes WinForms size the column to its header text.
          childListView.Columns.Add(colText,-2,HorizontalAlignment.Left);

        }

        childListView.ContextMenu = m_editor.ViewContextMenu;
        childListView.SelectedIndexChanged += new System.EventHandler(HandleSelectionChanged);
        childListView.DoubleClick += new System.EventHandler(HandleDoubleClick);
        childListView.KeyUp += new KeyEventHandler(HandleKeyUp);
      }
      catch (Exception exc)
      {
        // If this fails partway, the list may have fewer columns than the configuration, or none,
        // and AddListBoxItem then adds no rows.
        m_editor.ReportException(new Exception("List Initialization Failed",exc));
      }
    }


    public void AddListBoxItem(XmlNode xmlNode)
    {
      int colCount = childListView.Columns.Count;
      // With no columns there is nowhere to put values, so the node is skipped.
      if (colCount < 1) return;

      if (xmlNode == null) return;

      try
      {
        // The Column elements are queried in the same order as in CreateListView, so each value
        // lines up with its header. For example, two columns with select "name()" and "." give
        // item text from the first and one sub-item from the second.
        XmlNodeList columns = m_configurationData.SelectNodes(COLUMN_ELEMENT,m_editor.NamespaceManager);

        ListViewItem viewItem = new ListViewItem();

        // Add an item for each column in the configuration.
        for (int i=0;i<columns.Count;i++)
        {
          string ss = "";
          if (columns[i].Attributes[SELECT_ATTRIBUTE] != null)
          {
            string xpath = columns[i].Attributes[SELECT_ATTRIBUTE].Value;
            // The XPath runs relative to the row's node, and a column without select shows an
            // empty string.
            ss = Utility.StringFromXPath(xmlNode,xpath,m_editor);
          }
          if (i == 0)
          {
            // the first item is the top level list view item
            viewItem.Text = ss;
          }
          else
          {
            viewItem.SubItems.Add(ss);
          }
        }
        ListViewItemSelection viewSelection =
          new ListViewItemSelection(viewItem,xmlNode);
          
        // The Tag holds the selection, so DoSelect and HandleSelectionChanged can get back to the
        // node behind a row.
        viewItem.Tag = viewSelection;

        // Renderers may change the item's text; when override is set, the column-derived text is
        // restored afterwards while other renderer changes stay.
        String itemText = viewItem.Text;
        m_editor.ApplyRenderers(viewSelection);
        if (m_overrideRenderers)
        {
          viewItem.Text = itemText;
        }
        childListView.Items.Add(viewItem);
      }
      catch (Exception exc)
      {
        // A failed row is still added, with the exception message as its text and the node in its
        // Tag, so it stays visible and selectable.
        ListViewItem viewItem = new ListViewItem(exc.Message);
        ListViewItemSelection viewSelection =
          new ListViewItemSelection(viewItem,xmlNode);
        viewItem.Tag = viewSelection;
        childListView.Items.Add(viewItem);
      }
    }

    public void UpdateView()
    {
    // BeginUpdate is paired with EndUpdate in the finally block, so the list redraws even when
    // filling throws.
    childListView.BeginUpdate();
      try
      {
        childListView.Items.Clear();
        childListView.RemoveSorting();

        if (m_xmlNode != null)
        {

          // The row-select XPath is evaluated relative to the displayed node, using the editor's
          // namespace manager.
          if (m_rowSelect != null && m_rowSelect.Trim().Length > 0)
          {
            // List all children that match the selection expression
            XmlNodeList rows = m_xmlNode.SelectNodes(m_rowSelect,m_editor.NamespaceManager);

            if (rows != null)
            {
              foreach (XmlNode xmlNode in rows)
              {
                AddListBoxItem(xmlNode);
              }
            }
          }
          else
          {

            // On a simple element node, list attributes and children.

            if (m_xmlNode.Attributes != null)
            {
              // Attributes come first, then child nodes. Attributes is null for non-element nodes,
              // and then only children are listed.
              foreach (XmlNode xmlNode in m_xmlNode.Attributes)
              {
                AddListBoxItem(xmlNode);
              }
            }
            if (m_xmlNode.ChildNodes != null)
            {
              foreach (XmlNode xmlNode in m_xmlNode.ChildNodes)
              {
                AddListBoxItem(xmlNode);
              }
            }
          }
        }

      }
      finally
      {
        // Resizing runs in finally, so columns still fit whatever rows were added before a
        // failure.
        if (m_autoSize)
        {
          childListView.ResizeColumns((m_editor.Form).Font);
        }
        childListView.EndUpdate();
      }
    }

    private void HandleSelectionRendered(IEditor editor)
    {
      if (childListView.Visible)
      {
        UpdateView();
      }
    }


    public virtual Control View(ISelection navNode)
    {
      try
      {
        // Handlers are detached from the previous document first, so an old document stops raising
        // events here and re-subscribing the same document does not register the handler twice.
        if (m_xmlNode != null)
          if (m_xmlNode.OwnerDocument != null)
          {
            m_xmlNode.OwnerDocument.NodeChanged  -= new XmlNodeChangedEventHandler(this.HandleXmlNodeChanged);
            m_xmlNode.OwnerDocument.NodeInserted -= new XmlNodeChangedEventHandler(this.HandleXmlNodeChanged);
            m_xmlNode.OwnerDocument.NodeRemoved  -= new XmlNodeChangedEventHandler(this.HandleXmlNodeChanged);
          }


        if (m_xslt == null)
        {
          m_xmlNode = navNode.XmlNode;
        }
        else
        {
          // When the transform returns null, m_xmlNode keeps its previous value and the old rows
          // are rebuilt.
          XmlDocument xmlDoc = Utility.TransformNode(navNode.XmlNode,m_configurationData,m_xslt,m_editor.Resolver);

          if (xmlDoc != null)
          {
            m_xmlNode = xmlDoc.DocumentElement;
          }
        }

        if (m_xmlNode != null)
          if (m_xmlNode.OwnerDocument != null)
          {
            // Subscriptions follow the displayed node's document, which is the XSLT output rather
            // than the source document when a transform is used.
            m_xmlNode.OwnerDocument.NodeChanged  += new XmlNodeChangedEventHandler(this.HandleXmlNodeChanged);
            m_xmlNode.OwnerDocument.NodeInserted += new XmlNodeChangedEventHandler(this.HandleXmlNodeChanged);
            m_xmlNode.OwnerDocument.NodeRemoved  += new XmlNodeChangedEventHandler(this.HandleXmlNodeChanged);
          }

        UpdateView();

        return childListView;
      }
      catch (Exception ex)
      {
        m_editor.ReportException(new Exception("View Update Failed",ex));
        // Failures are reported and the caller gets null instead of a control.
        return null;
      }
    }

    private void DoSelect()
    {
      try
      {
        // Only a single selected row moves the editor selection; with several rows or none nothing
        // happens.
        if (1 == childListView.SelectedItems.Count)
        {
          // change the selection to the current item
          ListViewItem selItem = childListView.SelectedItems[0];
          // A row whose Tag is not an ISelection sets the selection to null.
          m_editor.Selection = selItem.Tag as ISelection;
        }
      }
      catch (Exception ex)
      {
        m_editor.ReportException(new Exception("Selection Update Failed", ex));
      }
    }

    private void HandleSelectionChanged(object sender, System.EventArgs args)
    {
			// The handler is re-invoked on the list's UI thread when raised from another thread.
			if (this.childListView.InvokeRequired)
			{
				this.childListView.Invoke(new EventHandler(HandleSelectionChanged),new object [] {sender, args});
				return;
			}

      // In order to permit reentrancy, we suspend the undo manager,
      // so that programmatic window changes will not be undone by
      // View->Undo.

      if (m_editor.UndoManager != null)
      {
        m_editor.UndoManager.Suspend();
      }

      try
      {
        // If the selection isn't the list view one, we might have
        // just lost the focus.  But we still need the selection!
        ISelection selection = m_editor.Selection;
        if (selection == null) return;

        // The view selection is replaced by a new list of the selected rows' Tags, which is empty
        // when no rows are selected.
        selection.ViewSelection = new ArrayList();

        foreach (ListViewItem selItem in this.childListView.SelectedItems)
        {
          selection.ViewSelection.Add(selItem.Tag);
        }
        m_editor.ViewSelectionChanged();
      }
      catch (Exception ex)
      {
        m_editor.ReportException(new Exception("Error on Selection Change",ex));
      }
      finally
      {
        if (m_editor.UndoManager != null)
        {
          m_editor.UndoManager.Resume();
        }
      }
    }

    private void HandleDoubleClick(object sender, EventArgs args)
    {
      DoSelect();
    }

    private void HandleKeyUp(System.Object sender, System.Windows.Forms.KeyEventArgs args)
    {
      // Only a plain Enter selects; every other key, including Enter with a modifier, is left
      // unhandled for other handlers.
      if ((args.KeyCode == Keys.Return)
          && (! args.Alt)
          && (! args.Control)
          && (! args.Shift))
      {
        DoSelect();
        args.Handled = true;
      }
      else
      {
        args.Handled = false;
      }
    }

    /// <summary>
    /// Finds the node a change touched, ignores changes in other documents, then walks up until it
    /// reaches m_xmlNode or runs out of ancestors.
    /// </summary>
    private void HandleXmlNodeChanged(object sender, XmlNodeChangedEventArgs eventArgs)
    {
      if (m_xmlNode == null) return;

      XmlNode subject = null;
      switch (eventArgs.Action)
      {
      case XmlNodeChangedAction.Insert:
        // Insert events are not compared by document here; the check after the switch covers them.
        subject = eventArgs.NewParent;
        break;
      case XmlNodeChangedAction.Remove:
        if (m_xmlNode.OwnerDocument != eventArgs.OldParent.OwnerDocument) return;
        subject = eventArgs.OldParent;
        break;
      case XmlNodeChangedAction.Change:
        if (m_xmlNode.OwnerDocument != eventArgs.Node.OwnerDocument) return;
        subject = eventArgs.Node;
        break;
      }
      if (subject == null) return;
      if (m_xmlNode.OwnerDocument != subject.OwnerDocument) return;

      // Keep moving up until the subject is right, or we don't have one.
      while ((subject != null) && (subject != m_xmlNode))
      {
        if (subject is XmlAttribute)
        {
          // An attribute's ParentNode is null, so attributes climb through their owning element
          // instead.
          subject = ((XmlAttribute)subject).OwnerElement;
        }
        else
        {
          subject = subject.ParentNode;
        }
      }

      // The subject is null here when the change lies outside the displayed node.
      if (subject == null) return;
    }

    /// <summary>
    /// Setting this does not rebuild the list; the new expression takes effect on the next
    /// UpdateView.
    /// </summary>
    public virtual String RowSelect
    {
      set
      {
        m_rowSelect = (String) value;
      }
      get
      {
        return m_rowSelect;
      }
    }
  }
}
