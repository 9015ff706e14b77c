/*
 * Shows the session's material mapping templates in an editable grid and writes the edited rows
 * back to the session. FillMappingTemplatesList builds the grid's DataTable from the session
 * templates and fills both combo-box columns with every value of their enums.
 * UpdateMaterialMappingTemplates reads the grid rows back, drops incomplete or unparsable rows,
 * and replaces the session's template list. Cell and row validation keep keywords non-empty and
 * unique (case-insensitive) and rows complete while the user edits. GetColumnWidths and
 * SetColumnWidths carry three column sizes, in keyword, match type, ISM type order, to and from
 * stored settings.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using Bentley.Structural.Ism.Api;

namespace Bentley.Structural.Ism.IfcIO
{
    /// <summary>
    /// Control to display the material mapping templates
    /// </summary>
    internal partial class MaterialMappingTemplatesCtrl : UserControl
    {
        #region Public Properties

        /// <summary>
        /// When null, FillMappingTemplatesList returns without touching the grid, and
        /// UpdateMaterialMappingTemplates still walks the rows but discards the result.
        /// </summary>
        public ImportSession Session { get; set; }

        #endregion // Public Properties

        #region Constructors

        public MaterialMappingTemplatesCtrl()
        {
            InitializeComponent();

            // The column names set here are used for cell lookups and as DataTable column names,
            // so they must match. The match type column ends up named m_colNameMatchType
            // ("colSearchType"), not the designer's "colMatchType".
            m_colKeyword.Name = m_colNameKeyword;
            m_colKeyword.DataPropertyName = m_colNameKeyword;
            m_colMatchType.Name = m_colNameMatchType;
            m_colMatchType.DataPropertyName = m_colNameMatchType;
            m_colIsmMaterialType.Name = m_colNameIsmType;
            m_colIsmMaterialType.DataPropertyName = m_colNameIsmType;
        }

        #endregion // Constructors

        #region Public Methods

        public void FillMappingTemplatesList()
        {
            if (null == Session)
                return;

            var templates = Session.Materials.GetMaterialMappingTemplates();

            DataTable dtMaterialTypes = new DataTable();
            dtMaterialTypes.Columns.Add(m_colNameIsmType);
            // Each enum value becomes a combo item, and ValueMember and DisplayMember use the same
            // column, so the text shown is also the cell value the other methods read.
            foreach (object obj in Enum.GetValues(typeof(IsmMaterialType)))
                dtMaterialTypes.Rows.Add(new object[] { dtMaterialTypes.NewRow()[m_colNameIsmType] = obj });
            m_colIsmMaterialType.DataSource = dtMaterialTypes;
            m_colIsmMaterialType.ValueMember = m_colNameIsmType;
            m_colIsmMaterialType.DisplayMember = m_colNameIsmType;

            DataTable dtMatchTypes = new DataTable();
            dtMatchTypes.Columns.Add(m_colNameMatchType);
            foreach (object obj in Enum.GetValues(typeof(MaterialMappingTemplate.MatchType)))
                dtMatchTypes.Rows.Add(new object[] { dtMatchTypes.NewRow()[m_colNameMatchType] = obj });
            m_colMatchType.DataSource = dtMatchTypes;
            m_colMatchType.ValueMember = m_colNameMatchType;
            m_colMatchType.DisplayMember = m_colNameMatchType;

            // All three grid columns are typed string, so later reads can use "as string" and
            // Enum.Parse on the values.
            DataTable dtDataGridView = new DataTable("DataTable");
            // Add columns to the DataTable
            dtDataGridView.Columns.Add(m_colNameKeyword, typeof(string));
            dtDataGridView.Columns.Add(m_colNameMatchType, typeof(string));
            dtDataGridView.Columns.Add(m_colNameIsmType, typeof(string));

            // Add rows to the DataTable
            foreach(var materialMappingTemplate in templates)
            {
                DataRow newTableRow = dtDataGridView.NewRow();

                newTableRow[m_colNameKeyword] = materialMappingTemplate.Keyword;
                newTableRow[m_colNameMatchType] = materialMappingTemplate.TemplateMatchType;
                newTableRow[m_colNameIsmType] = materialMappingTemplate.IsmMaterialType.ToString();
                dtDataGridView.Rows.Add(newTableRow);
            }
            // Binding a new table replaces whatever the grid held before. The grid's columns
            // attach to the table through their DataPropertyName.
            m_dataGridViewTemplates.DataSource = dtDataGridView;
        }

        /// <summary>
        /// A row is skipped if any of its three cells is empty or holds a name that is not defined
        /// in its enum. This includes the trailing new-row, whose cells are null. Keyword
        /// duplicates are not checked here; that check happens during cell validation.
        /// </summary>
        public void UpdateMaterialMappingTemplates()
        {
            List<MaterialMappingTemplate> templates = new List<MaterialMappingTemplate>();
            foreach (DataGridViewRow dataGridRow in m_dataGridViewTemplates.Rows)
            {
                if (null == dataGridRow)
                    continue;
                string strKeyword = dataGridRow.Cells[m_colNameKeyword].Value as string;
                string strMatchType = dataGridRow.Cells[m_colNameMatchType].Value as string;
                string strIsmMaterialType = dataGridRow.Cells[m_colNameIsmType].Value as string;

                if (string.IsNullOrEmpty(strKeyword) ||
                    string.IsNullOrEmpty(strMatchType) ||
                    string.IsNullOrEmpty(strIsmMaterialType) ||
                    !Enum.IsDefined(typeof(MaterialMappingTemplate.MatchType), strMatchType) ||
                    !Enum.IsDefined(typeof(IsmMaterialType), strIsmMaterialType))
                    continue;

                var matchType = (MaterialMappingTemplate.MatchType)Enum.Parse(typeof(MaterialMappingTemplate.MatchType), strMatchType);
                var ismMaterialType = (IsmMaterialType)Enum.Parse(typeof(IsmMaterialType), strIsmMaterialType);
                templates.Add(new MaterialMappingTemplate(strKeyword, matchType, ismMaterialType));
            }

            // Replaces the whole template list, so a template dropped from the grid is removed
            // from the session.
            Session?.Materials.ReplaceMaterialMappingTemplates(templates);
        }

        /// <summary>
        /// Applies the values only if there are exactly three, and each must be a boxed int or the
        /// cast throws. The values become relative fill weights, so stored widths of 100, 200, 100
        /// give the columns a 1:2:1 share of the grid width.
        /// </summary>
        public void SetColumnWidths(ArrayList widths)
        {
            if (null != widths && 3 == widths.Count)
            {
                m_dataGridViewTemplates.Columns[m_colNameKeyword].FillWeight = (int)widths[0];
                m_dataGridViewTemplates.Columns[m_colNameMatchType].FillWeight = (int)widths[1];
                m_dataGridViewTemplates.Columns[m_colNameIsmType].FillWeight = (int)widths[2];
            }
        }

        /// <summary>
        /// Returns pixel widths in the same order SetColumnWidths reads them.
        /// </summary>
        public ArrayList GetColumnWidths()
        {
            return new ArrayList(new object[] { m_dataGridViewTemplates.Columns[m_colNameKeyword].Width,
                                                m_dataGridViewTemplates.Columns[m_colNameMatchType].Width,
                                                m_dataGridViewTemplates.Columns[m_colNameIsmType].Width });
        }

        #endregion // Public Methods

        #region Private Methods

        /// <summary>
        /// Shows an error box and returns false if newKeyword is empty while the cell had a value,
        /// or if it matches another row's keyword ignoring case. For example, changing "Steel" to
        /// "STEEL" passes early because the comparison ignores case. Changing it to "Concrete"
        /// fails if another row already holds "concrete".
        /// </summary>
        private bool ValidateKeyword(string newKeyword, string oldKeyword)
        {
            //if it did not change, we don't need to validate nothing
            if (string.IsNullOrEmpty(newKeyword) && string.IsNullOrEmpty(oldKeyword))
                return true;

            if (string.IsNullOrEmpty(newKeyword))
            {
                MessageBox.Show(Resources.Msg_TemplateKeywordNotValid, Resources.DialogTitle_MaterialMappingTemplates, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            //if it did not change, we don't need to validate nothing
            if(!string.IsNullOrEmpty(oldKeyword) && string.Compare(oldKeyword, newKeyword, StringComparison.InvariantCultureIgnoreCase) == 0)
                return true;

            // The edited cell still holds its old keyword at this point. Since the check above
            // already accepted a case-insensitive match with the old value, a match found here can
            // only come from another row.
            List<string> keywords = m_dataGridViewTemplates.Rows.Cast<DataGridViewRow>()
                                                                .Select(row => new { row, Keyword = row.Cells[m_colNameKeyword].Value as string })
                                                                .Where(e => !string.IsNullOrEmpty(e.Keyword))
                                                                .Select(e => e.Keyword)
                                                                .Distinct()
                                                                .ToList();
            if (keywords.Contains(newKeyword, StringComparer.InvariantCultureIgnoreCase))
            {
                MessageBox.Show(string.Format(Resources.Msg_TemplateKeywordAlreadyExists, newKeyword),
                                                                                Resources.DialogTitle_MaterialMappingTemplates,
                                                                                MessageBoxButtons.OK,
                                                                                MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs only for the keyword column. It compares the committed cell Value with the text
        /// being entered; cancelling keeps the user in the cell until the keyword is valid.
        /// </summary>
        private void dataGridViewTemplates_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (m_dataGridViewTemplates.Columns[e.ColumnIndex].Name != m_colNameKeyword)
                return;

            var row = m_dataGridViewTemplates.Rows[e.RowIndex];
            string oldKeyword = row.Cells[m_colNameKeyword].Value as string;
            string newKeyword = e.FormattedValue as string;
            e.Cancel = !ValidateKeyword(newKeyword, oldKeyword);
        }

        /// <summary>
        /// Checks keyword, then match type, then ISM type. On the first empty one it shows that
        /// field's message and cancels, so the user cannot leave a partly filled row. A row with
        /// all three cells empty passes and is later skipped by UpdateMaterialMappingTemplates.
        /// </summary>
        private void dataGridViewTemplates_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            var row = m_dataGridViewTemplates.Rows[e.RowIndex];
            string keyword = row.Cells[m_colNameKeyword].Value as string;
            string matchType = row.Cells[m_colNameMatchType].Value as string;
            string ismType = row.Cells[m_colNameIsmType].Value as string;

            //since DataGridView allows to add a new empty row at the end, we have to ignore that row during validation 
            if (string.IsNullOrEmpty(keyword) && string.IsNullOrEmpty(matchType) && string.IsNullOrEmpty(ismType))
                return;

            if (string.IsNullOrEmpty(keyword))
            {
                MessageBox.Show(Resources.Msg_TemplateKeywordNotValid, Resources.DialogTitle_MaterialMappingTemplates, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }
            if (string.IsNullOrEmpty(matchType))
            {
                MessageBox.Show(Resources.Msg_TemplateMatchTypeNotValid, Resources.DialogTitle_MaterialMappingTemplates, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }
            if (string.IsNullOrEmpty(ismType))
            {
                MessageBox.Show(Resources.Msg_TemplateIsmMaterialTypeNotValid, Resources.DialogTitle_MaterialMappingTemplates, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }
        }

        #endregion // Private Methods
    }
}
