/*
 * Shows the properties of a catalog joist or material in a vertical property grid and shows the
 * focused row's description in a label. The joist overload of InitProperty builds category rows on
 * its first effective call and afterwards only rewrites values by property ID. The material
 * overload clears the grid and resets the shared sectionPropInit flag so that the next joist call
 * builds its rows again. AddProperty creates one row and fills its first value, while
 * SetValueInProperty refills a row that already exists. Each property row's Tag holds its property
 * ID, which the focus handler looks up in the last joist passed in.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid.Events;
using Bentley.Structural.PropertyCatalog.Client;

namespace Bentley.Structural.PropertyCatalog.UI.Controls
{
    public partial class CMSJoistPropertyControl : UserControl
    {
        
        private bool _bShowCardinalPoints = false;

        public bool ShowCardinalPoints
        {
            set { _bShowCardinalPoints = value; }
            get { return _bShowCardinalPoints; }
        }


        public CMSJoistPropertyControl()
        {
            InitializeComponent();
            this.propertyList1.SetWidth(0.45);
            // Wires the grid's focus change to the description label; the handler dereferences
            // _joist, so it relies on an InitProperty call having stored a joist.
            propertyList1.FocusedRowChanged += new DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventHandler(OnFocussedRowChanged);
        }

        /// <summary>
        /// Rows whose Tag is null leave the label unchanged. For a tagged row the label shows the
        /// property's Description when the current joist has that ID as a key, otherwise the raw
        /// ID. Material rows get the raw ID unless the joist happens to share the ID.
        /// </summary>
        void OnFocussedRowChanged(object sender, DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventArgs e)
        {
            var row = this.propertyList1.FocusedRow;
            if (row.Tag != null)
            {
                if (_joist.Properties.ContainsKey(row.Tag.ToString()))
                {
                    labelControl1.Text = _joist.Properties[row.Tag.ToString()].Description;
                }
                else
                {
                    labelControl1.Text = row.Tag.ToString();
                }
            }
        }

        /// <summary>
        /// Shared by both InitProperty overloads: true once joist rows exist in the grid, and reset
        /// by the material overload when it clears the list.
        /// </summary>
        bool sectionPropInit = false;

        /// <summary>
        /// Last joist passed in; OnFocussedRowChanged reads descriptions from it, so it has to be
        /// set before a tagged row gets focus.
        /// </summary>
        private Bentley.Structural.PropertyCatalog.Client.CMSJoist _joist = null;

        public void InitProperty(Bentley.Structural.PropertyCatalog.Client.CMSJoist joist)
        {
            // Stored before the build check, so even a call that changes no rows makes this joist
            // the source of later focus descriptions.
            this._joist = joist;

            // Rows are built once, on the first named joist that has a Profile (again after a
            // material was shown); every later call takes the else branch and only rewrites values
            // by property ID. So a later joist's properties reach the grid only through IDs that
            // already have rows.
            if (!sectionPropInit && this._joist.Profile != null)
            {
                // A joist with an empty name gets no rows and leaves the flag false, so a later
                // joist builds them.
                sectionPropInit = string.Empty != this._joist.Name;

                if (string.Empty != this._joist.Name)
                {
                    // The "Joist" row is a header tinted light blue. The category rows after it
                    // are keyed by name, and those keys are passed to AddProperty as categoryKey.
                    propertyList1.AddCategoryRow("Joist", "Joist Properties", true);
                    this.propertyList1.Rows["Joist"].Appearance.BackColor =
                        System.Drawing.Color.FromArgb(0xd5, 0xe8, 0xff);
                    // Each category lists its properties by DisplayPriority, highest first:
                    // priorities 10, 5 and 1 appear in that order. The Common, Geometric, Elastic
                    // and Plastic headers are added even when no property falls into them.
                    var common = this._joist.Properties.Values.Where((p) => p.Category == SpcPropertyCategory.Common).OrderByDescending((p) => p.DisplayPriority);
                    propertyList1.AddCategoryRow("CommonProperties", "Common Properties", true);
                    foreach (var item in common)
                    {
                        AddProperty("CommonProperties", item);
                    }
                    var geometric = this._joist.Properties.Values.Where((p) => p.Category == SpcPropertyCategory.Geometric).OrderByDescending((p) => p.DisplayPriority);
                    propertyList1.AddCategoryRow("GeometricProperties", "Geometric Properties", true);
                    foreach (var item in geometric)
                    {
                        AddProperty("GeometricProperties", item);
                    }
                    var elastic = this._joist.Properties.Values.Where((p) => p.Category == SpcPropertyCategory.Elastic).OrderByDescending((p) => p.DisplayPriority);
                    propertyList1.AddCategoryRow("ElasticProperties", "Elastic Properties", true);
                    foreach (var item in elastic)
                    {
                        AddProperty("ElasticProperties", item);
                    }
                    var plastic = this._joist.Properties.Values.Where((p) => p.Category == SpcPropertyCategory.Plastic).OrderByDescending((p) => p.DisplayPriority);
                    propertyList1.AddCategoryRow("PlasticProperties", "Plastic Properties", true);
                    foreach (var item in plastic)
                    {
                        AddProperty("PlasticProperties", item);
                    }
                    // Other and Unknown share one category. Its header, like the Detailing one
                    // below, is added only when at least one property falls into it.
                    var other = this._joist.Properties.Values.Where((p) => p.Category == SpcPropertyCategory.Other || p.Category == SpcPropertyCategory.Unknown ).OrderByDescending((p) => p.DisplayPriority);
                    if (other.Count() > 0)
                    {
                        propertyList1.AddCategoryRow("OtherProperties", "OtherProperties", true);
                        foreach (var item in other)
                        {
                            AddProperty("OtherProperties", item);
                        }
                    }

                    var SPDProperties = this._joist.Properties.Values.Where((p) => p.Category == SpcPropertyCategory.Detailing).OrderByDescending((p) => p.DisplayPriority);
                    if (SPDProperties.Count() > 0)
                    {
                        propertyList1.AddCategoryRow("DetailingProperties", "Detailing Properties", true);
                        foreach (var item in SPDProperties)
                        {
                            AddProperty("DetailingProperties", item);
                        }
                    }

                }
            }
            else if (sectionPropInit)
            {
                // Reached whenever rows already exist, even for a joist with no Profile or an
                // empty name, while a joist with a null Profile before any build changes nothing.
                // Category order has no effect on the result here, since every value is written by
                // ID.
                var common = this._joist.Properties.Values.Where((p) => p.Category == SpcPropertyCategory.Common).OrderByDescending((p) => p.DisplayPriority);
                foreach (var item in common)
                {
                    this.SetValueInProperty(item);
                }
                var geometric = this._joist.Properties.Values.Where((p) => p.Category == SpcPropertyCategory.Geometric).OrderByDescending((p) => p.DisplayPriority);
                foreach (var item in geometric)
                {
                    this.SetValueInProperty(item);
                }
                var elastic = this._joist.Properties.Values.Where((p) => p.Category == SpcPropertyCategory.Elastic).OrderByDescending((p) => p.DisplayPriority);
                foreach (var item in elastic)
                {
                    this.SetValueInProperty(item);
                }
                var plastic = this._joist.Properties.Values.Where((p) => p.Category == SpcPropertyCategory.Plastic).OrderByDescending((p) => p.DisplayPriority);
                foreach (var item in plastic)
                {
                    this.SetValueInProperty(item);
                }
                var other = this._joist.Properties.Values.Where((p) => p.Category == SpcPropertyCategory.Other || p.Category == SpcPropertyCategory.Unknown).OrderByDescending((p) => p.DisplayPriority);
                if (other.Count() > 0)
                {
                    foreach (var item in other)
                    {
                        this.SetValueInProperty(item);
                    }
                }

                var SPDProperties = this._joist.Properties.Values.Where((p) => p.Category == SpcPropertyCategory.Detailing).OrderByDescending((p) => p.DisplayPriority);
                if (SPDProperties.Count() > 0)
                {
                    foreach (var item in SPDProperties)
                    {
                        this.SetValueInProperty(item);
                    }
                }

            }
        }


        /// <summary>
        /// Refills an existing row by ID. With a unit, a decimal without native data reads "Not
        /// Calculated", and one with it is written to five places plus the unit, e.g. 12.3 with
        /// "in" gives "12.30000 in"; other types show SValue. Without a unit every type shows
        /// SValue, unlike AddProperty, so a unitless decimal's text after a refresh can differ from
        /// its text when the row was built.
        /// </summary>
        private void SetValueInProperty(Bentley.Structural.PropertyCatalog.Client.SpcProperty scp)
        {
            // Trim lets an OutputUnit with surrounding spaces still match "NoUnit"; the five-place
            // format follows the current culture's decimal separator.
            if (scp.OutputUnit.Trim() != "NoUnit")
            {
                if (scp.PropertyType == SpcPropertyType.SCDouble && !scp.DNativeData.HasValue)
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, "Not Calculated");
                }
                else if ((scp.PropertyType == SpcPropertyType.SCDouble))
                {
                    this.propertyList1.SetValueInCtrl((scp.ID), string.Format("{0:F5}", scp.DValue.Value) + " " + scp.OutputUnit);
                }
                else
                {
                    this.propertyList1.SetValueInCtrl((scp.ID), scp.SValue);
                }
            }
            else
            {
                this.propertyList1.SetValueInCtrl((scp.ID), scp.SValue);
            }
        }
        /// <summary>
        /// Creates a bold row keyed by the property ID under categoryKey, then tags it with the
        /// same ID so OnFocussedRowChanged can find the property again.
        /// </summary>
        private void AddProperty(string categoryKey, Bentley.Structural.PropertyCatalog.Client.SpcProperty scp)
        {
            this.propertyList1.AddTextBoxRowUNC(categoryKey, scp.ID, scp.DisplayName, scp.Description, FontStyle.Bold, true, "", "");
            this.propertyList1.Rows[scp.ID].Tag = scp.ID;
            // With a unit, the value text follows the same rule as SetValueInProperty: "Not
            // Calculated", five places plus the unit, or SValue.
            if (scp.OutputUnit.Trim() != "NoUnit")
            {
                if (scp.PropertyType == SpcPropertyType.SCDouble && !scp.DNativeData.HasValue)
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, "Not Calculated");
                }
                else if (scp.DNativeData.HasValue && (scp.PropertyType == SpcPropertyType.SCDouble))
                {
                    this.propertyList1.SetValueInCtrl((scp.ID), string.Format("{0:F5}", scp.DValue.Value) + " " + scp.OutputUnit);
                }
                else
                {
                    this.propertyList1.SetValueInCtrl((scp.ID), scp.SValue);
                }
            }
            else
            {
                // Unitless decimals are formatted to five places with no unit, e.g. 0.1234567
                // gives "0.12346". An infinite value falls back to its SValue text instead of
                // being formatted.
                if (scp.PropertyType == SpcPropertyType.SCDouble && !scp.DNativeData.HasValue)
                    this.propertyList1.SetValueInCtrl(scp.ID, "Not Calculated");
                else if ((scp.PropertyType == SpcPropertyType.SCDouble))
                {
                    double dd = scp.DValue.Value;
                    if(double.IsInfinity(dd))
                    {
                        this.propertyList1.SetValueInCtrl((scp.ID), scp.SValue);
                    }
                    else
                    {
                        this.propertyList1.SetValueInCtrl((scp.ID), string.Format("{0:F5}", scp.DValue.Value));
                    }
                }
                else
                {
                    this.propertyList1.SetValueInCtrl((scp.ID), scp.SValue);
                }

            }
        }

        /// <summary>
        /// Rebuilds the grid for a material. It clears every row, including any joist rows, and
        /// resets the flag so that the next joist call builds its categories again.
        /// </summary>
        public void InitProperty(Bentley.Structural.PropertyCatalog.Client.SpcMaterial spm)
        {
            this.propertyList1.ClearList();
            sectionPropInit = false;
            // The joist build flag is reset with the list, so the "Material" category row is
            // always added and the next joist builds its rows again.
            if (!sectionPropInit)
                this.propertyList1.AddCategoryRow("Material", "MaterialProperties", true);

            // Material properties keep the collection's own enumeration order, with no category
            // split or priority sort. Each row shows the ID as both its name and its description,
            // in a regular font.
            var spp = spm.Properties.Values.Select((p) => p);
            foreach (var item in spp)
            {
                propertyList1.AddTextBoxRowUNC("Material", item.ID,
                                              item.ID, item.ID,
                                              FontStyle.Regular,
                                              true, "", "");
                // With this Tag the focus handler looks the ID up in the current joist; when the
                // joist has no matching key, the label shows the ID itself.
                this.propertyList1.Rows[item.ID].Tag = item.ID;
                // The rule for values with a unit matches SetValueInProperty: "Not Calculated"
                // without native data, otherwise five places plus the unit.
                if (item.OutputUnit.Trim() != "NoUnit")
                {
                    // A decimal with a unit is formatted through DValue; any other type shows its
                    // SValue.
                    if (item.PropertyType == SpcPropertyType.SCDouble && !item.DNativeData.HasValue)
                        this.propertyList1.SetValueInCtrl(item.ID, "Not Calculated");
                    else if (item.PropertyType == SpcPropertyType.SCDouble)
                    {
                        this.propertyList1.SetValueInCtrl(item.ID, string.Format("{0:F5}", item.DValue.Value) + " " + item.OutputUnit);
                    }
                    else
                        this.propertyList1.SetValueInCtrl(item.ID, item.SValue);
                }
                else
                {
                    // Unitless material values always show SValue, whatever their type.
                    this.propertyList1.SetValueInCtrl(item.ID, item.SValue);
                }
            }
        }
             
    }
}
