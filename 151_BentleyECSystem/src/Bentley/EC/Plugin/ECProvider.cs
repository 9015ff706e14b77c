using System.Collections.Generic;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem.Access;
using Bentley.ECSystem.Access.EC.Definitions;
using Bentley.ECSystem.Extensibility;
using Bentley.Logging;
using Bentley.Collections;
using Bentley.ECSystem.PlugIn;
using Bentley.ECSystem.Session;
using Bentley.ECSystem;
using Bentley.Exceptions;

namespace Bentley.EC.Plugin
    {
#pragma warning disable 0114
    /// <summary>
    /// All provider classes must derive from this class.
    /// </summary>
    public abstract class ECProvider<TServicePolicy> where TServicePolicy : ECPolicy, new()
        {
        /// <summary>
        /// Gets the plug-in identifier of this ECProvider
        /// </summary>
        public abstract ECPluginIdentifier GetECPluginIdentifier (ECSession session);

        /// <summary>
        /// Allows plug-ins to determine what policies it is willing to make available for their services.
        /// If the providers in the system cannot satisfy a given policy requested by a consumer, the consumer will
        /// be made aware of this through an exception. 
        /// </summary>
        /// <param name="policy"></param>
        /// <param name="policyAssertions"></param>
        /// <param name="extendedParameters"></param>
        public virtual void GetProviderPolicy (TServicePolicy policy,
                                               ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // This method has a default implementation which does nothing. A provider that has no policies to declare
            // need not override this method.
            }

        /// <summary>
        /// Allows plug-ins to determine what policies it is willing to make available for their services given a RepositoryConnection.
        /// If the plug-ins in the system cannot satisfy a given policy requested by a consumer, the consumer will
        /// be made aware of this through an exception. 
        /// </summary>
        /// <param name="policy"></param>
        /// <param name="repositoryIdentifier"></param>
        /// <param name="policyAssertions"></param>
        /// <param name="extendedParameters"></param>
        public virtual void GetRepositoryPolicy (TServicePolicy policy, RepositoryIdentifier repositoryIdentifier,
                                                 ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // This method has a default implementation which does nothing. A provider that has no policies to declare
            // need not override this method.
            }

        /// <summary>
        /// Allows plug-ins to determine what policies it is willing to make available for their services given a RepositoryConnection.
        /// If the plug-ins in the system cannot satisfy a given policy requested by a consumer, the consumer will
        /// be made aware of this through an exception. 
        /// </summary>
        /// <param name="policy"></param>
        /// <param name="repositoryConnection"></param>
        /// <param name="policyAssertions"></param>
        /// <param name="extendedParameters"></param>
        public virtual void GetRepositoryConnectionPolicy (TServicePolicy policy, RepositoryConnection repositoryConnection,
                                                 ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // This method has a default implementation which does nothing. A provider that has no policies to declare
            // need not override this method.
            }

        /// <summary>
        /// Allows plug-ins to determine what policies it is willing to make available for their services given a RepositoryConnection and ECClass.
        /// If the plug-ins in the system cannot satisfy a given policy requested by a consumer, the consumer will
        /// be made aware of this through an exception. 
        /// </summary>
        /// <param name="policy"></param>
        /// <param name="repositoryConnection"></param>
        /// <param name="ecClass"></param>
        /// <param name="policyAssertions"></param>
        /// <param name="extendedParameters"></param>
        public virtual void GetClassPolicy (TServicePolicy policy, RepositoryConnection repositoryConnection, IECClass ecClass,
                                                 ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // This method has a default implementation which does nothing. A provider that has no policies to declare
            // need not override this method.
            }

        /// <summary>
        /// Allows plug-ins to determine what policies it is willing to satisfy given a RepositoryConnection and ECInstance.
        /// If the plug-ins in the system cannot satisfy a given policy requested by a consumer, the consumer will
        /// be made aware of this through an exception. 
        /// </summary>
        /// <param name="policy"></param>
        /// <param name="repositoryConnection"></param>
        /// <param name="typedKey"></param>
        /// <param name="policyAssertions"></param>
        /// <param name="extendedParameters"></param>
        public virtual void GetInstancePolicy (TServicePolicy policy, RepositoryConnection repositoryConnection, ECTypedKey typedKey,
                                                 ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // This method has a default implementation which does nothing. A provider that has no policies to declare
            // need not override this method.
            }

        /// <summary>
        /// Allows plug-ins to determine what policies it is willing to satisfy given a RepositoryConnection and ECInstance.
        /// If the plug-ins in the system cannot satisfy a given policy requested by a consumer, the consumer will
        /// be made aware of this through an exception. 
        /// </summary>
        /// <param name="policy"></param>
        /// <param name="repositoryConnection"></param>
        /// <param name="instance"></param>
        /// <param name="policyAssertions"></param>
        /// <param name="extendedParameters"></param>
        public virtual void GetInstancePolicy (TServicePolicy policy, RepositoryConnection repositoryConnection, IECInstance instance,
                                                 ICollection<string> policyAssertions, IExtendedParameters extendedParameters)
            {
            // This method has a default implementation which does nothing. A provider that has no policies to declare
            // need not override this method.
            }


        /// <summary>
        /// Collects into ecClasses every class, across all given schemas, whose class policy has a
        /// value for each requested assertion; a class lacking any one of them is left out without
        /// error.
        /// </summary>
        public virtual void GetClassesSupportingPolicyAssertions (ICollection<IECClass> ecClasses,
            RepositoryConnection repositoryConnection, ICollection<IECSchema> schemas,
                                                                  ICollection<string> policyAssertions,
                                                                  IExtendedParameters extendedParameters)
            {
            foreach (IECSchema schema in schemas)
                {
                foreach (IECClass ecClass in schema.GetClasses ())
                    {
                    // A fresh policy per class, so values set for one class cannot carry over to
                    // the next.
                    TServicePolicy resultPolicy = new TServicePolicy ();
                    this.GetClassPolicy (resultPolicy, repositoryConnection, ecClass, policyAssertions, extendedParameters);
                    // With an empty assertion collection this stays true, so every class in every
                    // schema is added.
                    bool assertionsMatch = true;

                    // now, for each policy assertion, check whether the class policy returned supports the policy
                    foreach (string policyAssetion in policyAssertions)
                        {
                        // this means that the provider does not have information on that policy.
                        // This could be a provider bug OR it could mean that the provider
                        // does not care about this policy.
                        if (!resultPolicy.ContainsAssertionValue (policyAssetion))
                            {
                            assertionsMatch = false; // we give the benefit of the doubt to the provider .. not all schemas
                            break;                   // are responsible for all assertions
                            }

                        // This means that the provider does not support one
                        // of the requested policies
                        if (!resultPolicy.GetAssertionValue (policyAssetion).Supported)
                            throw ThrowingPolicy.Apply (new ProgrammerException("Provider should not provide false policies. Policy is opt-in for providers, so only supported policies should be provided here."));
                        }

                    // Only add to the list if we found a match on all requested policy assertions
                    if (assertionsMatch)
                        ecClasses.Add (ecClass);
                    }
                }
            }
        } // endof class ECProvider
#pragma warning restore 0114
    } // endof namespace Bentley.EC.PlugIn
