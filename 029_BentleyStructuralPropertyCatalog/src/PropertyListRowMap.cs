using System.Collections.Generic;
using DevExpress.XtraVerticalGrid.Rows;

namespace Bentley.Structural.PropertyCatalog.UI
{
    public partial class PropertyList
    {
        /// <summary>
        /// Numbers the row and then its children, depth first, from reGenMapIndex on, mapping each
        /// number to the row key (its Name, which equals its field name).
        /// </summary>
        private void ReMapRows(BaseRow row, Dictionary<int, string> rowMap)
        {
            rowMap[reGenMapIndex++] = row.Name;
            for (int i = 0; i < row.ChildRows.Count; i++)
            {
                ReMapRows(row.ChildRows[i], rowMap);
            }
        }
    }
}
