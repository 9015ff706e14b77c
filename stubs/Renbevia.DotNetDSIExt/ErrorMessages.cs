// Stand-in for the driver vendor's SQL-engine SDK (Renbevia.ErrorMessages): the engine's own messages.
namespace Renbevia.ErrorMessages
{
    public static class Messages
    {
        public const string SyntaxError = "Syntax error or statement not supported: {0}";
        public const string TableNotFound = "Table not found: {0}";
        public const string ColumnNotFound = "Column not found: {0}";
        public const string ForwardOnly = "The result set moves forward only.";
    }
}
