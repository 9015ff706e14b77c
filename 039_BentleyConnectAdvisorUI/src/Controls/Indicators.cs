// Written from their callers: the progress bar shown while content loads, and the number box of the refresh rate.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Bentley.Connect.Advisor.UI.Controls
{
    public class LoadingBar : ProgressBar
    {
        /// <summary>Shows the running bar.</summary>
        public void InitializeLoadingBar()
        {
            IsIndeterminate = true;
            Opacity = 1;
        }

        /// <summary>Keeps the bar's room with nothing shown.</summary>
        public void InitializeLoadingBarWithBlank()
        {
            IsIndeterminate = false;
            Opacity = 0;
        }
    }

    public class NumericUpDown : RangeBase
    {
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NumericUpDown));

        public NumericUpDown()
        {
            Maximum = double.MaxValue;
        }

        public new event RoutedEventHandler ValueChanged { add { AddHandler(ValueChangedEvent, value); } remove { RemoveHandler(ValueChangedEvent, value); } }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            RaiseEvent(new RoutedEventArgs(ValueChangedEvent, this));
        }
    }
}
