/*
 * Exposes clash-detection settings as static properties that all go through one lazily created
 * ConfigHelper instance, so every caller shares a single set of backing fields. Several string and
 * list settings are read from configuration variables through GetCfgVar on first use and kept in
 * their fields. The directory and list getters fall back to other variables or to built paths when
 * their own variable is absent. The display style getters instead read their variable again on
 * every call and pass the text through the localization helpers. The typed parsers return a
 * default when a variable is missing, and the remaining getters and setters only read or overwrite
 * stored fields.
 */
using System;
using System.IO;
using System.Diagnostics;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.ClashDetection
{
    public sealed partial class ConfigHelper
    {
        /// <summary>
        /// The single shared instance behind every static property; it stays null until the
        /// Instance getter first runs.
        /// </summary>
        private static ConfigHelper s_instance = null;

        // ============================================================
        // STATIC CONFIG VARS - trading memory for performance

        private String[] m_ruleExtensionAssemblies = null;
        /// <summary>
        /// Holds the split rule template path list; null means not yet built, so the getter builds
        /// it once and reuses the same array afterwards.
        /// </summary>
        private String[] m_ruleTemplatePaths = null;
        /// <summary>
        /// The schema directory found in configuration; while both variables it is looked up from
        /// are absent it stays null, and each ECSchemaDir call repeats the lookups.
        /// </summary>
        private String m_ecSchemaDir = null;
        private String m_ecSchemaName = null;
        private String m_ecClassName = null;
        private String m_testDgnDir = null;

        /// <summary>
        /// The matching display style getter overwrites these on each call rather than reusing
        /// them, so each holds only the most recent resolved style.
        /// </summary>
        private String m_displayStyleInsideClipVolume = null;
        private String m_displayStyleOutsideClipVolume = null;
        private String m_displayStyleClashElement = null;

        /// <summary>
        /// Numeric and boolean settings in this block are returned by their getters as stored, with
        /// no configuration lookup inside those getters.
        /// </summary>
        private UInt32 m_othersTransparency = 0;
        private UInt32 m_animationCompleteWithinMillisecs = 0;
        private UInt32 m_elementCacheSize = 0;
        private UInt32 m_animationPauseInBetweenForMillisecs = 0;
        private UInt32 m_animationFramesPerSec = 0;
        private Boolean m_useFacetsOnly = false;

        private UInt32 m_interferenceDiscoveryLimit = 0;
        private UInt32 m_interferencePointDiscoveryLimit = 0;
        /// <summary>
        /// Held in megabytes: the MemoryLimit getter multiplies it by 1024 * 1024 to return bytes.
        /// </summary>
        private UInt32 m_memoryLimit = 0;
        /// <summary>
        /// Also held in megabytes and converted to bytes by the AddressSpaceBuffer getter.
        /// </summary>
        private UInt32 m_addressSpaceBuffer = 0;
        private Boolean m_retainSuppressed = false;
        private Boolean m_visualizeSets = false;
        private Boolean m_animateTransitions = false;
        private String m_elementClearanceProperty = null;
        private Boolean m_useElementClearance = false;
        private Boolean m_useNamedGroupContainers = false;
        private Boolean m_debug = false;
        private Double m_facetTolerance = 0;
        private String m_msData = null;
        private UInt32 m_elementSetColorA = 0;
        private UInt32 m_elementSetColorB = 0;
        private Boolean m_disablePropertyEnablers = false;
        private Boolean m_enableElementInfoColumns = false;
        private Boolean m_enableNestedGroups = false;
        private Boolean m_enableAdvancedRuleEditor = false;


        // ============================================================
        // INSTANCE - not cached

        private String m_defaultGpxOutputPathname = null;
        private String m_defaultExcelOutputPathname = null;

        private int m_hardClashColorA = 0;
        private int m_hardClashColorB = 0;
        private int m_clearanceClashColorA = 0;
        private int m_clearanceClashColorB = 0;

        /// <summary>
        /// Unlike the other clash transparency fields this one is UInt32, so the int
        /// HardClashTransparencyA property casts on every get and set.
        /// </summary>
        private UInt32 m_hardClashTransparencyA = 0;
        private int m_hardClashTransparencyB = 0;
        private int m_clearanceClashTransparencyA = 0;
        private int m_clearanceClashTransparencyB = 0;

        private Boolean m_hideSurroundings = false;
        private int m_zoomExtent = 0;
        private int m_neighborhoodExtent = 0;
        private Boolean m_hideBackground = false;
        private Boolean m_excludeOccludingElements = false;
        private Boolean m_zoomOnlySelectedView = false;
        private Boolean m_useClipVolumes = false;
        private Boolean m_useNeighborhoodDisplay = false;
        private Boolean m_suppressTouchingOpenFacets = false;
        private Boolean m_useSyncIdMapping = false;
        private String m_syncIdProperty = null;
        private Boolean m_reportClashLevelAndRefNames;
        private String m_clashAMarkupLevelsProperty;
        private String m_clashBMarkupLevelsProperty;
        private String m_clashAMarkupReferencesProperty;
        private String m_clashBMarkupReferencesProperty;

        private int m_noClashPointCloudColor = 0;
        private int m_noClashPointCloudTransparency = 0;
        private int m_clashPointCloudWeight = 0;
        private Boolean m_colorNoClashPointCloud = false;

        /// <summary>
        /// Creates the shared instance on first access and returns the same object on every later
        /// access; every static property reads or writes its field through this getter.
        /// </summary>
        private static ConfigHelper Instance
        {
            get
            {
                if (null == s_instance)
                    s_instance = new ConfigHelper();
                return s_instance;
            }
        }

        /// <summary>
        /// Reads a variable and converts it to UInt32, returning defaultValue when the variable is
        /// absent or its text is not a number, e.g. "250" gives 250 and "abc" gives defaultValue.
        /// Only FormatException is caught, so text such as "-1" or a number above UInt32.MaxValue
        /// raises OverflowException from Convert.ToUInt32 to the caller.
        /// </summary>
        private static UInt32 GetCfgVarUInt(String cfgVarName, UInt32 defaultValue)
        {
            String valueAsString = ConfigHelper.GetCfgVar(cfgVarName);
            UInt32 returnValue = defaultValue;
            
            if (null != valueAsString)
            {
                try
                {
                    returnValue = Convert.ToUInt32(valueAsString); // throws if format - default value
                }
                catch (System.FormatException)
                {
                    returnValue = defaultValue;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns defaultValue when the variable is absent; otherwise both the text and the
        /// default are handed to Utility.ParseBool, which decides the result.
        /// </summary>
        private static Boolean GetCfgVarBool(String cfgVarName, Boolean defaultValue)
        {
            String valueAsString = ConfigHelper.GetCfgVar(cfgVarName);
            
            if (null != valueAsString)
                return Utility.ParseBool(valueAsString, defaultValue);
            else
                return defaultValue;
        }

        /// <summary>
        /// Fills a lazily cached string through the ref argument. Only when value is still null
        /// does it look up the variable, storing the variable's text or, if the variable is absent,
        /// defaultValue. It returns whatever value then holds, so a non-null value passed in comes
        /// back unchanged with no lookup, and once a non-null default has been stored later calls
        /// skip the lookup.
        /// </summary>
        private static String GetCfgVarString(ref String value, String cfgVarName, String defaultValue)
        {
            if (null == value)
            {
                String cfgValue = ConfigHelper.GetCfgVar(cfgVarName);
                
                value = cfgValue;
            
                // An absent variable is the only case replaced by the default; any text the
                // variable does return is stored exactly as given.
                if (null == cfgValue)
                    value = defaultValue;
            }

            return value;
        }

        /// <summary>
        /// Same pattern as GetCfgVarBool, with Utility.ParseDouble doing the conversion and
        /// receiving the default.
        /// </summary>
        private static Double GetCfgVarDouble(String cfgVarName, Double defaultValue)
        {
            String valueAsString = ConfigHelper.GetCfgVar(cfgVarName);
            
            if (null != valueAsString)
                return Utility.ParseDouble(valueAsString, defaultValue);
            else
                return defaultValue;
        }

        /// <summary>
        /// Returns the rule extension assembly list, built on the first call and then reused from
        /// the shared instance.
        /// </summary>
        public static String[] RuleExtensionAssemblies
        {
            get
            {
                if (null == ConfigHelper.Instance.m_ruleExtensionAssemblies)
                {
                    // Expected to hold assembly paths separated by semicolons.
                    String ruleExtensionAssemblies = ConfigHelper.GetCfgVar("CLASHDETECTION_RULE_EXTENSION_ASSEMBLIES");

                    // A missing or whitespace-only value switches to the single assembly path
                    // built from the MSDIR directory.
                    if (ruleExtensionAssemblies == null || ruleExtensionAssemblies.Trim().Length == 0)
                    {
                        string utilityAssemblyDir = GetCfgVar("MSDIR");
                        string utilityAssemblyFolder = Path.Combine(utilityAssemblyDir, "Assemblies");
                        string ruleExtensionDllPath = Path.Combine(utilityAssemblyFolder, "Bentley.ClashDetection.RuleExtension.dll");
                        // Concatenation puts the separator in front of the built path; when the
                        // variable was null or empty the text becomes ";" followed by that path,
                        // and the split below discards the empty piece before the separator,
                        // leaving one entry.
                        ruleExtensionAssemblies = string.Concat(ruleExtensionAssemblies, ";", ruleExtensionDllPath);
                    }
                    char[] delimeters =
                    {
                        ';'
                    };
                    // RemoveEmptyEntries drops the pieces created by doubled or trailing
                    // separators, so "a.dll;;b.dll;" yields exactly two entries, a.dll and b.dll.
                    ConfigHelper.Instance.m_ruleExtensionAssemblies = ruleExtensionAssemblies.Split(delimeters, StringSplitOptions.RemoveEmptyEntries);
                }

                return ConfigHelper.Instance.m_ruleExtensionAssemblies;
            }
        }

        /// <summary>
        /// Same build-once pattern as RuleExtensionAssemblies, here for rule template folders.
        /// </summary>
        public static String[] RuleTemplatePaths
        {
            get
            {
                // This local is null, so in the concatenation below it adds nothing before the
                // separator.
                string assemblyVerify = null;
                if (null == ConfigHelper.Instance.m_ruleTemplatePaths)
                {
                    String ruleTemplatePaths = ConfigHelper.GetCfgVar("CLASHDETECTION_RULE_TEMPLATE_PATHS");

                    // Only a null or zero-length value falls back; unlike the assembly list the
                    // value is not trimmed first, so whitespace-only text goes to the split as
                    // given.
                    if (ruleTemplatePaths == null || ruleTemplatePaths.Length == 0)
                    {
                        String ruletemplate = Path.Combine(ConfigHelper.GetCfgVar("MS_DATA"), "RuleTemplates");
                        // Produces ";" followed by MS_DATA combined with RuleTemplates, which the
                        // split turns into that one folder path.
                        ruleTemplatePaths = string.Concat(assemblyVerify, ";", ruletemplate);
                    }

                    char[] delimeters =
                {
                    ';'
                };
                    ConfigHelper.Instance.m_ruleTemplatePaths = ruleTemplatePaths.Split(
                       delimeters,
                       StringSplitOptions.RemoveEmptyEntries);
                }

                return ConfigHelper.Instance.m_ruleTemplatePaths;
            }
        }

        /// <summary>
        /// Prefers CLASHDETECTION_EC_SCHEMA_DIR and falls back to MS_ECFRAMEWORK_SCHEMAS only when
        /// the first variable is absent.
        /// </summary>
        public static String ECSchemaDir
        {
            get
            {
                if (null == ConfigHelper.Instance.m_ecSchemaDir)
                {
                    ConfigHelper.Instance.m_ecSchemaDir = ConfigHelper.GetCfgVar("CLASHDETECTION_EC_SCHEMA_DIR");

                    // If this second variable is also absent the field stays null, so the next
                    // call repeats both lookups.
                    if (null == ConfigHelper.Instance.m_ecSchemaDir)
                        ConfigHelper.Instance.m_ecSchemaDir = ConfigHelper.GetCfgVar("MS_ECFRAMEWORK_SCHEMAS");
                }

                return ConfigHelper.Instance.m_ecSchemaDir;
            }
        }

        public static String ECSchemaName
        {
            get
            {
                // Lazy init of schema name, else use default
                return ConfigHelper.GetCfgVarString(ref ConfigHelper.Instance.m_ecSchemaName, "CLASHDETECTION_EC_SCHEMA_NAME", "Interference");
            }
        }

        public static String ECClassName
        {
            get
            {
                // Lazy init of class name, else use default
                return ConfigHelper.GetCfgVarString(ref ConfigHelper.Instance.m_ecClassName, "CLASHDETECTION_EC_CLASS_NAME", "Interference");
            }
        }

        /// <summary>
        /// A null result is not kept, so each call looks the variable up again until it is present;
        /// after that the stored text is returned.
        /// </summary>
        public static String TestDgnDir
        {
            get
            {
                if (null == ConfigHelper.Instance.m_testDgnDir)
                {
                    ConfigHelper.Instance.m_testDgnDir = ConfigHelper.GetCfgVar("imTestDgnDir"); // this is a special directory
                }

                return ConfigHelper.Instance.m_testDgnDir;
            }
        }

        /// <summary>
        /// Unlike the cached getters, a fresh null local is passed to GetCfgVarString, so the
        /// variable is looked up on every call. If Utility.HasLocalizedString accepts the value,
        /// the text from Utility.GetLocalizedString is stored and returned instead of the raw
        /// value; otherwise the raw value is used.
        /// </summary>
        public static String DisplayStyleInsideClipVolume
        {
            get
            {
                // Starting at null forces GetCfgVarString to do the lookup; its return value is
                // ignored because the result arrives through the ref argument.
                String displayStyleTemp = null;
                ConfigHelper.GetCfgVarString(ref displayStyleTemp, "CLASHDETECTION_DISPLAY_STYLE_SURROUNDINGS", "Illustration");
                if (!Utility.HasLocalizedString(displayStyleTemp))
                {
                    ConfigHelper.Instance.m_displayStyleInsideClipVolume = displayStyleTemp;
                }
                else
                {
                    String localDisplayStyle = Utility.GetLocalizedString(displayStyleTemp);
                    ConfigHelper.Instance.m_displayStyleInsideClipVolume = localDisplayStyle;
                }
                return ConfigHelper.Instance.m_displayStyleInsideClipVolume;
            }
        }

        /// <summary>
        /// Same per-call lookup and localization steps as DisplayStyleInsideClipVolume, with
        /// Outside used when the variable is absent.
        /// </summary>
        public static String DisplayStyleOutsideClipVolume
        {
            get
            {
                String displayStyleTemp = null;
                ConfigHelper.GetCfgVarString(ref displayStyleTemp, "CLASHDETECTION_DISPLAY_STYLE_BACKGROUND", "Outside");
                if (!Utility.HasLocalizedString(displayStyleTemp))
                {
                    ConfigHelper.Instance.m_displayStyleOutsideClipVolume = displayStyleTemp;
                }
                else
                {
                    String localDisplayStyle = Utility.GetLocalizedString(displayStyleTemp);
                    ConfigHelper.Instance.m_displayStyleOutsideClipVolume = localDisplayStyle;
                }
                return ConfigHelper.Instance.m_displayStyleOutsideClipVolume;
            }
        }

        /// <summary>
        /// Same per-call lookup and localization steps as the other display style getters, with
        /// Smooth used when the variable is absent.
        /// </summary>
        public static String DisplayStyleClashElement
        {
            get
            {
                String displayStyleTemp = null;
                ConfigHelper.GetCfgVarString(ref displayStyleTemp, "CLASHDETECTION_DISPLAY_STYLE_ELEMENTS", "Smooth");
                if (!Utility.HasLocalizedString(displayStyleTemp))
                {
                    ConfigHelper.Instance.m_displayStyleClashElement = displayStyleTemp;
                }
                else
                {
                    String localDisplayStyle = Utility.GetLocalizedString(displayStyleTemp);
                    ConfigHelper.Instance.m_displayStyleClashElement = localDisplayStyle;
                }
                return ConfigHelper.Instance.m_displayStyleClashElement;
            }
        }

        public static UInt32 OthersTransparency
        {
            get
            {
                return ConfigHelper.Instance.m_othersTransparency;
            }
        }

        public static UInt32 AnimationCompleteWithinMillisecs
        {
            get
            {
                return ConfigHelper.Instance.m_animationCompleteWithinMillisecs;
            }
        }

        public static UInt32 ElementCacheSize
        {
            get
            {
                return ConfigHelper.Instance.m_elementCacheSize;
            }
        }

        public static UInt32 AnimationPauseInBetweenForMillisecs
        {
            get
            {
                return ConfigHelper.Instance.m_animationPauseInBetweenForMillisecs;
            }
        }

        public static UInt32 AnimationFramesPerSec
        {
            get
            {
                return ConfigHelper.Instance.m_animationFramesPerSec;
            }
        }

        public static Boolean UseFacetsOnly
        {
            get
            {
                return ConfigHelper.Instance.m_useFacetsOnly;
            }
        }

        public static UInt32 InterferenceDiscoveryLimit
        {
            get
            {
                return ConfigHelper.Instance.m_interferenceDiscoveryLimit;
            }
        }

        public static UInt32 InterferencePointDiscoveryLimit
        {
            get
            {
                return ConfigHelper.Instance.m_interferencePointDiscoveryLimit;
            }
        }

        /// <summary>
        /// Converts the megabyte figure to bytes, e.g. 512 gives 512 * 1024 * 1024 = 536870912. The
        /// product is UInt32, so only field values up to 4095 give a byte count within
        /// UInt32.MaxValue.
        /// </summary>
        public static UInt32 MemoryLimit
        {
            get
            {
                return ConfigHelper.Instance.m_memoryLimit * 1024 * 1024;
            }
        }

        /// <summary>
        /// Same megabyte-to-byte conversion as MemoryLimit, applied to the address space buffer
        /// field.
        /// </summary>
        public static UInt32 AddressSpaceBuffer
        {
            get
            {
                return ConfigHelper.Instance.m_addressSpaceBuffer * 1024 * 1024;
            }
        }

        public static Boolean RetainSuppressedInterferences
        {
            get
            {
                return ConfigHelper.Instance.m_retainSuppressed;
            }
        }

        /// <summary>
        /// One of the settings callers can change at run time; a value set here is what every later
        /// reader sees, because it is stored on the single shared instance.
        /// </summary>
        public static Boolean VisualizeSets
        {
            get
            {
                return ConfigHelper.Instance.m_visualizeSets;
            }
            set
            {
                ConfigHelper.Instance.m_visualizeSets = value;
            }
        }

        public static Boolean AnimateTransitions
        {
            get
            {
                return ConfigHelper.Instance.m_animateTransitions;
            }
            set
            {
                ConfigHelper.Instance.m_animateTransitions = value;
            }
        }

        /// <summary>
        /// Uses the GetCfgVarString caching rule, so once a value or the Clearance default is
        /// stored the variable is not read again.
        /// </summary>
        public static String ElementClearanceProperty
        {
            get
            {
                // Lazy init of element clearance, else use default
                return ConfigHelper.GetCfgVarString(ref ConfigHelper.Instance.m_elementClearanceProperty, "CLASHDETECTION_ENGINE_ELEMENT_CLEARANCE_PROPERTY", "Clearance");
            }
        }

        public static Boolean UseElementClearance
        {
            get
            {
                return ConfigHelper.Instance.m_useElementClearance;
            }
        }

        public static Boolean UseNamedGroupContainers
        {
            get
            {
                return ConfigHelper.Instance.m_useNamedGroupContainers;
            }
        }

        public static Boolean Debug
        {
            get
            {
                return ConfigHelper.Instance.m_debug;
            }
        }

        public static Double FacetTolerance
        {
            get
            {
                return ConfigHelper.Instance.m_facetTolerance;
            }
        }

        public static String MsData
        {
            get
            {
                return ConfigHelper.Instance.m_msData;
            }
        }

        public static UInt32 ElementSetColorA
        {
            get
            {
                return ConfigHelper.Instance.m_elementSetColorA;
            }
        }

        public static UInt32 ElementSetColorB
        {
            get
            {
                return ConfigHelper.Instance.m_elementSetColorB;
            }
        }

        public static Boolean DisablePropertyEnablers
        {
            get
            {
                return ConfigHelper.Instance.m_disablePropertyEnablers;
            }
        }

        public static Boolean EnableElementInfoColumns
        {
            get
            {
                return ConfigHelper.Instance.m_enableElementInfoColumns;
            }
        }

        public static Boolean EnableNestedGroups
        {
            get
            {
                return ConfigHelper.Instance.m_enableNestedGroups;
            }
        }

        public static Boolean EnableAdvancedRuleEditor
        {
            get
            {
                return ConfigHelper.Instance.m_enableAdvancedRuleEditor;
            }
        }

        /// <summary>
        /// This getter performs no lookup; it returns whatever a caller last assigned, or the
        /// field's initial value.
        /// </summary>
        public static String DefaultGpxOutputPathname
        {
            get
            {
                return ConfigHelper.Instance.m_defaultGpxOutputPathname;
            }
            set
            {
                ConfigHelper.Instance.m_defaultGpxOutputPathname = value;
            }
        }

        public static String DefaultExcelOutputPathname
        {
            get
            {
                return ConfigHelper.Instance.m_defaultExcelOutputPathname;
            }
            set
            {
                ConfigHelper.Instance.m_defaultExcelOutputPathname = value;
            }
        }

        /// <summary>
        /// Clash colors are plain int fields that callers read and overwrite directly; no range
        /// check is applied on set.
        /// </summary>
        public static int HardClashColorA
        {
            get
            {
                return ConfigHelper.Instance.m_hardClashColorA;
            }
            set
            {
                ConfigHelper.Instance.m_hardClashColorA = value;
            }
        }

        public static int HardClashColorB
        {
            get
            {
                return ConfigHelper.Instance.m_hardClashColorB;
            }
            set
            {
                ConfigHelper.Instance.m_hardClashColorB = value;
            }
        }

        public static int ClearanceClashColorA
        {
            get
            {
                return ConfigHelper.Instance.m_clearanceClashColorA;
            }
            set
            {
                ConfigHelper.Instance.m_clearanceClashColorA = value;
            }
        }

        public static int ClearanceClashColorB
        {
            get
            {
                return ConfigHelper.Instance.m_clearanceClashColorB;
            }
            set
            {
                ConfigHelper.Instance.m_clearanceClashColorB = value;
            }
        }

        /// <summary>
        /// Casts the UInt32 field to int, and the setter casts the int back, so callers only ever
        /// see int even though the field is unsigned.
        /// </summary>
        public static int HardClashTransparencyA
        {
            get
            {
                return (int)ConfigHelper.Instance.m_hardClashTransparencyA;
            }
            set
            {
                ConfigHelper.Instance.m_hardClashTransparencyA = (UInt32)value;
            }
        }

        public static int HardClashTransparencyB
        {
            get
            {
                return ConfigHelper.Instance.m_hardClashTransparencyB;
            }
            set
            {
                ConfigHelper.Instance.m_hardClashTransparencyB = value;
            }
        }

        public static int ClearanceClashTransparencyA
        {
            get
            {
                return ConfigHelper.Instance.m_clearanceClashTransparencyA;
            }
            set
            {
                ConfigHelper.Instance.m_clearanceClashTransparencyA = value;
            }
        }

        public static int ClearanceClashTransparencyB
        {
            get
            {
                return ConfigHelper.Instance.m_clearanceClashTransparencyB;
            }
            set
            {
                ConfigHelper.Instance.m_clearanceClashTransparencyB = value;
            }
        }

        public static Boolean HideSurroundings
        {
            get
            {
                return ConfigHelper.Instance.m_hideSurroundings;
            }
            set
            {
                ConfigHelper.Instance.m_hideSurroundings = value;
            }
        }

        public static int ZoomExtent
        {
            get
            {
                return ConfigHelper.Instance.m_zoomExtent;
            }
            set
            {
                ConfigHelper.Instance.m_zoomExtent = value;
            }
        }

        public static int NeighborhoodExtent
        {
            get
            {
                return ConfigHelper.Instance.m_neighborhoodExtent;
            }
            set
            {
                ConfigHelper.Instance.m_neighborhoodExtent = value;
            }
        }

        public static Boolean HideBackground
        {
            get
            {
                return ConfigHelper.Instance.m_hideBackground;
            }
            set
            {
                ConfigHelper.Instance.m_hideBackground = value;
            }
        }

        public static Boolean ExcludeOccludingElements
        {
            get
            {
                return ConfigHelper.Instance.m_excludeOccludingElements;
            }
            set
            {
                ConfigHelper.Instance.m_excludeOccludingElements = value;
            }
        }

        public static Boolean ZoomOnlySelectedView
        {
            get
            {
                return ConfigHelper.Instance.m_zoomOnlySelectedView;
            }
            set
            {
                ConfigHelper.Instance.m_zoomOnlySelectedView = value;
            }
        }

        /// <summary>
        /// Read-only from outside: unlike the zoom and hide settings above, no setter exists here,
        /// so callers cannot change it through this property.
        /// </summary>
        public static Boolean UseClipVolumes
        {
            get
            {
                return ConfigHelper.Instance.m_useClipVolumes;
            }
        }

        public static Boolean UseNeighborhoodDisplay
        {
            get
            {
                return ConfigHelper.Instance.m_useNeighborhoodDisplay;
            }
        }

        public static Boolean SuppressTouchingOpenFacets
        {
            get
            {
                return ConfigHelper.Instance.m_suppressTouchingOpenFacets;
            }
        }

        public static Boolean UseSyncIdMapping
        {
            get
            {
                return ConfigHelper.Instance.m_useSyncIdMapping;
            }
        }

        /// <summary>
        /// Returned as stored, without the GetCfgVarString lookup that ElementClearanceProperty
        /// uses, so no default is applied here.
        /// </summary>
        public static String SyncIdProperty
        {
            get
            {
                return ConfigHelper.Instance.m_syncIdProperty;
            }
        }
        
        public static Boolean ReportClashLevelAndRefNames
        {
            get
            {
                return ConfigHelper.Instance.m_reportClashLevelAndRefNames;
            }
        }
        
        /// <summary>
        /// Like SyncIdProperty, these markup property names are returned as stored, with no lookup
        /// and no fallback value.
        /// </summary>
        public static String ClashAMarkupLevelsProperty
        {
            get
            {
                return ConfigHelper.Instance.m_clashAMarkupLevelsProperty;
            }
        }

        public static String ClashBMarkupLevelsProperty
        {
            get
            {
                return ConfigHelper.Instance.m_clashBMarkupLevelsProperty;
            }
        }

        public static String ClashAMarkupReferencesProperty
        {
            get
            {
                return ConfigHelper.Instance.m_clashAMarkupReferencesProperty;
            }
        }

        public static String ClashBMarkupReferencesProperty
        {
            get
            {
                return ConfigHelper.Instance.m_clashBMarkupReferencesProperty;
            }
        }

        /// <summary>
        /// Point cloud display settings that callers can change at run time, held on the shared
        /// instance like the other setter-backed values.
        /// </summary>
        public static int NoClashPointCloudColor
        {
            get
            {
                return ConfigHelper.Instance.m_noClashPointCloudColor;
            }
            set
            {
                ConfigHelper.Instance.m_noClashPointCloudColor = value;
            }
        }

        public static int NoClashPointCloudTransparency
        {
            get
            {
                return ConfigHelper.Instance.m_noClashPointCloudTransparency;
            }
            set
            {
                ConfigHelper.Instance.m_noClashPointCloudTransparency = value;
            }
        }

        public static int ClashPointCloudWeight
        {
            get
            {
                return ConfigHelper.Instance.m_clashPointCloudWeight;
            }
            set
            {
                ConfigHelper.Instance.m_clashPointCloudWeight = value;
            }
        }

        public static Boolean ColorNoClashPointCloud
        {
            get
            {
                return ConfigHelper.Instance.m_colorNoClashPointCloud;
            }
            set
            {
                ConfigHelper.Instance.m_colorNoClashPointCloud = value;
            }
        }
    }
}
