/*
 * Forwards vector queries to a wrapped IVector through Client, and gives handlers the proxy itself
 * rather than the client on dispatch.
 */
namespace Bentley.GeometryNET.Common
{
    using Bentley.GeometryNET;
    using System.ComponentModel;

    public class VectorProxy : GeometryProxy<IVector>, Bentley.GeometryNET.Common.IVector
        {
        public VectorProxy(Bentley.GeometryNET.Common.IVector client) : base(client)
            {
            }


        public void GetVector([Description("Reference point")] out Bentley.GeometryNET.DPoint3d xyz,
                [Description("Vector data")] out Bentley.GeometryNET.DVector3d vector)
            {
            // Both the point and the vector come from a single call on the client.
            Client.GetVector(out xyz, out vector);
            }

        public void DispatchToDDHandler(AbstractDDHandler handler)
            {
            handler.DDHandle(this);
            }
        }
    }
