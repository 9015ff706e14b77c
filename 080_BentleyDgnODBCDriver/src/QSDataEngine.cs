using System.Collections.Generic;

using Renbevia;
using Renbevia.SqlParser;
using Renbevia.DotNetDSI;
using Renbevia.DotNetDSIExt;
using Renbevia.DotNetDSI.DataEngine;


using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;

namespace Bentley.DgnODBCDriver
{
	/// <summary>
	/// Data engine that routes the three fixed table names to their own result sets and everything
	/// else to the model-backed table.
	/// </summary>
	internal class QSDataEngine : DSIExtSqlDataEngine
    {
        /// <summary>
        /// Names are compared lower-cased, so any casing of these table names matches.
        /// </summary>
        private const string PROVENACETABLE = "provenance";
        private const string PROVENACEEXTTABLE = "provenanceextension";
        private const string BUSINESSKEYTABLE = "businesskey";

        private Settings m_driverSettings;

        public QSDataEngine(QSStatement statement, Settings driverSettings) :
            base(statement)
        {
            this.m_driverSettings = driverSettings;
        }

        /// <summary>
        /// Creates a new IMetadataSource for the specified ID.
        /// </summary>
        /// <param name="metadataID">the identifier for the result in which is made.</param>
        /// <param name="restrictions">Restrictions for this new result, null if we should do no restriction.</param>
        /// <param name="escapeChar">the escape used in generating the restriction.</param>
        /// <param name="identifierQuoteChar">the identifier quote to use when generating the sql query for the restriction.</param>
        /// <returns>Newly made IMetadataSource populated with the correct meta data based on the ID, null if the metadataID is not supported</returns>
        public override IMetadataSource MakeNewMetadataSource(MetadataSourceID metadataID, IDictionary<MetadataSourceColumnTag, string> restrictions, string escapeChar, string identifierQuoteChar, bool filterAsIdentifier)
        {
            // Only type information metadata is supplied; all other IDs return null.
            switch (metadataID)
            {
                case MetadataSourceID.TypeInfo:
                    return new QSTypeInfoMetadataSource(restrictions);
            }

            return null;
        }

        /// <summary>
        /// Any exception while building a table is swallowed and reported as no table.
        /// </summary>
        public override DSIExtResultSet OpenTable(string catalogName, string schemaName, string tableName, DSIExtTableOpenType openType)
        {
            try
            {
                if (tableName.ToLower().Equals(PROVENACETABLE))
                    return new QSProvenanceTable(catalogName, schemaName, tableName, m_driverSettings, Log);
                else if (tableName.ToLower().Equals(PROVENACEEXTTABLE))
                    return new ProvenanceExtensionTable(catalogName, schemaName, tableName, m_driverSettings, Log);
                else if (tableName.ToLower().Equals(BUSINESSKEYTABLE))
                    return new BusinessKeyTable(catalogName, schemaName, tableName, m_driverSettings, Log);
                else
                    return new QSTable(catalogName, schemaName, tableName, m_driverSettings, Log);
            }
            catch (System.Exception)
            {
                return null;
            }
        }

        private bool IsProvenanceTable(string name)
        {
            return name.ToLower().Equals(PROVENACETABLE) || name.ToLower().Equals(PROVENACEEXTTABLE);
        }

        /// <summary>
        /// Create the MetadataHelper to be used to retrieve
        /// information regarding the metadata in the database.
        /// </summary>
        /// <returns>QSMetadataHelper used to retrieve information regarding the metadata in the database</returns>
        public override IMetadataHelper CreateMetadataHelper()
        {
            IMetadataHelper metadataHelper = new QSMetadataHelper(this, m_driverSettings);

            return metadataHelper;
        }

    }
}
