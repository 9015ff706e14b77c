/*
 * Plain data holders for a user profile: User carries identity, contact and preference fields, one
 * nested Address as CommunicationAddress and a list of MarketingAttribute entries, with no
 * behavior or validation in any type.
 */
using System;
using System.Collections.Generic;

namespace Bentley.Connect.Client.Framework.IMS
{
    public class Address
    {
        public string Street;
        public string City;
        public string State;
        public string ZipCode;
        public string CountryIso2;
    }

    /// <summary>
    /// Generic marketing attribute class used for user marketing attributes
    /// </summary>
    public class MarketingAttribute
    {
        public string AttributeSetId;
        public string AttributeId;
        public string AttributeValue;
    }

    public class User
    {
        public string UserId;
        public string PrimaryEmail;
        public string PersonalEmail;
        public string FirstName;
        public string LastName;
        public string OrganizationName;
        public string Telephone;
        public string LanguageIso2;
        public string TimeZone;
        public Address CommunicationAddress;
        /// <summary>
        /// Neither this list nor CommunicationAddress is initialized, so both are null until
        /// assigned and must be created before entries are added.
        /// </summary>
        public List<MarketingAttribute> MarketingAttributes;
        public bool EnableFutureContactPreferencesViaEmail;
        public bool EnableFutureContactPreferencesViaTelephone;
        public bool SkipEmailVerification;
        public string AccountId;
        public string SiteId;
    }
}
