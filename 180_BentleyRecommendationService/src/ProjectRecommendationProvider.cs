namespace Bentley.Recommendation.Service
    {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using Bentley.Connect.Client.Framework;
    using Bentley.Connect.Cloud.Interface;

    /// <summary>
    /// What the recommendation service answers (written from the client service's calls and the contracts that
    /// Contract1Service and Contract1BService serve): industry and asset names, a project's recommendation roles,
    /// the products recommended for a role, product details, and projects through the connection client's API.
    /// Data comes from the recommendation data service (the BUDDI URL RecommendationServiceUrl), through the cache.
    /// </summary>
    public class ProjectRecommendationProvider
        {
        public string GetIndustryName(int industryID, string culture)
            {
            FeatureTracking.MarkFeatureOnce(FeatureTracking.GetIndustryName1);
            return IndustryAssetManager.GetLocalizedIndustryName(industryID, IndustryAssetManager.ToCloudCulture(culture));
            }

        public string GetAssetName(int industryID, int assetID, string culture)
            {
            FeatureTracking.MarkFeatureOnce(FeatureTracking.GetAssetName1);
            return IndustryAssetManager.GetLocalizedAssetName(industryID, assetID, IndustryAssetManager.ToCloudCulture(culture));
            }

        /// <summary>The roles of the project's industry and asset, from "Role/{industry}/{asset}".</summary>
        public List<ServiceContract1.RecommendationRole> GetRecommendationRoles(int productID, Guid projectID, string culture)
            {
            FeatureTracking.MarkFeatureOnce(FeatureTracking.GetRecommendationRoles1);
            ProjectInfo project = GetProjectInfo(projectID, culture);
            string url = CONNECTAccess.RecommendationServiceEndPoint(string.Format("{0}/{1}/{2}", CommonObjectNames.Role, project.IndustryID, project.AssetID), null);
            return (StartupCaching.GetRecords<List<NamedRecord>>(productID, IndustryAssetManager.ToCloudCulture(culture), url) ?? new List<NamedRecord>())
                .Select(r => new ServiceContract1.RecommendationRole { ID = r.ID, Name = r.Name }).ToList();
            }

        /// <summary>Product ids recommended for a role in the project's industry and asset.</summary>
        public List<int> GetUserRecommendations(int productID, Guid projectID, int roleID, int maxProductCount, double minMatchRequrement)
            {
            FeatureTracking.MarkFeatureOnce(FeatureTracking.GetUserRecommendations1);
            ProjectInfo project = GetProjectInfo(projectID, null);
            string query = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}={1}&{2}={3}",
                CommonObjectNames.MaxProductCount, maxProductCount, CommonObjectNames.MinMatchRequirement, minMatchRequrement);
            string url = CONNECTAccess.RecommendationServiceEndPoint(string.Format("{0}/{1}/{2}/{3}", CommonObjectNames.Recommendation, project.IndustryID, project.AssetID, roleID), query);
            return StartupCaching.GetRecords<List<int>>(productID, null, url) ?? new List<int>();
            }

        /// <summary>Each product's details, from "Product?ProductId={id}"; its image comes as Base64.</summary>
        public List<ServiceContract1.ProductInfo> GetProductInfo(List<int> productIDs, string culture)
            {
            FeatureTracking.MarkFeatureOnce(FeatureTracking.GetProductInfo1);
            string cloudCulture = IndustryAssetManager.ToCloudCulture(culture);
            return (productIDs ?? new List<int>()).Select(id =>
                {
                string url = CONNECTAccess.RecommendationServiceEndPoint(CommonObjectNames.Product, CommonObjectNames.ProductId + "=" + id);
                ProductRecord p = StartupCaching.GetRecords<ProductRecord>(id, cloudCulture, url);
                return new ServiceContract1.ProductInfo
                    {
                    ID = p.ID,
                    Name = p.Name,
                    Description = p.Description,
                    Image = string.IsNullOrEmpty(p.Image) ? null : new Bitmap(new MemoryStream(Convert.FromBase64String(p.Image))),
                    WebPageURL = p.WebPageURL,
                    CommunitiesURL = p.CommunitiesURL,
                    };
                }).ToList();
            }

        /// <summary>The project as the connection client knows it, with names in the culture.</summary>
        public ProjectInfo GetProjectInfo(Guid projectID, string culture)
            {
            FeatureTracking.MarkFeatureOnce(FeatureTracking.GetProjectInfo1);
            var project = ConnectApi.DoWithApi(api => api.GetProject(projectID.ToString()));
            if (project == null)
                throw new KeyNotFoundException("No project " + projectID);
            ProjectInfo info = new ProjectInfo(project);
            if (culture != null)
                info.SetLocalizedNames(IndustryAssetManager.ToCloudCulture(culture));
            return info;
            }

        public List<ProjectProperty> GetProjectDisplayProperties(Guid projectID)
            {
            FeatureTracking.MarkFeatureOnce(FeatureTracking.GetProjectDisplayProperties1);
            var properties = ConnectApi.DoWithApi(api => api.GetProjectDisplayProperties(projectID.ToString()));
            return (properties ?? new Connect.Client.API.V1.Interface.IProjectProperty[0]).Select(p => new ProjectProperty(p)).ToList();
            }

        /// <summary>The client's project chooser window; the chosen project becomes the last selected one.</summary>
        public IWSGProjectInfo RunProjectChooser(int productID, Guid projectID, IntPtr parentWindow, string culture, string windowTitle, string prompt)
            {
            FeatureTracking.MarkFeatureOnce(FeatureTracking.RunProjectChooser1);
            if (parentWindow != IntPtr.Zero && !PermissionsHelper.CanAccessHwnd(parentWindow))
                parentWindow = IntPtr.Zero;
            IWSGProjectInfo chosen = Manager.GetManager().ShowProjectChooserDialog(parentWindow, productID, projectID, culture, windowTitle, prompt);
            if (chosen != null && !string.IsNullOrEmpty(chosen.Id))
                RegistryAPI.WriteLastSelectedProject(chosen.Id);
            return chosen;
            }

        /// <summary>The id of the project chosen in the chooser, or Guid.Empty when none is.</summary>
        public Guid SelectProject(int productID, Guid projectID, IntPtr parentWindow, string culture, string windowTitle, string prompt)
            {
            IWSGProjectInfo chosen = RunProjectChooser(productID, projectID, parentWindow, culture, windowTitle, prompt);
            Guid id;
            return chosen != null && Guid.TryParse(chosen.Id, out id) ? id : Guid.Empty;
            }

        public void ClearCaches()
            {
            StartupCaching.Cache?.Clear();
            }

        class ProductRecord : NamedRecord
            {
            public string Description { get; set; }

            public string Image { get; set; }

            public string WebPageURL { get; set; }

            public string CommunitiesURL { get; set; }
            }
        }
    }
