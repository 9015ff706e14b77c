using System;
using System.CodeDom.Compiler;
using System.Data;
using System.Diagnostics;
using System.Xml.Serialization;

namespace welvaLix.PC.Shape.DAL {
	public partial class ShapeDS : DataSet {
		public delegate void tasShapeCompRowChangeEventHandler(object sender, tasShapeCompRowChangeEvent e);

		public delegate void tasShapeCoordRowChangeEventHandler(object sender, tasShapeCoordRowChangeEvent e);

		public delegate void tasShapeEqRowChangeEventHandler(object sender, tasShapeEqRowChangeEvent e);

		public delegate void tasShapeFlagRowChangeEventHandler(object sender, tasShapeFlagRowChangeEvent e);

		public delegate void tasShapeHomeRowChangeEventHandler(object sender, tasShapeHomeRowChangeEvent e);

		public delegate void tasShapeLocBCRowChangeEventHandler(object sender, tasShapeLocBCRowChangeEvent e);

		public delegate void tasShapeNameRowChangeEventHandler(object sender, tasShapeNameRowChangeEvent e);

		public partial class tasShapeHomeRow : DataRow {
			[DebuggerNonUserCode()]
			public int ShpNameKey {
				get {
					return ((int)(this[this.tabletasShapeHome.ShpNameKeyColumn]));
				}
				set {
					this[this.tabletasShapeHome.ShpNameKeyColumn] = value;
				}
			}

			[DebuggerNonUserCode()]
			public double X {
				get {
					return ((double)(this[this.tabletasShapeHome.XColumn]));
				}
				set {
					this[this.tabletasShapeHome.XColumn] = value;
				}
			}

			[DebuggerNonUserCode()]
			public double Y {
				get {
					return ((double)(this[this.tabletasShapeHome.YColumn]));
				}
				set {
					this[this.tabletasShapeHome.YColumn] = value;
				}
			}

			[DebuggerNonUserCode()]
			public double Z {
				get {
					return ((double)(this[this.tabletasShapeHome.ZColumn]));
				}
				set {
					this[this.tabletasShapeHome.ZColumn] = value;
				}
			}

