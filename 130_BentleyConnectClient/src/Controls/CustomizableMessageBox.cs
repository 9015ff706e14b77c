// The client's message window, written from its callers (App's proxy prompt, the tray About menu): a title, an
// optional message, any added UI elements below it, and a row of buttons, each with its click handler.
using System.Windows;
using System.Windows.Controls;

namespace Bentley.Connect.Client
{
    public class CustomizableMessageBox : Window
    {
        readonly StackPanel m_elements = new StackPanel { Margin = new Thickness(10) };
        readonly StackPanel m_buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(10) };

        public CustomizableMessageBox(string title, string message) : this(null, message, title)
        {
        }

        public CustomizableMessageBox(Window owner, string message, string title)
        {
            if (owner != null && owner.IsLoaded)
                Owner = owner;
            Title = title;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            if (!string.IsNullOrEmpty(message))
                m_elements.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 400 });
            var panel = new DockPanel();
            DockPanel.SetDock(m_buttons, Dock.Bottom);
            panel.Children.Add(m_buttons);
            panel.Children.Add(m_elements);
            Content = panel;
        }

        public void AddUIElement(UIElement element)
        {
            m_elements.Children.Add(element);
        }

        public Button AddButton(string text, RoutedEventHandler click)
        {
            var button = new Button { Content = text, MinWidth = 75, Margin = new Thickness(5, 0, 0, 0) };
            button.Click += click;
            m_buttons.Children.Add(button);
            return button;
        }
    }
}
