namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Subclass of MethodSymbol for the purposes of calling the static method which implements this method symbol in a special way.
    /// The difference between this subclass and MethodSymbol is that this subclass will accepts as its first parameter in binding an ECProperty as an MutableECProperty
    /// that will be available in the implementation as ecProperty.
    /// </summary>
    public class StaticMethodWithContextAndSymbolInfoSymbol : MethodSymbol
        {
        /// <summary>
        /// The property given at construction; it never changes afterwards, since no setter or
        /// other assignment exists.
        /// </summary>
        private Schema.IECProperty m_ecProperty;

        /// <summary>
        /// For internal consumption only.  Do not call this constructor.
        /// </summary>
        /// <param name="ecProperty"></param>
        /// <param name="ecExpressionName"></param>
        /// <param name="typeIdentifier"></param>
        /// <param name="implementationMethodName"></param>
        public StaticMethodWithContextAndSymbolInfoSymbol (Schema.IECProperty ecProperty, string ecExpressionName, TypeIdentifier typeIdentifier, string implementationMethodName)
            : base (ecExpressionName, typeIdentifier, implementationMethodName)
            {
            // May be null; the constructor stores whatever it is given without checking.
            m_ecProperty = ecProperty;
            }

        /// <summary>
        /// Gets the ECProperty that is the First parameter of this method.
        /// </summary>
        /// <value>
        /// The ecProperty.
        /// </value>
        public Schema.IECProperty ECProperty
            {
            get { return m_ecProperty; }
            }
        }

    }
