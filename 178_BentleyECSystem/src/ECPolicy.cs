using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Reflection;
using System.Text;

using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.Exceptions;

namespace Bentley.ECSystem
    {

    #region ECPolicy Class

    /// <summary>
    /// Base for capability policies. Each concrete subclass must declare a public nested class
    /// marked ECPolicyAssertionNames whose public static string fields match, one for one, the
    /// ECPolicyAssertion properties of the subclass; the first constructor call per type checks
    /// this and throws a ProgrammerException if they differ.
    /// </summary>
    [DataContractAttribute]
    public abstract partial class ECPolicy : IECDump, IExtendable
        {
        /// <summary>
        /// Once true, SetAssertionValue and RemoveAssertionValue throw NotSupportedException;
        /// nothing in this class sets it back to false.
        /// </summary>
        private bool            m_bReadOnly = false;
        private OptimizedDictionary<object>           m_extendedData;

        public ECPolicy () : this (ECPolicyEnforcement.OptInOnly)
            {
            }

        /// <summary>
        /// Keyed by assertion name. Only this map is a DataMember, so enforcement mode, read-only
        /// state and extended data are not serialized with the policy.
        /// </summary>
        [DataMember]
        private Dictionary<string, PolicyAssertion> m_policyAssertions = new Dictionary<string, PolicyAssertion> ();

        private ECPolicyEnforcement m_policyEnforcement = ECPolicyEnforcement.OptInOnly;

        /// <summary>
        /// ctor
        /// </summary>
        public ECPolicy (ECPolicyEnforcement policyEnforcement)
            {
            // Stored before the per-type setup so that instances created after the first one still
            // get their own enforcement mode.
            m_policyEnforcement = policyEnforcement;

            // The setup below runs once per concrete type, keyed by its full name, and not once
            // per instance.
            Type policyType = this.GetType ();

            //If we've already initialized this class type, ignore this constructor, we've already setup the initial values
            if (s_initializedPolicies.ContainsKey (policyType.FullName))
                return;

            // Check, lock, check again, so two threads constructing the same type the first time
            // do not both run reflection and write the cache. The writes take one common lock, and
            // the concurrent dictionary keeps the unlocked reads safe.
            lock (s_initializedPolicies)
                {
                //If we've already initialized this class type, ignore this constructor, we've already setup the initial values
                if (s_initializedPolicies.ContainsKey (policyType.FullName))
                    return;

                Type policyAssertionNameType = typeof (ECPolicyAssertionNamesAttribute);

                // Only public nested types are returned, so a non-public names class is never
                // found and the constructor throws.
                Type[] types = policyType.GetNestedTypes ();

                //Find the assertion name type
                Type assertionNameType = null;
                foreach (Type type in types)
                    {
                    // The first nested type carrying the attribute is used; any later ones are
                    // ignored.
                    if (type.IsDefined (policyAssertionNameType, false))
                        {
                        assertionNameType = type;
                        break;
                        }
                    }

                if (assertionNameType == null)
                    throw ThrowingPolicy.Apply (
                        new ProgrammerException (
                            "The policy type '{0}' does not contain a public nested class with the ECPolicyAssertionNames attribute applied", policyType.FullName));


                // Holds assertion properties not yet matched to a name field; after the loop below
                // it must be empty.
                SortedList<string, PropertyInfo> assertionProperties = new SortedList<string, PropertyInfo> ();
                Type policyAssertionType = typeof (ECPolicyAssertionAttribute);

                //Find all the ECPolicyAssertion properties in the policy type
                foreach (PropertyInfo propertyInfo in policyType.GetProperties ())
                    {
                    // Only properties declared with ECPolicyAssertion count; a property of type
                    // PolicyAssertion without the attribute is ignored.
                    if (propertyInfo.IsDefined (policyAssertionType, false))
                        {
                        if (!typeof (PolicyAssertion).IsAssignableFrom (propertyInfo.PropertyType))
                            throw ThrowingPolicy.Apply (
                            new ProgrammerException (
                                    "The policy type '{0}' contains an assertion named '{1}' which is not of type PolicyAssertion.",
                                    policyType.FullName,
                                    propertyInfo.Name));

                        assertionProperties.Add (propertyInfo.Name, propertyInfo);
                        }
                    }

                PolicyAssertionToTypeMap propertyNameToTypeMap = new PolicyAssertionToTypeMap ();

                //Check all the fields of the nested assertion name type
                foreach (FieldInfo fieldInfo in assertionNameType.GetFields ())
                    {
                    // Each name field must be public, static, of type string and have a property
                    // of the same name. A non-string or instance field, or one without a matching
                    // property, throws.
                    if (!fieldInfo.IsStatic
                        || !fieldInfo.IsPublic
                        || fieldInfo.FieldType != typeof (String)
                        || !assertionProperties.ContainsKey (fieldInfo.Name)
                       )
                        throw ThrowingPolicy.Apply (
                        new ProgrammerException (
                                "The assertion names type '{0}' contains a field named '{1}' which does not meet the criteria of public static string & a matching property in the policy class.",
                                assertionNameType.FullName,
                                fieldInfo.Name));

                    // Sets each name field to its own field name, for example Creatable becomes
                    // "Creatable". The fields are static readonly, so this reflection write is
                    // what gives them their value; before it they are null.
                    fieldInfo.SetValue (null, fieldInfo.Name);

                    // Records the declared property type so SetAssertionValue can reject a value
                    // of the wrong assertion class.
                    propertyNameToTypeMap.Add (fieldInfo.Name, assertionProperties[fieldInfo.Name].PropertyType);
                    // Removing matched entries leaves only properties that have no name field.
                    assertionProperties.Remove (fieldInfo.Name);
                    }

                //At this point all the assertions should be removed from the list, which mean all the assertions types 
                // were found. If not, then report that.
                if (assertionProperties.Count > 0)
                    {
                    // Lists every unmatched property, one per line, in the message.
                    StringBuilder sb = new StringBuilder ();
                    foreach (string propName in assertionProperties.Keys)
                        sb.AppendLine (propName);

                    throw ThrowingPolicy.Apply (new ProgrammerException (
                        "The policy '{0}' contains the following assertion properties which do not have matching assertion name in the class '{1}':\n{2}.",
                        policyType.FullName,
                        assertionNameType.FullName,
                        sb));
                    }

                // If we made it here, then we have a discovered all the values.

                s_initializedPolicies[policyType.FullName] = propertyNameToTypeMap;
                }
            }

        /// <exclude/>
        public ECPolicyEnforcement PolicyEnforcement
            {
            get
                {
                return m_policyEnforcement;
                }
            protected internal set
                {
                m_policyEnforcement = value;
                }
            }

        public bool IsReadOnly
            {
            get
                {
                return m_bReadOnly;
                }
            }

        /// <summary>
        /// Marks the current policy as read-only, preventing any new values being associated with the policy
        /// </summary>
        public void SetReadOnly ()
            {
            m_bReadOnly = true;
            }


        /// <summary>
        /// Adds any effective policy assertions specified by the passed in policy that are not applied by the current instance
        /// </summary>
        /// <exception cref="UserFriendlyException">thrown if the policy passed in is malformed.</exception>
        public void AcquireOptInPolicyAssertions (ECPolicy policy)
            {
            // A null policy throws ArgumentNullException.
            if (policy == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("policy"));

            // Copies an assertion only when this instance does not already report it as supported.
            // SetAssertionValue may still skip the copy under OptInOnly.
            foreach (KeyValuePair<string, PolicyAssertion> kpv in policy.m_policyAssertions)
                {
                if (!this.IsAssertionSupported (kpv.Key))
                    this.SetAssertionValue (kpv.Key, kpv.Value);
                }
            }

        /// <summary>
        /// Gets all the policy assertions names that this policy supports.
        /// </summary>
        /// <typeparam name="T">The policy class associated with the policy referred to in assertionName</typeparam>
        /// <exception cref="UserFriendlyException">thrown if the class name does not adhere to the required format</exception>
        public static ICollection<string> GetAllPolicyAssertionNames<T> () where T : ECPolicy, new()
            {
            //The only way to return this data, is to create an instance of the class if one doesn't exist already
            if (!s_initializedPolicies.ContainsKey (typeof (T).FullName))
                new T ();

            // The per-type map is filled by the first constructor call, so creating a T beforehand
            // guarantees the lookup succeeds.
            return s_initializedPolicies[typeof (T).FullName].Keys;
            }


        /// <summary>
        /// Gets the underlying data type of the PolicyAssertion specified
        /// </summary>
        /// <typeparam name="T">The policy class associated with the policy referred to in assertionName</typeparam>
        /// <returns>Type of the PolicyAssertion associated with the specified policy</returns>
        /// <exception cref="UserFriendlyException">thrown if the class name does not adhere to the required format</exception>
        public static Type GetPolicyAssertionType<T> (string assertionName) where T : ECPolicy, new()
            {
            if (assertionName == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("assertionName"));

            //The only way to return this data, is to create an instance of the class if one doesn't exist already
            if (!s_initializedPolicies.ContainsKey (typeof (T).FullName))
                new T ();

            // An assertion name unknown to T throws KeyNotFoundException from the dictionary
            // indexer.
            return s_initializedPolicies[typeof (T).FullName][assertionName];
            }

        /// <summary>
        /// Gets all the assertion names which presently have values associated with this policy instance.
        /// </summary>
        public ICollection<string> GetNamesOfAssertionsWithValues ()
            {
            // Returns the live key collection, so it changes as assertions are set or removed.
            return m_policyAssertions.Keys;
            }

        /// <summary>
        /// Retrieves the value of the assertion specified
        /// </summary>
        /// <param name="assertionName">Name of the assertion you want to lookup.</param>
        /// <returns>Value of the assertion specified</returns>
        /// <exception cref="UserFriendlyException">thrown if the assertion requested is not an assertion in the policy. TryGetAssertionValue  should be uses for polices that may need opt-in requirements.</exception>
        public PolicyAssertion GetAssertionValue (string assertionName)
            {
            PolicyAssertion policyAssertion;

            // An unset assertion throws InvalidOperationException here; the typed property getters
            // of subclasses call this, so reading an unset property throws.
            if (!TryGetAssertionValue (assertionName, out policyAssertion))
                {
                throw ThrowingPolicy.Apply (
                    new InvalidOperationException ("The assertion " + assertionName + " is not set in the effective policy instance."));
                }
            return policyAssertion;
            }

        /// <summary>
        /// Tries to retieve the value of the assertion specified
        /// </summary>
        /// <param name="assertionName">Name of the assertion you want to lookup.</param>
        /// <param name="assertion">Out parameter which contains the value of the assertion specified.</param>
        /// <returns>True if the assertion exists in the current policy and the assertion was returned. False is the assertion does not exist in the current policy assertion.</returns>
        /// <exception cref="UserFriendlyException">thrown if assetionName is null</exception>
        public bool TryGetAssertionValue (string assertionName, out PolicyAssertion assertion)
            {
            if (assertionName == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("assertionName"));

            // A name that is not set gives false and a null out value.
            return m_policyAssertions.TryGetValue (assertionName, out assertion);
            }

        /// <summary>
        /// Determines whether a specified assertion is supported or not.
        /// </summary>
        /// <param name="assertionName">Name of the assertion you want to lookup.</param>
        /// <returns>True if the assertion exists in the current policy and the PolicyAssertion is set to Supported. false otherwise</returns>
        /// <exception cref="UserFriendlyException">thrown if assetionName is null</exception>
        public bool IsAssertionSupported (string assertionName)
            {
            PolicyAssertion assertion = null;

            if (!TryGetAssertionValue (assertionName, out assertion))
                return false;

            // A stored null is treated as not supported.
            return assertion == null ? false : assertion.Supported;
            }

        /// <summary>
        /// Determines whether a specified assertion is supported or not.
        /// </summary>
        /// <param name="assertionName">Name of the assertion you want to lookup.</param>
        /// <param name="reason">If not supported, a string, if known, of the reason.</param>
        /// <returns>True if the assertion exists in the current policy and the PolicyAssertion is set to Supported. false otherwise</returns>
        /// <exception cref="UserFriendlyException">thrown if assetionName is null</exception>
        public bool IsAssertionSupported (string assertionName, out string reason)
            {
            PolicyAssertion assertion = null;

            // When the assertion is missing, reason is null and the result is false.
            if (!TryGetAssertionValue (assertionName, out assertion) || assertion == null)
                {
                reason = null;
                return false;
                }

            reason = assertion.Reason;
            return assertion.Supported;
            }

        /// <summary>
        /// Sets the value of the specified ECPolicyAssertion specified in the assertionName parameter.
        /// </summary>
        /// <param name="assertionName">Name of the assertion you want to lookup.</param>
        /// <param name="value">Value of the assertion specified.</param>
        /// <exception cref="UserFriendlyException">thrown if assetionName is null</exception>
        /// <exception cref="UserFriendlyException">thrown if value is null</exception>
        /// <exception cref="UserFriendlyException">thrown if the current policy is read only</exception>
        /// <exception cref="UserFriendlyException">thrown if value is not assignable to the data type defined for the specified assertion</exception>
        public void SetAssertionValue (string assertionName, PolicyAssertion value)
            {
            if (assertionName == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("assertionName"));

            if (value == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("value"));

            // The read-only check comes before the opt-in rule, so a read-only policy throws even
            // if the value would have been ignored.
            if (m_bReadOnly)
                throw ThrowingPolicy.Apply (
                    new NotSupportedException ("The current policy is read-only and therefore you can not set a value for assertion " + assertionName));

            //If we're applying a policy that is interpreted by 'all' then we actually want to OVERRIDE any default value the class came with
            if (this.m_policyEnforcement == ECPolicyEnforcement.OptInOnly && this.IsAssertionSupported (assertionName) && value.Supported == false)
                return;

            // This lookup needs the per-type setup, which any constructor of this class runs
            // first.
            PolicyAssertionToTypeMap typeMap = s_initializedPolicies[this.GetType ().FullName];

            Type dataType;
            // A name not declared by the policy type is still stored, with no type check.
            if (typeMap.TryGetValue (assertionName, out dataType))
                {
                Type valueType = value.GetType ();
                // Only the runtime type of the value is checked; the name field and the property
                // type are matched once, in the constructor.
                if (dataType != null && !dataType.IsAssignableFrom (valueType))
                    throw ThrowingPolicy.Apply (
                        new ProgrammerException (
                            "Failed to SetAssertionValue for assertion '{0}' because the expected type '{1}' is not assignable from '{2}'",
                            assertionName,
                            dataType.FullName,
                            valueType.FullName));
                }


            // Replaces any earlier value for the same name.
            m_policyAssertions[assertionName] = value;
            }

        /// <summary>
        /// Removes an assertion value from the current policy in the specified assertionName paramater.
        /// </summary>
        /// <param name="assertionName">Name of the assertion you want to lookup.</param>
        /// <returns>True if the value was removed, False if the assertion name was not contained in the current policy instance.</returns>
        /// <exception cref="UserFriendlyException">thrown if assetionName is null</exception>
        /// <exception cref="UserFriendlyException">thrown if the current policy is read only</exception>
        public bool RemoveAssertionValue (string assertionName)
            {
            if (assertionName == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("assertionName"));

            if (m_bReadOnly)
                throw ThrowingPolicy.Apply (
                    new NotSupportedException ("The current policy is read-only and therefore you can not set a value for assertion " + assertionName));

            // Returns false when the name was not set.
            return m_policyAssertions.Remove (assertionName);
            }

        /// <summary>
        /// Determines if the current policy has the specified assertion name defined.
        /// </summary>
        /// <param name="assertionName">Name of the assertion you want to lookup.</param>
        /// <returns>True if the assertion name exists in the current policy. False otherwise</returns>
        /// <exception cref="UserFriendlyException">thrown if assertionName is null</exception>
        public bool ContainsAssertionValue (string assertionName)
            {
            if (assertionName == null)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("assertionName"));

            return m_policyAssertions.ContainsKey (assertionName);
            }

        /// <summary>
        /// Tool to allow extended data to be included with a session & as such, anyone can interact
        /// with the current instance based on a "need to know" basis
        /// </summary>
        public IAddAndSetNamedValues<object> ExtendedDataValueSetter
            {
            get
                {
                // Passing the field by ref lets the helper fill m_extendedData, so extended data
                // storage is created only when something is written.
                return OptimizedDictionary<object>.GetToAddAndSetNamedValues (ref m_extendedData);
                }
            }

        /// <summary>
        /// Tool to allow extended data to be read from a session.
        /// </summary>
        public IReadAndRemoveNamedValues<object> ExtendedData
            {
            get
                {
                // The field may be null when nothing has been written yet.
                return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues (m_extendedData);
                }
            }


        /// <exclude/>
        public void Dump (TextWriter writer, string indent)
            {
            // A null writer produces no output and no error.
            if (writer == null)
                return;

            if (indent == null)
                indent = "";

            foreach (KeyValuePair<string, PolicyAssertion> kpv in m_policyAssertions)
                {
                // Writes only the Supported flag per assertion; Reason is not included.
                writer.WriteLine (indent + kpv.Key + ": " + kpv.Value.Supported);
                }
            }

        /// <summary>
        /// Per-type name-to-type maps, shared by all instances and keyed by the full type name.
        /// </summary>
        private static ConcurrentDictionary<string, PolicyAssertionToTypeMap> s_initializedPolicies = new ConcurrentDictionary<string, PolicyAssertionToTypeMap> ();


        /// <summary>
        /// Maps each assertion name to the declared property type used to check the values given to
        /// SetAssertionValue.
        /// </summary>
        private class PolicyAssertionToTypeMap : Dictionary<string, Type>
            {
            public PolicyAssertionToTypeMap () : base () { }
            }
        }

    #endregion
    }
