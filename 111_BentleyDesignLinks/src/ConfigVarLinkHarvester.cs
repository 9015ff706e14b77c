/*
 * Builds the cache keys and filter for a harvester from two settable strings, a configuration
 * variable and a filter string, both null until assigned.
 */
using System;

namespace Bentley.DesignLinks
{
    public class ConfigVarLinkHarvester : Harvester
    {
        protected String m_configVarString;
        protected String m_filterString;

        /// <summary>
        /// The harvest key joins both strings, for example "A" and "B" give "AB". C# concatenation
        /// treats a null string as empty, so an unset filter leaves only the variable.
        /// </summary>
        protected override String CreateHarvestCacheKey()
        {
            String key = m_filterString;
            return m_configVarString + key;
        }

        /// <summary>
        /// The file key leaves out the filter, so harvests that differ only in their filter share
        /// it.
        /// </summary>
        protected override String CreateFileCacheKey()
        {
            return m_configVarString;
        }

        public ConfigVarLinkHarvester()
        {
            m_configVarString = null;
            m_filterString = null;
        }

        /// <summary>
        /// The filter is built from the current filter string, so FilterString must be set before
        /// the filter is created.
        /// </summary>
        protected override ILinkTreeHarvesterFilter CreateFilter()
        {
            return new TargetTypeLinkTreeHarvesterFilter(m_filterString);
        }

        public String ConfigVarString
        {
            get
            {
                return m_configVarString;
            }
            set
            {
                m_configVarString = value;
            }
        }

        public String FilterString
        {
            get
            {
                return m_filterString;
            }
            set
            {
                m_filterString = value;
            }
        }
    }
}
