using System;
using System.Collections.Generic;

namespace Bentley.UsageLogging.ApiContracts
{
    /// <summary>
    /// Usage Logging API constants.
    /// </summary>
    public static class ApiConstants
    {
        /// <summary>
        /// Endpoint details type.
        /// </summary>
        public struct EndpointDetails
        {
            /// <summary>
            /// Shared Access Signature field name.
            /// </summary>
            public const string SharedAccessSignature = "SharedAccessSignature";
        }

        /// <summary>
        /// Endpoint Type.
        /// </summary>
        public struct EndpointTypes
        {
            /// <summary>Azure Event Hub endpoint.</summary>
            public const string AzureEventHub = "Microsoft.ServiceBus/EventHub";
            /// <summary>Azure Blob Storage endpoint.</summary>
            public const string AzureBlobStorage = "Microsoft.Storage/Blob";
            /// <summary>Azure Data Lake endpoint.</summary>
            public const string AzureDataLake = "Microsoft.Storage/DataLake";
            /// <summary>Secure 'AccessToken' restricted endpoint.</summary>
            public const string SecureWebApi = "Bentley.Cloud/WebApi";
            /// <summary>Unsecure Web Service endpoint.</summary>
            public const string UnsecureWebService = "Bentley.Cloud/WebService";
        }

        /// <summary>
        /// Property names used in the ULAS API JSON payloads.
        /// </summary>
        public struct JsonPropertyNames
        {
            /// <summary>Common message content container.</summary>
            public const string MessageContent = "MessageContent";
            /// <summary>Application Type string.</summary>
            public const string AppType = "appType";
            /// <summary>Discard improperly formatted data.</summary>
            public const string IsBadData = "isBadData";
            /// <summary>Data should not go through the alert system.</summary>
            public const string ExcludeFromAlerting = "excludeFromAlerting";
            /// <summary>Unique, system-generated entity tag used for optimistic concurency.</summary>
            public const string eTag = "_etag";
            /// <summary>Last Updated Timestamp</summary>
            public const string ts = "_ts";
            /// <summary>Document Id property</summary>
            public const string Id = "id";
            /// <summary>Partition Key</summary>
            public const string PartitionKey = "_partitionKey";
            /// <summary>Billing Key</summary>
            public const string BillingKey = "bKey";
            /// <summary>AccessKey</summary>
            public const string Key = "Key";
            /// <summary>Master Child Access Key</summary>
            public const string MasterChildKey = "MasterChildKey";
            /// <summary>Ultimate Id</summary>
            public const string UltimateId = "ultID";
            /// <summary>Practitioner License Id</summary>
            public const string PractitionerLicenseId = "practitionerLicenseId";
            /// <summary>Organization Name</summary>
            public const string OrgName = "orgName";
            /// <summary>Organization Id</summary>
            public const string OrgId = "orgId";
            /// <summary>Generi Product Id</summary>
            public const string Pid = "pid";
            /// <summary>Product Id</summary>
            public const string ProductId = "prdid";
            /// <summary>Master Product Id</summary>
            public const string MasterId = "mastid";
            /// <summary>Client Application Id</summary>
            public const string ClientId = "clientid";
            /// <summary>Product Name</summary>
            public const string ProductName = "prdName";
            /// <summary>Feature String</summary>
            public const string FeatureString = "fstr";
            /// <summary>Language</summary>
            public const string Language = "lng";
            /// <summary>Hostname</summary>
            public const string HostName = "hID";
            /// <summary>Activation Key</summary>
            public const string ActivationKey = "activationKey";
            /// <summary>Status</summary>
            public const string Status = "status";
            /// <summary>Key Status</summary>
            public const string KeyStatus = "keyStatus";
            /// <summary>Alert</summary>
            public const string AlertMode = "alert";
            /// <summary>Current Count</summary>
            public const string CurrentCount = "curCnt";
            /// <summary>Max Count</summary>
            public const string MaxCount = "maxCnt";
            /// <summary>Message</summary>
            public const string Message = "msg";
            /// <summary>Endpoint (or log) Type</summary>
            public const string LogType = "logType";
            /// <summary>Endpoint Type</summary>
            public const string EndpointType = "epType";
            /// <summary>List of Endpoint Info</summary>
            public const string EndpointInfoList = "epInfoList";
            /// <summary>Endpoint Uri</summary>
            public const string EndpointUri = "epUri";
            /// <summary>Endpoint Ttl</summary>
            public const string EndpointTtl = "epTtl";
            /// <summary>Endpoint Details</summary>
            public const string EndpointDetails = "epInfo";
            /// <summary>Timestamp</summary>
            public const string Time = "time";
            /// <summary>IMS Id</summary>
            public const string ImsUserId = "imsID";
            /// <summary>User Email</summary>
            public const string UserEmail = "userEmail";
            /// <summary>Usage (Feature) Id</summary>
            public const string UsageId = "usageId";
            /// <summary>UserName</summary>
            public const string UserName = "uID";
            /// <summary>Session Id for CAL teamware session that carries user licenses</summary>
            public const string HostSid = "cSID";
            /// <summary>Session Id of user taking the action</summary>
            public const string UserSid = "uSID";
            /// <summary>Policy Id</summary>
            public const string PolicyFileId = "polID";
            /// <summary>Securable Id</summary>
            public const string SecurableId = "secID";
            /// <summary>Version</summary>
            public const string Version = "ver";
            /// <summary>Project Id</summary>
            public const string ProjectId = "projID";
            /// <summary>Correlation Id</summary>
            public const string CorrelationId = "corID";
            /// <summary>Event Time in UTC</summary>
            public const string EventTimeUtc = "evTimeZ";
            /// <summary>Log format Version</summary>
            public const string LogVersion = "lVer";
            /// <summary>Log Source</summary>
            public const string LogSource = "lSrc";
            /// <summary>Country ISO Code</summary>
            public const string CountryIso = "country";
            /// <summary>Country Guid. Ultimate Guid is the Country Guid for individuals.</summary>
            public const string CountryGuid = "countryguid";
            /// <summary>Current Date in UTC</summary>
            public const string CurrentDateUtc = "lcDate";
            /// <summary>EntryDate</summary>
            public const string EntryDate = "entryDate";
            /// <summary>StartDate of alerts. StartDateZ is in Zulu time</summary>
            public const string StartDateZ = "sDateZ";
            /// <summary>EndDate of alerts. EndDateZ is in Zulu time</summary>
            public const string EndDateZ = "eDateZ";
            /// <summary>Additional Export Job Inputs collection</summary>
            public const string AdditionalExportJobInputs = "additionalExportJobInputs";
            /// <summary>Usql Job Script</summary>
            public const string UsqlJobScript = "usqlJobScript";
            /// <summary>JobState</summary>
            public const string JobState = "jobState";
            /// <summary>Job Result</summary>
            public const string JobResult = "jobResult";
            /// <summary>Machine List</summary>
            public const string MachineList = "mList";
            /// <summary>Machine List Count</summary>
            public const string MachineListCount = "mListCnt";
            /// <summary>Usage Type</summary>
            public const string UsageType = "uType";
            /// <summary>UsageLogAttributes</summary>
            public const string UsageLogAttributes = "uAttributes";
            /// <summary>License Type</summary>
            public const string LicenseType = "lType";
            /// <summary>Last Modified DateTime in UTC</summary>
            public const string LastModifiedTimeUtc = "lmtUtc";
            /// <summary>Blob File</summary>
            public const string BlobFile = "blobFile";
            /// <summary>Name</summary>
            public const string Name = "name";
            /// <summary>Value</summary>
            public const string Value = "value";
            /// <summary>Request ID</summary>
            public const string RequestId = "reqID";
            /// <summary>Request Uri</summary>
            public const string RequestUri = "reqURI";
            /// <summary>RequestMethod</summary>
            public const string RequestMethod = "reqMethod";
            /// <summary>Details</summary>
            public const string Details = "details";
            /// <summary>Headers</summary>
            public const string Headers = "headers";
            /// <summary>Policy XML</summary>
            public const string Policy = "policy";
            /// <summary>Policy JWT</summary>
            public const string PolicyJwt = "policyJwt";
            /// <summary>Client Time</summary>
            public const string ClientTime = "clTime";
            /// <summary>Locale</summary>
            public const string Locale = "locale";
            /// <summary>Checkout On Behalf of Ims User Id</summary>
            public const string CheckoutOnBehalfOfUserId = "checkoutOnBehalfOfUserId";
            /// <summary>Checkout Id</summary>
            public const string CheckoutId = "checkoutId";
            /// <summary>Admin Notification Threshold</summary>
            public const string AdminNotificationThreshold = "adminNotifyThreshold";
            /// <summary>Admin Notification Frequency</summary>
            public const string AdminNotificationFrequency = "adminNotifyFreq";
            /// <summary>Alert Threshold</summary>
            public const string AlertThreshold = "alertThreshold";
            /// <summary>User Alert Notifications</summary>
            public const string UserAlerts = "userAlerts";
            /// <summary>User Alert Trigger</summary>
            public const string UserAlertTrigger = "userAlertTrigger";
            /// <summary>Settings</summary>
            public const string Settings = "settings";
            /// <summary>Result</summary>
            public const string Result = "result";
            /// <summary>Results</summary>
            public const string Results = "results";
            /// <summary>Action</summary>
            public const string Action = "action";
            /// <summary>Query</summary>
            public const string Query = "query";
            /// <summary>Query Results</summary>
            public const string QueryResults = "results";
            /// <summary>Ordered By </summary>
            public const string OrderBy = "orderby";
            /// <summary>Rows Requested </summary>
            public const string RowsRequested = "top";
            /// <summary>Rows Returned </summary>
            public const string RowsReturned = "rowsReturned";
            /// <summary>Rows Skipped </summary>
            public const string RowsSkipped = "skip";
            /// <summary>Total Rows </summary>
            public const string TotalRows = "totalRows";
            /// <summary>Next Skip </summary>
            public const string NextSkip = "nextSkip";
            /// <summary>Type</summary>
            public const string Type = "type";
            /// <summary>Subject Line</summary>
            public const string SubjectLine = "subjectLine";
            /// <summary>NotificationActionLink</summary>
            public const string NotificationActionLink = "notificationActionLink";
            /// <summary>MessageData</summary>
            public const string MessageData = "messageData";
            /// <summary>Template Id</summary>
            public const string TemplateId = "templateId";
            /// <summary>RecipientType</summary>
            public const string RecipientType = "recipType";
            /// <summary>RecipientList</summary>
            public const string RecipientList = "recipList";
            /// <summary>HeaderText</summary>
            public const string HeaderText = "HeaderText";
            /// <summary>EmailBody</summary>
            public const string EmailBody = "EmailBody";
            /// <summary>ButtonText</summary>
            public const string ButtonText = "ButtonText";
            /// <summary>ActionLink</summary>
            public const string ActionLink = "ActionLink";
            /// <summary>IconUrl</summary>
            public const string IconUrl = "IconUrl";
            /// <summary>FooterText</summary>
            public const string FooterText = "FooterText";
            /// <summary>Client Setting</summary>
            public const string ClientSetting = "clientSetting";
            /// <summary>Client Settings</summary>
            public const string ClientSettings = "clientSettings";
            /// <summary>Fileset interval hours</summary>
            public const string FileSetIntervalHours = "filesetIntervalHours";
            /// <summary>Processing duration months</summary>
            public const string ProcessingDurationMonths = "processingDurationMonths";
            /// <summary>Active</summary>
            public const string Active = "active";
            /// <summary>Flag to indicate if we need to query across ults</summary>
            public const string CanQueryAcrossUlts = "crossUltQuery";
            /// <summary>Expiration Date</summary>
            public const string ExpirationZ = "expirationZ";
            /// <summary>Key</summary>
            public const string AccessKey = "accesskey";
            /// <summary>Description</summary>
            public const string Description = "description";
            /// <summary>Read Only</summary>
            public const string ReadOnly = "readOnly";
            /// <summary>Export Data Type</summary>
            public const string ExportDataType = "exportDataType";
            /// <summary>Created by Bentley</summary>
            public const string CreatedByBentley = "createdByBentley";
            /// <summary>Job Id</summary>
            public const string JobId = "jobID";
            /// <summary>Ultimate Site Guid</summary>
            public const string UltimateGuid = "ultGuid";
            /// <summary>Products</summary>
            public const string Products = "products";
            /// <summary>Product</summary>
            public const string Product = "product";
            /// <summary>Feature Id</summary>
            public const string FeatureId = "ftrID";
            /// <summary>User Data</summary>
            public const string UserData = "uData";
            /// <summary>Bad Data</summary>
            public const string BadData = "badData";
            /// <summary>Usage Log</summary>
            public const string UsageLog = "usageLog";
            /// <summary>Process Passport</summary>
            public const string ProcessPassport = "processPassport";
            /// <summary>Reprocess Mode</summary>
            public const string ReprocessMode = "reprocessMode";
            /// <summary>Overlap Days</summary>
            public const string OverlapDays = "overlapDays";
            /// <summary> On behalf of  IMS ID</summary>
            public const string OnBehalfOfUserId = "onBehalfOfUserId";
            /// <summary> Degree Of Parallelism</summary>
            public const string DegreeOfParallelism = "degreeOfParallelism";
            /// <summary>ReprocessDuration</summary>
            public const string ReprocessDuration = "reprocessDuration";
            /// <summary>RootInputDirectory</summary>
            public const string RootInputDirectory = "rootInputDirectory";
            /// <summary>RootOutputDirectory</summary>
            public const string RootOutputDirectory = "rootOutputDirectory";
            /// <summary>SourcePath</summary>
            public const string SourcePath = "sourcePath";
            /// <summary>DestPath</summary>
            public const string DestPath = "destPath";
            /// <summary>Path</summary>
            public const string Path = "path";
            /// <summary>NewPath</summary>
            public const string NewPath = "newPath";
            /// <summary>Recursive</summary>
            public const string Recursive = "recursive";
            /// <summary>UsageFiles</summary>
            public const string UsageFiles = "usageFiles";
            /// <summary>FileOperationResult</summary>
            public const string FileOperationResult = "fileOperationResult";
            /// <summary>FileOperationMessage</summary>
            public const string FileOperationMessage = "fileOperationMesage";
            /// <summary>DownloadLink</summary>
            public const string DownloadLink = "downloadLink";
            /// <summary>SharedAccessSignature</summary>
            public const string SharedAccessSignature = "sas";
            /// <summary>Total Checkouts property</summary>
            public const string TotalCheckouts = "totalCheckouts";
            /// <summary>Complete Checkouts property</summary>
            public const string CompletedCheckouts = "completedCheckouts";
            /// <summary>Failed Checkouts property</summary>
            public const string FailedCheckouts = "failedCheckouts";
            /// <summary>Bulk Checkout Status property</summary>
            public const string BulkCheckoutStatus = "bulkCheckoutStatus";
            /// <summary>Invalid users property</summary>
            public const string InvalidUsers = "invalidUsers";
            /// <summary>Invalid products property</summary>
            public const string InvalidProducts = "invalidProducts";
            /// <summary>Bulk users property</summary>
            public const string BulkUsers = "bulkUsers";
            /// <summary>
            /// Job name property.
            /// </summary>
            public const string JobName = "jobName";
            /// <summary>
            /// In use property.
            /// </summary>
            public const string InUse = "InUse";
            /// <summary>Notify property</summary>
            public const string Notify = "Notify";
            /// <summary>Notify Enabled property</summary>
            public const string NotifyEnabled = "NotifyEnabled";

