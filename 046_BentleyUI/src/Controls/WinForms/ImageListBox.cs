/*
 * Defines two item kinds and a list box that draws them. ImageListBoxItem holds text, an image
 * index (default -1), mark and emphasize flags, a fore colour defaulting to transparent, an indent
 * flag defaulting to true and a tag. SeparatorListBoxItem has empty text and a hover flag.
 * ImageListBox measures each item to the taller of the font and the image size, plus 2. It draws
 * through ImageControlHelper and can select whichever item is under the cursor as the mouse moves.
 * Clearing a selection suppresses item drawing during the base setter and then repaints once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Bentley.General;


namespace Bentley.UI.Controls.WinForms
{
    public class ImageListBoxItem
    {
        public ImageListBoxItem() { m_text = null; m_imageIndex = -1; }
        public ImageListBoxItem(string Text) { m_text = Text; m_imageIndex = -1; }
        public ImageListBoxItem(string Text, int ImageIndex) { m_text = Text; m_imageIndex = ImageIndex; }
        public ImageListBoxItem(string Text, int ImageIndex, bool Mark) { m_text = Text; m_imageIndex = ImageIndex; m_mark = Mark; }
        public ImageListBoxItem(string Text, int ImageIndex, bool Mark, System.Drawing.Color ForeColor) { m_text = Text; m_imageIndex = ImageIndex; m_mark = Mark; m_foreColor = ForeColor; }
        public ImageListBoxItem(string Text, int ImageIndex, bool Mark, System.Drawing.Color ForeColor, object Tag) { m_text = Text; m_imageIndex = ImageIndex; m_mark = Mark; m_foreColor = ForeColor; m_tag = Tag; }

        public System.Drawing.Color ForeColor { get { return m_foreColor; } set { m_foreColor = value; } }
        public int ImageIndex { get { return m_imageIndex; } set { m_imageIndex = value; } }
        public bool Mark { get { return m_mark; } set { m_mark = value; } }
        public bool Emphasize { get { return m_emphasize; } set { m_emphasize = value; } }

        public object Tag { get { return m_tag; } set { m_tag = value; } }

        /// <summary>
        /// Reads and writes the same field as Tag.
        /// </summary>
        public object UserData { get { return m_tag; } set { m_tag = value; } }
        public string Text { get { return m_text; } set { m_text = value; } }
        public bool Indent { get {return m_indent;} set{m_indent = value;}}

        public override string ToString() { return Text; }

        private bool m_mark, m_emphasize;
        /// <summary>
        /// Transparent is the default until a colour is given.
        /// </summary>
        private System.Drawing.Color m_foreColor = System.Drawing.Color.FromKnownColor(KnownColor.Transparent);
        private int m_imageIndex = -1;
        private object m_tag;
        private string m_text;
        private bool m_indent = true;
    }

    public class SeparatorListBoxItem
    {
        public SeparatorListBoxItem()
        {
        }

        public bool DrawHotOnMouseOver { get { return m_drawHotOnMouseOver; } set { m_drawHotOnMouseOver = value; } }

        public object Tag { get { return m_tag; } set { m_tag = value; } }
        public object UserData { get { return m_tag; } set { m_tag = value; } }

        /// <summary>
        /// Empty text, so the list displays and matches nothing for a separator.
        /// </summary>
        public override string ToString() { return ""; }

        private object m_tag;
        private bool m_drawHotOnMouseOver = true;
    }

    public class ImageListBox : System.Windows.Forms.ListBox
    {
        public ImageListBox()
        {
            this.DrawMode = DrawMode.OwnerDrawVariable;
            this.MeasureItem += new MeasureItemEventHandler(this.ImageListBox_MeasureItem);
        }

        public ImageList ImageList { get { return m_imageList; } set { m_imageList = value; } }

        public bool EnableMouseTracking { get { return m_enableMouseTracking; } set { m_enableMouseTracking = value; } }

        public bool AllowItemTextWrapping { get {return m_allowItemTextWrapping;} set { m_allowItemTextWrapping = value; }}

        protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e)
        {
            // Set only while SelectedIndex is clearing an existing selection; those redraws are
            // skipped and replaced by one Invalidate afterwards.
            if (m_isSettingSelectedIndex)
            {
                return;
            }

            object item = null;
            string value = string.Empty;

            if(e.Index >= 0)
            {
                item = this.Items[e.Index];
            }

            if (item != null)
            {
                value = item.ToString();
            }
            else
            {
                // When Text throws IndexOutOfRangeException, value stays empty and drawing goes
                // on.
                try
                {
                    value = this.Text;
                }
                catch (System.IndexOutOfRangeException)
                {
                    // possibly bad index
                }
            }

            ImageControlHelper.OnDrawItem(value, item, this.ImageList, e, this.AllowItemTextWrapping);

            base.OnDrawItem (e);
        }

        /// <summary>
        /// Only a change from a selected index to -1 sets the suppression flag and triggers the
        /// full repaint; other assignments pass straight through.
        /// </summary>
        public override int SelectedIndex
        {
            get { return base.SelectedIndex; }
            set
            {
                int orgSelectedIndex = this.SelectedIndex;
                if ((-1==value)&&(-1!=orgSelectedIndex))
                {
                    m_isSettingSelectedIndex = true;
                }

                base.SelectedIndex = value;
                
                if ((-1 == value) && (-1 != orgSelectedIndex))
                {
                    m_isSettingSelectedIndex = false;
                    Invalidate();
                }
            }
        }

        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs args)
        {
            base.OnMouseMove (args);

            // Tracking is off by default, leaving ordinary mouse selection alone.
            if (!m_enableMouseTracking)
            {
                return;
            }

            // Selects the first item whose rectangle holds the current cursor position, converted
            // to client coordinates.
            for (int i = 0; i < this.Items.Count; i++)
            {
                Rectangle rect = GetItemRectangle(i);
                if (rect.Contains(this.PointToClient(NativeMethods.GetCursorPos())))
                {
                    this.SelectedIndex = i;
                    break;
                }
            }
        }

        private void ImageListBox_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
        {
            // Same sizing rule as ImageComboBox, e.g. a 13-pixel font with 16-pixel images gives
            // 18.
            e.ItemHeight = Math.Max(this.Font.Height, m_imageList.ImageSize.Height) + 2;
        }

        private bool m_isSettingSelectedIndex = false;

        private bool m_enableMouseTracking = false;

        /// <summary>
        /// Starts as an empty list, so measuring works before any list is assigned.
        /// </summary>
        private ImageList m_imageList = new ImageList();

        private bool m_allowItemTextWrapping = true;
    }
}
