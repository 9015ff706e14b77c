using System.Collections.Generic;
using System.Collections;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// A collection for iterating over DgnFile tagset elements with a C# foreach loop.
    /// </summary>
    public class TagSetCollection : System.Collections.Generic.IEnumerable<TagSetElement> 
        {
        private DgnFile m_designFile;
        
        /// <summary>
        /// Protected .NET constructor used internally by the API. Not exposed to users.
        /// </summary>
        /// <param name="designFile">A DgnFile that is open</param>
        internal TagSetCollection(DgnFile designFile)
            {
            m_designFile = designFile;
            }

        #region IEnumerable Members
        /// <summary>
        /// Advances to the next TagSetElement in the collection. Does not implement the generic interface, internal use only.
        /// </summary>
        /// <returns>A TagSetEnumerator.</returns>
        public virtual IEnumerator RawGetEnumerator()
            {
            // Calls the generic GetEnumerator, so both forms hand back a new TagSetEnumerator.
            return GetEnumerator();
            }
        /// <summary>
        /// Advances to the next TagSetElement in the collection. Does not implement the generic interface, internal use only.
        /// </summary>
        /// <returns>A TagSetEnumerator.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return this.RawGetEnumerator();
            }

        /// <summary>
        /// Advances to the next TagSetElement in the collection.
        /// </summary>
        /// <returns>A TagSetEnumerator.</returns>
        public virtual System.Collections.Generic.IEnumerator<TagSetElement> GetEnumerator()
            {
            // Each call makes its own enumerator holding separate native state; each one must be
            // disposed on its own.
            return new TagSetEnumerator(m_designFile);
            }

        #endregion
        }
    }
