using System;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Event arguments to send in property selection events.
    /// </summary>
    public class PropertyValueEventArgs : EventArgs
        {
        /// <summary>
        /// The value is set once by the constructor and cannot be replaced afterwards, so every
        /// handler sees the same property value.
        /// </summary>
        private IECPropertyValue m_propertyValue;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PropertyValueEventArgs(IECPropertyValue propertyValue)
            {
            m_propertyValue = propertyValue;
            }

        /// <summary>
        /// The actual EC property selected for the given event.
        /// </summary>
        public IECPropertyValue PropertyValue
            {
            get { return m_propertyValue; }
            }
        }
    }
