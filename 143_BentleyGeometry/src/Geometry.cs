/*
 * Holds a name-value attribute, and sorts a double key array ascending in place while moving a
 * parallel int tag array in step, by finding each smallest remaining key and swapping it forward.
 */
using System;
using System.ComponentModel;

namespace Bentley.Geometry
{
    [AttributeUsage(AttributeTargets.All)]
    public class NameValueAttribute : Attribute
    {
        private readonly string m_name;

        private readonly object m_value;

        public string Name => m_name;

        public object Value => m_value;

        public NameValueAttribute(string name, object value)
        {
            m_name = name;
            m_value = value;
        }
    }

    public struct Sort
    {
        [Description("Insertion sort in parallel arrays of double and int.")]
        public unsafe static void InsertionSort(
            [Description("Sort key")] double* Key, 
            [Description("Integer tags.")] int* Tag, 
            [Description("Number of entries to sort.")] int n)
        {
            // When n is 0 or 1, lastIndex is at most 0 and nothing moves.
            int lastIndex = n - 1;
            
            for (int j=0; j<lastIndex; j=checked(j+1))
            {
                int minIndex = j;
                double minKey = Key[j];
                for (int i=j+1; i<n; i=checked(i+1))
                {
                    // The strict comparison keeps the earliest of equal minima.
                    if (Key[i] < minKey)
                    {
                        minKey = Key[i];
                        minIndex = i;
                    }
                }
                // Swap only when a later key is smaller; keys {3,1,2} with tags {10,11,12} become
                // {1,3,2}/{11,10,12}, then {1,2,3}/{11,12,10}.
                if (minIndex > j)
                {
                    Key[minIndex] = Key[j];
                    Key[j] = minKey;
                    int swapTag = Tag[minIndex];
                    Tag[minIndex] = Tag[j];
                    Tag[j] = swapTag;
                }
            }
        }
    }
}
