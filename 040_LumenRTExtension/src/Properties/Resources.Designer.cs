namespace LumenRTExtension.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder-Klasse
    // automatisch generiert.
    // Um Mitglieder hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei
    // und führen Sie anschließend ResGen mit der LUMENRTEXTENSION.properties.Resources.Designer.cs-Eingabedatei von ResX erneut aus,
    // oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LumenRTExtension.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Additionnal application usage charges may apply if
        ///user is using Local Caption during a video.
        /// </summary>
        public static string AdditionnalApplicationUsageChargesMayApplyIf_Text {
            get {
                return ResourceManager.GetString("AdditionnalApplicationUsageChargesMayApplyIf_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Installation directory.
        /// </summary>
        public static string Application_Install_Location {
            get {
                return ResourceManager.GetString("Application_Install_Location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application path.
        /// </summary>
        public static string ApplicationPath {
            get {
                return ResourceManager.GetString("ApplicationPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Return to the previous page.
        /// </summary>
        public static string BackButton_Title {
            get {
                return ResourceManager.GetString("BackButton_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to go to the previous page.
        /// </summary>
        public static string BackButton_ToolTip {
            get {
                return ResourceManager.GetString("BackButton_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open folder selection window.
        /// </summary>
        public static string BrowseButton_Tooltip {
            get {
                return ResourceManager.GetString("BrowseButton_Tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to configuration.
        /// </summary>
        public static string Button_ConfigurationTitle {
            get {
                return ResourceManager.GetString("Button_ConfigurationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel installation.
        /// </summary>
        public static string CancelButton_Title {
            get {
                return ResourceManager.GetString("CancelButton_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to cancel the setup.
        /// </summary>
        public static string CancelButton_ToolTip {
            get {
                return ResourceManager.GetString("CancelButton_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can choose to run context capture editor on your machine, by creating an account or using a username / password to connect to a cloud computing accounts or on a different computer on your network.
        ///Please see documentation for more information..
        /// </summary>
        public static string ChooseContextCaptureEdition_Text {
            get {
                return ResourceManager.GetString("ChooseContextCaptureEdition_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} is currently installed at the following location:
        ///
        ///{1}.
        ///
        ///{0} is actually up-to-date.
        ///
        ///Press next to finish.
        /// </summary>
        public static string Companion_UpgradeMessage {
            get {
                return ResourceManager.GetString("Companion_UpgradeMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local Caption.
        /// </summary>
        public static string CompanionApplication_Title {
            get {
                return ResourceManager.GetString("CompanionApplication_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Install package not available.
        /// </summary>
        public static string CompanionFeature_BundleNotAvailable {
            get {
                return ResourceManager.GetString("CompanionFeature_BundleNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} is currently installed at the following location:
        ///
        ///&quot; {1} &quot;.
        ///
        ///Please wait for {0} to be uninstalled and click next..
        /// </summary>
        public static string CompanionFeature_UninstallMessage {
            get {
                return ResourceManager.GetString("CompanionFeature_UninstallMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Companion features.
        /// </summary>
        public static string CompanionFeatures_Title {
            get {
                return ResourceManager.GetString("CompanionFeatures_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Setup package not available.
        /// </summary>
        public static string CompanionProduct_BundleNotAvailable {
            get {
                return ResourceManager.GetString("CompanionProduct_BundleNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} is currently installed at the following location:
        ///
        ///destinationInstallLocation 
        ///
        ///Please wait for the uninstallation of {0} to be completed and click next..
        /// </summary>
        public static string CompanionProduct_UninstallMessage {
            get {
                return ResourceManager.GetString("CompanionProduct_UninstallMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Company name.
        /// </summary>
        public static string CompanyName {
            get {
                return ResourceManager.GetString("CompanyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter you company name.
        /// </summary>
        public static string CompanyName_Title {
            get {
                return ResourceManager.GetString("CompanyName_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Continue to the next page.
        /// </summary>
        public static string DefaultNextButton_ToolTip {
            get {
                return ResourceManager.GetString("DefaultNextButton_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Available formats.
        /// </summary>
        public static string DocPath {
            get {
                return ResourceManager.GetString("DocPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Done.
        /// </summary>
        public static string DoneButton_Title {
            get {
                return ResourceManager.GetString("DoneButton_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        public static string DoneButton_ToolTip {
            get {
                return ResourceManager.GetString("DoneButton_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SpecialChars are not allowed..
        /// </summary>
        public static string Error_SpecialCharactersNotAllowed {
            get {
                return ResourceManager.GetString("Error_SpecialCharactersNotAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Less.
        /// </summary>
        public static string GroupExpander_Less {
            get {
                return ResourceManager.GetString("GroupExpander_Less", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More.
        /// </summary>
        public static string GroupExpander_More {
            get {
                return ResourceManager.GetString("GroupExpander_More", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Install.
        /// </summary>
        public static string InstallButton_Title {
            get {
                return ResourceManager.GetString("InstallButton_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View the Single-User Product License Agreement.
        /// </summary>
        public static string InstallDirectory_LicenseCheckBoxTooltip {
            get {
                return ResourceManager.GetString("InstallDirectory_LicenseCheckBoxTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to review the license text.
        /// </summary>
        public static string InstallDirectory_LicenseHyperlinkTooltip {
            get {
                return ResourceManager.GetString("InstallDirectory_LicenseHyperlinkTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose the types of formats you would like to generate while using Local Caption.
        /// </summary>
        public static string InstallSelection_Description {
            get {
                return ResourceManager.GetString("InstallSelection_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid path.
        /// </summary>
        public static string InvalidPath {
            get {
                return ResourceManager.GetString("InvalidPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License.
        /// </summary>
        public static string License_Title {
            get {
                return ResourceManager.GetString("License_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to By checking this box, you accept the Single-User Product License Agreement.
        ///It is recommended that you review the agreement before continuing.
        ///.
        /// </summary>
        public static string LicenseReviewAcceptMsg {
            get {
                return ResourceManager.GetString("LicenseReviewAcceptMsg", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Proceed to the next step.
        /// </summary>
        public static string NextButton_ToolTip {
            get {
                return ResourceManager.GetString("NextButton_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Next.
        /// </summary>
        public static string NextButton_Title {
            get {
                return ResourceManager.GetString("NextButton_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Installation file path.
        /// </summary>
        public static string PackageCache_Title {
            get {
                return ResourceManager.GetString("PackageCache_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destination directory of the installation files.
        ///(Do not install software, only copy and extract.).
        /// </summary>
        public static string PackageCache_ToolTip {
            get {
                return ResourceManager.GetString("PackageCache_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &quot;Local Caption&quot; configuration.
        /// </summary>
        public static string Product_ConfigurationTitle {
            get {
                return ResourceManager.GetString("Product_ConfigurationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have an older version of Local Caption installed.
        ///Click Next to update Local Caption..
        /// </summary>
        public static string ProductUpdateMessage {
            get {
                return ResourceManager.GetString("ProductUpdateMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run Context Capture editor as a module of Lumen RT.
        /// </summary>
        public static string RunContextCaptureWelvaLixModuleOf_Label {
            get {
                return ResourceManager.GetString("RunContextCaptureWelvaLixModuleOf_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usage of Context Capture Editor is complementary..
        /// </summary>
        public static string UsageOfContextCaptureEditorIsComplementary_Text {
            get {
                return ResourceManager.GetString("UsageOfContextCaptureEditorIsComplementary_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Available formats.
        /// </summary>
        public static string UserDocPath {
            get {
                return ResourceManager.GetString("UserDocPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Username.
        /// </summary>
        public static string UserName {
            get {
                return ResourceManager.GetString("UserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter your Windows username and password.
        /// </summary>
        public static string UserName_Title {
            get {
                return ResourceManager.GetString("UserName_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You choose to run context capture editor on your machine, by creating an account or using a username / password to connect to a cloud computing accounts or on a different computer on your network.
        ///Please see documentation for more information..
        /// </summary>
        public static string YouChooseToRunContextCaptureEditor_Text {
            get {
                return ResourceManager.GetString("YouChooseToRunContextCaptureEditor_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You run context capture editor on a different machine than the one you are actually setup on. Please check settings.
        /// </summary>
        public static string YouRunContextCaptureEditorOnADifferentMachine_Text {
            get {
                return ResourceManager.GetString("YouRunContextCaptureEditorOnADifferentMachine_Text", resourceCulture);
            }
        }
    }
}
