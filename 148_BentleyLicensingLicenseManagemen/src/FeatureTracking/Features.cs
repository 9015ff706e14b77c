using System;

namespace Bentley.Licensing.LicenseManagement.FeatureTracking
{
    /// <summary>
    /// Fixed identifiers written as FeatureId to mark licensing events; changing a value splits
    /// history already recorded under the old one.
    /// </summary>
    public static class Features
    {
        // Features that check whether there is a blocking policy, used for alerting "mock checkouts"
        public static Guid AlertingBlocked = new Guid("06C6A4E2-8F29-426B-AA02-92D750B2C6CB");

        // The alerting feature used for determining whether use as down is rejected
        public static Guid AlertingDownRejected = new Guid("50BFD42E-28B0-4F0F-8F03-CD133CD60C32");

        /// <summary>
        /// Recorded when offline use is denied and the product shutdown event is raised.
        /// </summary>
        public static Guid OfflineDeniedProductShutdownEventThrown = new Guid("4311042E-28B0-4F0F-8F03-CD133CD62572");

        // Features that check whether there is a blocking policy, used for alerting "mock offline checkouts"
        public static Guid AlertingOfflineBlocked = new Guid("1A3B944E-3632-467B-A53A-206305312572");

        /// <summary>
        /// Separate markers for handshake validation, so each hash variant can be counted apart
        /// from the generic check.
        /// </summary>
        public static Guid IsValidHandshakeSHA1 = new Guid("A40ED2CA-2C0D-4DD6-A5D1-8E803FC02572");

        public static Guid IsValidHandshakeSHA256 = new Guid("CE2D437B-3179-40D5-89A0-CEA15C9A2572");

        public static Guid IsValidHandshake = new Guid("20c401a8-4dd9-442b-b521-6af23df42572");


        // LC BatchStatusOk event
        public static Guid BatchStatusOk = new Guid("7536F388-8F50-42DB-A227-9006FC9F2572");
        // LC BatchStatusError event
        public static Guid BatchStatusError = new Guid("A97D6BC6-0D60-4F23-BCDA-C98F51142572");
        // LC BatchStatusOffline event
        public static Guid BatchStatusOffline = new Guid("83256679-29DF-4E33-8E84-580011322572");
        // LC BatchStatusTrial event
        public static Guid BatchStatusTrial = new Guid("718ACAA5-B05C-4811-B0D4-B3AAA2762572");
        // LC BatchStatusAccessDenied event
        public static Guid BatchStatusAccessDenied = new Guid("1BFDE531-BE74-4C9E-8D1F-585F55C02572");
        // LC BatchStatusExpired event
        public static Guid BatchStatusExpired = new Guid("74CD453F-48B9-45A3-AAF4-2C154A282572");
        // LC BatchStatusNotEnititled event
        public static Guid BatchStatusNotEnititled = new Guid("271EA22C-F916-466F-9DFE-9E760DE62572");
        // LC BatchStatusDisabledByLogSend event
        public static Guid BatchStatusDisabledByLogSend = new Guid("86E0279D-61DC-4630-A7E4-D45F79AE2572");
        // LC BatchStatusDisabledByPolicy event
        public static Guid BatchStatusDisabledByPolicy = new Guid("88785E03-A8CC-4D72-B333-49CB42192572");

        /// <summary>
        /// Recorded whenever the client batch status call is made, whatever status it returns.
        /// </summary>
        public static Guid ClientBatchStatusCalled = new Guid("94D919F6-FF1A-47C1-9416-49D3D2102572");
    }
}
