using System;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Event with OldValue and NewValue properties
    /// </summary>
    public class ValueChangeEventArgs : EventArgs
        {
        /// <summary>
        /// Both values are stored as given and never changed, so handlers see exactly the pair that
        /// was passed in, including nulls.
        /// </summary>
        private object m_oldValue;
        private object m_newValue;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="oldValue">Value in the source</param>
        /// <param name="newValue">New Value</param>
        public ValueChangeEventArgs(object oldValue, object newValue)
            {
            m_oldValue = oldValue;
            m_newValue = newValue;
            }

        /// <summary>
        /// Value in the source
        /// </summary>
        public object OldValue
            {
            get { return (m_oldValue); }
            }

        /// <summary>
        /// New Value
        /// </summary>
        public object NewValue
            {
            get { return (m_newValue); }
            }
        }
    }
