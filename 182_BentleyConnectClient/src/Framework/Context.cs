namespace Bentley.Connect.Client.Framework
{
    using Bentley.Connect.Client.Database;
    using System;
    using global::Common.Logging;
    using Bentley.Select.Shareable;
    using Bentley.Cloud.ThickClient.Util;

    /// <summary>
    /// Client Context holding evironment specifics and others required for successful operation.
    /// </summary>
    [Serializable]
    public class Context
    {
        // Different Keys used in LocalCache for accessing different settings saved in Cache
        internal static readonly string KEY_UserId = "KEY_UserId";

        /// <summary>
        /// This is the only setting held in the context; it is persisted under KEY_UserId.
        /// </summary>
        private string m_userID;

        private static readonly ILog s_logger = LogManager.GetLogger(typeof(Context));

        /// <summary>
        /// User Id
        /// </summary>
        public string UserID
        {
            get { return m_userID; }
            set
            {
                m_userID = value;
            }
        }

        /// <summary>
        /// Standard event to trigger when the Context refreshed.
        /// </summary>
        public event System.EventHandler ContextRefreshed;

        /// <summary>
        /// Loads the Context.
        /// </summary>
        /// <returns>Client Context</returns>
        internal static Context Load()
        {
            Context context = new Context();

            try
            {
                s_logger.DebugFormat("Checking local db...");
                // The database is verified before settings are read. On any failure the context is
                // still returned, with UserID left unset (null).
                DbManager.VerifyDatabase();
                s_logger.DebugFormat("local db checked.");

                InitializeContext(context);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return context;
        }

        /// <summary>
        /// Initializes the context
        /// </summary>
        /// <param name="c">Context to initialize</param>
        private static void InitializeContext(Context c)
        {
            // Load Settings from Cache
            LoadSettings(c);
        }

        /// <summary>
        /// Saves the Context
        /// </summary>
        internal void Save()
        {
            // Save All Settings in cache

            SaveSettings();
        }

        /// <summary>
        /// Starting private on as this is only used within this class.Allows for
        /// null Context to be made that will interact with back end only.
        /// </summary>
        private Context()
        {
        }

        internal void Refresh(bool cleanLocalCopy)
        {
            Manager manager = Manager.GetManager();
            try
            {
                // Handlers get null for both sender and args. The cleanLocalCopy argument and the
                // manager fetched above do not affect anything here.
                if (ContextRefreshed != null)
                    ContextRefreshed(null, null);
            }
            catch (Exception e)
            {
                s_logger.ErrorFormat("Error getting context: " + e.Message);
            }
        }

        /// <summary>
        /// Load settings from local.
        /// </summary>
        /// <param name="c">Client Context</param>
        private static void LoadSettings(Context c)
        {
            s_logger.DebugFormat("Loading Settings...");

            // Client settings saved locally

            c.UserID = DbManager.QuerySetting(Context.KEY_UserId, string.Empty);
        }

        private void SaveSettings()
        {
            try
            {
                s_logger.DebugFormat("Save Settings...");

                // Empty or null IDs are never written, so clearing UserID leaves the previously
                // stored value in place.
                if (!string.IsNullOrEmpty(UserID))
                    DbManager.SaveSetting(Context.KEY_UserId, UserID);
            }
            catch (Exception e)
            {
                string debugMessage = string.Format("{0}() encountered an error - {1}",
                    System.Reflection.MethodBase.GetCurrentMethod().Name, e.PrintAllExceptions());

                // Logging failures are swallowed so that saving never throws to the caller.
                try
                {
                    s_logger.ErrorFormat(debugMessage);
                }
                catch (Exception) { }
            }
        }
    }
}
