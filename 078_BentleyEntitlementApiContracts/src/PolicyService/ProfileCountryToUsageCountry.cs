/*
 * Pairs a profile country ISO code with the usage country ISO code it maps to.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Bentley.Entitlement.ApiContracts.PolicyService
{
    [DataContract]
    public class ProfileCountryToUsageCountry
    {
        /// <summary>
        /// Both properties are marked DataMember and Required, so validation fails when either is
        /// null or empty.
        /// </summary>
        [DataMember, Required] public string ProfileCountryIso { get; set; }
        [DataMember, Required] public string UsageCountryIso { get; set; }
    }
}
