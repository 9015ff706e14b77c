using System.Data;
using System.Data.SqlClient;
using welvaLix.PC.Framework;

#pragma warning disable 1591

namespace welvaLix.PC.Common.BuildingCode.DAL {

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute("BldgCodeDB")]
    public partial class BldgCodeDB : DataSet {
        private tasEnvBldgCodeDataTable tabletasEnvBldgCode;

        public BldgCodeDB() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public tasEnvBldgCodeDataTable tasEnvBldgCode {
            get {
                return this.tabletasEnvBldgCode;
            }
        }

        public override DataSet Clone() {
            BldgCodeDB cln = ((BldgCodeDB)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        internal void InitVars() {
            this.tabletasEnvBldgCode = ((tasEnvBldgCodeDataTable)(base.Tables["tasEnvBldgCode"]));
            if ((this.tabletasEnvBldgCode != null)) {
                this.tabletasEnvBldgCode.InitVars();
            }
        }

        private void InitClass() {
            this.DataSetName = "BldgCodeDB";
            this.Namespace = "http://tempuri.org/BldgCodeDB.xsd";
            this.EnforceConstraints = true;
            this.tabletasEnvBldgCode = new tasEnvBldgCodeDataTable();
            base.Tables.Add(this.tabletasEnvBldgCode);
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class tasEnvBldgCodeDataTable : DataTable, System.Collections.IEnumerable {
            private DataColumn columnBldgCodeKey;
            private DataColumn columnBldgCodeID;
            private DataColumn columnBldgCodeVerID;
            private DataColumn columnBldgCodeVerSeq;

            public tasEnvBldgCodeDataTable() {
                this.TableName = "tasEnvBldgCode";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public DataColumn BldgCodeKeyColumn {
                get {
                    return this.columnBldgCodeKey;
                }
            }

            public DataColumn BldgCodeIDColumn {
                get {
                    return this.columnBldgCodeID;
                }
            }

            public DataColumn BldgCodeVerIDColumn {
                get {
                    return this.columnBldgCodeVerID;
                }
            }

            public DataColumn BldgCodeVerSeqColumn {
                get {
                    return this.columnBldgCodeVerSeq;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public tasEnvBldgCodeRow this[int index] {
                get {
                    return ((tasEnvBldgCodeRow)(this.Rows[index]));
                }
            }

            public void AddtasEnvBldgCodeRow(tasEnvBldgCodeRow row) {
                this.Rows.Add(row);
            }

            public tasEnvBldgCodeRow FindByBldgCodeKey(int BldgCodeKey) {
                return ((tasEnvBldgCodeRow)(this.Rows.Find(new object[] {
                        BldgCodeKey})));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override DataTable Clone() {
                tasEnvBldgCodeDataTable cln = ((tasEnvBldgCodeDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() {
                return new tasEnvBldgCodeDataTable();
            }

            internal void InitVars() {
                this.columnBldgCodeKey = base.Columns["BldgCodeKey"];
                this.columnBldgCodeID = base.Columns["BldgCodeID"];
                this.columnBldgCodeVerID = base.Columns["BldgCodeVerID"];
                this.columnBldgCodeVerSeq = base.Columns["BldgCodeVerSeq"];
            }

            private void InitClass() {
                this.columnBldgCodeKey = new DataColumn("BldgCodeKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnBldgCodeKey);
                this.columnBldgCodeID = new DataColumn("BldgCodeID", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnBldgCodeID);
                this.columnBldgCodeVerID = new DataColumn("BldgCodeVerID", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnBldgCodeVerID);
                this.columnBldgCodeVerSeq = new DataColumn("BldgCodeVerSeq", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnBldgCodeVerSeq);
                this.Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] {
                        this.columnBldgCodeKey}, true));
                this.columnBldgCodeKey.AllowDBNull = false;
                this.columnBldgCodeID.AllowDBNull = false;
                this.columnBldgCodeVerID.AllowDBNull = false;
                this.columnBldgCodeVerSeq.AllowDBNull = false;
            }

            public tasEnvBldgCodeRow NewtasEnvBldgCodeRow() {
                return ((tasEnvBldgCodeRow)(this.NewRow()));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new tasEnvBldgCodeRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(tasEnvBldgCodeRow);
            }

            public void RemovetasEnvBldgCodeRow(tasEnvBldgCodeRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class tasEnvBldgCodeRow : DataRow {
            private tasEnvBldgCodeDataTable tabletasEnvBldgCode;

            internal tasEnvBldgCodeRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tabletasEnvBldgCode = ((tasEnvBldgCodeDataTable)(this.Table));
            }

            public int BldgCodeKey {
                get {
                    return ((int)(this[this.tabletasEnvBldgCode.BldgCodeKeyColumn]));
                }
                set {
                    this[this.tabletasEnvBldgCode.BldgCodeKeyColumn] = value;
                }
            }

            public string BldgCodeID {
                get {
                    return ((string)(this[this.tabletasEnvBldgCode.BldgCodeIDColumn]));
                }
                set {
                    this[this.tabletasEnvBldgCode.BldgCodeIDColumn] = value;
                }
            }

            public string BldgCodeVerID {
                get {
                    return ((string)(this[this.tabletasEnvBldgCode.BldgCodeVerIDColumn]));
                }
                set {
                    this[this.tabletasEnvBldgCode.BldgCodeVerIDColumn] = value;
                }
            }

            public int BldgCodeVerSeq {
                get {
                    return ((int)(this[this.tabletasEnvBldgCode.BldgCodeVerSeqColumn]));
                }
                set {
                    this[this.tabletasEnvBldgCode.BldgCodeVerSeqColumn] = value;
                }
            }
        }
    }
}

namespace welvaLix.PC.Common.BuildingCode.DAL.BldgCodeDBTableAdapters {

    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tasEnvBldgCodeTableAdapter : TableAdapterBase {
        private const string c_Select = "SELECT BldgCodeKey, BldgCodeID, BldgCodeVerID, BldgCodeVerSeq FROM tasEnvBldgCode";

        public tasEnvBldgCodeTableAdapter() {
        }

        public tasEnvBldgCodeTableAdapter(string ConnectionString) : base(ConnectionString) {
        }

        public tasEnvBldgCodeTableAdapter(SqlTransaction transaction) : base(transaction) {
        }

        public virtual int Fill(BldgCodeDB.tasEnvBldgCodeDataTable dataTable) {
            return this.FillBy(dataTable, c_Select);
        }

        public virtual BldgCodeDB.tasEnvBldgCodeDataTable GetData() {
            return this.GetBy<BldgCodeDB.tasEnvBldgCodeDataTable>(c_Select);
        }

        public virtual int FillByKey(BldgCodeDB.tasEnvBldgCodeDataTable dataTable, int BldgCodeKey) {
            return this.FillBy(dataTable, c_Select + " WHERE BldgCodeKey = @BldgCodeKey", "@BldgCodeKey", BldgCodeKey);
        }

        public virtual BldgCodeDB.tasEnvBldgCodeDataTable GetDataByKey(int BldgCodeKey) {
            return this.GetBy<BldgCodeDB.tasEnvBldgCodeDataTable>(c_Select + " WHERE BldgCodeKey = @BldgCodeKey", "@BldgCodeKey", BldgCodeKey);
        }

        public virtual BldgCodeDB.tasEnvBldgCodeDataTable GetBuildingCodesByID(string BldgCodeID) {
            return this.GetBy<BldgCodeDB.tasEnvBldgCodeDataTable>(c_Select + " WHERE BldgCodeID = @BldgCodeID", "@BldgCodeID", BldgCodeID);
        }

        public virtual BldgCodeDB.tasEnvBldgCodeDataTable GetBldgCodeByID(string BldgCodeID) {
            return this.GetBy<BldgCodeDB.tasEnvBldgCodeDataTable>(c_Select + " WHERE BldgCodeID = @BldgCodeID AND BldgCodeVerSeq = (SELECT MAX(BldgCodeVerSeq) FROM tasEnvBldgCode WHERE BldgCodeID = @BldgCodeID)", "@BldgCodeID", BldgCodeID);
        }
    }
}
