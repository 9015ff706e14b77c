using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Bentley.Connect.Client.API;
using Xunit;
using Contract = Bentley.Recommendation.ServiceContract1B;

namespace Bentley.Recommendation.API.V1.Tests
{
    /// <summary>The recommendation service as the tests need it (its host, the connection client, is not built here).</summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class FakeRecommendationService : Contract.IServiceContract
    {
        public static readonly Guid Project = new Guid("0f8fad5b-d9cb-469f-a165-70867728950e");

        public string GetIndustryName(int industryID, string culture) => industryID == 2 ? "Water (" + culture + ")" : "";
        public string GetAssetName(int industryID, int assetID, string culture) => "";
        public List<Contract.RecommendationRole> GetRecommendationRoles(int productID, Guid projectID, string culture) =>
            new List<Contract.RecommendationRole> { new Contract.RecommendationRole { ID = 4, Name = "Designer" } };
        public List<int> GetUserRecommendations(int productID, Guid projectID, int roleID, int maxProductCount, double minMatchRequrement) =>
            new List<int> { 1001, 1002, 1003 }.Take(maxProductCount).ToList();
        public List<Contract.ProductInfo> GetProductInfo(List<int> productIDs, string culture) =>
            productIDs.Select(id => new Contract.ProductInfo { ID = id, Name = "Product " + id }).ToList();
        public Contract.ProjectInfo RunProjectChooser(int productID, Guid projectID, IntPtr parentWindow, string culture, string windowTitle, string prompt) => new Contract.ProjectInfo();
        public Contract.ProjectInfo GetProjectInfo(Guid projectID, string culture) =>
            projectID == Project ? new Contract.ProjectInfo { ID = Project, Name = "Dam", IndustryID = 2 } : new Contract.ProjectInfo();
        public List<Contract.ProjectProperty> GetProjectDisplayProperties(Guid projectID) =>
            projectID == Project
                ? new List<Contract.ProjectProperty> { new Contract.ProjectProperty { Key = "Id", Value = Project.ToString(), Display = false }, new Contract.ProjectProperty { Key = "Name", Value = "Dam", Display = true } }
                : new List<Contract.ProjectProperty> { new Contract.ProjectProperty { Key = "Name", Value = "", Display = true } };
        public bool SupportsCommand(string command) => command == "echo";
        public string Command(string command, List<string> parameters) => string.Join(",", parameters);
        public int GetProcessId() => 0;
        public void Test_ClearCaches() { }
        public void Test_Fault() => throw new InvalidOperationException("fault");
        public void Test_GC() { }
        public void Ping() { }
    }

    /// <summary>The service on net.tcp and the API's calls, in a domain whose configuration is this assembly's App.config.</summary>
    public class RecommendationSession : MarshalByRefObject
    {
        ServiceHost m_host;

        public void StartService()
        {
            m_host = new ServiceHost(new FakeRecommendationService());
            m_host.AddServiceEndpoint(typeof(Contract.IServiceContract), new NetTcpBinding(SecurityMode.None),
                "net.tcp://localhost:4972/Bentley.Recommendation.ServiceContract1B.IServiceContract");
            m_host.Open();
        }

        public void StopService()
        {
            // Closed, not aborted: under Mono an aborted net.tcp listener may accept again on its stopped socket, which ends the process.
            m_host.Close();
        }

        public string[] Recommendations()
        {
            var roles = Service.GetRecommendationRoles(1, FakeRecommendationService.Project, "en");
            var products = Service.GetProductInfo(Service.GetUserRecommendations(1, FakeRecommendationService.Project, roles.Single().ID, 2), "en");
            return new[] { roles.Single().Name }.Concat(products.Select(p => p.ID + " " + p.Name)).ToArray();
        }

        public string[] ProjectLookups()
        {
            var behavior = new Service.Behavior();
            bool known = Service.TryGetProjectInfo(FakeRecommendationService.Project, "en", behavior, out ProjectInfo project);
            bool unknown = Service.TryGetProjectInfo(Guid.NewGuid(), "en", behavior, out ProjectInfo none);
            bool withId = Service.TryGetProjectDisplayProperties(FakeRecommendationService.Project, behavior, out ProjectProperty[] properties);
            bool withoutId = Service.TryGetProjectDisplayProperties(Guid.NewGuid(), behavior, out ProjectProperty[] noProperties);
            return new[] { known + " " + project.Name, unknown + " " + none.ID, withId + " " + properties.Length, withoutId + " " + noProperties.Length };
        }

        public string OfflineAnswers()
        {
            var log = new List<string>();
            Service.SetLogger(log.Add);
            var noStart = new Service.Behavior { AutoStartConnectClient = false };
            bool tried = Service.TryGetIndustryName(2, "en", noStart, out string name);
            string started;
            try
            {
                Service.GetIndustryName(2, "en", new Service.Behavior { AutoStartConnectClient = true });
                started = "answered";
            }
            catch (ConnectClientAPIException e)
            {
                started = "refused " + e.Code;
            }
            return tried + " '" + name + "' " + started + " " + log.Any(l => l.StartsWith("Exception swallowed in Service.TryGetIndustryName"));
        }

        public string IndustryName() => Service.GetIndustryName(2, "fr");
    }

    public sealed class RecommendationFixture : IDisposable
    {
        public RecommendationSession Session { get; }

        public RecommendationFixture()
        {
            var tests = typeof(RecommendationSession).Assembly;
            var setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(tests.Location), ConfigurationFile = tests.Location + ".config" };
            AppDomain domain = AppDomain.CreateDomain("recommendation", null, setup);
            Session = (RecommendationSession)domain.CreateInstanceAndUnwrap(tests.FullName, typeof(RecommendationSession).FullName);
            Session.StartService();
        }

        // The domain is left to the process's end, as unloading it while WCF threads wind down can abort under Mono.
        public void Dispose() => Session.StopService();
    }

    public class RecommendationApiTests : IClassFixture<RecommendationFixture>
    {
        readonly RecommendationSession m_session;

        public RecommendationApiTests(RecommendationFixture fixture)
        {
            m_session = fixture.Session;
        }

        [Fact]
        public void RecommendedProductsComeFromTheService()
        {
            Assert.Equal(new[] { "Designer", "1001 Product 1001", "1002 Product 1002" }, m_session.Recommendations());
        }

        [Fact]
        public void AProjectCountsAsFoundOnlyWithAnIdAndItsPropertiesOnlyWithAnIdProperty()
        {
            Assert.Equal(new[] { "True Dam", "False " + Guid.Empty, "True 2", "False 1" }, m_session.ProjectLookups());
        }

        [Fact]
        public void WithoutTheServiceTheTryFormFailsAndStartingAClientThatIsNotInstalledIsRefused()
        {
            m_session.StopService();
            try
            {
                Assert.Equal("False '' refused " + ConnectClientAPIErrorCode.CLIENT_NOT_INSTALLED + " True", m_session.OfflineAnswers());
            }
            finally
            {
                m_session.StartService();
            }
            Assert.Equal("Water (fr)", m_session.IndustryName());
        }
    }
}
