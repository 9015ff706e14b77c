/*
 * Reads and writes the seven tables that make up a shape, each table through its own adapter and
 * the whole shape through ShapeDataAdapter. Each per-table adapter holds one SELECT text and hands
 * it to the base class helpers FillBy and UpdateTable, optionally narrowed by a ShpNameKey filter.
 * ShapeDataAdapter reuses those same SELECT texts, indexed alongside the table names, to push a
 * ShapeDS's deleted, added and modified rows table by table inside one transaction. It also
 * deletes one shape's rows from every table. While that work runs, the transaction is held in the
 * base class Transaction property.
 */
using System.Data;
using System.Data.SqlClient;
using welvaLix.PC.Framework;

#pragma warning disable 1591

namespace welvaLix.PC.Shape.DAL.ShapeDSTableAdapters {

    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tasShapeNameTableAdapter : TableAdapterBase {
        /// <summary>
        /// Kept internal so ShapeDataAdapter can reuse the same text. A column added here changes
        /// what Fill and FillByShpNameKey read and the select passed when saving, both in this
        /// adapter and in SaveAll.
        /// </summary>
        internal const string c_Select = "SELECT ShpNameKey, ShpNameID, BldgCodeKey, CompanyID, JobKey, ShpTypeID, FieldMsg, ShopMsg, ShpDesc, Generic, Vary, HvyOrLgt, GridScale, Created, CreatedBy, Modified, ModifiedBy, PrtAddlTags FROM tasShapeName";

        public tasShapeNameTableAdapter(string ConnectionString) : base(ConnectionString) {
        }

        public tasShapeNameTableAdapter(SqlTransaction transaction) : base(transaction) {
        }

        public virtual int Fill(ShapeDS.tasShapeNameDataTable dataTable) {
            return this.FillBy(dataTable, c_Select);
        }

        public virtual int FillByShpNameKey(ShapeDS.tasShapeNameDataTable dataTable, int ShpNameKey) {
            // Appends a WHERE on ShpNameKey and passes the key as the parameter @ShpNameKey rather
            // than in the SQL text, so the name given here must match the one in the clause.
            return this.FillBy(dataTable, c_Select + " WHERE ShpNameKey = @ShpNameKey", "@ShpNameKey", ShpNameKey);
        }

        public virtual int Update(ShapeDS.tasShapeNameDataTable dataTable) {
            // The unfiltered c_Select goes with the table, the same text that SaveAll passes for
            // this table as entry 0 of s_Selects.
            return this.UpdateTable(dataTable, c_Select);
        }
    }

    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tasShapeHomeTableAdapter : TableAdapterBase {
        /// <summary>
        /// Same pattern as tasShapeNameTableAdapter; this text is also entry 1 of
        /// ShapeDataAdapter's s_Selects.
        /// </summary>
        internal const string c_Select = "SELECT ShpNameKey, X, Y, Z FROM tasShapeHome";

        public tasShapeHomeTableAdapter(string ConnectionString) : base(ConnectionString) {
        }

        public tasShapeHomeTableAdapter(SqlTransaction transaction) : base(transaction) {
        }

        public virtual int Fill(ShapeDS.tasShapeHomeDataTable dataTable) {
            return this.FillBy(dataTable, c_Select);
        }

        public virtual int FillByShpNameKey(ShapeDS.tasShapeHomeDataTable dataTable, int ShpNameKey) {
            return this.FillBy(dataTable, c_Select + " WHERE ShpNameKey = @ShpNameKey", "@ShpNameKey", ShpNameKey);
        }

        public virtual int Update(ShapeDS.tasShapeHomeDataTable dataTable) {
            return this.UpdateTable(dataTable, c_Select);
        }
    }

    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tasShapeLocBCTableAdapter : TableAdapterBase {
        /// <summary>
        /// Entry 2 of ShapeDataAdapter's s_Selects, so it must keep matching the tasShapeLocBC
        /// columns in ShapeDS.
        /// </summary>
        internal const string c_Select = "SELECT ShpNameKey, LocID, BendClassKey FROM tasShapeLocBC";

        public tasShapeLocBCTableAdapter(string ConnectionString) : base(ConnectionString) {
        }

        public tasShapeLocBCTableAdapter(SqlTransaction transaction) : base(transaction) {
        }

        public virtual int Fill(ShapeDS.tasShapeLocBCDataTable dataTable) {
            return this.FillBy(dataTable, c_Select);
        }

        public virtual int FillByShpNameKey(ShapeDS.tasShapeLocBCDataTable dataTable, int ShpNameKey) {
            return this.FillBy(dataTable, c_Select + " WHERE ShpNameKey = @ShpNameKey", "@ShpNameKey", ShpNameKey);
        }

        public virtual int Update(ShapeDS.tasShapeLocBCDataTable dataTable) {
            return this.UpdateTable(dataTable, c_Select);
        }
    }

    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tasShapeCompTableAdapter : TableAdapterBase {
        /// <summary>
        /// Entry 3 of ShapeDataAdapter's s_Selects.
        /// </summary>
        internal const string c_Select = "SELECT ShpNameKey, ElemType, Base, LegName, DimJustifyHorz, DimJustifyVert, Arrows, WitnessPlane, DwgArcAngle, DwgArcRadius, ArcDirection FROM tasShapeComp";

        public tasShapeCompTableAdapter(string ConnectionString) : base(ConnectionString) {
        }

        public tasShapeCompTableAdapter(SqlTransaction transaction) : base(transaction) {
        }

        public virtual int Fill(ShapeDS.tasShapeCompDataTable dataTable) {
            return this.FillBy(dataTable, c_Select);
        }

        public virtual int FillByShpNameKey(ShapeDS.tasShapeCompDataTable dataTable, int ShpNameKey) {
            return this.FillBy(dataTable, c_Select + " WHERE ShpNameKey = @ShpNameKey", "@ShpNameKey", ShpNameKey);
        }

        public virtual int Update(ShapeDS.tasShapeCompDataTable dataTable) {
            return this.UpdateTable(dataTable, c_Select);
        }
    }

    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tasShapeCoordTableAdapter : TableAdapterBase {
        /// <summary>
        /// Entry 4 of ShapeDataAdapter's s_Selects.
        /// </summary>
        internal const string c_Select = "SELECT ShpNameKey, LegName, CoordType, X, Y, Z FROM tasShapeCoord";

        public tasShapeCoordTableAdapter(string ConnectionString) : base(ConnectionString) {
        }

        public tasShapeCoordTableAdapter(SqlTransaction transaction) : base(transaction) {
        }

        public virtual int Fill(ShapeDS.tasShapeCoordDataTable dataTable) {
            return this.FillBy(dataTable, c_Select);
        }

        public virtual int FillByShpNameKey(ShapeDS.tasShapeCoordDataTable dataTable, int ShpNameKey) {
            return this.FillBy(dataTable, c_Select + " WHERE ShpNameKey = @ShpNameKey", "@ShpNameKey", ShpNameKey);
        }

        public virtual int Update(ShapeDS.tasShapeCoordDataTable dataTable) {
            return this.UpdateTable(dataTable, c_Select);
        }
    }

    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tasShapeEqTableAdapter : TableAdapterBase {
        /// <summary>
        /// Entry 5 of ShapeDataAdapter's s_Selects.
        /// </summary>
        internal const string c_Select = "SELECT ShpNameKey, LegName, RuleNum, ErrorLevel, Equation FROM tasShapeEq";

        public tasShapeEqTableAdapter(string ConnectionString) : base(ConnectionString) {
        }

        public tasShapeEqTableAdapter(SqlTransaction transaction) : base(transaction) {
        }

        public virtual int Fill(ShapeDS.tasShapeEqDataTable dataTable) {
            return this.FillBy(dataTable, c_Select);
        }

        public virtual int FillByShpNameKey(ShapeDS.tasShapeEqDataTable dataTable, int ShpNameKey) {
            return this.FillBy(dataTable, c_Select + " WHERE ShpNameKey = @ShpNameKey", "@ShpNameKey", ShpNameKey);
        }

        public virtual int Update(ShapeDS.tasShapeEqDataTable dataTable) {
            return this.UpdateTable(dataTable, c_Select);
        }
    }

