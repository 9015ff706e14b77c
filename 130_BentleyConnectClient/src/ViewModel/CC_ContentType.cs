// The keys of the client's content pages, written from their callers: each member's name is the key under
// which ViewModelLocator configures the page (NavigateTo(CC_ContentType.X.ToString())), and CC_Info is the
// parameter that a content page is navigated with (content type and name, and the text searched).
namespace Bentley.Connect.Client.ViewModel
{
    public enum CC_ContentType
    {
        MainView,
        About,
        Updates,
        Trials,
        Notifications,
        AccountContent,
        Learning,
        Support,
        GettingStarted,
        OnDemandWebinars,
        LiveWebinars,
        InstructorLedOnDemandTraining,
        SearchResults
    }

    public class CC_Info
    {
        public string ContentType { get; set; }
        public string Name { get; set; }
        public string TextSearched { get; set; }
    }
}
