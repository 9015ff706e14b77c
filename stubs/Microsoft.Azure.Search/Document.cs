// Stand-in for the Azure Search client library (Microsoft.Azure.Search, not served by the registry):
// a search index document, read as field name to value.
using System.Collections.Generic;

namespace Microsoft.Azure.Search.Models
{
    public class Document : Dictionary<string, object>
    {
    }
}
