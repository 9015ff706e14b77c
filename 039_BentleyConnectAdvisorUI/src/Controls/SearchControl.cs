// The advisor's search box, written from its callers (130's CC_SearchControl and its view model): a text box that
// raises SearchTextTyped, a bubbling routed event, each time its text changes, with the text in TextSearched;
// Enter starts a search of the text (SearchControlViewModel.SearchAction, to the search results page).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Bentley.Connect.Advisor.UI.ViewModels;

namespace Bentley.Connect.Advisor.UI
{
    public class SearchControl : UserControl
    {
        public static readonly RoutedEvent SearchTextTypedEvent = EventManager.RegisterRoutedEvent(
            "SearchTextTyped", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchControl));

        private readonly TextBox _box = new TextBox();

        public SearchControl()
        {
            _box.TextChanged += (s, e) => RaiseEvent(new RoutedEventArgs(SearchTextTypedEvent, this));
            _box.KeyDown += (s, e) =>
            {
                if (e.Key == Key.Enter && _box.Text.Length > 0)
                    SearchControlViewModel.Search("SearchResults", _box.Text);
            };
            Content = _box;
        }

        public event RoutedEventHandler SearchTextTyped
        {
            add { AddHandler(SearchTextTypedEvent, value); }
            remove { RemoveHandler(SearchTextTypedEvent, value); }
        }

        public string TextSearched
        {
            get { return _box.Text; }
        }
    }
}
