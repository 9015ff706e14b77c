/*
 * Shows a spinner animation while the control is loaded and visible. A DispatcherTimer at
 * context-idle priority rotates SpinnerRotate by 30 degrees every 100 ms. While the animation
 * runs, the mouse shows the wait cursor if ModifyCursor is true. HandleLoaded starts or stops the
 * animation according to visibility, and HandleUnloaded stops it and clears the cursor override.
 */
namespace Bentley.Licensing.ActivationWizard.Views
{
	using System;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Threading;
	/// <summary>
	/// Interaction logic for LoadingWait.xaml
	/// </summary>
	public partial class LoadingWait : UserControl
	{
		/// <summary>
		/// Defaults to true, so the wait cursor is used unless this is set to false.
		/// </summary>
		public static readonly DependencyProperty ModifyCursorProperty =
			DependencyProperty.Register("ModifyCursor", typeof(bool), typeof(LoadingWait), new FrameworkPropertyMetadata(true, OnModifyCursorChanged));

		private readonly DispatcherTimer animationTimer;
		
		public bool ModifyCursor
		{
			get { return (bool)GetValue(ModifyCursorProperty); }
			set { this.SetValue(ModifyCursorProperty, value); }
		}

		private static void OnModifyCursorChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			var newValue = (bool) e.NewValue;
		}

		public LoadingWait()
		{
			this.InitializeComponent();

			// Bound to this control's dispatcher, so Tick runs on the UI thread where
			// SpinnerRotate may be changed.
			this.animationTimer = new DispatcherTimer(DispatcherPriority.ContextIdle, this.Dispatcher)
				{
					Interval = new TimeSpan(0, 0, 0, 0, 100)
				};
		}

		private void Start()
		{
			Mouse.OverrideCursor = this.ModifyCursor ? Cursors.Wait : null;
			// Stop removes this handler again, pairing each Start with one subscription.
			this.animationTimer.Tick += this.HandleAnimationTick;
			this.animationTimer.Start();
		}

		private void Stop()
		{
			this.animationTimer.Stop();
			this.animationTimer.Tick -= this.HandleAnimationTick;
			// Clears the application-wide cursor override, whatever cursor Start set.
			Mouse.OverrideCursor = null;
		}

		private void HandleAnimationTick(object sender, EventArgs e)
		{
			// The modulo keeps the angle within 0 to 359; 330 plus 30 wraps to 0. That gives 12
			// steps per turn, about 1.2 seconds at 100 ms each.
			this.SpinnerRotate.Angle = (this.SpinnerRotate.Angle + 30) % 360;
		}

		private void HandleLoaded(object sender, RoutedEventArgs e)
		{
			if (this.IsVisible)
			{
				this.Start();
			}
			else
			{
				this.Stop();
			}
		}

		private void HandleUnloaded(object sender, RoutedEventArgs e)
		{
			this.Stop();
		}

		#region PropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void RaisePropertyChanged(string propertyName = null)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}
}
