/*
 * Builds and lists user-defined prismatic sections for the shapes held by a catalog manager, and
 * hands selected sections to subscribers. Choosing a shape in the combo picks its default
 * template, makes a temporary parametric section under a generated name, fills the property list
 * with that template's input fields, and binds a table of the shape's existing prismatic sections
 * to the grid. Edits in the property list update the temporary section, and its first validation
 * error is written into textEdit1. OK_Click uses that text as a gate before adding the section to
 * the shape; AddProfile_Click and the delete button find grid rows by their Designation value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid.Events;
using Bentley.Structural.PropertyCatalog.Client;
using Bentley.Structural.PropertyCatalog.Client.Sections;
using DevExpress.XtraGrid.Columns;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Grid;

namespace Bentley.Structural.PropertyCatalog.UI
{
    public partial class SpcPrismaticSectionCreator : DevExpress.XtraEditors.XtraUserControl // UserControl
    {
       
        SpcCatalogManager _scoreDBManager;

        /// <summary>
        /// Shared result buffer, cleared and refilled in place by the selection handlers, the
        /// SelectedSectionList getter and AddProfile_Click; subscribers to OnAddPrismaticProfile
        /// receive this same list instance.
        /// </summary>
        List<SpcSection> _selectedSCSectionList;

        CatalogDataTreeControl _dataTreeControl;
        /// <summary>
        /// Template, shape and name of the section being entered; InitializeTempVar sets all three
        /// on each shape change and after each successful OK.
        /// </summary>
        SpcSectionTemplate _currentTemplate = null;
        SpcShape _currentShape = null;
        string _currentSectionName = "";
        Random random = new Random();
        /// <summary>
        /// Section being edited in the property list; OK_Click sets it to null once it has been
        /// added, and InitializeTempVar then replaces it.
        /// </summary>
        SpcParametricSection tempSection = null;
        /// <summary>
        /// Trimmed shape IDs that limit the combo; null means every shape in the manager is listed.
        /// </summary>
        List<string> _shapeList = null;
        
        #region Event declaration

        //Declaration for pushing the selected Catalog section to the creator
        public delegate void OnAddPrismaticProfileHandler(List<Bentley.Structural.PropertyCatalog.Client.SpcSection> scSectionList);
        public event OnAddPrismaticProfileHandler OnAddPrismaticProfile;

        /// <summary>
        /// Raises OnAddPrismaticProfile only when at least one handler is attached, so calling it
        /// with no subscribers does nothing.
        /// </summary>
        public void SendSelectedPrismaticSection(List<Bentley.Structural.PropertyCatalog.Client.SpcSection> scSectionList)
        {
            if (OnAddPrismaticProfile != null)
            {
                OnAddPrismaticProfile(scSectionList);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Grid row handles are used directly as indexes into PrismaticSections, which relies on
        /// CreatePrismaticDataTable adding rows in the list's own order; with no bound data source,
        /// the list from the last fill is returned unchanged.
        /// </summary>
        internal List<SpcSection> SelectedSectionList
        {
            get
            {
                int[] selectedRows = null;
                if (gridView1.DataSource != null)
                {
                    selectedRows = gridView1.GetSelectedRows();
                }
                if (selectedRows != null)
                {
                    _selectedSCSectionList.Clear();
                    for (int ii = 0; ii < selectedRows.Length; ++ii)
                    {
                        _selectedSCSectionList.Add(_currentShape.PrismaticSections[selectedRows[ii]]);
                    }
                }
                return _selectedSCSectionList;
            }
        }
        #endregion
        #region Constructors

        public SpcPrismaticSectionCreator()
        {
            InitializeComponent();
            _selectedSCSectionList = new List<SpcSection>(); ;
            propertyList1.Dock = DockStyle.Fill;
            // The combo handler is attached before any SetDbManager call, so the first selection
            // made in FillTemplateCombo already runs the full shape-change path.
            comboBoxEditTemplate.SelectedIndexChanged+=new EventHandler(comboBoxEditTemplate_SelectedIndexChanged);
            propertyList1.CellValueChanged += new CellValueChangedEventHandler(CellValueChanged);

            gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(gridView1_CellValueChanged);
            gridView1.SelectionChanged += new SelectionChangedEventHandler(gridView1_SelectionChanged);
        }
        #endregion

        #region Public Functions
        public void SetDbManager(SpcCatalogManager dbManager, CatalogDataTreeControl _SCOREDataTreeControl, List<string> ShapesToBeDisplayed)
        {
            _scoreDBManager = dbManager;
            _dataTreeControl = _SCOREDataTreeControl;

            // A null list leaves _shapeList null, which makes FillTemplateCombo add every shape.
            if (ShapesToBeDisplayed != null)
            {
                _shapeList = new List<string>();
                foreach (string shape in ShapesToBeDisplayed)
                {
                    _shapeList.Add(shape.Trim());
                }
            }
            // Items are appended without clearing the combo, so each call adds the matching shapes
            // again.
            FillTemplateCombo();
        }

        /// <summary>
        /// Same as the overload above, except that _dataTreeControl keeps whatever value it already
        /// had.
        /// </summary>
        public void SetDbManager(SpcCatalogManager dbManager, List<string> ShapesToBeDisplayed)
        {
            _scoreDBManager = dbManager;

            if (ShapesToBeDisplayed != null)
            {
                _shapeList = new List<string>();
                foreach (string shape in ShapesToBeDisplayed)
                {
                    _shapeList.Add(shape.Trim());
                }
            }
            FillTemplateCombo();
        }

        public void SetAddProfileButtonState(bool isEnable)
        {
            AddProfile.Enabled = isEnable;
        }



        #endregion
        #region Private Functions

        private void InitializeTempVar()
        {
            // The combo items are SpcShape objects, so the selection yields both the shape and the
            // key of its default template.
            string id = (comboBoxEditTemplate.SelectedItem as SpcShape).DefaultTemplateID;
            _currentTemplate = _scoreDBManager.SectionTemplates[id];
            _currentShape = (comboBoxEditTemplate.SelectedItem as SpcShape);
            
            int randomPrefix = random.Next(1,100);
            // The parentheses make the count an integer sum before it is appended: shape ID "W",
            // random 42 and 3 existing sections give "W424", not "W4231".
            _currentSectionName = _currentShape.ID + randomPrefix + (_currentShape.PrismaticSections.Count + 1);
            CreateTempSection();
        }


        private void CreateTempSection()
        {
            if (_currentTemplate == null)
                return;
            if (string.IsNullOrEmpty(_currentSectionName))
            {

                // With an empty name a new GUID string is used, so the section always gets some
                // name.
                tempSection = SpcParametricSection.CreateParametricSection(_scoreDBManager, Guid.NewGuid().ToString(), _currentTemplate);
            }
            else
            {
                tempSection = SpcParametricSection.CreateParametricSection(_scoreDBManager, _currentSectionName, _currentTemplate);
            }
            tempSection.StartInput();
            // Seeds every input property from the template defaults inside the StartInput/EndInput
            // bracket; doubles are converted into the unit the new section stores natively, and
            // other types copy the raw native text.
            foreach (SpcProperty prop in _currentTemplate.Properties.Values)
            {
                if (prop.IsInput)
                {
                    if (prop.PropertyType == SpcPropertyType.SCDouble)
                    {
                        tempSection[prop.ID].DNativeData = prop.ConvertTo(tempSection[prop.ID].NativeUnit);
                    }
                    else
                    {
                        tempSection[prop.ID].SNativeData = prop.SNativeData;
                    }
                }
            }
            tempSection.EndInput();
        }




        private void FillTemplateCombo()
        {
            if (_scoreDBManager == null)
                return;
            foreach (SpcShape shape in _scoreDBManager.Shapes.Values)
            {
                {
                    if (_shapeList != null)
                    {
                        if (_shapeList.Contains(shape.ID))
                        {
                            comboBoxEditTemplate.Properties.Items.Add(shape);
                        }
                    }
                    else
                    {
                        comboBoxEditTemplate.Properties.Items.Add(shape);
                    }
                }
            }
            // Changing the index raises comboBoxEditTemplate_SelectedIndexChanged, which loads the
            // first shape.
            comboBoxEditTemplate.SelectedIndex = 0;
        }

        private void GetInputFieldList()
        {
            if (_currentTemplate != null)
            {
                string templateName = _currentTemplate.ID;
                SpcPropertyDictionary inputList = _currentTemplate.Properties;
                propertyList1.ClearList();
                propertyList1.SetWidth(0.25);
                string rowPrefix = "Fields";
                SpcUnitSystem unitSystem = _scoreDBManager.ClientInfo.UnitSystem;
                // The length units are assigned before the rows are built, so the unit-bearing
                // rows added below can offer them.
                UnitClass.Units = unitSystem.GetAvailableUnits("Length");

                SpcProperty prop = inputList["Designation"];
                // Designation is always the first row, labelled "Name" and showing the generated
                // section name instead of a template value.
                propertyList1.AddTextBoxRow(rowPrefix + prop.DBID, "Name", prop.DBID, FontStyle.Regular, false);
                propertyList1.SetValueInCtrl(rowPrefix + prop.DBID, _currentSectionName);
                foreach (SpcProperty inputProp in inputList.Values)
                {
                    if (inputProp.IsInput && inputProp.ID != "Designation")
                    {
                        propertyList1.AddTextBoxRowUNC(rowPrefix + inputProp.DBID, inputProp.DBID, inputProp.DBID, FontStyle.Regular, false, "", "");
                        // The tag carries the DBID that CellValueChanged uses to find the matching
                        // property of tempSection.
                        propertyList1.Rows[rowPrefix + inputProp.DBID].Tag = inputProp.DBID;
                        // The text is value, a space, then the unit (for example "10 mm"), which
                        // is the form CellValueChanged splits on.
                        propertyList1.SetValueInCtrl(rowPrefix + inputProp.DBID, inputProp.SValue + " " + inputProp.OutputUnit);
                    }
                }
            }
        }

        private DataTable CreatePrismaticDataTable()
        {
            DataTable table = null;
            try
            {
                if (table == null)
                {
                    string tableName = "Prismatic_" + _currentShape.ID;
                    table = new DataTable(tableName);

                    // Columns come from the shape's default template: Designation first with a
                    // bare caption, then each input property with its native unit in brackets.
                    SpcProperty designationProp = _scoreDBManager.SectionTemplates[_currentShape.DefaultTemplateID].Properties["Designation"];
                    {
                        DataColumn col = new DataColumn();
                        col.DataType = SpcProperty.GetSystemType(designationProp.PropertyType.ToString());
                        col.ColumnName = designationProp.DBID;
                        col.Caption = designationProp.DBID;
                        table.Columns.Add(col);
                    }
                    foreach (SpcProperty prop in _scoreDBManager.SectionTemplates[_currentShape.DefaultTemplateID].Properties.Values)
                    {
                        if (prop.IsInput && prop.ID != "Designation")
                        {
                            DataColumn col = new DataColumn();
                            col.DataType = SpcProperty.GetSystemType(prop.PropertyType.ToString());
                            col.ColumnName = prop.DBID;
                            col.Caption = prop.DBID + " [" + prop.NativeUnit + "]";
                            table.Columns.Add(col);
                        }
                    }
                }

                SpcSection section = null;
                for (int i = 0; i < _currentShape.PrismaticSections.Count; ++i)
                {
                    section = _currentShape.PrismaticSections[i];
                    DataRow row = table.NewRow();
                    // Each row is filled only from input properties and Designation; strings use
                    // SValue and doubles use the native text.
                    foreach (SpcProperty prop in section.Properties.Values)
                    {
                        string dbid = prop.DBID;
                        if (prop.IsInput || prop.DBID == "Designation")
                        {
                            if (prop.PropertyType == SpcPropertyType.SCString)
                            {
                                string sValue = section[prop.DBID].SValue.ToString();
                                row[prop.DBID] = sValue;
                            }
                            else if (prop.PropertyType == SpcPropertyType.SCDouble)
                            {
                                string nativeData = section[prop.DBID].SNativeData;
                                string[] vals = nativeData.Split(new char[] { ' ' });
                                double val = Convert.ToDouble(vals[0]);

                                row[prop.DBID] = Convert.ToDouble(nativeData);
                            }
                        }
                    }
                    table.Rows.Add(row);
                }
            }
            catch
            {
                //We don't expect any exception as we have some data. Still do not REPORT any error
            }
            return table;
        }

        private void GridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int[] selectedRows = null;
            if (gridView1.DataSource != null)
            {
                selectedRows = gridView1.GetSelectedRows();
            }
            if (selectedRows != null)
            {
                _selectedSCSectionList.Clear();

                for (int ii = 0; ii < selectedRows.Length; ++ii)
                {
                    _selectedSCSectionList.Add(_currentShape.PrismaticSections[selectedRows[ii]]);
                }
            }
        }


        #endregion
        #region Event Handler

        /// <summary>
        /// Applies a property-list edit to tempSection and then shows its first validation error,
        /// or clears the box, so OK_Click can use the text as its gate.
        /// </summary>
        private void CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.Row == null)
                return;
            if (_currentTemplate == null)
                return;
            string rowTag = ((string)e.Row.Tag).Trim();
            SpcProperty prop = null;
            if (tempSection != null)
            {
                if (tempSection.Properties.TryGetValue(rowTag, out prop))
                {
                    string val = e.Value.ToString();
                    // An empty Designation falls back to the generated name and writes it back
                    // into the row; a non-empty one becomes the new _currentSectionName.
                    if (prop.DBID == "Designation")
                    {
                        if (string.IsNullOrEmpty(val))
                        {
                            prop.UserInput(_currentSectionName, "UnitLess");
                            propertyList1.SetValueInCtrl("Fields" + prop.DBID, _currentSectionName);
                        }
                        else
                        {
                            prop.UserInput(val, "UnitLess");
                            _currentSectionName = val;
                        }
                    }
                    else
                    {
                        // The first token is taken as the value and the last as the unit: "10 mm"
                        // gives "10" and "mm", while "10" alone gives "10" for both.
                        string[] vals = val.Split(new char[] { ' ' });
                        prop.UserInput(vals[0], vals[vals.Length - 1]);
                        if (prop.PropertyType == SpcPropertyType.SCDouble)
                        {
                            tempSection[prop.ID].InputUnit = vals[vals.Length - 1];
                            tempSection[prop.ID].SValue = vals[0];
                        }
                    }
                }
            }
            else
            {
                // With no temporary section, one is rebuilt from the current template and name,
                // and this edit is not applied to it.
                CreateTempSection();
            }

            List<string> errList = tempSection.ValidationError;
            if (errList.Count > 0)
            {
                textEdit1.Text = errList[0];
            }
            else
            {
                textEdit1.Text = "";
            }
        }

        private void gridView1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int[] selectedRows = null;
            if (gridView1.DataSource != null)
            {
                selectedRows = gridView1.GetSelectedRows();
            }
            if (selectedRows != null)
            {
                _selectedSCSectionList.Clear();

                for (int ii = 0; ii < selectedRows.Length; ++ii)
                {
                    _selectedSCSectionList.Add(_currentShape.PrismaticSections[selectedRows[ii]]);
                }
            }
        }

        private void gridView1_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            int[] selectedRows = gridView1.GetSelectedRows();
            // The row handle is used as the index into PrismaticSections, and the column caption
            // is used as the property key.
            SpcSection section = _currentShape.PrismaticSections[e.RowHandle];
                    section.Properties[e.Column.Caption].SValue = e.Value.ToString();
        }

        private void comboBoxEditTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            InitializeTempVar();
            GetInputFieldList();
            pictureEdit1.Image = _currentTemplate.IconLarge;
            gridView1.Columns.Clear();
            // Rows are deleted from the last to the first, so the handles still waiting to be
            // removed keep their positions.
            for (int ii = gridView1.RowCount - 1; ii >= 0; --ii)
            {
                gridView1.DeleteRow(ii);
            }
            // A table is bound only when the shape already has sections; otherwise no new data
            // source is assigned.
            if (_currentShape.PrismaticSections.Count > 0)
                gridControl1.DataSource = CreatePrismaticDataTable();
            // The grid is kept read-only, so values are entered only through the property list.
            gridView1.OptionsBehavior.Editable = false;
            gridControl1.Refresh();
        }

        private void OK_Click(object sender, EventArgs e)
        {
            // Any validation text left by CellValueChanged blocks the add without a message.
            if (textEdit1.Text != "")
            {
                return;
            }
            // The current name is written into Designation first, so the duplicate check below
            // compares the name that will be stored.
            tempSection.Properties["Designation"].SNativeData = _currentSectionName;

            var tempProperties = tempSection.Properties;
            IEnumerable<string> sectionsWithSameDesignation = 
                from p in _currentShape.PrismaticSections
                where
                p["Designation"].SValue == tempProperties["Designation"].SValue
                select p.Name;

            // Any section of this shape with the same Designation shows the message and stops
            // before anything is added.
            foreach (string p in sectionsWithSameDesignation)
            {
                System.Windows.Forms.MessageBox.Show("Section with this name already exists!!");
                return;
            }
            _currentShape.AddNewPrismaticSection(_currentShape.ID, tempSection);
            tempSection = null;
            // Clearing the data source before rebinding makes the grid rebuild its columns from
            // the new table.
            gridControl1.DataSource = null;
            gridControl1.DataSource = CreatePrismaticDataTable();
            gridControl1.Refresh();
            // Starts a fresh temporary section under a newly generated name, ready for the next
            // entry.
            InitializeTempVar();
            GetInputFieldList();
        }

        private void AddProfile_Click(object sender, EventArgs e)
        {
            int[] selectedRows = null;
            if (gridView1.DataSource != null)
            {
                selectedRows = gridView1.GetSelectedRows();
            }

            if (selectedRows != null)
            {
                _selectedSCSectionList.Clear();

                for (int ii = 0; ii < selectedRows.Length; ++ii)
                {
                    // Sections are matched by the Designation text of the grid row, not by
                    // position, so each section with an equal designation is added.
                    DataRow row = gridView1.GetDataRow(selectedRows[ii]);
                    string designationStr = row["Designation"].ToString();
                    foreach (SpcSection section in _currentShape.PrismaticSections)
                    {
                        if (designationStr == section["Designation"].SValue)
                        {
                            _selectedSCSectionList.Add(section);
                        }
                    }
                }
            }
            // Subscribers are notified even when nothing is selected; they then receive the
            // emptied list or the one left from the last fill.
            SendSelectedPrismaticSection(_selectedSCSectionList);
        }

        #endregion

        private void simpleButtonDelete_Click(object sender, EventArgs e)
        {
            int[] selectedRows = null;
            if (gridView1.DataSource != null)
            {
                selectedRows = gridView1.GetSelectedRows();
            }

            if (selectedRows != null)
            {
                _selectedSCSectionList.Clear();

                for (int ii = 0; ii < selectedRows.Length; ++ii)
                {
                    DataRow row = gridView1.GetDataRow(selectedRows[ii]);
                    string designationStr = row["Designation"].ToString();
                    foreach (SpcSection section in _currentShape.PrismaticSections)
                    {
                        // Only the first section with a matching designation is removed for each
                        // selected row; break leaves the loop straight after Remove, so
                        // enumeration does not continue over the changed collection.
                        if (designationStr == section["Designation"].SValue)
                        {
                            _currentShape.PrismaticSections.Remove(section);
                            break;
                        }
                    }
                }
            }
            // The table is rebuilt from the remaining sections even when nothing was removed.
            gridControl1.DataSource = CreatePrismaticDataTable();
            gridControl1.Refresh();
        }

    }
}
