/*
 * Defines the serializable product record, a subclass that adds availability counts, and a record
 * of a process's machine, user and ids. Product's FeatureString setter lowercases with the
 * invariant culture, and AvailableLicenseItem inherits that rule.
 */
using System;
using System.Runtime.Serialization;

namespace Bentley.Licensing.ServiceInterface.V1
{
    [DataContract]
    public class Product
    {
        [DataMember]
        public int Id { get; set; }

        private String _featureString;

        /// <summary>
        /// Setting "ABC" stores "abc"; null passes through as null.
        /// </summary>
        [DataMember]
        public String FeatureString { get { return _featureString; } set { _featureString = value?.ToLowerInvariant(); } }

        [DataMember]
        public String Version { get; set; }

        [DataMember]
        public String Name { get; set; }
    }


    /// <summary>
    /// Adds three Int32 counts to the inherited Id, FeatureString, Version and Name.
    /// </summary>
    public class AvailableLicenseItem : Product
    {
        public Int32 NumAvailable { get; set; }
        public Int32 CurrentUsageCount { get; set; }
        public Int32 MaxQuantity { get; set; }
    }

    /// <summary>
    /// Pairs the machine and the user each with a name and a SID string, and adds two Guid ids.
    /// </summary>
    public class ProcessRecord
    {
        [DataMember]
        public int ProcessId { get; set; }

        [DataMember]
        public String MachineName { get; set; }
        [DataMember]
        public String MachineSID { get; set; }

        [DataMember]
        public String Username { get; set; }
        [DataMember]
        public String UserSID { get; set; }

        [DataMember]
        public Guid ImsId { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }
    }
}
