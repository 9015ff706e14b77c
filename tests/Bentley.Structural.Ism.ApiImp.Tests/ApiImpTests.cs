using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using Bentley.Structural.PropertyCatalog.Server;
using Bentley.Structural.PropertyCatalog.ServerData;
using Xunit;
using Api3 = Bentley.Structural.Ism.Api_3_0;
using Api5 = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp.Tests
{
    /// <summary>
    /// A program's session with the ISM API: in an application domain whose configuration is this assembly's
    /// App.config (the catalogue server's and client's net.tcp endpoints), the catalogue server (028's service)
    /// runs, and the 5.0 API comes through the 5.0 entry point, which loads 021, which loads 017.
    /// </summary>
    public class IsmSession : MarshalByRefObject
    {
        private ServiceBase _catalog;
        private Api5.IIsmApi _api;

        public void Start()
        {
            string serverDir = Path.Combine(Path.GetTempPath(), "ism-apiimp-tests");
            Directory.CreateDirectory(Path.Combine(serverDir, "Implementation\\5.0\\Winx64\\"));
            Environment.SetEnvironmentVariable("SPC_SERVER_DIR", serverDir);
            // 017 asks the catalogue for version 3.*: the shipped catalogue's data, configured as version 3.0.
            string bin = Path.GetDirectoryName(typeof(IsmSession).Assembly.Location);
            string catalog = Path.Combine(serverDir, "CatalogData");
            CopyFolder(Path.Combine(bin, "CatalogData", "1.0"), Path.Combine(catalog, "3.0"));
            File.WriteAllText(Path.Combine(catalog, "CatalogConfig.xml"),
                File.ReadAllText(Path.Combine(bin, "CatalogData", "CatalogConfig.xml")).Replace("SCORECONFIG version=\"1.0\"", "SCORECONFIG version=\"3.0\""));
            SCDBManagerSingleton.Instance.SetConfigFile(Path.Combine(catalog, "CatalogConfig.xml"));
            _catalog = new SCService();
            typeof(ServiceBase).GetMethod("OnStart", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_catalog, new object[] { new string[0] });

            Environment.SetEnvironmentVariable("ISM_ENTRYPOINT_PATH_5_0", Path.Combine(bin, "Bentley.Structural.Ism.EntryPoint_1_0.dll"));
            _api = Api5.IsmEntryPoint.GetIsmApi();
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(from))
                CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
        }

        public void Stop()
        {
            typeof(ServiceBase).GetMethod("OnStop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_catalog, null);
        }

        /// <summary>Two nodes, a member between them with a catalogue section and a steel, built through 5.0.</summary>
        private Api5.IIsmModel BuildFrame()
        {
            Api5.IIsmModel model = _api.CreateModel();
            var geometry = _api.GeometryApi;
            Api5.IIsmNode n1 = model.AddNode("N1");
            n1.Location = geometry.NewPoint3D(0, 0, 0);
            Api5.IIsmNode n2 = model.AddNode("N2");
            n2.Location = geometry.NewPoint3D(6, 0, 0);
            Api5.IIsmCurveMember member = model.AddCurveMember("M1");
            member.Location = geometry.NewLineSegment3D(n1.Location, n2.Location);
            member.Section = model.AddTableSection("AISC", "W10X49");
            member.Material = model.AddSteel("A992");
            return model;
        }

        /// <summary>The frame read back through the 3.0 interfaces: member length, second node's x, section name and depth, material id, node count.</summary>
        public string[] FrameReadThrough30()
        {
            var model = (Api3.IIsmModel)BuildFrame();
            var member = (Api3.IIsmCurveMember)model.FindObject("M1");
            var section = (Api3.IIsmTableSection)member.Section;
            double depth, flangeThickness, flangeWidth, webThickness;
            section.GetIShapeDimensions(out depth, out flangeThickness, out flangeWidth, out webThickness);
            return new[] { member.Location.Length.ToString("0.###"), ((Api3.IIsmNode)model.FindObject("N2")).Location.X.ToString("0.###"),
                section.SectionName, depth.ToString("0.######"),
                ((Api3.IIsmObject)member.Material).Id, model.GetObjects(Api3.IsmObjectType.Node).Count.ToString() };
        }

        /// <summary>The frame after a filter that keeps nodes and members with their location only: the objects left, and whether the member still has a material.</summary>
        public string[] FilteredFrame()
        {
            var model = (Api3.IIsmModel)BuildFrame();
            var filter = new LocationFilter();
            filter.FilterModel((Api3.IIsmApi)_api, model);
            var member = (Api3.IIsmCurveMember)model.FindObject("M1");
            return model.GetObjects().Select(o => o.Id).OrderBy(i => i).Concat(new[] { (member.Material == null).ToString(), member.Location.Length.ToString("0.###") }).ToArray();
        }

        /// <summary>The message of adding a section that the catalogue does not have.</summary>
        public string MissingSection()
        {
            try { _api.CreateModel().AddTableSection("AISC", "W99X999"); return null; }
            catch (Exception e) { return e.Message; }
        }

        /// <summary>The message of asking the entry point for an API version it does not serve.</summary>
        public string UnknownVersion()
        {
            try { Bentley.Structural.Ism.EntryPoint_1_0.IsmEntryPoint.GetInterface("IIsmApi", 7, 0); return null; }
            catch (Exception e) { return e.Message + " / " + e.InnerException.Message; }
        }

        /// <summary>
        /// Areas that 017 takes from 022's regions: the catalogue's W10X49 section's shape, and the union, intersection and
        /// difference of two 2 x 2 squares overlapping by 1 x 1; last, whether a square 5 apart meets the first (1 if none).
        /// </summary>
        public double[] RegionAreas()
        {
            var geometry = _api.GeometryApi;
            Api5.IIsmShape2D a = geometry.NewPolygon2D(new double[] { 0, 2, 2, 0 }, new double[] { 0, 0, 2, 2 });
            Api5.IIsmShape2D b = geometry.NewPolygon2D(new double[] { 1, 3, 3, 1 }, new double[] { 1, 1, 3, 3 });
            Api5.IIsmShape2D apart = geometry.NewPolygon2D(new double[] { 5, 6, 6, 5 }, new double[] { 0, 0, 1, 1 });
            var section = _api.CreateModel().AddTableSection("AISC", "W10X49");
            return new[] { section.Shape.Area, a.Union(b).Area, a.Intersection(b).Area, a.Subtract(b).Area, a.Intersection(apart) == null ? 1.0 : 0.0 };
        }

        /// <summary>
        /// The r axis carried along a chain of unit segments along x, then y, then z, from r = x at the start to the
        /// length 1.5, in the second segment (what perpendicular rebar takes its bar axes from).
        /// </summary>
        public double[] ChainAxesAtLength()
        {
            var geometry = _api.GeometryApi;
            var chain = (IsmCurve3D)geometry.NewCurveChain3D(new Api5.IIsmCurve3D[] { geometry.NewLineSegment3D(0, 0, 0, 1, 0, 0),
                geometry.NewLineSegment3D(1, 0, 0, 1, 1, 0), geometry.NewLineSegment3D(1, 1, 0, 1, 1, 1) });
            IsmPoint3D r = chain.TransformAxesFromStartToLength(new IsmAxesOrientation3D(1, 0, 0, 0, 1, 0), 1.5).RAxis;
            return new[] { r.X, r.Y, r.Z };
        }

        /// <summary>
        /// Openings in a slab (the plane z = 0) cut by a circle of radius 1 about (0, 0, 5) projected along (1, 0, -1): first
        /// the circle turned 45 degrees about z, then unturned with the slab's origin at the projected centre (5, 0, 0). For
        /// each, the distances from (5, 0, 0) and the heights of the opening boundary's points at eighths of its length.
        /// </summary>
        public double[][] ObliqueOpenings()
        {
            var geometry = _api.GeometryApi;
            double h = Math.Sqrt(0.5);
            Func<Api5.IIsmPoint3D, Api5.IIsmPoint3D, double[]> open = (origin, rAxis) =>
            {
                var slab = geometry.NewTrimmedSurface3D(geometry.NewPlane3D(origin, geometry.NewPoint3D(0, 0, 1)),
                    geometry.NewClosedPolyline3D(new double[] { -10, 10, 10, -10 }, new double[] { -10, -10, 10, 10 }, new double[] { 0, 0, 0, 0 }));
                var circle = geometry.NewCircularArc3D(geometry.NewPoint3D(0, 0, 5), 1, rAxis, geometry.NewPoint3D(0, 0, 1), 0, 2 * Math.PI);
                var opening = slab.CreateOpeningLocation(circle, geometry.NewPoint3D(h, 0, -h));
                if (opening == null)
                    return null;
                var centre = geometry.NewPoint3D(5, 0, 0);
                return Enumerable.Range(0, 8).Select(i => opening.Boundaries[0].PointAlongRatio(i / 8.0))
                    .SelectMany(p => new[] { Math.Round(p.Distance(centre), 9), Math.Round(p.Z, 9) + 0.0 }).ToArray();
            };
            return new[] { open(geometry.NewPoint3D(0, 0, 0), geometry.NewPoint3D(h, h, 0)), open(geometry.NewPoint3D(5, 0, 0), geometry.NewPoint3D(1, 0, 0)) };
        }

        /// <summary>
        /// The frame written to a TXR and read back without its steel, as a repository read of some type names gives it:
        /// the objects left, and whether the member still has a material.
        /// </summary>
        public string[] FrameReadWithoutSteel()
        {
            string txr = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txr");
            try
            {
                ((IsmModel)BuildFrame()).WriteTxr(txr);
                var instances = IsmTxrIO.ReadTxr(txr, false).Where(i => i.ClassDefinition.Name != "IsmSteel").ToList();
                var model = new IsmModel(instances, EcInstanceIdHandling.LeaveUntouched);
                var member = (IsmCurveMember)model.FindObject("M1");
                return model.GetObjects().Select(o => o.Id).OrderBy(i => i).Concat(new[] { (member.Material == null).ToString() }).ToArray();
            }
            finally { File.Delete(txr); }
        }

        /// <summary>The member's stored volume before and after it is lengthened from 6 to 6.01, each time after the model is updated.</summary>
        public double[] VolumesOfALengthenedMember()
        {
            var model = BuildFrame();
            var member = (Api5.IIsmCurveMember)model.FindObject("M1");
            ((IsmModel)model).UpdateModel();
            double before = member.AutoVolume.Value;
            member.Location = _api.GeometryApi.NewLineSegment3D(0, 0, 0, 6.01, 0, 0);
            ((IsmModel)model).UpdateModel();
            return new[] { before, member.AutoVolume.Value };
        }

        /// <summary>A spiral tie 1 long at a pitch of 0.1: its spaces, and its group mass in bar masses.</summary>
        public double[] SpiralMassInBars()
        {
            var geometry = _api.GeometryApi;
            var spiral = (Api5.IIsmSpiralTieRebar)IsmWrapper.CreateAndWrapInstance(Api5.IsmObjectType.SpiralTieRebar, "R1", (IsmModel)_api.CreateModel());
            spiral.LayoutPath = geometry.NewLineSegment3D(0, 0, 0, 1, 0, 0);
            spiral.SetSAxisTAxis(geometry.NewPoint3D(0, 1, 0), geometry.NewPoint3D(0, 0, 1));
            spiral.Spacing = 0.1;
            spiral.Diameter = 0.3;
            var geom = new IsmPerpendicularRebarGeometry(((IsmObject)spiral).EcInstance);
            return new[] { geom.SpaceCount, geom.GroupBarMass / geom.IndividualBarMass };
        }

        /// <summary>A 4 x 3 slab's location typed in the property editor as XML: its boundary's length.</summary>
        public double SlabLocationTyped()
        {
            var slab = _api.CreateModel().AddSurfaceMember("S1");
            slab.SetUserValueString("Location", "<TrimmedSurface3D><IsmPlane3D><Point3D x=\"0\" y=\"0\" z=\"0\"/><Point3D x=\"0\" y=\"0\" z=\"1\"/></IsmPlane3D>" +
                "<Polyline3D><Point3D x=\"0\" y=\"0\" z=\"0\"/><Point3D x=\"4\" y=\"0\" z=\"0\"/><Point3D x=\"4\" y=\"3\" z=\"0\"/><Point3D x=\"0\" y=\"3\" z=\"0\"/><Point3D x=\"0\" y=\"0\" z=\"0\"/></Polyline3D></TrimmedSurface3D>");
            return slab.Location.Boundaries[0].Length;
        }

        /// <summary>A reaction added to a load case at the frame's member: its id.</summary>
        public string ReactionAdded()
        {
            var model = BuildFrame();
            return model.AddLoadCase("LC1").AddPointReaction((Api5.IIsmCurveMember)model.FindObject("M1"), "R1").Id;
        }

        /// <summary>A curve load and a surface load whose end forces are all equal and that carry no moments: whether each counts as uniform.</summary>
        public bool[] UniformForcesWithoutMoments()
        {
            var model = (IsmModel)_api.CreateModel();
            var force = new IsmPoint3D(0, 0, -1);
            var curve = (IsmCurveForceMemberLoad)IsmWrapper.CreateAndWrapInstance(Api5.IsmObjectType.CurveForceMemberLoad, "L1", model);
            curve.SetUniformForceAndMoment(force, null);
            var surface = (IsmSurfaceForceMemberLoad)IsmWrapper.CreateAndWrapInstance(Api5.IsmObjectType.SurfaceForceMemberLoad, "L2", model);
            surface.Force0 = surface.Force1 = surface.Force2 = force;
            return new[] { curve.IsUniformForceAndMoment(), surface.IsUniformForceAndMoment() };
        }

        public string[] ApiVersions()
        {
            return new[] { _api.ImplementationVersion(), (_api is Api3.IIsmApi).ToString(), (_api is Bentley.Structural.Ism.Api_4_0.IIsmApi).ToString() };
        }
    }

    /// <summary>Keeps the nodes and the members' locations; everything else goes.</summary>
    public class LocationFilter : Api3.IsmModelFilterByMap
    {
        public LocationFilter()
        {
            AddKeeperObjectType(Api3.IsmObjectType.Node);
            AddKeeperObjectType(Api3.IsmObjectType.CurveMember);
            AddKeeperProperty(Api3.IsmObjectType.CurveMember, "Location");
        }
    }

    public sealed class IsmSessionFixture : IDisposable
    {
        public IsmSession Session { get; private set; }

        public IsmSessionFixture()
        {
            Assembly tests = typeof(IsmSession).Assembly;
            var setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(tests.Location), ConfigurationFile = tests.Location + ".config" };
            AppDomain domain = AppDomain.CreateDomain("ism", null, setup);
            Session = (IsmSession)domain.CreateInstanceAndUnwrap(tests.FullName, typeof(IsmSession).FullName);
            Session.Start();
        }

        public void Dispose()
        {
            // The domain is left to the process's end: unloading it under Mono while WCF threads wind down can abort.
            Session.Stop();
        }
    }

    public class ApiImpTests : IClassFixture<IsmSessionFixture>
    {
        private readonly IsmSession _session;

        public ApiImpTests(IsmSessionFixture fixture)
        {
            _session = fixture.Session;
        }

        [Fact]
        public void EntryPoint_HandsOutTheImplementationForEveryApiVersion()
        {
            Assert.Equal(new[] { "True", "True" }, _session.ApiVersions().Skip(1).ToArray());
            Assert.False(string.IsNullOrEmpty(_session.ApiVersions()[0]));
        }

        [Fact]
        public void ModelBuiltThrough50_ReadsBackThrough30()
        {
            string[] frame = _session.FrameReadThrough30();

            Assert.Equal(new[] { "6", "6", "W10X49" }, frame.Take(3).ToArray());
            Assert.Equal(9.98 * 0.0254, double.Parse(frame[3]), 6); // the catalogue's W10X49 depth, 9.98 in, in metres
            Assert.Equal(new[] { "A992", "2" }, frame.Skip(4).ToArray());
        }

        [Fact]
        public void PropertyFilter_KeepsOnlyTheListedTypesAndProperties()
        {
            Assert.Equal(new[] { "M1", "N1", "N2", "True", "6" }, _session.FilteredFrame());
        }

        [Fact]
        public void MissingSection_IsRefused()
        {
            Assert.Contains("W99X999\" do not specify a supported section", _session.MissingSection());
        }

        [Fact]
        public void ShapeAreasAndBooleans_ComeFromTheRegions()
        {
            double[] areas = _session.RegionAreas();

            // the I shape of the catalogue's W10X49 (depth 9.98 in, flanges 10 x 0.56 in, web 0.34 in), without fillets, in m2
            Assert.Equal((2 * 10 * 0.56 + (9.98 - 2 * 0.56) * 0.34) * 0.0254 * 0.0254, areas[0], 9);
            Assert.Equal(new[] { 7.0, 1.0, 3.0 }, areas.Skip(1).Take(3).Select(v => Math.Round(v, 9)).ToArray());
            Assert.Equal(1.0, areas[4]); // shapes that don't meet have no intersection
        }

        [Fact]
        public void AxesAlongACurveChain_FollowTheSegmentAtTheLength()
        {
            Assert.Equal(new[] { 0.0, 1, 0 }, _session.ChainAxesAtLength().Select(v => Math.Round(v, 9) + 0.0).ToArray());
        }

        [Fact]
        public void CircleProjectedObliquelyOntoASlab_CutsACircularOpening()
        {
            double[] circle = Enumerable.Range(0, 8).SelectMany(i => new[] { 1.0, 0 }).ToArray();
            foreach (double[] opening in _session.ObliqueOpenings())
                Assert.Equal(circle, opening);
        }

        [Fact]
        public void ModelReadWithoutARelatedObject_DropsTheRelationship()
        {
            Assert.Equal(new[] { "{TS}{AISC}{}{}{W10X49}", "M1", "N1", "N2", "True" }, _session.FrameReadWithoutSteel());
        }

        [Fact]
        public void LengthenedMember_VolumeFollowsTheLength()
        {
            double[] volumes = _session.VolumesOfALengthenedMember();
            Assert.Equal(6.01 / 6, volumes[1] / volumes[0], 9);
        }

        [Fact]
        public void SpiralTie_WeighsOnePiecePerSpace()
        {
            Assert.Equal(new[] { 10.0, 10.0 }, _session.SpiralMassInBars().Select(v => Math.Round(v, 9)).ToArray());
        }

        [Fact]
        public void SlabLocation_TypedAsXml_IsKept()
        {
            Assert.Equal(14.0, _session.SlabLocationTyped(), 9);
        }

        [Fact]
        public void ReactionAddedToALoadCase_KeepsTheGivenId()
        {
            Assert.Equal("R1", _session.ReactionAdded());
        }

        [Fact]
        public void EqualForcesWithoutMoments_AreUniform()
        {
            Assert.Equal(new[] { true, true }, _session.UniformForcesWithoutMoments());
        }

        [Fact]
        public void SettingsFileLockedByAnotherWriter_ReadsAsEmpty()
        {
            string path = Path.GetTempFileName();
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    Assert.Empty(IsmUserSettings.ReadSettings(path));
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void UnknownApiVersion_IsRefused()
        {
            string message = _session.UnknownVersion();
            Assert.Contains("Could not create ISM interface 7.0", message);
            Assert.Contains("version 7.0 is not supported", message);
        }
    }
}
