// Types of the ICM tool that its files use and that are not shipped with it, written from their callers.
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace wrapper
{
    /// <summary>A point of the ICM data as the tool passes it between native and managed geometry.</summary>
    public sealed partial class WPoint3d
    {
        public double X, Y, Z;
        public WPoint3d(double x, double y, double z) { X = x; Y = y; Z = z; }

        public Bentley.Geometry.DPoint3d op_Implicit() { return new Bentley.Geometry.DPoint3d(X, Y, Z); }
        public static implicit operator Bentley.Geometry.DPoint3d(WPoint3d p) { return p.op_Implicit(); }

        public static WPoint3d toPoint(Bentley.Geometry.DPoint3d p) { return new WPoint3d(p.X, p.Y, p.Z); }
        // A vertical element is a point of the profile: station along, height up.
        public static WPoint3d toPoint(value.VElem e) { return new WPoint3d(e.Station, e.Height, 0.0); }
        public static WPoint3d toPoint(tps.ie.DexPosition3D p) { return new WPoint3d(p.m_dX, p.m_dY, p.m_dZ); }
        public static unsafe WPoint3d toPoint(tps.ie.DexPosition3D* p) { return toPoint(*p); }
        public static unsafe WPoint3d toPoint(tps.ie.DexStation* p) { return new WPoint3d(p->m_dX, p->m_dY, p->m_dZ); }
    }
}

namespace geometry
{
    /// <summary>A curve of an alignment: line, arc, spiral or parabola.</summary>
    public partial interface CurveItem
    {
    }

    /// <summary>The base of the tool's geometry items.</summary>
    public partial class Item
    {
        // Units of resolution per metre of the design file the items are written to.
        private static double uorPerMeter_ = 1.0;

        private Names names_;
        private string field_;

        public Item(string field_name, string name, string short_name, string feature_name)
        {
            field_ = field_name;
            names_ = new Names(name, short_name, feature_name);
        }

        public Item()
        {
            names_ = new Names();
        }

        public Names Names { get { return names_; } set { names_ = value; } }
        public string FieldName { get { return field_; } set { field_ = value; } }
        public string Name { get { return names_.Name; } set { names_.Name = value; } }
        public string ShortName { get { return names_.ShortName; } set { names_.ShortName = value; } }
        public string FeatureName { get { return names_.FeatureName; } set { names_.FeatureName = value; } }
        public string SyncId { get; set; }
        public string Notes { get; set; }
        public symb.BaseSymb Symbology { get; set; }

        // Writes the item's own keys to the geometry's extended data; GeometryHelper.SetNotes reads them back.
        public void InstanceSymbology(Bentley.Geometry.Common.IGeometry geom)
        {
            if (geom != null && !string.IsNullOrEmpty(Notes))
                geom.ExtendedDataValueSetter.Add("selvatro_notes", Notes);
        }

        public static double MetricToUor(double value) { return value * uorPerMeter_; }
        public static Bentley.Geometry.DPoint3d MetricToUor(Bentley.Geometry.DPoint3d p)
        {
            return new Bentley.Geometry.DPoint3d(p.X * uorPerMeter_, p.Y * uorPerMeter_, p.Z * uorPerMeter_);
        }
        public static void UpdateMetricToUor(ref Bentley.Geometry.DPoint3d p) { p = MetricToUor(p); }
        public static wrapper.WPoint3d CreatePoint(ref Bentley.Geometry.DPoint3d p) { return wrapper.WPoint3d.toPoint(MetricToUor(p)); }
    }
}

namespace geometry.ieimport
{
    /// <summary>An item read from the design file, to be written to the ICM data.</summary>
    public interface IImportItem
    {
        void setNotes(string notes);
    }
}

namespace geometry.ieexport
{
    /// <summary>An item read from the ICM data, to be written to the design file as EC instances.</summary>
    public interface IExportItem
    {
        string levelName();
        List<IECInstance> exportItem(IECSchema schema, int levelId);
    }
}

namespace geometry
{
    /// <summary>The spiral kinds of the ICM data; the geometry library names them as text.</summary>
    public enum SpiralType
    {
        Clothoid
    }
}

namespace symb
{
    /// <summary>Symbology of a point: level, colour, width and mark style.</summary>
    public sealed partial class PointSymb : BaseSymb
    {
        public PointSymb()
        {
        }
    }
}
