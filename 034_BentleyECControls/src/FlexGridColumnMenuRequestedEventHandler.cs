/*
 * Declares the column menu request handler, passing the sender with FlexGridMenuEventArgs.
 */
namespace Bentley.EC.Controls {
    using System.Runtime.CompilerServices;

    public delegate void FlexGridColumnMenuRequestedHandler(object aobject, FlexGridMenuEventArgs e);
}
