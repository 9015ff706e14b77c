/*
 * Holds two settable values with value equality, so two pairs with equal halves match as
 * dictionary keys. Changing First or Second while a pair is a key changes its hash, and lookups
 * then miss it.
 */
using System.Collections.Generic;

namespace TALLENEX.Shared.Utility
{
    /// <summary>
    /// Two values held together; two pairs are equal when both their values are.
    /// </summary>
    public class Pair<T1, T2>
    {
        public Pair()
        {
        }

        public Pair(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }

        public T1 First { get; set; }

        public T2 Second { get; set; }

        public override bool Equals(object obj)
        {
            Pair<T1, T2> other = obj as Pair<T1, T2>;
            // A null or a pair with other type arguments is unequal, and two null halves count as
            // equal.
            return other != null && EqualityComparer<T1>.Default.Equals(First, other.First) && EqualityComparer<T2>.Default.Equals(Second, other.Second);
        }

        public override int GetHashCode()
        {
            int first = First == null ? 0 : First.GetHashCode();
            int second = Second == null ? 0 : Second.GetHashCode();
            // Multiplying before the XOR keeps swapped halves apart: hashes 1 and 2 give 397^2 =
            // 399, but 2 and 1 give 794^1 = 795.
            return (first * 397) ^ second;
        }

        public override string ToString()
        {
            return "(" + First + ", " + Second + ")";
        }
    }
}
