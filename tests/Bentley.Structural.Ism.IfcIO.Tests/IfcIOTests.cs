using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Bentley.Structural.Ism.Api_5_0;
using Bentley.Structural.Ism.ApiImp;
using Xunit;

namespace Bentley.Structural.Ism.IfcIO.Tests
{
    public class IfcIOTests : IDisposable
    {
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "ism-ifcio-" + Guid.NewGuid().ToString("N"));

        public IfcIOTests()
        {
            Directory.CreateDirectory(m_dir);
            // The program names its own folder; the IFC schemas are in Schemas\IFC above it.
            Environment.SetEnvironmentVariable("ISM_BIN_DIR_PATH", Path.GetDirectoryName(typeof(IsmIfcIO).Assembly.Location) + "\\");
            // IFC I/O runs in the engine's process, which starts the ISM implementation first.
            Bentley.Structural.Ism.ApiImp.IsmApiImplementation.Initialize(false, 5);
        }

        public void Dispose() { Directory.Delete(m_dir, true); }

        // An IFC 2x3 file's start: a model context placed at the origin, metres, and a site and building whose element is #20.
        internal static readonly string[] Head = {
            "ISO-10303-21;", "HEADER;", "FILE_DESCRIPTION((''),'2;1');", "FILE_NAME('wall.ifc','',(''),(''),'','','');", "FILE_SCHEMA(('IFC2X3'));", "ENDSEC;", "DATA;",
            "#1=IFCGEOMETRICREPRESENTATIONCONTEXT(ContextType='Model',CoordinateSpaceDimension=3,WorldCoordinateSystem=#2);",
            "#2=IFCAXIS2PLACEMENT3D(Location=#3);",
            "#3=IFCCARTESIANPOINT(Coordinates=(0.,0.,0.));",
            "#4=IFCPROJECT(GlobalId='2EUo263cJN1zzIttGJM3Rv',Name='P',RepresentationContexts=(#1),UnitsInContext=#5);",
            "#5=IFCUNITASSIGNMENT(Units=(#6));",
            "#6=IFCSIUNIT(Name=15,UnitType=15);",
            "#7=IFCSITE(GlobalId='1acbndI37Tf2AKVPc90hXp',CompositionType=1,ObjectPlacement=#8);",
            "#8=IFCLOCALPLACEMENT(RelativePlacement=#2);",
            "#9=IFCRELAGGREGATES(GlobalId='2s$6qwBBHPF1PGdJvgGPwZ',RelatingObject=#4,RelatedObjects=(#7));",
            "#10=IFCBUILDING(GlobalId='3SL1w3CIvbAxK1b634yJTS',CompositionType=1,ObjectPlacement=#11);",
            "#11=IFCLOCALPLACEMENT(PlacementRelTo=#8,RelativePlacement=#2);",
            "#12=IFCRELAGGREGATES(GlobalId='1aVUjf6Ut9xL3Jf1iG_x8M',RelatingObject=#7,RelatedObjects=(#10));",
            "#13=IFCRELCONTAINEDINSPATIALSTRUCTURE(GlobalId='14x5akJTqdmDQGeDFSB7m6',RelatingStructure=#10,RelatedElements=(#20));" };

        [Fact]
        public void ImportRefusesAFileThatIsNotIfcAndAMissingFile()
        {
            string notIfc = Path.Combine(m_dir, "notes.ifc");
            File.WriteAllText(notIfc, "HEADER;\nFILE_NAME('notes');\nENDSEC;\n");
            string txr = Path.Combine(m_dir, "model.txr");

            Exception refused = Assert.ThrowsAny<Exception>(() => IsmIfcIO.IfcToTxr(notIfc, txr, null));
            Assert.Contains("Unknown IFC version", refused.Message);

            Exception missing = Assert.ThrowsAny<Exception>(() => IsmIfcIO.IfcToTxr(Path.Combine(m_dir, "missing.ifc"), txr, null));
            Assert.Contains("IFC file path is not valid", missing.Message);
            Assert.False(File.Exists(txr));
        }

