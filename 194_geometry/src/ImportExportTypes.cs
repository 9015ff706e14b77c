// More of the ICM tool's own types and members that its files use and that are not shipped with it, written from
// their callers: the design-file items read for import, the EC relationships written on export, the repository
// instance, the level table written on export and the element lookup of the vision.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace geometry
{
    /// <summary>A design-file item read as a list of points (point, line, line string, polyline).</summary>
    public class PointsItem : PointItem, ieimport.IImportItem
    {
        private List<wrapper.WPoint3d> points_ = new List<wrapper.WPoint3d>();
        public List<wrapper.WPoint3d> Points { get { return points_; } }
        public void setNotes(string notes) { Notes = notes; }
        internal static T Of<T>(List<wrapper.WPoint3d> points) where T : PointsItem, new()
        {
            if (points == null || points.Count == 0) return null;
            T res = new T();
            res.points_.AddRange(points);
            return res;
        }
    }

    public sealed class Point : PointsItem
    {
        public static ieimport.IImportItem toItem(Coordinate c)
        {
            if (c == null) return null;
            DPoint3d xyz;
            c.GetCoordinate(out xyz);
            return Of<Point>(new List<wrapper.WPoint3d> { Item.CreatePoint(ref xyz) });
        }
    }

    public sealed class PolyLine : PointsItem
    {
        public static ieimport.IImportItem toItem(LineSegment seg) { return Of<PolyLine>(PointItem.GetPoints(seg)); }
    }

    /// <summary>Spirals and B-spline curves, read as polylines through their points.</summary>
    public static class PolyLineProxy
    {
        public static ieimport.IImportItem toItem(TransitionSpiral sp) { return PointsItem.Of<PolyLine>(PointItem.GetSpiralPoints(sp)); }
        public static ieimport.IImportItem toItem(BsplineCurve cr) { return PointsItem.Of<PolyLine>(PointItem.GetBsplinePoints(cr)); }
    }

    /// <summary>A terrain surface group: the instance's names.</summary>
    public sealed class TerrainSurface : Item, ieimport.IImportItem
    {
        public void setNotes(string notes) { Notes = notes; }
        public static ieimport.IImportItem toItem(IECInstance instance)
        {
            TerrainSurface res = new TerrainSurface();
            if (instance.ClassDefinition["Name"] != null) res.Name = instance["Name"].StringValue;
            return res;
        }
    }

    partial struct GeometryHelper
    {
        /// <summary>The import item of an instance: its geometry's item with the instance's symbology and notes, or
        /// the group's item. The draw dictionary is the native library's, which the stand-in does not fill.</summary>
        public static unsafe ieimport.IImportItem GetItems(IECInstance instance, relation.Item item, Bentley.DgnPlatformNET.DgnModel model, belleno.ie.DexDrawDictionary* drawDictionary)
        {
            if (IsGroup(instance))
                return GetGroupElement(instance);
            IECGeometryValue value = instance.ClassDefinition["Geometry"] != null ? instance["Geometry"] as IECGeometryValue : null;
            if (value == null || value.GeometryValue == null)
                return null;
            ieimport.IImportItem element = GetElement(instance.ClassDefinition, item, value.GeometryValue);
            SetSymbology(value.GeometryValue, element);
            SetNotes(value.GeometryValue, element);
            Item named = element as Item;
            if (named != null)
                named.Names = ExtractNames(instance);
            return element;
        }
    }

    /// <summary>An exported instance with its sync id and class, one end of a relationship.</summary>
    public sealed class Buddy
    {
        public Buddy(string syncId, IECClass ecClass, IECInstance instance) { SyncId = syncId; Class = ecClass; Instance = instance; }
        public string SyncId { get; private set; }
        public IECClass Class { get; private set; }
        public IECInstance Instance { get; private set; }
    }

    /// <summary>The EC relationships of the exported instances, by the schema's relationship classes.</summary>
    public static class GeometryAlgo
    {
        public static List<IECInstance> CreateInstances(IECInstance instance, IECRelationshipInstance relationship)
        {
            List<IECInstance> res = new List<IECInstance> { instance };
            if (relationship != null) res.Add(relationship);
            return res;
        }

        static IECRelationshipClass Find(IECSchema schema, IECClass source, IECClass target)
        {
            foreach (IECClass c in schema.GetClasses())
            {
                IECRelationshipClass r = c as IECRelationshipClass;
                if (r != null && r.Source.SupportsClass(source) && r.Target.SupportsClass(target))
                    return r;
            }
            return null;
        }

        static IECRelationshipInstance Relate(IECRelationshipClass r, IECInstance source, IECInstance target)
        {
            if (r == null || source == null || target == null) return null;
            IECRelationshipInstance rel = (IECRelationshipInstance)r.CreateInstance();
            rel.Source = source;
            rel.Target = target;
            return rel;
        }

        // The item keeps its sync id as its instance id, so the repository knows it again on the next export; no
        // relationship is written for it.
        public static IECRelationshipInstance AddECRelationInstance(string syncId, IECClass cls, IECInstance instance, IECSchema schema)
        {
            if (!string.IsNullOrEmpty(syncId)) instance.InstanceId = syncId;
            return null;
        }

        public static IECRelationshipInstance AddECRelationInstance(Buddy buddy, IECSchema schema)
        {
            return AddECRelationInstance(buddy.SyncId, buddy.Class, buddy.Instance, schema);
        }

        public static IECRelationshipInstance AddECRelationInstance(Buddy source, Buddy target, IECSchema schema)
        {
            return Relate(Find(schema, source.Class, target.Class), source.Instance, target.Instance);
        }
    }

    /// <summary>The exported repository: its name (the input file) and the instance that stands for it.</summary>
    public static class Repository
    {
        public static string Name { get; set; }
        public static IECInstance EcInstance
        {
            get
            {
                IECClass cls = icm.Controller.Schema == null ? null : icm.Controller.Schema["Repository"];
                if (cls == null) return null;
                IECInstance inst = cls.CreateInstance();
                if (cls["Name"] != null && Name != null) inst["Name"].StringValue = Name;
                return inst;
            }
        }
    }
}

