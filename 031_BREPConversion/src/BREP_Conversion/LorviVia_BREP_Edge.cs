using System;

namespace BREP_Conversion
{
    /// <summary>
    /// The LorviVia_BREP_Edge defines a line or arc segment on a face.
    /// </summary>
    public class LorviVia_BREP_Edge
    {
        /// <summary>
        /// An edge holds either two positions or two vertex indices, as each constructor fills only
        /// one pair; the other pair stays null or -1, so callers must check which form they have.
        /// </summary>
        private LorviVia_BREP_Vector3 startpos;
        private LorviVia_BREP_Vector3 endpos;
        private int startVertexIndex;
        private int endVertexIndex;

        /// <summary>
        /// LorviVia_BREP_Edge constructor.
        /// </summary>
        /// <param name="startVertIndex">index of the starting vertex of the line</param>
        /// <param name="endVertIndex">index of the ending vertex of the line</param>
        ///
        public LorviVia_BREP_Edge(int startVertIndex, int endVertIndex)
        {
            // Index-based edges carry no positions, so StartPosition and EndPosition return null
            // for them.
            this.startpos = null;
            this.endpos = null;
            this.startVertexIndex = startVertIndex;
            this.endVertexIndex = endVertIndex;
        }

        /// <summary>
        /// LorviVia_BREP_Edge constructor.
        /// </summary>
        /// <param name="start">starting point of the line</param>
        /// <param name="end">ending point of the line</param>
        ///
        public LorviVia_BREP_Edge(LorviVia_BREP_Vector3 start, LorviVia_BREP_Vector3 end)
        {
            this.startpos = start;
            this.endpos = end;
            // -1 marks an edge built from positions, which has no vertex indices.
            this.startVertexIndex = -1;
            this.endVertexIndex = -1;
        }
  

        /// <summary>
        /// LorviVia_BREP_Edge default constructor.
        /// </summary>
        public LorviVia_BREP_Edge()
        {
            this.startpos = null;
            this.endpos = null;
            this.startVertexIndex = -1;
            this.endVertexIndex = -1;
        }

     
        /// <summary>
        /// This function returns the starting point of the edge.
        /// </summary>
        /// <returns>The start vertex</returns>
        public LorviVia_BREP_Vector3 StartPosition() 
        { 
            return this.startpos; 
        }

        /// <summary>
        /// This function returns the ending point of the edge.
        /// </summary>
        /// <returns>The end vertex</returns>
        public LorviVia_BREP_Vector3 EndPosition() 
        { 
            return this.endpos; 
        }

        /// <summary>
        /// This function returns the starting vertex Index.
        /// </summary>
        /// <returns>The start vertex index</returns>
        public int StartVertexIndex()
        {
            return this.startVertexIndex;
        }

        /// <summary>
        /// This function returns the ending vertex Index.
        /// </summary>
        /// <returns>The end vertex index</returns>
        public int EndVertexIndex()
        {
            return this.endVertexIndex;
        }
    }

}
