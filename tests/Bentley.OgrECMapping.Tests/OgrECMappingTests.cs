using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Collections;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.OgrCGMapping;
using Bentley.OgrECMapping;
using Xunit;

namespace Bentley.OgrECMapping.Tests
{
    /// <summary>
    /// OGR features read as EC instances through the mapping's own schema, cursor and geometry conversion, over an
    /// in-memory data source of the OGR engine's stand-in.
    /// </summary>
    public unsafe class OgrECMappingTests
    {
        /// <summary>A source "city.shp": Roads (line strings: Name, Lanes, Width), Wells (points: Depth, Elev), Parcels (polygons).</summary>
        static OgrECMapping NewMapping()
        {
            OGRDataSource* ds = OGRDataSourceMethods.Create("city.shp");
            OGRLayer* roads = OGRDataSourceMethods.CreateLayer(ds, "Roads", OGRwkbGeometryType.wkbLineString);
            OGRLayer.AddField(roads, "Name", OGRFieldType.OFTString);
            OGRLayer.AddField(roads, "Lanes", OGRFieldType.OFTInteger);
            OGRLayer.AddField(roads, "Width", OGRFieldType.OFTReal);
            OGRFeature* road = OGRLayer.CreateFeature(roads);
            OGRFeature.SetField(road, 0, "Main St");
            OGRFeature.SetField(road, 1, 4);
            OGRFeature.SetField(road, 2, 12.5);
            OGRFeature.SetGeometryDirectly(road, (OGRGeometry*)Ogr.NewLineString(OGRwkbGeometryType.wkbLineString, 0, 0, 1, 10, 0, 1, 10, 5, 2));
            OGRFeature* track = OGRLayer.CreateFeature(roads);
            OGRFeature.SetField(track, 0, "Old Track");

            OGRLayer* wells = OGRDataSourceMethods.CreateLayer(ds, "Wells", OGRwkbGeometryType.wkbPoint);
            OGRLayer.AddField(wells, "Depth", OGRFieldType.OFTReal);
            OGRLayer.AddField(wells, "Elev", OGRFieldType.OFTReal);
            OGRFeature* well = OGRLayer.CreateFeature(wells);
            OGRFeature.SetField(well, 0, 30.0);
            OGRFeature.SetField(well, 1, 100.0);
            OGRFeature.SetGeometryDirectly(well, (OGRGeometry*)Ogr.NewPoint(3, 4, 12.5));

            OGRLayer* parcels = OGRDataSourceMethods.CreateLayer(ds, "Parcels", OGRwkbGeometryType.wkbPolygon);
            OGRFeature* parcel = OGRLayer.CreateFeature(parcels);
            OGRFeature.SetGeometryDirectly(parcel, (OGRGeometry*)Ogr.NewPolygon(
                (IntPtr)Ogr.NewLineString(OGRwkbGeometryType.wkbLinearRing, 0, 0, 0, 10, 0, 0, 10, 10, 0, 0, 0, 0),
                (IntPtr)Ogr.NewLineString(OGRwkbGeometryType.wkbLinearRing, 2, 2, 0, 3, 2, 0, 3, 3, 0, 2, 2, 0)));
            return new OgrECMapping(ds);
        }

        static List<IECInstance> ReadAll(IOgrInstanceCursor cursor)
        {
            var list = new List<IECInstance>();
            for (IECInstance inst = cursor.Read(); inst != null; inst = cursor.Read())
                list.Add(inst);
            return list;
        }

        [Fact]
        public void FeaturesOfAQueriedLayerAreReadAsInstancesWithFieldsAndGeometry()
        {
            using (OgrECMapping mapping = NewMapping())
            {
                IECClass roads = mapping.Schema["Roads"];
                Assert.Equal("city", mapping.Schema.Name);
                Assert.Equal("Roads", roads.GetCustomAttributes(OgrECMapping.FEATUREDEFN_CUSTATTR_CLASS)["Name"].StringValue);

                IOgrInstanceCursor cursor = mapping.GetInstanceCursorForAllInstancesOfSearchClasses(new ECQuery(roads));
                Assert.Equal(2, cursor.ResultCount);
                List<IECInstance> read = ReadAll(cursor);

                Assert.Equal(new[] { "0", "1" }, read.Select(i => i.InstanceId));
                Assert.Equal("Main St", read[0]["Name"].StringValue);
                Assert.Equal(4, read[0]["Lanes"].IntValue);
                Assert.Equal(12.5, read[0]["Width"].DoubleValue);
                var line = (LineString)read[0][OgrECMapping.GEOMETRY_PROPERTY].NativeValue;
                Assert.Equal(new[] { 0.0, 10, 10 }, line.Points().Select(p => p.X));
                Assert.Equal(new[] { 1.0, 1, 2 }, line.Points().Select(p => p.Z));
                // A feature without geometry or an unset field leaves its property null.
                Assert.True(read[1][OgrECMapping.GEOMETRY_PROPERTY].IsNull);
                Assert.True(read[1]["Lanes"].IsNull);
            }
        }