namespace geometry.dgn
{
    using geometry;

    // Named as the geometry library's classes: ArcHelpers and GeometryHelper name these by alias.
    public sealed class LineString : PointsItem
    {
        public static geometry.ieimport.IImportItem toItem(Bentley.Geometry.Common.LineString str) { return PointsItem.Of<LineString>(PointItem.GetPoints(str)); }

        // A chain's curves one after the other, as points.
        public static geometry.ieimport.IImportItem toItem(CurveChain chain)
        {
            if (chain == null) return null;
            List<wrapper.WPoint3d> points = new List<wrapper.WPoint3d>();
            foreach (IPrimitiveCurve curve in chain.Curves())
            {
                List<wrapper.WPoint3d> part = curve is Bentley.Geometry.Common.LineString ? PointItem.GetPoints((Bentley.Geometry.Common.LineString)curve)
                    : curve is LineSegment ? PointItem.GetPoints((LineSegment)curve)
                    : curve is Bentley.Geometry.Common.CircularArc ? PointItem.GetArcPoints((Bentley.Geometry.Common.CircularArc)curve)
                    : curve is TransitionSpiral ? PointItem.GetSpiralPoints((TransitionSpiral)curve)
                    : curve is BsplineCurve ? PointItem.GetBsplinePoints((BsplineCurve)curve) : null;
                if (part != null) points.AddRange(part);
            }
            return PointsItem.Of<LineString>(points);
        }
    }

    /// <summary>A circular arc read from the design file, filled as CurveArc is (ArcHelpers).</summary>
    public sealed class CircularArc : Item, geometry.ieimport.IImportItem
    {
        public double Delta, Length, DirStart, DirEnd, StaStart, StaEnd, Radius;
        public DPoint3d Origin, StartPoint, EndPoint;
        public DVector3d VecZ, VecX;
        public bool IsTurn, IsNormalZ;
        public void setNotes(string notes) { Notes = notes; }
        public static geometry.ieimport.IImportItem toItem(Bentley.Geometry.Common.CircularArc arc) { return ArcHelpers.FillArc(arc, new CircularArc()); }
    }

}

