/*
 * Implements an abstract ADO.NET connection on top of a DSI driver; a subclass supplies the driver
 * through CreateDSIDriverInstance and may supply configuration branding. Open parses
 * ConnectionString into a case-insensitive settings dictionary and creates the process-wide driver
 * if none exists yet. It then creates an environment and a connection from the driver, wires the
 * shared warning listener into both, rejects settings the connection still reports as required,
 * and connects. While the state is Closed, the informational properties return empty strings and
 * the operations that call CheckIfConnected throw. DSIException failures are logged and wrapped in
 * RenbeviaException, and other exceptions are logged and rethrown.
 */
namespace Renbevia.Net
{
    using System;
    using System.ComponentModel;
    using System.Reflection;

    using Renbevia.DotNetDSI;

    [DefaultEvent("Warning")]
    public abstract class RenbeviaConnection
        : System.Data.Common.DbConnection, ICloneable
    {
        #region Fields

        /// <summary>
        /// The constructor sets this to Closed and SetConnectionState changes it. CloneFrom copies
        /// it directly without raising StateChange.
        /// </summary>
        private System.Data.ConnectionState m_ConnectionState;

        /// <summary>
        /// This field is static, so one driver serves every connection instance in the process once
        /// any instance has loaded it. The connection settings of the Open that creates it are the
        /// only ones passed to CreateDSIDriverInstance.
        /// </summary>
        private static IDriver m_DSIDriver;

        /// <summary>
        /// Open creates a new environment each time, and Close does not clear this field.
        /// </summary>
        private IEnvironment m_DSIEnvironment;

        /// <summary>
        /// Null until Open creates it, and null again after Close disconnects it. The property
        /// getters test m_ConnectionState, not this field.
        /// </summary>
        private IConnection m_DSIConnection;

        #endregion

        #region Constructors

        /// <summary>
        /// Starts Closed with an empty connection string and creates the warning listener that Open
        /// later attaches to the DSI environment and connection.
        /// </summary>
        public RenbeviaConnection()
        {
            // Set configuration branding.
            string configBranding = GetConfigurationBranding();
            if (configBranding != null)
            {
                Utilities.SetConfigurationBranding(configBranding);
            }

            // Log until we get the log level from the DSI.
            RenbeviaLog.SetPreloadLogging(true);

            m_ConnectionState = System.Data.ConnectionState.Closed;
            ConnectionString = "";
            this.WarningListener = new RenbeviaWarningListener(this);
        }

        public RenbeviaConnection(string connectionString)
            : this()
        {
            // Set configuration branding.
            string configBranding = GetConfigurationBranding();
            if (configBranding != null)
            {
                Utilities.SetConfigurationBranding(configBranding);
            }

            // Log until we get the log level from the DSI.
            RenbeviaLog.SetPreloadLogging(true);

            // Replaces the empty string set by the chained constructor. The string is parsed only
            // when Open or the logging helper runs, so a malformed value is not rejected here.
            ConnectionString = connectionString;
        }

        #endregion

        #region Properties

        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue("")]
        [SettingsBindable(true)]
        public override String ConnectionString { get; set; }

        /// <summary>
        /// Null until some connection has created the driver; RenbeviaException.Source reads it.
        /// </summary>
        internal static IDriver DSIDriver
        {
            get { return m_DSIDriver; }
        }

        internal IConnection DSIConnection
        {
            get { return m_DSIConnection; }
        }

        /// <summary>
        /// Reads the current catalog from the DSI connection, which is the same property
        /// ChangeDatabase writes.
        /// </summary>
        public override String Database
        {
            get
            {
                if (m_ConnectionState == System.Data.ConnectionState.Closed)
                {
                    return "";
                }

                try
                {
                    return m_DSIConnection.GetProperty(
                        ConnectionPropertyKey.DSI_CONN_CURRENT_CATALOG) as String;
                }
                catch (DSIException e)
                {
                    RenbeviaLog.LogError(e);
                    throw new RenbeviaException(e);
                }
                catch (Exception e)
                {
                    RenbeviaLog.LogError(e);
                    throw e;
                }
            }
        }