            /// <summary>
            /// Licenses property.
            /// </summary>
            public const string Licenses = "Licenses";
            /// <summary>Is Chargeable property</summary>
            public const string IsChargeable = "chrg";
            /// <summary>Is Primary property</summary>
            public const string IsPrimary = "isPrimary";
            /// <summary>
            /// Re generate property.
            /// </summary>
            public const string Regenerate = "regenerate";
            /// <summary>
            /// Primary key property.
            /// </summary>
            public const string PrimaryKey = "primaryKey";
            /// <summary>
            /// Secondary key property.
            /// </summary>
            public const string SecondaryKey = "secondaryKey";
            /// <summary>
            /// Key preview property.
            /// </summary>
            public const string KeyPreview = "keyPreview";
            /// <summary>Checkout Record Response property</summary>
            public const string CheckoutRecordResponse = "checkoutRecordResponse";
            /// <summary>Checkout Information property</summary>
            public const string CheckoutInformationRecordResponse = "checkoutInformation";
            /// <summary>Url</summary>
            public const string Url = "url";
            /// <summary>Region</summary>
            public const string Region = "region";
            /// <summary>First used</summary>
            public const string FirstUsed = "fistUsed";
            /// <summary>Last Used</summary>
            public const string LastUsed = "lastUsed";
            /// <summary>Total hours used</summary>
            public const string TotalHoursUsed = "totalHrsUsed";
            /// <summary>ProductCheckoutInfo property</summary>
            public const string ProductCheckoutInfo = "productCheckoutInfo";
            /// <summary>Log Posting Confirmation Response property</summary>
            public const string LogPostingConfirmationResponse = "logPostConfirmRes";
            /// <summary>Enterprise Data Package Export Request property</summary>
            public const string EnterpriseDataPackageExportRequest = "edpReq";
            /// <summary>Users</summary>
            public const string Users = "users";
            /// <summary>Entitlements</summary>
            public const string Entitlements = "entitlements";
            /// <summary>UserProfileCountry for users</summary>
            public const string UserProfileCountries = "userProfileCountries";
            /// <summary>
            /// Enables or disables validation of IMS Ids that end with a specific prefix and suffix.
            /// </summary>
            public const string DisableImsIdValidation = "disableImsIdValidation";
            /// <summary>
            /// If practitioners are capped to a single licenses. This is only relevant on license edit operations
            /// </summary>
            public const string CappedPractitioner = "cappedPractitioner";
            /// <summary>
            /// Indicates if auto-assign/reserve applies to all users, or just the subscription user.
            /// </summary>
            public const string IsGlobal = "isGlobal";
        }

        /// <summary>
        /// ULAS API REST method names.
        /// </summary>
        public struct MethodNames
        {
            #region JobLogsProcessingSvcMethods

            /// <summary>
            /// Job complete callback service method.
            /// </summary>
            public const string ExportJobCompleteCallback = "jobs/completecallback/{jobId}/{ultimateId}";
            #endregion 

            #region LocationSvcMethods
            /// <summary>
            /// MasterChildProducts configurations method.
            /// </summary>
            public const string MasterChildProducts = "MasterChildProducts";
            /// <summary>
            /// MasterChildProducts configurations method for a specific parent product.
            /// </summary>
            public const string MasterChildProductsById = "MasterChildProducts/{parentProductId}";
            #endregion

            #region AchievementsSvcMethods
            /// <summary>
            /// Retrieves user achievements for the specified program.
            /// </summary>
            public const string UserAchievements = "usagerewards/userachievements/{programId}/{imsId}";

            /// <summary>
            /// Gets user rank data for the specified program.
            /// </summary>
            public const string UserRankData = "usagerewards/userrankdata/{programId}/{imsId}";

            /// <summary>
            /// Gets organization rankings for the specified program.
            /// </summary>
            public const string OrgRankings = "usagerewards/orgrankings/{programId}/{ultimateId}";
            #endregion

            #region ClientSettingsSvcMethods
            /// <summary>
            /// Method to clear backup queue
            /// </summary>
            public const string ClearBackupQueue = "ClearBackupQueue";

            /// <summary>
            /// Client Setting web service method.
            /// </summary>
            public const string ClientSettings = "{settingName}";

            /// <summary>
            /// Client failsafe setting web service method (updates 'FailSafeRuleSet' setting -value '1', 'true' to enable and anything else will disable)
            /// </summary>
            public const string ClientSettingsFailsafe = "failsafe/{value}";

            /// <summary>
            /// Client Settings web service method.
            /// </summary>
            public const string ClientSettingsAll = "";
            #endregion

            #region RealtimeReportingSvcMethods
            /// <summary>
            /// Get realtime usage for the provided ultimate and country.
            /// </summary>
            public const string GetRealtimeReportUsage = "realtimeReportUsage/{ultimateId}/{country}/{isGlobal}";

            /// <summary>
            /// Get realtime usage summary for the top entries.
            /// </summary>
            public const string GetRealtimeReportSummary = "realtimeReportSummary/{summaryCount}";

            /// <summary>
            /// Get current usage.
            /// </summary>
            public const string GetCurrentUsage = "currentUsage";

            /// <summary>
            /// Get usage using the provided access key.
            /// </summary>
            public const string GetCurrentUsageWithKey = "currentUsageByKey/{accessKey}";

            /// <summary>
            /// Get usage for the provided ultimate.
            /// </summary>
            public const string GetCurrentUsageByUltimate = "currentUsage/{ultimateId}";

            /// <summary>
            /// Get usage for the provided practitioner license id.
            /// </summary>
            public const string GetCurrentUsageByPractitionerLicenseId = "currentPractitionerUsage/{practitionerLicenseId}";
            #endregion

            #region AlertingSvcMethods
            /// <summary>
            /// Set settings web service method.
            /// </summary>
            public const string AlertingSettings = "{ultimateId}/{country}/settings";

            /// <summary>
            /// Get and set settings using a POST command web service methods.
            /// </summary>
            public const string AllAlertingSettings = "alertsettings";

            /// <summary>
            /// Get and set settings using a POST command web service methods.
            /// </summary>
            public const string AllAlertingSettingsFromDb = "alertsettingsfromdb";

            /// <summary>
            /// Get DiF settings methods.
            /// </summary>
            public const string DifAllAlertingSettings = "difalertsettings";

            /// <summary>
            /// Set product settings for a feature string web service method.
            /// </summary>
            public const string AlertingSettingsByFeatureString = "{ultimateId}/{country}/{productId}/{featureString}/settings";

            /// <summary>
            /// Set product settings web service method.
            /// </summary>
            public const string AlertingSettingsByProduct = "{ultimateId}/{country}/{productId}/settings";

            /// <summary>
            /// Child usage web service method.
            /// </summary>
            public const string GetChildUsage = "getChildUsage/{masterId}";

            /// <summary>
            /// Machine list for an ultID method (uses an HTTP POST).
            /// </summary>
            public const string GetMachineList = "getMachineList";

            /// <summary>
            /// Machine list for an ultID method.
            /// </summary>
            public const string GetMachineListByUltimate = "getMachineList/{ultimateId}";

            /// <summary>
            /// Get practitioner realtime usage for the provided ultimate and country.
            /// </summary>
            public const string GetPractitionerRealtimeReportUsage = "getPractitionerRealtimeReportUsage/{ultimateId}/{country}";

            /// <summary>
            /// Overage alert web service method.
            /// </summary>
            public const string OverageAlert = "overageAlert";

            /// <summary>
            /// Overage alert web service method with key.
            /// </summary>
            public const string OverageAlertWithKey = "overageAlertWithKey/{accessKey}";

            /// <summary>
            /// Last welvalix debug output web service method.
            /// </summary>
            public const string GetLastWelvalixDebugOutput = "getLastWelvalixDebugOutput";
            #endregion

            #region CheckoutSvcMethods
            /// <summary>
            /// Export service method
            /// </summary>
            public const string Export = "export";

