// More of the ICM tool's own types that its files use and that are not shipped with it, written from their callers.
using System;
using Bentley.Geometry;
using Bentley.Geometry.Common;

namespace geometry
{
    public partial interface CurveItem
    {
        IPrimitiveCurve createCurve(AbstractFactory factory);
        string getLayerName();
    }

    /// <summary>A straight piece of an alignment, from start to end.</summary>
    public sealed class CurveLine : CurveItem
    {
        private wrapper.WPoint3d start_;
        private wrapper.WPoint3d end_;
        private symb.BaseSymb symbology_;

        public wrapper.WPoint3d Start { get { return start_; } set { start_ = value; } }
        public wrapper.WPoint3d End { get { return end_; } set { end_ = value; } }
        public symb.BaseSymb Symbology { get { return symbology_; } set { symbology_ = value; } }

        public IPrimitiveCurve createCurve(AbstractFactory factory)
        {
            return factory.NewLineSegment(start_.op_Implicit(), end_.op_Implicit());
        }

        public string getLayerName()
        {
            return symbology_ != null && symbology_.Level != null ? symbology_.Level.Name : null;
        }

        public static CurveLine toLine(wrapper.WPoint3d start, wrapper.WPoint3d end)
        {
            CurveLine cls = new CurveLine();
            cls.start_ = start;
            cls.end_ = end;
            return cls;
        }

        // Design-file points are metric; the line keeps them in units of resolution.
        public static CurveLine toLine(DPoint3d start, DPoint3d end)
        {
            return toLine(Item.CreatePoint(ref start), Item.CreatePoint(ref end));
        }

        public static CurveLine toLine(value.VElem start, value.VElem end)
        {
            return toLine(wrapper.WPoint3d.toPoint(start), wrapper.WPoint3d.toPoint(end));
        }

        public static CurveLine toLine(LineSegment line)
        {
            DPoint3d start, end;
            line.GetLineSegment(out start, out end);
            CurveLine cls = toLine(start, end);
            cls.symbology_ = new symb.BaseSymb();
            cls.symbology_.Level = new symb.Level(line);
            return cls;
        }
    }

    /// <summary>The tool's shared helpers: generated names, tolerances and the native surface's positions and triangles.</summary>
    public static unsafe class Globals
    {
        private const double tolerance = 1.0e-10;
        private static int counter_;

        public static bool IsNotZero(double value) { return Math.Abs(value) > tolerance; }

        // A name unique in this run: the prefix and a running number.
        public static string createName(string prefix) { return string.Format("{0}{1}", prefix, ++counter_); }

        public static int GetPositionCount(tps.ie.DexSurface* s) { return s->m_positionCount; }
        public static tps.ie.DexPosition3D* GetPosition(tps.ie.DexSurface* s, int i) { return s->m_positions + i; }
        public static int GetTriangleCount(tps.ie.DexSurface* s) { return s->TotalTriangles(); }
        public static tps.ie.DexTriangle* GetTriangle(tps.ie.DexSurface* s, int i) { return s->m_triangleData + i; }
        public static bool IsTriangleVisible(tps.ie.DexTriangle* t) { return t->m_visible != 0; }
        public static int GetTrianglePosition(tps.ie.DexTriangle* t, tps.ie.DexTriangle.EPositionNumber n)
        {
            switch (n)
            {
                case tps.ie.DexTriangle.EPositionNumber.First: return t->m_first;
                case tps.ie.DexTriangle.EPositionNumber.Second: return t->m_second;
                default: return t->m_third;
            }
        }
    }

    /// <summary>Reads the native curve records and converts spiral kinds to the geometry library's names.</summary>
    public static unsafe class DGNObjects
    {
        public static bool IsValidLength(double length) { return Globals.IsNotZero(length) && !double.IsNaN(length); }

