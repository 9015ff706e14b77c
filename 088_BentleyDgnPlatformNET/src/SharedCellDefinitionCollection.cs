/*
 * Enumerates the shared cell definitions of one DgnFile, with a flag that picks named or anonymous
 * definitions. Each GetEnumerator call creates a new enumerator holding the file and the flag. The
 * enumerator keeps native collection pointers that FreeUnmanaged releases on Reset, on Dispose and
 * on finalization. Current returns the last element set. The constructor never sets it, and Reset
 * clears it to null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;

using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
    {
    public partial class SharedCellDefinitionEnumerator : IEnumerator<SharedCellDefinitionElement>
        {
        private DgnFile m_designFile;
        private unsafe NamedSharedCellDefCollectionImpl * m_namedNative;
        private unsafe AnonSharedCellDefCollectionImpl * m_anonNative;
        private SharedCellDefinitionElement m_current;
        private bool m_isNamed;

        private SharedCellDefinitionElement GetMember()
            {
            return m_current;
            }

        internal SharedCellDefinitionEnumerator(DgnFile designFile, bool isNamed)
            {
            m_designFile = designFile;
            m_isNamed = isNamed;
            }

        /// <summary>
        /// Reset frees the native state and clears Current instead of rewinding in place.
        /// </summary>
        public virtual void Reset()
            {
            FreeUnmanaged();
            m_current = null;
            }

        object System.Collections.IEnumerator.Current
            {
            get { return m_current; }
            }

        public virtual SharedCellDefinitionElement Current
            {
            get { return m_current; }
            }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
            {
            FreeUnmanaged();
            }

        ~SharedCellDefinitionEnumerator()
            {
            Dispose(false);
            }

        /// <summary>
        /// Dispose(true) frees the native collections, and SuppressFinalize then keeps the
        /// finalizer from running Dispose(false) afterwards.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            GC.SuppressFinalize(this);
            }
        }

    public class SharedCellDefinitionCollection : IEnumerable<SharedCellDefinitionElement>
        {
        private DgnFile m_designFile;
        private bool m_named;

        internal SharedCellDefinitionCollection(DgnFile designFile, bool named)
            {
            m_designFile = designFile;
            m_named = named;
            }

        /// <summary>
        /// Calls through the non-generic IEnumerable route through here, so they also get a new
        /// generic enumerator.
        /// </summary>
        public virtual System.Collections.IEnumerator RawGetEnumerator()
            {
            return GetEnumerator();
            }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return this.RawGetEnumerator();
            }

        public virtual IEnumerator<SharedCellDefinitionElement> GetEnumerator()
            {
            return new SharedCellDefinitionEnumerator(m_designFile, m_named);
            }
        }
    }
