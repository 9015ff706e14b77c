/*
 * Contract for the database drivers: run a select into a DataSet, run one DML statement, or write
 * a table's pending row changes.
 */
using System.Data;

namespace Bentley.Structural.PropertyCatalog.DBDriver
{
    public interface ISCSDBDriver
    {
        DataSet ExecuteQuery(string strConnectionString, string strSQL);
        bool ExecuteDMLQuery(string strConnectionString, string strDMLQuery);
        string UpdateDBusingDataTable(DataTable deltaTable, string strConnectionString);
    }
}
