/*
 * Handler that receives row and column numbers, a tooltip object, and x and y coordinates.
 */
namespace Bentley.EC.Controls {
    using System.Runtime.CompilerServices;

    public delegate void FlexGridToolTipRequestedHandler(object aobject, int rowNumber, int colNumber, object tooltip, int x, int y);
}
