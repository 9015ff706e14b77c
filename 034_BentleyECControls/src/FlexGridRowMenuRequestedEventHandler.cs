/*
 * Declares the row menu request handler, passing the sender with FlexGridMenuEventArgs.
 */
namespace Bentley.EC.Controls {
    using System.Runtime.CompilerServices;

    public delegate void FlexGridRowMenuRequestedHandler(object aobject, FlexGridMenuEventArgs e);
}