        /// <summary>
        /// The value comes from the DSI connection's user-name property.
        /// </summary>
        public override String DataSource
        {
            get
            {
                if (m_ConnectionState == System.Data.ConnectionState.Closed)
                {
                    return "";
                }

                try
                {
                    return m_DSIConnection.GetProperty(
                        ConnectionPropertyKey.DSI_CONN_USER_NAME) as String;
                }
                catch (DSIException e)
                {
                    RenbeviaLog.LogError(e);
                    throw new RenbeviaException(e);
                }
                catch (Exception e)
                {
                    RenbeviaLog.LogError(e);
                    throw e;
                }
            }
        }

        /// <summary>
        /// The value comes from the shared driver's ODBC version property, not from the DSI
        /// connection.
        /// </summary>
        [Browsable(false)]
        public override String ServerVersion
        {
            get
            {
                if (m_ConnectionState == System.Data.ConnectionState.Closed)
                {
                    return "";
                }

                try
                {
                    return m_DSIDriver.GetProperty(
                        DriverPropertyKey.DSI_DRIVER_ODBC_VER) as String;
                }
                catch (DSIException e)
                {
                    RenbeviaLog.LogError(e);
                    throw new RenbeviaException(e);
                }
                catch (Exception e)
                {
                    RenbeviaLog.LogError(e);
                    throw e;
                }
            }
        }

        [Browsable(false)]
        [DefaultValue(System.Data.ConnectionState.Closed)]
        [DesignerSerializationVisibility(
            DesignerSerializationVisibility.Hidden)]
        public override System.Data.ConnectionState State
        {
            get { return m_ConnectionState; }
        }

        /// <summary>
        /// A connection holds at most one transaction: BeginTransaction refuses while this is set,
        /// and Close clears it.
        /// </summary>
        internal RenbeviaTransaction Transaction { get; set; }

        /// <summary>
        /// The setter is private; the constructor sets it, and CloneFrom shares it with a copy.
        /// </summary>
        internal RenbeviaWarningListener WarningListener { get; private set; }

        #endregion

        #region Events

        public event RenbeviaWarningEventHandler Warning;

        #endregion

        #region Methods

        public abstract Object Clone();

        #endregion

        #region Methods

        /// <summary>
        /// Routes the base DbConnection.BeginTransaction calls to the typed overload, so both paths
        /// share the one-transaction check.
        /// </summary>
        protected override System.Data.Common.DbTransaction
            BeginDbTransaction(System.Data.IsolationLevel isolationLevel)
        {
            return BeginTransaction(isolationLevel);
        }

        /// <summary>
        /// Unspecified is passed on unchanged to the RenbeviaTransaction constructor.
        /// </summary>
        public new RenbeviaTransaction BeginTransaction()
        {
            return BeginTransaction(System.Data.IsolationLevel.Unspecified);
        }

        public new RenbeviaTransaction
            BeginTransaction(System.Data.IsolationLevel isolationLevel)
        {
            RenbeviaLog.LogFunctionEntrance(isolationLevel);

            // A closed connection fails here, before the existing-transaction check.
            CheckIfConnected();

            if (this.Transaction != null)
            {
                RenbeviaLog.LogError(Net.Properties.Resources.INVALID_CONN_TRANS);
                throw new InvalidOperationException(
                    Net.Properties.Resources.INVALID_CONN_TRANS);
            }

            // The transaction is stored before it is returned, so a second call on this connection
            // throws until Close clears Transaction.
            var simTrans = new RenbeviaTransaction(this, isolationLevel);
            this.Transaction = simTrans;
            return simTrans;
        }

        public override void ChangeDatabase(String databaseName)
        {
            RenbeviaLog.LogFunctionEntrance(databaseName);

            CheckIfConnected();

            try
            {
                // The name is handed to the DSI connection unchecked, and the driver decides
                // whether a null or unknown name fails.
                m_DSIConnection.SetProperty(
                    ConnectionPropertyKey.DSI_CONN_CURRENT_CATALOG, databaseName);
            }
            catch (DSIException e)
            {
                RenbeviaLog.LogError(e);
                throw new RenbeviaException(e);
            }
            catch (Exception e)
            {
                RenbeviaLog.LogError(e);
                throw e;
            }
        }

