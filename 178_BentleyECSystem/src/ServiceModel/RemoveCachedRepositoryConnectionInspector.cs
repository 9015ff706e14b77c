/*
 * Removes a repository connection from its session after an operation that takes it as an argument
 * has run. BeforeCall returns the first RepositoryConnection argument, which WCF passes to
 * AfterCall as correlationState. AfterCall then removes that connection's ConnectionID entry from
 * the connection's own Session.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Dispatcher;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.ECSystem.ServiceModel
    {
    class RemoveCachedRepositoryConnectionInspector : IParameterInspector
        {
        #region IParameterInspector Members

        public void AfterCall (String operationName, object[] outputs, object returnValue, object correlationState)
            {
            RepositoryConnection repositoryConnection = correlationState as RepositoryConnection;
            // A call with no connection argument leaves every session unchanged.
            if ( null == repositoryConnection )
                {
                return;
                }
            repositoryConnection.Session.Remove (repositoryConnection.ConnectionID);
            }

        public object BeforeCall (String operationName, object[] inputs)
            {
            foreach (object param in inputs)
                {
                if (param is RepositoryConnection)
                    {
                    return param;
                    }
                }
            return null;
            }

        #endregion
        }
    }
