using System.Windows;
using System.Windows.Controls;

namespace Bentley.Connect.Advisor.UI.Views
{
    /// <summary>
    /// Written from the dashboard, which shows it when no product is selected before a knowledge map is created,
    /// refreshed or listed.
    /// </summary>
    public class ShowError : Window
    {
        public ShowError()
        {
            Title = "Connect Advisor";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Content = new TextBlock { Text = "Select a product first.", Margin = new Thickness(20) };
        }
    }
}
