// Utility member that the DesignSync controls (006, Bentley.DesignSync.Controls) call: whether a relationship is
// many-to-many, in which case its related objects are broken out one row each.
using Bentley.ECObjects.Schema;

namespace Bentley.DesignSync.Support
    {
    public static partial class Utility
        {
        /// <summary>True when the upper limit of both the source and the target end of the relationship is unbounded.</summary>
        public static bool RelationshipCardinalityUnboundedOnBothEnds (IECRelationshipClass relClass)
            {
            return relClass.Source.Cardinality.IsUpperLimitUnbounded () && relClass.Target.Cardinality.IsUpperLimitUnbounded ();
            }
        }
    }
