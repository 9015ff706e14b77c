using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// ImageControlHelper implements <see cref="OnDrawItem(string, object, ImageList, DrawItemEventArgs)"/> to draw Images with text.
    /// </summary>
    public class ImageControlHelper
    {
        /// <summary>
        /// Handles OnDrawItem event.
        /// </summary>
        /// <param name="itemObject">item object</param>
        /// <param name="imageList">image list</param>
        /// <param name="e">event args</param>
        public static void OnDrawItem(string text, object itemObject, ImageList imageList, DrawItemEventArgs e)
        {
            // Text wrapping is allowed by default; use the overload with false to keep each item
            // on one line.
            OnDrawItem(text, itemObject, imageList, e, true);
        }

        /// <summary>
        /// Handles OnDrawItem event.
        /// </summary>
        /// <param name="itemObject">item object</param>
        /// <param name="imageList">image list</param>
        /// <param name="e">event args</param>
        public static void OnDrawItem(string text, object itemObject, ImageList imageList, DrawItemEventArgs e, bool allowItemTextWrapping)
        {
            // The item counts as disabled only when the Disabled flag is set in the item's state,
            // whatever other flags are also set.
            bool disabled = (DrawItemState.Disabled == (DrawItemState.Disabled & e.State));
            bool drawItem = true;

            // A separator can turn off the hot background and focus rectangle, so hovering over it
            // looks the same as the rest of the list.
            if(itemObject is SeparatorListBoxItem)
            {
                drawItem = ((SeparatorListBoxItem)itemObject).DrawHotOnMouseOver;
            }
            
            // Draw the background of the ListBox control for each item.
            if( drawItem )
            {
                if(disabled)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds); 
                }
                else
                {
                    e.DrawBackground();
                }

                // Draw the focus rectangle.
                e.DrawFocusRectangle(); 
            }

            // A negative index means there is no real item to draw, so only the given text is
            // drawn at the top-left of the bounds. The image, font and colour rules below are
            // skipped.
            if(e.Index < 0)
            {
                e.Graphics.DrawString(	text, 
                    e.Font, 
                    new SolidBrush(e.ForeColor), 
                    e.Bounds.Left, 
                    e.Bounds.Top );
                return;
            }

            // Image items take their font, colour, image and indent from the item. Any other
            // object gets plain text in the list's own font and colour.
            if(itemObject is ImageListBoxItem)
            {
                ImageListBoxItem item = (ImageListBoxItem)itemObject;

                // Draw the text using StringFormat options to better handle the view of the text.
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Center;
                // With wrapping off, long text stays on a single line and is clipped at the item
                // bounds instead of flowing onto a second line.
                if(!allowItemTextWrapping)
                {
                    sf.FormatFlags |= StringFormatFlags.NoWrap;
                }

                // Draw in disabled ListBox if it is disabled.
                Color drawingColor = disabled ? SystemColors.GrayText : (item.ForeColor != Color.Transparent ? item.ForeColor : e.ForeColor);
                // A marked item is drawn bold. Emphasize then builds a new font from this one with
                // the Italic style.
                Font finalFont = (item.Mark) ? new Font(e.Font, FontStyle.Bold) : e.Font; 
                if(item.Emphasize)
                {
                    finalFont = new Font(finalFont, FontStyle.Italic); 
                }

                // An image index of -1 means the item has no image.
                if(item.ImageIndex != -1)
                {
                    // Draw the image at the beginning of the text.
                    imageList.Draw(e.Graphics, e.Bounds.Left + 1, e.Bounds.Top + 1, item.ImageIndex);
                    if(item.ToString() != null)
                    {
                        // Draw the text next to the image.
                        Rectangle shiftedRect = new Rectangle(	e.Bounds.Left + imageList.ImageSize.Width + 1, // shift the ImageWidth+1 pixels to the right.
                            e.Bounds.Top, 
                            e.Bounds.Width, 
                            e.Bounds.Height );
                        e.Graphics.DrawString(	item.ToString(), 
                            finalFont, 
                            new SolidBrush(drawingColor), 
                            shiftedRect, 
                            sf );
                    }
                }
                else
                {
                    // else no image, output text and indent it if necessary
                    if(item.ToString() != null)
                    {
                        // Draw the text as the image was there
                        int left = e.Bounds.Left;
                        // Indented items without an image start their text where the image would
                        // be, so they line up under items that have icons.
                        if(item.Indent)
                        {
                            // This adds only the image width, without the one-pixel gap used for
                            // items that have an image.
                            left += imageList.ImageSize.Width;
                        }
                        Rectangle shiftedRect = new Rectangle(	left, 
                            e.Bounds.Top, 
                            e.Bounds.Width, 
                            e.Bounds.Height );
                        e.Graphics.DrawString(	item.ToString(), 
                            finalFont, 
                            new SolidBrush(drawingColor), 
                            shiftedRect, 
                            sf );
                    }
                }
            }
            else if(itemObject is SeparatorListBoxItem)
            {
                Pen drawPen = new Pen(Color.DarkGray, 1.0F);
                int left = e.Bounds.Left;
                // This is the vertical centre of the item. For example, Top 20 and Bottom 36 give
                // a line at y 28.
                int middleY = e.Bounds.Top + (e.Bounds.Bottom - e.Bounds.Top)/2;
                e.Graphics.DrawLine(drawPen, left, middleY, e.Bounds.Right, middleY);
            }
            else
            {
                // Other objects are drawn with their ToString text at the top-left of the bounds.
                e.Graphics.DrawString(	itemObject.ToString(), 
                    e.Font, 
                    new SolidBrush(e.ForeColor), 
                    e.Bounds.Left, 
                    e.Bounds.Top );
            }
        }

    }
}
