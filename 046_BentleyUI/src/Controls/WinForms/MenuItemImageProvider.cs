using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// Component that handles the drawing of menu item images.
    /// </summary>
    public class MenuItemImageProvider : Component
    {
        #region Constants
        private int m_BitmapWidth = 16;
        public int BitmapWidth
        {
            get { return m_BitmapWidth; }
            set { m_BitmapWidth = value; }
        }
        private int m_BitmapHeight = 16;
        public int BitmapHeight
        {
            get { return m_BitmapHeight; }
            set { m_BitmapHeight = value; }
        }

        private const int VerticalTextOffset = 0;
        private const int HorizontalTextOffset = 6;
        private const int SeparatorHeight = 6;
        private const int RightOffset = 15;

        /// <summary>
        /// The fixed height for all menu items.
        /// </summary>
        public int MenuItemHeight
        {
            // With the default 16 pixel bitmap each item is 20 pixels high, leaving a 2 pixel
            // margin above and below the icon.
            get { return BitmapHeight + 4; }
        }

        /// <summary>
        /// The width of the bitmap area. It equals to BitmapWidth + 4.
        /// </summary>
        public int BitmapAreaWidth
        {
            // With the default 16 pixel bitmap this is 20 pixels, the left column where icons and
            // check marks sit.
            get { return BitmapWidth + 4; }
        }
        #endregion Constants

        #region Members

        #region Colors
        private Color m_BitmapBackColorStart = Control.DefaultBackColor;
        private Color m_BitmapBackColorEnd = Color.Empty;
        private Color m_MenuItemBackColorStart = Color.Snow;
        private Color m_MenuItemBackColorEnd = Color.Gainsboro;
        private Color m_MenuItemForeColor = Color.Black;
        private Color m_MenuItemForeColorDisabled = Color.Gray;
        private Color m_MenuItemBackColorSelected = Color.FromArgb(182, 189, 210);
        private Color m_MenuItemBorderSelected = Color.Indigo;
        #endregion Colors

        /// <summary>
        /// ImageList component that holds icons.
        /// </summary>
        private ImageList m_ImageList;
        public ImageList ImageList
        {
            get { return m_ImageList; }
            set { m_ImageList = value; }
        }

        public Color BitmapBackColorStart
        {
            get { return m_BitmapBackColorStart; }
            set { m_BitmapBackColorStart = value; }
        }
        public Color BitmapBackColorEnd
        {
            get { return m_BitmapBackColorEnd; }
            set { m_BitmapBackColorEnd = value; }
        }
        public Color MenuItemBackColorStart
        {
            get { return m_MenuItemBackColorStart; }
            set { m_MenuItemBackColorStart = value; }
        }
        public Color MenuItemBackColorEnd
        {
            get { return m_MenuItemBackColorEnd; }
            set { m_MenuItemBackColorEnd = value; }
        }
        public Color MenuItemForeColor
        {
            get { return m_MenuItemForeColor; }
            set { m_MenuItemForeColor = value; }
        }
        public Color MenuItemForeColorDisabled
        {
            get { return m_MenuItemForeColorDisabled; }
            set { m_MenuItemForeColorDisabled = value; }
        }
        public Color MenuItemBackColorSelected
        {
            get { return m_MenuItemBackColorSelected; }
            set { m_MenuItemBackColorSelected = value; }
        }
        public Color MenuItemBorderSelected
        {
            get { return m_MenuItemBorderSelected; }
            set { m_MenuItemBorderSelected = value; }
        }

        #region Fonts

        /// <summary>
        /// The font used to draw the menu item text.
        /// </summary>
        private Font ItemFont;

        public Font Font
        {
            get { return ItemFont; }
            set { ItemFont = value; }
        }
        private string m_FontName = "Tahoma";
        private int m_FontSize = 8;

        #endregion Fonts

        /// <value> Use gradient fill? </value>
        private bool m_UseGradientFill = true;
        public bool UseGradientFill
        {
            get { return m_UseGradientFill; }
            set { m_UseGradientFill = value; }
        }

        private bool m_CreateDisabledImage = false;
        public bool CreateDisabledImage
        {
            get
            {
                return m_CreateDisabledImage;
            }
            set
            {
                m_CreateDisabledImage = value;
            }
        }

        private bool m_AutoBind = true;
        public bool AutoBind
        {
            get { return m_AutoBind; }
            set { m_AutoBind = value; }
        }

        #endregion Members

        #region Layout

        RectangleF BitmapBounds;
        RectangleF MenuItemBounds;
        RectangleF ItemBounds;
        RectangleF ItemTextBounds;

        #endregion Layout

        /// <summary>
        /// Hashtable for menu icons.
        /// </summary>
        private Hashtable menuItemIconCollection;

        /// <summary>
        /// Handle sub menu's of a menu, going free depth
        /// </summary>
        public void Init(Menu menu)
        {
            if (menu == null)
            {
                return;
            }
            // The font is created on first use only, so a Font assigned earlier through the
            // property is kept.
            if (ItemFont == null)
            {
                ItemFont = new Font(m_FontName, m_FontSize);
            }

            // The icon table persists across calls, so icons added before a later Init are not
            // lost.
            if (menuItemIconCollection == null)
            {
                menuItemIconCollection = new Hashtable();
            }

            //Special handling for Contexmenu - MenuItems needs to be creted on show events, since a context menu might be used
            //for multiple content.
            if (menu is ContextMenu)
            { 
                // A ContextMenu is passed in directly so its own items become owner drawn, since
                // it has no bar of top-level items.
                HandleChildMenuItems(menu);
            }
            else
            {
                // For other menus only the items below each top-level item are made owner drawn;
                // the top-level items themselves keep standard drawing.
                foreach (MenuItem child in menu.MenuItems)
                {
                    HandleChildMenuItems(child);
                }
            }
        }

        private void RemoveChildMenuItems(Menu menu)
        {
            foreach (MenuItem child in menu.MenuItems)
            {
                menuItemIconCollection.Remove(child);
                // The removal recurses so icons of nested submenus are dropped as well.
                RemoveChildMenuItems(child);
            }
        }

        public void AddIcon(MenuItem item, string iconName)
        {
            // Hashtable.Add throws ArgumentException if the item already has an icon registered;
            // ClearMenuItems removes the entries first.
            menuItemIconCollection.Add(item, iconName);
        }

        public void AddIcon(MenuItem item, int imageIndex)
        {
            // An index is stored as an int, and DrawBitmap tells the two kinds apart by checking
            // whether the stored value is a string.
            menuItemIconCollection.Add(item, imageIndex);
        }

        public void ClearMenuItems(Menu menu)
        {
            if (menu is ContextMenu)
            {
                // This mirrors Init: a ContextMenu is cleared from its own items, any other menu
                // from the children of its top-level items.
                RemoveChildMenuItems(menu);
            }
            else
            {
                foreach (MenuItem child in menu.MenuItems)
                {
                    RemoveChildMenuItems(child);
                }
            }
        }

        /// <summary>
        /// Close the component
        /// </summary>
        public void Close()
        {
            if (ItemFont != null)
                ItemFont.Dispose();

            menuItemIconCollection.Clear();
        }

        /// <summary>
        /// Handles the child menu items of a ContextMenu
        /// </summary>
        /// <param name="popupMenu">The main ContextMenu</param>
        private void HandleChildMenuItems(Menu popupMenu)
        {
            foreach (MenuItem child in popupMenu.MenuItems)
            {
                //do the drawing
                MakeItemOwnerDraw(child);
                //recursivelly call to go free depth
                HandleChildMenuItems(child);
            }
        }

        /// <summary>
        /// Makes an item owner drawn
        /// </summary>
        /// <param name="item">The item</param>
        private void MakeItemOwnerDraw(MenuItem item)
        {
            // OwnerDraw must be set, otherwise Windows Forms never raises the DrawItem and
            // MeasureItem events handled below.
            item.OwnerDraw = true;
            //attach the method that will do the actual drawing
            item.DrawItem += new DrawItemEventHandler(StdDrawItem);
            //attach the method that will calculate the item dimensions
            item.MeasureItem += new MeasureItemEventHandler(StdMeasureItem);
        }

        #region Paint

        /// <summary>
        /// Method used to handle the MeasureItem event of the ContextMenus menuitems.
        /// Handles item dimension calculation
        /// </summary>
        /// <param name="sender">The menu item that is calling the event</param>
        /// <param name="e">Provides data for the MeasureItem event</param>
        private void StdMeasureItem(object sender, MeasureItemEventArgs e)
        {
            MenuItem item = (MenuItem)sender;
            //if separator, predifene height = 6
            if (item.Text == "-")
            {
                // Separators get a fixed height; DrawSeparator draws its line 3 pixels down, in
                // the middle of these 6 pixels.
                e.ItemHeight = 6;
                return;
            }

            // The measured text includes the shortcut part joined by '\0', so the width reserves
            // room for the right-aligned shortcut as well.
            SizeF textSize = e.Graphics.MeasureString(GetEffectiveText(item), ItemFont);

            e.ItemHeight = MenuItemHeight;
            // With the default 16 pixel bitmap and a 50 pixel text this gives 20 + 6 + 50 + 15 =
            // 91 pixels.
            e.ItemWidth = BitmapAreaWidth + HorizontalTextOffset + Convert.ToInt32(textSize.Width) + RightOffset;
        }

        /// <summary>
        /// Method used to handle the DrawItem event of the ContextMenus menuitems.
        /// Handles the drawing
        /// </summary>
        /// <param name="sender">The menu item that is calling the event</param>
        /// <param name="e">Provides data for the DrawItem event</param>
        private void StdDrawItem(object sender, DrawItemEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            Graphics graph = e.Graphics;
            RectangleF rect = MakeRectangleF(e.Bounds);
            string itemText = item.Text;
            DrawItemState state = e.State;

            // The layout fields are shared by all items and are rebuilt on each draw, so
            // CreateLayout must run before the other drawing steps.
            CreateLayout(rect);
            // The background is drawn first so the icon and the text are painted on top of it.
            DrawBackground(graph, state);
            DrawBitmap(graph, item, state);
            DrawText(graph, item, state);
        }

        /// <summary>
        /// Make a RectangleF from a Rectangle
        /// </summary>
        /// <param name="rect">The Rectangle</param>
        /// <returns>the RectangleF</returns>
        private RectangleF MakeRectangleF(Rectangle rect)
        {
            RectangleF rectF = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
            return rectF;
        }
        #endregion Paint

        #region DrawingSequence
        /// <summary>
        /// Creates the layout. The menu item is divided into 2 parts.
        /// The bitmap part and the text part.
        /// </summary>
        /// <param name="bounds">The bounds of the raw menu item</param>
        private void CreateLayout(RectangleF bounds)
        {
            MenuItemBounds = bounds;

            BitmapBounds = MenuItemBounds;
            BitmapBounds.Width = BitmapAreaWidth;

            ItemBounds = bounds;
            // The text part starts right after the bitmap column.
            ItemBounds.X = BitmapAreaWidth;

            ItemTextBounds = new RectangleF(BitmapAreaWidth + HorizontalTextOffset, bounds.Y + VerticalTextOffset,
                bounds.Width, bounds.Height);


        }

        private void DrawCheckBox(Graphics g, Rectangle bounds, bool disabled, bool isChecked, bool isRadioButton)
        {
            ButtonState state = ButtonState.Flat;

            if (isChecked)
            {
                state |= ButtonState.Checked;
            }


            if (disabled)
            {
                state |= ButtonState.Inactive;
            }

            if (isRadioButton)
            {
                ControlPaint.DrawRadioButton(g, bounds, state);
            }
            else
            {
                ControlPaint.DrawCheckBox(g, bounds, state);
            }
        }

        /// <summary>
        /// Draws the bitmap on the bitmap part of the layout.
        /// </summary>
        /// <param name="g">The graphics object</param>
        /// <param name="item">The menu item that is drawn</param>
        /// <param name="itemState">The state of the menu item</param>
        private void DrawBitmap(Graphics g, MenuItem item, DrawItemState itemState)
        {
            bool isDisabled, isChecked;
            int imageIndex = -1;
            isDisabled = ((itemState & DrawItemState.Disabled) == DrawItemState.Disabled);
            isChecked = ((itemState & DrawItemState.Checked) == DrawItemState.Checked);

            Rectangle bounds = new Rectangle((int)BitmapBounds.X + 1, (int)BitmapBounds.Y + 1, BitmapWidth, BitmapHeight);

            Bitmap bitmap = null;

            //first option, draw check/radio button if checked is enabled
            if (isChecked)
            {

                DrawCheckBox(g, bounds, isDisabled, isChecked, item.RadioCheck);
                return;
            }

            //Should radio button be deawn explicitly (even if not checked)?
            if (item.RadioCheck)
            {
                DrawCheckBox(g, bounds, isDisabled, false, item.RadioCheck);
                return;
            }




            //second option, see if there is an icon in imagelist
            if (!menuItemIconCollection.Contains(item))
            {
                return;
            }

            object imageRef = menuItemIconCollection[item];

            if (imageRef is string)
            {
                string imagePath = menuItemIconCollection[item].ToString();
                //second option, custom user drawing
                if (File.Exists(imagePath))
                {
                    // The file is loaded again on every draw and disposed once drawn.
                    bitmap = Image.FromFile(imagePath) as Bitmap;

                    if (bitmap == null)
                    {
                        return;
                    }
                    // MakeTransparent with no argument makes the bitmap's lower-left pixel colour
                    // transparent.
                    bitmap.MakeTransparent();


                    if (isDisabled && m_CreateDisabledImage)
                    {
                        ControlPaint.DrawImageDisabled(
                            g, bitmap, (int)(BitmapBounds.X + 2), (int)(BitmapBounds.Y + 2), SystemColors.Menu);
                    }
                    else
                    {
                        g.DrawImage(bitmap, BitmapBounds.X + 2, BitmapBounds.Y + 2, BitmapWidth, BitmapHeight);
                    }

                    bitmap.Dispose();
                    return;
                }
            }
            else
            {
                //fourth option, draw from imageList
                imageIndex = Convert.ToInt32(imageRef);
                // Out-of-range indices draw nothing.
                if (imageIndex >= 0 && imageIndex < ImageList.Images.Count)
                {
                    if (isDisabled && m_CreateDisabledImage)
                    {
                        Image disabledImage = ImageList.Images[imageIndex];
                        ControlPaint.DrawImageDisabled(g, disabledImage, (int)(BitmapBounds.X + 2), (int)(BitmapBounds.Y + 2), SystemColors.Menu);
                    }
                    else
                    {
                        ImageList.Draw(g, (int)(BitmapBounds.X + 2), (int)(BitmapBounds.Y + 2), imageIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the background of the menu item.
        /// </summary>
        /// <param name="g">The graphics object</param>
        /// <param name="itemState">The state of the menu item</param>
        private void DrawBackground(Graphics g, DrawItemState itemState)
        {

            Brush brush = null;
            Brush bitmapBrush = null;
            Pen pen = null;

            bool isSelected = ((itemState & DrawItemState.Selected) == DrawItemState.Selected);
            bool isDisabled = ((itemState & DrawItemState.Disabled) == DrawItemState.Disabled);
            // An empty start colour means the bitmap column gets no fill of its own and the item
            // background spans the whole width.
            bool doCustomBitmapFill = (!BitmapBackColorStart.Equals(Color.Empty));
            Rectangle rect;

            if (doCustomBitmapFill)
            {
                // With a custom bitmap fill the item brush covers only the text part, and the
                // bitmap column is filled separately below.
                rect = Rectangle.Round(ItemBounds);
            }
            else
            {
                rect = Rectangle.Round(MenuItemBounds);
            }

            //first, create brushes and pen based on state
            if (isSelected && !isDisabled)
            {
                //create brushes
                brush = new SolidBrush(MenuItemBackColorSelected);
                pen = new Pen(MenuItemBorderSelected);
            }
            else if (UseGradientFill)
            {
                brush = new LinearGradientBrush(rect, MenuItemBackColorStart, MenuItemBackColorEnd, LinearGradientMode.Horizontal);
                pen = null;
            }
            else
            {
                brush = new SolidBrush(MenuItemBackColorStart);
            }



            //draw brushes
            if (isSelected && !isDisabled)
            {
                //leave bitmap area unpainted
                rect = Rectangle.Round(MenuItemBounds);
                g.FillRectangle(brush, rect);

                // DrawRectangle draws one pixel beyond the width and height, so they are reduced
                // to keep the border inside the item bounds.
                rect.Width -= 1;
                rect.Height -= 1;

                g.DrawRectangle(pen, rect);
            }
            else
            {
                g.FillRectangle(brush, rect);

                if (doCustomBitmapFill)
                {
                    //bitmapBackebd
                    if (BitmapBackColorStart != BitmapBackColorEnd && !BitmapBackColorEnd.Equals(Color.Empty))
                    {
                        bitmapBrush = new LinearGradientBrush(BitmapBounds, BitmapBackColorStart, BitmapBackColorEnd, LinearGradientMode.Horizontal);
                    }
                    else
                    {
                        bitmapBrush = new SolidBrush(BitmapBackColorStart);
                    }

                    g.FillRectangle(bitmapBrush, BitmapBounds);
                }
            }

            //clean-up
            if (bitmapBrush != null)
            {
                bitmapBrush.Dispose();
            }
            // Every branch above creates a brush, so it is never null here.
            brush.Dispose();

            if (pen != null)
                pen.Dispose();
        }

        /// <summary>
        /// Draws the text of the menu item
        /// </summary>
        /// <param name="g">the graphics object</param>
        /// <param name="item">The menu item being drawn</param>
        /// <param name="itemState">The state of the menu item</param>
        private void DrawText(Graphics g, MenuItem item, DrawItemState itemState)
        {
            //first - draw seperator
            if (item.Text == "-")
            {
                DrawSeparator(g);
                return;
            }

            Brush brush;
            // Text colour follows the item's Enabled property, while the icon follows the Disabled
            // draw state.
            if (!item.Enabled)
            {
                brush = new SolidBrush(MenuItemForeColorDisabled);
            }
            else
            {
                brush = new SolidBrush(MenuItemForeColor);
            }

            Font font;
            bool isDefault = ((itemState & DrawItemState.Default) == DrawItemState.Default);

            if (isDefault)
            {
                // The bold font is created here for each draw of a default item.
                font = new Font(ItemFont, FontStyle.Bold);
            }
            else
            {
                font = ItemFont;
            }

            string itemText = GetEffectiveText(item);

            // Without a shortcut there is no '\0' and the split yields a single entry, which is
            // drawn as it stands.
            string[] splitText = itemText.Split('\0');
            StringFormat format = new StringFormat();
            // Show turns the '&' mnemonic marker into an underlined character instead of printing
            // it.
            format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            format.LineAlignment = StringAlignment.Center;
            //nothing found with a \0
            if (splitText.Length == 1)
            {
                g.DrawString(itemText, font, brush, ItemTextBounds, format);
            }
            else //the first string is the text, the second is the shortcut command text
            {
                g.DrawString(splitText[0], font, brush, ItemTextBounds, format);
                RectangleF itemShortcutBounds = new RectangleF(ItemBounds.X, ItemBounds.Y, ItemBounds.Width, ItemBounds.Height);
                // The right margin is taken off so the shortcut does not run into the menu border.
                itemShortcutBounds.Width -= BitmapWidth + HorizontalTextOffset + RightOffset;
                // Right-to-left drawing aligns the shortcut text against the right edge of the
                // shortened bounds.
                format.FormatFlags = StringFormatFlags.DirectionRightToLeft;
                g.DrawString(splitText[1], font, brush, itemShortcutBounds, format);
            }

            brush.Dispose();
        }

        private string GetEffectiveText(MenuItem item)
        {
            string itemText = item.Text;
            if (item.ShowShortcut && item.Shortcut != Shortcut.None)
            {
                string shortcutText;
                string txtShortcut = item.Shortcut.ToString();
                shortcutText = txtShortcut;
                // An uppercase letter after the first character starts a new key name, so a '+'
                // goes before it: for example CtrlS becomes Ctrl+S.
                for (int i = txtShortcut.Length - 1; i >= 0; i--)
                {
                    if (char.IsUpper(txtShortcut, i) && i > 0)
                    {
                        shortcutText = shortcutText.Insert(i, "+");
                    }

                }

                // The '\0' separator is what DrawText splits on to draw the label left-aligned and
                // the shortcut right-aligned, so the label text itself must not contain '\0'.
                itemText = itemText + '\0' + shortcutText;
            }
            return itemText;
        }

        private void DrawSeparator(Graphics g)
        {

            Pen pen = new Pen(MenuItemForeColorDisabled, 1.0f);

            g.DrawLine(pen, ItemTextBounds.X, ItemTextBounds.Y + 3, ItemTextBounds.X + ItemTextBounds.Right, ItemTextBounds.Y + 3);
            pen.Dispose();
        }

        #endregion DrawingSequence

    }
}
