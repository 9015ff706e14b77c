/*
 * Serves IECInstance objects one at a time from a list supplied at construction. Each Read returns
 * the item at a private index and advances it; once the index reaches the list's count, Read
 * returns null. Close clears the caller's own list in place, so later Read calls return null and
 * ResultCount returns 0.
 */
using System;
using Bentley.ECObjects.Instance;
using System.Collections.Generic;


namespace Bentley.OgrECMapping
{
    /// <summary>
    /// Cursor that reads instances from a pre-existing list.
    /// </summary>
    public class OgrInstanceCursorIListAdapter : IOgrInstanceCursor
    {
        private IList<IECInstance> m_externallyProvidedInstanceList;
        /// <summary>
        /// Position of the next instance to return; it only ever increases, so the cursor cannot be
        /// rewound.
        /// </summary>
        private int m_listIndex;

        /// <summary>
        /// Constructor that uses a pre-existing IList.
        /// </summary>
        /// <param name="prepackagedListOfResults">The instances to be read.</param>
        public OgrInstanceCursorIListAdapter(IList<IECInstance> prepackagedListOfResults)
        {
            // The list reference is kept rather than copied, so the caller's later changes to it
            // affect Read and ResultCount.
            m_externallyProvidedInstanceList = prepackagedListOfResults;
            m_listIndex = 0;
        }

        public virtual void Close()
        {
            IList<IECInstance> list = m_externallyProvidedInstanceList;

            if (null != list)
            {
                list.Clear();
            }
        }

        public virtual IECInstance Read()
        {
            IList<IECInstance> list = m_externallyProvidedInstanceList;
            // A null list is accepted by the constructor and behaves like an empty one.
            if (null != list)
            {
                int oldlistIndex = m_listIndex;
                // With three instances, successive Reads return indexes 0, 1 and 2, then null once
                // the index equals 3.
                if (oldlistIndex < list.Count)
                {
                    m_listIndex = oldlistIndex + 1;
                    return m_externallyProvidedInstanceList[oldlistIndex];
                }
            }

            return null;
        }

        public virtual int ResultCount
        {
            get
            {
                IList<IECInstance> list = m_externallyProvidedInstanceList;
                if (null == list)
                { return 0; }
                return list.Count;
            }
        }
    }
}
