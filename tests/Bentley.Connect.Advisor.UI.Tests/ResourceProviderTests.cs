using System.IO;
using Xunit;
using Constants = Bentley.Connect.SmartAdvisor.UI.Properties.Constants;

namespace Bentley.Connect.Advisor.UI.Tests
{
    /// <summary>
    /// The advisor's resource step of its start (UIController.Initialize calls it; UIController itself needs WPF): the
    /// assets embedded in the UI assembly are unpacked into the advisor's folder under local application data, archives as
    /// their folders, and the product list beside the assembly is copied above them.
    /// </summary>
    public class ResourceProviderTests
    {
        [Fact]
        public void StartUnpacksTheAssetsTheWindowsAndPagesNameAndCopiesTheProductList()
        {
            Assert.True(ResourceProvider.Initialize());

            Assert.True(File.Exists(ResourceProvider.GetResourcesPathFromFileName(ResourceProvider.FileNameConnectAdvisorIcon)));
            Assert.True(File.Exists(ResourceProvider.GetResourcesPathFromFileName("jwplayer/jwplayer.js")));
            Assert.False(File.Exists(ResourceProvider.GetResourcesPathFromFileName("jwplayer.zip")));
            Assert.True(File.Exists(Path.Combine(ResourceProvider.GetResourcesPath, "..", Constants.MasterV8iProductListPath)));
        }
    }
}
