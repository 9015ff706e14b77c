/*
 * Replaces deserialized session and repository connection objects with the live instances already
 * held in this process. An ECSession is swapped for the registered session with the same ID, or a
 * new session is created under that ID if none exists. A RepositoryConnection is swapped for the
 * connection its session holds under the same ConnectionID. Any other object is returned
 * unchanged.
 */
using System;
using System.ServiceModel;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Server;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.Serialization;
using Bentley.Diagnostics;
using Bentley.Exceptions;

namespace Bentley.ECSystem.Extensibility
{
    internal class ECSystemObjectSurrogate : ObjectSurrogate
    {
        public override object GetObject(object obj, Type targetType)
        {
            Session.ECSession session = obj as Session.ECSession;
            if (session != null)
            {
                obj = Session.SessionManager.GetSession(session.ID);
                if (obj == null)
                {
                    // The new session reuses the incoming ID, so later lookups by that ID find it.
                    obj = SessionManager.CreateSession(false, session.ID);
                }
            }
            else
            {
                RepositoryConnection repositoryConnection = obj as RepositoryConnection;
                if (repositoryConnection != null)
                {
                    if (repositoryConnection.Session == null)
                        throw ThrowingPolicy.Apply(new EnvironmentalException("A RepositoryConnection was deserialized outside the context of an ECSession.  This is an invalid state."));

                    // If the session lacks this ID, the deserialized connection is kept as it is,
                    // unless this runs inside a hosted service call and the provider supports
                    // Openable, in which case it throws ClosedRepositoryException.
                    if (repositoryConnection.Session.Contains(repositoryConnection.ConnectionID))
                        obj = repositoryConnection.Session[repositoryConnection.ConnectionID];
                    else if (OperationContext.Current!= null && OperationContext.Current.Host != null) // ie - we're on the service side
                    {
                        var parameters = new string []{RepositoryConnectionServicePolicy.PolicyAssertionNames.Openable};
                        var policy = RepositoryConnectionServiceFactory.GetService().GetProviderPolicy(repositoryConnection.RepositoryIdentifier.ECPluginID, null, parameters);
                        if(policy.Openable.Supported)
                            throw ThrowingPolicy.Apply(new ClosedRepositoryException(string.Format(System.Globalization.CultureInfo.CurrentCulture, Bentley.ECSystem.Resources.LocalizedStrings.GetString("ClosedRepository"), repositoryConnection.DisplayLabel)));                    
                    }

                    // This runs for every connection that reaches here, whether it was swapped or
                    // kept.
                    RepositoryConnectionOperationExtension.Current = new RepositoryConnectionOperationExtension((Repository.RepositoryConnection)obj);
                }
            }
 
            return obj;
        }

    }
}
