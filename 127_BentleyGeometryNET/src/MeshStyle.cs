using System;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// Enum of mesh styles.
    /// </summary>
    public enum MeshStyle
        {
        /// <summary>
        /// No mesh style.
        /// </summary>
        None                   = 0,

        /// <summary>
        /// Facet points are found in a point array, with each face defined by indices into the point array.
        /// Faces are separated in the indexarray by a zero.
        /// </summary>
        IndexedFaceLoops       = 1,

        /// <summary>
        /// Row-major triangles defined by point coordinates.
        /// </summary>
        CoordinateTriangles   = 3,
        
        /// <summary>
        /// Row-Major quads are defined by 3 or more coordinates per facet.
        /// (If only 3 coordinates are given, the fourth is replicated).
        /// </summary>
        CoordinateQuads       = 4,
        
        /// <summary>
        /// Part will be tessellated to triangles.
        /// </summary>
        TriangleGrid          = 5,

        /// <summary>
        /// Part will be tesselated to regular quadrilaterals.
        /// </summary>
        QuadGrid              = 6,
        }
    }
