/*
 * Builds a context menu whose items are drawn by the menu itself, each with an optional bitmap in
 * a left image column, a caption and a right-aligned shortcut. Add creates each item, records its
 * image index and attaches the measure and draw handlers. When the menu opens, item_MeasureItem
 * sizes each item from the icon size or the font. item_DrawItem then calls CreateLayout to fill
 * the shared layout rectangles before DrawBackground, DrawBitmap and DrawText read them, so that
 * order must be kept. The menu owns the bitmaps in ImageList and its font, and disposes them.
 */
#region using...
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
#endregion

namespace Bentley.UI.Controls.WinForms
    {
    /*=======================================================================================**//**
    * @bsiclass
    +===============+===============+===============+===============+===============+======*/
    public class ImageContextMenu : ContextMenu
        {
        #region class variables..
        /// <summary>
        /// Pixel spacing used by both measuring and drawing. The text starts HORIZONTAL_TEXT_OFFSET
        /// after the image column, RIGHT_MARGIN pads the measured width, and SEPARATOR_HEIGHT is
        /// the full height of a "-" item.
        /// </summary>
        private const int VERTICAL_TEXT_OFFSET      = 0;
        private const int HORIZONTAL_TEXT_OFFSET    = 6;
        private const int SEPARATOR_HEIGHT          = 6;
        private const int RIGHT_MARGIN              = 15;

        /// <summary>
        /// Bitmaps owned by this menu; they are disposed when the list is replaced or the menu is
        /// disposed.
        /// </summary>
        private List<Bitmap>                    m_imageList; 
        /// <summary>
        /// Maps each item created by Add to its index in m_imageList; a negative index means the
        /// item has no image.
        /// </summary>
        private Dictionary<MenuItem, int>       m_imageIndexCollection;
        private bool                            m_itemClicked;
        private Color                           m_MenuItemForeColor         = Color.Black;
        private Color                           m_MenuItemForeColorDisabled = Color.Gray;
        /// <summary>
        /// A zero dimension here makes MenuItemHeight and ImageAreaWidth fall back to a size
        /// derived from the font.
        /// </summary>
        private Size                            m_iconSize                  = new Size(0, 0);

        private StringFormat                   m_strFormat;
        private Font                           m_font;

        /// <summary>
        /// Layout rectangles for the item currently being drawn. CreateLayout overwrites them on
        /// every draw, so they are valid only within one item_DrawItem call.
        /// </summary>
        private Rectangle ImageBounds;
        private Rectangle MenuItemBounds;
        private Rectangle ItemBounds;
        private Rectangle ItemTextBounds;
        #endregion

        /*---------------------------------------------------------------------------
        Class Constructor
      ---------------------------------------------------------------------------*/
        public ImageContextMenu()
            {
            m_imageList             = new List<Bitmap>();
            m_imageIndexCollection  = new Dictionary<MenuItem, int>( );

            // The menu disposes this font in Dispose, and also disposes any font later assigned
            // through Font.
            m_font = ControlDefaults.Font;
            m_strFormat = new StringFormat();
            m_strFormat.LineAlignment = StringAlignment.Center;
            m_strFormat.Trimming = StringTrimming.EllipsisWord;
            m_strFormat.FormatFlags = StringFormatFlags.NoWrap;
            }

        /*---------------------------------------------------------------------------------**//**
         * @bsimethod                                      
        +---------------+---------------+---------------+---------------+---------------+------*/
        public Color MenuItemForeColor
            {
            get { return this.m_MenuItemForeColor; }
            set { this.m_MenuItemForeColor = value; }
            }

        /*---------------------------------------------------------------------------------**//**
         * @bsimethod                                      
        +---------------+---------------+---------------+---------------+---------------+------*/
        public Color MenuItemForeColorDisabled
            {
            get { return this.m_MenuItemForeColorDisabled; }
            set { this.m_MenuItemForeColorDisabled = value; }
            }

        /*---------------------------------------------------------------------------------**//**
         * @bsimethod                                      
        +---------------+---------------+---------------+---------------+---------------+------*/
        public int MenuItemHeight
            {
            get
                {
                Size tmpSize;
                tmpSize = IconSize;
                // With a 16-pixel icon this gives 20. With no icon the cast truncates before
                // doubling, so a font of 8.25 points gives 8 * 2 + 4 = 20.
                if ( tmpSize.Height > 0 )
                    return IconSize.Height + 4;
                else
                    return ( Int32 ) m_font.SizeInPoints  * 2 + 4;
                }
            }
        /*---------------------------------------------------------------------------------**//**
         * @bsimethod                                      
        +---------------+---------------+---------------+---------------+---------------+------*/
        public int ImageAreaWidth
        {
            get
                {
                Size tmpSize;
                tmpSize = IconSize;
                // Same rule as MenuItemHeight but based on the width, so the image column is 4
                // pixels wider than the icon, leaving room for the 2-pixel inset DrawBitmap uses.
                if ( tmpSize.Width > 0 )
                    return IconSize.Width + 4;
                else
                    return ( Int32 ) m_font.SizeInPoints * 2 + 4;
                }
            }

        /*---------------------------------------------------------------------------------**//**
         * @bsimethod
        +---------------+---------------+---------------+---------------+---------------+------*/
        public Size IconSize
            {
            get { return m_iconSize; }
            set{m_iconSize=value;}
            }

        /*---------------------------------------------------------------------------
          Dispose
        ---------------------------------------------------------------------------*/
        protected override void Dispose(bool disposing)
            {
            // Managed resources are released only on an explicit dispose; the base class is
            // disposed in both cases.
            if (disposing)
                {
                if (m_strFormat != null)
                    m_strFormat.Dispose();


                if (m_font != null)
                    m_font.Dispose();

                // Only bitmaps still in the current list are disposed; any list replaced earlier
                // was already disposed by the ImageList setter.
                if ( m_imageList != null )
                    {
                    foreach ( Bitmap bitmap in m_imageList )
                        {
                        if ( bitmap != null ) 
                            bitmap.Dispose();
                        }
                    }
                }
            base.Dispose(disposing);
            }

        /*---------------------------------------------------------------------------------**//**
         * @bsimethod                                     
        +---------------+---------------+---------------+---------------+---------------+------*/
        public bool ItemClicked
            {
            get { return m_itemClicked; }
            set { m_itemClicked = value; }
            }

        /*---------------------------------------------------------------------------
          ImageList property
        ---------------------------------------------------------------------------*/
        public List<Bitmap> ImageList
            {
            get
                {
                return m_imageList;
                }

            set
                {
                // The setter takes ownership: it disposes every bitmap in the old list before
                // storing the new one. Assigning the same list back therefore disposes the bitmaps
                // it holds, and callers must not keep using bitmaps from a replaced list.
                if ( m_imageList != null && m_imageList.Count> 0 )
                    {
                    foreach ( Bitmap bitmap in m_imageList )
                        {
                        if ( bitmap != null )
                            bitmap.Dispose();
                        }
                    }

                m_imageList = value;
                }
            }

        /*---------------------------------------------------------------------------------**//**
         * @bsimethod                                      
        +---------------+---------------+---------------+---------------+---------------+------*/
        public MenuItem Add(string caption, int imageListIndex, IList menuItems)
            {
            // The item goes into whatever list the caller passes, for example this menu's
            // MenuItems or a submenu's, so nesting is up to the caller. The image index must be
            // negative or a valid index into ImageList by the time the item is drawn.
            MenuItem item = new MenuItem(caption);
            menuItems.Add(item);

            // OwnerDraw makes the menu raise MeasureItem and DrawItem for this item, so the
            // handlers below supply its size and its painting.
            item.OwnerDraw = true;
            // Items not created through Add have no entry here, and the draw handlers rely on this
            // entry being present.
            m_imageIndexCollection[item] = imageListIndex;

            item.DrawItem    += new DrawItemEventHandler   (item_DrawItem);
            item.MeasureItem += new MeasureItemEventHandler(item_MeasureItem);

            return item;
            }
 
        /*---------------------------------------------------------------------------
          Font property
        ---------------------------------------------------------------------------*/
        public Font Font
            {
            get
                {
                return m_font;
                }

            set
                {
                m_font = value;
                }
            }

        /*---------------------------------------------------------------------------------**//**
         * @bsimethod
        +---------------+---------------+---------------+---------------+---------------+------*/
        string GetEffectiveText(MenuItem item)
        {
            // Returns the caption, and when a shortcut is shown, appends a NUL character and the
            // shortcut in readable form; DrawText splits on that NUL to draw the two parts
            // separately.
            String text = item.Text;

            if (item.ShowShortcut && Shortcut.None != item.Shortcut )
            {
                String separatedShortcut;
                String strShortcut = item.Shortcut.ToString();

                separatedShortcut = strShortcut;
                int inserted = 0;
                // Puts "+" before every capital letter after the first, shifting the insertion
                // point by the number already added. "CtrlS" becomes "Ctrl+S"; for "CtrlShiftA",
                // inserts at 4 and then 9 + 1 give "Ctrl+Shift+A"; "F5" stays unchanged.
                for (int i = 0; i < strShortcut.Length; i++)
                {
                    if (Char.IsUpper(strShortcut, i) && i > 0)
                        separatedShortcut = separatedShortcut.Insert(i + inserted++, "+");
                }
               text += "\0" + separatedShortcut;
            }

            return text;
        }
            
        /*---------------------------------------------------------------------------
          item_MeasureItem
        ---------------------------------------------------------------------------*/
        void item_MeasureItem(object sender, MeasureItemEventArgs e)
            {
            MenuItem item = (MenuItem) sender;
            // A caption of exactly "-" marks a separator, which gets a fixed height and no
            // measured width.
            if ("-" == item.Text)
                {
                e.ItemHeight = SEPARATOR_HEIGHT;
                return;
                }

            // The measured string includes the NUL and the shortcut, so the width leaves room for
            // both parts.
            SizeF strSize = e.Graphics.MeasureString(GetEffectiveText(item), m_font);
            e.ItemHeight = MenuItemHeight;
            // The width is the image column, the text offset, the text and the right margin. With
            // a 16-pixel icon and text 60 wide, 20 + 6 + 60 + 15 = 101.
            e.ItemWidth = ImageAreaWidth + HORIZONTAL_TEXT_OFFSET + Convert.ToInt32(strSize.Width)+ RIGHT_MARGIN;
            }

        /*---------------------------------------------------------------------------
          CreateLayout
        ---------------------------------------------------------------------------*/
        private void CreateLayout(Rectangle bounds)
            {
            // ImageBounds covers the left image column, ItemBounds the area to its right, and
            // ItemTextBounds starts HORIZONTAL_TEXT_OFFSET further right for the caption.
            MenuItemBounds = bounds;
            ImageBounds = MenuItemBounds;

            ImageBounds.Width = ImageAreaWidth;

            ItemBounds = bounds;
            ItemBounds.X = ImageAreaWidth;
            ItemTextBounds = new Rectangle(ImageAreaWidth + HORIZONTAL_TEXT_OFFSET, bounds.Y, bounds.Width, bounds.Height);
            }

        /*---------------------------------------------------------------------------
          DrawBackground
        ---------------------------------------------------------------------------*/
        private void DrawBackground(Graphics g, DrawItemState itemState)
            {
            // determine if this is a selected item, i.e. mouse is over...
            bool bSelected = (DrawItemState.Selected == (itemState & DrawItemState.Selected));
            // determine if this item is disabled
            bool bIsDisabled = (DrawItemState.Disabled == (itemState & DrawItemState.Disabled));

            // A highlighted enabled item gets a gradient fill over its full bounds plus a border.
            // Disabled or unselected items get the plain menu colour in the text area and the
            // margin brush in the image column.
            if ( bSelected && !bIsDisabled )
                {
                Rectangle rect = MenuItemBounds;

                // draw background...
                using ( Brush myBrush = Bentley.UI.Drawing.BentleyProfessionalColorTableBrushFactory.CreateMenuItemSelectedFillBrush ( rect ) )
                    {
                    g.FillRectangle ( myBrush, rect );
                    }

                // Shrinking by one keeps the outline inside the item, since DrawRectangle covers
                // one pixel more in width and height than the rectangle it is given.
                rect.Width  -= 1;
                rect.Height -= 1;

                // draw border..
                using ( Pen myPen    = new Pen ( Bentley.UI.Drawing.BentleyProfessionalColorTable.SharedInstance.MenuItemBorder ) )
                    {
                    g.DrawRectangle(myPen, rect);
                    }
                }
            else
                {
                using ( Brush myBrush = new SolidBrush ( Color.FromKnownColor ( KnownColor.Menu ) ) )
                    {
                    g.FillRectangle ( myBrush, ItemBounds );
                    }

                using ( Brush ImageBrush = Bentley.UI.Drawing.BentleyProfessionalColorTableBrushFactory.CreateMenuImageMarginFillBrush ( ImageBounds ) )
                    {
                    g.FillRectangle ( ImageBrush, ImageBounds );
                    }
                }
            }

        /*---------------------------------------------------------------------------
          Draw Text
        ---------------------------------------------------------------------------*/
        private void DrawText(Graphics g, MenuItem item, DrawItemState itemState)
            {
            // Separators draw a line instead of text, matching the "-" rule in item_MeasureItem.
            if ("-" == item.Text)
                {
                DrawSeparator(g);
                return;
                }

            // The item state marks a default item, which is drawn in bold; other items use a copy
            // of m_font, so disposing itemFont below never disposes m_font.
            bool bIsDefault = (DrawItemState.Default == (itemState & DrawItemState.Default));

            Brush itemBrush = item.Enabled ? new SolidBrush(MenuItemForeColor) : new SolidBrush(MenuItemForeColorDisabled);
             
            Font itemFont = bIsDefault ? new Font(m_font, FontStyle.Bold) :  new Font( m_font, m_font.Style);

            String strMsg = GetEffectiveText(item);

            String[] tokens = strMsg.Split('\0');

            StringFormat sf = new StringFormat();
            // With Show, an '&' in the caption underlines the next character instead of being
            // drawn.
            sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            sf.LineAlignment = StringAlignment.Center;

            // A single token means there is no shortcut. Otherwise the caption is drawn from the
            // text start, and the shortcut is drawn right-to-left in a narrower rectangle so that
            // it lines up toward the right side.
            if (1 == tokens.Length)
                g.DrawString(strMsg, itemFont, itemBrush, ItemTextBounds, sf);
            else
                {
                g.DrawString( tokens[0], itemFont, itemBrush, ItemTextBounds, sf);

                Rectangle tmpBounds = ItemBounds;
                // The width is reduced by the icon width, the text offset and the right margin,
                // which keeps the shortcut clear of the right edge.
                tmpBounds.Width = ItemBounds.Width - (IconSize.Width + HORIZONTAL_TEXT_OFFSET + RIGHT_MARGIN);

                sf.FormatFlags = StringFormatFlags.DirectionRightToLeft;
                g.DrawString(tokens[1], itemFont, itemBrush, tmpBounds, sf);
                }

            // Brush, font and format are created for each draw, so they are released here once
            // both parts are drawn.
            itemBrush.Dispose();
            itemFont.Dispose();
            sf.Dispose();
            }

        /*---------------------------------------------------------------------------
          Draw Bitmap
        ---------------------------------------------------------------------------*/
        private void DrawBitmap(Graphics g, MenuItem item, DrawItemState itemState)
            {
            // see if menu item has an image...
            if ( m_imageIndexCollection[item] >= 0 )
                {
                // draw image once to right of text... 
                Rectangle tmpImageBounds;
                // adjust rectangle for icon border...
                tmpImageBounds = new Rectangle( ImageBounds.X + 2 , ImageBounds.Y + 2, IconSize.Width, IconSize.Height);

                // Needs an image index below ImageList's count; an entry that is null in the list
                // is simply skipped. The icon is drawn at its set size, inset 2 pixels from the
                // column corner.
                Bitmap bitmap  = m_imageList[m_imageIndexCollection[item]];
                if ( bitmap != null )
                    g.DrawImage(bitmap,tmpImageBounds );
                }
            }

        /*---------------------------------------------------------------------------
          item_DrawItem  
        ---------------------------------------------------------------------------*/
        void item_DrawItem(object sender, DrawItemEventArgs e)
            {
            MenuItem item = sender as MenuItem;

            // CreateLayout must run first, because the drawing helpers read the layout fields it
            // sets. The background is painted before the bitmap and text so that it does not cover
            // them.
            CreateLayout(e.Bounds);

            DrawBackground(e.Graphics, e.State);
            DrawBitmap(e.Graphics, item, e.State);

            DrawText(e.Graphics, item, e.State);
            }

        /*---------------------------------------------------------------------------------**//**
         * @bsimethod                                     
        +---------------+---------------+---------------+---------------+---------------+------*/
        private void DrawSeparator(Graphics g)
            {
            using (Pen pen = new Pen(MenuItemForeColorDisabled, 1))
                {
                // The line runs through the vertical middle of the 6-pixel separator, starting
                // where item text would start, drawn in the disabled colour.
                g.DrawLine(pen,ItemTextBounds.X, ItemTextBounds.Y + SEPARATOR_HEIGHT / 2, ItemTextBounds.X + ItemTextBounds.Right, ItemTextBounds.Y + SEPARATOR_HEIGHT/2);
                }
            }
        }
    }
