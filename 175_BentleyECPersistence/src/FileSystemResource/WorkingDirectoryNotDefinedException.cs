using System;
using System.Security.Permissions;
using System.Runtime.Serialization;

using Bentley.Exceptions;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Persistence.FileSystemResource
{
    /// <summary>
    /// This exception is thrown whenever an operation of retrieving the working directory is attempted
    /// and has failed for whatever reason.
    /// </summary>
    [Serializable]
    public class WorkingDirectoryNotDefinedException : EnvironmentalException
    {
        private RepositoryConnection m_connection;

        /// <summary>
        /// </summary>
        public WorkingDirectoryNotDefinedException()
            : base("Working directory not defined") {}

        /// <summary>
        /// </summary>
        /// <param name="message"></param>
        public WorkingDirectoryNotDefinedException(string message)
            : base(message) {}

        /// <summary>
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public WorkingDirectoryNotDefinedException(string message, Exception innerException)
            : base(message, innerException) {}

        /// <summary>
        /// </summary>
        /// <param name="connection"></param>
        public WorkingDirectoryNotDefinedException(RepositoryConnection connection)
            :base("Working directory not defined")
        {
            m_connection = connection;
        }

        /// <summary>
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="innerException"></param>
        public WorkingDirectoryNotDefinedException(RepositoryConnection connection, Exception innerException)
            : base("Working directory not defined", innerException)
        {
            m_connection = connection;
        }

        /// <summary>
        /// Serialization constructor used during remoting.
        /// </summary>
        /// <param name="serializationInfo"></param>
        /// <param name="streamingContext"></param>
        protected WorkingDirectoryNotDefinedException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
            m_connection = (RepositoryConnection) serializationInfo.GetValue("connection", typeof (RepositoryConnection));
        }

        /// <summary>
        /// Used to serialize this object across appdomain boundries.
        /// </summary>
#if !DotNetCore
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
#endif
        public override void GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            info.AddValue("connection", this.Connection);
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Gets the user specified connection that did not have a working directory set.
        /// </summary>
        public RepositoryConnection Connection
        {
            get { return m_connection; }
        }
    }

    [Serializable]
        public class SharedRootNotDefinedException : EnvironmentalException
        {
            public SharedRootNotDefinedException()
                : base("SharedRootNotDefinedException") 
                {}

            public SharedRootNotDefinedException(string message)
                : base(message) 
                {}

            public SharedRootNotDefinedException(string message, System.Exception innerException)
                : base(message, innerException)
                {}

            protected SharedRootNotDefinedException(System.Runtime.Serialization.SerializationInfo serializationInfo,
                        System.Runtime.Serialization.StreamingContext streamingContext)
                : base(serializationInfo, streamingContext)
                { }
        
        }
}
