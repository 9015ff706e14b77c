namespace welvaLix.PC.Shape.DAL {
    
    
    public partial class ShapeDS : global::System.Data.DataSet {
        public partial class tasShapeNameRow : global::System.Data.DataRow {

			// Defines the properties that go with each column in the "tasShapeName" table
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int JobKey {
                get {
                    if ((this.IsJobKeyNull() == true)) {
                        return -1;
                    }
                    else {
                        return ((int)(this[this.tabletasShapeName.JobKeyColumn]));
                    }
                }
                set {
                    this[this.tabletasShapeName.JobKeyColumn] = value;
                }
            }

			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ShpTypeID {
                get {
                    if ((this.IsShpTypeIDNull() == true)) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tabletasShapeName.ShpTypeIDColumn]));
                    }
                }
                set {
                    this[this.tabletasShapeName.ShpTypeIDColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FieldMsg {
                get {
                    if ((this.IsFieldMsgNull() == true)) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tabletasShapeName.FieldMsgColumn]));
                    }
                }
                set {
                    this[this.tabletasShapeName.FieldMsgColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ShopMsg {
                get {
                    if ((this.IsShopMsgNull() == true)) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tabletasShapeName.ShopMsgColumn]));
                    }
                }
                set {
                    this[this.tabletasShapeName.ShopMsgColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ShpDesc {
                get {
                    if ((this.IsShpDescNull() == true)) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tabletasShapeName.ShpDescColumn]));
                    }
                }
                set {
                    this[this.tabletasShapeName.ShpDescColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short Generic {
                get {
                    return ((short)(this[this.tabletasShapeName.GenericColumn]));
                }
                set {
                    this[this.tabletasShapeName.GenericColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short Vary {
                get {
                    return ((short)(this[this.tabletasShapeName.VaryColumn]));
                }
                set {
                    this[this.tabletasShapeName.VaryColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string HvyOrLgt {
                get {
                    if ((this.IsHvyOrLgtNull() == true)) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tabletasShapeName.HvyOrLgtColumn]));
                    }
                }
                set {
                    this[this.tabletasShapeName.HvyOrLgtColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int GridScale {
                get {
                    if ((this.IsGridScaleNull() == true)) {
                        return 36;
                    }
                    else {
                        return ((int)(this[this.tabletasShapeName.GridScaleColumn]));
                    }
                }
                set {
                    this[this.tabletasShapeName.GridScaleColumn] = value;
                }
            }

			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime Created {
                get {
                    return ((System.DateTime)(this[this.tabletasShapeName.CreatedColumn]));
                }
                set {
                    this[this.tabletasShapeName.CreatedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string CreatedBy {
                get {
                    return ((string)(this[this.tabletasShapeName.CreatedByColumn]));
                }
                set {
                    this[this.tabletasShapeName.CreatedByColumn] = value;
                }
            }

			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime Modified {
                get {
                    return ((System.DateTime)(this[this.tabletasShapeName.ModifiedColumn]));
                }
                set {
                    this[this.tabletasShapeName.ModifiedColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ModifiedBy {
                get {
                    return ((string)(this[this.tabletasShapeName.ModifiedByColumn]));
                }
                set {
                    this[this.tabletasShapeName.ModifiedByColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short PrtAddlTags {
                get {
                    return ((short)(this[this.tabletasShapeName.PrtAddlTagsColumn]));
                }
                set {
                    this[this.tabletasShapeName.PrtAddlTagsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCompanyIDNull() {
                return this.IsNull(this.tabletasShapeName.CompanyIDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCompanyIDNull() {
                this[this.tabletasShapeName.CompanyIDColumn] = global::System.Convert.DBNull;
            }

			[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsJobKeyNull() {
                return this.IsNull(this.tabletasShapeName.JobKeyColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetJobKeyNull() {
                this[this.tabletasShapeName.JobKeyColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsShpTypeIDNull() {
                return this.IsNull(this.tabletasShapeName.ShpTypeIDColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetShpTypeIDNull() {
                this[this.tabletasShapeName.ShpTypeIDColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFieldMsgNull() {
                return this.IsNull(this.tabletasShapeName.FieldMsgColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFieldMsgNull() {
                this[this.tabletasShapeName.FieldMsgColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsShopMsgNull() {
                return this.IsNull(this.tabletasShapeName.ShopMsgColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetShopMsgNull() {
                this[this.tabletasShapeName.ShopMsgColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsShpDescNull() {
                return this.IsNull(this.tabletasShapeName.ShpDescColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetShpDescNull() {
                this[this.tabletasShapeName.ShpDescColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsHvyOrLgtNull() {
                return this.IsNull(this.tabletasShapeName.HvyOrLgtColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetHvyOrLgtNull() {
                this[this.tabletasShapeName.HvyOrLgtColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsGridScaleNull() {
                return this.IsNull(this.tabletasShapeName.GridScaleColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetGridScaleNull() {
                this[this.tabletasShapeName.GridScaleColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public tasShapeLocBCRow[] GettasShapeLocBCRows() {
                if ((this.Table.ChildRelations["FK_tasShapeLocBC_tasShapeName"] == null)) {
                    return new tasShapeLocBCRow[0];
                }
                else {
                    return ((tasShapeLocBCRow[])(base.GetChildRows(this.Table.ChildRelations["FK_tasShapeLocBC_tasShapeName"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public tasShapeHomeRow[] GettasShapeHomeRows() {
                if ((this.Table.ChildRelations["FK_tasShapeHome_tasShapeName"] == null)) {
                    return new tasShapeHomeRow[0];
                }
                else {
                    return ((tasShapeHomeRow[])(base.GetChildRows(this.Table.ChildRelations["FK_tasShapeHome_tasShapeName"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public tasShapeCompRow[] GettasShapeCompRows() {
                if ((this.Table.ChildRelations["FK_tasShapeComp_tasShapeName"] == null)) {
                    return new tasShapeCompRow[0];
                }
                else {
                    return ((tasShapeCompRow[])(base.GetChildRows(this.Table.ChildRelations["FK_tasShapeComp_tasShapeName"])));
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class..
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class tasShapeCompRow : global::System.Data.DataRow {
            private tasShapeCompDataTable tabletasShapeComp;
            private int m_DimType;
            private string m_KeyIn;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal tasShapeCompRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tabletasShapeComp = ((tasShapeCompDataTable)(this.Table));
            }

			// Defines the properties that go with each column in the "tasShapeComp" table
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ShpNameKey {
                get {
                    return ((int)(this[this.tabletasShapeComp.ShpNameKeyColumn]));
                }
                set {
                    this[this.tabletasShapeComp.ShpNameKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ElemType {
                get {
                    if ((this.IsElemTypeNull() == true)) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tabletasShapeComp.ElemTypeColumn]));
                    }
                }
                set {
                    this[this.tabletasShapeComp.ElemTypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Base {
                get {
                    if ((this.IsBaseNull() == true)) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tabletasShapeComp.BaseColumn]));
                    }
                }
                set {
                    this[this.tabletasShapeComp.BaseColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string LegName {
                get {
                    return ((string)(this[this.tabletasShapeComp.LegNameColumn]));
                }
                set {
                    this[this.tabletasShapeComp.LegNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DimJustifyHorz {
                get {
                    if ((this.IsDimJustifyHorzNull() == true)) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tabletasShapeComp.DimJustifyHorzColumn]));
                    }
                }
                set {
                    this[this.tabletasShapeComp.DimJustifyHorzColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DimJustifyVert {
                get {
                    if ((this.IsDimJustifyVertNull() == true)) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tabletasShapeComp.DimJustifyVertColumn]));
                    }
                }
                set {
                    this[this.tabletasShapeComp.DimJustifyVertColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Arrows {
                get {
                    if ((this.IsArrowsNull() == true)) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tabletasShapeComp.ArrowsColumn]));
                    }
                }
                set {
                    this[this.tabletasShapeComp.ArrowsColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string WitnessPlane {
                get {
                    if ((this.IsWitnessPlaneNull() == true)) {
                        return string.Empty;
                    }
                    else {
                        return ((string)(this[this.tabletasShapeComp.WitnessPlaneColumn]));
                    }
                }
                set {
                    this[this.tabletasShapeComp.WitnessPlaneColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DwgArcAngle {
                get {
                    try {
                        return ((int)(this[this.tabletasShapeComp.DwgArcAngleColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DwgArcAngle\' in table \'tasShapeComp\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tabletasShapeComp.DwgArcAngleColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DwgArcRadius {
                get {
                    try {
                        return ((int)(this[this.tabletasShapeComp.DwgArcRadiusColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DwgArcRadius\' in table \'tasShapeComp\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tabletasShapeComp.DwgArcRadiusColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ArcDirection {
                get {
                    try {
                        return ((int)(this[this.tabletasShapeComp.ArcDirectionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ArcDirection\' in table \'tasShapeComp\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tabletasShapeComp.ArcDirectionColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public tasShapeNameRow tasShapeNameRow {
                get {
                    return ((tasShapeNameRow)(this.GetParentRow(this.Table.ParentRelations["FK_tasShapeComp_tasShapeName"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_tasShapeComp_tasShapeName"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsElemTypeNull() {
                return this.IsNull(this.tabletasShapeComp.ElemTypeColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetElemTypeNull() {
                this[this.tabletasShapeComp.ElemTypeColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBaseNull() {
                return this.IsNull(this.tabletasShapeComp.BaseColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBaseNull() {
                this[this.tabletasShapeComp.BaseColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDimJustifyHorzNull() {
                return this.IsNull(this.tabletasShapeComp.DimJustifyHorzColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDimJustifyHorzNull() {
                this[this.tabletasShapeComp.DimJustifyHorzColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDimJustifyVertNull() {
                return this.IsNull(this.tabletasShapeComp.DimJustifyVertColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDimJustifyVertNull() {
                this[this.tabletasShapeComp.DimJustifyVertColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsArrowsNull() {
                return this.IsNull(this.tabletasShapeComp.ArrowsColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetArrowsNull() {
                this[this.tabletasShapeComp.ArrowsColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsWitnessPlaneNull() {
                return this.IsNull(this.tabletasShapeComp.WitnessPlaneColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetWitnessPlaneNull() {
                this[this.tabletasShapeComp.WitnessPlaneColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDwgArcAngleNull() {
                return this.IsNull(this.tabletasShapeComp.DwgArcAngleColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDwgArcAngleNull() {
                this[this.tabletasShapeComp.DwgArcAngleColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDwgArcRadiusNull() {
                return this.IsNull(this.tabletasShapeComp.DwgArcRadiusColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDwgArcRadiusNull() {
                this[this.tabletasShapeComp.DwgArcRadiusColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsArcDirectionNull() {
                return this.IsNull(this.tabletasShapeComp.ArcDirectionColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetArcDirectionNull() {
                this[this.tabletasShapeComp.ArcDirectionColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public tasShapeFlagRow[] GettasShapeFlagRows() {
                if ((this.Table.ChildRelations["FK_tasShapeFlag_tasShapeComp"] == null)) {
                    return new tasShapeFlagRow[0];
                }
                else {
                    return ((tasShapeFlagRow[])(base.GetChildRows(this.Table.ChildRelations["FK_tasShapeFlag_tasShapeComp"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public tasShapeCoordRow[] GettasShapeCoordRows() {
                if ((this.Table.ChildRelations["FK_tasShapeCoord_tasShapeComp"] == null)) {
                    return new tasShapeCoordRow[0];
                }
                else {
                    return ((tasShapeCoordRow[])(base.GetChildRows(this.Table.ChildRelations["FK_tasShapeCoord_tasShapeComp"])));
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public tasShapeEqRow[] GettasShapeEqRows() {
                if ((this.Table.ChildRelations["FK_tasShapeEq_tasShapeComp"] == null)) {
                    return new tasShapeEqRow[0];
                }
                else {
                    return ((tasShapeEqRow[])(base.GetChildRows(this.Table.ChildRelations["FK_tasShapeEq_tasShapeComp"])));
                }
            }
            public int DimType { get { return m_DimType; } set { m_DimType = value; } }
            public string KeyIn { get { return m_KeyIn; } set { m_KeyIn = value; } }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class..
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class tasShapeCoordRow : global::System.Data.DataRow {
            private tasShapeCoordDataTable tabletasShapeCoord;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal tasShapeCoordRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tabletasShapeCoord = ((tasShapeCoordDataTable)(this.Table));
            }

			// Defines the properties that go with each column in the "tasShapeCoord" table
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ShpNameKey {
                get {
                    return ((int)(this[this.tabletasShapeCoord.ShpNameKeyColumn]));
                }
                set {
                    this[this.tabletasShapeCoord.ShpNameKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string LegName {
                get {
                    return ((string)(this[this.tabletasShapeCoord.LegNameColumn]));
                }
                set {
                    this[this.tabletasShapeCoord.LegNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string CoordType {
                get {
                    return ((string)(this[this.tabletasShapeCoord.CoordTypeColumn]));
                }
                set {
                    this[this.tabletasShapeCoord.CoordTypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double X {
                get {
                    return ((double)(this[this.tabletasShapeCoord.XColumn]));
                }
                set {
                    this[this.tabletasShapeCoord.XColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double Y {
                get {
                    return ((double)(this[this.tabletasShapeCoord.YColumn]));
                }
                set {
                    this[this.tabletasShapeCoord.YColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public double Z {
                get {
                    return ((double)(this[this.tabletasShapeCoord.ZColumn]));
                }
                set {
                    this[this.tabletasShapeCoord.ZColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public tasShapeCompRow tasShapeCompRowParent {
                get {
                    return ((tasShapeCompRow)(this.GetParentRow(this.Table.ParentRelations["FK_tasShapeCoord_tasShapeComp"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_tasShapeCoord_tasShapeComp"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class..
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class tasShapeEqRow : global::System.Data.DataRow {
            private tasShapeEqDataTable tabletasShapeEq;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal tasShapeEqRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tabletasShapeEq = ((tasShapeEqDataTable)(this.Table));
            }

			// Defines the properties that go with each column in the "tasShapeEq" table
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ShpNameKey {
                get {
                    return ((int)(this[this.tabletasShapeEq.ShpNameKeyColumn]));
                }
                set {
                    this[this.tabletasShapeEq.ShpNameKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string LegName {
                get {
                    return ((string)(this[this.tabletasShapeEq.LegNameColumn]));
                }
                set {
                    this[this.tabletasShapeEq.LegNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int RuleNum {
                get {
                    return ((int)(this[this.tabletasShapeEq.RuleNumColumn]));
                }
                set {
                    this[this.tabletasShapeEq.RuleNumColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string ErrorLevel {
                get {
                    return ((string)(this[this.tabletasShapeEq.ErrorLevelColumn]));
                }
                set {
                    this[this.tabletasShapeEq.ErrorLevelColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string Equation {
                get {
                    return ((string)(this[this.tabletasShapeEq.EquationColumn]));
                }
                set {
                    this[this.tabletasShapeEq.EquationColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public tasShapeCompRow tasShapeCompRowParent {
                get {
                    return ((tasShapeCompRow)(this.GetParentRow(this.Table.ParentRelations["FK_tasShapeEq_tasShapeComp"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_tasShapeEq_tasShapeComp"]);
                }
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class..
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class tasShapeFlagRow : global::System.Data.DataRow {
            private tasShapeFlagDataTable tabletasShapeFlag;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal tasShapeFlagRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tabletasShapeFlag = ((tasShapeFlagDataTable)(this.Table));
            }

			// Defines the properties that go with each column in the "tasShapeFlag" table
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ShpNameKey {
                get {
                    return ((int)(this[this.tabletasShapeFlag.ShpNameKeyColumn]));
                }
                set {
                    this[this.tabletasShapeFlag.ShpNameKeyColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string LegName {
                get {
                    return ((string)(this[this.tabletasShapeFlag.LegNameColumn]));
                }
                set {
                    this[this.tabletasShapeFlag.LegNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string FlagType {
                get {
                    return ((string)(this[this.tabletasShapeFlag.FlagTypeColumn]));
                }
                set {
                    this[this.tabletasShapeFlag.FlagTypeColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short FlagValue {
                get {
                    try {
                        return ((short)(this[this.tabletasShapeFlag.FlagValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FlagValue\' in table \'tasShapeFlag\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tabletasShapeFlag.FlagValueColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public tasShapeCompRow tasShapeCompRowParent {
                get {
                    return ((tasShapeCompRow)(this.GetParentRow(this.Table.ParentRelations["FK_tasShapeFlag_tasShapeComp"])));
                }
                set {
                    this.SetParentRow(value, this.Table.ParentRelations["FK_tasShapeFlag_tasShapeComp"]);
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsFlagValueNull() {
                return this.IsNull(this.tabletasShapeFlag.FlagValueColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetFlagValueNull() {
                this[this.tabletasShapeFlag.FlagValueColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class..
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class tasShapeHomeRow : global::System.Data.DataRow {
            private tasShapeHomeDataTable tabletasShapeHome;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal tasShapeHomeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tabletasShapeHome = ((tasShapeHomeDataTable)(this.Table));
            }
        }
    }
}

#pragma warning restore 1591
