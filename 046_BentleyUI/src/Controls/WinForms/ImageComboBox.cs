/*
 * An owner-drawn combo box with variable item height. Each item is measured to the taller of the
 * font and the image list's image, plus 2. Drawing goes through ImageControlHelper with the item,
 * the image list and the wrapping flag. The preferred height grows by however much ItemHeight has
 * risen above the height captured in the constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Bentley.General;

namespace Bentley.UI.Controls.WinForms
{
    public class ImageComboBox : HoverComboBox
    {
        public ImageComboBox()
        {
            this.DrawMode = DrawMode.OwnerDrawVariable;
            this.MeasureItem += new MeasureItemEventHandler(this.ImageComboBox_MeasureItem);
            // Captured right after the draw mode change so GetPreferredSize can add only the later
            // growth.
            m_defaultItemHeight = this.ItemHeight;
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            Size size = base.GetPreferredSize(proposedSize);

            size.Height += this.ItemHeight - m_defaultItemHeight;

            return size;
        }

        public ImageList ImageList { get { return m_imageList; } set { m_imageList = value; } }

        public bool AllowItemTextWrapping { get {return m_allowItemTextWrapping;} set { m_allowItemTextWrapping = value; }}

        protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
        {
            object item = null;

            if(e.Index >= 0)
            {
                item = this.Items[e.Index];
            }

            // The control's Text is passed as the text for every item, including index -1, where
            // the item is null.
            ImageControlHelper.OnDrawItem(this.Text, item, this.ImageList, e, this.AllowItemTextWrapping);
            
            base.OnDrawItem (e);
        }

        private void ImageComboBox_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
        {
            // Example: a 13-pixel font with 16-pixel images gives 18.
            e.ItemHeight = Math.Max(this.Font.Height, m_imageList.ImageSize.Height) + 2;
        }

        int m_defaultItemHeight;

        private ImageList m_imageList = new ImageList();

        private bool m_allowItemTextWrapping = true;
    }
}
