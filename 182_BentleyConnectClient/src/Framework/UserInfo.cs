using System;
using System.Runtime.Serialization;

namespace Bentley.Connect.Client.Framework
{
    /// <summary>
    /// A data contract snapshot of the user profile. Setters are internal, so callers outside this
    /// library cannot change it, but the serializer still fills every DataMember.
    /// </summary>
    [DataContract]
    public class UserInfo
    {
        /// <summary>
        /// Gets the user BPID.
        /// </summary>
        /// <value>
        /// The user BPID.
        /// </value>
        [DataMember]
        [Obsolete("Do Not Use Anymore")]
        public string UserBPID
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the user full name.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        [DataMember]
        public string UserFullName
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the user email address
        /// </summary>
        /// <value>
        /// The user email address.
        /// </value>
        [DataMember]
        public string UserEmail
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the username.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        [DataMember]
        public string UserName
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the user country.
        /// </summary>
        /// <value>
        /// The user country.
        /// </value>
        [DataMember]
        public string UserCountry
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the user language.
        /// </summary>
        /// <value>
        /// The user language.
        /// </value>
        [DataMember]
        public string UserLanguage
        {
            get;
            internal set;
        }

        /// <summary>
        /// Has the same meaning as the ultimate_site token claim that OidcUserContext exposes.
        /// </summary>
        [DataMember]
        public string UserUltimateSite
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the userid.
        /// </summary>
        /// <value>
        /// The user id.
        /// </value>
        [DataMember]
        public string UserId
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a marketing prospect.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this user is marketing prospect; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsMarketingProspect
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a Bentley Employee.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this user is a Bentley Employee; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsBentleyEmployee
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance has SELECT rights.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has SELECT rights otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool HasSelect
        {
            // Filled from the SELECT_2006 entitlement when built from the OIDC context.
            get;
            internal set;
        }

        /// <summary>
        /// Gets the organization number.
        /// </summary>
        /// <value>
        /// The organization.
        /// </value>
        [DataMember]
        public string Organization
        {
            get;
            internal set;
        }
    }
}
