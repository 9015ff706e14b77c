using System;
using System.Collections.Generic;
using Bentley.Collections;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.EC.AbstractUI;
using Bentley.ECObjects.Instance;
using Bentley.General;
using Bentley.Exceptions;

namespace Bentley.ConfigurableECPlugin
{
    /// <summary>
    /// Compares instances by a label property, naturally or ordinally. A null label sorts after
    /// any non-null label, and two null labels compare as equal.
    /// </summary>
    class ConfigurableInstanceComparer : IComparer<IECInstance>
    {
        private string m_labelPropName;
        private NaturalStringComparer m_naturalComparer;

        public ConfigurableInstanceComparer(string labelPropName, bool isNatural)
        {
            m_labelPropName = labelPropName;
            if (isNatural)
                m_naturalComparer = new NaturalStringComparer();
        }

        public int Compare(IECInstance x, IECInstance y)
        {
            if (!x[m_labelPropName].IsNull && !y[m_labelPropName].IsNull)
            {
                if (null == m_naturalComparer)
                    return String.Compare(x[m_labelPropName].StringValue, y[m_labelPropName].StringValue, StringComparison.Ordinal);
                return m_naturalComparer.Compare(x[m_labelPropName].StringValue, y[m_labelPropName].StringValue);
            }
            else if (x[m_labelPropName].IsNull && y[m_labelPropName].IsNull)
                return 0;
            else if (x[m_labelPropName].IsNull)
                return 1;
            else
                return -1;
        }
    }

    /// <summary>
    /// Orders nodes by descending priority, then by the wrapped comparer, then by ordinal unique
    /// key. Nodes with a key are therefore equal only when schema, class and instance id strings
    /// match, which makes SortedDictionary deduplicate by identity and not by label.
    /// </summary>
    internal class ConfigurableComparerWrapper : IComparer<NavNode>, IEqualityComparer<NavNode>
    {
        private IComparer<NavNode> m_comparer;
#region I_COMPRAER
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurableComparerWrapper"/> class.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        public ConfigurableComparerWrapper(IComparer<NavNode> comparer)
        {
            if (null == comparer)
                throw ThrowingPolicy.Apply(new ArgumentNullException("comparer"));
            else
                m_comparer = comparer;
        }

        /// <summary>
        /// Compares two NavNode objects and returns a value indicating whether one is less than, equal to or greater than the other.
        /// </summary>
        /// <param name="item1">The first Node to compare.</param>
        /// <param name="item2">The second Node to compare.</param>
        /// <returns>
        /// Value: The return value signifies the relationship of the two compared objects:
        /// Value Condition Less than 0 item1 is less than item2. 
        /// 0 item1 equals item2. 
        /// Greater than 0 item1 is greater than item2.
        /// </returns>
        public int Compare(NavNode item1, NavNode item2)
        {
            if (null == m_comparer)
                throw ThrowingPolicy.Apply(new ProgrammerException("Comparer is not set in ConfigurableComparerWrapper."));

			if (null == item1)
				throw ThrowingPolicy.Apply(new ArgumentNullException("item1"));

			if (null == item2)
				throw ThrowingPolicy.Apply(new ArgumentNullException("item2"));

            // priority takes precedence
            int priority1;
            if (!NamedValueAccessor<NodePriorityData, int>.TryGetFrom(item1, out priority1))
                priority1 = 0;

            int priority2;
            if (!NamedValueAccessor<NodePriorityData, int>.TryGetFrom(item2, out priority2))
                priority2 = 0;

            // Negated so that higher priority sorts first; a missing priority counts as 0. For
            // example, priorities 5 and 0 give -1, so the node with priority 5 comes first.
            int ret = -(priority1.CompareTo(priority2));
            if (0 != ret)
                return ret;

            ret = m_comparer.Compare(item1, item2);

            // if the given comparer found no difference and the node keys are present,
            // compare their string representations
            if (0 == ret && null != item1.Key && null != item2.Key)
                return string.Compare(GetUniqueKey(item1), GetUniqueKey(item2), StringComparison.Ordinal);

            return ret;
        }

        /// <summary>
        /// Determines whether the specified node objects are equal.
        /// </summary>
        /// <param name="item1">The node to compare.</param>
        /// <param name="item2">The node to compare.</param>
        /// <returns></returns>
        public bool Equals(NavNode item1, NavNode item2)
        {
			if (null == item1)
				throw ThrowingPolicy.Apply(new ArgumentNullException("item1"));

			if (null == item2)
				throw ThrowingPolicy.Apply(new ArgumentNullException("item2"));

			// Nodes without a key are never equal, even to themselves, so each one survives
			// deduplication in unsorted mode.
			if (null == item1.Key || null == item2.Key)
				return false;

			return string.Compare(GetUniqueKey(item1), GetUniqueKey(item2), StringComparison.Ordinal) == 0;
        }

		/// <summary>
		/// Gets the hash code unique to the node this object.
		/// </summary>
		/// <param name="node">The node this object.</param>
		/// <returns>Hash code if the node this object is not null</returns>
		public int GetHashCode(NavNode node)
		{
			if (null == node)
				throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

			if (null == node.Key)
				return 0;

			return GetUniqueKey(node).GetHashCode();
		}

		/// <summary>
		/// Gets the unique key for the given node.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <returns></returns>
		private static string GetUniqueKey(NavNode node)
		{
			if (null == node)
				throw ThrowingPolicy.Apply(new ArgumentNullException("node"));

			if (null == node.Key)
				return "";

			// Parts are joined without a separator, so for example schema "A" with class "BC" and
			// schema "AB" with class "C" produce the same string.
			return (node.Key.SchemaName ?? "") + (node.Key.ClassName ?? "") + (node.Key.InstanceId ?? "");
		}

		#endregion I_COMPRAER
	}
}
