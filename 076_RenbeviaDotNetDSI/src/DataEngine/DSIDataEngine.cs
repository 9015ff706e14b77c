using System.Collections.Generic;
using Renbevia.DotNetDSI.DataEngine.Filters;
using Renbevia.DotNetDSI.Properties;

namespace Renbevia.DotNetDSI.DataEngine
{
    /// <summary>
    /// base class for data engine implementations
    /// </summary>
    public abstract class DSIDataEngine : IDataEngine
    {
        #region Constructors

        /// <summary>
        /// Create a new data engine.
        /// </summary>
        protected DSIDataEngine(IStatement statement)
        {
            // The statement must be non-null because its connection supplies the logger on the
            // next line.
            Utilities.NullCheck("statement", statement);

            // The engine writes to its connection's log, so engine and connection entries share
            // one per-connection log file.
            Log = statement.Connection.Log;
            Statement = statement;
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// get the statement
        /// </summary>
        protected IStatement Statement { get; private set; }

        /// <summary>
        /// get the logger
        /// </summary>
        protected ILogger Log { get; private set; }

        #endregion

        #region Constructors

        #region Destructors

        /// <summary>
        /// Cleanup the object.
        /// </summary>
        public virtual void Dispose()
        {
            // Dispose only drops the references. It does not dispose the statement or the logger,
            // which stay owned by the connection.
            Statement = null;
            Log       = null;
        }

        #endregion

        #endregion

        #region IDataEngine implementation

        /// <summary>
        /// Create a new metadata result.
        /// </summary>
        public virtual IResultSet MakeNewMetadataResult(MetadataSourceID metadataID, IList<object> filterValues, string escapeChar, string identifierQuoteChar, bool filterAsIdentifier)
        {
            LogUtilities.LogFunctionEntrance(Log, metadataID, filterValues, escapeChar, identifierQuoteChar, filterAsIdentifier);

            //a copy of the filter values is required
            //to make any changes without changing the filter
            //values passed in by the caller
            List<object> copyOfFilterValues = new List<object>(filterValues);

            //map the old datetime type codes to their current types
            if (MetadataSourceID.TypeInfo == metadataID)
            {
                // Only TypeInfo queries map type codes; other metadata IDs pass their filter
                // values through unchanged. The mapping edits the copy, so the caller's list keeps
                // the old codes.
                MapDatetimeTypes(copyOfFilterValues);
            }

            //Create filters and restrictions
            IList<IFilter> filters;
            IDictionary<MetadataSourceColumnTag, string> restrictions;
            // Filters and restrictions are built from the same copied values. Restrictions go to
            // the metadata source and filters go to the result set.
            DSIMetadataFilterFactory.CreateFilters(
                metadataID,
                copyOfFilterValues,
                escapeChar,
                identifierQuoteChar,
                filterAsIdentifier,
                out filters,
                out restrictions);

            // The derived class creates the source. A null source is rejected in
            // GetMetadataResultImplementation rather than here.
            IMetadataSource metadataSource = MakeNewMetadataSource(metadataID, restrictions, escapeChar, identifierQuoteChar, filterAsIdentifier);

            return GetMetadataResultImplementation(metadataID, restrictions, metadataSource, filters);
        }

        /// <summary>
        /// Get the result set that represents the provided metadata query. This function is a hook for
        /// derived classes to return their own instance of a metadata result.
        /// </summary>
        protected virtual IResultSet GetMetadataResultImplementation(MetadataSourceID metadataID, IDictionary<MetadataSourceColumnTag, string> restrictions, IMetadataSource metadataSource, IList<IFilter> filterValues)
        {
            Utilities.NullCheck("metadataSource", metadataSource);

            // Any metadata ID not listed below falls out of the switch and reaches the exception.
            switch (metadataID)
            {
                case MetadataSourceID.Tables:
                case MetadataSourceID.CatalogOnly:
                case MetadataSourceID.SchemaOnly:
                case MetadataSourceID.TableTypeOnly:
                case MetadataSourceID.TablePrivileges:
                case MetadataSourceID.Columns:
                case MetadataSourceID.ColumnPrivileges:
                case MetadataSourceID.ForeignKeys:
                case MetadataSourceID.PrimaryKeys:
                case MetadataSourceID.SpecialColumns:
                case MetadataSourceID.Statistics:
                case MetadataSourceID.Procedures:
                case MetadataSourceID.ProcedureColumns:
                case MetadataSourceID.TypeInfo:
                case MetadataSourceID.CatalogSchemaOnly:
                    return new DSIMetadataResultSet(Statement, metadataID, metadataSource, filterValues);
            }

            throw ExceptionBuilder.CreateException(Resources.INVALID_METADATA_ID);
        }

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Create a new metadata source. This function can be overwritten to return an implementation
        /// of IMetadataSource of your choice.
        /// </summary>
        public abstract IMetadataSource MakeNewMetadataSource(MetadataSourceID metadataID, IDictionary<MetadataSourceColumnTag, string> restrictions, string escapeChar, string identifierQuoteChar, bool filterAsIdentifier);

        /// <summary>
        /// Create a new query executor for the specified query.
        /// </summary>
        public abstract IQueryExecutor Prepare(string sqlQuery);

        #endregion

        #region Private Methods

        /// <summary>
        /// map the old odbc datetime type codes to their current types
        /// </summary>
        /// <param name="filters">filters that are given to this dse</param>
        private void MapDatetimeTypes(IList<object> filters)
        {
            for (int i = 0; i < filters.Count; i++)
            {
                if (filters[i] != null) // Null is the default value and this is an optional arg
                {
                    // Unboxing needs each non-null value to be a boxed short exactly; an int or
                    // ushort throws InvalidCastException. Codes other than 9, 10 and 11 are left
                    // as they are.
                    switch ((short)filters[i])
                    {
                        case 9:  filters[i] = SqlType.Type_Date;      break; // SQL_DATE
                        case 10: filters[i] = SqlType.Type_Time;      break; // SQL_TIME
                        case 11: filters[i] = SqlType.Type_Timestamp; break; // SQL_TIMESTAMP
                    }
                }
            }
        }
        #endregion
    }
}
