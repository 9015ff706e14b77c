using System;
using System.Collections.Generic;
using System.Drawing;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraEditors.Repository;

namespace Bentley.Structural.PropertyCatalog.UI
{
    /// <summary>
    /// PropertyList
    /// </summary>
    public partial class PropertyList : VGridControl
    {
        #region Public Method//PropertyList
        /// <summary>
        ///	PropertyList
        /// </summary>
        public PropertyList()
        {
            // Removing each handler before adding it keeps a single subscription even if the
            // constructor logic is run twice.
            this.FocusedRowChanged -= new FocusedRowChangedEventHandler(PropertyList_FocusedRowChanged);
            this.FocusedRowChanged += new FocusedRowChangedEventHandler(PropertyList_FocusedRowChanged);
            base.CellValueChanged -= new CellValueChangedEventHandler(PropertyList_CellValueChanged);
            base.CellValueChanged += new CellValueChangedEventHandler(PropertyList_CellValueChanged);
        }
        #endregion
        #region Public Method//IsPropertyWindowParent
        /// <summary>
        /// True to show row description in the parent Properties Window
        /// </summary>
        public  bool IsPropertyWindowParent
        {
            get
            {
                return isPropWindowParent;
            }
            set
            {
                isPropWindowParent = value;
            }
        }
        #endregion

        #region Public Method//AddCategoryRow
        /// <summary>
        /// Add a new category row above all rows
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <param name="strCategoryName">Caption</param>
        /// <param name="bExpanded">True to expand the row</param>
        public void AddCategoryRow(string strKey, string strCategoryName, bool bExpanded)
        {
            CategoryRow row = this.CreateCategoryRow(strKey, strCategoryName, bExpanded);
            this.Rows.Add(row);
        }
        #endregion

        #region Public Method//InsertCategoryRow
        /// <summary>
        /// Insert a new category row above all rows by index
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <param name="strCategoryName">Caption</param>
        /// <param name="bExpanded">True to expand the row</param>
        /// <param name="index">Index of the row</param>
        public void InsertCategoryRow(string strKey,string strCategoryName,bool bExpanded,int index)
        {
            CategoryRow row = this.CreateCategoryRow(strKey, strCategoryName, bExpanded);
            this.Rows.Insert(row, index);
        }
        #endregion

        #region Private Method//CreateCategoryRow
        /// <summary>
        /// Create a new category row
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <param name="strCategoryName">Caption</param>
        /// <param name="bExpanded">True to expand the row</param>
        /// <returns>CategoryRow </returns>
        private CategoryRow CreateCategoryRow(string strKey,string strCategoryName,bool bExpanded)
        {
            CategoryRow newRow = new CategoryRow();
            newRow.Appearance.Font = new Font("Tahoma", 8.25f, FontStyle.Bold);
            newRow.Appearance.Options.UseFont = true;
            newRow.Name = strKey;
            newRow.Expanded = bExpanded;
            newRow.Properties.Caption = strCategoryName;
            return newRow;
        }
        #endregion

        #region Public Method//AddCategoryRow2
        /// <summary>
        /// Add a category sub row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCategoryName">Caption</param>
        /// <param name="bExpanded">True to expand the row</param>
        public void AddCategoryRow(string strCategoryKey,string strKey,string strCategoryName,bool bExpanded)
        {
            CategoryRow newRow = this.CreateCategoryRow(strCategoryKey, strKey, strCategoryName, bExpanded);
            // The category must be a top-level row: a missing key gives null and throws here, and
            // a non-category row throws InvalidCastException.
            CategoryRow newCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            newCategoryParentRow.ChildRows.Add(newRow);
        }
        #endregion

        #region Public Method//InsertCategoryRow2
        /// <summary>
        /// Insert a new category row by index
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCategoryName">Caption</param>
        /// <param name="bExpanded">True to expand the row</param>
        /// <param name="index">Index of the row</param>
        public void InsertCategoryRow(string strCategoryKey, string strKey, string strCategoryName, bool bExpanded, int index)
        {
            CategoryRow newCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            // An index equal to the child count appends; anything larger does nothing silently. A
            // negative index is passed on to the grid.
            if (index > newCategoryParentRow.ChildRows.Count)
            {
                return;
            }
            CategoryRow newRow = this.CreateCategoryRow(strCategoryKey, strKey, strCategoryName, bExpanded);
            newCategoryParentRow.ChildRows.Insert(newRow, index);
        }
        #endregion

        #region Private Method//CreateCategoryRow2
        /// <summary>
        /// Create a new category row who has a category parent row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCategoryName">Caption</param>
        /// <param name="bExpanded">True to expand the row</param>
        /// <returns>CategoryRow</returns>
        private CategoryRow CreateCategoryRow(string strCategoryKey,string strKey,string strCategoryName,bool bExpanded)
        {
            CategoryRow newRow = new CategoryRow();
            newRow.Appearance.Font = new Font("Tahoma", 8.25f, FontStyle.Bold);
            newRow.Appearance.Options.UseFont = true;
            newRow.Name = strKey;
            newRow.Expanded = bExpanded;
            newRow.Properties.Caption = strCategoryName;
            return newRow;
        }
        #endregion

        #region Public Method//AddTextBoxRow
        /// <summary>
        /// Add a new row using its TextBox editor to a category row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="fs">Row Font</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        public void AddTextBoxRow(string strCategoryKey,string strKey,string strCaption,string description,FontStyle fs,bool bIsReadOnly)
        {
            EditorRow row = this.CreateTextBoxRow(strCategoryKey, strKey, strCaption, description, fs, bIsReadOnly);
            // Add a row to parent category sub row!
            this.SetRowAlignmentLeft(row);
            CategoryRow newCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            newCategoryParentRow.ChildRows.Add(row);
        }
        /// <summary>
        /// Add a new row using its TextBox editor to the property list
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="fs">Row Font</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        public void AddTextBoxRow(string strKey, string strCaption, string description, FontStyle fs, bool bIsReadOnly)
        {
            EditorRow row = this.CreateTextBoxRow(strKey, strCaption, description, fs, bIsReadOnly);
            // Add a row!
            this.SetRowAlignmentLeft(row);
            this.Rows.Add(row);
        }
        #endregion

        #region Public Method//AddChildTextBoxRow
        /// <summary>
        /// Add a new row using its TextBox editor to a parent row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strParentRowKey">parent row key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="fs">Row Font</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        public void AddChildTextBoxRow(string strCategoryKey, string strParentRowKey, string strKey, string strCaption, string description, FontStyle fs, bool bIsReadOnly)
        {
            EditorRow row = this.CreateTextBoxRow(strCategoryKey, strKey, strCaption, description, fs, bIsReadOnly);
            // Add a row!
            this.SetRowAlignmentLeft(row);
            CategoryRow newCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            // The parent is looked up among the category's direct children only. If it is missing
            // the method returns, but the new editor has already been added to RepositoryItems and
            // stays there without a row.
            EditorRow parentEditorRow = (EditorRow)newCategoryParentRow.ChildRows[strParentRowKey];
            if (parentEditorRow == null)
            {
                return;
            }
            parentEditorRow.ChildRows.Add(row);
        }
        /// <summary>
        /// Add a new row using its TextBox editor to a parent row
        /// </summary>
        /// <param name="strParentRowKey">parent row key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="fs">Row Font</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        public void AddChildTextBoxRow(string strParentRowKey, string strKey, string strCaption, string description, FontStyle fs, bool bIsReadOnly)
        {
            EditorRow row = this.CreateTextBoxRow(strKey, strCaption, description, fs, bIsReadOnly);
            // Add a row!
            this.SetRowAlignmentLeft(row);
            // A top-level row that is not an EditorRow, such as a category, makes this cast throw.
            EditorRow parentEditorRow = (EditorRow)this.Rows[strParentRowKey];
            if (parentEditorRow == null)
            {
                return;
            }
            parentEditorRow.ChildRows.Add(row);
        }
        #endregion

