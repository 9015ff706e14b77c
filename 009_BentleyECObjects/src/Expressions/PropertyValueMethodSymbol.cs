using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Adds nothing to MethodSymbol; the distinct type lets callers tell property-value methods
    /// apart from other method symbols.
    /// </summary>
    public class PropertyValueMethodSymbol : MethodSymbol
        {
        /// <summary>
        /// Create a PropertyValueMethodSymbol
        /// </summary>
        /// <remarks>
        /// If the typeIdentifier is a QualifiedTypeIdentifier, the TypeCatalog
        /// of the Evaluator must know about the typeName, see <see cref="Evaluator.AddTypeCatalog"/> if needed.
        /// </remarks>
        /// <param name="ecExpressionName">The name of the Method Symbol in expression space</param>
        /// <param name="typeIdentifier">The TypeIdentifier for the class the method belongs to</param>
        /// <param name="implementationMethodName">The name of the method in Implementation space</param>
        public PropertyValueMethodSymbol (string ecExpressionName, TypeIdentifier typeIdentifier, string implementationMethodName) :
            base (ecExpressionName, typeIdentifier, implementationMethodName)
            {
            }
        }
    }
