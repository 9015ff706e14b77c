/*
 * Declares a WCF service contract for recommendations, project lookup and commands in its own
 * namespace, with data types marked for the data contract serializer. Each struct opts in with
 * DataContract, so only fields tagged DataMember travel on the wire, and their names form the
 * message schema. All operations are request-reply. GetProjectDisplayProperties returns a list of
 * ProjectProperty entries for a project identified by Guid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Bentley.Recommendation.ServiceContract1B
{
    /// <summary>
    /// Members are public fields rather than properties; a field added without DataMember stays
    /// local to each process.
    /// </summary>
    [DataContract]
    public struct ProductInfo
        {
        [DataMember]
        public int ID;
        [DataMember]
        public string Name;
        [DataMember]
        public string Description;
        [DataMember]
        public Bitmap Image;
        [DataMember]
        public string WebPageURL;
        [DataMember]
        public string CommunitiesURL;
        }
    [DataContract]
    public struct RecommendationRole
        {
        [DataMember]
        public int ID;
        [DataMember]
        public string Name;
        }

    [DataContract]
    public struct ProjectInfo
        {
        [DataMember]
        public bool   Active;
        [DataMember]
        public int AssetID;
        [DataMember]
        public string AssetName;
        [DataMember]
        public string Description;
        [DataMember]
        public Guid ID;
        [DataMember]
        public int IndustryID;
        [DataMember]
        public string IndustryName;
        [DataMember]
        public string Name;
        [DataMember]
        public string Number;
        [DataMember]
        public string LastModified;
        [DataMember]
        public string Location;
        [DataMember]
        public string Status;
        [DataMember]
        public bool IsFavorite;
        [DataMember]
        public bool IsRecent;

        }
    /// <summary>
    /// One key, name and value entry for a project; Display is a boolean carried with each entry,
    /// and the contract itself does not act on it.
    /// </summary>
    [DataContract]
    public struct ProjectProperty
        {
        [DataMember]
        public bool Display;
        [DataMember]
        public string Key;
        [DataMember]
        public string Name;
        [DataMember]
        public string Value;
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
        /// maxProductCount and minMatchRequrement are passed as given and the contract sets no
        /// range on them; their names are part of the message, so renaming either changes the wire
        /// format.
        /// </summary>
        [OperationContract]
        List<int>                    GetUserRecommendations(int productID, Guid projectID, int roleID, int maxProductCount, double minMatchRequrement);
        [OperationContract]
        List<ProductInfo>            GetProductInfo(List<int> productIDs, string culture);
        /// <summary>
        /// parentWindow is sent as a raw IntPtr value, and the result is a struct, so a reply is
        /// never null.
        /// </summary>
        [OperationContract]
        ProjectInfo                  RunProjectChooser(int productID, Guid projectID, IntPtr parentWindow, string culture, string windowTitle, string prompt);
        [OperationContract]
        ProjectInfo                  GetProjectInfo(Guid projectID, string culture);
        [OperationContract]
        List<ProjectProperty>        GetProjectDisplayProperties(Guid projectID);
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
        /// <summary>
        /// Although it returns void, Ping is not one-way, so a caller blocks until the service
        /// replies or the channel faults.
        /// </summary>
        [OperationContract]
        void                         Ping();
        }
    }
