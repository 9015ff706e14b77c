/*
 * Computes the edit distance between two strings: the fewest single-character insertions,
 * deletions or substitutions that turn one into the other, found by filling an (n+1)×(m+1) table.
 */
using System;

namespace Bentley.General
{
    public static class LevenshteinDistance
    {
        public static int Compute(string lhs, string rhs)
        {
            var n = lhs.Length;
            var m = rhs.Length;

            switch (n)
            {
                case 0:
                    // An empty left string needs m insertions; the inner case 0 likewise returns n
                    // for an empty right string.
                    return m;
                default:
                    switch (m)
                    {
                        default:
                            var row = 0;
                            var d = new int[n + 1, m + 1];
                            // Row 0 and column 0 hold the cost of building a prefix from an empty
                            // string, which is the base the main loop reads from.
                            for (; row <= n; d[row, 0] = row++)
                            {
                            }

                            var col = 0;
                            while (col <= m)
                            {
                                d[0, col] = col++;
                            }

                            for (var i = 1; i <= n; ++i)
                            for (var j = 1; j <= m; ++j)
                            {
                                var cost = rhs[j - 1] == lhs[i - 1] ? 0 : 1;
                                // Each cell takes the cheapest of deletion, insertion, or
                                // match/substitution; for example, "ab" against "b" fills d[2,1]
                                // with 1.
                                d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1), d[i - 1, j - 1] + cost);
                            }

                            return d[n, m];
                        case 0:
                            return n;
                    }
            }
        }
    }
}
