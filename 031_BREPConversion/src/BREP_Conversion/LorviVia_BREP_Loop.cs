using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace BREP_Conversion
{
    /// <summary>
    /// The LorviVia_BREP_Loop object defines an unambiguous boundary on a face
    /// </summary>
    public class LorviVia_BREP_Loop
    {

        /// <summary>
        /// This flag only sets the walk order in GenerateCoedges; the coedges it creates are
        /// flagged forward either way.
        /// </summary>
        private bool mEdgesOrientatedForward;
        private List<LorviVia_BREP_CoEdge> coedges;
        /// <summary>
        /// This list is null until InitialiseVertexPointList is called, so AddVertexIndex and
        /// GenerateCoedges throw before that.
        /// </summary>
        private List<int> vertexIndices;

        /// <summary>
        /// Initialises the LorviVia_BREP_CoEdge list
        /// </summary>
        private void InitialiseCoEdges()
        {
            this.coedges = new List<LorviVia_BREP_CoEdge>();
        }

        /// <summary>
        /// LorviVia_BREP_Loop constructor.
        /// </summary>
        /// <param name="coedges">a circular list of LorviVia_BREP_CoEdges</param>
        /// 
        public LorviVia_BREP_Loop(List<LorviVia_BREP_CoEdge> coedges)
        {
            // The caller's list itself is kept, so later adds show up in both places; a null list
            // makes AddCoEdge and GenerateCoedges throw.
            this.coedges = coedges;
            this.mEdgesOrientatedForward = true;  // default to assume forward orientation
            
        }

        /// <summary>
        /// LorviVia_BREP_Loop constructor.
        /// </summary>
        /// <param name="edgesOrientatedForward">indicates whether vertices are
        ///                                      ordered clockwise or anticlockwise</param>

        public LorviVia_BREP_Loop([MarshalAs(UnmanagedType.U1)] bool edgesOrientatedForward)
        {
            this.coedges = new List<LorviVia_BREP_CoEdge>();
            this.mEdgesOrientatedForward = edgesOrientatedForward;
        }




        /// <summary>
        /// Default LorviVia_BREP_Loop constructor.
        /// </summary>
        public LorviVia_BREP_Loop()
        {
            this.coedges = new List<LorviVia_BREP_CoEdge>();
            // By default, assume each coedge has a forward orientation.
            this.mEdgesOrientatedForward = true;
        }

        /// <summary>
        ///  This function Adds a LorviVia_BREP_CoEdge to the list of LorviVia_BREP_CoEdges contained in a loop
        /// </summary>
        /// <param name="coedge">the input Coedge</param>
        public void AddCoEdge(LorviVia_BREP_CoEdge coedge)
        {
            this.coedges.Add(coedge);
        }

        /// <summary>
        /// returns a list of all of the loop's edges
        /// </summary>
        /// <returns>coedges</returns>
        public List<LorviVia_BREP_CoEdge> CoEdges()
        {
            return this.coedges;
        }

        /// <summary>
        /// Initialises the list of vertices points referenced by a loop
        /// </summary>
        public void InitialiseVertexPointList()
        {
            // Calling this again discards any indices already added.
            this.vertexIndices = new List<int>();
        }

        /// <summary>
        /// Builds the list of points referenced by a loop
        /// </summary>
        public void AddVertexIndex(int vertexIndex)
        {
            // Change from one-based to zero-based array indices
            vertexIndices.Add(vertexIndex - 1);
        }

        /// <summary>
        /// Traverse the list of vertices and reference their CoEdges
        /// </summary>
        public void GenerateCoedges()
        {

                // One-based input 1,2,3 is stored as 0,1,2; forward order gives edges 0-1, 1-2,
                // 2-0, otherwise 2-1, 1-0, 0-2. The winding is carried by vertex order, not by the
                // coedge flag. Coedges are appended, so a second call adds a second ring.
                if (this.mEdgesOrientatedForward == true)
                {
                    // Iterate over entire vertexpoint list searching for two endpoints pairs.
                    // that define an edge.
                    for (int i = 0; i < vertexIndices.Count - 1; i++)
                    {
                        // calculate index of next vertex in list
                        int next = i + 1;
                        // information on the two vertices is inserted as an Edge. BREPEdge is defined by two vertices.
                        LorviVia_BREP_Edge newEdge = new LorviVia_BREP_Edge(vertexIndices[i], vertexIndices[next]);

                        // create a forward coedge
                        LorviVia_BREP_CoEdge newCoEdge = new LorviVia_BREP_CoEdge(newEdge, true);
                        this.coedges.Add(newCoEdge);
                    }

                    // This edge closes the ring from last back to first. An empty vertex list
                    // throws here on index -1, and a single vertex gives one edge from that vertex
                    // to itself.
                    LorviVia_BREP_Edge finalEdge = new LorviVia_BREP_Edge(vertexIndices[vertexIndices.Count - 1], vertexIndices[0]);
                    LorviVia_BREP_CoEdge finalCoEdge = new LorviVia_BREP_CoEdge(finalEdge, true);
                    coedges.Add(finalCoEdge);

                }
                else
                {
                    // if a face is not defined in a forward direction, this must be taken into account
                    int LastVertexIndex = vertexIndices.Count - 1;

                    // Iterate over entire vertexpoint list searching for two endpoints pairs.
                    // that define an edge.
                    for (int i = LastVertexIndex; i > 0; i--)
                    {
                        // calculate index of next vertex in list
                        int next = i - 1;
                        // information on the two vertices is inserted as an Edge. BREPEdge is defined by two vertices.
                        LorviVia_BREP_Edge newEdge = new LorviVia_BREP_Edge(vertexIndices[i], vertexIndices[next]);

                        // create a forward coedge
                        LorviVia_BREP_CoEdge newCoEdge = new LorviVia_BREP_CoEdge(newEdge, true);
                        this.coedges.Add(newCoEdge);
                    }

                    // Close the loop from the first vertex back to the last one
                    LorviVia_BREP_Edge finalEdge = new LorviVia_BREP_Edge(vertexIndices[0], vertexIndices[LastVertexIndex]);
                    // In reverse order the walk ends at vertex 0, so this edge from 0 to the last
                    // vertex joins the ring end to start.
                    LorviVia_BREP_CoEdge finalCoEdge = new LorviVia_BREP_CoEdge(finalEdge, true);
                    this.coedges.Add(finalCoEdge);
                }
      
        }
    }
}
