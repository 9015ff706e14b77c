/*
 * Runs statements against an OLE DB data source, opening a new connection from the caller's
 * connection string on every call and disposing it when the call ends. ExecuteQuery returns a
 * filled DataSet, and ExecuteDMLQuery returns true when its command runs. Any exception becomes
 * null or false instead of propagating. UpdateDBusingDataTable always throws
 * NotSupportedException.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace Bentley.Structural.PropertyCatalog.DBDriver
{
    public class SCSOleDBDriver:ISCSDBDriver
    {
        public System.Data.DataSet ExecuteQuery(string strConnectionString, string strSQL)
        {
            try
            {
                // The DataSet is created before the connection so that the same object can be
                // returned from inside the using block, which disposes the connection on return or
                // on exception.
                DataSet ds = new DataSet();
                using (OleDbConnection secConnection = new OleDbConnection(strConnectionString))
                {
                    secConnection.Open();

                    OleDbDataAdapter secAdapter = new OleDbDataAdapter(strSQL, secConnection);

                    secAdapter.Fill(ds);
                    secConnection.Close();
                    return ds;
                }
            }
            catch (OleDbException oedbex)
            {
                string message = oedbex.Message;
                // Callers must test for null: OLE DB errors and every other exception both end
                // here or in the general catch, and the message is not passed on.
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
                using (OleDbConnection secConnection = new OleDbConnection(strConnectionString))
                {
                    secConnection.Open();

                    OleDbCommand secDMLCommand = new OleDbCommand(strDMLQuery, secConnection);
                    // The affected-row count is discarded, so true only means the command ran
                    // without throwing, even if it matched zero rows.
                    secDMLCommand.ExecuteNonQuery();
                    secConnection.Close();
                    return true;
                }

            }
            catch (OleDbException oedbex1)
            {
                string message = oedbex1.Message;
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
