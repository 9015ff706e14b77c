namespace Bentley.Geometry.Mesh
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Interface to query functions for connectivity in a mesh with face and vertex indices.
    /// </summary>
    [Description("Interface to query functions for connectivity in a mesh with face and vertex indices.")]
    public interface IndexedTopology
    {
        /// <summary>
        /// Query function for number of faces in the mesh.
        /// </summary>
        [Description("Return the number of facets in the mesh.")]
        int NumFacet ();

        /// <summary>
        /// Query function for number of vertices in the mesh.
        /// </summary>
        [Description("Return the number of vertices in the mesh.")]
        int NumVertex ();

        /// <summary>
        /// Define the counts of vertex indices around a loop.
        /// <para>This returns a local count</para>
        /// </summary>
        [Description("Return the number of vertices on a particular facet.")]
        bool GetVertsOnFacet
        (
        [Description("Facet id")]
        int facetId,
        [Description("Returned number of vertices.")]
        out int numVertex
        );

        /// <summary>
        /// Define the indices of vertices around a quad.
        /// </summary>
        [Description("Return the indices of vertices on a facet.  For quads, all 4 outputs are set.For triangles, the final index is -1")]
        bool GetVertsOnFacet
        (
        [Description("Facet id")]
        int facetId,
        [Description("Returned vertex id.")]
        out int vertId0,
        [Description("Returned vertex id.")]
        out int vertId1,
        [Description("Returned vertex id.")]
        out int vertId2,
        [Description("Returned vertex id, or -1 if this facet is a triangle.")]
        out int vertId3
        );
    }

    /// <summary>
    /// Interface to an indexed mesh with parametric coordinates in the unit square.
    /// </summary>
    [Description("Interface to an indexed mesh with parametric coordinates in the unit square.")]
    public interface IndexedUnitTopology: IndexedTopology
    {
        /// <summary>
        /// Return a fractional (x,y) coordinates to a point in the parameter space of
        /// the geometry object.
        /// </summary>
        [Description("Return the fractional (parametric) coordinates of a vertex.")]
        bool GetVertexFractions
        (
        [Description("Vertex id")] 
        int vertexId,
        [Description("Returned x coordinate")] 
        out double fractionX,  
        [Description("Returned y coordinate")]
        out double fractionY
        );
    }

    /// <summary>
    /// Interface to a mapping from unit square fractions (fractionX,fractionY) to xyz space.
    /// </summary>
    [Description("Interface to a mapping from unit square fractions (fractionX,fractionY) to xyz space.")]
    public interface MappedUnitSquare
    {
        /// <summary>
        /// Return the xyz point at the given unit square fractions.
        /// </summary>
        [Description("Map fractional coordinates to xyz")]
        DPoint3d FractionToPoint
        (
        [Description("Unit square x coordinate")] 
        double fractionX,  
        [Description("Unit square y coordinate")] 
        double fractionY
        );
    }

    /// <summary>
    /// Interface to query functions for an indexed mesh with unit-square parameter space.
    /// </summary>
    [Description("Interface to query functions for an indexed mesh with unit-square parameter space.")]
    public interface IndexedMesh: IndexedUnitTopology
    {
        /// <summary>
        /// Return xyz coordinates of a vertex.
        /// </summary>
        [Description("Return coordinates of a vertex.")]
        bool GetVertex
        (
        [Description("Vertex Id.")]
        int vertexId,  
        [Description("Returned coordinates")]
        out DPoint3d xyz
        );
    }


    /// <summary>
    /// Implementation class wrapping an unit-square topology and parameterized geometry.
    /// </summary>
    [Serializable]
    public class UnitMesh: IndexedMesh
    {
        /// <summary>
        /// Topology and geometry are held by reference and never copied, so later changes to either
        /// show through this mesh.
        /// </summary>
        IndexedUnitTopology topology;
        MappedUnitSquare geometry;
        public UnitMesh (IndexedUnitTopology topologyObject, MappedUnitSquare geometryObject)
        {
            topology = topologyObject;
            geometry = geometryObject;
        }


        /// <summary>
        /// Query function for number of faces in the mesh.
        /// </summary>
        public int NumFacet ()
        {
            return topology.NumFacet ();
        }

        /// <summary>
        /// Query function for number of vertices in the mesh.
        /// </summary>
        public int NumVertex ()
        {
            return topology.NumVertex ();
        }

        /// <summary>
        /// Query function for the parameteric coordinate of a vertex.
        /// </summary>
        public bool GetVertexFractions (int vertexId, out double fractionX, out double fractionY)
        {
            return topology.GetVertexFractions (vertexId, out fractionX, out fractionY);
        }

        /// <summary>
        /// Query function for the coordinates of a vertex.
        /// </summary>
        public bool GetVertex(int vertexId, out DPoint3d xyz)
        {
            double fractionX, fractionY;
            // Validity of vertexId is decided only by the topology. The geometry is consulted only
            // for ids it accepts.
            if (topology.GetVertexFractions (vertexId, out fractionX, out fractionY))
            {
                xyz = geometry.FractionToPoint (fractionX, fractionY);
                return true;
            }
            // A rejected id yields the origin and false.
            xyz = DPoint3d.Zero;
            return false;
        }

        /// <summary>
        /// Define the counts of vertex indices around a loop.
        /// <para>This returns a local count</para>
        /// </summary>
        public bool GetVertsOnFacet (int facetId, out int numVertex)
        {
            // The cast selects the IndexedTopology overload; both calls simply forward to the
            // topology.
            return ((IndexedTopology)topology).GetVertsOnFacet (facetId, out numVertex);
        }

        /// <summary>
        /// Define the coordinate indices of vertices around a quad.
        /// </summary>
        public bool GetVertsOnFacet 
            (
            int facetId,
            out int vert0, out int vert1, out int vert2, out int vert3
            )
        {
            return ((IndexedTopology)topology).GetVertsOnFacet
                        (facetId, out vert0, out vert1, out vert2, out vert3);
        }

    }
}
