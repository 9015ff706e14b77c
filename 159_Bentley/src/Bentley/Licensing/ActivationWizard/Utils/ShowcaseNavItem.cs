namespace Bentley.Licensing.ActivationWizard.Utils
{
    /// <summary>
    /// An entry that a content control shows: its title and the view model or content shown.
    /// </summary>
    public class ShowcaseNavItem
    {
        public string Title { get; set; }

        public object Content { get; set; }
    }
}
