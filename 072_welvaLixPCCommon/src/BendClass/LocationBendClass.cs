/*
 * Reads location bend class rows for a ShpNameKey through one table adapter and writes edited rows
 * back with Update.
 */
using welvaLix.PC.Common.BendClass.DAL.BendClassDSTableAdapters;
using welvaLix.PC.Common.BendClass.DAL;
using d = welvaLix.PC.Common.BendClass.DAL.BendClassDS;

namespace welvaLix.PC.Common.BendClass
{
    public class LocationBendClass
    {
        private tasShpLocBCTableAdapter adapter;

        public BendClassDS.tasShpLocBCDataTable GetLocationBendClassByShpKey(int shpKey)
        {
            return this.adapter.GetDataByShpNameKey(shpKey);
        }

        public int FillLocationBendClassByShpKey(d.tasShpLocBCDataTable dt, int shpKey)
        {
            return this.adapter.FillByShpNameKey(dt, shpKey);
        }

        /// <summary>
        /// Sends the table's added, changed and deleted rows to the database through the adapter
        /// and returns the number of rows affected.
        /// </summary>
        public int Update(welvaLix.PC.Common.BendClass.DAL.BendClassDS.tasShpLocBCDataTable dt)
        {
            return this.adapter.Update(dt);
        }

        public LocationBendClass(string ConnString)
        {
            this.adapter = new tasShpLocBCTableAdapter();
            this.adapter = new tasShpLocBCTableAdapter(ConnString);
        }
    }
}
