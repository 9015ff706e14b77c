/*
 * Builds and parses a six-field string joined by "::": ultimate SAP id, country code, user id,
 * product keys, applies-to address and expiry. One constructor gathers the fields from user info
 * and a cloud token. The other splits a string of the same layout. GetHash joins the fields back
 * in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.SES.Core.Abstractions.Models;

namespace Bentley.Entitlement.PolicyEntities
{
    public class HashData
    {
        private const string HashSeperator = "::";

        public HashData(UserInfo userInfo, CloudToken cloudToken, string appliesToAddress)
        {
            this.UltimateSapId = userInfo.UltimateSAPId;
            this.UseId = (userInfo.UserId.ToString());
            this.CountryCode = userInfo.UsageCountryISO;
            this.Products = cloudToken.GetProductKeysString();
            this.AppliesToAddress = appliesToAddress;
            // Writes the expiry to the millisecond as 17 digits with no offset marker, so reading
            // it back needs this exact pattern.
            this.ExpiresOn = cloudToken.ExpiresOn.ToString("yyyyMMddHHmmssfff");
        }
        /// <summary>
        /// Expects the field order GetHash writes. Fewer than six parts throws
        /// ArgumentOutOfRangeException, and a field that itself contains "::" shifts every later
        /// field.
        /// </summary>
        public HashData(string decryptedHash)
        {
            List<string> tokens = decryptedHash.Split(new string[] { HashSeperator }, StringSplitOptions.None).ToList();
            this.UltimateSapId = tokens[0];
            this.CountryCode = tokens[1];
            this.UseId = tokens[2];
            this.Products = tokens[3];
            this.AppliesToAddress = tokens[4];
            this.ExpiresOn = tokens[5];
        }

        public String UltimateSapId { get; set; }

        public String CountryCode { get; set; }

        public String UseId { get; set; }

        public String Products { get; set; }

        public String AppliesToAddress { get; set; }

        public String ExpiresOn { get; set; }


        /// <summary>
        /// A null field becomes empty text between separators, so it parses back as an empty string
        /// rather than null.
        /// </summary>
        public string GetHash()
        {
            return this.UltimateSapId  +HashSeperator+
             this.CountryCode +HashSeperator + 
             this.UseId +HashSeperator +
             this.Products +HashSeperator + 
             this.AppliesToAddress +HashSeperator + 
             this.ExpiresOn;
        }
    }
}
