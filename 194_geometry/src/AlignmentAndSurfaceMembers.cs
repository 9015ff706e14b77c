// Constructors and members of the ICM tool's partial classes that are not shipped with it, written from their callers.
using System.Collections.Generic;

namespace geometry.ieimport
{
    public sealed partial class Halignment
    {
        // The names come later, from setNames.
        public Halignment() : base(null, null)
        {
        }
    }

    public sealed partial class Valignment
    {
        public Valignment() : base(null, null)
        {
        }
    }
}

namespace geometry
{
    public sealed partial class SurfacePatch
    {
        public SurfacePatch(string name) : this(field, name, name, feature)
        {
        }
    }
}

namespace handler
{
    using geometry;

    public sealed unsafe partial class SurfaceExtractor
    {
        // One triangulated surface of the dataset becomes one mesh item.
        private void CreateTriangleSurface(tps.ie.DexSurface* surface)
        {
            MeshSurface mesh = MeshSurface.Init(Globals.createName("Surface"), surface);
            if (mesh != null)
                Items.Add(mesh);
        }
    }
}

namespace geometry
{
    using Bentley.Geometry.Common;
    using Bentley.ECObjects.Schema;

    public partial class Item
    {
        // The item's class in the schema, named by its field.
        protected IECClass ieCclass(IECSchema schema)
        {
            return schema[FieldName];
        }
    }

    /// <summary>The boundary points of a curve or a loop, as the surface patch keeps them.</summary>
    public static class GeometryGroupHelper
    {
        public static List<wrapper.WPoint3d> GetBoundElement(IPrimitiveCurve curve)
        {
            List<wrapper.WPoint3d> points = null;
            if (curve is LineString) points = PointItem.GetPoints((LineString)curve);
            else if (curve is LineSegment) points = PointItem.GetPoints((LineSegment)curve);
            else if (curve is CircularArc) points = PointItem.GetArcPoints((CircularArc)curve);
            else if (curve is TransitionSpiral) points = PointItem.GetSpiralPoints((TransitionSpiral)curve);
            else if (curve is BsplineCurve) points = PointItem.GetBsplinePoints((BsplineCurve)curve);
            return points ?? new List<wrapper.WPoint3d>();
        }

        public static List<wrapper.WPoint3d> GetBoundElement(ICurveChain chain)
        {
            List<wrapper.WPoint3d> points = new List<wrapper.WPoint3d>();
            foreach (IPrimitiveCurve curve in chain.Curves())
                points.AddRange(GetBoundElement(curve));
            return points;
        }
    }
}
