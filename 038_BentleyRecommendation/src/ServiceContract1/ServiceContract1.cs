/*
 * Defines a WCF service contract for product recommendations, project lookup and generic commands,
 * along with the value types it exchanges. A client calls the interface's operations through a
 * channel. None of them sets IsOneWay, so every call is request-reply and even the void methods
 * wait for the service to answer. The structs carry no DataContract attribute, so the data
 * contract serializer picks up their public read-write properties by name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ServiceModel;

namespace Bentley.Recommendation.ServiceContract1
    {
    /// <summary>
    /// Product details returned by GetProductInfo; Image carries a System.Drawing.Bitmap, so both
    /// ends need that library to deserialize it.
    /// </summary>
    public struct ProductInfo
        {
        public int    ID             { get; set; }
        public string Name           { get; set; }
        public string Description    { get; set; }
        public Bitmap Image          { get; set; }
        public string WebPageURL     { get; set; }
        public string CommunitiesURL { get; set; }
        }
    public struct RecommendationRole
        {
        public int ID     { get; set; }
        public string Name { get; set; }
        }

    /// <summary>
    /// Because this is a struct, a returned ProjectInfo is never null; LastModified travels as a
    /// string rather than as a date.
    /// </summary>
    public struct ProjectInfo
        {
        public bool  Active    { get; set; }
        public int    AssetID   { get; set; }
        public string AssetName { get; set; }
        public string Description { get; set; }
        public Guid ID { get; set; }
        public int    IndustryID   { get; set; }
        public string IndustryName { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
        public string LastModified { get; set; }
        public string Location { get; set; }
        public string Status { get; set; }
        public bool IsFavorite { get; set; }
        public bool IsRecent { get; set; }
        }

    [ServiceContract]
    public interface IServiceContract
        {
        [OperationContract]
        string                       GetIndustryName (int industryID, string culture);
        [OperationContract]
        string                       GetAssetName (int industryID, int assetID, string culture);
        [OperationContract]
        List<RecommendationRole>     GetRecommendationRoles(int productID, Guid projectID, string culture);
        /// <summary>
        /// Parameter names such as minMatchRequrement become part of the message, so renaming one
        /// changes what the other end expects.
        /// </summary>
        [OperationContract]
        List<int>                    GetUserRecommendations(int productID, Guid projectID, int roleID, int maxProductCount, double minMatchRequrement);
        [OperationContract]
        List<ProductInfo>            GetProductInfo(List<int> productIDs, string culture);
        /// <summary>
        /// parentWindow carries a native window handle as a plain IntPtr value.
        /// </summary>
        [OperationContract]
        ProjectInfo                  RunProjectChooser(int productID, Guid projectID, IntPtr parentWindow, string culture, string windowTitle, string prompt);
        [OperationContract]
        ProjectInfo                  GetProjectInfo(Guid projectID, string culture);
        [OperationContract]
        bool                         SupportsCommand (string command);
        [OperationContract]
        string                       Command (string command, List<string> parameters);
        [OperationContract]
        int                          GetProcessId();
        [OperationContract]
        void                         Test_ClearCaches();
        [OperationContract]
        void                         Test_Fault();
        [OperationContract]
        void                         Test_GC();
        [OperationContract]
        void                         Ping();
        }
    }