        public static double GetCurveValue(tps.ie.DexCurve* c, tps.ie.DexCurve.ECurveDataType type) { return c->m_values[(int)type]; }
        public static bool IsTurnCurve(tps.ie.DexCurve* c) { return c->m_turn != 0; }
        public static tps.ie.DexPosition2D* GetCurvePosition(tps.ie.DexCurve* c, tps.ie.DexCurve.ECurvePositionType type) { return &c->m_center; }

        public static string covert_spirals_ex(SpiralType type) { return type.ToString(); }
        public static SpiralType covert_spirals_ex(string type)
        {
            SpiralType result;
            return Enum.TryParse(type, true, out result) ? result : (SpiralType)(-1);
        }
    }
}

namespace icm
{
    public static class Util
    {
        public static string createName(string prefix) { return geometry.Globals.createName(prefix); }
        public static string CreateName(string prefix) { return geometry.Globals.createName(prefix); }
    }
}

namespace relation
{
    public sealed partial class Relations
    {
        // The item is found from either end: the profile's id and the alignment's id.
        public void add(Bentley.ECObjects.Instance.IECRelationshipInstance ecRelInst)
        {
            Item item = createItem(ecRelInst);
            dict_[item.Source] = item;
            dict_[item.Target] = item;
        }
    }
}

namespace Sessions
{
    /// <summary>The schemas the tool works with, read from beside the program.</summary>
    public static class Schemas
    {
        // The civil schema (info.Civil.SchemaFile); null when the file is missing, so Controller.open refuses.
        public static Bentley.ECObjects.Schema.IECSchema Civil()
        {
            if (!System.IO.File.Exists(info.Civil.SchemaFile))
                return null;
            using (System.IO.FileStream stream = System.IO.File.OpenRead(info.Civil.SchemaFile))
            using (Bentley.ECObjects.XML.ECSchemaXmlStreamReader reader = new Bentley.ECObjects.XML.ECSchemaXmlStreamReader(stream))
                return reader.Deserialize();
        }
    }
}

namespace symb
{
    using Bentley.Geometry.Common;

    // Symbology read back from a geometry's extended data: the keys that BaseSymb.instance and the styles write.
    public sealed partial class PointSymb
    {
        public PointSymb(IGeometry geometry)
        {
            Level = new Level(geometry);
            Color = new Color(geometry);
            Width = new Width(geometry);
            if (geometry != null && geometry.ExtendedData != null)
                Style = new PointStyle((int)ExtendedData.getInt32(geometry, "style", 0), ExtendedData.getBool(geometry, "styleByLevel", true));
        }
    }

    public sealed partial class PolyLineSymb
    {
        public PolyLineSymb()
        {
        }

        public PolyLineSymb(IGeometry geometry)
        {
            Level = new Level(geometry);
            Color = new Color(geometry);
            Width = new Width(geometry);
            Style = new PolyLineStyle(geometry);
        }

        // The handle's test in the tool's native code: the symbology itself, null when there is none.
        public PolyLineSymb op_Implicit()
        {
            return this;
        }
    }

    public sealed partial class AreaSymb
    {
        public AreaSymb()
        {
        }

        public AreaSymb(IGeometry geometry)
        {
            Level = new Level(geometry);
            Color = new Color(geometry);
            Width = new Width(geometry);
            Style = new PolyLineStyle(geometry);
            FillStyle = AreaStyle.init(geometry);
            Transparency = Transparency.init(geometry);
        }
    }
}

namespace geometry
{
    using Bentley.ECObjects.Instance;

    public partial class Item
    {
        // Writes the item's names into the instance, where the class has them; GeometryHelper.ExtractNames reads them back.
        protected void Instance(IECInstance instance)
        {
            if (instance == null)
                return;
            if (instance.ClassDefinition["Name"] != null && Name != null) instance["Name"].StringValue = Name;
            if (instance.ClassDefinition["ShortName"] != null && ShortName != null) instance["ShortName"].StringValue = ShortName;
            if (instance.ClassDefinition["FeatureName"] != null && FeatureName != null) instance["FeatureName"].StringValue = FeatureName;
        }
    }
}
