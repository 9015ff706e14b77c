using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using Renbevia.DotNetDSI;

using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Extensibility;


namespace Bentley.DgnODBCDriver
{
    /// <summary>
    /// Connection object; also owns a process-wide cache of open repository connections keyed by
    /// model file name.
    /// </summary>
    public class QSConnection : DSIConnection
    {
        /// <summary>
        /// Shared by every connection in the AppDomain; created once in the static constructor.
        /// </summary>
        public static Bentley.ECSystem.Session.ECSession Session;
        /// <summary>
        /// Keyed by file name without folder, so two models with the same file name in different
        /// folders share one entry.
        /// </summary>
        static Dictionary<string, RepositoryConnection> Connections;
        /// <summary>
        /// Used as a hand-off between UpdateConnectionSettings and the dialog thread: it
        /// carries the folder in and the chosen file back out.
        /// </summary>
        static string imodelName = "";
        /// <summary>
        /// Locked while imodelName carries one request's folder and selection.
        /// </summary>
        static readonly object imodelNameLock = new object();

        /// <summary>
        /// Returns the cached connection for the file, or opens a new one; returns null if opening
        /// throws.
        /// </summary>
        static public RepositoryConnection GetConnection(string name)
        {
            RepositoryConnection connection = null;

            string id = Path.GetFileName(name);
            if (Connections.ContainsKey(id))
            {
                connection = Connections[id];
            }

            if (null == connection)
            {
                try
                {
                    RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService();

                    // Every other open connection is closed before opening a new one, so at most
                    // one model is held open at a time.
                    foreach (RepositoryConnection c in Connections.Values)
                        service.Close(c, null);
                    Connections.Clear();

                    // Opened through the DGN plugin (the one of the host extension loaded below,
                    // Bentley.DgnECPlugin3) with the full path, while the cache key is only the file name.
                    connection = service.Open(Session, "Bentley.DgnECPlugin3", name, null, null);
                    Connections[id] = connection;
                }
                catch(Exception e)
                {
                    // Failures are written to the console and the caller receives null.
                    Console.WriteLine(e.StackTrace);
                }
            }

            return connection;
        }

        /// <summary>
        /// Runs once per AppDomain before first use; the session and cache must exist before
        /// GetConnection is called.
        /// </summary>
        static QSConnection()
        {
            Session = SessionManager.CreateSession();

            Connections = new Dictionary<string, RepositoryConnection>();

            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Lets dependent assemblies be resolved from this driver's own folder when the normal
            // probing fails.
            currentDomain.AssemblyResolve += new ResolveEventHandler(LoadFromSameFolder);
            currentDomain.DomainUnload += new EventHandler(currentDomain_DomainUnload);

            // Load the "host" extension so that the DomainUnload handler above will be called
            string localFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);
            string hostExtension = Path.Combine(localFolder, "Bentley.DgnECPlugin3.dll");
            // The host extension is expected beside this assembly; the folder comes from CodeBase,
            // which is a URI form of the path.
            ExtensionDirectory.LoadExtension(hostExtension);
        }

        /// <summary>
        /// Closes each cached connection on unload; a failure closing one does not stop the others
        /// from being closed.
        /// </summary>
        private static void currentDomain_DomainUnload(object sender, EventArgs e)
        {
            RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService();
            foreach (RepositoryConnection c in Connections.Values)
            {
                try
                {
                    service.Close(c, null);
                }
                catch (Exception)
                {
                    // nop
                }
            }
            Connections.Clear();
        }

        /// <summary>
        /// Maps a requested assembly name to a .dll of the same simple name in this assembly's
        /// folder.
        /// </summary>
        private static Assembly LoadFromSameFolder(object sender, ResolveEventArgs args)
        {
            String folderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        
            string assemblyname;
            if(args.Name.IndexOf(",") > 0)
                assemblyname = args.Name.Substring(0,args.Name.IndexOf(",")); 
            else
                assemblyname = args.Name;
            string assemblyPath = Path.Combine(folderPath, assemblyname + ".dll");
            // LoadFrom throws if the file is absent; the exception then propagates out of the
            // resolve handler.
            Assembly assembly = Assembly.LoadFrom(assemblyPath);

            return assembly;
        }

        Settings m_driverSettings;

        /// <summary>
        /// This is a dictionary to store the string and object pairs.
        /// </summary>
        private Dictionary<string, Object> m_connectionSettings;

        /// <summary>
        /// Properties are set here because the framework reads them when Connect is called.
        /// </summary>
        public QSConnection(QSEnvironment environment)
            : base(environment)
        {
            //Set connection properties. These properties will be read when Connect() is called.
            SetConnectionProperties();
        }

