namespace Bentley.Recommendation.Service
    {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.ServiceModel;

    /// <summary>
    /// The v1 recommendation contract as Startup hosts it (one instance serves every call), over the provider.
    /// No command is supported.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class Contract1Service : ServiceContract1.IServiceContract
        {
        readonly ProjectRecommendationProvider m_provider = new ProjectRecommendationProvider();

        public Contract1Service()
            {
            FeatureTracking.MarkFeatureOnce(FeatureTracking.ServiceContract1);
            }

        public string GetIndustryName(int industryID, string culture) => m_provider.GetIndustryName(industryID, culture);

        public string GetAssetName(int industryID, int assetID, string culture) => m_provider.GetAssetName(industryID, assetID, culture);

        public List<ServiceContract1.RecommendationRole> GetRecommendationRoles(int productID, Guid projectID, string culture) =>
            m_provider.GetRecommendationRoles(productID, projectID, culture);

        public List<int> GetUserRecommendations(int productID, Guid projectID, int roleID, int maxProductCount, double minMatchRequrement) =>
            m_provider.GetUserRecommendations(productID, projectID, roleID, maxProductCount, minMatchRequrement);

        public List<ServiceContract1.ProductInfo> GetProductInfo(List<int> productIDs, string culture) => m_provider.GetProductInfo(productIDs, culture);

        public ServiceContract1.ProjectInfo RunProjectChooser(int productID, Guid projectID, IntPtr parentWindow, string culture, string windowTitle, string prompt)
            {
            var chosen = m_provider.RunProjectChooser(productID, projectID, parentWindow, culture, windowTitle, prompt);
            Guid id;
            return chosen != null && Guid.TryParse(chosen.Id, out id) ? GetProjectInfo(id, culture) : new ServiceContract1.ProjectInfo();
            }

        public ServiceContract1.ProjectInfo GetProjectInfo(Guid projectID, string culture) => m_provider.GetProjectInfo(projectID, culture).ToServiceContract1();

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
