/*
 * Reads bend class rows for a fabrication location through one table adapter. The rows can go into
 * a new table, into a table that is cleared first, or be appended to a table's existing rows.
 */
using welvaLix.PC.Common.BendClass.DAL.BendClassDSTableAdapters;
using welvaLix.PC.Common.BendClass.DAL;
using d = welvaLix.PC.Common.BendClass.DAL.BendClassDS;

namespace welvaLix.PC.Common.BendClass
{
    public class BendClassBLL
    {
        private tasEnvBCTableAdapter adapter;

        public BendClassBLL(string ConnString)
        {
            this.adapter = new tasEnvBCTableAdapter();
            this.adapter = new tasEnvBCTableAdapter(ConnString);
            // With this flag on, plain fills replace the table's contents;
            // AppendFillBendClassByFabLoc turns it off for a single call.
            this.adapter.ClearBeforeFill = true;
        }

        public BendClassDS.tasEnvBCDataTable GetBendClassByFabLoc(string FabLocID)
        {
            return this.adapter.GetDataByFabLocID(FabLocID);
        }

        public int FillBendClassByFabLoc(d.tasEnvBCDataTable dt, string FabLocID)
        {
            dt.Clear();
            return this.adapter.FillByFabLocID(dt, FabLocID);
        }

        public int AppendFillBendClassByFabLoc(d.tasEnvBCDataTable dt, string FabLocID)
        {
           // Saves the flag and restores it afterwards, so only this call appends and later fills
           // still clear the table first.
           bool tempClearFlag = this.adapter.ClearBeforeFill;
            this.adapter.ClearBeforeFill = false;
            int returnValue = this.adapter.FillByFabLocID(dt, FabLocID);
            this.adapter.ClearBeforeFill = tempClearFlag;
            return returnValue;
        }
    }
}
