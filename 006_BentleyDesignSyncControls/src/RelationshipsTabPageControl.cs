/*
 * Shows the relationships grid for its plugin and sets the localized column headers, hiding the
 * status column when the plugin is in revision-data mode. While the mouse is over a row, that row
 * takes the highlight color, and its saved back color is restored when the mouse leaves. Clicks on
 * link cells pass the cell's key back to the plugin.
 */
namespace Bentley.DesignSync.Controls
  {
  #region Using Directives

  using Bentley.DesignSync.Interfaces;
  using Bentley.ECObjects.Instance;

  using System;
  using System.Drawing;
  using System.Windows.Forms;


  #endregion

  public partial class RelationshipsTabPageControl : UserControl
    {
    #region Fields

    private RelationshipsTabPagePlugin m_Plugin = null;

    /// <summary>
    /// Back color of the row last entered, so the leave handler can restore it; only one color is
    /// kept, so an enter must be followed by the leave of the same row.
    /// </summary>
    private System.Drawing.Color m_OldRowColor;
    /// <summary>
    /// When null, no highlight is applied, but the enter and leave handlers still save and restore
    /// the row color.
    /// </summary>
    private System.Nullable<Color> m_rowHighlightColor = Color.LightSkyBlue;

    #endregion

    #region Constructors

    public RelationshipsTabPageControl(RelationshipsTabPagePlugin plugin)
      {
      InitializeComponent();
      m_Plugin = plugin;
      m_OldRowColor = Color.FromArgb(0, 0, 0, 0);

      RelationshipName.HeaderText = Bentley.DesignSync.Controls.Differencing.DiffResources.RELATIONSHIP_STRING;
      RelationshipSource.HeaderText = Bentley.DesignSync.Controls.Differencing.DiffResources.SOURCE_STRING;
      RelationshipTarget.HeaderText = Bentley.DesignSync.Controls.Differencing.DiffResources.TARGET_STRING;
      RelationshipStatus.HeaderText = Bentley.DesignSync.Controls.Differencing.DiffResources.STATUS_STRING;

      if (m_Plugin.DisplayMode == DifferencingControlDisplayMode.RevisionData)
        {
        RelationshipStatus.Visible = false;
        }
      }

    #endregion

    #region Properties

    public Nullable<Color> RowHighlightColor
      {
      get { return m_rowHighlightColor; }
      set { m_rowHighlightColor = value; }
      }

    #endregion

    #region Methods

    private void
    PropertiesGridView_CellMouseEnter
      (
      object sender,
      DataGridViewCellEventArgs e
      )
      {
      int rowIndex = e.RowIndex;

      // Header cells report row index -1, and Rows[-1] would throw, so they are skipped.
      if (rowIndex >= 0)
        {
        DataGridViewRow row = RelationshipsGridView.Rows[rowIndex];
        m_OldRowColor = row.DefaultCellStyle.BackColor;

        if (m_rowHighlightColor.HasValue)
          {
          row.DefaultCellStyle.BackColor = m_rowHighlightColor.Value;
          }
        }
      }

    private void
    PropertiesGridView_CellMouseLeave
      (
      object sender,
      DataGridViewCellEventArgs e
      )
      {
      int rowIndex = e.RowIndex;

      if (rowIndex >= 0)
        {
        DataGridViewRow row = RelationshipsGridView.Rows[rowIndex];
        row.DefaultCellStyle.BackColor = m_OldRowColor;
        }
      }

    private void
    RelationshipsGridView_CellContentClick
      (
      object sender,
      DataGridViewCellEventArgs e
      )
      {
      if (e.RowIndex >= 0)
        {
        // Only columns 1 and 2 act as links; clicks in other columns do nothing.
        if (e.ColumnIndex == 1 || e.ColumnIndex == 2)
          {
          if (RelationshipsGridView[e.ColumnIndex, e.RowIndex].Tag != null)
            {
            // The as-cast gives null for a Tag that is not a key, so such cells are ignored.
            IECKey ecKey = RelationshipsGridView[e.ColumnIndex, e.RowIndex].Tag as IECKey;
            if (ecKey != null && m_Plugin != null)
              {
              m_Plugin.OnHyperLinkClicked(ecKey);
              }
            }
          }
        }
      }

    #endregion
    }
  }
