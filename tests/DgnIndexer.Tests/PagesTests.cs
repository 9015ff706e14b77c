using Wpf.Pages.Tests;
using Xunit;

namespace DgnIndexer.Tests
{
    public class PagesTests
    {
        // The start opens the indexing settings window (StartupUri, from the assembly root), compiled where its code loads it.
        [Fact]
        public void TheStartWindowIsCompiledWhereTheStartNamesIt()
        {
            Assert.Equal(new[]
            {
                "/DgnIndexer;component/mainwindow.xaml -> mainwindow.baml",
                "MainWindow.xaml -> mainwindow.baml",
            }, CompiledPages.Of("DgnIndexer.exe"));
        }
    }
}
