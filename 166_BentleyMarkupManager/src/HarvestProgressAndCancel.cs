/*
 * Shows a progress-and-cancel window on its own thread while a harvest runs on the calling thread.
 * BeginHarvestProgress resets the shared static state and starts that thread, which waits one
 * second and builds the form only if the harvest is still running, so short harvests show no
 * window. SetPercentComplete records each value and forwards it once a form exists, and cancel
 * clicks reach callers through OnHarvestCancelled. EndHarvestProgress clears the flag, asks the
 * form to close, waits up to two seconds for the thread's exit signal and otherwise aborts the
 * thread.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Resources;
using System.Runtime.CompilerServices;

using MSWinForms = Bentley.MicroStation.WinForms;

namespace Bentley.MarkupManager
{
    public sealed class HarvestProgressAndCancel
    {
        public HarvestProgressAndCancel()
        {
        }
        public static void BeginHarvestProgress()
        {
            s_percentComplete = 0.0;
            s_isHarvestInProgress = true;
    
            // Created before Start so the form thread always has an event to signal.
            s_formThreadExitEvent = new ManualResetEvent(false);
    
            s_formThread = new Thread(new ThreadStart(FormThread));
            // Gives the form thread the caller's cultures so its localized resources match the
            // host's language.
            s_formThread.CurrentCulture   = Thread.CurrentThread.CurrentCulture;
            s_formThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;

            s_formThread.Start();
        }
        public static void EndHarvestProgress()
        {
            s_isHarvestInProgress = false;

            if (null != s_formContract)
                s_formContract.CloseForm();

            // A null event means End ran without a matching Begin; a false WaitOne means two
            // seconds passed without the thread signalling.
            if ((null == s_formThreadExitEvent) ||
                (!s_formThreadExitEvent.WaitOne(2000, true)))
            {
                if (null != s_formThread)
                {
                    try
                    {
                        s_formThread.Abort();
                        Thread.Sleep(500);
                    }
                    catch
                    {
                    }
                }
            }

            // Cleared so the next BeginHarvestProgress starts from fresh state.
            s_formThread        = null;        
            s_formThreadExitEvent = null;
        }
        public static void SetPercentComplete(double percentComplete)
        {
            // The value is stored even before a form exists, so FormThread can apply the latest
            // value when it builds the form.
            s_percentComplete = percentComplete;

            if (null != s_formContract)
                s_formContract.SetPercentComplete(s_percentComplete);
        }
        private static void FormThread()
        {
            try
            {
                Thread.Sleep(1000);
                if (!s_isHarvestInProgress)
                    return;

                Form form = new HarvestProgressAndCancelForm();
                s_formContract = (IHarvestProgressAndCancelFormContract)form;
                s_formContract.OnHarvestCancelled += new HarvestCancelledDelegate(HarvestCancelledHandler);
                s_formContract.SetPercentComplete(s_percentComplete);
                // Runs the form's message loop on this thread and blocks until the form closes.
                Application.Run(form);
            }
            catch (Exception)
            {
            }
            
            // Clearing the contract stops later SetPercentComplete calls from reaching the closed
            // form; the signal then releases EndHarvestProgress.
            s_formContract = null;
            s_formThreadExitEvent.Set();
        }
        private static void HarvestCancelledHandler()
        {
            if (null != OnHarvestCancelled)
                OnHarvestCancelled();
        }
        static bool                                s_isHarvestInProgress;
        static double                              s_percentComplete;
        static Thread                              s_formThread;
        static ManualResetEvent                    s_formThreadExitEvent;
        static IHarvestProgressAndCancelFormContract s_formContract;
        /// <summary>
        /// Public delegate field; subscribers are called when the form's cancel button is clicked.
        /// </summary>
        public  static HarvestCancelledDelegate      OnHarvestCancelled;
    }
}