        /// <summary>
        /// Transaction is not copied, so the copy starts with none. Closing either connection
        /// disconnects the IConnection both hold, while the other keeps its reference and its Open
        /// state.
        /// </summary>
        protected void CloneFrom(RenbeviaConnection source)
        {
            RenbeviaLog.LogFunctionEntrance();

            // The new object shares the DSI objects (they are not deep copied).
            m_ConnectionState = source.m_ConnectionState;
            m_DSIEnvironment = source.m_DSIEnvironment;
            m_DSIConnection = source.m_DSIConnection;
            ConnectionString = source.ConnectionString;
            this.WarningListener = source.WarningListener;
        }

        /// <summary>
        /// On a connection that is already closed, this skips the disconnect and raises no
        /// StateChange, because the state does not change.
        /// </summary>
        public override void Close()
        {
            RenbeviaLog.LogFunctionEntrance();

            if (m_DSIConnection != null)
            {
                try
                {
                    // This frees the DSI connection.
                    m_DSIConnection.Disconnect();
                    // The field is cleared only after Disconnect succeeds. If Disconnect throws,
                    // the field, Transaction and the state are left as they were.
                    m_DSIConnection = null;
                }
                catch (DSIException e)
                {
                    RenbeviaLog.LogError(e);
                    throw new RenbeviaException(e);
                }
                catch (Exception e)
                {
                    RenbeviaLog.LogError(e);
                    throw e;
                }
            }

            // The transaction is dropped here without any rollback call.
            this.Transaction = null;
            SetConnectionState(System.Data.ConnectionState.Closed);
        }

        public override System.Data.DataTable GetSchema()
        {
            RenbeviaLog.LogFunctionEntrance();

            CheckIfConnected();

            try
            {
                // Listing the collections needs no DSI connection, but the connected check above
                // still applies.
                return RenbeviaSchemaHelper.GetSchema();
            }
            catch (DSIException e)
            {
                RenbeviaLog.LogError(e);
                throw new RenbeviaException(e);
            }
            catch (Exception e)
            {
                RenbeviaLog.LogError(e);
                throw e;
            }
        }

        public override System.Data.DataTable GetSchema(String collectionName)
        {
            RenbeviaLog.LogFunctionEntrance(collectionName);

            CheckIfConnected();

            try
            {
                return RenbeviaSchemaHelper.GetSchema(
                    m_DSIConnection, collectionName);
            }
            catch (DSIException e)
            {
                RenbeviaLog.LogError(e);
                throw new RenbeviaException(e);
            }
            catch (Exception e)
            {
                RenbeviaLog.LogError(e);
                throw e;
            }
        }

        public override System.Data.DataTable GetSchema(
            String collectionName, String[] restrictionValues)
        {
            RenbeviaLog.LogFunctionEntrance(collectionName, restrictionValues);

            CheckIfConnected();

            try
            {
                return RenbeviaSchemaHelper.GetSchema(
                    m_DSIConnection, collectionName, restrictionValues);
            }
            catch (DSIException e)
            {
                RenbeviaLog.LogError(e);
                throw new RenbeviaException(e);
            }
            catch (Exception e)
            {
                RenbeviaLog.LogError(e);
                throw e;
            }
        }

