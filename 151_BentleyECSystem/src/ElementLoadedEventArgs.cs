using System;

namespace Bentley.ECSystem
    {
    /// <summary>
    /// EventArgs provided with an ElementLoaded event
    /// </summary>
    public class ElementLoadedEventArgs<T> : EventArgs
        {
        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        private T m_element;

        /// <summary>
        /// Creates a new instance of the ElementLoadedEventArgs class.
        /// </summary>
        /// <param name="element">The element that was loaded.</param>
        public ElementLoadedEventArgs (T element)
            {
            m_element = element;
            }

        /// <summary>
        /// The element that was loaded.
        /// </summary>
        public T Element
            {
            get { return m_element; }
            }
        }
    }
