namespace HealthCheck.Properties
{
    /// <summary>
    /// The health check's strings (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new global::System.Resources.ResourceManager("HealthCheck.Properties.Resources", typeof(Resources).Assembly));

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        internal static string AccessKeyException => ResourceManager.GetString("AccessKeyException", Culture);
        internal static string AccessKeyInvalid => ResourceManager.GetString("AccessKeyInvalid", Culture);
        internal static string AccessKeyValid => ResourceManager.GetString("AccessKeyValid", Culture);
        internal static string AccessKeyValue => ResourceManager.GetString("AccessKeyValue", Culture);
        internal static string AccountId => ResourceManager.GetString("AccountId", Culture);
        internal static string CCConfiguredWith => ResourceManager.GetString("CCConfiguredWith", Culture);
        internal static string CCNeverLaunchON => ResourceManager.GetString("CCNeverLaunchON", Culture);
        internal static string CC_Missing => ResourceManager.GetString("CC_Missing", Culture);
        internal static string CheckingCC => ResourceManager.GetString("CheckingCC", Culture);
        internal static string CheckingCulture => ResourceManager.GetString("CheckingCulture", Culture);
        internal static string CheckingEntitlement => ResourceManager.GetString("CheckingEntitlement", Culture);
        internal static string CheckingFilePermissions => ResourceManager.GetString("CheckingFilePermissions", Culture);
        internal static string CheckingNetwork => ResourceManager.GetString("CheckingNetwork", Culture);
        internal static string CheckingService => ResourceManager.GetString("CheckingService", Culture);
        internal static string CheckingULAS => ResourceManager.GetString("CheckingULAS", Culture);
        internal static string Correct => ResourceManager.GetString("Correct", Culture);
        internal static string CultureFailure => ResourceManager.GetString("CultureFailure", Culture);
        internal static string CurrentCulture => ResourceManager.GetString("CurrentCulture", Culture);
        internal static string CurrentCultureName => ResourceManager.GetString("CurrentCultureName", Culture);
        internal static string CustomProxyFound => ResourceManager.GetString("CustomProxyFound", Culture);
        internal static string DefaultCredentials => ResourceManager.GetString("DefaultCredentials", Culture);
        internal static string Done => ResourceManager.GetString("Done", Culture);
        internal static string Error => ResourceManager.GetString("Error", Culture);
        internal static string Exception_Folder_Permissions => ResourceManager.GetString("Exception_Folder_Permissions", Culture);
        internal static string Fail => ResourceManager.GetString("Fail", Culture);
        internal static string Failed_CheckEntitlements => ResourceManager.GetString("Failed_CheckEntitlements", Culture);
        internal static string Failed_PolicyInvalid => ResourceManager.GetString("Failed_PolicyInvalid", Culture);
        internal static string Failed_SetProxy => ResourceManager.GetString("Failed_SetProxy", Culture);
        internal static string Failed_ULASCheck => ResourceManager.GetString("Failed_ULASCheck", Culture);
        internal static string Failure_NetworkCheck => ResourceManager.GetString("Failure_NetworkCheck", Culture);
        internal static string Failure_NetworkRequest => ResourceManager.GetString("Failure_NetworkRequest", Culture);
        internal static string Failure_NetworkRequestEx => ResourceManager.GetString("Failure_NetworkRequestEx", Culture);
        internal static string Failure_StatusCheck => ResourceManager.GetString("Failure_StatusCheck", Culture);
        internal static string Folder_Permissions_False => ResourceManager.GetString("Folder_Permissions_False", Culture);
        internal static string Folder_Permissions_True => ResourceManager.GetString("Folder_Permissions_True", Culture);
        internal static string GettingBuddiDomains => ResourceManager.GetString("GettingBuddiDomains", Culture);
        internal static string Good => ResourceManager.GetString("Good", Culture);
        internal static string License_Missing => ResourceManager.GetString("License_Missing", Culture);
        internal static string Main_AppTitle => ResourceManager.GetString("Main_AppTitle", Culture);
        internal static string No => ResourceManager.GetString("No", Culture);
        internal static string NoToken => ResourceManager.GetString("NoToken", Culture);
        internal static string OIDC => ResourceManager.GetString("OIDC", Culture);
        internal static string Pass => ResourceManager.GetString("Pass", Culture);
        internal static string PingingDomains => ResourceManager.GetString("PingingDomains", Culture);
        internal static string PolicyInvalidSig => ResourceManager.GetString("PolicyInvalidSig", Culture);
        internal static string PolicyInvalidSigQA => ResourceManager.GetString("PolicyInvalidSigQA", Culture);
        internal static string PolicyJSONEmpty => ResourceManager.GetString("PolicyJSONEmpty", Culture);
        internal static string PolicyNullOrExpired => ResourceManager.GetString("PolicyNullOrExpired", Culture);
        internal static string PolicyRequestNull => ResourceManager.GetString("PolicyRequestNull", Culture);
        internal static string PolicyUserNull => ResourceManager.GetString("PolicyUserNull", Culture);
        internal static string ProductNotFound => ResourceManager.GetString("ProductNotFound", Culture);
        internal static string ProxyConfigRequired => ResourceManager.GetString("ProxyConfigRequired", Culture);
        internal static string ProxySet => ResourceManager.GetString("ProxySet", Culture);
        internal static string ReadyToTest => ResourceManager.GetString("ReadyToTest", Culture);
        internal static string SAML => ResourceManager.GetString("SAML", Culture);
        internal static string ServerModeOff => ResourceManager.GetString("ServerModeOff", Culture);
        internal static string ServerModeOn => ResourceManager.GetString("ServerModeOn", Culture);
        internal static string SettingProxyInfoWithCreds => ResourceManager.GetString("SettingProxyInfoWithCreds", Culture);
        internal static string SettingProxyInfoWithCredsAndDomain => ResourceManager.GetString("SettingProxyInfoWithCredsAndDomain", Culture);
        internal static string SettingProxyInfoWithName => ResourceManager.GetString("SettingProxyInfoWithName", Culture);
        internal static string SkippedExpiredToken => ResourceManager.GetString("SkippedExpiredToken", Culture);
        internal static string SkippedNotLoggedIn => ResourceManager.GetString("SkippedNotLoggedIn", Culture);
        internal static string SkippingEntitlement => ResourceManager.GetString("SkippingEntitlement", Culture);
        internal static string SkippingNetwork => ResourceManager.GetString("SkippingNetwork", Culture);
        internal static string SkippingULAS => ResourceManager.GetString("SkippingULAS", Culture);
        internal static string StartingCheck => ResourceManager.GetString("StartingCheck", Culture);
        internal static string SystemProxyFound => ResourceManager.GetString("SystemProxyFound", Culture);
        internal static string TestingDomain => ResourceManager.GetString("TestingDomain", Culture);
        internal static string TokenExpiredAt => ResourceManager.GetString("TokenExpiredAt", Culture);
        internal static string TokenGrabbed => ResourceManager.GetString("TokenGrabbed", Culture);
        internal static string TokenValidUntil => ResourceManager.GetString("TokenValidUntil", Culture);
        internal static string UnableToConnect => ResourceManager.GetString("UnableToConnect", Culture);
        internal static string UnableToGetUserInfo => ResourceManager.GetString("UnableToGetUserInfo", Culture);
        internal static string UsageMessage => ResourceManager.GetString("UsageMessage", Culture);
        internal static string UsageMessage_Accepted => ResourceManager.GetString("UsageMessage_Accepted", Culture);
        internal static string UsageMessage_AuthorizationDenied => ResourceManager.GetString("UsageMessage_AuthorizationDenied", Culture);
        internal static string UsageMessage_BatchMissingFields => ResourceManager.GetString("UsageMessage_BatchMissingFields", Culture);
        internal static string UsageMessage_EmptyPayload => ResourceManager.GetString("UsageMessage_EmptyPayload", Culture);
        internal static string UsageMessage_IDMismatch => ResourceManager.GetString("UsageMessage_IDMismatch", Culture);
        internal static string UsageMessage_Invalid => ResourceManager.GetString("UsageMessage_Invalid", Culture);
        internal static string UsageMessage_InvalidPayload => ResourceManager.GetString("UsageMessage_InvalidPayload", Culture);
        internal static string UsageMessage_MissingFields => ResourceManager.GetString("UsageMessage_MissingFields", Culture);
        internal static string UsageRequest => ResourceManager.GetString("UsageRequest", Culture);
        internal static string User => ResourceManager.GetString("User", Culture);
        internal static string UserId => ResourceManager.GetString("UserId", Culture);
        internal static string Verify_Install => ResourceManager.GetString("Verify_Install", Culture);
        internal static string Working => ResourceManager.GetString("Working", Culture);
        internal static string Wrong => ResourceManager.GetString("Wrong", Culture);
        internal static string Yes => ResourceManager.GetString("Yes", Culture);
    }
}
