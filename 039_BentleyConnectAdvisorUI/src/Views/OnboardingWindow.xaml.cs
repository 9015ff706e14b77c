/*
 * Runs a six-item onboarding carousel: five static slides and a video as item 6, chosen by
 * m_currentItem. Every way of moving (the auto-advance timer, the previous and next buttons, the
 * indicator buttons) sets m_currentItem and then calls UpdateCarouselSlide. That method hides
 * everything and shows only the current item, and the video item starts the video timer. While
 * IsVideoPlaying is set, carousel ticks do not advance; videoTimer_Tick pauses the video and
 * clears the flag. The startup checkbox writes ShowOnboardingOnStartUp to session data, and
 * opening and closing the window bracket a feature-tracking span.
 */
using Bentley.Connect.Advisor.Business.FeatureTracking;
using Bentley.Connect.Advisor.Entity.Globals;
using Common.Logging;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Bentley.Connect.Advisor.UI.Views
{
    public partial class OnboardingWindow : Window
    {
        /// <summary>
        /// Auto-advance timer; its Tick moves to the next item unless the video is playing, and
        /// mouse enter and leave switch it off and on.
        /// </summary>
        private DispatcherTimer m_carouselTimer;
        /// <summary>
        /// Fires after m_videoCompleteInterval to end the video phase so auto-advance can resume.
        /// </summary>
        private DispatcherTimer m_VideoTimer;
        private TimeSpan m_slideShowInterval = new TimeSpan(0, 0, 5);
        /// <summary>
        /// Set only when item 6 is shown and cleared only by videoTimer_Tick; carouselTimer_Tick
        /// skips advancing while it is true.
        /// </summary>
        private bool IsVideoPlaying;
        /// <summary>
        /// One-based index of the shown item, kept in 1..m_totalItems by the wrap logic; 1 to 5 are
        /// slides and 6 is the video.
        /// </summary>
        private int m_currentItem = 1;
        private int m_totalItems = 6;
        private TimeSpan m_videoCompleteInterval = new TimeSpan(0, 3, 22);

        public OnboardingWindow()
        {
            // Any failure here is logged rather than thrown, so the window can still open even if
            // it is only partly set up.
            try
            {
                // Must come first, because every named element used below exists only after the
                // XAML is loaded.
                InitializeComponent();
                InitializeImages();
                // Timers are created before the first UpdateCarouselSlide, because reaching item 6
                // calls m_VideoTimer.Start.
                InitializeTimer();
                checkbox_Startup.IsChecked = CASessionInformation.SessionComData.ShowOnboardingOnStartUp;
                carousel_Video.Source = ResourceProvider.GetResourcesUriFromFileName(ResourceProvider.FileNameOnboardingVideo1);
                UpdateCarouselSlide();
                // Opens a tracking span that button_Close_Click ends with EndFeature on the same
                // identifier.
                FeatureTrackingAPIWrapper.StartFeature(Connect.SmartAdvisor.UI.Properties.Constants.OnboardingScreenOpen, string.Empty, FeatureTrackingAPIWrapper.OnboardingScreenOpen);
            }
            catch (Exception e)
            {
                Logger.Error("Onboarding screen constructor failed", e);
            }
        }

        private void InitializeImages()
        {
            image_button_Close.Source = ResourceProvider.GetBitmapImageFromFileName(ResourceProvider.FileNameClose);
            image_button_Previous.Source = ResourceProvider.GetBitmapImageFromFileName(ResourceProvider.FileNameChevronLeft);
            image_button_Next.Source = ResourceProvider.GetBitmapImageFromFileName(ResourceProvider.FileNameChevronRight);
        }
        private void InitializeTimer()
        {
            m_carouselTimer = new DispatcherTimer();
            m_carouselTimer.Tick += carouselTimer_Tick;
            m_carouselTimer.Interval = m_slideShowInterval;
            m_carouselTimer.IsEnabled = true;
            m_carouselTimer.Start();
            m_VideoTimer = new DispatcherTimer();
            m_VideoTimer.Tick += videoTimer_Tick;
            // The interval is set once here, and each visit to item 6 calls Start on this same
            // timer.
            m_VideoTimer.Interval = m_videoCompleteInterval;
            m_VideoTimer.IsEnabled = true;
        }

        /// <summary>
        /// Renders m_currentItem: pauses the video, collapses the video and all five slides, then
        /// shows just the current one, and finally refreshes the indicators.
        /// </summary>
        private void UpdateCarouselSlide()
        {
            try
            {
                // Pausing first means that leaving item 6 by any route stops playback, not just
                // hides it.
                carousel_Video.Pause();
                carousel_Video.Visibility = Visibility.Collapsed;
                slide1.Visibility = Visibility.Collapsed;
                slide2.Visibility = Visibility.Collapsed;
                slide3.Visibility = Visibility.Collapsed;
                slide4.Visibility = Visibility.Collapsed;
                slide5.Visibility = Visibility.Collapsed;

                switch (m_currentItem)
                {
                    case 1:
                        slide1.Visibility = Visibility.Visible;
                        break;
                    case 2:
                        slide2.Visibility = Visibility.Visible;
                        break;
                    case 3:
                        slide3.Visibility = Visibility.Visible;
                        break;
                    case 4:
                        slide4.Visibility = Visibility.Visible;
                        break;
                    case 5:
                        slide5.Visibility = Visibility.Visible;
                        break;
                    // Item 6 has no slide element; it marks the video as playing, which suspends
                    // auto-advance, and starts the timer that will clear that flag.
                    case 6:
                        m_VideoTimer.Start();
                        IsVideoPlaying = true;
                        ShowVideo();
                        break;
                    // An index outside 1..6, such as a button Tag of 9, leaves every slide and the
                    // video collapsed, and all six indicators stay enabled.
                    default:
                        break;
                }
                UpdateCarouselIndicators();
            }
            catch (Exception e)
            {
                Logger.Error("Onboarding screen carousel slide update", e);
            }
        }
        /// <summary>
        /// Disables only the indicator for the current item, so it shows as selected and can't be
        /// clicked again. For example, item 3 disables carouselIndicator3 and enables the other
        /// five.
        /// </summary>
        private void UpdateCarouselIndicators()
        {
            carouselIndicator1.IsEnabled = !(m_currentItem == 1);
            carouselIndicator2.IsEnabled = !(m_currentItem == 2);
            carouselIndicator3.IsEnabled = !(m_currentItem == 3);
            carouselIndicator4.IsEnabled = !(m_currentItem == 4);
            carouselIndicator5.IsEnabled = !(m_currentItem == 5);
            carouselIndicator6.IsEnabled = !(m_currentItem == 6);
        }
        private void ShowVideo()
        {
            try
            {
                carousel_Video.Visibility = Visibility.Visible;
                carousel_Video.Play();
            }
            catch (Exception e)
            {
                Logger.Error("Error playing Onboarding Video", e);
            }

        }

        private void carouselTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!IsVideoPlaying)
                {
                    // Wraps forward: item 6 gives 7, which exceeds 6, so it becomes 1.
                    m_currentItem = ((m_currentItem + 1) > m_totalItems) ? 1 : m_currentItem + 1;
                    UpdateCarouselSlide();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Carousel tick changed", ex);
            }
        }

        /// <summary>
        /// Ends the video phase: pauses the media, clears IsVideoPlaying so carouselTimer_Tick
        /// advances again, and stops itself so it does not fire again.
        /// </summary>
        private void videoTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                carousel_Video.Pause();
                IsVideoPlaying = false;
                m_VideoTimer.Stop();
            }
            catch (Exception ex)
            {
                Logger.Error("Failed in videoTimer_Tick", ex);
            }
        }

        private void button_Previous(object sender, RoutedEventArgs e)
        {
            try
            {
                // Wraps backward: item 1 gives 0, which is below 1, so it becomes m_totalItems
                // (6).
                m_currentItem = ((m_currentItem - 1) < 1) ? m_totalItems : m_currentItem - 1;
                UpdateCarouselSlide();
            }
            catch (Exception ex)
            {
                Logger.Error("Carousel previous pressed", ex);
            }
        }

        private void button_Next(object sender, RoutedEventArgs e)
        {
            try
            {
                m_currentItem = ((m_currentItem + 1) > m_totalItems) ? 1 : m_currentItem + 1;
                UpdateCarouselSlide();
            }
            catch (Exception ex)
            {
                Logger.Error("Carousel next pressed", ex);
            }
        }

        private void button_Carousel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button button = sender as Button;
                if (button != null)
                {
                    // Each indicator button's Tag holds its item number. A Tag that is not an
                    // integer throws a FormatException, which is logged, and the slide stays
                    // unchanged.
                    m_currentItem = int.Parse(button.Tag.ToString());
                    UpdateCarouselSlide();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Carousel item changed", ex);
            }
        }

        private void button_Close_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FeatureTrackingAPIWrapper.EndFeature(FeatureTrackingAPIWrapper.OnboardingScreenOpen);
                // Stops auto-advance before the window closes; Window_Closed then stops and
                // unhooks both timers completely.
                m_carouselTimer.Stop();
                Close();
            }
            catch (Exception ex)
            {
                Logger.Error("Closing onboarding screen", ex);
            }
        }

        private void checkbox_Startup_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox checkBox = (CheckBox)sender;
                CASessionInformation.SessionComData.ShowOnboardingOnStartUp = false;
                // Records the new state as the checkbox's boolean rendered in the current culture
                // (for example "False"), with the same constants the Checked handler uses.
                FeatureTrackingAPIWrapper.MarkFeature(Connect.SmartAdvisor.UI.Properties.Constants.ShowOnboardingOnStartupClicked, checkBox.IsChecked.Value.ToString(CultureInfo.CurrentCulture), FeatureTrackingAPIWrapper.OnboardingShowOnStartupClicked);
            }
            catch (Exception ex)
            {
                Logger.Error("Onboarding screen startup checkbox unchecked", ex);
            }
        }

        private void checkbox_Startup_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox checkBox = (CheckBox)sender;
                CASessionInformation.SessionComData.ShowOnboardingOnStartUp = true;
                FeatureTrackingAPIWrapper.MarkFeature(Connect.SmartAdvisor.UI.Properties.Constants.ShowOnboardingOnStartupClicked, checkBox.IsChecked.Value.ToString(CultureInfo.CurrentCulture), FeatureTrackingAPIWrapper.OnboardingShowOnStartupClicked);
            }
            catch (Exception ex)
            {
                Logger.Error("Onboarding screen startup checkbox checked", ex);
            }
        }

        /// <summary>
        /// Stops the media as soon as the element loads so the video stays idle until item 6 calls
        /// ShowVideo.
        /// </summary>
        private void carousel_Video_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                carousel_Video.Stop();
            }
            catch (Exception ex)
            {
                Logger.Error("Onboarding screen carousel video loaded", ex);
            }
        }

        /// <summary>
        /// Loops the video: it rewinds to the start and plays again, so only videoTimer_Tick ends
        /// the video phase.
        /// </summary>
        private void carousel_Video_MediaEnded(object sender, RoutedEventArgs e)
        {
            try
            {
                carousel_Video.Position = TimeSpan.FromSeconds(0.0);
                carousel_Video.Play();
            }
            catch (Exception ex)
            {
                Logger.Error("Onboarding screen carousel video ended", ex);
            }
        }

        /// <summary>
        /// Toggles play and pause on click. MediaElement has no public property that reports its
        /// current state, so this reads the non-public fields _helper and then _currentState by
        /// reflection. If either is missing, the null dereference is caught and logged. Any state
        /// other than Play or Pause, such as Stop, is left unchanged.
        /// </summary>
        private void carousel_Video_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var field = typeof(MediaElement).GetField("_helper",
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.NonPublic);
                var value = field.GetValue(carousel_Video);
                var fieldInfo = value.GetType().GetField("_currentState",
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.NonPublic);
                MediaState mediaState = (MediaState)fieldInfo.GetValue(value);
                if (mediaState == MediaState.Play)
                {
                    carousel_Video.Pause();
                }
                else if (mediaState == MediaState.Pause)
                {
                    carousel_Video.Play();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Onboarding screen carousel video mouse left button down", ex);
            }

        }

        /// <summary>
        /// Stops playback and both timers and detaches their Tick handlers. Enabled
        /// DispatcherTimers stay referenced by the dispatcher and would keep firing into a closed
        /// window.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {
                carousel_Video.Stop();
                m_carouselTimer.Stop();
                m_carouselTimer.Tick -= carouselTimer_Tick;
                m_carouselTimer.IsEnabled = false;
                m_VideoTimer.Stop();
                m_VideoTimer.Tick -= videoTimer_Tick;
                m_VideoTimer.IsEnabled = false;
            }
            catch (Exception ex)
            {
                Logger.Error("Onboarding screen closing", ex);
            }
        }

        private void Window_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // Turning IsEnabled off stops the timer, so slides don't change while the pointer
                // is over the window.
                m_carouselTimer.IsEnabled = false;
            }
            catch (Exception ex)
            {
                Logger.Error("Onboarding screen closing", ex);
            }
        }

        private void Window_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                // Turning IsEnabled back on restarts the timer, so the next advance comes a full
                // m_slideShowInterval (5 s) after the pointer leaves.
                m_carouselTimer.IsEnabled = true;
            }
            catch (Exception ex)
            {
                Logger.Error("Onboarding screen closing", ex);
            }
        }

        /// <summary>
        /// One shared logger for all instances; every handler above reports its caught exceptions
        /// through it instead of rethrowing.
        /// </summary>
        private static ILog Logger = LogManager.GetLogger(typeof(OnboardingWindow));
    }
}
