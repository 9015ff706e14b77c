namespace Bentley.Recommendation.Service
    {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.ServiceModel;

    /// <summary>
    /// The v1B recommendation contract (v1 and the project's display properties) as Startup hosts it (one instance
    /// serves every call), over the provider. No command is supported.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class Contract1BService : ServiceContract1B.IServiceContract
        {
        readonly ProjectRecommendationProvider m_provider = new ProjectRecommendationProvider();

        public Contract1BService()
            {
            FeatureTracking.MarkFeatureOnce(FeatureTracking.ServiceContract1B);
            }

        public string GetIndustryName(int industryID, string culture) => m_provider.GetIndustryName(industryID, culture);

        public string GetAssetName(int industryID, int assetID, string culture) => m_provider.GetAssetName(industryID, assetID, culture);

        public List<ServiceContract1B.RecommendationRole> GetRecommendationRoles(int productID, Guid projectID, string culture) =>
            m_provider.GetRecommendationRoles(productID, projectID, culture).Select(r => new ServiceContract1B.RecommendationRole { ID = r.ID, Name = r.Name }).ToList();

        public List<int> GetUserRecommendations(int productID, Guid projectID, int roleID, int maxProductCount, double minMatchRequrement) =>
            m_provider.GetUserRecommendations(productID, projectID, roleID, maxProductCount, minMatchRequrement);

        public List<ServiceContract1B.ProductInfo> GetProductInfo(List<int> productIDs, string culture) =>
            m_provider.GetProductInfo(productIDs, culture).Select(p => new ServiceContract1B.ProductInfo
                {
                ID = p.ID, Name = p.Name, Description = p.Description, Image = p.Image, WebPageURL = p.WebPageURL, CommunitiesURL = p.CommunitiesURL,
                }).ToList();

        public ServiceContract1B.ProjectInfo RunProjectChooser(int productID, Guid projectID, IntPtr parentWindow, string culture, string windowTitle, string prompt)
            {
            var chosen = m_provider.RunProjectChooser(productID, projectID, parentWindow, culture, windowTitle, prompt);
            Guid id;
            return chosen != null && Guid.TryParse(chosen.Id, out id) ? GetProjectInfo(id, culture) : new ServiceContract1B.ProjectInfo();
            }

        public ServiceContract1B.ProjectInfo GetProjectInfo(Guid projectID, string culture) => m_provider.GetProjectInfo(projectID, culture).ToServiceContract1B();

        public List<ServiceContract1B.ProjectProperty> GetProjectDisplayProperties(Guid projectID) =>
            m_provider.GetProjectDisplayProperties(projectID).Select(p => p.ToServiceContract1B()).ToList();

        public bool SupportsCommand(string command) => false;

        public string Command(string command, List<string> parameters)
            {
            throw new FaultException(string.Format("Unsupported command \"{0}\"", command));
            }

        public int GetProcessId() => Process.GetCurrentProcess().Id;

        public void Test_ClearCaches() => m_provider.ClearCaches();

        public void Test_Fault()
            {
            throw new FaultException("Test fault");
            }

        public void Test_GC() => GC.Collect();

        public void Ping() { }
        }
    }