			[DebuggerNonUserCode()]
			public tasShapeNameRow tasShapeNameRow {
				get {
					return ((tasShapeNameRow)(this.GetParentRow(this.Table.ParentRelations["FK_tasShapeHome_tasShapeName"])));
				}
				set {
					this.SetParentRow(value, this.Table.ParentRelations["FK_tasShapeHome_tasShapeName"]);
				}
			}
		}

		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class tasShapeLocBCRow : DataRow {
			private tasShapeLocBCDataTable tabletasShapeLocBC;

			[DebuggerNonUserCode()]
			internal tasShapeLocBCRow(DataRowBuilder rb) : 
					base(rb) {
				this.tabletasShapeLocBC = ((tasShapeLocBCDataTable)(this.Table));
			}

			[DebuggerNonUserCode()]
			public int ShpNameKey {
				get {
					return ((int)(this[this.tabletasShapeLocBC.ShpNameKeyColumn]));
				}
				set {
					this[this.tabletasShapeLocBC.ShpNameKeyColumn] = value;
				}
			}

			[DebuggerNonUserCode()]
			public string LocID {
				get {
					return ((string)(this[this.tabletasShapeLocBC.LocIDColumn]));
				}
				set {
					this[this.tabletasShapeLocBC.LocIDColumn] = value;
				}
			}

			[DebuggerNonUserCode()]
			public int BendClassKey {
				get {
					return ((int)(this[this.tabletasShapeLocBC.BendClassKeyColumn]));
				}
				set {
					this[this.tabletasShapeLocBC.BendClassKeyColumn] = value;
				}
			}

			[DebuggerNonUserCode()]
			public tasShapeNameRow tasShapeNameRow {
				get {
					return ((tasShapeNameRow)(this.GetParentRow(this.Table.ParentRelations["FK_tasShapeLocBC_tasShapeName"])));
				}
				set {
					this.SetParentRow(value, this.Table.ParentRelations["FK_tasShapeLocBC_tasShapeName"]);
				}
			}
		}

		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class tasShapeNameRowChangeEvent : EventArgs {
			private tasShapeNameRow eventRow;
			private DataRowAction eventAction;

			[DebuggerNonUserCode()]
			public tasShapeNameRowChangeEvent(tasShapeNameRow row, DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}

			[DebuggerNonUserCode()]
			public tasShapeNameRow Row {
				get {
					return this.eventRow;
				}
			}

			[DebuggerNonUserCode()]
			public DataRowAction Action {
				get {
					return this.eventAction;
				}
			}
		}

		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class tasShapeCompRowChangeEvent : EventArgs {
			private tasShapeCompRow eventRow;
			private DataRowAction eventAction;

			[DebuggerNonUserCode()]
			public tasShapeCompRowChangeEvent(tasShapeCompRow row, DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}

			[DebuggerNonUserCode()]
			public tasShapeCompRow Row {
				get {
					return this.eventRow;
				}
			}

			[DebuggerNonUserCode()]
			public DataRowAction Action {
				get {
					return this.eventAction;
				}
			}
		}

		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class tasShapeCoordRowChangeEvent : EventArgs {
			private tasShapeCoordRow eventRow;
			private DataRowAction eventAction;

			[DebuggerNonUserCode()]
			public tasShapeCoordRowChangeEvent(tasShapeCoordRow row, DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}

			[DebuggerNonUserCode()]
			public tasShapeCoordRow Row {
				get {
					return this.eventRow;
				}
			}

			[DebuggerNonUserCode()]
			public DataRowAction Action {
				get {
					return this.eventAction;
				}
			}
		}

		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class tasShapeEqRowChangeEvent : EventArgs {
			private tasShapeEqRow eventRow;
			private DataRowAction eventAction;

			[DebuggerNonUserCode()]
			public tasShapeEqRowChangeEvent(tasShapeEqRow row, DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}

			[DebuggerNonUserCode()]
			public tasShapeEqRow Row {
				get {
					return this.eventRow;
				}
			}

			[DebuggerNonUserCode()]
			public DataRowAction Action {
				get {
					return this.eventAction;
				}
			}
		}

		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class tasShapeFlagRowChangeEvent : EventArgs {
			private tasShapeFlagRow eventRow;
			private DataRowAction eventAction;

			[DebuggerNonUserCode()]
			public tasShapeFlagRowChangeEvent(tasShapeFlagRow row, DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}

			[DebuggerNonUserCode()]
			public tasShapeFlagRow Row {
				get {
					return this.eventRow;
				}
			}

			[DebuggerNonUserCode()]
			public DataRowAction Action {
				get {
					return this.eventAction;
				}
			}
		}

		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class tasShapeHomeRowChangeEvent : EventArgs {
			private tasShapeHomeRow eventRow;
			private DataRowAction eventAction;

			[DebuggerNonUserCode()]
			public tasShapeHomeRowChangeEvent(tasShapeHomeRow row, DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}

			[DebuggerNonUserCode()]
			public tasShapeHomeRow Row {
				get {
					return this.eventRow;
				}
			}

			[DebuggerNonUserCode()]
			public DataRowAction Action {
				get {
					return this.eventAction;
				}
			}
		}

		[GeneratedCode("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
		public class tasShapeLocBCRowChangeEvent : EventArgs {
			private tasShapeLocBCRow eventRow;
			private DataRowAction eventAction;

			[DebuggerNonUserCode()]
			public tasShapeLocBCRowChangeEvent(tasShapeLocBCRow row, DataRowAction action) {
				this.eventRow = row;
				this.eventAction = action;
			}

			[DebuggerNonUserCode()]
			public tasShapeLocBCRow Row {
				get {
					return this.eventRow;
				}
			}

			[DebuggerNonUserCode()]
			public DataRowAction Action {
				get {
					return this.eventAction;
				}
			}
		}
	}
}
