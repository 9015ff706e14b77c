// Stand-in for the Telerik grid's Select (the suite is not served), as the project chooser (100) calls it: the given
// rows become the grid's selection; none given clears it.
using System.Collections.Generic;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public partial class RadGridView
    {
        public void Select(IEnumerable<object> items)
        {
            UnselectAll();
            foreach (object item in items ?? new object[0])
            {
                if (SelectionMode.Single == SelectionMode)
                    SelectedItem = item;
                else
                    SelectedItems.Add(item);
            }
        }
    }
}
