using Bentley.Logging;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Bentley.ClashDetection {
  /// <summary>
  /// Times a scope with "using"; nested loggers share the static depth so the log shows nesting.
  /// </summary>
  public class FunctionTimeLogger : IDisposable {
    /// <summary>
    /// Instantiates a function time logger
    /// </summary>
    /// <param name="functionName">Name of the timed function</param>
    public FunctionTimeLogger(string functionName) {
      m_timer = new Stopwatch();

      // record function name
      m_functionName = functionName;

      // start timer
      m_timer.Start();

      // Depth is static and not synchronised, so nesting only comes out right when loggers are
      // disposed in reverse order on one thread.
      ++s_depth;
    }

    private void DisposeInner() {
      // Decremented before logging, so a top-level call logs with no '+' prefix and each nested
      // level adds one.
      --s_depth;

      // stop timer
      m_timer.Stop();

      // log time spent on function
      s_Log.debug("{2}{1:0.00}s - {0}", m_functionName, m_timer.Elapsed.TotalSeconds, new string('+', (int)s_depth));
    }

    #region IDisposable members
    /// <summary>
    /// Stops the timer and logs the time spent when <see cref="IDisposable.Dispose"/> is called.
    /// </summary>
    /// <param name="disposing">True if called from <see cref="IDisposable.Dispose"/>.</param>
    protected virtual void Dispose(bool disposing) {
      if (disposing) {
        // Get rid of managed resources.
        DisposeInner();
      }
    }
    #endregion

    #region IDisposable member
    /// <summary>
    /// Stops the timer and logs the time spent.
    /// </summary>
    public void Dispose() {
      Dispose(true);
      // No finalizer is declared, so a logger that is never disposed never logs and leaves the
      // depth raised.
      GC.SuppressFinalize(this);
    }
    #endregion

    #region Private Data Members
    private readonly Stopwatch m_timer;
    private string     m_functionName;

    #region Static Members
    private static uint s_depth;
    private static ILogger s_Log = LoggerRegistry.CreateLogger("ustation.ClashDetection.FunctionTimes");
    #endregion

    private static ILogger Log {
      get {
        return s_Log;
      }
    }
    #endregion
  }
}
