/*
 * Exposes the setup application's UI strings as static read-only properties, each fetched by key
 * from one embedded resource table. The first read of any string creates the shared
 * ResourceManager and caches it in a static field, and later reads reuse it. Every string property
 * passes its own name as the key text, together with the shared Culture value, to GetString.
 * Setting Culture therefore changes the language of every read made afterwards. No property caches
 * its string, so each read repeats the lookup. When Culture is left null, the lookup uses the
 * calling thread's current UI culture.
 */
namespace Ixtador.Setup.BA.Resources {
    /// <summary>
    /// Holds no instance state. Every member is static and the constructor is internal, so callers
    /// read strings through the type name. The debugger attribute makes stepping skip these getters
    /// when only user code is being debugged.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings_1033 {
        
        /// <summary>
        /// Cached lookup object. It is null until ResourceManager is first read, and once set it
        /// stays set for the life of the process, since nothing in this class resets it.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture passed to every lookup. It defaults to null, which makes ResourceManager use the
        /// current thread's UI culture at the moment of each read rather than a fixed culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The empty constructor is not public, so code outside the assembly cannot create an
        /// instance. The suppression attribute silences the analyzer warning about code that
        /// nothing calls.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings_1033() {
        }
        
        /// <summary>
        /// The editor attribute keeps this property out of routine completion lists. Reading it is
        /// the only path by which any string property below reaches the resource data.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // ReferenceEquals keeps any overloaded equality operator out of the null test.
                // Only a read that finds the field still null builds a manager.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource name exactly, including its
                    // hyphen, even though the class name uses an underscore. A mismatch does not
                    // show up here. It surfaces on the first GetString call, which throws
                    // MissingManifestResourceException when no resource set can be found for the
                    // requested culture or its fallbacks. Lookups for other cultures use this same
                    // base name in this same assembly.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ixtador.Setup.BA.Resources.Strings-1033", typeof(Strings_1033).Assembly);
                    resourceMan = temp;
                }
                // Returns the cached instance, so every string property shares one manager and the
                // resource sets it has already loaded.
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Both the getter and the setter go straight to the static field, so the value is shared
        /// by every caller in the process.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // An assignment affects only reads made after it, because no string is cached. Text
            // already read and shown keeps its old language. Assigning null restores lookup by the
            // thread's UI culture.
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Every string property follows one pattern: the key literal equals the property name, and
        /// the lookup is case-sensitive. Renaming a property without renaming its resource entry,
        /// or the reverse, still builds, but the getter then returns null. A key absent from the
        /// chosen culture falls back through parent cultures to the neutral resources before null
        /// is returned.
        /// </summary>
        public static string CancelCommand_Label {
            get {
                return ResourceManager.GetString("CancelCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Most commands come as a _Label and _ToolTip pair. A few differ: LogFileCommand has a
        /// Label plus Desc1 and Desc2, while InstallDirCommand and LaunchHomePageCommand have only
        /// a ToolTip. A caller expecting a pair must check that both keys exist.
        /// </summary>
        public static string CancelCommand_ToolTip {
            get {
                return ResourceManager.GetString("CancelCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string CloseCommand_Label {
            get {
                return ResourceManager.GetString("CloseCommand_Label", resourceCulture);
            }
        }
        
        public static string CloseCommand_ToolTip {
            get {
                return ResourceManager.GetString("CloseCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Failure_E310 and Failure_E313 groups each split one message into a cause, a
        /// resolution and a link label. The E313 resolution keys end in _Lite, and that suffix is
        /// part of the key text, so it must be kept when reading or renaming them.
        /// </summary>
        public static string Failure_E310_Cause {
            get {
                return ResourceManager.GetString("Failure_E310_Cause", resourceCulture);
            }
        }
        
        public static string Failure_E310_Resolution {
            get {
                return ResourceManager.GetString("Failure_E310_Resolution", resourceCulture);
            }
        }
        
        public static string Failure_E310_ResolutionUrlLabel {
            get {
                return ResourceManager.GetString("Failure_E310_ResolutionUrlLabel", resourceCulture);
            }
        }
        
        public static string Failure_E313_Cause {
            get {
                return ResourceManager.GetString("Failure_E313_Cause", resourceCulture);
            }
        }
        
        public static string Failure_E313_Resolution_Lite {
            get {
                return ResourceManager.GetString("Failure_E313_Resolution_Lite", resourceCulture);
            }
        }
        
        public static string Failure_E313_ResolutionUrlLabel_Lite {
            get {
                return ResourceManager.GetString("Failure_E313_ResolutionUrlLabel_Lite", resourceCulture);
            }
        }
        
        public static string InstallCommand_Label {
            get {
                return ResourceManager.GetString("InstallCommand_Label", resourceCulture);
            }
        }
        
        public static string InstallCommand_ToolTip {
            get {
                return ResourceManager.GetString("InstallCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string InstallDir_Destination {
            get {
                return ResourceManager.GetString("InstallDir_Destination", resourceCulture);
            }
        }
        
        public static string InstallDirCommand_ToolTip {
            get {
                return ResourceManager.GetString("InstallDirCommand_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// The IVM_Applied_ and IVM_Failed_ groups run in parallel, with one key per action plus an
        /// UnknownAction entry in each. IVM_Failed_ adds Canceled and Unexpected, which have no
        /// Applied counterpart. A caller choosing a key by action needs both groups to stay in
        /// step.
        /// </summary>
        public static string IVM_Applied_Install {
            get {
                return ResourceManager.GetString("IVM_Applied_Install", resourceCulture);
            }
        }
        
        public static string IVM_Applied_Repair {
            get {
                return ResourceManager.GetString("IVM_Applied_Repair", resourceCulture);
            }
        }
        
        public static string IVM_Applied_Uninstall {
            get {
                return ResourceManager.GetString("IVM_Applied_Uninstall", resourceCulture);
            }
        }
        
        public static string IVM_Applied_UnknownAction {
            get {
                return ResourceManager.GetString("IVM_Applied_UnknownAction", resourceCulture);
            }
        }
        
        public static string IVM_Applied_Update {
            get {
                return ResourceManager.GetString("IVM_Applied_Update", resourceCulture);
            }
        }
        
        /// <summary>
        /// These keys keep a lowercase letter after IVM_, as do the maintenanceWarning, tsWarning
        /// and welcomeDescription groups. Because the lookup is case-sensitive, that casing must be
        /// preserved exactly.
        /// </summary>
        public static string IVM_downgradeDescription_1 {
            get {
                return ResourceManager.GetString("IVM_downgradeDescription_1", resourceCulture);
            }
        }
        
        public static string IVM_downgradeDescription_2 {
            get {
                return ResourceManager.GetString("IVM_downgradeDescription_2", resourceCulture);
            }
        }
        
        public static string IVM_Failed_Canceled {
            get {
                return ResourceManager.GetString("IVM_Failed_Canceled", resourceCulture);
            }
        }
        
        public static string IVM_Failed_Install {
            get {
                return ResourceManager.GetString("IVM_Failed_Install", resourceCulture);
            }
        }
        
        public static string IVM_Failed_Repair {
            get {
                return ResourceManager.GetString("IVM_Failed_Repair", resourceCulture);
            }
        }
        
        public static string IVM_Failed_Unexpected {
            get {
                return ResourceManager.GetString("IVM_Failed_Unexpected", resourceCulture);
            }
        }
        
        public static string IVM_Failed_Uninstall {
            get {
                return ResourceManager.GetString("IVM_Failed_Uninstall", resourceCulture);
            }
        }
        
        public static string IVM_Failed_UnknownAction {
            get {
                return ResourceManager.GetString("IVM_Failed_UnknownAction", resourceCulture);
            }
        }
        
        public static string IVM_Failed_Update {
            get {
                return ResourceManager.GetString("IVM_Failed_Update", resourceCulture);
            }
        }
        
        public static string IVM_LaunchFolderDescription {
            get {
                return ResourceManager.GetString("IVM_LaunchFolderDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// Unlike its neighbours in the maintenanceWarning group, this key has an uppercase M after
        /// IVM_. It is a separate key and must be read exactly as spelled.
        /// </summary>
        public static string IVM_MaintenanceRequirementMessage {
            get {
                return ResourceManager.GetString("IVM_MaintenanceRequirementMessage", resourceCulture);
            }
        }
        
        public static string IVM_maintenanceWarningDescription {
            get {
                return ResourceManager.GetString("IVM_maintenanceWarningDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// The _Conflict, _Error and _NoConflict variants mirror those of IVM_tsWarningDescription
        /// further down. The maintenance group also has a LicServerOld variant that the ts group
        /// lacks.
        /// </summary>
        public static string IVM_maintenanceWarningDescription_Conflict {
            get {
                return ResourceManager.GetString("IVM_maintenanceWarningDescription_Conflict", resourceCulture);
            }
        }
        
        public static string IVM_maintenanceWarningDescription_Error {
            get {
                return ResourceManager.GetString("IVM_maintenanceWarningDescription_Error", resourceCulture);
            }
        }
        
        public static string IVM_maintenanceWarningDescription_LicServerOld {
            get {
                return ResourceManager.GetString("IVM_maintenanceWarningDescription_LicServerOld", resourceCulture);
            }
        }
        
        public static string IVM_maintenanceWarningDescription_NoConflict {
            get {
                return ResourceManager.GetString("IVM_maintenanceWarningDescription_NoConflict", resourceCulture);
            }
        }
        
        /// <summary>
        /// The base IVM_tsWarningDescription key and its three suffixed variants are four
        /// independent entries. Reading the base key never falls back to a variant, nor a variant
        /// to the base.
        /// </summary>
        public static string IVM_tsWarningDescription {
            get {
                return ResourceManager.GetString("IVM_tsWarningDescription", resourceCulture);
            }
        }
        
        public static string IVM_tsWarningDescription_Conflict {
            get {
                return ResourceManager.GetString("IVM_tsWarningDescription_Conflict", resourceCulture);
            }
        }
        
        public static string IVM_tsWarningDescription_Error {
            get {
                return ResourceManager.GetString("IVM_tsWarningDescription_Error", resourceCulture);
            }
        }
        
        public static string IVM_tsWarningDescription_NoConflict {
            get {
                return ResourceManager.GetString("IVM_tsWarningDescription_NoConflict", resourceCulture);
            }
        }
        
        public static string IVM_welcomeDescription_Install {
            get {
                return ResourceManager.GetString("IVM_welcomeDescription_Install", resourceCulture);
            }
        }
        
        public static string IVM_welcomeDescription_Upgrade {
            get {
                return ResourceManager.GetString("IVM_welcomeDescription_Upgrade", resourceCulture);
            }
        }
        
        /// <summary>
        /// The language-choice strings are translated through the same Culture as everything else.
        /// Text shown before Culture is changed stays in the earlier language until it is read
        /// again.
        /// </summary>
        public static string LanguageContinueCommand_Label {
            get {
                return ResourceManager.GetString("LanguageContinueCommand_Label", resourceCulture);
            }
        }
        
        public static string LanguageContinueCommand_ToolTip {
            get {
                return ResourceManager.GetString("LanguageContinueCommand_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// The numeric suffixes on the LanguageDescription keys are part of the key text and are
        /// listed in string order, not numeric order. A caller building a key from a number must
        /// format it exactly as these keys spell it, with no padding.
        /// </summary>
        public static string LanguageDescription_10 {
            get {
                return ResourceManager.GetString("LanguageDescription_10", resourceCulture);
            }
        }
        
        public static string LanguageDescription_1033 {
            get {
                return ResourceManager.GetString("LanguageDescription_1033", resourceCulture);
            }
        }
        
        public static string LanguageDescription_1046 {
            get {
                return ResourceManager.GetString("LanguageDescription_1046", resourceCulture);
            }
        }
        
        public static string LanguageDescription_12 {
            get {
                return ResourceManager.GetString("LanguageDescription_12", resourceCulture);
            }
        }
        
        public static string LanguageDescription_2052 {
            get {
                return ResourceManager.GetString("LanguageDescription_2052", resourceCulture);
            }
        }
        
        public static string LanguageDescription_7 {
            get {
                return ResourceManager.GetString("LanguageDescription_7", resourceCulture);
            }
        }
        
        public static string LaunchCommand_Label {
            get {
                return ResourceManager.GetString("LaunchCommand_Label", resourceCulture);
            }
        }
        
        public static string LaunchCommand_ToolTip {
            get {
                return ResourceManager.GetString("LaunchCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string LaunchHomePageCommand_ToolTip {
            get {
                return ResourceManager.GetString("LaunchHomePageCommand_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// The UserTerms entries sit out of alphabetical order, between the Launch and LogFile
        /// groups. Order has no effect on lookup, which is by key only.
        /// </summary>
        public static string UserTerms_Checkbox {
            get {
                return ResourceManager.GetString("UserTerms_Checkbox", resourceCulture);
            }
        }
        
        public static string UserTerms_Link {
            get {
                return ResourceManager.GetString("UserTerms_Link", resourceCulture);
            }
        }
        
        public static string LogFileCommand_Desc1 {
            get {
                return ResourceManager.GetString("LogFileCommand_Desc1", resourceCulture);
            }
        }
        
        public static string LogFileCommand_Desc2 {
            get {
                return ResourceManager.GetString("LogFileCommand_Desc2", resourceCulture);
            }
        }
        
        public static string LogFileCommand_Label {
            get {
                return ResourceManager.GetString("LogFileCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Twelve LongMonthName keys carry the suffixes 1 to 12 and are ordered as strings, so 10,
        /// 11 and 12 come right after 1. A key built from the number 7, for example, gives
        /// LongMonthName_7. Only the suffixes 1 through 12 have properties here.
        /// </summary>
        public static string LongMonthName_1 {
            get {
                return ResourceManager.GetString("LongMonthName_1", resourceCulture);
            }
        }
        
        public static string LongMonthName_10 {
            get {
                return ResourceManager.GetString("LongMonthName_10", resourceCulture);
            }
        }
        
        public static string LongMonthName_11 {
            get {
                return ResourceManager.GetString("LongMonthName_11", resourceCulture);
            }
        }
        
        public static string LongMonthName_12 {
            get {
                return ResourceManager.GetString("LongMonthName_12", resourceCulture);
            }
        }
        
        public static string LongMonthName_2 {
            get {
                return ResourceManager.GetString("LongMonthName_2", resourceCulture);
            }
        }
        
        public static string LongMonthName_3 {
            get {
                return ResourceManager.GetString("LongMonthName_3", resourceCulture);
            }
        }
        
        public static string LongMonthName_4 {
            get {
                return ResourceManager.GetString("LongMonthName_4", resourceCulture);
            }
        }
        
        public static string LongMonthName_5 {
            get {
                return ResourceManager.GetString("LongMonthName_5", resourceCulture);
            }
        }
        
        public static string LongMonthName_6 {
            get {
                return ResourceManager.GetString("LongMonthName_6", resourceCulture);
            }
        }
        
        public static string LongMonthName_7 {
            get {
                return ResourceManager.GetString("LongMonthName_7", resourceCulture);
            }
        }
        
        public static string LongMonthName_8 {
            get {
                return ResourceManager.GetString("LongMonthName_8", resourceCulture);
            }
        }
        
        public static string LongMonthName_9 {
            get {
                return ResourceManager.GetString("LongMonthName_9", resourceCulture);
            }
        }
        
        /// <summary>
        /// MaintenanceWarning_Label is a separate key from the IVM_maintenanceWarningDescription
        /// group and is translated on its own.
        /// </summary>
        public static string MaintenanceWarning_Label {
            get {
                return ResourceManager.GetString("MaintenanceWarning_Label", resourceCulture);
            }
        }
        
        public static string Messagebox_CancelWarning {
            get {
                return ResourceManager.GetString("Messagebox_CancelWarning", resourceCulture);
            }
        }
        
        public static string Messagebox_InvalidInstallDir {
            get {
                return ResourceManager.GetString("Messagebox_InvalidInstallDir", resourceCulture);
            }
        }
        
        public static string Misc_To {
            get {
                return ResourceManager.GetString("Misc_To", resourceCulture);
            }
        }
        
        public static string Misc_Version {
            get {
                return ResourceManager.GetString("Misc_Version", resourceCulture);
            }
        }
        
        public static string ModifyView_Message {
            get {
                return ResourceManager.GetString("ModifyView_Message", resourceCulture);
            }
        }
        
        /// <summary>
        /// This Path is a resource key, not a file-system path. Inside this class, the simple name
        /// Path refers to this property, so file-system code placed here would need System.IO.Path
        /// written out in full.
        /// </summary>
        public static string Path {
            get {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }
        
        public static string PathNotRooted {
            get {
                return ResourceManager.GetString("PathNotRooted", resourceCulture);
            }
        }
        
        public static string PreUninstallCommand_Label {
            get {
                return ResourceManager.GetString("PreUninstallCommand_Label", resourceCulture);
            }
        }
        
        public static string PreUninstallCommand_ToolTip {
            get {
                return ResourceManager.GetString("PreUninstallCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string ProgressView_ProgressLabel {
            get {
                return ResourceManager.GetString("ProgressView_ProgressLabel", resourceCulture);
            }
        }
        
        /// <summary>
        /// The PVM_ProgressDescription group uses the same action list as the IVM_Applied_ and
        /// IVM_Failed_ groups: Install, Repair, Uninstall, Update and UnknownAction. Adding an
        /// action to one group without the others leaves the sets uneven.
        /// </summary>
        public static string PVM_ProgressDescription_Install {
            get {
                return ResourceManager.GetString("PVM_ProgressDescription_Install", resourceCulture);
            }
        }
        
        public static string PVM_ProgressDescription_Repair {
            get {
                return ResourceManager.GetString("PVM_ProgressDescription_Repair", resourceCulture);
            }
        }
        
        public static string PVM_ProgressDescription_Uninstall {
            get {
                return ResourceManager.GetString("PVM_ProgressDescription_Uninstall", resourceCulture);
            }
        }
        
        public static string PVM_ProgressDescription_UnknownAction {
            get {
                return ResourceManager.GetString("PVM_ProgressDescription_UnknownAction", resourceCulture);
            }
        }
        
        public static string PVM_ProgressDescription_Update {
            get {
                return ResourceManager.GetString("PVM_ProgressDescription_Update", resourceCulture);
            }
        }
        
        /// <summary>
        /// PVM_StatusPreparing has no per-action variants, so the same text is returned whatever
        /// action is running.
        /// </summary>
        public static string PVM_StatusPreparing {
            get {
                return ResourceManager.GetString("PVM_StatusPreparing", resourceCulture);
            }
        }
        
        public static string RepairCommand_Label {
            get {
                return ResourceManager.GetString("RepairCommand_Label", resourceCulture);
            }
        }
        
        public static string RepairCommand_ToolTip {
            get {
                return ResourceManager.GetString("RepairCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string RestartCommand_Label {
            get {
                return ResourceManager.GetString("RestartCommand_Label", resourceCulture);
            }
        }
        
        public static string RestartCommand_ToolTip {
            get {
                return ResourceManager.GetString("RestartCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string RestartDescription {
            get {
                return ResourceManager.GetString("RestartDescription", resourceCulture);
            }
        }
        
        public static string ReturnLicensesCommand_Label {
            get {
                return ResourceManager.GetString("ReturnLicensesCommand_Label", resourceCulture);
            }
        }
        
        public static string ReturnLicensesCommand_ToolTip {
            get {
                return ResourceManager.GetString("ReturnLicensesCommand_ToolTip", resourceCulture);
            }
        }
        
        public static string SelectALanguage_Label {
            get {
                return ResourceManager.GetString("SelectALanguage_Label", resourceCulture);
            }
        }
        
        public static string SelectALanguage_ToolTip {
            get {
                return ResourceManager.GetString("SelectALanguage_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title is read on demand like every other string. A window title captured before Culture
        /// changes keeps its old text until this property is read again.
        /// </summary>
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        public static string TryAgainCommand_Label {
            get {
                return ResourceManager.GetString("TryAgainCommand_Label", resourceCulture);
            }
        }
        
        public static string TryAgainCommand_ToolTip {
            get {
                return ResourceManager.GetString("TryAgainCommand_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// TSConflict_Checkbox and TSLabel_Status use uppercase TS, unlike the IVM_ts keys. Because
        /// the lookup is case-sensitive, the two spellings name separate entries.
        /// </summary>
        public static string TSConflict_Checkbox {
            get {
                return ResourceManager.GetString("TSConflict_Checkbox", resourceCulture);
            }
        }
        
        public static string TSLabel_Status {
            get {
                return ResourceManager.GetString("TSLabel_Status", resourceCulture);
            }
        }
        
        public static string UninstallCommand_Label {
            get {
                return ResourceManager.GetString("UninstallCommand_Label", resourceCulture);
            }
        }
        
        public static string UninstallCommand_ToolTip {
            get {
                return ResourceManager.GetString("UninstallCommand_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// As with every getter here, a missing entry yields null rather than an exception, as long
        /// as the resource set itself can be found.
        /// </summary>
        public static string UpgradeCommand_Label {
            get {
                return ResourceManager.GetString("UpgradeCommand_Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// A new string is added as another property of this same shape, and its key literal must
        /// be identical to an entry in the resource table.
        /// </summary>
        public static string UpgradeCommand_ToolTip {
            get {
                return ResourceManager.GetString("UpgradeCommand_ToolTip", resourceCulture);
            }
        }
    }
}
