/*
 * Text-box column for a grid whose cells are TreeGridCell instances, and which keeps a default
 * node image that is carried over when the column is cloned.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AdvancedDataGridView
{
    public class TreeGridColumn : DataGridViewTextBoxColumn
    {
        internal Image _defaultNodeImage;

        public TreeGridColumn()
        {
            // New cells in this column are created from this template, so each one is a
            // TreeGridCell.
            this.CellTemplate = new TreeGridCell();
        }

        public override object Clone()
        {
            TreeGridColumn tgColumn = (TreeGridColumn)base.Clone();
            // The image field is copied by hand, so the clone refers to the same Image object and
            // does not get a new copy.
            tgColumn._defaultNodeImage = _defaultNodeImage;

            return tgColumn;
        }

        public Image DefaultNodeImage
        {
            get { return _defaultNodeImage; }
            set { _defaultNodeImage = value; }
        }

    }
}
