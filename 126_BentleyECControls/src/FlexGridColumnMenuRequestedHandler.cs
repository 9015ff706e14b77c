/*
 * Signature for column-menu handlers taking a sender and FlexGridMenuEventArgs.
 */
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    public delegate void FlexGridColumnMenuRequestedHandler(object aobject, FlexGridMenuEventArgs e);
}
