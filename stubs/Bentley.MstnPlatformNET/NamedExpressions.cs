// Stands in for the CAD host's named expressions that the plant modeller API (012) looks up to pick a component's
// symbology: expressions defined by name (Define) and evaluated by the host's expression engine. The stand-in host
// defines none of its own, and evaluates an expression as its literal text (it has no expression engine).
using System.Collections.Generic;

namespace Bentley.Internal.MstnPlatformNET
    {
    public partial class NamedExpression
        {
        public string Name { get; set; }
        public string Expression { get; set; }
        public string[] RequiredSymbolSets { get; set; }
        }

    public static partial class NamedExpressionManager
        {
        static readonly Dictionary<string, NamedExpression> s_expressions = new Dictionary<string, NamedExpression> ();

        public static void Define (NamedExpression expression) { s_expressions[expression.Name] = expression; }

        /// <summary>Null when no expression has that name.</summary>
        public static NamedExpression GetExpressionByName (string name)
            {
            NamedExpression expression;
            return null != name && s_expressions.TryGetValue (name, out expression) ? expression : null;
            }

        public static object EvaluateExpression (string expression, object context, string[] requiredSymbolSets) { return expression; }
        }
    }
