// Data contracts of the catalogue server as the client proxy sees them: one class per server data contract,
// holding the members the server sends (names and namespace as the server declares them).
namespace Bentley.Structural.PropertyCatalog.Client.ServiceContract
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSAntennaTemplate", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSAntennaTemplate
    {
        /// <summary>
        /// No DataMemberAttribute in these classes sets a Name, so each property's own name is its
        /// element name on the wire. Renaming a property breaks the match with the server's member
        /// of that name, and the value then quietly stays at its default.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        /// <summary>
        /// Members without an Order value are written and read in alphabetical order after any
        /// base-class members, so the order the properties are declared in does not change the XML.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        /// <summary>
        /// A plain string that nothing in this class opens or checks; it is null when the server
        /// leaves the member out.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DefinitionFile { get; set; }

        /// <summary>
        /// Typed as CMSSAntennaCategory, whose own data contract has to match the server's for this
        /// member to deserialize.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal CMSSAntennaCategory Category { get; set; }

        /// <summary>
        /// PluginName and PluginAssemblyName are independent members, so either one can be null
        /// while the other is set.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string PluginName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string PluginAssemblyName { get; set; }

        /// <summary>
        /// CodeBehindLanguage and CodeBehindFileName are likewise separate strings, and nothing
        /// here checks that they agree.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string CodeBehindLanguage { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string CodeBehindFileName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Location { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        /// <summary>
        /// A template's Properties is a flat SCSPropertyCollection, while the type classes use
        /// SCSTablePropertyCollection, whose entries each hold their own SCSPropertyCollection.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSPropertyCollection Properties { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSAntennaTemplateCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSAntennaTemplateCollection
    {
        /// <summary>
        /// Each collection class wraps one string-keyed Dictionary. The deserializer builds it with
        /// the parameterless constructor and adds each item, so keys compare case-sensitively under
        /// the default string comparer, and the property is null when the member is absent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, CMSSAntennaTemplate> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSAntennaType", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSAntennaType
    {
        /// <summary>
        /// Same member set as SCSMaterialType, but under its own contract name, so each class
        /// matches only its own server type.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        /// <summary>
        /// DBTableName and DBConnectionName are names only; these classes open no connection and
        /// run no query.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DBTableName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DBConnectionName { get; set; }

        /// <summary>
        /// TemplateID carries only a string; no template object travels with the type, and nothing
        /// here checks that the ID exists.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string TemplateID { get; set; }

        /// <summary>
        /// Each entry pairs a nested SCSPropertyCollection with an SCSTablePropertyType, giving two
        /// levels of dictionaries below the type.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSTablePropertyCollection Properties { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSAntennaTypeCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSAntennaTypeCollection
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, CMSSAntennaType> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSJoistMasterTemplate", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSJoistMasterTemplate
    {
        /// <summary>
        /// Master templates carry identity, a DefaultTemplate string, flat properties and a publish
        /// flag, but no plugin or code-behind members.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        /// <summary>
        /// A bare string that is not resolved to any template here; it is null when absent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DefaultTemplate { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSPropertyCollection Properties { get; set; }

        /// <summary>
        /// The deserializer does not run constructors or property initializers, so a bool member
        /// the server omits reads as false.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsPublished { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSJoistMasterTemplateCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSJoistMasterTemplateCollection
    {
        /// <summary>
        /// Keyed by string under the default comparer; the keys are whatever the server wrote and
        /// need not equal each item's ID, since nothing here compares them.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, CMSSJoistMasterTemplate> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSJoistTemplate", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSJoistTemplate
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        /// <summary>
        /// A CMSSJoistCategory object, not a string, unlike Category on CMSSMetalDeckTemplate.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal CMSSJoistCategory Category { get; set; }

        /// <summary>
        /// IconLarge and IconSmall are separate strings; no image is loaded or checked here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string IconLarge { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string IconSmall { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DefinitionFile { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string PluginName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string PluginAssemblyName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Location { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSPropertyCollection Properties { get; set; }

        /// <summary>
        /// A string with nothing here tying it to any entry of a CMSSJoistMasterTemplateCollection.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string MasterTemplateID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string CodeBehindFileName { get; set; }

        /// <summary>
        /// UnitSystem and GeometricUnit are free strings; nothing checks them against SCSUnitSystem
        /// or SCSUnit entries.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string UnitSystem { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string GeometricUnit { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string CodeBehindLanguage { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsPublished { get; set; }

        /// <summary>
        /// False when absent, as with every bool here, since no initializer runs on
        /// deserialization.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsGirder { get; set; }

        /// <summary>
        /// Only a string; no comparison or parsing of versions happens in this class.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string BaseDataVersion { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSJoistTemplateCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSJoistTemplateCollection
    {
        /// <summary>
        /// Null when the member is absent; an empty dictionary and a missing one are different
        /// states after deserialization.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, CMSSJoistTemplate> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSDetailTableInfo", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSDetailTableInfo
    {
        /// <summary>
        /// A small record of three strings used inside CMSSJoistType's DetailTableInfo array.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string TableName { get; set; }

        /// <summary>
        /// Condition is kept as text; nothing here parses or evaluates it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Condition { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSJoistType", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSJoistType
    {
        /// <summary>
        /// Adds detail tables, material links and IsGirder to the members the antenna and material
        /// types share.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DBTableName { get; set; }

        /// <summary>
        /// An array rather than a keyed collection, so entries keep the server's order, IDs may
        /// repeat, and null differs from an empty array.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal CMSSDetailTableInfo[] DetailTableInfo { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DBConnectionName { get; set; }

        /// <summary>
        /// AssociatedMaterialTypeID and DefaultMaterialID are independent strings; neither is
        /// checked against ApplicableMaterials.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string AssociatedMaterialTypeID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DefaultMaterialID { get; set; }

        /// <summary>
        /// DesignationPattern is stored as received; nothing here compiles or applies it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DesignationPattern { get; set; }

        /// <summary>
        /// Searching it needs a linear scan; it may be null when the server sends no member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string[] ApplicableMaterials { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsPublished { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string TemplateID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSTablePropertyCollection Properties { get; set; }

        /// <summary>
        /// Persistent defaults to false when the member is missing, like the other flags.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool Persistent { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsGirder { get; set; }

        /// <summary>
        /// SpecialCondition stays as raw text; no parsing happens here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string SpecialCondition { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string BaseDataVersion { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSJoistTypeCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSJoistTypeCollection
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, CMSSJoistType> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSMetalDeckMasterTemplate", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSMetalDeckMasterTemplate
    {
        /// <summary>
        /// Same members as the joist master plus PaterntShapID.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DefaultTemplate { get; set; }

        /// <summary>
        /// The member name is used as it stands; CMSSPipeSupportMaster and SCSShape declare the
        /// same name, and each must keep it to match the server.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string PaterntShapID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSPropertyCollection Properties { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsPublished { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSMetalDeckMasterTemplateCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSMetalDeckMasterTemplateCollection
    {
        /// <summary>
        /// The dictionary holds master templates by string key, independent of the template
        /// collection that follows.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, CMSSMetalDeckMasterTemplate> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSMetalDeckTemplate", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSMetalDeckTemplate
    {
        /// <summary>
        /// Mirrors the joist template's members, with ShapeID in place of MasterTemplateID and no
        /// IsGirder.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        /// <summary>
        /// Category here is a plain string, not a category object as on the joist, antenna and
        /// pipe-support templates.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Category { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string IconLarge { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string IconSmall { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DefinitionFile { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string PluginName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string PluginAssemblyName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Location { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSPropertyCollection Properties { get; set; }

        /// <summary>
        /// ShapeID is a string only; it is not resolved to an SCSShape here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ShapeID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string CodeBehindFileName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string UnitSystem { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string GeometricUnit { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string CodeBehindLanguage { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsPublished { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string BaseDataVersion { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSMetalDeckTemplateCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSMetalDeckTemplateCollection
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, CMSSMetalDeckTemplate> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSMetalDeckType", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSMetalDeckType
    {
        /// <summary>
        /// Carries several table-name strings beside DBTableName; each is optional and independent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DBTableName { get; set; }

        /// <summary>
        /// DBSeriesTableName, like the table names after it, may be null without affecting the
        /// other members.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DBSeriesTableName { get; set; }

        /// <summary>
        /// These table-name members keep the server's exact spellings; changing any of them loses
        /// its value on the wire.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string SupperimposedLoadTableNameForCompositeDeck { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DiapharmShearTableNameForCompositeDeck { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string UniformLoadTableName { get; set; }

        /// <summary>
        /// DiaphramTableName and DiapharmShearTableNameForCompositeDeck are separate members with
        /// separate values.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DiaphramTableName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string FlexcibilityFactorTableName { get; set; }

        /// <summary>
        /// DBConnectionName applies to the type as a whole; no per-table connection member exists.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DBConnectionName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string AssociatedMaterialTypeID { get; set; }

        /// <summary>
        /// Read as false when absent, since no initializer runs.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsPublished { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string TemplateID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSTablePropertyCollection Properties { get; set; }

        /// <summary>
        /// Defaults to false when the server sends nothing for it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool Persistent { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string SpecialCondition { get; set; }

        /// <summary>
        /// Only a string; no version comparison happens in this class.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string BaseDataVersion { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSMetalDeckTypeCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSMetalDeckTypeCollection
    {
        /// <summary>
        /// Dictionary keyed by string; case-sensitive under the default comparer.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, CMSSMetalDeckType> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSPipeSupportMaster", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSPipeSupportMaster
    {
        /// <summary>
        /// Same members as SCSShape, under its own contract name, so each class matches only its
        /// own server type.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DefaultTemplate { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string PaterntShapID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSPropertyCollection Properties { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsPublished { get; set; }

        /// <summary>
        /// False when absent, like every other bool member here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsColdFormed { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSPipeSupportMasterCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSPipeSupportMasterCollection
    {
        /// <summary>
        /// Null when absent; an empty dictionary is a different state.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, CMSSPipeSupportMaster> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSPipeSupportTemplate", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSPipeSupportTemplate
    {
        /// <summary>
        /// Same member set as SCSSectionTemplate except PipeSupportMasterID in place of ShapeID and
        /// its own category type.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        /// <summary>
        /// A CMSSPipeSupportCategory object whose own contract has to match for deserialization to
        /// succeed.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal CMSSPipeSupportCategory Category { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string IconLarge { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string IconSmall { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DefinitionFile { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string PluginName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string PluginAssemblyName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Location { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSPropertyCollection Properties { get; set; }

        /// <summary>
        /// A plain string with no link enforced here to a CMSSPipeSupportMaster entry.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string PipeSupportMasterID { get; set; }

        /// <summary>
        /// A string array with no lookup structure, so testing whether an ID is listed means
        /// scanning it; null and empty differ.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string[] IgnoreStockProperty { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string CodeBehindFileName { get; set; }

        /// <summary>
        /// UnitSystem and GeometricUnit are free strings, not checked against unit data here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string UnitSystem { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string GeometricUnit { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string CodeBehindLanguage { get; set; }

        /// <summary>
        /// False when the member is missing.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsPublished { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string BaseDataVersion { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSPipeSupportTemplateCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSPipeSupportTemplateCollection
    {
        /// <summary>
        /// Dictionary of templates keyed by string under the default comparer.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, CMSSPipeSupportTemplate> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSPipeSupportType", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSPipeSupportType
    {
        /// <summary>
        /// Same member set as SCSSectionType; unlike CMSSJoistType it has no IsGirder or
        /// BaseDataVersion, so a server value under those names has nowhere to land.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DBTableName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DBConnectionName { get; set; }

        /// <summary>
        /// AssociatedMaterialTypeID and DefaultMaterialID are separate strings with no check that
        /// they agree.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string AssociatedMaterialTypeID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DefaultMaterialID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DesignationPattern { get; set; }

        /// <summary>
        /// Null when absent, otherwise an array in the server's order.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string[] ApplicableMaterials { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsPublished { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string TemplateID { get; set; }

        /// <summary>
        /// Entries each hold a nested SCSPropertyCollection and an SCSTablePropertyType.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSTablePropertyCollection Properties { get; set; }

        /// <summary>
        /// False when absent, since no constructor runs on deserialization.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool Persistent { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string SpecialCondition { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="CMSSPipeSupportTypeCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class CMSSPipeSupportTypeCollection
    {
        /// <summary>
        /// Keys are case-sensitive under the default comparer.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, CMSSPipeSupportType> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSLocalConventionDefinitions", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSLocalConventionDefinitions
    {
        /// <summary>
        /// Both an item and a collection: beside its own ID and names it maps strings to
        /// SCSLocalConvention, and SCSLocalConventionCollection maps strings to these, so
        /// conventions sit two dictionaries deep.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        /// <summary>
        /// Inner dictionary of conventions, keyed by string; null if the member is absent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, SCSLocalConvention> InnerCollection { get; set; }

        /// <summary>
        /// ID is declared last but still goes in alphabetical place on the wire.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSLocalConvention", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSLocalConvention
    {
        /// <summary>
        /// ID and SubSystemID are independent strings; nothing here relates SubSystemID to any
        /// other class.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string SubSystemID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSPropertyCollection Properties { get; set; }

        /// <summary>
        /// DefinitionFile is a bare string; no file is read or checked here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DefinitionFile { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSLocalConventionCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSLocalConventionCollection
    {
        /// <summary>
        /// Outer dictionary of the two-level convention nesting.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, SCSLocalConventionDefinitions> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSShape", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSShape
    {
        /// <summary>
        /// Same members as CMSSPipeSupportMaster, under its own contract name.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DefaultTemplate { get; set; }

        /// <summary>
        /// A string only; parent shapes are not resolved here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string PaterntShapID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSPropertyCollection Properties { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsPublished { get; set; }

        /// <summary>
        /// Defaults to false when the server omits it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsColdFormed { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSKindOfQuantity", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSKindOfQuantity
    {
        /// <summary>
        /// ID, IDGenString and AliasID are three independent strings, none derived from another
        /// here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string IDGenString { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string AliasID { get; set; }

        /// <summary>
        /// A double that reads as 0.0 when absent, so a missing tolerance cannot be told apart from
        /// a zero one.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal double Tolerance { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        /// <summary>
        /// BaseUnit is one string; nothing checks that it also appears in PossibleUnits.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string BaseUnit { get; set; }

        /// <summary>
        /// A string array that may be null or empty.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string[] PossibleUnits { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSMaterialTemplate", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSMaterialTemplate
    {
        /// <summary>
        /// Same members as CMSSAntennaTemplate minus Category.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DefinitionFile { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string PluginName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string PluginAssemblyName { get; set; }

        /// <summary>
        /// CodeBehindLanguage and CodeBehindFileName are separate strings.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string CodeBehindLanguage { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string CodeBehindFileName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Location { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        /// <summary>
        /// A flat SCSPropertyCollection, as on the other template classes.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSPropertyCollection Properties { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSMaterialTemplateCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSMaterialTemplateCollection
    {
        /// <summary>
        /// Keyed by string under the default comparer.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, SCSMaterialTemplate> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSMaterialType", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSMaterialType
    {
        /// <summary>
        /// Same member set as CMSSAntennaType, under its own contract name.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DBTableName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DBConnectionName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string TemplateID { get; set; }

        /// <summary>
        /// Table properties, each entry with its own nested property collection.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSTablePropertyCollection Properties { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSFileTransferInfo", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSFileTransferInfo
    {
        /// <summary>
        /// FileTransferID is an opaque string here; no transfer is started by this class.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string FileTransferID { get; set; }

        /// <summary>
        /// A long, so lengths beyond the Int32 range fit; it reads as 0 when absent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal long FileLength { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSFilterUnit", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSFilterUnit
    {
        /// <summary>
        /// ID, Name and Value are all strings; Value is not typed or parsed here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Name { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Value { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSFilter", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSFilter
    {
        /// <summary>
        /// Exclution keeps the server's exact name; a missing member reads as false.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool Exclution { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Name { get; set; }

        /// <summary>
        /// An array of filter units in server order; null when absent, distinct from empty.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSFilterUnit[] FilterUnits { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSMaterialTypeCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSMaterialTypeCollection
    {
        /// <summary>
        /// Keyed by string under the default comparer.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, SCSMaterialType> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSProperty", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSProperty
    {
        /// <summary>
        /// A string-to-string map of extra attributes, null when absent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, string> Attributes { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        /// <summary>
        /// SqlFieldString is text only; no SQL is built or run here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string SqlFieldString { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        /// <summary>
        /// DBID and ID are separate strings with no relation enforced here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DBID { get; set; }

        /// <summary>
        /// The value travels as a string whatever PropertyType says; nothing here converts it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string SValue { get; set; }

        /// <summary>
        /// An SCSPropertyType whose contract has to match the server's for this member to
        /// deserialize.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSPropertyType PropertyType { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        /// <summary>
        /// Unit and OutputUnit are independent strings; no conversion between them happens here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Unit { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string OutputUnit { get; set; }

        /// <summary>
        /// KindOfQuantity is a string, not an SCSKindOfQuantity object.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string KindOfQuantity { get; set; }

        /// <summary>
        /// IsLocked and Locked are two separate members, each read from its own element, and either
        /// may be true alone.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsLocked { get; set; }

        /// <summary>
        /// An int that reads as 0 when absent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal int DisplayPriority { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool Locked { get; set; }

        /// <summary>
        /// A string-to-string map, null when absent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, string> SystemSpecificUnits { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSPropertyCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSPropertyCollection
    {
        /// <summary>
        /// Properties keyed by string under the default comparer.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, SCSProperty> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSQueryResult", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSQueryResult
    {
        /// <summary>
        /// Boolean is the same type as bool, so Successful reads as false when absent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Boolean Successful { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string QueryID { get; set; }

        /// <summary>
        /// False when absent, like Successful.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Boolean SingleTableQueryResult { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string TypeID { get; set; }

        /// <summary>
        /// An int with nothing here tying it to Table's row count.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal int DataCount { get; set; }

        /// <summary>
        /// A DataTable travels as XML that carries its schema, so column types come through with
        /// the rows.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal DataTable Table { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSSectionTemplate", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSSectionTemplate
    {
        /// <summary>
        /// Same member set as CMSSPipeSupportTemplate except ShapeID in place of
        /// PipeSupportMasterID and an SCSSectionCategory.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSSectionCategory Category { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string IconLarge { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string IconSmall { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DefinitionFile { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string PluginName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string PluginAssemblyName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Location { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSPropertyCollection Properties { get; set; }

        /// <summary>
        /// ShapeID is a string and is not resolved to an SCSShape here.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ShapeID { get; set; }

        /// <summary>
        /// Scanning is needed to test membership; it may be null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string[] IgnoreStockProperty { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string CodeBehindFileName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string UnitSystem { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string GeometricUnit { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string CodeBehindLanguage { get; set; }

        /// <summary>
        /// False when the member is missing.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsPublished { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string BaseDataVersion { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSSectionTemplateCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSSectionTemplateCollection
    {
        /// <summary>
        /// Keyed by string under the default comparer.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, SCSSectionTemplate> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSSectionType", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSSectionType
    {
        /// <summary>
        /// Same member set as CMSSPipeSupportType, under its own contract name.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DBTableName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DBConnectionName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string AssociatedMaterialTypeID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DefaultMaterialID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DesignationPattern { get; set; }

        /// <summary>
        /// An array in server order; null and empty differ.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string[] ApplicableMaterials { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool IsPublished { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string TemplateID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSTablePropertyCollection Properties { get; set; }

        /// <summary>
        /// False when absent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal bool Persistent { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string SpecialCondition { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSSectionTypeCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSSectionTypeCollection
    {
        /// <summary>
        /// Dictionary of section types keyed by string.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, SCSSectionType> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSShapeCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSShapeCollection
    {
        /// <summary>
        /// Dictionary of shapes; each value is an SCSShape.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, SCSShape> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSUnit", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSUnit
    {
        /// <summary>
        /// A unit keeps its conversion both as an optional factor and as two expression strings.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        /// <summary>
        /// An SCSUnitType object whose contract has to match the server's.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSUnitType UnitType { get; set; }

        /// <summary>
        /// Nullable, so a missing or nil factor reads as null rather than 0, and a true factor of 0
        /// stays distinguishable.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal double? ConversionFactorToBase { get; set; }

        /// <summary>
        /// ConversionExpressionToBase and ConversionExpressionFromBase are stored as text; nothing
        /// here evaluates them.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ConversionExpressionToBase { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ConversionExpressionFromBase { get; set; }

        /// <summary>
        /// A string; no SCSKindOfQuantity object comes with it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string KindOfQuantityID { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSUnitSystem", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSUnitSystem
    {
        /// <summary>
        /// Name and UnitSystemID are separate strings; nothing makes them equal.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Name { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string UnitSystemID { get; set; }

        /// <summary>
        /// Maps string keys to SCSKindOfQuantity objects, null when absent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, SCSKindOfQuantity> KindOfQuantities { get; set; }

        /// <summary>
        /// Maps string keys to SCSUnit objects; a unit's KindOfQuantityID is not checked against
        /// KindOfQuantities.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, SCSUnit> Units { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSUnitSystemCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSUnitSystemCollection
    {
        /// <summary>
        /// Keyed by string under the default comparer.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, SCSUnitSystem> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSTableProperty", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSTableProperty
    {
        /// <summary>
        /// An entry of SCSTablePropertyCollection: names, an ID, its own properties and a type.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }

        /// <summary>
        /// The nested flat property collection that gives the type classes their second dictionary
        /// level.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSPropertyCollection Properties { get; set; }

        /// <summary>
        /// Holds a whole SCSTablePropertyType object, not an ID string.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal SCSTablePropertyType Type { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSTablePropertyCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSTablePropertyCollection
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, SCSTableProperty> InnerCollection { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSTablePropertyType", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSTablePropertyType
    {
        /// <summary>
        /// Three strings only: DisplayName, Description and ID.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        internal string ID { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Name="SCSTablePropertyTypeCollection", Namespace="http://schemas.datacontract.org/2004/07/Bentley.Structural.PropertyCatalog.ServerData")]
    internal partial class SCSTablePropertyTypeCollection
    {
        /// <summary>
        /// Keyed by string under the default comparer; null when absent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        internal Dictionary<string, SCSTablePropertyType> InnerCollection { get; set; }
    }
}
