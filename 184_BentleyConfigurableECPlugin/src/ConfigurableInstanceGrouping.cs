using System.Collections.Generic;
using Bentley.General;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Standards;

namespace Bentley.ConfigurableECPlugin
{
    /// <summary>
    /// The related instances reached through one relationship class, and whether that relationship
    /// keeps its own stored order (ordered groups are not sorted by label).
    /// </summary>
    internal class InstanceGroupingData
    {
        private readonly bool m_isOrdered;
        private readonly List<IECInstance> m_children = new List<IECInstance>();

        public InstanceGroupingData(bool isOrdered)
        {
            m_isOrdered = isOrdered;
        }

        public bool IsOrdered { get { return m_isOrdered; } }

        public List<IECInstance> Children { get { return m_children; } }
    }

    /// <summary>
    /// Orders instances of different classes together by their displayed label, naturally
    /// ("Item2" before "Item10").
    /// </summary>
    internal class ConfigurableInstanceComparerMulticlass : IComparer<IECInstance>
    {
        private readonly NaturalStringComparer m_naturalComparer = new NaturalStringComparer();

        public int Compare(IECInstance x, IECInstance y)
        {
            return m_naturalComparer.Compare(InstanceLabel.Get(x) ?? string.Empty, InstanceLabel.Get(y) ?? string.Empty);
        }
    }

    /// <summary>
    /// The same label order for content rows held as objects; rows that are not instances keep
    /// their place after the instances.
    /// </summary>
    internal class ConfigurableObjectComparerMulticlass : IComparer<object>
    {
        private readonly ConfigurableInstanceComparerMulticlass m_instanceComparer = new ConfigurableInstanceComparerMulticlass();

        public int Compare(object x, object y)
        {
            IECInstance xInstance = x as IECInstance;
            IECInstance yInstance = y as IECInstance;
            if (null == xInstance || null == yInstance)
                return (null == xInstance ? 1 : 0) - (null == yInstance ? 1 : 0);
            return m_instanceComparer.Compare(xInstance, yInstance);
        }
    }
}
