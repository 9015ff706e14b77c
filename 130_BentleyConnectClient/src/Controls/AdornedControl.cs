// Written from its caller (the Messaging window): content that a "working" layer covers while IsAdornerVisible
// is set (the window sets it while a page loads).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AdornedControl
{
    public class AdornedControl : ContentControl
    {
        public static readonly DependencyProperty IsAdornerVisibleProperty = DependencyProperty.Register(
            nameof(IsAdornerVisible), typeof(bool), typeof(AdornedControl), new PropertyMetadata(false, (d, e) => ((AdornedControl)d).OnVisibleChanged()));

        public bool IsAdornerVisible
        {
            get { return (bool)GetValue(IsAdornerVisibleProperty); }
            set { SetValue(IsAdornerVisibleProperty, value); }
        }

        void OnVisibleChanged()
        {
            // The covered content stays in place and is dimmed and disabled while the adorner shows.
            IsEnabled = !IsAdornerVisible;
            Opacity = IsAdornerVisible ? 0.5 : 1.0;
            Cursor = IsAdornerVisible ? System.Windows.Input.Cursors.Wait : null;
        }
    }
}
