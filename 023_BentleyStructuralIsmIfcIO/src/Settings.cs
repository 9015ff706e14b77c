// The import/export settings that the files read as Settings.Default (user-scoped, kept by the framework's
// local settings provider); written from the callers, with plain defaults.
using System.Collections;
using System.Collections.Specialized;
using System.Configuration;
using System.Drawing;

namespace Bentley.Structural.Ism.IfcIO
{
    /// <summary>The values that Settings.UseTableSectionStandards takes (see IFCModelWriter's switch).</summary>
    internal static class ImportTableSectionMode
    {
        public const int UseIfcTableSectionName = 0;
        public const int UseSelectedStandards = 1;
        public const int UseAllStandards = 2;
    }

    internal sealed class Settings : ApplicationSettingsBase
    {
        static readonly Settings s_default = (Settings)Synchronized(new Settings());

        public static Settings Default { get { return s_default; } }

        T Get<T>(string name) { return (T)this[name]; }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ArcWallFootVsAxisPrecedence { get { return Get<bool>("ArcWallFootVsAxisPrecedence"); } set { this["ArcWallFootVsAxisPrecedence"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool BoxedHalfSpaceInfinite { get { return Get<bool>("BoxedHalfSpaceInfinite"); } set { this["BoxedHalfSpaceInfinite"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool CheckDuplicatedID { get { return Get<bool>("CheckDuplicatedID"); } set { this["CheckDuplicatedID"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool CompareProfilesGeometry { get { return Get<bool>("CompareProfilesGeometry"); } set { this["CompareProfilesGeometry"] = value; } }
        [UserScopedSetting, DefaultSettingValue("1")]
        public int CustomWallsHandling { get { return Get<int>("CustomWallsHandling"); } set { this["CustomWallsHandling"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ImportBuildingElementParts { get { return Get<bool>("ImportBuildingElementParts"); } set { this["ImportBuildingElementParts"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string ImportFromIfcFile { get { return Get<string>("ImportFromIfcFile"); } set { this["ImportFromIfcFile"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string ImportToDgnFile { get { return Get<string>("ImportToDgnFile"); } set { this["ImportToDgnFile"] = value; } }
        [UserScopedSetting, DefaultSettingValue("")]
        public string LastIfcFileToExport { get { return Get<string>("LastIfcFileToExport"); } set { this["LastIfcFileToExport"] = value; } }
        /// <summary>Class map lines ("IfcBeam;CurveMember;100"); empty means ImportMapping's built-in map.</summary>
        [UserScopedSetting]
        public StringCollection ImportMapping2 { get { return Get<StringCollection>("ImportMapping2") ?? new StringCollection(); } set { this["ImportMapping2"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ImportPropertySets { get { return Get<bool>("ImportPropertySets"); } set { this["ImportPropertySets"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool LogListShowOnlyFirst { get { return Get<bool>("LogListShowOnlyFirst"); } set { this["LogListShowOnlyFirst"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool OpenInStructuralSynchronizer { get { return Get<bool>("OpenInStructuralSynchronizer"); } set { this["OpenInStructuralSynchronizer"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0.001")]
        public double OpeningCoaxialTolerance { get { return Get<double>("OpeningCoaxialTolerance"); } set { this["OpeningCoaxialTolerance"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ShowMaterialMappingsDialog { get { return Get<bool>("ShowMaterialMappingsDialog"); } set { this["ShowMaterialMappingsDialog"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0.05")]
        public double TableSectionGeometryTolerance { get { return Get<double>("TableSectionGeometryTolerance"); } set { this["TableSectionGeometryTolerance"] = value; } }
        [UserScopedSetting]
        public StringCollection TableSectionsStandards { get { return Get<StringCollection>("TableSectionsStandards") ?? new StringCollection(); } set { this["TableSectionsStandards"] = value; } }
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool TrustRecessObjectType { get { return Get<bool>("TrustRecessObjectType"); } set { this["TrustRecessObjectType"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool UpdateMaterialMappingTemplates { get { return Get<bool>("UpdateMaterialMappingTemplates"); } set { this["UpdateMaterialMappingTemplates"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0")]
        public int UseTableSectionStandards { get { return Get<int>("UseTableSectionStandards"); } set { this["UseTableSectionStandards"] = value; } }
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool VerifyTableSectionGeometry { get { return Get<bool>("VerifyTableSectionGeometry"); } set { this["VerifyTableSectionGeometry"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0, 0, 0, 0")]
        public Rectangle FormImportPosition { get { return Get<Rectangle>("FormImportPosition"); } set { this["FormImportPosition"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0, 0, 0, 0")]
        public Rectangle FormMaterialMappingTemplatesPosition { get { return Get<Rectangle>("FormMaterialMappingTemplatesPosition"); } set { this["FormMaterialMappingTemplatesPosition"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0, 0, 0, 0")]
        public Rectangle FormMaterialMappingsPosition { get { return Get<Rectangle>("FormMaterialMappingsPosition"); } set { this["FormMaterialMappingsPosition"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0, 0, 0, 0")]
        public Rectangle FormOperationSettingsPosition { get { return Get<Rectangle>("FormOperationSettingsPosition"); } set { this["FormOperationSettingsPosition"] = value; } }
        [UserScopedSetting, DefaultSettingValue("0, 0, 0, 0")]
        public Rectangle FormProgressPosition { get { return Get<Rectangle>("FormProgressPosition"); } set { this["FormProgressPosition"] = value; } }
        [UserScopedSetting]
        public ArrayList LogListColumnWidth { get { return Get<ArrayList>("LogListColumnWidth"); } set { this["LogListColumnWidth"] = value; } }
        [UserScopedSetting]
        public ArrayList MaterialsListColumnWidth { get { return Get<ArrayList>("MaterialsListColumnWidth"); } set { this["MaterialsListColumnWidth"] = value; } }
        [UserScopedSetting]
        public ArrayList TemplateListColumnWidthsOnForm { get { return Get<ArrayList>("TemplateListColumnWidthsOnForm"); } set { this["TemplateListColumnWidthsOnForm"] = value; } }
        [UserScopedSetting]
        public ArrayList TemplateListColumnWidthsOnSettings { get { return Get<ArrayList>("TemplateListColumnWidthsOnSettings"); } set { this["TemplateListColumnWidthsOnSettings"] = value; } }
    }
}
