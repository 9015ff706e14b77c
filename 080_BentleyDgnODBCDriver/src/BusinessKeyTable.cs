/*
 * Exposes, as a read-only two-column result set, each EC class of the connected iModel that
 * carries a BusinessKeySpecification custom attribute, paired with that attribute's property name.
 * QSDataEngine.OpenTable builds it when the requested table name lowercases to "businesskey". The
 * constructor fixes the column list and then loads every row at once through GetBusinessKeys, so
 * the cursor methods only walk an in-memory list. MoveToNextRow advances a one-based position, and
 * GetData reads the record at that position minus one.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Renbevia.ErrorMessages;
using Renbevia.DotNetDSI;
using Renbevia.DotNetDSIExt;
using Renbevia.DotNetDSI.DataEngine;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Standards;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;

namespace Bentley.DgnODBCDriver
{
    class BusinessKeyTable : DSIExtSimpleResultSet
    {
        private string tableName;
        private string catalog;
        private string schema;

        private Settings settings;
        private string i_model;
        private List<BusinessKeyRecord> data = new List<BusinessKeyRecord>();
        /// <summary>
        /// One-based cursor position: 0 means before the first row, and n means data[n - 1] is the
        /// current record.
        /// </summary>
        private int currentRecord = 0;

        IList<IColumn> m_columns = new List<IColumn>();

        public BusinessKeyTable(string catalog, string schema, string name, Settings settings, ILogger logger)
            : base(logger)
        {
            tableName = name;
            this.schema = schema;
            this.settings = settings;
            this.catalog = catalog;

            i_model = settings.imodel;

            // Must run after the name, schema and catalog fields are set, because each column is
            // built from them.
            this.SetColumns();

            // Rows are loaded here once; MoveToBeforeFirstRow only rewinds the position and never
            // reloads.
            this.GetBusinessKeys();

        }

        protected override void DoCloseCursor()
        {
        }

        protected override void MoveToBeforeFirstRow()
        {
            this.currentRecord = 0;
        }

        protected override bool MoveToNextRow()
        {
            // With 2 records, the moves 0 -> 1 and 1 -> 2 return true. On the third call 2 is not
            // below 2, so it returns false and the position stays at 2.
            if (this.currentRecord < this.data.Count)
            {
                this.currentRecord++;
                return true;
            }
            else
            {
                return false;
            }
        }

        public override string CatalogName
        {
            get { return this.catalog; }
        }

        public override bool GetData(int column, long offset, long maxSize, out object out_data)
        {
            // Outside rows 1..Count, for example at position 0 before the first move, out_data is
            // null and no lookup happens.
            if ((this.data.Count >= this.currentRecord) && (this.currentRecord >= 1))
            {
                BusinessKeyRecord EI = this.data[this.currentRecord - 1];
                switch (column)
                {
                    // Indices follow the order in which SetColumns adds columns. Index 0 is the
                    // "TableName" column and holds the class name; index 1 is "BusinessKey".
                    case 0:
                        out_data = EI.ClassName;
                        break;

                    case 1:
                        out_data = EI.KeyName;
                        break;

                    default:
                        out_data = "";
                        break;
                }
            }
            else
                out_data = null;
            return false;
        }

        public override long RowCount
        {
            get { return this.data.Count; }
        }

        public override string SchemaName
        {
            get { return this.schema; }
        }

        public override IList<IColumn> SelectColumns
        {
            get { return this.m_columns; }
        }

        public override string TableName
        {
            get { return this.tableName; }
        }


        private void SetColumns()
        {
            DSIColumn col1 = new DSIColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar), "TableName", this.tableName, this.schema, this.catalog);
            col1.Size = 60;
            this.m_columns.Add(col1);

            col1 = new DSIColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar), "BusinessKey", this.tableName, this.schema, this.catalog);
            col1.Size = 255;
            this.m_columns.Add(col1);
        }


        private void GetBusinessKeys()
        {
            // GetConnection either reuses a connection cached under the file name, or closes all
            // cached ones and opens this path. It returns null when opening throws, which leaves
            // the table with no rows.
            RepositoryConnection connection = QSConnection.GetConnection(this.i_model);

            data.Clear();

            if (null != connection)
            {
                ECQuery query = InstanceCountHelper.CreateInstanceCountQuery();
                QueryResults queryResult = PersistenceServiceFactory.GetService().ExecuteQuery(connection, query, 200);

                foreach (ECInstance eci in queryResult.ElementsInAllPages)
                {
                    string schemaName = eci["ECSchemaName"].StringValue;
                    string className = eci["ECClassName"].StringValue;

                    IECSchema schema = PersistenceServiceFactory.GetService().LocateSchema(connection, schemaName, SchemaMatchType.Exact);

                    // A schema or class that cannot be found, or a class without the attribute,
                    // adds no row. RowCount therefore counts only classes that resolve and carry a
                    // business key specification.
                    if (null != schema)
                    {
                        IECClass ecClass = schema[className];
                        if (null != ecClass)
                        {
                            BusinessKeySpecification c = EncapsulatedECCustomAttribute<IECClass, Bentley.ECObjects.Standards.BusinessKeySpecification>.Get(ecClass);

                            if (null != c)
                            {
                                BusinessKeyRecord ProvenanceExtensionRecord = new BusinessKeyRecord();

                                ProvenanceExtensionRecord.KeyName = c.PropertyName;
                                ProvenanceExtensionRecord.ClassName = className;

                                data.Add(ProvenanceExtensionRecord);

                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// One row of the business key table: a class name and the property named by its business key
    /// specification. Both fields start as empty strings, never null, until they are set.
    /// </summary>
    class BusinessKeyRecord
    {
        private string _className;
        private string _keyName;

        public string ClassName
        {
            get { return _className; }
            set { _className = value; }
        }

        public string KeyName
        {
            get { return _keyName; }
            set { _keyName = value; }
        }

        public BusinessKeyRecord()
        {
            this.ClassName = "";
            this.KeyName = "";
        }
    }
}
