using System;
using System.Collections;
using System.Collections.Generic;

namespace Bentley.ECObjects.Internal
    {
    /// <summary>
    /// CompareTo util class. Unlike the framework CompareTo, this will never throw.
    /// </summary>
    public static class Comparer
        {
        /// <summary>
        /// ECObjects custom comparer which is case sensitive by default
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static int Compare (object first, object second)
            {
            return Compare (first, second, true);
            }

        /// <summary>
        /// ECObjects custom comparer which is case sensitive by default
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <param name="caseSensitive"></param>
        /// <returns></returns>
        public static int Compare (object first, object second, bool caseSensitive)
            {
            // Null sorts before any non-null value, and two nulls are equal.
            if ((null == first ) && (null == second))
                return 0;

            if (null == second)
                return 1;

            if (null == first)
                return -1;

            // Check if we are trying to compare two objects that are not of the same type
            // which is not supported and results in an exception in ArgumentExeption
            // so we set both of them to be a string to avoid the exception
            IComparable icFirst = first as IComparable;
            IComparable icSecond = second as IComparable;
            // When the types cannot be compared directly, both sides are compared as their
            // ToString text; for example 5 and "5" compare equal.
            if (((null == icFirst) && (null == icSecond)) ||
                ((null != icFirst) && !first.GetType().IsAssignableFrom(second.GetType())) ||
                ((null != icSecond) && !second.GetType().IsAssignableFrom(first.GetType()))
               )
                {
                first = first.ToString();
                second = second.ToString();
                }

            if (caseSensitive)
                return System.Collections.Comparer.Default.Compare(first, second);
            else
                return CaseInsensitiveComparer.Default.Compare(first, second);
            }
        }
    }
