using System;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// The <see cref="SchemaLocaterContext"></see> class that is used by the <see cref="ChangeSetSchemaReader"></see>
    /// to locate schemas if necessary
    /// </summary>
    public class RepositorySchemaLocaterContext : SchemaLocaterContext
        {
        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="connection">The connection to use.</param>
        public RepositorySchemaLocaterContext(RepositoryConnection connection)
            :this (PersistenceServiceFactory.GetService(), connection)
            {
            }
        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="service">The service to use.</param>
        /// <param name="connection">The connection to use.</param>
        public RepositorySchemaLocaterContext(PersistenceService service, RepositoryConnection connection)
            : base()
            {
            if (null == service)
                throw new ArgumentNullException ("service");
                
            if (null == connection)
                throw new ArgumentNullException("connection");

            Service = service;
            Connection = connection;

            // The service is registered as a schema locater, so schemas are resolved through it.
            Locaters.Add(Service);
            }

        /// <summary>
        /// The repository connection
        /// </summary>
        public RepositoryConnection Connection
            {
            get;
            private set;
            }


        /// <summary>
        /// The persistence service
        /// </summary>
        public PersistenceService Service
            {
            get;
            private set;
            }
        }
    }
