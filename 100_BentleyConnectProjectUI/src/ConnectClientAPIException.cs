/*
 * Wraps a client API exception and tags it with a Type category that callers read through
 * GetExceptionType.
 */
using System;

namespace Bentley.Connect.Project.UI
{
    public class ConnectClientAPIException: Exception
    {
        public enum Type
        {
            USER_NOT_LOGGED_IN,
            CLIENT_NOT_INSTALLED,
            CLIENT_NOT_RUNNING,
            USER_EULA_NOT_ACCEPTED,
            SERVICE_UNAVAILABLE
        }

        private Type m_Type;
        /// <summary>
        /// The message is fixed, so the cause's details stay only in InnerException.
        /// </summary>
        public ConnectClientAPIException(Type type, Exception innerException ) 
            : base ("Wrapper of true ConnectClientAPIException", innerException)
        {
            m_Type = type;
        }

        public Type GetExceptionType()
        {
            return m_Type;
        }
    }
}
