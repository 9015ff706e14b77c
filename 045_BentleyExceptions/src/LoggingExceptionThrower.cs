using System;
using System.Diagnostics;

namespace Bentley.Exceptions
    {
    /// <summary>
    /// Throws an exception, and also logs it
    /// </summary>
    public class LoggingExceptionThrower : IExceptionThrower
        {
		#region IExceptionThrower Members
        /// <summary>
        /// Log exception and then throw it.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public Exception Throwing(Exception e)
            {
			StackTrace trace = null;
			StackFrame frame = null;
			
			// Find the first frame of the calling assembly so the logged trace starts at the
			// throwing code, not inside this library; -1 falls back to the whole trace.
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
            
            // just log it if so instructed
			ExceptionPolicyConfiguration.LogException(e, message, null);
            // The exception is returned rather than thrown, so the caller writes "throw
            // thrower.Throwing(e)" and the throw stays at its own call site.
            return e;
            }
		#endregion
	    }
    }