        #region Public Method//RemoveRow
        public bool RemoveRow(string rowKey)
        {
            // Only a top-level editor row is found by this indexer. Before the row goes, the
            // repository item of each direct child is dropped; grandchildren keep theirs.
            EditorRow row = this.Rows[rowKey] as EditorRow;
            if (row != null)
            {
                for (int i = 0; i < row.ChildRows.Count; i++)
                {
                    BaseRow childRow = row.ChildRows[i];
                    // Repository items are named with the row key, which equals the field name for
                    // rows built here, so the field name finds the row's editor.
                    RepositoryItem childRowRepository = this.RepositoryItems[childRow.Properties.FieldName];
                    this.RepositoryItems.Remove(childRowRepository);
                }
                row.ChildRows.Clear();
                RepositoryItem repositoryRow = this.RepositoryItems[row.Properties.FieldName];
                this.RepositoryItems.Remove(repositoryRow);

                this.Rows.Remove(row);
                return true;
            }
            return false;
        }
        public bool RemoveRow(string parentRowKey, string rowKey)
        {
            BaseRow parentRow = FindRow(parentRowKey);
            // The child is looked up by field name anywhere in the grid, then matched among the
            // parent's children below.
            EditorRow row = FindRow(rowKey) as EditorRow;
            if (parentRow != null && row != null)
            {
                if (parentRow.ChildRows.Count > 0)
                {
                    for (int i = 0; i < parentRow.ChildRows.Count; i++)
                    {
                        BaseRow childRow = parentRow.ChildRows[i];
                        if (childRow.Properties.FieldName == rowKey)
                        {
                            RepositoryItem repository = this.RepositoryItems[childRow.Properties.FieldName];
                            this.RepositoryItems.Remove(repository);
                            childRow.ChildRows.Clear();
                            // The child row's own children are detached, but only the child's
                            // repository item is removed; theirs stay in RepositoryItems.
                            parentRow.ChildRows.Remove(childRow);
                            return true;
                        }
                    }
                    return false;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// Remove a sub row
        /// </summary>
        /// <param name="parentRowkey">Parent row key</param>
        /// <param name="childRowkey">Sub row key</param>
        public void RemoveChildRow(string parentRowkey, string childRowkey)
        {
            EditorRow parentRow = this.Rows[parentRowkey] as EditorRow;
            // Only rows detached here are removed; their repository items stay in RepositoryItems,
            // unlike in ClearChildRows.
            EditorRow childRow = parentRow != null ? parentRow.ChildRows[childRowkey] as EditorRow : null;
            {
                if (parentRow != null && childRow != null)
                {
                    parentRow.ChildRows.Remove(childRow);
                }
            }
        }
        /// <summary>
        /// Remove sub rows
        /// </summary>
        /// <param name="parentRowkey">Parent row key</param>
        public void ClearChildRows(string parentRowkey)
        {
            EditorRow parentRow = this.Rows[parentRowkey] as EditorRow;
            if (parentRow == null)
            {
                return;
            }
            // Repository items are removed for the direct children only, before the children are
            // detached, while the rows are still there to read field names from.
            for (int i = 0; i < parentRow.ChildRows.Count; i++)
            {
                BaseRow childRow = parentRow.ChildRows[i];
                RepositoryItem repository = this.RepositoryItems[childRow.Properties.FieldName];
                this.RepositoryItems.Remove(repository);
            }

            parentRow.ChildRows.Clear();
        }
        #endregion

        #region Public Method//InsertTextBoxRow
        /// <summary>
        /// Insertt a new row using its TextBox editor by row index
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="fs">Row Font</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        /// <param name="index">Row index</param>
        public void InsertTextBoxRow(string strCategoryKey, string strKey, string strCaption, string description, FontStyle fs, bool bIsReadOnly, int index)
        {
            CategoryRow newCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            if (index > newCategoryParentRow.ChildRows.Count)
            {
                return;
            }
            EditorRow row = this.CreateTextBoxRow(strCategoryKey, strKey, strCaption, description, fs, bIsReadOnly);
            // inserr row        
            this.SetRowAlignmentLeft(row);
            newCategoryParentRow.ChildRows.Insert(row, index);
        }

        #endregion
        #region Private Method//CreateTextBoxRow
        /// <summary>
        /// Create a new row using its TextBox editor for category Row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="fs">Row Font</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        /// <returns>EditorRow</returns>
        private EditorRow CreateTextBoxRow(string strCategoryKey, string strKey, string strCaption, string description, FontStyle fs, bool bIsReadOnly)
        {
            // Check
            // check if different category link the same repository item
            this.CategoryKeyChecking(strCategoryKey, strKey);

            EditorRow row = this.CreateTextBoxRowEx(strKey, strCaption, description, fs, bIsReadOnly);
            return row;
        }

        /// <summary>
        /// Create a new row using its TextBox editor for Row
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="fs">Row Font</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        /// <returns>EditorRow</returns>
        private EditorRow CreateTextBoxRow(string strKey,string strCaption,string description, FontStyle fs, bool bIsReadOnly)
        {
            // Check
            this.UniqueKeyChecking(strKey);
            EditorRow row = this.CreateTextBoxRowEx(strKey,strCaption,description,fs,bIsReadOnly);
            return row;
        }

        private EditorRow CreateTextBoxRowEx(string strKey, string strCaption, string description, FontStyle fs, bool bIsReadOnly)
        {
            EditorRow row = new EditorRow();
            // The editor receives this list so that it can raise the list's change and focus
            // events.
            SXRepositoryItemTextEdit textEdit = new SXRepositoryItemTextEdit(this);
            ((System.ComponentModel.ISupportInitialize)(textEdit)).BeginInit();
            row.Name = strKey;
            row.Appearance.Font = new Font("Tahoma", 8.25f, fs);
            // The field name is set to the same key as the row name; value get and set, removal
            // and the repository lookups all rely on these being equal.
            row.Properties.FieldName = strKey;
            row.Properties.Caption = strCaption;
            row.Properties.RowEdit = textEdit;

            // The description is kept in Tag; focus handling casts it to string, so Tag must stay
            // a string or null.
            row.Tag = description;
            // 
            // textEdit
            // 
            textEdit.AutoHeight = false;
            // The repository item is named with the row key; the string indexer,
            // ChangeItemsOfComboBox and RemoveRow find it by this name.
            textEdit.Name = strKey;
            textEdit.ReadOnly = bIsReadOnly;

            // Every row owns its own editor in RepositoryItems; reusing a key adds a second item
            // with the same name, and name lookups return only one of them.
            this.RepositoryItems.Add(textEdit);
            ((System.ComponentModel.ISupportInitialize)(textEdit)).EndInit();
            return row;
        }

        #endregion

        #region Public Method//AddTextBoxRowUNC
        /// <summary>
        /// Add a new row using its TextBox editor to a category row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="fs">Row Font</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        /// <param name="curUnit">Current unit</param>
        /// <param name="curUnitGroup">Current unit group</param>
        public void AddTextBoxRowUNC(string strCategoryKey, string strKey, string strCaption, string description, FontStyle fs, bool bIsReadOnly , string curUnit, string curUnitGroup)
        {
            EditorRow row = this.CreateTextBoxRowUNC(strCategoryKey, strKey, strCaption, description, fs, bIsReadOnly, curUnit, curUnitGroup);
            // Add a row to parent category sub row!
            this.SetRowAlignmentLeft(row);
            CategoryRow newCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            newCategoryParentRow.ChildRows.Add(row);
        }
        /// <summary>
        /// Add a new row using its TextBox editor to the property list
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="fs">Row Font</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        /// <param name="curUnit">Current unit</param>
        /// <param name="curUnitGroup">Current unit group</param>
        public void AddTextBoxRowUNC(string strKey, string strCaption, string description, FontStyle fs, bool bIsReadOnly, string curUnit, string curUnitGroup)
        {
            EditorRow row = this.CreateTextBoxRowUNC(strKey, strCaption, description, fs, bIsReadOnly, curUnit, curUnitGroup);
            // Add a row!
            this.SetRowAlignmentLeft(row);
            this.Rows.Add(row);
        }
        #endregion
        #region Public Method//AddChildTextBoxRowUNC
        /// <summary>
        /// Add a new row using its TextBox editor to a parent row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strParentRowKey">parent row key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="fs">Row Font</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        /// <param name="curUnit">Current unit</param>
        /// <param name="curUnitGroup">Current unit group</param>
        public void AddChildTextBoxRowUNC(string strCategoryKey, string strParentRowKey, string strKey, string strCaption, string description, FontStyle fs, bool bIsReadOnly, string curUnit, string curUnitGroup)
        {
            EditorRow row = this.CreateTextBoxRowUNC(strCategoryKey, strKey, strCaption, description, fs, bIsReadOnly, curUnit, curUnitGroup);
            // Add a row!
            this.SetRowAlignmentLeft(row);
            CategoryRow newCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            EditorRow parentEditorRow = (EditorRow)newCategoryParentRow.ChildRows[strParentRowKey];
            // Unlike the other child adders there is no null test: an unknown parent key throws
            // here, leaving the editor in RepositoryItems.
            parentEditorRow.ChildRows.Add(row);
        }

        /// <summary>
        /// Add a new row using its TextBox editor to a parent row
        /// </summary>
        /// <param name="strParentRowKey">parent row key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="fs">Row Font</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        /// <param name="curUnit">Current unit</param>
        /// <param name="curUnitGroup">Current unit group</param>
        public void AddChildTextBoxRowUNC(string strParentRowKey, string strKey, string strCaption, string description, FontStyle fs, bool bIsReadOnly, string curUnit, string curUnitGroup)
        {
            EditorRow row = this.CreateTextBoxRowUNC(strKey, strCaption, description, fs, bIsReadOnly, curUnit, curUnitGroup);
            // Add a row!
            this.SetRowAlignmentLeft(row);
            EditorRow parentEditorRow = (EditorRow)this.Rows[strParentRowKey];
            {
                // An unknown parent key gives null and throws here.
                parentEditorRow.ChildRows.Add(row);
            }
        }
        #endregion

        #region Public Method//InsertTextBoxRowUNC
        /// <summary>
        /// Insert a new row using its TextBox editor by row index
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="fs">Row Font</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        /// <param name="index">Row index</param>
        /// <param name="curUnit">Current unit</param>
        /// <param name="curUnitGroup">Current unit group</param>
        public void InsertTextBoxRowUNC(string strCategoryKey, string strKey, string strCaption, string description, FontStyle fs, bool bIsReadOnly, int index, string curUnit, string curUnitGroup)
        {
            CategoryRow newCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            EditorRow row = this.CreateTextBoxRowUNC(strCategoryKey, strKey, strCaption, description, fs, bIsReadOnly, curUnit, curUnitGroup);
            // add a row!
            this.SetRowAlignmentLeft(row);
            // The index is not checked against the child count here, unlike the other insert
            // methods; out-of-range values go to the grid.
            newCategoryParentRow.ChildRows.Insert(row, index);
        }
        #endregion

        #region Private Method//CreateTextBoxRowUNC
        /// <summary>
        /// Create a new row using its TextBox editor for a category row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="fs">Row Font</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        /// <param name="curUnit">Current unit</param>
        /// <param name="curUnitGroup">Current unit group</param>
        /// <returns>EditorRow</returns>
        private EditorRow CreateTextBoxRowUNC(string strCategoryKey, string strKey, string strCaption, string description, FontStyle fs, bool bIsReadOnly, string curUnit, string curUnitGroup)
        {
            // Check
            // check if different category link the same repository item
            this.CategoryKeyChecking(strCategoryKey, strKey);

            EditorRow row = this.CreateTextBoxRowUNCEx(strKey, strCaption, description, fs, bIsReadOnly, curUnit, curUnitGroup);
            return row;
        }
        /// <summary>
        /// Create a new row using its TextBox editor for a Row
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="fs">Row Font</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        /// <param name="curUnit">Current unit</param>
        /// <param name="curUnitGroup">Current unit group</param>
        /// <returns>EditorRow</returns>
        private EditorRow CreateTextBoxRowUNC(string strKey, string strCaption, string description, FontStyle fs, bool bIsReadOnly, string curUnit, string curUnitGroup)
        {
            // Check
            this.UniqueKeyChecking(strKey);
            EditorRow row = this.CreateTextBoxRowUNCEx(strKey, strCaption, description, fs, bIsReadOnly, curUnit, curUnitGroup);
            return row;
        }

        private EditorRow CreateTextBoxRowUNCEx(string strKey, string strCaption, string description, FontStyle fs, bool bIsReadOnly, string curUnit, string curUnitGroup)
        {
            EditorRow row = new EditorRow();
            // The first EditorRow is replaced here and never used.
            row = new EditorRow();
            // The editor is given its row as well, so it can reach the row it edits.
            SXRepositoryItemTextEditUNC textEdit = new SXRepositoryItemTextEditUNC(curUnit, curUnitGroup, this, row);
            ((System.ComponentModel.ISupportInitialize)(textEdit)).BeginInit();
            row.Name = strKey;
            row.Appearance.Font = new Font("Tahoma", 8.25f, fs);
            row.Properties.FieldName = strKey;
            row.Properties.Caption = strCaption;
            row.Properties.RowEdit = textEdit;

            // The fixed hint is added to the description, so every unit-aware row's Tag ends with
            // it, also when ResetRowDescription appends.
            row.Tag = description + "; Right Click to see the Units";
            // 
            // textEdit
            // 
            textEdit.AutoHeight = false;
            textEdit.Name = strKey;
            textEdit.ReadOnly = bIsReadOnly;

            this.RepositoryItems.Add(textEdit);
            ((System.ComponentModel.ISupportInitialize)(textEdit)).EndInit();
            return row;
        }

        #endregion



        #region Public Method//AddButtonRow
        /// <summary>
        /// Add a new row using its ButtonEdit editor to a category row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        public void AddButtonRow(string strCategoryKey, string strKey, string strCaption, string description, bool bIsReadOnly)
        {
            EditorRow row = this.CreateButtonRow(strCategoryKey, strKey, strCaption, description, bIsReadOnly);
            // Add a row to parent category sub row!
            CategoryRow oldCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            oldCategoryParentRow.ChildRows.Add(row);
        }
        /// <summary>
        /// Add a new row using its ButtonEdit editor to the property list
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        public void AddButtonRow(string strKey, string strCaption, string description, bool bIsReadOnly)
        {
            EditorRow row = this.CreateButtonRow(strKey, strCaption, description, bIsReadOnly);
            // Add a row!
            this.Rows.Add(row);
        }
        #endregion
        #region Public Method//AddChildButtonRow
        /// <summary>
        /// Add a new row using its ButtonEdit editor  to a parent row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strParentRowKey">parent row key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        public void AddChildButtonRow(string strCategoryKey, string strParentRowKey, string strKey, string strCaption, string description, bool bIsReadOnly)
        {
            EditorRow row = this.CreateButtonRow(strCategoryKey, strKey, strCaption, description, bIsReadOnly);
            // Add a row!
            CategoryRow oldCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            EditorRow oldParentEditorRow = (EditorRow)oldCategoryParentRow.ChildRows[strParentRowKey];
            if (oldParentEditorRow == null)
            {
                return;
            }
            oldParentEditorRow.ChildRows.Add(row);
        }
        /// <summary>
        /// Add a new row using its ButtonEdit editor  to a parent row
        /// </summary>
        /// <param name="strParentRowKey">parent row key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        public void AddChildButtonRow(string strParentRowKey, string strKey, string strCaption, string description, bool bIsReadOnly)
        {
            EditorRow row = this.CreateButtonRow(strKey, strCaption, description, bIsReadOnly);
            // Add a row!
            EditorRow oldParentEditorRow = (EditorRow)this.Rows[strParentRowKey];
            if (oldParentEditorRow == null)
            {
                return;
            }
            oldParentEditorRow.ChildRows.Add(row);
        }

        #endregion
        #region Public Method//InsertButtonRow
        /// <summary>
        /// Insert a new row using its ButtonEdit editor by row index
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        /// <param name="index">Row index</param>
        public void InsertButtonRow(string strCategoryKey, string strKey, string strCaption, string description, bool bIsReadOnly, int index)
        {
            CategoryRow oldCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            if (index > oldCategoryParentRow.ChildRows.Count)
            {
                return;
            }
            EditorRow row = this.CreateButtonRow(strCategoryKey, strKey, strCaption, description, bIsReadOnly);
            // add a row!
            oldCategoryParentRow.ChildRows.Insert(row, index);
        }
        #endregion

        #region Private Method//CreateButtonRow
        /// <summary>
        /// Create a new row using its ButtonEdit editor for a category row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        /// <returns>EditorRow</returns>
        private EditorRow CreateButtonRow(string strCategoryKey, string strKey, string strCaption, string description, bool bIsReadOnly)
        {
            // Check
            // check if different category link the same repository item
            this.CategoryKeyChecking(strCategoryKey, strKey);

            EditorRow row = this.CreateButtonRowEx(strKey, strCaption, description, bIsReadOnly);
            return row;
        }
        /// <summary>
        /// Create a new row using its ButtonEdit editor for a Row
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        /// <returns>EditorRow</returns>
        private EditorRow CreateButtonRow(string strKey,string strCaption,string description, bool bIsReadOnly)
        {
            // Check
            this.UniqueKeyChecking(strKey);
            EditorRow row = this.CreateButtonRowEx(strKey,strCaption,description,bIsReadOnly);
            return row;
        }

        private EditorRow CreateButtonRowEx(string strKey, string strCaption, string description, bool bIsReadOnly)
        {
            EditorRow row = new EditorRow();
            SXRepositoryItemButtonEdit buttonEdit = new SXRepositoryItemButtonEdit(this);
            ((System.ComponentModel.ISupportInitialize)(buttonEdit)).BeginInit();
            row.Name = strKey;
            row.Properties.Caption = strCaption;
            row.Properties.FieldName = strKey;
            row.Properties.RowEdit = buttonEdit;
            row.Tag = description;
            // 
            // buttonEdit
            // 
            buttonEdit.AutoHeight = false;
            // The default button is an ellipsis; the overload further down takes the button type
            // as a parameter.
            buttonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis)});
            buttonEdit.Name = strKey;
            buttonEdit.ReadOnly = bIsReadOnly;

            this.RepositoryItems.Add(buttonEdit);
            ((System.ComponentModel.ISupportInitialize)(buttonEdit)).EndInit();
            return row;
        }
        #endregion

