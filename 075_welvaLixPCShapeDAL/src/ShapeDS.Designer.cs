using System.Data;
using System.Xml.Serialization;

namespace welvaLix.PC.Shape.DAL {
    
    
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
public partial class ShapeDS : DataSet {
        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        public partial class tasShapeNameDataTable : DataTable, System.Collections.IEnumerable {

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn HvyOrLgtColumn {
                get {
                    return this.columnHvyOrLgt;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn GridScaleColumn {
                get {
                    return this.columnGridScale;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn CreatedColumn {
                get {
                    return this.columnCreated;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn CreatedByColumn {
                get {
                    return this.columnCreatedBy;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn ModifiedColumn {
                get {
                    return this.columnModified;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn ModifiedByColumn {
                get {
                    return this.columnModifiedBy;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn PrtAddlTagsColumn {
                get {
                    return this.columnPrtAddlTags;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public tasShapeNameRow this[int index] {
                get {
                    return ((tasShapeNameRow)(this.Rows[index]));
                }
            }

            public event tasShapeNameRowChangeEventHandler tasShapeNameRowChanging {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.tasShapeNameRowChangingEvent += value;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.tasShapeNameRowChangingEvent -= value;
                }
            }

            public event tasShapeNameRowChangeEventHandler tasShapeNameRowChanged {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.tasShapeNameRowChangedEvent += value;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.tasShapeNameRowChangedEvent -= value;
                }
            }

            public event tasShapeNameRowChangeEventHandler tasShapeNameRowDeleting {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.tasShapeNameRowDeletingEvent += value;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.tasShapeNameRowDeletingEvent -= value;
                }
            }

            public event tasShapeNameRowChangeEventHandler tasShapeNameRowDeleted {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.tasShapeNameRowDeletedEvent += value;
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.tasShapeNameRowDeletedEvent -= value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddtasShapeNameRow(tasShapeNameRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public tasShapeNameRow AddtasShapeNameRow(int ShpNameKey, string ShpNameID, int BldgCodeKey, string CompanyID, int JobKey, string ShpTypeID, string FieldMsg, string ShopMsg, string ShpDesc, short Generic, short Vary, string HvyOrLgt, int GridScale, System.DateTime Created, string CreatedBy, System.DateTime Modified, string ModifiedBy, short PrtAddlTags) {
                tasShapeNameRow rowtasShapeNameRow = ((tasShapeNameRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        ShpNameKey,
                        ShpNameID,
                        BldgCodeKey,
                        CompanyID,
                        JobKey,
                        ShpTypeID,
                        FieldMsg,
                        ShopMsg,
                        ShpDesc,
                        Generic,
                        Vary,
                        HvyOrLgt,
                        GridScale,
                        Created,
                        CreatedBy,
                        Modified,
                        ModifiedBy,
                        PrtAddlTags};
                rowtasShapeNameRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowtasShapeNameRow);
                return rowtasShapeNameRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public tasShapeNameRow FindByShpNameKey(int ShpNameKey) {
                return ((tasShapeNameRow)(this.Rows.Find(new object[] {
                            ShpNameKey})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override DataTable Clone() {
                tasShapeNameDataTable cln = ((tasShapeNameDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override DataTable CreateInstance() {
                return new tasShapeNameDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnShpNameKey = base.Columns["ShpNameKey"];
                this.columnShpNameID = base.Columns["ShpNameID"];
                this.columnBldgCodeKey = base.Columns["BldgCodeKey"];
                this.columnCompanyID = base.Columns["CompanyID"];
                this.columnJobKey = base.Columns["JobKey"];
                this.columnShpTypeID = base.Columns["ShpTypeID"];
                this.columnFieldMsg = base.Columns["FieldMsg"];
                this.columnShopMsg = base.Columns["ShopMsg"];
                this.columnShpDesc = base.Columns["ShpDesc"];
                this.columnGeneric = base.Columns["Generic"];
                this.columnVary = base.Columns["Vary"];
                this.columnHvyOrLgt = base.Columns["HvyOrLgt"];
                this.columnGridScale = base.Columns["GridScale"];
                this.columnCreated = base.Columns["Created"];
                this.columnCreatedBy = base.Columns["CreatedBy"];
                this.columnModified = base.Columns["Modified"];
                this.columnModifiedBy = base.Columns["ModifiedBy"];
                this.columnPrtAddlTags = base.Columns["PrtAddlTags"];
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private void InitClass() {
                this.columnShpNameKey = new DataColumn("ShpNameKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnShpNameKey);
                this.columnShpNameID = new DataColumn("ShpNameID", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnShpNameID);
                this.columnBldgCodeKey = new DataColumn("BldgCodeKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnBldgCodeKey);
                this.columnCompanyID = new DataColumn("CompanyID", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnCompanyID);
                this.columnJobKey = new DataColumn("JobKey", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnJobKey);
                this.columnShpTypeID = new DataColumn("ShpTypeID", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnShpTypeID);
                this.columnFieldMsg = new DataColumn("FieldMsg", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnFieldMsg);
                this.columnShopMsg = new DataColumn("ShopMsg", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnShopMsg);
                this.columnShpDesc = new DataColumn("ShpDesc", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnShpDesc);
                this.columnGeneric = new DataColumn("Generic", typeof(short), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnGeneric);
                this.columnVary = new DataColumn("Vary", typeof(short), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnVary);
                this.columnHvyOrLgt = new DataColumn("HvyOrLgt", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnHvyOrLgt);
                this.columnGridScale = new DataColumn("GridScale", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnGridScale);
                this.columnCreated = new DataColumn("Created", typeof(global::System.DateTime), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreated);
                this.columnCreatedBy = new DataColumn("CreatedBy", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreatedBy);
                this.columnModified = new DataColumn("Modified", typeof(global::System.DateTime), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnModified);
                this.columnModifiedBy = new DataColumn("ModifiedBy", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnModifiedBy);
                this.columnPrtAddlTags = new DataColumn("PrtAddlTags", typeof(short), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnPrtAddlTags);
                this.Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] {
                                this.columnShpNameKey}, true));
                this.columnShpNameKey.AllowDBNull = false;
                this.columnShpNameKey.Unique = true;
                this.columnShpNameKey.DefaultValue = ((int)(-1));
                this.columnShpNameID.AllowDBNull = false;
                this.columnShpNameID.DefaultValue = "\"\"";
                this.columnShpNameID.MaxLength = 5;
                this.columnBldgCodeKey.AllowDBNull = false;
                this.columnBldgCodeKey.DefaultValue = ((int)(-1));
                this.columnCompanyID.MaxLength = 3;
                this.columnJobKey.DefaultValue = ((int)(-1));
                this.columnShpTypeID.MaxLength = 3;
                this.columnFieldMsg.MaxLength = 30;
                this.columnShopMsg.MaxLength = 30;
                this.columnShpDesc.MaxLength = 30;
                this.columnGeneric.AllowDBNull = false;
                this.columnGeneric.DefaultValue = ((short)(1));
                this.columnVary.AllowDBNull = false;
                this.columnVary.DefaultValue = ((short)(1));
                this.columnHvyOrLgt.MaxLength = 1;
                this.columnGridScale.DefaultValue = ((int)(36));
                this.columnCreated.AllowDBNull = false;
                this.columnCreatedBy.AllowDBNull = false;
                this.columnCreatedBy.MaxLength = 12;
                this.columnModified.AllowDBNull = false;
                this.columnModifiedBy.AllowDBNull = false;
                this.columnModifiedBy.MaxLength = 12;
                this.columnPrtAddlTags.AllowDBNull = false;
                this.columnPrtAddlTags.DefaultValue = ((short)(0));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public tasShapeNameRow NewtasShapeNameRow() {
                return ((tasShapeNameRow)(this.NewRow()));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                return new tasShapeNameRow(builder);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override global::System.Type GetRowType() {
                return typeof(tasShapeNameRow);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanged(DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.tasShapeNameRowChangedEvent != null)) {
                    this.tasShapeNameRowChangedEvent(this, new tasShapeNameRowChangeEvent(((tasShapeNameRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowChanging(DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.tasShapeNameRowChangingEvent != null)) {
                    this.tasShapeNameRowChangingEvent(this, new tasShapeNameRowChangeEvent(((tasShapeNameRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.tasShapeNameRowDeletedEvent != null)) {
                    this.tasShapeNameRowDeletedEvent(this, new tasShapeNameRowChangeEvent(((tasShapeNameRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.tasShapeNameRowDeletingEvent != null)) {
                    this.tasShapeNameRowDeletingEvent(this, new tasShapeNameRowChangeEvent(((tasShapeNameRow)(e.Row)), e.Action));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void RemovetasShapeNameRow(tasShapeNameRow row) {
                this.Rows.Remove(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                ShapeDS ds = new ShapeDS();
                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                any1.MinOccurs = new decimal(0);
                any1.MaxOccurs = decimal.MaxValue;
                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any1);
                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                any2.MinOccurs = new decimal(1);
                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                sequence.Items.Add(any2);
                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute1.Name = "namespace";
                attribute1.FixedValue = ds.Namespace;
                type.Attributes.Add(attribute1);
                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                attribute2.Name = "tableTypeName";
                attribute2.FixedValue = "tasShapeNameDataTable";
                type.Attributes.Add(attribute2);
                type.Particle = sequence;
                global::System.Xml.Schema.XmlSchema dsSchema = ds.GetSchemaSerializable();
                if (xs.Contains(dsSchema.TargetNamespace)) {
                    global::System.IO.MemoryStream s1 = new global::System.IO.MemoryStream();
                    global::System.IO.MemoryStream s2 = new global::System.IO.MemoryStream();
                    try {
                        global::System.Xml.Schema.XmlSchema schema = null;
                        dsSchema.Write(s1);
                        for (global::System.Collections.IEnumerator schemas = xs.Schemas(dsSchema.TargetNamespace).GetEnumerator(); schemas.MoveNext(); ) {
                            schema = ((global::System.Xml.Schema.XmlSchema)(schemas.Current));
                            s2.SetLength(0);
                            schema.Write(s2);
                            if ((s1.Length == s2.Length)) {
                                s1.Position = 0;
                                s2.Position = 0;
                                for (; ((s1.Position != s1.Length) 
                                            && (s1.ReadByte() == s2.ReadByte())); ) {
                                    ;
                                }
                                if ((s1.Position == s1.Length)) {
                                    return type;
                                }
                            }
                        }
                    }
                    finally {
                        if ((s1 != null)) {
                            s1.Close();
                        }
                        if ((s2 != null)) {
                            s2.Close();
                        }
                    }
                }
                xs.Add(dsSchema);
                return type;
            }

            private void tasShapeNameDataTable_TableNewRow(object sender, DataTableNewRowEventArgs e) {
                e.Row["Created"] = Microsoft.VisualBasic.DateAndTime.Now;
                e.Row["Modified"] = e.Row["Created"];
            }
        }

        /// <summary>
        ///Represents the strongly named DataTable class.
        ///</summary>
        [global::System.Serializable()]
        [XmlSchemaProviderAttribute("GetTypedTableSchema")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class tasShapeCompDataTable : DataTable, System.Collections.IEnumerable {

            private DataColumn columnShpNameKey;

            private DataColumn columnElemType;

            private DataColumn columnBase;

            private DataColumn columnLegName;

            private DataColumn columnDimJustifyHorz;

            private DataColumn columnDimJustifyVert;

            private DataColumn columnArrows;

            private DataColumn columnWitnessPlane;

            private DataColumn columnDwgArcAngle;

            private DataColumn columnDwgArcRadius;

            private DataColumn columnArcDirection;

            private tasShapeCompRowChangeEventHandler tasShapeCompRowChangingEvent;

            private tasShapeCompRowChangeEventHandler tasShapeCompRowChangedEvent;

            private tasShapeCompRowChangeEventHandler tasShapeCompRowDeletingEvent;

            private tasShapeCompRowChangeEventHandler tasShapeCompRowDeletedEvent;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public tasShapeCompDataTable() {
                this.TableName = "tasShapeComp";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal tasShapeCompDataTable(DataTable table) {
                this.TableName = table.TableName;
                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                    this.Locale = table.Locale;
                }
                if ((table.Namespace != table.DataSet.Namespace)) {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected tasShapeCompDataTable(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) : 
                    base(info, context) {
                this.InitVars();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn ShpNameKeyColumn {
                get {
                    return this.columnShpNameKey;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn ElemTypeColumn {
                get {
                    return this.columnElemType;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn BaseColumn {
                get {
                    return this.columnBase;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn LegNameColumn {
                get {
                    return this.columnLegName;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn DimJustifyHorzColumn {
                get {
                    return this.columnDimJustifyHorz;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn DimJustifyVertColumn {
                get {
                    return this.columnDimJustifyVert;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn ArrowsColumn {
                get {
                    return this.columnArrows;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn WitnessPlaneColumn {
                get {
                    return this.columnWitnessPlane;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn DwgArcAngleColumn {
                get {
                    return this.columnDwgArcAngle;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn DwgArcRadiusColumn {
                get {
                    return this.columnDwgArcRadius;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataColumn ArcDirectionColumn {
                get {
                    return this.columnArcDirection;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.ComponentModel.Browsable(false)]
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public tasShapeCompRow this[int index] {
                get {
                    return ((tasShapeCompRow)(this.Rows[index]));
                }
            }

            public event tasShapeCompRowChangeEventHandler tasShapeCompRowChanging {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.tasShapeCompRowChangingEvent = ((tasShapeCompRowChangeEventHandler)(global::System.Delegate.Combine(this.tasShapeCompRowChangingEvent, value)));
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.tasShapeCompRowChangingEvent = ((tasShapeCompRowChangeEventHandler)(global::System.Delegate.Remove(this.tasShapeCompRowChangingEvent, value)));
                }
            }

            public event tasShapeCompRowChangeEventHandler tasShapeCompRowChanged {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.tasShapeCompRowChangedEvent = ((tasShapeCompRowChangeEventHandler)(global::System.Delegate.Combine(this.tasShapeCompRowChangedEvent, value)));
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.tasShapeCompRowChangedEvent = ((tasShapeCompRowChangeEventHandler)(global::System.Delegate.Remove(this.tasShapeCompRowChangedEvent, value)));
                }
            }

            public event tasShapeCompRowChangeEventHandler tasShapeCompRowDeleting {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.tasShapeCompRowDeletingEvent = ((tasShapeCompRowChangeEventHandler)(global::System.Delegate.Combine(this.tasShapeCompRowDeletingEvent, value)));
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.tasShapeCompRowDeletingEvent = ((tasShapeCompRowChangeEventHandler)(global::System.Delegate.Remove(this.tasShapeCompRowDeletingEvent, value)));
                }
            }

            public event tasShapeCompRowChangeEventHandler tasShapeCompRowDeleted {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add {
                    this.tasShapeCompRowDeletedEvent = ((tasShapeCompRowChangeEventHandler)(global::System.Delegate.Combine(this.tasShapeCompRowDeletedEvent, value)));
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove {
                    this.tasShapeCompRowDeletedEvent = ((tasShapeCompRowChangeEventHandler)(global::System.Delegate.Remove(this.tasShapeCompRowDeletedEvent, value)));
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void AddtasShapeCompRow(tasShapeCompRow row) {
                this.Rows.Add(row);
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public tasShapeCompRow AddtasShapeCompRow(tasShapeNameRow parenttasShapeNameRowByFK_tasShapeComp_tasShapeName, string ElemType, string Base, string LegName, string DimJustifyHorz, string DimJustifyVert, string Arrows, string WitnessPlane, int DwgArcAngle, int DwgArcRadius, int ArcDirection) {
                tasShapeCompRow rowtasShapeCompRow = ((tasShapeCompRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        null,
                        ElemType,
                        Base,
                        LegName,
                        DimJustifyHorz,
                        DimJustifyVert,
                        Arrows,
                        WitnessPlane,
                        DwgArcAngle,
                        DwgArcRadius,
                        ArcDirection};
                if ((parenttasShapeNameRowByFK_tasShapeComp_tasShapeName != null)) {
                    columnValuesArray[0] = parenttasShapeNameRowByFK_tasShapeComp_tasShapeName[0];
                }
                rowtasShapeCompRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowtasShapeCompRow);
                return rowtasShapeCompRow;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public tasShapeCompRow FindByShpNameKeyLegName(int ShpNameKey, string LegName) {
                return ((tasShapeCompRow)(this.Rows.Find(new object[] {
                            ShpNameKey,
                            LegName})));
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public virtual global::System.Collections.IEnumerator GetEnumerator() {
                return this.Rows.GetEnumerator();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override DataTable Clone() {
                tasShapeCompDataTable cln = ((tasShapeCompDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            protected override DataTable CreateInstance() {
                return new tasShapeCompDataTable();
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal void InitVars() {
                this.columnShpNameKey = base.Columns["ShpNameKey"];
                this.columnElemType = base.Columns["ElemType"];
                this.columnBase = base.Columns["Base"];
                this.columnLegName = base.Columns["LegName"];
                this.columnDimJustifyHorz = base.Columns["DimJustifyHorz"];
                this.columnDimJustifyVert = base.Columns["DimJustifyVert"];
                this.columnArrows = base.Columns["Arrows"];
                this.columnWitnessPlane = base.Columns["WitnessPlane"];
                this.columnDwgArcAngle = base.Columns["DwgArcAngle"];
                this.columnDwgArcRadius = base.Columns["DwgArcRadius"];
                this.columnArcDirection = base.Columns["ArcDirection"];
            }
        }
    }
}
