using System;
using System.Linq;
using System.Data;
using System.Data.OleDb;
namespace Bentley.Structural.PropertyCatalog.DBDriver
{
    /// <summary>
    /// This is for accessing the .MDB file. It uses OLE DB connection
    /// </summary>
    public class SCSOleDBDriver : ISCSDBDriver
    {
        public SCSOleDBDriver()
        {
        }

        /// <summary>
        /// IMplementing the Execute query from ISCSDBDriver. This method is called to execute the datareader queries for MDB
        /// and return a dataset accordingly
        /// </summary>
        /// <param name="strConnectionString">Connection string to the database</param>
        /// <param name="strSQL">THe datareader SQL query</param>
        /// <returns>DataSet accordingly</returns>
        public DataSet ExecuteQuery(string strConnectionString, string strSQL)
        {
            // Any failure, whether from the provider or not, reaches the caller only as a null
            // return, so callers must check for null before using the result.
            try
            {
                System.Data.DataSet dtSet = new DataSet();
                using (OleDbConnection dbConnection = new OleDbConnection(strConnectionString))
                using (OleDbDataAdapter secAdapter = new OleDbDataAdapter(strSQL, dbConnection))
                {
                    dbConnection.Open();
                    // Fill adds one table to the DataSet for each result set that strSQL returns.
                    secAdapter.Fill(dtSet);
                    dbConnection.Close();
                    return dtSet;
                }
            }
            catch (System.Data.OleDb.OleDbException ex)
            {
                string str = ex.Message;
                return null;
            }
            catch (System.Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// For executing DML queries on MDB database
        /// </summary>
        /// <param name="strConnectionString">Connection string to the database</param>
        /// <param name="strDMLQuery">THe DML SQL query</param>
        /// <returns>true if sucessful else false</returns>
        public bool ExecuteDMLQuery(string strConnectionString, string strDMLQuery)
        {
            // Any failure gives false. The affected row count is not returned, so true also covers
            // a statement that matched no rows.
            try
            {
                using (OleDbConnection dbConnection = new OleDbConnection(strConnectionString))
                using (OleDbCommand oleComman = new OleDbCommand(strDMLQuery, dbConnection))
                {
                    dbConnection.Open();
                    oleComman.ExecuteNonQuery();
                    dbConnection.Close();
                    return true;
                }
            }
            catch (System.Data.OleDb.OleDbException ex)
            {
                string str = ex.Message;
                return false;
            }
            catch (System.Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Future use(Not implemented with MDB)
        /// </summary>
        /// <param name="deltaTable"></param>
        /// <param name="strConnectionString"></param>
        /// <returns></returns>
        public string UpdateDBusingDataTable(DataTable deltaTable, string  strConnectionString)
        {
           
                // Row write-back is not supported for MDB files, so callers that need it must use
                // the SDF driver.
                throw new NotImplementedException();
           
        }



    }
}
