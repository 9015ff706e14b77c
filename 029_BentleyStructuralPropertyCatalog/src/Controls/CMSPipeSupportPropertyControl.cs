/*
 * Shows the properties of a pipe support or a material as rows in a grid grouped under category
 * headers, with a label below that shows help text for the focused row.
 * InitProperty(CMSPipeSupport) builds the category and value rows the first time it gets a support
 * whose profile has high-resolution boundaries; on later calls it only rewrites the values of the
 * existing rows, found by property ID. InitProperty(SpcMaterial) clears the grid and resets the
 * built flag, so the next pipe support call builds its rows again. AddProperty, SetValueInProperty
 * and the material loop format values in much the same way: "Not Calculated" for a double with no
 * native data, five decimals, and the unit appended when OutputUnit is not "NoUnit". Each row's
 * Tag holds its property ID, which the focus handler uses to choose the label text.
 */
namespace Bentley.Structural.PropertyCatalog.UI.Controls
{
    using Bentley.Structural.PropertyCatalog.Client;
    using DevExpress.XtraEditors;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class CMSPipeSupportPropertyControl : UserControl
    {
        private bool _bShowCardinalPoints;
        /// <summary>
        /// Last pipe support passed in. The focus handler looks up descriptions in its Properties,
        /// even after a material has replaced the rows.
        /// </summary>
        private CMSPipeSupport _pipeSupport;
        private IContainer components;
        private LabelControl labelControl1;
        /// <summary>
        /// True once pipe support rows have been built. InitProperty uses it to choose between
        /// building and updating, and the material overload clears it.
        /// </summary>
        private bool pipeSupportPropInit;
        private PropertyList propertyList1;
        private SplitContainer splitContainer1;

        public CMSPipeSupportPropertyControl()
        {
            this.InitializeComponent();
            this.propertyList1.SetWidth(0.45);
        }

        /// <summary>
        /// Adds one text row under categoryKey, keyed and tagged by the property ID, then fills its
        /// text. With a unit, a double shows DValue to five decimals plus the unit: DValue 12.5
        /// with unit "mm" shows "12.50000 mm". Without a unit, a double shows the number alone, or
        /// SValue if DValue is infinite. In both cases a double with no native data shows "Not
        /// Calculated", and other types show SValue.
        /// </summary>
        private void AddProperty(string categoryKey, SpcProperty scp)
        {
            this.propertyList1.AddTextBoxRowUNC(categoryKey, scp.ID, scp.DisplayName, scp.Description, FontStyle.Bold, true, "", "");
            // The Tag is what propertyList1_FocusedRowChanged reads to find this property's
            // description.
            this.propertyList1.Rows[scp.ID].Tag = scp.ID;
            // "NoUnit" marks a unitless property; Trim lets padded values still match.
            if (scp.OutputUnit.Trim() != "NoUnit")
            {
                if (scp.PropertyType == SpcPropertyType.SCDouble)
                {
                    double? n = scp.DNativeData;
                    if (!n.HasValue)
                    {
                        this.propertyList1.SetValueInCtrl(scp.ID, "Not Calculated");
                        return;
                    }
                }
                // Only doubles with native data and non-doubles reach this point, so this test
                // alone picks numeric or string text.
                double? nullable2 = scp.DNativeData;
                if (nullable2.HasValue && (scp.PropertyType == SpcPropertyType.SCDouble))
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, scp.DValue.Value.ToString("F5") + " " + scp.OutputUnit);
                }
                else
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
                }
                // Stops the unitless branches below from overwriting the text already set.
                return;
            }
            else if (scp.PropertyType == SpcPropertyType.SCDouble)
            {
                double? nullable3 = scp.DNativeData;
                if (!nullable3.HasValue)
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, "Not Calculated");
                    return;
                }
            }
            // A unitless double reaching this point has native data.
            if (scp.PropertyType == SpcPropertyType.SCDouble)
            {
                double? nullable4 = scp.DValue;
                // An infinite DValue shows SValue instead of a formatted number.
                if (double.IsInfinity(nullable4.Value))
                {
                    this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
                }
                else
                {
                    // No unit is appended here, so 3.2 shows as "3.20000".
                    this.propertyList1.SetValueInCtrl(scp.ID, scp.DValue.Value.ToString("F5"));
                }
            }
            else
            {
                this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Puts the grid in the top panel of a horizontal split and the description label in the
        /// bottom one. The splitter sits at 0x25c (604) of the 0x27f (639) pixel height, which
        /// gives the grid most of the space. The label wraps its text and sizes vertically. Focus
        /// changes in the grid are wired to the handler that updates the label.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new SplitContainer();
            this.labelControl1 = new LabelControl();
            this.propertyList1 = new PropertyList();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.propertyList1.BeginInit();
            base.SuspendLayout();
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.propertyList1);
            this.splitContainer1.Panel2.Controls.Add(this.labelControl1);
            this.splitContainer1.Size = new Size(0xef, 0x27f);
            this.splitContainer1.SplitterDistance = 0x25c;
            this.splitContainer1.TabIndex = 1;
            this.labelControl1.Appearance.Options.UseTextOptions = true;
            this.labelControl1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.labelControl1.Dock = DockStyle.Fill;
            this.labelControl1.Location = new Point(0, 0);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Padding = new Padding(5, 0, 0, 0);
            this.labelControl1.Size = new Size(0xef, 0);
            this.labelControl1.TabIndex = 1;
            this.propertyList1.Dock = DockStyle.Fill;
            this.propertyList1.IsPropertyWindowParent = true;
            this.propertyList1.LayoutStyle = DevExpress.XtraVerticalGrid.LayoutViewStyle.SingleRecordView;
            this.propertyList1.Location = new Point(0, 0);
            this.propertyList1.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.propertyList1.Name = "propertyList1";
            this.propertyList1.Size = new Size(0xef, 0x25c);
            this.propertyList1.TabIndex = 0;
            this.propertyList1.FocusedRowChanged += new DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventHandler(this.propertyList1_FocusedRowChanged);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.splitContainer1);
            base.Name = "CMSPipeSupportPropertyControl";
            base.Size = new Size(0xef, 0x27f);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.propertyList1.EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The first call that meets the profile test builds all rows; every later call only
        /// refreshes their values.
        /// </summary>
        public void InitProperty(CMSPipeSupport pipeSupport)
        {
            this._pipeSupport = pipeSupport;
            // Until rows are built, nothing happens unless the profile exists and has at least one
            // high-resolution boundary. After that, the else branch runs for any support.
            if ((!this.pipeSupportPropInit && (this._pipeSupport.Profile != null)) && ((this._pipeSupport.Profile.HighResBoundaries != null) && (this._pipeSupport.Profile.HighResBoundaries.Count > 0)))
            {
                // The flag is set before the name check, so later calls take the update path
                // whatever this support's name is.
                this.pipeSupportPropInit = true;
                if (string.Empty != this._pipeSupport.Name)
                {
                    this.propertyList1.AddCategoryRow("PipeSupport", "PipeSupport Properties", true);
                    // Tints the header row of the top category.
                    this.propertyList1.Rows["PipeSupport"].Appearance.BackColor = Color.FromArgb(0xd5, 0xe8, 0xff);
                    // Each category query filters by Category and sorts by DisplayPriority
                    // descending, so priorities 5, 1 and 3 are listed as 5, 3, 1.
                    IOrderedEnumerable<SpcProperty> source = this._pipeSupport.Properties.Values.Where<SpcProperty>(p => p.Category == SpcPropertyCategory.Common).OrderByDescending<SpcProperty, int>(p => p.DisplayPriority);
                    // Common, Geometric, Elastic and Plastic always get a header row, even when
                    // they have no properties.
                    this.propertyList1.AddCategoryRow("CommonProperties", "Common Properties", true);
                    foreach (SpcProperty property in source)
                    {
                        this.AddProperty("CommonProperties", property);
                    }
                    IOrderedEnumerable<SpcProperty> enumerable2 = this._pipeSupport.Properties.Values.Where<SpcProperty>(p => p.Category == SpcPropertyCategory.Geometric).OrderByDescending<SpcProperty, int>(p => p.DisplayPriority);
                    this.propertyList1.AddCategoryRow("GeometricProperties", "Geometric Properties", true);
                    foreach (SpcProperty property2 in enumerable2)
                    {
                        this.AddProperty("GeometricProperties", property2);
                    }
                    IOrderedEnumerable<SpcProperty> enumerable3 = this._pipeSupport.Properties.Values.Where<SpcProperty>(p => p.Category == SpcPropertyCategory.Elastic).OrderByDescending<SpcProperty, int>(p => p.DisplayPriority);
                    this.propertyList1.AddCategoryRow("ElasticProperties", "Elastic Properties", true);
                    foreach (SpcProperty property3 in enumerable3)
                    {
                        this.AddProperty("ElasticProperties", property3);
                    }
                    IOrderedEnumerable<SpcProperty> enumerable4 = this._pipeSupport.Properties.Values.Where<SpcProperty>(p => p.Category == SpcPropertyCategory.Plastic).OrderByDescending<SpcProperty, int>(p => p.DisplayPriority);
                    this.propertyList1.AddCategoryRow("PlasticProperties", "Plastic Properties", true);
                    foreach (SpcProperty property4 in enumerable4)
                    {
                        this.AddProperty("PlasticProperties", property4);
                    }
                    // Other and Unknown share one section. Its header is added only when at least
                    // one such property exists.
                    IOrderedEnumerable<SpcProperty> enumerable5 = this._pipeSupport.Properties.Values.Where<SpcProperty>(p => (p.Category == SpcPropertyCategory.Other) || (p.Category == SpcPropertyCategory.Unknown)).OrderByDescending<SpcProperty, int>(p => p.DisplayPriority);
                    if (enumerable5.Count<SpcProperty>() > 0)
                    {
                        this.propertyList1.AddCategoryRow("OtherProperties", "OtherProperties", true);
                        foreach (SpcProperty property5 in enumerable5)
                        {
                            this.AddProperty("OtherProperties", property5);
                        }
                    }
                    // Detailing also gets a header only when it is non-empty.
                    IOrderedEnumerable<SpcProperty> enumerable6 = this._pipeSupport.Properties.Values.Where<SpcProperty>(p => p.Category == SpcPropertyCategory.Detailing).OrderByDescending<SpcProperty, int>(p => p.DisplayPriority);
                    if (enumerable6.Count<SpcProperty>() > 0)
                    {
                        this.propertyList1.AddCategoryRow("DetailingProperties", "Detailing Properties", true);
                        foreach (SpcProperty property6 in enumerable6)
                        {
                            this.AddProperty("DetailingProperties", property6);
                        }
                    }
                }
            }
            else if (this.pipeSupportPropInit)
            {
                // Update path: writes new text into rows found by ID and adds none, so only IDs
                // that already have rows can show new values.
                IOrderedEnumerable<SpcProperty> enumerable7 = this._pipeSupport.Properties.Values.Where<SpcProperty>(p => p.Category == SpcPropertyCategory.Common).OrderByDescending<SpcProperty, int>(p => p.DisplayPriority);
                foreach (SpcProperty property7 in enumerable7)
                {
                    this.SetValueInProperty(property7);
                }
                IOrderedEnumerable<SpcProperty> enumerable8 = this._pipeSupport.Properties.Values.Where<SpcProperty>(p => p.Category == SpcPropertyCategory.Geometric).OrderByDescending<SpcProperty, int>(p => p.DisplayPriority);
                foreach (SpcProperty property8 in enumerable8)
                {
                    this.SetValueInProperty(property8);
                }
                IOrderedEnumerable<SpcProperty> enumerable9 = this._pipeSupport.Properties.Values.Where<SpcProperty>(p => p.Category == SpcPropertyCategory.Elastic).OrderByDescending<SpcProperty, int>(p => p.DisplayPriority);
                foreach (SpcProperty property9 in enumerable9)
                {
                    this.SetValueInProperty(property9);
                }
                IOrderedEnumerable<SpcProperty> enumerable10 = this._pipeSupport.Properties.Values.Where<SpcProperty>(p => p.Category == SpcPropertyCategory.Plastic).OrderByDescending<SpcProperty, int>(p => p.DisplayPriority);
                foreach (SpcProperty property10 in enumerable10)
                {
                    this.SetValueInProperty(property10);
                }
                IOrderedEnumerable<SpcProperty> enumerable11 = this._pipeSupport.Properties.Values.Where<SpcProperty>(p => (p.Category == SpcPropertyCategory.Other) || (p.Category == SpcPropertyCategory.Unknown)).OrderByDescending<SpcProperty, int>(p => p.DisplayPriority);
                if (enumerable11.Count<SpcProperty>() > 0)
                {
                    foreach (SpcProperty property11 in enumerable11)
                    {
                        this.SetValueInProperty(property11);
                    }
                }
                IOrderedEnumerable<SpcProperty> enumerable12 = this._pipeSupport.Properties.Values.Where<SpcProperty>(p => p.Category == SpcPropertyCategory.Detailing).OrderByDescending<SpcProperty, int>(p => p.DisplayPriority);
                if (enumerable12.Count<SpcProperty>() > 0)
                {
                    foreach (SpcProperty property12 in enumerable12)
                    {
                        this.SetValueInProperty(property12);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces any pipe support rows with one "Material" category listing every material
        /// property in dictionary order.
        /// </summary>
        public void InitProperty(SpcMaterial spm)
        {
            this.propertyList1.ClearList();
            // Resetting the flag makes the next pipe support call rebuild, since ClearList has
            // already removed its rows.
            this.pipeSupportPropInit = false;
            if (!this.pipeSupportPropInit)
            {
                this.propertyList1.AddCategoryRow("Material", "MaterialProperties", true);
            }
            IEnumerable<SpcProperty> enumerable = from p in spm.Properties.Values
                                                  select p;
            foreach (SpcProperty property in enumerable)
            {
                // The ID serves as both the name and the description, in a regular font, unlike
                // the bold pipe support rows.
                this.propertyList1.AddTextBoxRowUNC("Material", property.ID, property.ID, property.ID, FontStyle.Regular, true, "", "");
                // With this Tag, the focus handler can show the ID itself when the current pipe
                // support has no property under that key.
                this.propertyList1.Rows[property.ID].Tag = property.ID;
                // As for pipe supports, a numeric with no native data shows "Not Calculated".
                // Otherwise, with a unit, a numeric's DValue is shown to five decimals followed by
                // the unit, and any other type shows SValue.
                if (property.OutputUnit.Trim() != "NoUnit")
                {
                    if (property.PropertyType == SpcPropertyType.SCDouble)
                    {
                        double? n = property.DNativeData;
                        if (!n.HasValue)
                        {
                            this.propertyList1.SetValueInCtrl(property.ID, "Not Calculated");
                            continue;
                        }
                    }
                    if (property.PropertyType == SpcPropertyType.SCDouble)
                    {
                        this.propertyList1.SetValueInCtrl(property.ID, property.DValue.Value.ToString("F5") + " " + property.OutputUnit);
                    }
                    else
                    {
                        this.propertyList1.SetValueInCtrl(property.ID, property.SValue);
                    }
                }
                else
                {
                    this.propertyList1.SetValueInCtrl(property.ID, property.SValue);
                }
            }
        }

        /// <summary>
        /// Rows with no Tag leave the label unchanged. Otherwise the label shows the description
        /// from the current pipe support when its Properties contain the tagged key, or else the
        /// tag text itself.
        /// </summary>
        private void propertyList1_FocusedRowChanged(object sender, DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventArgs e)
        {
            DevExpress.XtraVerticalGrid.Rows.BaseRow focusedRow = this.propertyList1.FocusedRow;
            if ((focusedRow != null) && (focusedRow.Tag != null))
            {
                // Material rows share this lookup, so a material ID that matches a pipe support
                // key shows that support's description.
                if ((this._pipeSupport != null) && this._pipeSupport.Properties.ContainsKey(focusedRow.Tag.ToString()))
                {
                    this.labelControl1.Text = this._pipeSupport.Properties[focusedRow.Tag.ToString()].Description;
                }
                else
                {
                    this.labelControl1.Text = focusedRow.Tag.ToString();
                }
            }
        }

        /// <summary>
        /// Refreshes an existing row's text. Rows with a unit follow the same rules as AddProperty.
        /// A unitless property always shows SValue here, even a double, so this path has no "Not
        /// Calculated" or infinity case.
        /// </summary>
        private void SetValueInProperty(SpcProperty scp)
        {
            // Same unit test as AddProperty, with the same padding tolerance.
            if (scp.OutputUnit.Trim() != "NoUnit")
            {
                if (scp.PropertyType == SpcPropertyType.SCDouble)
                {
                    double? n = scp.DNativeData;
                    if (!n.HasValue)
                    {
                        this.propertyList1.SetValueInCtrl(scp.ID, "Not Calculated");
                        return;
                    }
                }
                if (scp.PropertyType == SpcPropertyType.SCDouble)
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
                this.propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
            }
        }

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
    }
}
