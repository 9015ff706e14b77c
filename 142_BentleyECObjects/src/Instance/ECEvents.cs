using System;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Argument that is passed to a ECPropertyValueChangedHandler while notifying of when an ECPropertyValue value or properties of the associated IECArrayValue or ECStructValue.
    /// </summary>
    [Serializable]
    public class ECPropertyValueChangedEventArgs : EventArgs
        {
        private IECPropertyValue m_changedPropertyValue;

        /// <summary>
        /// Constructs an ECPropertyValueChangedEventArgs
        /// </summary>
        /// <param name="changedPropValue">The IECPropertyValue that triggered this event</param>
        public ECPropertyValueChangedEventArgs (IECPropertyValue changedPropValue)
            {
            m_changedPropertyValue = changedPropValue;
            }

        /// <summary>
        /// The IECPropertyValue that triggered this event
        /// </summary>
        public IECPropertyValue PropertyValue
            {
            get { return m_changedPropertyValue; }
            }
        }

    /// <summary>
    /// Argument that is passed to a ECArrayCountChangedHandler while notifying of when an IECArrayValue.Count changes or properties of an IECArrayValue or ECStructValue.
    /// </summary>
    [Serializable]
    public class ECArrayCountChangedEventArgs : EventArgs
        {
        private IECArrayValue m_changedArray;

        /// <summary>
        /// Constructs an ECArrayCountChangedEventArgs
        /// </summary>
        /// <param name="changedArray">The IECArrayValue that triggered this event</param>
        public ECArrayCountChangedEventArgs (IECArrayValue changedArray)
            {
            m_changedArray = changedArray;
            }

        /// <summary>
        /// The IECArrayValue that triggered this event
        /// </summary>
        public IECArrayValue Array
            {
            get { return m_changedArray; }
            }
        }
    }
