/*
 * Holds the state of a WiX bootstrapper application's setup, using the engine's string variables
 * as the shared store. The constructor loads the layout settings file and
 * BootstrapperApplicationData.xml, then the .wxl strings, the layout directory, the command-line
 * key=value arguments, the derived per-package ".AddLocal" feature lists, the user-added packages
 * and the extension DLLs, in that order, because each later step reads what an earlier one set.
 * SafeStringVariable and ExpandStringVariables resolve "[Name]" references through the engine, and
 * layout properties copy engine values back when the layout is saved. PlannedAction is guarded by
 * a static lock and raises PlannedActionChanged. BeforePlan runs the view model's pre-plan work
 * once, on a background thread, and reports back through BeforePlanCompleteCallBack. Other members
 * search the registry for related bundles, keep the list of products installed by the bundle, and
 * build error messages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.ComponentModel;
using System.Xml.Serialization;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Text.RegularExpressions;
using WixInstallBA.LayoutUtil;
using System.Threading;
using System.Xml;
using WixInstallBA.Properties;
using SetupPagesLib;
using System.Text;

namespace WixInstallBA
{
    public partial class SetupModel
    {
        // The setup's view model, which the bootstrapper application holds.
        static SetupViewModel SetupViewModel => WixInstallBA.SetupViewModel;
        /// <summary>
        /// Static, so every SetupModel instance serializes its PlannedAction reads and writes on
        /// this one lock.
        /// </summary>
        private static readonly Object _plannedActionMutex = new Object();

        private const string wixInstallDirectoryVariable = "InstallDirectory";
        /// <summary>
        /// Engine variable that LayoutDirectory reads and writes; LoadLayoutSettings first seeds it
        /// from the "LayoutDirectory" variable.
        /// </summary>
        private const string wixLayoutDirectoryVariable = "WixBundleLayoutDirectory";
        /// <summary>
        /// Engine variable read by LogFilePath.
        /// </summary>
        private const string wixLogPathVariable = "WixBundleLog";
        /// <summary>
        /// Engine variable the constructor sets to the folder of the running assembly; it is the
        /// base folder for the fallback layout file, BootstrapperApplicationData.xml, the .wxl
        /// files, the extension DLLs and the temporary added-package XML.
        /// </summary>
        public const string wixExtractedTempFolder = "WixExtractedTempFolder";

        /// <summary>
        /// Fallback layout file, looked for in the extraction folder when no .lyt file is found in
        /// the current directory.
        /// </summary>
        public const string LayoutSettingsFileName = "Setup.lyt";
        /// <summary>
        /// Used in three places: it is read from the current directory, rewritten into the
        /// extraction folder, and written into the layout directory by SaveLayoutSettings.
        /// </summary>
        public const string addOnPackageFileName = "AddedPackages.xml";
        /// <summary>
        /// Engine variable holding a semicolon-separated list of product ids, kept in lower case by
        /// AddToProductInstalledByBundle.
        /// </summary>
        public const string ProductsInstalledByBundle = "ProductsInstalledByBundle";

        /// <summary>
        /// Source variable whose value LoadLayoutSettings copies into WixBundleLayoutDirectory.
        /// </summary>
        private const string bundleLayoutDirectoryVariable = "LayoutDirectory";

        /// <summary>
        /// Maps a String element's Id to its text; when two .wxl files define the same Id, the file
        /// loaded later wins.
        /// </summary>
        private Dictionary<string, string> _localizabelStringsFromWxl = new Dictionary<string, string>();
        /// <summary>
        /// Backing field for Result; once it holds a negative value, only another negative value
        /// can replace it.
        /// </summary>
        private int _result;
        private LaunchAction _plannedAction;
        /// <summary>
        /// Filled by LoadBeExtensions with every *.beext.dll found in the extraction folder.
        /// </summary>
        internal BeBoostrapperExtensions BeBoostrapperExtensions = new BeBoostrapperExtensions();

        private const string _customRelatedBundleGuidPropertyName = "BeCustomRelatedBundleGuid";
        private const string _customRelatedBundleProviderPropertyName = "WixBundleProviderKey";
        private const string _bentleyBundleBuildTypePropertyName = "BeBundleBuildType";
        /// <summary>
        /// Registry path under HKLM that holds one subkey per related bundle; both registry lookups
        /// below read from it.
        /// </summary>
        private const string _bentleyBundleRelationshipRegKey = @"Software\Bentley\BundleCustomRelationShip";
        /// <summary>
        /// Built last in the constructor; when it reports debug installation mode, its planned
        /// action overrides the default.
        /// </summary>
        public readonly DebugParameters DebugParameters;
        /// <summary>
        /// Raised from the PlannedAction setter with the new value, while the planned-action lock
        /// is held.
        /// </summary>
        public LaunchActionChanged PlannedActionChanged;
        /// <summary>
        /// Raised from the background pre-plan thread once the view model's BeforePlan has
        /// returned.
        /// </summary>
        internal BeforePlanComplete BeforePlanCompleteCallBack;
        /// <summary>
        /// Raised by SetStringVariable, and only when the stored value actually changes.
        /// </summary>
        public BundlePropertyChanged BundlePropertyChanged;

        /// <summary>
        /// Cache filled by UICultureInfo on first access and then reused.
        /// </summary>
        private CultureInfo _uiCultureInfo = null;
        /// <summary>
        /// Set once by BeforePlan and never cleared, so the pre-plan work runs at most once per
        /// instance.
        /// </summary>
        private Thread _beforePlanThread = null;

        #region Construction/Intialization

        /// <summary>
        /// The order of the steps matters: layout settings and application data must exist before
        /// strings, arguments, AddLocal lists and added packages are processed, and the debug
        /// parameters come last so they can override PlannedAction.
        /// </summary>
        public SetupModel(BootstrapperApplication wixBoostrapperApp)
        {
            // Starts at 0, a non-negative value, so any later negative Result is kept.
            Result = 0;

            BootStrapperApplication = wixBoostrapperApp;
            ResolveSourcePreRequisiteService = new ResolveSource_PreReqService();
            // The process name plus ".lyt"; for a process named "Setup" this is "Setup.lyt", the
            // first layout file looked for in the current directory.
            DeploymentSettingsFileName = System.Diagnostics.Process.GetCurrentProcess().ProcessName + ".lyt";

            // CodeBase is a file URI, and LocalPath turns it into a plain path; the parent folder
            // of the assembly becomes the extraction folder.
            string executablePath = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
            Engine.StringVariables[wixExtractedTempFolder] = Directory.GetParent(executablePath).FullName;
            // Records the working directory, where both the layout file and AddedPackages.xml are
            // looked up.
            Engine.StringVariables["BundleCurrentPath"] = Directory.GetCurrentDirectory();

            // setting Layout Files
            LoadLayoutSettings();

            // Must follow LoadLayoutSettings, because the list of .wxl file names comes from
            // LayoutSettings.
            LoadLocalizableStrings();

            // A layout directory given on the command line wins over the variable; the setter
            // writes WixBundleLayoutDirectory and replaces the value LoadLayoutSettings seeded.
            LayoutDirectory = !String.IsNullOrEmpty(BootStrapperApplication.Command.LayoutDirectory) ? BootStrapperApplication.Command.LayoutDirectory : SafeStringVariable(bundleLayoutDirectoryVariable);

            // Runs after the layout has been loaded, so an argument whose key names a layout
            // property updates that property instead of creating an engine variable.
            ParseCommandLineArguments();

            // Runs after the arguments, so a "<Package>.AddLocal=..." argument already sits in the
            // engine and stops the derived value from being computed.
            AddFeatureAddLocalProperties();

            // Runs after the AddLocal step, so the packages appended here get no derived
            // ".AddLocal" property.
            LoadUsersAddedPackageInstaller();

            LoadBeExtensions();

            this.DebugParameters = new DebugParameters(Engine);
            // The setter also publishes BePlannedAction and raises PlannedActionChanged.
            if (this.DebugParameters.IsDebugInstallationMode)
                this.PlannedAction = this.DebugParameters.PlannedAction;
        }

        private void LoadBeExtensions()
        {
            // Returns quietly when the extraction folder is unknown or missing; any exception
            // while listing or loading is logged, and it stops the remaining loads.
            string extractedTempFolder = SafeStringVariable(SetupModel.wixExtractedTempFolder);
            if (String.IsNullOrEmpty(extractedTempFolder) || !Directory.Exists(extractedTempFolder))
                return;

            try
            {
                string[] beExtFiles = Directory.GetFiles(extractedTempFolder, "*.beext.dll");
                if (beExtFiles.Count() <= 0)
                    return;

                foreach (string beExtFile in beExtFiles)
                    this.BeBoostrapperExtensions.LoadExtension(beExtFile);
            }
            catch (Exception ex)
            {
                Engine.Log(LogLevel.Error, String.Format("Failed to load extensions with error {0}", ex.Message));
            }
        }

        #endregion Construction/Intialization

        #region Setting and Getting Layout settings
        /// <summary>
        /// Checks conditions only for Install; for other actions, or when there are no conditions,
        /// it returns true with an empty message. The conditions are evaluated in order, and the
        /// first false one is logged, has its message expanded into the out parameter, and makes
        /// the method return false.
        /// </summary>
        public bool EvaluateWixBAConditions(out string message)
        {
            message = String.Empty;

            if (this.PlannedAction != LaunchAction.Install)
                return true;

            if (BootstrapperApplicationData.WixBalCondition == null)
                return true;

            if (BootstrapperApplicationData.WixBalCondition.Count() == 0)
                return true;

            foreach (BootstrapperApplicationDataWixBalCondition balCondition in BootstrapperApplicationData.WixBalCondition)
            {
                try
                {
                    if (!this.Engine.EvaluateCondition(balCondition.Condition))
                    {
                        Engine.Log(LogLevel.Standard, String.Format("Failed to install with Condition {0}", balCondition.Condition));
                        message = ExpandStringVariables(balCondition.Message);
                        return false;
                    }
                }
                catch
                {
                    // A condition that throws while being evaluated is only logged; it counts as
                    // passed and the loop goes on to the next one.
                    this.Engine.Log(LogLevel.Error, String.Format("Failed to evaluate condition: {0}", balCondition.Condition));
                }
            }
            return true;
        }
        /// <summary>
        /// Load AddedPacages.xml
        /// </summary>
        private void LoadUsersAddedPackageInstaller()
        {
            // Reads AddedPackages.xml from the current directory and turns each entry into a
            // non-vital, uncompressed package with zero sizes. It then expands the entries'
            // parameters, writes the result to the extraction folder, and publishes both file
            // paths as engine variables.
            string addedPackageXmlFilePath = Path.Combine(Directory.GetCurrentDirectory(), addOnPackageFileName);
            if (!File.Exists(addedPackageXmlFilePath))
                return;

            Packages packages = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Packages));
                StreamReader reader = new StreamReader(addedPackageXmlFilePath);
                packages = (Packages)serializer.Deserialize(reader);

                if (packages == null)
                    return;

                if (packages.MsiPackage == null)
                    return;

                if (packages.MsiPackage.Count == 0)
                    return;

                //Adding PackagePropertiesInfo
                foreach (PackagesDetails packageInfo in packages.MsiPackage)
                {
                    // The type is chosen by extension, ignoring case: "C:\Pkgs\Tool.MSI" gives
                    // "msi", and anything else, such as "tool.exe" or "tool.cab", gives "exe".
                    BootstrapperApplicationDataWixPackageProperties packageProperties = new BootstrapperApplicationDataWixPackageProperties();
                    packageProperties.Compressed = "no";
                    packageProperties.Description = packageInfo.SourcePath + " " + packageInfo.Parameters;
                    packageProperties.DisplayName = Path.GetFileName(packageInfo.SourcePath);
                    packageProperties.DownloadSize = 0;
                    packageProperties.InstalledSize = 0;
                    packageProperties.Package = packageInfo.Id;
                    packageProperties.PackageSize = 0;
                    packageProperties.PackageType = (packageInfo.SourcePath.ToLower().EndsWith(".msi")) ? "msi" : "exe";
                    packageProperties.Vital = "no";

                    // WixPackageProperties is an array, so each package is added by copying it
                    // into a list and back; if the array is null, the list constructor throws and
                    // the catch below ends the whole step.
                    List<BootstrapperApplicationDataWixPackageProperties> list = new List<BootstrapperApplicationDataWixPackageProperties>(this.BootstrapperApplicationData.WixPackageProperties);
                    list.Add(packageProperties);
                    this.BootstrapperApplicationData.WixPackageProperties = list.ToArray();
                }
            }
            catch
            {
                // Any read or deserialization failure abandons the step, and no engine variables
                // are set.
                return;
            }
            if (packages == null)
                return;

            foreach (PackagesDetails packageInfo in packages.MsiPackage)
            {
                // "[Name]" references are resolved now, so the temporary copy holds final
                // parameter values.
                packageInfo.Parameters = ExpandStringVariables(packageInfo.Parameters);
            }
            try
            {
                // save temp xml in extraction directory
                XmlSerializer writeSerializer = new XmlSerializer(typeof(Packages));
                // Overwrites any earlier temporary copy in the extraction folder.
                StreamWriter writer = new StreamWriter(AddedPackageXmlTempPath);
                writeSerializer.Serialize(writer, packages);
                writer.Close();
            }
            catch
            {
                return;
            }
            // The engine variables are published only when the temporary file really exists.
            if (!File.Exists(AddedPackageXmlTempPath))
                return;

            // update variables
            Engine.StringVariables["AddedPackageFileXml"] = AddedPackageXmlTempPath;
            // The log-file path is placed next to the temporary XML in the extraction folder.
            Engine.StringVariables["AddedPackageLogFileXml"] = Path.Combine(SafeStringVariable(wixExtractedTempFolder), "AddedPacakgeLogFile.xml");
        }

        /// <summary>
        /// Recomputed on every access, so it follows later changes to the extraction-folder
        /// variable.
        /// </summary>
        public string AddedPackageXmlTempPath { get { return Path.Combine(SafeStringVariable(wixExtractedTempFolder), addOnPackageFileName); } }

        public string DeploymentSettingsFileName { get; private set; }

        public LayoutSettings LayoutSettings { get; private set; }

        public BootstrapperApplicationData BootstrapperApplicationData { get; private set; }
        public bool IsInstallationCacelled { get; set; }

        public BootstrapperApplication BootStrapperApplication { get; private set; }

        public ResolveSource_PreReqService ResolveSourcePreRequisiteService { get; private set; }

        public string LanguageCulture { get; private set; }

        public Command Command
        {
            get { return this.BootStrapperApplication.Command; }
        }

        public Engine Engine
        {
            get { return this.BootStrapperApplication.Engine; }
        }

        /// <summary>
        /// Negative values are always stored, and a non-negative value is stored only while the
        /// current one is not negative. For example, setting -5 and then 0 leaves -5, while setting
        /// -5 and then -3 leaves -3.
        /// </summary>
        public int Result
        {
            get { return _result; }
            set
            {
                if (value < 0)
                    _result = value;
                else
                {
                    if (_result < 0)
                        return;
                    _result = value;
                }
            }
        }

        /// <summary>
        /// Display Type of the window or Display the modify view in Maintenance Mode
        /// </summary>
        public Display Display
        {
            // An uninstall with UI that was started by a related bundle runs without UI. Without
            // layout settings, outside a layout image, or during a Layout action, the command's
            // display is used as given. Otherwise the layout's display and the command's display
            // are compared.
            get
            {
                if (this.PlannedAction == LaunchAction.Uninstall)
                {
                    if (Command.Display != Display.None)
                    {
                        if (this.Command.Relation != RelationType.None)
                            return Display.None;
                    }
                }

                if (this.LayoutSettings == null)
                    return Command.Display;

                if (!this.LayoutSettings.CurrentImageIsLayout)
                    return Command.Display;

                if (this.PlannedAction == LaunchAction.Layout)
                    return Command.Display;

                Display display = StrValueInterpreter.StrToDisplay(this.LayoutSettings.Display);

                // Whichever of the two has the lower enum value is returned, so the layout value
                // can never exceed the command's display.
                return (display <= Command.Display) ? display : Command.Display;
            }
        }

        /// <summary>
        /// The setter acts only on a real change: it stores the value, publishes it as the string
        /// variable BePlannedAction and raises the event, all inside the lock. The lock is
        /// reentrant, so a handler on the same thread may read PlannedAction again.
        /// </summary>
        public LaunchAction PlannedAction
        {
            get
            {
                lock (_plannedActionMutex)
                {
                    return _plannedAction;
                }
            }
            set
            {
                lock (_plannedActionMutex)
                {
                    if (_plannedAction != value)
                    {
                        _plannedAction = value;
                        Engine.StringVariables["BePlannedAction"] = _plannedAction.ToString();
                        OnPlannedActionChanged(_plannedAction);
                    }
                }
            }
        }

        public string RelatedBundle_Id
        {
            get
            {
                string variable = SafeStringVariable("RelatedBundle_Id");
                return (String.IsNullOrEmpty(variable)) ? String.Empty : variable;
            }
            set { Engine.StringVariables["RelatedBundle_Id"] = value; }
        }

        public RelationType RelatedBundle_Type
        {
            // Matches case-insensitively: "addon" and "languagepack" map to Addon, "patch" maps to
            // Patch, and anything else, including an undefined variable, maps to None.
            get
            {
                string variable = SafeStringVariable("RelatedBundle_Type");
                switch (variable.ToLower())
                {
                    case "addon":
                    case "languagepack":
                        return RelationType.Addon;
                    case "patch":
                        return RelationType.Patch;
                }

                return RelationType.None;
            }
        }

        public bool IsWin64Bundle
        {
            // Only the prefix is checked, and an empty value is false: "Yes64" gives true and "No"
            // gives false, but any other non-empty value, such as "1" or "false", gives true.
            get
            {
                string variable = SafeStringVariable("BeWin64Bundle");
                if (String.IsNullOrEmpty(variable))
                    return false;

                if (variable.StartsWith("yes", StringComparison.InvariantCultureIgnoreCase))
                    return true;

                if (variable.StartsWith("no", StringComparison.InvariantCultureIgnoreCase))
                    return false;

                return true;
            }
        }

        public string LayoutDirectory
        {
            // SafeStringVariable already expands the value once, so the outer call resolves one
            // more level of nested "[Name]" references.
            get { return ExpandStringVariables(SafeStringVariable(wixLayoutDirectoryVariable)); }
            set { BootStrapperApplication.Engine.StringVariables[wixLayoutDirectoryVariable] = value; }
        }
        public string LogFilePath
        {
            get { return ExpandStringVariables(SafeStringVariable(wixLogPathVariable)); }
        }

        /// <summary>
        /// Does nothing when no layout settings are loaded. By default it writes to the layout
        /// directory under the deployment file name, for example "&lt;layout&gt;\Setup.lyt", and
        /// gives the layout a fresh GUID before serializing it.
        /// </summary>
        public void SaveLayoutSettings(string layoutSettingsFilePath = "")
        {
            if (String.IsNullOrEmpty(layoutSettingsFilePath))
                layoutSettingsFilePath = System.IO.Path.Combine(this.LayoutDirectory, DeploymentSettingsFileName);

            if (this.LayoutSettings != null)
            {
                //Saving Layout Settings
                this.LayoutSettings.LayoutGUID = WixInstallBA.NewWellFormedGUID();
                // The save handlers attached in LoadLayoutSettings (SaveLayoutAttributes and
                // SavePropertyValues) belong to this object and its properties, and this call
                // comes before serialization.
                this.LayoutSettings.Save();

                XmlSerializer serializer = new XmlSerializer(typeof(LayoutSettings));
                StreamWriter writer = new StreamWriter(layoutSettingsFilePath);
                serializer.Serialize(writer, this.LayoutSettings);
                writer.Close();

                // copy user added packages
                List<PackagesDetails> userAddedPackagesList = new List<PackagesDetails>();
                Packages userAddedPackages = new Packages();
                userAddedPackages.MsiPackage = new List<PackagesDetails>();
                // Each user-added feature's source file is copied into the layout directory, which
                // is created on demand. Missing sources are skipped, and the package is recorded
                // under its lower-case file name as its id.
                foreach (FeatureViewModel fModel in WixInstallBA.SetupViewModel.FeatureNodes)
                {
                    if (fModel.IsThisAddedPackage)
                    {

                        // check if file exists
                        string sourcePath = fModel.AddedPackageSourcePath;
                        if (!File.Exists(sourcePath))
                            continue;

                        // create layout directory if it does not exists
                        if (!Directory.Exists(LayoutDirectory))
                            Directory.CreateDirectory(LayoutDirectory);

                        string fileName = Path.GetFileName(sourcePath);
                        string destPath = Path.Combine(LayoutDirectory, fileName);

                        // copy the files if the file does not already exists
                        try
                        {
                            // An existing file of the same name is kept as it is, and the package
                            // is still recorded.
                            if (!File.Exists(destPath))
                                File.Copy(fModel.AddedPackageSourcePath, destPath);
                        }
                        catch
                        {
                            Engine.Log(LogLevel.Error, String.Format("Cannot copy file from {0} to {1}", fModel.AddedPackageSourcePath, Path.Combine(LayoutDirectory, destPath)));
                            // A failed copy leaves the package out of the saved AddedPackages.xml.
                            continue;
                        }

                        PackagesDetails userAddedPackage = new PackagesDetails();
                        userAddedPackage.Id = fileName.ToLower();
                        // Only the bare file name is stored, because the file now sits in the
                        // layout directory next to this XML.
                        userAddedPackage.SourcePath = fileName;
                        userAddedPackage.Parameters = fModel.CommandLineParameters;

                        userAddedPackagesList.Add(userAddedPackage);
                        userAddedPackages.MsiPackage.Add(userAddedPackage);
                    }
                }

                // save users added packages
                if (userAddedPackagesList.Count > 0)
                {
                    // Written only when at least one package was recorded; otherwise any existing
                    // AddedPackages.xml in the layout directory stays untouched.
                    string packageXmlFilePath = Path.Combine(this.LayoutDirectory, addOnPackageFileName);

                    XmlSerializer packageSerializer = new XmlSerializer(typeof(Packages));
                    TextWriter packageWriter = new StreamWriter(packageXmlFilePath);
                    packageSerializer.Serialize(packageWriter, userAddedPackages);
                    packageWriter.Dispose();
                }
            }
        }

        private void LoadLocalizableStrings()
        {
            // Loads each listed .wxl file from the extraction folder without resolving external
            // resources. LanguageCulture comes from the first file whose root has a non-empty
            // Culture attribute. Load errors are not caught here, so they propagate out of the
            // constructor.
            if (this.LayoutSettings == null) return;
            if (this.LayoutSettings.LocalizableWxlFileNames == null) return;
            if (this.LayoutSettings.LocalizableWxlFileNames.Count() == 0) return;

            // Reset only when there are files to read; otherwise LanguageCulture keeps its earlier
            // value.
            LanguageCulture = string.Empty;

            foreach (string wxlFileName in this.LayoutSettings.LocalizableWxlFileNames)
            {
                string wxlFilePath = Path.Combine(SafeStringVariable(wixExtractedTempFolder), wxlFileName);
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(wxlFilePath);

                string tempCulture = xmlDoc.DocumentElement.GetAttribute("Culture");
                if (!String.IsNullOrEmpty(tempCulture) && String.IsNullOrEmpty(LanguageCulture))
                    LanguageCulture = tempCulture;

                foreach (XmlNode stringNode in xmlDoc.GetElementsByTagName("String"))
                {
                    XmlElement stringElement = stringNode as XmlElement;
                    if (stringElement != null)
                    {
                        string id = stringElement.GetAttribute("Id");
                        if (!String.IsNullOrEmpty(id))
                        {
                            // Only String elements with a non-empty Id are kept, and their
                            // InnerText is stored unexpanded; expansion happens in
                            // GetLocalizableString.
                            _localizabelStringsFromWxl[id] = stringElement.InnerText;
                        }
                    }
                }
            }
        }

        public void SetPropertiesFromLayout()
        {
            // LayoutSettings must be loaded, because it is used without a null check.
            // SetStringVariable skips unchanged values, so only real changes raise
            // BundlePropertyChanged.
            if (this.LayoutSettings.CurrentImageIsLayout)
                SetStringVariable("BeLayoutGUID", this.LayoutSettings.LayoutGUID);

            // Layout properties become engine variables only for Install and Layout; other actions
            // keep the engine's values.
            if (this.PlannedAction == LaunchAction.Install || this.PlannedAction == LaunchAction.Layout)
            {
                foreach (Property property in this.LayoutSettings.Properties)
                    SetStringVariable(property.Id, property.Value);
            }
        }

        public void LoadLayoutSettings(string layoutSettingsFilePath = "")
        {
            // Seeds WixBundleLayoutDirectory before any file is read; the constructor may replace
            // it later with a command-line layout directory.
            SetStringVariable(wixLayoutDirectoryVariable, SafeStringVariable(bundleLayoutDirectoryVariable));

            if (String.IsNullOrEmpty(layoutSettingsFilePath))
            {
                // The candidates are tried in this order: an explicit path, then "<process>.lyt"
                // in the current directory, then the first *.lyt file there, then Setup.lyt in the
                // extraction folder.
                layoutSettingsFilePath = Path.Combine(Directory.GetCurrentDirectory(), DeploymentSettingsFileName);

                if (!File.Exists(layoutSettingsFilePath))
                {
                    if (!File.Exists(layoutSettingsFilePath) && Directory.Exists(Directory.GetCurrentDirectory()))
                    {
                        // Directory.GetFiles does not promise any order, so with several .lyt
                        // files present, the one picked depends on the file system.
                        string[] files = Directory.GetFiles(Directory.GetCurrentDirectory());
                        foreach (string file in files)
                        {
                            if (file.EndsWith(".lyt", StringComparison.InvariantCultureIgnoreCase))
                            {
                                layoutSettingsFilePath = file;
                                break;
                            }
                        }
                    }
                    if (String.IsNullOrEmpty(layoutSettingsFilePath) || !File.Exists(layoutSettingsFilePath))
                        layoutSettingsFilePath = Path.Combine(SafeStringVariable(wixExtractedTempFolder), LayoutSettingsFileName);
                }
            }

            // If no candidate exists, LayoutSettings keeps its previous value (null on the first
            // call), and the application data below is still loaded.
            if (File.Exists(layoutSettingsFilePath) && !String.IsNullOrEmpty(layoutSettingsFilePath))
            {
                Engine.Log(LogLevel.Error, string.Format("Using Layout File : {0}", layoutSettingsFilePath));
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(LayoutSettings));
                    StreamReader reader = new StreamReader(layoutSettingsFilePath);
                    this.LayoutSettings = (LayoutSettings)serializer.Deserialize(reader);

                    // When the layout is saved, this handler stores the current display setting
                    // into it.
                    this.LayoutSettings.LayoutSettingsSaveEvent += new LayoutSettingsSaveEvent(SaveLayoutAttributes);
                    string propertyList = SafeStringVariable("LayoutSavePropertyList");
                    // LayoutSavePropertyList is a semicolon-separated list of names; for example,
                    // "InstallDir;Lang" gives "InstallDir" and "Lang".
                    string[] properties = propertyList.Split(new char[] { ';' });

                    List<string> existedPropertyList = new List<string>();
                    foreach (Property property in this.LayoutSettings.Properties)
                    {
                        existedPropertyList.Add(property.Id.ToUpper());
                    }

                    foreach (string property in properties)
                    {
                        // Names are compared in upper case, so "installdir" in the list matches an
                        // existing "InstallDir" property and adds nothing; new entries take their
                        // current engine value.
                        if (!existedPropertyList.Contains(property.ToUpper()))
                        {
                            Property newLayoutSettingsProperty = new Property();
                            newLayoutSettingsProperty.Id = property.Trim();
                            newLayoutSettingsProperty.Value = SafeStringVariable(property.Trim());
                            this.LayoutSettings.Properties.Add(newLayoutSettingsProperty);
                            existedPropertyList.Add(property.ToUpper());
                        }
                    }

                    foreach (Property property in this.LayoutSettings.Properties)
                    {
                        // Every property, loaded or added, gets SavePropertyValues, which
                        // refreshes its value from the engine when the layout is saved.
                        property.LayoutSettingsSaveEvent += new LayoutSettingsSaveEvent(SavePropertyValues);
                    }
                }
                catch (Exception e)
                {
                    Engine.Log(LogLevel.Error, string.Format("Error while loading file {0}\n{1}", layoutSettingsFilePath, e.Message));
                    // Rethrown after logging; inside the constructor this ends construction.
                    throw e;
                }
            }

            // load Bootstrapper Application Data
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(BootstrapperApplicationData));
                // The application data always comes from the extraction folder, whichever layout
                // file was chosen.
                StreamReader reader = new StreamReader(Path.Combine(SafeStringVariable(wixExtractedTempFolder), "BootstrapperApplicationData.xml"));
                this.BootstrapperApplicationData = (BootstrapperApplicationData)serializer.Deserialize(reader);
            }
            catch (Exception e)
            {
                Engine.Log(LogLevel.Error, string.Format("Error while loading file {0}\n{1}", layoutSettingsFilePath, e.Message));
                throw e;
            }
        }

        /// <summary>
        /// Retruns the Feature with the matching Id
        /// </summary>
        /// <param name="id">Feature Id</param>
        /// <param name="featureNodeLayoutList">List of all the features</param>
        /// <returns>Feature Node Layout</returns>
        public static FeatureNodeLayout GetFeatureNodeLayout(String id, IEnumerable<FeatureNodeLayout> featureNodeLayoutList)
        {
            // Searches depth-first: a node is compared before its children, and its whole subtree
            // is searched before its next sibling. The Id comparison is exact and case-sensitive,
            // and a node with no children simply yields null from the recursive call.
            if (featureNodeLayoutList == null)
                return null;
            if (featureNodeLayoutList.Count() == 0)
                return null;

            foreach (FeatureNodeLayout feature in featureNodeLayoutList)
            {
                if (id == feature.Id)
                    return feature;

                FeatureNodeLayout retFeature = GetFeatureNodeLayout(id, feature.Features);
                if (retFeature != null)
                    return retFeature;
            }
            return null;
        }

        private void AddFeatureAddLocalProperties()
        {
            // For each package without a ".AddLocal" engine value, it reads the level from the
            // layout property "<Package>_InstallLevel" (1 if missing or not an integer) and takes
            // the package's features with levels from 1 up to that level. It keeps those whose
            // layout node "<Package>_<Feature>" is selected or missing, and writes them as a comma
            // list. For example, Core_InstallLevel "3" with features A at level 1, B at 3 and C at
            // 4 selects A and B, and becomes "A" when Core_B is unselected.
            if (BootstrapperApplicationData == null) return;
            if (this.LayoutSettings == null) return;

            if (BootstrapperApplicationData == null || BootstrapperApplicationData.WixPackageProperties == null || BootstrapperApplicationData.WixPackageFeatureInfo == null) return;

            foreach (BootstrapperApplicationDataWixPackageProperties packageProperties in BootstrapperApplicationData.WixPackageProperties)
            {
                Property packageProperty = new Property();
                packageProperty.Id = packageProperties.Package + ".AddLocal"; //(from installer authoring guide doc)
                packageProperty.Value = "";
                // The handler replaces the value with the engine's current one when the layout is
                // saved.
                packageProperty.LayoutSettingsSaveEvent = new LayoutSettingsSaveEvent(SavePropertyValues);

                // A value that is already non-empty, for example from the command line, is left as
                // it is, and no layout property is added for it.
                if (String.IsNullOrEmpty(SafeStringVariable(packageProperty.Id)))
                {
                    // determine InstalLevel for the package
                    Property installLevelProperty = this.LayoutSettings.Properties.Where(property => property.Id == packageProperties.Package + "_InstallLevel").FirstOrDefault();
                    int installLevel = 1;

                    if (installLevelProperty != null)
                    {
                        if (!int.TryParse(installLevelProperty.Value, out installLevel))
                        {
                            installLevel = 1;
                        }
                    }

                    Engine.Log(LogLevel.Standard, string.Format("Setting {0} InstallLevel to {1}", packageProperties.Package, installLevel));

                    // lookup package install level
                    BootstrapperApplicationDataWixPackageFeatureInfo[] packageFeatureInfos = BootstrapperApplicationData.WixPackageFeatureInfo.Where(fInfo => fInfo.Package == packageProperties.Package && fInfo.Level > 0 && fInfo.Level <= installLevel).ToArray();

                    // When no feature falls inside the level range, neither the engine variable
                    // nor the layout property is created.
                    if (packageFeatureInfos != null && packageFeatureInfos.Count() != 0)
                    {
                        List<string> features = new List<string>();

                        // write packages that are installed to AddlLocal
                        foreach (BootstrapperApplicationDataWixPackageFeatureInfo packageFeatureInfo in packageFeatureInfos)
                        {
                            // When the layout has no feature list, no feature is added, and the
                            // list written below is the empty string.
                            if (this.LayoutSettings.Features != null)
                            {
                                FeatureNodeLayout feature = GetFeatureNodeLayout(packageProperties.Package + "_" + packageFeatureInfo.Feature, LayoutSettings.Features);
                                if (feature != null)
                                {
                                    if (StrValueInterpreter.YesNoToBool(feature.Selected))
                                        features.Add(packageFeatureInfo.Feature);
                                }
                                else
                                {
                                    // A feature that has no node in the layout counts as selected.
                                    features.Add(packageFeatureInfo.Feature);
                                }
                            }
                        }

                        packageProperty.Value = String.Join(",", features.ToArray());
                        Engine.StringVariables[packageProperty.Id] = packageProperty.Value;
                        this.LayoutSettings.Properties.Add(packageProperty);
                    }
                }
            }
        }

        private void ParseCommandLineArguments()
        {
            // For all the parameters given, 
            // overwrite the values in the setting.xml file.
            // and add new string variables otherwise
            foreach (String argument in Command.GetCommandLineArgs())
            {
                // The argument is split at the first '=', so "A=b=c" gives key "A" and value
                // "b=c". An argument with nothing before the '=' or nothing after it, such as "=x"
                // or "A=", is ignored.
                int indexOfEqual = argument.IndexOf('=');
                if (indexOfEqual > 0)
                {
                    string key = argument.Substring(0, indexOfEqual);
                    string value = argument.Substring(indexOfEqual + 1, argument.Length - indexOfEqual - 1);
                    if (String.IsNullOrEmpty(key) || String.IsNullOrEmpty(value))
                        continue;

                    bool isLayoutProperty = false;
                    if (LayoutSettings != null && LayoutSettings.Properties != null)
                    {
                        foreach (Property property in LayoutSettings.Properties)
                        {
                            // Keys are matched against layout properties case-insensitively, and
                            // every match is updated; a matching key is not also set as an engine
                            // variable here.
                            if (property.Id.ToUpper() == key.ToUpper())
                            {
                                property.Value = value;
                                isLayoutProperty = true;
                            }
                        }
                    }
                    if (!isLayoutProperty)
                        Engine.StringVariables[key] = value;
                }
            }
        }

        private void SaveLayoutAttributes(object sender, EventArgs e)
        {
            // Uses BeLayoutDisplay when the engine defines it, even when its expanded value is
            // empty; otherwise it stores the text for Passive.
            this.LayoutSettings.Display = this.Engine.StringVariables.Contains("BeLayoutDisplay") ? SafeStringVariable("BeLayoutDisplay") : StrValueInterpreter.DisplayToStr(Display.Passive);
        }

        private void SavePropertyValues(object sender, EventArgs e)
        {
            Property property = sender as Property;
            if (property == null)
                return;

            // Takes the property's expanded engine value and turns known standard-property values
            // back into "[Name]" references before storing it in the layout.
            property.Value = CompressedStringVariables(SafeStringVariable(property.Id));
        }

        internal string GetLocalizableString(string id)
        {
            // Expansion happens at lookup time, so the result reflects the current engine
            // variables; an unknown id gives an empty string.
            string retString = null;
            if (_localizabelStringsFromWxl.TryGetValue(id, out retString))
                return ExpandStringVariables(retString);
            return string.Empty;
        }

        public string SafeStringVariable(string variablName)
        {
            // Returns the value with its "[Name]" references expanded. A missing variable or an
            // empty name gives an empty string, never null.
            if (string.IsNullOrEmpty(variablName)) return string.Empty;

            if (Engine.StringVariables.Contains(variablName))
                return ExpandStringVariables(Engine.StringVariables[variablName]);

            return string.Empty;
        }

        public void SetStringVariable(string variableName, string variableValue)
        {
            // Does nothing for an empty name, a null value, or a value equal to the current
            // expanded one. For example, if the current value is "[A]" and A is "x", setting "x"
            // writes nothing and raises no event.
            if (string.IsNullOrEmpty(variableName)) return;
            if (variableValue == null) return;

            if (SafeStringVariable(variableName) == variableValue)
                return;

            Engine.StringVariables[variableName] = variableValue;
            OnBundlePropertyChanged(variableName, variableValue);
        }

        public string ExpandStringVariables(string unexpandedString)
        {
            // The regex captures the text between brackets, so "[Dir]\[Name].txt" yields "Dir" and
            // "Name". Each capture is replaced everywhere it occurs by that variable's expanded
            // value, and unknown names become empty.
            if (string.IsNullOrEmpty(unexpandedString)) return unexpandedString;

            Regex regExp = new Regex(@"(?<=\[)[^\]]*(?=\])", RegexOptions.IgnoreCase);
            MatchCollection MatchingExpressions = regExp.Matches(unexpandedString);

            foreach (var regString in MatchingExpressions)
            {
                String temp = SafeStringVariable(regString.ToString());
                unexpandedString = unexpandedString.Replace("[" + regString.ToString() + "]", temp);
            }

            return unexpandedString;
        }

        private string CompressedStringVariables(string expandedString)
        {
            // This is the reverse of expansion: the current value of each name in
            // StandardPropertyList is replaced by "[Name]". For example, with ProgramFilesFolder =
            // "C:\Program Files\", "C:\Program Files\App" becomes "[ProgramFilesFolder]App". Names
            // are applied in list order, so an earlier name claims the shared text first.
            string standardProperties = SafeStringVariable("StandardPropertyList");
            if (String.IsNullOrEmpty(standardProperties))
                return expandedString;

            foreach (string property in standardProperties.Split(';'))
            {
                string propertyValue = SafeStringVariable(property.Trim());
                // Empty values are skipped, because String.Replace throws when the text to replace
                // is empty.
                if (!string.IsNullOrEmpty(propertyValue))
                {
                    expandedString = expandedString.Replace(propertyValue, "[" + property.Trim() + "]");
                }
            }
            return expandedString;
        }

        public FeatureState GetFeatureStateFromAddLocalParameter(string packageId, string featureId, FeatureState defaultState)
        {
            // An undefined or empty list returns the default state. Otherwise the feature is Local
            // when its id appears in the comma list (exact, case-sensitive) and Absent when it
            // doesn't; for example, "A,B" with "C" gives Absent.
            string addLocalName = packageId + ".AddLocal";
            string addLocalvalue = SafeStringVariable(addLocalName);
            if (String.IsNullOrEmpty(addLocalvalue))
                return defaultState;
            string[] addLocalArray = addLocalvalue.Split(new char[] { ',' });
            if (addLocalArray == null || addLocalArray.Count() == 0)
                return defaultState;

            return (addLocalArray.Contains(featureId)) ? FeatureState.Local : FeatureState.Absent;
        }

        public void SetFeatureStateInAddLocalParameter(string packageId, string featureId, FeatureState featureState = FeatureState.Local)
        {
            // Changes only an existing, non-empty list; an undefined variable stays undefined. A
            // feature that is not Local has its first occurrence removed, and a Local feature is
            // appended. The engine is written directly, so no BundlePropertyChanged is raised.
            string addLocalName = packageId + ".AddLocal";
            string addLocalvalue = SafeStringVariable(addLocalName);

            if (String.IsNullOrEmpty(addLocalvalue))
                return;

            List<string> addLocalList = addLocalvalue.Split(new char[] { ',' }).ToList<string>();
            if (addLocalList == null)
                addLocalList = new List<string>();

            if (addLocalList.Contains(featureId) && featureState != FeatureState.Local)
                addLocalList.Remove(featureId);
            if (!addLocalList.Contains(featureId) && featureState == FeatureState.Local)
                addLocalList.Add(featureId);

            Engine.StringVariables[addLocalName] = String.Join(",", addLocalList.ToArray());
        }

        private static String FormattedGuid(String guidStr)
        {
            if (String.IsNullOrEmpty(guidStr))
                return String.Empty;
            try
            {
                Guid guid = new Guid(guidStr);
                String resultStr = guid.ToString().ToUpper().TrimEnd('}');
                return "{" + resultStr.TrimStart('{') + "}";
            }
            catch
            {
            }
            return String.Empty;
        }

        public static string FormatErrorMessage(int errorCode)
        {
            // The message starts with the generic package-failure text. The resource key uses
            // upper-case hex, so 1603 looks up "ErrorMsg_643"; when that resource exists, its text
            // is appended after ". ".
            System.Resources.ResourceManager manager = Resources.ResourceManager;
            string errorMsg = Resources.MSG_FAILED_PACKAGE_INSTALLATION;
            string msiErrorDescription = String.Format("ErrorMsg_{0}", errorCode.ToString("X"));
            string extendedErrorMsg = manager.GetString(msiErrorDescription);
            StringBuilder bundleErrorMsgBuilder = new StringBuilder(errorMsg);

            if (extendedErrorMsg == null)
            {
                try
                {
                    // format error as system error message.
                    System.ComponentModel.Win32Exception e = new System.ComponentModel.Win32Exception(errorCode);
                    // Convert.ToString(..., 16) gives lower-case hex, so 1603 becomes "Unknown
                    // error (0x643)". The system message is appended only when it differs from
                    // this text.
                    string unknownErrorMessage = "Unknown error (0x" + Convert.ToString(errorCode, 16) + ")";
                    extendedErrorMsg = e.Message;
                    // only add the system error message if the message is not the generic:
                    // "Unknown error (0x<hex error number>)"
                    if (!unknownErrorMessage.Equals(extendedErrorMsg))
                    {
                        bundleErrorMsgBuilder.Append(". " + extendedErrorMsg);
                    }
                }
                catch
                {
                    // ignore any exceptions from error string generation
                }
            }
            else
            {
                bundleErrorMsgBuilder.Append(". " + extendedErrorMsg);
            }

            return bundleErrorMsgBuilder.ToString();
        }

        private void FindBentleyRelatedBundles(FindBentleyRelatedProduct relatedBundleSearch, RegistryKeyX rootKey)
        {
            // The expanded search GUID must parse, or the search ends. Unparsed version bounds
            // fall back to the defaults passed here, and both bounds are inclusive.
            string customRelatedBundleGuid = ExpandStringVariables(relatedBundleSearch.CustomRelatedBundleGuid);
            Guid? bundleGuid = null;

            try { bundleGuid = new Guid(customRelatedBundleGuid); }
            catch { return; }

            if (!bundleGuid.HasValue)
                return;

            BentleyBuildType bundleBuildType = RelatedBundle.GetBuildType(ExpandStringVariables(relatedBundleSearch.BuildType));
            Version maxVersion = StrValueInterpreter.StringToVersion(relatedBundleSearch.VersionMax, new Version("255.255.65535.65535"));
            Version minVersion = StrValueInterpreter.StringToVersion(relatedBundleSearch.VersionMin, new Version("0.0.0.0"));

            List<string> relatedBundleGuids = new List<string>();

            if (rootKey == null)
                return;

            IEnumerable<string> relatedBundleSubKeyNames = rootKey.GetSubKeyNames();
            if (relatedBundleSubKeyNames == null)
                return;

            if (relatedBundleSubKeyNames.Count() == 0)
                return;

            // A subkey counts only if it describes a valid bundle that is related to the search
            // GUID, has the same build type and has a version within the bounds.
            foreach (string relatedBundleSubKeyName in relatedBundleSubKeyNames)
            {
                RelatedBundle relatedBundle = new RelatedBundle(rootKey, relatedBundleSubKeyName);
                if (relatedBundle.IsValidBundle && relatedBundle.IsRelatedBundle(bundleGuid.Value) && bundleBuildType == relatedBundle.BuildType &&
                    (maxVersion >= relatedBundle.BundleVersion) && (minVersion <= relatedBundle.BundleVersion))
                        relatedBundleGuids.Add(relatedBundle.BundleId);
            }

            // The matching bundle ids are joined with ';' into the search's property; with no
            // match, the property is left as it was.
            if (relatedBundleGuids.Count() > 0)
                Engine.StringVariables[relatedBundleSearch.Property] = String.Join(";", relatedBundleGuids.ToArray());
        }

        public void FindBentleyRelatedBundles()
        {
            // LayoutSettings must be loaded. The relationship key is opened read-only in the
            // 64-bit or 32-bit HKLM view, chosen by IsWin64Bundle, and each configured search runs
            // against it before it is closed.
            if (this.LayoutSettings.FindBentleyRelatedProducts == null) return;
            if (this.LayoutSettings.FindBentleyRelatedProducts.Count == 0) return;

            RegistryKeyX rootKey = IsWin64Bundle ? RegistryKeyX.LocalMachine64 : RegistryKeyX.LocalMachine32;
            if (rootKey == null)
                return;

            RegistryKeyX findBentleyRelatedSubKey = rootKey.OpenSubKey(_bentleyBundleRelationshipRegKey, REGOPTIONS.Read);
            if (findBentleyRelatedSubKey == null)
                return;

            foreach (FindBentleyRelatedProduct relatedSearch in this.LayoutSettings.FindBentleyRelatedProducts)
            {
                FindBentleyRelatedBundles(relatedSearch, findBentleyRelatedSubKey);
            }

            findBentleyRelatedSubKey.Close();
        }

        public string GetBentleyBundlePersistedPropertyValue(string bundleProvider, string propertyName)
        {
            // Reads a named value under the relationship key's subkey for the given provider in
            // HKLM. An empty argument, a missing key or any read failure gives an empty string,
            // and failures are logged.
            string bentleyBundlePersistedValue = String.Empty;

            if (String.IsNullOrEmpty(bundleProvider) || String.IsNullOrEmpty(propertyName))
                return bentleyBundlePersistedValue;

            // Path.Combine joins the registry path with a backslash, which is also the registry
            // path separator.
            string bundleBentleyRelKeyPath = Path.Combine(_bentleyBundleRelationshipRegKey, bundleProvider);
            try
            {
                Microsoft.Win32.RegistryKey runOnceKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(bundleBentleyRelKeyPath);
                if (runOnceKey == null)
                    return bentleyBundlePersistedValue;

                // A stored value that isn't a string makes this cast throw; the catch logs it and
                // the empty result is returned.
                bentleyBundlePersistedValue = (string)runOnceKey.GetValue(propertyName, String.Empty);
                runOnceKey.Close();
            }
            catch (Exception e)
            {
                Engine.Log(LogLevel.Standard, string.Format("BentleyBundlePersistedValue: Not found {0}:{1}", propertyName, e.Message));
            }
            return bentleyBundlePersistedValue;
        }
        public void CheckForAddOnRelatedBundle(Dictionary<string, DetectRelatedBundleEventArgs> detectedBundleRelationships)
        {
            // Acts only on an add-on install. An explicit UseThisCoreProductBundle variable wins
            // and becomes RelatedBundle_Id; otherwise a detected bundle with a Dependent relation
            // must exist, or the install is marked failed with -1.
            Engine.Log(LogLevel.Standard, String.Format("RelatedBundle_Type={0}; PlannedAction={1}", RelatedBundle_Type, PlannedAction));
            if (RelatedBundle_Type == RelationType.Addon && PlannedAction == LaunchAction.Install)
            {
                string parentBundleUpgradeCode = this.SafeStringVariable("UseThisCoreProductBundle");
                if (!string.IsNullOrEmpty(parentBundleUpgradeCode))
                {
                    Engine.Log(LogLevel.Standard, String.Format("Using Dependent: BundleUpgradeCode={0}", parentBundleUpgradeCode));
                    this.RelatedBundle_Id = parentBundleUpgradeCode;
                    return;
                }

                DetectRelatedBundleEventArgs matchedRelatedBundle = null;
                // Every detected relation is logged, and the last Dependent one is kept; only
                // whether one exists is used afterwards.
                foreach (DetectRelatedBundleEventArgs detectedBundleRelationship in detectedBundleRelationships.Values)
                {
                    Engine.Log(LogLevel.Error, string.Format("Checking Relation BundleProductCode={0}; RelationType={1}", detectedBundleRelationship.ProductCode, detectedBundleRelationship.RelationType));
                    if (detectedBundleRelationship.RelationType == RelationType.Dependent)
                        matchedRelatedBundle = detectedBundleRelationship;
                }

                if (matchedRelatedBundle == null)
                {
                    Engine.Log(LogLevel.Error, string.Format("No product to AddOn found BundleUpgradeCode={0}", RelatedBundle_Id.ToUpper()));
                    WixInstallBA.SetupViewModel.SetInstallFailed(-1, Resources.Error_CoreProductIsNotFound);
                }
            }
        }

        public FeatureViewModel AddPackageAndCreateFeature(String packagePath, string commandLineParams)
        {
            // Creates a feature that is shown, expanded, selected, not optional, not repairable
            // and marked user-added, plus a matching package entry. Both use the lower-case file
            // name as id, so "D:\Extra\Tool.EXE" gives "tool.exe" and type "exe". This shared id
            // is how AddPackageRemoveFeature finds the package again.
            FeatureNodeLayout featureNode = new FeatureNodeLayout();

            featureNode.Display = StrValueInterpreter.BoolToYesNo(true);
            featureNode.EnableRepair = StrValueInterpreter.BoolToYesNo(false);
            featureNode.Expanded = StrValueInterpreter.BoolToYesNo(true);
            featureNode.Id = Path.GetFileName(packagePath).ToLower();
            featureNode.Optional = StrValueInterpreter.BoolToYesNo(false);
            featureNode.Selected = StrValueInterpreter.BoolToYesNo(true);
            featureNode.CommandLineParameters = commandLineParams;
            featureNode.UserAdded = "yes";

            BootstrapperApplicationDataWixPackageProperties packageProperties = new BootstrapperApplicationDataWixPackageProperties();
            packageProperties.Compressed = "no";
            packageProperties.Description = packagePath + " " + commandLineParams;
            packageProperties.DisplayName = Path.GetFileName(packagePath);
            packageProperties.DownloadSize = 0;
            packageProperties.InstalledSize = 0;
            packageProperties.Package = Path.GetFileName(packagePath).ToLower();
            packageProperties.PackageSize = 0;
            packageProperties.PackageType = (packagePath.ToLower().EndsWith(".msi")) ? "msi" : "exe";
            packageProperties.Vital = "no";

            List<BootstrapperApplicationDataWixPackageProperties> list = new List<BootstrapperApplicationDataWixPackageProperties>(this.BootstrapperApplicationData.WixPackageProperties);
            list.Add(packageProperties);
            this.BootstrapperApplicationData.WixPackageProperties = list.ToArray();

            // The node is added to the layout, so SaveLayoutSettings later sees it through the
            // view model and copies its file.
            this.LayoutSettings.Features.Add(featureNode);

            FeatureViewModel newFModel = new FeatureViewModel(featureNode, null, null, packagePath);
            WixInstallBA.SetupViewModel.FeatureNodes.Add(newFModel);

            return newFModel;
        }

        public void AddPackageRemoveFeature(FeatureViewModel fvm)
        {
            // Finds the first package whose id equals the feature's id and removes it from the
            // application data; the view-model node is removed as well.
            int length = this.BootstrapperApplicationData.WixPackageProperties.Length;
            int index = 0;
            for (int i = 0; i < length; ++i)
            {
                if (BootstrapperApplicationData.WixPackageProperties[i].Package == fvm.Id)
                {
                    index = i;
                    break;
                }
            }
            List<BootstrapperApplicationDataWixPackageProperties> list = BootstrapperApplicationData.WixPackageProperties.ToList<BootstrapperApplicationDataWixPackageProperties>();
            list.RemoveAt(index);
            this.BootstrapperApplicationData.WixPackageProperties = list.ToArray();

            WixInstallBA.SetupViewModel.FeatureNodes.Remove(fvm);
        }

        public void AddToProductInstalledByBundle(string id)
        {
            // The variable must already be defined and non-empty. Its list is parsed into the
            // cache on first use, and each new id is added in lower case, so "a;b" plus "C" gives
            // "a;b;c".
            string installedPackages = SafeStringVariable(ProductsInstalledByBundle);
            if (String.IsNullOrEmpty(installedPackages))
            {
                Engine.Log(LogLevel.Standard, String.Format("Variable {0} is not defined", ProductsInstalledByBundle));
                return;
            }
            // The cache is filled only while it is empty, so later outside changes to the variable
            // are not re-read.
            if (_productsInstalledByBundle.Count == 0)
                _productsInstalledByBundle = installedPackages.Split(new char[] { ';' }).ToList<string>();

            if (!_productsInstalledByBundle.Contains(id.ToLower()))
            {
                _productsInstalledByBundle.Add(id.ToLower());
                Engine.StringVariables[ProductsInstalledByBundle] = String.Join(";", _productsInstalledByBundle.ToArray());
            }
        }

        /// <summary>
        /// Shared cache for AddToProductInstalledByBundle and IsProductInstalledByBundle.
        /// </summary>
        private List<string> _productsInstalledByBundle = new List<string>();
        public bool IsProductInstalledByBundle(string id)
        {
            // When the variable is undefined or empty, every product counts as installed by the
            // bundle. Otherwise the lower-cased id must appear exactly in the semicolon list.
            string productsInstalledByBundle = SafeStringVariable(ProductsInstalledByBundle);
            if (String.IsNullOrEmpty(productsInstalledByBundle))
                return true;

            if (_productsInstalledByBundle.Count == 0)
                _productsInstalledByBundle = productsInstalledByBundle.Split(new char[] { ';' }).ToList<string>();

            return _productsInstalledByBundle.Contains(id.ToLower());
        }

        public CultureInfo UICultureInfo
        {
            get
            {
                // Computed on first access: a non-empty BeBundleCulture, such as "de-DE", is used;
                // otherwise the current thread's CurrentCulture is used. An invalid name throws
                // before anything is cached.
                if (this._uiCultureInfo == null)
                {
                    string lang = this.SafeStringVariable("BeBundleCulture");
                    this._uiCultureInfo = Thread.CurrentThread.CurrentCulture;
                    if (!string.IsNullOrEmpty(lang))
                        this._uiCultureInfo = new CultureInfo(lang);
                }

                return _uiCultureInfo;
            }
        }
        public string GetApplicationToLaunchAfterInstallation()
        {
            // Only for Install. The path must name an existing file, or an empty string is
            // returned; each outcome is logged.
            if (this.PlannedAction != LaunchAction.Install)
                return string.Empty;

            string applicationToLaunchAfterInstall = this.SafeStringVariable("BeApplicationToLaunchAfterInstallation");
            if (!string.IsNullOrEmpty(applicationToLaunchAfterInstall))
            {
                Engine.Log(LogLevel.Standard, string.Format("{0} application is set for launch after installation", applicationToLaunchAfterInstall));
                if (System.IO.File.Exists(applicationToLaunchAfterInstall))
                {
                    Engine.Log(LogLevel.Standard, string.Format("{0} application found to launch after installation", applicationToLaunchAfterInstall));
                }
                else
                {
                    Engine.Log(LogLevel.Standard, string.Format("{0} application not found to launch after installation", applicationToLaunchAfterInstall));
                    applicationToLaunchAfterInstall = String.Empty;
                }
            }
            else
            {
                Engine.Log(LogLevel.Standard, string.Format("No application is set for launch after installation"));
            }
            return applicationToLaunchAfterInstall;
        }

        private void BeforePlanAync()
        {
            // Runs on the thread that BeforePlan starts, so the completion callback is also raised
            // on this worker thread and not on the caller's thread.
            WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "Before Plan Async");

            if (WixInstallBA.SetupViewModel != null)
                WixInstallBA.SetupViewModel.BeforePlan();

            // The completion always reports Ok once the view model's BeforePlan has returned.
            Result result = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.Result.Ok;
            OnBeforePlanActionComplete(result);
        }
        internal void BeforePlan(Result result)
        {
            // The first call creates and starts the worker; later calls return at once, because
            // the field is never cleared.
            WixInstallBA.SetupModel.Engine.Log(LogLevel.Standard, "SetupModel::Before Plan");
            if (_beforePlanThread != null)
                return;

            _beforePlanThread = new Thread(BeforePlanAync);
            // A thread that has just been created is always Unstarted, so this check passes and
            // the worker starts.
            if (_beforePlanThread.ThreadState == System.Threading.ThreadState.Unstarted)
                _beforePlanThread.Start();
        }
        protected virtual void OnPlannedActionChanged(LaunchAction e)
        {
            // Reads the delegate once, under the planned-action lock taken by the caller, and
            // passes the new action.
            if (PlannedActionChanged != null)
                PlannedActionChanged(this, e);
        }
        private void OnBeforePlanActionComplete(Result result)
        {
            // Called from the worker thread, with the result computed in BeforePlanAync.
            if (BeforePlanCompleteCallBack != null)
                BeforePlanCompleteCallBack(this, result);
        }
        protected virtual void OnBundlePropertyChanged(string propertyName, string propertyValue)
        {
            // Receives the variable's name and the value that SetStringVariable just wrote.
            if (this.BundlePropertyChanged != null)
                this.BundlePropertyChanged(this, propertyName, propertyValue);
        }
        #endregion
    }
}
