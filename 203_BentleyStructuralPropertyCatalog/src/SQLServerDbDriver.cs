/*
 * Runs queries against a SQL Server database through SqlClient, opening a new connection for each
 * call. ExecuteQuery returns a filled DataSet or null, ExecuteDMLQuery returns whether a non-query
 * statement completed, and UpdateDBusingDataTable throws for any input.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace Bentley.Structural.PropertyCatalog.DBDriver
{
   public class SQLServerDbDriver:ISCSDBDriver
    {
       /// <summary>
       /// Any exception yields null; Fill adds one DataTable to the DataSet for each result set.
       /// </summary>
       public DataSet ExecuteQuery(string strConnectionString, string strSQL)
        {
            try
            {
                System.Data.DataSet dtSet = new DataSet();
                using (SqlConnection dbConnection = new SqlConnection(strConnectionString))
                using (SqlDataAdapter secAdapter = new SqlDataAdapter(strSQL, dbConnection))
                {
                    dbConnection.Open();
                    secAdapter.Fill(dtSet);
                    dbConnection.Close();
                    return dtSet;
                }
            }
            catch (System.Data.SqlClient.SqlException ex)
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
       /// The affected-row count is discarded, so true means the statement ran, not that any rows
       /// changed; any exception gives false.
       /// </summary>
       public bool ExecuteDMLQuery(string strConnectionString, string strDMLQuery)
       {
           try
           {
               using (SqlConnection dbConnection = new SqlConnection(strConnectionString))
               using (SqlCommand SQlCommand = new SqlCommand(strDMLQuery, dbConnection))
               {
                   dbConnection.Open();
                   SQlCommand.ExecuteNonQuery();
                   dbConnection.Close();
                   return true;
               }
           }
           catch (System.Data.SqlClient.SqlException ex)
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
       /// Throws NotImplementedException for every call, whatever the arguments.
       /// </summary>
       public string UpdateDBusingDataTable(DataTable deltaTable, string strConnectionString)
       {
               throw new NotImplementedException();
       }
    }
}
