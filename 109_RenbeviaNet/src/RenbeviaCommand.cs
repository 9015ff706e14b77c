namespace Renbevia.Net
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics;
    using Renbevia.DotNetDSI.DataEngine;
    
    using IStatement = Renbevia.DotNetDSI.IStatement;
    using ParameterDirection = Renbevia.DotNetDSI.DataEngine.ParameterDirection;

    /// <summary>
    /// Renbevia implementation of .NET Framework's DbCommand.
    /// </summary>
    public abstract class RenbeviaCommand : DbCommand, ICloneable
    {
        #region Fields

        /// <summary>
        /// Procedure column type marking the procedure's return value.
        /// </summary>
        private const short ProcedureColumnReturnValue = 5;

        /// <summary>
        /// Procedure column type marking a result set column.
        /// </summary>
        private const short ProcedureColumnResultColumn = 3;
        
        /// <summary>
        /// Internal cursor counter for creating unique cursor names.
        /// </summary>
        private static int s_CursorNumber = 0;

        /// <summary>
        /// The connection for this command.
        /// </summary>
        private RenbeviaConnection m_Connection = null;

        /// <summary>
        /// The transaction for this command.
        /// </summary>
        private RenbeviaTransaction m_Transaction = null;

        /// <summary>
        /// The DSI statement object backing the Command
        /// </summary>
        private IStatement m_DSIStatement = null;

        /// <summary>
        /// The query executor backing the Reader.
        /// </summary>
        private Renbevia.DotNetDSI.DataEngine.IQueryExecutor m_QueryExecutor = null;

        /// <summary>
        /// The command text.
        /// </summary>
        private string m_CommandText = null;

        /// <summary>
        /// The command timeout, in seconds.
        /// </summary>
        private int m_CommandTimeout;
        
        /// <summary>
        /// The parameters for the command.
        /// </summary>
        private RenbeviaParameterCollection m_Parameters = new RenbeviaParameterCollection();

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Create a new instance of RenbeviaCommand.
        /// </summary>
        public RenbeviaCommand()
        {
            RenbeviaLog.LogFunctionEntrance();

            this.CommandText = "";
            this.CommandTimeout = 0;
            this.CommandType = System.Data.CommandType.Text;
            this.DesignTimeVisible = true;
        }

        /// <summary>
        /// Create a new instance of RenbeviaCommand.
        /// </summary>
        /// <param name="commandText">Command text for the command.</param>
        public RenbeviaCommand(string commandText) : this()
        {
            this.CommandText = commandText;
        }

        /// <summary>
        /// Create a new instance of RenbeviaCommand
        /// </summary>
        /// <param name="commandText">The command text.</param>
        /// <param name="connection">Connection for the command.</param>
        public RenbeviaCommand(string commandText, RenbeviaConnection connection) : this()
        {
            this.CommandText = commandText;
            this.Connection = connection;
        }

        /// <summary>
        /// Create a new instance of RenbeviaCommand
        /// </summary>
        /// <param name="commandText">Command text for the command.</param>
        /// <param name="connection">Connection for the command.</param>
        /// <param name="transaction">Transaction for the command.</param>
        public RenbeviaCommand(string commandText, RenbeviaConnection connection, RenbeviaTransaction transaction) : this()
        {
            this.CommandText = commandText;
            this.Connection = connection;
            this.Transaction = transaction;
        }

        #endregion // Constructors
        
        #region Properties

        /// <summary>
        /// Gets or sets the text for the command.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue("")]
        public override string CommandText
        {
            get { return this.m_CommandText; }
            set
            {
                // Changing the text drops the prepared executor, so the next execute prepares the
                // new text again.
                if (null != this.m_QueryExecutor)
                {
                    this.m_QueryExecutor.Dispose();
                    this.m_QueryExecutor = null;
                }
                this.m_CommandText = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of seconds in which to time out the command.
        /// </summary>
        [DefaultValue(0)]
        public override int CommandTimeout
        {
            get { return this.m_CommandTimeout; }
            set
            {
                // Negative timeouts are rejected.
                if (0 > value)
                {
                    RenbeviaLog.LogError(Properties.Resources.INVALID_COMMAND_TIMEOUT + value);
                    throw new ArgumentException(Properties.Resources.INVALID_COMMAND_TIMEOUT + value);
                }
                this.m_CommandTimeout = value;
                // A statement that already exists gets the new timeout at once. A statement
                // created later receives it in CheckConnection.
                if(null != m_DSIStatement)
                {
                    this.m_DSIStatement.SetProperty(Renbevia.DotNetDSI.StatementPropertyKey.DSI_STMT_QUERY_TIMEOUT, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the command is a text command.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(CommandType.Text)]
        public override CommandType CommandType { get; set; }

        /// <summary>
        /// Gets or sets the underlying connection.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RenbeviaConnection Connection
        {
            get { return this.DbConnection as RenbeviaConnection; }
            set { this.DbConnection = value; }
        }

        /// <summary>
        /// Gets or sets the connection.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected override DbConnection DbConnection
        {
            get { return this.m_Connection; }
            set
            {
                // Assigning the same connection again is a no-op and keeps the current statement.
                if (this.m_Connection == value)
                {
                    return;
                }
                RenbeviaConnection renbeviaConn = value as RenbeviaConnection;
                // Null, or a connection of any other type, is rejected with ArgumentException.
                if (null != renbeviaConn)
                {
                    try
                    {
                        // The statement belongs to the old connection, so it is disposed before
                        // the connection is switched.
                        if (null != this.m_QueryExecutor)
                        {
                            this.m_QueryExecutor.Dispose();
                            this.m_QueryExecutor = null;
                        }
                        if (null != this.m_DSIStatement)
                        {
                            this.m_DSIStatement.Dispose();
                            this.m_DSIStatement = null;
                        }
                        this.m_Connection = renbeviaConn;
                    }
                    catch (Exception e)
                    {
                        RenbeviaLog.LogError(e);
                        throw e;
                    }
                }
                else
                {
                    throw new ArgumentException(Properties.Resources.INVALID_CONNECTION_TYPE);
                }
            }
        }

        /// <summary>
        /// Gets the collection of parameters.
        /// </summary>
        protected override DbParameterCollection DbParameterCollection
        {
            get { return this.Parameters; }
        }

        /// <summary>
        /// Gets or sets the transaction.
        /// </summary>
        protected override DbTransaction DbTransaction
        {
            get { return this.Transaction; }
            set { Transaction = (RenbeviaTransaction)value; }
        }

        /// <summary>
        /// Gets or sets whether the design time visible property should be shown.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(true )]
        [DesignOnly(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool DesignTimeVisible { get; set; }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RenbeviaParameterCollection Parameters
        {
            get { return this.m_Parameters; }
        }

        /// <summary>
        /// Gets or sets the transaction within which the command executes.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RenbeviaTransaction Transaction
        {
            get { return this.m_Transaction; }

            set
            {
                if(null != value)
                {
                    // A transaction without a connection adopts this command's connection. A
                    // transaction bound to a different connection is refused.
                    if(null == value.Connection)
                    {
                        value.Connection = this.Connection;
                    }
                    else if (this.Connection != value.Connection)
                    {
                        RenbeviaLog.LogError(Properties.Resources.INVALID_TRANS_CONN);
                        throw new InvalidOperationException(Properties.Resources.INVALID_TRANS_CONN);
                    }
                }
                this.m_Transaction = value;
            }
        }

        /// <summary>
        /// Gets or sets how command results are applied to the DataRow when used by the Update method of a DbDataAdapter.
        /// </summary>
        public override UpdateRowSource UpdatedRowSource { get; set; }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Attempts to cancel the execution of a RenbeviaCommand.
        /// </summary>
        public override void Cancel()
        {
            RenbeviaLog.LogFunctionEntrance();

            this.CheckConnection();
            // Cancel has an effect only after the command has been prepared; before that it does
            // nothing beyond checking the connection.
            if (null != this.m_QueryExecutor)
            {
                try
                {
                    this.m_QueryExecutor.CancelExecute();
                }
                catch (Renbevia.DotNetDSI.DSIException ex)
                {
                    RenbeviaLog.LogError(ex);
                    throw new RenbeviaException(ex);
                }
                catch (Exception e)
                {
                    RenbeviaLog.LogError(e);
                    throw e;
                }
            }
        }

        /// <summary>
        /// Gets the query results from the database using a query that returns a reusable data reader.
        /// </summary>
        /// <param name="behavior">The behavior option for the query.</param>
        /// <returns>The query results read and stored in a RenbeviaDataReader.</returns>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return this.ExecuteReader(behavior);
        }

        /// <summary>
        /// Executes an SQL statement against an elaborated connection.
        /// </summary>
        /// <returns>The number of rows, if applicable.</returns>
        public override int ExecuteNonQuery()
        {
            RenbeviaLog.LogFunctionEntrance();

            this.CheckConnection();
            // Prepare must come before SetParameters, which reads the executor's parameter
            // metadata.
            this.Prepare();
            try
            {
                ExecutionContexts contexts = SetParameters();
                
                m_QueryExecutor.Execute(contexts, m_Connection.WarningListener);
                // Only the first execution context is used, because SetParameters builds exactly
                // one set of inputs.
                this.SetOutputParameters(contexts[0]);
                // Attempt to get the rowcount value.
                Renbevia.DotNetDSI.DataEngine.IRowCountResult result = m_QueryExecutor.Results[0] as Renbevia.DotNetDSI.DataEngine.IRowCountResult;
                // -1 means the first result carries no row count, which follows the ADO.NET
                // convention for statements without affected rows.
                if (null == result)
                {
                    return -1;
                }
                // The row count is narrowed to int.
                return (int)result.RowCount;
            }
            catch (Renbevia.DotNetDSI.DSIException ex)
            {
                RenbeviaLog.LogError(ex);
                throw new RenbeviaException(ex);
            }
            catch (Exception e)
            {
                RenbeviaLog.LogError(e);
                throw e;
            }
        }

        /// <summary>
        /// Sends the query to the server's current connection and returns a data reader initialized with the results of the query.
        /// </summary>
        /// <returns>The query results stored in a RenbeviaDataReader.</returns>
        public RenbeviaDataReader ExecuteReader()
        {
            return this.ExecuteReader(CommandBehavior.Default);
        }

        /// <summary>
        /// Sends a query to be executed with a behavior specified by CommandBehavior.
        /// </summary>
        /// <param name="behavior">The behavior option for the query.</param>
        /// <returns>The query results stored in a RenbeviaDataReader.</returns>
        public RenbeviaDataReader ExecuteReader(CommandBehavior behavior)
        {
            RenbeviaLog.LogFunctionEntrance(behavior);

            this.CheckConnection();
            this.Prepare();
            try
            {
                ExecutionContexts contexts = SetParameters();

                this.m_QueryExecutor.Execute(contexts, this.m_Connection.WarningListener);
                this.SetOutputParameters(contexts[0]);
                
                return new RenbeviaDataReader(this.m_QueryExecutor.Results, behavior, this.m_Connection);
            }
            catch(Renbevia.DotNetDSI.DSIException ex)
            {
                RenbeviaLog.LogError(ex);
                throw new RenbeviaException(ex);
            }
            catch (Exception e)
            {
                RenbeviaLog.LogError(e);
                throw e;
            }
        }

        /// <summary>
        /// Sends a query to be executed and returns the value of the first column of the first row in the query results.
        /// </summary>
        /// <returns>The value of the first column of the first row in the query results.</returns>
        public override object ExecuteScalar()
        {
            RenbeviaLog.LogFunctionEntrance();

            this.CheckConnection();
            this.Prepare();
            try
            {
                ExecutionContexts contexts = SetParameters();
                
                m_QueryExecutor.Execute(contexts, m_Connection.WarningListener);
                this.SetOutputParameters(contexts[0]);
                Renbevia.DotNetDSI.DataEngine.IResultSet results = this.m_QueryExecutor.Results[0] as Renbevia.DotNetDSI.DataEngine.IResultSet;
                if (null == results)
                {
                    return null;
                }
                else
                {
                    // The cursor is advanced onto the first row. An empty result returns null
                    // rather than throwing.
                    if (!results.Move(Renbevia.DotNetDSI.DataEngine.MoveDirection.Next, 1))
                    {
                        return null;
                    }
                    object result = null;
                    results.GetData(0, 0, -1, out result);
                    return result;
                }
            }
            catch (Renbevia.DotNetDSI.DSIException ex)
            {
                RenbeviaLog.LogError(ex);
                throw new RenbeviaException(ex);
            }
            catch (Exception e)
            {
                RenbeviaLog.LogError(e);
                throw e;
            }
        }

        /// <summary>
        /// Gets a new, automatically generated cursor name from an internal counter.
        /// </summary>
        /// <returns>The cursor name.</returns>
        public static string GetNewCursorName()
        {
            RenbeviaLog.LogFunctionEntrance();

            // The counter is static and post-incremented, so names run SQL_CUR0, SQL_CUR1 and so
            // on, and are shared across all commands.
            return "SQL_CUR" + (s_CursorNumber++);
        }
        
        /// <summary>
        /// Creates a prepared version of the command in the connection.
        /// </summary>
        public override void Prepare()
        {
            RenbeviaLog.LogFunctionEntrance();

            // The command is prepared at most once per command text. The CommandText setter clears
            // the executor so that preparing can happen again.
            if(null != this.m_QueryExecutor)
            {
                return; // Already prepared.
            }

            CheckConnection();
            try
            {
                IDataEngine dataEngine = this.m_DSIStatement.CreateDataEngine();
                this.m_QueryExecutor = dataEngine.Prepare(GetFormattedCommandText());
            }
            catch (Renbevia.DotNetDSI.DSIException ex)
            {
                RenbeviaLog.LogError(ex);
                throw new RenbeviaException(ex);
            }
            catch (Exception e)
            {
                RenbeviaLog.LogError(e);
                throw e;
            }
        }
        /// <summary>
        /// Implement ICloneable interface for clone()
        /// </summary>
        /// <returns>A clone of the command</returns>
        public abstract object Clone();

        /// <summary>
        /// Clones all properties of the command.
        /// </summary>
        /// <param name="source">Source command</param>
        protected void CloneFrom(RenbeviaCommand source)
        {
            // Reference fields are shared rather than copied, so the clone and the source use the
            // same connection and parameters. The clone creates its own statement and executor.
            m_CommandText = source.m_CommandText;
            m_CommandTimeout = source.m_CommandTimeout;
            m_Connection = source.m_Connection;
            m_DSIStatement = null;
            m_Parameters = source.m_Parameters;
            m_QueryExecutor = null;
            this.CommandType = source.CommandType;
            this.DesignTimeVisible = source.DesignTimeVisible;
            this.Transaction = source.Transaction;
            this.UpdatedRowSource = source.UpdatedRowSource;
        }
        
        /// <summary>
        /// Ensures that the connection is valid and creates the internal DSI statement if it does not
        /// already exist.
        /// </summary>
        private void CheckConnection()
        {
            // Every execute, prepare and cancel path requires an open connection.
            if ((null == Connection) || ( ConnectionState.Open != Connection.State))
            {
                // Pop the function name off the stack to tell the developer where this failure originated.
                var stackTrace = new StackTrace();
                // Frame 1 names the public method that called this check, for example
                // ExecuteReader, so the error message shows where the failure came from.
                string functionName = string.Format(Properties.Resources.INVALID_OPR_CLOSED_CONNECTION,
                    stackTrace.GetFrame(1).GetMethod().Name);
                
                InvalidOperationException ex = new InvalidOperationException(functionName);
                RenbeviaLog.LogError(ex);
                
                throw ex;
            }

            // The statement is created lazily, once per command and connection. It receives a
            // unique cursor name and the current timeout.
            if (null == this.m_DSIStatement)
            {
                // Prepare the DSI statement if we need it.
                try
                {
                    m_DSIStatement = this.Connection.DSIConnection.CreateStatement();
                    m_DSIStatement.WarningListener = this.Connection.DSIConnection.WarningListener;
                    m_DSIStatement.NotifyCursorNameChange(GetNewCursorName());
                    m_DSIStatement.SetProperty(Renbevia.DotNetDSI.StatementPropertyKey.DSI_STMT_QUERY_TIMEOUT, this.m_CommandTimeout);
                }
                catch (Exception e)
                {
                    RenbeviaLog.LogError(e);
                    throw e;
                }
                // The transaction's connection is checked again here, because the transaction may
                // have been assigned before the connection.
                if (null != this.Transaction)
                {
                    if (null == this.Transaction.Connection)
                    {
                        this.Transaction.Connection = this.Connection;
                    }
                    else if (this.Transaction.Connection != this.Connection)
                    {
                        RenbeviaLog.LogError(Properties.Resources.INVALID_TRANS_CONN);
                        throw new InvalidOperationException(Properties.Resources.INVALID_TRANS_CONN);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the parameters.
        /// </summary>
        private ExecutionContexts SetParameters()
        {
            // Supplying fewer parameters than the statement has markers is an error. Extra
            // parameters are allowed and are still sent.
            if (this.m_QueryExecutor.ParameterMetadata.Count > this.Parameters.Count)
            {
                RenbeviaLog.LogError(Properties.Resources.INVALID_PARAM_NUM + this.Parameters.Count);
                throw new ArgumentException(Properties.Resources.INVALID_PARAM_NUM + this.Parameters.Count);
            }

            System.Collections.Generic.IList<ParameterInputValue> parameterInputs = new System.Collections.Generic.List<ParameterInputValue>();
            System.Collections.Generic.IList<ParameterMetadata> parameterMetadatas = new System.Collections.Generic.List<ParameterMetadata>();
            ParameterMetadata parameterMetadata;

            // Parameters are numbered from 1 in the order of the collection.
            int paramNumber = 1;
            foreach(DbParameter parameter in this.Parameters)
            {
                parameterMetadata = new ParameterMetadata(paramNumber, GetParameterDirection(parameter), GetTypeMetadata(parameter as RenbeviaParameter), parameter.Size, parameter.ParameterName, false, GetNullability(parameter));
                parameterMetadatas.Add(parameterMetadata);
                // Output-only parameters get metadata but send no input value. ReturnValue
                // parameters count as output here, as set by GetParameterDirection.
                if (ParameterDirection.Output != parameterMetadata.Direction)
                {
                    parameterInputs.Add(new ParameterInputValue(parameter.Value, parameterMetadata));
                }

                paramNumber++;
            }

            // A single row of input values is sent, so each execution runs the statement exactly
            // once.
            System.Collections.Generic.IList<System.Collections.Generic.IList<ParameterInputValue>> inputValues = new System.Collections.Generic.List<System.Collections.Generic.IList<ParameterInputValue>>(1);
            inputValues.Add(parameterInputs);

            return new ExecutionContexts(parameterMetadatas, inputValues);
        }

        private void SetOutputParameters(ExecutionContext context)
        {
            // When execution did not succeed, output parameters keep their previous values.
            if (!context.Succeeded)
            {
                return;
            }

            foreach (var curParam in context.Outputs)
            {
                this.Parameters[curParam.Metadata.Number - 1].Value = curParam.Data;
            }
        }

        /// <summary>
        /// Builds the command text.
        /// </summary>
        /// <returns>Built command text (Native string for driver)</returns>
        private string GetFormattedCommandText()
        {
            string commandText = string.Empty;
            switch (this.CommandType)
            {
                case System.Data.CommandType.Text:
                    commandText = this.CommandText;
                    break;
                // A stored procedure becomes a call escape with one marker per parameter. For
                // example, a procedure with a return value and two parameters becomes "{? = call
                // p(?, ?)}".
                case System.Data.CommandType.StoredProcedure:
                    // First, get all parameter info from ODBC driver.
                    System.Data.DataTable procInfo = m_Connection.GetSchema("ProcedureColumns", new string[4] { null, null, this.CommandText, null });

                    bool returnsResult = false;
                    int parameterCount = 0;
                    foreach (System.Data.DataRow row in procInfo.Rows)
                    {
                        // The return value becomes the leading "? =" marker, and result-set
                        // columns are not parameters, so neither is counted.
                        short columnType = (short)row["COLUMN_TYPE"];
                        if (ProcedureColumnReturnValue == columnType) //The procedure has a return value.
                        {
                            returnsResult = true;
                        }
                        else if (ProcedureColumnResultColumn != columnType) //We found a parameter.
                        {
                            parameterCount += 1;
                        }
                    }

                    // Add the procedure name based on parameter count.
                    commandText = "{";
                    if (returnsResult)
                    {
                        commandText += "? = ";
                    }

                    commandText += "call ";
                    commandText += this.CommandText;
                    commandText += "(";

                    for (int i = 0; i < parameterCount; i++)
                    {
                        if (0 == i)
                        {
                            commandText += "?"; //Add first param
                        }
                        else
                        {
                            commandText += ", ?"; //Add additional parems seperated by commas
                        }
                    }
                    commandText += ")}";
                    break;
                case System.Data.CommandType.TableDirect:
                    // The command text is used as a table name without any quoting.
                    commandText = "SELECT * FROM " + this.CommandText;
                    break;
                default:
                    commandText = this.CommandText;
                    break;
            }

            Renbevia.DotNetDSI.IDriver driver = this.Connection.DSIConnection.Environment.Driver;
            //See if we need to format the SQL string
            int outputNativeString = (int)driver.GetProperty(Renbevia.DotNetDSI.DriverPropertyKey.OutputNativeString);
            // The text is rewritten into native SQL only when the driver reports this property as
            // 1.
            if(1 == outputNativeString)
            {
                //Use the DSIConnection to run the native string
                commandText = m_Connection.DSIConnection.ToNativeSQL(commandText);
                RenbeviaLog.LogTrace(commandText);
            }

            return commandText;
        }
        
        private ParameterDirection GetParameterDirection(System.Data.Common.DbParameter parameter)
        {
            switch (parameter.Direction)
            {
                case System.Data.ParameterDirection.Input:
                    return ParameterDirection.Input;
                case System.Data.ParameterDirection.InputOutput:
                    return ParameterDirection.InputOutput;
                case System.Data.ParameterDirection.Output:
                // ReturnValue is treated as Output, because the engine has no separate return
                // direction.
                case System.Data.ParameterDirection.ReturnValue:
                    return ParameterDirection.Output;
                default:
                    RenbeviaLog.LogError(Properties.Resources.INVALID_PARAM_DIRECTION + parameter.Direction);
                    throw new ArgumentException(Properties.Resources.INVALID_PARAM_DIRECTION + parameter.Direction);
            }
        }

        private Nullability GetNullability(System.Data.Common.DbParameter parameter)
        {
            // Nullability is known only for parameters mapped to a source column. All others are
            // reported as Unknown.
            if(!string.IsNullOrEmpty(parameter.SourceColumn))
            {
                if(parameter.SourceColumnNullMapping)
                {
                    return Nullability.Nullable;
                }
                else
                {
                    return Nullability.NoNulls;
                }
            }

            return Nullability.Unknown;
        }

        private TypeMetadata GetTypeMetadata(RenbeviaParameter parameter)
        {
            bool knownType = false;
            // knownType tells the engine whether the DbType had a direct SQL type mapping.
            SqlType sqlType = RenbeviaTypeHelper.GetSqlType(parameter.DbType, out knownType);
            return new TypeMetadata(sqlType, sqlType.ToString(), parameter.Precision, parameter.Scale, parameter.Size, knownType);
        }
        #endregion // Methods
    }
}
