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
        public string[] RoundTrip(string dir)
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
            ServiceBase server = new SCService();
            typeof(ServiceBase).GetMethod("OnStart", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(server, new object[] { new string[0] });
            try
            {
                // The engine's order: its folder named, the ISM implementation started, then IFC I/O.
                Environment.SetEnvironmentVariable("ISM_BIN_DIR_PATH", bin + "\\");
                Environment.SetEnvironmentVariable("ISM_BIN_DIR_PROCSPEC_PATH", bin + "\\");
                IsmApiImplementation.Initialize(false, 5);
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
            finally
            {
                typeof(ServiceBase).GetMethod("OnStop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(server, null);
            }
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

    public class IfcRoundTripTests
    {
        // The export writes the member with its I profile; the import builds a parametric I section (017), which the
        // catalogue centres as a free-form section of its "SCORE" convention and draws through its "Generic-PFI" template.
        [Fact]
        public void ModelWrittenToIfcAndImportedAgain_KeepsItsMemberAndSection()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ism-ifc-roundtrip-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Assembly tests = typeof(IfcRoundTripSession).Assembly;
            var setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(tests.Location), ConfigurationFile = tests.Location + ".config" };
            // The domain is left to the process's end, as in 017's tests (unloading it under Mono while WCF winds down can abort).
            var session = (IfcRoundTripSession)AppDomain.CreateDomain("ifc", null, setup).CreateInstanceAndUnwrap(tests.FullName, typeof(IfcRoundTripSession).FullName);

            string[] frame = session.RoundTrip(dir);

            Assert.Equal("6", frame[0]);
            Assert.StartsWith("W10X49", frame[1]);
            Directory.Delete(dir, true);
        }
    }
}
