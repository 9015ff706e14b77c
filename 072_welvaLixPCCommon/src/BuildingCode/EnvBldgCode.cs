/*
 * Looks up building code rows through one table adapter built on either a connection string or a
 * transaction. Lookup by ID returns a row only when exactly one row matches. GetBldgCodeWithBars
 * walks every version of a building code from the highest BldgCodeVerSeq down and asks EnvBarSz
 * how many bars each version has for a material type and unit. It returns the first version that
 * has any.
 */
using welvaLix.PC.Common.BuildingCode.DAL.BldgCodeDBTableAdapters;
using d = welvaLix.PC.Common.BuildingCode.DAL.BldgCodeDB;
using welvaLix.PC.Common.BarSize;
using System.Data;
using System.Data.SqlClient;

namespace welvaLix.PC.Common.BuildingCode
{
    public class EnvBldgCode
    {
        private tasEnvBldgCodeTableAdapter adapter;
        /// <summary>
        /// Stays empty unless the string constructor ran, and GetBldgCodeWithBars passes it to
        /// EnvBarSz.
        /// </summary>
        private string _ConnString = string.Empty;   

        public d.tasEnvBldgCodeDataTable GetBarSzData(int BldgCodeKey)
        {
            return this.adapter.GetDataByKey(BldgCodeKey);
        }

        public int FillBarSzData(d.tasEnvBldgCodeDataTable dt, int BldgCodeKey)
        {
            return this.adapter.FillByKey(dt, BldgCodeKey);
        }

        public EnvBldgCode(string ConnString)
        {
            this.adapter = new tasEnvBldgCodeTableAdapter();
            this._ConnString = ConnString;
            this.adapter = new tasEnvBldgCodeTableAdapter(this._ConnString);
        }

        public EnvBldgCode(SqlTransaction transaction)
        {
            this.adapter = new tasEnvBldgCodeTableAdapter();
            this.adapter = new tasEnvBldgCodeTableAdapter(transaction);
        }

        public bool IsValidBuildingCode(string BldgCodeID)
        {
            if (this.GetBuildingCode(BldgCodeID) != null )
            {
                return true;
            }
            return false;
        }

        public d.tasEnvBldgCodeRow GetBuildingCode(string BldgCodeID )
        {
            d.tasEnvBldgCodeDataTable dataTable = this.adapter.GetBldgCodeByID(BldgCodeID);
            // Zero or several rows for the ID both give null, which IsValidBuildingCode reports as
            // invalid.
            if (dataTable.Rows.Count == 1)
            {
                return (d.tasEnvBldgCodeRow)dataTable[0];
            }
            else
            {
                return null;
            }
        }

        public d.tasEnvBldgCodeRow GetBldgCodeWithBars(string BldgCodeID, string MatTypeID, string StdUnitID)
        {
            //Get all bars that refer to bar
            int barCount;
            EnvBarSz envBars = new EnvBarSz(this._ConnString);

            barCount = -1;
            d.tasEnvBldgCodeDataTable allBC = this.adapter.GetBuildingCodesByID(BldgCodeID);
            // Sorting by BldgCodeVerSeq in descending order makes the newest version be tried
            // first. For example, with versions 3, 2 and 1, where 3 has no matching bars and 2 has
            // five, the row for version 2 is returned.
            DataView barSzView = new DataView(allBC, null, "BldgCodeVerSeq DESC", DataViewRowState.CurrentRows);
            
            if (barSzView.Count > 0)
            {
                foreach (DataRowView barRow in barSzView)
                {
                    barCount = envBars.GetBarCount(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(barRow["BldgCodeKey"]), MatTypeID, StdUnitID);
                    if (barCount > 0)
                    {
                        // Looks up the typed row by the key read from the view, because the view
                        // yields DataRowView objects rather than typed rows.
                        return allBC.FindByBldgCodeKey(Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(barRow["BldgCodeKey"]));
                    }
                }
                // Reached only when every version reported zero bars.
                return null;
            }
            else
            {
                return null;
            }
        }
    }
}
