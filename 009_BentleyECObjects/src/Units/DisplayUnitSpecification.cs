namespace Bentley.ECObjects.Units
    {
    using Bentley.Exceptions;

    /// <summary>
    /// This class links the persisted DisplayFormatString/DisplayFormatKey with the corresponding
    /// Unit.
    /// </summary>
    public class DisplayUnitSpecification
        {
        /// <summary>
        /// All three members start null and are set independently. Setting one never updates the
        /// others, and no value is validated.
        /// </summary>
        private string m_displayFormatString;
        private string m_displayFormatKey;
        private Unit m_displaUnit;

        /// <summary>
        /// This represents the ECFormat string
        /// </summary>
        public string DisplayFormatString
            {
            get
                {
                return m_displayFormatString;
                }
            set
                {
                m_displayFormatString = value;
                }
            }

        /// <summary>
        /// This represents the format as a single key value.
        /// </summary>
        public string DisplayFormatKey
            {
            get
                {
                return m_displayFormatKey;
                }
            set
                {
                m_displayFormatKey = value;
                }
            }

        /// <summary>
        /// Gets or sets the unit used for display.
        /// </summary>
        public Unit DisplayUnit
            {
            get
                {
                return m_displaUnit;
                }
            set
                {
                // Any unit, or null, is accepted. Nothing here checks it against the format string
                // or key.
                m_displaUnit = value;
                }
            }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public DisplayUnitSpecification()
            {
            }
        }
    }
