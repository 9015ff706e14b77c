/*
 * Serves a fixed one-row, three-column result set describing the connected iModel file;
 * QSDataEngine.OpenTable opens it for the table name "provenanceextension". The constructor builds
 * the columns first and then the single row. That row holds the file name as ID, a localized label
 * from DgnODBC.GetMessage as Name, and the file's creation date as Value. Cursor state is a
 * one-based position into that list, advanced by MoveToNextRow and read by GetData.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Renbevia.DotNetDSI;
using Renbevia.DotNetDSIExt;
using Renbevia.DotNetDSI.DataEngine;

namespace Bentley.DgnODBCDriver
{
    class ProvenanceExtensionTable : DSIExtSimpleResultSet
    {
        private string tableName;
        private string catalog;
        private string schema;

        private Settings settings;
        private string i_model;
        private List<ProvenanceExtensionRecord> data = new List<ProvenanceExtensionRecord>();
        private int currentRecord = 0;

        IList<IColumn> m_columns = new List<IColumn>();

        public ProvenanceExtensionTable(string catalog, string schema, string name, Settings settings, ILogger logger)
            : base(logger)
        {
            tableName = name;
            this.schema = schema;
            this.settings = settings;
            this.catalog = catalog;

            // Only the iModel path is taken from settings; it feeds both the row ID and the
            // creation time lookup.
            i_model = settings.imodel;

            this.SetColumns();

            ProvenanceExtensionRecord record = new ProvenanceExtensionRecord();
            record.Name = DgnODBC.GetMessage("IModelCreationTimeName");
            // FileInfo throws for a null or empty path. That exception leaves the constructor, and
            // QSDataEngine.OpenTable catches it and returns null instead of a table.
            FileInfo fileInfo = new FileInfo(i_model);
            record.ID = fileInfo.Name;
            // ToShortDateString formats with the current culture and drops the time of day, so the
            // text depends on the machine running the driver.
            record.Value = fileInfo.CreationTime.ToShortDateString();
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
            // With the one row, the first call moves 0 -> 1 and returns true. The second call
            // finds 1 not below 1 and returns false.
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
            // There is no range check here. MoveToNextRow must have returned true first, because
            // at position 0 the index is -1 and List throws ArgumentOutOfRangeException.
            ProvenanceExtensionRecord record = this.data[this.currentRecord - 1];
            switch (column)
            {
                // Case order matches SetColumns: 0 is ID, 1 is Name and 2 is Value. Any other
                // index yields an empty string.
                case 0:
                    out_data = record.ID;
                    break;

                case 1:
                    out_data = record.Name;
                    break;

                case 2:
                    out_data = record.Value;
                    break;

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

        private void SetColumns()
        {
            DSIColumn col1 = new DSIColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar), DgnODBC.GetMessage("ProvenaceIDColName"), this.tableName, this.schema, this.catalog);
            col1.Size = 60;
            this.m_columns.Add(col1);

            col1 = new DSIColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar), DgnODBC.GetMessage("ProvenaceExtensionNameColName"), this.tableName, this.schema, this.catalog);
            col1.Size = 255;
            this.m_columns.Add(col1);

            col1 = new DSIColumn(TypeMetadata.CreateTypeMetadata(SqlType.WVarChar), DgnODBC.GetMessage("ProvenaceExtensionValueColName"), this.tableName, this.schema, this.catalog);
            col1.Size = 255;
            this.m_columns.Add(col1);
        }
    }

    /// <summary>
    /// One name/value row. Name and Value start empty, while ID stays null until it is assigned.
    /// </summary>
    class ProvenanceExtensionRecord
    {
        private string _id;
        private string _name;
        private string _value;

        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public ProvenanceExtensionRecord()
        {
            this.Name = "";
            this.Value = "";
        }
    }
}
