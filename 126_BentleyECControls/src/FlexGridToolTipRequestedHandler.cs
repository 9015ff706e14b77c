/*
 * Handler signature carrying row and column numbers, a tooltip object, and x, y.
 */
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    public delegate void FlexGridToolTipRequestedHandler(object aobject, int rowNumber, int colNumber, object tooltip, int x, int y);
}
