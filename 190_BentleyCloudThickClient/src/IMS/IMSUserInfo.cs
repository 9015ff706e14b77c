/*
 * A plain data holder for user fields. Every member is a public auto-property with a setter and no
 * logic, so values are kept exactly as assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Cloud.ThickClient.IMS
{
    /// <summary>
    /// IMS User Info class that contains fields from the IMS validation step (v1)
    /// </summary>
    public class IMSUserInfo
    {
        public string Zip { get; set; }
        public string OrganizationName { get; set; }
        public string Email { get; set; }
        public string AccountId { get; set; }
        public string CountryISO { get; set; }
        /// <summary>
        /// CreatedDate, like LastLogin, is held as a string and is never parsed into a date here.
        /// </summary>
        public string CreatedDate { get; set; }
        public string AlternateEmail { get; set; }
        public string OrganizationId { get; set; }
        public string JobTitle { get; set; }
        /// <summary>
        /// Locked is an int rather than a bool, so callers must decide which values count as
        /// locked.
        /// </summary>
        public int Locked { get; set; }
        public string Language { get; set; }
        public string Phone { get; set; }
        public string FirstName { get; set; }
        public string City { get; set; }
        public string Address1 { get; set; }
        public string UserId { get; set; }
        public string State { get; set; }
        public string LastLogin { get; set; }
        public string Country { get; set; }
        public string LastName { get; set; }
        public string LanguageISO { get; set; }
        public string AccountName { get; set; }
        /// <summary>
        /// The list properties start as null because nothing in the class creates them, so a reader
        /// must check for null before iterating.
        /// </summary>
        public List<string> FriendlyName { get; set; }
        public bool IsUserInRole { get; set; }
        public List<string> RoleId { get; set; }
        public List<string> RoleName { get; set; }
        public List<string> SiteID { get; set; }
        public List<string> SiteName { get; set; }
        public Int64 _version_ { get; set; }
    }
}
