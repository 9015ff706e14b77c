namespace Bentley.UI.Search
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// Object to determine the distance between words using the
    /// <see href="http://en.wikipedia.org/wiki/Levenshtein_distance">Levenshtein algorithm.</see>
    /// </summary>
    public class LevenshteinAlgorithm : ISearchAlgorithm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LevenshteinAlgorithm" /> class.
        /// </summary>
        public LevenshteinAlgorithm() : this(0.5)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LevenshteinAlgorithm" /> class.
        /// </summary>
        /// <param name="cutoff">The upper bound of shown results.</param>
        public LevenshteinAlgorithm(double cutoff)
        {
            this.NormalizedCutoff = cutoff;
        }

        /// <summary>
        /// Gets or sets the normalized cutoff of measurements.
        /// A number between [0, 1] with 0 yielding no results, and
        /// 1 leading to maximally inclusive results.
        /// </summary>
        public double NormalizedCutoff { get; set; }

        /// <summary>
        /// Computes the distance between two patterns using the Levenshtein algorithm.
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
            // min is the length difference, a lower bound for the distance, and max is the longer
            // length, an upper bound. NormalizedCutoff places the threshold between the two.
            var max = Math.Max(value1.Length, value2.Length);
            var min = Math.Abs(value1.Length - value2.Length);
            var cutoff = min + (this.NormalizedCutoff * (max - min));
            // kitten vs sitting: min 1, max 7, so the cutoff is 1 + 0.5 × 6 = 4, and distance 3
            // passes. The comparison is strict: with 0 nothing passes, and with 1 a distance equal
            // to the longer length is still rejected.
            return score < cutoff;
        }

        /// <summary>
        /// Determines the best score from a sequence of scores.
        /// </summary>
        /// <param name="scores">The scores to review.</param>
        /// <returns>Returns the best score from the provided list of scores.</returns>
        public double FindBestScore(IEnumerable<double> scores)
        {
            // 0 = perfect match for Levenshtein.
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
                // Levenshtein works to find the closest match.
                return ListSortDirection.Ascending;
            }
        }

        /// <summary>
        /// Computes the <see href="http://en.wikipedia.org/wiki/Levenshtein_distance">Levenshtein distance</see>
        /// between two strings.
        /// </summary>
        /// <param name="value1">The source string.</param>
        /// <param name="value2">The destination string.</param>
        /// <returns>The number of edits needed to turn one string into the other.</returns>
        public static int Compute(string value1, string value2)
        {
            // Row and column zero hold the cost of building from an empty prefix. Memory use is
            // (n+1)×(m+1) ints, and both strings must be non-null.
            var matrix = new int[value1.Length + 1, value2.Length + 1];
            
            // Step 1
            for (int i = 0; i <= value1.Length; matrix[i, 0] = i++)
            {
                ; // NOOP
            }

            for (int j = 0; j <= value2.Length; matrix[0, j] = j++)
            {
                ; // NOOP
            }

            // Step 2
            for (var j = 1; j <= value2.Length; j++)
            {
                // Insertion, deletion and substitution each cost 1, so swapping two adjacent
                // characters costs 2. Equal characters carry the diagonal forward at no cost, and
                // the comparison is case-sensitive.
                for (var i = 1; i <= value1.Length; i++)
                {
                    // Step 3
                    if (value1[i - 1] == value2[j - 1])
                    {
                        matrix[i, j] = matrix[i - 1, j - 1];
                    }
                    else
                    {
                        // Step 4
                        matrix[i, j] = Math.Min(Math.Min(matrix[i - 1, j] + 1, matrix[i, j - 1] + 1), matrix[i - 1, j - 1] + 1);
                    }
                }
            }

            // Step 7
            return matrix[value1.Length, value2.Length];
        }
    }
}
