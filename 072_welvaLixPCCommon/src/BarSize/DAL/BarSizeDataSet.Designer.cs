using System.Data;
using System.Data.SqlClient;
using welvaLix.PC.Framework;

#pragma warning disable 1591

namespace welvaLix.PC.Common.Barsize.DAL {

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute("BarSizeDataSet")]
    public partial class BarSizeDataSet : DataSet {
        private tasEnvBarSzDataTable tabletasEnvBarSz;
        private tasEnvBarSzEqvDataTable tabletasEnvBarSzEqv;
        private tasEnvHookLgthDataTable tabletasEnvHookLgth;
        private DataRelation relationtasEnvBarSz_tasEnvBarSzEqv;
        private DataRelation relationtasEnvBarSz_tasEnvHookLgth;

        public BarSizeDataSet() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public tasEnvBarSzDataTable tasEnvBarSz {
            get {
                return this.tabletasEnvBarSz;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public tasEnvBarSzEqvDataTable tasEnvBarSzEqv {
            get {
                return this.tabletasEnvBarSzEqv;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public tasEnvHookLgthDataTable tasEnvHookLgth {
            get {
                return this.tabletasEnvHookLgth;
            }
        }

        public override DataSet Clone() {
            BarSizeDataSet cln = ((BarSizeDataSet)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        internal void InitVars() {
            this.tabletasEnvBarSz = ((tasEnvBarSzDataTable)(base.Tables["tasEnvBarSz"]));
            if ((this.tabletasEnvBarSz != null)) {
                this.tabletasEnvBarSz.InitVars();
            }
            this.tabletasEnvBarSzEqv = ((tasEnvBarSzEqvDataTable)(base.Tables["tasEnvBarSzEqv"]));
            if ((this.tabletasEnvBarSzEqv != null)) {
                this.tabletasEnvBarSzEqv.InitVars();
            }
            this.tabletasEnvHookLgth = ((tasEnvHookLgthDataTable)(base.Tables["tasEnvHookLgth"]));
            if ((this.tabletasEnvHookLgth != null)) {
                this.tabletasEnvHookLgth.InitVars();
            }
            this.relationtasEnvBarSz_tasEnvBarSzEqv = this.Relations["tasEnvBarSz_tasEnvBarSzEqv"];
            this.relationtasEnvBarSz_tasEnvHookLgth = this.Relations["tasEnvBarSz_tasEnvHookLgth"];
        }

        private void InitClass() {
            this.DataSetName = "BarSizeDataSet";
            this.Namespace = "http://tempuri.org/BarSizeDataSet.xsd";
            this.EnforceConstraints = true;
            this.tabletasEnvBarSz = new tasEnvBarSzDataTable();
            base.Tables.Add(this.tabletasEnvBarSz);
            this.tabletasEnvBarSzEqv = new tasEnvBarSzEqvDataTable();
            base.Tables.Add(this.tabletasEnvBarSzEqv);
            this.tabletasEnvHookLgth = new tasEnvHookLgthDataTable();
            base.Tables.Add(this.tabletasEnvHookLgth);
            this.relationtasEnvBarSz_tasEnvBarSzEqv = new DataRelation("tasEnvBarSz_tasEnvBarSzEqv", new DataColumn[] {
                    this.tabletasEnvBarSz.BarSzKeyColumn}, new DataColumn[] {
                    this.tabletasEnvBarSzEqv.BarSzKeyColumn}, false);
            this.Relations.Add(this.relationtasEnvBarSz_tasEnvBarSzEqv);
            this.relationtasEnvBarSz_tasEnvHookLgth = new DataRelation("tasEnvBarSz_tasEnvHookLgth", new DataColumn[] {
                    this.tabletasEnvBarSz.BarSzKeyColumn}, new DataColumn[] {
                    this.tabletasEnvHookLgth.BarSzKeyColumn}, false);
            this.Relations.Add(this.relationtasEnvBarSz_tasEnvHookLgth);
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class tasEnvBarSzDataTable : DataTable, System.Collections.IEnumerable {
            private DataColumn columnBarSzKey;
            private DataColumn columnBarSzID;
            private DataColumn columnBarSzDesc;
            private DataColumn columnMatTypeID;
            private DataColumn columnStdUnitID;
            private DataColumn columnBldgCodeKey;
            private DataColumn columnActDia;
            private DataColumn columnNomDia;
            private DataColumn columnWgt;

            public tasEnvBarSzDataTable() {
                this.TableName = "tasEnvBarSz";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public DataColumn BarSzKeyColumn {
                get {
                    return this.columnBarSzKey;
                }
            }

            public DataColumn BarSzIDColumn {
                get {
                    return this.columnBarSzID;
                }
            }

            public DataColumn BarSzDescColumn {
                get {
                    return this.columnBarSzDesc;
                }
            }

            public DataColumn MatTypeIDColumn {
                get {
                    return this.columnMatTypeID;
                }
            }

            public DataColumn StdUnitIDColumn {
                get {
                    return this.columnStdUnitID;
                }
            }

            public DataColumn BldgCodeKeyColumn {
                get {
                    return this.columnBldgCodeKey;
                }
            }

            public DataColumn ActDiaColumn {
                get {
                    return this.columnActDia;
                }
            }

            public DataColumn NomDiaColumn {
                get {
                    return this.columnNomDia;
                }
            }

            public DataColumn WgtColumn {
                get {
                    return this.columnWgt;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public tasEnvBarSzRow this[int index] {
                get {
                    return ((tasEnvBarSzRow)(this.Rows[index]));
                }
            }

            public void AddtasEnvBarSzRow(tasEnvBarSzRow row) {
                this.Rows.Add(row);
            }

            public tasEnvBarSzRow FindByBarSzKey(int BarSzKey) {
                return ((tasEnvBarSzRow)(this.Rows.Find(new object[] {
                        BarSzKey})));
            }

            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override DataTable Clone() {
                tasEnvBarSzDataTable cln = ((tasEnvBarSzDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() {
                return new tasEnvBarSzDataTable();
            }

            internal void InitVars() {
                this.columnBarSzKey = base.Columns["BarSzKey"];
                this.columnBarSzID = base.Columns["BarSzID"];
                this.columnBarSzDesc = base.Columns["BarSzDesc"];
                this.columnMatTypeID = base.Columns["MatTypeID"];
                this.columnStdUnitID = base.Columns["StdUnitID"];
                this.columnBldgCodeKey = base.Columns["BldgCodeKey"];
                this.columnActDia = base.Columns["ActDia"];
                this.columnNomDia = base.Columns["NomDia"];
                this.columnWgt = base.Columns["Wgt"];
            }

            private void InitClass() {
                this.columnBarSzKey = new DataColumn("BarSzKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnBarSzKey);
                this.columnBarSzID = new DataColumn("BarSzID", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnBarSzID);
                this.columnBarSzDesc = new DataColumn("BarSzDesc", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnBarSzDesc);
                this.columnMatTypeID = new DataColumn("MatTypeID", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnMatTypeID);
                this.columnStdUnitID = new DataColumn("StdUnitID", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnStdUnitID);
                this.columnBldgCodeKey = new DataColumn("BldgCodeKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnBldgCodeKey);
                this.columnActDia = new DataColumn("ActDia", typeof(double), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnActDia);
                this.columnNomDia = new DataColumn("NomDia", typeof(double), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnNomDia);
                this.columnWgt = new DataColumn("Wgt", typeof(double), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnWgt);
                this.Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] {
                        this.columnBarSzKey}, true));
                this.columnBarSzKey.AllowDBNull = false;
                this.columnBarSzID.AllowDBNull = false;
                this.columnBarSzDesc.AllowDBNull = false;
                this.columnMatTypeID.AllowDBNull = false;
                this.columnStdUnitID.AllowDBNull = false;
                this.columnBldgCodeKey.AllowDBNull = false;
                this.columnActDia.AllowDBNull = false;
                this.columnNomDia.AllowDBNull = false;
                this.columnWgt.AllowDBNull = false;
            }

            public tasEnvBarSzRow NewtasEnvBarSzRow() {
                return ((tasEnvBarSzRow)(this.NewRow()));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new tasEnvBarSzRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(tasEnvBarSzRow);
            }

            public void RemovetasEnvBarSzRow(tasEnvBarSzRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class tasEnvBarSzEqvDataTable : DataTable, System.Collections.IEnumerable {
            private DataColumn columnBarSzKey;
            private DataColumn columnEqvBarSzKey;
            private DataColumn columnEqvBarSzDesc;
            private DataColumn columnEqvStdUnitID;
            private DataColumn columnEqvMatTypeID;

            public tasEnvBarSzEqvDataTable() {
                this.TableName = "tasEnvBarSzEqv";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public DataColumn BarSzKeyColumn {
                get {
                    return this.columnBarSzKey;
                }
            }

            public DataColumn EqvBarSzKeyColumn {
                get {
                    return this.columnEqvBarSzKey;
                }
            }

            public DataColumn EqvBarSzDescColumn {
                get {
                    return this.columnEqvBarSzDesc;
                }
            }

            public DataColumn EqvStdUnitIDColumn {
                get {
                    return this.columnEqvStdUnitID;
                }
            }

            public DataColumn EqvMatTypeIDColumn {
                get {
                    return this.columnEqvMatTypeID;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public tasEnvBarSzEqvRow this[int index] {
                get {
                    return ((tasEnvBarSzEqvRow)(this.Rows[index]));
                }
            }

            public void AddtasEnvBarSzEqvRow(tasEnvBarSzEqvRow row) {
                this.Rows.Add(row);
            }

            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override DataTable Clone() {
                tasEnvBarSzEqvDataTable cln = ((tasEnvBarSzEqvDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() {
                return new tasEnvBarSzEqvDataTable();
            }

            internal void InitVars() {
                this.columnBarSzKey = base.Columns["BarSzKey"];
                this.columnEqvBarSzKey = base.Columns["EqvBarSzKey"];
                this.columnEqvBarSzDesc = base.Columns["EqvBarSzDesc"];
                this.columnEqvStdUnitID = base.Columns["EqvStdUnitID"];
                this.columnEqvMatTypeID = base.Columns["EqvMatTypeID"];
            }

            private void InitClass() {
                this.columnBarSzKey = new DataColumn("BarSzKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnBarSzKey);
                this.columnEqvBarSzKey = new DataColumn("EqvBarSzKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnEqvBarSzKey);
                this.columnEqvBarSzDesc = new DataColumn("EqvBarSzDesc", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnEqvBarSzDesc);
                this.columnEqvStdUnitID = new DataColumn("EqvStdUnitID", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnEqvStdUnitID);
                this.columnEqvMatTypeID = new DataColumn("EqvMatTypeID", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnEqvMatTypeID);
                this.columnBarSzKey.AllowDBNull = false;
                this.columnEqvBarSzKey.AllowDBNull = false;
                this.columnEqvBarSzDesc.AllowDBNull = false;
                this.columnEqvStdUnitID.AllowDBNull = false;
                this.columnEqvMatTypeID.AllowDBNull = false;
            }

            public tasEnvBarSzEqvRow NewtasEnvBarSzEqvRow() {
                return ((tasEnvBarSzEqvRow)(this.NewRow()));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new tasEnvBarSzEqvRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(tasEnvBarSzEqvRow);
            }

            public void RemovetasEnvBarSzEqvRow(tasEnvBarSzEqvRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class tasEnvHookLgthDataTable : DataTable, System.Collections.IEnumerable {
            private DataColumn columnBarSzKey;
            private DataColumn columnBldgCodeKey;
            private DataColumn columnCtgKey;
            private DataColumn columnMatTypeID;
            private DataColumn columnStdUnitID;
            private DataColumn columnHookDegKey;
            private DataColumn columnHookDegID;
            private DataColumn columnHookLgthHvy;
            private DataColumn columnHookLgthLgt;
            private DataColumn columnHookJRefHvy;
            private DataColumn columnHookJRefLgt;
            private DataColumn columnHookHRefHvy;
            private DataColumn columnHookHRefLgt;

            public tasEnvHookLgthDataTable() {
                this.TableName = "tasEnvHookLgth";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public DataColumn BarSzKeyColumn {
                get {
                    return this.columnBarSzKey;
                }
            }

            public DataColumn BldgCodeKeyColumn {
                get {
                    return this.columnBldgCodeKey;
                }
            }

            public DataColumn CtgKeyColumn {
                get {
                    return this.columnCtgKey;
                }
            }

            public DataColumn MatTypeIDColumn {
                get {
                    return this.columnMatTypeID;
                }
            }

            public DataColumn StdUnitIDColumn {
                get {
                    return this.columnStdUnitID;
                }
            }

            public DataColumn HookDegKeyColumn {
                get {
                    return this.columnHookDegKey;
                }
            }

            public DataColumn HookDegIDColumn {
                get {
                    return this.columnHookDegID;
                }
            }

            public DataColumn HookLgthHvyColumn {
                get {
                    return this.columnHookLgthHvy;
                }
            }

            public DataColumn HookLgthLgtColumn {
                get {
                    return this.columnHookLgthLgt;
                }
            }

            public DataColumn HookJRefHvyColumn {
                get {
                    return this.columnHookJRefHvy;
                }
            }

            public DataColumn HookJRefLgtColumn {
                get {
                    return this.columnHookJRefLgt;
                }
            }

            public DataColumn HookHRefHvyColumn {
                get {
                    return this.columnHookHRefHvy;
                }
            }

            public DataColumn HookHRefLgtColumn {
                get {
                    return this.columnHookHRefLgt;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public tasEnvHookLgthRow this[int index] {
                get {
                    return ((tasEnvHookLgthRow)(this.Rows[index]));
                }
            }

            public void AddtasEnvHookLgthRow(tasEnvHookLgthRow row) {
                this.Rows.Add(row);
            }

            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override DataTable Clone() {
                tasEnvHookLgthDataTable cln = ((tasEnvHookLgthDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() {
                return new tasEnvHookLgthDataTable();
            }

            internal void InitVars() {
                this.columnBarSzKey = base.Columns["BarSzKey"];
                this.columnBldgCodeKey = base.Columns["BldgCodeKey"];
                this.columnCtgKey = base.Columns["CtgKey"];
                this.columnMatTypeID = base.Columns["MatTypeID"];
                this.columnStdUnitID = base.Columns["StdUnitID"];
                this.columnHookDegKey = base.Columns["HookDegKey"];
                this.columnHookDegID = base.Columns["HookDegID"];
                this.columnHookLgthHvy = base.Columns["HookLgthHvy"];
                this.columnHookLgthLgt = base.Columns["HookLgthLgt"];
                this.columnHookJRefHvy = base.Columns["HookJRefHvy"];
                this.columnHookJRefLgt = base.Columns["HookJRefLgt"];
                this.columnHookHRefHvy = base.Columns["HookHRefHvy"];
                this.columnHookHRefLgt = base.Columns["HookHRefLgt"];
            }

            private void InitClass() {
                this.columnBarSzKey = new DataColumn("BarSzKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnBarSzKey);
                this.columnBldgCodeKey = new DataColumn("BldgCodeKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnBldgCodeKey);
                this.columnCtgKey = new DataColumn("CtgKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnCtgKey);
                this.columnMatTypeID = new DataColumn("MatTypeID", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnMatTypeID);
                this.columnStdUnitID = new DataColumn("StdUnitID", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnStdUnitID);
                this.columnHookDegKey = new DataColumn("HookDegKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnHookDegKey);
                this.columnHookDegID = new DataColumn("HookDegID", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnHookDegID);
                this.columnHookLgthHvy = new DataColumn("HookLgthHvy", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnHookLgthHvy);
                this.columnHookLgthLgt = new DataColumn("HookLgthLgt", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnHookLgthLgt);
                this.columnHookJRefHvy = new DataColumn("HookJRefHvy", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnHookJRefHvy);
                this.columnHookJRefLgt = new DataColumn("HookJRefLgt", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnHookJRefLgt);
                this.columnHookHRefHvy = new DataColumn("HookHRefHvy", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnHookHRefHvy);
                this.columnHookHRefLgt = new DataColumn("HookHRefLgt", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnHookHRefLgt);
                this.columnBarSzKey.AllowDBNull = false;
                this.columnBldgCodeKey.AllowDBNull = false;
                this.columnCtgKey.AllowDBNull = false;
                this.columnMatTypeID.AllowDBNull = false;
                this.columnStdUnitID.AllowDBNull = false;
                this.columnHookDegKey.AllowDBNull = false;
                this.columnHookDegID.AllowDBNull = false;
                this.columnHookLgthHvy.AllowDBNull = false;
                this.columnHookLgthLgt.AllowDBNull = false;
                this.columnHookJRefHvy.AllowDBNull = false;
                this.columnHookJRefLgt.AllowDBNull = false;
                this.columnHookHRefHvy.AllowDBNull = false;
                this.columnHookHRefLgt.AllowDBNull = false;
            }

            public tasEnvHookLgthRow NewtasEnvHookLgthRow() {
                return ((tasEnvHookLgthRow)(this.NewRow()));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new tasEnvHookLgthRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(tasEnvHookLgthRow);
            }

            public void RemovetasEnvHookLgthRow(tasEnvHookLgthRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class tasEnvBarSzRow : DataRow {
            private tasEnvBarSzDataTable tabletasEnvBarSz;

            internal tasEnvBarSzRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tabletasEnvBarSz = ((tasEnvBarSzDataTable)(this.Table));
            }

            public int BarSzKey {
                get {
                    return ((int)(this[this.tabletasEnvBarSz.BarSzKeyColumn]));
                }
                set {
                    this[this.tabletasEnvBarSz.BarSzKeyColumn] = value;
                }
            }

            public string BarSzID {
                get {
                    return ((string)(this[this.tabletasEnvBarSz.BarSzIDColumn]));
                }
                set {
                    this[this.tabletasEnvBarSz.BarSzIDColumn] = value;
                }
            }

            public string BarSzDesc {
                get {
                    return ((string)(this[this.tabletasEnvBarSz.BarSzDescColumn]));
                }
                set {
                    this[this.tabletasEnvBarSz.BarSzDescColumn] = value;
                }
            }

            public string MatTypeID {
                get {
                    return ((string)(this[this.tabletasEnvBarSz.MatTypeIDColumn]));
                }
                set {
                    this[this.tabletasEnvBarSz.MatTypeIDColumn] = value;
                }
            }

            public string StdUnitID {
                get {
                    return ((string)(this[this.tabletasEnvBarSz.StdUnitIDColumn]));
                }
                set {
                    this[this.tabletasEnvBarSz.StdUnitIDColumn] = value;
                }
            }

            public int BldgCodeKey {
                get {
                    return ((int)(this[this.tabletasEnvBarSz.BldgCodeKeyColumn]));
                }
                set {
                    this[this.tabletasEnvBarSz.BldgCodeKeyColumn] = value;
                }
            }

            public double ActDia {
                get {
                    return ((double)(this[this.tabletasEnvBarSz.ActDiaColumn]));
                }
                set {
                    this[this.tabletasEnvBarSz.ActDiaColumn] = value;
                }
            }

            public double NomDia {
                get {
                    return ((double)(this[this.tabletasEnvBarSz.NomDiaColumn]));
                }
                set {
                    this[this.tabletasEnvBarSz.NomDiaColumn] = value;
                }
            }

            public double Wgt {
                get {
                    return ((double)(this[this.tabletasEnvBarSz.WgtColumn]));
                }
                set {
                    this[this.tabletasEnvBarSz.WgtColumn] = value;
                }
            }

            /// <summary>
            /// The length in millimetres that TotalWeight (kg) of this bar makes; Wgt is the weight per metre.
            /// </summary>
            public double CalculateLgth(double TotalWeight) {
                return TotalWeight / this.Wgt * 1000d;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class tasEnvBarSzEqvRow : DataRow {
            private tasEnvBarSzEqvDataTable tabletasEnvBarSzEqv;

            internal tasEnvBarSzEqvRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tabletasEnvBarSzEqv = ((tasEnvBarSzEqvDataTable)(this.Table));
            }

            public int BarSzKey {
                get {
                    return ((int)(this[this.tabletasEnvBarSzEqv.BarSzKeyColumn]));
                }
                set {
                    this[this.tabletasEnvBarSzEqv.BarSzKeyColumn] = value;
                }
            }

            public int EqvBarSzKey {
                get {
                    return ((int)(this[this.tabletasEnvBarSzEqv.EqvBarSzKeyColumn]));
                }
                set {
                    this[this.tabletasEnvBarSzEqv.EqvBarSzKeyColumn] = value;
                }
            }

            public string EqvBarSzDesc {
                get {
                    return ((string)(this[this.tabletasEnvBarSzEqv.EqvBarSzDescColumn]));
                }
                set {
                    this[this.tabletasEnvBarSzEqv.EqvBarSzDescColumn] = value;
                }
            }

            public string EqvStdUnitID {
                get {
                    return ((string)(this[this.tabletasEnvBarSzEqv.EqvStdUnitIDColumn]));
                }
                set {
                    this[this.tabletasEnvBarSzEqv.EqvStdUnitIDColumn] = value;
                }
            }

            public string EqvMatTypeID {
                get {
                    return ((string)(this[this.tabletasEnvBarSzEqv.EqvMatTypeIDColumn]));
                }
                set {
                    this[this.tabletasEnvBarSzEqv.EqvMatTypeIDColumn] = value;
                }
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class tasEnvHookLgthRow : DataRow {
            private tasEnvHookLgthDataTable tabletasEnvHookLgth;

            internal tasEnvHookLgthRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tabletasEnvHookLgth = ((tasEnvHookLgthDataTable)(this.Table));
            }

            public int BarSzKey {
                get {
                    return ((int)(this[this.tabletasEnvHookLgth.BarSzKeyColumn]));
                }
                set {
                    this[this.tabletasEnvHookLgth.BarSzKeyColumn] = value;
                }
            }

            public int BldgCodeKey {
                get {
                    return ((int)(this[this.tabletasEnvHookLgth.BldgCodeKeyColumn]));
                }
                set {
                    this[this.tabletasEnvHookLgth.BldgCodeKeyColumn] = value;
                }
            }

            public int CtgKey {
                get {
                    return ((int)(this[this.tabletasEnvHookLgth.CtgKeyColumn]));
                }
                set {
                    this[this.tabletasEnvHookLgth.CtgKeyColumn] = value;
                }
            }

            public string MatTypeID {
                get {
                    return ((string)(this[this.tabletasEnvHookLgth.MatTypeIDColumn]));
                }
                set {
                    this[this.tabletasEnvHookLgth.MatTypeIDColumn] = value;
                }
            }

            public string StdUnitID {
                get {
                    return ((string)(this[this.tabletasEnvHookLgth.StdUnitIDColumn]));
                }
                set {
                    this[this.tabletasEnvHookLgth.StdUnitIDColumn] = value;
                }
            }

            public int HookDegKey {
                get {
                    return ((int)(this[this.tabletasEnvHookLgth.HookDegKeyColumn]));
                }
                set {
                    this[this.tabletasEnvHookLgth.HookDegKeyColumn] = value;
                }
            }

            public string HookDegID {
                get {
                    return ((string)(this[this.tabletasEnvHookLgth.HookDegIDColumn]));
                }
                set {
                    this[this.tabletasEnvHookLgth.HookDegIDColumn] = value;
                }
            }

            public int HookLgthHvy {
                get {
                    return ((int)(this[this.tabletasEnvHookLgth.HookLgthHvyColumn]));
                }
                set {
                    this[this.tabletasEnvHookLgth.HookLgthHvyColumn] = value;
                }
            }

            public int HookLgthLgt {
                get {
                    return ((int)(this[this.tabletasEnvHookLgth.HookLgthLgtColumn]));
                }
                set {
                    this[this.tabletasEnvHookLgth.HookLgthLgtColumn] = value;
                }
            }

            public int HookJRefHvy {
                get {
                    return ((int)(this[this.tabletasEnvHookLgth.HookJRefHvyColumn]));
                }
                set {
                    this[this.tabletasEnvHookLgth.HookJRefHvyColumn] = value;
                }
            }

            public int HookJRefLgt {
                get {
                    return ((int)(this[this.tabletasEnvHookLgth.HookJRefLgtColumn]));
                }
                set {
                    this[this.tabletasEnvHookLgth.HookJRefLgtColumn] = value;
                }
            }

            public int HookHRefHvy {
                get {
                    return ((int)(this[this.tabletasEnvHookLgth.HookHRefHvyColumn]));
                }
                set {
                    this[this.tabletasEnvHookLgth.HookHRefHvyColumn] = value;
                }
            }

            public int HookHRefLgt {
                get {
                    return ((int)(this[this.tabletasEnvHookLgth.HookHRefLgtColumn]));
                }
                set {
                    this[this.tabletasEnvHookLgth.HookHRefLgtColumn] = value;
                }
            }
        }
    }
}

namespace welvaLix.PC.Common.Barsize.DAL.BarSizeDataSetTableAdapters {

    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tasEnvBarSzTableAdapter : TableAdapterBase {
        private const string c_Select = "SELECT BarSzKey, BarSzID, BarSzDesc, MatTypeID, StdUnitID, BldgCodeKey, ActDia, NomDia, Wgt FROM tasEnvBarSz";

        public tasEnvBarSzTableAdapter() {
        }

        public tasEnvBarSzTableAdapter(string ConnectionString) : base(ConnectionString) {
        }

        public tasEnvBarSzTableAdapter(SqlTransaction transaction) : base(transaction) {
        }

        public virtual int Fill(BarSizeDataSet.tasEnvBarSzDataTable dataTable) {
            return this.FillBy(dataTable, c_Select);
        }

        public virtual BarSizeDataSet.tasEnvBarSzDataTable GetData() {
            return this.GetBy<BarSizeDataSet.tasEnvBarSzDataTable>(c_Select);
        }

        public virtual int FillByBarSzKey(BarSizeDataSet.tasEnvBarSzDataTable dataTable, int BarSzKey) {
            return this.FillBy(dataTable, c_Select + " WHERE BarSzKey = @BarSzKey", "@BarSzKey", BarSzKey);
        }

        public virtual BarSizeDataSet.tasEnvBarSzDataTable GetDataByBarSzKey(int BarSzKey) {
            return this.GetBy<BarSizeDataSet.tasEnvBarSzDataTable>(c_Select + " WHERE BarSzKey = @BarSzKey", "@BarSzKey", BarSzKey);
        }

        public virtual BarSizeDataSet.tasEnvBarSzDataTable GetBarSize(string BarSzID, string MatTypeID, int BldgCodeKey, string StdUnitID) {
            return this.GetBy<BarSizeDataSet.tasEnvBarSzDataTable>(c_Select + " WHERE BarSzID = @BarSzID AND MatTypeID = @MatTypeID AND BldgCodeKey = @BldgCodeKey AND StdUnitID = @StdUnitID", "@BarSzID", BarSzID, "@MatTypeID", MatTypeID, "@BldgCodeKey", BldgCodeKey, "@StdUnitID", StdUnitID);
        }

        public virtual object GetBarCount(string MatTypeID, string StdUnitID, int BldgCodeKey) {
            return this.Scalar("SELECT COUNT(*) FROM tasEnvBarSz WHERE MatTypeID = @MatTypeID AND StdUnitID = @StdUnitID AND BldgCodeKey = @BldgCodeKey", "@MatTypeID", MatTypeID, "@StdUnitID", StdUnitID, "@BldgCodeKey", BldgCodeKey);
        }
    }

    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tasEnvBarSzEqvTableAdapter : TableAdapterBase {
        private const string c_Select = "SELECT e.BarSzKey, e.EqvBarSzKey, b.BarSzDesc AS EqvBarSzDesc, b.StdUnitID AS EqvStdUnitID, b.MatTypeID AS EqvMatTypeID FROM tasEnvBarSzEqv e INNER JOIN tasEnvBarSz b ON b.BarSzKey = e.EqvBarSzKey";

        public tasEnvBarSzEqvTableAdapter() {
        }

        public tasEnvBarSzEqvTableAdapter(string ConnectionString) : base(ConnectionString) {
        }

        public tasEnvBarSzEqvTableAdapter(SqlTransaction transaction) : base(transaction) {
        }

        public virtual int Fill(BarSizeDataSet.tasEnvBarSzEqvDataTable dataTable) {
            return this.FillBy(dataTable, c_Select);
        }

        public virtual BarSizeDataSet.tasEnvBarSzEqvDataTable GetData() {
            return this.GetBy<BarSizeDataSet.tasEnvBarSzEqvDataTable>(c_Select);
        }

        public virtual int FillByBarSzKeyEqv(BarSizeDataSet.tasEnvBarSzEqvDataTable dataTable, int BarSzKey) {
            return this.FillBy(dataTable, c_Select + " WHERE e.BarSzKey = @BarSzKey", "@BarSzKey", BarSzKey);
        }

        public virtual BarSizeDataSet.tasEnvBarSzEqvDataTable GetDataByBarSzKeyEqv(int BarSzKey) {
            return this.GetBy<BarSizeDataSet.tasEnvBarSzEqvDataTable>(c_Select + " WHERE e.BarSzKey = @BarSzKey", "@BarSzKey", BarSzKey);
        }
    }

    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tasEnvHookLgthTableAdapter : TableAdapterBase {
        private const string c_Select = "SELECT BarSzKey, BldgCodeKey, CtgKey, MatTypeID, StdUnitID, HookDegKey, HookDegID, HookLgthHvy, HookLgthLgt, HookJRefHvy, HookJRefLgt, HookHRefHvy, HookHRefLgt FROM tasEnvHookLgth";

        public tasEnvHookLgthTableAdapter() {
        }

        public tasEnvHookLgthTableAdapter(string ConnectionString) : base(ConnectionString) {
        }

        public tasEnvHookLgthTableAdapter(SqlTransaction transaction) : base(transaction) {
        }

        public virtual int Fill(BarSizeDataSet.tasEnvHookLgthDataTable dataTable) {
            return this.FillBy(dataTable, c_Select);
        }

        public virtual BarSizeDataSet.tasEnvHookLgthDataTable GetData() {
            return this.GetBy<BarSizeDataSet.tasEnvHookLgthDataTable>(c_Select);
        }

        public virtual int FillByBarSzKey(BarSizeDataSet.tasEnvHookLgthDataTable dataTable, int BarSzKey) {
            return this.FillBy(dataTable, c_Select + " WHERE BarSzKey = @BarSzKey", "@BarSzKey", BarSzKey);
        }
    }
}
