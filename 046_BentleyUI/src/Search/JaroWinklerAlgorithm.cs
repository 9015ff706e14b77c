namespace Bentley.UI.Search
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Search algorithm using the JaroWinkler Distance algorithm for lookup.
    /// </summary>
    public class JaroWinklerAlgorithm : ISearchAlgorithm
    {
        /// <summary>
        /// The prefix bonus applies only above this Jaro value. The prefix counts at most four
        /// characters, so the factor 0.1 × 4 keeps the result within 1.
        /// </summary>
        private const double m_WeightThreshold = 0.7;
        private const int m_NumChars = 4;

        /// <summary>
        /// Initializes a new instance of the <see cref="JaroWinklerAlgorithm" /> class.
        /// </summary>
        public JaroWinklerAlgorithm() : this(0.15)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JaroWinklerAlgorithm" /> class.
        /// </summary>
        /// <param name="cutoff">The upper bound of relevant results.</param>
        public JaroWinklerAlgorithm(double cutoff)
        {
            this.Cutoff = cutoff;
        }

        /// <summary>
        /// Gets or sets the accepted range of search results.
        /// </summary>
        public double Cutoff { get; set; }

        /// <summary>
        /// Computes the distance between two patterns using the Jaro-Winkler algorithm.
        /// </summary>
        /// <param name="value1">Value used in, source, comparison.</param>
        /// <param name="value2">Value used in destination, comparison.</param>
        /// <returns>Value representing the similarity of the provided strings.</returns>
        public double ComputeDistance(string value1, string value2)
        {
            return Compute(value1, value2);
        }

        /// <summary>
        /// Computes whether the string is acceptable for a given score and strings.
        /// </summary>
        /// <param name="score">To use in determining the result.</param>
        /// <param name="value1">Value used in determining the result.</param>
        /// <param name="value2">Value used in determining the result.</param>
        /// <returns>True if the value is acceptable based on this algorithm's criteria else false.</returns>
        public bool ComputeAcceptance(double score, string value1, string value2)
        {
            // Accepts scores at or below Cutoff; the strings themselves are not consulted.
            return score <= this.Cutoff;
        }

        /// <summary>
        /// Determines the best score from a sequence of scores.
        /// </summary>
        /// <param name="scores">The scores to review.</param>
        /// <returns>Returns the best score from the provided list of scores.</returns>
        public double FindBestScore(IEnumerable<double> scores)
        {
            // The lowest score is the best match.
            return scores.Min();
        }

        /// <summary>
        /// Gets teh sort direction the results should be displayed in if <see cref="FuzzySearchEngine"/>
        /// is to automatically sort them.
        /// </summary>
        public ListSortDirection SortDirection
        {
            get
            {
                // Closest matches come first.
                return ListSortDirection.Ascending;
            }
        }

        /// <summary>
        /// Computes the <see href="http://en.wikipedia.org/wiki/Jaro%E2%80%93Winkler_distance">Jaro-Winkler distance</see> between two strings.
        /// </summary>
        /// <param name="value1">The source string.</param>
        /// <param name="value2">The destination string.</param>
        /// <returns>The computed distance between the strings.</returns>
        public static double Compute(string value1, string value2)
        {
            // Both strings must be non-null, because both lengths are read before any check.
            // Characters are compared exactly, so matching is case-sensitive.
            var value1Length = value1.Length;
            var value2Length = value2.Length;

            // special cases
            if (value1Length == 0)
            {
                // Two empty strings are at distance 0.0; an empty source against any text is at 1.0.
                return value2Length == 0 ? 0.0 : 1.0;
            }

            // This is the match window. Lengths 6 and 8 give 8/2 - 1 = 3. A one-character string
            // gives -1, which is clamped to 0 so that only the same position can match.
            var maxDistance = Math.Max(0, Math.Max(value1Length, value2Length) / 2 - 1);
            var value1Matches = new bool[value1Length];
            
            for (var i = 0; i < value1Matches.Length; i++)
            {
                value1Matches[i] = false;
            }

            var value2Matches = new bool[value2Length];
            
            for (var i = 0; i < value2Matches.Length; i++)
            {
                value2Matches[i] = false;
            }

            // start of frame
            var numMatches = 0;

            int start, end;
            
            // find matches
            for (var i = 0; i < value1Length; i++)
            {
                start = Math.Max(0, i - maxDistance);
                end = Math.Min(i + maxDistance + 1, value2Length);
                
                // Each value2 character is matched at most once, to the first free equal character
                // in the window, so repeated letters are not counted twice.
                for (int j = start; j < end; j++)
                {
                    if (value2Matches[j])
                    {
                        continue;
                    }

                    if (value1[i] != value2[j])
                    {
                        continue;
                    }

                    value1Matches[i] = true;
                    value2Matches[j] = true;
                    numMatches++;
                    break;
                }
            }

            // With no characters in common the method returns the largest distance, 1.0, directly,
            // skipping the formula below.
            if (numMatches == 0)
            {
                return 1.0;
            }

            // Next, we've got to actually determine how many transpositions exist. This is done by
            // running a second pass through the compare string and checking to see which characters
            // didn't match (the character was found, but it was out of order). This will allow
            // us to determine the number of transpositions the two strings have.
            int transpositions = 0, k = 0;
            
            for (var i = 0; i < value1Length; i++)
            {
                if (!value1Matches[i])
                {
                    continue;
                }
                
                // k walks the matched value2 positions in order. Both sides hold numMatches marks,
                // so k never runs past the array.
                while (!value2Matches[k])
                {
                    k++;
                }
                
                if (value1[i] != value2[k])
                {
                    transpositions++;
                }
                
                k++;
            }

            // transposition count will always be "twice" the transpositions. This simply fixes that.
            var transpositionDistance = transpositions / 2;

            // the jaro distance, computed as follows:
            double matchesd = numMatches;
            // MARTHA vs MARHTA: 6 matches, and the T/H and H/T mismatches give 2/2 = 1
            // transposition. So dw = (6/6 + 6/6 + 5/6)/3 ≈ 0.944. The halving uses integer
            // division, so 3 mismatches count as 1.
            double dw = ((matchesd / value1Length) + (matchesd / value2Length) + ((numMatches - transpositionDistance) / matchesd)) / 3;

            // Jaro-Winkler begins here. If there are less than weightThreshold "quality" in this match, the algorithm just
            // returns the distance as above. Othewise it adjusts the match quality based on the
            // number of starting chars found from above (recommended at 4 chars, but may change)
            if (dw <= m_WeightThreshold)
            {
                return 1.0 - dw;
            }

            var numChars = Math.Min(m_NumChars, Math.Min(value1.Length, value2.Length));
            int commonChars;

            // Counts the shared prefix, up to four characters and never past the shorter string.
            for (commonChars = 0; (commonChars < numChars) && (value1[commonChars] == value2[commonChars]); commonChars++)
            {
                ; // NOOP
            }

            if (commonChars == 0)
            {
                return 1.0 - dw;
            }

            // MARTHA/MARHTA share MAR: 0.944 + 0.1 × 3 × 0.056 ≈ 0.961. This is returned as 1 -
            // 0.961 ≈ 0.039, within the default cutoff of 0.15.
            dw = dw + (0.1 * commonChars * (1.0 - dw));
            
            // We use 1-dw here for the same reason the Levenshtein does. We're returning a difference
            // metric in the [0,1] range instead of a similarity metric.
            return 1.0 - dw;
        }
    }
}
