/*
 * Looks up bar-size rows through typed table adapters that are bound either to a connection string
 * or to an open SqlTransaction. Most row lookups load their results into a new BarSizeDataSet for
 * each call, so every result belongs to its own dataset. The ID-based overload first turns a
 * building code ID into its key through EnvBldgCode, built the same way as this instance, and then
 * runs the same query as the key-based overload. Validation and the weight-to-length conversion
 * both rely on GetBarSizeRow returning null when it cannot settle on one row.
 */
using welvaLix.PC.Common.Barsize.DAL.BarSizeDataSetTableAdapters;
using welvaLix.PC.Common.Barsize.DAL;
using System.Data.SqlClient;
using System;

namespace welvaLix.PC.Common.BarSize
{
    /// <summary>
    /// Bar size lookups. The ConnString constructor also keeps the string, and the transaction
    /// constructor the transaction, so that building codes can be resolved by ID the same way.
    /// </summary>
    public class EnvBarSz
    {
        private tasEnvBarSzTableAdapter EnvBarSzAdapter;
        private tasEnvBarSzEqvTableAdapter EnvBarSzEqvAdapter;
        /// <summary>
        /// Only one of ConnString and Transaction is set, depending on the constructor used; the
        /// building-code overload tests Transaction for null to decide which of them to pass on.
        /// </summary>
        private string ConnString;
        private SqlTransaction Transaction;

        public BarSizeDataSet.tasEnvBarSzDataTable GetBarSzData(int BarSizeKey)
        {
            return this.EnvBarSzAdapter.GetDataByBarSzKey(BarSizeKey);
        }
        /// <summary>
        /// Loads the matching rows into the caller's table and returns how many rows were loaded.
        /// </summary>
        public int FillBarSzData(BarSizeDataSet.tasEnvBarSzDataTable dt, int BarSizeKey)
        {
            return this.EnvBarSzAdapter.FillByBarSzKey(dt, BarSizeKey);
        }

        public BarSizeDataSet.tasEnvBarSzDataTable GetBarSize(string BarSzID, string MatTypeID, int BldgCodeKey, string StdUnitID)
        {
            return this.EnvBarSzAdapter.GetBarSize(BarSzID, MatTypeID, BldgCodeKey, StdUnitID);
        }

        public BarSizeDataSet.tasEnvBarSzDataTable GetBarSizes()
        {
            return this.EnvBarSzAdapter.GetData();
        }

        public EnvBarSz(string ConnString)
        {
            this.EnvBarSzAdapter = new tasEnvBarSzTableAdapter();
            this.EnvBarSzEqvAdapter = new tasEnvBarSzEqvTableAdapter();
            // The adapters built on the connection string replace the parameterless ones created
            // just above, and only these are used afterwards.
            this.ConnString = ConnString;
            this.EnvBarSzAdapter = new tasEnvBarSzTableAdapter(ConnString);
            this.EnvBarSzEqvAdapter = new tasEnvBarSzEqvTableAdapter(ConnString);
        }

        public EnvBarSz(SqlTransaction transaction)
        {
            this.EnvBarSzAdapter = new tasEnvBarSzTableAdapter();
            this.EnvBarSzEqvAdapter = new tasEnvBarSzEqvTableAdapter();
            this.Transaction = transaction;
            // Every later query runs inside the given transaction, so the caller must keep it open
            // while this instance is in use.
            this.EnvBarSzAdapter = new tasEnvBarSzTableAdapter(transaction);
            this.EnvBarSzEqvAdapter = new tasEnvBarSzEqvTableAdapter(transaction);
        }

