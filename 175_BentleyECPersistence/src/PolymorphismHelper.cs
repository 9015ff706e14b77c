using System;
using System.Collections.Generic;

using Bentley.Collections;
using Bentley.EC.Plugin;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Plugins;
using Bentley.ECSystem.Repository;
using Bentley.Exceptions;
using System.Runtime.Serialization;

namespace Bentley.EC.Persistence
{
    /// <summary>
    /// Helper class for polymorphism related operations
    /// </summary>
    public class PolymorphismHelper
    {
        /// <summary>
        /// Determines whether given <see cref="IECClass"/> is <see cref="PersistenceServicePolicy.PolicyAssertionNames.Selectable"/> polymorphically.
        /// </summary>
        /// <param name="ecClass">Class to be checked for polymorphic selectability.</param>
        /// <param name="schemaAnalyzer">Schema analyzer instance used to query for the derived classes of given <see cref="IECClass"/>.</param>
        /// <param name="ecProvider">ECProvider instance used to query for <see cref="PersistenceServicePolicy"/> for given <see cref="IECClass"/>.</param>
        /// <param name="repositoryConnection">Repository connection instance used to query for the <see cref="PersistenceServicePolicy"/></param>
        /// <param name="extendedParameters">Parameters passed to the ECPlugin while retreiving the policy.</param>
        /// <returns>
        ///     True if <paramref name="ecClass"/> is <see cref="PersistenceServicePolicy.PolicyAssertionNames.Selectable"/> polymorphically,
        ///     false otherwise.
        /// </returns>
        /// <exception cref="PolymorphismHelperException">Given <paramref name="schemaAnalyzer"/> does not contain <paramref name="ecClass"/>.</exception>
        public static bool IsSelectablePolymorphically(IECClass ecClass, ECSchemaAnalyzer schemaAnalyzer, ECProvider<PersistenceServicePolicy> ecProvider, RepositoryConnection repositoryConnection, IExtendedParameters extendedParameters)
        {
            if (null == ecClass)
                throw new ArgumentNullException("ecClass").Apply();
            if (null == schemaAnalyzer)
                throw new ArgumentNullException("schemaAnalyzer").Apply();
            if (null == ecProvider)
                throw new ArgumentNullException("ecProvider").Apply();
            if (null == repositoryConnection)
                throw new ArgumentNullException("repositoryConnection").Apply();

            // Failures from the analyzer are wrapped in PolymorphismHelperException. Callers then
            // see one documented exception type for a class the analyzer does not know.
            ECSchemaAnalyzer.ECClassDescriptor classDescriptor;
            try
            {
                classDescriptor = schemaAnalyzer.GetClassDescriptor(ecClass);
            }
            catch (Exception e)
            {
                throw new PolymorphismHelperException("Given ECSchemaAnalyzer doesn't contain information about provided ECClass", e).Apply();
            }

            // One policy object is reused for every derived class and filled again by each
            // GetClassPolicy call. The check below reads the policy filled for the current derived
            // class.
            PersistenceServicePolicy policy = new PersistenceServicePolicy();
            // Only the Selectable assertion is requested, which is all this check needs from the
            // provider.
            ICollection<string> requiredAssertions = new string[] { PersistenceServicePolicy.PolicyAssertionNames.Selectable };
            // Only the classes returned by GetDerivedClasses are checked. If that list is empty,
            // the result is false.
            List<IECClass> derivedClasses = classDescriptor.GetDerivedClasses();

            // The first derived class whose policy has Selectable ends the search with true. Later
            // classes are not queried.
            foreach (IECClass derivedClass in derivedClasses)
            {
                // extendedParameters is not null-checked here. It is passed to the provider
                // unchanged.
                ecProvider.GetClassPolicy(policy, repositoryConnection, derivedClass, requiredAssertions, extendedParameters);

                if (policy.ContainsAssertionValue(PersistenceServicePolicy.PolicyAssertionNames.Selectable))
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Exception thrown by the <see cref="PolymorphismHelper"/> class.
    /// </summary>
    [Serializable]
    public class PolymorphismHelperException : ProgrammerException
    {
        /// <summary>
        /// ctor
        /// </summary>
        public PolymorphismHelperException()
        {
        }

        /// <summary>
        ///     ctor
        /// </summary>
        /// <param name="message">Message associated with this exception.</param>
        public PolymorphismHelperException(string message) : base(message)
        {
        }

        /// <summary>
        ///     ctor
        /// </summary>
        /// <param name="message">Message associated with this exception.</param>
        /// <param name="innerException">Inner exception.</param>
        public PolymorphismHelperException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        protected PolymorphismHelperException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
