namespace Bentley.Connect.Client.Framework
{
    /// <summary>
    /// Encapsulates information about a proxy.
    /// </summary>
    public class ProxyInfo
    {
        /// <summary>
        /// Determines whether the proxy is enabled.
        /// </summary>
        /// <value>
        ///   <c>True</c> if proxy is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsProxyEnabled
        {
            // Setters are internal, so only this library fills these values.
            get;
            internal set;
        }

        /// <summary>
        /// Determines whether the proxy is a system proxy.
        /// </summary>
        /// <value>
        ///   <c>True</c> if system proxy; otherwise, <c>false</c>.
        /// </value>
        public bool IsSystemProxyEnabled
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the proxy server.
        /// </summary>
        /// <value>
        /// The proxy server.
        /// </value>
        public string Server
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the user name used to connect to a proxy server.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public string UserName
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets the password used to connect to a proxy server.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public string Password
        {
            // Kept in memory as plain text.
            get;
            internal set;
        }

        /// <summary>
        /// Determines whether the proxy requires authentication.
        /// </summary>
        /// <value>
        ///   <c>True</c> if requires authentication; otherwise, <c>false</c>.
        /// </value>
        public bool RequiresAuth
        {
            get;
            internal set;
        }

        /// <summary>
        /// Determines whether to use default credentials when communicating to the proxy
        /// </summary>
        /// <value>
        ///   <c>True</c> if use default credentials; otherwise, <c>false</c>.
        /// </value>
        public bool UseDefaultCredentials
        {
            // Used with RequiresAuth to choose between the logged-on Windows credentials and
            // UserName and Password.
            get;
            internal set;
        }

    }
}