        public override void Open()
        {
            // Parsing happens first and outside the try blocks, so a malformed connection string
            // fails before any driver work and without the connection-string logging below.
            var connectionSettings = ParseConnectionString();

            // Loaded without the double-checked lock that LoadDSIDriver uses, and the driver's log
            // is not wired into RenbeviaLog on this path.
            if (m_DSIDriver == null)
            {
                try
                {
                    // A DSIException thrown while creating the driver is logged and rethrown as
                    // is, not wrapped in RenbeviaException.
                    m_DSIDriver = CreateDSIDriverInstance(connectionSettings);
                }
                catch (Exception e)
                {
                    RenbeviaLog.LogError(e);
                    throw e;
                }
            }

            try
            {
                // Function entrance is logged only after the driver exists.
                RenbeviaLog.LogFunctionEntrance();

                // Each Open creates a fresh environment and then a connection from it, and both
                // fields are overwritten.
                m_DSIEnvironment = m_DSIDriver.CreateEnvironment();

                // Initialize warning listener.
                m_DSIEnvironment.WarningListener = this.WarningListener;

                m_DSIConnection = m_DSIEnvironment.CreateConnection();

                // Initialize warning listener.
                m_DSIConnection.WarningListener = this.WarningListener;

                // UpdateConnectionSettings returns a result for each setting, and only results
                // marked as required are collected.
                var connectionSettingsResults =
                    m_DSIConnection.UpdateConnectionSettings(connectionSettings);

                var requiredSettings = new System.Collections.Generic.List<String>();

                // The labels come from the result values, not from the dictionary keys.
                foreach (var connectionSetting in connectionSettingsResults)
                {
                    if (connectionSetting.Value.IsRequired())
                    {
                        requiredSettings.Add(connectionSetting.Value.Label);
                    }
                }
                if (requiredSettings.Count > 0)
                {
                    // Builds a comma-separated list: required labels "User" and "Password" give
                    // "User, Password", which is appended to the INVALID_CONN_AUTH message.
                    String errorMsg = "";
                    foreach (var setting in requiredSettings)
                    {
                        if (errorMsg != "")
                        {
                            errorMsg += ", ";
                        }
                        errorMsg += setting;
                    }

                    throw new InvalidOperationException(
                        Net.Properties.Resources.INVALID_CONN_AUTH + errorMsg);
                }

                // The state becomes Open only after Connect returns, so a failed connect leaves it
                // Closed and raises no StateChange.
                m_DSIConnection.Connect(connectionSettings);
                SetConnectionState(System.Data.ConnectionState.Open);
            }
            catch (DSIException de)
            {
                RenbeviaLog.LogError(de);
                // The connection string is logged through GetLoggableConnectionString, which masks
                // password values.
                RenbeviaLog.LogError(GetLoggableConnectionString());

                throw new RenbeviaException(de);
            }
            catch (Exception e)
            {
                RenbeviaLog.LogError(e);
                RenbeviaLog.LogError(GetLoggableConnectionString());

                throw e;
            }
        }

