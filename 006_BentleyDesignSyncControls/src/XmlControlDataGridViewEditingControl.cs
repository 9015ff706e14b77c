using System;
using Bentley.ECObjects.Instance;
using System.Windows.Forms;

namespace Bentley.DesignSync.Controls
{
    /// <summary>
    /// This class provides implementation of IDataGridViewEditingControl interface
    /// </summary>
    public class XmlControlDataGridViewEditingControl : XmlControlDataGridViewHost, IDataGridViewEditingControl
    {
        #region Fields

        /// <summary>
        /// Row index that the editing control lives in.
        /// </summary>
        private int m_rowIndex;

        /// <summary>
        /// Column index that the editing control lives in.
        /// </summary>
        private int m_columnIndex;

        /// <summary>
        /// Boolean to determine is the value has changed or not
        /// </summary>
        private bool m_valueChanged;

        /// <summary>
        /// DataGridView that the XmlControlDataGridViewHost is going to live in
        /// </summary>
        private DataGridView m_dataGridView;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public XmlControlDataGridViewEditingControl()
            : base()
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// Returning false keeps the editing control in place when the value changes.
        /// </summary>
        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the cursor used when the mouse pointer is over the EditingPanel.
        /// </summary>
        /// <returns>The Cursor to be used when the mouse pointer is over the EditingPanel.</returns>
        public Cursor EditingPanelCursor
        {
            get
            {
                return base.Cursor;
            }
        }

        /// <summary>
        /// This methods gets and sets the flag that tells the editing control that the
        /// value of the cell has changed.
        /// </summary>
        public bool EditingControlValueChanged
        {
            get { return m_valueChanged; }
            set { m_valueChanged = value; }
        }

        /// <summary>
        /// This method sets or gets the row index that the editing control is in.
        /// </summary>
        public int EditingControlRowIndex
        {
            get { return m_rowIndex; }
            set { m_rowIndex = value; }
        }

        /// <summary>
        /// This method sets or gets the column index of where the editing control is.
        /// </summary>
        public int EditingControlColumnIndex
        {
            get { return m_columnIndex; }
            set { m_columnIndex = value; }
        }

        /// <summary>
        /// Gets or sets the formatted value of the cell being edited.
        /// </summary>
        /// <returns>The formatted value to be displayed when the editing control is locked inside the DataGridView control. </returns>
        public object EditingControlFormattedValue
        {
            get { return Value; }
            set { Value = value as string; }
        }

        /// <summary>
        ///  Gets or sets the DataGridView that contains the DataGridViewEditingControl. 
        ///  As implemented here, this DataGridView
        /// 	is the host of the DataGridViewEditingControl.
        ///  </summary>
        ///  <returns>
        ///  The DataGridViewEditingControl that is hosted by a DataGridView.
        ///  </returns>
        public DataGridView EditingControlDataGridView
        {
            get { return m_dataGridView; }
            set
            {
                // The handler is detached from the previous grid before switching, so one grid
                // never receives duplicate CellBeginEdit subscriptions.
                if (null != m_dataGridView)
                {
                    m_dataGridView.CellBeginEdit -= DataGridView_CellBeginEdit;
                }

                m_dataGridView = value;

                if (null != m_dataGridView)
                {
                    m_dataGridView.CellBeginEdit += DataGridView_CellBeginEdit;
                }

                // The base class reads OwnerDataGridView in its click handler, so it is kept in
                // step with this grid.
                base.OwnerDataGridView = value;
            }
        }
        #endregion

        #region EventHandlers

        /// <summary>
        /// Event handler that cancels editing of the value cells when the tree grid cannot be shown.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Only the two value columns are gated; edits in other columns proceed unchanged.
            if (m_dataGridView.Columns["PropertyOldValue"].Index == e.ColumnIndex || m_dataGridView.Columns["PropertyNewValue"].Index == e.ColumnIndex)
            {
                // Editing is cancelled unless the host agrees to show the property as a tree.
                e.Cancel = !ShowTreeGridInCell();
            }
        }

        /// <summary>
        /// This method determines if the tree grid should even show if the value in the cell
        /// references an ECObject.
        /// </summary>
        /// <returns>true if ok to show false otherwise</returns>
        private bool ShowTreeGridInCell()
        {
            // This assumes the grid Tag holds the plugin; if it does not, plugin is null and the
            // next line throws.
            PropertiesTabPagePlugin plugin = EditingControlDataGridView.Tag as PropertiesTabPagePlugin;

            // get the default source object set.
            if (null == plugin.SelectedECKeys || plugin.SelectedECKeys.Count < 1)
                return false;

            ECKey key = plugin.SelectedECKeys[0] as ECKey;

            if (null == key)
                return false;

            Bentley.DesignSync.Interfaces.ISourceObjectSet srcObjs = plugin.SourceObjectSet;

            IECInstance instance = srcObjs.GetInstance(key);

            if (null == instance)
                return false;
            
            // The row Tag is expected to hold the property; a row without one cannot open the
            // tree.
            var curProp = OwnerDataGridView.CurrentRow.Tag as ECObjects.Schema.IECProperty;
            string propName = string.Empty;

            if (null != curProp)
                propName = curProp.Name;

            if (string.IsNullOrEmpty(propName))
                return false;

            // The property is found by name on the first selected instance only.
            IECPropertyValue prop = instance.FindPropertyValue(propName, false, false, false);

            if (null == prop)
                return false;

            Bentley.DesignSync.Interfaces.IHostAppDifferencingControl hostAppDiffControl = plugin.HostAppDifferencingControl;

            if (null == hostAppDiffControl)
                return false;

            return hostAppDiffControl.DisplayPropertyObjectInTreeView(prop);
        }

        /// <summary>
        /// This method determines if it can provide the editing in formation for the provided input
        /// value.
        /// </summary>
        /// <param name="keyData">Key Data</param>
        /// <param name="dataGridViewWantsInputKey">indicates whether the DataGridView wants to process the pressed key</param>
        /// <returns>true if can provide editing true otherwise</returns>
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // No key is ever claimed, so the grid handles all keystrokes itself.
            return false;
        }

        /// <summary>
        /// Prepares the editing control for editing depending on the parameters passed in.
        /// </summary>
        /// <param name="selectAll">This property is passed in from the Grid view control, so just blindly assign to it.</param>
        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // The dropdown button is enabled only when the host agrees to show this property as a
            // tree.
            PopupButton.Enabled = ShowTreeGridInCell();
        }

        /// <summary>
        /// This methods gets the editing control formatted control for the specified cell. In this case the formatted value
        /// is the same as the formatted value so just passes the call off to EditingControlFormattedValue method.
        /// </summary>
        /// <param name="context">The context argument is ignored in this implementation and formatted value is the same as the formatted value.</param>
        /// <returns></returns>
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return EditingControlFormattedValue;
        }

        /// <summary>
        /// This method determines if styling should be applied from the DataGridViewCellStyle or not. In this case
        /// it does nothing.
        /// </summary>
        /// <param name="dataGridViewCellStyle">The DataGridViewcellStyle to apply to the cell</param>
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
        }

        #endregion
    }
}
