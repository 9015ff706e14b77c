/*
 * Signature for row-menu handlers taking a sender and FlexGridMenuEventArgs.
 */
namespace Bentley.EC.Controls
{
    public delegate void FlexGridRowMenuRequestedHandler(object aobject, FlexGridMenuEventArgs e);
}
