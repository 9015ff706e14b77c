// Stand-in members (Telerik UI for WPF, not served) that the advisor UI (039) calls: the auto-complete box's text box
// style, Populated event and drop-down state, the split button's drop-down content, and the search of an element's
// visual children by type.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public partial class RadAutoCompleteBox
    {
        public Style TextBoxStyle { get; set; }
        public event EventHandler Populated;
        public bool IsDropDownOpen { get; set; }
    }

    public partial class RadSplitButton
    {
        public object DropDownContent { get; set; }
    }

    public static class ChildrenOfTypeExtensions
    {
        /// <summary>The element's descendants in the visual tree that are of type T, nearest first.</summary>
        public static IEnumerable<T> ChildrenOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            var pending = new Queue<DependencyObject>();
            pending.Enqueue(element);
            while (pending.Count > 0)
            {
                DependencyObject current = pending.Dequeue();
                int count = VisualTreeHelper.GetChildrenCount(current);
                for (int i = 0; i < count; i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(current, i);
                    if (child is T match)
                    {
                        yield return match;
                    }
                    pending.Enqueue(child);
                }
            }
        }
    }
}
