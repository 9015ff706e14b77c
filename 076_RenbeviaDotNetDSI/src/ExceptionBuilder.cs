using System;
using System.Collections.Generic;

using Renbevia.DotNetDSI;

namespace Renbevia.DotNetDSI
{
  /// <summary>
  /// Holds utility methods that are used when building DSIException objects.
  /// </summary>
  public static class ExceptionBuilder
  {
    /// <summary>
    /// Builds a DSIException using the specified raw message. The messages used when calling this
    /// method are expected to be of the form 'nativeErrorCode,message' - for example,
    /// 10010,the message.
    /// </summary>
    /// <param name="rawMessage">
    /// The "raw" message. That is, the plain message that is otherwise undecorated with information 
    /// for the errors and native error code. 
    /// </param>
    /// <returns>
    /// An exception of type DSIException with the error code set to the General Error code.
    /// </returns>
    public static DSIException CreateException(string rawMessage)
    {
      // The default behaviour when building an exception is to use the General Error code. The developer
      // can use another overload to specify the error code if this one is not suitable.
      return new DSIException(ErrorCode.DIAG_GENERAL_ERROR, GetMessage(rawMessage), GetNativeErrorCode(rawMessage));
    }

    /// <summary>
    /// Builds a DSIException using the specified formatted message.
    /// </summary>
    /// <param name="errorCode">
    /// The ODBC "error message code". See the ErrorCode enumeration for supported values.
    /// </param>
    /// <param name="rawMessage">
    /// The "raw" message. That is, the plain message that is otherwise undecorated with information 
    /// for the errors and native error code.  The messages used when calling this
    /// method are expected to be of the form 'nativeErrorCode,message' - for example,
    /// 10010,the message.
    /// </param>
    /// <returns>
    /// An exception of type DSIException.
    /// </returns>
    public static DSIException CreateException(ErrorCode errorCode, string rawMessage)
    {
      return new DSIException(errorCode, GetMessage(rawMessage), GetNativeErrorCode(rawMessage));
    }

    /// <summary>
    /// Extract the native error code and message from a raw string. Pattern is
    /// 'nativeErrorCode,message'
    /// </summary>
    /// <param name="rawMessage">
    /// The "raw" message. That is, the plain message that is otherwise undecorated with information 
    /// for the errors and native error code.  The messages used when calling this
    /// method are expected to be of the form 'nativeErrorCode,message' - for example,
    /// 10010,the message.
    /// </param>
    /// <returns>
    /// A key-value pair where the key is the native error code and the value is the undecorated
    /// message.
    /// </returns>
    public static KeyValuePair<int, string> ExtractMessage(string rawMessage)
    {
      return new KeyValuePair<int, string>(GetNativeErrorCode(rawMessage), GetMessage(rawMessage));
    }

    /// <summary>
    /// Get the side message
    /// </summary>
    /// <param name="rawMessage">
    /// The message without native error code
    /// </param>
    private static string GetMessage(string rawMessage)
    {
      // Everything after the first comma is the message, so later commas stay in the text:
      // "10010,a, b" gives "a, b". If there is no comma, IndexOf returns -1 and the whole string
      // is returned.
      return rawMessage.Substring(rawMessage.IndexOf(',') + 1);
    }

    /// <summary>
    /// Extract the native error code from a raw strijng.
    /// </summary>
    /// <param name="rawMessage">
    /// The "raw" message. That is, the plain message that is otherwise undecorated with information 
    /// for the errors and native error code.  The messages used when calling this
    /// method are expected to be of the form 'nativeErrorCode,message' - for example,
    /// 10010,the message.
    /// </param>
    /// <returns>
    /// The native error code. 
    /// </returns>
    private static int GetNativeErrorCode(string rawMessage)
    {      
      // The text before the first comma must parse as an int. For "10010,the message" this gives
      // 10010. A missing comma makes the length -1, so Substring throws instead of this method
      // returning a code, and text that is not a number makes int.Parse throw.
      return int.Parse(rawMessage.Substring(0, rawMessage.IndexOf(',') ));
    }
  }
}
