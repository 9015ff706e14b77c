using Wpf.Pages.Tests;
using Xunit;

namespace HealthCheck.Tests
{
    public class PagesTests
    {
        // The start opens the health check's window (StartupUri, from the assembly root), whose view model runs the checks.
        [Fact]
        public void TheStartWindowIsCompiledWhereTheStartNamesIt()
        {
            Assert.Equal(new[]
            {
                "/HealthCheck;component/mainwindow.xaml -> mainwindow.baml",
                "MainWindow.xaml -> mainwindow.baml",
            }, CompiledPages.Of("HealthCheck.exe"));
        }
    }
}
