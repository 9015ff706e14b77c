using Xunit;

namespace Bentley.DesignSync.Support.Tests
{
    public class ComponentViewHandlerPolicyTests
    {
        [Fact]
        public void TheDefaultComponentViewPolicyShowsModelVersions()
        {
            ComponentViewHandlerPolicy policy = ComponentViewHandlerPolicy.DefaultPolicy;
            Assert.Equal("SupportsDisplayOfModelVersions", ComponentViewHandlerPolicy.PolicyAssertionNames.SupportsDisplayOfModelVersions);
            Assert.True(policy.IsAssertionSupported(ComponentViewHandlerPolicy.PolicyAssertionNames.SupportsDisplayOfModelVersions));
            Assert.False(new ComponentViewHandlerPolicy().IsAssertionSupported("SupportsDisplayOfModelVersions"));
        }
    }
}
