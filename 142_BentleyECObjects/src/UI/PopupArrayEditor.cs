using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// Type editor that opens an array property in a modal popup table. Only array properties
    /// described by ECMultiInstancePropertyAdapter.ArrayPropertyDescriptor with an ArrayTypeAdapter
    /// get the popup; for anything else the value comes back unchanged.
    /// </summary>
    public class PopupArrayEditor : UITypeEditor
        {
        private const int MaxRows = 40;   // Arbitrary value to not make the popup too big
        private const int MinRows = 4;    // We want at least 4 rows
        private const int MaxWidth = 1100; // Arbitrary value that should represent a row of currency columns.
        private const int MinWidth = 100;  // We want at least 100 pixels wide.
        /// <summary>
        /// Height is ArrayOverhead plus numRows times (RowOverhead + PreferredRowHeight). With a
        /// row height of 16 and 5 rows this is 24 + 5 * 17 = 109 pixels.
        /// </summary>
        private const int ArrayOverhead = 24; // This is the total overhead required for the window and data grid when 
                                    // it is in its normal size - the overhead is everything except
                                    // for a single row. We determined this empirically.
        private const int RowOverhead = 1; // Extra height in pixels for a data grid row - determined empirically.

        public PopupArrayEditor()
            {
            }

        // Tells the PropertyGrid that we want a push button in the value cell, that opens up the popup. The PropertyGrid
        // is actually launching another window as well.
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
            // Modal makes the grid show a "..." button that calls EditValue, instead of a
            // drop-down.
            return UITypeEditorEditStyle.Modal;
            }

        // This helper function reads back properties from our type descriptor collection (which we use to create the columns in our data grid
        // created for our property editor.) We then build a ColumnStyle using those properties to determine the overall with of our data grid - which
        // is returned to the caller of this function as the out parameter width, which is the minimum width required for the grid, given the
        // columns to display. We return the width to allow
        // us to size the window - along with the height, which is calculated from the number of rows visible. We fill in the collumn style with
        // the same Collection of PropertyDescriptors that we used to create the columns, since the DataGridTextBoxColumn constructor uses the
        // information from the PropertyDescriptor.
        private void SetDataGridStyle(out int width, DataGrid dataGrid, DataTableAdapter adapter)
            {
            // These are the same descriptors the grid binds to, so each column built below matches
            // a bound member by name.
            PropertyDescriptorCollection propertyDescriptors = adapter.GetItemProperties(null);
            // The width starts with the row header so the sum below covers the whole grid, not
            // just the data columns.
            width = dataGrid.RowHeadersVisible ? dataGrid.RowHeaderWidth : 0;

            DataGridTableStyle style = new DataGridTableStyle();
            // The mapping name has to match the list name the adapter reports to the grid, or the
            // style is ignored and the default columns appear.
            style.MappingName = "ArrayAdapter";
            style.AlternatingBackColor = System.Drawing.Color.LightGray;
            style.GridLineColor = System.Drawing.Color.DarkGray;
            foreach (PropertyDescriptor descriptor in propertyDescriptors)
                {
                DataGridTextBoxColumn column = new DataGridTextBoxColumn(descriptor);
                column.Alignment = HorizontalAlignment.Center;
                column.MappingName = descriptor.Name;
                column.HeaderText = descriptor.Name;
                // The index column gets half the preferred width, and its width is also set on the
                // column. With a preferred width of 75 it adds 37 + 1 = 38 pixels, and every other
                // column adds 76.
                if (descriptor is DataTableAdapter.IndexPropertyDescriptor)
                    width += ((column.Width = (dataGrid.PreferredColumnWidth / 2)) + 1);
                else
                    width += (dataGrid.PreferredColumnWidth + 1);   // The extra pixel avoids horizontal scroll bars
                style.GridColumnStyles.Add(column);
                }
            // The style is added after all columns exist, so the grid lays out the full set at
            // once.
            dataGrid.TableStyles.Add(style);
            dataGrid.BorderStyle = BorderStyle.FixedSingle;
            dataGrid.CaptionVisible = false;
            }
    

        // Press the button in the Value fetched above. We create a data grid and assign it our array data type adapter, based on our array type adapter. We set the width and height of the DataGrid based on
        // the number of items in the column and the width of each column in the grid. We then show a window at the grid size and the dialog. Once that closes, we're done.
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
            ECMultiInstancePropertyAdapter.ArrayPropertyDescriptor arrayPropertyDescriptor = context.PropertyDescriptor as ECMultiInstancePropertyAdapter.ArrayPropertyDescriptor;
            if (null != arrayPropertyDescriptor)
                {
                ECMultiInstancePropertyAdapter.ArrayTypeAdapter arrayTypeAdapter = arrayPropertyDescriptor.m_typeAdapter as ECMultiInstancePropertyAdapter.ArrayTypeAdapter;
                if (null != arrayTypeAdapter)
                    {
                    Form form = new Form();
                    DataGrid dataGrid = new DataGrid();
                    DataTableAdapter adapter = new DataTableAdapter(arrayTypeAdapter);
                    int width;
                    // The row count is clamped to [MinRows, MaxRows] and then gets one more row
                    // when new items are allowed. An empty list that allows new items gives 1,
                    // which clamps to 4 and becomes 5; 100 items give 40 + 1 = 41.
                    int numRows = adapter.Count + 1;   // We add one here since if the list is empty or small, then the column will be narrow - caution.
                    if (numRows > MaxRows)
                        numRows = MaxRows;
                    else if (numRows < MinRows)
                        numRows = MinRows;
                    if (adapter.AllowNew)
                        numRows += 1;
                    // This uses the grid's default PreferredRowHeight, read before any binding or
                    // style is applied.
                    int height = ArrayOverhead + (numRows * (RowOverhead + dataGrid.PreferredRowHeight));

                    // The binding must come before SetDataGridStyle, which reads the adapter's
                    // item properties to build the columns.
                    dataGrid.SetDataBinding(adapter, null/*the data source name/path*/);
                    SetDataGridStyle(out width, dataGrid, adapter);
                    // The measured width is clamped to [MinWidth, MaxWidth]; past MaxWidth the
                    // grid shows a horizontal scroll bar.
                    if (width > MaxWidth)
                        width = MaxWidth;
                    else if (width < MinWidth)
                        width = MinWidth;

                    dataGrid.Dock = DockStyle.Fill;
                    dataGrid.Width = width;
                    dataGrid.Height = height;
                    // The form is sized from the grid's explicit size before docking takes effect,
                    // so the client area fits the computed grid exactly; after that Fill keeps the
                    // grid matched to the form when it is resized.
                    form.ClientSize = dataGrid.Size;
                    form.Controls.Add(dataGrid);
                    // The handler runs while the dialog closes and the grid still exists, so
                    // pending cell edits can still be committed.
                    form.Closing += delegate(object o, CancelEventArgs e)
                        {
                        // Selecting and unselecting the first row keeps empty string values from showing as invalid cells after closing
                        if (dataGrid.VisibleRowCount > 0)
                            {
                            dataGrid.Select(0);
                            dataGrid.UnSelect(0);
                            }
                        };

                    // Without the editor service no dialog is shown, but the expand workaround
                    // below still runs and the value is returned as is.
                    IWindowsFormsEditorService svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                    if (null != svc)
                        svc.ShowDialog(form);

                    // Now we're done with the edit session, but we need one more thing - we need to make sure the grid item that we were editing
                    // has the correct Expanded state - this is possible because launching an editor from a control collapses list items - as part
                    // of the initiation of the modal dialog. Since the item that was expanded was expanded in this manner it doesn't understand
                    // that value as being changed by the user, and there is no way to tell it to expand the item. This simulates that behavior.

                    PropertyGridModalEditExpandedBugWorkaround.Apply(this, context);
                    }
                }

            // The same object is returned because edits go straight through the adapter to the
            // underlying values; the grid sees no new value.
            return value;
            }

        private delegate void ExpandGridItemDelegate(GridItem gi);

        private void ExpandGridItem(GridItem gi)
            {
            gi.Expanded = true;
            }
        }
    }
