// Written from its caller (TaskBarUpdateNotification): a template selector that asks the element tree for the
// template of an item through a bubbling routed event, so the view that handles it picks the template.
using System.Windows;
using System.Windows.Controls;

namespace WPF.JoshSmith.Controls
{
    public delegate void TemplateRequestedEventHandler(object sender, TemplateRequestedEventArgs e);

    public class TemplateRequestedEventArgs : RoutedEventArgs
    {
        public TemplateRequestedEventArgs(RoutedEvent routedEvent, object dataObject) : base(routedEvent)
        {
            DataObject = dataObject;
        }

        public object DataObject { get; }
        public DataTemplate TemplateToUse { get; set; }
    }

    public class RoutedDataTemplateSelector : DataTemplateSelector
    {
        public static readonly RoutedEvent TemplateRequestedEvent = EventManager.RegisterRoutedEvent(
            "TemplateRequested", RoutingStrategy.Bubble, typeof(TemplateRequestedEventHandler), typeof(RoutedDataTemplateSelector));

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (container is UIElement element)
            {
                var args = new TemplateRequestedEventArgs(TemplateRequestedEvent, item);
                element.RaiseEvent(args);
                return args.TemplateToUse;
            }
            return base.SelectTemplate(item, container);
        }
    }
}
