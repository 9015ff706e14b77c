/*
 * Declares three exception types that add no state or behavior of their own. Each forwards its
 * parameterless, message, and message-plus-inner-exception constructors straight to
 * System.Exception. They differ only by type, so a catch block can pick out each case separately.
 */
using System;

namespace Bentley.DistributedProcessing
    {
    /// <summary>
    /// Carries nothing beyond the base Exception data; only its type sets it apart.
    /// </summary>
    public class SharedDirectoryNotDefinedException : Exception
        {
        // Default constructor
        public SharedDirectoryNotDefinedException ()
            : base ()
            {
            }

        // Constructor custom parameters
        public SharedDirectoryNotDefinedException (string message)
            : base (message)
            {
            }

        // Constructor through inheritance
        public SharedDirectoryNotDefinedException (string message,
                    Exception innerException)
            : base (message, innerException)
            {
            }
        }

    /// <summary>
    /// Same shape as the type above, with a distinct type so handlers can tell the two cases apart.
    /// </summary>
    public class SharedDirectoryDoesNotExistException : Exception
        {
        // Default constructor
        public SharedDirectoryDoesNotExistException ()
            : base ()
            {
            }

        // Constructor custom parameters
        public SharedDirectoryDoesNotExistException (string message)
            : base (message)
            {
            }

        // Constructor through inheritance
        public SharedDirectoryDoesNotExistException (string message,
                    Exception innerException)
            : base (message, innerException)
            {
            }
        }

    /// <summary>
    /// General error type for this namespace, built the same way as the two above.
    /// </summary>
    public class DistributedProcessingException : Exception
        {
        // Default constructor
        public DistributedProcessingException ()
            : base ()
            {
            }

        // Constructor custom parameters
        public DistributedProcessingException (string message)
            : base (message)
            {
            }

        // Constructor through inheritance
        public DistributedProcessingException (string message,
                    Exception innerException)
            : base (message, innerException)
            {
            }
        }
    }
