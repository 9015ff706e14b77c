using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Bentley.DesignSync.Controls.Differencing;

namespace Bentley.DesignSync.Controls
    {
    /// <summary>
    /// Form for selecting the item types to be displayed in the list view
    /// as well as for setting other data options.
    /// </summary>
    public partial class FilterForm : Form
        {
        IDictionary<string, ObjectTypeFilter> m_ObjectTypeList;
        DifferencingControl m_DiffControl;
        bool skipItemCheckEventProcessing;
        //flag that indicates that the current items checked in the types list box
        //are due to a change in the item list box

        /// <summary>
        /// Initializes an instance of the FilterForm class.
        /// </summary>
        public FilterForm(DifferencingControl diffControl, IDictionary<string, ObjectTypeFilter> objectTypesList)
            {
            this.m_DiffControl = diffControl;
            this.m_ObjectTypeList = objectTypesList;
            InitializeComponent();

            if (m_DiffControl != null)
                {
                // When relationships are shown as properties, both check boxes are hidden and
                // fixed, and the list moves up into their space. Both layouts end at 223 (10 + 213
                // and 54 + 169).
                if (Bentley.DesignSync.Controls.Differencing.Utilities.GetDisplayRelationshipsAsProperties(diffControl.HostAppDifferencingControl))
                    {
                    TypesListBox.Location = new Point(3, 10);
                    TypesListBox.Height = 213;
                    ShowRelationshipsCheckBox.Checked = false;
                    ShowRelationshipsCheckBox.Visible = false;
                    ShowItemsChkBox.Checked = true;
                    ShowItemsChkBox.Visible = false;
                    }
                else
                    {
                    TypesListBox.Location = new Point(3, 54);
                    TypesListBox.Height = 169;
                    ShowRelationshipsCheckBox.Visible = true;
                    ShowItemsChkBox.Visible = true;
                    ShowRelationshipsCheckBox.Checked = m_DiffControl.ShowRelationshipsInObjectGrid;
                    ShowItemsChkBox.Checked = m_DiffControl.ShowItemsInObjectGrid;
                    }
                }


            // Keeps the ItemCheck handler from reacting while the list is filled and select-all is
            // set.
            skipItemCheckEventProcessing = true;

            //prep the list box after init.
            TypesListBox.Items.Clear();
            if (objectTypesList != null)
                {
                List<string> types = new List<string >( objectTypesList.Keys );
                types.Sort();
                foreach (string type in types)
                    {
                    //types that are visible in filter 
                    if (objectTypesList[type].VisibleInFilterList)
                        {
                        bool isVisible = objectTypesList[type].Visible;
                        TypesListBox.Items.Add(type, isVisible);
                        }
                    }
                }

            //set the select all item checkbox
            int checkedCount = TypesListBox.CheckedItems.Count;
            int totalCount = TypesListBox.Items.Count;
            CheckState selectAllState = GetSelectAllCheckState(checkedCount, totalCount);
            //add the select all checkbox
            TypesListBox.Items.Insert(0, Bentley.DesignSync.Controls.Differencing.DiffResources.SELECTALLI_STRING);
            TypesListBox.SetItemCheckState(0, selectAllState);

            skipItemCheckEventProcessing = false;
            this.ShowInTaskbar = false;
            }

        /// <summary>
        /// Sets up the window style and the localized texts of the controls.
        /// </summary>
        private void FilterForm_Load(object sender, EventArgs e)
            {
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Text = string.Empty;
            this.ControlBox = false;
            this.ShowRelationshipsCheckBox.Text = Bentley.DesignSync.Controls.Differencing.DiffResources.SHOWRELATIONSHIPS_STRING;
            this.ShowItemsChkBox.Text = Bentley.DesignSync.Controls.Differencing.DiffResources.SHOW_ITEMS_STRING;
            this.OKButton.Text = Bentley.DesignSync.Controls.Differencing.DiffResources.OK_STRING;
            this.CancelBttn.Text = Bentley.DesignSync.Controls.Differencing.DiffResources.CANCEL_STRING;        
            }

        /// <summary>
        /// Closes the form on cancel.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
            {
            // Nothing is written back, so the choices apply only on OK.
            Close();
            }

        private void TypesCheckedListBox_ItemCheck(object sender,ItemCheckEventArgs e)
            {
            if (skipItemCheckEventProcessing)
                { //programattic update of item states. 
                return;
                }

            // Only code sets the select-all entry to Indeterminate. SetAllListBoxItems treats
            // anything but Unchecked as checked, so letting this through would check every type.
            if (e.Index == 0 &&
                e.NewValue == CheckState.Indeterminate)
                { //this is done programatically, no need for user click
                return;
                }

            if (e.Index == 0)
                {//select all state is changed, change items accordingly
                SetAllListBoxItems(e.NewValue);
                return;
                }

            // ItemCheck is raised before the new state is stored, so the count is adjusted by the
            // pending change.
            int checkedItemCount = GetCheckedItemCount(e);
            // Index 0 is the select-all entry, so it is left out of the type total.
            int totalItemCount = TypesListBox.Items.Count-1;

            this.skipItemCheckEventProcessing = true;
            TypesListBox.SetItemCheckState(0, GetSelectAllCheckState(checkedItemCount, totalItemCount));
            this.skipItemCheckEventProcessing = false;
            }

        /// <summary>
        /// Example with 5 types: 0 checked gives Unchecked, 5 gives Checked, 3 gives Indeterminate.
        /// An empty list (0 of 0) gives Unchecked because zero is tested first.
        /// </summary>
        private static CheckState GetSelectAllCheckState(int checkedCount, int totalCount)
            {
            CheckState selectAllState = CheckState.Indeterminate;
            if (checkedCount == 0)
                {
                selectAllState = CheckState.Unchecked;
                }
            else if (checkedCount == totalCount)
                {
                selectAllState = CheckState.Checked;
                }
            return selectAllState;
            }

        private int GetCheckedItemCount(ItemCheckEventArgs e)
            {
            int checkedItemCount = GetCheckedItemCount();

            // Adjust the selected item count with the current item check event  
            if (e.NewValue == CheckState.Checked)
                {
                checkedItemCount++;
                }
            if (e.NewValue == CheckState.Unchecked)
                {
                checkedItemCount--;
                }
            return checkedItemCount;
            }

        private int GetCheckedItemCount()
            {
            // CheckedItems also lists index 0 when it is Indeterminate, and GetItemChecked is true
            // then too, so this removes exactly the select-all entry.
            bool selectAllChecked = TypesListBox.GetItemChecked(0);
            int checkedItemCount = TypesListBox.CheckedItems.Count;
            if (selectAllChecked)
                {
                checkedItemCount--;
                }
            return checkedItemCount;
            }

        private void SetAllListBoxItems(CheckState checkedState)
            {
            //set all items in list box according to the checked value
            bool checkState = true;
            if (checkedState == CheckState.Unchecked)
                {
                checkState = false;
                }
            this.skipItemCheckEventProcessing = true;
            for (int index = 1; index < TypesListBox.Items.Count; index++)
                {
                TypesListBox.SetItemChecked(index, checkState);
                }
            this.skipItemCheckEventProcessing = false;
            }
                        
        /// <summary>
        /// Closes the form on OK and applies the selected types and
        /// display options.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
            {
            string itemText;

            // Every listed type came from the dictionary's keys, so the lookup finds it. If the
            // dictionary is null, only select-all is listed and the loop does nothing.
            for (var i = 1; i < this.TypesListBox.Items.Count; i++)
                {
                itemText = this.TypesListBox.GetItemText(this.TypesListBox.Items[i]);
                m_ObjectTypeList[itemText].Visible = this.TypesListBox.GetItemChecked(i);
                }
            
            // Without a DifferencingControl, the show check boxes keep their designer state and
            // are not saved.
            if (m_DiffControl != null)
                {
                m_DiffControl.ShowItemsInObjectGrid = ShowItemsChkBox.Checked;
                m_DiffControl.ShowRelationshipsInObjectGrid = ShowRelationshipsCheckBox.Checked;
                
                }

            Close();
            }  
        }
    }
