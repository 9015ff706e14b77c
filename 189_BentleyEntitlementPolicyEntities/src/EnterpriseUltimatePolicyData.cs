/*
 * Holds one ultimate's contracts along with its country and expiry, and returns the contracts
 * still in force that match the requested securables. GetContracts relies on GetActiveContracts.
 * That method first checks the whole record's expiry, then each contract's deleted flag and
 * subscription end.
 */
using CommonModels;
using Bentley.SES.Core.Abstractions.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Bentley.Entitlement.PolicyEntities
{
    public class EnterpriseUltimatePolicyData
    {
        [DataMember]
        [Required]
        public List<IdxUltimate> Contracts { get; set; }

        [DataMember]
        [Required]
        public long UltimateId { get; private set; }

        [DataMember]
        [Required]
        public string CountryIso { get; private set; }

        [DataMember]
        [Required]
        public DateTime ExpiresOn { get; private set; }


        public EnterpriseUltimatePolicyData(
            long ultimateId,
            string countryIso,
            List<IdxUltimate> contracts,
            DateTime expiresOn)
        {
            UltimateId = ultimateId;
            CountryIso = countryIso;
            Contracts = contracts;
            ExpiresOn = expiresOn;
        }

        /// <summary>
        /// Date-only comparison in UTC: a record that expires at any hour of the current day still
        /// counts as valid until the day changes.
        /// </summary>
        private bool IsDataExpired()
        {
            return ExpiresOn.Date < DateTime.UtcNow.Date;
        }

        private List<IdxUltimate> GetActiveContracts()
        {
            // Expired data yields an empty list, whereas a null Contracts list yields null, so
            // callers must handle both.
            if (IsDataExpired())
            {
                return new List<IdxUltimate>();
            }

            List<IdxUltimate> contracts = Contracts;
            if (contracts == null)
            {
                return null;
            }

            var result = contracts
                .Where(c => ("False").Equals(c.IsDeleted, StringComparison.OrdinalIgnoreCase) && c.SubscriptionEndDateTime >= DateTime.UtcNow);
            if (result == null)
            {
                return null;
            }
            return result.ToList();
        }

        /// <summary>
        /// Filtering by product and feature string runs only when there are active contracts and
        /// the request is not empty. Otherwise the active list comes back as is, and it may be null
        /// or empty.
        /// </summary>
        public Task<List<IdxUltimate>> GetContracts(List<RequestedSecurable> requestedSecurables)
        {
            List<IdxUltimate> result = GetActiveContracts();
            if (result?.Any() == true)
            {
                if (requestedSecurables?.Any() == true)
                {
                    result = result?.Where(c => requestedSecurables
                    .Any(r => r.ProductId.ToString() == c.ProductId
                    && FeatureString.Equal(r.FeatureString, c.FeatureString))).ToList();
                }
            }
            return Task.FromResult(result);
        }
    }
}
