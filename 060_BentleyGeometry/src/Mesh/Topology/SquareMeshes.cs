namespace Bentley.Geometry.Mesh.Topology
{
    using System;

  

    /// <summary>
    /// Internal class with a pair of support functions to build square grid structure over unit square.
    /// </summary>
    [Serializable]
    internal class SquareGrid
    {
        /// <summary>
        /// Return (non-periodic) unit-square parameter coordinates for invidual vertex ids.
        /// </summary>
        public static bool GetVertexFractions
        (
        int vertexId,
        int numXEdge,
        bool periodicX,
        int numYEdge,
        bool periodicY,
        out double fractionX,
        out double fractionY
        )
        {
            fractionX = fractionY = 0.0;
            if (vertexId < 0)
                return false;
            // A periodic direction has no closing vertex, because the seam reuses column or row 0.
            // Rows then hold numXEdge vertices, not numXEdge+1.
            int numXPerRow = periodicX ? numXEdge : numXEdge + 1;
            int numYPerRow = periodicY ? numYEdge : numYEdge + 1;
            // numXEdge must be positive: in the periodic case zero makes this integer division
            // throw DivideByZeroException.
            int row = vertexId / numXPerRow;
            // This rejects ids past the last row, so the valid range matches NumVertex of the
            // calling class.
            if (row >= numYPerRow)
                return false;
            int col = (vertexId - row * numXPerRow);
            // Fractions divide by the edge count in both cases, so a periodic direction stops one
            // step short of 1. For example, with nx=4 periodic, vertex 5 is row 1, column 1,
            // giving fractionX 0.25.
            fractionX = (double)col / (double)numXEdge;
            fractionY = (double)row / (double)numYEdge;
            return true;
        }

        /// <summary>
        /// Return vertex indices around a single facet.
        /// </summary>
        public static bool GetVertsOnFacet
        (
        int facetId,
        int numXEdge,
        bool periodicX,
        int numYEdge,
        bool periodicY,
        out int vert0, out int vert1, out int vert2, out int vert3
        )
        {
            // Outputs are 0, not -1, on rejection. Callers must test the return value.
            vert0 = vert1 = vert2 = vert3 = 0;
            if (facetId < 0)
                return false;
            // Facets are numbered row by row with numXEdge per row, whether or not x is periodic.
            int row = facetId / numXEdge;
            if (row >= numYEdge)
                return false;
            int numXPerRow = periodicX ? numXEdge : numXEdge + 1;
            int col = facetId - row * numXEdge;
            // Order is (col,row), (col+1,row), (col+1,row+1), (col,row+1), counterclockwise in
            // parameter space.
            vert0 = (row * numXPerRow) + col;
            vert1 = vert0 + 1;
            vert2 = vert1 + numXPerRow;
            vert3 = vert2 - 1;
            // Seam conditions for periodic directions ...
            if (periodicX && col == numXEdge - 1)
            {
                vert1 = vert1 - numXEdge;
                vert2 = vert2 - numXEdge;
            }
            // In the last row of a periodic y the top side wraps to row 0. vert2 uses vert1, so it
            // is already wrapped in x. For example, on a 4 by 3 torus, facet 9 (row 2, column 1)
            // gives 9, 10, 2, 1.
            if (periodicY && row == numYEdge - 1)
            {
                vert3 = col;
                vert2 = vert1 - row * numXPerRow;
            }
            return true;
        }

    }

    /// <summary>
    /// Simple class to provide connectivity for a non-periodic parametric square grid.  (i.e. parameter space for a surface patch)
    /// </summary>
    [Serializable]
    public class UnitSquare : IndexedUnitTopology
    {
        int numXEdge;
        int numYEdge;
        public UnitSquare (int _numXEdge, int _numYEdge)
        {
            numXEdge = _numXEdge;
            numYEdge = _numYEdge;
        }

        /// <summary>
        /// Query function for number of faces in the mesh.
        /// </summary>
        public int NumFacet ()
        {
            // Every facet is a quad, one per grid cell.
            return numXEdge*numYEdge;
        }

        /// <summary>
        /// Query function for number of vertices in the mesh.
        /// </summary>
        public int NumVertex ()
        {
            return (numXEdge + 1) * (numYEdge + 1);
        }

        /// <summary>
        /// Query function for the parameteric coordinate of a vertex.
        /// </summary>
        public bool GetVertexFractions(int vertexId, out double fractionX, out double fractionY)
        {
            return SquareGrid.GetVertexFractions
                (
                vertexId, numXEdge, false, numYEdge, false,
                out fractionX, out fractionY
                );
        }

        /// <summary>
        /// Define the counts of vertex indices around a loop.
        /// <para>This returns a local count</para>
        /// </summary>
        public bool GetVertsOnFacet (int facetId, out int numVertex)
        {
            // Always 4, and true for any facetId, even one out of range. Only the index query
            // rejects bad ids.
            numVertex = 4;
            return true;
        }

        /// <summary>
        /// Define the indices of vertices around a quad.
        /// </summary>
        public bool GetVertsOnFacet 
        (
        int facetId, 
        out int vertId0, 
        out int vertId1, 
        out int vertId2,
        out int vertId3
        )
        {
            return SquareGrid.GetVertsOnFacet 
                (
                facetId, numXEdge, false, numYEdge, false,
                out vertId0, out vertId1, out vertId2, out vertId3
                );
        }
    }

    /// <summary>
    /// Simple class to provide connectivity for a  parametric square grid in periodic around and non-periodic along axis
    /// around vertex grid.  (i.e. parameter space for a circular cylinder side)
    /// </summary>
    [Serializable]
    public class Cylinder: IndexedUnitTopology
    {
        int numXEdge;
        int numYEdge;
        public Cylinder(int _numXEdge, int _numYEdge)
        {
            numXEdge = _numXEdge;
            numYEdge = _numYEdge;
        }

        /// <summary>
        /// Query function for number of faces in the mesh.
        /// </summary>
        public int NumFacet ()
        {
            return numXEdge*numYEdge;
        }

        /// <summary>
        /// Query function for number of vertices in the mesh.
        /// </summary>
        public int NumVertex ()
        {
            // There is no seam column: x wraps, so each of the numYEdge+1 rows holds numXEdge
            // vertices.
            return numXEdge*(numYEdge+1);
        }

        /// <summary>
        /// Query function for the parameteric coordinate of a vertex.
        /// </summary>
        public bool GetVertexFractions (int vertexId, out double fractionX, out double fractionY)
        {
            return SquareGrid.GetVertexFractions
                (
                vertexId, numXEdge, true, numYEdge, false,
                out fractionX, out fractionY
                );
        }

        /// <summary>
        /// Define the counts of vertex indices around a loop.
        /// <para>This returns a local count</para>
        /// </summary>
        public bool GetVertsOnFacet (int facetId, out int numVertex)
        {
            // Always 4 and true, without checking facetId.
            numVertex = 4;
            return true;
        }

        /// <summary>
        /// Define the indices of vertices around a quad.
        /// </summary>
        public bool GetVertsOnFacet
        (
        int facetId, 
        out int vertId0, 
        out int vertId1,
        out int vertId2, 
        out int vertId3
        )
        {
            return SquareGrid.GetVertsOnFacet 
                (
                facetId, numXEdge, true, numYEdge, false,
                out vertId0, out vertId1, out vertId2, out vertId3
                );
        }
    }


    /// <summary>
    /// Simple class to provide connectivity for a Toroidal meshed surface.
    /// </summary>
    [Serializable]
    public class Toroid: IndexedUnitTopology
    {
        int numXEdge;
        int numYEdge;
        public Toroid(int _numXEdge, int _numYEdge)
        {
            numXEdge = _numXEdge;
            numYEdge = _numYEdge;
        }

        /// <summary>
        /// Query function for number of faces in the mesh.
        /// </summary>
        public int NumFacet ()
        {
            return numXEdge*numYEdge;
        }

        /// <summary>
        /// Query function for number of vertices in the mesh.
        /// </summary>
        public int NumVertex ()
        {
            // Both directions wrap, so vertices equal facets in number.
            return numXEdge*numYEdge;
        }

        /// <summary>
        /// Query function for the parameteric coordinate of a vertex.
        /// </summary>
        public bool GetVertexFractions (int vertexId, out double fractionX, out double fractionY)
        {
            return SquareGrid.GetVertexFractions
                (
                vertexId, numXEdge, true, numYEdge, true,
                out fractionX, out fractionY
                );
        }

        /// <summary>
        /// Define the counts of vertex indices around a loop.
        /// <para>This returns a local count</para>
        /// </summary>
        public bool GetVertsOnFacet (int facetId, out int numVertex)
        {
            // Always 4 and true, without checking facetId.
            numVertex = 4;
            return true;
        }

        /// <summary>
        /// Define the indices of vertices around a quad.
        /// </summary>
        public bool GetVertsOnFacet
        (
        int facetId,
        out int vertId0, 
        out int vertId1,
        out int vertId2, 
        out int vertId3
        )
        {
            return SquareGrid.GetVertsOnFacet 
                (
                facetId, numXEdge, true, numYEdge, true,
                out vertId0, out vertId1, out vertId2, out vertId3
                );
        }
    }
}
