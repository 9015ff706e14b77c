namespace Bentley.ECObjects.UI
    {
    /// <summary>
    /// One choice of a standard values list: the text shown to the user and the value stored when it is picked.
    /// </summary>
    public class ECStandardValueMember : IECStandardValuesEntry
        {
        private string m_displayString;
        private object m_value;

        /// <summary>
        /// Creates a choice that shows <paramref name="displayString"/> and stores <paramref name="value"/>.
        /// </summary>
        public ECStandardValueMember (string displayString, object value)
            {
            m_displayString = displayString;
            m_value = value;
            }

        /// <summary>The text shown for this choice.</summary>
        public string DisplayString { get { return m_displayString; } }

        /// <summary>The name the clash detection's status converter (164) gives the display string.</summary>
        public string Name { get { return m_displayString; } }

        /// <summary>The value stored in the property when this choice is picked.</summary>
        public object Value { get { return m_value; } }

        /// <summary>A list shows the choice by its display string.</summary>
        public override string ToString ()
            {
            return m_displayString;
            }
        }
    }
