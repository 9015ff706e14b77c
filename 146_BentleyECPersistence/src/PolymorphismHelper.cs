/*
 * Answers whether any class derived from a given ECClass has the Selectable assertion in its class
 * policy. IsSelectablePolymorphically checks its arguments and takes the class descriptor from the
 * schema analyzer. It then asks the provider for each derived class's policy, stopping at the
 * first one that contains Selectable. PolymorphismHelperException wraps a failed descriptor
 * lookup.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.Collections;
using Bentley.ECSystem.Repository;
using System.Runtime.Serialization;
using Bentley.Exceptions;
using Bentley.EC.Plugin;

namespace Bentley.EC.Persistence
{
    public class PolymorphismHelper
    {
        /// <summary>
        /// Checks if any of the derived classes of the given ECClass specifies Selectable polymorphic policy assertion.
        /// </summary>
        /// <param name="ecClass">its derived classes policy assertions will be checked</param>
        /// <param name="schemaAnalyzer">ECSchemaAnalyzer that contains descriptors of the given ECClass</param>
        public static bool IsSelectablePolymorphically(IECClass ecClass, ECSchemaAnalyzer schemaAnalyzer, ECProvider<PersistenceServicePolicy> ecProvider, RepositoryConnection repositoryConnection, IExtendedParameters extendedParameters)
        {
            // extendedParameters is not checked and goes to the provider as given, possibly null.
            if (ecClass == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecClass"));
            }
            if (schemaAnalyzer == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("schemaAnalyzer"));
            }
            if (ecProvider == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("ecProvider"));
            }
            if (repositoryConnection == null)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("repositoryConnection"));
            }

            ECSchemaAnalyzer.ECClassDescriptor descriptor;
            // Any exception from GetClassDescriptor, whatever its type, is rethrown as
            // PolymorphismHelperException with the original kept as the inner exception.
            try
            {
                descriptor = schemaAnalyzer.GetClassDescriptor(ecClass);
            }
            catch (Exception e)
            {
                throw ThrowingPolicy.Apply(new PolymorphismHelperException("Given ECSchemaAnalyzer doesn't contain information about provided ECClass", e));
            }

            // A single policy object is created once and passed to every GetClassPolicy call in
            // the loop below.
            PersistenceServicePolicy policy = new PersistenceServicePolicy();
            // Limits each provider request to the Selectable assertion.
            ICollection<string> interestingAssertionNames = new string[] { PersistenceServicePolicy.PolicyAssertionNames.Selectable };

            // Only the classes returned here are examined, not ecClass itself. An empty list gives
            // false.
            List<IECClass> derivedClasses = descriptor.GetDerivedClasses();
            foreach (IECClass derivedClass in derivedClasses)
            {
                ecProvider.GetClassPolicy(policy, repositoryConnection, derivedClass, interestingAssertionNames, extendedParameters);
                // Returns at the first match, so the remaining derived classes are never queried.
                if (policy.ContainsAssertionValue(PersistenceServicePolicy.PolicyAssertionNames.Selectable))
                {
                    return true;
                }
            }

            return false;
        } 
    }

    [Serializable]
    public class PolymorphismHelperException : ProgrammerException
    {
        public PolymorphismHelperException()
        {
        }

        public PolymorphismHelperException(string message)
            : base(message)
        {
        }

        public PolymorphismHelperException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Protected constructor used when a serialized instance of this Serializable exception is
        /// read back.
        /// </summary>
        protected PolymorphismHelperException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
    }
}
