/*
 * Answers Server Explorer's data source queries about identifier quoting, name separators and
 * catalog and schema support by reading properties from the Renbevia DSI connection behind the
 * site. The constructor registers the property names. RetrieveValue maps each name to a connection
 * property key. GetProperty opens the site when needed before reading the value. Names with no
 * mapping, and any lookup that throws, fall back to the base class.
 */
namespace Renbevia.Net.DDEX
{
    using System;

    using Microsoft.VisualStudio.Data.Services;
    using DotNetDSI = Renbevia.DotNetDSI;

    using Microsoft.VisualStudio.Data.Framework.AdoDotNet;


    // Implements the DataSourceInformation object to return information about
    // the provider for the server explorer.
    class RenbeviaDataSourceInformation : AdoDotNetSourceInformation
    {
        // Construct a new provider information object.
        public RenbeviaDataSourceInformation()
        {
            AddProperty("IdentifierOpenQuote");
            AddProperty("IdentifierCloseQuote");
            AddProperty("CatalogSeparator");
            AddProperty("CatalogSupported");
            AddProperty("CatalogSupportedInDml");
            AddProperty("SchemaSupported");
            AddProperty("SchemaSupportedInDml");
            AddProperty("SchemaSeparator");
            // This property gets a fixed value of true here, and RetrieveValue has no branch for
            // it.
            AddProperty("SupportsQuotedIdentifierParts", true);

        }

        // Do our best to dynamically determine the value for a given property.
        protected override object RetrieveValue(string propertyName)
        {
            try
            {
                // get an active connection to communicate with
                if (propertyName.Equals("IdentifierCloseQuote", StringComparison.InvariantCultureIgnoreCase) ||
                    propertyName.Equals("IdentifierOpenQuote", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Both quote properties read the same key, so the open and close quote are
                    // always the same character.
                    return GetProperty(DotNetDSI.ConnectionPropertyKey.IDENTIFIER_QUOTE_CHAR);
                }

                if (propertyName.Equals("CatalogSeparator", StringComparison.InvariantCultureIgnoreCase) ||
                    propertyName.Equals("SchemaSeparator", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Catalog and schema separators also share one key.
                    return GetProperty(DotNetDSI.ConnectionPropertyKey.CATALOG_NAME_SEPARATOR);
                }

                if (propertyName.Equals("CatalogSupported", StringComparison.InvariantCultureIgnoreCase))
                {
                    // If GetProperty returns null or a non-uint, this cast throws, and the empty
                    // catch hands the name to the base class. For example, a location of 0 makes
                    // CatalogSupported false.
                    uint catalogLocation = (uint)GetProperty(DotNetDSI.ConnectionPropertyKey.CATALOG_LOCATION);
                    return 0 != catalogLocation;
                }

                if (propertyName.Equals("CatalogSupportedInDml", StringComparison.InvariantCultureIgnoreCase))
                {
                    uint catalogLocation = (uint)GetProperty(DotNetDSI.ConnectionPropertyKey.CATALOG_LOCATION);
                    // Only a location of 1 counts as usable in DML. A value of 2 gives supported
                    // but not in DML.
                    return 1 == catalogLocation;
                }

                if (propertyName.Equals("SchemaSupported", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Schema type follows the same pattern: 0 means unsupported, 1 means supported
                    // and usable in DML.
                    uint schemaType = (uint)GetProperty(DotNetDSI.ConnectionPropertyKey.SCHEMA_TYPE);
                    return 0 != schemaType;
                }

                if (propertyName.Equals("SchemaSupportedInDml", StringComparison.InvariantCultureIgnoreCase))
                {
                    uint schemaType = (uint)GetProperty(DotNetDSI.ConnectionPropertyKey.SCHEMA_TYPE);
                    return 1 == schemaType;
                }


                // If we can't gather the information we want, let the base class
                // take a turn at it.
            }
            catch
            {
            }

            // Reached for unmapped names and after any exception above.
            return base.RetrieveValue(propertyName);
        }

        // Utility for ensuring an open connection and retrieving a connection property
        private object GetProperty(DotNetDSI.ConnectionPropertyKey key)
        {
            // Opening here means each lookup works even if the site was closed.
            if (DataConnectionState.Open != this.Site.State)
            {
                this.Site.Open();
            }

            RenbeviaConnection conn = this.Connection as RenbeviaConnection;
            if (conn != null)
            {
                // For a connection of another type this method returns null. The quote and
                // separator branches pass that null straight back to the caller without falling
                // back.
                return conn.DSIConnection.GetProperty(key);
            }
            return null;
        }
    }
}
