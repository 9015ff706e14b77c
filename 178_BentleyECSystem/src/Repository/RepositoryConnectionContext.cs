using System;
using System.Collections.Generic;
using Bentley.Exceptions;
using Bentley.Logging;

namespace Bentley.ECSystem.Repository
{
    /// <summary>
    /// Represents a current connection to a repository for this ECSession.
    /// </summary>
    /// <remarks>
    /// Creating a RepositoryConnectionContext makes the given connection the current connection
    /// for the calling thread.  Disposing of the RepositoryConnectionContext object restores the
    /// previous connection; it does NOT dispose of the connection itself.
    /// <example>
    /// <code>
    /// using (new RepositoryConnectionContext(connection))
    /// {
    ///     // RepositoryConnectionContext.Connection returns connection here.
    /// }
    /// </code>
    /// </example>
    /// </remarks>
    public class RepositoryConnectionContext : IDisposable
    {
        /// <summary>
        /// One stack per thread; a context created on one thread must be disposed on the same
        /// thread, or Pop hits another thread's stack or a null one.
        /// </summary>
        [ThreadStatic]
        static Stack<RepositoryConnection> m_connectionStack;
        bool m_disposed = false;

        /// <summary>
        /// Sets the current repository connection and pushes the current one into the connection stack.
        /// </summary>
        /// <param name="connection">Connection to "activate".</param>
        public RepositoryConnectionContext (RepositoryConnection connection)
        {
            if (m_connectionStack == null)
                m_connectionStack = new Stack<RepositoryConnection> ();

            // Null may be pushed, which makes Connection return null while the context is active.
            m_connectionStack.Push (connection);
        }

        /// <summary>
        /// Gets the current connection.
        /// </summary>
        public static RepositoryConnection Connection
        {
            get
            {
                if (m_connectionStack == null || m_connectionStack.Count == 0)
                {
                    return null;
                }
                else
                {
                    // Peek returns the innermost active context's connection; e.g. with A then B
                    // pushed it returns B until B's context is disposed.
                    return m_connectionStack.Peek ();
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Pops the current repository connection, restoring the previous one.
        /// </summary>
        public void Dispose ()
        {
            Dispose (true);
            GC.SuppressFinalize (this);
        }

        /// <summary>
        /// Disposes the RepositoryConnectionContext.
        /// </summary>
        protected virtual void Dispose (bool disposing)
        {
            // The flag keeps a repeated Dispose from popping a second entry that belongs to an
            // outer context.
            if (disposing && !m_disposed)
            {
                // Pops without checking the connection on top is this context's own.
                m_connectionStack.Pop ();
                m_disposed = true;
            }
        }

        #endregion

    }
}
