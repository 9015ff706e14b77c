using System.Collections.Generic;
using System.Linq;
using Bentley.Collections;

namespace Bentley.ECObjects.XML
    {
    /// <summary>
    /// Accessor for a list of unknown (or some unimplemented) xml fragments.
    /// </summary>
    internal class UnknownCustomAttributeAccessor : NamedValueAccessor<UnknownCustomAttributeAccessor, UnknownXmlFragmentList>
        {
        public UnknownCustomAttributeAccessor()
            {
            }
        }

    /// <summary>
    /// Class encapsulating a list of unknown (or some unimplemented) xml fragments.
    /// </summary>
    internal class UnknownXmlFragmentList
        {
        private List<UnknownXmlFragment> m_list = new List<UnknownXmlFragment>();

        public UnknownXmlFragmentList()
            {
            }

        /// <summary>
        /// Creates the list from the fragments, or from duplicates of them.
        /// </summary>
        /// <param name="fragmentList">The fragments to add.</param>
        /// <param name="duplicateFragments">Whether to add duplicates of the fragments instead of the fragments themselves.</param>
        public UnknownXmlFragmentList(List<UnknownXmlFragment> fragmentList, bool duplicateFragments)
            {
            // Duplicating keeps this list independent of the fragments in the source list.
            if (duplicateFragments)
                {
                this.m_list.AddRange(UnknownXmlFragment.CreateListOfDuplicates(fragmentList));
                }
            else
                {
                // Without duplication the same fragment objects are shared with the source list.
                this.m_list.AddRange(fragmentList);
                }
            }

        /// <summary>
        /// The list of fragments.
        /// </summary>
        public List<UnknownXmlFragment> List
            {
            get
                {
                return this.m_list;
                }
            set
                {
                this.m_list = value;
                }
            }
        }
    }
