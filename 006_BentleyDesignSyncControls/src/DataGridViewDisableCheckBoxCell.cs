using System.Drawing;
using System.Windows.Forms;

namespace Bentley.DesignSync.Controls
{
    /// <summary>
    /// This class defines the cells for a DataGridViewDisableCheckBoxCell which is used to determine
    /// if a checkbox in a cell is to be shown as enabled or not.
    /// </summary>
    public sealed class DataGridViewDisableCheckBoxColumn : DataGridViewCheckBoxColumn
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public DataGridViewDisableCheckBoxColumn()
        {
            // Cells created from this column are clones of this template, so they start enabled.
            this.CellTemplate = new DataGridViewDisableCheckBoxCell();
        }
    }

    /// <summary>
    /// This class defines the behavior of a cell that can be declared as enabled/disabled and will draw itself depending on that.
    /// </summary>
    public class DataGridViewDisableCheckBoxCell : DataGridViewCheckBoxCell
    {
        /// <summary>
        /// The backing store for the Enabled Property
        /// </summary>
        private bool enabledValue;

        /// <summary>
        /// Sets or Gets the Value of the enabled boolean property. This is used to determine it the cell is enabled or not.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return enabledValue;
            }
            set
            {
                enabledValue = value;
            }
        }

        /// <summary>
        /// Clones the cell. Overrides the Clone method on the base class to make sure that the
        /// isEnabled property value gets sets when the cell is cloned. So a copy of the cell is made including this 
        /// enabled property.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The base clone does not copy the Enabled field, so it is copied here or cloned cells
            // would revert to enabled.
            DataGridViewDisableCheckBoxCell cell = (DataGridViewDisableCheckBoxCell)base.Clone();
            cell.Enabled = this.Enabled;
            return cell;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public DataGridViewDisableCheckBoxCell()
            : base()
        {
            // Cells start enabled so they behave as ordinary checkbox cells until disabled.
            enabledValue = true;
        }

        /// <summary>
        /// Overrides the paint method so that the checkbox is different color if the cell is not enabled.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="clipBounds"></param>
        /// <param name="cellBounds"></param>
        /// <param name="rowIndex"></param>
        /// <param name="elementState"></param>
        /// <param name="value"></param>
        /// <param name="formattedValue"></param>
        /// <param name="errorText"></param>
        /// <param name="cellStyle"></param>
        /// <param name="advancedBorderStyle"></param>
        /// <param name="paintParts"></param>
        protected override void Paint(Graphics graphics, System.Drawing.Rectangle clipBounds, System.Drawing.Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // draw the whole cell.
            if (!enabledValue)
            {
                // Draw the cell background, if specified.
                if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
                {
                    SolidBrush cellBackground =
                        new SolidBrush(this.Selected ? cellStyle.SelectionBackColor : cellStyle.BackColor);
                    graphics.FillRectangle(cellBackground, cellBounds);
                    cellBackground.Dispose();
                }

                // Draw the cell borders, if specified.
                if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
                {
                    PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
                }

                // Calculate the area to draw the check box graphic 
                // Cache the check from the value passed in
                CheckState cs = CheckState.Unchecked;

                // Indeterminate or unrecognised values are drawn as unchecked, since only Checked
                // maps to the checked glyph.
                if (null != formattedValue)
                {
                    if (formattedValue is CheckState)
                        cs = (CheckState)formattedValue;
                    else
                        if (formattedValue is bool)
                            if ((bool)formattedValue)
                                cs = CheckState.Checked;
                }

                // Save the disabled check box state to a local variable
                System.Windows.Forms.VisualStyles.CheckBoxState boxState =
                    cs == CheckState.Checked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedDisabled :
                    System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedDisabled;

                // Calculate the size of the disabled check box in pixels
                Size checkBoxSize = CheckBoxRenderer.GetGlyphSize(
                                        graphics,
                                        boxState
                                        );

                // Create a point object to get the position where the disabled check box should be drawn
                Point checkBoxPoint = new Point(cellBounds.X, cellBounds.Y);

                // Calculate where to draw the disabled check box so it is centered in the cell both horizontally and vertically
                checkBoxPoint.X +=
                    (cellBounds.Width - checkBoxSize.Width) / 2;
                // Integer division centres the glyph; for a 13 pixel glyph in a 40 by 22 cell the
                // offset is 13 across and 4 down.
                checkBoxPoint.Y +=
                    (cellBounds.Height - checkBoxSize.Height) / 2;

                // Draw the check if the check box will fit in the cell
                if (checkBoxSize.Width + 4 < cellBounds.Width)
                {
                    CheckBoxRenderer.DrawCheckBox(
                        graphics,
                        checkBoxPoint,
                        boxState
                        );
                }
            }
            else
            {
                // let the base class paint the enabled cell
                base.Paint(
                    graphics,
                    clipBounds,
                    cellBounds,
                    rowIndex,
                    elementState,
                    value,
                    formattedValue,
                    errorText,
                    cellStyle,
                    advancedBorderStyle,
                    paintParts);
            }
        }
    }
}
