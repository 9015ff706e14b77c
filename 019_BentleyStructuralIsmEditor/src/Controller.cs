using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Reflection;

using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.Editor
{
    /// <summary>
    /// Controls the way in whith the ListView contents (ie the object types) and the DataGridView (ie the table of specific objects/properties) interact.
    /// 
    /// A class that manages the data table shown on the screen.  Mainly, this is about widget behavior.
    /// As such, separate instances of this class are created.
    /// Each maintains its own data table, which may be instantiated or not.
    /// This also gets involved in the Clicking behavior.
    /// </summary>
    public class Controller
    {
        /// <summary>
        /// Constructor, called on instantiation.
        /// </summary>
        /// <param name="mainWindow"></param>
        /// <param name="dataManagement"></param>
        /// <param name="contentsList">The ListView that contains the Contents</param>
        /// <param name="propertyTableView">The DataGridView that holds the Properties </param>
        public Controller(
            MainWindow mainWindow, 
            DataManagement dataManagement, 
            ListView contentsList, 
            DataGridView propertyTableView)
        {
            // set the members to the arguments
            m_dataManagement = dataManagement;
            m_mainWindow = mainWindow;
            m_contentsListView = contentsList;
            m_propertyTableView = propertyTableView;

            // keep track of the selection
            propertyTableView.SelectionChanged += 
                new EventHandler(PropertyTableSelectionChanged);
        }


        /*
         * Internal Management
         */
        #region Internal Management
        /// <summary>
        /// When we see a new selection, tell MainWindow
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PropertyTableSelectionChanged(object sender, EventArgs e)
        {
            // leave our status behind us... this gets the screen to update
            m_mainWindow.SetActiveController(this);
        }
        #endregion


        /*
         * External Management: various *Changed routines
         */
        #region External Management
        /// <summary>
        /// Gives the object associated with the selected cell.
        /// </summary>
        /// <returns></returns>
        public IIsmObject CurrentlySelectedObject()
        {
            DataGridViewSelectedCellCollection selectedCells =
                m_propertyTableView.SelectedCells;

            // NB: Since .SelectionMode=FullRowSelection, we should only need 1 cell to find our row.
            if (selectedCells.Count == 0)
            { return (null); }
            DataGridViewCell firstSelectedCell = selectedCells[0];

            DataGridViewRow selectedRow = firstSelectedCell.OwningRow;

            IIsmObject ismObject = this.DataGridViewRowToIsmObject(selectedRow);
            return ismObject;
        }


        public List<IIsmObject> CurrentlySelectedObjects()
        {
            List<IIsmObject> collected = new List<IIsmObject>();

            DataGridViewSelectedCellCollection selectedCells =
                m_propertyTableView.SelectedCells;

            // SelectedCells addresses cells.  Especially when selecting
            // full rows, each row can include many cells.  Consequentially,
            // Addressing rows by cell can result in counting our rows many
            // times over.  Here, we keep track of each row we've visited
            // in rows.
            //

            // From rows with dupllicates
            Dictionary<int, int> rows = new Dictionary<int, int>();
            // Under full-row selection, SelectedCells holds one entry per cell. Keying the
            // dictionary by row index collapses these, so each row's object is collected once.
            foreach (DataGridViewCell cell in selectedCells)
            {
                int i = cell.OwningRow.Index;
                rows[i] = i;
            }

            // Find unique rows
            foreach (int index in rows.Keys)
            {
                DataGridViewRow owningRow = m_propertyTableView.Rows[index];
                IIsmObject ismObject = DataGridViewRowToIsmObject(owningRow);
                collected.Add(ismObject);
            }

            return collected;
        }


        public IsmObjectType? CurrentIsmObjectType()
        {
            return m_currentPropertyTableType;
        }


        public void UpdateAll() // REFRESH
        {
            BuildContentsPane();
            UpdateContentsPane();
            UpdatePropertyTable();
        }
        #endregion


        /*
         * Contents Pane, External Management
         */
        #region Contents Pane, External Management
        /// <summary>
        /// The contents pane displays each type in the model and the count of
        /// the number of occurrences.  This works against the ListView named 'Contents'.
        /// </summary>
        private void BuildContentsPane()
        {
            /// Construct a Contents list
            try
            {
                if (m_dataManagement.HasModel == false)
                {
                    m_contentsListView.Items.Clear();
                    return;
                }

                // The type list is built once per model and only counts change later. When the
                // model goes away, the list is cleared above, so the next model rebuilds it.
                if (m_contentsListView.Items.Count != 0)
                { return; }

                System.Collections.Generic.IList<IsmObjectType> knownTypes = DataManagement.IsmApi.GetAllTypes();

                ListView view = m_contentsListView;
                view.Items.Clear();

                foreach (IsmObjectType type in knownTypes)
                {
                    String typeName = Utilities.TypeToTypeName(type);
                    ListViewItem item = new ListViewItem(typeName);
                    // Tag keeps the plain type name. The text is overwritten with a count label in
                    // UpdateContentsPane, but later lookups still use the Tag.
                    item.Tag = typeName;
                    view.Items.Add(item);
                }
             }
            catch (Exception)
            { }
        }


        /// <summary>
        /// Updates the contents list with new counts.
        /// </summary>
        private void UpdateContentsPane()
        {
            try
            {
                Dictionary<String, int> classCount = m_dataManagement.ClassesInModel();

                ListView.ListViewItemCollection items = m_contentsListView.Items;
                foreach (ListViewItem item in items)
                {
                    String typeName = (String)item.Tag;
                    int count = 0;
                    // A type with no objects in the model shows a count of 0 and is greyed, for
                    // example "Beam (0)".
                    if (classCount.ContainsKey(typeName))
                    { count = classCount[typeName]; }
                    String countLabel = typeName + " (" + count + ")";

                    item.Text = countLabel;

                    if (count > 0)
                        item.ForeColor = Color.Black;
                    else
                        item.ForeColor = Color.Gray;
                }
            }
            catch (Exception)
            { }
        }
        #endregion


        /*
         * Property Table, External Management.
         */
        #region Property Table, External Management.
        public void UpdatePropertyTable() // REFRESH
        {
            try
            {
                RebuildPropertyTable();
            }
            catch (Exception)
            { }
        }


        private void RebuildPropertyTable()
        {
            // Big whipe out
            // Nuke if from orbit

            // Formatting for columns
            m_propertyTableView.EditMode = DataGridViewEditMode.EditOnEnter;
            // Drop is enabled on the whole grid. The DragOver and DragDrop handlers then accept a
            // drop only on a writable cell that receives a string.
            m_propertyTableView.AllowDrop = true;
            m_propertyTableView.AllowUserToAddRows = false;
            m_propertyTableView.AllowUserToDeleteRows = false;
            m_propertyTableView.AllowUserToOrderColumns = true;

            // Destroy and rebuild the m_propertyTableData
            m_propertyTableData = new DataTable();
            m_propertyTableView.DataSource = m_propertyTableData;

            // Destroy and rebuild Columns
            m_propertyTableView.AutoGenerateColumns = false;
            m_propertyTableView.Columns.Clear();

            // Pick the selected type of object
            m_currentPropertyTableType = null;
            ListView.SelectedListViewItemCollection selectedTypes = m_contentsListView.SelectedItems;
            if (selectedTypes == null || selectedTypes.Count == 0)
            { return; }
            String selectedType = ((String)selectedTypes[0].Tag);
            m_currentPropertyTableType = Utilities.TypeNameToType(selectedType);

            // Fill the tables
            IList<IIsmPropertyInfo> propertyInfos =
                m_dataManagement.PropertiesOfType((IsmObjectType)m_currentPropertyTableType);

            RebuildPropertyTableColumns(propertyInfos);


            IList<IIsmObject> ismObjects =
                m_dataManagement.ObjectsOfType((IsmObjectType)m_currentPropertyTableType);

            RebuildPropertyTableRows(ismObjects, propertyInfos);


            ResizePropertyTableColumns();

            // watch our editing
            m_propertyTableData.ColumnChanged += new DataColumnChangeEventHandler(PropertyTable_ColumnChange);
        }


        private void ResizePropertyTableColumns()
        {
            // Resize what we have to make it pretty.
            m_propertyTableView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.ColumnHeader);

            // Make the last column reasonable.
            int lastIndex = (m_propertyTableView.ColumnCount - 1);
            m_propertyTableView.AutoResizeColumn(
                    lastIndex,
                    DataGridViewAutoSizeColumnMode.AllCells);
        }


        private void RebuildPropertyTableColumns(IList<IIsmPropertyInfo> propertyInfos)
        {
            // Create DataTable columns
            m_columnToPropertyInfoMap = new Dictionary<DataColumn, IIsmPropertyInfo>();
            foreach (IIsmPropertyInfo pinfo in propertyInfos)
            {
                DataColumn gridColumn = new DataColumn(pinfo.Name);
                gridColumn.DataType = typeof(string);
                // A column that can only be cleared is still ReadOnly here. Only writable
                // properties accept typed input in the DataTable.
                gridColumn.ReadOnly = !pinfo.IsWritable;

                // The caption has three lines: the name, the user units, and the access mode.
                String caption = pinfo.Name + "\n" 
                    + pinfo.UserUnits + "\n";

                if (pinfo.IsWritable)
                {
                    caption += "Read/Write/Clear";
                } else if (pinfo.IsClearable)
                {
                    caption += "Read/Clear";
                } else
                {
                    caption += "Read";
                }
                gridColumn.Caption = caption;


                m_propertyTableData.Columns.Add(gridColumn);
                m_columnToPropertyInfoMap[gridColumn] = pinfo;
            }

            int dataColumnsCount = m_propertyTableData.Columns.Count;
            for (int ci = 0; ci < dataColumnsCount; ci++)
            {
                 DataColumn dataColumn = m_propertyTableData.Columns[ci];
                DataGridViewColumn viewColumn = CreatePropertyTableViewColumn(dataColumn);
                m_propertyTableView.Columns.Add(viewColumn);

                viewColumn.HeaderText = dataColumn.Caption;
                viewColumn.MinimumWidth = 40;
                viewColumn.Resizable = DataGridViewTriState.True;
            }
        }


        private DataGridViewColumn CreatePropertyTableViewColumn(DataColumn columnData)
        {
            // This requires the column to be already registered in m_columnToPropertyInfoMap,
            // which RebuildPropertyTableColumns does before calling here.
            IIsmPropertyInfo info = m_columnToPropertyInfoMap[columnData];

            bool writable = info.IsWritable;
            bool clearable = info.IsClearable;
            bool mutable = writable || clearable;
            
            // Create a column of the right kind for the user interface.
            DataGridViewColumn viewColumn;
            // Enum columns become drop-downs only when the user can write or clear them. A
            // read-only enum property falls through to the text column branches below.
            if (info.IsNullableValueType && info.NullableValueType.IsEnum
                    && mutable != false)
            { // Create an Enum/DropDown-type column
                Type enumType = info.NullableValueType;
                DataGridViewComboBoxColumn comboViewColumn = new DataGridViewComboBoxColumn();

                // Build list of enums
                Array allEnums = Enum.GetValues(enumType);
                List<String> enumList = new List<string>();
                for (int i = 0; i < allEnums.Length; i++)
                {
                    // Values shared by several enum names appear once per name. Keeping only the
                    // last occurrence lists each value once, so the drop-down never shows the same
                    // value twice.
                    object enumValue = allEnums.GetValue(i);
                    int lastIndex = Array.LastIndexOf(allEnums, enumValue);
                    if (lastIndex == i)
                    {
                        enumList.Add(Enum.GetName(enumType, enumValue));
                    }
                }
                // Enum.GetValues returns values in ascending numeric order, so index 0 is the
                // lowest value. It is relabelled "<not set>", which assumes an enum member in that
                // slot stands for the unset state. An enum with no members would make this index
                // throw.
                enumList[0] = "<not set>";

                comboViewColumn.DataSource = enumList.ToArray();
                comboViewColumn.FlatStyle = FlatStyle.System;
                comboViewColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                viewColumn = comboViewColumn;
            } else
            if (info.IsNullableValueType && info.NullableValueType.Equals(typeof(bool)))
            { // Create an bool/DropDown-type column
                DataGridViewComboBoxColumn comboViewColumn = new DataGridViewComboBoxColumn();

                // The bool drop-down is built whether or not the property is writable. Its first
                // entry marks the unset state, the same as for enum columns.
                String[] boolList = new String[]{"<not set>", "True", "False"};
                comboViewColumn.DataSource = boolList;
                comboViewColumn.FlatStyle = FlatStyle.System;
                comboViewColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                viewColumn = comboViewColumn;
            } else
            if (info.IsReferenceProperty)
            { // Create an object-reference type column
                viewColumn = new DataGridViewTextBoxColumn();
                viewColumn.DefaultCellStyle.ForeColor = Color.Blue;
            }
            else
            { // Create an 'arbitrary text' column
                viewColumn = new DataGridViewTextBoxColumn();
                viewColumn.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            }

            // Common column formatting 
            viewColumn.DataPropertyName = columnData.ColumnName;
            viewColumn.SortMode = DataGridViewColumnSortMode.Automatic;

            return viewColumn;
        }


        private void RebuildPropertyTableRows(
                IList<IIsmObject> ismObjects,
                IList<IIsmPropertyInfo> propertyInfos)
        {
            // Clean property value->data table map
            m_rowToObjectMap = new Dictionary<DataRow, IIsmObject>();

            // Map from ism to data row
            foreach (IIsmObject ismObject in ismObjects)
            {
                DataRow row = m_propertyTableData.NewRow();
                foreach (IIsmPropertyInfo pinfo in propertyInfos)
                {
                    row[pinfo.Name] =
                        ismObject.GetUserValueString(pinfo.Name);
                }

                m_propertyTableData.Rows.Add(row);
                m_rowToObjectMap[row] = ismObject;
            }
        }


        private DataRow DataGridViewRowToDataRow(DataGridViewRow dataGridViewRow)
        {
            // This works only while the grid is bound to m_propertyTableData. Every bound row then
            // carries a DataRowView whose Row is a key in m_rowToObjectMap.
            DataRowView dataRowView = (DataRowView) dataGridViewRow.DataBoundItem;
            DataRow dataRow = dataRowView.Row;
            return dataRow;
        }


        private IIsmObject DataGridViewRowToIsmObject(DataGridViewRow dataGridViewRow)
        {
            DataRow dataRow = DataGridViewRowToDataRow(dataGridViewRow);
            // The indexer throws KeyNotFoundException for a DataRow that was not added by
            // RebuildPropertyTableRows.
            return m_rowToObjectMap[dataRow];
        }


        /// <summary>
        /// Refreshes the row of an object whose property was changed by the other controller.
        /// </summary>
        /// <param name="ismObject"></param>
        /// <param name="propertyName"></param>
        private void OtherControllersDataChanged(IIsmObject ismObject, String propertyName)
        {
            // Screen for the case when the DataGridView->DataTable/DataView
            // don't have a column assoc with what has changed.
            {
                // It's the same type
                IsmObjectType otherIsmType = ismObject.IsmType;
                // The other pane may show another type, or nothing at all. In either case this
                // pane has no row to refresh.
                if (otherIsmType != m_currentPropertyTableType)
                { return; } // No match

                // Must have the right table
                if (!m_propertyTableData.Columns.Contains(propertyName))
                { return; } // No match
            }

            // Find the row that has changed
            foreach (KeyValuePair<DataRow, IIsmObject> kvpair in m_rowToObjectMap)
            {
                if (kvpair.Value == ismObject)
                {
                    DataRow selectedRow = kvpair.Key;
                    selectedRow[propertyName]
                        = ismObject.GetUserValueString(propertyName);
                    return;
                }
            }

        }


        private void PropertyTable_ColumnChange(object sender, DataColumnChangeEventArgs args)
        {
            // Data Change arguments
            DataColumn column = args.Column;
            DataRow row = args.Row;
            object proposedValue = args.ProposedValue;
            if (proposedValue == null || proposedValue == DBNull.Value)
                proposedValue = "";


            // Commit changes
            try
            {
                IIsmPropertyInfo propertyInfo = m_columnToPropertyInfoMap[column];
                IIsmObject ismObject = m_rowToObjectMap[row];

                // Every DataTable column is created with DataType string, so the proposed value
                // casts to String. A null has already been mapped to "" above.
                String valueNew = (String) proposedValue;
                String valueOld = ismObject.GetUserValueString(propertyInfo.Name);

                // The object is written only when the text differs from its current value. This
                // also stops the row write below from setting the object again when ColumnChanged
                // fires a second time.
                if (!valueNew.Equals(valueOld))
                {
                    ismObject.SetUserValueString(propertyInfo.Name, valueNew);
                    // else our change was rejected but we still
                    // have to update the screen because otherwise it
                    // wouldn't match the datatbase.

                    {
                        // The object may store the value in another form than was typed, for
                        // example after its own formatting. The row is then rewritten with the
                        // stored string so the screen matches the model. Writing the row raises
                        // ColumnChanged again, but the values are then equal and nothing is set.
                        String valueAdoptedOrFeedback = ismObject.GetUserValueString(propertyInfo.Name);
                        if (!valueAdoptedOrFeedback.Equals(valueNew))
                        {
                            // we might have made an aesthetic change to the
                            // property value.   Let's update the row.
                            row[column.ColumnName] = valueAdoptedOrFeedback;
                        }
                    }

                    // Notify other subscribers (which should only be the other controller)
                    m_mainWindow.OtherController(this).
                        OtherControllersDataChanged(ismObject, propertyInfo.Name);
                }

                // let the property grid know that we've been propagated
                row.AcceptChanges();

            }
            catch (Exception except)
            {
                // If a lookup, the cast or the object's setter throws, the row edit is cancelled
                // so the grid keeps its previous value.
                row.CancelEdit();
                String description = "Could not modify " + column.ColumnName + " property (" + except.Message + ").";
                MessageBox.Show(description, "Property Setting Failed");
            } // end try-catch
        }
        #endregion


        /*
         * Drag Feature
         */
        #region Drag Feature
        public void SetToViewObject(IIsmObject ismObject)
        {
            // Select the type
            String itemText = Utilities.TypeToTypeName(ismObject.IsmType);
            ListViewItem newItem = m_contentsListView.FindItemWithText(itemText, true, 0, true);
            if (newItem == null)
            { return; }
            m_contentsListView.SelectedItems.Clear();
            // Selecting the type raises the ListView selection event. This code relies on that to
            // rebuild the table with this type's rows before the row search below.
            newItem.Selected = true;


            // Select the property
            m_propertyTableView.ClearSelection();
            foreach (DataGridViewRow row in m_propertyTableView.Rows)
            {
                IIsmObject otherObject = DataGridViewRowToIsmObject(row);
                if (otherObject == ismObject)
                {
                    row.Selected = true;
                    // Scrolling to the row brings the followed object into view.
                    m_propertyTableView.FirstDisplayedScrollingRowIndex = row.Index;
                    return;
                }
            }
        }


        private void UpdateDropFeedback(DataGridViewCell feedbackCell)
        {
            // Repeated DragOver events over the same cell leave the current style untouched.
            if (feedbackCell == m_dropHighlightedCell)
            { return; }

            // Clear old feedback
            if (m_dropHighlightedCell != null)
            {
                // Resetting to the column's default style also drops any cell-specific style that
                // was present before the highlight.
                DataGridViewCellStyle style = m_dropHighlightedCell.OwningColumn.DefaultCellStyle;
                m_dropHighlightedCell.Style = style;
                m_dropHighlightedCell = null;
            }

            // And just for grins...
            if (feedbackCell != null)
            {
                // The style is cloned so that the highlight colour does not change a shared style
                // object.
                DataGridViewCellStyle style = (DataGridViewCellStyle) feedbackCell.Style.Clone();
                style.BackColor = Color.LemonChiffon;
                feedbackCell.Style = style;
                m_dropHighlightedCell = feedbackCell;
            }
        }


        private void CancelDragTracking()
        {
            // clear the drag testing state
            m_dragTestRectangle = Rectangle.Empty;
            // Resetting the drag state relies on the empty rectangle. The move handler checks for
            // the empty rectangle, not for the zero indexes.
            m_dragRowIndex = 0;
            m_dragColumnIndex = 0;
        }
        #endregion


        /*
         * Mouse-interaction: Actual Events (as connected to private delegates by the MainWindow openning routine.)
         */

        #region Mouse Interactions


        #region Mouse Double-Click
        public void PropertyTable_CellDoubleClick(object sender,
            DataGridViewCellMouseEventArgs e)
        {
            CancelDragTracking();

            // not interested in things other than cells...
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            { return; }

            // Locate Rows and cell
            DataGridViewCell cell = m_propertyTableView.Rows[e.RowIndex].Cells[e.ColumnIndex];
            DataGridViewRow row = cell.OwningRow;
            DataGridViewColumn col = cell.OwningColumn;

            // Locate properties...
            String columnName = col.DataPropertyName;
            DataColumn dataColumn = m_propertyTableData.Columns[columnName];

            IIsmPropertyInfo propertyInfo = m_columnToPropertyInfoMap[dataColumn];
            IIsmObject ismObject = DataGridViewRowToIsmObject(row);


            // Task Specific Analysis...
            if (propertyInfo.IsReferenceProperty == false)
            { return; } // Only interested in reference properties

            // A reference is followed only when the property holds a value. The value is then cast
            // to an object in the other pane.
            if (ismObject.IsPropertyDefined(columnName) == false)
            { return; }


            // Invoke the action
            Object dataValue = ismObject.GetProperty(columnName);
            m_mainWindow.OtherController(this).
                SetToViewObject((IIsmObject)dataValue);
        }


        #endregion


        #region Mouse Buttons Down
        public void PropertyTable_CellMouseDown(object sender,
                DataGridViewCellMouseEventArgs e)
        {
            // Any button other than left cancels a drag that may be pending.
            if (e.Button != MouseButtons.Left)
            {
                CancelDragTracking();
                return;
            }

            m_dragRowIndex = e.RowIndex;
            m_dragColumnIndex = e.ColumnIndex;

            // Compute a rectangle of reasonable size...
            Size dragAreaSize = SystemInformation.DragSize;
            // The rectangle is centred on the press point. Taking a standard 4x4 drag size at
            // (100,50) as an example, it spans 98–102 horizontally and 48–52 vertically.
            m_dragTestRectangle = new Rectangle(
                new Point(
                    e.X - (dragAreaSize.Width / 2),
                    e.Y - (dragAreaSize.Height / 2)
                ),
                dragAreaSize
            );
        }
        #endregion


        #region Mouse Buttons Move
        public void PropertyTable_CellMouseMove(
            object sender,
            DataGridViewCellMouseEventArgs e)
        {
            // A press on a header gives a negative index, so no drag starts from it.
            if (m_dragRowIndex < 0 || m_dragColumnIndex < 0 ||
                    m_dragTestRectangle == Rectangle.Empty)
            { return; }

            if (e.Button != MouseButtons.Left)
            {
                CancelDragTracking();
                return;
            }


            // If the mouse is still within the test area...
            if (m_dragTestRectangle.Contains(e.X, e.Y))
            { return; }

            // initiate the drag drop

            DataGridViewCell dragCell =
                m_propertyTableView.Rows[m_dragRowIndex].Cells[m_dragColumnIndex];
            Object dragCellValue = dragCell.Value;

            try
            {
                // Tracking is cleared before DoDragDrop, which blocks until the drop ends. Moves
                // during the drag then find no pending drag.
                CancelDragTracking();
                m_propertyTableView.DoDragDrop(dragCellValue, DragDropEffects.Copy);
            }
            finally
            {
                // The drop may have been aimed at either pane, so the highlight is cleared in
                // both.
                UpdateDropFeedback(null);
                m_mainWindow.OtherController(this).UpdateDropFeedback(null);
                CancelDragTracking();
            }
        }
        #endregion

        #region Drag and Drop
        public void PropertyTable_DragOver(object sender, DragEventArgs e)
        {
            // Turn off the drop feedback, just in case our path fails to re-enable it
            e.Effect = DragDropEffects.None;


            // Find the cell we're looking at
            Point pScreen = new Point(e.X, e.Y);
            Point pGridViewLocal = m_propertyTableView.PointToClient(pScreen);

            DataGridView.HitTestInfo dragDropTest =
                m_propertyTableView.HitTest(pGridViewLocal.X, pGridViewLocal.Y);
            if (dragDropTest.Type != DataGridViewHitTestType.Cell)
            {
                UpdateDropFeedback(null);
                return;
            }

            DataGridViewCell dropTargetCell =
                m_propertyTableView[dragDropTest.ColumnIndex, dragDropTest.RowIndex];
            if (dropTargetCell.ReadOnly)
            {
               UpdateDropFeedback(null);
               return;
            }

            // Only string payloads are accepted, matching the string columns of the table.
            if (!e.Data.GetDataPresent(typeof(System.String)))
            {
                UpdateDropFeedback(null);
                return;
            }



            if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                UpdateDropFeedback(dropTargetCell);
                e.Effect = DragDropEffects.Copy;
            }
        }


        public void PropertyTable_DragDrop(object sender, DragEventArgs e)
        {
            UpdateDropFeedback(null);


            // Find the cell we're looking at
            Point pScreen = new Point(e.X, e.Y);
            Point pGridViewLocal = m_propertyTableView.PointToClient(pScreen);

            DataGridView.HitTestInfo dragDropTest =
                m_propertyTableView.HitTest(pGridViewLocal.X, pGridViewLocal.Y);
            if (dragDropTest.Type != DataGridViewHitTestType.Cell)
            { return; }

            DataGridViewCell dropTargetCell =
                m_propertyTableView[dragDropTest.ColumnIndex, dragDropTest.RowIndex];
            if (dropTargetCell.ReadOnly)
            { return; }

            if (!e.Data.GetDataPresent(typeof(System.String)))
            { return; }



            String dropValue = (String)e.Data.GetData(typeof(System.String));
            // Setting the cell value goes through the binding and reaches
            // PropertyTable_ColumnChange, which writes the value to the model.
            dropTargetCell.Value = dropValue;

        }
        #endregion


        #endregion


        /*
         * Internal fields (we didn't bother exposing the Property API for these, can you blame us?)
         */
        private MainWindow m_mainWindow;
        private DataManagement m_dataManagement;
        private ListView m_contentsListView;
        private DataGridView m_propertyTableView;
        private DataTable m_propertyTableData;
        private IsmObjectType? m_currentPropertyTableType = null;

        private Dictionary<DataColumn, IIsmPropertyInfo> m_columnToPropertyInfoMap;
        private Dictionary<DataRow, IIsmObject> m_rowToObjectMap;

        /*
         * Drag and Drop Behaviors, see PopertyTable_Mouse*, PropertyTable_Drag*
         * Mutual Exclusion: The basic scenario here is that once a drag operation is
         * complete, dragging is a new operation.   Since .Net by default uses left 
         * button-drag for an element selection rectangle, a drag only starts once
         * the mouse leaves the drag test rectangle.
         */
        private int m_dragRowIndex;
        private int m_dragColumnIndex;
        private Rectangle m_dragTestRectangle = Rectangle.Empty;

        /*
         * Drop Feedback: for a user experience
         */
        private DataGridViewCell m_dropHighlightedCell = null;
    }
}
