using Bentley.Connect.Advisor.UI.Controls;
using Bentley.Connect.Advisor.UI.EventArguments;
using Bentley.Connect.Advisor.UI.Helpers;
using Bentley.Connect.Advisor.UI.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Bentley.Connect.Advisor.UI.Views
{
    /// <summary>
    /// The knowledge-map window's pages, whose views no file holds, written from KMapMainWindow and their view models:
    /// each shows its view model's title above a browser that renders the page's HTML with the window's script helper.
    /// </summary>
    internal static class KMapPage
    {
        internal static void Build(UserControl page, object viewModel, string textProperty, string scriptingProperty)
        {
            page.DataContext = viewModel;
            var title = new TextBlock { Margin = new Thickness(8), FontSize = 16 };
            title.SetBinding(TextBlock.TextProperty, new Binding("Title"));
            DockPanel.SetDock(title, Dock.Top);
            var browser = new WebBrowserCustom();
            browser.SetBinding(WebBrowserCustom.ScriptingObjectProperty, new Binding(scriptingProperty));
            browser.SetBinding(WebBrowserCustom.TextToRenderProperty, new Binding(textProperty));
            var panel = new DockPanel();
            panel.Children.Add(title);
            panel.Children.Add(browser);
            page.Content = panel;
        }
    }

    /// <summary>The tiles of the knowledge maps (or learning paths) of the product.</summary>
    public class KMapTilesControl : UserControl
    {
        public KMapTilesControl(KMapScriptingHelper scriptHelper, string feature)
        {
            KMapPage.Build(this, new KMapTilesControlViewModel(scriptHelper, feature), "TextToRenderKnowledgeMapTileList", "KnowledgeMapListScriptingObject");
        }
    }

    /// <summary>The chart of the knowledge map (or learning path) chosen on the tiles page.</summary>
    public class KMapChartControl : UserControl
    {
        public KMapChartControl(KMapScriptingHelper scriptHelper, KnowledgeMapEventArgs e)
        {
            KMapPage.Build(this, new KMapChartControlViewModel(scriptHelper, e), "TextToRenderKnowledgeMap", "KnowledgeMapScriptingObject");
        }
    }

    /// <summary>
    /// The relevance manager, whose view no file holds, written from its caller and RelevanceManagerViewModel: one row
    /// per relevance weight (its name and an editable value), and the Update and Restore Defaults commands.
    /// </summary>
    public class RelevanceManagerWindow : Window
    {
        public RelevanceManagerWindow()
        {
            Title = "Relevance Manager";
            Width = 420;
            Height = 480;
            DataContext = new RelevanceManagerViewModel();

            var row = new FrameworkElementFactory(typeof(DockPanel));
            var name = new FrameworkElementFactory(typeof(TextBlock));
            name.SetBinding(TextBlock.TextProperty, new Binding("Name"));
            name.SetValue(FrameworkElement.WidthProperty, 250.0);
            var value = new FrameworkElementFactory(typeof(TextBox));
            value.SetBinding(TextBox.TextProperty, new Binding("Value") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            row.AppendChild(name);
            row.AppendChild(value);
            var weights = new ItemsControl { Margin = new Thickness(8), ItemTemplate = new DataTemplate { VisualTree = row } };
            weights.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("RelevanceWeights"));

            var update = new Button { Content = "Update", Margin = new Thickness(4), Padding = new Thickness(8, 2, 8, 2) };
            update.SetBinding(Button.CommandProperty, new Binding("UpdateClickedCommand"));
            var restore = new Button { Content = "Restore Defaults", Margin = new Thickness(4), Padding = new Thickness(8, 2, 8, 2) };
            restore.SetBinding(Button.CommandProperty, new Binding("RestoreDefaultsClickedCommand"));
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(update);
            buttons.Children.Add(restore);
            DockPanel.SetDock(buttons, Dock.Bottom);

            var panel = new DockPanel();
            panel.Children.Add(buttons);
            panel.Children.Add(new ScrollViewer { Content = weights });
            Content = panel;
        }
    }
}
