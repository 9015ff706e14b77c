/*
 * Runs statements against SQL Server, opening a new connection from the caller's connection string
 * on every call and disposing it when the call ends. ExecuteQuery returns a filled DataSet, and
 * ExecuteDMLQuery returns true when its command runs. Any exception becomes null or false instead
 * of propagating. UpdateDBusingDataTable always throws NotSupportedException.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace Bentley.Structural.PropertyCatalog.DBDriver
{
    public class SQLServerDbDriver:ISCSDBDriver
    {
        public System.Data.DataSet ExecuteQuery(string strConnectionString, string strSQL)
        {
            try
            {
                // The DataSet exists before the connection so that it can be returned from inside
                // the using block, which disposes the connection on any exit.
                DataSet ds = new DataSet();
                using (SqlConnection dbConnection = new SqlConnection(strConnectionString))
                {
                    dbConnection.Open();

                    SqlDataAdapter dbAdapter = new SqlDataAdapter(strSQL, dbConnection);
                    dbAdapter.Fill(ds);
                    dbConnection.Close();
                    return ds;
                }
            }

            catch(SqlException sqlex)
            {
                string message=sqlex.Message;
                // Callers must test for null, which stands for SQL errors and every other
                // exception alike.
                return null;
            }
            catch
            {
                return null;
            }
        }

        public bool ExecuteDMLQuery(string strConnectionString, string strDMLQuery)
        {
            try
            {
                using (SqlConnection dbConnection = new SqlConnection(strConnectionString))
                {
                    dbConnection.Open();

                    SqlCommand dbDMLCommand = new SqlCommand(strDMLQuery, dbConnection);
                    // The affected-row count is discarded, so a statement that matches no rows
                    // still returns true.
                    dbDMLCommand.ExecuteNonQuery();
                    dbConnection.Close();
                    return true;
                }

            }
            catch (SqlException dbex1)
            {
                string message = dbex1.Message;
                return false;
            }
            catch
            {
                return false;
            }

        }


        public string UpdateDBusingDataTable(System.Data.DataTable deltaTable, string strConnectionString)
        {
            throw new NotSupportedException();
        }
    }
}
