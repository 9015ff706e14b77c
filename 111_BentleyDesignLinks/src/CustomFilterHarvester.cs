/*
 * Wraps a filter supplied by the caller in a Harvester. CreateFilter hands back that same instance
 * on every call, the file cache key comes from the settable FileCacheKey property, and no harvest
 * cache key is produced.
 */
using System;

namespace Bentley.DesignLinks
{
    public class CustomFilterHarvester : Harvester
    {
        String m_fileCacheKey;
        ILinkTreeHarvesterFilter m_customFilter;

        protected override String CreateHarvestCacheKey()
        {
            // Always null, whichever filter is wrapped.
            return null;
        }

        protected override String CreateFileCacheKey()
        {
            return m_fileCacheKey;
        }

        public String FileCacheKey
        {
            get
            {
                return m_fileCacheKey;
            }
            set
            {
                m_fileCacheKey = value;
            }
        }

        protected override ILinkTreeHarvesterFilter CreateFilter()
        {
            return m_customFilter;
        }

        public CustomFilterHarvester(ILinkTreeHarvesterFilter customFilter)
        {
            m_fileCacheKey = null;
            m_customFilter = customFilter;
        }
    }
}
