/*
 * Shows markup columns in an editable list view whose column order, widths and show-all flag are
 * read from persistent settings when the control is built and written back when the parent form
 * closes. The constructor stores the instance for GetInstance, subscribes to the form's closing
 * event and calls Initialize. Initialize has CreateDisplayedColumnList sort the column templates
 * by saved position, then adds one header per column. The item menu and the header menu share the
 * single ContextMenuStrip property, so the mouse handlers swap it depending on where the right
 * click lands.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Bentley.UI.Controls.WinForms;

namespace Bentley.MarkupManager
{
    /// <summary>
    /// Derived class of ListViewEdit.
    /// Supports user defined columns of text.
    /// </summary>
    public class ListViewCustomColumns : ListViewEdit
    {
        /// <summary>
        /// Holds the most recently constructed instance; GetInstance returns it, and it is null
        /// until a constructor has run.
        /// </summary>
        private static ListViewCustomColumns s_this;
        ColumnListType m_colListType;

        MarkupManagerForm m_parentForm;

        public bool m_viewAll;

        System.Collections.Generic.List<ColumnInfo> m_displayedColumnList;
        System.Collections.Generic.List<int> m_selectedItemIdList;

        /// <summary>
        /// The two menus are assigned to the one ContextMenuStrip property in turn; whichever was
        /// assigned last stays active until a mouse handler swaps it.
        /// </summary>
        ContextMenuStrip m_contextMenuStrip;
        ContextMenuStrip m_headerContextMenuStrip;

        /// <summary>
        /// Construct new ListViewCustomColumns.
        /// </summary>
        /// <param name="parentForm"></param>
        /// <param name="colListType"></param>
        public ListViewCustomColumns(MarkupManagerForm parentForm, ColumnListType colListType)
        {
            s_this = this;
            m_parentForm = parentForm;

            m_colListType = colListType;

            m_viewAll = false;

            m_selectedItemIdList = new List<int>();

            m_displayedColumnList = new List<ColumnInfo>();

            // Column widths, positions and the show-all flag are only saved through this
            // subscription.
            m_parentForm.FormIsClosing += new EventHandler(FormIsClosingHandler);

            Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public void FormIsClosingHandler(object sender, EventArgs e)
        {
            if (sender is MarkupManagerForm)
            {
                MarkupManagerAddIn markupManager = MarkupManagerAddIn.GetInstance();

                MarkupManagerAddIn.MainForm.FormIsClosing -= new EventHandler(FormIsClosingHandler);
                MarkupManagerAddIn.PersistentSettings.SetBoolValue("AppListViewShowAll", m_viewAll);

                ColumnInfo colInfo;
                string registryEntryName;

                // Each header's Tag holds the ColumnInfo set in Initialize, so its Id gives a
                // settings key that does not change when the user drags the column; DisplayIndex
                // is stored as the position.
                foreach (ColumnHeader colHeader in Columns)
                {
                    colInfo = (ColumnInfo)colHeader.Tag;

                    registryEntryName = string.Format("Column{0}Width", colInfo.Id);
                    MarkupManagerAddIn.PersistentSettings.SetIntValue(registryEntryName, colHeader.Width);

                    registryEntryName = string.Format("Column{0}Position", colInfo.Id);
                    MarkupManagerAddIn.PersistentSettings.SetIntValue(registryEntryName, colHeader.DisplayIndex);
                }
            }

        }
        public static ListViewCustomColumns GetInstance()
        {
            return s_this;
        }

        /// <summary>
        /// Get/set whether to view all markups (true) or only active ones (false).
        /// </summary>
        public bool ViewAll
        {
            get { return m_viewAll; }
            set
            {
                m_viewAll = value;
            }
        }

        public void SetContextMenu(ContextMenuStrip ctxMenu)
        {
            m_contextMenuStrip = ctxMenu;

            ContextMenuStrip = m_contextMenuStrip;
        }

        /// <summary>
        /// Assigning the header menu makes it the active menu until the next right button down in
        /// the item area.
        /// </summary>
        public void SetHeaderContextMenu(ContextMenuStrip ctxMenu)
        {
            m_headerContextMenuStrip = ctxMenu;

            ContextMenuStrip = m_headerContextMenuStrip;
        }

        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            base.OnColumnClick(e);
        }

        protected override void WndProc(ref Message m)
        {
            int WM_LBUTTONDOWN = 0x0201;
            int WM_RBUTTONDOWN = 0x0204;
            int WM_MBUTTONDOWN = 0x0207;
            int WM_LBUTTONUP = 0x0202;
            int WM_RBUTTONUP = 0x0205;
            int WM_MBUTTONUP = 0x0208;
            int WM_LBUTTONDBLCLK = 0x0203;
            int WM_RBUTTONDBLCLK = 0x0206;
            int WM_MBUTTONDBLCLK = 0x0209;

            // Restores the item menu before the message is handled, so a right click on the rows
            // does not show the header menu left over from a header click.
            if (m.Msg == WM_RBUTTONDOWN)
            {
                ContextMenuStrip = m_contextMenuStrip;
            }

            if (m.Msg == WM_LBUTTONDOWN || m.Msg == WM_RBUTTONDOWN || m.Msg == WM_MBUTTONDOWN ||
                m.Msg == WM_LBUTTONUP || m.Msg == WM_RBUTTONUP || m.Msg == WM_MBUTTONUP ||
                m.Msg == WM_LBUTTONDBLCLK || m.Msg == WM_RBUTTONDBLCLK || m.Msg == WM_MBUTTONDBLCLK)
            {
                // The low word of LParam is x and the high word is y, e.g. 0x00320014 gives x = 20
                // and y = 50.
                int xPos = m.LParam.ToInt32() & 0xffff;
                int yPos = m.LParam.ToInt32() >> 16;

                ListViewItem item = this.GetItemAt(xPos, yPos);

                // We don't want mouse related events to be triggered if the user isn't
                // directly on any of the active items.
                if (item == null)
                    return;
            }

            // Mouse messages reach the base class only when they land on an item; every other
            // message always does.
            base.WndProc(ref m);
        }

        public void listView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ContextMenuStrip = m_contextMenuStrip;
            }
        }

        public void listView_ColumnRightClick(object sender, ListViewEx.RightClickEventArgs e)
        {
            ContextMenuStrip = m_headerContextMenuStrip;
        }
        public void listView_ColumnReordered(object sender, ColumnReorderedEventArgs e)
        {
            // Blocks any drag from or onto display slot 0, so the first column always stays first.
            if (e.OldDisplayIndex == 0 || e.NewDisplayIndex == 0)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Adds to whatever m_displayedColumnList already holds; the constructor calls it once,
        /// while the list is still empty.
        /// </summary>
        private void CreateDisplayedColumnList()
        {
            MarkupManagerAddIn addIn = MarkupManagerAddIn.GetInstance();

            ColumnInfoManager colInfoMgr = ColumnInfoManager.GetInstance(m_colListType);
            int colCount = colInfoMgr.GetTotalColumns();

            List<int> prevPosList = new List<int>();
            List<ColumnInfo> tempList = new List<ColumnInfo>();
            // Columns are appended only when their saved position is at least minPos, which then
            // becomes that position, so minPos is the largest position seen so far and prevPosList
            // stays in ascending order.
            int minPos = -1;

            for (int i = 0; i < colCount; ++i)
            {
                ColumnInfo colInfoTemplate = colInfoMgr.GetColumnInfo(i);
                ColumnInfo colInfo = (ColumnInfo)colInfoTemplate.Clone();

                string registryEntryName = string.Format("Column{0}Position", colInfoTemplate.Id);
                int curPos = MarkupManagerAddIn.PersistentSettings.GetIntValue(registryEntryName, -1);

                // A column with no saved position goes to tempList and is placed after every
                // column that has one, in the manager's order.
                if (curPos == -1)
                {
                    tempList.Add(colInfo);
                }
                else if (curPos < minPos)
                {
                    // curPos is below the last entry, so a slot exists. For example, saved
                    // positions 2, 0, 1 for A, B, C give [A], then B before A as [B, A], then C at
                    // j = 1 as [B, C, A].
                    int insertIndex = 0;
                    for (int j = 0; j < prevPosList.Count; j++)
                    {
                        if (curPos <= prevPosList[j])
                        {
                            insertIndex = j;
                            break;
                        }
                    }
                    m_displayedColumnList.Insert(insertIndex, colInfo);
                    prevPosList.Insert(insertIndex, curPos);
                }
                else
                {
                    m_displayedColumnList.Add(colInfo);
                    prevPosList.Add(curPos);
                    minPos = curPos;
                }
            }

            // Add the tempList, beginning on the right hand side of the already
            // constructed total list.
            for (int i = 0; i < tempList.Count; ++i)
                m_displayedColumnList.Add(tempList[i]);

            tempList.Clear();
            prevPosList.Clear();
        }

        /// <summary>
        /// Initialize ListView object to have default functionality.
        /// </summary>
        public void Initialize()
        {
            MarkupManagerAddIn addIn = MarkupManagerAddIn.GetInstance();

            // Building the list first means the Columns collection is filled in saved display
            // order, so the saved positions need not be applied to DisplayIndex afterwards.
            CreateDisplayedColumnList();

            string registryEntryName;

            // Add the columns
            for (int i = 0; i < m_displayedColumnList.Count; ++i)
            {
                ColumnInfo colInfo = m_displayedColumnList[i];
                int defaultSize = colInfo.Width;

                ColumnHeader colHeader = new ColumnHeader();
                registryEntryName = string.Format("Column{0}Width", colInfo.Id);
                // Uses the saved width when there is one, otherwise the template's width.
                colHeader.Width = MarkupManagerAddIn.PersistentSettings.GetIntValue(registryEntryName, defaultSize);

                // The Id string becomes the column key. Drawing code finds a column through
                // Columns.IndexOfKey, so this name must match the key it looks up.
                colHeader.Name = colInfo.Id.ToString();
                colHeader.Text = colInfo.Name;
                colHeader.TextAlign = colInfo.Alignment;
                colHeader.Tag = colInfo;

                this.Columns.Add(colHeader);
            }

            // Runs after the columns exist. A flag that was never saved defaults to showing only
            // active markups.
            ViewAll = MarkupManagerAddIn.PersistentSettings.GetBoolValue("AppListViewShowAll", false);
        }
    }
}
