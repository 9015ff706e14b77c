/*
 * Lets the EC property value editor act as a DataGridView editing control. The grid drives this
 * class through IDataGridViewEditingControl: it sets the row index, the grid reference and the
 * changed flag, and reads the editor's Value as the formatted value. Key routing decides which
 * keys stay in the editor and how Escape ends the edit.
 */
namespace Bentley.EC.Controls
{
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Media.TextFormatting;
    using Bentley.EC.AbstractUI;
    using Bentley.ECObjects.Instance;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.UI;
    using Bentley.EC.Presentation;
    using Bentley.EC.Presentation.View;
    using Bentley.ECObjects;
    using Bentley.UI.Controls.WinForms.GroupPanel;
    using Bentley.UI.Controls.WinForms;
    using Bentley.ECSystem.Session;
    using Bentley.EC.Presentation.Content;

    internal class PropertyValueEditingControl : 
        ECPropertyValueEditorControl, IDataGridViewEditingControl
    {
        DataGridView dataGridView;
        bool valueChanged;
        int rowIndex;

        /// <summary>
        /// Autosize and border are turned off so the control fills the cell without drawing a frame
        /// of its own.
        /// </summary>
        public PropertyValueEditingControl()
        {
            this.AutoSize = false;
            this.BorderStyle = BorderStyle.None;
        }

        #region IDataGridViewEditingControl Members

        /// <summary>
        /// The getter returns the typed Value, not a string. The setter accepts only strings and
        /// assigns them to Text; any other value is ignored.
        /// </summary>
        public object EditingControlFormattedValue
        {
            get
            {
                return Value;
            }
            set
            {
                if (value is string)
                    Text = (string)value;
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            this.Font = dataGridViewCellStyle.Font;
        }

        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            // Let the editor handle the keys listed.
            switch (key & Keys.KeyCode)
            {
                // Navigation keys always stay in the editor, so arrows and paging move within it
                // rather than between cells.
                case Keys.Left:
                case Keys.Up:
                case Keys.Down:
                case Keys.Right:
                case Keys.Home:
                case Keys.End:
                case Keys.PageDown:
                case Keys.PageUp:
                    return true;

                // Escape ends the edit right here, committing with EndEdit or discarding with
                // CancelEdit depending on PaintValueSupported. The key itself is then kept only
                // when the grid does not want it.
                case Keys.Escape:
                // Only let the escape key pass through to the cell if its a simple textbox
                // and not inplace editable.
                    if (PaintValueSupported)
                    {
                        EditingControlDataGridView.EndEdit();
                    }
                    else
                    {
                        EditingControlDataGridView.CancelEdit();
                    }
                    return !dataGridViewWantsInputKey;


                // Any other key goes to the editor only if the grid has not claimed it.
                default:
                    return !dataGridViewWantsInputKey;
            }
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // Nothing to prepare here.
        }

        /// <summary>
        /// Returning false keeps the control where it is when its value changes.
        /// </summary>
        public bool RepositionEditingControlOnValueChange
        {
            get
            {
                return false;
            }
        }

        public int EditingControlRowIndex
        {
            get
            {
                return rowIndex;
            }
            set
            {
                rowIndex = value;
            }
        }

        public DataGridView EditingControlDataGridView
        {
            get
            {
                return dataGridView;
            }

            set
            {
                dataGridView = value;
            }
        }

        public bool EditingControlValueChanged
        {
            get
            {
                return valueChanged;
            }
            set
            {
                valueChanged = value;
            }
        }

        public Cursor EditingPanelCursor
        {
            get
            {
                return this.Cursor;
            }
        }
        #endregion
    }
}
