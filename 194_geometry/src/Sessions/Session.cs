namespace Sessions {
using System;
using Bentley.ECSystem.Configuration;
using Bentley.ECSystem.Session;
using Bentley.ECObjects;

/// <summary>
/// The class which stores EC Session.
/// </summary>
public class Session : IDisposable
{
  /// <summary>
  /// EC Session.
  /// </summary>
  private ECSession m_ecSession;

  /// <summary>
  /// Initialize Session object.
  /// </summary>
  public Session() {
     m_ecSession = null;

     // Creates the session when the object is built; Close ends it.
     m_ecSession = SessionManager.CreateSession();
   }

  /// <summary>
  /// Close Session.
  /// </summary>
  public void Close() {
     // Closes only a session that is still valid, so calling Close twice does no harm.
     if ((m_ecSession != null) && (m_ecSession.IsValid))
        SessionManager.CloseSession(m_ecSession);
  }

  /// <summary>
  /// Get ECSession object.
  /// </summary>
  /// <returns></returns>
  public ECSession session() {
    return m_ecSession;
  }

  /// <summary>
  /// Close the session when disposing.
  /// </summary>
  protected virtual void Dispose(bool disposing) {
    // Only the Dispose() path closes the session; no finalizer is declared.
    if (disposing)
      Close();
  }

  /// <summary>
  /// Dispose Session.
  /// </summary>
  public void Dispose() {
    Dispose(true);
    GC.SuppressFinalize(this);
  }
}
}
