/*
 * Lets the user define new material grades for a chosen material type and pass selected grades on
 * to subscribers. SetDbManager fills the type combo. Picking a type creates a blank temporary
 * material and shows the template's input properties as editable rows, and each edit is written
 * back into that material through the row's tag. Add_Click turns the temporary material into a
 * non-persistent grade of the type, recalculates its derived values and copies them over. Add and
 * delete both rebuild the read-only grade grid from the type's non-persistent materials; the
 * add-material button raises OnAddUserDefinedscMaterialList with the grades selected in that grid.
 */
using System;
using System.Collections.Generic;
using Bentley.Structural.PropertyCatalog.Client;

namespace Bentley.Structural.PropertyCatalog.UI
{
    public partial class SpcUserDefinedMaterialCreator : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Source of the material types; while it is null, FillMaterialTypesCombo does nothing.
        /// </summary>
        private SpcCatalogManager _scoreDBManager = null;
        /// <summary>
        /// A single list instance that is cleared and refilled on each GetSelectedMaterialList
        /// call, so every event sends this same object.
        /// </summary>
        List<SpcMaterial> _selectedSCMaterialList = null;
        /// <summary>
        /// Type chosen in the combo; it supplies the template properties, the grid columns and the
        /// non-persistent grades.
        /// </summary>
        private SpcMaterialType _currentType = null;
        /// <summary>
        /// Holds the user's input for the next grade; null until a type is selected, so
        /// CellValueChanged ignores edits made before then.
        /// </summary>
        private SpcMaterial tempMaterial = null;
         /// <summary>
        /// Selected Material list handler when Add is Clicked
        /// </summary>

         public delegate void OnAddUserDefinedscMaterialListHandler(List<SpcMaterial> scMaterialList);
        /// <summary>
        /// Raised by SendSelectedMaterial from the add-material button.
        /// </summary>
        public event OnAddUserDefinedscMaterialListHandler OnAddUserDefinedscMaterialList;

        public void SendSelectedMaterial(List<SpcMaterial> scMaterialList)
        { 
            // With no subscriber the list is simply dropped.
            if (OnAddUserDefinedscMaterialList != null)
                OnAddUserDefinedscMaterialList(scMaterialList);
        }

        public SpcUserDefinedMaterialCreator()
        {
            InitializeComponent();
            // Created once so that GetSelectedMaterialList only has to clear and refill it.
            _selectedSCMaterialList = new List<SpcMaterial>();
            propertyList1.Dock = System.Windows.Forms.DockStyle.Fill;

            //Assign handlers
            comboBoxEditTemplate.SelectedIndexChanged +=new EventHandler(comboBoxEditTemplate_SelectedIndexChanged);           
            propertyList1.CellValueChanged +=new DevExpress.XtraVerticalGrid.Events.CellValueChangedEventHandler(CellValueChanged);
            
        }

         /// <summary>
        /// Assign DbManager and fill Types
        /// </summary>
         public void SetDbManager(SpcCatalogManager dbManager)
         {
             _scoreDBManager = dbManager;
            
             // Must run before the combo has any types; each call appends the manager's types to
             // the existing combo items instead of replacing them.
             FillMaterialTypesCombo();
               
         }

         private void comboBoxEditTemplate_SelectedIndexChanged(object sender, EventArgs e)
         {
             _currentType = (SpcMaterialType)comboBoxEditTemplate.SelectedItem;
             // The blank material starts with an empty name, which Add_Click rejects until the
             // user enters one.
             tempMaterial = _currentType.CreateBlankMaterial("");
             GetInputFieldList();
             //The field list does not refresh properly when the template changes,
             //so the grid view is cleared every time.
             gridView1.Columns.Clear();
             for (int i = 0; i < gridView1.RowCount; i++)
             {
                 gridView1.DeleteRow(i);
             }
             // With no grades the grid is left unbound.
             if ((_currentType.NonPersistantMaterials.Count) > 0)
             {
                 // One row per non-persistent grade already made for this type.
                 gridControl1.DataSource = CreatePrismaticDataTable();

             }
             else
             {
                 gridControl1.DataSource = null;
             }
             // The grid is only for viewing and selecting; values are entered through
             // propertyList1.
             gridView1.OptionsBehavior.Editable = false;
             gridControl1.Refresh();

         }

