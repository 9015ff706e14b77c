using System;
using Bentley.Exceptions;
using Bentley.FilterExpressions;
using Xunit;

namespace Bentley.Collections.Tests
{
    public class FilterTests
    {
        [Fact]
        public void StringFilterMatchesWildcardsAndExclusions()
        {
            StringFilter filter = new StringFilter("Foo*-FooBar");
            Assert.True(filter.Pass("foobaz"));
            Assert.False(filter.Pass("FooBar"));
            Assert.False(filter.Pass("BarFoo"));
        }

        [Fact]
        public void EmptyStringFilterReplacesNothing()
        {
            Assert.Equal("abc", new StringFilter("").Replace("abc", "x"));
        }

        [Fact]
        public void NumberAndRegexFiltersMatch()
        {
            NumberFilter numbers = new NumberFilter("1-10,>20");
            Assert.True(numbers.Pass(10));
            Assert.False(numbers.Pass(15));
            Assert.True(numbers.Pass(25));
            Assert.Equal(FilterOperatorsEnum.BETWEEN, new System.Collections.Generic.List<Filter>(numbers.Filters)[0].FilterOperator);

            Assert.True(RegexFilter.CreateWholeWordFilter("log", false).Pass("a LOG entry"));
            Assert.False(RegexFilter.CreateWholeWordFilter("log", false).Pass("logs"));
        }

        [Fact]
        public void InvalidExpressionsThrow()
        {
            Assert.Throws<UserFriendlyException>(() => new StringFilter("Foo[1-5"));
            Assert.Throws<UserFriendlyException>(() => new RegexFilter("(", true).Pass("x"));
            Assert.Throws<ArgumentNullException>(() => new NumberFilter(null));
        }
    }
}