            /// <summary>
            /// Export active checkouts service method
            /// </summary>
            public const string ExportActiveCheckouts = "exportActiveCheckouts";

            /// <summary>
            /// Upserts SS checkouts in the policy pool
            /// </summary>
            public const string UpsertSSCheckouts = "upsertsscheckouts";

            /// <summary>
            /// Get checked out licenses by ultimate id service method
            /// </summary>
            public const string GetCheckoutsByUltimate = "ultimateId/{ultimateId}";

            /// <summary>
            /// Route template for active checkout records, kept identical to
            /// Checkouts.GetActiveCheckoutRecords so both constant sets point at the same route.
            /// The trailing slash is part of the value, so any change must be made in both places.
            /// </summary>
            public const string GetActiveCheckoutRecords = "activeCheckoutRecords/ultimateId/{ultimateId}/";

            /// <summary>
            /// All three segments (machineName, productId, version) are required path parameters; a
            /// value containing '/' would split into extra segments and no longer match this
            /// template. Keep it in sync with Checkouts.GetCheckOutInfoByHostNameSS, whose member
            /// name is cased differently but whose value is the same.
            /// </summary>
            public const string GetCheckoutInfoByHostNameSS = "getCheckoutInfoByHostNameSS/machineName/{machineName}/productId/{productId}/version/{version}";

            /// <summary>
            /// Looks up checkout information by the single {checkoutId} segment; the value must
            /// match Checkouts.GetCheckoutInfoSS.
            /// </summary>
            public const string GetCheckoutInfoSS = "getCheckoutInfoSS/checkoutId/{checkoutId}";

            /// <summary>
            /// Get checkoutable products by ultimate id service method
            /// </summary>
            public const string GetProductsAvailableForCheckoutByUltimate = "available/{ultimateId}/{countryIso}";

            /// <summary>
            /// Get checkoutable products by ultimate id
            /// </summary>
            public const string GetProductsAvailableForCheckout = "available/{ultimateId}";

            /// <summary>
            /// Get checkout enabled service method
            /// </summary>
            public const string GetIsEnabled = "isEnabled/{ultimateId}/{countryIso}";

            /// <summary>
            /// Checkout service method
            /// </summary>
            public const string Checkout = "checkout";

            /// <summary>
            /// CheckIn service method
            /// </summary>
            public const string CheckIn = "checkin";

            /// <summary>
            /// SSCheckin service method
            /// </summary>
            public const string CheckInSS = "checkinSS";

            /// <summary>
            /// The {policyId} segment comes after a literal "policyId/" segment, so the parameter
            /// name appears twice in the path. The value must match
            /// Checkouts.GetCheckedOutLicenseSS.
            /// </summary>
            public const string GetCheckedOutLicenseSS = "getCheckedOutLicenseSS/policyId/{policyId}";

            /// <summary>
            /// Checkout on behalf of service method
            /// </summary>
            public const string CheckoutOnBehalfOf = "onbehalfof";

            /// <summary>
            /// Checkout Oem service method
            /// </summary>
            public const string CheckoutOem = "oem";

            /// <summary>
            /// SSCheckout service method
            /// </summary>
            public const string CheckoutSS = "checkoutSS";

            /// <summary>
            /// A route with no path parameters, so anything the call needs has to travel outside
            /// the path. The value must match Checkouts.StoreCheckoutInformationSS.
            /// </summary>
            public const string StoreCheckoutInformationSS = "storeCheckoutInfoSS";

            /// <summary>
            /// Resent download sas key service method
            /// </summary>
            public const string RedownloadCheckout = "renew";

            /// <summary>
            /// Bulk checkout service method
            /// </summary>
            public const string BulkCheckout = "bulk";

            /// <summary>
            /// Bulk checkout status service method.
            /// </summary>
            public const string BulkCheckoutStatusByJob = "bulkstatus/{ultimateId}/{jobId}";

            /// <summary>
            /// Bulk checkout status service method.
            /// </summary>
            public const string BulkCheckoutStatus = "bulkstatus/{ultimateId}";

            /// <summary>
            /// Cleanup checkouts service method.
            /// </summary>
            public const string CleanupCheckouts = "cleanup/{ultimateId}";

            /// <summary>
            /// Takes two path segments in a fixed order, {checkoutId} then {isSelectServerGateway};
            /// swapping them would change what the route binds. The value must match
            /// Checkouts.CleanupCheckoutInformationByCheckoutId.
            /// </summary>
            public const string CleanupCheckoutInformationByCheckoutId = "cleanupCheckoutInformationByCheckoutId/{checkoutId}/{isSelectServerGateway}";

            /// <summary>MaxCheckoutDateForProduct method name.</summary>
            public const string GetMaxCheckoutDateForProduct = "maxCheckoutDate";

            #endregion

            #region DataCollectionSvcMethods

            /// <summary>
            /// Clear service method.
            /// </summary>
            public const string Clear = "clear";

            #endregion

            #region ConsumptionSvcMethods

            /// <summary>
            /// Usage log service method.
            /// </summary>
            public const string UsageLog = "usageLog";

            /// <summary>
            /// Access Key usage Log Batch service method.
            /// </summary>
            public const string AccessKeyUsageLogBatch = "accessKeyUsageLogBatch";
            
            /// <summary>
            /// Usage Log Batch service method V2.
            /// </summary>
            public const string UsageLogBatch = "usageLogBatch";

            /// <summary>
            /// Reserve service method.
            /// </summary>
            public const string Reserve = "reserve";

            /// <summary>
            /// Log service method.
            /// </summary>
            public const string Log = "log";

            /// <summary>
            /// Consumption batch log service method.
            /// </summary>
            public const string BatchConsumptionLog = "batchConsumptionLog";

            /// <summary>
            /// Extend service method.
            /// </summary>
            public const string Extend = "extend";

            /// <summary>
            /// Commit service method.
            /// </summary>
            public const string Commit = "commit";

            /// <summary>
            /// Clean expired consumption records.
            /// </summary>
            public const string CleanExpiredConsumptionRecords = "cleanExpiredConsumptionRecords";
            #endregion

            #region LocationSvcMethods

            /// <summary>
            /// UsageLog access Key service method.
            /// </summary>
            public const string AccessKey = "/{accessKey}";

            /// <summary>
            /// UsageLog ClientID service method.
            /// </summary>
            public const string UsageLogClientId = "usageLogClientId";

            /// <summary>
            /// UsageLog access Key service method.
            /// </summary>
            public const string UsageLogWithAccessKey = "{accessKey}";

            /// <summary>
            /// FeatureLog service method.
            /// </summary>
            public const string FeatureLog = "featureLog";

            /// <summary>
            /// DeployedSesLog service method.
            /// </summary>
            public const string DeployedSesLog = "deployedSesLog";

            /// <summary>
            /// FeatureLog access Key service method.
            /// </summary>
            public const string FeatureLogWithAccessKey = "featureLog/{accessKey}";
            
            /// <summary>
            /// FeatureLog ClientID service method.
            /// </summary>
            public const string FeatureLogClientId = "featureLogClientId";

            /// <summary>
            /// Process Feature Logs service method.
            /// </summary>
            public const string ProcessFeatureLogs = "processFeatureLogs";

            /// <summary>
            /// Process Deployed SeLogs service method.
            /// </summary>
            public const string ProcessDeployedLogs = "processDeployedLogs";

            /// <summary>
            /// Verify hourly enumeration service method.
            /// </summary>
            public const string VerifyHourlyEnumeration = "verifyHourlyEnumeration";
            
            /// <summary>
            /// Verify hourly enumeration by blob service method.
            /// </summary>
            public const string VerifyHourlyEnumerationByBlob = "verifyHourlyEnumerationByBlob";

            /// <summary>
            /// Verify enumeration for hour service method.
            /// </summary>
            public const string VerifyEnumerationForHour = "verifyEnumerationForHour";

            /// <summary>
            /// Verify hourly conversion service method.
            /// </summary>
            public const string VerifyHourlyConversion = "verifyHourlyConversion";

            /// <summary>
            /// Verify hourly conversion by segment service method.
            /// </summary>
            public const string VerifyHourlyConversionBySegment = "verifyHourlyConversionBySegment";
            /// <summary>
            /// Verify conversion for hour service method.
            /// </summary>
            public const string VerifyConversionForHour = "verifyConversionForHour";

            /// <summary>
            /// Confirm posting service method.
            /// </summary>
            public const string ConfirmPosting = "confirmPosting";
            #endregion
            #region MaintenanceSvcMethods
            /// <summary>
            /// Ping method.
            /// </summary>
            public const string Ping = "ping";

            /// <summary>
            /// HealthStatus method. Retrieves syncronous webwrole method invokations health status.
            /// </summary>
            public const string HealthStatus = "healthstatus";

            /// <summary>
            /// Backup method.
            /// </summary>
            public const string Backup = "backup";

            /// <summary>
            /// InitiateBackup method.
            /// </summary>
            public const string InitiateBackup = "initiatebackup";

            /// <summary>
            /// SuspendBackup method.
            /// </summary>
            public const string SuspendBackup = "suspendbackup";
            /// <summary>
            /// Detail log enablement method.
            /// </summary>
            public const string SetDetailLog = "setdetailLog";
            #endregion

            #region InfoServiceSvcMethods

            /// <summary>
            /// Get products service method.
            /// </summary>
            public const string Products = "products";

            /// <summary>
            /// Get access key products service method.
            /// </summary>
            public const string AccessKeyProducts = "accessKeyProducts";

            /// <summary>
            /// Get access key products by ultimate and country service method.
            /// </summary>
            public const string UltimateAccessKeyProducts = "UltimateAccessKeyProducts/{ultimate}/{country}";

            /// <summary>
            /// Get product configurations service method.
            /// </summary>
            public const string ProductsById = "products/{id}";

            /// <summary>
            /// Get features service method.
            /// </summary>
            public const string Features = "features";

            /// <summary>
            /// Get product features service method.
            /// </summary>
            public const string FeaturesById = "features/{id}";

            /// <summary>
            /// Get features service method.
            /// </summary>
            public const string FeatureStrings = "featurestrings";

            /// <summary>
            /// Get product features by product id service method.
            /// </summary>
            public const string FeatureStringsById = "featurestrings/{productid}";

            /// <summary>
            /// Get StudentProduct Usage by IMS Id
            /// </summary>
            public const string StudentProductUsageByImsId = "studentproductusage/{id}";

            /// <summary>
            /// Get account information by search string
            /// </summary>
            public const string AccountInfo = "accountinfo/{searchstring}";

            /// <summary>
            /// Get adapter installer settings service method.
            /// </summary>
            public const string AdapterInstallerSettings = "adapterinstallersettings";

            /// <summary>
            /// Get adapter installer settings service method.
            /// </summary>
            public const string AdapterInstallerSettingsById = "adapterinstallersettings/{productid}";

            /// <summary>
            /// Get adapter installer settings service method.
            /// </summary>
            public const string AdapterInstallerSettingsByIdAndCode = "adapterinstallersettings/{productid}/{code}";

            /// <summary>
            /// Get adapter installer settings service method.
            /// </summary>
            public const string AdapterInstallerSettingsByIdCodeAndVersion = "adapterinstallersettings/{productid}/{code}/{version}";

            /// <summary>
            /// Get adapter installer settings service method.
            /// </summary>
            public const string AdapterInstallerSettingsProducts = "adapterinstallersettings/products";
            #endregion

            #region ReportingSvcMethods
            /// <summary>
            /// Get peak usage by Bookkeeping Master Ultimate Id service method.
            /// </summary>
            public const string GetPeakUsage = "peakusage/{ultimateId}/{countryIso}/{startDate}/{endDate}";

