/*
 * Applies a fixed dark palette to a WinForms control tree. Apply picks one styling branch by the
 * control's runtime type, then hooks ControlAdded and recurses into the current children, so
 * existing and later-added descendants are both themed. Some branches only set colors. Others
 * attach Paint or owner-draw handlers defined here, which repaint disabled buttons, disabled check
 * boxes and ListView headers in the palette at draw time. Menu strips get a nested renderer plus a
 * recursive pass that sets every menu item's text to white.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// Holds no per-control state, so one instance can theme any number of control trees; the event
    /// handlers it attaches keep a reference to it for as long as those controls keep them.
    /// </summary>
    class DarkThemeForCommonControls
    {
        #region Constructor
        public DarkThemeForCommonControls()
        {

        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Walks the drop-down tree depth-first, coloring the item and each nested
        /// ToolStripMenuItem; separators and other ToolStripItem kinds in DropDownItems are
        /// skipped, together with anything beneath them.
        /// </summary>
        private void ApplyForeColorToMenuItem(ToolStripMenuItem menu, Color foreColor)
        {
            menu.ForeColor = foreColor;
            foreach (ToolStripItem childItem in menu.DropDownItems)
            {
                ToolStripMenuItem childMenuItem = childItem as ToolStripMenuItem;
                if (childMenuItem != null)
                {
                    ApplyForeColorToMenuItem(childMenuItem, foreColor);
                }
            }
        }
        #endregion

        #region Public Methods
        public void Apply(Control control)
        {
            // A null control is ignored, which also ends recursion for null children.
            if (control == null)
            {
                return;
            }
            Button button = null;
            PropertyGrid propertyGrid = null;
            Panel panel = null;
            CheckBox checkbox = null;
            ComboBox comboBox = null;
            RadioButton radioButton = null;
            TextBox textBox = null;
            DataGridView dataGridView = null;
            MenuStrip menuStrip = null;
            ListView listView = null;

            // The chain applies only the first matching branch, so a subclass takes its base
            // type's branch unless it is listed earlier; any Panel subclass, such as a TabPage,
            // gets the Panel colors. Controls that match no branch fall to the generic panel
            // colors at the end.
            if ((button = control as Button) != null)
            {
                button.BackColor = ButtonBG;
                button.ForeColor = ButtonFG;
                button.FlatStyle = FlatStyle.Flat;
                // The border takes the background color so the flat button shows no separate
                // outline; the Paint handler only draws over the button while it is disabled.
                button.FlatAppearance.BorderColor = ButtonBG;
                button.Paint += OnPaintDisabledButton;
            }
            else if ((propertyGrid = control as PropertyGrid) != null)
            {
                propertyGrid.BackColor = GridBG;
                propertyGrid.ForeColor = TextBoxFG;
                // BackColor and ViewBackColor are both set to the grid color so the property rows
                // and the surrounding area match.
                propertyGrid.ViewBackColor = GridBG;
                propertyGrid.LineColor = GridLine;
                propertyGrid.SelectedItemWithFocusBackColor = GridSelectedFocusBG;
            }
            else if ((checkbox = control as CheckBox) != null)
            {
                checkbox.FlatStyle = FlatStyle.Flat;
                checkbox.ForeColor = ButtonFG;
                checkbox.BackColor = PanelBG;
                // Enabled check boxes keep their normal flat painting; the handler repaints only
                // disabled ones.
                checkbox.Paint += OnPaintDisabledCheckBox;
            }
            else if ((comboBox = control as ComboBox) != null)
            {
                comboBox.FlatStyle = FlatStyle.Flat;
                comboBox.ForeColor = ButtonFG;
                comboBox.BackColor = PanelBG;
            }
            else if ((radioButton = control as RadioButton) != null)
            {
                radioButton.FlatStyle = FlatStyle.Flat;
                radioButton.ForeColor = ButtonFG;
                radioButton.BackColor = PanelBG;
            }
            else if ((panel = control as Panel) != null)
            {
                panel.BackColor = PanelBG;
                panel.ForeColor = PanelFG;
            }
            else if ((textBox = control as TextBox) != null)
            {
                textBox.BackColor = TextBoxBG;
                textBox.ForeColor = TextBoxFG;
            }
            else if ((dataGridView = control as DataGridView) != null)
            {
                // Only combo-box and button columns are switched to flat style; other column types
                // keep their look, and columns added after this call are not visited.
                foreach (DataGridViewColumn column in dataGridView.Columns)
                {
                    DataGridViewComboBoxColumn comboColumn = column as DataGridViewComboBoxColumn;
                    if (comboColumn != null)
                    {
                        comboColumn.FlatStyle = FlatStyle.Flat;
                    }
                    else
                    {
                        DataGridViewButtonColumn buttonColumn = column as DataGridViewButtonColumn;
                        if (buttonColumn != null)
                        {
                            buttonColumn.FlatStyle = FlatStyle.Flat;
                        }
                    }
                }
                // Header cell styles are ignored while headers use visual styles, so this must be
                // false before the two header color pairs below can show.
                dataGridView.EnableHeadersVisualStyles = false;
                dataGridView.ColumnHeadersDefaultCellStyle.BackColor = PanelBG;
                dataGridView.ColumnHeadersDefaultCellStyle.ForeColor = PanelFG;
                dataGridView.RowHeadersDefaultCellStyle.BackColor = PanelBG;
                dataGridView.RowHeadersDefaultCellStyle.ForeColor = PanelFG;
                // Only the cell background is set; cell text keeps the foreground color already in
                // the default style.
                dataGridView.DefaultCellStyle.BackColor = PanelBG;
            }
            else if ((menuStrip = control as MenuStrip) != null)
            {
                menuStrip.BackColor = PanelBG;
                menuStrip.ForeColor = PanelFG;
                // The renderer paints item backgrounds and separators only, so item text color is
                // set separately in the loop below.
                menuStrip.Renderer = new MenuStripDarkThemeRenderer();

                // Only top-level ToolStripMenuItems start the recursion; their nested drop-down
                // items are colored by ApplyForeColorToMenuItem.
                foreach (object item in menuStrip.Items)
                {
                    ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                    if (menuItem != null)
                    {
                        ApplyForeColorToMenuItem(menuItem, Color.White);
                    }
                }
            }
            else if ((listView = control as ListView) != null)
            {
                listView.BackColor = PanelBG;
                listView.ForeColor = PanelFG;
                // With OwnerDraw on, the ListView raises the three draw events below: headers are
                // painted fully by OnDrawColumnHeader, while items and subitems fall back to
                // default drawing.
                listView.OwnerDraw = true;
                listView.DrawColumnHeader += OnDrawColumnHeader;
                listView.DrawItem += OnDrawItem;
                listView.DrawSubItem += OnDrawSubItem;
            }
            else
            {
                control.BackColor = PanelBG;
                control.ForeColor = PanelFG;
            }
            // Hooking ControlAdded sends controls added later through Apply too, which in turn
            // hooks their own ControlAdded.
            control.ControlAdded += OnControlAdded;
            // Recursion covers the whole current subtree, one level per nesting level of the
            // control tree.
            foreach (Control c in control.Controls)
            {
                Apply(c);
            }
        }

        /// <summary>
        /// Fills the header bounds with the header color, then draws the header text left-aligned
        /// and vertically centered, ending in an ellipsis when too wide. The sender is cast to
        /// ListView for its font; Apply attaches this handler only to ListViews.
        /// </summary>
        private void OnDrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            Brush backBrush = new SolidBrush(ListViewColumnHeaderBackGournd);
            Brush textBrush = new SolidBrush(TextBoxFG);

            e.Graphics.FillRectangle(backBrush, e.Bounds);

            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Near;
            stringFormat.LineAlignment = StringAlignment.Center;
            stringFormat.Trimming = StringTrimming.EllipsisCharacter;
            ListView listView = sender as ListView;
            e.Graphics.DrawString(e.Header.Text, listView.Font, textBrush, e.Bounds, stringFormat);

            backBrush.Dispose();
            textBrush.Dispose();
        }

        private void OnDrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // Item drawing is left to the system; the palette colors are applied per subitem in
            // OnDrawSubItem.
            e.DrawDefault = true;
        }

        private void OnDrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // The colors are written onto the subitem itself before default drawing, so they stay
            // on that ListViewSubItem after the paint.
            e.SubItem.BackColor = PanelBG;
            e.SubItem.ForeColor = PanelFG;
            e.DrawDefault = true;
        }

        /// <summary>
        /// Runs after the button's normal painting. Only while the button is disabled, it covers
        /// the whole client area with the disabled background, then redraws the image centered and
        /// the text centered in the disabled text color.
        /// </summary>
        private void OnPaintDisabledButton(object sender, PaintEventArgs e)
        {
            Button button = sender as Button;
            if (!button.Enabled)
            {
                Rectangle rect = button.ClientRectangle;
                e.Graphics.FillRectangle(new SolidBrush(DisabledBtnBG), rect);
                if (button.Image != null)
                {
                    Size imageSize = button.Image.Size;
                    Rectangle imageRect = new Rectangle();
                    // Centers the image: an 80 by 30 button with a 16 by 16 image places it at
                    // (32, 7); an image larger than the button gets a negative offset and is
                    // clipped.
                    imageRect.Location = new Point((rect.Width - imageSize.Width) / 2,
                        (rect.Height - imageSize.Height) / 2);
                    imageRect.Size = imageSize;
                    e.Graphics.DrawImage(button.Image, imageRect);
                }
                // Null or empty text draws nothing, leaving only the background and the image.
                if (button.Text != null && button.Text.Length > 0)
                {
                    StringFormat format = new StringFormat();
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    e.Graphics.DrawString(button.Text, button.Font, new SolidBrush(DisabledBtnFG),
                        rect, format);
                }
            }
        }

        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            // Themes a child as soon as it is added, including its current children and its own
            // ControlAdded hook.
            Apply(e.Control);
        }

        /// <summary>
        /// For a disabled check box, clears the client area to the panel color, then draws, all in
        /// the disabled text color, a 13-pixel square outline at the left edge, vertically
        /// centered; a check mark when checked; and the text beside the box. Enabled check boxes
        /// keep their normal painting.
        /// </summary>
        private void OnPaintDisabledCheckBox(object sender, PaintEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (!checkBox.Enabled)
            {
                Rectangle rect = checkBox.ClientRectangle;
                e.Graphics.FillRectangle(new SolidBrush(PanelBG), rect);
                int boxSize = 13;
                int boxX = 0;
                int boxY = (rect.Height - boxSize) / 2;
                int innerBoxSize = boxSize - 1;

                // Five points close the square; its sides span innerBoxSize, so with a
                // 17-pixel-high client area boxY is 2 and the outline runs from (0, 2) to (12,
                // 14).
                Point[] boxPoints = new Point[]
                {
                    new Point(boxX, boxY),
                    new Point(boxX + innerBoxSize, boxY),
                    new Point(boxX + innerBoxSize, boxY + innerBoxSize),
                    new Point(boxX, boxY + innerBoxSize),
                    new Point(boxX, boxY)
                };

                Pen pen = new Pen(DisabledBtnFG);
                e.Graphics.DrawLines(pen, boxPoints);

                if (checkBox.Checked)
                {
                    // The mark is built from vertical segments 2 pixels long. With boxY 2, the
                    // first loop draws at x 3, 4 and 5 starting at y 7, 8 and 9. It ends with boxY
                    // 10, which is pulled back to 8; the second loop then draws at x 6 to 9
                    // starting at y 8, 7, 6 and 5, a short down stroke followed by a longer up
                    // stroke.
                    boxX = boxX + 3;
                    boxY = boxY + 5;
                    innerBoxSize = 2;
                    for (int i = 0; i < 3; i++)
                    {
                        e.Graphics.DrawLine(pen, new Point(boxX, boxY), new Point(boxX, boxY + innerBoxSize));
                        ++boxX;
                        ++boxY;
                    }
                    boxY = boxY - 2;
                    for (int i = 0; i < 4; i++)
                    {
                        e.Graphics.DrawLine(pen, new Point(boxX, boxY), new Point(boxX, boxY + innerBoxSize));
                        ++boxX;
                        --boxY;
                    }
                }

                int textOffset = 2;
                if (checkBox.Text != null && checkBox.Text.Length > 0)
                {
                    string text = checkBox.Text;
                    // Only the first ampersand is removed, so "&Save" is drawn as "Save".
                    int mnemonicIndex = checkBox.Text.IndexOf('&');
                    if (mnemonicIndex != -1)
                    {
                        text = checkBox.Text.Remove(mnemonicIndex, 1);
                    }
                    StringFormat format = new StringFormat();
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Center;
                    // Text starts 15 pixels from the left, 2 past the 13-pixel box, and uses the
                    // remaining width at full height.
                    int offset = boxSize + textOffset;
                    Rectangle textRect = new Rectangle(offset, 0, rect.Width - offset, rect.Height);
                    e.Graphics.DrawString(text, checkBox.Font, new SolidBrush(DisabledBtnFG), textRect, format);
                }
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Internal, and read by ThemeManager.PanelBackGroundColor; the other getters are private
        /// to this class.
        /// </summary>
        internal Color PanelBG
        {
            get { return m_panelBG; }
        }
        private Color PanelFG
        {
            get { return m_panelFG; }
        }
        private Color GridBG
        {
            get { return m_gridBG; }
        }
        private Color GridLine
        {
            get { return m_gridLine; }
        }
        private Color GridSelectedFocusBG
        {
            get { return m_gridSelectedFocusBG; }
        }
        private Color ButtonBG
        {
            get { return m_buttonBG; }
        }
        private Color DisabledBtnBG
        {
            get { return m_disabledBtnBG; }
        }
        private Color ButtonFG
        {
            get { return m_buttonFG; }
        }
        private Color DisabledBtnFG
        {
            get { return m_disabledBtnFG; }
        }
        private Color TextBoxFG
        {
            get { return m_textBoxFG; }
        }
        private Color TextBoxBG
        {
            get { return m_textBoxBG; }
        }
        private Color ListViewColumnHeaderBackGournd
        {
            get { return m_listViewColumnHeaderBackGournd; }
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// There are no setters, so the palette is fixed by these initializers and every instance
        /// uses the same colors.
        /// </summary>
        private Color m_panelBG = Color.FromArgb(71, 71, 71);
        private Color m_panelFG = Color.FromArgb(255, 255, 255);
        private Color m_gridBG = Color.FromArgb(61, 61, 61);
        private Color m_gridLine = Color.FromArgb(91, 91, 91);
        private Color m_gridSelectedFocusBG = Color.FromArgb(41, 41, 41);
        private Color m_buttonBG = Color.FromArgb(36, 36, 36);
        private Color m_disabledBtnBG = Color.FromArgb(102, 102, 102);
        private Color m_buttonFG = Color.FromArgb(255, 255, 255);
        private Color m_disabledBtnFG = Color.FromArgb(156, 156, 156);
        private Color m_textBoxFG = Color.FromArgb(255, 255, 255);
        private Color m_textBoxBG = Color.FromArgb(51, 51, 51);
        private Color m_listViewColumnHeaderBackGournd = Color.FromArgb(93, 94, 97);

        #endregion

        #region Menu Strip Dark Theme Renderer
        /// <summary>
        /// Overrides only item backgrounds and separators; everything else uses the professional
        /// renderer. Selected items get DimGray and the rest Gray.
        /// </summary>
        private class MenuStripDarkThemeRenderer : ToolStripProfessionalRenderer
        {
            protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
            {
                // The rectangle starts at Point.Empty because the renderer's Graphics is in the
                // item's own coordinates.
                var rec = new Rectangle(Point.Empty, e.Item.Size);
                using (var brush = new SolidBrush(e.Item.Selected ? Color.DimGray : Color.Gray))
                {
                    e.Graphics.FillRectangle(brush, rec);
                }
            }
            protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
            {
                var rec = new Rectangle(Point.Empty, e.Item.Size);
                using (var brush = new SolidBrush(Color.Gray))
                {
                    e.Graphics.FillRectangle(brush, rec);
                }
                using (var pen = new Pen(Color.LightGray))
                {
                    var y = e.Item.Size.Height / 2;
                    // The separator line runs from x 32 to the item's right edge at half the item
                    // height, drawn over a Gray fill of the whole item.
                    var startPoint = new Point(32, y);
                    var endPoint = new Point(e.Item.Size.Width, y);
                    e.Graphics.DrawLine(pen, startPoint, endPoint);
                }
            }
        }
        #endregion
    }
}
