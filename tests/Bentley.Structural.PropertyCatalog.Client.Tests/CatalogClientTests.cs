using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using Bentley.Structural.PropertyCatalog.Calc;
using Bentley.Structural.PropertyCatalog.Client;
using Bentley.Structural.PropertyCatalog.Client.MetalDecks;
using Bentley.Structural.PropertyCatalog.Server;
using Xunit;

namespace Bentley.Structural.PropertyCatalog.Client.Tests
{
    /// <summary>
    /// The catalogue server (028's SCService, started as the service control manager starts it) and a client
    /// that joins it through SpcConnection, both in an application domain whose configuration is this
    /// assembly's App.config: the server's net.tcp endpoints and the client's.
    /// </summary>
    public class CatalogSession : MarshalByRefObject
    {
        private ServiceBase _service;
        private SpcCatalogManager _manager;

        private static void SetServerDir()
        {
            // The client's assembly resolver wants an SPC server installation folder.
            string serverDir = Path.Combine(Path.GetTempPath(), "spc-client-tests");
            Directory.CreateDirectory(Path.Combine(serverDir, "Implementation\\5.0\\Winx64\\"));
            Environment.SetEnvironmentVariable("SPC_SERVER_DIR", serverDir);
        }

        public void StartServer()
        {
            SetServerDir();
            _service = new SCService();
            typeof(ServiceBase).GetMethod("OnStart", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_service, new object[] { new string[0] });
        }

