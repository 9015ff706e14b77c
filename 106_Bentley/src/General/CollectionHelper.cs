using System.Collections;

namespace Bentley.General
{
    /// <summary>
    /// Helpers for plain collections.
    /// </summary>
    public static class CollectionHelper
    {
        /// <summary>
        /// Counts the items an enumerator has left, moving it to the end.
        /// </summary>
        public static int CountEnumerator(IEnumerator enumerator)
        {
            int count = 0;
            if (null == enumerator)
                return count;
            while (enumerator.MoveNext())
                count++;
            return count;
        }
    }
}
