using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Gets the related class specifier for an instance accessor.
    /// </summary>
    public delegate RelatedClassSpecifier GetRelatedSpecifier(IECInstance instance, Schema.IECSchema schema, string instanceAccessor);

    /// <summary>
    /// publicly accessible shared object that defines the ECExpressions validation delegates.
    /// </summary>
    public class ECExpressionsValidationContext
        {
        #region Property -- RelatedSpecifierDelegate
        /// <summary>
        /// Static even though it is set by an instance constructor: the most recently built context
        /// replaces the delegate for every caller.
        /// </summary>
        private static GetRelatedSpecifier m_specifierDelegate;
        /// <summary>
        /// Gets the delegate that provides the methodology for navigating the instance for multiple values instances.
        /// </summary>
        /// <value>
        /// The delegate.
        /// </value>
        public static GetRelatedSpecifier RelatedSpecifierDelegate
            {
            get { return m_specifierDelegate; }
            }

        /// <summary>
        /// Returns true if the RelatedSpecifierDelegate is defined.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is available; otherwise, <c>false</c>.
        /// </value>
        public static bool IsAvailable
            {
            get { return null != m_specifierDelegate; }
            }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ECExpressionsValidationContext"/> class.
        /// </summary>
        /// <param name="specifierDelegate">The specifier delegate.</param>
        public ECExpressionsValidationContext(GetRelatedSpecifier specifierDelegate)
            {
            // Passing null clears the delegate, and IsAvailable then reports false.
            m_specifierDelegate = specifierDelegate;
            }
        }
    }
