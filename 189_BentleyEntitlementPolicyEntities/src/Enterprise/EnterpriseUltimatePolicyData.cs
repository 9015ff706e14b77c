/*
 * The contracts of one ultimate account, with an expiry date. GetContracts drops everything once
 * the data is past its expiry, keeps contracts whose subscription has not ended, then narrows them
 * to the requested securables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Bentley.Entitlement.PolicyEntities.Enterprise
{
    public class EnterpriseUltimatePolicyData
    {
        [DataMember]
        [Required]
        public List<Contract> Contracts { get; set; }

        [DataMember]
        [Required]
        public long UltimateId { get; private set; }

        [DataMember]
        [Required]
        public string CountryIso { get; private set; }

        [DataMember]
        [Required]
        public DateTime ExpiresOn { get; private set; }

        public EnterpriseUltimatePolicyData(long ultimateId, string countryIso, List<Contract> contracts, DateTime expiresOn)
        {
            UltimateId = ultimateId;
            CountryIso = countryIso;
            Contracts = contracts;
            ExpiresOn = expiresOn;
        }

        /// <summary>
        /// Compares dates only, so the data stays valid through the whole UTC day of ExpiresOn.
        /// </summary>
        private bool IsDataExpired() => ExpiresOn.Date < DateTime.UtcNow.Date;

        public List<Contract> GetActiveContracts()
        {
            if (IsDataExpired())
                return new List<Contract>();

            // Returns null when Contracts is null. A contract that ends exactly now still counts
            // as active.
            return Contracts?.Where(c => c.SubscriptionEndDateTime >= DateTime.UtcNow)?.ToList();
        }

        public Task<List<Contract>> GetContracts(List<RequestedSecurable> requestedSecurables)
        {
            var activeContracts = GetActiveContracts();

            // With no requested securables, every active contract is returned. Otherwise matching
            // compares ProductId as a string and compares the feature string.
            if (activeContracts?.Any() == true && requestedSecurables?.Any() == true)
                activeContracts = activeContracts?.Where(c => requestedSecurables.Any(r => r.ProductId.ToString() == c.ProductId && FeatureString.Equal(r.FeatureString, c.FeatureString)))?.ToList();

            return Task.FromResult(activeContracts);
        }
    }
}
