using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Internal
    {
    /// <summary>
    /// Use this class for additional parameters passed into <see cref="Bentley.ECObjects.Expressions.ExpressionInfo.AddAutoCompleteEntry "/>
    /// </summary>
    public class ECExpressionAutoCompleteEntryInfo
        {
        /// <summary>
        /// Each setter below ignores null, so a null constructor argument leaves the field at its
        /// default rather than clearing it.
        /// </summary>
        private Symbol m_autoCompleteEntrySymbol;
        private string m_documentationAccessor;
        private IECProperty m_property;

        /// <summary>
        /// The AutoCompleteEntrySymbol that is in the expression
        /// </summary>
        public Symbol AutoCompleteEntrySymbol
            {
            get { return m_autoCompleteEntrySymbol; }
            set
                {
                if (null != value)
                    m_autoCompleteEntrySymbol = value;
                }
            }

        /// <summary>
        /// The documentation accessor for this symbol in the form Schema:Class.Property
        /// </summary>
        public string DocumentationAccessor
            {
            get { return m_documentationAccessor; }
            set
                {
                if (null != value)
                    m_documentationAccessor = value;
                }
            }

        /// <summary>
        /// The IECProperty for the AutoCompleteEntry that is in the expression 
        /// </summary>
        public IECProperty Property
            {
            get { return m_property; }
            set
                {
                if (null != value)
                    m_property = value;
                }
            }

        /// <summary>
        /// Create a ECExpressionAutoCompleteEntryInfo
        /// </summary>
        /// <param name="symbol">The AutoCompleteEntry Symbol in the expression</param>
        public ECExpressionAutoCompleteEntryInfo (Symbol symbol)
            {
            AutoCompleteEntrySymbol = symbol;
            // With no accessor given, the symbol's own name is used; a null symbol throws here.
            DocumentationAccessor   = symbol.Name;
            }

        /// <summary>
        /// Create a ECExpressionAutoCompleteEntryInfo
        /// </summary>
        /// <param name="symbol">The AutoCompleteEntry Symbol in the expression</param>
        /// <param name="docAccessor">The documentation accessor for this symbol in the form Schema:Class.Property</param>
        public ECExpressionAutoCompleteEntryInfo (Symbol symbol, string docAccessor)
            {
            AutoCompleteEntrySymbol = symbol;
            DocumentationAccessor   = docAccessor;
            }

        /// <summary>
        /// Create a ECExpressionAutoCompleteEntryInfo
        /// </summary>
        /// <param name="symbol">The AutoCompleteEntry Symbol in the expression</param>
        /// <param name="docAccessor">The documentation accessor for this symbol in the form Schema:Class.Property</param>
        /// <param name="prop">The IECProperty for the AutoCompleteEntry that is in the expression</param>
        public ECExpressionAutoCompleteEntryInfo (Symbol symbol, string docAccessor, IECProperty prop)
            {
            AutoCompleteEntrySymbol = symbol;
            DocumentationAccessor   = docAccessor;
            Property                = prop;
            }

        /// <summary>
        /// Creates The Documentation Accessor in the form Schema:Class.Property
        /// </summary>
        /// <remarks>
        /// When passing the ECExpressionAutoCompleteEntryInfo for an
        /// ECExpressionsSymbol.SingleInstanceECSymbol, the documentation accessor should
        /// be created using this method.
        /// </remarks>
        /// <param name="property">The property to use to get the Schema,Class,Property names</param>
        /// <returns>The documentation accessor</returns>
        public static string CreateDocumentationAccessor (IECProperty property)
            {
            string docAccessor = "";
            // Gives "Schema:Class.Property" when both schema and class are known, "Class.Property"
            // with no schema, and "" when there is no class; a null property throws.
            if ((null != property.ClassDefinition) && (null != property.ClassDefinition.Schema))
                {
                docAccessor = property.ClassDefinition.Schema.Name + ":" + property.ClassDefinition.Name + "." + property.Name;
                }
            else if (null != property.ClassDefinition)
                {
                docAccessor = property.ClassDefinition.Name + "." + property.Name;
                }             
            return docAccessor;
            }
        }
    }