        [Fact]
        public void ElevationFieldAndLayerSymbologyGoOnTheGeometry()
        {
            using (OgrECMapping mapping = NewMapping())
            {
                mapping.ElevationPropertyNames = new Dictionary<string, string> { { "Elev", null } };
                mapping.SymbologySettings = new Dictionary<string, Dictionary<string, uint>>
                    { { "Wells", new Dictionary<string, uint> { { "color", 3 }, { "levelId", 7 }, { "unknown", 9 } } } };
                IECInstance well = ReadAll(mapping.GetInstanceCursorForAllInstancesOfSearchClasses(new ECQuery(mapping.Schema["Wells"]))).Single();

                var point = (ICoordinate)well[OgrECMapping.GEOMETRY_PROPERTY].NativeValue;
                DPoint3d xyz;
                point.GetCoordinate(out xyz);
                Assert.Equal(new[] { 3.0, 4, 100 }, new[] { xyz.X, xyz.Y, xyz.Z });
                IDictionary<string, object> data = ((IExtendable)point).ExtendedData.ToDictionary(p => p.Key, p => p.Value);
                Assert.Equal(3u, data["color"]);
                Assert.Equal(7u, data["levelId"]);
                Assert.Equal(2, data.Count);
            }
        }

        [Fact]
        public void AFeatureWithoutAnElevationKeepsItsOwnHeight()
        {
            OGRDataSource* ds = OGRDataSourceMethods.Create("wells.shp");
            OGRLayer* wells = OGRDataSourceMethods.CreateLayer(ds, "Wells", OGRwkbGeometryType.wkbPoint);
            OGRLayer.AddField(wells, "Elev", OGRFieldType.OFTReal);
            OGRFeature* high = OGRLayer.CreateFeature(wells);
            OGRFeature.SetField(high, 0, 100.0);
            OGRFeature.SetGeometryDirectly(high, (OGRGeometry*)Ogr.NewPoint(3, 4, 12.5));
            OGRFeature* plain = OGRLayer.CreateFeature(wells);
            OGRFeature.SetGeometryDirectly(plain, (OGRGeometry*)Ogr.NewPoint(5, 6, 7));
            using (OgrECMapping mapping = new OgrECMapping(ds))
            {
                mapping.ElevationPropertyNames = new Dictionary<string, string> { { "Elev", null } };
                mapping.SymbologySettings = new Dictionary<string, Dictionary<string, uint>>
                    { { "Wells", new Dictionary<string, uint> { { "color", 3 } } } };
                List<IECInstance> read = ReadAll(mapping.GetInstanceCursorForAllInstancesOfSearchClasses(new ECQuery(mapping.Schema["Wells"])));

                var heights = read.Select(w =>
                {
                    DPoint3d xyz;
                    ((ICoordinate)w[OgrECMapping.GEOMETRY_PROPERTY].NativeValue).GetCoordinate(out xyz);
                    return xyz.Z;
                });
                Assert.Equal(new[] { 100.0, 7 }, heights);
            }
        }

