namespace Bentley.UI.Threading
{
  using System;
  using System.Windows.Threading;

  /// <summary>
  /// Serves to give utilities to handle the dispatcher
  /// thread.  Instead of deadlocks on the wpf thread, each
  /// time a wpf thread is called, the threading problem
  /// becomes irrelevant.
  /// </summary>
  /// <example>
  /// The following simulates a long running function.  First,
  /// DoEvents allows for text1.Text = 5.... to properly update
  /// the UI with the correct value.  Next after each sleep call
  /// DoEvents is called to update the UI.  In summary, use
  /// DispatcherHelper.DoEvents between long running blocks of
  /// code to give the UI a chance to refresh.  Or create a loop
  /// between some of the long running blocks of code to make the
  /// UI reflect runtime changes to the state of the application.
  /// <code language="cs">
  /// private void textBox1_TextChanged(object sender, EventArgs e)
  ///   {
  ///   }
  ///
  /// private void button1_Click(object sender, EventArgs e)
  ///   {
  ///   this.button1.Paint += new PaintEventHandler(button1_Paint);
  ///   }
  ///
  /// void textBox1_Paint(object sender, PaintEventArgs e)
  ///   {
  ///   DoStuff();
  ///   }
  ///
  /// void button1_Paint(object sender, PaintEventArgs e)
  ///   {
  ///   ProcessA();
  ///   }
  ///
  /// private void ProcessA()
  ///   {
  ///   this.text1.Text = "5...";
  ///   DispatcherHelper.DoEvents();
  ///   DateTime sleeptime = DateTime.Now;
  ///   while (15 >= (DateTime.Now - sleeptime).Seconds) ;
  ///   DispatcherHelper.DoEvents();
  ///   this.text1.Text = "4...";
  ///   sleeptime = DateTime.Now;
  ///   while (5 >= (DateTime.Now - sleeptime).Seconds) ;
  ///   this.text1.Text = "3...";
  ///   DispatcherHelper.DoEvents();
  ///   sleeptime = DateTime.Now;
  ///   while (7 >= (DateTime.Now - sleeptime).Seconds) ;
  ///   DispatcherHelper.DoEvents();
  ///   this.text1.Text = "0...";
  ///   }
  /// </code>
  /// </example>
  public class DispatcherHelper
  {
    /// <summary>
    /// The delegate is cached once so that each DoEvents call does not allocate a new one.
    /// </summary>
    private static DispatcherOperationCallback exitFrameCallback = new DispatcherOperationCallback(ExitFrame);

    /// <summary>
    /// One of the most flexible functions given to handle the
    /// dispatcher.  This simulates Application.DoEvents()
    /// from the system.windows.forms namespace.  Calling
    /// this at a "periodic" instance will cause the UI to
    /// be refreshed with the most recent info.  Furthermore,
    /// between segments of long running processes one could
    /// call DispatcherHelper.DoEvents to refresh the
    /// WPF application.
    /// <code language="cs">
    /// private void OnSomething(object sender, EventArgs e)
    ///    {
    ///    DispatcherHelper.DoEvents();
    ///    }
    /// </code>
    /// </summary>
    public static void DoEvents()
    {
      // Create new nested message pump.
      DispatcherFrame nestedFrame = new DispatcherFrame();

      // Dispatch a callback to the current message queue, when getting called,
      // this callback will finish execution of the nested message pump.
      DispatcherOperation exitOp = Dispatcher.CurrentDispatcher.BeginInvoke(
         DispatcherPriority.Background, exitFrameCallback, nestedFrame);

      // Pump the nested message dispatcher, this will not return until the
      // nested frame exits.
      Dispatcher.PushFrame(nestedFrame);

      // If the window dispatcher is still executing, we need to tell it to quit
      // before we continue with rendering. We can just abort the operation
      if (exitOp.Status != DispatcherOperationStatus.Completed)
        exitOp.Abort();
    }

    /// <summary>
    /// Handles the closing of the dispatcher's
    /// operational queue.
    /// </summary>
    /// <param name="state">An already instantiated DispatcherFrame.
    /// </param>
    /// <remarks>
    /// As the application is running, the
    /// Application.Current.RootVisual is normally hooked into the
    /// UI thread, Dispatcher.  All errors, updates, calls, etc.
    /// are sent to this thread.  However, if the software is
    /// rather complex it may have to execute calls instead of
    /// only communicating via the dispatcher (that would be
    /// what you would normally expect from WPF, but..).  In this
    /// case, the this.Dispatcher can go into OperationAborted.
    /// Therefore, it would be impossible to call
    /// Dispatcher.BeginInvoke calls.  Therefore, in order to allow
    /// non-dispatcher communication to occur, the dispatcher may
    /// become occupied and is not immediate available for
    /// immediate use.  The current dispatcher operation is stopped,
    /// the dispatcher is allowed to finish its current
    /// communication, execution, or queue.
    /// </remarks>
    /// <returns>
    /// Simply return null
    /// </returns>
    private static object ExitFrame(object state)
    {
      // The frame is passed as state so that this static callback can end the nested pump started
      // by that call.
      DispatcherFrame frame = state as DispatcherFrame;
      // Setting Continue to false makes Dispatcher.PushFrame return once this callback has run.
      frame.Continue = false;
      return null;
    }
  }
}
