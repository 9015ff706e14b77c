/*
 * Request payload with no logic: four key fields identify a record, and MachineNames lists the
 * machines it targets.
 */
using System.Collections.Generic;

namespace Bentley.Entitlement.PolicyEntities
{
    public class DeleteNoSelectRestrictedMachinesRequestData
    {
        public string UltimateSAPId { get; set; }
        public string CountryISO { get; set; }
        public int ProductId { get; set; }
        public string FeatureString { get; set; }
        public List<string> MachineNames { get; set; }
    }
}