            /// <summary>
            /// Get peak usage product summary by Bookkeeping Master Ultimate Id service method.
            /// </summary>
            public const string GetPeakUsageProductSummary = "peakusageprodsum/{ultimateId}/{countryIso}/{startDate}/{endDate}";

            /// <summary>
            /// Get peak usage by Bookkeeping Master Ultimate Id service method by product Id.
            /// </summary>
            public const string GetPeakUsageByProduct = "peakusage/{ultimateId}/{countryIso}/{startDate}/{endDate}/{productId}";

            /// <summary>
            /// Get peak usage by Bookkeeping Master Ultimate Id service method by product Id by Feature string.
            /// </summary>
            public const string GetPeakUsageByFeatureString = "peakusage/{ultimateId}/{countryIso}/{startDate}/{endDate}/{productId}/{featureString}";

            /// <summary>
            /// Get hourly usage by Bookkeeping Master Ultimate Id service method.
            /// </summary>
            public const string GetHourlyUsage = "hourlyusage/{ultimateId}/{countryIso}/{startDate}/{endDate}";

            /// <summary>
            /// Get hourly usage by Bookkeeping Master Ultimate Id service method by product Id.
            /// </summary>
            public const string GetHourlyUsageByProduct = "hourlyusage/{ultimateId}/{countryIso}/{startDate}/{endDate}/{productId}";

            /// <summary>
            /// Get hourly usage by Bookkeeping Master Ultimate Id service method by product Id by FeatureString.
            /// </summary>
            public const string GetHourlyUsageByFeatureString = "hourlyusage/{ultimateId}/{countryIso}/{startDate}/{endDate}/{productId}/{featureString}";
            /// <summary>
            /// Get connected user summary by Bookkeeping Master Ultimate Id service method.
            /// </summary>
            public const string GetConnectedUserSummary = "connectedusers/{ultimateId}";

            /// <summary>
            /// Get connected user details by Bookkeeping Master Ultimate Id service method.
            /// </summary>
            public const string GetConnectedUserDetails = "connectedusers/{ultimateId}/{countryIso}";

            /// <summary>
            /// GetContractHeaders service method
            /// </summary>
            public const string GetContractHeaders = "contractheaders/{searchCriteria}";

            /// <summary>
            /// Gets the contract headers suggestions based on matching search string
            /// </summary>
            public const string GetContractHeadersSuggest = "contractheaders/suggest/{suggestion}";
            #endregion

            #region IndexManagementSvcMethods
            /// <summary>
            /// Run service method.
            /// </summary>
            public const string RunIndexer = "indexers/{indexerName}/run";

            /// <summary>
            /// Get Index Statistics service method.
            /// </summary>
            public const string GetIndexStatistics = "indexes/{indexName}";

            /// <summary>
            /// Get Indexer Statistics service method.
            /// </summary>
            public const string GetIndexerStatistics = "indexers/{indexerName}/{maxExecutionHistories:int?}";
            
            /// <summary>
            /// Get Index Names service method.
            /// </summary>
            public const string GetIndexNames = "indexes";
            
            /// <summary>
            /// Get Indexer Names service method.
            /// </summary>
            public const string GetIndexerNames = "indexers";
            #endregion

            #region SearchServiceMethods
            /// <summary>
            /// Search service method.
            /// </summary>
            public const string SearchIndex = "SearchIndex/{searchService}/{index}/{searchQuery}";

            /// <summary>
            /// Search service method.
            /// </summary>
            public const string SearchIndexWithContinuation = "SearchIndex/{searchService}/{index}";
            
            /// <summary>
            /// Search service method with parameters.
            /// </summary>
            public const string SearchIndexWithParams = "SearchIndexWithParams/{searchService}/{index}/{searchQuery}";
            #endregion

            #region MaintenanceSvcMethods
            /// <summary>
            /// InitiateRestore method.
            /// </summary>
            public const string InitiateRestore = "InitiateRestore";

            /// <summary>
            /// InitiateRestoreAll method.
            /// </summary>
            public const string InitiateRestoreAll = "InitiateRestoreAll";

            /// <summary>
            /// SetRestoreRecord
            /// </summary>
            public const string SetRestoreRecord = "restorerecord/{servicepartitionguid}";

            /// <summary>
            /// GetRestoreRecords
            /// </summary>
            public const string GetRestoreRecord = "restorerecord/{servicepartitionguid}";

            /// <summary>
            /// GetAllRestoreRecords
            /// </summary>
            public const string GetAllRestoreRecords = "restorerecords/{servicename}";

            /// <summary>
            /// ClearRestoreRecords
            /// </summary>
            public const string ClearRestoreRecords = "restorerecords/{servicename}";

            /// <summary>
            /// SetBackupRecord
            /// </summary>
            public const string SetBackupRecord = "backuprecord/{servicepartitionguid}";

            /// <summary>
            /// GetBackupRecord
            /// </summary>
            public const string GetBackupRecord = "backuprecord/{servicepartitionguid}";

            /// <summary>
            /// GetAllBackupRecords
            /// </summary>
            public const string GetAllBackupRecords = "backuprecords/{servicename}";

            /// <summary>
            /// ClearBackupRecords
            /// </summary>
            public const string ClearBackupRecords = "backuprecords/{servicename}";

            /// <summary>
            /// PurgeBackupFile
            /// </summary>
            public const string PurgeBackupFiles = "purgebackupfiles/{servicename}/{days}";

            /// <summary>
            /// PurgeBackupFile
            /// </summary>
            public const string PurgeAllBackupFiles = "purgebackupfiles/{days}";
            #endregion

            #region RealtimeLoggingSvcMethods
            /// <summary>
            /// StopUsage by Application Id service method.
            /// </summary>
            public const string StopMachineUsage = "{ultimateId}/{country}/{productId}/{machineName}";

            /// <summary>
            /// GetMachinesByUltimate service method.
            /// </summary>
            public const string GetMachinesByUltimate = "machineSvc/{ultimateId}";

            /// <summary>
            /// GetMachineKeysForUltimate service method.
            /// </summary>
            public const string GetMachineKeysForUltimate = "machineSvc/keys/{ultimateId}";

            /// <summary>
            /// GetMachinesByKey service method.
            /// </summary>
            public const string GetMachinesByKey = "machineSvcByKey/{key}";


            /// <summary>
            /// GetMachineByMultipleKey service method.
            /// </summary>
            public const string GetMachinesByMultipleKeys = "machineSvcByMultipleKeys";

            /// <summary>
            /// StopUsage by Application Id and Feature String service method.
            /// </summary>
            public const string StopMachineUsageByFeatureString = "{ultimateId}/{country}/{productId}/{featureString}/{machineName}";
            #endregion

            #region NotificationSvcMethods
            /// <summary>
            /// Process summary notifications service method.
            /// </summary>
            public const string ProcessSummaryNotifications = "processsummarynotifications";

            /// <summary>
            /// process data for data load test
            /// </summary>
            public const string LoadTestData = "loadtestdata";
            #endregion

            #region LogProcessorSettingsSvcMethods

            /// <summary>
            /// Update LogProc settings service method.
            /// </summary>
            public const string Update = "update";

            /// <summary>
            /// Reprocess service method.
            /// </summary>
            public const string Reprocess = "reprocess";

            /// <summary>
            /// File extraction service method.
            /// </summary>
            public const string Extraction = "extraction";

            /// <summary>
            /// Interval explosion service method.
            /// </summary>
            public const string IntervalExplosion = "intervalexp";

            /// <summary>
            /// Create usage output service method.
            /// </summary>
            public const string CreateUsageOutput = "createusageoutput";

            /// <summary>
            /// Import ultimate user map service method.
            /// </summary>
            public const string ImportUltimateUserMap = "import/ultimateusermap";

            /// <summary>
            /// Import ultimate machine map service method.
            /// </summary>
            public const string ImportUltimateMachineMap = "import/ultimatemachinemap";

            /// <summary>
            /// Import machiune to IMS map service method.
            /// </summary>
            public const string ImportMachineToImsMap = "import/machinetoimsmap";

            /// <summary>
            /// Import connected user map service method.
            /// </summary>
            public const string ImportConnectedUserMap = "import/connectedusermap";
            /// <summary>
            /// Import processed peak usage service method.
            /// </summary>
            public const string ImportProcessedPeakUsage = "import/processedpeakusage";

            /// <summary>
            /// Import interval usage service method.
            /// </summary>
            public const string ImportIntervalUsage = "import/intervalusage";

            /// <summary>
            /// Import machine usage service method.
            /// </summary>
            public const string ImportMachineUsage = "import/machineusage";

            /// <summary>
            /// Import user usage service method.
            /// </summary>
            public const string ImportUserUsage = "import/userusage";

            /// <summary>
            /// Import clean ATP data service method.
            /// </summary>
            public const string ImportCleanATPData = "import/cleanatpdata";

            /// <summary>
            /// Get job state service method.
            /// </summary>
            public const string GetJobState = "jobstate/{jobID}";

            /// <summary>
            /// Get job result service method.
            /// </summary>
            public const string GetJobResult = "jobresult/{jobID}";

            /// <summary>
            /// Cancel job service method.
            /// </summary>
            public const string CancelJob = "canceljob/{jobID}";

            /// <summary>
            /// Get running jobs service method.
            /// </summary>
            public const string GetRunningJobs = "runningjobs";

            /// <summary>
            /// Get completed jobs service method.
            /// </summary>
            public const string GetTopCompletedJobs = "completedjobs/{top}";

            #endregion

            #region HttpReaderSvcMethods

            /// <summary>
            /// Add file blob service method.
            /// </summary>
            public const string AddFile = "addfile";

            /// <summary>
            /// Rename file service method.
            /// </summary>
            public const string Rename = "rename";

            /// <summary>
            /// Delete file service method.
            /// </summary>
            public const string Delete = "delete";

            /// <summary>
            /// HardDelete
            /// </summary>
            public const string HardDelete = "harddelete";

            /// <summary>
            /// HardDeleteUltimate
            /// </summary>
            public const string HardDeleteUltimate = "delete/{ultimateId}";

            /// <summary>
            /// Get file set service method.
            /// </summary>
            public const string Lookup = "lookup";

            /// <summary>
            /// Get file set by name service method.
            /// </summary>
            public const string FileNames = "filenames";
            #endregion

            #region Feedback service method names

            /// <summary>
            /// DeleteMessageByGuid service method
            /// </summary>
            public const string DeleteMessageByGuid = "deletemessage/{messageid}";
            #endregion 

            #region DiagnosticsServiceMethods

            /// <summary>
            /// Post Diagnostic Information
            /// </summary>
            public const string PostDiagnosticInfo = "diaginfo";

            /// <summary>
            /// Is User Admin
            /// </summary>
            public const string IsUserAdmin = "isuseradmin";

            #endregion

            /// <summary>
            /// ADF status method.
            /// </summary>
            public const string AdfStatus = "adfstatus";

            /// <summary>
            /// Activation Keys service method.
            /// </summary>
            public const string ActivationKeys = "activationkeys/{ultimateId}";

            /// <summary>
            /// Best Usage Country service method.
            /// </summary>
            public const string BestUsageCountryByUltimate = "bestusagecountry/{ultimateId}";

            /// <summary>
            /// Most used products rankings service method
            /// </summary>
            public const string MostUsedProductsRankingByUltimateCountry = "mostusedproducts/{ultimateId}/{countryIso}";

            #region AccessKeySvcMethods
            /// <summary>
            /// AccessKeyInfo service method.
            /// </summary>
            public const string AccessKeyInfo = "info";

            /// <summary>
            /// DeleteAccessKey service method.
            /// </summary>
            public const string DeleteAccessKey = "delete";

            /// <summary>
            /// DeleteAccessKeyForUltimate service method.
            /// </summary>
            public const string DeleteAccessKeyForUltimate = "delete/{ultimateId}/{countryIso}";

