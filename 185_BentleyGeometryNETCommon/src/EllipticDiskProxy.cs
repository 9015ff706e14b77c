/*
 * Presents an elliptic disk through a wrapping object: the two-radius query goes to the wrapped
 * IEllipticDisk, while handler dispatch passes the proxy itself.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
{
    public class EllipticDiskProxy : GeometryProxy<IEllipticDisk>, IEllipticDisk
    {
        public EllipticDiskProxy(IEllipticDisk client) : base(client) { }

        public void DispatchToDDHandler(AbstractDDHandler handler)
        {
            handler.DDHandle(this);
        }

        public void GetEllipticDisk([Description("Center and orientation")] out IPlacement placement,
                           [Description("x direction radius in local xy plane.")] out double radiusA,
                           [Description("y direction radius in local xy plane.")] out double radiusB)
        {
            // Placement and both radii come straight from Client, with no scaling, reordering or
            // checks here.
            Client.GetEllipticDisk(out placement, out radiusA, out radiusB);
        }
    }
}
