namespace Bentley.DesignSync.Controls
  {
  #region Using Directives

  using Bentley.ECExchange;
  using Bentley.ECExchange.Differencing;
  using Bentley.ECObjects.Instance;
  using Bentley.DesignSync.Interfaces;

  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Windows.Forms;

  #endregion

  /// <summary>
  /// Supplies the Relationships tab. Initialize must run before any selection or link click.
  /// TabPages must be read before SelectionChanged or SelectionCleared touch the grid.
  /// </summary>
  public class RelationshipsTabPagePlugin : ITabPagePlugin, IDisposable
    {
    #region Fields

    private IHostAppDifferencingControl m_HostApplication = null;
    private TabPage m_RelationshipsTabPage = null;
    private RelationshipsTabPageControl m_RelationshipsTabPageControl = null;
    private ISourceObjectSet m_IDiffObjectSet = null;

    private DifferencingControlDisplayMode m_displayMode;
    private IDifferencingControlBase m_differencingControl;
    private Nullable<Color> m_rowHighlightColor = Color.LightSkyBlue;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RelationshipsTabPagePlugin"/> class.
    /// </summary>
    public RelationshipsTabPagePlugin()
      {
      }
    #endregion

    #region Properties

    /// <summary>
    /// Get or set the highlight color to use when rows in the table are mouseovered.  If not set, no 
    /// highlight color is used
    /// </summary>
    public Nullable<Color> RowHighlightColor
      {
      // This reads back from the control because the control's own property can be set directly.
      get
        {
        if(m_RelationshipsTabPageControl != null)
          {
          m_rowHighlightColor = m_RelationshipsTabPageControl.RowHighlightColor;
          }
        return m_rowHighlightColor;
        }
      set
        {
        // The value is kept even without a control, so TabPages can apply it later.
        m_rowHighlightColor = value;
        if(m_RelationshipsTabPageControl != null)
          {
          m_RelationshipsTabPageControl.RowHighlightColor = m_rowHighlightColor;
          }
        }
      }

    /// <summary>
    /// Creates the control intended to be displayed in the tab page
    /// </summary>
    public IList<TabPage> TabPages
      {
      // Each read builds a new page and control and replaces the stored pair. Later selection
      // updates and Dispose act only on the latest pair.
      get
        {
        List<TabPage> retVal = new List<TabPage>();

        // Create the tab page which will be passed in, along with some helper classes
        // containing information about the context of the environment, to the plugins.
        m_RelationshipsTabPage = new TabPage();
        m_RelationshipsTabPage.Text = Bentley.DesignSync.Controls.Differencing.DiffResources.RELATIONSHIPS_STRING;

        // Add the tab page to the array list to be returned.
        m_RelationshipsTabPageControl = new RelationshipsTabPageControl(this);
        
        m_RelationshipsTabPageControl.Dock = DockStyle.Fill;
        // This applies a highlight color that was set before the control existed.
        m_RelationshipsTabPageControl.RowHighlightColor = m_rowHighlightColor;
        m_RelationshipsTabPage.Controls.Add(m_RelationshipsTabPageControl);
        retVal.Add(m_RelationshipsTabPage);

        //Return the array list.
        return retVal;
        }
      }

    /// <summary>
    /// Initializes the plugin at control initialization time.
    /// </summary>
    /// <param name="differencingControl"></param>
    public void Initialize(IDifferencingControlBase differencingControl)
      {
      // differencingControl must be non-null. The object set is used for every relationship
      // lookup, and the control is used when a link is clicked.
      m_HostApplication = differencingControl.HostAppDifferencingControl;
      m_IDiffObjectSet = differencingControl.SourceObjectSet;
      m_displayMode = differencingControl.DisplayMode;
      m_differencingControl = differencingControl;
      }

    #endregion ITabPagePlugin Members

    /// <summary>
    /// For plugins with temporary changes, this method will accept all pending changes as they are not
    /// saved to the Differencing ECInstances until this method is called.  If a plugin does not
    /// support pending changes, this method can do nothing.
    /// </summary>
    public void AcceptChanges() { }

    /// <summary>
    /// For plugins with temporary changed, this method will discard all changes and restore the
    /// Differencing ECInstances to the way they are before any changes.  If a plugin does not
    /// support pending changes, this method can do nothing.
    /// </summary>
    public void RejectChanges() { }

    /// <summary>
    /// This method is called when the control being plugged into has been closed.  The control
    /// will set all arguments to null after calling this method.
    /// </summary>
    public void Close() { }

    /// <summary>
    /// Indicates the display mode of the Differencing Control: Difference or Merge
    /// </summary>
    public DifferencingControlDisplayMode DisplayMode { get { return m_displayMode; } }

    /// <summary>
    /// Notifies the plugin that the selection state has changed.  Only be populated with a
    /// single selected row.
    /// </summary>
    /// <param name="diffItems">List of IObjectStatus indicating the selected rows in the Differencing Control</param>
    public void SelectionChanged(IList<IObjectStatus> diffItems)
      {
      // Only exactly one selected item fills the grid; zero or several items clear it. The clear
      // branch does not check the control for null.
      if(diffItems.Count == 1)
        {
        // There will only be a single item in the list.

        //// Update the relationships grid view
        PopulateRelationshipsGridView(diffItems[0].ECKey);
        }
      else
        {
        // No rows selected - clear the grid
        System.Windows.Forms.DataGridView relationshipsGridView =
            (System.Windows.Forms.DataGridView)m_RelationshipsTabPageControl.Controls["RelationshipsGridView"];
        relationshipsGridView.Rows.Clear();
        }
      }

    /// <summary>
    /// Notifies the plugin that the selection has been cleared.  This is different from the
    /// SelectionChanged event as the selection could have gone from 1 to 0 selected or from
    /// 2 to 1 or from 0 to 0.  SelectionChanged methods will only be called if the selection went
    /// from 1 to 0 and not when the selection goes from any other case (such as from 1 to 1) to no rows selected.
    /// </summary>
    public void SelectionCleared()
      {
      // Clears regardless of the previous selection count.
      ClearRelationshipsGridView();
      }

    /// <summary>
    /// Not currently implemented on DifferencingControl
    /// </summary>
    public TabPage SettingsFormTabPage { get { return null; } }

    /// <summary>
    /// Not currently implemented on DifferencingControl
    /// </summary>
    public void SettingsForm_SaveChanges() { }

    /// <summary>
    /// Not currently implemented on DifferencingControl
    /// </summary>
    public void SettingsForm_CancelChanges() { }

    #region IDisposable Methods

    /// <summary>
    /// Releases the resources used by the plugin.
    /// </summary>
    public void Dispose()
      {
      Dispose(true);
      GC.SuppressFinalize(this);
      }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected virtual void Dispose(bool disposing)
      {
      // The control is a child of the page, so it may already be released along with the page.
      if (disposing)
        {
        if (m_RelationshipsTabPage != null)
          {
          m_RelationshipsTabPage.Dispose();
          }
        if (m_RelationshipsTabPageControl != null)
          {
          m_RelationshipsTabPageControl.Dispose();
          }
        }
      }
    #endregion

    #region Private Methods

    private void
    ClearRelationshipsGridView()
      {
      try
        {
        // The lookup uses the designer name. Renaming the grid makes the result null and the Rows
        // access throws.
        System.Windows.Forms.DataGridView relationshipsGridView =
          (System.Windows.Forms.DataGridView)m_RelationshipsTabPageControl.Controls["RelationshipsGridView"];
        relationshipsGridView.Rows.Clear();
        }
      catch (Exception e)
        {
        // The exception is logged, then rethrown with its original stack trace, so the caller
        // still sees it.
        System.Console.WriteLine(e.Message);
        throw;
        }
      }

    private void
    PopulateRelationshipsGridView
    (
    IECKey ecKey
    )
      {
      // This returns quietly when TabPages has never been read.
      if(m_RelationshipsTabPageControl == null)
        {
        return;
        }

      // Rows appear grouped by status: deleted, inserted, updated, then unchanged. Each group is a
      // separate query of the object set.
      try
        {
        System.Windows.Forms.DataGridView relationshipsGridView =
            (System.Windows.Forms.DataGridView)m_RelationshipsTabPageControl.Controls["RelationshipsGridView"];
        // Clearing happens before the key check, so a null key leaves an empty grid.
        relationshipsGridView.Rows.Clear();

        if (ecKey == null)
          {
          return;
          }

        // Add any relationships which have deleted status and share the same sync ID
        List<IECRelationshipInstance> deletedRelInstances = GetRelationshipsWithStatusInvolvingObject(
          DiffStatus.Deleted,
          ecKey);

        if(deletedRelInstances != null)
          {
            AddGridRowForRelationship(relationshipsGridView,deletedRelInstances,DiffStatus.Deleted);
          }

        // Add any relationships which have inserted status and share the same sync ID
        List<IECRelationshipInstance> insertedRelInstances = GetRelationshipsWithStatusInvolvingObject(
            DiffStatus.New,
            ecKey);

        if(insertedRelInstances != null)
          {
          AddGridRowForRelationship(relationshipsGridView, insertedRelInstances, DiffStatus.New);
          }

        // Add any relationships which have updated status and share the same sync ID
        List<IECRelationshipInstance> updatedRelInstances = GetRelationshipsWithStatusInvolvingObject(
            DiffStatus.Modified,
            ecKey);

        if(updatedRelInstances != null)
          {
          AddGridRowForRelationship(relationshipsGridView,updatedRelInstances,DiffStatus.Modified);
          }

        // Add any relationships which are unchanged and share the same sync ID
        List<IECRelationshipInstance> unchangedRelInstances = GetRelationshipsWithStatusInvolvingObject(
          DiffStatus.Equal,
          ecKey);

        if(unchangedRelInstances != null)
          {
          AddGridRowForRelationship(relationshipsGridView, unchangedRelInstances, DiffStatus.Equal);
          }
        }
      catch (Exception ex)
        {
        System.Console.WriteLine(ex.Message);
        throw;
        }
      }

    private
    List<IECRelationshipInstance>
    GetRelationshipsWithStatusInvolvingObject
    (
    DiffStatus   diffStatus,
    IECKey        ecKey
    )
      {
      List<IECRelationshipInstance> results = new List<IECRelationshipInstance>();

      if (ecKey == null)
        {
        return results;
        }

      // The key must be an ECKey, or the cast throws.
      IECInstance inst = m_IDiffObjectSet.GetInstance((ECKey)ecKey);
      ICollection<IECKey> relInstKeys = null;

      // Relationships are found through the object's sync key, not its own key. The same
      // GetSyncKey arguments are used everywhere, so the keys compare consistently.
      relInstKeys = m_IDiffObjectSet.TryGetCachedMapForInstanceKey(Bentley.ECExchange.Differencing.Utility.GetSyncKey(inst, true, true)).ConvertAll<IECKey>(k => k);

      if(relInstKeys == null)
        {
        return results;
        }

      // Each element is cast to ECKey as it is read; any other key type throws.
      foreach (ECKey key in relInstKeys)
        {
        IECRelationshipInstance relInst =
          GetRelationshipInstance(key, diffStatus);
        if(relInst != null)
          {
          // Only relationships whose source or target sync key text equals the selected object's
          // are kept. A relationship matching at both ends is added once.
          if ((String.Compare(Bentley.ECExchange.Differencing.Utility.GetSyncKey(relInst.Source, true, true).ToString(), Bentley.ECExchange.Differencing.Utility.GetSyncKey(inst, true, true).ToString()) == 0)
            || (String.Compare(Bentley.ECExchange.Differencing.Utility.GetSyncKey(relInst.Target, true, true).ToString(), Bentley.ECExchange.Differencing.Utility.GetSyncKey(inst, true, true).ToString()) == 0))
            {
            results.Add(relInst);
            }
          }
        }

      return results;
      }

    private
    IECRelationshipInstance
    GetRelationshipInstance
      (
      ECKey ecKey,
      DiffStatus diffStatus
      )
      {
      IECRelationshipInstance returnInst = null;

      // A relationship has one status, so it passes at most one of the four queries. Any status
      // outside those four is never shown.
      if(diffStatus == m_IDiffObjectSet.GetStatus(ecKey))
        {
        // The instance must be a relationship instance, or the cast throws.
        returnInst = (IECRelationshipInstance)m_IDiffObjectSet.GetInstance(ecKey);
        }

      return returnInst;
      }

    private
    void
    AddGridRowForRelationship
      (
      System.Windows.Forms.DataGridView relationshipsGridView,
      List<IECRelationshipInstance> relInstances,
      DiffStatus diffStatus
      )
      {
      foreach(IECRelationshipInstance relInst in relInstances)
        {
        // Adds an empty row and returns its index.
        int row = relationshipsGridView.Rows.Add();
        string relClassname = relInst.ClassDefinition.Name;

        System.Windows.Forms.DataGridViewRow gridRow = relationshipsGridView.Rows[row];
        gridRow.DefaultCellStyle.ForeColor = Utilities.GetTextColorForDiffStatus(diffStatus);
        gridRow.Cells["RelationshipName"].Value = relClassname;
        gridRow.Cells["RelationshipStatus"].Value = Utilities.GetChangeTextForDiffStatus(diffStatus);

        // Without a host application, the source and target cells stay empty and untagged, so
        // clicking them does nothing.
        if (m_HostApplication != null)
          {
          gridRow.Cells["RelationshipSource"].Value = m_HostApplication.GetObjectLabel(relInst.Source);
          IECKey ecKey = Bentley.ECExchange.Differencing.Utility.GetSyncKey(relInst.Source, true, true);
          // The control's click handler passes this sync key to OnHyperLinkClicked.
          gridRow.Cells["RelationshipSource"].Tag = ecKey;
          gridRow.Cells["RelationshipSource"].Style.Font = Utilities.GetFontForHyperlink(gridRow.DefaultCellStyle.Font);

          gridRow.Cells["RelationshipTarget"].Value = m_HostApplication.GetObjectLabel(relInst.Target);
          ecKey = Bentley.ECExchange.Differencing.Utility.GetSyncKey(relInst.Target, true, true);
          gridRow.Cells["RelationshipTarget"].Tag = ecKey;
          gridRow.Cells["RelationshipTarget"].Style.Font = Utilities.GetFontForHyperlink(gridRow.DefaultCellStyle.Font);
          }
        }
      }

    #endregion

    /// <summary>
    /// Selects the grid row of the object whose link was clicked.
    /// </summary>
    /// <param name="key"></param>
    internal
    void OnHyperLinkClicked(IECKey key)
      {
      // This throws if Initialize has not been called.
      m_differencingControl.SelectGridRow(key);
      }
    }
  }
