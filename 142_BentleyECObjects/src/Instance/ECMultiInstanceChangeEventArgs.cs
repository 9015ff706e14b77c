using System;

using Bentley.ECObjects.UI;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Handler for a property edit that writes one value to several instances at once.
    /// </summary>
    public delegate void ECMultiInstanceChangeHandler (object sender, ECMultiInstanceChangeEventArgs args);

    /// <summary>
    /// Raised before and after a property edit is written to every instance the edited property descriptor spans.
    /// </summary>
    public class ECMultiInstanceChangeEventArgs : EventArgs
        {
        private ECEnumerablePropertyDescriptor m_propertyDescriptor;

        /// <summary>
        /// Creates the arguments for an edit of the given property descriptor.
        /// </summary>
        public ECMultiInstanceChangeEventArgs (ECEnumerablePropertyDescriptor propertyDescriptor)
            {
            m_propertyDescriptor = propertyDescriptor;
            }

        /// <summary>
        /// The property descriptor whose values change; it enumerates the affected property values.
        /// </summary>
        public ECEnumerablePropertyDescriptor PropertyDescriptor { get { return m_propertyDescriptor; } }
        }
    }
