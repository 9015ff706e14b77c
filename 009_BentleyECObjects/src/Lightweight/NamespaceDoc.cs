/*
 * Declares an empty, memberless internal class within the Bentley.ECObjects.Lightweight namespace.
 */
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Lightweight
    {
    class NamespaceDoc
        {
        }
    }
