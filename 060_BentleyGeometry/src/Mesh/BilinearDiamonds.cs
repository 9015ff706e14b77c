/*
 * Meshes a bilinear patch, given by four corner points, with vertices taken checkerboard-fashion
 * from a grid of 2*numXEdge+1 points across and 2*numYEdge+1 up. Full rows of numXEdge+1 vertices
 * alternate with half rows of numXEdge vertices offset by half a cell. Facets are numbered in
 * blocks of 2*numXEdge+1 per full row: first numXEdge diamonds (triangles on the bottom and top
 * rows), then numXEdge+1 facets reaching up to the next full row, with triangles at both ends and
 * diamonds between. GetVertex maps the fractions from GetVertexFractions through the corners, and
 * both GetVertsOnFacet overloads decode facet ids with the same block layout.
 */
namespace Bentley.Geometry.Mesh
{
    using System;
    using System.ComponentModel;
    /// <summary>
    /// Unit-Mesh topology class for triangulated facet over a bilinear patch.  
    /// This does NOT have planar corners -- just bilinear corners.
    /// </summary>
    [Serializable]
    public class BilinearDiamonds : IndexedMesh
    {
        /// <summary>
        /// The first digit of each corner name is its x fraction and the second its y fraction, as
        /// GetVertex interpolates them.
        /// </summary>
        DPoint3d xyz00, xyz01, xyz10, xyz11;
        /// <summary>
        /// Each full vertex row holds numXEdge+1 vertices, and there are numYEdge+1 full rows.
        /// </summary>
        int numXEdge;
        int numYEdge;
        public BilinearDiamonds(
            [Description("'Lower left' corner of patch")] DPoint3d _xyz00,
            [Description("'Lower right' corner of patch")] DPoint3d _xyz10,
            [Description("'Upper left' corner of patch")] DPoint3d _xyz01,
            [Description("'Upper right' corner of patch")] DPoint3d _xyz11,
            [Description("Number of edges in X direction of patch")] int _numXEdge,
            [Description("Number of edges in Y direction of patch")] int _numYEdge
        )
        {
            xyz00 = _xyz00;
            xyz10 = _xyz10;
            xyz01 = _xyz01;
            xyz11 = _xyz11;
            numXEdge = _numXEdge;
            numYEdge = _numYEdge;
        }

        /// <summary>
        /// Query function for number of faces in the mesh.
        /// </summary>
        [Description("Return the number of facets in the bilinear patch")]
        public int NumFacet ()
        {
            // numYEdge+1 rows of numXEdge triangles or diamonds plus numYEdge rows of numXEdge+1
            // facets between them; for numXEdge=2 and numYEdge=1 this is 4+2+1=7.
            return 2 * numXEdge * numYEdge + numXEdge + numYEdge;
        }

