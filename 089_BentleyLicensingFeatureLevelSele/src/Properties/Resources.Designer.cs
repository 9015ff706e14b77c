namespace Bentley.Licensing.FeatureLevelSelector.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Bentley.Licensing.FeatureLevelSelector.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Administrators {
            get {
                return ResourceManager.GetString("Administrators", resourceCulture);
            }
        }
        
        public static string Buses {
            get {
                return ResourceManager.GetString("Buses", resourceCulture);
            }
        }
        
        public static string Change_Management {
            get {
                return ResourceManager.GetString("Change Management", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon CONNECT {
            get {
                object obj = ResourceManager.GetObject("CONNECT", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string ContactUs {
            get {
                return ResourceManager.GetString("ContactUs", resourceCulture);
            }
        }
        
        public static string Continue {
            get {
                return ResourceManager.GetString("Continue", resourceCulture);
            }
        }
        
        public static string DefaultFeature_Done {
            get {
                return ResourceManager.GetString("DefaultFeature_Done", resourceCulture);
            }
        }
        
        public static string DefaultFeatureLevel_Desc1 {
            get {
                return ResourceManager.GetString("DefaultFeatureLevel_Desc1", resourceCulture);
            }
        }
        
        public static string DefaultFeatureLevel_SFL {
            get {
                return ResourceManager.GetString("DefaultFeatureLevel_SFL", resourceCulture);
            }
        }
        
        public static string DefaultFeatureLevel_SFL_Product {
            get {
                return ResourceManager.GetString("DefaultFeatureLevel_SFL_Product", resourceCulture);
            }
        }
        
        public static string DefaultFeatures_CheckLicensestatus {
            get {
                return ResourceManager.GetString("DefaultFeatures_CheckLicensestatus", resourceCulture);
            }
        }
        
        public static string DefaultFeatures_CheckLicenseStatusTitle {
            get {
                return ResourceManager.GetString("DefaultFeatures_CheckLicenseStatusTitle", resourceCulture);
            }
        }
        
        public static string DefaultFeatures_Default {
            get {
                return ResourceManager.GetString("DefaultFeatures_Default", resourceCulture);
            }
        }
        
        public static string DefaultFeatures_DefaultSelected {
            get {
                return ResourceManager.GetString("DefaultFeatures_DefaultSelected", resourceCulture);
            }
        }
        
        public static string DefaultFeatures_Denied {
            get {
                return ResourceManager.GetString("DefaultFeatures_Denied", resourceCulture);
            }
        }
        
        public static string DefaultFeatures_Exit {
            get {
                return ResourceManager.GetString("DefaultFeatures_Exit", resourceCulture);
            }
        }
        
        public static string DefaultFeatures_FeatureLevelSelection {
            get {
                return ResourceManager.GetString("DefaultFeatures_FeatureLevelSelection", resourceCulture);
            }
        }
        
        public static string DefaultFeatures_Features {
            get {
                return ResourceManager.GetString("DefaultFeatures_Features", resourceCulture);
            }
        }
        
        public static string DefaultFeatures_Help {
            get {
                return ResourceManager.GetString("DefaultFeatures_Help", resourceCulture);
            }
        }
        
        public static string DefaultFeatures_Owned {
            get {
                return ResourceManager.GetString("DefaultFeatures_Owned", resourceCulture);
            }
        }
        
        public static string DefaultFeatures_Product {
            get {
                return ResourceManager.GetString("DefaultFeatures_Product", resourceCulture);
            }
        }
        
        public static string DefaultFeatures_ProductCheckedOut {
            get {
                return ResourceManager.GetString("DefaultFeatures_ProductCheckedOut", resourceCulture);
            }
        }
        
        public static string DefaultFeatures_ProductCount {
            get {
                return ResourceManager.GetString("DefaultFeatures_ProductCount", resourceCulture);
            }
        }
        
        public static string DefaultFeatures_Quantity {
            get {
                return ResourceManager.GetString("DefaultFeatures_Quantity", resourceCulture);
            }
        }
        
        public static string DefaultFeatures_Refresh {
            get {
                return ResourceManager.GetString("DefaultFeatures_Refresh", resourceCulture);
            }
        }
        
        public static string DefaultFeatures_ResetAfter {
            get {
                return ResourceManager.GetString("DefaultFeatures_ResetAfter", resourceCulture);
            }
        }
        
        public static string DefaultFeatures_SetAsDefault {
            get {
                return ResourceManager.GetString("DefaultFeatures_SetAsDefault", resourceCulture);
            }
        }
        
        public static string DefaultFeatures_Title {
            get {
                return ResourceManager.GetString("DefaultFeatures_Title", resourceCulture);
            }
        }
        
        public static string DefaultFeatures_Type {
            get {
                return ResourceManager.GetString("DefaultFeatures_Type", resourceCulture);
            }
        }
        
        public static string Dynamic_Stability {
            get {
                return ResourceManager.GetString("Dynamic Stability", resourceCulture);
            }
        }
        
        public static string FeatureString_Inlets {
            get {
                return ResourceManager.GetString("FeatureString_Inlets", resourceCulture);
            }
        }
        
        public static string FeatureString_Links {
            get {
                return ResourceManager.GetString("FeatureString_Links", resourceCulture);
            }
        }
        
        public static string FeatureString_Pipes {
            get {
                return ResourceManager.GetString("FeatureString_Pipes", resourceCulture);
            }
        }
        
        public static string FeatureString_Ponds {
            get {
                return ResourceManager.GetString("FeatureString_Ponds", resourceCulture);
            }
        }
        
        public static string FeatureStringPlatform_AutoCAD {
            get {
                return ResourceManager.GetString("FeatureStringPlatform_AutoCAD", resourceCulture);
            }
        }
        
        public static string FeatureStringPlatform_GIS {
            get {
                return ResourceManager.GetString("FeatureStringPlatform_GIS", resourceCulture);
            }
        }
        
        public static string FeatureStringPlatform_MicroStation {
            get {
                return ResourceManager.GetString("FeatureStringPlatform_MicroStation", resourceCulture);
            }
        }
        
        public static string FeatureStringPlatform_Standalone {
            get {
                return ResourceManager.GetString("FeatureStringPlatform_Standalone", resourceCulture);
            }
        }
        
        public static string FeatureStringPlatform_WithAgent {
            get {
                return ResourceManager.GetString("FeatureStringPlatform_WithAgent", resourceCulture);
            }
        }
        
        public static string FLS_CmdLine {
            get {
                return ResourceManager.GetString("FLS_CmdLine", resourceCulture);
            }
        }
        
        public static string FLS_FeatureString {
            get {
                return ResourceManager.GetString("FLS_FeatureString", resourceCulture);
            }
        }
        
        public static string FLS_MultipleProducts {
            get {
                return ResourceManager.GetString("FLS_MultipleProducts", resourceCulture);
            }
        }
        
        public static string FLS_MultipleProductsOverwrite {
            get {
                return ResourceManager.GetString("FLS_MultipleProductsOverwrite", resourceCulture);
            }
        }
        
        public static string FLS_Overwrite {
            get {
                return ResourceManager.GetString("FLS_Overwrite", resourceCulture);
            }
        }
        
        public static string FLS_ProductID {
            get {
                return ResourceManager.GetString("FLS_ProductID", resourceCulture);
            }
        }
        
        public static string FLS_SingleProduct {
            get {
                return ResourceManager.GetString("FLS_SingleProduct", resourceCulture);
            }
        }
        
        public static string FLS_SingleProductOverwrite {
            get {
                return ResourceManager.GetString("FLS_SingleProductOverwrite", resourceCulture);
            }
        }
        
        public static string FLS_SuccessLog {
            get {
                return ResourceManager.GetString("FLS_SuccessLog", resourceCulture);
            }
        }
        
        public static string GroupPanel_Header {
            get {
                return ResourceManager.GetString("GroupPanel_Header", resourceCulture);
            }
        }
        
        public static string LicenseMessage {
            get {
                return ResourceManager.GetString("LicenseMessage", resourceCulture);
            }
        }
        
        public static string LicenseType_AllLicenses {
            get {
                return ResourceManager.GetString("LicenseType_AllLicenses", resourceCulture);
            }
        }
        
        public static string LicenseType_PerpetualLicenses {
            get {
                return ResourceManager.GetString("LicenseType_PerpetualLicenses", resourceCulture);
            }
        }
        
        public static string LicenseType_SubscriptionLicenses {
            get {
                return ResourceManager.GetString("LicenseType_SubscriptionLicenses", resourceCulture);
            }
        }
        
        public static string LogLevel_Debug {
            get {
                return ResourceManager.GetString("LogLevel_Debug", resourceCulture);
            }
        }
        
        public static string LogLevel_Error {
            get {
                return ResourceManager.GetString("LogLevel_Error", resourceCulture);
            }
        }
        
        public static string LogLevel_Fatal {
            get {
                return ResourceManager.GetString("LogLevel_Fatal", resourceCulture);
            }
        }
        
        public static string LogLevel_Info {
            get {
                return ResourceManager.GetString("LogLevel_Info", resourceCulture);
            }
        }
        
        public static string LogLevel_Warning {
            get {
                return ResourceManager.GetString("LogLevel_Warning", resourceCulture);
            }
        }
        
        public static string Main_DefaultFeatures {
            get {
                return ResourceManager.GetString("Main_DefaultFeatures", resourceCulture);
            }
        }
        
        public static string Main_Loading {
            get {
                return ResourceManager.GetString("Main_Loading", resourceCulture);
            }
        }
        
        public static string Main_NotLoggedIn {
            get {
                return ResourceManager.GetString("Main_NotLoggedIn", resourceCulture);
            }
        }
        
        public static string Main_Title {
            get {
                return ResourceManager.GetString("Main_Title", resourceCulture);
            }
        }
        
        public static string Main_Username {
            get {
                return ResourceManager.GetString("Main_Username", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static System.Drawing.Icon RefreshNoBorder {
            get {
                object obj = ResourceManager.GetObject("RefreshNoBorder", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        public static string Reliability {
            get {
                return ResourceManager.GetString("Reliability", resourceCulture);
            }
        }
        
        public static string ResetMode_DurationReset {
            get {
                return ResourceManager.GetString("ResetMode_DurationReset", resourceCulture);
            }
        }
        
        public static string ResetMode_InvalidValue {
            get {
                return ResourceManager.GetString("ResetMode_InvalidValue", resourceCulture);
            }
        }
        
        public static string ResetMode_LockUnlock {
            get {
                return ResourceManager.GetString("ResetMode_LockUnlock", resourceCulture);
            }
        }
        
        public static string ResetMode_NoReset {
            get {
                return ResourceManager.GetString("ResetMode_NoReset", resourceCulture);
            }
        }
        
        public static string SignIn_Close {
            get {
                return ResourceManager.GetString("SignIn_Close", resourceCulture);
            }
        }
        
        public static string SignIn_Help {
            get {
                return ResourceManager.GetString("SignIn_Help", resourceCulture);
            }
        }
        
        public static string SignIn_Message {
            get {
                return ResourceManager.GetString("SignIn_Message", resourceCulture);
            }
        }
        
        public static string SignIn_SignIn {
            get {
                return ResourceManager.GetString("SignIn_SignIn", resourceCulture);
            }
        }
        
        public static string SignIn_Title {
            get {
                return ResourceManager.GetString("SignIn_Title", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap warning_small {
            get {
                object obj = ResourceManager.GetObject("warning_small", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
