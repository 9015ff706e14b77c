using System;

namespace Bentley.DgnPlatformNET
{
    /// <summary>Defines TextQueryOptions associated with an element.</summary>
    /// <example> This example: 
    ///   1) gets text query options 
    ///   2) sets text query options to include empty text parts and require field support 
    /// <code>
    /// using Bentley.DgnPlatformNET;
    /// using Bentley.DgnPlatformNET.Elements;
    /// TextQueryOptions queryOptions = new TextQueryOptions ();
    /// TextHandler.GetTextQueryOptions(out queryOptions);
    /// queryOptions.ShouldIncludeEmptyParts = true;
    /// queryOptions.ShouldRequireFieldSupport = true;
    /// TextHandler.SetTextQueryOptions(queryOptions);
    /// </code>
    /// </example>
    public struct TextQueryOptions
    {
        /// <summary>
        /// Both flags default to false in a default-constructed struct.
        /// </summary>
        private bool m_includeEmptyParts;
        private bool m_requireFieldSupport;

        /// <summary>Gets or sets whether text should include empty parts.</summary>
        public bool ShouldIncludeEmptyParts
        {
            get { return m_includeEmptyParts; }
            set { m_includeEmptyParts = value; }
        }
        /// <summary>Gets or sets whether text should require field support.</summary>
        public bool ShouldRequireFieldSupport
        {
            get { return m_requireFieldSupport; }
            set { m_requireFieldSupport = value; }
        }
    }

	/// <summary>
	/// An Enumerator for a TextPartId Collection. 
    /// </summary>
    public class TextPartIdEnumerator : System.Collections.Generic.IEnumerator<TextPartId>
    {
        private uint m_index;

        private TextPartIdCollection m_collection;

        private TextPartId m_current;

        private void SetCurrentMember()
        {
            m_current = null;
            uint i;

            i = m_index;

            // When m_index is 0, Current stays null. This is the state after construction or
            // Reset.
            if (i != 0)
            {
                // Converts the 1-based position to the collection's 0-based index; for example,
                // m_index 3 reads member 2.
                var memberIndex = (int)i - 1;
                var collection = m_collection;
                m_current = collection.GetMember(memberIndex);
            }
        }

        internal TextPartIdEnumerator(TextPartIdCollection collection)
        {
            m_collection = collection;
        }

        /// <summary>
        /// Advances the enumerator to the next.
        /// </summary>
        public virtual bool MoveNext()
        {
            m_current = null;
            uint i;

            i = m_index;

            // Count is re-read on each call, so a collection that shrinks ends the enumeration
            // early. Once the end is reached, Current is null.
            if (i >= (uint)m_collection.Count)
                return false;

            m_index = i + 1;
            SetCurrentMember();
            return true;
        }

        /// <summary>
        /// Resets the enumerator to the first TextPartId.
        /// </summary>
        public virtual void Reset()
        {
            // Clearing Current matches the state of a freshly constructed enumerator.
            m_current = null;
            m_index = 0;
        }

        /// <summary>
        /// The non-generic Current returns null, not an exception, before the first MoveNext and
        /// after the end.
        /// </summary>
        object System.Collections.IEnumerator.Current
        {
            get
            {
                var returnValue = m_current;

                return returnValue;
            }
        }

        /// <summary>
        /// Gets the current TextPartId.
        /// </summary>
        public virtual TextPartId Current
        {
            get
            {
                var returnValue = m_current;

                return returnValue;
            }
        }

        /// <exclude/>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
