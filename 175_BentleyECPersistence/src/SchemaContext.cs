/*
 * Pairs a repository connection with an initially empty Hashtable; both are set once in the
 * constructor and handed out by reference for callers to share.
 */
using System.Collections;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Persistence
{
	internal class SchemaContext
	{
		
		RepositoryConnection connection;
		
		Hashtable schemaMap;

        public SchemaContext (RepositoryConnection connection)
		{
            // No null check, so a null connection is stored and returned as is.
            this.connection = connection;
            this.schemaMap = new Hashtable();			
		}

        public RepositoryConnection Connection
        {
            get { return this.connection; }
        }

        public Hashtable SchemaMap
        {
            get { return this.schemaMap; }
        }

	}

}
