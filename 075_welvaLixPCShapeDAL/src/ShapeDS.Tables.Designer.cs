using System.Data;

#pragma warning disable 1591

namespace welvaLix.PC.Shape.DAL {

    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute("ShapeDS")]
    public partial class ShapeDS : DataSet {
        private tasShapeNameDataTable tabletasShapeName;
        private tasShapeHomeDataTable tabletasShapeHome;
        private tasShapeLocBCDataTable tabletasShapeLocBC;
        private tasShapeCompDataTable tabletasShapeComp;
        private tasShapeCoordDataTable tabletasShapeCoord;
        private tasShapeEqDataTable tabletasShapeEq;
        private tasShapeFlagDataTable tabletasShapeFlag;
        private DataRelation relationFK_tasShapeComp_tasShapeName;
        private DataRelation relationFK_tasShapeHome_tasShapeName;
        private DataRelation relationFK_tasShapeLocBC_tasShapeName;
        private DataRelation relationFK_tasShapeCoord_tasShapeComp;
        private DataRelation relationFK_tasShapeEq_tasShapeComp;
        private DataRelation relationFK_tasShapeFlag_tasShapeComp;

        public ShapeDS() {
            this.BeginInit();
            this.InitClass();
            this.EndInit();
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public tasShapeNameDataTable tasShapeName {
            get {
                return this.tabletasShapeName;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public tasShapeHomeDataTable tasShapeHome {
            get {
                return this.tabletasShapeHome;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public tasShapeLocBCDataTable tasShapeLocBC {
            get {
                return this.tabletasShapeLocBC;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public tasShapeCompDataTable tasShapeComp {
            get {
                return this.tabletasShapeComp;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public tasShapeCoordDataTable tasShapeCoord {
            get {
                return this.tabletasShapeCoord;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public tasShapeEqDataTable tasShapeEq {
            get {
                return this.tabletasShapeEq;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        public tasShapeFlagDataTable tasShapeFlag {
            get {
                return this.tabletasShapeFlag;
            }
        }

        public override DataSet Clone() {
            ShapeDS cln = ((ShapeDS)(base.Clone()));
            cln.InitVars();
            return cln;
        }

        internal void InitVars() {
            this.tabletasShapeName = ((tasShapeNameDataTable)(base.Tables["tasShapeName"]));
            if ((this.tabletasShapeName != null)) {
                this.tabletasShapeName.InitVars();
            }
            this.tabletasShapeHome = ((tasShapeHomeDataTable)(base.Tables["tasShapeHome"]));
            if ((this.tabletasShapeHome != null)) {
                this.tabletasShapeHome.InitVars();
            }
            this.tabletasShapeLocBC = ((tasShapeLocBCDataTable)(base.Tables["tasShapeLocBC"]));
            if ((this.tabletasShapeLocBC != null)) {
                this.tabletasShapeLocBC.InitVars();
            }
            this.tabletasShapeComp = ((tasShapeCompDataTable)(base.Tables["tasShapeComp"]));
            if ((this.tabletasShapeComp != null)) {
                this.tabletasShapeComp.InitVars();
            }
            this.tabletasShapeCoord = ((tasShapeCoordDataTable)(base.Tables["tasShapeCoord"]));
            if ((this.tabletasShapeCoord != null)) {
                this.tabletasShapeCoord.InitVars();
            }
            this.tabletasShapeEq = ((tasShapeEqDataTable)(base.Tables["tasShapeEq"]));
            if ((this.tabletasShapeEq != null)) {
                this.tabletasShapeEq.InitVars();
            }
            this.tabletasShapeFlag = ((tasShapeFlagDataTable)(base.Tables["tasShapeFlag"]));
            if ((this.tabletasShapeFlag != null)) {
                this.tabletasShapeFlag.InitVars();
            }
            this.relationFK_tasShapeComp_tasShapeName = this.Relations["FK_tasShapeComp_tasShapeName"];
            this.relationFK_tasShapeHome_tasShapeName = this.Relations["FK_tasShapeHome_tasShapeName"];
            this.relationFK_tasShapeLocBC_tasShapeName = this.Relations["FK_tasShapeLocBC_tasShapeName"];
            this.relationFK_tasShapeCoord_tasShapeComp = this.Relations["FK_tasShapeCoord_tasShapeComp"];
            this.relationFK_tasShapeEq_tasShapeComp = this.Relations["FK_tasShapeEq_tasShapeComp"];
            this.relationFK_tasShapeFlag_tasShapeComp = this.Relations["FK_tasShapeFlag_tasShapeComp"];
        }

        private void InitClass() {
            this.DataSetName = "ShapeDS";
            this.Namespace = "http://tempuri.org/ShapeDS.xsd";
            this.EnforceConstraints = true;
            this.tabletasShapeName = new tasShapeNameDataTable();
            base.Tables.Add(this.tabletasShapeName);
            this.tabletasShapeHome = new tasShapeHomeDataTable();
            base.Tables.Add(this.tabletasShapeHome);
            this.tabletasShapeLocBC = new tasShapeLocBCDataTable();
            base.Tables.Add(this.tabletasShapeLocBC);
            this.tabletasShapeComp = new tasShapeCompDataTable();
            base.Tables.Add(this.tabletasShapeComp);
            this.tabletasShapeCoord = new tasShapeCoordDataTable();
            base.Tables.Add(this.tabletasShapeCoord);
            this.tabletasShapeEq = new tasShapeEqDataTable();
            base.Tables.Add(this.tabletasShapeEq);
            this.tabletasShapeFlag = new tasShapeFlagDataTable();
            base.Tables.Add(this.tabletasShapeFlag);
            this.relationFK_tasShapeComp_tasShapeName = new DataRelation("FK_tasShapeComp_tasShapeName", new DataColumn[] {
                    this.tabletasShapeName.ShpNameKeyColumn}, new DataColumn[] {
                    this.tabletasShapeComp.ShpNameKeyColumn}, false);
            this.Relations.Add(this.relationFK_tasShapeComp_tasShapeName);
            this.relationFK_tasShapeHome_tasShapeName = new DataRelation("FK_tasShapeHome_tasShapeName", new DataColumn[] {
                    this.tabletasShapeName.ShpNameKeyColumn}, new DataColumn[] {
                    this.tabletasShapeHome.ShpNameKeyColumn}, false);
            this.Relations.Add(this.relationFK_tasShapeHome_tasShapeName);
            this.relationFK_tasShapeLocBC_tasShapeName = new DataRelation("FK_tasShapeLocBC_tasShapeName", new DataColumn[] {
                    this.tabletasShapeName.ShpNameKeyColumn}, new DataColumn[] {
                    this.tabletasShapeLocBC.ShpNameKeyColumn}, false);
            this.Relations.Add(this.relationFK_tasShapeLocBC_tasShapeName);
            this.relationFK_tasShapeCoord_tasShapeComp = new DataRelation("FK_tasShapeCoord_tasShapeComp", new DataColumn[] {
                    this.tabletasShapeComp.ShpNameKeyColumn, this.tabletasShapeComp.LegNameColumn}, new DataColumn[] {
                    this.tabletasShapeCoord.ShpNameKeyColumn, this.tabletasShapeCoord.LegNameColumn}, false);
            this.Relations.Add(this.relationFK_tasShapeCoord_tasShapeComp);
            this.relationFK_tasShapeEq_tasShapeComp = new DataRelation("FK_tasShapeEq_tasShapeComp", new DataColumn[] {
                    this.tabletasShapeComp.ShpNameKeyColumn, this.tabletasShapeComp.LegNameColumn}, new DataColumn[] {
                    this.tabletasShapeEq.ShpNameKeyColumn, this.tabletasShapeEq.LegNameColumn}, false);
            this.Relations.Add(this.relationFK_tasShapeEq_tasShapeComp);
            this.relationFK_tasShapeFlag_tasShapeComp = new DataRelation("FK_tasShapeFlag_tasShapeComp", new DataColumn[] {
                    this.tabletasShapeComp.ShpNameKeyColumn, this.tabletasShapeComp.LegNameColumn}, new DataColumn[] {
                    this.tabletasShapeFlag.ShpNameKeyColumn, this.tabletasShapeFlag.LegNameColumn}, false);
            this.Relations.Add(this.relationFK_tasShapeFlag_tasShapeComp);
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class tasShapeHomeDataTable : DataTable, System.Collections.IEnumerable {
            private DataColumn columnShpNameKey;
            private DataColumn columnX;
            private DataColumn columnY;
            private DataColumn columnZ;

            public tasShapeHomeDataTable() {
                this.TableName = "tasShapeHome";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public DataColumn ShpNameKeyColumn {
                get {
                    return this.columnShpNameKey;
                }
            }

            public DataColumn XColumn {
                get {
                    return this.columnX;
                }
            }

            public DataColumn YColumn {
                get {
                    return this.columnY;
                }
            }

            public DataColumn ZColumn {
                get {
                    return this.columnZ;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public tasShapeHomeRow this[int index] {
                get {
                    return ((tasShapeHomeRow)(this.Rows[index]));
                }
            }

            public void AddtasShapeHomeRow(tasShapeHomeRow row) {
                this.Rows.Add(row);
            }

            public tasShapeHomeRow AddtasShapeHomeRow(tasShapeNameRow parenttasShapeNameRowByFK_tasShapeHome_tasShapeName, double X, double Y, double Z) {
                tasShapeHomeRow rowtasShapeHomeRow = ((tasShapeHomeRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null, X, Y, Z};
                if ((parenttasShapeNameRowByFK_tasShapeHome_tasShapeName != null)) {
                    columnValuesArray[0] = parenttasShapeNameRowByFK_tasShapeHome_tasShapeName[0];
                }
                rowtasShapeHomeRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowtasShapeHomeRow);
                return rowtasShapeHomeRow;
            }

            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override DataTable Clone() {
                tasShapeHomeDataTable cln = ((tasShapeHomeDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() {
                return new tasShapeHomeDataTable();
            }

            internal void InitVars() {
                this.columnShpNameKey = base.Columns["ShpNameKey"];
                this.columnX = base.Columns["X"];
                this.columnY = base.Columns["Y"];
                this.columnZ = base.Columns["Z"];
            }

            private void InitClass() {
                this.columnShpNameKey = new DataColumn("ShpNameKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnShpNameKey);
                this.columnX = new DataColumn("X", typeof(double), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnX);
                this.columnY = new DataColumn("Y", typeof(double), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnY);
                this.columnZ = new DataColumn("Z", typeof(double), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnZ);
                this.columnShpNameKey.AllowDBNull = false;
                this.columnX.AllowDBNull = false;
                this.columnY.AllowDBNull = false;
                this.columnZ.AllowDBNull = false;
            }

            public tasShapeHomeRow NewtasShapeHomeRow() {
                return ((tasShapeHomeRow)(this.NewRow()));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new tasShapeHomeRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(tasShapeHomeRow);
            }

            public void RemovetasShapeHomeRow(tasShapeHomeRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class tasShapeLocBCDataTable : DataTable, System.Collections.IEnumerable {
            private DataColumn columnShpNameKey;
            private DataColumn columnLocID;
            private DataColumn columnBendClassKey;

            public tasShapeLocBCDataTable() {
                this.TableName = "tasShapeLocBC";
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

            public tasShapeLocBCRow this[int index] {
                get {
                    return ((tasShapeLocBCRow)(this.Rows[index]));
                }
            }

            public void AddtasShapeLocBCRow(tasShapeLocBCRow row) {
                this.Rows.Add(row);
            }

            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override DataTable Clone() {
                tasShapeLocBCDataTable cln = ((tasShapeLocBCDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() {
                return new tasShapeLocBCDataTable();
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

            public tasShapeLocBCRow NewtasShapeLocBCRow() {
                return ((tasShapeLocBCRow)(this.NewRow()));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new tasShapeLocBCRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(tasShapeLocBCRow);
            }

            public void RemovetasShapeLocBCRow(tasShapeLocBCRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class tasShapeCoordDataTable : DataTable, System.Collections.IEnumerable {
            private DataColumn columnShpNameKey;
            private DataColumn columnLegName;
            private DataColumn columnCoordType;
            private DataColumn columnX;
            private DataColumn columnY;
            private DataColumn columnZ;

            public tasShapeCoordDataTable() {
                this.TableName = "tasShapeCoord";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public DataColumn ShpNameKeyColumn {
                get {
                    return this.columnShpNameKey;
                }
            }

            public DataColumn LegNameColumn {
                get {
                    return this.columnLegName;
                }
            }

            public DataColumn CoordTypeColumn {
                get {
                    return this.columnCoordType;
                }
            }

            public DataColumn XColumn {
                get {
                    return this.columnX;
                }
            }

            public DataColumn YColumn {
                get {
                    return this.columnY;
                }
            }

            public DataColumn ZColumn {
                get {
                    return this.columnZ;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public tasShapeCoordRow this[int index] {
                get {
                    return ((tasShapeCoordRow)(this.Rows[index]));
                }
            }

            public void AddtasShapeCoordRow(tasShapeCoordRow row) {
                this.Rows.Add(row);
            }

            public tasShapeCoordRow AddtasShapeCoordRow(int ShpNameKey, string LegName, string CoordType, double X, double Y, double Z) {
                tasShapeCoordRow rowtasShapeCoordRow = ((tasShapeCoordRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        ShpNameKey, LegName, CoordType, X, Y, Z};
                rowtasShapeCoordRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowtasShapeCoordRow);
                return rowtasShapeCoordRow;
            }

            /// <summary>
            /// The rows of one leg, in table order.
            /// </summary>
            public tasShapeCoordRow[] GetCoordsByLegName(string LegName) {
                System.Collections.Generic.List<tasShapeCoordRow> rows = new System.Collections.Generic.List<tasShapeCoordRow>();
                foreach (tasShapeCoordRow row in this.Rows) {
                    if (row.RowState != DataRowState.Deleted && row.LegName == LegName) {
                        rows.Add(row);
                    }
                }
                return rows.ToArray();
            }

            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override DataTable Clone() {
                tasShapeCoordDataTable cln = ((tasShapeCoordDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() {
                return new tasShapeCoordDataTable();
            }

            internal void InitVars() {
                this.columnShpNameKey = base.Columns["ShpNameKey"];
                this.columnLegName = base.Columns["LegName"];
                this.columnCoordType = base.Columns["CoordType"];
                this.columnX = base.Columns["X"];
                this.columnY = base.Columns["Y"];
                this.columnZ = base.Columns["Z"];
            }

            private void InitClass() {
                this.columnShpNameKey = new DataColumn("ShpNameKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnShpNameKey);
                this.columnLegName = new DataColumn("LegName", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnLegName);
                this.columnCoordType = new DataColumn("CoordType", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnCoordType);
                this.columnX = new DataColumn("X", typeof(double), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnX);
                this.columnY = new DataColumn("Y", typeof(double), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnY);
                this.columnZ = new DataColumn("Z", typeof(double), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnZ);
                this.columnShpNameKey.AllowDBNull = false;
                this.columnLegName.AllowDBNull = false;
                this.columnCoordType.AllowDBNull = false;
                this.columnX.AllowDBNull = false;
                this.columnY.AllowDBNull = false;
                this.columnZ.AllowDBNull = false;
            }

            public tasShapeCoordRow NewtasShapeCoordRow() {
                return ((tasShapeCoordRow)(this.NewRow()));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new tasShapeCoordRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(tasShapeCoordRow);
            }

            public void RemovetasShapeCoordRow(tasShapeCoordRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class tasShapeEqDataTable : DataTable, System.Collections.IEnumerable {
            private DataColumn columnShpNameKey;
            private DataColumn columnLegName;
            private DataColumn columnRuleNum;
            private DataColumn columnErrorLevel;
            private DataColumn columnEquation;

            public tasShapeEqDataTable() {
                this.TableName = "tasShapeEq";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public DataColumn ShpNameKeyColumn {
                get {
                    return this.columnShpNameKey;
                }
            }

            public DataColumn LegNameColumn {
                get {
                    return this.columnLegName;
                }
            }

            public DataColumn RuleNumColumn {
                get {
                    return this.columnRuleNum;
                }
            }

            public DataColumn ErrorLevelColumn {
                get {
                    return this.columnErrorLevel;
                }
            }

            public DataColumn EquationColumn {
                get {
                    return this.columnEquation;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public tasShapeEqRow this[int index] {
                get {
                    return ((tasShapeEqRow)(this.Rows[index]));
                }
            }

            public void AddtasShapeEqRow(tasShapeEqRow row) {
                this.Rows.Add(row);
            }

            public tasShapeEqRow AddtasShapeEqRow(int ShpNameKey, string LegName, int RuleNum, string ErrorLevel, string Equation) {
                tasShapeEqRow rowtasShapeEqRow = ((tasShapeEqRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        ShpNameKey, LegName, RuleNum, ErrorLevel, Equation};
                rowtasShapeEqRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowtasShapeEqRow);
                return rowtasShapeEqRow;
            }

            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override DataTable Clone() {
                tasShapeEqDataTable cln = ((tasShapeEqDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() {
                return new tasShapeEqDataTable();
            }

            internal void InitVars() {
                this.columnShpNameKey = base.Columns["ShpNameKey"];
                this.columnLegName = base.Columns["LegName"];
                this.columnRuleNum = base.Columns["RuleNum"];
                this.columnErrorLevel = base.Columns["ErrorLevel"];
                this.columnEquation = base.Columns["Equation"];
            }

            private void InitClass() {
                this.columnShpNameKey = new DataColumn("ShpNameKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnShpNameKey);
                this.columnLegName = new DataColumn("LegName", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnLegName);
                this.columnRuleNum = new DataColumn("RuleNum", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnRuleNum);
                this.columnErrorLevel = new DataColumn("ErrorLevel", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnErrorLevel);
                this.columnEquation = new DataColumn("Equation", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnEquation);
                this.columnShpNameKey.AllowDBNull = false;
                this.columnLegName.AllowDBNull = false;
                this.columnRuleNum.AllowDBNull = false;
                this.columnErrorLevel.AllowDBNull = false;
                this.columnEquation.AllowDBNull = false;
            }

            public tasShapeEqRow NewtasShapeEqRow() {
                return ((tasShapeEqRow)(this.NewRow()));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new tasShapeEqRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(tasShapeEqRow);
            }

            public void RemovetasShapeEqRow(tasShapeEqRow row) {
                this.Rows.Remove(row);
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        public partial class tasShapeFlagDataTable : DataTable, System.Collections.IEnumerable {
            private DataColumn columnShpNameKey;
            private DataColumn columnLegName;
            private DataColumn columnFlagType;
            private DataColumn columnFlagValue;

            public tasShapeFlagDataTable() {
                this.TableName = "tasShapeFlag";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            public DataColumn ShpNameKeyColumn {
                get {
                    return this.columnShpNameKey;
                }
            }

            public DataColumn LegNameColumn {
                get {
                    return this.columnLegName;
                }
            }

            public DataColumn FlagTypeColumn {
                get {
                    return this.columnFlagType;
                }
            }

            public DataColumn FlagValueColumn {
                get {
                    return this.columnFlagValue;
                }
            }

            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            public tasShapeFlagRow this[int index] {
                get {
                    return ((tasShapeFlagRow)(this.Rows[index]));
                }
            }

            public void AddtasShapeFlagRow(tasShapeFlagRow row) {
                this.Rows.Add(row);
            }

            public tasShapeFlagRow AddtasShapeFlagRow(int ShpNameKey, string LegName, string FlagType, short FlagValue) {
                tasShapeFlagRow rowtasShapeFlagRow = ((tasShapeFlagRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        ShpNameKey, LegName, FlagType, FlagValue};
                rowtasShapeFlagRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowtasShapeFlagRow);
                return rowtasShapeFlagRow;
            }

            /// <summary>
            /// The rows of one leg, in table order.
            /// </summary>
            public tasShapeFlagRow[] GetFlagsByLegName(string LegName) {
                System.Collections.Generic.List<tasShapeFlagRow> rows = new System.Collections.Generic.List<tasShapeFlagRow>();
                foreach (tasShapeFlagRow row in this.Rows) {
                    if (row.RowState != DataRowState.Deleted && row.LegName == LegName) {
                        rows.Add(row);
                    }
                }
                return rows.ToArray();
            }

            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            public override DataTable Clone() {
                tasShapeFlagDataTable cln = ((tasShapeFlagDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance() {
                return new tasShapeFlagDataTable();
            }

            internal void InitVars() {
                this.columnShpNameKey = base.Columns["ShpNameKey"];
                this.columnLegName = base.Columns["LegName"];
                this.columnFlagType = base.Columns["FlagType"];
                this.columnFlagValue = base.Columns["FlagValue"];
            }

            private void InitClass() {
                this.columnShpNameKey = new DataColumn("ShpNameKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnShpNameKey);
                this.columnLegName = new DataColumn("LegName", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnLegName);
                this.columnFlagType = new DataColumn("FlagType", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnFlagType);
                this.columnFlagValue = new DataColumn("FlagValue", typeof(short), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnFlagValue);
                this.columnShpNameKey.AllowDBNull = false;
                this.columnLegName.AllowDBNull = false;
                this.columnFlagType.AllowDBNull = false;
            }

            public tasShapeFlagRow NewtasShapeFlagRow() {
                return ((tasShapeFlagRow)(this.NewRow()));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new tasShapeFlagRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(tasShapeFlagRow);
            }

            public void RemovetasShapeFlagRow(tasShapeFlagRow row) {
                this.Rows.Remove(row);
            }
        }
    }
}

namespace welvaLix.PC.Shape.DAL {

    public partial class ShapeDS {

        public partial class tasShapeNameDataTable {
            private DataColumn columnShpNameKey;
            private DataColumn columnShpNameID;
            private DataColumn columnBldgCodeKey;
            private DataColumn columnCompanyID;
            private DataColumn columnJobKey;
            private DataColumn columnShpTypeID;
            private DataColumn columnFieldMsg;
            private DataColumn columnShopMsg;
            private DataColumn columnShpDesc;
            private DataColumn columnGeneric;
            private DataColumn columnVary;
            private DataColumn columnHvyOrLgt;
            private DataColumn columnGridScale;
            private DataColumn columnCreated;
            private DataColumn columnCreatedBy;
            private DataColumn columnModified;
            private DataColumn columnModifiedBy;
            private DataColumn columnPrtAddlTags;

            private tasShapeNameRowChangeEventHandler tasShapeNameRowChangingEvent;
            private tasShapeNameRowChangeEventHandler tasShapeNameRowChangedEvent;
            private tasShapeNameRowChangeEventHandler tasShapeNameRowDeletingEvent;
            private tasShapeNameRowChangeEventHandler tasShapeNameRowDeletedEvent;

            public tasShapeNameDataTable() {
                this.TableName = "tasShapeName";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
                this.TableNewRow += this.tasShapeNameDataTable_TableNewRow;
            }

            public DataColumn ShpNameKeyColumn {
                get {
                    return this.columnShpNameKey;
                }
            }

            public DataColumn ShpNameIDColumn {
                get {
                    return this.columnShpNameID;
                }
            }

            public DataColumn BldgCodeKeyColumn {
                get {
                    return this.columnBldgCodeKey;
                }
            }

            public DataColumn CompanyIDColumn {
                get {
                    return this.columnCompanyID;
                }
            }

            public DataColumn JobKeyColumn {
                get {
                    return this.columnJobKey;
                }
            }

            public DataColumn ShpTypeIDColumn {
                get {
                    return this.columnShpTypeID;
                }
            }

            public DataColumn FieldMsgColumn {
                get {
                    return this.columnFieldMsg;
                }
            }

            public DataColumn ShopMsgColumn {
                get {
                    return this.columnShopMsg;
                }
            }

            public DataColumn ShpDescColumn {
                get {
                    return this.columnShpDesc;
                }
            }

            public DataColumn GenericColumn {
                get {
                    return this.columnGeneric;
                }
            }

            public DataColumn VaryColumn {
                get {
                    return this.columnVary;
                }
            }
        }

        public partial class tasShapeNameRow {
            private tasShapeNameDataTable tabletasShapeName;

            internal tasShapeNameRow(DataRowBuilder rb) : 
                    base(rb) {
                this.tabletasShapeName = ((tasShapeNameDataTable)(this.Table));
            }

            public int ShpNameKey {
                get {
                    return ((int)(this[this.tabletasShapeName.ShpNameKeyColumn]));
                }
                set {
                    this[this.tabletasShapeName.ShpNameKeyColumn] = value;
                }
            }

            public string ShpNameID {
                get {
                    return ((string)(this[this.tabletasShapeName.ShpNameIDColumn]));
                }
                set {
                    this[this.tabletasShapeName.ShpNameIDColumn] = value;
                }
            }

            public int BldgCodeKey {
                get {
                    return ((int)(this[this.tabletasShapeName.BldgCodeKeyColumn]));
                }
                set {
                    this[this.tabletasShapeName.BldgCodeKeyColumn] = value;
                }
            }

            public string CompanyID {
                get {
                    try {
                        return ((string)(this[this.tabletasShapeName.CompanyIDColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new StrongTypingException("The value for column \'CompanyID\' in table \'tasShapeName\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tabletasShapeName.CompanyIDColumn] = value;
                }
            }
        }

        public partial class tasShapeCompDataTable {

            private void InitClass() {
                this.columnShpNameKey = new DataColumn("ShpNameKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnShpNameKey);
                this.columnElemType = new DataColumn("ElemType", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnElemType);
                this.columnBase = new DataColumn("Base", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnBase);
                this.columnLegName = new DataColumn("LegName", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnLegName);
                this.columnDimJustifyHorz = new DataColumn("DimJustifyHorz", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnDimJustifyHorz);
                this.columnDimJustifyVert = new DataColumn("DimJustifyVert", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnDimJustifyVert);
                this.columnArrows = new DataColumn("Arrows", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnArrows);
                this.columnWitnessPlane = new DataColumn("WitnessPlane", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnWitnessPlane);
                this.columnDwgArcAngle = new DataColumn("DwgArcAngle", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnDwgArcAngle);
                this.columnDwgArcRadius = new DataColumn("DwgArcRadius", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnDwgArcRadius);
                this.columnArcDirection = new DataColumn("ArcDirection", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnArcDirection);
                this.Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] {
                                this.columnShpNameKey,
                                this.columnLegName}, true));
                this.columnShpNameKey.AllowDBNull = false;
                this.columnLegName.AllowDBNull = false;
            }

            public tasShapeCompRow NewtasShapeCompRow() {
                return ((tasShapeCompRow)(this.NewRow()));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new tasShapeCompRow(builder);
            }

            protected override global::System.Type GetRowType() {
                return typeof(tasShapeCompRow);
            }

            public void RemovetasShapeCompRow(tasShapeCompRow row) {
                this.Rows.Remove(row);
            }
        }
    }
}