        #region Public Method//AddButtonRow2
        /// <summary>
        /// :Add a new row using its ButtonEdit editor to a category row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="btnPredfn">Button</param>
        /// <param name="description">Description</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        public void AddButtonRow(string strCategoryKey, string strKey, string strCaption, string description, ButtonPredefines btnPredfn, bool bIsReadOnly)
        {
            EditorRow row = this.CreateButtonRow(strCategoryKey, strKey, strCaption, description, btnPredfn, bIsReadOnly);
            // Add a row to parent category sub row!
            CategoryRow oldCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            oldCategoryParentRow.ChildRows.Add(row);
        }
        /// <summary>
        /// Add a new row using its ButtonEdit editor to the property list
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="btnPredfn">Button</param>
        /// <param name="description">Description</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        public void AddButtonRow(string strKey, string strCaption, string description, ButtonPredefines btnPredfn, bool bIsReadOnly)
        {
            EditorRow row = this.CreateButtonRow(strKey, strCaption, description, btnPredfn, bIsReadOnly);
            // Add a row!
            this.Rows.Add(row);
        }
        #endregion

        #region Public Method//AddChildButtonRow2
        /// <summary>
        /// Add a new row using its ButtonEdit editor to a parent row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strParentRowKey">parent row key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="btnPredfn">Button</param>
        /// <param name="description">Description</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        public void AddChildButtonRow(string strCategoryKey, string strParentRowKey, string strKey, string strCaption, string description, ButtonPredefines btnPredfn, bool bIsReadOnly)
        {
            EditorRow row = this.CreateButtonRow(strCategoryKey, strKey, strCaption, description, btnPredfn, bIsReadOnly);
            // Add a row!
            CategoryRow oldCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            EditorRow oldParentEditorRow = (EditorRow)oldCategoryParentRow.ChildRows[strParentRowKey];
            if (oldParentEditorRow == null)
            {
                return;
            }
            oldParentEditorRow.ChildRows.Add(row);
        }
        /// <summary>
        /// Add a new row using its ButtonEdit editor to a parent row
        /// </summary>
        /// <param name="strParentRowKey">parent row key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="btnPredfn">Button</param>
        /// <param name="description">Description</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        public void AddChildButtonRow(string strParentRowKey, string strKey, string strCaption, string description, ButtonPredefines btnPredfn, bool bIsReadOnly)
        {
            EditorRow row = this.CreateButtonRow(strKey, strCaption, description, btnPredfn, bIsReadOnly);
            // Add a row!
            EditorRow oldParentEditorRow = (EditorRow)this.Rows[strParentRowKey];
            if (oldParentEditorRow == null)
            {
                return;
            }
            oldParentEditorRow.ChildRows.Add(row);
        }
        #endregion

