namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Determines the various options that control expression evaluation.
    /// </summary>
    public class EvaluationOptions
        {
        /// <summary>
        /// Options for expression evaluation. The default constructor leaves the string default
        /// null, turns exceptions off and allows null; the legacy options instead throw and
        /// disallow null.
        /// </summary>
        private string m_defaultForNullStringProperty;
        private bool m_evaluationThrowsExceptions;
        private bool m_allowNull;


        /// <summary>
        /// Constructs a default EvaluationOptions.
        /// <para>
        /// Use this constructor if you want to specify a test when using the ECExpressionEvaluator during CalculatedECPropertyUtility.Calculate().
        /// </para>
        /// </summary>
        public EvaluationOptions()
            {
            // Only AllowNull differs from the field defaults, so a default instance allows null
            // results and does not throw.
            m_allowNull = true; 
            }

        /// <summary>
        /// Creates an EvaluationOptions instance which will exactly reproduce the behavior of older versions of CalculatedECProperty expression evaluation.
        /// </summary>
        public static EvaluationOptions CreateLegacyOptions()
            {
            // Legacy options: no default for null strings, exceptions thrown, null results not
            // allowed.
            return new EvaluationOptions(null, true, false);
            }

        /// <summary>
        /// Constructs an EvaluationOptions
        /// </summary>
        public EvaluationOptions(string defaultForNullStringProperty, bool evaluationThrowsException, bool allowNull)
            {
            m_defaultForNullStringProperty = defaultForNullStringProperty;
            m_evaluationThrowsExceptions = evaluationThrowsException;
            m_allowNull = allowNull;
            }


        /// <summary>
        /// Gets or sets whether the expression's value will be NULL or a default when 
        /// a referenced ECProperty string value is NULL.
        /// <para>
        /// If the value is NULL, that value will be returned as the value of the expression.
        /// </para>
        /// <para>
        /// If the value is null and non-null AllowNull, that value will be returned.
        /// </para>
        /// <para>
        /// If the value is null and not AllowNull, an EmptyString will be returned.
        /// </para>
        /// </summary>
        public string DefaultForNullStringProperty
            {
            get { return m_defaultForNullStringProperty; }
            set { m_defaultForNullStringProperty = value; }
            }
        /// <summary>
        /// Get/Set whether expression evaluation throws an exception if there is a problem or simply returns a NULL
        /// value.
        /// </summary>
        public bool EvaluationThrowsExceptions
            {
            get { return m_evaluationThrowsExceptions; }
            set { m_evaluationThrowsExceptions = value; }
            }
        /// <summary>
        /// Get/Set whether the result of evaluating an expression results may be null.
        /// <para>
        /// If false, evaluation of the expression will never return null.
        /// This could be useful, for example, if a calculation requires two operands, and if one operand is null, 
        /// the expression would be of no use.  In that case, simply set <see cref="EvaluationThrowsExceptions">EvaluationThrowsExceptions</see>
        /// to true, and set AllowNull to false.
        /// </para>
        /// </summary>
        public bool AllowNull
            {
            get { return m_allowNull; }
            set { m_allowNull = value; }
            }
        }
    }
