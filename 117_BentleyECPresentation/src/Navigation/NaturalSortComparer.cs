using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.General;

namespace Bentley.EC.Presentation.Navigation
    {
    /// <summary>
    /// Compares instances of <see cref="NavNode"/>.
    /// </summary>
    public class NaturalSortComparer : IComparer<NavNode>
        {
        private bool m_subSortByInstanceId;

        /// <summary>
        /// Initializes a new instance of the <see cref="NaturalSortComparer"/> class.
        /// </summary>
        public NaturalSortComparer()
            {
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="NaturalSortComparer"/> class.
        /// </summary>
        /// <param name="subSortByInstanceId">if set to true the sort will subsort instance nodes by their instanceId ordinally.</param>
        public NaturalSortComparer(bool subSortByInstanceId)
            {
            m_subSortByInstanceId = subSortByInstanceId;
            }

        /// <summary>
        /// Implements the <see cref="IComparer{T}"/> interface.
        /// </summary>
        /// <param name="x">The first <see cref="NavNode"/> to compare.</param>
        /// <param name="y">The second <see cref="NavNode"/> to compare.</param>
        /// <returns>
        /// Returns 0 if they sort equal or either is null, a negative value if <paramref name="x"/> sorts to before 
        /// <paramref name="y"/>, or a positive value if <paramref name="x"/> sorts to after <paramref name="y"/>.
        /// </returns>
        public int Compare(NavNode x, NavNode y)
            {
            int result = 0;
            // A null on either side gives 0, so nulls are not ordered relative to other nodes.
            if (null != x && null != y)
                {
                result = NaturalStringComparer.NaturalCompare(x.Label, y.Label);
                // Instance ids break ties only when enabled and when both nodes carry an instance;
                // otherwise equal labels compare as 0.
                if (m_subSortByInstanceId && result == 0 && null != x.IECInstance && null != y.IECInstance)
                    result = string.Compare(x.IECInstance.InstanceId, y.IECInstance.InstanceId, StringComparison.Ordinal);
                }
            return result;
            }
        }
    }
