/*
 * Holds a mesh as a list of points plus one flat index list, and moves it between native surfaces,
 * indexed meshes and exported EC instances. In that list each face is a run of indexes ended by a
 * 0 entry. Init fills both lists from a native surface, and toItem fills them from an indexed mesh
 * by splitting each 0-terminated face into triangles. exportItem copies both lists unchanged into
 * a new indexed mesh and stores it as the instance's Geometry property. Because 0 ends a face, the
 * index lists built here count points from 1, so index 1 means points_[0].
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Geometry;
using Bentley.Geometry.Common;

namespace geometry
{
    public sealed class MeshSurface : Item, ieexport.IExportItem, ieimport.IImportItem
    {
        private const string field = "MeshSurface";
        private const string feature = "Mesh Surface";

        /// <summary>
        /// Vertex positions. Entries in indexes_ point into this list, counted from 1.
        /// </summary>
        private List<wrapper.WPoint3d> points_ = new List<wrapper.WPoint3d>();
        /// <summary>
        /// Flat face stream: index runs, each closed by a 0 entry.
        /// </summary>
        private List<int> indexes_ = new List<int>();
        private symb.BaseSymb symbology_ = new symb.BaseSymb();

        public MeshSurface() : this(String.Empty) { }

        public MeshSurface(string name) : this(field, name, name, feature) { }

        public MeshSurface(string field_name, string name, string short_name, string feature_name)
            : base(field_name, name, short_name, feature_name)
        {
        }

        public List<wrapper.WPoint3d> Points { get { return points_; } set { points_ = value; } }

        public List<int> Indexes { get { return indexes_; } set { indexes_ = value; } }

        public void AddPoint(wrapper.WPoint3d p)
        {
            points_.Add(p);
        }

        /// <summary>
        /// Appends one raw index with no terminator, so the caller must add the 0 that closes the
        /// face.
        /// </summary>
        public void AddCoordIndex(int pos)
        {
            indexes_.Add(pos);
        }

        /// <summary>
        /// A 0 terminator is added after the three indexes, so each face built through this is
        /// separated in the index list.
        /// </summary>
        public void AddCoordIndexes(int idx1, int idx2, int idx3)
        {
            indexes_.Add(idx1);
            indexes_.Add(idx2);
            indexes_.Add(idx3);
            indexes_.Add(0);
        }
        /// <summary>
        /// Copies positions in native order, so native position i becomes point i + 1 for the
        /// triangle indexes written by the surface overload of AddTriangles.
        /// </summary>
        unsafe private void AddPositions(tps.ie.DexSurface* s)
        {
            int posCount = Globals.GetPositionCount(s);
            for (int i = 0; i != posCount; ++i)
            {
                var pos = Globals.GetPosition(s, i);

                wrapper.WPoint3d p = wrapper.WPoint3d.toPoint(pos);
                points_.Add(p);
            }
        }

        // Splits a polygon into 3 point groups.
        private static void AddTriangles(MeshSurface cls, List<int> inds)
        {
            // Runs shorter than three, such as the empty run between two consecutive 0 entries or
            // after a leading 0, add nothing.
            if (inds.Count < 3) return;

            cls.AddCoordIndexes(inds[0], inds[1], inds[2]);

            // Fan split around the first vertex: for [5,6,7,8] this adds (5,6,7), then at i = 2 it
            // adds (5,7,8), each followed by 0. A triangle [5,6,7] stops after the first call.
            for (int i = 2; i < inds.Count - 1; ++i)
                cls.AddCoordIndexes(inds[0], inds[i], inds[i + 1]);
        }

        unsafe private void AddTriangles(tps.ie.DexSurface* s)
        {
            int triCount = Globals.GetTriangleCount(s);
            for (int i = 0; i != triCount; ++i)
            {
                tps.ie.DexTriangle* tri = Globals.GetTriangle(s, i);
                // Hidden triangles add no face, but their points stay in points_, so point
                // numbering is unchanged.
                if (Globals.IsTriangleVisible(tri))
                {
                    int pos1, pos2, pos3;
                    // The +1 moves native position 0 to index 1, because 0 is reserved as the face
                    // terminator.
                    pos1 = Globals.GetTrianglePosition(tri, tps.ie.DexTriangle.EPositionNumber.First)+1;
                    indexes_.Add(pos1);

                    pos2 = Globals.GetTrianglePosition(tri, tps.ie.DexTriangle.EPositionNumber.Second)+1;
                    indexes_.Add(pos2);

                    pos3 = Globals.GetTrianglePosition(tri, tps.ie.DexTriangle.EPositionNumber.Third)+1;
                    indexes_.Add(pos3);

                    indexes_.Add(0);
                }
            }
        }
        
        public unsafe static MeshSurface Init(string name, tps.ie.DexSurface* s)
        {
            // A null native surface yields null instead of an empty mesh.
            if (s == null) return null;

            MeshSurface res = new MeshSurface(name);

            res.AddPositions(s);
            
            res.AddTriangles(s);

            return res;
        }

        public bool canExport()
        {
            return isValid();
        }

        public string levelName()
        {
            return Symbology == null ? null : Symbology.Level.Name;
        }

        public void exportSymbology(IGeometry geom)
        {
        }

        public bool isValid()
        {
            // Only points are checked, so a mesh with points but no faces still counts as valid
            // and exportable.
            return points_.Count > 0;
        }

        public void InstanceMesh(IECInstance inst)
        {
            inst["isCorridorComponent"].NativeValue = false;
            inst["isClosedMesh"].NativeValue = false;
            inst["isTopMesh"].NativeValue = false;
            inst["isBottomMesh"].NativeValue = false;
        }

        public List<IECInstance> exportItem(IECSchema schema, int levelid)
        {
            IIndexedMeshConstruction mesh = Factory.DefaultFactory.NewIndexedMesh();
            foreach (wrapper.WPoint3d p in points_)
            {
                DPoint3d dp = p;
                mesh.AddCoord(dp);
            }

            foreach (int inx in indexes_)
            {
                // The absolute value is passed on, so any negative entry is written as its
                // positive index.
                mesh.AddCoordIndex(System.Math.Abs(inx));
            }

            // Any failure while building the instance is logged, and the method falls through to
            // return null.
            try
            {
                IECClass cls = schema[FieldName];
                IECInstance inst = cls.CreateInstance();
                Instance(inst);
                InstanceMesh(inst);

                IECGeometryValue geomVal = (IECGeometryValue)inst["Geometry"];
                geomVal.GeometryValue = mesh;
                exportSymbology(geomVal.GeometryValue);

                // Returns the geometry instance together with the relation instance built from
                // SyncId.
                return GeometryAlgo.CreateInstances(inst, GeometryAlgo.AddECRelationInstance(SyncId, cls, inst, schema));
            }
            catch (Exception ex)
            {
                icm.Log.Error(String.Format("An Error occurred while running Export function [HAlignment]! [{0}]", ex.ToString()));
            }

            return null;
        }

        #region IImportItem Members

        public bool canImport()
        {
            // Needs at least two points, which is stricter than isValid.
            return points_.Count > 1;
        }

        public void setNames(Names names)
        {
            Names = names;
            // A generated name is assigned only when the incoming names leave FeatureName blank.
            if (String.IsNullOrWhiteSpace(FeatureName))
                FeatureName = Globals.createName("Surface");
        }

        public void setNotes(string notes)
        {
            Notes = notes;
        }
        #endregion

        public static ieimport.IImportItem toItem(IndexedMesh mesh)
        {
            if (mesh == null) return null;

            MeshSurface res = new MeshSurface();

            DPoint3d dp = new DPoint3d();

            // Only the level name is carried over. The id is set to uint.MaxValue.
            if (mesh.ExtendedData != null && symb.ExtendedData.ContainsKey(mesh, "level"))
            {
                string levelname = symb.ExtendedData.getString(mesh, "level");
                res.symbology_.Level = new symb.Level(levelname, uint.MaxValue);
            }

            for (int i = 0; i != mesh.GetCoordCount(); ++i)
            {
                // A coordinate that cannot be read discards the whole partial mesh.
                if (!mesh.TryGetCoord(i, out dp))
                    return null;

                wrapper.WPoint3d p = Item.CreatePoint(ref dp);
                res.points_.Add(p);
            }
            List<int> inds = new List<int>();

            int value = 0;
            for (int i = 0; i != mesh.GetCoordIndexCount(); ++i)
            {
                if (!mesh.TryGetCoordIndex(i, out value))
                    return null;

                // A 0 closes the current run, which is split into triangles and then cleared. Any
                // other value, including a negative one, is collected.
                if (value == 0)
                {
                    AddTriangles(res, inds);
                    inds.Clear();
                }
                else inds.Add(value);
            }

            // Flushes a final face that has no trailing 0. For an already-terminated stream, inds
            // is empty here and nothing is added.
            AddTriangles(res, inds);
            return res;
        }
    }
}
