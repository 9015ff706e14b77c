/*
 * Holds the label, indent level, image and tag for one IconComboBox entry; only the image can
 * change after construction. ToString returns the label, so the list shows it and text matching
 * uses it.
 */
using System.Drawing;


namespace Bentley.UI.Controls.WinForms
{
	public class IconComboItem
	{
		public IconComboItem(string label, int indent, Image image, object tag)
		{
			this.label = label;
			this.indent = indent;
			this.image = image;
            this.m_tag = tag;
		}

		public string Text
		{
			get{ return label;}
		}

		/// <summary>
		/// A count of indent steps; IconComboBox multiplies it by its 10-pixel indent width.
		/// </summary>
		public int Indent
		{
			get{ return indent;}
		}

		public Image Image
		{
			set {image=value;}
			get{ return image;}
		}

        public object Tag
        {
            get { return m_tag; }
        }

		public override string ToString()
		{
			return Text;
		}

		private string label;
		private int indent;
		private Image image;
        private object m_tag;
    }
}
