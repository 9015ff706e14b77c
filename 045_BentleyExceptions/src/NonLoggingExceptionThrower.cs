using System;
using System.Diagnostics;

namespace Bentley.Exceptions
    {
    /// <summary>
    /// Throws an exception, but, does not log it
    /// </summary>
    public class NonLoggingExceptionThrower : IExceptionThrower
        {
		#region IExceptionThrower Members
        /// <summary>
        /// Throw exception and mark  so that we don't try to log it later.
        /// No need to log it because exception propagation guarantees 
        /// a higher level handler is present.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public Exception Throwing(Exception e)
            {
			StackTrace trace = null;
			StackFrame frame = null;
			
			// The trace is trimmed to the calling assembly as in the logging thrower; -1 falls
			// back to the whole trace.
			int index = StackSearch.GetStackFrameForNthCallingAssembly(1, new StackTrace(), out frame);
			if( -1 != index)
				{
				trace = new StackTrace(index);
                }
			else
				{
				trace = new StackTrace();
				}
			
			string message = null;
			ThrowingPolicy.BuildStandardThrowingMessage (e, trace, out message);
            
            // The exception is marked only while dialogs are allowed and exceptions are not being
            // ignored; otherwise it stays unmarked and a later handler may still log it.
            if (! ExceptionPolicyConfiguration.SuppressDialogs && !ExceptionPolicyConfiguration.IgnoringExceptions )
                {
                ExceptionPolicyConfiguration.MarkAsAlreadyLogged(e);
                }
            // Returned, not thrown; the caller does the throw.
            return e;
            }
		#endregion
	    }
    }
