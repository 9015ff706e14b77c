/*
 * Cuts a snippet of text around a character position. It scans left for a given number of words,
 * then right for another number, and returns the span between the two stopping points with
 * newlines replaced by spaces.
 */
using System;
using System.Linq;

namespace Bentley.Connect.Advisor.Business.Helpers
{
    public class WordsExtractor
    {
        /// <summary>
        /// A word is counted each time a scan steps from non-separator characters onto a separator.
        /// Example: "one two three four five", location 8, one word each side. The left scan stops
        /// at index 3 and the right scan at index 13, giving Substring(3, 10) = " two three". The
        /// separator where the left scan stopped is included.
        /// </summary>
        public static string GetWordsNearIndex(string inputString, int location, int preceedingWords, int succeedingWords)
        {
            int rangeOfPreceedingWords = 0;
            int newPreceedingIndex = location;
            int newSucceedingIndex = location;
            bool wordsFound = false;

            //for preceeding words
            try
            {
                while (rangeOfPreceedingWords < preceedingWords)
                {
                    newPreceedingIndex--;
                    // Reaching the start of the string takes everything before location, even if
                    // fewer words were found.
                    if (newPreceedingIndex < 0)
                    {
                        newPreceedingIndex = 0;
                        break;
                    }
                    else if (inputString.ElementAt(newPreceedingIndex) == ' ' || inputString.ElementAt(newPreceedingIndex) == '\n' || inputString.ElementAt(newPreceedingIndex) == '\t')
                    {
                        if (wordsFound == true)
                            rangeOfPreceedingWords++;
                        wordsFound = false;
                    }
                    else
                        wordsFound = true;
                }
            }
            catch (Exception)
            {
            }
            //forsucceeding words
            wordsFound = false;
            // The same counter is reused for the words after location.
            rangeOfPreceedingWords = 0;

            try
            {
                while (rangeOfPreceedingWords < succeedingWords)
                {
                    newSucceedingIndex++;
                    // At the end of the string the right index is clamped to the last character,
                    // which Substring then excludes.
                    if (newSucceedingIndex >= inputString.Length)
                    {
                        newSucceedingIndex = inputString.Length - 1;
                        break;
                    }
                    else if (inputString.ElementAt(newSucceedingIndex) == ' ' || inputString.ElementAt(newSucceedingIndex) == '\n')
                    {
                        if (wordsFound == true)
                            rangeOfPreceedingWords++;
                        wordsFound = false;
                    }
                    else
                        wordsFound = true;
                }
            }
            catch (Exception)
            {

            }

            string outputString = inputString.Substring(newPreceedingIndex, newSucceedingIndex - newPreceedingIndex);
            // Newlines become spaces so the snippet fits on one line.
            outputString = outputString.Replace('\n', ' ');
            return outputString;
        }
    }
}
