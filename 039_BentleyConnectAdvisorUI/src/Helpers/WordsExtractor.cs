/*
 * Returns a piece of text around a position in a string, widened to take in a set number of whole
 * words before and after it. Newlines in the result become spaces.
 */
using System;
using System.Windows;
using System.Web;
using System.Linq;

namespace Bentley.Connect.Advisor.UI.Helpers
{
    class WordsExtractor
    {
        public static string GetWordsNearIndex(string inputString, int location, int preceedingWords, int succeedingWords)
        {
            int wordsCounter = 0;
            int pos = location;
            int checkFlag = location;
            bool charCounter = false;
            try
            {
                // Walks back from location, counting a word each time a separator follows at least
                // one non-separator character, so runs of spaces count once.
                while (wordsCounter < preceedingWords)
                {

                    pos--;
                    // Reaching the start of the string ends the scan early, so the result simply
                    // begins at index 0.
                    if (pos < 0)
                    {
                        pos = 0;
                        break;
                    }
                    // A location past the end makes ElementAt throw; the empty catch keeps pos
                    // where it got to.
                    if (inputString.ElementAt(pos) == ' ' || inputString.ElementAt(pos) == '\n' || inputString.ElementAt(pos) == '\t')
                    {
                        if (charCounter)
                            wordsCounter++;
                        charCounter = false;
                    }
                    else
                        charCounter = true;
                }
            }
            catch (Exception) { }

            charCounter = false;
            wordsCounter = 0;
            try
            {
                while (wordsCounter < succeedingWords)
                {
                    checkFlag++;
                    if (checkFlag >= inputString.Length)
                    {
                        checkFlag = inputString.Length;
                        break;
                    }
                    // Only space and newline end a word going forward; tab is also a separator
                    // going backward.
                    if (inputString.ElementAt(checkFlag) == ' ' || inputString.ElementAt(checkFlag) == '\n')
                    {
                        if (charCounter)
                            wordsCounter++;
                        charCounter = false;
                    }
                    else
                        charCounter = true;
                }
            }
            catch (Exception) { }

            // For "the quick brown fox", location 10, 1 word each side: pos stops at the space at
            // 3 and checkFlag at the space at 15, giving " quick brown", with the leading
            // separator kept.
            string retStr = inputString.Substring(pos, checkFlag - pos);
            retStr = retStr.Replace('\n', ' ');
            return retStr;
        }
    }
}
