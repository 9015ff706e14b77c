using System;
using System.Collections.Generic;
using System.Collections;
using System.Security.Principal;
using System.ServiceModel;

using Bentley.Common;
using Bentley.Logging;
using Bentley.Exceptions;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.Extensibility;
using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.EC.Plugin;
using System.ServiceModel.Dispatcher;
using Bentley.ECSystem.ServiceModel;


namespace Bentley.ECSystem.Repository
    {
    /// <summary>
    /// Contains the methods for creating new instances of the service.
    /// </summary>
    public class RepositoryConnectionServiceFactory:
        ECServiceFactory <RepositoryConnectionService, RepositoryConnectionServicePolicy, RepositoryConnectionProvider>
        {
        /// <summary>
        /// Private so callers go through the static GetService and GetPrivateService methods.
        /// </summary>
        private RepositoryConnectionServiceFactory ()
            {
            }

        // Register the in-process implementation
        static RepositoryConnectionServiceFactory ()
            {
            // Runs once, before the first static member is used, so the in-process implementation
            // is registered before GetService can resolve one.
            RegisterServiceImplementation (typeof (RepositoryConnectionServiceInProcess), true);
            }

        public static RepositoryConnectionService GetService ()
            {
            return ECServiceFactory<RepositoryConnectionService, RepositoryConnectionServicePolicy, RepositoryConnectionProvider>.GetService ();
            }
        
        
        /// <summary>
        /// Gets an instance of the RepositoryConnectionService while specifying the list of provider types to use. This allows the repository
        /// connections and other server side OMs (Access Manager, for example) to work full strength with a custom set of providers.
        /// </summary>
        /// <param name="providers">A list of providers loaded by the caller.</param>
        /// <returns></returns>
        public static RepositoryConnectionService GetPrivateService (IList<RepositoryConnectionProvider> providers)
            {
            if (providers == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("providers"));

            // Each call builds a new service instance over the given providers; this bypasses the
            // registered factory lookup and any shared instance.
            return new RepositoryConnectionServiceInProcess (providers);
            }

        } // endof class RepositoryConnectionServiceFactory

    #region implementation of the service class

    /// <summary>
    /// Implements the WCF service. The service is accessed through an instance of ECService, obtained from ECSessionFactory
    /// or one of its derived classes.
    /// 
    /// This implementation class has InstanceContextMode set to Single and ConcurrencyMode to Multiple.
    /// 
    /// </summary>
    [ServiceBehavior (InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    [ChannelInitializerBehavior ()]
    [LocalizationBehavior ()]
    [ErrorHandlerBehavior ()]
    internal class RepositoryConnectionServiceInProcess : RepositoryConnectionService, IRepositoryConnectionServiceContract
        {
        public RepositoryConnectionServiceInProcess () : base ()
            { }

        /// <summary>
        /// Constructor that allows the specification of providers to use, besides the ones in the providers directory.
        /// This is useful in the case of using the InProcess implementation of the RepositoryConnectionService. For other
        /// implementations (WCF Service or Native Proxy), only the providers that have been loaded into the service itself can be used.
        /// </summary>
        /// <param name="providers"></param>
        public RepositoryConnectionServiceInProcess (IList<RepositoryConnectionProvider> providers) : base (providers) { }

        #region Implementation of ECServicePolicy methods
        public override RepositoryConnectionServicePolicy DefaultPolicy
            {
            get { return RepositoryConnectionServicePolicy.DefaultPolicy; }
            }


        #endregion Implementation of ECServicePolicy methods

        #region Implementation of IRepositoryConnectionService methods

        /// <summary>
        /// Gets all the RepositoryIdentifier for all the repositories currently known or recognized by the providers (aggregate all
        /// known repositories from all providers).
        /// </summary>
        /// <param name="session"></param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="session"/> is null.</exception>
        public override ICollection<RepositoryIdentifier> GetKnownRepositories(ECSession session, IExtendedParameters extendedParameters)
            {
            if (session == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));

            List<RepositoryIdentifier> knownRepositories = new List<RepositoryIdentifier> ();

            // This is a set of provider ids that IF there is a custom provider implementation in the session object
            // for that particular provider type, we pass that. If there are no providers in the session object, we
            // simply take all discovered providers. 
            ICollection<string> providerIDs = this.FilterProviderCollection (extendedParameters);

            foreach (string providerID in providerIDs)
                {
                // Gets the repositories for this provider, add them to the master list of repositories only
                // if the provider returns non-null
                ICollection<RepositoryIdentifier> providerRepositories
                    = GetProviderInstance (providerID).GetKnownRepositories (session, extendedParameters);

                // A null result from a provider is skipped, so one silent provider does not fail
                // the whole aggregate; duplicates across providers are kept.
                if (providerRepositories != null)
                    knownRepositories.AddRange (providerRepositories);
                }

            return knownRepositories;
            } // endof GetKnownRepositories

        /// <summary>
        /// Gets all the RepositoryIdentifier for all the repositories currently known or recognized by the specify provider.
        /// identified by the string provider ID.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="pluginID"></param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        public override ICollection<RepositoryIdentifier> GetKnownRepositories (ECSession session, string pluginID, IExtendedParameters extendedParameters)
            {
            if (session == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));

            RepositoryConnectionProvider provider
                = GetProviderInstance (pluginID);
            // An unknown plug-in ID throws rather than returning an empty list, so callers can
            // tell "no such provider" from "no repositories".
            if (provider == null)
                throw ThrowingPolicy.Apply (new ProviderNotFoundException (pluginID));

            ICollection<RepositoryIdentifier> knownRepositories =
                provider.GetKnownRepositories (session, extendedParameters);

            if (knownRepositories == null)
                return new List<RepositoryIdentifier> (); // because GetCachedResult in the inspector doesn't usually like nulls

            return knownRepositories;
            } // endof GetKnownRepositories

        /// <summary>
        /// Gets all the open RepositoryConnection instances known to this session. Use this method
        /// to reconcile open repository connections. Use this method if a repository connection
        /// is lost and must be re-acquired after network or server restart event.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="session"/> is null.</exception>
        [AddServerParameterInspectorBehavior (typeof (CacheReturnedRepositoryConnectionInspector))]
        public override ICollection<RepositoryConnection> GetOpenConnections (ECSession session, IExtendedParameters extendedParameters)
            {
            if (session == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));

            List<RepositoryConnection> connections = new List<RepositoryConnection> ();

            // This is a set of provider ids that IF there is a custom provider implementation in the session object
            // for that particular provider type, we pass that. If there are no providers in the session object, we
            // simply take all discovered providers. 
            ICollection<string> providerIDs = this.FilterProviderCollection (extendedParameters);

            // The filter is optional; when the extended parameters carry none, every connection
            // from every provider is returned.
            RepositoryConnectionFilter filter = null;
            RepositoryConnectionFilter.TryGetFrom (extendedParameters, out filter);

            foreach (string providerID in providerIDs)
                {
                // Gets the repositories for this provider, add them to the master list of repositories only
                // if the provider returns non-null
                ICollection<RepositoryConnection> providerConnections
                    = GetProviderInstance (providerID).GetOpenConnections (session, extendedParameters);

                if (providerConnections != null)
                    {
                    if (filter != null)
                        {
                        // Repository Browsers provide filters, which iterate the returned connections
                        // to determine which ones to show.
                        foreach (RepositoryConnection conn in providerConnections)
                            {
                            // The filter is applied per connection, after each provider has
                            // returned its list.
                            if (filter.IsVisible (conn))
                                { connections.Add (conn); }
                            }
                        }
                    else
                        {
                        connections.AddRange (providerConnections);
                        }
                    }
                }

            return connections;
            } // endof GetOpenConnections

        /// <summary>
        /// Gets all the open RepositoryConnections for a specified provider.
        /// identified by the string provider ID.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="pluginID"></param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        [AddServerParameterInspectorBehavior (typeof (CacheReturnedRepositoryConnectionInspector))]
        public override ICollection<RepositoryConnection> GetOpenConnections (ECSession session, string pluginID, IExtendedParameters extendedParameters)
            {
            if (session == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));

            RepositoryConnectionProvider provider
                = GetProviderInstance (pluginID);
            if (provider == null)
                throw ThrowingPolicy.Apply (new ProviderNotFoundException (pluginID));

            ICollection<RepositoryConnection> connections
                = provider.GetOpenConnections (session, extendedParameters);

            if (connections == null)
                return new List<RepositoryConnection> (); // because GetCachedResult in the inspector doesn't usually like nulls

            return connections;
            } // endof GetOpenConnections

        /// <summary>
        /// Gets the Open RepositoryConnection for a repository.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="repository"></param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="session"/> is null, or if <paramref name="repository"/> is null.</exception>
        [AddServerParameterInspectorBehavior (typeof (CacheReturnedRepositoryConnectionInspector))]
        public override ICollection<RepositoryConnection> GetOpenConnections (ECSession session, RepositoryIdentifier repository, IExtendedParameters extendedParameters)
            {
            if (session == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
            // The repository's plug-in ID chooses the provider, so a repository from an unloaded
            // provider throws ProviderNotFoundException.
            if (repository == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("repository"));

            RepositoryConnectionProvider provider
                = GetProviderInstance (repository.ECPluginID);
            if (provider == null)
                throw ThrowingPolicy.Apply (new ProviderNotFoundException (repository.ECPluginID));

            ICollection<RepositoryConnection> connections
                = provider.GetOpenConnections (session, repository, extendedParameters);

            if (connections == null)
                return new List<RepositoryConnection> (); // because GetCachedResult in the inspector doesn't usually like nulls

            return connections;
            } // endof GetOpenConnections
          
        /// <summary>
        /// Gets the RepositoryIdentifier for a repository location (physical path). If the supplied location
        /// is not compatible with the SDQ of any provider, null is returned. If the supplied location is COMPATIBLE with 
        /// the SDQ of a provider, the provider's GetRepositoryIdentifier is called with it and that RESULT is returned. That
        /// method can still return null if the format of the location is un-recognized by the provider.
        /// 
        /// </summary>
        /// <param name="session"></param>
        /// <param name="pluginID"></param>
        /// <param name="location"></param>
        /// <param name="extendedParameters"></param>        
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="session"/> is null, or if <paramref name="location"/> is null.</exception>
        public override RepositoryIdentifier GetIdentifier (ECSession session, string pluginID, string location, IExtendedParameters extendedParameters)
            {
            if (session == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
            if (location == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("location"));

            // Pluing ID is optional
            if (pluginID == null)
                {
                // Get the list of compatible plug-ins - others cannot possibly recognize our connection location.
                ICollection<string> compatiblePluginIds = FilterProviderCollection (extendedParameters);

                // Ask each compatibe plugin to recognize the format
                foreach (string compatiblePluginId in compatiblePluginIds)
                    {
                    RepositoryIdentifier identifier
                        // Note: doesn't need to forward policies.
                        = GetProviderInstance (compatiblePluginId).GetIdentifier (session, location, extendedParameters);

                    if (identifier != null)
                        return identifier;
                    }
                // Null when no provider recognizes the location; no exception is thrown for an
                // unrecognized format.
                return null;
                }
            else // Plugin-Specific Delegation
                {
                RepositoryConnectionProvider provider
                    = GetProviderInstance (pluginID);
                if (provider == null)
                    throw ThrowingPolicy.Apply (new ProviderNotFoundException (pluginID));
                return GetProviderInstance (pluginID).GetIdentifier (session, location, extendedParameters);
                }
            }

        /// <exception cref="ArgumentNullException">Thrown if <paramref name="session"/> is null.</exception>
        public override ConnectionFormatInfo GetConnectionFormat (ECSession session, string pluginID, bool includeValues, IExtendedParameters extendedParameters)
            {
            if (session == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));

            RepositoryConnectionProvider provider
                = GetProviderInstance (pluginID);
            if (provider == null)
                throw ThrowingPolicy.Apply (new ProviderNotFoundException (pluginID));
            return provider.GetConnectionFormat (session, includeValues, extendedParameters);
            }

        /// <summary>
        /// Gets the state of a repository connection.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        public override ConnectionState GetState (RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            if (connection == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            // Both checks run before the provider lookup, because the plug-in ID comes from the
            // connection's identifier and the provider needs the session.
            if (connection.Session == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection", "connection.Session can not be null"));
            if (connection.RepositoryIdentifier == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection", "connection.RepositoryIdentifier can not be null"));

            RepositoryConnectionProvider provider
                = GetProviderInstance (connection.RepositoryIdentifier.ECPluginID);
            if (provider == null)
                throw ThrowingPolicy.Apply (new ProviderNotFoundException (connection.RepositoryIdentifier.ECPluginID));

            return provider.GetState (connection, extendedParameters);
            }

        /// <summary>
        /// Opens a connection to the specified repository.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="repository"></param>
        /// <param name="connectionInfo"></param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="session"/> or <paramref name="repository"/> are null.</exception>
        /// <exception cref="FailedToOpenException">Thrown if the attempt to open the repository failed.</exception>
        [AddServerParameterInspectorBehavior (typeof (CacheReturnedRepositoryConnectionInspector))]
        public override RepositoryConnection Open (ECSession session, RepositoryIdentifier repository, ConnectionInfo connectionInfo, IExtendedParameters extendedParameters)
            {
            if (repository == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("repository"));
            if (repository.ECPluginID == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("repository", "repository.ECPluginID can not be null"));

            // Location may be null here; the overload below then throws ArgumentNullException for
            // "location".
            return this.Open (session, repository.ECPluginID, repository.Location, connectionInfo, extendedParameters);
            }

        /// <summary>
        /// Opens a connection to the specified repository.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="pluginID"></param>
        /// <param name="location"></param>
        /// <param name="connectionInfo"></param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="session"/> or <paramref name="location"/> are null.</exception>
        /// <exception cref="FailedToOpenException">Thrown if the attempt to open the repository failed.</exception>
        [AddServerParameterInspectorBehavior (typeof (CacheReturnedRepositoryConnectionInspector))]
        public override RepositoryConnection Open (ECSession session, string pluginID, string location, ConnectionInfo connectionInfo, IExtendedParameters extendedParameters)
            {
            if (session == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
            if (location == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("location"));

            RepositoryConnectionProvider provider = GetProviderInstance (pluginID);
            if (provider == null)
                throw ThrowingPolicy.Apply (new ProviderNotFoundException (pluginID));
            
            string openFailureMessage = null;
            int openFailureCode = 0;
            RepositoryConnection connection = null;
            try
                {
                OpenConnectionPreEvent preEvent = new OpenConnectionPreEvent (session, location);
                // A result of 0 from the pre-event hooks is taken as a veto, and the open fails
                // before the provider is called.
                int numPossibleCancel = preEvent.Trigger (false, EventHookManager.TriggerEventFlags.AggragateZero);

                if (numPossibleCancel == 0)
                    {                        
                    // A veto is reported as a FailedToOpenException with code 0 and an empty
                    // message when the hook gave none; the catch below still records it so the
                    // post-event sees the failure.
                    throw ThrowingPolicy.Apply (new FailedToOpenException (new RepositoryIdentifier (pluginID, location, null, null, null), (preEvent.FailureMessage == null ? "" : preEvent.FailureMessage), 0));
                    }

                // Required: call the provider's Open method
                connection = provider.Open (session, location, connectionInfo, extendedParameters);
                }
            catch (FailedToOpenException ex)
                {
                openFailureMessage = ex.Message;
                // Only FailedToOpenException carries a provider error code; any other exception is
                // reported with code 0.
                openFailureCode = ex.ErrorCode;

                throw;
                }
            catch (Exception ex)
                {
                openFailureMessage = ex.Message;
                openFailureCode = 0;

                throw;
                }
            finally
                {
                // Runs on success and failure alike, so subscribers always get exactly one
                // post-event per attempt that got past the provider lookup.
                OpenConnectionPostEvent postEvent;
                if (connection != null)
                    postEvent = new OpenConnectionPostEvent (session, connection);
                else
                    postEvent = new OpenConnectionPostEvent (session, openFailureMessage, openFailureCode);
                postEvent.Trigger (false);
                }

            return connection;
            } // endof Open

        /// <summary>
        /// Closes the connection. This operation only causes the closure of an EC connection without closing the underlying communications.
        /// For example, in case of a WCF service to the EC Repository connection daemon, the only connection being closed is the one to the EC
        /// Repository. The connection to the daemon will remain open. To close the latter, call the Close() method of ECSessionFactory class.
        ///
        /// In the case where no underlying connection is being used, this operation is equivalent to a call to EndUpdateBatches. However, in this
        /// case the management of a transaction scope is more localized.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="extendedParameters"></param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="connection"/> or <paramref name="connection.Session"/> are null.</exception>
        [AddServerParameterInspectorBehavior (typeof (RemoveCachedRepositoryConnectionInspector))]
        public override void Close (RepositoryConnection connection, IExtendedParameters extendedParameters)
            {
            if (connection == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection"));

            if (connection.Session == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("connection", "connection.Session can not be null"));

            // Unlike GetState, RepositoryIdentifier is not checked for null first.
            RepositoryConnectionProvider provider = GetProviderInstance (connection.RepositoryIdentifier.ECPluginID);
            if (provider == null)
                throw ThrowingPolicy.Apply (new ProviderNotFoundException (connection.RepositoryIdentifier.ECPluginID));

            // Fire EB event
            CloseConnectionPreEvent preEvent = new CloseConnectionPreEvent (connection.Session, connection);
            // The pre-event fires before the provider closes the connection, so handlers can still
            // use it; if the provider's Close throws, the post-event never fires.
            preEvent.Trigger (false);

            // Required: call the provider's Close method
            provider.Close (connection, extendedParameters);

            // Fire EB event
            CloseConnectionPostEvent postEvent = new CloseConnectionPostEvent (connection.Session, connection);
            postEvent.Trigger (false);
            }

        public override ICollection<IECClass> GetCreationProperties (ECSession session, String pluginID, IExtendedParameters extendedParameters)
            {
            if (session == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
            
            RepositoryConnectionProvider provider = GetProviderInstance (pluginID);
            if (provider == null)
                throw ThrowingPolicy.Apply (new ProviderNotFoundException (pluginID));

            return provider.GetCreationProperties (session, extendedParameters);
            }



        public override RepositoryIdentifier Create (ECSession session, String pluginID, IECInstance propertiesInstance, IExtendedParameters extendedParameters)
            {
            if (session == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("session"));
            
            RepositoryConnectionProvider provider = GetProviderInstance (pluginID);
            if (provider == null)
                throw ThrowingPolicy.Apply (new ProviderNotFoundException (pluginID));
            
            // A FailedToCreateException may be raised here by the provider; this method neither
            // catches nor wraps it.
            return provider.Create ( session, propertiesInstance, extendedParameters );
            }

        #endregion Implementation of IRepositoryConnectionService methods
        } // endof class RepositoryConnectionServiceInProcess

    #endregion
    } // endof namespace Bentley.ECSystem.Repository
