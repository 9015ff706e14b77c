using Xunit;

namespace ActivationWizard.Tests
{
    public class WizardTests
    {
        // Every page the wizard's code loads (its main window, which App makes, among them) is compiled at that URI.
        [Fact]
        public void PagesAreCompiledAtTheUrisTheCodeLoads()
        {
            string[] pages = Wpf.Pages.Tests.CompiledPages.Of("ActivationWizard.exe");
            Assert.Contains("/ActivationWizard;component/src/activationwizard/mainwindow.xaml -> src/activationwizard/mainwindow.baml", pages);
            Assert.DoesNotContain(pages, p => p.EndsWith(" -> missing"));
        }
    }
}
