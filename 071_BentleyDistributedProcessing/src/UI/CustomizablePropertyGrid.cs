/*
 * Two-column table of name/value rows. Each AddProperty appends a label and a borderless,
 * read-only, word-wrapping text box. It also records the text box by key, so EditProperty can
 * later replace its text. The array overload adds a header row plus one indented, indexed row per
 * element. On resize, each row's height is set to what its value box needs at its current width.
 * That step relies on Controls holding label/value pairs in insertion order, so row i's value sits
 * at index 2i+1.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Bentley.UI.Controls.WinForms.GroupPanel;

namespace Bentley.DistributedProcessing.UI
    {
    public class CustomizablePropertyGrid : TableLayoutPanel
        {
        /// <summary>
        /// Maps each key to its value text box. A repeated key overwrites the entry, so
        /// EditProperty updates only the most recently added row for that key.
        /// </summary>
        private Hashtable m_table;
        private Font m_propertyLabelsFont = new Font ("Arial", 9.25f, FontStyle.Regular);
        private Font m_propertyValuesFont = new Font ("Arial", 9.25f, FontStyle.Regular);

        public CustomizablePropertyGrid ()
            {
            m_table = new Hashtable ();

            Initialize ();
            }

        private void Initialize ()
            {            
            CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            ColumnCount = 2;
            GrowStyle = TableLayoutPanelGrowStyle.AddRows;

            // First column sizes to the widest label; the value boxes fill the rest.
            ColumnStyles.Add (new ColumnStyle (SizeType.AutoSize));
            ColumnStyles.Add (new ColumnStyle ());

            Resize += new EventHandler (CustomizablePropertyGrid_Resize);
            }

        public void AddProperty (string key, string value, GroupContentPanel destinationControl)
            {            
            Label keyLabel = new Label ();
            keyLabel.AutoSize = true;            
            keyLabel.Text = key;
            keyLabel.Font = m_propertyLabelsFont;
            Controls.Add (keyLabel);

            TextBox valueTextBox = new TextBox ();
            valueTextBox.BorderStyle = BorderStyle.None;
            valueTextBox.ReadOnly = true;
            valueTextBox.Font = m_propertyValuesFont;
            valueTextBox.Dock = DockStyle.Fill;
            // Matches the panel's fill color so the value reads as plain text rather than an input
            // box.
            valueTextBox.BackColor = destinationControl.Renderer.GetContentPanelFillColor (destinationControl.ParentGroupPanel);
            valueTextBox.Text = value;
            valueTextBox.Margin = new Padding (0);
            valueTextBox.HideSelection = true;
            // Multiline with word wrap lets long values span several lines; the resize handler
            // grows the row to fit them.
            valueTextBox.Multiline = true;
            valueTextBox.ScrollBars = ScrollBars.None;
            valueTextBox.TextAlign = HorizontalAlignment.Left;
            valueTextBox.WordWrap = true;
            valueTextBox.Cursor = Cursors.Arrow;
            Controls.Add (valueTextBox);
            
            m_table [key] = valueTextBox;
            
            // One RowStyle per pair keeps RowStyles index i aligned with row i for the resize
            // handler.
            RowStyles.Add (new RowStyle ());
            }

        public void AddProperty (string key, string [] values, GroupContentPanel destinationControl)
            {
            // Example: key "Files" with {"a","b"} adds "Files" with an empty value, then "
            // Files[0]" = a and "  Files[1]" = b. A single element gives one unindexed row. An
            // empty array takes the else branch and adds only the header row.
            if (values.Length == 1)
                AddProperty (key, values[0], destinationControl);
            else
                {
                AddProperty (key, string.Empty, destinationControl);

                for (int i = 0; i < values.Length; i++)
                    {
                    AddProperty (string.Format ("  {0}[{1}]", key, i.ToString ()), values[i], 
                                destinationControl);
                    }
                }
            }

        public void EditProperty (string key, string value)
            {
            // Unknown keys are ignored.
            if (m_table.Contains (key))
                {
                TextBox valueTextBox = (TextBox) m_table [key];
                valueTextBox.Text = value;
                }
            }

        private void CustomizablePropertyGrid_Resize (object sender, EventArgs e)
            {
            TableLayoutPanel tlp = (TableLayoutPanel) sender;
            // Two controls per row, so the integer division gives the row count.
            int numTableRows = tlp.Controls.Count / 2;

            for (int i = 0; i < numTableRows; i++)
                {
                Control child = tlp.Controls[i * 2 + 1];
                // Measuring with the box's current width and a height of 0 returns the height its
                // wrapped text needs; for example, text that wraps to three lines gets three
                // lines' height.
                int heightNeeded = child.GetPreferredSize (new Size(child.Width, 0)).Height;
                // Absolute sizing pins each row to the measured height.
                tlp.RowStyles [i].SizeType = SizeType.Absolute;
                tlp.RowStyles [i].Height = heightNeeded;
                }
            }
        }
    }