         private void CellValueChanged(object sender, DevExpress.XtraVerticalGrid.Events.CellValueChangedEventArgs e)
         {
             if (e.Row == null) return;

             //Return if the temporary material is Null. User has not selected a type, from which to create new grade
             
             if (tempMaterial == null) return;
             
             //Get the Grid Row Id
             string rowId = ((string)e.Row.Tag).Trim();
             
             // The row tag is the raw property ID stored in GetInputFieldList, so it maps the row
             // straight back to the temporary material's property; tags with no matching property
             // are ignored, and the value is kept as text in SValue.
             SpcProperty sp=null;
             //Get the SpcProperty from the tempMaterial
             if (tempMaterial.Properties.TryGetValue(rowId, out sp) == true)
             {
                 //assign the Value entered by user to the Property SValue
                 string value = e.Value.ToString();
                 sp.SValue = value;
             }
                
         }

        /// <summary>
        /// Returns null-free results only through the grid: when the grid has a data source, each
        /// selected row's Name cell is used as the key into the current type's
        /// NonPersistantMaterials. When the grid has no data source, the list is returned as the
        /// previous call left it.
        /// </summary>
        private List<SpcMaterial> GetSelectedMaterialList()
        {
            int[] selectedRows = null;
            if (gridView1.DataSource != null)            
                selectedRows = gridView1.GetSelectedRows();            
            

            // Selected Row = NULL 
            if (selectedRows != null)
            {
                _selectedSCMaterialList.Clear();
                //For each selected row index get the grade  name from the there from the grade table and get its spcMaterial from the non persistent material type list
                for (int i = 0; i < selectedRows.Length; i++)
                {

                    System.Data.DataRow drMat = this.gridView1.GetDataRow(selectedRows[i]);

                    // Relies on the table having a Name column, which CreatePrismaticDataTable
                    // builds from the template's Name property.
                    _selectedSCMaterialList.Add(_currentType.NonPersistantMaterials[drMat["Name"].ToString()]);

                }
            }
            return _selectedSCMaterialList;
        }

         /// <summary>
         /// Adds every type in the manager's MaterialTypes to the combo, then selects the first one
         /// and records it as the current type.
         /// </summary>
         private void FillMaterialTypesCombo()
         {
             if (_scoreDBManager == null) return;

             foreach (SpcMaterialType t in _scoreDBManager.MaterialTypes.Values)
                 comboBoxEditTemplate.Properties.Items.Add(t);
            
             comboBoxEditTemplate.SelectedIndex = 0;
             _currentType = (SpcMaterialType)(comboBoxEditTemplate.SelectedItem);
         }

         private void GetInputFieldList()
         {
             // Only properties flagged IsInput get a row; derived values are left to
             // CalculateProperties in Add_Click.
             SpcPropertyDictionary _propertyDictionary = _currentType.Template.Properties;

             propertyList1.ClearList();
             propertyList1.SetWidth(0.4);
             string str_Fields = "Fields";

             //Create Fieldlist
             foreach (SpcProperty p in _propertyDictionary.Values)
             {
                 if (p.IsInput == true)
                 {
                     // The row key is prefixed with "Fields", so a property with ID Fy becomes row
                     // FieldsFy, while the tag below keeps the bare ID Fy.
                     String PropertyId = str_Fields + p.ID;
                     // The label shows the output unit, for example "Yield  ( MPa )  ".
                     String PropertyDisplayName = p.DisplayName + "  ( " + p.OutputUnit + " )  ";
                     propertyList1.AddTextBoxRow(PropertyId, PropertyDisplayName, p.ID, System.Drawing.FontStyle.Regular, false);

                     propertyList1.Rows[PropertyId].Tag = p.ID;
                     // Each row is prefilled with the template property's SValue.
                     propertyList1.SetValueInCtrl(PropertyId, p.SValue);

                     
                 }

               }           


         }

