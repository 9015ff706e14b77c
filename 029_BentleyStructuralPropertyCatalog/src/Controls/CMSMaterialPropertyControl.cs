/*
 * Shows a material's properties in a DevExpress vertical grid and, as the user moves between rows,
 * puts the focused property's description into a label. InitProperty clears the grid and stores
 * the material for the focus handler. It then fills one text row per property under a "Material"
 * category. AddProperty and SetValueInProperty add or update single rows with nearly the same
 * formatting rules. The focus handler reads _material, so it relies on InitProperty having been
 * called first.
 */
using System;
using System.Linq;

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Bentley.Structural.PropertyCatalog.Client;

namespace Bentley.Structural.PropertyCatalog.UI.Controls
{
    public partial class CMSMaterialPropertyControl : UserControl
    {
        private bool _bShowCardinalPoints = false;
        bool sectionPropInit = false;
        public bool ShowCardinalPoints
        {
            get { return _bShowCardinalPoints; }
            set { _bShowCardinalPoints = value; }
        }

        /// <summary>
        /// Material last passed to InitProperty; the focus handler looks up row descriptions in its
        /// Properties.
        /// </summary>
        SpcMaterial _material;

        public CMSMaterialPropertyControl()
        {
            InitializeComponent();
            this.propertyList1.SetWidth(0.45);
            this.propertyList1.FocusedRowChanged += new DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventHandler(propertyList1_FocusedRowChanged);
        }

        /// <summary>
        /// Each row's Tag holds its property ID. When that ID is a key in the material's
        /// properties, the label shows that property's Description; otherwise it shows the ID
        /// itself. A row with no tag leaves the label unchanged.
        /// </summary>
        void propertyList1_FocusedRowChanged(object sender, DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventArgs e)
        {
            if (this.propertyList1.FocusedRow != null)
            {
                var objFocusedRow = this.propertyList1.FocusedRow;
                if (objFocusedRow.Tag != null)
                {
                    if (_material.Properties.ContainsKey(objFocusedRow.Tag.ToString()))
                    {
                        this.labelControl1.Text = _material.Properties[objFocusedRow.Tag.ToString()].Description;
                    }
                    else
                        this.labelControl1.Text = objFocusedRow.Tag.ToString();
                }
            }
        }

        /// <summary>
        /// Updates the value of an existing row. A unit of "NoUnit" (after trimming) always shows
        /// SValue. Otherwise, a double with no native data shows "Not Calculated", and any other
        /// double is shown to five decimals plus the unit, e.g. 2.5 with "MPa" gives "2.50000 MPa".
        /// </summary>
        void SetValueInProperty(SpcProperty scp)
        {
            if (scp.OutputUnit.Trim() != "NoUnit")
            {
                if (scp.PropertyType == SpcPropertyType.SCDouble && scp.DNativeData == null)
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, "Not Calculated");
                    return;
                }
                if (scp.PropertyType == SpcPropertyType.SCDouble)
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, scp.DValue.Value.ToString("F5") + " " + scp.OutputUnit);
                }
                else
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue );
                }
            }
            else
            {
                this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue );
            }
        }

        /// <summary>
        /// Adds a bold row carrying the display name and description, and tags it with the ID so
        /// the focus handler can find it. Unlike SetValueInProperty, a unitless double is shown to
        /// five decimals without a unit, e.g. 0.3 gives "0.30000".
        /// </summary>
        void AddProperty(string categoryKey, SpcProperty scp)
        {
            this.propertyList1.AddTextBoxRowUNC(categoryKey, scp.ID, scp.DisplayName, scp.Description, FontStyle.Bold, true, "", "");
            this.propertyList1.Rows[scp.ID].Tag = scp.ID;            

            if (scp.OutputUnit.Trim() != "NoUnit")
            {
                if (scp.PropertyType == SpcPropertyType.SCDouble && scp.DNativeData == null)
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, "Not Calculated");
                    return;
                }
                if (scp.DNativeData != null && scp.PropertyType == SpcPropertyType.SCDouble)
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, scp.DValue.Value.ToString("F5") + " " + scp.OutputUnit);
                }
                else
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
                }
            }
            else
            {
                // A double with no native data reads "Not Calculated" whether or not it has a
                // unit.
                if (scp.PropertyType == SpcPropertyType.SCDouble && scp.DNativeData == null)
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, "Not Calculated");
                    return;
                }
                if (scp.PropertyType == SpcPropertyType.SCDouble)
                {
                    // An infinite value is shown through SValue rather than the five-decimal
                    // format.
                    if (double.IsInfinity(scp.DValue.Value))
                    {
                        this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
                        return;
                    }
                    this.propertyList1.SetValueInCtrl(scp.ID, scp.DValue.Value.ToString("F5"));
                }
                else
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
                }
            }
        }

        public void InitProperty(SpcMaterial spm)
        {
            // Clearing first keeps repeated calls from stacking rows from earlier materials.
            this.propertyList1.ClearList();
            _material = spm;
            // The category row is added only while sectionPropInit is false.
            if (sectionPropInit == false)
            this.propertyList1.AddCategoryRow("Material", "MaterialProperties", true);
            var materialPropers = from p in spm.Properties.Values
                                  select p;
            foreach (SpcProperty scp in materialPropers)
            {
                // Here the ID serves as row name, caption and description, in regular font.
                this.propertyList1.AddTextBoxRowUNC("Material", scp.ID, scp.ID, scp.ID, FontStyle.Regular, true, "", "");
                this.propertyList1.Rows[scp.ID].Tag = scp.ID;
                if (scp.OutputUnit.Trim() != "NoUnit")
                {
                    if (scp.PropertyType == SpcPropertyType.SCDouble && scp.DNativeData == null)
                    {
                        this.propertyList1.SetValueInCtrl(scp.ID, "Not Calculated");
                        // Skips to the next property so no formatted value overwrites the
                        // placeholder.
                        continue;
                    }
                    if (scp.PropertyType == SpcPropertyType.SCDouble)
                        this.propertyList1.SetValueInCtrl(scp.ID, scp.DValue.Value.ToString("F5") + " " + scp.OutputUnit);
                    else
                        this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
                }
                else
                {
                    // Unitless values, doubles included, show SValue here, unlike in AddProperty.
                    this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
                }
            }
        }
    }
}
