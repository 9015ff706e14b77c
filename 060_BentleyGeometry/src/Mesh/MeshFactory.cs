namespace Bentley.Geometry.Mesh
{
    using System;
    using System.ComponentModel;
    using Bentley.Geometry;
    using Bentley.Geometry.Mesh.Topology;
    using Bentley.Geometry.Mesh.AnalyticPrimitives;

    /// <summary>
    /// Static Factory methods for constructing meshes for a variety of surfaces.
    /// </summary>
    [Serializable]
    public static class MeshFactory
    {
        /// <summary>
        /// Return a mesh of planar diamonds over a (possibly non-planar) bilinear surface patch.
        /// </summary>
        [Description("Return a mesh of planar diamonds over a (possibly non-planar) bilinear patch.")]
        public static IndexedMesh CreateBilinearDiamonds
        (
        [Description("lower left point..")] 
        DPoint3d xyz00,
        [Description("lower right point,")] 
        DPoint3d xyz10,
        [Description("upper left point.")] 
        DPoint3d xyz01,
        [Description("upper right point.")] 
        DPoint3d xyz11,
        [Description("number of facet edges along x (lower and upper) patch edges")] 
        int numXEdge,
        [Description("number of facet edges along y (left and right) patch edges")] 
        int numYEdge
        )
        {
            // Facets are built on demand from the corners and counts. No vertex or facet array is
            // made here.
            IndexedMesh mesh = new BilinearDiamonds (xyz00, xyz10, xyz01, xyz11,
                                    numXEdge, numYEdge);
            return mesh;
        }


        /// <summary>
        /// Return a mesh of (twisted, but not necessarily planar) quads in a simple, ungeometrically-adjusted, grid
        /// on a (possibly twisted) bilinear surface patch.
        /// </summary>
        [Description("Return a mesh of (possibly twisted) quads in a simple grid within a (possibly twisted) bilinear patch.")]
        public static IndexedMesh CreateBilinearTwistedQuads
        (
        [Description("lower left point..")] 
        DPoint3d xyz00,
        [Description("lower right point,")] 
        DPoint3d xyz10,
        [Description("upper left point.")] 
        DPoint3d xyz01,
        [Description("upper right point.")]
        DPoint3d xyz11,
        [Description("number of facet edges along x (lower and upper) patch edges")] 
        int numXEdge,
        [Description("number of facet edges along y (left and right) patch edges")] 
        int numYEdge
        )
        {
            // The grid has (numXEdge+1)*(numYEdge+1) vertices and numXEdge*numYEdge quads, mapped
            // through the bilinear patch.
            IndexedMesh mesh = new UnitMesh (
                            new UnitSquare (numXEdge, numYEdge),
                            new BilinearPatch (xyz00, xyz10, xyz01, xyz11)
                            );
            return mesh;
        }


        /// <summary>
        /// Return a mesh of quads in a simple grid on a sphere.
        /// </summary>
        [Description("Return a mesh for a gridded sphere.")]
        public static IndexedMesh CreateSphere
        (
        [Description("Sphere center")] 
        DPoint3d xyz00,
        [Description("Sphere radius")] 
        double radius,
        [Description("Number of edges around equator")] 
        int numEdgeOnEquator,
        [Description("Number of edges from pole to pole")] 
        int numEdgeOnLongitude
        )
        {
            // The topology wraps around the equator and is open pole to pole, giving
            // numEdgeOnEquator*(numEdgeOnLongitude+1) vertices.
            IndexedMesh mesh = new UnitMesh (
                            new Topology.Cylinder (numEdgeOnEquator, numEdgeOnLongitude),
                            new Sphere (xyz00, radius)
                            );
            return mesh;
        }
        /// <summary>
        /// This attribute still applies to CreateCylinder; the doc comment between them does not
        /// detach it.
        /// </summary>
        [Description("Return a mesh on the (sides of) a cylinder (no caps)")]

        /// <summary>
        /// Return a mesh of (twisted, but not necessarily planar) quads 
        /// in a simple, ungeometrically-adjusted, grid on a circular cylinder.
        /// </summary>
        public static IndexedMesh CreateCylinder
        (
        [Description("Base point on axis")] 
        DPoint3d axisPoint0,
        [Description("Top point on axis.")] 
        DPoint3d axisPoint1,
        [Description("Cylinder radius")] 
        double radius,
        [Description("Number of edges around cylinder")] 
        int numEdgeAround,
        [Description("Number of edges along axis")] 
        int numEdgeAlongAxis
        )
        {
            // The topology wraps in x (around) and is open in y (along the axis). So fractionX
            // never reaches 1, while fractionY runs from 0 to 1 between the two axis points.
            IndexedMesh mesh = new UnitMesh (
                            new Topology.Cylinder (numEdgeAround, numEdgeAlongAxis),
                            new AnalyticPrimitives.Cylinder (axisPoint0, axisPoint1, radius)
                            );
            return mesh;
        }

    }
}
