/*
 * One machine and user seen using a product, with value equality over all four properties so that
 * entries can be compared or deduplicated.
 */
using System;

namespace Bentley.UsageLogging.ApiContracts.Alerting
{
    public class MachineListEntry
    {
        public string MachineName { get; set; }
        public string UserName { get; set; }
        public Guid ImsId { get; set; }
        public int BuddiRegion { get; set; }

        public bool Equals(MachineListEntry other)
        {
            return MachineName == other?.MachineName
                && UserName == other.UserName
                && ImsId == other.ImsId
                && BuddiRegion == other.BuddiRegion;
        }

        /// <summary>
        /// Requires exactly the same runtime type, so a subclass instance never equals a base
        /// instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((MachineListEntry) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the fields by multiplying by 397 and then XOR-ing in the next field;
                // unchecked lets the product wrap on overflow instead of throwing.
                var hashCode = MachineName.GetHashCode();
                hashCode = (hashCode * 397) ^ UserName.GetHashCode();
                hashCode = (hashCode * 397) ^ ImsId.GetHashCode();
                hashCode = (hashCode * 397) ^ BuddiRegion.GetHashCode();
                return hashCode;
            }
        }
    }
}