    /// <summary>
    ///Represents the connection and commands used to retrieve and save data.
    ///</summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class tasShapeFlagTableAdapter : TableAdapterBase {
        /// <summary>
        /// Entry 6 and last of ShapeDataAdapter's s_Selects, so SaveAll handles this table first
        /// when deleting and last when writing.
        /// </summary>
        internal const string c_Select = "SELECT ShpNameKey, LegName, FlagType, FlagValue FROM tasShapeFlag";

        public tasShapeFlagTableAdapter(string ConnectionString) : base(ConnectionString) {
        }

        public tasShapeFlagTableAdapter(SqlTransaction transaction) : base(transaction) {
        }

        public virtual int Fill(ShapeDS.tasShapeFlagDataTable dataTable) {
            return this.FillBy(dataTable, c_Select);
        }

        public virtual int FillByShpNameKey(ShapeDS.tasShapeFlagDataTable dataTable, int ShpNameKey) {
            return this.FillBy(dataTable, c_Select + " WHERE ShpNameKey = @ShpNameKey", "@ShpNameKey", ShpNameKey);
        }

        public virtual int Update(ShapeDS.tasShapeFlagDataTable dataTable) {
            return this.UpdateTable(dataTable, c_Select);
        }
    }

    /// <summary>
    /// Saves or deletes a whole shape, all its tables in one transaction: parents are written
    /// before their children, and deleted children go before their parents.
    /// </summary>
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ShapeDataAdapter : TableAdapterBase {
        // Parent tables first.
        private static readonly string[] s_Tables = new string[] {
                "tasShapeName", "tasShapeHome", "tasShapeLocBC", "tasShapeComp", "tasShapeCoord", "tasShapeEq", "tasShapeFlag"};
        /// <summary>
        /// Must stay index-aligned with s_Tables, because SaveAll pairs s_Tables[i] with
        /// s_Selects[i]. Reordering one array without the other would save rows with another
        /// table's select text.
        /// </summary>
        private static readonly string[] s_Selects = new string[] {
                tasShapeNameTableAdapter.c_Select, tasShapeHomeTableAdapter.c_Select, tasShapeLocBCTableAdapter.c_Select, tasShapeCompTableAdapter.c_Select, tasShapeCoordTableAdapter.c_Select, tasShapeEqTableAdapter.c_Select, tasShapeFlagTableAdapter.c_Select};

        public ShapeDataAdapter(string ConnectionString) : base(ConnectionString) {
        }

        public virtual void SaveAll(ShapeDS dataSet) {
            this.InTransaction(delegate {
                // Deletions run from i = 6 (tasShapeFlag) down to 0 (tasShapeName), so the child
                // tables' rows are removed before the tasShapeName row they share a ShpNameKey
                // with.
                for (int i = s_Tables.Length - 1; i >= 0; i--) {
                    // DataTable.Select with an empty filter and sort and the Deleted state returns
                    // only rows marked for deletion; a table with none yields an empty array.
                    this.UpdateRows(dataSet.Tables[s_Tables[i]].Select("", "", DataViewRowState.Deleted), s_Selects[i]);
                }
                // Second pass, i = 0 to 6, so a new tasShapeName row is inserted before the rows
                // in the other six tables that carry its ShpNameKey.
                for (int i = 0; i < s_Tables.Length; i++) {
                    // Added | ModifiedCurrent picks new rows and the current version of changed
                    // rows. Unchanged rows are not passed to UpdateRows.
                    this.UpdateRows(dataSet.Tables[s_Tables[i]].Select("", "", DataViewRowState.Added | DataViewRowState.ModifiedCurrent), s_Selects[i]);
                }
            });
        }

        /// <summary>
        /// Deletes one shape by key from all seven tables in reverse s_Tables order. A key with no
        /// rows deletes nothing; the table name is concatenated from s_Tables, while the key goes
        /// in as a parameter.
        /// </summary>
        public virtual void Delete(int ShpNameKey) {
            this.InTransaction(delegate {
                for (int i = s_Tables.Length - 1; i >= 0; i--) {
                    this.NonQuery("DELETE FROM " + s_Tables[i] + " WHERE ShpNameKey = @ShpNameKey", "@ShpNameKey", ShpNameKey);
                }
            });
        }

        /// <summary>
        /// Runs work with this.Transaction set to a new transaction on the opened connection and
        /// commits if work returns. Otherwise it rolls back and rethrows; in both cases it then
        /// clears Transaction and closes the connection.
        /// </summary>
        private void InTransaction(global::System.Action work) {
            // Open sits before the try, so if it throws, neither the rollback nor the Close below
            // runs.
            this.Connection.Open();
            try {
                this.Transaction = this.Connection.BeginTransaction();
                work();
                this.Transaction.Commit();
            }
            catch {
                // Transaction is still null when BeginTransaction itself threw, and then there is
                // nothing to roll back.
                if (this.Transaction != null) {
                    this.Transaction.Rollback();
                }
                // A bare throw rethrows the original exception with its stack trace, so a failing
                // save or delete reaches the caller after the rollback.
                throw;
            }
            finally {
                // Cleared so that later calls on this adapter do not pick up a finished
                // transaction.
                this.Transaction = null;
                this.Connection.Close();
            }
        }
    }
}
