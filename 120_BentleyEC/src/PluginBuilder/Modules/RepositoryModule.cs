using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;
using System;
using System.Collections.Generic;

namespace Bentley.EC.PluginBuilder.Modules
    {
    /// <summary>
    /// Represents an application-specific repository module.
    /// Derive from this class to implement an application-specific repository module,
    /// which supports a specific set of repositories.
    /// </summary>
    public abstract class RepositoryModule : ECModule
        {
        /// <summary>
        /// Gets the known repositories for a specific session.
        /// </summary>
        /// <param name="session">The ECSession.</param>
        /// <param name="extendedParameters">The optional extended parameters object</param>
        /// <returns>Known repositories as <see cref="RepositoryIdentifier" /> object.</returns>
        public abstract ICollection<RepositoryIdentifier> GetKnownRepositories (ECSession session, IExtendedParameters extendedParameters);

        /// <summary>
        /// Gets an object that describes the required format for a location string used in obtaining a RepositoryIdentifier.
        /// </summary>
        /// <param name="session">The ECSession.</param>
        /// <returns>Location format.</returns>
        public abstract LocationFormatInfo GetLocationFormat (ECSession session);

        /// <summary>
        /// Gets or creates a repository identifier for the specified session and location.
        /// </summary>
        /// <param name="session">The ECSession.</param>
        /// <param name="location">A string that identifies the repository location (for example, a file name, URL). The format of the location is determined by GetRepositoryLocationFormat.</param>
        /// <param name="extendedParameters">The optional extended parameters object</param>
        /// <returns>Repository identifier.</returns>
        public abstract RepositoryIdentifier GetRepositoryIdentifier (ECSession session, string location, IExtendedParameters extendedParameters);

        /// <summary>
        /// Called when a repository has been verified.
        /// </summary>
        /// <param name="session">The ECSession.</param>
        /// <param name="repository">The repository identifier.</param>
        public abstract void RepositoryVerified (ECSession session, RepositoryIdentifier repository);

        /// <summary>
        /// Called when the verified existence of a repository has been invalidated.
        /// Repositories are invalidated when a repository has been deleted or if a RepositoryException was thrown while attempting to connect to the repository.
        /// </summary>
        /// <param name="session">The ECSession.</param>
        /// <param name="repository">The repository identifier.</param>
        public abstract void RepositoryInvalidated (ECSession session, RepositoryIdentifier repository);

        /// <summary>
        /// Gets the additional creation properties.
        /// </summary>
        /// <param name="session">The ECSession.</param>
        /// <param name="extendedParameters">The optional extended parameters object</param>
        /// <returns>Additional creation properties as IECClass.</returns>
        /// <exception cref="System.NotSupportedException">Provider does not support creation.</exception>
        public virtual ICollection<IECClass> GetCreationProperties (ECSession session, IExtendedParameters extendedParameters)
            {
            // The base class does not support repository creation; modules that support it
            // override this together with Create.
            throw ThrowingPolicy.Apply(new NotSupportedException("Provider does not support creation."));
            }

        /// <summary>
        /// Creates a repository identifier from creation properties.
        /// </summary>
        /// <param name="session">The ECSession.</param>
        /// <param name="creationParameters">The instance providing the creation parameters.</param>
        /// <param name="extendedParameters">The optional extended parameters object.</param>
        /// <returns>Repository identifier.</returns>
        /// <exception cref="System.NotSupportedException">Provider does not support creation.</exception>
        public virtual RepositoryIdentifier Create (ECSession session, IECInstance creationParameters, IExtendedParameters extendedParameters)
            {
            // Should be overridden together with GetCreationProperties, because creation uses
            // those properties.
            throw ThrowingPolicy.Apply(new NotSupportedException("Provider does not support creation."));
            }
        }
    }
