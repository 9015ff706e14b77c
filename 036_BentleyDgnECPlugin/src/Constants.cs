/*
 * Shared string constants: the public plugin id and model keywords, plus internal names for the
 * display label, default image and DGN creation properties.
 */
using Bentley.ECSystem.Extensibility;
using Bentley.Collections;

namespace Bentley.DgnECPlugin
{
    public static class Constants
    {
        /// <summary>
        /// DgnTreeSupplier compares each open connection's plugin id with this value to pick out
        /// DGN repositories.
        /// </summary>
        public const string PluginId = "Bentley.DgnECPlugin3";

        public const string DefaultModel = "#DEFAULT_MODEL";

        public const string LastActiveModel = "#LAST_ACTIVE_MODEL";
    }

    internal static class InternalConstants
    {
        internal const string PLUGIN_DISPLAY_NAME = "Dgn";
        internal const string DEFAULT_IMAGE_MONIKER = "ECRepositoryImage://MicroStationDocument";

        internal const string CREATION_PROPERTIES_CLASS_NAME = "DGNCreationProperties";
        internal const string LOCATION_PROPERTY_NAME = "Location";
        internal const string SEED_PROPERTY_NAME = "Seed";
    }
}
