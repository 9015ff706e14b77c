using System;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.EC.Plugin
{
    /// <summary>
    /// Base class for implementers of the RepositoryConnectionService alternate service provider. 
    /// </summary>
    /// <remarks>
    /// This class does most of the initialization that is required by the service to operate 
    /// properly, so it's mostly just a matter of implementing the service functionality 
    /// itself in a derived class. Note than an instance of the RepositoryConnectionProvider 
    /// provider must be returned from PlugInModule.GetProvider() for the service to work properly.
    /// </remarks>
    /// <seealso cref="Bentley.EC.Plugin.IPlugInModule.GetProvider"/>
    /// <seealso cref="ECProvider"/>
    public abstract class RepositoryConnectionProvider : ECProvider<RepositoryConnectionServicePolicy>
        {
        #region Methods that perform work of RepositoryConnectionService methods

        /// <summary>
        /// Returns the list of repositories this service provider knows about, which
        /// may be open or not.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        public abstract ICollection<RepositoryIdentifier> GetKnownRepositories (ECSession session,
                                                                               IExtendedParameters extendedParameters);

        /// <summary>
        /// Returns the list of open connections across all repositories known to this service provider.
        /// </summary>
        /// <param name="session"></param> 
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        public abstract ICollection<RepositoryConnection> GetOpenConnections (ECSession session,
                                                                             IExtendedParameters extendedParameters);

        /// <summary>
        /// Returns the list of open connections for a given repository. This is mostly useful
        /// to detect clients which did not correctly close one or more connections that they
        /// have left open in the repository.
        /// </summary>
        /// <param name="session"></param> 
        /// <param name="repository">The repository in question.</param> 
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        public abstract ICollection<RepositoryConnection> GetOpenConnections (ECSession session,
                                                                             RepositoryIdentifier repository,
                                                                             IExtendedParameters extendedParameters);

        /// <summary>
        /// Returns a (new) RepositoryIdentifier instance for the repository at the specified
        /// location. A repository identifier can be initialized to the state it would have 
        /// were a repository to be opened at a location, whether or not a repository was 
        /// actually at the in-memory identifiers location. Sufficient information is 
        /// returned in the identifier to perform a connection test on it. This is 
        /// primarily useful for service clients to use pre-defined repository connection
        /// strings.
        /// </summary>
        /// <param name="session"></param> 
        /// <param name="location"></param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        public abstract RepositoryIdentifier GetIdentifier (ECSession session, string location,
                                                           IExtendedParameters extendedParameters);

        /// <summary>
        /// Returns the list of property names and (optionally) default values that are 
        /// needed to create a repository connection using the Open() API.
        /// </summary>
        /// <param name="session"></param> 
        /// <param name="includeValues"></param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        public abstract ConnectionFormatInfo GetConnectionFormat (ECSession session, bool includeValues,
                                                                  IExtendedParameters extendedParameters);

        /// <summary>
        /// Returns the current state of the connection as it is represented by 
        /// the service provider. You can use this to confirm that your client
        /// still has a valid connection with which to operate against the repository.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        public abstract ConnectionState GetState (RepositoryConnection connection, IExtendedParameters extendedParameters);


        /// <summary>
        /// Opens a repository connection at the specified location, using the specified 
        /// connection properties, and returns a service connection identifier. Before you
        /// use the connection test the state of the connection with the GetState method,
        /// as you may have an invalid connection.
        /// </summary>
        /// <param name="session"></param> 
        /// <param name="location"></param>
        /// <param name="connectionInfo"></param>
        /// <param name="extendedParameters"></param>
        /// <returns></returns>
        public abstract RepositoryConnection Open (ECSession session, string location,
                                                  ConnectionInfo connectionInfo, IExtendedParameters extendedParameters);

        /// <summary>
        /// (Synchronously) closes a repository connection which the client no longer
        /// intends to use. Service providers must validate the connection parameter and
        /// reject attempts to close an invalid (deleted) connection. 
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="extendedParameters"></param>
        public abstract void Close (RepositoryConnection connection, IExtendedParameters extendedParameters);

        #endregion
        #region RepositoryConnectionProvider extra methods that perform work

        /// <summary>Returns the list of property names and (optionally) default values that are are needed to create a new repository.</summary>
        /// <param name="session">     The ECSession communicating with the service.</param>
        /// <param name="extendedParameters">      Any extended parameters to the service call</param>
        /// <returns>An IECClass that describes the properties needed to complete this service.</returns>
        public virtual ICollection<IECClass> GetCreationProperties (ECSession session, IExtendedParameters extendedParameters)
            {
            // The session is checked first because building the message below needs the session to
            // look up the plugin ID.
            if (null == session)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
                }
            // The default is to refuse, so providers that support repository creation must
            // override this. The message names the plugin taken from this provider's identifier.
            throw ThrowingPolicy.Apply(new NotSupportedException("Repository creation is not supported by " + this.GetECPluginIdentifier(session).ECPluginID));
            }

        /// <summary>Tries to create a new repository at a given location, using the supplied creationProperties.</summary>
        /// <param name="session">     The ECSession communicating with the service.</param>
        /// <param name="propertiesInstance"> The properties </param>
        /// <param name="extendedParameters">      Any extended parameters to the service call</param>
        /// <returns>A repository identifier.</returns>
        public virtual RepositoryIdentifier Create (ECSession session, IECInstance propertiesInstance, IExtendedParameters extendedParameters)
            {
            // Same rule as GetCreationProperties: a null session gives ArgumentNullException
            // rather than the not-supported error.
            if (null == session)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));
                }
            // Without an override, every call fails here. The propertiesInstance is never
            // inspected.
            throw ThrowingPolicy.Apply(new NotSupportedException("Repository creation is not supported by " + this.GetECPluginIdentifier(session).ECPluginID));
            }

        #endregion

        /// <summary>
        /// The protected constructor allows instances only through derived provider classes.
        /// </summary>
        protected RepositoryConnectionProvider ()
            {
            }
        }
}
