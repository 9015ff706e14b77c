/*
 * Presents a circular disk through a wrapping object: the disk query goes straight to the wrapped
 * ICircularDisk, while handler dispatch passes the proxy itself.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
{
    public class CircularDiskProxy : GeometryProxy<ICircularDisk>, ICircularDisk
    {
        public CircularDiskProxy(ICircularDisk client) : base(client) { }

        public void DispatchToDDHandler(AbstractDDHandler handler)
        {
            // Hands the handler this proxy rather than the wrapped client.
            handler.DDHandle(this);
        }

        public void GetCircularDisk([Description("Center and orientation")] out IPlacement placement,
                            [Description("radius in local xy plane.")] out double radius)
        {
            Client.GetCircularDisk(out placement, out radius);
        }
    }
}
