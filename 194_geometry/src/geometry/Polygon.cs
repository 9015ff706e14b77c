/*
 * Holds a polygon's vertices as a list of wrapped 3D points. It is built from the stations of a
 * native area or from a geometry-library polygon, and is exported as an EC instance whose Geometry
 * is a new polygon with the same points. Only toPolygon attaches symbology (built from the native
 * area), so levelName and exportItem check Symbology and its Level for null before using them.
 * exportItem sets the caller's level id on the symbology, fills the instance, then applies item
 * and area symbology to the stored geometry.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace geometry
{
    public sealed class Polygon : Item, ieexport.IExportItem, ieimport.IImportItem
    {
        #region data members

        const string field = "PolygonEntity3d";
        const string feature = "Area";

        /// <summary>
        /// Vertices in boundary order. When filled by toItem, the last point repeats the first.
        /// </summary>
        List<wrapper.WPoint3d> m_list = new List<wrapper.WPoint3d>();

        #endregion

        #region constructors

        public Polygon(string name) : base(field, name, name, feature)
        {
        }

        public Polygon() : this(String.Empty)
        {
        }

        #endregion

        #region public

        unsafe void AddPoint(tps.ie.DexStation* st)
        {
            m_list.Add(wrapper.WPoint3d.toPoint(st));
        }

        public void AddPoint(ref DPoint3d point)
        {
            m_list.Add(CreatePoint(ref point));
        }

        unsafe public static Polygon toPolygon(string name, tps.ie.DexArea* p)
        {
            if (p == null) return null;

            Polygon res = new Polygon(name);

            // Reads each station in index order, using GetStationDes for its position.
            for (int i = 0; i < p->GetStations(); ++i)
                res.AddPoint(p->GetStationDes(i));

            res.Symbology = new symb.AreaSymb(p);

            return res;
        }

        #endregion

        #region IImportItem Members

        /// <summary>
        /// Marshals the result as a single byte for native callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool canImport()
        {
            // Import and export share one rule: at least one stored point.
            return canExport();
        }

        public void setNames(Names names)
        {
            Names = names;
            // Blank names are replaced: Name gets a generated name and FeatureName falls back to
            // "Area".
            if (String.IsNullOrWhiteSpace(Name)) 
                Name = Globals.createName("polygon");
            if (String.IsNullOrWhiteSpace(FeatureName)) 
                FeatureName = feature;
        }

        public void setNotes(string notes)
        {
            Notes = notes;
        }

        #endregion

        #region item factory methods

        public static ieimport.IImportItem toItem(Bentley.Geometry.Common.Polygon pol)
        {
            // Rejects a null polygon, or one with no points once the closing point is left out.
            if (pol == null || pol.PointCountNoClosure() < 1) return null;

            Polygon res = new Polygon();
            // Includes the closing point, so triangle A, B, C is stored as A, B, C, A.
            foreach (DPoint3d dpt in pol.PointsWithClosure())
            {
                DPoint3d point = dpt;
                res.AddPoint(ref point);
            }
            return res;
        }

        #endregion

        #region ieexport.IExportItem Members

        [return: MarshalAs(UnmanagedType.U1)]
        public bool canExport()
        {
            return m_list.Count > 0;
        }

        public string levelName()
        {
            return Symbology == null || Symbology.Level == null ? null : Symbology.Level.Name;
        }

        public void exportSymbology(IGeometry geom)
        {
            // Item-level symbology is applied even when Symbology is null. Area symbology follows
            // only when both the geometry and Symbology exist.
            InstanceSymbology(geom);
            if (geom != null && Symbology != null)
                Symbology.instance(geom);
        }

        public List<IECInstance> exportItem(IECSchema schema, int levelid)
        {
            try
            {
                // The level id is cast to uint, so a negative levelid wraps to a large value.
                if (Symbology != null && Symbology.Level != null) Symbology.Level.Id = (uint)levelid;

                IECClass cls = schema[FieldName];

                IECInstance inst = cls.CreateInstance();

                Instance(inst);

                IPolygonConstruction pc = Bentley.Geometry.Common.Factory.DefaultFactory.NewPolygon();
                foreach (wrapper.WPoint3d wp in m_list) {
                    DPoint3d p = wp;
                    pc.AddPoint(p);
                }

                IECGeometryValue geomVal = (IECGeometryValue)inst["Geometry"];
                geomVal.GeometryValue = pc;
                exportSymbology(geomVal.GeometryValue);

                // Returns the geometry instance together with the relation instance built from
                // SyncId.
                return GeometryAlgo.CreateInstances(inst, GeometryAlgo.AddECRelationInstance(SyncId, cls, inst, schema));
            }
            catch (Exception ex)
            {
                // Any failure is logged, and the method falls through to return null.
                icm.Log.Error(String.Format("An error is occurred as running instanceData function [Polygon]! [{0}]", ex.ToString()));
            }
            
            return null;
        }

        #endregion
    }
}
