namespace Bentley.Connect.Client.API
{
    /// <summary>
    /// Event strings. Integration software can open these well known event and then send notification signals to running CONNECT 
    /// desktop processes.
    /// </summary>
    public static class Events
    {
        /// <summary>
        /// Synchronizable software must subscribe to the Startup event in order to run.
        /// </summary>
        public static string Startup
        {
            // These are names of kernel event handles; IsStartupWaitHandleUp opens Startup by this
            // exact string. Other processes must use identical names. Without a "Global\" prefix
            // the names resolve in the caller's session namespace.
            get { return "selectconnect#startup"; }
        }

        /// <summary>
        /// Signal all processes to restore connections.
        /// </summary>
        public static string Restore
        {
            get { return "selectconnect#restore"; }
        }

        /// <summary>
        /// Signal all processes to refresh connections.
        /// </summary>
        public static string Refresh
        {
            get { return "selectconnect#refresh"; }
        }

        /// <summary>
        /// Signal all processes that the user wants to shutdown. Synchronizable processes must call ExecuteShutdown and UnsubscribeShutdown.
        /// </summary>
        public static string Shutdown
        {
            get { return "selectconnect#shutdown"; }
        }
    }
}
