/*
 * Plain data holder for one search item's settings, with no validation: any value, including null
 * strings or duplicate Order numbers, is accepted.
 */
namespace Bentley.Connect.Advisor.Entity
{
    public class SearchItemSetting
    {
        public string ContentType { get; set; }

        public string Name { get; set; }

        public string Title { get; set; }

        public string BuddiName { get; set; }

        public string URL { get; set; }

        public bool IsEnabled { get; set; }

        public int Order { get; set; }
    }
}
