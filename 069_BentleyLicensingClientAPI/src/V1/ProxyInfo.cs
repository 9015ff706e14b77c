/*
 * Holds proxy settings for the client API, using OptionalBool so each flag can be left
 * unspecified; disposing only marks the instance as disposed and releases nothing.
 */
using System;
using Bentley.Licensing.Client.API.V1.Interface;

namespace Bentley.Licensing.Client.API.V1
{
    public class ProxyInfo : IDisposable, IProxyInfo
    {
        private bool disposed = false;
        public OptionalBool UseProxy { get; set; }
        public OptionalBool UseSystemProxy { get; set; }
        public String ProxyName { get; set; }

        public OptionalBool NeedsAuthentication { get; set; }

        public String Username { get; set; }

        public String Password { get; set; }
        public OptionalBool UseDefaultCredentials { get; set; }

        /// <summary>
        /// The disposed flag makes repeated calls harmless; the disposing argument is not
        /// consulted.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
