using System.Collections.Generic;
using Bentley.Collections;
using Bentley.EC.Presentation.Navigation;

namespace Bentley.ConfigurableECPlugin
{
    // This class is used to cache the results from a predefined query.
    internal class PredefinedQueryResultsNodesCache : NamedValueAccessor<PredefinedQueryResultsNodesCache, List<NavNode>>
    {
    }
}
