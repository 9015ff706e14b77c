/*
 * Defines the data for machine restrictions: a MachineRestrictions record, keyed by ultimate,
 * country, product and feature string, holds RestrictedMachine entries stamped with insertion
 * time, user and version. Add and delete requests carry the same four key fields plus machine
 * details or names, and an add request becomes entries stamped with the current UTC time. Id and
 * PartitionKey are built from the key fields by the key helpers. MachineResponse copies a machine
 * and works out whether it may be deleted, which is only once its insertion quarter has passed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Linq;
using Bentley.SelectServer.SES.ApiContracts;
using Bentley.SES.ApiContracts.Core;
using ProtoBuf;
using Newtonsoft.Json;

namespace Bentley.Entitlement.PolicyEntities
{
    /// <summary>
    /// A single machine in a restriction list; the ProtoMember numbers are its protobuf field
    /// identities and must stay stable for data already serialized, while the JSON names are what
    /// appears in JSON, whatever the C# property is called.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [DataContract]
    public class RestrictedMachine
    {
        public RestrictedMachine() { }

        /// <summary>
        /// Copies the four properties one by one; a null source throws.
        /// </summary>
        public RestrictedMachine(RestrictedMachine restrictedMachine)
        {
            this.MachineName = restrictedMachine.MachineName;
            this.InsertedDateTime = restrictedMachine.InsertedDateTime;
            this.UpdatedByUserId = restrictedMachine.UpdatedByUserId;
            this.Version = restrictedMachine.Version;
        }

        [ProtoMember(1)]
        [DataMember]
        [JsonProperty(PropertyName = "mchName")]
        public String MachineName { get; set; }

        [ProtoMember(2)]
        [DataMember]
        [JsonProperty(PropertyName = "insrtdDateZ")]
        public DateTime InsertedDateTime { get; set; }

        [ProtoMember(3)]
        [DataMember]
        [JsonProperty(PropertyName = "updtdByUserId")]
        public Guid UpdatedByUserId { get; set; }

        [ProtoMember(4)]
        [DataMember]
        [JsonProperty(PropertyName = "version")]
        public String Version { get; set; }

        /// <summary>
        /// True only when the current quarter is strictly later than the insertion quarter, so a
        /// machine stays undeletable for the rest of the quarter it was inserted in, and a current
        /// time earlier than the insertion time gives false.
        /// </summary>
        public static bool IsMachineCanBeDeleted(DateTime insertedDateTime, DateTime currentDateTime)
        {
            int insertedQuarter = GetQuarterNumber(insertedDateTime);
            int currentQuater = GetQuarterNumber(currentDateTime);

            return insertedQuarter < currentQuater;
        }

        private static int GetQuarterNumber(DateTime dateTime)
        {
            // Encodes year and quarter as one comparable number: months 1 to 3 give (1+2)/3 to
            // (3+2)/3, all 1, and month 12 gives 14/3 = 4; because the quarter never exceeds 4,
            // multiplying the year by 10 makes any later year compare higher, e.g. year Y, month 4
            // gives Y*10+2.
            return (dateTime.Year * 10 + (dateTime.Month + 2) / 3);
        }

        /// <summary>
        /// Compares against DateTime.UtcNow, matching the UTC stamp ToRestrictedMachines puts on
        /// new entries; Year and Month are read as stored, with no time-zone conversion.
        /// </summary>
        public bool IsMachineCanBeDeleted()
        {
            return IsMachineCanBeDeleted(InsertedDateTime, DateTime.UtcNow);
        }
    }
    /// <summary>
    /// The restriction set for one ultimate, country, product and feature-string combination; Id
    /// and PartitionKey must agree with those four fields.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [DataContract]
    public class MachineRestrictions
    {
        public MachineRestrictions()
        {
        }

        /// <summary>
        /// Copies Id and PartitionKey as stored rather than recomputing them, and builds a new
        /// RestrictedMachine per entry, so editing the copy's machines leaves the source untouched;
        /// a null list becomes empty.
        /// </summary>
        public MachineRestrictions(MachineRestrictions machineRestrictions)
        {
            this.UltimateId = machineRestrictions.UltimateId;
            this.CountryISO = machineRestrictions.CountryISO;
            this.ProductId = machineRestrictions.ProductId;
            this.FeatureString = machineRestrictions.FeatureString;
            this.RestrictedMachines = machineRestrictions?.RestrictedMachines?.Select(s => new RestrictedMachine(s))?.ToList() ?? new System.Collections.Generic.List<RestrictedMachine>();
            this.Id = machineRestrictions.Id;
            this.PartitionKey = machineRestrictions.PartitionKey;
        }

        public MachineRestrictions(SES.ApiContracts.Core.Ultimate ultimate, Product product, List<RestrictedMachine> restrictedMachines)
        {
            this.UltimateId = ultimate.SapId;
            this.CountryISO = ultimate.CountryIso;
            this.ProductId = product.Id;
            this.FeatureString = product.FeatureString;
            this.RestrictedMachines = restrictedMachines != null ? restrictedMachines : new System.Collections.Generic.List<RestrictedMachine>();
            // Id and PartitionKey are derived after the key properties are set because the
            // instance key helpers read those properties; doing this earlier would build keys from
            // default values.
            this.Id = this.GetCacheKey();
            this.PartitionKey = this.GetPartitionKey();
        }

        public MachineRestrictions(AddMachineRestrictionsRequestData machineRestrictionsRequestData, Guid updatedbyUserId)
        {
            this.UltimateId = machineRestrictionsRequestData.UltimateId;
            this.CountryISO = machineRestrictionsRequestData.CountryISO;
            this.ProductId = machineRestrictionsRequestData.ProductId;
            this.FeatureString = machineRestrictionsRequestData.FeatureString;
            this.RestrictedMachines = ToRestrictedMachines(machineRestrictionsRequestData, updatedbyUserId);
            this.Id = this.GetCacheKey();
            this.PartitionKey = this.GetPartitionKey();
        }

        /// <summary>
        /// Maps each MachineDetail to a new RestrictedMachine, reading DateTime.UtcNow per element,
        /// so entries from one call may differ slightly in time; a null request or detail list
        /// gives an empty list, and duplicate names are kept.
        /// </summary>
        public static List<RestrictedMachine> ToRestrictedMachines(AddMachineRestrictionsRequestData addMachineRestrictionsRequestData, Guid updatedbyUserId)
        {
            return addMachineRestrictionsRequestData?.MachineDetails?.Select(m => new RestrictedMachine()
            {
                MachineName = m.MachineName,
                InsertedDateTime = DateTime.UtcNow,
                UpdatedByUserId = updatedbyUserId,
                Version = m.Version
            })?.ToList() ?? new System.Collections.Generic.List<RestrictedMachine>();
        }


        [ProtoMember(1)]
        [DataMember]
        [JsonProperty(PropertyName ="ultID")]
        public long UltimateId { get; set; }

        [ProtoMember(2)]
        [DataMember]
        [JsonProperty(PropertyName = "cntrIso")]
        public String CountryISO { get; set; }

        [ProtoMember(3)]
        [DataMember]              
        [JsonProperty(PropertyName = "prdId")]
        public int ProductId { get; set; }

        [ProtoMember(4)]
        [DataMember]
        [JsonProperty(PropertyName = "fStr")]
        public string FeatureString { get; set; }

        [ProtoMember(5)]
        [DataMember]
        [JsonProperty(PropertyName = "id")]
        public String Id { get; set; }

        [ProtoMember(6)]
        [DataMember]
        [JsonProperty(PropertyName = "_partitionKey")]
        public string PartitionKey { get; set; }

        [ProtoMember(7)]
        [DataMember]
        [JsonProperty(PropertyName = "restrictedMachines")]
        public List<RestrictedMachine> RestrictedMachines { get; set; }

        /// <summary>
        /// Joins the four key fields with '$' after a fixed prefix; for example ultimate 42,
        /// country "US", product 7 and feature "F" give "rstdmchn:42$US$7$F".
        /// </summary>
        public static string GetCacheKey(long ultimateId, string countryIso, int productId, string featureString)
        {
            return string.Format("rstdmchn:{0}${1}${2}${3}", ultimateId, countryIso, productId, featureString);
        }

        public static string GetCacheKey(SES.ApiContracts.Core.Ultimate ultimate, Product product)
        {
            return GetCacheKey(ultimate.SapId, ultimate.CountryIso, product.Id, product.FeatureString);
        }

        public string GetCacheKey()
        {
            return GetCacheKey(this.UltimateId, this.CountryISO, this.ProductId, this.FeatureString);
        }

        /// <summary>
        /// Uses only ultimate and country, so all products and feature strings of one ultimate and
        /// country share a partition; the same example gives "42$US".
        /// </summary>
        public static string GetPartitionKey(long ultimateId, string countryIso)
        {
            return String.Format("{0}${1}", ultimateId, countryIso);
        }

        public static string GetPartitionKey(SES.ApiContracts.Core.Ultimate ultimate)
        {
            return GetPartitionKey(ultimate.SapId, ultimate.CountryIso);
        }

        public string GetPartitionKey()
        {
            return GetPartitionKey(this.UltimateId, this.CountryISO);
        }
    }

    /// <summary>
    /// One machine as supplied in an add request, without timestamp or user, which
    /// ToRestrictedMachines adds.
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class MachineDetail
    {
        public MachineDetail()
        {
        }

        [JsonProperty(PropertyName = "mchName")]
        [ProtoMember(1)]
        [DataMember]
        public String MachineName { get; set; }

        [ProtoMember(2)]
        [DataMember]
        [JsonProperty(PropertyName = "version")]
        public String Version { get; set; }
    }

    /// <summary>
    /// Request to add machines to the restriction set named by its four key fields.
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class AddMachineRestrictionsRequestData
    {
        public AddMachineRestrictionsRequestData()
        {
        }

        public AddMachineRestrictionsRequestData(SES.ApiContracts.Core.Ultimate ultimate, Product product, List<MachineDetail> machineDetails)
        {
            this.UltimateId = ultimate.SapId;
            this.CountryISO = ultimate.CountryIso;
            this.ProductId = product.Id;
            this.FeatureString = product.FeatureString;
            // A null detail list is replaced by an empty one.
            this.MachineDetails = machineDetails != null ? machineDetails : new System.Collections.Generic.List<MachineDetail>();
        }


        [ProtoMember(1)]
        [DataMember]
        [JsonProperty(PropertyName = "ultID")]
        public long UltimateId { get; set; }

        [ProtoMember(2)]
        [DataMember]
        [JsonProperty(PropertyName = "cntrIso")]
        public String CountryISO { get; set; }

        [ProtoMember(3)]
        [DataMember]
        [JsonProperty(PropertyName = "prdId")]
        public int ProductId { get; set; }

        [ProtoMember(4)]
        [DataMember]
        [JsonProperty(PropertyName = "fStr")]
        public string FeatureString { get; set; }

        [ProtoMember(5)]
        [DataMember]
        [JsonProperty(PropertyName = "mchDetails")]
        public List<MachineDetail> MachineDetails { get; set; }
    }

    /// <summary>
    /// Request to remove machines by name from the restriction set named by its four key fields.
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class DeleteMachineRestrictionsRequestData
    {
        public DeleteMachineRestrictionsRequestData()
        {
        }

        public DeleteMachineRestrictionsRequestData(SES.ApiContracts.Core.Ultimate ultimate, Product product, List<String> machineNames)
        {
            this.UltimateId = ultimate.SapId;
            this.CountryISO = ultimate.CountryIso;
            this.ProductId = product.Id;
            this.FeatureString = product.FeatureString;
            // Unlike the add request, the name list is stored as given and can be null.
            this.MachineNames = machineNames;
        }


        [ProtoMember(1)]
        [DataMember]
        [JsonProperty(PropertyName = "ultID")]
        public long UltimateId { get; set; }

        [ProtoMember(2)]
        [DataMember]
        [JsonProperty(PropertyName = "cntrIso")]
        public String CountryISO { get; set; }

        [ProtoMember(3)]
        [DataMember]
        [JsonProperty(PropertyName = "prdId")]
        public int ProductId { get; set; }

        [ProtoMember(4)]
        [DataMember]
        [JsonProperty(PropertyName = "fStr")]
        public string FeatureString { get; set; }

        [ProtoMember(5)]
        [DataMember]
        [JsonProperty(PropertyName = "mchNames")]
        public List<String> MachineNames { get; set; }
    }
    /// <summary>
    /// Pairs an AddMachineResponseType with a message; unlike the other types here it has no
    /// serialization attributes.
    /// </summary>
    public class AddMachinesResponseDetail
    {
        public AddMachinesResponseDetail() { }
        public AddMachineResponseType ResponseType { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// A machine as returned to callers: the RestrictedMachine fields plus CanDelete.
    /// </summary>
    [Serializable]
    [ProtoContract]
    [DataContract]
    public class MachineResponse
    {
        public MachineResponse()
        {
        }

        public MachineResponse(RestrictedMachine restrictedMachine)
            : this()
        {
            this.MachineName = restrictedMachine.MachineName;
            this.InsertedDateTime = restrictedMachine.InsertedDateTime;
            this.UpdatedByUserId = restrictedMachine.UpdatedByUserId;
            this.Version = restrictedMachine.Version;
            // CanDelete is a snapshot taken against DateTime.UtcNow at construction, so a response
            // built before a quarter ends still reports false after the next quarter starts.
            this.CanDelete = restrictedMachine.IsMachineCanBeDeleted();
        }

        [ProtoMember(1)]
        [DataMember]
        [JsonProperty(PropertyName = "mchName")]
        public String MachineName { get; set; }

        [ProtoMember(2)]
        [DataMember]
        [JsonProperty(PropertyName = "insrtdDateZ")]
        public DateTime InsertedDateTime { get; set; }

        [ProtoMember(3)]
        [DataMember]
        [JsonProperty(PropertyName = "updtdByUserId")]
        public Guid UpdatedByUserId { get; set; }

        [ProtoMember(4)]
        [DataMember]
        [JsonProperty(PropertyName = "version")]
        public String Version { get; set; }

        [ProtoMember(5)]
        [DataMember]
        [JsonProperty(PropertyName = "canDelete")]
        public bool CanDelete { get; set; }
    }
    }
