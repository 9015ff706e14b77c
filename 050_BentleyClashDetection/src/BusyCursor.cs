using System;
using System.Windows.Forms;

namespace Bentley.ClashDetection {
  /// <summary>
  /// Shows the wait cursor for the life of a "using" block and puts back whatever cursor was
  /// current at construction.
  /// </summary>
  public class BusyCursor : IDisposable {
    public BusyCursor() {
      // store active cursor
      m_previousCursor = Cursor.Current;

      // set query cursor
      Cursor.Current = Cursors.WaitCursor;
    }

    private void RestoreCursor() {
      Cursor.Current = m_previousCursor;
    }

    #region IDisposable members
    /// <summary>
    /// Restores the previous cursor when <see cref="IDisposable.Dispose"/> is called.
    /// </summary>
    /// <param name="disposing">True if called from <see cref="IDisposable.Dispose"/>.</param>
    protected virtual void Dispose(bool disposing) {
      // Nested instances must be disposed in reverse order, or an outer cursor is restored too
      // early.
      if (disposing) {
        // Get rid of managed resources.
        // restore cursor
        Cursor.Current = m_previousCursor;
      }
    }
    #endregion

    #region IDisposable member
    /// <summary>
    /// Restores the previous cursor.
    /// </summary>
    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion

    #region Private Data members
    private Cursor m_previousCursor;
    #endregion
  }
}
