/*
 * Shows a splash form on its own thread and blocks the caller until that form raises Shown; later,
 * Close asks the form to fade out. The shared instance keeps the form reference, so Close only has
 * something to hide after Show has run. Any exception in either step is swallowed. Setting
 * ISM_DISABLE_SPLASHSCREEN to any non-empty value skips the display entirely.
 */
namespace Bentley.Structural.Ism.SynchronizerSupport
{
    using System;
    using System.Threading;
    using Bentley.Structural.Ism.ApiImp;

    /// ======================================================================================================
    /// <summary>
    /// Helper class for ISM splash screen display
    /// </summary>
    public class SynchronizerSplashScreen
    {
        public const int DefaultShowTimerInterval    = 10; // Milliseconds
        public const int DefaultShowOpacityIncrease  = 5;  // Percentage
        public const int DefaultHideTimerInterval    = 10; // Milliseconds
        public const int DefaultHideOpacityDecrease  = 5;  // Percentage
        public const int DefaultMinimumShowTime      = 3000;

        private static SynchronizerSplashScreen s_instance; // Singleton instance.
        /// <summary>
        /// Starts unsignalled; it is set from the form's Shown handler on the splash thread, which
        /// releases the wait in Show.
        /// </summary>
        private readonly ManualResetEvent m_formShownEvent;
        private SplashScreenForm m_splashScreen;

        protected SynchronizerSplashScreen()
        {
            this.m_formShownEvent = new ManualResetEvent(false);
        }

        public static SynchronizerSplashScreen Instance
        {
            get { return s_instance ?? (s_instance = new SynchronizerSplashScreen()); }
        }

        public void Show(int minimumDisplayTime = DefaultMinimumShowTime, int timerInterval = DefaultShowTimerInterval, int opacityIncreasePerc = DefaultShowOpacityIncrease)
        {
            try
            {
                if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ISM_DISABLE_SPLASHSCREEN")))
                {
                    return;
                }
                var buildNumber = System.Windows.Forms.Application.ProductVersion;
                // The arguments are copied into locals that the lambda below captures for the new
                // thread.
                var mdt = minimumDisplayTime;
                var ti  = timerInterval;
                var oi  = opacityIncreasePerc;

                // The form is created and shown on a separate thread, while the calling thread
                // waits at the event until the form's Shown handler runs.
                var getFormTask = new Thread(() => this.ShowFormImpl(buildNumber, mdt, ti, oi));
                getFormTask.Start();
                this.m_formShownEvent.WaitOne();
            }
            catch (Exception)
            {
                // Swallow internal exceptions, as this is not crucial to the working of the Synchronizer.
            }
        }

        public void Close(int timerInterval = DefaultHideTimerInterval, int opacityDecreasePerc = DefaultHideOpacityDecrease)
        {
            try
            {
                // Still null if Show returned early because of the environment variable or failed
                // before the splash thread assigned the form, so Close then does nothing.
                if (this.m_splashScreen != null)
                {
                    this.m_splashScreen.StartHide(timerInterval, opacityDecreasePerc);
                }
            }
            catch (Exception)
            {
                // Swallow internal exceptions, as this is not crucial to the working of the Synchronizer.
            }
        }

        private void ShowFormImpl(string buildNumber, int minimumDisplayTime, int timerInterval, int opacityIncreasePerc)
        {
            this.m_splashScreen = new SplashScreenForm(buildNumber);
            // The handler is attached before ShowForm, so the Shown event that releases Show is
            // not missed.
            this.m_splashScreen.Shown += this.SplashScreen_Shown;
            this.m_splashScreen.ShowForm(minimumDisplayTime, timerInterval, opacityIncreasePerc);
        }

        private void SplashScreen_Shown(object sender, EventArgs e)
        {
            this.m_formShownEvent.Set();
        }
    }
}
