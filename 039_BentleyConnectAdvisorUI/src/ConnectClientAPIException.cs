/*
 * Wraps another exception together with one of the Type categories, so callers can branch on
 * GetExceptionType rather than on the inner exception's class; the message is the same fixed text
 * in every case.
 */
using System;

namespace Bentley.Connect.Advisor.UI
{
    public class ConnectClientAPIException : Exception
    {
        #region Type

        public enum Type
        {
            USER_NOT_LOGGED_IN, CLIENT_NOT_INSTALLED, CLIENT_NOT_RUNNING, USER_EULA_NOT_ACCEPTED, SERVICE_UNAVAILABLE
        }

        #endregion

        #region Members

        private Type m_Type;

        #endregion

        #region Ctor

        /// <summary>
        /// The inner exception is handed unchanged to the base class, so its details stay reachable
        /// through InnerException.
        /// </summary>
        public ConnectClientAPIException(Type type, Exception innerException) : base("Wrapper of true ConnectClientAPIException", innerException)
        {
            m_Type = type;
        }

        #endregion

        #region Methods

        public Type GetExceptionType()
        {
            return m_Type;
        }

        #endregion
    }
}
