/*
 * Horizontal alignment choices for a column: left, center or right.
 */
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    public enum ColumnDefinitionHorizontalAlignment
        {
        Left = 0,
        Center = 1,
        Right = 2
        }
}
