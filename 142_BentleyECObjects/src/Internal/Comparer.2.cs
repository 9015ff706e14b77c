using System;
using System.Collections;

namespace Bentley.ECObjects.Internal
    {
    /// <summary>
    /// Class to simplify certain comparison functions.
    /// </summary>
    public static class Comparer
        {
        /// <summary>
        /// Convenience method to compare two objects and can handle nulls, defaults to case sensitive.
        /// </summary>
        public static int Compare (object first, object second)
            {
            return Compare (first, second, true);
            }

        /// <summary>
        /// Convenience method to compare two objects and can handle nulls.
        /// </summary>
        public static int Compare (object first, object second, bool caseSensitive)
            {
            // Null sorts before any non-null value, and two nulls are equal.
            if (null == first && null == second)
                return 0;

            if (null == second)
                return 1;

            if (null == first)
                return -1; //So that something !=  null will be -1

            IComparable firstComparable = first as IComparable;
            IComparable secondComparable = second as IComparable;

            // Values fall back to their text when neither is comparable or the types are not
            // assignable. For example, int 10 against long 2 compares "10" with "2" and returns
            // negative.
            if ((null == firstComparable && null == secondComparable) ||
                 (null != firstComparable && !first.GetType ().IsAssignableFrom (second.GetType ())) ||
                 (null != secondComparable && !second.GetType ().IsAssignableFrom (first.GetType ())))
                {
                first = first.ToString ();
                second = second.ToString ();
                }

            if (caseSensitive)
                return System.Collections.Comparer.Default.Compare (first, second);
            else
                return CaseInsensitiveComparer.Default.Compare (first, second);
            }
        }
    }