        [Fact]
        public void PolygonRingsBecomeThePatchLoopsAndMultiPolygonsASurfaceGroup()
        {
            using (OgrECMapping mapping = NewMapping())
            {
                var patch = (SurfacePatch)mapping.RetrieveObject(mapping.Schema["Parcels"], "0")[OgrECMapping.GEOMETRY_PROPERTY].NativeValue;
                Assert.Equal(4, ((LineString)patch.GetExteriorLoop().Curves().Single()).GetPointCount());
                Assert.Equal(1, patch.GetHoleLoopCount());
            }
            OGRGeometryCollection* multi = Ogr.NewCollection(OGRwkbGeometryType.wkbMultiPolygon,
                (IntPtr)Ogr.NewPolygon((IntPtr)Ogr.NewLineString(OGRwkbGeometryType.wkbLinearRing, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 0)),
                (IntPtr)Ogr.NewPolygon());
            var group = (SurfaceGroup)OgrToCommonGeometryConversion.BuildCGGeometryFromOGRGeometry((OGRGeometry*)multi, null);
            // The polygon without rings converts to nothing and is left out of the group.
            Assert.Single(group.Surfaces());
            Ogr.DestroyGeometry((OGRGeometry*)multi);
        }

        [Fact]
        public void UnknownLayersIdsAndGeometryTypesAreRefused()
        {
            using (OgrECMapping mapping = NewMapping())
            {
                IECClass stray = new ECClass("Rivers");
                IOgrInstanceCursor cursor = mapping.GetInstanceCursorForAllInstancesOfSearchClasses(new ECQuery(stray, mapping.Schema["Wells"]));
                Assert.Equal(1, cursor.ResultCount);
                Assert.Single(ReadAll(cursor));
                Assert.Null(cursor.Read());

                Assert.Null(mapping.RetrieveObject(mapping.Schema["Roads"], "7"));
                Assert.Null(mapping.RetrieveObject(mapping.Schema["Roads"], "x"));
                IOgrInstanceCursor byKey = mapping.RetrieveObjectsInECKeyList(
                    new List<ECKey> { new ECKey("city", "Roads", "1"), new ECKey("other", "Roads", "0"), new ECKey("city", "Roads", "9") }, null);
                Assert.Equal("1", byKey.Read().InstanceId);
                Assert.Null(byKey.Read());
            }
            OGRGeometryCollection* bag = Ogr.NewCollection(OGRwkbGeometryType.wkbGeometryCollection, (IntPtr)Ogr.NewPoint(0, 0, 0));
            Assert.Throws<NotSupportedException>(() => OgrToCommonGeometryConversion.BuildCGGeometryFromOGRGeometry((OGRGeometry*)bag, null));
            Assert.Null(OgrToCommonGeometryConversion.ECGeometryTypeFromOGRGeometryType(OGRwkbGeometryType.wkbGeometryCollection));
            Ogr.DestroyGeometry((OGRGeometry*)bag);
        }

        [Fact]
        public void ALayerWithoutAnEcGeometryTypeIsLeftOutOfTheSchema()
        {
            OGRDataSource* ds = OGRDataSourceMethods.Create("mixed.tab");
            OGRDataSourceMethods.CreateLayer(ds, "Mixed", OGRwkbGeometryType.wkbGeometryCollection);
            OGRDataSourceMethods.CreateLayer(ds, "SELECT a FROM db.Plots, x", OGRwkbGeometryType.wkbPoint);
            using (OgrECMapping mapping = new OgrECMapping(ds))
            {
                Assert.Null(mapping.Schema["Mixed"]);
                // An SQL layer's class is named after its bare table.
                Assert.NotNull(mapping.Schema["Plots"]);
                mapping.DestroyDataSource();
                Assert.True(mapping.DataSource == null);
            }
        }

        [Fact]
        public void DbMappingMarksTheTableColumnAndObjectKeyOnce()
        {
            using (OgrECMapping mapping = NewMapping())
            {
                IECSchema schema = mapping.Schema;
                IECProperty lanes = schema["Roads"]["Lanes"];
                var info = new ECDbMappingInfo { TableName = "ROADS", ColumnName = "", IsObjectKey = true };
                ECDbMappedClass.SetCustomAttributesFromDbMappingInfo(lanes, info, schema);
                ECDbMappedClass.SetCustomAttributesFromDbMappingInfo(schema["Roads"]["Name"], info, schema);

                IECInstance mapped = lanes.GetCustomAttributes("ECRelationalDbMapping");
                Assert.Equal("ROADS", mapped["TableName"].StringValue);
                Assert.True(mapped["ColumnName"].IsNull);
                Assert.NotNull(lanes.GetCustomAttributes("GISObjectId"));
                Assert.Single(schema.GetClasses().Where(c => c.Name == "GISObjectId"));
            }
        }
    }
}
