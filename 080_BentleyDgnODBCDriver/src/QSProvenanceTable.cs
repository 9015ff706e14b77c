/*
 * Serves an eight-column provenance result set that QSDataEngine.OpenTable returns for the table
 * name "provenance". The constructor defines the columns and then adds exactly one
 * ProvenanceRecord, whose ID is the localized message "ProvenanceToBeSupported". Every other field
 * keeps its constructor default, so the row's contents do not come from the iModel. MoveToNextRow
 * steps a one-based position through that list, and GetData maps a column index to a record field.
 */
using System;
using System.Collections.Generic;

using Renbevia.DotNetDSI;
using Renbevia.DotNetDSIExt;
using Renbevia.DotNetDSI.DataEngine;

namespace Bentley.DgnODBCDriver
{
    class QSProvenanceTable : DSIExtSimpleResultSet
    {
        private string tableName;
        private string catalog;
        private string schema;

        private Settings settings;
        private string i_model;
        private List<ProvenanceRecord> data = new List<ProvenanceRecord>();
        /// <summary>
        /// 0 means before the first row; after n successful moves, data[n - 1] is the current
        /// record.
        /// </summary>
        private int currentRecord = 0;

        IList<IColumn> m_columns = new List<IColumn>();

        /// <summary>
        /// QSDataEngine.OpenTable calls this inside a try block, so an exception here gives a null
        /// table instead of reaching the caller of OpenTable.
        /// </summary>
        public QSProvenanceTable(string catalog, string schema, string name, Settings settings, ILogger logger)
            : base(logger)
        {
            tableName = name;
            this.schema = schema;
            this.catalog = catalog;
            this.settings = settings;

            i_model = settings.imodel;

            // SetColumns reads the TableName property, which returns tableName, so the name must
            // be assigned first; the same holds for the catalog and schema fields.
            this.SetColumns();

            ProvenanceRecord record = new ProvenanceRecord();
            // Only ID is set, so Source through EventEngine return empty strings and
            // EventTimeStamp returns DateTime.MinValue.
            record.ID = DgnODBC.GetMessage("ProvenanceToBeSupported");
            data.Add(record);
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
            // With one record, this returns true once (0 -> 1) and false on every later call until
            // MoveToBeforeFirstRow resets the position to 0.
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
            // GetData assumes a current row and is valid only after MoveToNextRow returned true.
            // At position 0 the index is -1 and the list throws.
            ProvenanceRecord record = this.data[this.currentRecord - 1];
            switch (column)
            {
                case 0:
                    out_data = record.ID;
                    break;

                case 1:
                    out_data = record.Source;
                    break;

                case 2:
                    out_data = record.Type;
                    break;

                case 3:
                    out_data = record.ChildID;
                    break;

                case 4:
                    out_data = record.EventType;
                    break;

                case 5:
                    out_data = record.EventEngine;
                    break;

                case 6:
                    out_data = record.EventConfiguration;
                    break;

                // Column 7 hands out a DateTime boxed as object, unlike the string columns 0 to 6.
                // This matches the Type_Time column that SetColumns adds last.
                case 7:
                    out_data = record.EventTimeStamp;
                    break;

                // Indices 8 and above, or negative ones, yield an empty string rather than an
                // error.
                default:
                    out_data = "";
                    break;
            }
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

        /// <summary>
        /// Builds the columns in the index order that GetData switches on. Each name comes from
        /// DgnODBC.GetMessage, so the visible column names depend on that message source.
        /// </summary>
        private void SetColumns()
        {
            DSIColumn col1 = new DSIColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar), DgnODBC.GetMessage("ProvenaceIDColName"), this.TableName, this.schema, this.catalog);
            col1.Size = 60;
            this.m_columns.Add(col1);

            col1 = new DSIColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar), DgnODBC.GetMessage("ProvenaceSourceColName"), this.TableName, this.schema, this.catalog);
            col1.Size = 255;
            this.m_columns.Add(col1);

            col1 = new DSIColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar), DgnODBC.GetMessage("ProvenaceTypeColName"), this.TableName, this.schema, this.catalog);
            col1.Size = 255;
            this.m_columns.Add(col1);

            col1 = new DSIColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar), DgnODBC.GetMessage("ProvenaceChildIDColName"), this.TableName, this.schema, this.catalog);
            col1.Size = 255;
            this.m_columns.Add(col1);

            col1 = new DSIColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar), DgnODBC.GetMessage("ProvenaceEventTypeColName"), this.TableName, this.schema, this.catalog);
            col1.Size = 255;
            this.m_columns.Add(col1);

            col1 = new DSIColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar), DgnODBC.GetMessage("ProvenaceEventEngineColName"), this.TableName, this.schema, this.catalog);
            col1.Size = 255;
            this.m_columns.Add(col1);

            col1 = new DSIColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar), DgnODBC.GetMessage("ProvenaceEventConfigurationColName"), this.TableName, this.schema, this.catalog);
            col1.Size = 255;
            this.m_columns.Add(col1);

            // No Size is set for the time column, so it keeps the DSIColumn default. The seven
            // string columns before it are WVarChar, the first sized 60 and the rest 255.
            col1 = new DSIColumn(TypeMetadata.CreateTypeMetadata(SqlType.Type_Time), DgnODBC.GetMessage("ProvenaceEventTimeStampColName"), this.TableName, this.schema, this.catalog);
            this.m_columns.Add(col1);
        }
    }

    /// <summary>
    /// Holds one provenance row. The constructor sets every field except ID, which stays null until
    /// assigned.
    /// </summary>
    class ProvenanceRecord
    {
        private string _id;
        private string _source;
        private string _type;
        private string _childID;
        private string _eventType;
        private string _eventConfiguration;
        private DateTime _eventTimeStamp;
        private string _eventEngine;

        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string ChildID
        {
            get { return _childID; }
            set { _childID = value; }
        }

        public string EventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }

        public string EventConfiguration
        {
            get { return _eventConfiguration; }
            set { _eventConfiguration = value; }
        }

        public DateTime EventTimeStamp
        {
            get { return _eventTimeStamp; }
            set { _eventTimeStamp = value; }
        }

        public string EventEngine
        {
            get { return _eventEngine; }
            set { _eventEngine = value; }
        }

        public ProvenanceRecord()
        {
            this.Source = "";
            this.Type = "";
            this.ChildID = "";
            this.EventType = "";
            this.EventConfiguration = "";
            this.EventTimeStamp = DateTime.MinValue;
            this.EventEngine = "";
        }
    }
}
