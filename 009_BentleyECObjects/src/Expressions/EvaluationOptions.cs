namespace Bentley.ECObjects.Expressions
{
    /// <summary>
    /// Options to customize the parsing and evaluation of ECExpressions
    /// </summary>
    public class EvaluationOptions
        {
        /// <summary>
        /// Field initializers give all-false defaults. The constructors then overwrite some of
        /// them.
        /// </summary>
        private string m_defaultForNullStringProperty;
        private string m_defaultForUndefinedProperty;
        private bool m_evaluationThrowsExceptions = false;
        private bool m_parsingThrowsExceptions = false;
        private bool m_allowNull = false;
        private bool m_suppressTypeConversions = false;
        private bool m_enforceUnits = false;
        private bool m_enforceGlobalRepresentation = false;

        /// <summary>
        /// Initializes an instance of <see cref="EvaluationOptions"/>
        /// </summary>
        public EvaluationOptions()
            {
            // The default constructor allows null and throws on parse errors, but does not throw
            // during evaluation. This differs from CreateLegacyOptions.
            m_allowNull = true;
            m_parsingThrowsExceptions = true;
            }

        /// <summary>
        /// Creates an EvaluationOptions object that will mimic behavior of the 2.3 and earlier releases of the ECExpression parser.
        /// </summary>
        /// <remarks>
        /// Returned object will have properties: DefaultForNullStringProperty == null, EvaluationThrowsExceptions == true, AllowNull == false
        /// </remarks>
        public static EvaluationOptions CreateLegacyOptions()
            {
            // Null string default, evaluation throws, and null properties are not allowed.
            return new EvaluationOptions(null, true, false);
            }

        ///<summary>
        /// Alternative constructor for <see cref="EvaluationOptions"/>
        ///</summary>
        public EvaluationOptions(string defaultForNullStringProperty, bool evaluationThrowsException, bool allowNull)
            {
            m_defaultForNullStringProperty = defaultForNullStringProperty;
            m_evaluationThrowsExceptions = evaluationThrowsException;
            m_allowNull = allowNull;
            // Both constructors set ParsingThrowsExceptions to true. Only the property setter can
            // turn it off.
            m_parsingThrowsExceptions = true;
            }

        /// <summary>
        /// Default string to be used when the value of a base <see cref="Expression"/> is null.
        /// </summary>
        /// <remarks>
        /// Not yet Implemented.
        /// </remarks>
        public string DefaultForNullStringProperty
            {
            get { return m_defaultForNullStringProperty; }
            set { m_defaultForNullStringProperty = value; }
            }

        /// <summary>
        /// Default value to use when an undefined property is encountered.
        /// </summary>
        /// <remarks>
        /// Not yet Implemented.
        /// </remarks>
        public string DefaultForUndefinedProperty
            {
            get { return m_defaultForUndefinedProperty; }
            set { m_defaultForUndefinedProperty = value; }
            }

        /// <summary>
        /// Should exceptions be thrown during evaluation?
        /// </summary>
        /// <remarks>
        /// If false, exception will be returned in as potentially valid value.
        /// </remarks>
        public bool EvaluationThrowsExceptions
            {
            get { return m_evaluationThrowsExceptions; }
            set { m_evaluationThrowsExceptions = value; }
            }

        /// <summary>
        /// Should exceptions be thrown while parsing an expression
        /// </summary>
        public bool ParsingThrowsExceptions
            {
            get { return m_parsingThrowsExceptions; }
            set { m_parsingThrowsExceptions = value; }
            }

        /// <summary>
        /// Should null properties be allowed?
        /// </summary>
        /// <remarks>
        /// If true, no exceptions will be thrown for null properties, and null values will be returned.
        /// Default behavior in v2.3 and earlier releases is not to allow null properties.
        /// </remarks>
        public bool AllowNull
            {
            get { return m_allowNull; }
            set { m_allowNull = value; }
            }

        /// <summary>
        /// Indicates that the expression should attempt to convert values in a way that best preserves their encoded value.
        /// </summary>
        /// <remarks>
        /// For example, if the value being evaluated is a time value in degK, then
        /// rather than converting the value to one of the other allowed units, the expression will attempt to find the best
        /// representation of degK, and use that in the calculation.
        /// </remarks>
        public bool SuppressTypeConversions
            {
            get { return m_suppressTypeConversions; }
            set
                {
                // Turning suppression off also clears EnforceUnits, so EnforceUnits is never left
                // true while SuppressTypeConversions is false. Setting EnforceUnits = true and
                // then SuppressTypeConversions = false leaves both false.
                m_suppressTypeConversions = value;
                if (!m_suppressTypeConversions)
                    m_enforceUnits = false;
                }
            }

        /// <summary>
        /// Indicates that the expression should preserve units for addition and substraction, rather than converting everything to
        /// M/S/Rad.
        /// </summary>
        /// <remarks>
        /// Passing true for this parameter will implicitly set SuppressTypeConversions to be true.
        /// For example, if you add a length in meters and a length in inches, the result will
        /// be in inches.
        /// </remarks>
        public bool EnforceUnits
            {
            get { return m_enforceUnits; }
            set
                {
                // Setting EnforceUnits to true forces suppression on. Setting it to false leaves
                // SuppressTypeConversions as it was.
                m_enforceUnits = value;
                if (m_enforceUnits)
                    m_suppressTypeConversions = true;
                }
            }

        /// <summary>
        /// Indicates that multiplication are division operations should convert oeprands to their standard units before performing
        /// the operation.
        /// </summary>
        /// <remarks>
        /// This flag is not yet implemented.
        /// </remarks>
        public bool EnforceGlobalRepresentation
            {
            get { return m_enforceGlobalRepresentation; }
            set { m_enforceGlobalRepresentation = value; }
            }
        }
}
