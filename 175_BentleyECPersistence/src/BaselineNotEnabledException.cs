/*
 * Defines an exception type derived from ProgrammerException, with the standard constructor set
 * for a serializable exception.
 */
using System;
using System.Runtime.Serialization;
using Bentley.Exceptions;

namespace Bentley.EC.Persistence
  {
  [Serializable]
  public class BaselineNotEnabledException : ProgrammerException
    {
    public BaselineNotEnabledException()
      : base()
        {
        }

    public BaselineNotEnabledException(string message)
      : base(message)
        {
        }

    public BaselineNotEnabledException(string message, Exception innerException)
      : base(message, innerException)
        {
        }

    /// <summary>
    /// The runtime calls this when deserializing, and it passes the stored data to the base class
    /// so the exception survives serialization.
    /// </summary>
    protected BaselineNotEnabledException(SerializationInfo serializationInfo, StreamingContext streamingContext)
      : base(serializationInfo, streamingContext)
        {
        }
    }
  }