        // A wall 4 m along its axis and 0.2 m thick, its plan rectangle swept 3 m upwards: one surface member on the axis,
        // from the foot to the top. Swept aslant, the wall is imported as one solid surface member (the default custom
        // walls handling), 3 m thick, and no surface on the axis besides.
        [Theory]
        [InlineData("0.,0.,1.", 0.2, 14.0)]
        [InlineData("0.3,0.,1.", 3.0, 8.4)]
        public void ImportBuildsOneSurfaceMemberOfAWall(string sweep, double thickness, double perimeter)
        {
            string ifc = Path.Combine(m_dir, "wall.ifc"), txr = Path.Combine(m_dir, "wall.txr");
            File.WriteAllText(ifc, string.Join("\n", Head.Concat(new[] {
                "#20=IFCWALL(GlobalId='1sZhHBdV7hvkrzMTHe0520',Name='W1',ObjectPlacement=#21,Representation=#22);",
                "#21=IFCLOCALPLACEMENT(PlacementRelTo=#11,RelativePlacement=#2);",
                "#22=IFCPRODUCTREPRESENTATION(Representations=(#23,#26));",
                "#23=IFCSHAPEREPRESENTATION(RepresentationIdentifier='Axis',RepresentationType='Curve2D',ContextOfItems=#1,Items=(#24));",
                "#24=IFCPOLYLINE(Points=(#3,#25));",
                "#25=IFCCARTESIANPOINT(Coordinates=(4.,0.,0.));",
                "#26=IFCSHAPEREPRESENTATION(RepresentationIdentifier='Body',RepresentationType='SweptSolid',ContextOfItems=#1,Items=(#27));",
                "#27=IFCEXTRUDEDAREASOLID(Depth=3.,ExtrudedDirection=#28,SweptArea=#29,Position=#2);",
                "#28=IFCDIRECTION(DirectionRatios=(" + sweep + "));",
                "#29=IFCARBITRARYCLOSEDPROFILEDEF(ProfileType=1,OuterCurve=#30);",
                "#30=IFCPOLYLINE(Points=(#31,#32,#33,#34,#31));",
                "#31=IFCCARTESIANPOINT(Coordinates=(0.,-0.1,0.));",
                "#32=IFCCARTESIANPOINT(Coordinates=(4.,-0.1,0.));",
                "#33=IFCCARTESIANPOINT(Coordinates=(4.,0.1,0.));",
                "#34=IFCCARTESIANPOINT(Coordinates=(0.,0.1,0.));",
                "ENDSEC;", "END-ISO-10303-21;" })));

            Assert.True(IsmIfcIO.IfcToTxr(ifc, txr, null));

            var wall = IsmModel.CreateFromTxr(txr, EcInstanceIdHandling.LeaveUntouched).GetObjects(IsmObjectType.SurfaceMember).Cast<IsmSurfaceMember>().Single();
            Assert.Equal(thickness, wall.Thickness.Value, 6);
            Assert.Equal(perimeter, wall.Location.Boundaries[0].Length, 6);
        }

        // A solid placed Top has its base surface on top: it is written swept up to the base from a thickness below it.
        [Fact]
        public void ExportSweepsATopPlacedSolidUpToItsBase()
        {
            IIsmGeometryApi g = ((IIsmApi)IsmApiImplementation.GetApi()).GeometryApi;
            IIsmModel model = IsmApiImplementation.CreateModel();
            model.AddProxy("X1").SetGeometry(g.NewSolidExtrusion3D(g.NewCoordinateSystem3D(g.NewPoint3D(0, 0, 0), g.NewAxesOrientation3D(1, 0, 0, 0, 1, 0)),
                g.NewPolygon2D(new double[] { 0, 1, 1, 0 }, new double[] { 0, 0, 1, 1 }), 2, IsmExtrusionPlacement.Top));
            string ifc = Path.Combine(m_dir, "proxy.ifc");
            // The export session as the file exports run it, here on the model in memory.
            using (var session = (IDisposable)Activator.CreateInstance(typeof(IsmIfcIO).Assembly.GetType("Bentley.Structural.Ism.IfcIO.ExportSession")))
                session.GetType().GetMethod("WriteIfc").Invoke(session, new object[] { model, new IsmIfcExportOptions { IfcPath = ifc } });

            string text = File.ReadAllText(ifc);
            Func<string, string, string> attr = (id, name) => Regex.Match(text, "\n" + id + @"=\w+\([^\n]*?\b" + name + @"=(#\d+|\([^)]*\)|[^,)]+)").Groups[1].Value;
            string solid = Regex.Match(text, @"\n(#\d+)=IFCEXTRUDEDAREASOLID\(").Groups[1].Value;
            Assert.Equal("2.", attr(solid, "Depth"));
            Assert.Equal("(0.,0.,-2.)", attr(attr(attr(solid, "Position"), "Location"), "Coordinates"));
        }
    }
}
