#region using

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Configuration;
using Bentley.Collections;
using Bentley.Exceptions;

#endregion
namespace Bentley.EC.Plugin
    {
    /// <summary>
    /// Abstract implementation of IECProvider.
    /// </summary>
    /// <typeparam name="TServicePolicy"></typeparam>
    public abstract class ECProvider<TServicePolicy> : IECProvider
        where TServicePolicy : ECPolicy, new()
        {
        /// <summary>
        /// The priority is read from configuration lazily on first access, unless a value has
        /// already been set.
        /// </summary>
        private int m_priority;
        private bool m_priorityDefined = false;
        
        #region IECProvider Members

        /// <summary>
        /// Get the ECPluginIdentifier for the IECProvider.
        /// </summary>
        /// <param name="session"></param>
        public abstract ECPluginIdentifier GetECPluginIdentifier (ECSession session);

        /// <summary>
        /// Get all policy assertions that you can.
        /// </summary>
        /// <param name="policy">The policy object that policy assertions are to be included.</param>
        /// <param name="policyAssertions">The list of policy assertion names to include the policy of.</param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        public virtual void GetProviderPolicy (TServicePolicy policy, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            }

        /// <summary>
        /// Get policy assertions for a repository.
        /// </summary>
        /// <param name="policy"></param>
        /// <param name="repositoryIdentifier"></param>
        /// <param name="policyAssertions"></param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        public virtual void GetRepositoryPolicy (TServicePolicy policy, RepositoryIdentifier repositoryIdentifier, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            }

        /// <summary>
        /// Get policy assertions for a specific connection.
        /// </summary>
        /// <param name="policy"></param>
        /// <param name="repositoryConnection"></param>
        /// <param name="policyAssertions"></param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        public virtual void GetRepositoryConnectionPolicy (TServicePolicy policy, RepositoryConnection repositoryConnection, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            }

        /// <summary>
        /// Get policy assertions for a specific class.
        /// </summary>
        /// <param name="policy"></param>
        /// <param name="repositoryConnection"></param>
        /// <param name="ecClass"></param>
        /// <param name="policyAssertions"></param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        public virtual void GetClassPolicy (TServicePolicy policy, RepositoryConnection repositoryConnection, IECClass ecClass, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            }

        /// <summary>
        /// Get policy assertions for a specific instance.
        /// </summary>
        /// <param name="policy"></param>
        /// <param name="repositoryConnection"></param>
        /// <param name="typedKey"></param>
        /// <param name="policyAssertions"></param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        public virtual void GetInstancePolicy (TServicePolicy policy, RepositoryConnection repositoryConnection, ECTypedKey typedKey, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            }

        /// <summary>
        /// Get policy assertions for a specific instance.
        /// </summary>
        /// <param name="policy"></param>
        /// <param name="repositoryConnection"></param>
        /// <param name="instance"></param>
        /// <param name="policyAssertions"></param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        public virtual void GetInstancePolicy (TServicePolicy policy, RepositoryConnection repositoryConnection, IECInstance instance, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            }

        /// <summary>
        /// Get classes that support the policy assertions.
        /// </summary>
        /// <param name="ecClasses"></param>
        /// <param name="repositoryConnection"></param>
        /// <param name="schemas"></param>
        /// <param name="policyAssertions"></param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        public virtual void GetClassesSupportingPolicyAssertions(ICollection<IECClass> ecClasses, RepositoryConnection repositoryConnection, ICollection<IECSchema> schemas, ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // Each class is checked with a fresh policy object, so assertions from one class never
            // leak into the next.
            foreach (IECSchema iecSchema in schemas)
                {
                foreach (IECClass iecClass in iecSchema.GetClasses())
                    {
                    TServicePolicy classPolicy = new TServicePolicy();

                    GetClassPolicy(classPolicy, repositoryConnection, iecClass, policyAssertions, extendedParameters);

                    bool includeClass = true;

                    // A class is kept only if every requested assertion is present; an empty
                    // assertion list therefore keeps every class.
                    foreach (string policyAssertion in policyAssertions)
                        {
                        if (!classPolicy.ContainsAssertionValue(policyAssertion))
                            {
                            includeClass = false;
                            break;
                            }
                        else if (!classPolicy.GetAssertionValue(policyAssertion).Supported)
                            {
                            throw ThrowingPolicy.Apply(new ProgrammerException("Provider should not provide false policies. Policy is opt-in for providers, so only supported policies should be provided here."));
                            }
                        }
                    if (includeClass)
                        ecClasses.Add(iecClass);
                    }
                }
            }

        /// <summary>
        /// Priority in which the providers should be used in 'GetIdentifier' and 'GetOpenConnections' (if the pluginID was not specified).  
        /// If multiple providers have the same priority, then ordering is not determined.
        /// </summary>
        public int Priority
            {
            get
                {
                // Reading configuration is deferred until first use; a value assigned through the
                // setter prevents any configuration lookup.
                if (!m_priorityDefined)
                    {
                    m_priority = GetConfiguredPriority();
                    m_priorityDefined = true;
                    }
                return m_priority;
                }
            set
                {
                m_priority = value;
                m_priorityDefined = true;
                }
            }
        #endregion

        /// <summary>
        /// Searches configuration from the runtime type up through its base types for an element
        /// named after the type. The first type with such an element decides; a missing Parameters
        /// entry, a missing priority or an unparsable value gives 0.
        /// </summary>
        private int GetConfiguredPriority()
            {
            int defaultPriority = 0;

            // A null session is passed, so GetECPluginIdentifier overrides must accept a null
            // session.
            string pluginID = GetECPluginIdentifier(null).ECPluginID;

            for (Type thisType = GetType(); thisType != null; thisType = thisType.BaseType)
                {
                try
                    {
                    // A type name that forms an invalid XPath raises XPathException, and the
                    // search then moves on to the base type.
                    XmlNode configNode = ConfigurationRoot.Node.SelectSingleNode(String.Format (CultureInfo.InvariantCulture, "descendant::{0}", new object[] {thisType.Name}));
                    if (null == configNode)
                        continue;
                    XmlNode parametersNode = configNode.SelectSingleNode(String.Format (CultureInfo.InvariantCulture, "Parameters[@name = \"{0}\"]", new object[] {pluginID}));
                    if (null == parametersNode)
                        return 0;
                    XmlAttribute parameterNode = parametersNode.Attributes["priority"];
                    if (null == parameterNode)
                        return 0;
                    if (!Int32.TryParse (parameterNode.Value, out defaultPriority))
                        return 0;
                    }
                catch (XPathException)
                    {
                    continue;
                    }
                // Reached only after a successful parse, so the loop ends with the configured
                // priority, for example priority="5" gives 5.
                break;
                }

            // If no type in the hierarchy has a configuration element, the default of 0 is
            // returned.
            return defaultPriority;
            }

        #region IECTypeAdapter Members

        /// <summary>
        /// Accept a visitor.
        /// </summary>
        /// <param name="visitor"></param>
        public virtual void AcceptVisitor(Bentley.EC.Plugin.IECProviderVisitor visitor)
            {
            ArgumentChecker.ThrowIfNull (visitor, "visitor");

            // The base provider reports itself as unknown to the visitor; derived providers
            // override this to call a specific Visit method.
            visitor.CatchUnknown<TServicePolicy> (this);
            }

        #endregion
        }

    /// <summary>
    /// Abstract RepositoryConnectionProvider class.
    /// </summary>
    public abstract class RepositoryConnectionProvider : ECProvider<RepositoryConnectionServicePolicy>
        {
        #region RepositoryConnectionProvider Members

        /// <summary>
        /// Get a list of known repositories.
        /// </summary>
        /// <param name="session">The ECSession for the user that wants to see repository configurations.</param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        /// <returns>A list of RepositoryIdentifiers for the known repositories.</returns>
        public abstract ICollection<RepositoryIdentifier> GetKnownRepositories (ECSession session, IExtendedParameters extendedParameters);

        /// <summary>
        /// Get a list of open connections.
        /// </summary>
        /// <param name="session">The ECSession for the user that wants to see open connections.</param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        /// <returns>A list of open RepositoryConnections</returns>
        public abstract ICollection<RepositoryConnection> GetOpenConnections(ECSession session, IExtendedParameters extendedParameters);

        /// <summary>
        /// Get a list of open connections to a specific repository.
        /// </summary>
        /// <param name="session">The ECSession for the user that wants to see open connections.</param>
        /// <param name="repository">The repository whose open connections we are looking for.</param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        /// <returns>A list open RepositoryConnections</returns>
        public abstract ICollection<RepositoryConnection> GetOpenConnections(ECSession session, RepositoryIdentifier repository, IExtendedParameters extendedParameters);

        /// <summary>
        /// Get the RepositoryIdentifier that uniquely identifies a repository defined at location.
        /// </summary>
        /// <param name="session">The ECSession for the user that wants to get the repository identifier.</param>
        /// <param name="location">The location of the repository.</param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        /// <returns>The identifier of the repository.  This will not verify the existance of the repository.</returns>
        public abstract RepositoryIdentifier GetIdentifier (ECSession session, string location, IExtendedParameters extendedParameters);

        /// <summary>
        /// Get the ECPluginInfo that describes how a user selects a repository.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="includeValues"></param>
        /// <param name="extendedParameters"></param>
        public abstract ConnectionFormatInfo GetConnectionFormat(ECSession session, bool includeValues, IExtendedParameters extendedParameters);

        /// <summary>
        /// Get the state of a RepositoryConnection.
        /// </summary>
        /// <param name="connection">The RepositoryConnection.</param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        public abstract ConnectionState GetState(RepositoryConnection connection, IExtendedParameters extendedParameters);

        /// <summary>
        /// Open a connection to a repository.
        /// </summary>
        /// <param name="session">The ECSession for the user that wants to open the repository connection.</param>
        /// <param name="location">The location of the repository</param>
        /// <param name="connectionInfo"></param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        public abstract RepositoryConnection Open (ECSession session, string location, ConnectionInfo connectionInfo, IExtendedParameters extendedParameters);

        /// <summary>
        /// Close a connection to a repository.
        /// </summary>
        /// <param name="connection">The open connection that should be closed.</param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        public abstract void Close (RepositoryConnection connection, IExtendedParameters extendedParameters);

        /// <summary>
        /// Get properties that could be provided to Create that define a new ECData repository.
        /// </summary>
        /// <param name="session">The ECSession for the user that wants to look at creation properties.</param>
        /// <param name="extendedParameters">Parameters relevant to the opertation.</param>
        /// <returns>A collection of classes for a property set that could be used in Create of this provider.</returns>
        /// <remarks>A provider that does not support Create for repositories need not override this method.</remarks>
        public virtual ICollection<IECClass> GetCreationProperties (ECSession session, IExtendedParameters extendedParameters)
            {
            // A null session is reported before NotSupportedException, so callers see the argument
            // error first.
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            throw ThrowingPolicy.Apply(new NotSupportedException("Repository creation is not supported by " + GetECPluginIdentifier(session).ECPluginID));
            }

        /// <summary>
        /// Create a new repository in the persistence store.
        /// </summary>
        /// <param name="session">The ECSession for the user that wants to create.</param>
        /// <param name="propertiesInstance">An instance of a class returned by GetCreationProperties that describe the new repository.</param>
        /// <param name="extendedParameters">Parameters relevant to the operation.</param>
        /// <returns>A RepositoryIdentifier for the newly created repository.</returns>
        /// <remarks>A provider that does not support Create for repositories need not override this method.</remarks>
        public virtual RepositoryIdentifier Create (ECSession session, IECInstance propertiesInstance, IExtendedParameters extendedParameters)
            {
            if (null == session)
                throw ThrowingPolicy.Apply(new ArgumentNullException("session"));

            throw ThrowingPolicy.Apply(new NotSupportedException("Repository creation is not supported by " + GetECPluginIdentifier(session).ECPluginID));
            }
        #endregion

        #region IECTypeAdapter Members

        /// <summary>
        /// Accept a visitor.
        /// </summary>
        /// <param name="visitor"></param>
        public override void AcceptVisitor(Bentley.EC.Plugin.IECProviderVisitor visitor)
            {
            ArgumentChecker.ThrowIfNull (visitor, "visitor");

            visitor.VisitRepositoryConnectionProvider(this);
            }

        #endregion
        }
    }
