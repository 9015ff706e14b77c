namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Holds a value together with the label that is displayed for it.
    /// </summary>
    internal class ValueDisplayLabelPair
        {
        private string m_value;
        private string m_displayLabel;

        /// <summary>
        /// Constructs the <see cref="ValueDisplayLabelPair"/>.
        /// </summary>
        public ValueDisplayLabelPair(string displayLabel, string value)
            {
            // The label comes first and the value second; both are strings, so swapped arguments
            // compile without error.
            m_value = value;
            m_displayLabel = displayLabel;
            }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public string Value
            {
            get { return m_value; }
            }

        /// <summary>
        /// Gets the display label.
        /// </summary>
        public string DisplayLabel
            {
            get { return m_displayLabel; }
            }

        /// <summary>
        /// Returns the value.
        /// </summary>
        public override string ToString()
            {
            // Returns the value, not the label, so a list control that shows items through
            // ToString displays the value.
            return Value;
            }
        }
    }
