/*
 * A user control that shows an antenna's properties in a vertical property grid and shows the
 * focused row's description in a label beneath it. InitProperty is the entry point. The first call
 * whose antenna has a non-empty type ID builds the category rows and one row per property. Later
 * calls only rewrite values in those rows through SetValueInProperty. Each row's Tag holds its
 * property ID, which the focus handler looks up in the antenna stored by the latest InitProperty
 * call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Bentley.Structural.PropertyCatalog.Client;
using DevExpress.XtraVerticalGrid.Events;

namespace Bentley.Structural.PropertyCatalog.UI.Controls
{
    /// <summary>
    /// Creates a custom usercontrol representing a PropertyGrid for Antenna
    /// </summary>
    public partial class AntennaPropertyControl : UserControl
    {
        private bool _bShowCardinalPoints = false;
        /// <summary>
        /// Becomes true once rows have been built; InitProperty uses it to choose between building
        /// rows and updating values.
        /// </summary>
        bool sntennaPropInit = false;
        
        /// <summary>
        /// Set on every InitProperty call; the focus handler reads its Properties dictionary to
        /// find descriptions.
        /// </summary>
        Client.CMSAntenna _antenna;

        public bool ShowCardinalPoints
        {
            get { return _bShowCardinalPoints; }
            set { _bShowCardinalPoints = value; }
        }

        public AntennaPropertyControl()
        {
            InitializeComponent();
            this.propertyList1.SetWidth(.45);
            // Keeps the description label in step with whichever row gains focus.
            propertyList1.FocusedRowChanged += new FocusedRowChangedEventHandler(propertyList1_FocusedRowChanged);
        }

        void propertyList1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (propertyList1.FocusedRow != null)
            {
                DevExpress.XtraVerticalGrid.Rows.BaseRow abc = propertyList1.FocusedRow;                
                if (abc.Tag != null)
                {
                    // The Tag is the property ID stored by AddProperty; when the current antenna
                    // has no such key, the label shows the ID itself.
                    if (_antenna.Properties.ContainsKey(abc.Tag.ToString()))
                    {
                        labelControl1.Text = _antenna.Properties[abc.Tag.ToString()].Description;                        
                    }
                    else
                    {
                        labelControl1.Text = abc.Tag.ToString();
                    }                    
                }
            }
        }

        /// <summary>
        /// Same unit-property formatting as AddProperty, but a property whose unit is "NoUnit"
        /// always shows SValue here, with no "Not Calculated" or infinity handling. For example,
        /// DValue 2.5 with unit "m" is written as "2.50000 m".
        /// </summary>
        private void SetValueInProperty(SpcProperty scp)
        {
            if (scp.OutputUnit.Trim() != "NoUnit")
            {
                if (scp.PropertyType == SpcPropertyType.SCDouble)
                {
                    // A double with no native data shows "Not Calculated" and returns early, so
                    // the DValue cast below is never reached for it.
                    if (scp.DNativeData == null)
                    {
                        this.propertyList1.SetValueInCtrl(scp.ID, "Not Calculated");
                        return;
                    }
                }
                if (scp.PropertyType == SpcPropertyType.SCDouble)
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, string.Format("{0:F5}", ((double)scp.DValue)) + " " + scp.OutputUnit);
                }
                else
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
                }
            }
            else
            {
                this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
            }
        }

        private void AddProperty(string categoryKey, SpcProperty scp)
        {                       
            // Creates the row keyed by property ID under the given category, then tags it with
            // that ID so focus changes can map back to the property.
            this.propertyList1.AddTextBoxRowUNC(categoryKey, scp.ID, scp.DisplayName, scp.Description, FontStyle.Bold, true, "", "");
            this.propertyList1.Rows[scp.ID].Tag = scp.ID;
            // There are three formatting paths: doubles with a unit get five decimals plus the
            // unit, doubles without a unit get five decimals alone, and every other type shows
            // SValue.
            if (scp.OutputUnit.Trim() != "NoUnit")
            {
                if (scp.PropertyType == SpcPropertyType.SCDouble)
                {
                    if (scp.DNativeData == null)
                    {
                        this.propertyList1.SetValueInCtrl(scp.ID, "Not Calculated");
                        return;
                    }
                }
                if (scp.DNativeData != null && scp.PropertyType == SpcPropertyType.SCDouble)
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, string.Format("{0:F5}", ((double)scp.DValue)) + " " + scp.OutputUnit);
                }
                else 
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue);                        
                }
            }
            else
            {
                if (scp.PropertyType == SpcPropertyType.SCDouble)
                {
                    if (scp.DNativeData == null)
                    {
                        this.propertyList1.SetValueInCtrl(scp.ID, "Not Calculated");
                        return;
                    }
                }


                // Infinite doubles fall back to SValue. A finite value such as 0.125 is written as
                // "0.12500" with no unit suffix.
                if (scp.PropertyType == SpcPropertyType.SCDouble)
                {
                    if (double.IsInfinity((double)scp.DValue))
                        this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
                    else
                    this.propertyList1.SetValueInCtrl(scp.ID, string.Format("{0:F5}", ((double)scp.DValue)));
                }
                else
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue);

                }              
            }
        }
        public void InitProperty(Client.CMSAntenna cmsA)
        {
            _antenna = cmsA;
            // Rows are built only on the first call with a type ID; later calls only rewrite values
            // in rows already created, matched by property ID.
            if (!sntennaPropInit) // this code should be executed for only one time
            {
                // An antenna with an empty type ID gets no rows and leaves the flag false, so a
                // later antenna builds them.
                sntennaPropInit = string.Empty != cmsA.AntennaTypeID;
                if (string.Empty != cmsA.AntennaTypeID)
                {
                    #region Create OtherProperties

                    // Grid rows are later addressed by these name strings, so "Antenna" and
                    // "OtherProperties" must match the keys used elsewhere.
                    this.propertyList1.AddCategoryRow("Antenna", "AntennaProperties", true);
                    this.propertyList1.Rows["Antenna"].Appearance.BackColor = Color.FromArgb(213, 232, 255);
                    // Only Other or Unknown properties are shown, highest DisplayPriority first.
                    // The query is deferred, so Count and foreach each enumerate it again.
                    var OtherProperties = from p in cmsA.Properties.Values
                                          where p.Category == SpcPropertyCategory.Other || p.Category == SpcPropertyCategory.Unknown
                                          orderby p.DisplayPriority descending
                                          select p;
                    // Create OtherProperties category and add the OtherProperties
                    if (OtherProperties.Count() > 0)
                    {
                        // This category row is added only when at least one property matches, so
                        // an antenna with none gets just the Antenna category.
                        this.propertyList1.AddCategoryRow("OtherProperties", "OtherProperties", true);
                        foreach (SpcProperty spcp in OtherProperties)
                        {
                            this.AddProperty("OtherProperties", spcp);
                        }
                    }
                    #endregion
                }
                
            }
            else if (sntennaPropInit)
            {
                #region Set  Property

                // Update OtherProperties
                var OtherProperties = from p in cmsA.Properties.Values
                                      where p.Category == SpcPropertyCategory.Other || p.Category == SpcPropertyCategory.Unknown
                                      orderby p.DisplayPriority descending
                                      select p;
                // The update path applies the same filter, so the IDs it writes are those whose
                // rows were built on the first call when the antennas share a property set.
                if (OtherProperties.Count() > 0)
                {                   
                    foreach (SpcProperty spcp in OtherProperties)
                    {
                        SetValueInProperty(spcp);
                    }
                }
                #endregion
            }
        }      
    }
}
