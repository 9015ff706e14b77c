using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Adds nothing to MethodSymbol; the distinct type lets callers tell methods that take an
    /// evaluation context apart from plain method symbols.
    /// </summary>
    public class StaticMethodWithContextSymbol : MethodSymbol
        {
        /// <summary>
        /// Create a StaticMethodWithContextSymbol
        /// </summary>
        /// <remarks>
        /// If the typeIdentifier is a QualifiedTypeIdentifier, the TypeCatalog
        /// of the Evaluator must know about the typeName, see <see cref="Evaluator.AddTypeCatalog"/> if needed.
        /// </remarks>
        /// <param name="ecExpressionName">The name of the Method Symbol in expression space</param>
        /// <param name="typeIdentifier">The TypeIdentifier for the class the method belongs to</param>
        /// <param name="implementationMethodName">The name of the method in Implementation space</param>
        public StaticMethodWithContextSymbol (string ecExpressionName, TypeIdentifier typeIdentifier, string implementationMethodName) :
            base (ecExpressionName, typeIdentifier, implementationMethodName)
            {
            }
        }
    }