        #region Public Method//InsertButtonRow2
        /// <summary>
        /// Insert a new row using its ButtonEdit editor by row index
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="btnPredfn">Button</param>
        /// <param name="description">Description</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        /// <param name="index">Row index</param>
        public void InsertButtonRow(string strCategoryKey, string strKey, string strCaption, string description, ButtonPredefines btnPredfn, bool bIsReadOnly, int index)
        {
            CategoryRow oldCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            if (index > oldCategoryParentRow.ChildRows.Count)
            {
                return;
            }
            EditorRow row = this.CreateButtonRow(strCategoryKey, strKey, strCaption, description, btnPredfn, bIsReadOnly);
            // add a row!
            oldCategoryParentRow.ChildRows.Insert(row, index);
        }
        #endregion

        #region Private Method//CreateButtonRow2
        /// <summary>
        /// Create a new row using its ButtonEdit editor for a category row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="btnPredfn">Button</param>
        /// <param name="description">Description</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        /// <returns>EditorRow</returns>
        private EditorRow CreateButtonRow(string strCategoryKey, string strKey, string strCaption, string description, ButtonPredefines btnPredfn, bool bIsReadOnly)
        {
            // Check
            // check if different category link the same repository item
            this.CategoryKeyChecking(strCategoryKey, strKey);

            EditorRow row = this.CreateButtonRowEx(strKey, strCaption, description, btnPredfn, bIsReadOnly);
            return row;
        }
        /// <summary>
        /// Create a new row using its ButtonEdit editor for a Row
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="btnPredfn">Button</param>
        /// <param name="description">Description</param>
        /// <param name="bIsReadOnly">True to set the editor read only</param>
        /// <returns>EditorRow</returns>
        private EditorRow CreateButtonRow(string strKey, string strCaption, string description, ButtonPredefines btnPredfn, bool bIsReadOnly)
        {
            // Check
            this.UniqueKeyChecking(strKey);
            EditorRow row = this.CreateButtonRowEx(strKey, strCaption, description, btnPredfn, bIsReadOnly);
            return row;
        }

        private EditorRow CreateButtonRowEx(string strKey, string strCaption, string description, ButtonPredefines btnPredfn, bool bIsReadOnly)
        {
            EditorRow row = new EditorRow();
            SXRepositoryItemButtonEdit buttonEdit = new SXRepositoryItemButtonEdit(this);
            ((System.ComponentModel.ISupportInitialize)(buttonEdit)).BeginInit();
            row.Name = strKey;
            row.Properties.Caption = strCaption;
            row.Properties.FieldName = strKey;
            row.Properties.RowEdit = buttonEdit;
            row.Tag = description;
            // 
            // buttonEdit
            // 
            buttonEdit.AutoHeight = false;
            buttonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(btnPredfn)});
            buttonEdit.Name = strKey;
            buttonEdit.ReadOnly = bIsReadOnly;

