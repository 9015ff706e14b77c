using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.PropertyCatalog.Server;
using Bentley.Structural.PropertyCatalog.ServerData;
using Xunit;
using Api5 = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.IfcIO.Tests
{
    /// <summary>
    /// The engine's IFC export and import in an application domain whose configuration is this assembly's App.config
    /// (the catalogue server's and client's net.tcp endpoints), with the catalogue server (028's service) running and
    /// the ISM implementation started as the engine starts it.
    /// </summary>
    public class IfcRoundTripSession : MarshalByRefObject
    {
        ServiceBase m_server;

        public void Start(string dir)
        {
            string bin = Path.GetDirectoryName(typeof(IfcRoundTripSession).Assembly.Location);
            string serverDir = Path.Combine(dir, "spc");
            Directory.CreateDirectory(Path.Combine(serverDir, "Implementation\\5.0\\Winx64\\"));
            Environment.SetEnvironmentVariable("SPC_SERVER_DIR", serverDir);
            string catalog = Path.Combine(serverDir, "CatalogData");
            CopyFolder(Path.Combine(bin, "CatalogData", "1.0"), Path.Combine(catalog, "3.0"));
            File.WriteAllText(Path.Combine(catalog, "CatalogConfig.xml"),
                File.ReadAllText(Path.Combine(bin, "CatalogData", "CatalogConfig.xml")).Replace("SCORECONFIG version=\"1.0\"", "SCORECONFIG version=\"3.0\""));
            SCDBManagerSingleton.Instance.SetConfigFile(Path.Combine(catalog, "CatalogConfig.xml"));
            m_server = new SCService();
            typeof(ServiceBase).GetMethod("OnStart", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_server, new object[] { new string[0] });
            // The engine's order: its folder named, the ISM implementation started, then IFC I/O.
            Environment.SetEnvironmentVariable("ISM_BIN_DIR_PATH", bin + "\\");
            Environment.SetEnvironmentVariable("ISM_BIN_DIR_PROCSPEC_PATH", bin + "\\");
            IsmApiImplementation.Initialize(false, 5);
        }

        public void Stop()
        {
            typeof(ServiceBase).GetMethod("OnStop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_server, null);
        }

        public string[] RoundTrip(string dir)
        {
            Api5.IIsmApi api = IsmApiImplementation.GetApi();
            Api5.IIsmModel model = IsmApiImplementation.CreateModel();
            Api5.IIsmNode n1 = model.AddNode("N1");
            n1.Location = api.GeometryApi.NewPoint3D(0, 0, 0);
            Api5.IIsmNode n2 = model.AddNode("N2");
            n2.Location = api.GeometryApi.NewPoint3D(6, 0, 0);
            Api5.IIsmCurveMember member = model.AddCurveMember("M1");
            member.Location = api.GeometryApi.NewLineSegment3D(n1.Location, n2.Location);
            member.Orientation = api.GeometryApi.NewPoint3D(0, 0, 1);
            member.Section = model.AddTableSection("AISC", "W10X49");
            member.Material = model.AddSteel("A992");
            string txr = Path.Combine(dir, "frame.txr"), ifc = Path.Combine(dir, "frame.ifc"), back = Path.Combine(dir, "back.txr");
            ((IsmModel)model).WriteTxr(txr);

            IsmIfcIO.TxrToIfc(txr, ifc);
            IsmIfcIO.IfcToTxr(ifc, back, null);

            // IFC holds the physical member only (the export writes no nodes, the import makes none).
            IsmModel read = IsmModel.CreateFromTxr(back, EcInstanceIdHandling.LeaveUntouched);
            var readMember = read.GetObjects(Api5.IsmObjectType.CurveMember).Cast<Api5.IIsmCurveMember>().Single();
            return new[] { readMember.Location.Length.ToString("0.###"), ((IsmObject)readMember.Section).Name };
        }

        // A beam swept 4 m along a derived profile that has no operator, its parent a 0.2 x 0.4 polygon.
        public string[] ImportBeamOfDerivedProfileWithoutOperator(string dir)
        {
            string ifc = Path.Combine(dir, "beam.ifc"), txr = Path.Combine(dir, "beam.txr");
            File.WriteAllText(ifc, string.Join("\n", IfcIOTests.Head.Concat(new[] {
                "#20=IFCBEAM(GlobalId='1sZhHBdV7hvkrzMTHe0521',Name='B1',ObjectPlacement=#21,Representation=#22);",
                "#21=IFCLOCALPLACEMENT(PlacementRelTo=#11,RelativePlacement=#2);",
                "#22=IFCPRODUCTREPRESENTATION(Representations=(#26));",
                "#26=IFCSHAPEREPRESENTATION(RepresentationIdentifier='Body',RepresentationType='SweptSolid',ContextOfItems=#1,Items=(#27));",
                "#27=IFCEXTRUDEDAREASOLID(Depth=4.,ExtrudedDirection=#28,SweptArea=#29,Position=#2);",
                "#28=IFCDIRECTION(DirectionRatios=(0.,0.,1.));",
                "#29=IFCDERIVEDPROFILEDEF(ProfileType=1,ParentProfile=#30);",
                "#30=IFCARBITRARYCLOSEDPROFILEDEF(ProfileType=1,OuterCurve=#31);",
                "#31=IFCPOLYLINE(Points=(#32,#33,#34,#35,#32));",
                "#32=IFCCARTESIANPOINT(Coordinates=(-0.1,-0.2));", "#33=IFCCARTESIANPOINT(Coordinates=(0.1,-0.2));",
                "#34=IFCCARTESIANPOINT(Coordinates=(0.1,0.2));", "#35=IFCCARTESIANPOINT(Coordinates=(-0.1,0.2));",
                "ENDSEC;", "END-ISO-10303-21;" })));
            IsmIfcIO.IfcToTxr(ifc, txr, null);
            var beams = IsmModel.CreateFromTxr(txr, EcInstanceIdHandling.LeaveUntouched).GetObjects(Api5.IsmObjectType.CurveMember).Cast<Api5.IIsmCurveMember>();
            return beams.Select(b => b.Location.Length.ToString("0.###") + (b.MirrorShapeAboutYAxis == true ? " mirrored" : "")).ToArray();
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            foreach (string sub in Directory.GetDirectories(from))
                CopyFolder(sub, Path.Combine(to, Path.GetFileName(sub)));
        }
    }

    public sealed class IfcRoundTripFixture : IDisposable
    {
        public string Dir { get; } = Path.Combine(Path.GetTempPath(), "ism-ifc-roundtrip-" + Guid.NewGuid().ToString("N"));
        public IfcRoundTripSession Session { get; }

        public IfcRoundTripFixture()
        {
            Directory.CreateDirectory(Dir);
            Assembly tests = typeof(IfcRoundTripSession).Assembly;
            var setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(tests.Location), ConfigurationFile = tests.Location + ".config" };
            // The domain is left to the process's end, as in 017's tests (unloading it under Mono while WCF winds down can abort).
            Session = (IfcRoundTripSession)AppDomain.CreateDomain("ifc", null, setup).CreateInstanceAndUnwrap(tests.FullName, typeof(IfcRoundTripSession).FullName);
            Session.Start(Dir);
        }

        public void Dispose()
        {
            Session.Stop();
            Directory.Delete(Dir, true);
        }
    }

    public class IfcRoundTripTests : IClassFixture<IfcRoundTripFixture>
    {
        readonly IfcRoundTripFixture m_fixture;

        public IfcRoundTripTests(IfcRoundTripFixture fixture) { m_fixture = fixture; }

        // The export writes the member with its I profile; the import builds a parametric I section (017), which the
        // catalogue centres as a free-form section of its "SCORE" convention and draws through its "Generic-PFI" template.
        [Fact]
        public void ModelWrittenToIfcAndImportedAgain_KeepsItsMemberAndSection()
        {
            string[] frame = m_fixture.Session.RoundTrip(m_fixture.Dir);

            Assert.Equal("6", frame[0]);
            Assert.StartsWith("W10X49", frame[1]);
        }

        // The operator of a derived profile is required but may be missing: the parent's section is then taken as it is.
        [Fact]
        public void BeamOfDerivedProfileWithoutOperator_IsImportedUnmirrored()
        {
            Assert.Equal(new[] { "4" }, m_fixture.Session.ImportBeamOfDerivedProfileWithoutOperator(m_fixture.Dir));
        }
    }
}
