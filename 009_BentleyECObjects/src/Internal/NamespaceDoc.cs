/*
 * Declares an empty, memberless internal class within the Bentley.ECObjects.Internal namespace.
 */
using System.Xml.Schema;

namespace Bentley.ECObjects.Internal
    {
    class NamespaceDoc
        {
        }
    }
