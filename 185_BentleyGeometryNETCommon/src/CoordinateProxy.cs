/*
 * Wraps another ICoordinate and forwards each coordinate query to it through the inherited Client,
 * but passes the proxy itself, not the wrapped object, to handlers on dispatch.
 */
namespace Bentley.GeometryNET.Common
{
    using System.ComponentModel;

    public class CoordinateProxy : GeometryProxy<ICoordinate>, Bentley.GeometryNET.Common.ICoordinate
        {
        public CoordinateProxy(ICoordinate client) : base(client)
            {
            }


        public void GetCoordinate([Description("Point coordinates.")] out Bentley.GeometryNET.DPoint3d xyz)
            {
            Client.GetCoordinate(out xyz);
            }

        public void DispatchToDDHandler(AbstractDDHandler handler)
            {
            handler.DDHandle(this);
            }
        }
    }
