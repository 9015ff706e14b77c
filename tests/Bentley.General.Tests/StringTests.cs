/*
 * Checks two string helpers: a natural-order comparer and Levenshtein edit distance.
 */
using System;
using System.Collections.Generic;
using Bentley.General;
using Xunit;

namespace Bentley.General.Tests
{
    public class StringTests
    {
        [Fact]
        public void NaturalSortOrdersDigitRunsByValue()
        {
            var names = new List<string> { "file10", "File2", "file1b", "file1" };
            names.Sort(new NaturalStringComparer());
            // Case is ignored and digit runs compare by value, 1 < 2 < 10. "file1" comes before
            // "file1b" because it is a prefix.
            Assert.Equal(new[] { "file1", "file1b", "File2", "file10" }, names);
            // A null operand compares as equal.
            Assert.Equal(0, new NaturalStringComparer().Compare(null, "x"));
        }

        [Fact]
        public void LevenshteinCountsEdits()
        {
            // kitten to sitting takes two substitutions and one insertion.
            Assert.Equal(3, LevenshteinDistance.Compute("kitten", "sitting"));
            Assert.Equal(3, LevenshteinDistance.Compute("", "abc"));
            Assert.Equal(2, LevenshteinDistance.Compute("ab", ""));
            // A null argument gives NullReferenceException, not ArgumentNullException.
            Assert.Throws<NullReferenceException>(() => LevenshteinDistance.Compute(null, "a"));
        }
    }
}
