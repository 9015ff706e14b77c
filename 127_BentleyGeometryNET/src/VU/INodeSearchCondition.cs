using System.Runtime.InteropServices;

namespace Bentley.GeometryNET.VU
{
    //! Implement and invoke this interface for search conditions.
    public interface INodeSearchCondition
    {
        //! Return true if the node passes the test.
        [return: MarshalAs(UnmanagedType.U1)]
        bool TestNode(Graph graph, Node node);
    }
}
