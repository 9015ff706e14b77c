// The demo data of the on-boarding tour's pages (a page shows one of these when its UseSampleData is set),
// written from the pages that create them; no caller reads a member of theirs beyond the demo page's name.
using GalaSoft.MvvmLight;

namespace Bentley.Connect.Client.ViewModel.Onboarding
{
    public class SampleApplicationsControlViewModel : ViewModelBase { }

    public class SampleFileShareViewModel : ViewModelBase { }

    public class SampleNavigationBreadCrumbViewModel : ViewModelBase
    {
        public SampleNavigationBreadCrumbViewModel(string demoPage)
        {
            DemoPage = demoPage;
        }

        /// <summary>The page the demo goes to on click.</summary>
        public string DemoPage { get; private set; }
    }
}
