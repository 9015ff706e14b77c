/*
 * Maps an object that was just deserialized to the live object of this process. An ECSession
 * becomes the registered session with the same ID, which is created if absent. A
 * RepositoryConnection becomes the connection its session already holds under the same ID, and the
 * result is set as the current operation's connection. Other objects pass through unchanged.
 */
using System;
using System.ServiceModel;
using Bentley.ECSystem;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.Logging;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.ServiceModel;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;
using Bentley.Serialization;
using System.Globalization;

namespace Bentley.ECSystem.Extensibility
{
    internal class ECSystemObjectSurrogate : ObjectSurrogate
    {
        public override object GetObject(object obj, Type targetType)
        {
            if(obj is ECSession)
            {
                ECSession session = (ECSession)obj;           
                // Only the ID of the deserialized session is used; the instance itself is
                // replaced.
                obj = SessionManager.GetSession(session.ID);
                if (obj == null)
                {
                    // Registers an unsynchronized session under the incoming ID, so later lookups
                    // with that ID find it.
                    obj = SessionManager.CreateSession(false, session.ID);
                }
            }
            else if(obj is RepositoryConnection)
            {
                RepositoryConnection connection = (RepositoryConnection)obj;

                if (connection.Session == null)
                {
                    throw ThrowingPolicy.Apply(new EnvironmentalException("A RepositoryConnection was deserialized outside the context of an ECSession.  This is an invalid state."));
                }
                if (connection.Session.Contains(connection.ConnectionID))
                {
                    obj = connection.Session[connection.ConnectionID];
                }
                else if (OperationContext.Current != null && OperationContext.Current.Host != null)
                {
                    // Reached only inside a hosted service operation; if the provider's
                    // repositories are openable, a missing connection is reported as closed,
                    // otherwise the deserialized copy is kept.
                    string[] policyNames = new string[] { RepositoryConnectionServicePolicy.PolicyAssertionNames.Openable };

                    RepositoryConnectionServicePolicy policy = RepositoryConnectionServiceFactory.GetService().GetProviderPolicy(connection.RepositoryIdentifier.ECPluginID, null, policyNames);

                    if (policy.Openable.Supported)
                    {
                        throw ThrowingPolicy.Apply(new ClosedRepositoryException(string.Format(CultureInfo.CurrentCulture, Resources.LocalizedStrings.GetString("ClosedRepository"), connection.DisplayLabel)));
                    }
                    
                }

                // Uses whichever connection obj now holds, live or deserialized.
                RepositoryConnectionOperationExtension.Current = new RepositoryConnectionOperationExtension((RepositoryConnection)obj);
            }
            
            return obj;
        }
    }
}
