using System;
using Xunit;

namespace Bentley.Connect.Project.UI.Tests
{
    public class PagesTests
    {
        // Every page and dictionary URI in the assembly's code is compiled at that URI (WPF does not run under Mono).
        [Fact]
        public void EveryPageTheCodeNamesIsCompiledThere()
        {
            string[] pages = Wpf.Pages.Tests.CompiledPages.Of("Bentley.Connect.Project.UI.dll");
            Assert.NotEmpty(pages);
            Assert.Equal(new string[0], Array.FindAll(pages, p => p.EndsWith(" -> missing")));
        }
    }
}