         /// <summary>
         /// Builds the table named "Prismatic_" plus the type ID. It has one column per template
         /// property except Equivalent and variable properties, typed through
         /// SpcProperty.GetSystemType and captioned with the ID and native unit. It then adds one
         /// row per non-persistent grade.
         /// </summary>
         private System.Data.DataTable CreatePrismaticDataTable()
         {
             System.Data.DataTable dataTable = null;

             try
             {

                 //Create Table and Columns
                 if (dataTable == null)
                 {

                     string tableName = "Prismatic_" + _currentType.ID;

                     dataTable = new System.Data.DataTable(tableName);

                     foreach (SpcProperty p in _currentType.Template.Properties.Values)
                     {
                         if (p.ID == "Equivalent" || p.IsVariableProperty == true) continue;
                         System.Data.DataColumn dataColumn = new System.Data.DataColumn();
                         // The column type comes from the enum's name as text.
                         dataColumn.DataType = SpcProperty.GetSystemType(((object)p.PropertyType).ToString());
                         dataColumn.ColumnName = p.ID;
                         dataColumn.Caption = p.ID + " [" + p.NativeUnit + "]";

                         dataTable.Columns.Add(dataColumn);

                     }
                 }

                 //Create Row and assign values for the columns

                 foreach (SpcMaterial m in _currentType.NonPersistantMaterials.Values)
                 {
                     System.Data.DataRow dataRow = dataTable.NewRow();
                     foreach (SpcProperty p in m.Properties.Values)
                     {
                         // The same exclusions as the columns, so every assigned cell has a
                         // column; property types other than string and double leave their cell
                         // empty.
                         if (p.ID == "Equivalent" || p.IsVariableProperty == true) continue;
                         //If the property type is string 
                         if (p.PropertyType == SpcPropertyType.SCString)
                         {
                             string fValue = m[p.ID].SValue;
                             dataRow[p.ID] = fValue;
                         }
                             //If the property type is double 
                         else if (p.PropertyType == SpcPropertyType.SCDouble)
                         {
                             string fValue = m[p.ID].SValue;
                             string[] fdata;
                             // Double values are stored as text with a unit, so only the number
                             // before the first space is parsed; "250 MPa" gives 250.
                             fdata = fValue.Split(' ');
                             double fFormatedValue = Convert.ToDouble(fdata[0]);
                             dataRow[p.ID] = fFormatedValue;
                         }
                     }

                     dataTable.Rows.Add(dataRow);
                 }

             }
             catch
             {

             }

             // Any exception stops the filling and is swallowed; the table is returned as far as
             // it was built, or null if it was never created.
             return dataTable;
         }

         private void Add_Click(object sender, EventArgs e)
         {
             // A grade needs a name, because the name becomes its key in the type's non-persistent
             // materials.
             if (string.IsNullOrEmpty(tempMaterial.Properties["Name"].SValue))
             {
                 System.Windows.Forms.MessageBox.Show("Please Enter the Name first!!!");
                 return;
             }
             SpcMaterial tempNonPersistent = tempMaterial.MaterialType.CreateNonPersistantMaterial(tempMaterial.Properties["Name"].SValue);
             // A null result from the type is treated as a duplicate name.
             if (tempNonPersistent == null) 
             {
                 System.Windows.Forms.MessageBox.Show("Grade already exists!!!");
                 return;
             }

             // Clearing every non-input value and marking the material dirty leads
             // CalculateProperties to work the derived values out again from the inputs.
             foreach (SpcProperty p in tempMaterial.Properties.Values)
                 if (p.IsInput == false)
                 {
                     tempMaterial.Properties[p.ID].SValue = "";
                     tempMaterial.PropertyIsDirty = true;
                 }
             tempMaterial.CalculateProperties();

             // Doubles are converted into the new grade's own native unit. Other properties copy
             // their native data, and Name is skipped because the grade was already created under
             // that name.
             foreach (SpcProperty p in tempMaterial.Properties.Values)
             {
                 if (p.PropertyType == SpcPropertyType.SCDouble)
                     tempNonPersistent.Properties[p.ID].DNativeData = p.ConvertTo(tempNonPersistent.Properties[p.ID].NativeUnit);
                 else if (!p.ID.Equals("Name"))
                     tempNonPersistent.Properties[p.ID].SNativeData= p.SNativeData;
                     
             }

             
             
             
             // The grid is rebuilt so that it shows the new grade.
             gridControl1.DataSource = CreatePrismaticDataTable();
             gridView1.OptionsBehavior.Editable = false;             
             gridControl1.Refresh();
             
         }

         private void simpleButtonAddMaterial_Click(object sender, EventArgs e)
         {

             // Sends whatever grades are currently selected in the grid, even when that list is
             // empty.
             SendSelectedMaterial(GetSelectedMaterialList());         
         }

          
         private void simpleButtonDelete_Click(object sender, EventArgs e)
         {
             int[] selectedRows = null;
             if (gridView1.DataSource != null)             
                 selectedRows = gridView1.GetSelectedRows();

             
             // Selected Row = NULL 
             if (selectedRows != null)
             {

                 //For each selected row index get the grade  name from the there from the grade table and get its spcMaterial from the non persistent material type list
                 for (int i = 0; i < selectedRows.Length; i++)
                 {
                     System.Data.DataRow drMat = this.gridView1.GetDataRow(selectedRows[i]);
                     // Each selected grade is removed from the type by the name in its Name cell.
                     tempMaterial.MaterialType.DeleteNonPersistantMaterial(drMat["Name"].ToString());

                 }
             }
             // The grid is rebuilt even when nothing was selected, so it always matches the type's
             // current grades.
             gridControl1.DataSource = CreatePrismaticDataTable();
             gridView1.OptionsBehavior.Editable = false;
             gridControl1.Refresh();
             
         }

         
         
    }
}
