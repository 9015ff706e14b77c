/*
 * Provides the DataGridView cell for an EC property value column. When editing starts, the cell
 * binds the grid's shared PropertyValueEditingControl to the row's property value, taken from the
 * column's observer, and subscribes to its AfterChange event. DetachEditingControl removes that
 * subscription. Each AfterChange becomes an observer notification for the matching property on the
 * row's heavyweight instance. Paint reuses the column's single PropertyEditControl and rebinds it
 * to every row it draws, so that control always holds the state of the last row painted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Bentley.EC.AbstractUI;
using Bentley.ECObjects.Instance;
using Bentley.EC.Presentation;
using Bentley.EC.Presentation.Content;
using Bentley.ECObjects.Schema;
using Bentley.EC.Presentation.View;

namespace Bentley.EC.Controls
{
    public class PropertyValueCell : DataGridViewTextBoxCell
    {
        public PropertyValueCell()
        {
            
        }
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            PropertyValueEditingControl editingControl = DataGridView.EditingControl as PropertyValueEditingControl;
            PropertyValueColumn propertyValueColumn = this.OwningColumn as PropertyValueColumn;

            // add the event handler so that DGV knows when the value of the editing control changed
            editingControl.AfterChange += new EventHandler<ValueChangeEventArgs>(this.PropertyValueChanged);

            // The lightweight instance supplies the property value by column name. When the row
            // has no instance or no such property, the editor is not bound to this row, but it
            // still gets its alignment.
            IECInstance lightweightInstance = propertyValueColumn.Observer.GetLightweightInstanceFromRowIndex(rowIndex);
            if (lightweightInstance != null)
            {
                IECPropertyValue property = lightweightInstance[propertyValueColumn.Name];
                if (property != null)
                {
                    try
                    {
                        // This overload records the pageable container, its session, the column's
                        // FieldDisplayInfo and the row's heavyweight instance. The dropdown pane
                        // and PropertyValueChanged both rely on these later.
                        editingControl.InitializeControl(property, propertyValueColumn.Observer.PageableContainer, propertyValueColumn.FieldDisplayInfo,
                                           propertyValueColumn.Observer.GetHeavyweightInstanceFromRowIndex(rowIndex));
                        // The dropdown is read-only when the whole observer is read-only or when
                        // the field is read-only at this row. BuildContentGroup copies this flag
                        // onto the field info.
                        editingControl.DropDownReadOnly = propertyValueColumn.Observer.IsReadOnly || propertyValueColumn.FieldDefinition.GetReadOnlyAt(rowIndex);
                    }
                    catch (System.ArgumentNullException)
                    {
                        // If binding throws ArgumentNullException, the editor value is reset to
                        // null through the Value setter, so the exception does not reach the grid.
                        editingControl.Clear();
                    }
                }                
            }

            // Only the three vertically centred alignments are mapped. Top or bottom alignments
            // leave TextAlign as it was.
            switch (dataGridViewCellStyle.Alignment)
            {
                case DataGridViewContentAlignment.MiddleLeft:
                    editingControl.TextAlign = HorizontalAlignment.Left;
                    break;
                case DataGridViewContentAlignment.MiddleCenter:
                    editingControl.TextAlign = HorizontalAlignment.Center;
                    break;
                case DataGridViewContentAlignment.MiddleRight:
                    editingControl.TextAlign = HorizontalAlignment.Right;
                    break;
            }
        }

        // The change handler is detached before the editing control is attached to a new cell.
        public override void DetachEditingControl()
        {
            base.DetachEditingControl();

            PropertyValueEditingControl editingControl = DataGridView.EditingControl as PropertyValueEditingControl;

            // remove the event handler since editing complete
            editingControl.AfterChange -= new EventHandler<ValueChangeEventArgs>(this.PropertyValueChanged);            
        }

        // Paint the value with the property's type editor when that is supported.
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // Swatch painting needs every lookup below to succeed. A null anywhere along the way,
            // or a cache lookup that throws, falls through to plain base text painting.
            PropertyValueColumn col = (this.OwningColumn as PropertyValueColumn);
            if (col.IsPaintValueSupported)
            {
                ECPropertyValueEditorControl control = col.PropertyEditControl;
                if (control != null)
                {
                    CacheItem item = null;
                    try
                    {
                        // An exception here goes to the handling policy and item stays null, so
                        // the cell still paints as text.
                        item = col.Observer.GetItemFromCache(rowIndex);
                    }
                    catch (Exception ex)
                    {
                        Bentley.Exceptions.HandlingPolicy.Apply(ex);
                    }
                    if (item != null)
                    {
                        IECInstance inst = col.Observer.PageableContainer.GetElementAsECInstance(item.Index);
                        if (inst != null)
                        {
                            IECPropertyValue v = inst.GetPropertyValue(col.Name);
                            if (v != null)
                            {
                                System.ComponentModel.PropertyDescriptor pd = PropertyValueUtility.GetPropertyDescriptor(v);
                                if (pd != null)
                                {
                                    // Passing pd skips the descriptor lookup in the overloads.
                                    // Because the shared control is rebound here, its Value below
                                    // is the value for rowIndex.
                                    control.InitializeControl(v, col.Observer.PageableContainer, col.FieldDisplayInfo,
                                                       col.Observer.GetHeavyweightInstanceFromRowIndex(rowIndex), pd);

                                    PaintValue(
                                        control.Editor, 
                                        control,
                                        graphics, clipBounds, cellBounds, 
                                        control.Value, formattedValue, cellStyle, advancedBorderStyle, paintParts);
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState,
                value, formattedValue, errorText, cellStyle,
                advancedBorderStyle, paintParts);

        }
        
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, System.ComponentModel.TypeConverter formattedValueTypeConverter, System.ComponentModel.TypeConverter valueTypeConverter)
        {
            return null;
        }

        // Returns the type of the editing control that uses this cell.
        public override Type EditType
        {
            get
            {
                return typeof(PropertyValueEditingControl);
            }
        }

        public override Type ValueType
        {
            get
            {
                return typeof(string);
            }
        }
        #region Private Methods

        private void PaintValue(
            System.Drawing.Design.UITypeEditor editor, 
            System.ComponentModel.ITypeDescriptorContext context,
            Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, 
            object value, object formattedValue, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            const int buttonSize = 20;//arbitrary value (was taken from VS)
            const int leftBorder = 1;
            const int topBorder = 1;
            const int padding = 4;//arbitrary value too (close to VS value)
            const int bottomBorder = 1;

            string text = formattedValue as String;//cast to string to suppress ArgumentNullException
            
            // The swatch box sits one pixel in from the left and top edges and is 20 pixels wide.
            // For a 100 by 22 cell at the origin it is (1, 1, 20, 19).
            Rectangle editorRectangle = new Rectangle(
                cellBounds.X + leftBorder, cellBounds.Y + topBorder, buttonSize,
                cellBounds.Height - bottomBorder - (topBorder * 2));

            // The text takes the rest of the cell after a 4 pixel gap. For the same cell it starts
            // at x 25, with width 100 - (20 + 1 + 4) = 75 and the full height of 22.
            Rectangle textRectangle = new Rectangle(editorRectangle.Right + padding, cellBounds.Y,
                cellBounds.Width - (editorRectangle.Width + leftBorder + padding), cellBounds.Height);

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;
            // Text wraps only when WrapMode is explicitly True. Otherwise it stays on one line and
            // is trimmed with an ellipsis.
            if (cellStyle.WrapMode != DataGridViewTriState.True)
                format.FormatFlags = StringFormatFlags.NoWrap;

            // The background is filled only when the grid requests that part. Selected cells use
            // the selection back colour.
            if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
            {
                SolidBrush backBrush;
                if (this.Selected)
                    backBrush = new SolidBrush(cellStyle.SelectionBackColor);
                else
                    backBrush = new SolidBrush(cellStyle.BackColor);
                
                graphics.FillRectangle(backBrush, cellBounds);
                backBrush.Dispose();
            }
            if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
            {
                PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
            }

            // One is subtracted from width and height because DrawRectangle covers one pixel more
            // than the given size. This keeps the frame inside editorRectangle.
            graphics.DrawRectangle(SystemPens.WindowText, editorRectangle.X, editorRectangle.Y, editorRectangle.Width - 1, editorRectangle.Height - 1);
            if (value != null)
            {
                // Shrinking by one pixel on every side keeps the editor's painting inside the
                // frame, giving (2, 2, 18, 17) in the example above.
                editorRectangle.Inflate(-1, -1);
                editor.PaintValue(
                    new System.Drawing.Design.PaintValueEventArgs(context, value, graphics, editorRectangle));
            }
            
            if (text != null)
            {
                Color color = this.Selected?cellStyle.SelectionForeColor:cellStyle.ForeColor;
                graphics.DrawString(text, cellStyle.Font,
                        new SolidBrush(color), textRectangle, format);
            }
        }

        /// <summary>
        /// Finds an access string that the heavyweight instance's class understands, then tells the
        /// column's observer that this property changed. With no heavyweight instance or no
        /// matching accessor, nothing is reported.
        /// </summary>
        private void PropertyValueChanged(object sender, ValueChangeEventArgs e)
        {
            // sync the proper element in the DGV.
            PropertyValueEditingControl editingControl = DataGridView.EditingControl as PropertyValueEditingControl;
            if (editingControl.HeavyweightInstance != null)
            {
                string accessor = string.Empty;
                PropertyValueColumn column = this.OwningColumn as PropertyValueColumn;
                
                IECClass childClass = editingControl.HeavyweightInstance.ClassDefinition;
                // The edited property's own access string is used first, if the heavyweight class
                // defines it.
                if (childClass[editingControl.PropertyValue.AccessString] != null)
                {
                    accessor = editingControl.PropertyValue.AccessString;
                }
                else if (editingControl.FieldDisplayInfo.FieldDisplayInfoTable.ContainsKey(childClass.Name))
                {
                    // Otherwise the field info table, keyed by class name, may supply a child
                    // display info whose PropertyAccessor the class defines.
                    FieldDisplayInfo childDisplayInfo = editingControl.FieldDisplayInfo.FieldDisplayInfoTable[childClass.Name] as FieldDisplayInfo;
                    if (childDisplayInfo != null && childClass[childDisplayInfo.PropertyAccessor] != null)
                        accessor = childDisplayInfo.PropertyAccessor;
                }

                if (!string.IsNullOrEmpty(accessor))
                    column.Observer.OnPropertyValueChanged(editingControl.HeavyweightInstance[accessor]);
            }
        }

        #endregion
    }
}