        /// <summary>
        /// Query function for number of vertices in the mesh.
        /// </summary>
        [Description("Return the number of vertices in the bilinear patch")]
        public int NumVertex ()
        {
            // numYEdge+1 full rows of numXEdge+1 vertices plus numYEdge half rows of numXEdge; for
            // numXEdge=2 and numYEdge=1 this is 6+2=8.
            return 2 * numXEdge * numYEdge + numXEdge + numYEdge + 1;
        }
        /// <summary>
        /// Query function for the parametric coordinate of a vertex.
        /// </summary>
        [Description("Return the fractional position of a vertex within the bilinear patch.")]
        public bool GetVertexFractions
        (
        [Description("Vertex index.  Use NumVertex to determine valid range (zero based).")]
        int vertexId,
        [Description("Fractional position in x direction.")]
        out double fractionX,
        [Description("Fractional position in y direction.")]
        out double fractionY
        )
        {
            // Both outputs stay zero whenever false is returned.
            fractionX = fractionY = 0.0;
            if (vertexId < 0)
                return false;
            // Doubling the id steps through every other point of the refined grid in row-major
            // order; because numInRow is odd, successive rows start on alternating parity, which
            // yields the full and half rows.
            int id2 = 2 * vertexId;
            int numInRow = 2 * numXEdge + 1;
            int numRow = 2 * numYEdge + 1;
            int row = id2 / numInRow;
            // Rejects ids at or beyond NumVertex.
            if (row >= numRow)
                return false;
            int column = id2 - row * numInRow;
            // For numXEdge=2 and numYEdge=1 (numInRow 5, numRow 3), vertex 3 gives id2=6, row 1,
            // column 1, so fractions (0.25, 0.5); vertex 8 gives row 3 and fails.
            fractionX = ((double)column) / (double)(numInRow - 1);
            fractionY = ((double)row) / (double)(numRow - 1);
            return true;
        }
        [Description("Return the xyz position of a vertex within the bilinear patch.")]
        public bool GetVertex
        (
        [Description("Vertex index.  Use NumVertex to determine valid range (zero based).")]
        int vertexId,
        [Description("XYZ Coordinates of vertex")]
        out DPoint3d xyz
        )
        {
            // On failure xyz is left at the lower left corner.
            xyz = xyz00;
            double fractionX, fractionY;
            if (GetVertexFractions(vertexId, out fractionX, out fractionY))
            {
                DPoint3d xyz0 = DPoint3d.Zero;
                DPoint3d xyz1 = DPoint3d.Zero;
                // Interpolates along the left and right edges by fractionY, then between those two
                // points by fractionX.
                xyz0.Interpolate(ref xyz00, fractionY, ref xyz01);
                xyz1.Interpolate(ref xyz10, fractionY, ref xyz11);
                xyz.Interpolate(ref xyz0, fractionX, ref xyz1);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Define the counts of vertex indices around a loop.
        /// <para>This returns a local count</para>
        /// </summary>
        [Description("Return (as an out parameter) the number of vertices on a facet.")]
        public bool GetVertsOnFacet(
        [Description(" Facet index.")]
        int facetId,
        [Description(" returned vertex count.")]
        out int numVertex
        )
        {
            // Negative ids and ids beyond every facet row return false with a count of 0.
            numVertex = 0;
            if (facetId < 0)
                return false;
            numVertex = 3;
            int numInRow = 2 * numXEdge + 1;
            // Uses the same block layout as the index overload: numXEdge diamonds on full row
            // 'row', then numXEdge+1 facets reaching up to the next full row.
            int row = facetId / numInRow;
            int column = facetId - row * numInRow;
            bool isDiagonal = column < numXEdge;
            int localCol = isDiagonal ? column : column - numXEdge;
            // Diamonds on the bottom row have no half row below them, and those on the top row
            // have none above, so both are triangles.
            if (row == 0 || row == numYEdge)
            {
                // triangles for the first (or last) row
                if (isDiagonal)
                {
                    numVertex = 3;
                    return true;
                }
            }
            // other rows are quads except the first and last of the row
            if (row < numYEdge)
            {
                // Interior diamonds and the facets between rows are quads, except the triangles at
                // the left and right ends (local columns 0 and numXEdge).
                numVertex = 4;
                if (!isDiagonal)
                {
                    if (localCol == 0 || localCol == numXEdge)
                    {
                        numVertex = 3;
                    }
                }
                return true;
            }
            // Facets between rows exist only below row numYEdge, and no diamonds exist past it.
            return false;
        }


        /// <summary>
        /// Define the indices of vertices around a quad.
        /// </summary>
        [Description("Returns the 3 or 4 vertex indices on a facet.  Use NumFacet to determine valid 0-based vertex indices.")]
        public bool GetVertsOnFacet
        (
        int facetId,
        [Description("Vertex index")]
        out int vertId0,
        [Description("Vertex index")]
        out int vertId1,
        [Description("Vertex index")]
        out int vertId2,
        [Description("Vertex index, or -1 if this facet is a triangle.")]
        out int vertId3
        )
        {
            bool found = false;
            // Unused outputs stay -1, so vertId3 is -1 for every triangle.
            vertId0 = vertId1 = vertId2 = vertId3 = -1;
            if (facetId >= 0)
            {
                // Bottom-row triangle made of two neighbouring full-row vertices and the half-row
                // vertex between them; for numXEdge=2, facet 0 uses vertices 0, 1 and 3.
                if (facetId < numXEdge)
                {
                    // row 0 -- all facets are triangles
                    vertId0 = facetId;
                    vertId1 = facetId + 1;
                    vertId2 = facetId + numXEdge + 1;
                    found = true;
                }
                else
                {
                    int numInRow = 2 * numXEdge + 1;
                    int numEdgeInRow = numInRow;
                    // numInRow also counts one full row plus one half row of vertices, so
                    // row*numInRow is the id of the first vertex on full row 'row'.
                    int row = facetId / numInRow;
                    int column = facetId - row * numInRow;
                    if (column < numXEdge)
                    {
                        // diagonal facet in the interior.
                        if (row < numYEdge)
                        {
                            // Diamond ordered left, bottom, right, top, where vertId1 and vertId3
                            // are the half-row vertices below and above; every loop here runs
                            // counterclockwise in fraction space.
                            vertId0 = row * numEdgeInRow + column;
                            vertId1 = vertId0 - numXEdge;
                            vertId2 = vertId0 + 1;
                            vertId3 = vertId0 + numXEdge + 1;
                            found = true;
                        }
                        else if (row == numYEdge)
                        {
                            // Top-row triangle, built like the diamond but with no half row above;
                            // for numXEdge=2 and numYEdge=1, facet 5 gives 5, 3, 6.
                            vertId0 = row * numEdgeInRow + column;
                            vertId1 = vertId0 - numXEdge;
                            vertId2 = vertId0 + 1;
                            vertId3 = -1;
                            found = true;
                        }
                    }
                    else
                    {
                        int localColumn = column - numXEdge;
                        // Left end triangle: the first vertex of this full row, the first of the
                        // half row above, then the first of the next full row.
                        if (localColumn == 0)
                        {
                            // left triangles
                            vertId0 = row * numEdgeInRow;
                            vertId1 = vertId0 + numXEdge + 1;
                            vertId2 = vertId0 + numEdgeInRow;
                            found = true;
                        }
                        else if (localColumn == numXEdge)
                        {
                            // Right end triangle: the last vertex of this full row, the last of
                            // the next full row, then the last of the half row between them.
                            vertId0 = row * numEdgeInRow + numXEdge;
                            vertId1 = vertId0 + numEdgeInRow;
                            vertId2 = vertId0 + numXEdge;
                            found = true;
                        }
                        else
                        {
                            // Between-row diamond ordered bottom, right, top, left: vertId1 is the
                            // half-row vertex up and right, vertId2 lies directly above vertId0 on
                            // the next full row, and vertId3 is the half-row vertex up and left.
                            vertId0 = row * numEdgeInRow + localColumn;
                            vertId1 = vertId0 + numXEdge + 1;
                            vertId2 = vertId1 + numXEdge;
                            vertId3 = vertId1 - 1;
                            found = true;
                        }
                    }
                }
            }
            // False comes only from negative ids and from diamond columns above the top row.
            return found;
        }

    }
}
