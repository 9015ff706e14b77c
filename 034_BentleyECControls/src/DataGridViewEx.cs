using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Permissions;
using Bentley.UI.Controls.WinForms;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// This class extends the DataGridView control to render an error in case of Validation Error.
    /// </summary>
    public class DataGridViewEx : DataGridView
    {
        #region Member variables...

        /// <summary>
        /// True while the error icon and message are drawn and the grid shows the error colours.
        /// </summary>
        private bool m_error = false;
        /// <summary>
        /// Colour to restore when the error state ends. OnBackgroundColorChanged keeps it current,
        /// except while IsError changes the colour.
        /// </summary>
        Color m_backgroundColor;
        /// <summary>
        /// Row header visibility saved on entering the error state; null means nothing is saved.
        /// </summary>
        bool? m_rowHeadersVisible;
        private string m_errorString = string.Empty;
        /// <summary>
        /// True only while IsError sets BackgroundColor, so that colour is not kept as the one to
        /// restore.
        /// </summary>
        bool m_settingBackColor = false;
        /// <summary>
        /// Each entry must match the full key combination passed to ProcessCmdKey.
        /// </summary>
        List<Keys> m_shortcutKeys = new List<Keys>();

        #endregion

        /// <summary>
        /// Initialize Data Grid View.
        /// </summary>
        public DataGridViewEx()
        {
            m_backgroundColor = BackgroundColor;
        }

        #region Error Properties

        /// <summary>
        /// Set false to turn off Error.It also hides Error icon and message.
        /// </summary>
        public bool IsError
        {
            get
            {
                return m_error;
            }
            set
            {
                // if current error condition is different from existing, refresh the control!
                if (m_error != value)
                {
                    // Acts only on a change, so setting true twice never re-saves the row header
                    // state that the first call hid.
                    m_error = value;
                    // Must be raised before BackgroundColor is assigned, because
                    // OnBackgroundColorChanged runs during that assignment.
                    m_settingBackColor = true;
                    if (m_error)
                    {
                        BackgroundColor = SystemColors.Window;

                        // Selectors don't look as dramatic in this color, so lets hide them...
                        if (null == m_rowHeadersVisible)
                        {
                            // Saved only once, so the visibility hidden here is the one restored.
                            m_rowHeadersVisible = RowHeadersVisible;
                        }
                        RowHeadersVisible = false;
                    }
                    else
                    {
                        BackgroundColor = m_backgroundColor;
                        if (null != m_rowHeadersVisible)
                        {
                            RowHeadersVisible = m_rowHeadersVisible.Value;
                        }
                        // Cleared so the next error saves the visibility current at that time.
                        m_rowHeadersVisible = null;
                    }
                    m_settingBackColor = false;

                    // A hidden grid is repainted when it is shown, so the refresh is skipped.
                    if (Visible)
                        Refresh();
                }
            }
        }

        /// <summary>
        /// Text for message to be displayed along with error icon. The control is refreshed when it is visible
        /// and in error state.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return m_errorString;
            }
            set
            {
                m_errorString = value;
                // The message is drawn only in the error state, so other changes need no repaint.
                if (Visible && IsError)
                    Refresh();
            }
        }

        /// <summary>
        /// This method resets the error message and sets IsError = true
        /// </summary>
        /// <param name="errorMessage"></param>
        public void SetErrorMessage(string errorMessage)
        {
            // Stored before IsError so the refresh in that setter paints the new text.
            m_errorString = errorMessage;
            IsError = true;
        }
        #endregion

        #region Overrides...

        /// <summary>
        /// Raised before the grid is painted.
        /// </summary>
        internal event EventHandler Painting;

        /// <summary>
        /// Handle shortcut key
        /// </summary>
        internal event KeyEventHandler ShortcutKeyPress;

        /// <summary>
        /// Add/Remove shortcut key
        /// </summary>
        internal List<Keys> ShortcutKeys
        {
            get { return m_shortcutKeys; }
        }

        /// <summary>
        /// Raises the Painting event before the grid is painted.
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // Raised before the base paint so handlers can update the grid before it is drawn.
            if (null != Painting)
                Painting(this, EventArgs.Empty);
            base.OnPaint(pe);
        }

        /// <summary>
        /// Draw error icon and message in grid background.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="clipBounds"></param>
        /// <param name="gridBounds"></param>
        protected override void PaintBackground(Graphics graphics, Rectangle clipBounds, Rectangle gridBounds)
        {
            // The error is drawn after the base background so it sits on top of it.
            base.PaintBackground(graphics, clipBounds, gridBounds);
            
            //Draw Error
            if (IsError)
            {
                Size iconSize = new Size(16, 16);

                // Example: bounds 400x300 with a 23-pixel header give (0,23,400,277), then
                // (10,33,380,257) after the inset. The icon goes at (10,33) and the text in
                // (30,33,360,257).
                Rectangle targetRectangle = new Rectangle(0, 0, gridBounds.Width, gridBounds.Height);

                //If grid has columns, we need to consider the height of column header.
                if (ColumnHeadersVisible && Columns.Count > 0)
                {
                    // The header offsets the area only when columns exist; an empty grid uses the
                    // full height.
                    targetRectangle.Y = ColumnHeadersHeight;
                    targetRectangle.Height -= ColumnHeadersHeight;
                }

                //Move the start cordinates of a MessageBox.
                targetRectangle.Inflate(-10, -10);

                //target rectangle for icon should start 10 pixels from left and top of background rectangle.
                graphics.DrawIcon(SystemIcons.Error, new Rectangle(targetRectangle.Left, targetRectangle.Top, iconSize.Width, iconSize.Height));
                using (Font fontBold = new Font(ControlDefaults.Font, FontStyle.Bold))
                {
                    using (Brush fontBrush = new SolidBrush(Color.Red))
                    {
                        // Text starts 4 pixels right of the 16-pixel icon and wraps within the
                        // rest of the inset area.
                        graphics.DrawString(ErrorMessage, fontBold, fontBrush, new Rectangle(targetRectangle.Left + (iconSize.Width + 4), targetRectangle.Top, targetRectangle.Width - (iconSize.Width + 4), targetRectangle.Height));
                    }
                }
            }
        }

        /// <summary>
        /// Make sure to refresh, otherwise the error icon and message will disappear when control is resized
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The message layout depends on the grid size, so the whole control is repainted.
            if (IsError)
                Refresh();
        }

        /// <summary>
        /// The BackColor is changed by us, and is not the backcolor to store and apply when we show the grid.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBackgroundColorChanged(EventArgs e)
        {
            base.OnBackgroundColorChanged(e);
            // Only colours set by callers are remembered; the colour set by IsError is ignored.
            if (!m_settingBackColor)
            {
                m_backgroundColor = BackgroundColor;
            }
        }
        
        /// <summary>
        /// Method used to listen for shortcut keys
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // keyData includes modifiers, so an entry such as Keys.Control | Keys.C must match
            // exactly. The event is raised and the key still goes on to base processing.
            if (m_shortcutKeys.Contains(keyData) && null != ShortcutKeyPress)
            {
                KeyEventArgs e = new KeyEventArgs(keyData);
                ShortcutKeyPress(this, e);
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Handles mouse messages to disable single click editing of check box columns.
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            int WM_LBUTTONDOWN = 0x201;
            int WM_LBUTTONDBLCLICK = 0x203;
            int MK_LBUTTON = 0x0001;
            if (m.Msg == WM_LBUTTONDOWN || m.Msg == WM_LBUTTONDBLCLICK)
            {
                // Only a plain left click, with no other flags in wParam, is filtered; Shift or
                // Ctrl clicks pass through.
                if ((int)m.WParam == MK_LBUTTON)
                {
                    // lParam carries the client x in the low word and y in the high word.
                    int val = m.LParam.ToInt32();
                    int xpos = val & 0xffff;
                    int ypos = val >> 16;
                    // Swallowing the message keeps a checkbox cell from toggling on a click;
                    // header clicks still reach the grid.
                    if ((HitTest(xpos, ypos).Type != DataGridViewHitTestType.ColumnHeader) && IsCheckBoxColumn(xpos, ypos))
                        return;
                }
            }
            base.WndProc(ref m);
        }

        #endregion

        #region Not Supported Methods

        /// <summary>
        /// Not Supported. This datagrid control is loaded with classes. 
        /// </summary>
        new public bool AllowUserToDeleteRows
        {
            get
            {
                return base.AllowUserToDeleteRows;
            }
            set
            {
                // Stored as false even when true is requested, and the exception follows.
                base.AllowUserToDeleteRows = false;
                if (value)
                    throw new Exception("The ECGrid does not allow the user to delete rows.");
            }
        }

        /// <summary>
        /// Not Supported. This datagrid control is loaded with classes. 
        /// </summary>
        new public bool AllowUserToAddRows
        {
            get
            {
                return base.AllowUserToAddRows;
            }
            set
            {
                // Same rule as AllowUserToDeleteRows: always false, and requesting true throws.
                base.AllowUserToAddRows = false;
                if (value)
                    throw new Exception("The ECGrid does not allow the user to add rows.");
            }
        }
        #endregion
        
        #region CheckBox column helpers

        bool IsCheckBoxColumn(int xpos, int ypos)
        {
            int column;
            // Finds the displayed column under the point; only the visible part of each column is
            // tested.
            for (column = 0; column < ColumnCount; column++)
            {
                if (GetColumnDisplayRectangle(column, true).Contains(xpos, ypos))
                    break;
            }
            // No column contains the point, so the loop ran to ColumnCount.
            if (column >= ColumnCount)
                return false;
            return IsCheckBoxColumn(column);
        }

        bool IsCheckBoxColumn(int column)
        {
            return Columns[column] is DataGridViewCheckBoxColumn;
        }
        #endregion
    }

}