        /// <summary>
        /// Rebuilds key=value pairs from the parsed settings, joined with ";". The value of any key
        /// containing "pwd" or "password" in any letter case is replaced by *****, so keys such as
        /// PWD or UserPassword are masked.
        /// </summary>
        private String GetLoggableConnectionString()
        {
            var parts = new System.Collections.Generic.List<String>();
            foreach (var setting in ParseConnectionString())
            {
                bool isSecret =
                    setting.Key.IndexOf("pwd", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    setting.Key.IndexOf("password", StringComparison.OrdinalIgnoreCase) >= 0;
                parts.Add(setting.Key + "=" + (isSecret ? "*****" : setting.Value));
            }
            return String.Join(";", parts);
        }

        /// <summary>
        /// Only the Closed state fails this check; any other state passes.
        /// </summary>
        private void CheckIfConnected()
        {
            if (this.State == System.Data.ConnectionState.Closed)
            {
                RenbeviaLog.LogError(Net.Properties.Resources.CONNECTION_CLOSED);
                throw new Exception(Net.Properties.Resources.CONNECTION_CLOSED);
            }
        }

        /// <summary>
        /// Tries Assembly.LoadFile first, which takes a file path, then falls back to
        /// Assembly.Load, which takes an assembly name. If both fail, it throws ArgumentException
        /// with the name appended.
        /// </summary>
        protected static IDriver LoadDSIDriverFromAssembly(String assemblyName)
        {
            if (string.IsNullOrEmpty(assemblyName))
            {
                RenbeviaLog.LogError(Net.Properties.Resources.MISSING_ASSEMBLY_NAME);
                throw new ArgumentException(
                    Net.Properties.Resources.MISSING_ASSEMBLY_NAME);
            }

            IDriver dsiDriver;

            // Attempt loading of the DSI driver.
            Assembly assembly = null;
            try
            {
                assembly = Assembly.LoadFile(assemblyName);
            }
            catch
            {
                try
                {
                    assembly = Assembly.Load(assemblyName);
                }
                catch
                {
                    RenbeviaLog.LogError(Net.Properties.Resources.ERROR_LOAD_ASSEMBLY + assemblyName);
                    throw new ArgumentException(Net.Properties.Resources.ERROR_LOAD_ASSEMBLY + assemblyName);
                }
            }

            // Returns an instance of the first type, in GetTypes order, that implements an
            // interface whose simple name is IDriver and has a public parameterless constructor.
            // The name match ignores namespaces.
            Type[] types = assembly.GetTypes();
            foreach (var type in types)
            {
                if (null != type.GetInterface("IDriver"))
                {
                    ConstructorInfo ctor = type.GetConstructor(new Type[] {});
                    if (null != ctor)
                    {
                        dsiDriver = (IDriver)ctor.Invoke(null);

                        // Now we can log since the Driver is loaded.
                        RenbeviaLog.Log = dsiDriver.Log;

                        return dsiDriver;
                    }
                }
            }

            // No IDriver found, none containing an empty constructor or an assembly was not found.
            RenbeviaLog.LogError(Net.Properties.Resources.MISSING_IDRIVER + assemblyName);
            throw new Exception(Net.Properties.Resources.MISSING_IDRIVER + assemblyName);
        }

        /// <summary>
        /// Double-checked load: the unlocked test skips the lock once the driver exists, and the
        /// second test inside the lock stops a caller that waited from creating a second driver.
        /// The lock is taken on this instance.
        /// </summary>
        private void LoadDSIDriver(System.Collections.Generic.Dictionary<string, object> connectionSettings)
        {
            if (m_DSIDriver != null)
            {
                return;
            }

            lock (this)
            {
                if (m_DSIDriver != null)
                {
                    return;
                }

                m_DSIDriver = this.CreateDSIDriverInstance(connectionSettings);

                // Now we can log since the Driver is loaded.
                RenbeviaLog.Log = m_DSIDriver.Log;
            }
        }

        /// <summary>
        /// Supplies the DSI driver, and is called only while the static driver is still null.
        /// </summary>
        protected abstract IDriver
            CreateDSIDriverInstance(
            System.Collections.Generic.Dictionary<string, object> connectionSettings);

        /// <summary>
        /// Returning null leaves the configuration branding unset.
        /// </summary>
        protected virtual String GetConfigurationBranding()
        {
            return null;
        }

        internal void OnWarning(RenbeviaWarningEventArgs e)
        {
            // Copying the delegate first means a handler removed on another thread, between the
            // null check and the call, cannot cause a NullReferenceException.
            var warning = this.Warning;
            if (warning != null)
            {
                warning(this, e);
            }
        }

        /// <summary>
        /// Returns an empty dictionary for a null or empty string without touching the factory.
        /// Otherwise it copies each key the provider's builder yields, and later lookups ignore
        /// letter case.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, object> ParseConnectionString()
        {
            var connectionSettings =
                new System.Collections.Generic.Dictionary<string, object>(
                    StringComparer.InvariantCultureIgnoreCase);

            if (string.IsNullOrEmpty(ConnectionString))
            {
                return connectionSettings;
            }

            // The factory's connection string builder does the parsing, so its format rules apply,
            // and it throws on a malformed string.
            var builder = this.DbProviderFactory.CreateConnectionStringBuilder();
            builder.ConnectionString = ConnectionString;

            foreach (string key in builder.Keys)
            {
                connectionSettings[key] = builder[key];
            }

            return connectionSettings;
        }

        /// <summary>
        /// Raises StateChange only when the state really changes and CanRaiseEvents allows it, so
        /// Close on an already closed connection raises nothing.
        /// </summary>
        private void SetConnectionState(System.Data.ConnectionState newState)
        {
            System.Data.ConnectionState oldState = m_ConnectionState;

            if (oldState == newState)
            {
                return;
            }

            m_ConnectionState = newState;

            if (this.CanRaiseEvents)
            {
                OnStateChange(new System.Data.StateChangeEventArgs(oldState, newState));
            }
        }

        #endregion
    }
}
