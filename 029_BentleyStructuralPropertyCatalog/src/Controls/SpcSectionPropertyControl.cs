/*
 * A WinForms user control that lists a structural section's insertion points and properties, or a
 * material's properties, as rows in a PropertyList grid, with a label below it showing text for
 * the focused row. The first InitProperty(SpcSection) call whose profile has high-resolution
 * boundaries builds the category and value rows and sets sectionPropInit. Later calls only rewrite
 * values into the existing rows, found by point or property ID. Each value row's Tag holds that
 * ID, and the focus handler looks it up in the section stored by the last call. Doubles are shown
 * with five decimals, and "Not Calculated" is shown when a double has no native data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;

using Bentley.Structural.PropertyCatalog.Client;

namespace Bentley.Structural.PropertyCatalog.UI.Controls
{
    public class SpcSectionPropertyControl : UserControl
    {
        /// <summary>
        /// Read only while the section rows are first built, so it must be set before the first
        /// building InitProperty call for the insertion point rows to appear.
        /// </summary>
        public bool ShowCardinalPoints { get { return _bShowCardinalPoints; } set { _bShowCardinalPoints = value; } }
        private bool _bShowCardinalPoints;
        /// <summary>
        /// Becomes true once section rows are built, and nothing in this class sets it back. While
        /// true, InitProperty(SpcSection) only updates values, and InitProperty(SpcMaterial) skips
        /// adding its category row.
        /// </summary>
        bool sectionPropInit = false;
        /// <summary>
        /// The section from the most recent InitProperty call, read by the focus handler to find
        /// descriptions and point names.
        /// </summary>
        SpcSection _section;
        public SpcSectionPropertyControl()
        {
            InitializeComponent();
            propertyList1.SetWidth( 0.45 );
            // Keeps the description label below the grid in step with the row the user focuses.
            propertyList1.FocusedRowChanged += new DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventHandler( propertyList1_FocusedRowChanged );
        }

        /// <summary>
        /// Property IDs are checked before insertion point IDs, so an ID found in both shows the
        /// property's description. Rows without a Tag, such as the category rows added here, leave
        /// the label unchanged. Any other tag, for example a material property ID not in the
        /// section, is shown as its own text.
        /// </summary>
        void propertyList1_FocusedRowChanged( object sender, DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventArgs e )
        {
            BaseRow focusedrow = propertyList1.FocusedRow;
            if (focusedrow != null && focusedrow.Tag != null)
            {
                if (_section != null && _section.Properties.ContainsKey(focusedrow.Tag.ToString()))
                {
                    labelControl1.Text = _section.Properties[focusedrow.Tag.ToString() ].Description;
                }
                else if (_section != null && _section.InsertionPoints.ContainsKey(focusedrow.Tag.ToString()))
                {
                    labelControl1.Text = _section.InsertionPoints[focusedrow.Tag.ToString()].Name;
                }
                else
                {
                    labelControl1.Text = focusedrow.Tag.ToString();
                }
            }
        }

        /// <summary>
        /// The section is stored even when no rows are built, so the focus handler always reads the
        /// latest section.
        /// </summary>
        public void InitProperty( SpcSection sc )
        {
            _section = sc;
            // A section whose profile is null or has no high-resolution boundaries builds nothing
            // and leaves the flag false, so a later call with boundaries still builds the rows.
            if ( !sectionPropInit && sc.Profile != null && sc.Profile.HighResBoundaries != null && sc.Profile.HighResBoundaries.Count > 0 )
            {
                sectionPropInit = true;
                // The flag is already set at this point, so a section with an empty type ID builds
                // no rows, and every later call takes the update path.
                if ( string.Empty != sc.SectionTypeID )
                {
                    if (_bShowCardinalPoints)
                    {
                        propertyList1.AddCategoryRow( "CardinalPoints", "Insertion Points", false );
                        propertyList1.Rows[ "CardinalPoints" ].Appearance.BackColor = Color.FromArgb( 213, 232, 255 );
                        foreach ( SpcPoint pt in sc.InsertionPoints.Values )
                        {
                            // The row is keyed by the point ID, which the next line and the update
                            // path use to find it again.
                            propertyList1.AddTextBoxRowUNC( "CardinalPoints", pt.ID, pt.ID, pt.Name, FontStyle.Bold, true, "", "" );
                            // The focus handler reads this tag to show the point's name.
                            propertyList1.Rows[ pt.ID ].Tag = pt.ID;
                            if ( !pt.IsEmpty() )
                            {
                                // With X = 12.345, Y = -3 and unit "mm", this gives "12.35 mm,
                                // -3.00 mm". Empty points get a blank value instead.
                                propertyList1.SetValueInCtrl( pt.ID, String.Format( "{0:F2}", pt.X ) + " " + sc.InsertionPoints.LengthUnit + ", " + String.Format( "{0:F2}", pt.Y ) + " " + sc.InsertionPoints.LengthUnit );
                            }
                            else
                            {
                                propertyList1.SetValueInCtrl( pt.ID, "" );
                            }
                        }
                    }
                    propertyList1.AddCategoryRow( "Section", "SectionProperties", true );
                    propertyList1.Rows[ "Section" ].Appearance.BackColor = Color.FromArgb( 213, 232, 255 );
                    // The query is lazy and sorts by DisplayPriority from high to low, so
                    // priorities 5, 2 and 9 list as 9, 5, 2. Because the sort is stable, ties keep
                    // the dictionary's enumeration order.
                    IEnumerable<SpcProperty> scps =
              ( from p in sc.Properties.Values
                where p.Category == SpcPropertyCategory.Common
                select p ).OrderByDescending( p => p.DisplayPriority );
                    // The Common, Geometric, Elastic and Plastic categories are added even when
                    // they have no properties. The Other and Detailing categories below appear
                    // only when they have at least one.
                    propertyList1.AddCategoryRow( "CommonProperties", "Common Properties", true );
                    foreach ( SpcProperty scp in scps )
                    {
                        AddProperty( "CommonProperties", scp );
                    }
                    scps =
                   ( from p in sc.Properties.Values
                     where p.Category == SpcPropertyCategory.Geometric
                     select p ).OrderByDescending( p => p.DisplayPriority );
                    propertyList1.AddCategoryRow( "GeometricProperties", "Geometric Properties", true );
                    foreach ( SpcProperty scp in scps )
                    {
                        AddProperty( "GeometricProperties", scp );
                    }
                    scps =
                    ( from p in sc.Properties.Values
                      where p.Category == SpcPropertyCategory.Elastic
                      select p ).OrderByDescending( p => p.DisplayPriority );
                    propertyList1.AddCategoryRow( "ElasticProperties", "Elastic Properties", true );
                    foreach ( SpcProperty scp in scps )
                    {
                        AddProperty( "ElasticProperties", scp );
                    }
                    scps =
                    ( from p in sc.Properties.Values
                      where p.Category == SpcPropertyCategory.Plastic
                      select p ).OrderByDescending( p => p.DisplayPriority );
                    propertyList1.AddCategoryRow( "PlasticProperties", "Plastic Properties", true );
                    foreach ( SpcProperty scp in scps )
                    {
                        AddProperty( "PlasticProperties", scp );
                    }
                    // Unknown properties share the Other category with properties marked Other.
                    scps =
                    ( from p in sc.Properties.Values
                      where ( p.Category == SpcPropertyCategory.Other || p.Category == SpcPropertyCategory.Unknown )
                      select p ).OrderByDescending( p => p.DisplayPriority );
                    // Count() runs the query once here, and the foreach runs it again.
                    if ( scps.Count() > 0 )
                    {
                        propertyList1.AddCategoryRow( "OtherProperties", "OtherProperties", true );
                        foreach ( SpcProperty scp in scps )
                        {
                            AddProperty( "OtherProperties", scp );
                        }
                    }
                    scps =
                    ( from p in sc.Properties.Values
                      where ( p.Category == SpcPropertyCategory.Detailing )
                      select p ).OrderByDescending( p => p.DisplayPriority );
                    if ( scps.Count() > 0 )
                    {
                        propertyList1.AddCategoryRow( "DetailingProperties", "Detailing Properties", true );
                        foreach ( SpcProperty scp in scps )
                        {
                            AddProperty( "DetailingProperties", scp );
                        }
                    }
                }
            }
            else if (sectionPropInit == true)
            {
                // Point values are rewritten whether or not ShowCardinalPoints built the point
                // rows.
                foreach (SpcPoint pt in sc.InsertionPoints.Values)
                {
                    if (!pt.IsEmpty())
                    {
                        propertyList1.SetValueInCtrl(pt.ID, String.Format("{0:F2}", pt.X) + " " + sc.InsertionPoints.LengthUnit + ", " + String.Format("{0:F2}", pt.Y) + " " + sc.InsertionPoints.LengthUnit);
                    }
                    else
                    {
                        propertyList1.SetValueInCtrl(pt.ID, "");
                    }
                }
                IEnumerable<SpcProperty> scps =
              ( from p in sc.Properties.Values
                where p.Category == SpcPropertyCategory.Common
                select p ).OrderByDescending( p => p.DisplayPriority );
                foreach ( SpcProperty scp in scps )
                {
                    SetValueInProperty(scp);
                }
                scps =
           ( from p in sc.Properties.Values
             where p.Category == SpcPropertyCategory.Geometric
             select p ).OrderByDescending( p => p.DisplayPriority );
                foreach ( SpcProperty scp in scps )
                {
                    SetValueInProperty( scp );
                }
                scps =
                ( from p in sc.Properties.Values
                  where p.Category == SpcPropertyCategory.Elastic
                  select p ).OrderByDescending( p => p.DisplayPriority );
                foreach ( SpcProperty scp in scps )
                {
                    SetValueInProperty( scp );
                }
                scps =
                ( from p in sc.Properties.Values
                  where p.Category == SpcPropertyCategory.Plastic
                  select p ).OrderByDescending( p => p.DisplayPriority );
                foreach ( SpcProperty scp in scps )
                {
                    SetValueInProperty( scp );
                }
                scps =
                ( from p in sc.Properties.Values
                  where ( p.Category == SpcPropertyCategory.Other || p.Category == SpcPropertyCategory.Unknown )
                  select p ).OrderByDescending( p => p.DisplayPriority );
                if ( scps.Count() > 0 )
                {
                    foreach ( SpcProperty scp in scps )
                    {
                        SetValueInProperty( scp );
                    }
                }
                scps =
                ( from p in sc.Properties.Values
                  where ( p.Category == SpcPropertyCategory.Detailing )
                  select p ).OrderByDescending( p => p.DisplayPriority );
                if ( scps.Count() > 0 )
                {
                    foreach ( SpcProperty scp in scps )
                    {
                        SetValueInProperty( scp );
                    }
                }
            }
        }

        /// <summary>
        /// Writes a refreshed value into an existing row, using the same formats as AddProperty for
        /// unit-bearing properties. Unlike AddProperty, a property whose unit is "NoUnit" always
        /// gets its SValue text here, whatever its type.
        /// </summary>
        private void SetValueInProperty( SpcProperty scp )
        {
            // OutputUnit is trimmed, so a padded "NoUnit" still matches. Trim also requires
            // OutputUnit to be non-null.
            if ( scp.OutputUnit.Trim() != "NoUnit" )
            {
                if ( scp.PropertyType == SpcPropertyType.SCDouble && ( scp.DNativeData == null ) )
                {
                    propertyList1.SetValueInCtrl( scp.ID, "Not Calculated" );
                }
                else
                {
                    if ( scp.PropertyType == SpcPropertyType.SCDouble)
                    {
                        // DValue is read with .Value, and this is reached only when DNativeData is
                        // present. For example, 0.1234567 with unit "cm2" shows as "0.12346 cm2".
                        propertyList1.SetValueInCtrl(scp.ID, String.Format("{0:F5}", scp.DValue.Value) + " " + scp.OutputUnit);
                    }
                    else
                    {
                        propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
                    }
                }
            }
            else
            {
                propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
            }
        }
        /// <summary>
        /// Creates a row under the given category, keyed and tagged with the property ID, and
        /// writes its first value. The display name becomes the caption, and the description goes
        /// with the row.
        /// </summary>
        private void AddProperty(string categoryKey, SpcProperty scp)
        {
            propertyList1.AddTextBoxRowUNC( categoryKey, scp.ID, scp.DisplayName, scp.Description, FontStyle.Bold, true, "", "");
            propertyList1.Rows[scp.ID].Tag = scp.ID;
            if (scp.OutputUnit.Trim() != "NoUnit")
            {
                if ( scp.PropertyType == SpcPropertyType.SCDouble && ( scp.DNativeData == null ) )
                {
                    propertyList1.SetValueInCtrl( scp.ID, "Not Calculated" );
                    // Returns early so the formatting below never reads DValue for a double that
                    // has no native data.
                    return;
                }
                if ( scp.DNativeData != null && scp.PropertyType == SpcPropertyType.SCDouble )
                {
                    propertyList1.SetValueInCtrl( scp.ID, String.Format( "{0:F5}", scp.DValue.Value ) + " " + scp.OutputUnit );
                }
                else
                {
                    propertyList1.SetValueInCtrl( scp.ID, scp.SValue );
                }
            }
            else
            {
                // Unitless doubles are formatted without a unit suffix. For example, 0.5 shows as
                // "0.50000".
                if ( scp.PropertyType == SpcPropertyType.SCDouble && ( scp.DNativeData == null ) )
                {
                    propertyList1.SetValueInCtrl( scp.ID, "Not Calculated" );
                }
                else if ( scp.PropertyType == SpcPropertyType.SCDouble)
                {
                    // An infinite value is shown through its SValue text instead of being
                    // formatted as a number.
                    if (Double.IsInfinity(scp.DValue.Value))
                    {
                        propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
                    }
                    else
                    {
                        propertyList1.SetValueInCtrl(scp.ID, String.Format("{0:F5}", scp.DValue.Value));
                    }
                }
                else
                {
                    propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
                }
            }
        }

        /// <summary>
        /// Clears the grid and lists every material property in dictionary order under the
        /// "Material" category key. Rows use the property ID as caption and description, in a
        /// regular rather than bold font.
        /// </summary>
        public void InitProperty(SpcMaterial spm)
        {
            propertyList1.ClearList();
            // The category row is added only while no section rows have been built, that is, while
            // sectionPropInit is false.
            if ( !sectionPropInit )
                propertyList1.AddCategoryRow( "Material", "MaterialProperties", true );
            IEnumerable<SpcProperty> scps =
                from p in spm.Properties.Values
                select p;
            foreach (SpcProperty scp in scps)
            {
                propertyList1.AddTextBoxRowUNC("Material", scp.ID, scp.ID, scp.ID, FontStyle.Regular, true, "", "");
                propertyList1.Rows[scp.ID].Tag = scp.ID;
                // Unit handling matches SetValueInProperty: missing double data shows "Not
                // Calculated", doubles get five decimals plus the unit, and unitless or non-double
                // properties show SValue.
                if (scp.OutputUnit.Trim() != "NoUnit")
                {
                    if (scp.PropertyType == SpcPropertyType.SCDouble && (scp.DNativeData == null))
                    {
                        propertyList1.SetValueInCtrl(scp.ID, "Not Calculated");
                    }
                    else if (scp.PropertyType == SpcPropertyType.SCDouble)
                    {
                        propertyList1.SetValueInCtrl(scp.ID, String.Format("{0:F5}", scp.DValue.Value) + " " + scp.OutputUnit);
                    }
                    else
                    {
                        propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
                    }
                }
                else
                {
                    propertyList1.SetValueInCtrl(scp.ID, scp.SValue);
                }
            }
        }
        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The grid in the splitter's upper panel, holding all category and value rows.
        /// </summary>
        private PropertyList propertyList1;
        private SplitContainer splitContainer1;
        /// <summary>
        /// Sits in the lower panel and shows the focused row's description, point name or tag text,
        /// with word wrap on.
        /// </summary>
        private LabelControl labelControl1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is disposed here. The child controls are
            // disposed by base.Dispose as members of Controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.propertyList1 = new Bentley.Structural.PropertyCatalog.UI.PropertyList();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyList1)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.propertyList1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.labelControl1);
            this.splitContainer1.Size = new System.Drawing.Size(239, 639);
            this.splitContainer1.SplitterDistance = 604;
            this.splitContainer1.TabIndex = 1;
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Options.UseTextOptions = true;
            this.labelControl1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.labelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelControl1.Location = new System.Drawing.Point(0, 0);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.labelControl1.Size = new System.Drawing.Size(239, 0);
            this.labelControl1.TabIndex = 1;
            // 
            // propertyList1
            // 
            this.propertyList1.Dock = System.Windows.Forms.DockStyle.Fill;

            this.propertyList1.IsPropertyWindowParent = true;

            this.propertyList1.LayoutStyle = DevExpress.XtraVerticalGrid.LayoutViewStyle.SingleRecordView;
            this.propertyList1.Location = new System.Drawing.Point(0, 0);

            this.propertyList1.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.propertyList1.Name = "propertyList1";
            this.propertyList1.Size = new System.Drawing.Size(239, 604);
            this.propertyList1.TabIndex = 0;
            // 
            // SpcSectionPropertyControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "SpcSectionPropertyControl";
            this.Size = new System.Drawing.Size(239, 639);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyList1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
