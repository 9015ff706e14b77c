using System.Data;

namespace Bentley.Structural.PropertyCatalog.DBDriver
{
    /// <summary>
    /// Common contract for the catalogue database back ends. Each call takes its own connection
    /// string, so an instance holds no open connection between calls.
    /// </summary>
    public interface ISCSDBDriver
    {
        /// <summary>
        /// Execute the Select Query
        /// </summary>
        DataSet ExecuteQuery(string strConnectionString, string strSQL);

        /// <summary>
        /// Executes the DML query such as INSERT,DELETE, UPDATE
        /// </summary>
        bool ExecuteDMLQuery(string strConnectionString, string strDMLQuery);

        /// <summary>
        /// Updates the Database using the data Table passed
        /// </summary>
        string UpdateDBusingDataTable(DataTable deltaTable, string strConnectionString);
        
    }
}
