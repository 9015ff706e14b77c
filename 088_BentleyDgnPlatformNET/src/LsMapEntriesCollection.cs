/*
 * Pairs a style number and name with the LsMap they came from, and offers a read-only list of such
 * pairs. Each LsMapEntry resolves its full LsEntry lazily, asking the map again on every
 * GetLineStyleEntry call.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Collections.ObjectModel;

namespace Bentley.DgnPlatformNET
    {
    public class LsMapEntry
        {
        private int m_styleNumber;
        private string m_styleName;
        private LsMap m_lsMap;

        internal LsMapEntry (int styleNumber, string styleName, LsMap lsMap)
            {
            m_styleNumber = styleNumber;
            m_styleName = styleName;
            m_lsMap = lsMap;
            }

        public int StyleNumber
            {
            get { return m_styleNumber; }
            }

        public string StyleName
            {
            get { return m_styleName; }
            }

        public LsEntry GetLineStyleEntry ()
            {
            // Nothing is cached, so each call performs a new lookup in m_lsMap for m_styleNumber.
            return m_lsMap.GetLineStyleEntry (m_styleNumber);
            }
        }

    /// <summary>
    /// ReadOnlyCollection wraps the given list without copying it, so later changes to that list
    /// show through; DefaultMember names Item, the indexer, as the default member.
    /// </summary>
    [DefaultMember ("Item")]
    public class LsMapEntriesCollection : ReadOnlyCollection<LsMapEntry>
        {
        #region Protected Members

        internal LsMapEntriesCollection (IList<LsMapEntry> lineStyles)
            : base (lineStyles)
            {
            }

        #endregion
        }
    }
