/*
 * Builds lookup keys for image monikers from lists of state names. GetStateCombinations lists
 * every non-empty subset of the states. It treats each integer from 1 to 2^n-1 as a bit mask. The
 * nested NumberOperations turns a number into the positions of its set bits, and
 * NumberOperationsSorter orders masks by how many bits are set. The other two methods sort the
 * caller's array in place and join it into one string. GetSortedSearchableImageMonikerProperties
 * also appends "Default" as a final key.
 */
using System;
using System.Collections.Generic;

namespace Bentley.EC.Presentation.Image
{
    class ImageMonikerUtils
    {
        class NumberOperations
        {
            public int actualNumber;

            private int m_onBitCount;

            private const int base10 = 10;

            private List<int> m_OnBitPositions;

            /// <summary>
            /// Stores the number, then computes once the count and positions of the '1' digits in
            /// its binary text, left-padded to the given width. Position 0 is the leftmost digit,
            /// so with width 3 the number 3 becomes "011" and yields positions 1 and 2.
            /// </summary>
            public NumberOperations(int numberToHold, int bitPositionWidth)
            {
                this.actualNumber = numberToHold;

                this.m_OnBitPositions = new List<int>();

                // Perform count of bits utilizing a 2's complement style decimal to base 2 conversion.
                string binaryNumber = DecimalToBase(this.actualNumber, 2).PadLeft(bitPositionWidth, '0');

                int trueTurnedOn = 0;
                int index = binaryNumber.IndexOf('1');

                while (index > -1)
                {
                    m_onBitCount++;
                    trueTurnedOn++;
                    m_OnBitPositions.Add(index);
                    index = binaryNumber.IndexOf('1', index + 1);

                }
            }

            /// <summary>
            /// Writes the digits into a 32-slot array from the right end, then joins all slots and
            /// strips leading zeros. For zero or negative input the loop never runs and the result
            /// is empty, which the caller's padding turns into all zeros.
            /// </summary>
            private static string DecimalToBase(int iDec, int numbase)
            {
                string strBin = "";
                char[] baseChars ={ 'A', 'B', 'C', 'D', 'E', 'F' };
                int[] Binary = new int[32];
                int len = 32;
                int i;

                while (iDec > 0)
                {
                    i = iDec % numbase;
                    Binary[--len] = i;
                    iDec /= numbase;
                }

                for (i = 0; i < Binary.Length; i++)
                {
                    if ((int)Binary.GetValue(i) >= base10)
                    {

                        strBin = strBin + baseChars[((int)Binary.GetValue(i) % base10)];
                    }
                    else
                    {
                        strBin = strBin + Binary.GetValue(i);
                    }
                }

                strBin = strBin.TrimStart('0');

                return strBin;
            }

            public int OnBits
            {
                get { return this.m_onBitCount; }
            }

            public List<int> OnBitPositions
            {
                get { return this.m_OnBitPositions; }
            }
        }

        class NumberOperationsSorter : IComparer<NumberOperations>
        {
            #region IComparer<NumberOperations> Members

            /// <summary>
            /// Orders masks by ascending number of set bits. Counts are at most 32, so the
            /// subtraction cannot overflow.
            /// </summary>
            public int Compare(NumberOperations x, NumberOperations y)
            {
                return x.OnBits - y.OnBits;
            }

            #endregion
        }

        /// <summary>
        /// Take the input states list, and produce a series of delimited string for all combinations of the values.
        /// </summary>
        public static IList<string> GetStateCombinations(IList<string> states, char delimiter)
        {
            IList<string> output = new List<string>();
            List<NumberOperations> combinations = new List<NumberOperations>();

            for (int i = 0; i < Math.Pow(2, states.Count); i++)
            {

                NumberOperations num = new NumberOperations(i, states.Count);
                combinations.Add(num);
            }

            // After sorting, index 0 holds mask 0, the only mask with no set bits. The comparer
            // sets no order among masks with equal counts.
            combinations.Sort(new NumberOperationsSorter());

            // Walking from the end down to index 1 emits larger combinations first and skips the
            // empty mask. For states a, b, c with ',' the first entry is "a,b,c", then the three
            // pairs, then the three singles, seven in total.
            for (int j = combinations.Count - 1; j > 0; j--)
            {
                string sValue = "";
                for (int i = 0; i < combinations[j].OnBitPositions.Count; i++)
                {
                    sValue += states[combinations[j].OnBitPositions[i]];
                    if (i < combinations[j].OnBitPositions.Count - 1) //only add the delimiter if not the last item
                    {
                        sValue += delimiter;
                    }
                }
                if (!String.IsNullOrEmpty(sValue))
                {
                    output.Add(sValue);
                }
            }
            return output;
        }

        /// <summary>
        /// Sorts the caller's array in place and puts '+' before every state, so {"b","a"} gives
        /// "+a+b". Null or empty input gives an empty string.
        /// </summary>
        public static string GetStatesString(string[] states)
        {
            string sStates = "";
            if (null != states)
            {
                Array.Sort(states);
                foreach (string state in states)
                {
                    sStates = sStates + "+" + state;
                }
            }

            return sStates;
        }

        // Sorts the input states, joins them with '_' and adds the default state as a fallback.
        public static IList<string> GetSortedSearchableImageMonikerProperties(string[] states)
        {
            // For {"b","a"} the result is "a_b" followed by "Default". Null or empty input yields
            // only "Default".
            IList<string> output = new List<string>();

            if (null != states)
            {
                if (states.Length > 0)
                {
                    //sort the input. This will return an ordered array that is lexigraphical (ie. a followed by aa followed by b)
                    Array.Sort(states);

                    string compoundValue = "";
                    for (int i = 0; i < states.Length; i++)
                    {
                        compoundValue += states[i];
                        if (i < states.Length - 1)
                        {
                            compoundValue += "_";
                        }
                    }
                    if (compoundValue.Length > 0)
                    {
                        output.Add(compoundValue);
                    }
                }
            }

            output.Add("Default"); //add in the default state as a fallback.
            return output;
        }
    }
}
