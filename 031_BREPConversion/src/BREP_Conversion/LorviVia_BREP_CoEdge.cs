using System.Runtime.InteropServices;

namespace BREP_Conversion
{
    /// <summary>
    /// The LorviVia_BREP_CoEdge defines an edge as a component of a loop, and also specifies whether the edge is to be traversed in a forwards or a 
    /// backwards direction.
    /// </summary>
    public class LorviVia_BREP_CoEdge
    {
        /// <summary>
        /// The direction is kept here rather than on the edge, so one edge can be walked either way
        /// by different coedges.
        /// </summary>
        private LorviVia_BREP_Edge edge;
        private bool isForward;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="forwardedge">The input edge</param>
        /// <param name="forward">whether the edge is traversed in a forward or reverse direction</param>
        public LorviVia_BREP_CoEdge(LorviVia_BREP_Edge forwardedge, [MarshalAs(UnmanagedType.U1)] bool forward)
        {
            // The bool is marshalled as a single byte for unmanaged callers, matching the return
            // of IsForward.
            this.edge = forwardedge;
            this.isForward = forward;
        }

        /// <summary>
        /// Default LorviVia_BREP_CoEdge constructor
        /// </summary>
        public LorviVia_BREP_CoEdge()
        {
            // A default coedge has no edge, so Edge() returns null until SetEdge is called.
            this.edge = null;
            this.isForward = true;
        }

        /// <summary>
        /// Sets the edge.
        /// </summary>
        /// <param name="edge">the input edge</param>
        public void SetEdge(LorviVia_BREP_Edge edge)
        {
            this.edge = edge;
        }

        /// <summary>
        /// Sets the direction.
        /// </summary>
        /// <param name="forward">Whether the edge is to be traversed in a forward or reverse direction</param>
        public void SetDirection([MarshalAs(UnmanagedType.U1)] bool forward)
        {
            this.isForward = forward;
        }
 
        /// <summary>
        /// returns the edge
        /// </summary>
        /// <returns>the edge object</returns>
        public LorviVia_BREP_Edge Edge() 
        { 
            return this.edge; 
        }

        /// <summary>
        /// returns isForward
        /// </summary>
        /// <returns>isForward</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsForward() 
        { 
            return this.isForward; 
        }
    }

}
