/*
 * A checkbox column for DataGridView whose cells paint themselves. The column installs the custom
 * cell as its template. Each cell fills its background, draws its border and a centered checkbox,
 * and uses the disabled look when the cell is read-only. Checked reads and writes the grid value
 * at the cell's own position, with null read as unchecked.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Custom grid column whose cells can be shown disabled within a grid
    /// </summary>
    public class DataGridViewDisableCheckBoxColumn : DataGridViewCheckBoxColumn
        {
        public DataGridViewDisableCheckBoxColumn() 
            {
            // New cells in this column are made from this template, so each one gets the custom
            // painting.
            this.CellTemplate = new DataGridViewDisableCheckBoxCell();
            }
        }  
    
    /// <summary>
    /// Custom cell for grid columns that provide the ability to disable the cell within a grid.
    /// </summary>
    public class DataGridViewDisableCheckBoxCell : DataGridViewCheckBoxCell
        {
        public bool Checked
            {
            get
                {
                object cellValue = this.DataGridView[this.ColumnIndex, this.RowIndex].Value;
                return cellValue != null && (bool)cellValue;
                }
            set
                {
                this.DataGridView[this.ColumnIndex, this.RowIndex].Value = value;
                }
            }

        /// <summary>
        /// The value and paintParts arguments are not used; the value is read again from the grid
        /// at rowIndex. The box is placed at the cell's center minus 7 on each axis, so a cell at
        /// X=10 with width 40 gives a box X of 10+20-7=23.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
            {
            // first paint the background
            SolidBrush cellBackground = new SolidBrush (cellStyle.BackColor);
            graphics.FillRectangle (cellBackground, cellBounds);
            // The brush is created on each paint and released right after the fill.
            cellBackground.Dispose ();

            PaintBorder (graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

            // next compute the location to paint the checkbox in the center of the cell
            Point checkBoxCoordinates = new Point (cellBounds.X + cellBounds.Width / 2 - 7, cellBounds.Y + cellBounds.Height / 2 - 7);

            bool bValue = false;
            if (this.DataGridView [this.ColumnIndex, rowIndex].Value != null)
                {
                bValue = (bool)this.DataGridView [this.ColumnIndex, rowIndex].Value;
                }

            // Read-only cells pick the disabled checked or unchecked state; other cells pick the
            // normal state.
            if (this.ReadOnly)
                {
                CheckBoxRenderer.DrawCheckBox (graphics,
                           checkBoxCoordinates,
                           bValue ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedDisabled : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedDisabled);
                }
            else
                {
                CheckBoxRenderer.DrawCheckBox (graphics,
                           checkBoxCoordinates,
                           bValue ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
                }

            }
        }
    }
