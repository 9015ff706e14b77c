using System;

namespace Bentley.ECObjects.Expressions
{
    /// <summary>
    /// Mutable options read by the expression and rule evaluators. The parameterless constructor
    /// and CreateLegacyOptions give different settings.
    /// </summary>
    public class EvaluationOptions
    {
        string m_defaultForNullStringProperty;
        bool m_evaluationThrowsExceptions;
        bool m_allowNull;

        /// <summary>
        /// Ctor that initializes all fields to their default, backwards-compatible values.
        /// </summary>
        public EvaluationOptions()
        {
            // Only AllowNull needs setting here. The null-string default stays null and
            // EvaluationThrowsExceptions stays false through field defaults.
            m_allowNull = true;
        }

        /// <summary>
        /// Returns a newly instantiated EvaluationOptions object that ensures backwards compatibility with the operation of the ECExpression and ECRule Evaluators, before it was possible to change the options.
        /// </summary>
        public static EvaluationOptions CreateLegacyOptions()
        {
            // This differs from the parameterless constructor: evaluation throws and null property
            // values are not allowed.
            return new EvaluationOptions(null, true, false);
        }

        /// <summary>
        /// Fully-paramaterized constructor.
        /// </summary>
        /// <param name="defaultForNullStringProperty">String to be used for all references to string properties that evaluate to null.</param>
        /// <param name="evaluationThrowsException">Specifies whether or not exceptions are to be thrown (or ignored) during the evaluation of expressions.</param>
        /// <param name="allowNull">If true, property values of type null are allowed, otherwise an exception is thrown or True is returned (depending on the EvaluationThrowsExceptions property).</param>
        public EvaluationOptions(string defaultForNullStringProperty, bool evaluationThrowsException, bool allowNull)
        {
            m_defaultForNullStringProperty = defaultForNullStringProperty;
            m_evaluationThrowsExceptions = evaluationThrowsException;
            m_allowNull = allowNull;
        }

        /// <summary>
        /// String to be used for all references to string properties that evaluate to null.
        /// </summary>
        public string DefaultForNullStringProperty
        {
            get { return m_defaultForNullStringProperty; }
            set { m_defaultForNullStringProperty = value; }
        }

        /// <summary>
        /// Specifies whether or not exceptions are to be thrown (or ignored) during the evaluation of expressions.
        /// </summary>
        public bool EvaluationThrowsExceptions
        {
            get { return m_evaluationThrowsExceptions; }
            set { m_evaluationThrowsExceptions = value; }
        }

        /// <summary>
        /// If true, property values of type null are allowed, otherwise an exception is thrown or True is returned (depending on the EvaluationThrowsExceptions property).
        /// </summary>
        public bool AllowNull
        {
            get { return m_allowNull; }
            set { m_allowNull = value; }
        }
    }
}
