using Bentley.Collections;

namespace Bentley.ConfigurableECPlugin
{
    /// <summary>
    /// The key name makes this accessor read and write the same extended-data entry used by
    /// StandardDisplayItemType.
    /// </summary>
    [KeyName("Bentley.EC.Presentation.Navigation.StandardDisplayItemType")]
    public class DisplayItemType : Bentley.Collections.NamedValueAccessor<DisplayItemType, string>
    {
        public const string TypeSystemName = "StandardDisplayItemTypes";

        //These are supported types defaulted to extended data in EC browser.
        //Please update our class ConfigurableECPluginHelper.IsSupportedDisplayItem()
        //if we need to support new types in EC browser.
        public const string ECClass_Item = @"ECClass_Item";
        /// <summary>
        /// These values are stored in item extended data; changing one breaks matching against data
        /// already written under the old value.
        /// </summary>
        public const string ECInstance_Item = @"ECInstance_Item";
        public const string ECRelationshipClass_Item = @"ECRelationshipClass_Item";
        public const string ECSchemaRoot_Item = @"ECSchema_Item";

        /// <summary>
        /// IsSupportedDisplayItem accepts this type for any schema, without checking the schema
        /// name.
        /// </summary>
        public const string ECBrowserSearchRoot_Item = @"ECBrowserSearchRoot_Item";
        public const string ECBrowserNoSearchResults_Item = "ECBrowserNoSearchResults_Item";
        public const string ECBrowserTooManyResultsItem = @"ECBrowserTooManyResultsItem";
        public const string ECBrowserDummyRootItem = @"ECBrowserDummyRootItem";
    }
}
