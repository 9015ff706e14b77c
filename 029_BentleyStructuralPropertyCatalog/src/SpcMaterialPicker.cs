/*
 * Lets a user narrow catalog materials by type (standard or user-defined), material category,
 * country and specification, search for them, and hand the selected rows to a parent picker as
 * SpcMaterial objects. SetDbManager must be called first: it fills the type, category and country
 * combos from the catalog manager. Any change of category or country refills the specification
 * combo and clears the grid. Search builds ID filters from the three combos and binds one of two
 * grid tables. The "Standard Materials" branch queries the catalog, and the "UserDefined
 * Materials" branch builds a table from the first material type's non-persistent materials.
 * GetSelectedMaterails reads the type combo again to choose how to turn selected rows back into
 * materials; selectedMaterialType, set by search, and _scSecType, set by the parent's link event,
 * carry state between these steps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;
using Bentley.Structural.PropertyCatalog.UI.Controls;
using Bentley.Structural.PropertyCatalog.Client;


namespace Bentley.Structural.PropertyCatalog.UI
{
    /// <summary>
    /// This is a user control class for SpcMaterialPicker, used for Material picking purpose
    /// </summary>
    public partial class SpcMaterialPicker : XtraUserControl
    {
        #region Private Fields
        /// <summary>
        /// Set by either SetDbManager overload; the fill, specification and search methods all
        /// query the catalog through it.
        /// </summary>
        private SpcCatalogManager _scoreDBManager;
        /// <summary>
        /// Set only by the two-argument SetDbManager; the add button handler sends selected
        /// materials to it.
        /// </summary>
        private SpcSectionAndMaterialPicker _parent;
        /// <summary>
        /// Set by OnLinkMaterialToSection; when it has applicable materials, a standard search
        /// returns only materials with those names.
        /// </summary>
        private SpcSectionType _scSecType;
        /// <summary>
        /// Set by a user-defined search to the first matching material type; GetSelectedMaterails
        /// looks up selected names in its NonPersistantMaterials.
        /// </summary>
        private SpcMaterialType selectedMaterialType;
        /// <summary>
        /// Holds the country flag icons shown in the country combo; a country without an icon gets
        /// image index 0, which is whichever icon was added first.
        /// </summary>
        private System.Windows.Forms.ImageList _countryImageList = new System.Windows.Forms.ImageList();
        /// <summary>
        /// Assigned the first found material type's ID during a user-defined search.
        /// </summary>
        private string selectedMaterialID = "";
        #endregion Private Fields

        /// <summary>
        /// This is a user control class for SpcMaterialPicker, used for Material picking purpose
        /// </summary>
        public SpcMaterialPicker()
        {
            // Must run before the next lines, because the country combo is created inside
            // InitializeComponent.
            InitializeComponent();
            // Icons added to the list later are scaled by ImageList to this 22 by 15 size.
            _countryImageList.ImageSize = new System.Drawing.Size(22, 15);
            material_comboBoxEditCountry.Properties.SmallImages = _countryImageList;
        }
        /// <summary>
        /// This method Handles the Event OnLinkMaterialToSection
        /// </summary>
        /// <param name="tabPropertyForMaterial"> Selected Material Table Property </param>
        /// <param name="tabPropertyForCountry"> Selected Country Table Property </param>
        /// <param name="selectedSecType"> Selected ScSectionType </param>
        private void OnLinkMaterialToSection(SpcTableProperty tabPropertyForMaterial, SpcTableProperty tabPropertyForCountry, SpcSectionType selectedSecType)
        {
            // Country combo items are ImageComboBoxItem wrappers, so the matching item is found by
            // its value; material items are the properties themselves and can be assigned
            // directly.
            if (null != tabPropertyForCountry)
            {
                material_comboBoxEditCountry.SelectedItem = material_comboBoxEditCountry.Properties.Items.GetItem(tabPropertyForCountry);
            }
            if (null != tabPropertyForMaterial)
            {
                material_comboBoxEditMaterial.SelectedItem = tabPropertyForMaterial;
            }
            // Clears the previous results so rows found under the old section type are not added
            // to the new one; the stored type then filters the next standard search.
            gridControl2.RepositoryItems.Clear();
            gridControl2.DataSource = null;
            gridControl2.Refresh();
            _scSecType = selectedSecType;


        }
        /// <summary>
        /// This method sets the DBManager
        /// </summary>
        /// <param name="dbManager">Catalog Manager</param>
        /// <param name="parent">Parent SpcSectionAndMaterialPicker </param>
        public void SetDbManager(SpcCatalogManager dbManager, SpcSectionAndMaterialPicker parent)
        {
            // Order matters: when the category combo selects index 0 the country combo is still
            // empty, so the handler clears the specifications; when the country combo then selects
            // index 0 both are set and the specifications load.
            _scoreDBManager = dbManager;
            this._parent = parent;
            // The fill methods add items without clearing the combos first, so calling
            // SetDbManager again appends another set of entries.
            this.FillUpMaterialType();
            this.FillMaterialCombos();
            this.FillCountryCombos();
            // Each call adds one more subscription to the parent's link event.
            _parent.OnLinkMaterialToSection += new SpcSectionAndMaterialPicker.OnLinkMaterialToSectionHandler(this.OnLinkMaterialToSection);
        }
        /// <summary>
        /// This method sets the DBManager
        /// </summary>
        /// <param name="dbManager">Catalog Manager</param>
        public void SetDbManager(SpcCatalogManager dbManager)
        {
            // Leaves _parent unset, so no section link events are received.
            _scoreDBManager = dbManager;
            this.FillUpMaterialType();
            this.FillMaterialCombos();
            this.FillCountryCombos();
        }
        /// <summary>
        /// Enables or disables the add button and the three selection combos together; the search
        /// button and specification combo are left as they are. Resetting the type to index 0
        /// selects "Standard Materials" and, if it was not already selected, clears the grid
        /// through the type handler.
        /// </summary>
        public void SetStatePerSectionLink(bool isEnable)
        {
            addMaterialButton.Enabled = isEnable;
            material_comboBoxEditCountry.Enabled = isEnable;
            material_comboBoxEditMaterial.Enabled = isEnable;
            comboBoxEdit_MaterialType.Enabled = isEnable;
            comboBoxEdit_MaterialType.SelectedIndex = 0;
        }
        public void SetAddMaterialState(bool isEnable)
        {
            addMaterialButton.Enabled = isEnable;
        }

        /// <summary>
        /// Method to get the selected material(List)
        /// </summary>
        /// <returns>Returns a list of ScMaterials</returns>
        public List<SpcMaterial> GetSelectedMaterails()
        {
            // Returns an empty list when the grid has no data source, for example after ClearGrid,
            // or when no row is selected.
            List<SpcMaterial> materials = new List<SpcMaterial>();

            int[] selectedRows = null;
            if (null != gridView2.DataSource)
            {
                selectedRows = this.gridView2.GetSelectedRows();
            }
            if (null != selectedRows)
            {
                for (int i = 0; i < selectedRows.Length; i++)
                {
                    DataRow datarow = (this.gridView2.GetDataRow(selectedRows[i]));
                    // The combo text chooses the lookup. User-defined rows are looked up by name
                    // (column 0) in the searched type's dictionary. Standard rows are queried
                    // again by their CATALOG_TYPE column and trimmed name, and the first match is
                    // kept.
                    if (comboBoxEdit_MaterialType.SelectedItem.ToString() == "UserDefined Materials")
                    {
                        SpcMaterial material = selectedMaterialType.NonPersistantMaterials[datarow.ItemArray[0].ToString()];
                        materials.Add(material);
                    }
                    else
                    {
                        List<SpcMaterial> mats = new List<SpcMaterial>();
                        // The name is escaped because it sits inside a quoted filter literal, so
                        // O'Neil becomes 'O''Neil'.
                        mats = _scoreDBManager.GetMaterials(datarow["CATALOG_TYPE"].ToString(), "RTRIM(Name) = '"
                            + EscapeQuotes(datarow.ItemArray[0]) + "'", ""); materials.Add(mats[0]);
                    }
                }
            }
            return materials;
        }
        #region Private Methods

        /// <summary>
        /// Doubles the single quotes of a value used inside a quoted filter literal
        /// </summary>
        private static string EscapeQuotes(object value)
        {
            // Doubles each single quote, so A'B becomes A''B; Convert.ToString turns a null object
            // into an empty string.
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Method to Fill up the Country combo
        /// </summary>
        private void FillCountryCombos()
        {
            if (null == _scoreDBManager)
            {
                return;
            }
            
            // Looks up the "Country" property type by key and adds one combo item per available
            // value.
            SpcTablePropertyType tabPropCountry = _scoreDBManager.TablePropertyTypes["Country"];
            foreach (SpcTableProperty tabProp in tabPropCountry.AvailableValues.Values)
            {
                int imageIndex = 0;
                // Only a non-empty SmallIcon file name whose stream can be opened adds an icon;
                // otherwise the item keeps index 0.
                if (tabProp.Properties.Count > 0 && tabProp.Properties.ContainsKey("SmallIcon"))
                {
                    
                    string fileName = tabProp.Properties["SmallIcon"].SValue;
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        System.IO.FileStream fileStream = tabProp.CatalogManager.GetFileStream(fileName);
                        if (null != fileStream)
                        {
                            // The image is cloned before being added, so the stored copy stays
                            // usable after the original image is disposed and the stream is
                            // closed.
                            System.Drawing.Image image = System.Drawing.Image.FromStream(fileStream);
                            _countryImageList.Images.Add((System.Drawing.Image)image.Clone());
                            image.Dispose();
                            fileStream.Close();
                            // The new icon is the last one in the list, so its index is Count - 1;
                            // with three icons already stored it gets index 3.
                            imageIndex = _countryImageList.Images.Count - 1;
                        }
                    }
                }
                material_comboBoxEditCountry.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(tabProp, imageIndex));
            }
            // Selecting the first country fires the country handler, which loads specifications
            // once a category is also selected.
            material_comboBoxEditCountry.SelectedIndex = 0;
            
        }
        /// <summary>
        /// Method to Fill up the Material Catagory combo
        /// </summary>
        private void FillMaterialCombos()
        {
            if (null == _scoreDBManager)
            {
                return;
            }
            // Items are the SpcTableProperty objects themselves, so the handlers can cast
            // SelectedItem straight back to that type.
            SpcTablePropertyType tabPropCountry = _scoreDBManager.TablePropertyTypes["MaterialCategory"];
            foreach (SpcTableProperty tabProp in tabPropCountry.AvailableValues.Values)
            {
                material_comboBoxEditMaterial.Properties.Items.Add(tabProp);
            }
            material_comboBoxEditMaterial.SelectedIndex = 0;
        }

        private void FillUpMaterialType()
        {
            // These exact strings are compared in GetSelectedMaterails and searchMaterial_Click,
            // so changing this text changes which branch those methods take.
            comboBoxEdit_MaterialType.Properties.Items.Add("Standard Materials");
            comboBoxEdit_MaterialType.Properties.Items.Add("UserDefined Materials");
            if (comboBoxEdit_MaterialType.Properties.Items.Count > 0)
            {
                // Select the 1st entry in the combo box as a selected entry.
                comboBoxEdit_MaterialType.SelectedIndex = 0;
            }
        }

        private void FillUpMaterialSpecification(string countryID, string materialID)
        {
            // The grid and the specification combo are cleared first, so every category or country
            // change drops stale results, even when no filter can be built.
            this.ClearGrid();
            material_comboBoxEditMaterialSpecification.Properties.Items.Clear();
            material_comboBoxEditMaterialSpecification.Text = "";
            material_comboBoxEditMaterialSpecification.Reset();
            if (!string.IsNullOrEmpty(countryID) && !string.IsNullOrEmpty(materialID))
            {
                // The IDs go into the filter unquoted; country "3" and category "7" give "Country
                // = 3 and MaterialCategory = 7".
                string filter = "Country = " + countryID + " and MaterialCategory = " + materialID;
                List<SpcTableProperty> materialSpecifications = _scoreDBManager.GetAllMaterialTableProperties("MaterialSpec", filter);
                if (null != materialSpecifications && 0 < materialSpecifications.Count)
                {
                    foreach (SpcTableProperty matSpec in materialSpecifications)
                    {
                        material_comboBoxEditMaterialSpecification.Properties.Items.Add(matSpec);
                    }
                    // The first specification is selected so a search can run without a further
                    // choice.
                    material_comboBoxEditMaterialSpecification.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Reads both combos as they are now; the country value has to be unwrapped from its
        /// ImageComboBoxItem before the cast.
        /// </summary>
        private void material_comboBoxEditCountry_SelectedIndexChanged(object sender, EventArgs e)
        {
            SpcTableProperty countryTableProp = null;
            if (null != material_comboBoxEditCountry.SelectedItem)
            {
                countryTableProp = ( ((DevExpress.XtraEditors.Controls.ImageComboBoxItem)material_comboBoxEditCountry.SelectedItem).Value) as SpcTableProperty;
            }
            SpcTableProperty materialTableProp = material_comboBoxEditMaterial.SelectedItem as Bentley.Structural.PropertyCatalog.Client.SpcTableProperty;
            if (null != countryTableProp && null != materialTableProp)
            {
                this.FillUpMaterialSpecification(countryTableProp.ID, materialTableProp.ID);
            }
            else
            {
                // A missing country or category leaves the specification combo empty and the grid
                // cleared.
                FillUpMaterialSpecification(null, null);
            }
        }

        /// <summary>
        /// Same logic as the country handler, because either combo changing alters the
        /// specification filter.
        /// </summary>
        private void material_comboBoxEditMaterial_SelectedIndexChanged(object sender, EventArgs e)
        {
            SpcTableProperty countryTableProp = null;
            if (null != material_comboBoxEditCountry.SelectedItem)
            {
                countryTableProp = (((DevExpress.XtraEditors.Controls.ImageComboBoxItem)material_comboBoxEditCountry.SelectedItem).Value) as SpcTableProperty;
            }
            SpcTableProperty materialTableProp = material_comboBoxEditMaterial.SelectedItem as Bentley.Structural.PropertyCatalog.Client.SpcTableProperty;
            if (null != countryTableProp && null != materialTableProp)
            {
                this.FillUpMaterialSpecification(countryTableProp.ID, materialTableProp.ID);
            }
            else
            {
                FillUpMaterialSpecification(null, null);
            }
        }
        /// <summary>
        /// Clearing on a type change keeps the grid rows in step with the lookup branch
        /// GetSelectedMaterails will take.
        /// </summary>
        private void comboBoxEdit_MaterialType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clear the Grid
            this.ClearGrid();
        }

        /// <summary>
        /// Sends whatever is selected, which can be an empty list.
        /// </summary>
        private void addMaterialButton_Click(object sender, EventArgs e)
        {
            _parent.SendSelectedMaterial(this.GetSelectedMaterails());
        }

        /// <summary>
        /// The grid is cleared first, so a search that finds nothing, or lacks a selection, leaves
        /// it empty.
        /// </summary>
        private void searchMaterial_Click(object sender, EventArgs e)
        {
            // Clear the Grid
            this.ClearGrid();
            SpcTableProperty matSpec = material_comboBoxEditMaterialSpecification.SelectedItem as Bentley.Structural.PropertyCatalog.Client.SpcTableProperty;
            SpcTableProperty matCategory = material_comboBoxEditMaterial.SelectedItem as Bentley.Structural.PropertyCatalog.Client.SpcTableProperty;
            SpcTableProperty country = null;
            if (null != material_comboBoxEditCountry.SelectedItem)
            {
                country = ( (DevExpress.XtraEditors.Controls.ImageComboBoxItem)material_comboBoxEditCountry.SelectedItem).Value as SpcTableProperty;
            }
            
            if (null != matCategory || null != country || null != matSpec)
            {
                // Nothing is queried unless category, country and specification are all selected.
                if (null != matCategory && null != country && null != matSpec)
                {
                    string filterString = "";
                    // Country 3, category 7 and spec 12 give " Country = 3 and MaterialCategory =
                    // 7 and MaterialSpec = 12".
                    filterString += " Country = " + country.ID;
                    filterString += " and MaterialCategory = " + matCategory.ID;
                    filterString += " and MaterialSpec = " + matSpec.ID;
                    List<SpcMaterialType> materialTypes = _scoreDBManager.FindMaterialTypes(filterString);
                    string condtn = "";
                    

                    if (comboBoxEdit_MaterialType.SelectedItem.ToString() == "UserDefined Materials")
                    {
                        if (null != materialTypes)
                        {
                            // Only the first matching material type is used; its non-persistent
                            // materials become a one-column table of names.
                            selectedMaterialType = materialTypes[0];
                            DataTable dtMat = new DataTable();
                            DataColumn dcName = new DataColumn("Name");
                            // Name is the only column, so it is ItemArray[0], the key
                            // GetSelectedMaterails uses for the dictionary lookup.
                            dtMat.Columns.Add(dcName);
                            foreach (SpcMaterial mat in selectedMaterialType.NonPersistantMaterials.Values)
                            {
                                DataRow dr = dtMat.NewRow();
                                dr["Name"] = mat.Name;
                                dtMat.Rows.Add(dr);
                            }
                            gridControl2.DataSource = dtMat;
                            selectedMaterialID = materialTypes[0].ID;
                            gridControl2.Refresh();
                        }
                    }
                    else
                    {
                        if (null != materialTypes)
                        {
                            // All matching type IDs are joined with commas, so IDs 4 and 9 give
                            // "4,9".
                            string materialTypeIDs = materialTypes[0].ID;
                            for (int i = 1; i < materialTypes.Count; i++)
                            {
                                materialTypeIDs += "," + materialTypes[i].ID;
                            }

                            // Filter the materials list based on the materials applicable to the section type
                            if (null != _scSecType && _scSecType.ApplicableMaterials.Count > 0 )
                            {
                                // Builds a quoted, escaped name list; applicable names A and B'C
                                // give " RTRIM(Name) in ('A','B''C') ". The loop stops one before
                                // the end so the last name closes the list without a trailing
                                // separator.
                                condtn += " RTRIM(Name) in ('";
                                for (int i = 0; i < (_scSecType.ApplicableMaterials).Count - 1; i++)
                                {
                                    condtn = condtn + EscapeQuotes(_scSecType.ApplicableMaterials[i]) + "','";
                                }
                                condtn = condtn + EscapeQuotes(_scSecType.ApplicableMaterials[(_scSecType.ApplicableMaterials).Count - 1]) + "') ";
                                
                                
                            }

                            string columnName = "Name";

                            // MainView is gridView2, so Grid and gridView2 are the same view; its
                            // columns are replaced by a single visible Name column before binding.
                            DevExpress.XtraGrid.Views.Grid.GridView Grid = gridControl2.MainView as DevExpress.XtraGrid.Views.Grid.GridView;
                            Grid.Columns.Clear();

                            DevExpress.XtraGrid.Columns.GridColumn Column = gridView2.Columns.AddField("Name");

                            Column.Caption = columnName;
                            Column.Name = "gridColumn_" + columnName;
                            Column.Visible = true;

                            // GetSelectedMaterails reads a CATALOG_TYPE field from these rows, so
                            // the bound table needs that column even though only Name is
                            // displayed.
                            gridControl2.DataSource = _scoreDBManager.FindMaterialDataTable(materialTypeIDs, columnName, condtn, "", false);

                            // Update the GridView to display the new FieldData.
                            gridControl2.Refresh();
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Removes columns, repository items and the data source; with a null data source
        /// GetSelectedMaterails returns an empty list.
        /// </summary>
        private void ClearGrid()
        {
            // Clear the Grid
            gridView2.Columns.Clear();
            this.gridControl2.RepositoryItems.Clear();
            gridControl2.DataSource = null;
            gridControl2.Refresh();
        }
        #endregion Private Methods
    }
}