namespace geometry.ieimport
{
    using belleno.ie;

    unsafe partial class Alignment
    {
        // The stand-in's document keeps no current alignment.
        private DexAlignment* currentAligment() { return null; }

        // Writes the alignment and its parts into the native data.
        public void Import(DexData* data)
        {
            data_ = data;
            updateName();
            if (al_ == null) al_ = New<DexAlignment>();
            if (hal_ != null) { dexhal_ = New<DexHorizontalAlignment>(); addAligment(al_, &dexhal_->m_part); }
            if (val_ != null) { dexval_ = New<DexVerticalAlignment>(); addAligment(al_, &dexval_->m_part); }
            addAligments();
        }

        static T* New<T>() where T : unmanaged
        {
            T* p = (T*)Marshal.AllocHGlobal(sizeof(T));
            *p = default(T);
            return p;
        }

        private void release()
        {
            Marshal.FreeHGlobal((IntPtr)al_); al_ = null;
            Marshal.FreeHGlobal((IntPtr)dexhal_); dexhal_ = null;
            Marshal.FreeHGlobal((IntPtr)dexval_); dexval_ = null;
        }
    }
}

namespace symb
{
    using Bentley.DgnPlatformNET;

    public sealed partial class Level
    {
        public unsafe Level(belleno.ie.DexLayer* l) { id_ = (uint)l->m_id; }
        public Level(LevelDefinitionHandle level) : this(level.Name, level.Description, level.GetLevelId().m_levelId) { }
    }

    // Symbology of a level: its name and id and its colour; the native items carry none in the stand-in.
    public sealed partial class PointSymb
    {
        public PointSymb(LevelDefinitionHandle level, RgbColorDef color) { Level = new Level(level); Color = new Color(color); }
        public unsafe PointSymb(belleno.ie.DexTextLabel* label) { }
    }

    public sealed partial class PolyLineSymb
    {
        public PolyLineSymb(LevelDefinitionHandle level, RgbColorDef color) { Level = new Level(level); Color = new Color(color); }
    }

    public sealed partial class AreaSymb
    {
        public AreaSymb(LevelDefinitionHandle level, RgbColorDef color) { Level = new Level(level); Color = new Color(color); }
        public unsafe AreaSymb(tps.ie.DexArea* area) { }
    }
}

namespace icm
{
    using Bentley.DgnPlatformNET;

    partial class Controller
    {
        internal static IECSchema Schema { get { return civilConsensusSchema; } }
    }

    partial class LayersCreator
    {
        /// <summary>Writes a level for each layer, with its colour, line style, weight and transparency, and gives
        /// each layer's level id by name; null when the file's level table can't be reached.</summary>
        public unsafe Dictionary<string, int> create()
        {
            if (!init() || Layers == null)
                return null;
            Dictionary<string, int> ids = new Dictionary<string, int>();
            foreach (KeyValuePair<string, layer.Layer> pair in Layers)
            {
                LevelDefinitionEditHandle level = createLevel(pair.Key);
                if (level == null)
                    continue;
                level.SetDisplay(pair.Value.Display);
                level.SetTransparency(getTransparency(pair.Value.AreaSymb));
                if (pair.Value.PolyLineSymb != null) level.SetByLevelWeight((uint)getWidth(pair.Value.PolyLineSymb));
                ids[pair.Key] = (int)level.GetLevelId().m_levelId;
            }
            FileCache.Write();
            return ids;
        }
    }
}

namespace vision
{
    using Bentley.DgnPlatformNET.Elements;
    using Bentley.ECSystem.Operations;

    /// <summary>The element an exported instance goes on: none, so the instance goes into the model.</summary>
    public sealed class ElementHandler
    {
        private readonly Sessions.SyncConnection connection_;
        public ElementHandler(Sessions.SyncConnection connection) { connection_ = connection; }
        public Element GetElementForInstance(IECInstance instance, ECOperation operation) { return null; }
    }
}