        public void Stop()
        {
            if (_manager != null)
                _manager.Dispose();
            typeof(ServiceBase).GetMethod("OnStop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_service, null);
        }

        public bool ConnectWithUnknownClientID()
        {
            return SpcConnection.Connect("not-registered", "1.0") == null;
        }

        /// <summary>
        /// Connects (once) and gives the state, the catalogue version and the section type IDs.
        /// </summary>
        public string[] Connect()
        {
            if (_manager == null)
                _manager = SpcConnection.Connect(SpcConnection.RegisterClient("ClientTests", "en-US"), "1.0");
            if (_manager == null)
                return null;
            return new[] { _manager.State.ToString(), _manager.DataVersion }.Concat(_manager.SectionTypes.Keys.OrderBy(k => k)).ToArray();
        }

        /// <summary>
        /// The section's dimensions d, bf, tf, tw and its A, IX, IY (in the template's units); null when the
        /// catalogue has no such section.
        /// </summary>
        public double[] ReadSection(string type, string designation)
        {
            Connect();
            SpcSection section = _manager.GetSection(type, designation);
            if (section == null)
                return null;
            return new[] { "d", "bf", "tf", "tw", "A", "IX", "IY" }.Select(id => section[id].DValue ?? double.NaN).ToArray();
        }

        /// <summary>
        /// A W section's weight per length W as a client gets it that connects, as the ISM API does, in m and N.
        /// </summary>
        public double ReadWeightInSI(string designation)
        {
            SpcCatalogManager manager = SpcConnection.Connect(SpcConnection.RegisterClient("SIClientTests", "en-US"), "1.0", "m", "N", "second", "K", "rad");
            try
            {
                return manager.GetSection("W", designation)["W"].DValue.Value;
            }
            finally
            {
                manager.Dispose();
            }
        }

        /// <summary>
        /// Connects where no server listens: null when Connect gives no connection, else the error codes on the
        /// client's error stack.
        /// </summary>
        public string[] ConnectWithNoServer()
        {
            SetServerDir();
            string id = SpcConnection.RegisterClient("ClientTests", "en-US");
            return SpcConnection.Connect(id, "1.0") != null ? null : ErrorCodes(SpcConnection.GetClientInfo(id));
        }

        public string[] ErrorCodes()
        {
            return ErrorCodes(_manager.ClientInfo);
        }

        private static string[] ErrorCodes(SpcClientInfo info)
        {
            object stack = typeof(SpcClientInfo).GetProperty("ErrorStack", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(info);
            IEnumerable<SpcError> errors = (IEnumerable<SpcError>)stack.GetType().GetProperty("ErrorsAndWarnings", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(stack);
            return errors.Select(e => e.ErrorCode).ToArray();
        }

        /// <summary>
        /// The material's yield strength and elastic modulus (ksi); null when there is no such material.
        /// </summary>
        public double[] ReadMaterial(string type, string name)
        {
            Connect();
            SpcMaterial material = _manager.GetMaterials(type, "RTRIM(Name) = '" + name + "'", "").FirstOrDefault();
            if (material == null)
                return null;
            return new[] { material["Fy"].DValue.Value, material["E"].DValue.Value };
        }

        /// <summary>A convention whose metal deck entry holds a string property ProfileType.</summary>
        private SpcLocalConvention MetalDeckConvention()
        {
            Connect();
            BindingFlags internals = BindingFlags.Instance | BindingFlags.NonPublic;
            SpcLocalConvention convention = (SpcLocalConvention)Activator.CreateInstance(typeof(SpcLocalConvention), internals, null, new object[] { _manager }, null);
            SpcLocalConventionDef def = (SpcLocalConventionDef)Activator.CreateInstance(typeof(SpcLocalConventionDef), internals, null, new object[] { _manager }, null);
            def.Properties.Add("ProfileType", new SpcProperty(_manager.ClientInfo.UnitSystem, "ProfileType", SpcPropertyType.SCString, "", "NoUnit"));
            convention.Add("STRUCT_METAL_DECK", def);
            return convention;
        }

        /// <summary>A free-form deck of profile type codes 01 and 03 (roof, composite).</summary>
        private CMSFreeFormMetalDeck RoofCompositeDeck()
        {
            CMSFreeFormMetalDeck deck = new CMSFreeFormMetalDeck(_manager, "Deck", MetalDeckConvention());
            deck.StartInput();
            deck.Properties["ProfileType"].SValue = "0103";
            return deck;
        }

        public bool[] DeckCanBeUsedAs(params string[] types)
        {
            CMSFreeFormMetalDeck deck = RoofCompositeDeck();
            return types.Select(deck.CanBeUsedAS).ToArray();
        }

        public string[] DeckProfileTypeReadTwice()
        {
            CMSFreeFormMetalDeck deck = RoofCompositeDeck();
            return new[] { deck["ProfileType"].SValue, deck["ProfileType"].SValue };
        }

        /// <summary>A metal deck template's property IDs after it is updated from the metal deck convention.</summary>
        public string[] MetalDeckTemplatePropertiesFromConvention()
        {
            CMSMetalDeckTemplate template = new CMSMetalDeckTemplate(_manager, _manager.CacheLocation, MetalDeckConvention());
            typeof(CMSMetalDeckTemplate).GetMethod("UpdateInLocalCovention", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(template, null);
            return template.Properties.Keys.ToArray();
        }

        /// <summary>Adds a type on the first material template to a material type collection made with callbacks.</summary>
        public bool AddMaterialTypeToCollectionWithCallbacks()
        {
            Connect();
            Type collectionType = typeof(SpcCatalogManager).Assembly.GetType("Bentley.Structural.PropertyCatalog.Client.SpcMaterialTypeCollection");
            object collection = collectionType.GetConstructor(new[] { typeof(SpcCatalogManager), collectionType.GetNestedType("OnModified"), collectionType.GetNestedType("OnBeforeRemove") })
                .Invoke(new object[] { _manager, null, null });
            return collectionType.GetMethod("Add", new[] { typeof(string), typeof(string) }).Invoke(collection, new object[] { "Test", _manager.MaterialTemplates.Keys.First() }) != null;
        }
    }

    public sealed class CatalogServerFixture : IDisposable
    {
        private AppDomain _domain;
        public CatalogSession Session { get; private set; }

        public CatalogServerFixture()
        {
            Assembly tests = typeof(CatalogSession).Assembly;
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = Path.GetDirectoryName(tests.Location);
            setup.ConfigurationFile = tests.Location + ".config";
            _domain = AppDomain.CreateDomain("catalog", null, setup);
            Session = (CatalogSession)_domain.CreateInstanceAndUnwrap(tests.FullName, typeof(CatalogSession).FullName);
            Session.StartServer();
        }

        public void Dispose()
        {
            // The domain is left to the process's end: unloading it under Mono while WCF threads wind down can abort.
            Session.Stop();
        }
    }

    public class CatalogClientTests : IClassFixture<CatalogServerFixture>
    {
        private readonly CatalogSession _session;

        public CatalogClientTests(CatalogServerFixture fixture)
        {
            _session = fixture.Session;
        }

        [Fact]
        public void Connect_ListsTheCatalogueSectionTypes()
        {
            string[] result = _session.Connect();

            Assert.Equal(new[] { "Connected", "1.0", "S", "W" }, result);
        }

        [Fact]
        public void Connect_UnregisteredClient_GivesNoConnection()
        {
            Assert.True(_session.ConnectWithUnknownClientID());
        }

        [Fact]
        public void Connect_ServerDown_GivesNullAndTheError()
        {
            // This domain's client endpoints point at ports where no server listens.
            Assembly tests = typeof(CatalogSession).Assembly;
            string config = Path.Combine(Path.GetTempPath(), "spc-client-tests-noserver.config");
            File.WriteAllText(config, File.ReadAllText(tests.Location + ".config").Replace("1852", "1853"));
            AppDomainSetup setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(tests.Location), ConfigurationFile = config };
            AppDomain domain = AppDomain.CreateDomain("noserver", null, setup);
            CatalogSession session = (CatalogSession)domain.CreateInstanceAndUnwrap(tests.FullName, typeof(CatalogSession).FullName);

            Assert.Contains("ServerConnectionFailed", session.ConnectWithNoServer());
        }

        [Fact]
        public void GetSection_ComputesAreaAndMomentsOfInertiaFromTheShape()
        {
            double[] v = _session.ReadSection("W", "W10X49");

            double d = 9.98, bf = 10.0, tf = 0.56, tw = 0.34, hw = d - 2 * tf;
            Assert.Equal(new[] { d, bf, tf, tw }, v.Take(4).ToArray());
            Assert.Equal(2 * bf * tf + hw * tw, v[4], 6);
            Assert.Equal((bf * d * d * d - (bf - tw) * hw * hw * hw) / 12, v[5], 6);
            Assert.Equal((2 * tf * bf * bf * bf + hw * tw * tw * tw) / 12, v[6], 6);
        }

        [Fact]
        public void GetSection_ClientInSIUnits_GetsTheWeightPerLengthInNPerM()
        {
            // W10X49 weighs 49 lbf/ft; 1 lbf = 4.4482216152605 N, 1 ft = 0.3048 m.
            Assert.Equal(49 * 4.4482216152605 / 0.3048, _session.ReadWeightInSI("W10X49"), 6);
        }

        [Fact]
        public void GetSection_UnknownDesignationOrType_GivesNullAndTheError()
        {
            Assert.Null(_session.ReadSection("W", "W99X999"));
            Assert.Contains("SectionNotFound", _session.ErrorCodes());
            Assert.Null(_session.ReadSection("NoSuchType", "W10X49"));
            Assert.Contains("UnknownSectionType", _session.ErrorCodes());
        }

        [Fact]
        public void GetMaterials_ReadsTheGrade()
        {
            Assert.Equal(new[] { 50.0, 29000.0 }, _session.ReadMaterial("ASTM", "A992"));
        }

        [Fact]
        public void MetalDeck_CanBeUsedAs_AnswersForTheRequestedType()
        {
            Assert.Equal(new[] { true, false }, _session.DeckCanBeUsedAs("Composite", "Floor"));
        }

        [Fact]
        public void MetalDeck_ProfileType_ReadTwiceKeepsTheTypeNames()
        {
            Assert.Equal(new[] { "Roof,Composite", "Roof,Composite" }, _session.DeckProfileTypeReadTwice());
        }

        [Fact]
        public void MetalDeckTemplate_UpdateInLocalConvention_AddsTheConventionProperties()
        {
            Assert.Equal(new[] { "ProfileType" }, _session.MetalDeckTemplatePropertiesFromConvention());
        }

        [Fact]
        public void MaterialTypeCollection_MadeWithCallbacks_AddsATypeOnATemplate()
        {
            Assert.True(_session.AddMaterialTypeToCollectionWithCallbacks());
        }

        [Fact]
        public void SectionPropertyCalculator_TorsionConstantOfASquare()
        {
            SectionPropertyCalculator calculator = new SectionPropertyCalculator();
            SectionPart part = calculator.Parts[calculator.AddPart()];
            foreach (double[] p in new[] { new[] { 0.0, 0.0 }, new[] { 10.0, 0.0 }, new[] { 10.0, 10.0 }, new[] { 0.0, 10.0 } })
                part.AddBoundaryPoint(p[0], p[1], 0);

            calculator.Calculate(0.5, 0.3, 1);

            // Saint-Venant: J = 0.1406 a^4 for a square of side a; the shear centre is the centre.
            Assert.InRange(calculator.J, 1400, 1415);
            Assert.Equal(5.0, calculator.xs, 6);
            Assert.Equal(5.0, calculator.ys, 6);
        }
    }

    /// <summary>
    /// The local axes and the bisection root finder that the section calculators rest on.
    /// </summary>
    public class AxisAndRootFinderTests
    {
        [Fact]
        public void CAxis_ToLocal_TakesTheOriginZ()
        {
            CAxis axis = new CAxis(new Point2D(1, 2, 3));

            Point2D local = axis.ToLocal(new Point2D(1, 2, 5));

            Assert.Equal(new[] { 0.0, 0.0, 2.0 }, new[] { local.X, local.Y, local.Z });
        }

        [Fact]
        public void CBisections_Root_AStepLandingOnTheRootIsTheRoot()
        {
            CBisections bisections = new CBisections();
            bisections.onGetFunctionY = x => x - 1;

            double root;
            Assert.True(bisections.Root(0, 1, 1e-9, 100, out root));
            Assert.Equal(1.0, root);
        }
    }
}
