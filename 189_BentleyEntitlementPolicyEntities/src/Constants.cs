/*
 * Shared string constants: the short JSON property names used in request and response payloads,
 * and a claim type for policy claims. Every reader and writer of the payloads must use exactly
 * these keys, so changing a value changes the wire format.
 */
namespace Bentley.Entitlement.PolicyEntities
{
    public static class Constants
    {
        /// <summary>
        /// Values are abbreviated wire keys, so many differ from their constant names. Renaming a
        /// constant is harmless, but editing a value breaks payload compatibility.
        /// </summary>
        public struct JsonPropertyNames
        {
            public const string RequestData = "reqData";
            public const string Response = "response";
            public const string Result = "result";
            public const string Message = "msg";
            public const string Status = "status";
            public const string RequestId = "reqId";
            /// <summary>
            /// The leading underscore is part of the key.
            /// </summary>
            public const string PartitionKey = "_partitionKey";
            public const string Id = "id";
            public const string MachineName = "mchName";
            public const string InsertedDateTime = "insrtdDateZ";
            public const string UpdatedByUserId = "updtdByUserId";
            public const string UserId = "userId";
            public const string UltimateId = "ultID";
            public const string CountryISO = "cntrIso";
            public const string ProductId = "prdId";
            public const string FeatureString = "fStr";
            public const string ProductName = "prdName";
            public const string Machines = "machines";
            public const string RestrictedMachines = "restrictedMachines";
            public const string DeniedMachines = "deniedMachines";
            public const string MachineNames = "mchNames";
            public const string MachineDetails = "mchDetails";
            public const string Version = "version";
            public const string Email = "email";
            public const string AllowedMachines = "allowedMachines";
            public const string RestrictedMachinesCount = "restrictedMachinesCount";
            public const string CanDelete = "canDelete";
            public const string CreatedOn = "createdOn";
            public const string ExpiresOn = "expiresOn";
            public const string NumberOfProducts = "numOfProducts";
            public const string EnterprisePolicyDataInputType = "eterprsPlcyDtInptTp";
        }

        /// <summary>
        /// Claim type string, in URI form, that names the policy claim.
        /// </summary>
        public const string POLICY_CLAIM_TYPE = "http://schemas.bentley.com/ws/2011/03/identity/claims/policy";
    }
}
