/*
 * Presents the levels of a LevelCache as an enumerable sequence and holds no native memory itself.
 * Every enumeration, generic or not, ends in the internal GetEnumerator, which creates a fresh
 * LevelDefinitionHandleEnumerator over the stored cache. As a result, separate foreach loops do
 * not share a position.
 */
using System.Collections;
using System.Collections.Generic;

using Bentley.GeometryNET;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
    {
    public class LevelDefinitionHandleCollection :  System.Collections.Generic.IEnumerable<LevelDefinitionHandle>
        {

        private LevelCache m_levelCache;


        internal LevelDefinitionHandleCollection (LevelCache levelCache)
            {
            m_levelCache = levelCache;
            }

        internal virtual System.Collections.IEnumerator RawGetEnumerator ()
            {
            // Virtual, so a subclass override of GetEnumerator also changes the non-generic path.
            return GetEnumerator ();
            }

        #region  IEnumerable member

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
            {
            return RawGetEnumerator ();
            }
        #endregion  IEnumerable member

        #region IEnumerable<LevelDefinitionHandle> Members
        /// <summary>
        /// Get a type safe enumerator that can iterate through this collection.
        ///</summary>
        internal virtual System.Collections.Generic.IEnumerator<LevelDefinitionHandle> GetEnumerator ()
            {
            // A new enumerator is made on each call, and a foreach loop disposes it when done,
            // which releases its native memory.
            return new LevelDefinitionHandleEnumerator(m_levelCache);
            }
        #endregion IEnumerable<LevelDefinitionHandle> Members

        #region IEnumerable<T> explicit implementation
        System.Collections.Generic.IEnumerator<LevelDefinitionHandle> System.Collections.Generic.IEnumerable<LevelDefinitionHandle>.GetEnumerator ()
            {
            return GetEnumerator ();
            }
        #endregion IEnumerable<T> explicit implementation
        }
    }