            /// <summary>
            /// NewAccessKey service method.
            /// </summary>
            public const string NewAccessKey = "generate";

            /// <summary>
            /// GenerateAccessKeyOnBehalf service method.
            /// </summary>
            public const string GenerateAccessKeyOnBehalf = "GenerateOnBehalf";

            /// <summary>
            /// UpdateAccessKey service method.
            /// </summary>
            public const string UpdateAccessKey = "update";

            /// <summary>
            /// GetAccessKey service method.
            /// </summary>
            public const string GetAccessKey = "lookup";

            /// <summary>
            /// GetExpiredAccessKeys service method.
            /// </summary>
            public const string GetExpiredAccessKeys = "getallexpired";

            /// <summary>
            /// DeleteExpiredAccessKeys service method.
            /// </summary>
            public const string DeleteExpiredAccessKeys = "deleteallexpired";

            /// <summary>
            /// GetAllAccessKey service method.
            /// </summary>
            public const string GetAllAccessKey = "getall/{ultimateId}/{countryIso}";
            #endregion
            #region DataExportSvcMethodNames
            /// <summary>
            /// Data Export Jobs method.
            /// </summary>
            public const string GetDataExportJobs = "jobs";

            /// <summary>
            /// Data Export download SAS key method.
            /// </summary>
            public const string GetDownloadSasKey = "fileDownloadKey";

            /// <summary>
            /// Download job SAS token by authorization key.
            /// </summary>
            public const string GetJobDownloadSasTokenByAuthKey = "filedownloadtokenbyauthkey";

            /// <summary>
            /// Data Export Job Script method.
            /// </summary>
            public const string GetDataExportJobScript = "dataExportJobScript/{downloadJobFile}";

            /// <summary>
            /// Get Data Export method.
            /// </summary>
            public const string GetDataExportJobById = "jobs/{jobId}";

            /// <summary>
            /// Get Data Export Job By Key method.
            /// </summary>
            public const string GetDataExportJobByKey = "jobbykey";

            /// <summary>
            /// Get Data Export Jobs By Ultimate Id method.
            /// </summary>
            public const string GetDataExportJobsByUltimate = "jobs/ultimate/{ultimateId}";

            /// <summary>
            /// Get Data Export Jobs By Job Status method.
            /// </summary>
            public const string GetDataExportJobsByStatus = "{jobStatus}/jobs";
            #endregion

            #region LogProcessorRefactor
            /// <summary>
            /// Import Summary Feature Usage
            /// </summary>
            public const string ImportSummaryFeatureUsage = "import/summaryfeatureusage";
            /// <summary>
            /// Import Client Details By Machine
            /// </summary>
            public const string ImportClientDetailsByMachine = "import/clientdetailsbymachine";
            /// <summary>
            /// Main Feature Insertion
            /// </summary>
            public const string FeatureInsertion = "featureinsertion";
            /// <summary>
            /// Main Feature Processing
            /// </summary>
            public const string FeatureProcessing = "featureprocessing";
            /// <summary>
            /// Feature Meta Data Splitting
            /// </summary>
            public const string SplitFeatureMetadata = "splitfeaturemetadata";
            /// <summary>
            /// Summary Feature Usage
            /// </summary>
            public const string SummaryFeatureUsage = "summaryfeatureusage";
            /// <summary>
            /// Client Details Processing
            /// </summary>
            public const string ClientDetailsByMachine = "clientdetailsbymachine";
            #endregion

            #region IMS ADFS authenticated method names
            /// <summary>
            /// CreateDataExportKeysForUltimateUser method name.
            /// </summary>
            public const string CreateDataExportKeysForUltimateUser = "createdataexportkeys";

            /// <summary>
            /// DeleteDataExportKeysForUltimateUser method name.
            /// </summary>
            public const string DeleteDataExportKeysForUltimateUser = "deletedataexportkeys";

            /// <summary>
            /// Initiate Export Job method name.
            /// </summary>
            public const string InitiateDataExportJobByKey = "initiatedataexportjobbykey";
            #endregion 

            #region Third Party Consumption
            /// <summary>
            /// Process ThierdParty Batch Log
            /// </summary>
            public const string ReportUsageEntries = "ReportUsageEntries";

            /// <summary>
            /// Process ThierdParty Client Log
            /// </summary>
            public const string PostClientLog = "PostClientLog";
            #endregion

            /// <summary>
            /// Initiate EDP export job method.
            /// </summary>
            public const string InitiateEDPExportJob = "InitiateEDPExportJob";

        }

        /// <summary>
        /// Partial URLs used by the API methods.
        /// </summary>
        public struct MethodUrls
        {
            /// <summary>
            /// Base service URL for any V1 method.
            /// </summary>
            public const string BaseUrlV1 = "api/v1/";

            /// <summary>
            /// Base service URL for any V2 method.
            /// </summary>
            public const string BaseUrlV2 = "api/v2/";

            /// <summary>
            /// AccessKeyService methods URLs.
            /// </summary>
            public struct AccessKeySvc
            {
                /// <summary>
                /// Root path for master service. V2 addition.
                /// </summary>
                public const string Root = "accesskey/";
                /// <summary>
                /// AccessKeyService service path.
                /// </summary>
                public const string LegacyRoot = "Bentley.ULAS.AccessKeyService/AccessKeySvcWebApi";
                /// <summary>
                /// Ping method.
                /// </summary>
                public const string Ping = "ping";
                /// <summary>
                /// AccessKeyInfo service method.
                /// </summary>
                public const string AccessKeyInfo = "info";
                /// <summary>
                /// DeleteAccessKey service method.
                /// </summary>
                public const string DeleteAccessKey = "delete";

                /// <summary>
                /// DeleteAccessKeyForUltimate service method.
                /// </summary>
                public const string DeleteAccessKeyForUltimate = "delete/{ultimateId}/{countryIso}";

                /// <summary>
                /// NewAccessKey service method.
                /// </summary>
                public const string NewAccessKey = "generate";

                /// <summary>
                /// GenerateAccessKeyOnBehalf service method.
                /// </summary>
                public const string GenerateAccessKeyOnBehalf = "GenerateOnBehalf";

                /// <summary>
                /// UpdateAccessKey service method.
                /// </summary>
                public const string UpdateAccessKey = "update";

                /// <summary>
                /// GetAccessKey service method.
                /// </summary>
                public const string GetAccessKey = "lookup";

                /// <summary>
                /// GetAllAccessKey service method.
                /// </summary>
                public const string GetAllAccessKey = "getall/{ultimateId}/{countryIso}";

                /// <summary>
                /// GetExpiredAccessKeys service method.
                /// </summary>
                public const string GetExpiredAccessKeys = "getallexpired";

                /// <summary>
                /// DeleteExpiredAccessKeys service method.
                /// </summary>
                public const string DeleteExpiredAccessKeys = "deleteallexpired";
            }

            /// <summary>
            /// AlertingSvc methods URLs. AlertingSvc service URL.
            /// </summary>
            public struct AlertingSvc
            {
                /// <summary>
                /// Root path for master service. V2 addition.
                /// </summary>
                public const string Root = "alerts/";
                /// <summary>
                /// V1 service path.
                /// </summary>
                public const string LegacyRoot = "Bentley.ULAS.AlertingService/AlertingSvcWebApi";
                /// <summary>
                /// Get usage method.
                /// </summary>
                public const string GetCurrentUsage = "currentUsage";

                /// <summary>
                /// GetRealtimeReportUsage service method.
                /// </summary>
                public const string GetRealtimeReportUsage = "realtimeReportUsage/{ultimateId}/{country}/{isGlobal}";

                /// <summary>
                /// Get usage using a particular access key method.
                /// </summary>
                public const string GetCurrentUsageWithKey = "currentUsageByKey/{accessKey}";

                /// <summary>
                /// Get usage using practitioner license id method.
                /// </summary>
                public const string GetCurrentUsageWithPractitionerId = "currentPractitionerUsage/{practitionerLicenseId}";

                /// <summary>
                /// Set settings method.
                /// </summary>
                public const string SetSettings = "{ultimateId}/{country}/settings";

                /// <summary>
                /// Get all settings method.
                /// </summary>
                public const string GetAllSettings = "alertsettings";

                /// <summary>
                /// Product settings method.
                /// </summary>
                public const string SetSettingsByProduct = "{ultimateId}/{country}/{productId}/settings";

                /// <summary>
                /// Product(Feature) settings method.
                /// </summary>
                public const string SetSettingsByFeatureString = "{ultimateId}/{country}/{productId}/{featureString}/settings";

                /// <summary>
                /// Machine list method with get verb (experimental not working).
                /// </summary>
                public const string GetMachineList = "getMachineList";

                /// <summary>
                /// Overage alert acknowledge method.
                /// </summary>
                public const string AckOverageAlert = "overageAlert";

                /// <summary>
                /// Overage alert acknowledge method using key.
                /// </summary>
                public const string AckOverageAlertWithKey = "overageAlertWithKey/{accessKey}";

                /// <summary>
                /// Last WELVALIX debug information method.
                /// </summary>
                public const string GetLastWelvalixDebugOutput = "getLastWelvalixDebugOutput";

                /// <summary>
                /// Ping method.
                /// </summary>
                public const string Ping = "ping";
            }

            /// <summary>
            /// Checkout service URL and methods.
            /// </summary>
            public struct Checkouts
            {
                /// <summary>
                /// Root path for master service. V2 addition.
                /// </summary>
                public const string Root = "checkout/";
                /// <summary>
                /// Legacy service path.
                /// </summary>
                public const string LegacyRoot = "Bentley.ULAS.CheckoutService/CheckoutSvcWebApi";

                /// <summary>
                /// Export service method
                /// </summary>
                public const string Export = "export";

                /// <summary>
                /// Export active checkouts service method
                /// </summary>
                public const string ExportActiveCheckout = "exportActiveCheckouts";

                /// <summary>
                /// Get checkout enabled service method
                /// </summary>
                public const string GetIsEnabled = "isEnabled/{ultimateId}/{countryIso}";

                /// <summary>
                /// Get checked out licenses by ultimate id service method
                /// </summary>
                public const string GetCheckoutsByUltimate = "ultimateId/{ultimateId}";

                /// <summary>
                /// Relative to Root; for example "api/v2/" + "checkout/" + this template gives
                /// "api/v2/checkout/getCheckoutInfoByHostNameSS/machineName/{machineName}/productId/{productId}/version/{version}".
                /// The value must match MethodNames.GetCheckoutInfoByHostNameSS.
                /// </summary>
                public const string GetCheckOutInfoByHostNameSS = "getCheckoutInfoByHostNameSS/machineName/{machineName}/productId/{productId}/version/{version}";

                /// <summary>
                /// Relative to Root, giving for example
                /// "checkout/getCheckoutInfoSS/checkoutId/{checkoutId}". The value must match
                /// MethodNames.GetCheckoutInfoSS.
                /// </summary>
                public const string GetCheckoutInfoSS = "getCheckoutInfoSS/checkoutId/{checkoutId}";

                /// <summary>
                /// Checkout service method
                /// </summary>
                /// <remarks>Url is left blank because checkout is the service root.</remarks>
                public const string Checkout = "";

                /// <summary>
                /// Keeps the trailing slash so it matches MethodNames.GetActiveCheckoutRecords
                /// character for character. Joined after Root, this gives
                /// "checkout/activeCheckoutRecords/ultimateId/{ultimateId}/".
                /// </summary>
                public const string GetActiveCheckoutRecords = "activeCheckoutRecords/ultimateId/{ultimateId}/";

                /// <summary>
                /// CheckoutOem service method
                /// </summary>
                public const string CheckoutOem = "oem";

