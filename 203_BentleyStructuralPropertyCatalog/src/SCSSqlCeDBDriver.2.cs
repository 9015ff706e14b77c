/*
 * Reads from and writes to a SQL Server Compact database. ExecuteQuery and ExecuteDMLQuery each
 * open a connection from the given string and run one statement, turning any exception into null
 * or false. UpdateDBusingDataTable writes a DataTable's pending changes back to the database table
 * with the same name. It reads that table's column names and types from information_schema, then
 * runs parameterized INSERT, UPDATE and DELETE statements one row at a time over a single
 * connection. The three phases run in that order in separate try blocks, and the returned text
 * gathers each phase's outcome or error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;

namespace Bentley.Structural.PropertyCatalog.DBDriver
{
    /// <summary>
    /// SCSSQLCEDBDriver implements the ISCSDBDriver Interface. Handles the Structural Catalog (SQL Compact Edition) Connection and operations.
    /// </summary>
    public class SCSSqlCeDBDriver:ISCSDBDriver
    {
        #region Private Variables

        private SqlCeConnection _dbConnection;
        /// <summary>
        /// Replaced on every ExecuteQuery call. UpdateDBusingDataTable declares a local of the same
        /// name, which hides this field inside that method.
        /// </summary>
        private SqlCeDataAdapter secAdapter;
        /// <summary>
        /// Both this adapter and comBuilder are recreated each time UpdateDBusingDataTable finds
        /// deleted rows in its delta table.
        /// </summary>
        private SqlCeDataAdapter secAdapterForDML;
        private SqlCeCommandBuilder comBuilder;
       
        #endregion

        #region PublicMethods

        /// <summary>
        /// Executes the SELECT Query
        /// </summary>
        /// <param name="strConnectionString">Connection string to the database</param>
        /// <param name="strSQL">SQL statement to be executed</param>
        /// <returns>DataSet containing the values from database table(s)</returns>
        public System.Data.DataSet ExecuteQuery(string strConnectionString, string strSQL)
        {
            try
            {
               DataSet ds = new DataSet();
                // The connection is held in the _dbConnection field rather than in a local, so
                // each call replaces the previous one. The using block still disposes it when the
                // block exits.
                using (_dbConnection = new SqlCeConnection(strConnectionString))
                {
                    _dbConnection.Open();

                    secAdapter = new SqlCeDataAdapter(strSQL, _dbConnection);
                    secAdapter.Fill(ds);
                    _dbConnection.Close();
                    return ds;
                }
            }

            catch(SqlCeException sqlex)
            {
                string message=sqlex.Message;
                // A null return covers SQL CE errors and every other exception alike, so callers
                // cannot tell a failed query from any other failure.
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Executes the DML command such as INSERT, DELETE and UPDATE
        /// </summary>
        /// <param name="strConnectionString">Connection string to the database</param>
        /// <param name="strDMLQuery">DML command to be executed</param>
        /// <returns>bool</returns>
        public bool ExecuteDMLQuery(string strConnectionString, string strDMLQuery)
        {
            try
            {
                using (SqlCeConnection dbConnection = new SqlCeConnection(strConnectionString))
                {
                    dbConnection.Open();

                    SqlCeCommand secDMLCommand = new SqlCeCommand(strDMLQuery, dbConnection);
                    // The affected-row count is ignored, so true only means the command ran
                    // without throwing.
                    secDMLCommand.ExecuteNonQuery();
                    dbConnection.Close();
                    return true;
                }

            }
            catch (SqlCeException sqlex1)
            {
                string message = sqlex1.Message;
                return false;
            }
            catch
            {
                return false;
            }

        }

       
        /// <summary>
        /// Updates the database using data from data table
        /// </summary>
        /// <param name="deltaDataTable">System.Data.DataTable - Delta table containing all the records modfied by the user</param>
        /// <param name="strConnectionString">Connection string to the database</param>
        /// <returns>string stating the result of the Database update</returns>        
        public string UpdateDBusingDataTable(System.Data.DataTable deltaDataTable, string strConnectionString)
        {
            // Each phase below appends to this text, so the result can hold success lines and
            // error messages together.
            string strResult="";

            // Maps each column name of the target table to its DATA_TYPE text. Name lookups
            // against it are exact and case-sensitive.
            System.Collections.Generic.IDictionary<string, string> dictTableColumns = new System.Collections.Generic.Dictionary<string, string>();

            SqlCeConnection dbConnection=null;

            try
            {

                 // This one connection is opened here and shared by the insert, update and delete
                 // phases. It is closed only at the end of the method.
                 dbConnection = new SqlCeConnection(strConnectionString);
                 dbConnection.Open();

                 //Retrieve the Column names and their type from the selected table
                 DataSet dbSet = new DataSet();
                 // The table name comes from the DataTable's TableName and is passed as a
                 // parameter. The DATA_TYPE strings this query returns drive the switch used for
                 // inserts.
                 SqlCeDataAdapter secAdapter = new SqlCeDataAdapter("SELECT Column_name,DATA_TYPE FROM information_schema.columns where table_name = @tableName", dbConnection);
                 secAdapter.SelectCommand.Parameters.Add(new SqlCeParameter("@tableName", deltaDataTable.TableName));
                 secAdapter.Fill(dbSet);
                 foreach (DataRow dbRow in dbSet.Tables[0].Rows)
                 {
                     //Hash the values in a Dictionary
                     dictTableColumns.Add(dbRow.ItemArray[0].ToString(), dbRow.ItemArray[1].ToString());
                 }
                
            }
            catch(Exception initexp)
            {
                // Any failure in opening the connection or reading the schema ends the method with
                // "Connection Error" before any row is written.
                string message = initexp.Message.ToString();
                strResult = "Connection Error";
                return strResult;
            }

                try
                {
                    //Proceed only if any new records were added
                    if (deltaDataTable.GetChanges(DataRowState.Added) != null)
                    {
                        DataTable dtAdded = deltaDataTable.GetChanges(DataRowState.Added);
                        int intInsertedRecords = 0;
                        foreach (DataRow drow in dtAdded.Rows)
                        {
                            // The table name is wrapped in brackets so that names containing
                            // spaces or reserved words are still accepted.
                            string strSQLInsert = "INSERT into [" + deltaDataTable.TableName.ToString() + "] (";
                            string strValues = "";
                            string strFieldType = "";
                            List<SqlCeParameter> insertParameters = new List<SqlCeParameter>();

                            foreach (DataColumn dcolumn in dtAdded.Columns)
                            {
                                // REC_ID is never written by inserts. Elsewhere it is used only as
                                // the key for updates and deletes.
                                if (dcolumn.ColumnName != "REC_ID")
                                {
                                    //Add only those columns that belong to the database table
                                    if (dictTableColumns.Keys.Contains(dcolumn.ColumnName))
                                    {
                                        strSQLInsert += dcolumn.ColumnName;
                                        strFieldType = dictTableColumns[dcolumn.ColumnName];

                                        // Float, bit and nvarchar columns have their own handling.
                                        // A column of any other type is passed as a parameter with
                                        // the row's value.
                                        switch (strFieldType)
                                        {
                                            // A null float is written into the SQL text as a
                                            // literal null. A non-null value becomes a parameter.
                                            case "float":
                                                if (Convert.IsDBNull(drow[dcolumn.ColumnName]))
                                                {
                                                    strValues += "null";
                                                }
                                                else
                                                {
                                                    // The parameter name is built from Count before Add
                                                    // runs, both here and in the constructor argument,
                                                    // so the placeholder and the parameter share an
                                                    // index: the first parameterized column gets @p0,
                                                    // the next @p1.
                                                    strValues += "@p" + insertParameters.Count;
                                                    insertParameters.Add(new SqlCeParameter("@p" + insertParameters.Count, drow[dcolumn.ColumnName]));
                                                }
                                                break;
                                            case "bit":
                                                // Inserts ignore the row's bit values: Obsolete is
                                                // always 0 and Published is always 1. Any other bit
                                                // column is passed as a parameter with the row's value.
                                                if (dcolumn.ColumnName == "Obsolete") { strValues += 0; }
                                                else if (dcolumn.ColumnName == "Published") { strValues += 1; }
                                                else
                                                {
                                                    strValues += "@p" + insertParameters.Count;
                                                    insertParameters.Add(new SqlCeParameter("@p" + insertParameters.Count, drow[dcolumn.ColumnName]));
                                                }
                                                break;
                                            case "nvarchar":
                                                strValues += "@p" + insertParameters.Count;
                                                // Convert.ToString turns DBNull into an empty
                                                // string, so a null nvarchar value is inserted as ""
                                                // rather than NULL.
                                                insertParameters.Add(new SqlCeParameter("@p" + insertParameters.Count, Convert.ToString(drow[dcolumn.ColumnName])));
                                                break;
                                            default:
                                                strValues += "@p" + insertParameters.Count;
                                                insertParameters.Add(new SqlCeParameter("@p" + insertParameters.Count, drow[dcolumn.ColumnName]));
                                                break;

                                        }
                                        // Every included column leaves a trailing comma, and the
                                        // two Remove calls below strip the last one from each
                                        // list.
                                        strSQLInsert += ",";
                                        strValues += ",";
                                    }
                                }
                            }

                            strSQLInsert = strSQLInsert.Remove(strSQLInsert.Length - 1, 1);
                            strValues = strValues.Remove(strValues.Length - 1, 1);

                            // For example, the columns Name (nvarchar, "W8"), Weight (float, null)
                            // and Obsolete (bit) give INSERT into [T] (Name,Weight,Obsolete)
                            // Values (@p0,null,0), with a single parameter @p0 = "W8".
                            strSQLInsert = strSQLInsert + ") Values (" + strValues;
                            strSQLInsert += ")";

                            SqlCeCommand secCommand = new SqlCeCommand(strSQLInsert, dbConnection);
                            foreach (SqlCeParameter insertParameter in insertParameters)
                            {
                                secCommand.Parameters.Add(insertParameter);
                            }
                            // Rows are not inside a transaction, so rows inserted before a later
                            // row fails stay written. In that case the count message is not
                            // produced.
                            secCommand.ExecuteNonQuery();

                            intInsertedRecords++;
                        }
                        // This assignment replaces strResult rather than appending to it, which is
                        // safe because the insert phase runs first.
                        strResult = intInsertedRecords + " new records added successfully";
                    }
                }
                
                catch(Exception insertexp)
                {
                    strResult = strResult+"\n Error while inserting new records\n" + insertexp.Message.ToString();
                }


                //DML to update modified Records
                try
                {
                    // An error in the insert phase does not stop this phase, because each phase
                    // catches its own exceptions.
                    if (deltaDataTable.GetChanges(DataRowState.Modified) != null)
                    {
                        int intModifiedRecords = 0;
                        DataTable dtModified = deltaDataTable.GetChanges(DataRowState.Modified);
                        foreach (DataRow drow in dtModified.Rows)
                        {
                            string strSQLUpdate = "UPDATE [" + deltaDataTable.TableName.ToString() + "] SET ";
                            List<SqlCeParameter> updateParameters = new List<SqlCeParameter>();

                            foreach (DataColumn dcolumn in dtModified.Columns)
                            {
                                // Every matching column is set, not only the changed ones.
                                // Obsolete, Published and REC_ID are never updated.
                                if (dictTableColumns.Keys.Contains(dcolumn.ColumnName) && dcolumn.ColumnName != "Obsolete" && dcolumn.ColumnName != "Published" && dcolumn.ColumnName!="REC_ID")
                                {
                                    // The choice here depends on the DataTable column's .NET type,
                                    // not on the database type. String values go through
                                    // Convert.ToString, so DBNull becomes "".
                                    if (dcolumn.DataType.Name == "String")
                                    {
                                        strSQLUpdate = strSQLUpdate + dcolumn.ColumnName.ToString() + " =@p" + updateParameters.Count;
                                        updateParameters.Add(new SqlCeParameter("@p" + updateParameters.Count, Convert.ToString(drow[dcolumn.ColumnName])));
                                    }
                                    else
                                    {
                                        strSQLUpdate = strSQLUpdate + dcolumn.ColumnName.ToString() + " =@p" + updateParameters.Count;
                                        updateParameters.Add(new SqlCeParameter("@p" + updateParameters.Count, drow[dcolumn.ColumnName]));
                                    }

                                    strSQLUpdate += ",";
                                }
                            }

                            // Removes the trailing comma left by the last SET assignment.
                            strSQLUpdate = strSQLUpdate.Remove(strSQLUpdate.Length - 1, 1);

                            // The key is a separate named parameter, so it cannot clash with the
                            // @p0, @p1 and other numbered parameters.
                            strSQLUpdate = strSQLUpdate + " Where REC_ID =@recId";

                            SqlCeCommand sqlCommand = new SqlCeCommand(strSQLUpdate, dbConnection);
                            foreach (SqlCeParameter updateParameter in updateParameters)
                            {
                                sqlCommand.Parameters.Add(updateParameter);
                            }
                            // The row is matched by the current value of its REC_ID column.
                            sqlCommand.Parameters.Add(new SqlCeParameter("@recId", drow["REC_ID"]));
                            sqlCommand.ExecuteNonQuery();

                            intModifiedRecords++;
                            
                        }

                        strResult = strResult + "\n" + intModifiedRecords + " records modified";
                    }
                }
                catch (Exception modifindexp)
                {
                    strResult = strResult + "\n Error while modifying records\n" + modifindexp.Message.ToString();
                }

                //DML to delete the deleted Records
                try
                {
                    
                    if (deltaDataTable.GetChanges(DataRowState.Deleted) != null)
                    {
                        secAdapterForDML = new SqlCeDataAdapter("SELECT * FROM [" + deltaDataTable.TableName + "]", _dbConnection);
                        comBuilder = new SqlCeCommandBuilder(secAdapterForDML);
                                            
                        if (deltaDataTable != null && secAdapterForDML != null)
                        {
                            // This loop walks the original table rather than a GetChanges copy,
                            // and the RowState test skips every row that was not deleted.
                            foreach (System.Data.DataRow coldelRw in deltaDataTable.Rows)
                            {
                                if (coldelRw.RowState != DataRowState.Deleted)
                                {
                                    continue;
                                }

                                string strSQLDelete = "DELETE FROM [" + deltaDataTable.TableName.ToString() + "] WHERE REC_ID = @recId";

                                SqlCeCommand secDelCommand = new SqlCeCommand(strSQLDelete, dbConnection);
                                // Reading a deleted row's current values throws, so the key is
                                // read from the Original version. It is taken from column 0 by
                                // position, not by the name REC_ID.
                                secDelCommand.Parameters.Add(new SqlCeParameter("@recId", coldelRw[0, DataRowVersion.Original]));
                                secDelCommand.ExecuteNonQuery();
                            }
                        }
                        
                        // No count is reported, and the line is added whether or not any statement
                        // matched a row.
                        strResult += "\nRecords deleted";
                    }
                }
                catch (Exception deletexp)
                {
                    strResult = strResult + "\n Error while deleting records\n" + deletexp.Message.ToString();
                }

                

                // This line is reached after all three phases whatever their outcome, since every
                // phase catches its own exceptions.
                dbConnection.Close();
                return strResult;

            }
        #endregion
    }
}
