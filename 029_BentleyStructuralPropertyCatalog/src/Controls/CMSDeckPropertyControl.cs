/*
 * Shows the catalog properties of a metal deck or of a material as rows in a vertical property
 * grid, grouped under category rows, and puts the focused row's description in a label.
 * InitProperty for a deck builds the rows on the first call whose deck has a non-empty name and a
 * profile with boundary lines. Later calls only rewrite the values through SetValueInProperty, and
 * the sectionPropInit flag carries that choice between calls. Each row's key and Tag are the
 * property ID, which the focus handler looks up in the stored deck. InitProperty for a material
 * clears the grid and resets the flag, so the next deck call rebuilds its rows.
 */
using Bentley.Structural.PropertyCatalog.UI.Controls;
using Bentley.Structural.PropertyCatalog.Client;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid.Rows;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Bentley.Structural.PropertyCatalog.UI.Controls
{
    public partial class CMSDeckPropertyControl : UserControl
    {
        /// <summary>
        /// Only read and written through ShowCardinalPoints; nothing else in this class uses it.
        /// </summary>
        private bool _bShowCardinalPoints = false;

        /// <summary>
        /// True once deck rows exist in the grid. It decides whether InitProperty builds rows or
        /// only refreshes their values, and InitProperty for a material sets it back to false.
        /// </summary>
        private bool sectionPropInit = false;

        /// <summary>
        /// The most recent deck given to InitProperty; the focus handler reads its Properties for
        /// descriptions. Until the first deck call it is null, so the handler falls back to showing
        /// the row's Tag text.
        /// </summary>
        private CMSMetalDeck _deck = null;

        public bool ShowCardinalPoints
        {
            get
            {
                return this._bShowCardinalPoints;
            }
            set
            {
                this._bShowCardinalPoints = value;
            }
        }

        public CMSDeckPropertyControl()
        {
            InitializeComponent();
            propertyList1.SetWidth(0.45);
            // Subscribed after InitializeComponent, which creates propertyList1.
            this.propertyList1.FocusedRowChanged += new DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventHandler(this.propertyList1_FocusedRowChanged);
        }

        private void propertyList1_FocusedRowChanged(object sender, DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventArgs e)
        {
            // Tag holds the property ID set when the row was added. Category rows get no Tag here,
            // so focusing them leaves the label unchanged.
            var focusedrow = propertyList1.FocusedRow;
            if (focusedrow != null && focusedrow.Tag != null)
            {

                // When the stored deck has no property with this ID, the label shows the ID
                // itself, for example on material rows or before any deck was set.
                if (_deck != null && _deck.Properties.ContainsKey(focusedrow.Tag.ToString()))
                {
                    this.labelControl1.Text = _deck.Properties[focusedrow.Tag.ToString()].Description;
                }
                else
                {
                    this.labelControl1.Text = focusedrow.Tag.ToString();
                }
            }
        }

        /// <summary>
        /// Stores the deck, then either builds the grid rows or refreshes existing ones. A deck
        /// that fails the build test while no rows exist is stored but changes nothing on screen.
        /// </summary>
        public void InitProperty(CMSMetalDeck deck)
        {
            this._deck = deck;
            // The build path needs the flag to be false and a profile with at least one
            // high-resolution boundary line. Every other case, including a deck without such lines
            // after rows exist, falls through to the refresh path.
            if (!this.sectionPropInit && _deck.Profile != null && _deck.Profile.HighResBoundayLines != null && _deck.Profile.HighResBoundayLines.Count > 0)
            {
                this.sectionPropInit = string.Empty != _deck.Name;
                // A deck with an empty name gets no rows and leaves the flag false, so a later
                // call can still build them.
                if (string.Empty != _deck.Name)
                {
                    // This header row gets a light blue background and no property rows of its
                    // own. Common, Geometric, Elastic and Plastic headers are always added, even
                    // when empty, while Other and Detailing appear only when they have members.
                    this.propertyList1.AddCategoryRow("MetalDeck", "Deck Properties", true);
                    this.propertyList1.Rows["MetalDeck"].Appearance.BackColor = Color.FromArgb(213, 232, 255);
                    // Within each category, higher DisplayPriority comes first: priorities 1, 3
                    // and 2 are listed as 3, 2, 1.
                    var _CCommonProperties = this._deck.Properties.Values.Where(p => p.Category == SpcPropertyCategory.Common).OrderByDescending(p => p.DisplayPriority);
                    this.propertyList1.AddCategoryRow("CommonProperties", "Common Properties", true);
                    foreach (var a in _CCommonProperties)
                    {
                        this.AddProperty("CommonProperties", a);
                    }
                    var _CGeometricProperties = this._deck.Properties.Values.Where(p => p.Category == SpcPropertyCategory.Geometric).OrderByDescending(p => p.DisplayPriority);
                    this.propertyList1.AddCategoryRow("GeometricProperties", "Geometric Properties", true);
                    foreach (var a in _CGeometricProperties)
                    {
                        this.AddProperty("GeometricProperties", a);
                    }
                    var _CElasticProperties = this._deck.Properties.Values.Where(p => p.Category == SpcPropertyCategory.Elastic).OrderByDescending(p => p.DisplayPriority);
                    this.propertyList1.AddCategoryRow("ElasticProperties", "Elastic Properties", true);
                    foreach (var a in _CElasticProperties)
                    {
                        this.AddProperty("ElasticProperties", a);
                    }
                    var _CPlasticProperties = this._deck.Properties.Values.Where(p => p.Category == SpcPropertyCategory.Plastic).OrderByDescending(p => p.DisplayPriority);
                    this.propertyList1.AddCategoryRow("PlasticProperties", "Plastic Properties", true);
                    foreach (var a in _CPlasticProperties)
                    {
                        this.AddProperty("PlasticProperties", a);
                    }
                    // Properties of Unknown category are grouped with Other.
                    var _COtherProperties = this._deck.Properties.Values.Where(p => p.Category == SpcPropertyCategory.Other || p.Category == SpcPropertyCategory.Unknown).OrderByDescending(p => p.DisplayPriority);
                    // Count() runs the query once, and the loop below runs it again.
                    if (_COtherProperties.Count() > 0)
                    {
                        this.propertyList1.AddCategoryRow("OtherProperties", "OtherProperties", true);
                        foreach (var a in _COtherProperties)
                        {
                            this.AddProperty("OtherProperties", a);
                        }
                    }

                    var _CDetailingProperties = this._deck.Properties.Values.Where(p => p.Category == SpcPropertyCategory.Detailing).OrderByDescending(p => p.DisplayPriority);
                    if (_CDetailingProperties.Count() > 0)
                    {
                        this.propertyList1.AddCategoryRow("DetailingProperties", "Detailing Properties", true);
                        foreach (var a in _CDetailingProperties)
                        {
                            this.AddProperty("DetailingProperties", a);
                        }
                    }
                }
            }
            else
            {
                // The refresh writes values by property ID into the rows already built, adding or
                // removing none, so it depends on the new deck having the same IDs as the rows in
                // the grid.
                if (this.sectionPropInit)
                {
                    var _CCommonProperties = this._deck.Properties.Values.Where(p => p.Category == SpcPropertyCategory.Common).OrderByDescending(p => p.DisplayPriority);
                    foreach (var a in _CCommonProperties)
                    {
                        this.SetValueInProperty(a);
                    }
                    var _CGeometricProperties = this._deck.Properties.Values.Where(p => p.Category == SpcPropertyCategory.Geometric).OrderByDescending(p => p.DisplayPriority);
                    foreach (var a in _CGeometricProperties)
                    {
                        this.SetValueInProperty(a);
                    }
                    var _CElasticProperties = this._deck.Properties.Values.Where(p => p.Category == SpcPropertyCategory.Elastic).OrderByDescending(p => p.DisplayPriority);
                    foreach (var a in _CElasticProperties)
                    {
                        this.SetValueInProperty(a);
                    }
                    var _CPlasticProperties = this._deck.Properties.Values.Where(p => p.Category == SpcPropertyCategory.Plastic).OrderByDescending(p => p.DisplayPriority);
                    foreach (var a in _CPlasticProperties)
                    {
                        this.SetValueInProperty(a);
                    }
                    var _COtherProperties = this._deck.Properties.Values.Where(p => p.Category == SpcPropertyCategory.Other || p.Category == SpcPropertyCategory.Unknown).OrderByDescending(p => p.DisplayPriority);
                    if (_COtherProperties.Count() > 0)
                    {
                        foreach (var a in _COtherProperties)
                        {
                            this.SetValueInProperty(a);
                        }
                    }

                    var _CDetailingProperties = this._deck.Properties.Values.Where(p => p.Category == SpcPropertyCategory.Detailing).OrderByDescending(p => p.DisplayPriority);
                    if (_CDetailingProperties.Count() > 0)
                    {
                        foreach (var a in _CDetailingProperties)
                        {
                            this.SetValueInProperty(a);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike AddProperty, a unitless property, even a double, is always shown as its SValue
        /// text here.
        /// </summary>
        private void SetValueInProperty(SpcProperty scp)
        {
            // "NoUnit" marks a unitless value. Double properties with units are shown with five
            // decimals and the unit, e.g. 12.5 with "mm" becomes "12.50000 mm". Other properties
            // use the text already held in SValue.
            if (scp.OutputUnit.Trim() != "NoUnit")
            {
                // Double properties without native data were not computed, so DValue is not read
                // for them.
                if (scp.PropertyType == SpcPropertyType.SCDouble && scp.DNativeData == null)
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, "Not Calculated");
                    return;
                }
                if (scp.PropertyType == SpcPropertyType.SCDouble)
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, string.Format("{0:F5}", scp.DValue.Value) + " " + scp.OutputUnit);
                    return;
                }
                this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
            }
            else
            {
                this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
            }
        }

        /// <summary>
        /// Adds a bold text row under the given category, keyed by the property ID, with
        /// DisplayName as caption and Description passed along, then writes its first value.
        /// Unitless doubles are formatted from DValue with five decimals and no unit, so 0.25
        /// becomes "0.25000".
        /// </summary>
        private void AddProperty(string categoryKey, SpcProperty scp)
        {
            this.propertyList1.AddTextBoxRowUNC(categoryKey, scp.ID, scp.DisplayName, scp.Description, FontStyle.Bold, true, "", "");
            // The Tag lets the focus handler find this property's description in the deck.
            this.propertyList1.Rows[scp.ID].Tag = scp.ID;
            if (scp.OutputUnit.Trim() != "NoUnit")
            {
                // Uncomputed doubles show "Not Calculated" and return before DValue is read.
                if (scp.PropertyType == SpcPropertyType.SCDouble && scp.DNativeData == null)
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, "Not Calculated");
                    return;
                }
                if (scp.DNativeData != null && scp.PropertyType == SpcPropertyType.SCDouble)
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, string.Format("{0:F5}", scp.DValue.Value) + " " + scp.OutputUnit);
                    return;
                }
                this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
            }
            else
            {
                if (scp.PropertyType == SpcPropertyType.SCDouble && scp.DNativeData == null)
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, "Not Calculated");
                    return;
                }
                if (scp.PropertyType == SpcPropertyType.SCDouble)
                {
                    // An infinite value shows the stored SValue text instead of a formatted
                    // number.
                    if (Double.IsInfinity(scp.DValue.Value))
                    {
                        this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
                    }
                    else
                    {
                        this.propertyList1.SetValueInCtrl(scp.ID, string.Format("{0:F5}", scp.DValue.Value));
                    }
                    return;
                }
                this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
            }
        }

        /// <summary>
        /// Material rows are not split by category or sorted; they appear in the order the
        /// Properties dictionary yields them.
        /// </summary>
        public void InitProperty(SpcMaterial spm)
        {
            // The list is cleared, and the deck build flag reset, before material properties are
            // shown. The Material category row is added only while no deck section has been built.
            this.propertyList1.ClearList();
            this.sectionPropInit = false;
            if (!this.sectionPropInit)
            {
                this.propertyList1.AddCategoryRow("Material", "MaterialProperties", true);
            }
            var mProps = from p in spm.Properties.Values
                         select p;
            foreach (var a in mProps)
            {
                // The ID is used as key, caption and description, in regular weight. The focus
                // label therefore shows the ID, unless the stored deck has a property with the
                // same ID, whose description is shown instead.
                this.propertyList1.AddTextBoxRowUNC("Material", a.ID, a.ID, a.ID, FontStyle.Regular, true, "", "");
                this.propertyList1.Rows[a.ID].Tag = a.ID;
                if (a.OutputUnit.Trim() != "NoUnit")
                {
                    if (a.PropertyType == SpcPropertyType.SCDouble && a.DNativeData == null)
                    {
                        // Skips to the next property, leaving this row with the "Not Calculated"
                        // text.
                        this.propertyList1.SetValueInCtrl(a.ID, "Not Calculated");
                        continue;
                    }
                    // A double with a unit is formatted from DValue; any other type shows SValue.
                    if (a.PropertyType == SpcPropertyType.SCDouble)
                        this.propertyList1.SetValueInCtrl(a.ID, string.Format("{0:F5}", a.DValue.Value) + " " + a.OutputUnit);
                    else
                        this.propertyList1.SetValueInCtrl(a.ID, a.SValue);
                }
                else
                {
                    // Unitless material values, doubles included, show SValue as stored.
                    this.propertyList1.SetValueInCtrl(a.ID, a.SValue);
                }
            }
        }
    }
}
