using Wpf.Pages.Tests;
using Xunit;

namespace Bentley.Licensing.FeatureLevelSelector.Tests
{
    public class PagesTests
    {
        // The start opens the selector's window at Views/MainWindow.xaml (from the assembly root); it and the sign-in
        // panel are compiled where their code loads them.
        [Fact]
        public void TheStartWindowAndTheSignInPanelAreCompiledWhereTheCodeNamesThem()
        {
            Assert.Equal(new[]
            {
                "/Bentley.Licensing.FeatureLevelSelector;component/views/connectsigninview.xaml -> views/connectsigninview.baml",
                "/Bentley.Licensing.FeatureLevelSelector;component/views/mainwindow.xaml -> views/mainwindow.baml",
                "Views/MainWindow.xaml -> views/mainwindow.baml",
            }, CompiledPages.Of("Bentley.Licensing.FeatureLevelSelector.exe"));
        }
    }
}
