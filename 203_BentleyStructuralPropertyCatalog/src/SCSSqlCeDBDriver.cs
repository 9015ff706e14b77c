/*
 * Reads and writes a SQL Server Compact database file for the property catalog. ExecuteQuery fills
 * a DataSet from a select statement, and ExecuteDMLQuery runs one non-query statement. Each of
 * these opens its own connection from the given connection string and reports failure as null or
 * false instead of throwing. UpdateDBusingDataTable pushes a DataTable's pending changes to the
 * database table of the same name. It first reads that table's column types from
 * information_schema, then runs parameterized INSERTs for added rows, UPDATEs for modified rows
 * and DELETEs for deleted rows, keyed on REC_ID, over one connection, and returns a text message
 * describing each phase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlServerCe;
namespace Bentley.Structural.PropertyCatalog.DBDriver
{
    /// <summary>
    /// This is for accessing the .SDF file. It uses SqlCe connection classes
    /// </summary>
    public class SCSSqlCeDBDriver : ISCSDBDriver
    {
        /// <summary>
        /// Assigned by ExecuteQuery and disposed when that call's using block ends; the delete
        /// phase of UpdateDBusingDataTable passes it to the adapter it builds there.
        /// </summary>
        private SqlCeConnection _dbConnection;
        /// <summary>
        /// secAdapter keeps the adapter from the last ExecuteQuery call; secAdapterForDML and
        /// comBuilder are set only in the delete phase of UpdateDBusingDataTable, where the DELETE
        /// statements that actually run are built by hand.
        /// </summary>
        SqlCeDataAdapter secAdapter, secAdapterForDML;
        SqlCeCommandBuilder comBuilder;
       

        public SCSSqlCeDBDriver()
        {
        }

        /// <summary>
        /// IMplementing the Execute query from ISCSDBDriver. This method is called to execute the datareader queries for SDF file
        /// and return a dataset accordingly
        /// </summary>
        /// <param name="strConnectionString">Connection string to the database</param>
        /// <param name="strSQL">THe datareader SQL query</param>
        /// <returns>DataSet accordingly</returns>
        public DataSet ExecuteQuery(string strConnectionString, string strSQL)
        {
            // Any exception, whether provider-specific or not, yields null, so callers must treat
            // a null DataSet as a failed query; the using block still disposes the connection on
            // every exit path.
            try
            {
                System.Data.DataSet dtSet = new DataSet();
                using (_dbConnection = new SqlCeConnection(strConnectionString))
                {
                    _dbConnection.Open();
                    // The adapter is created after the connection opens; Fill adds one DataTable
                    // to dtSet for each result set.
                    secAdapter = new SqlCeDataAdapter(strSQL, _dbConnection);
                    secAdapter.Fill(dtSet);
                    _dbConnection.Close();
                    return dtSet;
                }
            }
            catch (System.Data.SqlServerCe.SqlCeException ex)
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
        /// For executing DML queries. Simply just insert or delete queries with no datareader, modify,insert,delete
        /// </summary>
        /// <param name="strConnectionString">Connection string to the database</param>
        /// <param name="strDMLQuery">DML query to be executed</param>
        /// <returns></returns>
        public bool ExecuteDMLQuery(string strConnectionString, string strDMLQuery)
        {
            // Returns true only when ExecuteNonQuery completes; the affected-row count is
            // discarded, so a statement that matches no rows still reports true.
            try
            {
                using (SqlCeConnection dbConnection = new SqlCeConnection(strConnectionString))
                using (SqlCeCommand sqlCommand = new SqlCeCommand(strDMLQuery, dbConnection))
                {
                    dbConnection.Open();
                    sqlCommand.ExecuteNonQuery();
                    dbConnection.Close();
                }

              
                return true;
            }
            catch (System.Data.SqlServerCe.SqlCeException ex)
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
        /// This method handles insert,update,delete only for Property database(An SDF file)
        /// </summary>
        /// <param name="deltaDataTable">Only the changed records are supplied to this method in a datatable
        /// which are then searched for inser/update/delete state (State of a datarow) and accordingly executes final SQL query</param>
        /// <param name="strConnectionString">Connection String to an SDF file</param>
        /// <returns></returns>
        public string UpdateDBusingDataTable(DataTable deltaDataTable, string strConnectionString)
        {
            // Collects one line per phase; the later phases append to it, while the insert phase
            // assigns it because it runs first.
            string returnMessage = "";
            // Maps each column name of the target table to its SQL type name, for example float,
            // bit or nvarchar; DataTable columns missing from this map are left out of the INSERT
            // and UPDATE statements.
            IDictionary<string, string> dictionaryColumns = new Dictionary<string, string>();
            SqlCeConnection dbConnection = null;

            //This is to get the types for each column so as to insert strings within appostrope
            try
            {
                // This connection stays open for all three phases and is closed at the end of the
                // method.
                dbConnection = new SqlCeConnection(strConnectionString);
                dbConnection.Open();

                DataSet dtSet12 = new DataSet();
                // Looks up the schema of the table named by deltaDataTable.TableName, so the
                // DataTable's name must match the database table.
                SqlCeDataAdapter secAdapter1 = new SqlCeDataAdapter("SELECT Column_name,DATA_TYPE FROM information_schema.columns where table_name = @tableName ", dbConnection);
                secAdapter1.SelectCommand.Parameters.AddWithValue("@tableName", deltaDataTable.TableName);
                secAdapter1.Fill(dtSet12);
                foreach (DataRow InnerDataRow in dtSet12.Tables[0].Rows)
                {
                    dictionaryColumns.Add(InnerDataRow.ItemArray[0].ToString(), InnerDataRow.ItemArray[1].ToString());
                }
            }
            catch (Exception ec)
            {
                // Any failure here, including a duplicate key added to the dictionary, ends the
                // method before any change is written.
                ec.Message.ToString();
                returnMessage = "Connection Error";
                return returnMessage;
            }

            //For adding new records, checking the added state of a datatable
            //Creating the insert command accordingly, returns message
            
            try
            {
                // GetChanges returns null when no row is in the Added state, which skips this
                // phase.
                if (deltaDataTable.GetChanges(DataRowState.Added) != null)
                {
                    DataTable newDataTable = deltaDataTable.GetChanges(DataRowState.Added);
                    int i = 0;
                    foreach (DataRow InnerDataRow in newDataTable.Rows)
                    {
                        // The table and column names are concatenated into the text, while every
                        // value except the forced Obsolete/Published flags and DBNull floats is
                        // bound through @p parameters.
                        string innerQuery = "INSERT into [" + deltaDataTable.TableName.ToString() + "] (";
                        string columnValues = "";
                        string columnType = "";
                        List<SqlCeParameter> insertParameters = new List<SqlCeParameter>();
                        foreach (DataColumn InnerDataColumn in newDataTable.Columns)
                        {
                            // REC_ID is left out of both the column list and the values; columns
                            // of the DataTable that are absent from the schema are skipped.
                            if (InnerDataColumn.ColumnName != "REC_ID" && dictionaryColumns.Keys.Contains(InnerDataColumn.ColumnName) == true)
                            {
                        
                                innerQuery = innerQuery + InnerDataColumn.ColumnName.ToString();
                                columnType = dictionaryColumns[InnerDataColumn.ColumnName];

                                switch (columnType)
                                {
                                    case "float":
                                        // A DBNull float is written as the literal null with no
                                        // parameter; the break leaves the switch, and the comma is
                                        // still appended below.
                                        if (System.Convert.IsDBNull(InnerDataRow[InnerDataColumn.ColumnName]))
                                        {
                                            columnValues += "null";
                                            break;
                                            
                                        }
                                        // Parameter names are numbered by the list count before
                                        // each Add, so they run @p0, @p1 and so on in column
                                        // order. For example, Name (nvarchar) 'W8', Mass (float)
                                        // DBNull and Depth (float) 8.0 build 'INSERT into [T]
                                        // (Name,Mass,Depth) Values (@p0,null,@p1)' with two
                                        // parameters.
                                        columnValues = columnValues + "@p" + insertParameters.Count;
                                        insertParameters.Add(new SqlCeParameter("@p" + insertParameters.Count,
                                            InnerDataRow[InnerDataColumn.ColumnName]));
                                        break;
                                    case "bit":
                                        // New rows always get Obsolete = 0 and Published = 1,
                                        // whatever the row holds; other bit columns are
                                        // parameterized.
                                        if (InnerDataColumn.ColumnName == "Obsolete")
                                            columnValues = columnValues + 0.ToString();
                                        else if (InnerDataColumn.ColumnName == "Published")
                                            columnValues = columnValues + 1.ToString();
                                        else
                                        {
                                            columnValues = columnValues + "@p" + insertParameters.Count;
                                            insertParameters.Add(new SqlCeParameter("@p" + insertParameters.Count,
                                                InnerDataRow[InnerDataColumn.ColumnName]));
                                        }
                                        break;
                                    case "nvarchar":
                                        // Convert.ToString turns DBNull into an empty string, so a
                                        // null text cell is stored as empty text.
                                        columnValues = columnValues + "@p" + insertParameters.Count;
                                        insertParameters.Add(new SqlCeParameter("@p" + insertParameters.Count,
                                            System.Convert.ToString(InnerDataRow[InnerDataColumn.ColumnName])));
                                        break;
                                    default:
                                        // Other types pass the cell value as it is, and the
                                        // provider infers the parameter type from it.
                                        columnValues = columnValues + "@p" + insertParameters.Count;
                                        insertParameters.Add(new SqlCeParameter("@p" + insertParameters.Count,
                                            InnerDataRow[InnerDataColumn.ColumnName]));
                                        break;
                                }
                                innerQuery += ",";
                                columnValues += ",";

                            }
                        }
                        // Drops the trailing comma left after the last column in both lists.
                        innerQuery = innerQuery.Remove(innerQuery.Length - 1, 1);
                        columnValues = columnValues.Remove(columnValues.Length - 1, 1);
                        innerQuery = (innerQuery + ") Values (") + columnValues;

                        String insertCommand = innerQuery + ")";
                        SqlCeCommand dbCommand = new SqlCeCommand(insertCommand, dbConnection);
                        foreach (SqlCeParameter insertParameter in insertParameters)
                            dbCommand.Parameters.Add(insertParameter);
                        // Each row runs as its own command, so a failure stops the remaining
                        // inserts, while rows already inserted remain in the database and the
                        // catch appends the error.
                        dbCommand.ExecuteNonQuery();
                        i += 1;
                    }
                    // Reached only if every added row was inserted.
                    returnMessage = i + " new records added successfully";
                }
            }
            catch (Exception ex)
            {

                returnMessage = returnMessage + "\n Error while inserting new records\n" + ex.Message.ToString();
            }

            //Modification of records
            try
            {
                // This phase runs even if the insert phase failed, because each phase has its own
                // try.
                if (deltaDataTable.GetChanges(DataRowState.Modified) != null)
                {
                    int i = 0;
                    DataTable modifiedDataTable = deltaDataTable.GetChanges(DataRowState.Modified);
                    foreach (DataRow InnerDataRow in modifiedDataTable.Rows)
                    {
                        string innerUpdateQuery = "UPDATE [" + deltaDataTable.TableName.ToString() + "] SET ";
                        List<SqlCeParameter> updateParameters = new List<SqlCeParameter>();
                        foreach (DataColumn InnerDataColumn in modifiedDataTable.Columns)
                        {
                            // Obsolete, Published and REC_ID are never updated; REC_ID instead
                            // identifies the row in the WHERE clause.
                            if (dictionaryColumns.Keys.Contains(InnerDataColumn.ColumnName) == true && InnerDataColumn.ColumnName!="Obsolete"
                                && InnerDataColumn.ColumnName!="Published" && InnerDataColumn.ColumnName!= "REC_ID" )
                            {
                                // Unlike the insert phase, the choice here uses the DataTable
                                // column's .NET type rather than the database type; String values
                                // are converted, so DBNull becomes empty text.
                                if (InnerDataColumn.DataType.Name=="String")
                                {
                                    innerUpdateQuery = innerUpdateQuery + InnerDataColumn.ColumnName.ToString() + " =@p" + updateParameters.Count;
                                    updateParameters.Add(new SqlCeParameter("@p" + updateParameters.Count,
                                         System.Convert.ToString(InnerDataRow[InnerDataColumn.ColumnName])));
                                }
                                else
                                {
                                    innerUpdateQuery = innerUpdateQuery + InnerDataColumn.ColumnName.ToString() + " =@p" + updateParameters.Count;
                                    updateParameters.Add(new SqlCeParameter("@p" + updateParameters.Count,
                                        InnerDataRow[InnerDataColumn.ColumnName]));
                                }
                                innerUpdateQuery += ",";
                            }

                        }
                        innerUpdateQuery = innerUpdateQuery.Remove(innerUpdateQuery.Length - 1, 1);
                        // The key parameter takes the next number after the SET parameters. For
                        // example, modified Name and Depth columns give 'UPDATE [T] SET Name
                        // =@p0,Depth =@p1 Where REC_ID =@p2', with the row's current REC_ID value
                        // bound last.
                        innerUpdateQuery = innerUpdateQuery + " Where REC_ID =@p" + updateParameters.Count;
                        updateParameters.Add(new SqlCeParameter("@p" + updateParameters.Count,
                            InnerDataRow["REC_ID"]));
                        SqlCeCommand dbCommand = new SqlCeCommand(innerUpdateQuery, dbConnection);
                        foreach (SqlCeParameter updateParameter in updateParameters)
                            dbCommand.Parameters.Add(updateParameter);
                        dbCommand.ExecuteNonQuery();
                        i += 1;
                    }
                    returnMessage = returnMessage + "\n" + i + " records modified";
                }
            }
            catch (Exception ex)
            {
                returnMessage = returnMessage + "\n Error while modifying records\n" + ex.Message.ToString();
            }

            
            //records deletion
            try
            {
                // GetChanges only decides whether this phase runs; the deleted rows themselves are
                // found on deltaDataTable below.
                if (deltaDataTable.GetChanges(DataRowState.Deleted) != null)
                {
                    secAdapterForDML = new SqlCeDataAdapter("SELECT * FROM [" + deltaDataTable.TableName + "]", _dbConnection);

                    comBuilder = new SqlCeCommandBuilder(secAdapterForDML);


                    if ((deltaDataTable != null) && (secAdapterForDML != null))
                    {
                        // Iterates the full table and skips every row that is not in the Deleted
                        // state.
                        foreach (DataRow Items in deltaDataTable.Rows)
                        {
                            DataRow Myrows = Items;
                            if (Myrows.RowState != DataRowState.Deleted)
                                continue;
                            string SQLDeleteSentence = "DELETE FROM [" + deltaDataTable.TableName.ToString()
                                + "] WHERE REC_ID = @recId";
                            SqlCeCommand innerSQLCommand = new SqlCeCommand(SQLDeleteSentence, dbConnection);
                            // A deleted row's current values cannot be read, so the Original
                            // version of the first column is bound as the REC_ID value.
                            innerSQLCommand.Parameters.Add(new SqlCeParameter("@recId", Myrows[0, DataRowVersion.Original]));
                            innerSQLCommand.ExecuteNonQuery();
                        } 

                    }
                    // Unlike the other phases, no count is reported here.
                    returnMessage = returnMessage + "\nRecords deleted";
                }
            }
            catch (Exception ex)
            {

                returnMessage = returnMessage + "\n Error while deleting records\n" + ex.Message.ToString();
            }
            
            
            
            // Closes the connection opened for the schema lookup; an error in a phase does not
            // skip this step, because each phase catches its own exceptions.
            dbConnection.Close();
            return returnMessage;
        }

    }

}