        /// <summary>
        /// Retrieve the information from the security portion of the connection string
        /// </summary>
        /// <param name="connectionSettings"></param>
        public override void Connect(Dictionary<string, Object> connectionSettings)
        {
            this.Log.LogFunctionEntrance("Bentley.DgnODBCDriver", "QSConnection", "Connect");

            m_connectionSettings = connectionSettings;

            // All four settings are required; GetRequiredSetting is relied on to reject a missing
            // key before ToString is applied.
            this.m_driverSettings.DbfPath = GetRequiredSetting("DBF", m_connectionSettings).ToString();
            this.m_driverSettings.imodel = GetRequiredSetting("imodel", m_connectionSettings).ToString();
            this.m_driverSettings.classes = GetRequiredSetting("BaseClasses", m_connectionSettings).ToString();
            this.m_driverSettings.queryfolder = GetRequiredSetting("QueryFolder", m_connectionSettings).ToString();

            if (this.m_driverSettings.classes == null)
                this.m_driverSettings.classes = "";

            if (this.m_driverSettings.queryfolder == null)
                this.m_driverSettings.queryfolder = "";
            

            // Catalog name is specified in the connection string
            this.SetProperty(ConnectionPropertyKey.DSI_CONN_CATALOG_NAME, QSMetaData.Normalize(Path.GetFileName(this.m_driverSettings.imodel)));

            object value;
            if (GetOptionalSetting("DEFAULTMAXCOLUMNSIZE", m_connectionSettings, out value))
            {
                // The optional value is unboxed straight to Int32, so it must arrive as an int.
                this.m_driverSettings.MaxStringColumnSize = (Int32)value;
            }
            else
            {
                // Default string column size when none is supplied.
                this.m_driverSettings.MaxStringColumnSize = 255;
            }


        }

        /// <summary>
        /// Create the statement.
        /// </summary>
        /// <returns></returns>
        public override IStatement CreateStatement()
        {
            this.Log.LogFunctionEntrance("Bentley.DgnODBCDriver", "QSConnection", "CreateStatement");
            // Each statement shares this connection's settings object, so later changes to it are
            // seen by all statements.
            return new QSStatement(this, this.m_driverSettings);
        }

        public override void Disconnect()
        {
        }

        /// <summary>
        /// Check if the required settings is in the incoming data source connection string settings.
        /// If the required setting "DBF" is not in the connection string, set status and error message.
        /// </summary>
        /// <param name="requestSettings"></param>
        /// <returns></returns>
        public override Dictionary<string, ConnectionSetting> UpdateConnectionSettings(Dictionary<string, Object> requestSettings)
        {
            this.Log.LogFunctionEntrance("Bentley.DgnODBCDriver", "QSConnection", "UpdateConnectionSettings");

            Dictionary<string, ConnectionSetting> connectionSettings = new Dictionary<string, ConnectionSetting>();

            // Get the file path from the incoming connection string
			String imodelFile = GetRequiredSetting("DBF", requestSettings).ToString();

            ConnectionSetting connectionSetting;

            // Checks if iModel was provided.
            if (!requestSettings.ContainsKey("imodel"))
            {
                Thread staThread;
                string selectedIModel = "";
                // Serializes use of the shared imodelName field so concurrent requests do not
                // overwrite each other's selection.
                lock (imodelNameLock)
                {
                    imodelName = imodelFile;
                    staThread = new Thread(GetIModel);
                    // The file dialog needs a single-threaded apartment, so it runs on its own STA
                    // thread joined immediately.
                    staThread.SetApartmentState(ApartmentState.STA);
                    staThread.Start();
                    staThread.Join();
                    selectedIModel = imodelName;
                }
                // An empty result means the folder did not exist or the dialog was cancelled.
                if(selectedIModel != "")
                {
                    // IModel, was not provided, but we can get one using open window dialog.
                    connectionSetting = new ConnectionSetting(ConnectionSettingStatus.Processed);
                    connectionSetting.RegisterWarningListener(WarningListener);
                    connectionSetting.Label = "imodel";
                    List<Object> listValue = new List<Object>();
                    listValue.Add(selectedIModel);
                    connectionSetting.Values = listValue;
                }
                else
                {
                    // IModel, was not provided and we cannot get one.
                    connectionSetting = new ConnectionSetting(ConnectionSettingStatus.Required);
                    connectionSetting.RegisterWarningListener(WarningListener);
                    connectionSetting.Label = "imodel";
                    List<Object> listValue = new List<Object>();
                    // Placeholder value reported with NotRetrieved status when no model could be
                    // obtained.
                    listValue.Add("?");                    
                    connectionSetting.Values = listValue;
                }
                     
                connectionSettings["imodel"] = connectionSetting;
            }

            // Runs whether or not a model was supplied, so a missing DBF is always reported.
            VerifyRequiredSetting("DBF", requestSettings, connectionSettings);

            return connectionSettings;
        }

        #region PrivateMethods

        /// <summary>
        /// Sets all the ODBC connection properties
        /// </summary>
        private void SetConnectionProperties()
        {
            PropertyUtilities.SetSchemaSupport(this, true);
            PropertyUtilities.SetCatalogSupport(this, true);
            PropertyUtilities.SetStoredProcedureSupport(this, true);
        }
        #endregion

        
        /// <summary>
        /// Runs on the STA thread; reads the start folder from imodelName and writes the chosen
        /// file or an empty string back.
        /// </summary>
        private static void GetIModel()
        {
            if (Directory.Exists(imodelName))
            {
                OpenFileDialog ofd = new OpenFileDialog();

                ofd.Title = DgnODBC.GetMessage("TitleSelectIModel");
                ofd.DefaultExt = "dgn";
                ofd.InitialDirectory = imodelName;
                // On cancel imodelName keeps the folder path, which the caller then treats as the
                // selected model.
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    imodelName = ofd.FileName;
                }
            }
            else
            {
                imodelName = "";
            }
        }
    }
}
