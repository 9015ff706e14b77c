/*
 * Two repository modules are defined here: one with a single fixed, read-only location, and one
 * that hands each operation to delegates or fixed values supplied at construction. Both validate a
 * location and, unless a handler takes over, find its identifier by exact ordinal match among the
 * base class's known repositories, returning null when none matches. Repository creation is
 * available only in the handler-based module, and only when both a creation-properties source and
 * a create handler are given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;

namespace Bentley.EC.PluginBuilder.Modules
  {
  internal sealed class DefaultRepositoryModule : BaseRepositoryModule
    {
    /// <summary>
    /// Repositories are cached globally, and the base is told that creation is off, so the base
    /// creation members are used.
    /// </summary>
    public DefaultRepositoryModule () : base(KnownRepositoryCaching.Global, false)
      {
      }

    public override RepositoryIdentifier GetRepositoryIdentifier (ECSession session, string location, IExtendedParameters extendedParameters)
      {
      // A null, empty or whitespace location throws before any lookup.
      ArgumentChecker.ThrowIfNullOrWhiteSpace (location, "location");
      ICollection<RepositoryIdentifier> knownRepositories = GetKnownRepositories (session, extendedParameters);
      // Ordinal comparison is case-sensitive, so "Repo" does not match a known repository at
      // "repo".
      RepositoryIdentifier repositoryIdentifier = knownRepositories.FirstOrDefault (repositoryIdentifier2 => string.Equals (location, repositoryIdentifier2.Location, StringComparison.Ordinal));
      if (repositoryIdentifier != null)
        {
        return repositoryIdentifier;
        }
      return null;
      }

    public override LocationFormatInfo GetLocationFormat (ECSession session)
      {
      // A new object is built on every call, with the fixed location "-" that callers cannot edit.
      return new LocationFormatInfo
      {
      DefaultLocation = "-",
      IsReadOnly = true
      };
      }

    protected override IEnumerable<RepositoryIdentifier> DiscoverRepositories (ECSession session, IExtendedParameters extendedParameters)
      {
      LocationFormatInfo locationFormat = GetLocationFormat (session);
      bool? isReadOnly;
      // A null IsReadOnly counts as not read-only. With the default format, one identifier is
      // yielded, using "-" both as location and as the second constructor value.
      if (locationFormat != null && (isReadOnly = locationFormat.IsReadOnly).HasValue && locationFormat.IsReadOnly.Value && !string.IsNullOrWhiteSpace (locationFormat.DefaultLocation))
        {
        yield return new RepositoryIdentifier (base.ParentECPlugin.ECPluginId, locationFormat.DefaultLocation, locationFormat.DefaultLocation, string.Empty, null);
        }
      }
    }

  internal sealed class HandlerBasedRepositoryModule : BaseRepositoryModule
    {
    private readonly GetLocationFormatHandler m_getLocationFormatHandler;
    private readonly LocationFormatInfo m_singleLocationFormatInfo;
    private readonly GetRepositoryIdentifierHandler m_getRepositoryIdentifierHandler;
    private readonly DiscoverRepositoriesHandler m_discoverRepositoriesHandler;
    private readonly GetCreationPropertiesHandler m_creationPropertiesHandler;
    private readonly ICollection<IECClass> m_creationProperties;
    private readonly CreateRepositoryHandler m_createHandler;

    /// <summary>
    /// The base creation flag is true only when both the creation-properties handler and the create
    /// handler are non-null.
    /// </summary>
    public HandlerBasedRepositoryModule (GetLocationFormatHandler locationFormatFactory, KnownRepositoryCaching repositoryCachingMode = KnownRepositoryCaching.Global, GetRepositoryIdentifierHandler getRepositoryIdentifierHandler = null, DiscoverRepositoriesHandler repositoryDiscoveryHandler = null, GetCreationPropertiesHandler creationPropertiesHandler = null, CreateRepositoryHandler createHandler = null) : base(repositoryCachingMode, creationPropertiesHandler != null && createHandler != null)
      {
      m_getLocationFormatHandler = locationFormatFactory;
      m_getRepositoryIdentifierHandler = getRepositoryIdentifierHandler;
      m_discoverRepositoriesHandler = repositoryDiscoveryHandler;
      m_creationPropertiesHandler = creationPropertiesHandler;
      m_createHandler = createHandler;
      }

    /// <summary>
    /// A fixed format and a fixed class collection replace the two factory delegates. The same
    /// two-value rule decides the base creation flag.
    /// </summary>
    public HandlerBasedRepositoryModule (LocationFormatInfo locationFormatInfo, KnownRepositoryCaching repositoryCachingMode = KnownRepositoryCaching.Global, GetRepositoryIdentifierHandler getRepositoryIdentifierHandler = null, DiscoverRepositoriesHandler repositoryDiscoveryHandler = null, ICollection<IECClass> creationProperties = null, CreateRepositoryHandler createHandler = null) : base(repositoryCachingMode, creationProperties != null && createHandler != null)
      {
      m_singleLocationFormatInfo = locationFormatInfo;
      m_getRepositoryIdentifierHandler = getRepositoryIdentifierHandler;
      m_discoverRepositoriesHandler = repositoryDiscoveryHandler;
      m_creationProperties = creationProperties;
      m_createHandler = createHandler;
      }

    public override LocationFormatInfo GetLocationFormat (ECSession session)
      {
      // The delegate is called with this module and the session on every request. With this
      // constructor, the fixed format field stays null.
      if (m_getLocationFormatHandler != null)
        {
        return m_getLocationFormatHandler (this, session);
        }
      return m_singleLocationFormatInfo;
      }

    public override RepositoryIdentifier GetRepositoryIdentifier (ECSession session, string location, IExtendedParameters extendedParameters)
      {
      ArgumentChecker.ThrowIfNullOrWhiteSpace (location, "location");
      // A supplied handler replaces the known-repository lookup entirely, but the location is
      // still validated first.
      if (m_getRepositoryIdentifierHandler != null)
        {
        return m_getRepositoryIdentifierHandler (this, session, location, extendedParameters);
        }
      ICollection<RepositoryIdentifier> knownRepositories = GetKnownRepositories (session, extendedParameters);
      RepositoryIdentifier repositoryIdentifier = knownRepositories.FirstOrDefault (repositoryIdentifier2 => string.Equals (location, repositoryIdentifier2.Location, StringComparison.Ordinal));
      return repositoryIdentifier;
      }

    protected override IEnumerable<RepositoryIdentifier> DiscoverRepositories (ECSession session, IExtendedParameters extendedParameters)
      {
      // Without a handler, null is returned.
      if (m_discoverRepositoriesHandler != null)
        {
        return m_discoverRepositoriesHandler (this, session, extendedParameters);
        }
      return null;
      }

    public override ICollection<IECClass> GetCreationProperties (ECSession session, IExtendedParameters extendedParameters)
      {
      // When creation was not enabled at construction, the base behaviour is used unchanged.
      if (!base.SupportsCreation)
        {
        return base.GetCreationProperties (session, extendedParameters);
        }
      // The handler wins over the fixed collection. Only one of the two is set, depending on the
      // constructor used.
      if (m_creationPropertiesHandler != null)
        {
        return m_creationPropertiesHandler (session, extendedParameters);
        }
      return m_creationProperties;
      }

    public override RepositoryIdentifier Create (ECSession session, IECInstance creationParameters, IExtendedParameters extendedParameters)
      {
      if (!base.SupportsCreation)
        {
        return base.Create (session, creationParameters, extendedParameters);
        }
      if (m_createHandler != null)
        {
        return m_createHandler (session, creationParameters, extendedParameters);
        }
      // Reached only when creation is enabled but no create handler was stored. The exception
      // passes through ThrowingPolicy.Apply before it is thrown.
      throw ThrowingPolicy.Apply(new FailedToCreateException());
      }
    }
  }