        public BarSizeDataSet.tasEnvBarSzRow GetBarSizeRow(int BarSzKey)
        {
            BarSizeDataSet basData = new BarSizeDataSet();
            // The bar-size rows and their equivalence rows are merged into one dataset, so the row
            // that is returned belongs to a dataset that also holds its equivalences.
            basData.Merge(this.EnvBarSzAdapter.GetDataByBarSzKey(BarSzKey));
            basData.Merge(this.EnvBarSzEqvAdapter.GetDataByBarSzKeyEqv(BarSzKey));

            // An empty table returns null without a primary-key lookup; otherwise FindByBarSzKey
            // can still return null if no row has this key.
            if (basData.tasEnvBarSz.Rows.Count > 0)
            {
                return basData.tasEnvBarSz.FindByBarSzKey(BarSzKey);
            }
            else
            {
                return null;
            }
        }

        public BarSizeDataSet.tasEnvBarSzRow GetBarSizeRow(string BarSzID, string MatTypeID, int BldgCodeKey, string StdUnitID)
        {
            BarSizeDataSet basData = new BarSizeDataSet();
            basData.Merge(this.EnvBarSzAdapter.GetBarSize(BarSzID, MatTypeID, BldgCodeKey, StdUnitID));
            // Exactly one row is required: zero matches and several matches both return null, so
            // an ambiguous combination counts as not found.
            if (basData.tasEnvBarSz.Rows.Count == 1)
            {
                return  (BarSizeDataSet.tasEnvBarSzRow)basData.tasEnvBarSz.Rows[0];
            }
            else
            {
                return null;
            }
        }
       
        public BarSizeDataSet.tasEnvBarSzRow GetBarSizeRow(string BarSzID, string MatTypeID, string BldgCodeID, string StdUnitID)
        {
            BarSizeDataSet basData = new BarSizeDataSet();

            welvaLix.PC.Common.BuildingCode.DAL.BldgCodeDB.tasEnvBldgCodeRow bldgCodeRow;
	        // Built the way this instance was, so an instance made from a transaction looks the
	        // building code up inside that transaction.
	        welvaLix.PC.Common.BuildingCode.EnvBldgCode envBldgCode = this.Transaction != null ? new welvaLix.PC.Common.BuildingCode.EnvBldgCode(this.Transaction) : new welvaLix.PC.Common.BuildingCode.EnvBldgCode(this.ConnString);

            bldgCodeRow = envBldgCode.GetBuildingCode(BldgCodeID);

            // GetBuildingCode returns null for an unknown or ambiguous code, and no bar size
            // can be resolved then.
            if (bldgCodeRow == null)
            {
                return null;
            }
            // Once the building code is resolved to its key, this runs the same query as the
            // overload that takes BldgCodeKey directly.
            basData.Merge(this.EnvBarSzAdapter.GetBarSize(BarSzID, MatTypeID, bldgCodeRow.BldgCodeKey, StdUnitID));
            if (basData.tasEnvBarSz.Rows.Count == 1)
            {
                return (BarSizeDataSet.tasEnvBarSzRow)basData.tasEnvBarSz.Rows[0];
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// A bar size is valid only when exactly one row matches all four values.
        /// </summary>
        public bool IsValidBarSz(string BarSzID, string MatTypeID, int BldgCodeKey, string StdUnitID)
        {
            if (GetBarSizeRow(BarSzID, MatTypeID, BldgCodeKey, StdUnitID) != null)
            {
                return true;
            }
            return false;
        }

        public double GetLgthFromWeight(int BarSzKey, double TotalWeight)
        {
            BarSizeDataSet.tasEnvBarSzRow basRow = GetBarSizeRow(BarSzKey);

            if (basRow == null)
            {
                // An unknown key throws here instead of returning null, so callers of this method
                // never receive a null row.
                throw new Exception("Invalid Bar Size");
            }

            return basRow.CalculateLgth(TotalWeight);
        }
        public int GetBarCount(int BldgCodeKey, string MatTypeID, string StdUnitID)
        {
            // The adapter takes MatTypeID, StdUnitID and then BldgCodeKey, an order that differs
            // from this method's parameters, and its scalar result is cast to int.
            return (int)this.EnvBarSzAdapter.GetBarCount(MatTypeID, StdUnitID, BldgCodeKey);
        }
    }
}
