using System;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Arguments passed to changed event handlers of <see cref="IECPropertyValue"/> when the value of a Property has changed.
    /// </summary>
    [Serializable]
    public class ECPropertyValueChangedEventArgs : EventArgs
        {
        IECPropertyValue m_changedPropertyValue;

        /// <summary>
        /// Constructor that initializes the variables.
        /// </summary>
        /// <param name="changedPropValue">The <see cref="IECPropertyValue"/> with the changed property value.</param>
        public ECPropertyValueChangedEventArgs (IECPropertyValue changedPropValue)
            {
            // Keeps the reference it is given; a null value is not rejected.
            m_changedPropertyValue = changedPropValue;
            }

        /// <summary>
        /// The <see cref="IECPropertyValue"/> with the changed property value.
        /// </summary>
        public IECPropertyValue PropertyValue
            {
            get { return m_changedPropertyValue; }
            }
        }
    }
