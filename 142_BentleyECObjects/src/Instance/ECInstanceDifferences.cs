using System;
using System.Collections.Generic;

using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Finds the properties whose values differ between two instances.
    /// </summary>
    public static class ECInstanceDifferences
        {
        /// <summary>
        /// The access strings of the primitive values that differ between two instances of a class.
        /// </summary>
        public class DifferenceList
            {
            private IECClass     m_classDefinition;
            private List<string> m_accessStrings = new List<string> ();

            internal DifferenceList (IECClass classDefinition)
                {
                m_classDefinition = classDefinition;
                }

            /// <summary>
            /// The class of the compared instances.
            /// </summary>
            public IECClass ClassDefinition { get { return m_classDefinition; } }

            /// <summary>
            /// The access strings of the differing values, in the order they were found.
            /// </summary>
            public IList<string> DifferenceAccessStrings { get { return m_accessStrings; } }

            /// <summary>
            /// True when the instances hold the same values.
            /// </summary>
            public bool IsEmpty { get { return 0 == m_accessStrings.Count; } }

            /// <summary>
            /// True when the value at the access string differs.
            /// </summary>
            public bool Includes (string accessString)
                {
                return m_accessStrings.Contains (accessString);
                }

            /// <summary>
            /// One record per differing value (only those named in accessStrings, when given): its access
            /// string and its XML value in the instance before and the instance after the change, null
            /// where the value is null or missing; includeNullValues false leaves out values null on one side.
            /// </summary>
            public IList<PropertyValueDifference> GetPropertyValueDifferences (IECInstance before, IECInstance after, ICollection<string> accessStrings, bool includeNullValues)
                {
                Dictionary<string, string> beforeValues = new Dictionary<string, string> ();
                Dictionary<string, string> afterValues = new Dictionary<string, string> ();
                CollectValues (before, beforeValues);
                CollectValues (after, afterValues);
                List<PropertyValueDifference> differences = new List<PropertyValueDifference> ();
                foreach (string accessString in m_accessStrings)
                    {
                    string beforeValue, afterValue;
                    beforeValues.TryGetValue (accessString, out beforeValue);
                    afterValues.TryGetValue (accessString, out afterValue);
                    if ((null == accessStrings || accessStrings.Contains (accessString)) && (includeNullValues || (null != beforeValue && null != afterValue)))
                        differences.Add (new PropertyValueDifference { AccessString = accessString, Before = beforeValue, After = afterValue });
                    }
                return differences;
                }
            }

        /// <summary>
        /// Compares every primitive value (also those inside structs and arrays) of the two instances.
        /// A value that is set in one instance and null or missing in the other counts as a difference.
        /// </summary>
        public static DifferenceList GetInstanceDifferences (IECInstance source, IECInstance target)
            {
            if (null == source || null == target)
                throw new ArgumentNullException (null == source ? "source" : "target");

            Dictionary<string, string> sourceValues = new Dictionary<string, string> ();
            Dictionary<string, string> targetValues = new Dictionary<string, string> ();
            CollectValues (source, sourceValues);
            CollectValues (target, targetValues);

            DifferenceList differences = new DifferenceList (source.ClassDefinition);
            foreach (KeyValuePair<string, string> entry in sourceValues)
                {
                string targetValue;
                if (!targetValues.TryGetValue (entry.Key, out targetValue) || !string.Equals (entry.Value, targetValue, StringComparison.Ordinal))
                    differences.DifferenceAccessStrings.Add (entry.Key);
                }
            foreach (string accessString in targetValues.Keys)
                if (!sourceValues.ContainsKey (accessString))
                    differences.DifferenceAccessStrings.Add (accessString);

            return differences;
            }

        private static void CollectValues (IEnumerable<IECPropertyValue> container, Dictionary<string, string> values)
            {
            foreach (IECPropertyValue value in container)
                {
                if (value.IsPrimitive)
                    {
                    if (!value.IsNull)
                        values[value.AccessString] = value.XmlStringValue;
                    }
                else if (null != value.ContainedValues)
                    CollectValues (value.ContainedValues, values);
                }
            }
        }
    }
