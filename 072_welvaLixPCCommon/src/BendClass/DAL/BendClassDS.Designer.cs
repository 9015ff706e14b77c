using System.Data;
using System.Data.SqlClient;
using welvaLix.PC.Framework;

#pragma warning disable 1591

namespace welvaLix.PC.Common.BendClass.DAL {

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute("BendClassDS")]
    public partial class BendClassDS : DataSet {
        private tasEnvBCDataTable tabletasEnvBC;
        private tasShpLocBCDataTable tabletasShpLocBC;

        public BendClassDS() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public tasEnvBCDataTable tasEnvBC {
            get {
                return this.tabletasEnvBC;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public tasShpLocBCDataTable tasShpLocBC {
            get {
                return this.tabletasShpLocBC;
            }
        }

        public override DataSet Clone() {
            BendClassDS cln = ((BendClassDS)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        internal void InitVars() {
            this.tabletasEnvBC = ((tasEnvBCDataTable)(base.Tables["tasEnvBC"]));
            if ((this.tabletasEnvBC != null)) {
                this.tabletasEnvBC.InitVars();
            }
            this.tabletasShpLocBC = ((tasShpLocBCDataTable)(base.Tables["tasShpLocBC"]));
            if ((this.tabletasShpLocBC != null)) {
                this.tabletasShpLocBC.InitVars();
            }
        }

        private void InitClass() {
            this.DataSetName = "BendClassDS";
            this.Namespace = "http://tempuri.org/BendClassDS.xsd";
            this.EnforceConstraints = true;
            this.tabletasEnvBC = new tasEnvBCDataTable();
            base.Tables.Add(this.tabletasEnvBC);
            this.tabletasShpLocBC = new tasShpLocBCDataTable();
            base.Tables.Add(this.tabletasShpLocBC);
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class tasEnvBCDataTable : DataTable, System.Collections.IEnumerable {
            private DataColumn columnBendClassKey;
            private DataColumn columnBendClassID;
            private DataColumn columnFabLocID;

            public tasEnvBCDataTable() {
                this.TableName = "tasEnvBC";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public DataColumn BendClassKeyColumn {
                get {
                    return this.columnBendClassKey;
                }
            }

            public DataColumn BendClassIDColumn {
                get {
                    return this.columnBendClassID;
                }
            }

            public DataColumn FabLocIDColumn {
                get {
                    return this.columnFabLocID;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public tasEnvBCRow this[int index] {
                get {
                    return ((tasEnvBCRow)(this.Rows[index]));
                }
            }

            public void AddtasEnvBCRow(tasEnvBCRow row) {
                this.Rows.Add(row);
            }

            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override DataTable Clone() {
                tasEnvBCDataTable cln = ((tasEnvBCDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() {
                return new tasEnvBCDataTable();
            }

            internal void InitVars() {
                this.columnBendClassKey = base.Columns["BendClassKey"];
                this.columnBendClassID = base.Columns["BendClassID"];
                this.columnFabLocID = base.Columns["FabLocID"];
            }

            private void InitClass() {
                this.columnBendClassKey = new DataColumn("BendClassKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnBendClassKey);
                this.columnBendClassID = new DataColumn("BendClassID", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnBendClassID);
                this.columnFabLocID = new DataColumn("FabLocID", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnFabLocID);
                this.columnBendClassKey.AllowDBNull = false;
                this.columnBendClassID.AllowDBNull = false;
                this.columnFabLocID.AllowDBNull = false;
            }

            public tasEnvBCRow NewtasEnvBCRow() {
                return ((tasEnvBCRow)(this.NewRow()));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new tasEnvBCRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(tasEnvBCRow);
            }

            public void RemovetasEnvBCRow(tasEnvBCRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class tasShpLocBCDataTable : DataTable, System.Collections.IEnumerable {
            private DataColumn columnShpNameKey;
            private DataColumn columnLocID;
            private DataColumn columnBendClassKey;

            public tasShpLocBCDataTable() {
                this.TableName = "tasShpLocBC";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public DataColumn ShpNameKeyColumn {
                get {
                    return this.columnShpNameKey;
                }
            }

            public DataColumn LocIDColumn {
                get {
                    return this.columnLocID;
                }
            }

            public DataColumn BendClassKeyColumn {
                get {
                    return this.columnBendClassKey;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public tasShpLocBCRow this[int index] {
                get {
                    return ((tasShpLocBCRow)(this.Rows[index]));
                }
            }

            public void AddtasShpLocBCRow(tasShpLocBCRow row) {
                this.Rows.Add(row);
            }

            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override DataTable Clone() {
                tasShpLocBCDataTable cln = ((tasShpLocBCDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() {
                return new tasShpLocBCDataTable();
            }

            internal void InitVars() {
                this.columnShpNameKey = base.Columns["ShpNameKey"];
                this.columnLocID = base.Columns["LocID"];
                this.columnBendClassKey = base.Columns["BendClassKey"];
            }

            private void InitClass() {
                this.columnShpNameKey = new DataColumn("ShpNameKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnShpNameKey);
                this.columnLocID = new DataColumn("LocID", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnLocID);
                this.columnBendClassKey = new DataColumn("BendClassKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnBendClassKey);
                this.columnShpNameKey.AllowDBNull = false;
                this.columnLocID.AllowDBNull = false;
                this.columnBendClassKey.AllowDBNull = false;
            }

            public tasShpLocBCRow NewtasShpLocBCRow() {
                return ((tasShpLocBCRow)(this.NewRow()));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new tasShpLocBCRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(tasShpLocBCRow);
            }

            public void RemovetasShpLocBCRow(tasShpLocBCRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class tasEnvBCRow : DataRow {
            private tasEnvBCDataTable tabletasEnvBC;

            internal tasEnvBCRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tabletasEnvBC = ((tasEnvBCDataTable)(this.Table));
            }

            public int BendClassKey {
                get {
                    return ((int)(this[this.tabletasEnvBC.BendClassKeyColumn]));
                }
                set {
                    this[this.tabletasEnvBC.BendClassKeyColumn] = value;
                }
            }

            public string BendClassID {
                get {
                    return ((string)(this[this.tabletasEnvBC.BendClassIDColumn]));
                }
                set {
                    this[this.tabletasEnvBC.BendClassIDColumn] = value;
                }
            }

            public string FabLocID {
                get {
                    return ((string)(this[this.tabletasEnvBC.FabLocIDColumn]));
                }
                set {
                    this[this.tabletasEnvBC.FabLocIDColumn] = value;
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class tasShpLocBCRow : DataRow {
            private tasShpLocBCDataTable tabletasShpLocBC;

            internal tasShpLocBCRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tabletasShpLocBC = ((tasShpLocBCDataTable)(this.Table));
            }

            public int ShpNameKey {
                get {
                    return ((int)(this[this.tabletasShpLocBC.ShpNameKeyColumn]));
                }
                set {
                    this[this.tabletasShpLocBC.ShpNameKeyColumn] = value;
                }
            }

            public string LocID {
                get {
                    return ((string)(this[this.tabletasShpLocBC.LocIDColumn]));
                }
                set {
                    this[this.tabletasShpLocBC.LocIDColumn] = value;
                }
            }

            public int BendClassKey {
                get {
                    return ((int)(this[this.tabletasShpLocBC.BendClassKeyColumn]));
                }
                set {
                    this[this.tabletasShpLocBC.BendClassKeyColumn] = value;
                }
            }
        }
    }
}

namespace welvaLix.PC.Common.BendClass.DAL.BendClassDSTableAdapters {

    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tasEnvBCTableAdapter : TableAdapterBase {
        private const string c_Select = "SELECT BendClassKey, BendClassID, FabLocID FROM tasEnvBC";

        public tasEnvBCTableAdapter() {
        }

        public tasEnvBCTableAdapter(string ConnectionString) : base(ConnectionString) {
        }

        public tasEnvBCTableAdapter(SqlTransaction transaction) : base(transaction) {
        }

        public virtual int Fill(BendClassDS.tasEnvBCDataTable dataTable) {
            return this.FillBy(dataTable, c_Select);
        }

        public virtual BendClassDS.tasEnvBCDataTable GetData() {
            return this.GetBy<BendClassDS.tasEnvBCDataTable>(c_Select);
        }

        public virtual int FillByFabLocID(BendClassDS.tasEnvBCDataTable dataTable, string FabLocID) {
            return this.FillBy(dataTable, c_Select + " WHERE FabLocID = @FabLocID", "@FabLocID", FabLocID);
        }

        public virtual BendClassDS.tasEnvBCDataTable GetDataByFabLocID(string FabLocID) {
            return this.GetBy<BendClassDS.tasEnvBCDataTable>(c_Select + " WHERE FabLocID = @FabLocID", "@FabLocID", FabLocID);
        }
    }

    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tasShpLocBCTableAdapter : TableAdapterBase {
        private const string c_Select = "SELECT ShpNameKey, LocID, BendClassKey FROM tasShpLocBC";

        public tasShpLocBCTableAdapter() {
        }

        public tasShpLocBCTableAdapter(string ConnectionString) : base(ConnectionString) {
        }

        public tasShpLocBCTableAdapter(SqlTransaction transaction) : base(transaction) {
        }

        public virtual int Fill(BendClassDS.tasShpLocBCDataTable dataTable) {
            return this.FillBy(dataTable, c_Select);
        }

        public virtual BendClassDS.tasShpLocBCDataTable GetData() {
            return this.GetBy<BendClassDS.tasShpLocBCDataTable>(c_Select);
        }

        public virtual int FillByShpNameKey(BendClassDS.tasShpLocBCDataTable dataTable, int ShpNameKey) {
            return this.FillBy(dataTable, c_Select + " WHERE ShpNameKey = @ShpNameKey", "@ShpNameKey", ShpNameKey);
        }

        public virtual BendClassDS.tasShpLocBCDataTable GetDataByShpNameKey(int ShpNameKey) {
            return this.GetBy<BendClassDS.tasShpLocBCDataTable>(c_Select + " WHERE ShpNameKey = @ShpNameKey", "@ShpNameKey", ShpNameKey);
        }

        public virtual int Update(BendClassDS.tasShpLocBCDataTable dataTable) {
            return this.UpdateTable(dataTable, c_Select);
        }
    }
}
