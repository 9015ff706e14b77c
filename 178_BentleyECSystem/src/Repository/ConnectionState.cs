using System;

namespace Bentley.ECSystem.Repository
    {
    /// <summary>
    /// The state of a repository connection.
    /// </summary>
    [Flags]
    public enum ConnectionState
        {
        /// <summary>
        /// The repository cannot be accessed.
        /// </summary>
        NonAccessible = 0,

        /// <summary>
        /// The connection is closed.
        /// </summary>
        Closed = 1,

        /// <summary>
        /// The connection is open.
        /// </summary>
        Open = 160
        }
    }
