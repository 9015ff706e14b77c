using System;
using System.ComponentModel;


namespace Bentley.UI.Controls.WinForms
    {
    /// <summary>
    /// Event arguments for events raised by user interface widgets, e.g. GradientKeyPicker
    /// </summary>
    public class GradientKeyEventArgs : CancelEventArgs
        {
        // Member variables.
        private GradientKeyColor m_gradientKey;

        /// <summary>
        /// Constructor.
        /// </summary>
        public GradientKeyEventArgs(GradientKeyColor gradientKey)
            {
            if (null == gradientKey)
                throw new System.ArgumentNullException("gradientKey");

            m_gradientKey = gradientKey;
            }

        /// <summary>
        /// Gets or sets the value associated with this event.
        /// </summary>
        public GradientKeyColor GradientKey
            {
            get
                {
                return m_gradientKey;
                }
            set
                {
                // A null key is rejected both here and in the constructor, so GradientKey is never
                // null.
                if (null == value)
                    throw  new System.ArgumentNullException("value");

                m_gradientKey = value;
                }
            }
        }
    }
