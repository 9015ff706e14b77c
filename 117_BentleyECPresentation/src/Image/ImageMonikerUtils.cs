namespace Bentley.EC.Presentation.Image
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Contains common functions that will be used to create Image Monikers.
    /// </summary>
    internal class ImageMonikerUtils
    {

        /// <summary>
        /// Orders by count of set bits, so a sort puts combinations with more states after those
        /// with fewer.
        /// </summary>
        private class NumberOperationsSorter : IComparer<NumberOperations>
        {
            /// <summary>
            /// Compares two NumberOperations by their count of on bits and returns an integer indicating if they are equal or if one
            /// is greater than the other.
            /// </summary>
            /// <param name="x">
            /// NumberOperations 1
            /// </param>
            /// <param name="y">
            /// NumberOperations 2
            /// </param>
            /// <returns>Less than zero if x is less than y, 0 if x and y are equal, and greater than zero if x is greater than y.</returns>
            public int Compare(NumberOperations x, NumberOperations y)
            {
                // Subtraction cannot overflow here because both counts lie between 0 and 32.
                return x.OnBits - y.OnBits;
            }
        }

        /// <summary>
        /// Holds a combination index together with the positions of its set bits, read left to
        /// right in a binary string padded to a fixed width.
        /// </summary>
        private class NumberOperations
        {
            private const int base10 = 10;
            public int actualNumber;
            private int m_onBitCount;
            private List<int> m_OnBitPositions;

            public NumberOperations(int numberToHold, int bitPositionWidth)
            {
                actualNumber = numberToHold;
                m_OnBitPositions = new List<int>();
                // Padding to the number of states makes position 0 the highest bit, which maps to
                // states[0]. Example: 5 with width 3 gives "101", so positions 0 and 2 are set.
                string decimal2Base2 = DecimalToBase(actualNumber, 2).PadLeft(bitPositionWidth, '0');

                int positionCounter = 0;
                // Each '1' found adds one state index. Zero gives an empty string after padding
                // only if the width is 0, and otherwise all zeros, so it has no positions.
                int onIndex = decimal2Base2.IndexOf('1');
                while (onIndex > -1)
                {
                    m_onBitCount++;
                    positionCounter++;
                    m_OnBitPositions.Add(onIndex);

                    onIndex = decimal2Base2.IndexOf('1', onIndex + 1);
                }
            }

            /// <summary>
            /// Writes a non-negative number in the given base into 32 slots from the right, then
            /// strips leading zeros. Zero and negative input give an empty string.
            /// </summary>
            private static string DecimalToBase(int iDec, int numbase)
            {
                string strBin = "";
                char[] baseChars = new char[] { 'A', 'B', 'C', 'D', 'E', 'F' };
                int[] result = new int[32];

                int MaxBit = 32;
                for (; iDec > 0; iDec = iDec / numbase)
                {
                    int calc = iDec % numbase;
                    result[--MaxBit] = calc;
                }
                for (int j = 0; j < result.Length; j++)
                {
                    // Digits of 10 and above map to the letters A to F. Bases 2 to 16 fit this
                    // table.
                    if ((int)result.GetValue(j) >= base10)
                    {
                        strBin += baseChars[((int)result.GetValue(j)) % base10];
                    }
                    else
                    {
                        strBin += result.GetValue(j);
                    }
                }

                // Without trimming, every result would be 32 characters long, and the PadLeft in
                // the caller would have no effect.
                strBin = strBin.TrimStart('0');
                return strBin;
            }

            public int OnBits
            {
                get { return m_onBitCount; }
            }

            public List<int> OnBitPositions
            {
                get { return m_OnBitPositions; }
            }
        }

        /// <summary>
        /// Gets the possible combinations of states concatenated using the delimiter and sorted from the most to the least specific.
        /// </summary>
        /// <param name="states"> list of states</param>
        /// <param name="delimiter">delimiter using for the concatenation.</param>
        /// <returns>combinations of states as a list of strings.</returns>
        public static IList<string> GetStateCombinations(IList<string> states, char delimiter)
        {
            IList<string> result = new List<string>();
            List<NumberOperations> listOfNumberOperation = new List<NumberOperations>();
            // Lists all 2^n subsets of the states. The count doubles with each added state, and
            // more than 31 states would not fit in an int.
            for (int i = 0; i < Math.Pow(2, states.Count); i++)
            {
                NumberOperations nOpr = new NumberOperations(i, states.Count);
                listOfNumberOperation.Add(nOpr);
            }

            // List.Sort is not stable, so the order among combinations with the same bit count is
            // not fixed.
            listOfNumberOperation.Sort(new NumberOperationsSorter());
            // Walks from the most set bits down. Stopping above index 0 skips the empty subset,
            // which sorts first.
            for (int j = listOfNumberOperation.Count - 1; j > 0; j--)
            {
                string combo = "";
                for (int k = 0; k < listOfNumberOperation[j].OnBitPositions.Count; k++)
                {
                    combo += states[listOfNumberOperation[j].OnBitPositions[k]];
                    if (k < listOfNumberOperation[j].OnBitPositions.Count - 1)
                    {
                        combo += delimiter;
                    }
                }

                // Keeps out combinations that came out empty. With no states, the result list is
                // empty.
                if (!String.IsNullOrEmpty(combo))
                {
                    result.Add(combo);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the suffix to the Image Moniker using the given states.
        /// </summary>
        /// <param name="states">List of states</param>
        /// <returns>suffix to the Image Moniker.</returns>
        public static string GetStatesString(string[] states)
        {
            string statesString = "";
            if (states != null)
            {
                // Sorting in place changes the caller's array. It makes "+A+B" the same regardless
                // of the order the states came in.
                System.Array.Sort(states);
                foreach (string state in states)
                {
                    statesString += "+" + state;
                }
            }

            return statesString;
        }

        /// <summary>
        ///  Returns a sorted list of searchable CustomImageSpecification.ImageMonikerFor properties representing the given states
        /// </summary>
        /// <param name="states">its an array of string holding states seperated by a comma. State parameter holds values like "Default" or "myState", "myState1"</param>
        /// <returns>Sorted List of states representing state combinations and Default</returns>
        public static IList<string> GetSortedSearchableImageMonikerProperties(string[] states)
        {
            IList<string> stateCombinations = new List<string>();
            // Null or empty states give only "Default".
            if (null != states && states.Length > 0)
            {
                // Sorts the caller's array in place, so the joined name is independent of input
                // order.
                System.Array.Sort(states);
                string stateSplit = "";

                for (int i = 0; i < states.Length; i++)
                {
                    stateSplit += states[i];
                    if (i < states.Length - 1)
                    {
                        stateSplit += "_";
                    }
                }

                if (stateSplit.Length > 0)
                {
                    // Example: {"Expanded","Active"} gives "Active_Expanded" first, then
                    // "Default", so the most specific entry is looked up first.
                    stateCombinations.Add(stateSplit);
                }
            }

            stateCombinations.Add("Default");
            return stateCombinations;
        }
    }
}
