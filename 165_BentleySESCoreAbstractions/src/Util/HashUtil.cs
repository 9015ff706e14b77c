/*
 * Folds GUID hash codes together with XOR, so order doesn't matter, equal pairs cancel, and null
 * or empty gives 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.SES.Core.Abstractions.Util
{
    public static class HashUtil
    {
        public static int ListOfGuid(IReadOnlyList<Guid> guids)
        {
            return guids?.Aggregate(0, (current, groupId) => current ^ groupId.GetHashCode()) ?? 0;
        }
    }
}
