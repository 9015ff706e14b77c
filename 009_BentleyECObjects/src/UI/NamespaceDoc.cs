/*
 * Declares an empty internal NamespaceDoc class in the Bentley.ECObjects.UI namespace.
 */
namespace Bentley.ECObjects.UI
    {
    class NamespaceDoc
        {
        }
    }
