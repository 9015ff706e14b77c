/*
 * Checks that FeatureString treats null as equal to empty and ignores case, that a blank first
 * argument to MatchWithMaster matches anything while a blank second argument against a set first
 * does not, and that HashUtil.ListOfGuid gives the same hash for either order and 0 for null.
 */
using System;
using Bentley.SES.Core.Abstractions.Util;
using Xunit;

namespace Bentley.SES.Core.Abstractions.Tests
{
    public class UtilTests
    {
        [Fact]
        public void FeatureStringsMatchCaseInsensitivelyAndAgainstABlankMaster()
        {
            Assert.True(FeatureString.Equal(null, ""));
            Assert.True(FeatureString.Equal("Pro", "PRO"));
            Assert.True(FeatureString.MatchWithMaster("", "pro"));
            Assert.True(FeatureString.MatchWithMaster("PRO", "pro"));
            Assert.False(FeatureString.MatchWithMaster("std", "pro"));
            Assert.False(FeatureString.MatchWithMaster("pro", ""));
        }

        [Fact]
        public void GuidListHashIgnoresOrder()
        {
            Guid a = Guid.NewGuid(), b = Guid.NewGuid();

            Assert.Equal(HashUtil.ListOfGuid(new[] { a, b }), HashUtil.ListOfGuid(new[] { b, a }));
            Assert.Equal(0, HashUtil.ListOfGuid(null));
        }
    }
}
