/*
 * Lets a user pick structural sections from a property catalog through a control with cascading
 * filter combos, a result grid and an add button that hands the chosen sections to the owning
 * picker. SetDbManager must be called first: it stores the catalog manager and parent, then fills
 * the shape-type, material and country combos. Their handlers refill the subcategory and
 * specification combos, which in turn rebuild the profile-type combo from a query joined with
 * "and". The search button fills the grid, either with catalog rows for the chosen section type or
 * with a table built from a user-defined shape's prismatic sections. GetSelectedSections maps
 * selected rows back to sections, and while the add button is disabled every filter change is also
 * reported to the parent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Bentley.Structural.PropertyCatalog;
using Bentley.Structural.PropertyCatalog.Client;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid;
using AltaRel.DrawingControl2d;
using System.Data;
using DevExpress.XtraGrid.Columns;
using Bentley.Structural.PropertyCatalog.UI.Controls;

namespace Bentley.Structural.PropertyCatalog.UI
{
    public partial class SpcSectionPicker : XtraUserControl
    {
        #region Private Members
        /// <summary>
        /// Catalog source for every lookup and query; it is null until SetDbManager runs, and only
        /// the country and material fills check for that.
        /// </summary>
        private SpcCatalogManager _scoreDBManager = null;
        /// <summary>
        /// Owning picker that receives the chosen sections and, in linked mode, the current
        /// material category, country and section type.
        /// </summary>
        private SpcSectionAndMaterialPicker _parent;
        ImageList _countryImageList = new ImageList();
        /// <summary>
        /// Icons for the section-type combo; it is cleared and refilled together with the combo's
        /// items so each item's image index stays aligned.
        /// </summary>
        ImageList _sectionTypeImageList = new ImageList();
        /// <summary>
        /// Set from checkEdit1; when true, SearchSection adds every input property as a grid
        /// column.
        /// </summary>
        private bool _bAllInputField;
        /// <summary>
        /// ID of the section type whose rows the last standard search put in the grid;
        /// GetSelectedSections uses it to resolve those rows.
        /// </summary>
        private string selectedSecType = "";
        /// <summary>
        /// True while the add button is disabled; in that state filter changes are reported to the
        /// parent.
        /// </summary>
        private bool isLinkedWithMaterial = false;
        private bool isFullSection = true;
        #endregion

        #region Public Methods
        /// <summary>
        /// Attaches the two image lists to the country and section-type combos; the image index
        /// stored in each ImageComboBoxItem refers to these lists, and -1 means no image.
        /// </summary>
        public SpcSectionPicker()
        {
            InitializeComponent();

            _countryImageList.ImageSize = new Size(22, 15);
            profile_comboBoxEditCountry.Properties.SmallImages = _countryImageList;

            _sectionTypeImageList.ImageSize = new Size(16, 16);
            profile_comboBoxEditSectionType.Properties.SmallImages = _sectionTypeImageList;
        }

        /// <summary>
        /// When true, GetSelectedSections looks each standard row up as a stored catalog section;
        /// when false it builds a parametric section from the row's values. User-defined shapes
        /// take neither path.
        /// </summary>
        public bool ReturnFullSection
        {
            get { return isFullSection; }
            set { isFullSection = value; }
        }

        /// <summary>
        /// Must run before any other use, since the fill methods and handlers read _scoreDBManager
        /// and _parent. The shape-type and material selections are made before any country exists,
        /// and the code they reach checks for a missing country, so the profile-type combo is only
        /// built once the country combo has a selection.
        /// </summary>
        public void SetDbManager(SpcCatalogManager dbManager, SpcSectionAndMaterialPicker parent)
        {
            _scoreDBManager = dbManager;
            _parent = parent;
            FillSectionTypeCombos();
            FillMaterialCombos();
            FillCountryCombos();
        }

        /// <summary>
        /// Disabling the add button puts the control in linked mode, in which the current material
        /// category, country and section type are sent to the parent; enabling it sends nulls
        /// instead. The selected country is read without a null check, so one must already be
        /// selected.
        /// </summary>
        public void SetAddProfileButtonState(bool isEnable)
        {
            addProfileButton.Enabled = isEnable;
            isLinkedWithMaterial = !isEnable;

            SpcComboBoxItemData spcCountryItemData = (profile_comboBoxEditCountry.SelectedItem as ImageComboBoxItem).Value as SpcComboBoxItemData;
            SpcComboBoxItemData spcMaterialItemData = profile_comboBoxEditMaterial.SelectedItem as SpcComboBoxItemData;
            SpcSectionType spcSectionType = null;
            if (profile_comboBoxEditSectionType.SelectedItem != null)
            {
                // In user-defined mode the item holds an SpcShape, so the as cast yields null and
                // the parent receives no section type.
                spcSectionType = (profile_comboBoxEditSectionType.SelectedItem as ImageComboBoxItem).Value as SpcSectionType;
            }

            if (isLinkedWithMaterial)
            {
                _parent.SendSectionDataToMaterial(spcMaterialItemData["MaterialCategory"], spcCountryItemData["Country"], spcSectionType);
            }
            else
            {
                _parent.SendSectionDataToMaterial(null, null, null);
            }
        }

        /// <summary>
        /// Returns one section per selected grid row, in the order GetSelectedRows gives; the list
        /// is empty when the grid has no data source, for example after ClearGrid runs on a filter
        /// change.
        /// </summary>
        public List<SpcSection> GetSelectedSections()
        {
            List<SpcSection> selectedSecList = new List<SpcSection>();

            int[] rowIndexes = null;

            if (profileGrid.DataSource != null)
            {
                // Get the row handle of the selected rows.
                rowIndexes = gridView1.GetSelectedRows();
            }

            if (rowIndexes != null)
            {
                selectedSecList.Clear();
                for (int i = 0; i < rowIndexes.Length; i++)
                {
                    // The mode is read from the shape-type combo at call time, so it must match
                    // the mode in which the grid was filled.
                    if (string.Compare(comboBoxEditShapeType.SelectedItem.ToString(),
                        "UserDefined Sections", false, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        SpcShape spcShape = null;
                        if (profile_comboBoxEditSectionType.SelectedItem != null)
                        {
                            spcShape = (profile_comboBoxEditSectionType.SelectedItem as ImageComboBoxItem).Value as SpcShape;
                            // The row handle is mapped to its data source row index, which is
                            // used as an index into PrismaticSections.
                            // This matches the row order CreatePrismaticDataTable builds.
                            DataRow prismaticRow = gridView1.GetDataRow(rowIndexes[i]);
                            selectedSecList.Add(spcShape.PrismaticSections[prismaticRow.Table.Rows.IndexOf(prismaticRow)]);
                        }
                    }
                    else
                    {
                        DataRow datarow = gridView1.GetDataRow(rowIndexes[i]);

                        if (!isFullSection)
                        {
                            // selectedSecType is the type recorded by the last standard
                            // SearchSection, which is the type whose rows are in the grid.
                            SpcSectionType spcSectionType = _scoreDBManager.SectionTypes[selectedSecType];
                            SpcSection spcSection = spcSectionType.CreateParametricSection(datarow);
                            selectedSecList.Add(spcSection);
                        }
                        else
                        {
                            // Designation is the first grid column in standard mode, but the data
                            // row starts with REC_ID, so the value is read by column name. Single
                            // quotes are doubled so that a designation containing an apostrophe
                            // cannot end the filter literal early. The first matching section is
                            // taken.
                            List<SpcSection> spcSections = _scoreDBManager.GetSections(this.selectedSecType, "Designation = '" + datarow["Designation"].ToString().Replace("'", "''") + "'", ""); ;
                            selectedSecList.Add(spcSections[0]);
                        }
                    }
                }
            }
            return selectedSecList;
        }
        #endregion
        
        #region Private Methods
        /// <summary>
        /// Adds one image item per available Country value, each carrying an SpcComboBoxItemData
        /// keyed "Country" that other methods turn into a query or send to the parent. A value gets
        /// an icon only when its SmallIcon property names a file the catalog manager can open;
        /// otherwise the item keeps image index -1.
        /// </summary>
        private void FillCountryCombos()
        {
            if (_scoreDBManager == null)
            {
                return;
            }

            SpcTablePropertyType spcCountry = _scoreDBManager.TablePropertyTypes["Country"];
            foreach (SpcTableProperty tProperty in spcCountry.AvailableValues.Values)
            {
                SpcComboBoxItemData itemData = new SpcComboBoxItemData();
                itemData.AddNameValuePair("Country", tProperty);

                int imageIndex = -1;

                if (tProperty.Properties.Count > 0 && tProperty.Properties.ContainsKey("SmallIcon"))
                {
                    string fileName = tProperty.Properties["SmallIcon"].SValue;
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        System.IO.FileStream fs = tProperty.CatalogManager.GetFileStream(fileName);
                        if (fs != null)
                        {
                            // GDI+ needs the source stream for the whole life of an image made by
                            // Image.FromStream, so a clone is stored and the original image and
                            // the stream are then released.
                            Image img = Image.FromStream(fs);
                            _countryImageList.Images.Add((Image)img.Clone());
                            img.Dispose();
                            fs.Close();

                            // The new image is last in the list, so its index is Count - 1; for
                            // example the third image added gets index 2.
                            imageIndex = _countryImageList.Images.Count - 1;
                        }
                    }
                }
                profile_comboBoxEditCountry.Properties.Items.Add(new ImageComboBoxItem(itemData, imageIndex));
            }

            //Select first country
            profile_comboBoxEditCountry.SelectedIndex = 0;
        }

        /// <summary>
        /// Lists every MaterialCategory value as a plain item keyed "MaterialCategory" and selects
        /// the first, which the material handler uses to refill the subcategory and specification
        /// combos.
        /// </summary>
        private void FillMaterialCombos()
        {
            if (_scoreDBManager == null)
            {
                return;
            }

            SpcTablePropertyType spcMaterial = _scoreDBManager.TablePropertyTypes["MaterialCategory"];
            foreach (SpcTableProperty tProperty in spcMaterial.AvailableValues.Values)
            {
                SpcComboBoxItemData itemData = new SpcComboBoxItemData();
                itemData.AddNameValuePair("MaterialCategory", tProperty);
                profile_comboBoxEditMaterial.Properties.Items.Add(itemData);
            }
            //Select first material
            profile_comboBoxEditMaterial.SelectedIndex = 0;
        }

        /// <summary>
        /// Fills the mode combo with the two literal mode names; SearchSection, GetSelectedSections
        /// and the handlers compare against these exact strings, so a change here must be made
        /// there too.
        /// </summary>
        private void FillSectionTypeCombos()
        {
            comboBoxEditShapeType.Properties.Items.Add("Standard Sections");
            comboBoxEditShapeType.Properties.Items.Add("UserDefined Sections");

            if (comboBoxEditShapeType.Properties.Items.Count > 0)
            {
                comboBoxEditShapeType.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Rebuilds the subcategory combo from the ManufacturingProcess values that match the
        /// material query. A null or empty query, or no matches, leaves it empty with nothing
        /// selected, so FillProfileTypeCombo will then find no subcategory and return false.
        /// </summary>
        private void FillUpProfileMaterialSubCategory(string queryString)
        {

            profile_comboBoxEditSubCategory.Properties.Items.Clear();
            profile_comboBoxEditSubCategory.Text = "";
            profile_comboBoxEditSubCategory.Reset();

            if (!string.IsNullOrEmpty(queryString))
            {
                List<SpcTableProperty> profileMatSubCat = _scoreDBManager.GetAllSectionTableProperties("ManufacturingProcess", queryString);
                if (profileMatSubCat != null && 0 < profileMatSubCat.Count)
                {
                    foreach (SpcTableProperty tProperty in profileMatSubCat)
                    {
                        SpcComboBoxItemData itemData = new SpcComboBoxItemData();
                        itemData.AddNameValuePair("ManufacturingProcess", tProperty);
                        profile_comboBoxEditSubCategory.Properties.Items.Add(itemData);
                    }
                    //Select first material Subcategory
                    profile_comboBoxEditSubCategory.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Rebuilds the specification combo; each item groups one SectionSpec, SectionSpecVersion
        /// and Manufacturer set, keyed by each property's type ID. With no query or no match
        /// nothing gets selected, so FillProfileTypeCombo is called directly to clear the grid.
        /// </summary>
        private void FillUpProfileSpecification(string queryString)
        {
            profile_comboBoxEditSpecification.Properties.Items.Clear();
            profile_comboBoxEditSpecification.Text = "";
            profile_comboBoxEditSpecification.Reset();

            if (!string.IsNullOrEmpty(queryString))
            {
                List<List<SpcTableProperty>> profileSpecCodes = _scoreDBManager.GetAllSectionTablePropertySets("SectionSpec,SectionSpecVersion,Manufacturer", queryString);
                if (profileSpecCodes != null && 0 < profileSpecCodes.Count)
                {
                    foreach (List<SpcTableProperty> properties in profileSpecCodes)
                    {
                        SpcComboBoxItemData itemData = new SpcComboBoxItemData();
                        foreach (SpcTableProperty tProperty in properties)
                        {
                            itemData.AddNameValuePair(tProperty.Type.ID, tProperty);
                        }

                        profile_comboBoxEditSpecification.Properties.Items.Add(itemData);
                    }
                    //Select first material Specification
                    profile_comboBoxEditSpecification.SelectedIndex = 0;
                }
                else
                {
                    FillProfileTypeCombo();
                }
            }
            else
                FillProfileTypeCombo();
        }

        /// <summary>
        /// Rebuilds the profile-type combo from the four standard filters. When the country or any
        /// other selection is missing it clears the grid and returns false, leaving the
        /// section-type items as they were. Otherwise the query joins the four item query strings,
        /// so parts a, b, c, d give "a and b and c and d", and each type found becomes an item with
        /// its small icon; it returns true even when no types match.
        /// </summary>
        private bool FillProfileTypeCombo()
        {
            ClearGrid();

            if (profile_comboBoxEditCountry.SelectedItem == null)
            {
                return false;
            }

            SpcComboBoxItemData spcCountryItemData = (profile_comboBoxEditCountry.SelectedItem as ImageComboBoxItem).Value as SpcComboBoxItemData;
            SpcComboBoxItemData spcMaterialItemData = profile_comboBoxEditMaterial.SelectedItem as SpcComboBoxItemData;
            SpcComboBoxItemData spcSpecificationItemData = profile_comboBoxEditSpecification.SelectedItem as SpcComboBoxItemData;
            SpcComboBoxItemData spcSubCategoryItemData = profile_comboBoxEditSubCategory.SelectedItem as SpcComboBoxItemData;

            if (spcCountryItemData != null && spcMaterialItemData != null && spcSubCategoryItemData != null && spcSpecificationItemData != null)
            {
                // The image list is cleared with the items so that each image index, taken as
                // Count - 1 on add, points at its own item's icon.
                _sectionTypeImageList.Images.Clear();
                profile_comboBoxEditSectionType.Properties.Items.Clear();
                profile_comboBoxEditSectionType.Text = "";
                profile_comboBoxEditSectionType.Reset();
                string queryString = "";
                queryString += spcCountryItemData.GetQueryString();
                queryString += " and " + spcMaterialItemData.GetQueryString();
                queryString += " and " + spcSpecificationItemData.GetQueryString();
                queryString += " and " + spcSubCategoryItemData.GetQueryString();
                
                List<SpcSectionType> secTypes = _scoreDBManager.FindSectionTypes(queryString);
                if (secTypes != null)
                {
                    for (int i = 0; i < secTypes.Count; i++)
                    {
                        int imageIndex = -1;
                        if (secTypes[i].Template.IconSmall != null)
                        {
                            _sectionTypeImageList.Images.Add(secTypes[i].Template.IconSmall);
                            imageIndex = _sectionTypeImageList.Images.Count - 1;
                        }

                        profile_comboBoxEditSectionType.Properties.Items.Add(new ImageComboBoxItem(secTypes[i], imageIndex));
                    }
                    if (profile_comboBoxEditSectionType.Properties.Items.Count > 0)
                    {
                        profile_comboBoxEditSectionType.SelectedIndex = 0;
                    }
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Lists user-defined shapes in place of section types; outside user-defined mode only the
        /// grid is cleared. Only shapes with a default template appear, each using that template's
        /// small icon.
        /// </summary>
        private bool FillProfileTypeCombo(string materialID)
        {
            ClearGrid();

            if (comboBoxEditShapeType.SelectedItem.ToString() == "UserDefined Sections")
            {
                _sectionTypeImageList.Images.Clear();
                profile_comboBoxEditSectionType.Properties.Items.Clear();
                profile_comboBoxEditSectionType.Text = "";
                profile_comboBoxEditSectionType.Reset();
                int imageIndex = -1;
                foreach (SpcShape spcShape in _scoreDBManager.Shapes.Values)
                {
                    if (!string.IsNullOrEmpty(spcShape.DefaultTemplateID))
                    {
                        SpcSectionTemplate spcSectionTemplate = _scoreDBManager.SectionTemplates[spcShape.DefaultTemplateID];
                        if (spcSectionTemplate.IconSmall != null)
                        {
                            _sectionTypeImageList.Images.Add(spcSectionTemplate.IconSmall);
                            imageIndex = _sectionTypeImageList.Images.Count - 1;
                        }
                        profile_comboBoxEditSectionType.Properties.Items.Add(new ImageComboBoxItem(spcShape, imageIndex));
                    }
                }
            }
            return true;
        }

        #endregion
        
        #region Control Events
        /// <summary>
        /// Re-enables the standard filter combos and resets the label, then refills the subcategory
        /// from the material alone and the specification from country plus material, since both
        /// depend on the material. In linked mode the parent is told about the new selection first.
        /// </summary>
        private void profile_comboBoxEditMaterial_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.layoutControlItem5.Text = "Profile Type";
            profile_comboBoxEditCountry.Enabled = true;
            profile_comboBoxEditSectionType.Enabled = true;
            profile_comboBoxEditSpecification.Enabled = true;
            profile_comboBoxEditSubCategory.Enabled = true;

            SpcComboBoxItemData spcCountryItemData = null;
            if (profile_comboBoxEditCountry.SelectedItem != null)
            {
                spcCountryItemData = (profile_comboBoxEditCountry.SelectedItem as ImageComboBoxItem).Value as SpcComboBoxItemData;
            }

            SpcComboBoxItemData spcMaterialItemData = profile_comboBoxEditMaterial.SelectedItem as SpcComboBoxItemData;
            SpcSectionType spcSectionType = null;
            if (profile_comboBoxEditSectionType.SelectedItem != null)
            {
                spcSectionType = (profile_comboBoxEditSectionType.SelectedItem as ImageComboBoxItem).Value as SpcSectionType;
            }

            if (isLinkedWithMaterial)
            {
                _parent.SendSectionDataToMaterial(spcMaterialItemData["MaterialCategory"], spcCountryItemData["Country"], spcSectionType);
            }

            if (spcMaterialItemData != null)
            {
                FillUpProfileMaterialSubCategory(spcMaterialItemData.GetQueryString());
            }
            else
            {
                FillUpProfileMaterialSubCategory(null);
            }

            if (spcCountryItemData != null && spcMaterialItemData != null)
            {
                FillUpProfileSpecification(spcCountryItemData.GetQueryString() + " and " + spcMaterialItemData.GetQueryString());
            }
            else
            {
                FillUpProfileSpecification(null);
            }
            // The grid is cleared last so rows found under the old material cannot be added.
            ClearGrid();
        }

        /// <summary>
        /// Only the specification combo depends on country, so the subcategory combo is left as it
        /// is.
        /// </summary>
        private void profile_comboBoxEditCountry_SelectedIndexChanged(object sender, EventArgs e)
        {
            SpcComboBoxItemData spcCountryItemData = (profile_comboBoxEditCountry.SelectedItem as ImageComboBoxItem).Value as SpcComboBoxItemData;
            SpcComboBoxItemData spcMaterialItemData = profile_comboBoxEditMaterial.SelectedItem as SpcComboBoxItemData;
            SpcSectionType spcSectionType = null;
            if (profile_comboBoxEditSectionType.SelectedItem != null)
            {
                spcSectionType = (profile_comboBoxEditSectionType.SelectedItem as ImageComboBoxItem).Value as SpcSectionType;
            }

            if (isLinkedWithMaterial)
            {
                _parent.SendSectionDataToMaterial(spcMaterialItemData["MaterialCategory"], spcCountryItemData["Country"], spcSectionType);
            }

            if (spcCountryItemData != null && spcMaterialItemData != null)
            {
                FillUpProfileSpecification(spcCountryItemData.GetQueryString() + " and " + spcMaterialItemData.GetQueryString());
            }
            else
            {
                FillUpProfileSpecification(null);
            }
        }

        /// <summary>
        /// Specification and subcategory both feed the profile-type query, so a change to either
        /// rebuilds it.
        /// </summary>
        private void profile_comboBoxEditSpecification_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillProfileTypeCombo();
        }

        private void profile_comboBoxEditSubCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillProfileTypeCombo();
        }


        /// <summary>
        /// Clears the grid so rows of the previous type cannot be added, notifies the parent in
        /// linked mode and shows the type's large icon.
        /// </summary>
        private void profile_comboBoxEditSectionType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ClearGrid();

            SpcSectionType spcSectionType = null;
            if (profile_comboBoxEditSectionType.SelectedItem != null)
            {
                // For a user-defined shape the as cast yields null, so the picture stays unchanged
                // and the parent gets a null section type.
                spcSectionType = (profile_comboBoxEditSectionType.SelectedItem as ImageComboBoxItem).Value as SpcSectionType;
            }

            SpcComboBoxItemData spcCountryItemData = (profile_comboBoxEditCountry.SelectedItem as ImageComboBoxItem).Value as SpcComboBoxItemData;
            SpcComboBoxItemData spcMaterialItemData = profile_comboBoxEditMaterial.SelectedItem as SpcComboBoxItemData;
            if (isLinkedWithMaterial)
            {
                _parent.SendSectionDataToMaterial(spcMaterialItemData["MaterialCategory"], spcCountryItemData["Country"], spcSectionType);
            }

            if (spcSectionType != null)
            {
                sectionPicture.Image = spcSectionType.Template.IconLarge;
            }
        }

        /// <summary>
        /// User-defined mode disables the four standard filters, which play no part in listing
        /// shapes, relabels the type combo "Shape" and lists the shapes; standard mode restores
        /// them and rebuilds the profile types from the current filters.
        /// </summary>
        private void comboBoxEditShapeType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBoxEditShapeType.SelectedItem.ToString() == "UserDefined Sections")
            {
                this.layoutControlItem5.Text = "Shape";
                profile_comboBoxEditMaterial.Enabled = false;
                profile_comboBoxEditCountry.Enabled = false;
                profile_comboBoxEditSpecification.Enabled = false;
                profile_comboBoxEditSubCategory.Enabled = false;
                FillProfileTypeCombo("UserDefined Sections");
            }
            else
            {
                this.layoutControlItem5.Text = "Profile Type";
                profile_comboBoxEditMaterial.Enabled = true;
                profile_comboBoxEditCountry.Enabled = true;
                profile_comboBoxEditSectionType.Enabled = true;
                profile_comboBoxEditSpecification.Enabled = true;
                profile_comboBoxEditSubCategory.Enabled = true;
                FillProfileTypeCombo();
            }
        }
        #endregion

        /// <summary>
        /// Builds the grid table for the selected user-defined shape: a Designation column first,
        /// then one column per input property of the shape's default template, captioned with its
        /// native unit in brackets, then one row per prismatic section. Any exception is swallowed,
        /// so the caller gets null if the failure comes before the table exists, or the table with
        /// the rows added until then.
        /// </summary>
        private DataTable CreatePrismaticDataTable()
        {
            DataTable prismaticTable = null;

            SpcShape spcShape = null;
            if (profile_comboBoxEditSectionType.SelectedItem != null)
            {
                spcShape = (profile_comboBoxEditSectionType.SelectedItem as ImageComboBoxItem).Value as SpcShape;
            }
            
            try
            {
                if (prismaticTable == null)
                {
                    // The table name carries the shape ID, so a shape with ID "X" gives
                    // "Prismatic_X".
                    string dbID = "Prismatic_" + spcShape.ID;
                    prismaticTable = new DataTable(dbID);

                    SpcProperty designationProperty = _scoreDBManager.SectionTemplates[spcShape.DefaultTemplateID].Properties["Designation"];
                    DataColumn dc = new DataColumn();
                    // The column type comes from the property type, so the values written into the
                    // rows must convert to it.
                    dc.DataType = SpcProperty.GetSystemType(designationProperty.PropertyType.ToString());
                    dc.ColumnName = designationProperty.DBID;
                    dc.Caption = designationProperty.DBID;
                    prismaticTable.Columns.Add(dc);

                    #region Create table columns

                    foreach (SpcProperty sp in _scoreDBManager.SectionTemplates[spcShape.DefaultTemplateID].Properties.Values)
                    {
                        if (sp.IsInput)
                        {
                            DataColumn newCol = new DataColumn();
                            newCol.DataType = SpcProperty.GetSystemType(sp.PropertyType.ToString());
                            newCol.ColumnName = sp.DBID;
                            newCol.Caption = sp.DBID + " [" + sp.NativeUnit + "]";
                            prismaticTable.Columns.Add(newCol);
                        }
                    }

                    #endregion Created table columns
                }

                #region Create table rows

                // One row is added per prismatic section, in list order. GetSelectedSections
                // relies on this when it indexes PrismaticSections by data source row index.
                foreach (SpcSection spcSection in spcShape.PrismaticSections)
                {
                    DataRow dr = prismaticTable.NewRow();
                    foreach (SpcProperty sp in spcSection.Properties.Values)
                    {
                        // Only input properties and Designation are copied; strings are stored as
                        // text and doubles are parsed from their SValue text.
                        if (sp.IsInput || sp.DBID == "Designation")
                        {
                            if (sp.PropertyType == SpcPropertyType.SCString)
                            {
                                string sValue = spcSection[sp.DBID].SValue.ToString();
                                dr[sp.DBID] = sValue;
                            }
                            else if (sp.PropertyType == SpcPropertyType.SCDouble)
                            {
                                string strWithUnit = spcSection[sp.DBID].SValue;
                                string[] tempArray = strWithUnit.Split(' ');
                                Convert.ToDouble(tempArray[0]);
                                dr[sp.DBID] = Convert.ToDouble(strWithUnit);
                            }
                        }
                    }
                    prismaticTable.Rows.Add(dr);
                }

                #endregion Created table rows

            }
            catch { }

            return prismaticTable;
        }

        /// <summary>
        /// Fills the grid for the current mode. In standard mode it records the type ID in
        /// selectedSecType and builds two comma lists: property IDs for the query and DBID captions
        /// for the columns. Designation, A and W are always included; with the all-inputs box
        /// checked every other input property is appended.
        /// </summary>
        private void SearchSection()
        {
            if (string.Compare(comboBoxEditShapeType.SelectedItem.ToString(),
                "UserDefined Sections", false, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {

                //Fill prismatic table
                ClearGrid();

                profileGrid.DataSource = CreatePrismaticDataTable();
                profileGrid.Refresh();

            }
            else
            {
                SpcSectionType spcSectionType = null;
                if (profile_comboBoxEditSectionType.SelectedItem != null)
                {
                    spcSectionType = (profile_comboBoxEditSectionType.SelectedItem as ImageComboBoxItem).Value as SpcSectionType;
                }

                if (spcSectionType != null)
                {
                    this.selectedSecType = spcSectionType.ID;
                    SpcPropertyDictionary spcPropDict = spcSectionType.Template.Properties;
                    // Both lists must keep the same order and count because they are split and
                    // walked by one index. With W's ID and DBID both "W", each becomes
                    // "Designation, A , W", which splits into "Designation", " A " and " W".
                    string namePropsMapping = "Designation, A ";
                    string caption = "Designation, A ";

                    namePropsMapping = namePropsMapping + ", " + spcPropDict["W"].ID;
                    caption = caption + ", " + spcPropDict["W"].DBID;
                    if (_bAllInputField)
                    {
                        foreach (SpcProperty spcProp in spcPropDict.Values)
                        {
                            if (spcProp.IsInput)
                            {
                                if (spcProp.ID != "Designation")
                                {
                                    namePropsMapping = namePropsMapping + ", " + spcProp.ID;
                                    caption = caption + ", " + spcProp.DBID;
                                }
                            }
                        }
                    }

                    ((GridView)profileGrid.MainView).Columns.Clear();
                    string[] columnCaptions = caption.Split(',');
                    string[] columnFields = namePropsMapping.Split(',');
                    for (int i = 0; i < columnCaptions.Length; i++)
                    {
                        // The column is bound to the trimmed caption text, the DBID, while the
                        // unit lookup uses the trimmed ID from the other list at the same index.
                        GridColumn column = this.gridView1.Columns.AddField(columnCaptions[i].Trim());
                        if (spcPropDict.ContainsKey(columnFields[i].Trim()))
                        {
                            // A unit is shown on a second header line unless it is "NoUnit"; a
                            // property not found by ID keeps the caption AddField gave it.
                            if (spcPropDict[columnFields[i].Trim()].NativeUnit != "NoUnit")
                            {
                                column.Caption = "<b>" + columnCaptions[i] + "</b> <br>(" + spcPropDict[columnFields[i].Trim()].NativeUnit + ")</b>";
                            }
                            else
                            {
                                column.Caption = "<b>" + columnCaptions[i] + "</b>";
                            }

                        }
                        column.Name = "gridColumn_" + columnCaptions[i];
                        // HTML header drawing must be on for the <b> and <br> tags in the captions
                        // to render rather than show as text.
                        gridView1.OptionsView.AllowHtmlDrawHeaders = true;
                        gridView1.Appearance.HeaderPanel.Options.UseTextOptions = true;
                        gridView1.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
                        column.AppearanceHeader.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
                        column.AppearanceHeader.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
                        column.Visible = true;
                        column.VisibleIndex = i;

                    }
                    profileGrid.DataSource = _scoreDBManager.FindSectionDataTable(this.selectedSecType,
                                       namePropsMapping, "","",false);
                    profileGrid.Refresh();
                }
                else
                {
                    ClearGrid();
                }
            }
        }

        /// <summary>
        /// Removes columns, editors and the data source; with no data source GetSelectedSections
        /// returns an empty list, so each filter change that calls this also stops stale rows from
        /// being added.
        /// </summary>
        private void ClearGrid()
        {
            //Clear Grid
            ((GridView)profileGrid.MainView).Columns.Clear();
            profileGrid.RepositoryItems.Clear();
            profileGrid.DataSource = null;
            profileGrid.Refresh();
        }

        /// <summary>
        /// Hands the selected sections to the parent, which receives an empty list when nothing is
        /// selected or the grid is empty.
        /// </summary>
        private void addProfileButton_Click(object sender, EventArgs e)
        {
            _parent.SendSelectedSection(GetSelectedSections());
        }

        private void SearchButton_Click(object sender, EventArgs e)
        {
            SearchSection();
        }

        /// <summary>
        /// Stores whether all input properties become grid columns; the grid is refreshed only when
        /// it already holds results, otherwise the setting takes effect on the next search.
        /// </summary>
        private void checkEdit1_CheckedChanged(object sender, EventArgs e)
        {
            if (checkEdit1.Checked == true)
            {
                _bAllInputField = true;
            }
            else
            {
                _bAllInputField = false;
            }

            if (profileGrid.DataSource != null)
            {
                SearchSection();
            }
        }
    }
}
