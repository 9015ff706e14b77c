using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.PolicyEntities 
{
    /// <summary>
    /// Class that encapsulates Organizational/Ultimate and User Information along with PAT Information
    /// </summary>
    [DataContract]
    public class UserData
    {
        /// <summary>
        /// Id of the user
        /// </summary>
        [DataMember]
        public Guid UserId { get; set; }

        /// <summary>
        /// Id of the organization
        /// </summary>
        [DataMember]
        public Guid OrganizationId { get; set; }

        /// <summary>
        /// country in which a user is located.
        /// This is same as UltimateCountry only in the connecting clients - from Identiy Profile.
        /// The difference comes when there is localization such as accessing of Bing Map in Himachinals.
        /// </summary>
        [DataMember]
        public string UsageCountryISO { get; set; }

        /// <summary>
        /// SAPId of the ultimate
        /// </summary>
        [DataMember]
        public string UltimateSAPId { get; set; }

        /// <summary>
        /// Id of the ultimate
        /// </summary>
        [DataMember]
        public Guid UltimateId { get; set; }

        /// <summary>
        /// Id of the ultimate country
        /// </summary>
        [DataMember]
        public Guid UltimateCountryId { get; set; }

        /// <summary>
        /// Id of the entitlement group
        /// </summary>
        [DataMember]
        public Guid EntitlementGroupId { get; set; }

        /// <summary>
        /// List of IMS roles of the user.
        /// Can be either collection of IdIms roles of the signed-in user or only the related roles for the admin scenarios.
        /// Empty list means the user has got no IMS roles and null is an indicator when data not available in cache store and request to Idp failed.
        /// </summary>
        [DataMember]
        public List<Guid> ImsRoleIds { get; set; }

        public UserData()
        { }

        /// <summary>
        /// A null detail leaves every field at its default.
        /// </summary>
        public UserData(UserDetail userDetail)
        {           
            if(userDetail == null)
                return;

            this.UserId = userDetail.UserId;
            this.OrganizationId = userDetail.OrganizationId;
            this.UsageCountryISO = userDetail.UsageCountryISO;
            this.UltimateSAPId = userDetail.UltimateSAPId;
            this.UltimateId = userDetail.UltimateId;
            this.UltimateCountryId = userDetail.UltimateCountryId;
            // Only the first group is kept; a null or empty group list gives Guid.Empty.
            this.EntitlementGroupId = userDetail.EntitlementGroupIds?.FirstOrDefault() ?? Guid.Empty;
            // Shares the detail's list, so null, meaning unavailable, is kept distinct from empty.
            this.ImsRoleIds = userDetail.ImsRoleIds;
        }
    }

    public class UserDetail: UserData
    {
        /// <summary>
        /// List of group id that use belongs to
        /// </summary>
        [DataMember]
        public IEnumerable<Guid> EntitlementGroupIds { get; set; }

        [DataMember]
        public string ProfileCountry { get; set; }
    }

    public class UserInformation
    {
        public Guid UserId { get; set; }

        public Guid UltimateRegId { get; set; }

        public UserInformation() { }

        /// <summary>
        /// The second argument is stored as UltimateRegId.
        /// </summary>
        public UserInformation(Guid userId, Guid ultimateErfId)
        {
            this.UserId = userId;
            this.UltimateRegId = ultimateErfId;
        }
    }

    public class UserProductsLicenseData
    {
        /// <summary>
        /// Userdata such as user id, organization id, 
        /// </summary>
        public UserData User { get; set; }

        /// <summary>
        /// list of products for which an user is requesting for
        /// </summary>
        public List<ProductLicenseData> RequestedProductsLicenseData { get; set; }

    }
}