            this.RepositoryItems.Add(buttonEdit);
            ((System.ComponentModel.ISupportInitialize)(buttonEdit)).EndInit();
            return row;
        }
        #endregion


        #region Public Method//AddComboBoxRow
        /// <summary>
        /// Add a new row using its ComboBox editor to a category row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="strItems">Combox items</param>
        public void AddComboBoxRow(string strCategoryKey, string strKey, string strCaption, string description, string[] strItems)
        {
            EditorRow row = this.CreateComboBoxRow(strCategoryKey, strKey, strCaption, description, strItems);
            // Add a row to parent category sub row!
            CategoryRow oldCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            oldCategoryParentRow.ChildRows.Add(row);
        }
        /// <summary>
        /// Add a new row using its ComboBox editor to the property list
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="strItems">Combox items</param>
        public void AddComboBoxRow(string strKey, string strCaption, string description, string[] strItems)
        {
            EditorRow row = this.CreateComboBoxRow(strKey, strCaption, description, strItems);
            // Add a row!
            this.Rows.Add(row);
        }
        #endregion
        #region Public Method//AddChildComboBoxRow
        /// <summary>
        /// Add a new row using its ComboBox editor to a parent row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strParentRowKey">parent row key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="strItems">Combox items</param>
        public void AddChildComboBoxRow(string strCategoryKey, string strParentRowKey, string strKey, string strCaption, string description, string[] strItems)
        {
            EditorRow row = this.CreateComboBoxRow(strCategoryKey, strKey, strCaption, description, strItems);
            // Add a row!
            CategoryRow oldCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            EditorRow oldParentEditorRow = (EditorRow)oldCategoryParentRow.ChildRows[strParentRowKey];
            if (oldParentEditorRow == null)
            {
                return;
            }
            oldParentEditorRow.ChildRows.Add(row);
        }
        /// <summary>
        /// Add a new row using its ComboBox editor to a parent row
        /// </summary>
        /// <param name="strParentRowKey">parent row key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="strItems">Combox items</param>
        public void AddChildComboBoxRow(string strParentRowKey, string strKey, string strCaption, string description, string[] strItems)
        {
            EditorRow row = this.CreateComboBoxRow(strKey, strCaption, description, strItems);
            // Add a row!
            EditorRow oldParentEditorRow = (EditorRow)this.Rows[strParentRowKey];
            if (oldParentEditorRow == null)
            {
                return;
            }
            oldParentEditorRow.ChildRows.Add(row);
        }
        #endregion

        #region Public Method//InsertComboBoxRow
        /// <summary>
        /// Insert a new row using its ComboBox editor by row index
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="strItems">Combox items</param>
        /// <param name="index">Row index</param>
        public void InsertComboBoxRow(string strCategoryKey, string strKey, string strCaption, string description, string[] strItems, int index)
        {
            CategoryRow oldCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            if (index > oldCategoryParentRow.ChildRows.Count)
            {
                return;
            }
            EditorRow row = this.CreateComboBoxRow(strCategoryKey, strKey, strCaption, description, strItems);
            // add a row!
            oldCategoryParentRow.ChildRows.Insert(row, index);
        }
        #endregion
        #region Private Method//CreateComboBoxRow
        /// <summary>
        /// Create a new row using its ComboBox editor for a category row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="strItems">Combox items</param>
        /// <returns>EditorRow</returns>
        private EditorRow CreateComboBoxRow(string strCategoryKey, string strKey, string strCaption, string description,string[] strItems)
        {
            // Check
            // check if different category link the same repository item
            this.CategoryKeyChecking(strCategoryKey, strKey);

            EditorRow row = this.CreateComboBoxRowEx(strKey, strCaption, description, strItems);
            return row;
        }
        /// <summary>
        /// Create a new row using its ComboBox editor for a Row
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="strItems">Combox items</param>
        /// <returns>EditorRow</returns>
        private EditorRow CreateComboBoxRow(string strKey,string strCaption,string description,string[] strItems)
        {
            // Check
            this.UniqueKeyChecking(strKey);
            EditorRow row = this.CreateComboBoxRowEx(strKey,strCaption,description,strItems);
            return row;
        }

        private EditorRow CreateComboBoxRowEx(string strKey, string strCaption, string description, string[] strItems)
        {
            EditorRow row = new EditorRow();
            SXRepositoryItemComboBox comboBox = new SXRepositoryItemComboBox(this);
            ((System.ComponentModel.ISupportInitialize)(comboBox)).BeginInit();
            row.Name = strKey;
            row.Properties.FieldName = strKey;
            row.Properties.Caption = strCaption;
            row.Properties.RowEdit = comboBox;

            row.Tag = description;
            // 
            // comboBox
            // 
            comboBox.AutoHeight = false;
            // Combo box items start from the array; a null or empty array leaves the list empty
            // and can be filled later with ChangeItemsOfComboBox.
            comboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            if (strItems != null && strItems.Length > 0)
            {
                for (int i = 0; i < strItems.Length; i++)
                {
                    comboBox.Items.Add(strItems[i]);
                }
            }
            comboBox.Name = strKey;

            this.RepositoryItems.Add(comboBox);
            ((System.ComponentModel.ISupportInitialize)(comboBox)).EndInit();
            return row;
        }
        #endregion

        #region Public Method//ChangeItemsOfComboBox
        /// <summary>
        /// Change all of the items of a combox row
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <param name="items">Change items</param>
        public void ChangeItemsOfComboBox(string strKey, string[] items)
        {
            // Get the RepositoryItem
            RepositoryItem ri = this.RepositoryItems[strKey];
            if (ri == null)
            {
                return;
            }
            // clear all items
            ((SXRepositoryItemComboBox)ri).Items.Clear();
            // add new items to the combobox
            for (int i = 0; i < items.Length; i++)
            {
                ((SXRepositoryItemComboBox)ri).Items.Add(items[i]);
            }
            // Set thebox's value. 
            this.SetValueInCtrl(strKey, "");
        }
        /// <summary>
        /// Change all of the items of a combox row
        /// </summary>
        /// <param name="rowId">Row key</param>
        /// <param name="items">Change items</param>
        public void ChangeItemsOfComboBox(int rowId, string[] items)
        {
            // Get row key in string
            string strKey = "";
            // Both a missing map entry (KeyNotFoundException) and any other failure end the call
            // quietly. If the map was never created, the key stays empty and the repository lookup
            // by "" decides the result.
            try
            {
                if (rowkeyMap != null)
                {
                    strKey = rowkeyMap[rowId];
                }
            }
            catch (Exception)
            {
                return;
            }

            // Get the RepositoryItem
            RepositoryItem ri = this.RepositoryItems[strKey];
            if (ri == null)
            {
                return;
            }
            // clear all items
            ((SXRepositoryItemComboBox)ri).Items.Clear();
            // add new items to the combobox
            for (int i = 0; i < items.Length; i++)
            {
                ((SXRepositoryItemComboBox)ri).Items.Add(items[i]);
            }
            // Set thebox's value. 
            this.SetValueInCtrl(strKey, "");
        }
        #endregion

        #region Public Method//AddCheckBoxRow
        /// <summary>
        /// Add a new row using its CheckBox editor to a category row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        public void AddCheckBoxRow(string strCategoryKey, string strKey, string strCaption, string description)
        {
            EditorRow row = this.CreateCheckBoxRow(strCategoryKey, strKey, strCaption, description);
            // Add a row to parent category sub row!
            CategoryRow oldCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            oldCategoryParentRow.ChildRows.Add(row);
        }
        /// <summary>
        /// Add a new row using its CheckBox editor to the property list
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        public void AddCheckBoxRow(string strKey, string strCaption, string description)
        {
            EditorRow row = this.CreateCheckBoxRow(strKey, strCaption, description);
            // Add a row!
            this.Rows.Add(row);
        }
        #endregion
        #region Public Method//AddChildCheckBoxRow
        /// <summary>
        /// Add a new row using its CheckBox editor to a parent row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strParentRowKey">parent row key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        public void AddChildCheckBoxRow(string strCategoryKey, string strParentRowKey, string strKey, string strCaption, string description)
        {
            EditorRow row = this.CreateCheckBoxRow(strCategoryKey, strKey, strCaption, description);
            // Add a row!
            CategoryRow oldCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            EditorRow oldParentEditorRow = (EditorRow)oldCategoryParentRow.ChildRows[strParentRowKey];
            if (oldParentEditorRow == null)
            {
                return;
            }
            oldParentEditorRow.ChildRows.Add(row);
        }

        /// <summary>
        /// Add a new row using its CheckBox editor to a parent row
        /// </summary>
        /// <param name="strParentRowKey">parent row key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        public void AddChildCheckBoxRow(string strParentRowKey, string strKey, string strCaption, string description)
        {
            EditorRow row = this.CreateCheckBoxRow(strKey, strCaption, description);
            // Add a row!
            EditorRow oldParentEditorRow = (EditorRow)this.Rows[strParentRowKey];
            if (oldParentEditorRow == null)
            {
                return;
            }
            oldParentEditorRow.ChildRows.Add(row);
        }
        #endregion
        #region Public Method//InsertCheckBoxRow
        /// <summary>
        /// Insert a new row using its CheckBox editor by row index
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <param name="index">Row index</param>
        public void InsertCheckBoxRow(string strCategoryKey, string strKey, string strCaption, string description, int index)
        {
            CategoryRow oldCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            if (index > oldCategoryParentRow.ChildRows.Count)
            {
                return;
            }
            EditorRow row = this.CreateCheckBoxRow(strCategoryKey, strKey, strCaption, description);
            // add a row!
            oldCategoryParentRow.ChildRows.Insert(row, index);
        }
        #endregion

        #region Private Method//CreateCheckBoxRow
        /// <summary>
        /// Crate a new row using its CheckBox editor for a category row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <returns>EditorRow</returns>
        private EditorRow CreateCheckBoxRow(string strCategoryKey, string strKey, string strCaption, string description)
        {
            // Check
            // check if different category link the same repository item
            this.CategoryKeyChecking(strCategoryKey, strKey);

            EditorRow row = this.CreateCheckBoxRowEx(strKey, strCaption, description);
            return row;
        }
        /// <summary>
        /// Crate a new row using its CheckBox editor for a Row
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="description">Description</param>
        /// <returns>EditorRow</returns>
        private EditorRow CreateCheckBoxRow(string strKey, string strCaption, string description)
        {
            // Check
            this.UniqueKeyChecking(strKey);
            EditorRow row = this.CreateCheckBoxRowEx(strKey, strCaption, description);
            return row;
        }

        private EditorRow CreateCheckBoxRowEx(string strKey, string strCaption, string description)
        {
            EditorRow row = new EditorRow();
            SXRepositoryItemCheckEdit checkBox = new SXRepositoryItemCheckEdit(this);
            ((System.ComponentModel.ISupportInitialize)(checkBox)).BeginInit();
            row.Name = strKey;
            row.Properties.FieldName = strKey;
            row.Properties.Caption = strCaption;
            row.Properties.RowEdit = checkBox;
            row.Tag = description;
            // 
            // checkBox
            // 
            checkBox.AutoHeight = false;
            checkBox.Name = strKey;

            this.RepositoryItems.Add(checkBox);
            ((System.ComponentModel.ISupportInitialize)(checkBox)).EndInit();
            return row;
        }
        #endregion

        #region Public Method//SetValueInCtrl
        /// <summary>
        /// Set row's value
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <param name="val">Row's value</param>
        public void SetValueInCtrl(string strKey, object val)
        {
            // The row is looked up by field name, not by row name; every row built here sets both
            // to the key, so either works for rows from this class. An empty key or no match
            // leaves the grid untouched.
            BaseRow baseRow = this.GetRowByFieldName(strKey);
            if (strKey == "" || baseRow == null)
            {
                return;
            }

            int nRowPropertiesCount = baseRow.RowPropertiesCount;
            // A row with more than one RowProperties holds several editors. Only the one whose
            // FieldName equals the key is set, and if none matches nothing is set at all: the
            // row-level Properties is never written as a fallback.
            if (nRowPropertiesCount > 1)//if it is multi-editor row
            {
                for (int i = 0; i < nRowPropertiesCount; i++)
                {
                    RowProperties rowProperties = baseRow.GetRowProperties(i);
                    if (rowProperties.FieldName == strKey)
                    {
                        rowProperties.Value = val;
                        return;
                    }
                }
                return;
            }
            // Single-editor rows keep their value on Properties; writing it here does not go
            // through the editor, so whether CellValueChanged is raised is up to the grid.
            baseRow.Properties.Value = val;
        }

        #endregion
        #region Public Method//GetValueFromCtrl
        /// <summary>
        /// Get row's value
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <returns>object</returns>
        public object GetValueFromCtrl(string strKey)
        {
            BaseRow baseRow = GetRowByFieldName(strKey);
            if (baseRow == null)
            {
                return null;
            }

            // This repeats the null test above; for an empty key the field-name lookup decides
            // first.
            if (strKey == "" || baseRow == null)
            {
                return null;
            }

            int nRowPropertiesCount = baseRow.RowPropertiesCount;
            if (nRowPropertiesCount > 1)//if it is multi-editor row
            {
                for (int i = 0; i < nRowPropertiesCount; i++)
                {
                    RowProperties rowProperties = baseRow.GetRowProperties(i);
                    if (rowProperties.FieldName == strKey)
                    {
                        return rowProperties.Value;
                    }
                }
            }
            else
            {
                return baseRow.Properties.Value;
            }
            // Reached only for a multi-editor row with no field name equal to the key.
            return null;
        }

        #endregion

        #region Public Method//EnableRow
        /// <summary>
        /// Set the row enabled or disabled
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <param name="IsEnabled">True to enable</param>
        public void EnableRow(string strKey, bool IsEnabled)
        {
            // An unknown key gives null and throws NullReferenceException; a category row makes
            // the cast throw. The int overload swallows both.
            EditorRow row = (EditorRow)FindRow(strKey);
            row.Enabled = IsEnabled;
        }
        /// <summary>
        /// Enable or disable all the rows in the list
        /// </summary>
        /// <param name="IsEnabled">True to enable all rows</param>
        public void EnableList(bool IsEnabled)
        {
            if (this.Rows.Count > 0)
            {
                EnableList(this.Rows, IsEnabled);
            }
        }
        /// <summary>
        /// Enable or disable the rows 
        /// </summary>
        /// <param name="rows">Rows to be disable</param>
        /// <param name="isEnabled">True to enable</param>
        private void EnableList(VGridRows rows, bool isEnabled)
        {
            if (rows.Count > 0)
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    // Children are handled before their parent, at every depth. Category rows
                    // themselves are never disabled, only editor rows in them.
                    if (rows[i].ChildRows.Count > 0)
                    {
                        EnableList(rows[i].ChildRows, isEnabled);
                    }
                    if (rows[i] is EditorRow)
                    {
                        // The row is found again by name through the field-name lookup, which
                        // works because rows built here use the key for both.
                        EnableRow(rows[i].Name, isEnabled);
                    }
                }
            }
        }
        #endregion

        #region Public Method//RenameRow
        /// <summary>
        /// Rename the row caption
        /// </summary>
        /// <param name="rowKey">Row key</param>
        /// <param name="newCaption">The caption of row</param>
        public void RenameRow(string rowKey, string newCaption)
        {
            // An unknown key or a category row throws here; use RenameCategoryRow for categories.
            EditorRow row = (EditorRow)FindRow(rowKey);
            row.Properties.Caption = newCaption;
        }
        #endregion
        #region Public Method//RenameCategoryRow
        /// <summary>
        /// Rename the category caption
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="newCaption">The caption of category</param>
        public void RenameCategoryRow(string strCategoryKey, string newCaption)
        {
            // Only top-level categories are found; a sub-category key gives null and throws.
            CategoryRow oldCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            oldCategoryParentRow.Properties.Caption = newCaption;
        }
        #endregion

        #region Public Method//SetRowVisible
        /// <summary>
        /// Set a row visible or not
        /// </summary>
        /// <param name="rowKey">Row key</param>
        /// <param name="IsVisible">True to make it visible</param>
        public void SetRowVisible(string rowKey, bool IsVisible)
        {
            EditorRow row = (EditorRow)FindRow(rowKey);
            row.Visible = IsVisible;
        }
        #endregion
        #region Public Method//SetCategoryRowVisible
        /// <summary>
        /// Set a category row visible or not
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="IsVisible">True to make it visible</param>
        public void SetCategoryRowVisible(string strCategoryKey, bool IsVisible)
        {
            CategoryRow oldCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            oldCategoryParentRow.Visible = IsVisible;
        }
        #endregion

        #region Public Method//ResetRowDescription
        /// <summary>
        /// Reset the description of row
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        /// <param name="description">The new description of the row</param>
        /// <param name="IsAppend"> True append,False replace</param>
        public void ResetRowDescription(string strCategoryKey, string strKey, string description, bool IsAppend)
        {
            CategoryRow oldCategoryParentRow = (CategoryRow)this.Rows[strCategoryKey];
            // The row is searched for only among the category's direct children; a missing row
            // throws. Appending needs a non-null Tag.
            EditorRow oldEditorRow = (EditorRow)oldCategoryParentRow.ChildRows.GetRowByFieldName(strKey);
            if (IsAppend)
            {
                string strDesc = oldEditorRow.Tag.ToString();
                strDesc += description;
                oldEditorRow.Tag = strDesc;
            }
            else
            {
                oldEditorRow.Tag = description;
            }
        }
        #endregion

        #region Public Method//ClearList
        /// <summary>
        /// Clear all the rows and the repositiory items
        /// </summary>
        public void ClearList()
        {
            // The flag is raised before the rows are cleared so focus changes raised during the
            // clear are ignored; it is reset afterwards, so an exception in Clear would leave it
            // set.
            bStartClear = true;
            this.Rows.Clear();
            this.RepositoryItems.Clear();
            if (rowkeyMap != null)
            {
                // The map is emptied but kept, so MapRowToKey still works without calling
                // InitializeRowKeyMap again.
                rowkeyMap.Clear();
            }
            bStartClear = false;
        }
        #endregion

        #region Public Method//SetWidth
        /// <summary>
        /// Set the width of head and data cell of the property list
        /// </summary>
        /// <param name="headerWidth">Whidth in pixels of head</param>
        /// <param name="dataWidth">Whidth in pixels of data cell</param>
        public void SetWidth(int headerWidth, int dataWidth)
        {
            this.RowHeaderWidth = headerWidth;
            this.RecordWidth = dataWidth;
        }
        /// <summary>
        /// Set the width of head cell of the poperty list
        /// </summary>
        /// <param name="percentHeaderWidth">The percent of head cell width in the poperty list</param>
        public void SetWidth(double percentHeaderWidth)
        {
            // The ratio is of the parent's width, for example 0.4 with a 500-pixel parent gives
            // 200. The control must already have a parent.
            this.RowHeaderWidth = (int)(this.Parent.Width * percentHeaderWidth);
        }
        #endregion
        #region Public Method//ExpandRow
        /// <summary>
        /// Expand or collapse a row 
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <param name="bExpand">True to expand the row</param>
        public void ExpandRow(string strKey,bool bExpand)
        {
            // Only top-level rows are found by key here, unlike the field-name lookups elsewhere.
            BaseRow oldRow = this.Rows[strKey];
            oldRow.Expanded = bExpand;
        }
        /// <summary>
        /// Expand or collapse a row
        /// </summary>
        /// <param name="row">Row index</param>
        /// <param name="bExpand">True to expand the row</param>
        public void ExpandRow(int row,bool bExpand)
        {
            try
            {
                if (rowkeyMap != null)
                {
                    // An unmapped index throws KeyNotFoundException, which the empty catch
                    // swallows, so nothing happens.
                    string strKey = rowkeyMap[row];
                    ExpandRow(strKey, bExpand);
                }
            }
            catch(Exception)
            {
            }
        }
        #endregion

        #region Public Method//Get Repository Item
        /// <summary>
        /// Get RepositoryItem by row key
        /// </summary>
        /// <param name="key">Row key</param>
        /// <returns>RepositoryItem </returns>
        public RepositoryItem this[string key]
        {
            get
            {
                RepositoryItem ri = this.RepositoryItems[key];
                if (ri == null)
                {
                    return null;
                }
                return ri;
            }
        }

        /// <summary>
        /// Get RepositoryItem by row index
        /// </summary>
        /// <param name="row">Index of row</param>
        /// <returns>RepositoryItem (Read Only)</returns>
        public RepositoryItem this[int row]
        {
            get
            {
                string strKey = "";
                try
                {
                    if (rowkeyMap != null)
                    {
                        strKey = rowkeyMap[row];
                    }
                }
                catch (Exception)
                {
                    return null;
                }
                // With no map the key stays empty and the lookup is by "".
                RepositoryItem ri = this.RepositoryItems[strKey];
                if (ri == null)
                {
                    return null;
                }
                return ri;
            }
        }
        #endregion

        #region Event//PropertyList_FocusedRowChanged
        /// <summary>
        /// Event when FocusedRow changed in parent form
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">FocusedRowChangedEventArgs</param>
        public void PropertyList_FocusedRowChanged(object sender, DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventArgs e)
        {
            // While ClearList is running, the grid can move focus as rows are removed; this flag
            // stops handlers from seeing rows that are being torn down.
            if (bStartClear == true)
            {
                return;
            }

            if (RowItemFocusChanged != null)
            {
                if (sender.GetType() == typeof(PropertyList))
                {
                    PropertyListEventArgs ea = new PropertyListEventArgs(e);
                    // A null new row, for example when focus leaves all rows, raises no event at
                    // all, so handlers never receive a CurrentRow of null from this path.
                    if (e.Row != null)
                    {
                        ea.CurrentRow = e.Row.Properties.FieldName;
                        if (e.OldRow != null)
                        {
                            ea.PreviousRow = e.OldRow.Properties.FieldName;
                            ea.OldValue = e.OldRow.Properties.Value;
                        }

                        if (ea.CurrentRow != null)
                        {
                            ea.Value = e.Row.Properties.Value;
                            // The sender is known to be a PropertyList because of the type test
                            // above, so the cast cannot fail here.
                            PropertyList pl = (PropertyList)sender;
                            BaseRow br = pl.GetRowByFieldName(ea.CurrentRow);
                            if (isPropWindowParent == true)
                            {
                                if (br != null)
                                {
                                    // Only editor rows carry a description string in Tag; category
                                    // rows are skipped. The exact type test also skips any
                                    // subclass of EditorRow.
                                    if (br.GetType() == typeof(EditorRow) || br.GetType() == typeof(MultiEditorRow))
                                    {
                                        string strRowTag = (string)br.Tag;
                                        ShowDescriptionInPanel(strRowTag);
                                    }
                                }
                            }
                        }
                        RowItemFocusChanged(sender, ea);
                    }
                }
            }
        }
        /// <summary>
        /// Event when cell value changed
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">CellValueChangedEventArgs</param>
        private void PropertyList_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // The grid's own CellValueChanged is forwarded through the re-declared event of the
            // same name, so subscribers to this class receive both grid edits and changes raised
            // by FireCellValueChanged.
            if (CellValueChanged != null)
            {
                CellValueChanged(sender, e);
            }
        }

        #endregion
        #region Private Method//CategoryKeyChecking
        /// <summary>
        /// Checking if key is a unique key
        /// </summary>
        /// <param name="strCategoryKey">Category key</param>
        /// <param name="strKey">Row key</param>
        private void CategoryKeyChecking(string strCategoryKey,string strKey)
        {
            // A missing category skips the check, so the call carries on with no error at this
            // point.
            if (this.Rows[strCategoryKey] == null)
            {
                return;
            }
            this.UniqueKeyChecking(strKey);
        }
        #endregion
        #region Private Method//UniqueKeyChecking
        /// <summary>
        /// Checking if key is a  unique key
        /// </summary>
        /// <param name="strKey">Row key</param>
        private void UniqueKeyChecking(string strKey)
        {
            if (strKey == null)
            {
                return;
            }

            // check if row key is unique
            RepositoryItem ri = this.RepositoryItems[strKey];
        }
        #endregion
        #region Private Method//FindRow
        /// <summary>
        /// Find a row by key
        /// </summary>
        /// <param name="strKey">Row key</param>
        /// <returns>BaseRow</returns>
        private BaseRow FindRow(string strKey)
        {
            // Keys are matched against field names anywhere in the grid; an empty key always gives
            // null.
            BaseRow bRow = this.GetRowByFieldName(strKey);
            if (strKey == "" || bRow == null)
            {
                return null;
            }
            return bRow;
        }
        #endregion
        #region Private Method//ShowDescriptionInPanel
        /// <summary>
        /// Show description of the current row in the labe of parent form
        /// </summary>
        /// <param name="strRow">Row description</param>
        private void ShowDescriptionInPanel(string strRow)
        {
        }
        #endregion

        #region Private Method//SetRowAlignmentLeft
        /// <summary>
        /// Set the row editor alignment left
        /// </summary>
        private void SetRowAlignmentLeft(EditorRow row)
        {
            row.Appearance.Options.UseTextOptions = true;
            row.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        }

        #endregion
        #region Event//RowItemFocusChanged
        /// <summary>
        /// FocusedRow changed event
        /// </summary>
        public event PropertyListEventHandler RowItemFocusChanged;
        #endregion
        #region Event//_RowItemValueChanged
        /// <summary>
        /// Row Item changed event
        /// </summary>
        public event PropertyListEventHandler _RowItemValueChanged;
        #endregion
        #region Event//CellValueChanged
        /// <summary>
        /// Cell value changed event
        /// </summary>
        public event CellValueChangedEventHandler CellValueChanged;
        #endregion

        #region Call_back methods
        /// <summary>
        /// Func for PropertyListEventHandler
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">PropertyListEventArgs</param>
        internal void RowItemValueChanged(object sender, PropertyListEventArgs e)
        {
            if (_RowItemValueChanged != null)
            {
                _RowItemValueChanged(sender, e);
            }
        }
        /// <summary>
        /// Change cell value with object
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="value">Value to be changed</param>
        /// <param name="row">Row to be changed</param>
        internal void FireCellValueChanged(object sender, object value, BaseRow row)
        {
            // The record and cell indices are fixed at zero, so handlers see record 0 and the
            // row's first cell whatever editor raised the change.
            CellValueChangedEventArgs ce = new CellValueChangedEventArgs(row, 0, 0, value);
            if (CellValueChanged != null)
            {
                CellValueChanged(sender, ce);
            }
        }
        /// <summary>
        /// Change focus of the PropertyList with a PropertyListEventArgs 
        /// </summary>
        /// <param name="currentRow">Current row key</param>
        /// <param name="previousRow">Previous row key</param>
        internal void FireRowItemFocusChanged(string currentRow, string previousRow)
        {
            if (RowItemFocusChanged != null)
            {
                // Closing the editor and pushing the focused record first commits any pending
                // edit, so the Value read below is the edited value rather than the one from
                // before the edit.
                this.CloseEditor();
                this.UpdateFocusedRecord();

                PropertyListEventArgs ea = new PropertyListEventArgs(new EventArgs());
                ea.CurrentRow = currentRow;
                ea.PreviousRow = previousRow;

                // The current row must exist; an unknown key gives a null row and the next line
                // throws before the null test further down is reached.
                BaseRow cr = this.GetRowByFieldName(currentRow);
                // OldValue and Value are read from the same row at the same moment, so on this
                // path they are always equal.
                ea.OldValue = cr.Properties.Value;
                ea.Value = cr.Properties.Value;
                if (isPropWindowParent == true)
                {
                    if (cr != null)
                    {
                        if (cr.GetType() == typeof(EditorRow) || cr.GetType() == typeof(MultiEditorRow))
                        {
                            string strRowTag = (string)cr.Tag;
                            ShowDescriptionInPanel(strRowTag);
                        }
                    }
                }
                RowItemFocusChanged(this, ea);
            }
        }
        #endregion

        #region delegate
        /// <summary>
        /// PropertyList delegate
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">PropertyListEventArgs</param>
        [Serializable]
        public delegate void PropertyListEventHandler(object sender, PropertyListEventArgs e);
        #endregion

        #region Globals
        /// <summary>
        /// Row index to row key map
        /// </summary>
        private Dictionary<int, string> rowkeyMap;
        /// <summary>
        /// Running index used while regenerating the row key map
        /// </summary>
        private int reGenMapIndex;
        /// <summary>
        /// True while the list is being cleared
        /// </summary>
        private bool bStartClear;
        /// <summary>
        /// True to show row description in the parent Properties Window
        /// </summary>
        private bool isPropWindowParent = true;
        #endregion
        /// <summary>
        /// Initialize row key map
        /// </summary>
        public void InitializeRowKeyMap()
        {
            rowkeyMap = new Dictionary<int, string>();
        }
        /// <summary>
        /// Map row key and step map
        /// </summary>
        /// <param name="row">Step index map</param>
        /// <param name="key">Row key</param>
        /// <returns>True if the row was mapped</returns>
        public bool MapRowToKey(int row, string key)
        {
            // The first mapping of an index wins; a duplicate index returns false and the key is
            // not replaced. False also comes back before InitializeRowKeyMap has run.
            if (rowkeyMap != null && rowkeyMap.ContainsKey(row) != true)
            {
                rowkeyMap.Add(row, key);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Get row value
        /// </summary>
        /// <param name="row">Row</param>
        /// <returns>Row value</returns>
        public object GetValueFromRow(int row)
        {
            // Get key 
            try
            {
                if (rowkeyMap != null)
                {
                    // An unmapped index is caught and reported as null, which cannot be told apart
                    // from a row whose value is null.
                    string strKey = rowkeyMap[row];
                    return this.GetValueFromCtrl(strKey);
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }
        /// <summary>
        /// Get Multi Editor Row value
        /// </summary>
        /// <param name="rowNo">Index of the row</param>
        /// <returns>object[]</returns>
        public object[] GetValueFromMultiCtrlRow(int rowNo)
        {
            // Get key 
            try
            {
                if (rowkeyMap != null)
                {
                    string strKey = rowkeyMap[rowNo];
                    BaseRow br = this.GetRowByFieldName(strKey);
                    // A single-editor row gives null, not a one-element array; an unknown key
                    // throws inside the try and also gives null.
                    int rowPropCount = br.RowPropertiesCount;
                    if (rowPropCount > 1)
                    {
                        object[] paramValue = new object[rowPropCount];
                        for (int i = 0; i < rowPropCount; i++)
                        {
                            RowProperties rowProperties = br.GetRowProperties(i);
                            paramValue[i] = this.GetValueFromCtrl(rowProperties.FieldName);
                        }
                        return paramValue;
                    }
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }
        /// <summary>
        /// Set row value
        /// </summary>
        /// <param name="row">row key</param>
        /// <param name="value">value</param>
        public void SetValueInRow(int row, object value)
        {
            // Get key 
            try
            {
                if (rowkeyMap != null)
                {
                    string strKey = rowkeyMap[row];
                    this.SetValueInCtrl(strKey, value);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Enable/Disable row
        /// </summary>
        /// <param name="row">row key</param>
        /// <param name="IsEnabled">Is enabled</param>
        public void EnableRow(int row, bool IsEnabled)
        {
            // Get key 
            try
            {
                if (rowkeyMap != null)
                {
                    string strKey = rowkeyMap[row];
                    this.EnableRow(strKey, IsEnabled);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Rename the row
        /// </summary>
        /// <param name="row">row key</param>
        /// <param name="newCaption">new caption</param>
        public void RenameRow(int row, string newCaption)
        {
            // Get key 
            try
            {
                if (rowkeyMap != null)
                {
                    string strKey = rowkeyMap[row];
                    this.RenameRow(strKey, newCaption);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// set row visible/Invisible
        /// </summary>
        /// <param name="row">row key</param>
        /// <param name="IsVisible">Is visible</param>
        public void SetRowVisible(int row, bool IsVisible)
        {
            // Get key 
            try
            {
                if (rowkeyMap != null)
                {
                    string strKey = rowkeyMap[row];
                    this.SetRowVisible(strKey, IsVisible);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Regenerate keyMap
        /// </summary>
        public void RegenerateRowToKeyMap()
        {
            Dictionary<int, string> rowMap = new Dictionary<int, string>();
            // The running index is reset so that numbering always starts at zero; ReMapRows adds
            // to it while walking the rows.
            reGenMapIndex = 0;
            for (int bri = 0; bri < this.Rows.Count; bri++)
            {
                if (this.Rows[bri] is CategoryRow)
                {
                    ReMapRows((CategoryRow)Rows[bri], rowMap);
                }
                else if (this.Rows[bri] is EditorRow)
                {
                    ReMapRows((EditorRow)Rows[bri], rowMap);
                }
            }
            // The new map replaces the old one only after the walk is done, so earlier manual
            // mappings are dropped.
            rowkeyMap = rowMap;
        }
    }// end of class PropertyList
}// end of namespace Bentley.Structural.PropertyCatalog.UI
