/*
 * Stores the repository connections that a service operation returns in the session passed to it,
 * keyed by connection ID. BeforeCall returns the first ECSession argument, and WCF passes that
 * value to AfterCall as correlationState. AfterCall then stores a single returned connection, or
 * each connection in a returned sequence, under its ConnectionID.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Dispatcher;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.ECSystem.ServiceModel
    {
    class CacheReturnedRepositoryConnectionInspector : IParameterInspector
        {
        #region IParameterInspector Members

        public void AfterCall (String operationName, object[] outputs, object returnValue, object correlationState)
            {
            ECSession session = correlationState as ECSession;
            // A call with no session argument gets null as its state, so nothing is stored.
            if (null != session)
                {
                RepositoryConnection repositoryConnection = returnValue as RepositoryConnection;
                if (null != repositoryConnection)
                    {
                    session[repositoryConnection.ConnectionID] = repositoryConnection;
                    }
                else
                    {
                    // A return value that is neither a connection nor a sequence of connections is
                    // ignored, and the return value itself is never changed.
                    IEnumerable<RepositoryConnection> repositories = returnValue as IEnumerable<RepositoryConnection>;
                    if (null != repositories)
                        {
                        foreach (RepositoryConnection conn in repositories)
                            {
                            session[conn.ConnectionID] = conn;
                            }
                        }
                    }
                }
            }

        public object BeforeCall (String operationName, object[] inputs)
            {
            foreach (object param in inputs)
                {
                if (param is ECSession)
                    {
                    return param;
                    }
                }
            return null;
            }

        #endregion
        }
    }