                /// <summary>
                /// Unlike Checkout, which is empty and so resolves to the service root itself, this
                /// adds its own segment. For example "api/v2/" + "checkout/" + "checkoutSS" gives
                /// "api/v2/checkout/checkoutSS".
                /// </summary>
                public const string CheckoutSS = "checkoutSS";

                /// <summary>
                /// A literal segment under Root with no parameters, giving
                /// "checkout/storeCheckoutInfoSS". The value must match
                /// MethodNames.StoreCheckoutInformationSS.
                /// </summary>
                public const string StoreCheckoutInformationSS = "storeCheckoutInfoSS";

                /// <summary>
                /// Redownload service method
                /// </summary>
                public const string Redownload = "renew";

                /// <summary>
                /// CheckIn service method
                /// </summary>
                /// <remarks>Url is left blank because checkout is the service root.</remarks>
                public const string CheckIn = "";

                /// <summary>
                /// CheckIn is empty and shares the service root with Checkout, while this variant
                /// has its own "checkinSS" segment, so the two resolve to different paths.
                /// </summary>
                public const string CheckInSS = "checkinSS";

                /// <summary>
                /// Relative to Root, giving "checkout/getCheckedOutLicenseSS/policyId/{policyId}".
                /// The value must match MethodNames.GetCheckedOutLicenseSS.
                /// </summary>
                public const string GetCheckedOutLicenseSS = "getCheckedOutLicenseSS/policyId/{policyId}";

                /// <summary>
                /// Get checkoutable products by ultimate id service method
                /// </summary>
                public const string GetProductsAvailableForCheckout = "available/{ultimateId}";

                /// <summary>
                /// Get checkoutable products by ultimate id service method
                /// </summary>
                public const string GetProductsAvailableForCheckoutByUltimate = "available/{ultimateId}/{countryIso}";

                /// <summary>
                /// Checkout on behalf of service method
                /// </summary>
                public const string CheckoutOnBehalfOf = "onbehalfof";

                /// <summary>
                /// Bulk checkout service method
                /// </summary>
                public const string BulkCheckout = "bulk";

                /// <summary>
                /// Bulk checkout status service method.
                /// </summary>
                public const string BulkCheckoutStatus = "bulkstatus/{ultimateId}";

                /// <summary>
                /// Resent download sas key service method
                /// </summary>
                public const string GetDownloadSasKey = "fileDownloadKey";

                /// <summary>
                /// Bulk checkout status service method.
                /// </summary>
                public const string BulkCheckoutStatusByJob = "bulkstatus/{ultimateId}/{jobId}";

                /// <summary>
                /// MaxCheckoutDateForProduct method name.
                /// </summary>
                public const string GetMaxCheckoutDateForProduct = "maxCheckoutDate";

                /// <summary>
                /// Ping method.
                /// </summary>
                public const string Ping = "ping";

                /// <summary>
                /// Cleanup checkouts service method.
                /// </summary>
                public const string CleanupCheckouts = "cleanup/{ultimateId}";

                /// <summary>
                /// The segment order {checkoutId} then {isSelectServerGateway} must stay the same
                /// as in MethodNames.CleanupCheckoutInformationByCheckoutId; joined after Root this
                /// gives
                /// "checkout/cleanupCheckoutInformationByCheckoutId/{checkoutId}/{isSelectServerGateway}".
                /// </summary>
                public const string CleanupCheckoutInformationByCheckoutId = "cleanupCheckoutInformationByCheckoutId/{checkoutId}/{isSelectServerGateway}";
            }

            /// <summary>
            /// Client Settings service URL and methods.
            /// </summary>
            public struct ClientSettingsSvc
            {
                /// <summary>
                /// Root path for master service. V2 addition.
                /// </summary>
                public const string Root = "clientsettings/";
                /// <summary>
                /// Ping method.
                /// </summary>
                public const string Ping = "ping";
                /// <summary>
                /// Get client settings service method.
                /// </summary>
                public const string GetClientSetting = "{settingName}";

                /// <summary>
                /// Get client settings service method.
                /// </summary>
                public const string GetAllClientSettings = "";

                /// <summary>
                /// Insert client setting method.
                /// </summary>
                public const string InsertClientSetting = "{settingName}";

                /// <summary>
                /// Update client setting method.
                /// </summary>
                public const string UpdateClientSetting = "{settingName}";

                /// <summary>
                /// Delete client setting method.
                /// </summary>
                public const string DeleteClientSetting = "{settingName}";
            }

            /// <summary>
            /// Data collection service URL and methods.
            /// </summary>
            public struct Collections
            {
                /// <summary>
                /// Root path for master service. V2 addition.
                /// </summary>
                public const string Root = "collection/";
                /// <summary>
                /// Clear service method.
                /// </summary>
                public const string Clear = "clear";
                /// <summary>
                /// Ping method.
                /// </summary>
                public const string Ping = "ping";
            }

            /// <summary>
            /// Consumption logging service URL and methods.
            /// </summary>
            public struct ConsumptionLoggingSvc
            {
                /// <summary>
                /// Base service URL for any V1.0 Consumption method.
                /// </summary>
                public const string RootV1 = "consumption/v1.0/";
                
                /// <summary>
                /// Base service URL for any Consumption method.
                /// </summary>
                public const string RootDefault = "consumption/";
                /// <summary>
                /// Legacy service path.
                /// </summary>
                public const string LegacyRoot = "Bentley.ULAS.ConsumptionService/ConsumptionSvcWebApi";

                /// <summary>
                /// Base path for thrid party service
                /// </summary>
                public const string ThirdParty = "tp/";

                /// <summary>
                /// Usage log v1 method.
                /// </summary>
                public const string LogV1 = RootV1 + "log";

                /// <summary>
                /// Reserve v1 method.
                /// </summary>
                public const string ReserveV1 = RootV1 + "reserve";

                /// <summary>
                /// Reserve  using access key v1 method.
                /// </summary>
                public const string ReserveAccessKeyV1 = RootV1 + "reserve/{accessKey}";

                /// <summary>
                /// Extend v1 method.
                /// </summary>
                public const string ExtendV1 = RootV1 + "extend";

                /// <summary>
                /// Extend using access key  v1 method.
                /// </summary>
                public const string ExtendAccessKeyV1 = RootV1 + "extend/{accessKey}";

                /// <summary>
                /// Commit v1 method.
                /// </summary>
                public const string CommitV1 = RootV1 + "commit";

                /// <summary>
                /// Commit using access key  v1 method.
                /// </summary>
                public const string CommitAccessKeyV1 = RootV1 + "commit/{accessKey}";

                /// <summary>
                /// Delete v1 method.
                /// </summary>
                public const string DeleteV1 = RootV1 + "delete";

                /// <summary>
                /// Delete using access key v1 method.
                /// </summary>
                public const string DeleteAccessKeyV1 = RootV1 + "delete/{accessKey}";

                /// <summary>
                /// Thierdparty consumption log method.
                /// </summary>
                public const string ThirdPartyLogV1 = RootV1 + "tp/log";

                /// <summary>
                /// Thierdparty batch consumption log method.
                /// </summary>
                public const string ThirdPartyBatchLogV1 = RootV1 + "tp/batchConsumptionLog";

                /// <summary>
                /// Thierdparty batch consumption log method.
                /// </summary>
                public const string ThirdPartyBatchLogDefault = RootDefault + "tp/batchConsumptionLog";

                /// <summary>
                /// Thierdparty consumption log method.
                /// </summary>
                public const string ThirdPartyLogDefault= RootDefault + "tp/log";

                /// <summary>
                /// Thierdparty reservation method.
                /// </summary>
                public const string ThirdPartyReserveV1 = RootV1 + "tp/reserve";

                /// <summary>
                /// Thierdparty reservation method.
                /// </summary>
                public const string ThirdPartyReserveDefault = RootDefault + "tp/reserve";

                /// <summary>
                /// Thierdparty commit method.
                /// </summary>
                public const string ThirdPartyCommitV1 = RootV1 + "tp/commit";

                /// <summary>
                /// Thierdparty commit method.
                /// </summary>
                public const string ThirdPartyCommitDefault = RootDefault + "tp/commit";

                /// <summary>
                /// Thierdparty delete method.
                /// </summary>
                public const string ThirdPartyDeleteV1 = RootV1 + "tp/delete";

                /// <summary>
                /// Thierdparty delete method.
                /// </summary>
                public const string ThirdPartyDeleteDefault = RootDefault + "tp/delete";

                /// <summary>
                /// HardDelete v1 method.
                /// </summary>
                public const string HardDeleteV1 = RootV1 + "harddelete";

                /// <summary>
                /// Delete ultimate v1 method.
                /// </summary>
                public const string HardDeleteUltimateV1 = RootV1 + "delete/{ultimateId}";

                /// <summary>
                /// Usage log method.
                /// </summary>
                public const string LogDefault = RootDefault + "log";

                /// <summary>
                /// Reserve method.
                /// </summary>
                public const string ReserveDefault = RootDefault + "reserve";

                /// <summary>
                /// Reserve using access key method.
                /// </summary>
                public const string ReserveAccessKeyDefault = RootDefault + "reserve/{accessKey}";

                /// <summary>
                /// Extend method.
                /// </summary>
                public const string ExtendDefault = RootDefault + "extend";

                /// <summary>
                /// Extend using access key method.
                /// </summary>
                public const string ExtendAccessKeyDefault = RootDefault + "extend/{accessKey}";

                /// <summary>
                /// Commit method.
                /// </summary>
                public const string CommitDefault = RootDefault + "commit";

                /// <summary>
                /// Commit using access key method.
                /// </summary>
                public const string CommitAccessKeyDefault = RootDefault + "commit/{accessKey}";

                /// <summary>
                /// Delete method.
                /// </summary>
                public const string DeleteDefault = RootDefault + "delete";

                /// <summary>
                /// Delete using access key method.
                /// </summary>
                public const string DeleteAccessKeyDefault = RootDefault + "delete/{accessKey}";

                /// <summary>
                /// HardDelete method.
                /// </summary>
                public const string HardDeleteDefault = RootDefault + "harddelete";

                /// <summary>
                /// HardDelete Ultimate method.
                /// </summary>
                public const string HardDeleteUltimate = RootDefault + "delete/{ultimateId}";

                /// <summary>
                /// LookUp using conumptionId method.
                /// </summary>
                public const string LookUp = RootDefault + "lookup";

                /// <summary>
                /// Clean Expired consumption records using systemkeys.
                /// </summary>
                public const string CleanExpiredConsumptionRecords = RootDefault + "cleanExpiredConsumptionRecords";
            }

            /// <summary>
            /// Data Export Service URL and methods.
            /// </summary>
            public struct DataExportSvc
            {
                /// <summary>
                /// Root path for master service. V2 addition.
                /// </summary>
                public const string Root = "export/";
                /// <summary>
                /// Service context path.
                /// </summary>
                public const string LegacyRoot = "Bentley.ULAS.DataExportService/DataExportSvcWebApi";

                /// <summary>
                /// DataExportSvc method.
                /// </summary>
                public const string Export = "";

                /// <summary>
                /// InitiateExportJobByKey method.
                /// </summary>
                public const string InitiateExportJobByKey = "initiatedataexportjobbykey";

                /// <summary>
                /// Data Export Jobs method.
                /// </summary>
                public const string GetDataExportJobs = "jobs";

                /// <summary>
                /// Data Export DownloadSaskey method.
                /// </summary>
                public const string GetDownloadSasKey = "fileDownloadKey";

                /// <summary>
                /// Get SAS token for downloading an export job by authorization key in query string (used by M2MS).
                /// </summary>
                public const string GetJobDownloadSasTokenByAuthKey = "filedownloadtokenbyauthkey";

