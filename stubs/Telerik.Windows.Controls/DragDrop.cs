// Stand-in for the Telerik UI for WPF drag-and-drop manager (Telerik.Windows.DragDrop) and the tree view's drag
// options: routed drag events on WPF elements and a payload kept in a WPF data object.
using System;
using System.Collections;
using System.Windows;

namespace Telerik.Windows.DragDrop
{
    public class DragInitializeEventArgs : RoutedEventArgs
    {
        public DragInitializeEventArgs(RoutedEvent routedEvent, object source, Point relativeStartPoint) : base(routedEvent, source)
        {
            Data = new DataObject();
            RelativeStartPoint = relativeStartPoint;
        }
        public object Data { get; set; }
        public bool Cancel { get; set; }
        public object DragVisual { get; set; }
        public Point DragVisualOffset { get; set; }
        public Point RelativeStartPoint { get; private set; }
        public DragDropEffects AllowedEffects { get; set; }
    }

    public class DragEventArgs : RoutedEventArgs
    {
        private readonly System.Windows.DragEventArgs m_inner;
        public DragEventArgs(RoutedEvent routedEvent, System.Windows.DragEventArgs inner) : base(routedEvent, inner.OriginalSource) { m_inner = inner; }
        public object Data { get { return m_inner.Data; } }
        public DragDropEffects Effects { get { return m_inner.Effects; } set { m_inner.Effects = value; } }
        public DragDropEffects AllowedEffects { get { return m_inner.AllowedEffects; } }
        public Point GetPosition(IInputElement relativeTo) { return m_inner.GetPosition(relativeTo); }
    }

    public class GiveFeedbackEventArgs : RoutedEventArgs
    {
        public GiveFeedbackEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }

        /// <summary>Shows the given cursor while dragging.</summary>
        public void SetCursor(System.Windows.Input.Cursor cursor)
        {
            System.Windows.Input.Mouse.SetCursor(cursor);
        }
    }

    public delegate void DragInitializeEventHandler(object sender, DragInitializeEventArgs e);
    public delegate void DragEventHandler(object sender, DragEventArgs e);
    public delegate void GiveFeedbackEventHandler(object sender, GiveFeedbackEventArgs e);

    /// <summary>Registers drag handlers on elements; the WPF drag events are passed on as these.</summary>
    public static class DragDropManager
    {
        public static readonly RoutedEvent DragInitializeEvent = Register("DragInitialize", typeof(DragInitializeEventHandler));
        public static readonly RoutedEvent GiveFeedbackEvent = Register("GiveFeedback", typeof(GiveFeedbackEventHandler));
        public static readonly RoutedEvent DragEnterEvent = Register("DragEnter", typeof(DragEventHandler));
        public static readonly RoutedEvent DragLeaveEvent = Register("DragLeave", typeof(DragEventHandler));
        public static readonly RoutedEvent DragOverEvent = Register("DragOver", typeof(DragEventHandler));
        public static readonly RoutedEvent DropEvent = Register("Drop", typeof(DragEventHandler));

        public static readonly DependencyProperty AllowDragProperty = DependencyProperty.RegisterAttached("AllowDrag", typeof(bool), typeof(DragDropManager));
        public static bool GetAllowDrag(DependencyObject element) { return (bool)element.GetValue(AllowDragProperty); }
        public static void SetAllowDrag(DependencyObject element, bool value) { element.SetValue(AllowDragProperty, value); }

        private static RoutedEvent Register(string name, Type handler)
        {
            return EventManager.RegisterRoutedEvent(name, RoutingStrategy.Bubble, handler, typeof(DragDropManager));
        }

        public static void AddDragInitializeHandler(DependencyObject element, DragInitializeEventHandler handler, bool handledEventsToo)
        {
            ((UIElement)element).AddHandler(DragInitializeEvent, handler, handledEventsToo);
        }

        public static void AddGiveFeedbackHandler(DependencyObject element, GiveFeedbackEventHandler handler)
        {
            ((UIElement)element).AddHandler(GiveFeedbackEvent, handler);
        }

        public static void AddDragEnterHandler(DependencyObject element, DragEventHandler handler)
        {
            Forward((UIElement)element, UIElement.DragEnterEvent, DragEnterEvent, handler, false);
        }

        public static void AddDragLeaveHandler(DependencyObject element, DragEventHandler handler)
        {
            Forward((UIElement)element, UIElement.DragLeaveEvent, DragLeaveEvent, handler, false);
        }

        public static void AddDragOverHandler(DependencyObject element, DragEventHandler handler, bool handledEventsToo)
        {
            Forward((UIElement)element, UIElement.DragOverEvent, DragOverEvent, handler, handledEventsToo);
        }

        public static void AddDropHandler(DependencyObject element, DragEventHandler handler, bool handledEventsToo)
        {
            Forward((UIElement)element, UIElement.DropEvent, DropEvent, handler, handledEventsToo);
        }

        private static void Forward(UIElement element, RoutedEvent wpfEvent, RoutedEvent ownEvent, DragEventHandler handler, bool handledEventsToo)
        {
            element.AddHandler(wpfEvent, new System.Windows.DragEventHandler((s, e) => handler(s, new DragEventArgs(ownEvent, e))), handledEventsToo);
        }
    }

    /// <summary>Reads and writes named entries of a drag payload (a WPF data object).</summary>
    public static class DragDropPayloadManager
    {
        public static object GetDataFromObject(object draggedData, string format)
        {
            IDataObject data = draggedData as IDataObject;
            return data != null && data.GetDataPresent(format) ? data.GetData(format) : null;
        }

        public static void SetData(object draggedData, string format, object value)
        {
            ((IDataObject)draggedData).SetData(format, value);
        }
    }

    /// <summary>The visual that follows the pointer during a drag.</summary>
    public class DragVisual : System.Windows.Controls.ContentControl
    {
    }
}

namespace Telerik.Windows.Controls
{
    /// <summary>What a drop does with the dragged items.</summary>
    public enum DropAction { None, Move, Copy, Delete }
}

namespace Telerik.Windows.Controls.TreeView
{
    /// <summary>The tree view's drag state, kept in the payload under Key.</summary>
    public partial class TreeViewDragDropOptions
    {
        public const string Key = "TreeViewDragDropOptions";
        public IEnumerable DraggedItems { get; set; }
        public DropAction DropAction { get; set; }
        public DropPosition DropPosition { get; set; }
        public void UpdateDragVisual() { }
    }
}
