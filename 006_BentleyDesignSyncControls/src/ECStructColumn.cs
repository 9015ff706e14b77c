using System.Windows.Forms;

namespace Bentley.DesignSync.Controls
    {
    /// <summary>A properties grid column whose cells show an EC struct or array value as text.</summary>
    public class ECStructColumn : DataGridViewColumn
        {
        public ECStructColumn()
            : base(new DataGridViewTextBoxCell())
            {
            }
        }

    /// <summary>The header cell of the properties grid's selection column.</summary>
    public class DGVColumnHeaderWithCheckBox : DataGridViewColumnHeaderCell
        {
        }
    }