                /// <summary>
                /// Get Data Export method.
                /// </summary>
                public const string GetDataExportJobById = "jobs/{jobId}";

                /// <summary>
                /// Get Data Export Job By Key method.
                /// </summary>
                public const string GetDataExportJobByKey = "jobbykey";

                /// <summary>
                /// Get Data Export Jobs By Job Status method.
                /// </summary>
                public const string GetDataExportJobsByStatus = "{jobStatus}/jobs";

                /// <summary>
                /// Get Data Export Jobs By Ultimate Id method.
                /// </summary>
                public const string GetDataExportJobsByUltimate = "jobs/ultimate/{ultimateId}";

                /// <summary>
                /// Ping method.
                /// </summary>
                public const string Ping = "ping";

                /// <summary>
                /// Job complete callback service method.
                /// </summary>
                public const string ExportJobCompleteCallback = "jobs/completecallback/{jobId}/{ultimateId}";

                /// <summary>
                /// CreatedDataExport Keys for IMS user name (method requires ADFS IMS Access Token.)
                /// </summary>
                public const string CreateDataExportKeysForUltimateUser = "createdataexportkeys";

                /// <summary>
                /// Delete DataExport Keys for IMS user name (method requires ADFS IMS Access Token.)
                /// </summary>
                public const string DeleteDataExportKeysForUltimateUser = "deletedataexportkeys";

                /// <summary>
                /// Data Export Job Script method.
                /// </summary>
                public const string GetDataExportJobScript = "dataExportJobScript/{downloadJobFile}";
                
                /// <summary>
                ///  Initiate EDP export job method.
                /// </summary>
                public const string InitiateEDPExportJob = "InitiateEDPExportJob";
            }

            /// <summary>
            /// Cloud SDK service URL and methods.
            /// </summary>
            public struct DeveloperSvc
            {
                /// <summary>
                /// Root path for master service. V2 addition.
                /// </summary>
                public const string Root = "sdk/";
            }

            /// <summary>
            /// Usage Logs Processing service URL and methods.
            /// </summary>
            public struct FeatureLogsProcessingSvc
            {
                /// <summary>
                /// Root path for master service. V2 addition.
                /// </summary>
                public const string Root = "featurelogsprocessing/";
                /// <summary>
                /// Posting messages method.
                /// </summary>
                public const string PostUsage = "";

                /// <summary>
                /// Process Feature Logs method.
                /// </summary>
                public const string ProcessFeatureLogs = "processFeatureLogs";

                /// <summary>
                /// Process Deployed logs method.
                /// </summary>
                public const string ProcessDeployedLogs = "processDeployedLogs";

                /// <summary>
                /// Ping method.
                /// </summary>
                public const string Ping = "ping";
            }

            /// <summary>
            /// Index Management service URL and methods.
            /// </summary>
            public struct IndexManagementSvc
            {
                /// <summary>
                /// Root path for master service. V2 addition.
                /// </summary>
                public const string Root = "indexmgmt/";
                /// <summary>
                /// Ping method.
                /// </summary>
                public const string Ping = "ping";
                /// <summary>
                /// Run indexer method.
                /// </summary>
                public const string RunIndexer = "indexers/{indexerName}/run";
                /// <summary>
                /// Get index statistics method.
                /// </summary>
                public const string GetIndexStatistics = "indexes/{indexName}";
                /// <summary>
                /// Get indexer statistics method.
                /// </summary>
                public const string GetIndexerStatistics = "indexers/{indexerName}/{maxExecutionHistories:int?}";
                /// <summary>
                /// Get index names method.
                /// </summary>
                public const string GetIndexNames = "indexes";
                /// <summary>
                /// Get indexer names method.
                /// </summary>
                public const string GetIndexerNames = "indexers";
            }

            /// <summary>
            /// Product Info service URL and methods.
            /// </summary>
            public struct InfoSvc
            {
                /// <summary>
                /// Root path for master service. V2 addition.
                /// </summary>
                public const string Root = "infoservice/";
                /// <summary>
                /// Legacy InfoService service path.
                /// </summary>
                public const string LegacyRoot = "Bentley.ULAS.ProductInformationService/InfoServiceWebApi";
                /// <summary>
                /// Service context path.
                /// </summary>
                /// <remarks>Url is left blank because infoservice is the service root.</remarks>
                public const string InfoService = "";

                /// <summary>
                /// Get features endpoint
                /// </summary>
                public const string GetFeatureEndpoint = "features";

                /// <summary>
                /// Get products endpoint
                /// </summary>
                public const string GetAllProductsEndpoint = "products/{id}";

                /// <summary>
                /// Get product features Endpoint
                /// </summary>
                public const string GetAllFeaturesEndpoint = "features/{id}";

                /// <summary>
                /// Get product configurations Endpoint
                /// </summary>
                public const string GetProductEndpoint = "products";

                /// <summary>
                /// Get student product usage endpoint
                /// </summary>
                public const string GetStudentProductUsageEndpoint = "studentproductusage/{id}";

                /// <summary>
                /// Set Detail Log Endpoint
                /// </summary>
                public const string SetDetailLogEndpoint = "setdetailLog";
                /// <summary>
                /// Get feature strings endpoint.
                /// </summary>
                public const string GetAllFeatureStringsEndpoint = "featurestrings";

                /// <summary>
                /// Get feature strings by product id endpoint.
                /// </summary>
                public const string GetFeatureStringsEndpoint = "featurestrings/{productid}";

                /// <summary>
                /// Get child product configurations Endpoint
                /// </summary>
                public const string GetMasterChildProducts = "MasterChildProducts";

                /// <summary>
                /// Get child product configurations for a specific parent product Endpoint
                /// </summary>
                public const string GetMasterChildProductsById = "MasterChildProducts/{parentProductId}";

                /// <summary>
                /// Get adapter installer settings endpoint.
                /// </summary>
                public const string GetAdapterInstallerSettingsEndpoint = "adapterinstallersettings";

                /// <summary>
                /// Get adapter installer settings by product id endpoint.
                /// </summary>
                public const string GetAdapterInstallerSettingsByIdEndpoint = "adapterinstallersettings/{productid}";

                /// <summary>
                /// Get adapter installer settings by product id endpoint.
                /// </summary>
                public const string GetAdapterInstallerSettingsByIdAndCodeEndpoint = "adapterinstallersettings/{productid}/{code}";

                /// <summary>
                /// Get adapter installer settings by product id endpoint.
                /// </summary>
                public const string GetAdapterInstallerSettingsByIdCodeAndVersionEndpoint = "adapterinstallersettings/{productid}/{code}/{version}";

                /// <summary>
                /// Get adapter installer settings products endpoint.
                /// </summary>
                public const string GetAdapterInstallerSettingsProductsEndpoint = "adapterinstallersettings/products";

                /// <summary>
                /// PostDiagnosticInfo method.
                /// </summary>
                public const string PostDiagnosticInfoEndpoint = "diaginfo";

                /// <summary>
                /// Is User Admin method.
                /// </summary>
                public const string IsUserAdmin = "isuseradmin";

                /// <summary>
                /// Get best usage country by BKMU Id method.
                /// </summary>
                public const string BestUsageCountryByUltimate = "bestusagecountry/{ultimateId}";

                /// <summary>
                /// Get most used products ranking for BKMU Id and a country method.
                /// </summary>
                public const string MostUsedProductsRankingByUltimateCountry = "mostusedproducts/{ultimateId}/{countryIso}";

                /// <summary>
                /// Get Access Key Products.
                /// </summary>
                public const string GetAccessKeyProducts = "accessKeyProducts";

                /// <summary>
                /// Get Access Key Products By Bkms Id.
                /// </summary>
                public const string GetAccessKeyProductsByUltimate = "UltimateAccessKeyProducts/{ultimate}/{country}";
                /// <summary>
                /// Ping method.
                /// </summary>
                public const string Ping = "ping";

                /// <summary>
                /// Health status method.
                /// </summary>
                public const string HealthStatus = "healthstatus";

                /// <summary>
                /// Activation Keys by BKMU Id method.
                /// </summary>
                public const string GetActivationKeysByUltimate = "activationkeys/{ultimateId}";

                /// <summary>
                /// Account Information method.
                /// </summary>
                public const string GetAccountInfo = "accountinfo/{searchstring}";
            }

            /// <summary>
            /// Location service URL and methods.
            /// </summary>
            public struct LocationSvc
            {
                /// <summary>
                /// Legacy service path.
                /// </summary>
                public const string LegacyRoot = "Bentley.ULAS.LocationService/LocationSvcWebApi";

                /// <summary>
                /// Root path for master service. V2 addition.
                /// </summary>
                public const string Root = "location/";
                /// <summary>
                /// UsageLog method.
                /// </summary>
                public const string GetUsageLogEndpoint = "usageLog";

                /// <summary>
                /// FeatureLog method.
                /// </summary>
                public const string GetFeatureLogEndpoint = "featureLog";

                /// <summary>
                /// DeployedService log Entry.
                /// </summary>
                public const string GetDeployedSesLogEndpoint = "deployedSesLog";

                /// <summary>
                /// UsageLogConfirmation service method.
                /// </summary>
                public const string ConfirmUsageLogPosting = "usageLog";

                /// <summary>
                /// UsageLogConfirmation service method.
                /// </summary>
                public const string ConfirmUsageLogPostingClientId = "usageLogClientId";

                /// <summary>
                /// FeatureLogConfirmation service method.
                /// </summary>
                public const string ConfirmFeatureLogPosting = "featureLog";

                /// <summary>
                /// FeatureLogConfirmation service method.
                /// </summary>
                public const string ConfirmFeatureLogPostingClientId = "featureLogClientId";

                /// <summary>
                /// Ping method.
                /// </summary>
                public const string Ping = "ping";

            }

            /// <summary>
            /// Log Processing Settings service URL and methods.
            /// </summary>
            public struct LogProcessorSettingsSvc
            {
                /// <summary>
                /// Root path for master service. V2 addition.
                /// </summary>
                public const string Root = "logproc/";
                /// <summary>
                /// Ping method.
                /// </summary>
                public const string Ping = "ping";

                /// <summary>
                /// File extraction service method.
                /// </summary>
                public const string Extraction = "extraction";

                /// <summary>
                /// Interval explosion service method.
                /// </summary>
                public const string IntervalExplosion = "intervalexp";

                /// <summary>
                /// Create usage output service method.
                /// </summary>
                public const string CreateUsageOutput = "createusageoutput";

                /// <summary>
                /// Import ultimate user map service method.
                /// </summary>
                public const string ImportUltimateUserMap = "import/ultimateusermap";

                /// <summary>
                /// Import ultimate machine map service method.
                /// </summary>
                public const string ImportUltimateMachineMap = "import/ultimatemachinemap";

                /// <summary>
                /// Import machiune to IMS map service method.
                /// </summary>
                public const string ImportMachineToImsMap = "import/machinetoimsmap";

                /// <summary>
                /// Import connected user map service method.
                /// </summary>
                public const string ImportConnectedUserMap = "import/connectedusermap";
                /// <summary>
                /// Import processed peak usage service method.
                /// </summary>
                public const string ImportProcessedPeakUsage = "import/processedpeakusage";

                /// <summary>
                /// Import interval usage service method.
                /// </summary>
                public const string ImportIntervalUsage = "import/intervalusage";

                /// <summary>
                /// Import machine usage service method.
                /// </summary>
                public const string ImportMachineUsage = "import/machineusage";

                /// <summary>
                /// Import user usage service method.
                /// </summary>
                public const string ImportUserUsage = "import/userusage";

                /// <summary>
                /// Import clean ATP data service method.
                /// </summary>
                public const string ImportCleanATPData = "import/cleanatpdata";

