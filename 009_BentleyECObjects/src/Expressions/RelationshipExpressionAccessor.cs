namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Provides a way to register and recall a relationship expression when using property paths.
    /// </summary>
    public class RelationshipExpressionAccessor : Bentley.Collections.NamedValueAccessor<RelationshipExpressionAccessor, string>
        {
        }
    }
