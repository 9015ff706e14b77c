using Wpf.Pages.Tests;
using Xunit;

namespace Bentley.Licensing.IMSLoginClient.Tests
{
    public class PagesTests
    {
        // The start opens the sign-in window at Views/MainWindow.xaml (from the assembly root); the window and its
        // spinner are compiled where their code loads them.
        [Fact]
        public void TheStartWindowAndItsSpinnerAreCompiledWhereTheCodeNamesThem()
        {
            Assert.Equal(new[]
            {
                "/Bentley.Licensing.IMSLoginClient;component/views/loadingwait.xaml -> views/loadingwait.baml",
                "/Bentley.Licensing.IMSLoginClient;component/views/mainwindow.xaml -> views/mainwindow.baml",
                "Views/MainWindow.xaml -> views/mainwindow.baml",
            }, CompiledPages.Of("Bentley.Licensing.IMSLoginClient.exe"));
        }

        // The sign-in control makes its own view model its DataContext, so its settings (IMS root, product id …) and its
        // visibility are bound to the window's view model through the window's DataContext.
        [Fact]
        public void TheSignInControlsSettingsComeFromTheWindowsViewModel()
        {
            string window = CompiledPages.Text("Bentley.Licensing.IMSLoginClient.exe", "views/mainwindow.baml");
            foreach (string setting in new[] { "SSOControlVisibility", "ImsRoot", "ImsMetadataEndpoint", "AutoDetectOrganization", "ProductId" })
                Assert.Contains("DataContext." + setting, window);
        }
    }
}
