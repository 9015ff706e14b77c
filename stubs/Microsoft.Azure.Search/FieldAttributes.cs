// Stand-in for the Azure Search client library (Microsoft.Azure.Search, not served by the registry):
// the attributes that mark how a document property is indexed. They carry no behaviour of their own.
using System;

namespace Microsoft.Azure.Search
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class IsFilterableAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class IsSortableAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class IsSearchableAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class IsFacetableAttribute : Attribute { }
}
