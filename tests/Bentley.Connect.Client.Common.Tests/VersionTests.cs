using System.Linq;
using Bentley.Connect.Client.Common;
using Xunit;

namespace Bentley.Connect.Client.Common.Tests
{
    public class VersionTests
    {
        [Fact]
        public void A_version_is_read_compared_and_written_back_padded()
        {
            var installed = new Version("10.0.12.34");
            var offered = new Version("10.01.00.00");

            Assert.True(offered > installed);
            Assert.True(installed < offered);
            Assert.Equal("10.00.12.34", installed.GetVersionString(2));
            Assert.Equal("10.1.0", offered.GetVersionString(1, 3));
        }

        [Fact]
        public void Versions_are_equal_and_ordered_by_their_parts()
        {
            Assert.NotEqual(new Version("1.23.4.5"), new Version("12.3.4.5"));
            Assert.True(new Version("1.23.4.5") != new Version("12.3.4.5"));
            Assert.True(new Version("1.10.0.0").CompareTo(new Version("2.0.0.0")) < 0);
            Assert.Equal(new Version("10.3.0.45"), new Version("10.03.00.045"));
            Assert.True(new Version("22.3.0.123456").Equals(new Version("22.3.0.123456")));
            Assert.False(new Version("10.3") == null);
        }

        [Fact]
        public void Reading_stops_at_the_first_part_that_is_not_a_number()
        {
            var version = new Version("10.x.3.4");

            Assert.Equal((10, 0, 0, 0), (version.ReleaseVersion, version.MajorVersion, version.MinorVersion, version.BuildVersion));
            Assert.Equal(7, new Version("7").ReleaseVersion);
            Assert.Equal("0.0.0.0", new Version((string)null).GetVersionString());
        }

        [Fact]
        public void Products_are_the_same_by_id_features_and_version()
        {
            var products = new[]
            {
                new Product("1000", "A", "10.0"),
                new Product("1000", "A", "10.0"),
                new Product("1000", "B", "10.0"),
                new Product("1000", "A", "10.1"),
            };

            Assert.Equal(3, products.Distinct(new ProductFeatureVersionComparer()).Count());
            Assert.False(new ProductFeatureVersionComparer().Equals(products[0], null));
        }
    }
}
