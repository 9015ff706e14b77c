using System;
using System.Reflection;
using System.IO;
using Bentley.DesignSync.DesignViewer;
using Bentley.Structural.Ism.ApiImp;
using Bentley.Structural.Ism.SynchronizerSupport;
using Bentley.Structural.Ism.Engine.Support;
using Bentley.Structural.Ism.Engine.Tasks;
using System.Windows.Forms;
using System.Globalization;

namespace Bentley.Structural.Ism.Engine
{
    /// <summary>
    /// This static class is the entry point for the code in this assembly.
    /// It performs the required initializations of the assembly library.
    /// </summary>
    public static class IsmEngine
    {
        #region Variables ...
        private static bool s_isInitialized = false;
        /// <summary>
        /// Defaults to true and is only updated when initialization completes, so it reads true
        /// before any initialization.
        /// </summary>
        private static bool s_isRunningAsServer = true;
        #endregion

        #region "Server" and "Interactive Mode", Initialization and Shut down

        internal static bool IsRunningAsServer
        {
            get
            {
                return s_isRunningAsServer;
            }
        }

        /// <summary>
        /// This method starts the netpipe service encapsulating all IPC and then initiates server mode.
        /// It runs until the Server decides to shut it down.
        /// </summary>
        public static void RunAsServer()
        {
            try
            {
                InitializeAndCheckForUpdates(true);
                IsmEngineServer.Run();
            }
            finally
            {
                // Runs even when initialization or Run throws, so the integration is always
                // uninitialized after a server session.
                Uninitialize();
            }
        }

        /// <summary>
        /// This method is used when the Engine is running in interactive mode, and 
        /// does the necessary initialization.
        /// </summary>
        public static void InitializeForInteractiveMode()
        {
            InitializeAndCheckForUpdates(false);
        }

        private static void InitializeAndCheckForUpdates(bool isRunningAsServer)
        {
            // Any non-empty value forces the splash screen on in server mode; it is always shown
            // in interactive mode.
            bool forceShowSplashScreen =
                !String.IsNullOrEmpty(
                    Environment.GetEnvironmentVariable("ISM_FORCESHOW_SPLASHSCREEN"));

            bool shouldShowSplashScreen =
                !isRunningAsServer || forceShowSplashScreen;

            try
            {
                if (shouldShowSplashScreen)
                {
                    // Do splash screen stuff
                    SynchronizerSplashScreen.Instance.Show(3000, 10, 5);
                }

                InitializeInternal(isRunningAsServer);

                // Check for software updates
                var checkForUpdates = new CheckForUpdates();
                checkForUpdates.Execute();
            }
            finally
            {
                // The splash screen is closed in finally so that a failure during initialization
                // or the update check does not leave it open.
                if (shouldShowSplashScreen)
                {
                    SynchronizerSplashScreen.Instance.Close(10, 5);
                }
            }
        }

        /// <summary>
        /// Does what has to be done when asked to shut down!
        /// </summary>
        public static void Uninitialize()
        {
            IsmPwIntegration.Instance.UnInitialize();
        }

        private static void InitializeInternal(bool isRunningAsServer)
        {
            // Initialization runs only once; a later call with another mode does not change
            // s_isRunningAsServer.
            if (!s_isInitialized)
            {
                // Disable behavior in WIP that removes duplicate rows from query results
                Environment.SetEnvironmentVariable("WIP_RemoveDuplicatesFromQueryResults", "0");

                int apiVersion;

                if (isRunningAsServer)
                {
                    string environmentVariable = Environment.GetEnvironmentVariable("ISM_API_VERSION");
                    if (environmentVariable == null)
                    {
                        IsmExceptionHelper.Throw(new Exception("ISM_API_VERSION environment variable not defined."));
                    }

                    if (!Int32.TryParse(environmentVariable, NumberStyles.Integer, CultureInfo.InvariantCulture,
                                        out apiVersion))
                    {
                        IsmExceptionHelper.Throw(new Exception("ISM_API_VERSION environment variable set to unknown version \"" + environmentVariable + "\"."));
                    }
                }
                else
                {
                    // Highest version is default
                    apiVersion = 5;
                }

                IsmApiImplementation.Initialize(false, apiVersion);

                IsmLicensingManager.Initialize();

                IsmPwIntegration.Instance.Initialize();

                if (isRunningAsServer)
                {
                    string environmentVariable = Environment.GetEnvironmentVariable("ISM_APPLICATION_NAME");
                    if (environmentVariable == null)
                    {
                        IsmExceptionHelper.Throw(new Exception("ISM_APPLICATION_NAME environment variable not defined"));
                    }

                    IsmApiImplementation.ApplicationName = environmentVariable;

                    // The licensing feature for the API version is marked only in server mode,
                    // after the application name is set.
                    IsmLicensingManager.MarkApiVersionFeature(apiVersion);
                }
                else
                {
                    IsmApiImplementation.ApplicationName = "Structural Synchronizer";
                }

                // This needs to be done before anything that needs to read configuration is invoked...
                string engineDirectory = Path.GetDirectoryName(
                    Assembly.GetExecutingAssembly().Location) + "\\";

                EngineConfigurationManager.DefineSmartSolidVariable(engineDirectory);

                // Done
                s_isInitialized = true;
                // Both flags are set only after every step has succeeded, so a failed
                // initialization leaves the class uninitialized and can be tried again.
                s_isRunningAsServer = isRunningAsServer;
            }
        }
        #endregion
    }
}