                /// <summary>
                /// Get job state service method.
                /// </summary>
                public const string GetJobState = "jobstate/{jobID}";

                /// <summary>
                /// Get job result service method.
                /// </summary>
                public const string GetJobResult = "jobresult/{jobID}";

                /// <summary>
                /// Cancel job service method.
                /// </summary>
                public const string CancelJob = "canceljob/{jobID}";

                /// <summary>
                /// Get running jobs service method.
                /// </summary>
                public const string GetRunningJobs = "runningjobs";

                /// <summary>
                /// Get completed jobs service method.
                /// </summary>
                public const string GetTopCompletedJobs = "completedjobs/{top}";

                /// <summary>
                /// Import Summary Feature Usage
                /// </summary>
                public const string ImportSummaryFeatureUsage = "import/summaryfeatureusage";

                /// <summary>
                /// Import Client Details By Machine
                /// </summary>
                public const string ImportClientDetailsByMachine = "import/clientdetailsbymachine";

                /// <summary>
                /// Main Feature Insertion
                /// </summary>
                public const string FeatureInsertion = "featureinsertion";

                /// <summary>
                /// Main Feature Processing
                /// </summary>
                public const string FeatureProcessing = "featureprocessing";

                /// <summary>
                /// Feature Meta Data Splitting
                /// </summary>
                public const string SplitFeatureMetadata = "splitfeaturemetadata";

                /// <summary>
                /// Summary Feature Usage
                /// </summary>
                public const string SummaryFeatureUsage = "summaryfeatureusage";

                /// <summary>
                /// Client Details Processing
                /// </summary>
                public const string ClientDetailsByMachine = "clientdetailsbymachine";

                #region HttpReaderSvcMethods

                /// <summary>
                /// Add file blob service method.
                /// </summary>
                public const string AddFile = "addfile";

                /// <summary>
                /// Rename file service method.
                /// </summary>
                public const string Rename = "rename";

                /// <summary>
                /// Delete file service method.
                /// </summary>
                public const string Delete = "delete";

                /// <summary>
                /// Get file names service method.
                /// </summary>
                public const string FileNames = "filenames";
                #endregion
            }

            /// <summary>
            /// Maintenance services URLs and methods.
            /// </summary>
            public struct MaintenanceSvc
            {
                /// <summary>
                /// Root path for master service. V2 addition.
                /// </summary>
                public const string Root = "maintenance/";
                /// <summary>
                /// Ping method.
                /// </summary>
                public const string PingEndpoint = "ping";

                /// <summary>
                /// Intitate Backup method.
                /// </summary>
                public const string InitiateBackupEndpoint = "initiatebackup";

                /// <summary>
                /// Initiate the restore all
                /// </summary>
                public const string InitiateRestoreAllsEndpoint = "InitiateRestoreAll";

                /// <summary>
                /// Initiatge the restore
                /// </summary>
                public const string InitiateRestoreEndpoint = "InitiateRestore";

                /// <summary>
                ///  Initiatge the clear queue
                /// </summary>
                public const string ClearBackupQueueEndpoint = "ClearBackupQueue";

                /// <summary>
                /// Set a restore record
                /// </summary>
                public const string SetRestoreRecordEndpoint = "restorerecord/{servicepartitionguid}";

                /// <summary>
                /// Get the restore records
                /// </summary>
                public const string GetRestoreRecordEndpoint = "restorerecord/{servicepartitionguid}";

                /// <summary>
                /// Get all the restore records
                /// </summary>
                public const string GetAllRestoreRecordEndpoint = "restorerecords/{servicename}";

                /// <summary>
                /// Clear the restore records
                /// </summary>
                public const string ClearRestoreRecordsEndpoint = "restorerecords/{servicename}";

                /// <summary>
                /// Set a backup record
                /// </summary>
                public const string SetBackupRecordEndpoint = "backuprecord/{servicepartitionguid}";

                /// <summary>
                /// Get the backup records
                /// </summary>
                public const string GetBackupRecordEndpoint = "backuprecord/{servicepartitionguid}";

                /// <summary>
                /// Get all the backup records
                /// </summary>
                public const string GetAllBackupRecordsEndpoint = "backuprecords/{servicename}";

                /// <summary>
                /// Clear the backup records
                /// </summary>
                public const string ClearBackupRecordsEndpoint = "backuprecords/{servicename}";

                /// <summary>
                /// Purg all the backup records
                /// </summary>
                public const string PurgeAllBackupFilesEndpoint = "purgebackupfiles/{days}";
            }

            /// <summary>
            /// Notification Handler service URL and methods.
            /// </summary>
            public struct NotificationSvc
            {
                /// <summary>
                /// Root path for master service. V2 addition.
                /// </summary>
                public const string Root = "notification/";
                /// <summary>
                /// Ping method.
                /// </summary>
                public const string Ping = "ping";

                /// <summary>
                /// PostNotificationMessage method.
                /// </summary>
                public const string PostNotificationMessage = "";

                /// <summary>
                /// Process summary notifications service method.
                /// </summary>
                public const string ProcessSummaryNotifications = "processsummarynotifications";
                /// <summary>
                /// Load test data method.
                /// </summary>
                public const string LoadTestData = "loadtestdata";
            }

            /// <summary>
            /// Realtime Logging service URL and methods.
            /// </summary>
            public struct RealtimeLoggingSvc
            {
                /// <summary>
                /// Root path for master service. V2 addition.
                /// </summary>
                public const string Root = "realtimelog/";
                /// <summary>
                /// Legacy service path.
                /// </summary>
                public const string LegacyRoot = "Bentley.ULAS.PostingService/PostingSvcWebApi";
                /// <summary>
                /// Posting messages method.
                /// </summary>
                public const string PostUsage = "";

                /// <summary>
                /// Batch log method to the service.
                /// </summary>
                public const string PostUsageLogBatch = "usageLog";

                /// <summary>
                /// Batch log method to the service with access key.
                /// </summary>
                public const string PostUsageLogBatchWithAccessKey = "accessKeyUsageLogBatch";

                /// <summary>
                /// Batch log method to the service, version 2.
                /// </summary>
                public const string PostUsageLogBatchV2 = "usageLogBatch";

                /// <summary>
                /// Posting messages method with access key.
                /// </summary>
                public const string PostUsageWithAccessKey = "{accessKey}";

                /// <summary>
                /// FeatureUsage method to the service.
                /// </summary>
                public const string PostFeatureUsage = "featureLog";

                /// <summary>
                /// FeatureUsage method to the service with access key.
                /// </summary>
                public const string PostFeatureUsageWithAccessKey = "featureLog/{accessKey}";

                /// <summary>
                /// StopUsage method.
                /// </summary>
                public const string StopUsage = "{ultimateId}/{country}/{productId}/{machineName}";

                /// <summary>
                /// StopUsage by Application Id and Feature String method.
                /// </summary>
                public const string StopUsageByFeatureString = "{ultimateId}/{country}/{productId}/{featureString}/{machineName}";

                /// <summary>
                /// GetMachineKeysForUltimate legacy method.
                /// </summary>
                public const string GetMachineKeysForUltimate = "machineSvc/keys/{ultimateId}";

                /// <summary>
                /// GetMachinesByUltimate legacy method.
                /// </summary>
                public const string GetMachinesByUltimate = "machineSvc/{ultimateId}";

                /// <summary>
                /// GetMachinesByKey method.
                /// </summary>
                public const string GetMachinesByKey = "machineSvcByKey/{key}";


                /// <summary>
                /// GetMachineByMultipleKey service method.
                /// </summary>
                public const string GetMachinesByMultipleKeys = "machineSvcByMultipleKeys";

                /// <summary>
                /// Ping method.
                /// </summary>
                public const string Ping = "ping";
            }

            /// <summary>
            /// Reporting service URL and methods.
            /// </summary>
            public struct ReportingSvc
            {
                /// <summary>
                /// Root path for master service. V2 addition.
                /// </summary>
                public const string Root = "reports/";
                /// <summary>
                /// Get peak usage method.
                /// </summary>
                public const string GetPeakUsage = "peakusage/{ultimateId}/{countryIso}/{startDate}/{endDate}";

                /// <summary>
                /// Get peak usage by product id method.
                /// </summary>
                public const string GetPeakUsageByProduct = "peakusage/{ultimateId}/{countryIso}/{startDate}/{endDate}/{productId}";

                /// <summary>
                /// Get peak usage by product id by feature string id method.
                /// </summary>
                public const string GetPeakUsageByFeatureString = "peakusage/{ultimateId}/{countryIso}/{startDate}/{endDate}/{productId}/{featureString}";

                /// <summary>
                /// Get peak usage product summary method.
                /// </summary>
                public const string GetPeakUsageProductSummary = "peakusageprodsum/{ultimateId}/{countryIso}/{startDate}/{endDate}";

                /// <summary>
                /// Get hourly usage method.
                /// </summary>
                public const string GetHourlyUsage = "hourlyusage/{ultimateId}/{countryIso}/{startDate}/{endDate}";

                /// <summary>
                /// Get hourly usage by product id method.
                /// </summary>
                public const string GetHourlyUsageByProduct = "hourlyusage/{ultimateId}/{countryIso}/{startDate}/{endDate}/{productId}";

                /// <summary>
                /// Get hourly usage by product id by feature string id method.
                /// </summary>
                public const string GetHourlyUsageByFeatureString = "hourlyusage/{ultimateId}/{countryIso}/{startDate}/{endDate}/{productId}/{featureString}";
                /// <summary>
                /// Get connected users method.
                /// </summary>
                public const string GetConnectedUserSummary = "connectedusers/{ultimateId}";

                /// <summary>
                /// Get connected users method.
                /// </summary>
                public const string GetConnectedUserDetails = "connectedusers/{ultimateId}/{countryIso}";

                /// <summary>
                /// GetContractHeaders method.
                /// </summary>
                public const string GetContractHeaders = "contractheaders/{searchCriteria}";

                /// <summary>
                /// Gets the contract headers suggestions based on matching search string
                /// </summary>
                public const string GetContractHeadersSuggest = "contractheaders/suggest/{suggestion}";

                /// <summary>
                /// Gets user achievements for the specified program.
                /// </summary>
                public const string UserAchievements = "usagerewards/userachievements/{programId}/{imsId}";

                /// <summary>
                /// Gets user rank data for the specified program.
                /// </summary>
                public const string UserRankData = "usagerewards/userrankdata/{programId}/{imsId}";

                /// <summary>
                /// Gets organization rankings for the specified program.
                /// </summary>
                public const string OrgRankings = "usagerewards/orgrankings/{programId}/{ultimateId}";
                /// <summary>
                /// Ping method.
                /// </summary>
                public const string Ping = "ping";
            }

            /// <summary>
            /// SelectServer webservice namespaces, queries and routes.
            /// </summary>
            public struct SelectServer
            {
                /// <summary>
                /// Namespace of SS SOAP web service.
                /// </summary>
                public const string WebServiceNamespace = "http://bentley.com/selectserver/webservices/";
                /// <summary>
                /// Namespace of SOAP request envelope.
                /// </summary>
                public const string SoapEnvelopeNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
                /// <summary>
                /// Name of Soap request envelope element.
                /// </summary>
                public const string SoapEnvelopeElementName = "Envelope";
                /// <summary>
                /// Name of Soap request body element.
                /// </summary>
                public const string SoapBodyElementName = "Body";
                /// <summary>
                /// URL route of UsageLogging web service.
                /// </summary>
                public const string UsageLoggingRoute = "/BSS/WS/UsageLogging.asmx";
            }

            /// <summary>
            /// UI service URL and methods.
            /// </summary>
            public struct UISvc
            {
                /// <summary>
                /// Root path for master service. V2 addition.
                /// </summary>
                public const string Root = "ui/";
            }
        }
    }    
}
