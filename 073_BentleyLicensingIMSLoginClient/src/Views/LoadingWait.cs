/*
 * Draws a busy spinner: nine shapes placed on a circle when the control loads, and a timer that
 * turns the SpinnerRotate angle 36 degrees every 250 ms while the control is visible. Start and
 * Stop attach and detach the timer's Tick handler together and set or clear the override cursor.
 * The loaded, unloaded and visibility-change handlers call them, so the cursor override is cleared
 * whenever the control hides or unloads.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;

namespace Bentley.Licensing.IMSLoginClient.Views
{
    /// <summary>
    /// Interaction logic for LoadingWait.xaml
    /// </summary>
    public partial class LoadingWait : UserControl
    {
        #region Fields
        /// <summary>
        /// With ContextIdle priority, ticks run after higher-priority dispatcher work such as
        /// layout and input.
        /// </summary>
        private readonly DispatcherTimer animationTimer;

        /// <summary>
        /// Defaults to true, so Start shows the wait cursor unless this is set to false.
        /// </summary>
        public static readonly DependencyProperty ModifyCursorProperty =
            DependencyProperty.Register(
            "ModifyCursor",
            typeof (bool),
            typeof (LoadingWait),
            new FrameworkPropertyMetadata(true, OnModifyCursorChanged));
     
        #endregion

        #region Properties
        public bool ModifyCursor
        {
            get
            {
                return (bool)GetValue(ModifyCursorProperty);
            }
            set
            {
                SetValue(ModifyCursorProperty, value);
            }
        }
       
        #endregion

        #region Constructors

        public LoadingWait()
        {
            InitializeComponent();
            this.animationTimer = new DispatcherTimer(DispatcherPriority.ContextIdle, this.Dispatcher);
            // At 250 ms per tick and 36 degrees per tick, the spinner makes one full turn every
            // 2.5 seconds.
            this.animationTimer.Interval = new TimeSpan(0, 0, 0, 0, 250);
        }
        #endregion
        #region Methods
        private static void OnModifyCursorChanged(
                                DependencyObject dependencyObject,
                                DependencyPropertyChangedEventArgs e)
        {
            bool cursor = (bool) e.NewValue;
        }

        private void Start()
        {
            if (ModifyCursor)
            {
                Mouse.OverrideCursor = Cursors.Wait;
            }
            else
            {
                Mouse.OverrideCursor = null;
            }

            // The handler is attached here and detached in Stop, so the timer and its subscription
            // stay in step.
            this.animationTimer.Tick += HandleAnimationTick;
            this.animationTimer.Start();
        }

        private void Stop()
        {
            this.animationTimer.Stop();
            this.animationTimer.Tick -= HandleAnimationTick;
            // Clearing the override restores the normal cursor for the whole application.
            Mouse.OverrideCursor = null;
        }

        private void HandleAnimationTick(object sender, EventArgs e)
        {
            // The modulo keeps the angle in [0, 360); for example, 324 + 36 gives 0, not 360.
            SpinnerRotate.Angle = (SpinnerRotate.Angle + 36) % 360;
        }

        private void HandleLoaded(object sender, RoutedEventArgs e)
        {
            const double offset = Math.PI;
            // Ten slots of 36 degrees around the circle. Only nine shapes are placed, so one slot
            // stays empty.
            const double step = Math.PI*2/10.0;

            SetPosition(C0, offset, 0, step);
            SetPosition(C1, offset, 1, step);
            SetPosition(C2, offset, 2, step);
            SetPosition(C3, offset, 3, step);
            SetPosition(C4, offset, 4, step);
            SetPosition(C5, offset, 5, step);
            SetPosition(C6, offset, 6, step);
            SetPosition(C7, offset, 7, step);
            SetPosition(C8, offset, 8, step);

            // The animation starts here only if the control is already visible when it loads;
            // otherwise HandleVisibleChanged starts it later.
            if (IsVisible)
            {
                Start();
            }
            else
            {
                Stop();
            }
        }

        private void SetPosition(System.Windows.Shapes.Shape shape, double offset, double posOffSet, double step)
        {
            // Centre (50,50), radius 50. Slot 0 at angle pi gives Left 50, Top 0, the top of the
            // circle. Slot 1 at pi plus 0.628 gives about Left 20.6, Top 9.5.
            shape.SetValue(Canvas.LeftProperty, (50.0 + Math.Sin(offset + posOffSet*step)*50));
            shape.SetValue(Canvas.TopProperty, (50.0 + Math.Cos(offset + posOffSet*step)*50));
        }

        private void HandleUnloaded(object sender, RoutedEventArgs e)
        {
            Stop();
        }

        private void HandleVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                Start();
            }
            else
            {
                Stop();
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void RaisePropertyChanged(string propertyName = null)
        {
            var changed = PropertyChanged;
            if (changed != null)
                changed(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
