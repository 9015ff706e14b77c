// The enumeration of a design file's dimension styles (the entries of its "DimensionStyle" table, in name order).
using System.Collections.Generic;

namespace Bentley.DgnPlatformNET
    {
    public partial class DimensionStyleEnumerator
        {
        List<string> m_names;
        int m_index = -1;

        unsafe bool MoveNextInternal ()
            {
            if (null == m_names)
                m_names = Bentley.DgnPlatform.DimensionStyle.Names (null == m_designFile ? null : m_designFile.GetDgnFileP ());
            return ++m_index < m_names.Count;
            }

        unsafe DimensionStyle GetMember ()
            {
            if (null == m_names || m_index < 0 || m_index >= m_names.Count)
                return null;
            return new DimensionStyle (Bentley.DgnPlatform.DimensionStyle.Open (m_designFile.GetDgnFileP (), m_names[m_index]));
            }

        void FreeUnmanaged () { m_names = null; m_index = -1; }
        }
    }
