using System;
using System.Diagnostics;
using System.Globalization;

namespace Bentley.Exceptions
{
    /// <summary>
    /// The HandlingPolicy class provides access to the exception handling policy functionality.
    /// 
    /// --Example--
    /// If one calls HandlePolicy.Apply(...) within a catch block, as a convenience to users, the method
    /// will return true if the severity is non-severe, allowing the user to just call throw and return
    /// to caller since HandlePolicy.Apply should handle the main logging and user notification of the exception.
    /// If the severity is severe, then the method will return false, since CLR needs to do special
    /// processing when a severe exception is thrown.  To avoid writing the CLR exception handling
    /// code for severe exceptions, call
    /// HandlePolicy.Apply(Exception e) within the catch block and at the end of the catch block.
    ///   //start example code
    ///   try
    ///   {
    ///         //methods that interact with the host application
    ///   }
    ///   catch(Exception e)
    ///   {
    ///        //Handles all exceptions with the default policy - ExceptionHandlingPolicyNames.Core
    ///        //If the return value is true, which means fatal severity, then you have to
    ///        //rethrow the exception with return statement below.  This allows one to
    ///        //log an exception and rethrow it without writing special CLR code for a
    ///        //fatal exception.  You still have to check the return for fatal
    ///        //exceptions, but this relieves a bunch of boiler-plate code from
    ///        //Managed applications and wrappers.
    ///        if (HandlePolicy.Apply(e))  //here e is an exception
    ///            {
    ///                throw;
    ///            }
    ///        return;
    ///    }
    /// //end example code
    /// </summary>
    public static class HandlingPolicy
    {
        #region Public Static Class of Names Defining the Built-in Policies

        /// <summary>
        /// Known exception handling policy names
        /// </summary>
        public static class Names
        {
            /// <summary>
            /// These strings are the dictionary keys registered in ExceptionPolicyConfiguration.
            /// Lookups are case-sensitive, so pass the Core and LastChance properties rather than
            /// retyped literals.
            /// </summary>
            private const string HANDLINGPOLICY_CORE = "Core";
            private const string HANDLINGPOLICY_LASTCHANCE = "LastChance";

            /// <summary>
            /// Use this constant to define the default exception handling policy for user level methods
            /// </summary>
            public static string Core
            {
                get { return HANDLINGPOLICY_CORE; }
            }

            /// <summary>
            /// Use this constant to handle exceptions that have no hope of recovery.
            /// </summary>
            public static string LastChance
            {
                get { return HANDLINGPOLICY_LASTCHANCE; }
            }
        }
        #endregion

        #region Public interface (General Workhorse Methods)

        /// <summary>
        /// The HandlingPolicy.Apply method calls the DefaultHandlingPolicy from ExceptionConfiguration
        /// to handle the exception.
        /// </summary>
        /// <param name="e">Exception to handle</param>
        /// <returns>If the severity of the exception is non-severe, 
        /// then the method will return true allowing the user to re-thrown
        /// the exception, since HandlePolicy.Apply has handled logging the
        /// exception for you.  If the severity is severe, then the method
        /// returns false, since CLR needs to do special processing when a
        /// severe exception is thrown.  To avoid writing the
        /// CLR specific exception handling for severe exceptions, always
        /// call re-throw within the user's catch block if HandlingPolicy.Apply
        /// returns false, as shown in the example below.</returns>
        public static bool Apply(Exception e)
        {
            return Apply(null, e);
        }

        /// <summary>
        /// The HandlingPolicy.Apply method calls the DefaultHandlingPolicy from ExceptionConfiguration
        /// with extra message attached to original exception in case e.Message isn't very descriptive.
        /// That text is appended to the exception message created when Apply is called.
        /// </summary>
        /// <param name="message">Extra message to append to exception that is being handled.</param>
        /// <param name="exception">Exception to handle</param>
        /// <returns>If the severity of the exception is non-severe, 
        /// then the method will return true allowing the user to re-thrown
        /// the exception, since HandlePolicy.Apply has handled logging the
        /// exception for you.  If the severity is severe, then the method
        /// returns false, since CLR needs to do special processing when a
        /// severe exception is thrown.  To avoid writing the
        /// CLR specific exception handling for severe exceptions, always
        /// call re-throw within the user's catch block if HandlingPolicy.Apply
        /// returns false, as shown in the example below.</returns>
        /// <remarks>
        /// Before calling the configurable handling policy, this method attempts to determine
        /// if there is an ExceptionHandlingPolicyAttribute custom attribute in the calling assembly.
        /// 
        /// In order to re-stamp the DefaultHandlingPolicy with an explicit policy for an assembly,
        /// include the following code in the AssemblyInfo.cs file of your project using a valid
        /// policy name and rebuild the project.  (Remove the leading '//' in the class names below).
        /// The policy remains in effect for the lifetime of the assembly and does not require that any 
        /// code in the assembly be changed (e.g. exception handler, etc.).
        /// 
        /// [assembly : Bentley.Exceptions.ExceptionHandlingPolicyAttribute (Bentley.Exceptions.HandlingPolicy.Names.LastChance)]
        /// 
        /// User APIs should not check for the specific policy name(s) when handling an exception.  They
        /// should just use the policy name that is in context (e.g. in a Core method, use HandlingPolicy.Names.Core
        /// name in the call to ExceptionPolicy.Apply(Exception, PolicyName)).  The framework will take care of 
        /// re-mapping the DefaultHandlingPolicy to an explicitly declared one and just pass the correct policy to 
        /// all methods that ask for it.  
        ///   
        /// *********IMPORTANT ********** If your exception handler can throw new exceptions, model the main 
        /// exception handler code like this
        /// catch (Exception ex)
        /// {
        ///     string message, catchMessage;
        ///     HandlingPolicy.BuildStandardExceptionMessages(ex,out message,out catchMessage);
        ///     try
        ///     {
        ///            writeMessageOrSomething(message);
        ///        //do the other exception handling code...
        ///     }
        ///     catch (Exception excp)
        ///     {
        ///            writeMessageOrSomething(excp.ToString());
        ///     }
        ///     return true;
        /// }
        /// ***************************
        /// </remarks>
        public static bool Apply(string message, Exception exception)
        {
            // This default is used when the calling assembly carries no
            // ExceptionHandlingPolicyAttribute.
            string policyName = ExceptionPolicyConfiguration.DefaultHandlingPolicy;

            //Use stack trace to obtain the module and the specific method of the calling assembly
            StackTrace stackTrace = new StackTrace(1);
            // StackTrace(1) skips this method's own frame, and any forwarding HandlingPolicy
            // overloads are skipped below, so the frame used is the method outside this class that
            // called Apply. The attribute is read from that method's assembly, and JIT inlining
            // can change which frames appear.
            int frameIndex = 0;
            while (frameIndex < stackTrace.FrameCount - 1 && stackTrace.GetFrame(frameIndex).GetMethod().DeclaringType == typeof(HandlingPolicy))
                frameIndex++;
            StackFrame stackFrame = stackTrace.GetFrame(frameIndex);

            //Check for a custom attribute requesting a different exception handling policy
            object[] attributes = stackFrame.GetMethod().Module.Assembly.GetCustomAttributes(typeof(ExceptionHandlingPolicyAttribute), true);
            // More than one attribute in an assembly is treated as a programming error. It throws
            // ProgrammerException instead of picking one.
            if (attributes.Length > 1)
                throw new ProgrammerException("ExceptionPolicyConfiguration.Apply: Multiple 'ExceptionHandlingPolicyAttribute' Custom Attributes have been assigned in the Assembly: " + stackFrame.GetType().Assembly.FullName + ".  Please find and remove all but one of these attributes: \n" + attributes.ToString());

            // The attribute's policy replaces the default without being checked here. An
            // unregistered name fails in CallHandleException with ProgrammerException.
            if (attributes.Length == 1)
                policyName = ((ExceptionHandlingPolicyAttribute)attributes[0]).Policy;

            return CallHandleException(message, exception, policyName);
        }

        #endregion

        #region Public interface (Overloads that name specific policies to be used in the workhorse methods)

        /// <summary>
        /// The HandlingPolicy.Apply method calls the named policy's handler to handle the exception.
        /// </summary>
        /// <param name="e">Exception to handle</param>
        /// <param name="policyName">Name of the policy to use</param>
        /// <returns>If the severity of the exception is non-severe, 
        /// then the method will return true allowing the user to re-thrown
        /// the exception, since HandlePolicy.Apply has handled logging the
        /// exception for you.  If the severity is severe, then the method
        /// returns false, since CLR needs to do special processing when a
        /// severe exception is thrown.  To avoid writing the
        /// CLR specific exception handling for severe exceptions, always
        /// call re-throw within the user's catch block if HandlingPolicy.Apply
        /// returns false, as shown in the example above.</returns>
        public static bool Apply(Exception e, string policyName)
        {
            return Apply(null, e, policyName);
        }

        /// <summary>
        /// The HandlingPolicy.Apply method calls the named policy's handler to handle the exception.
        /// </summary>
        /// <param name="exception">Exception to handle</param>
        /// <param name="policyName">Name of the policy to use</param>
        /// <param name="message">Extra message to append to exception that is being handled.</param>
        /// <returns>If the severity of the exception is non-severe, 
        /// then the method will return true allowing the user to re-thrown
        /// the exception, since HandlePolicy.Apply has handled logging the
        /// exception for you.  If the severity is severe, then the method
        /// returns false, since CLR needs to do special processing when a
        /// severe exception is thrown.  To avoid writing the
        /// CLR specific exception handling for severe exceptions, always
        /// call re-throw within the user's catch block if HandlingPolicy.Apply
        /// returns false, as shown in the example above.</returns>
        public static bool Apply(string message, Exception exception, string policyName)
        {
            // An explicit policy name skips the assembly attribute lookup. A null or empty name
            // throws ArgumentNullException whose message is the first argument and whose inner
            // exception is the exception being handled.
            if (string.IsNullOrEmpty(policyName))
            {
                throw new ArgumentNullException("HandlingPolicy.Apply: Passed in 'policyName' is null or empty.  Exception being handled added as inner exception", exception);
            }
            return CallHandleException(message, exception, policyName);
        }
        #endregion

        #region Helper Methods (CallHandleException)

        /// <summary>
        /// Every Apply overload ends here. The returned value tells the caller whether to rethrow.
        /// </summary>
        private static bool CallHandleException(string message, Exception exception, string policyName)
        {
            IExceptionHandler exceptionHandler;

            if (ExceptionPolicyConfiguration.s_exceptionHandlers.TryGetValue(policyName, out exceptionHandler))
            {
                try
                {
                    // The extra message reaches only handlers that implement
                    // IExceptionHandlerWithMessage. Other handlers, and any call with a null or
                    // empty message, get the plain HandleException, and the message is not used.
                    if (!String.IsNullOrEmpty(message))
                    {
                        IExceptionHandlerWithMessage messageHandler = exceptionHandler as IExceptionHandlerWithMessage;
                        if (null != messageHandler)
                        {
                            return messageHandler.HandleException(message, exception);
                        }
                    }
                    return exceptionHandler.HandleException(exception);
                }
                catch (Exception handlingException)
                {
                    // A failing handler must not replace the exception being handled. The
                    // handler's own exception is logged as an error, and true is returned so the
                    // caller rethrows the original.
                    LogExceptionHandlingException(handlingException, string.Format(CultureInfo.InvariantCulture, "The exception handler '{0}' for policy '{1}' threw an exception while trying to handle the exception '{2}'.  Returning true so exception should be rethrown.", exceptionHandler.GetType().FullName, policyName, exception.ToString()));
                    return true;
                }
            }
            else
            {
                // This is thrown outside the try, so an unknown policy reaches the caller as
                // ProgrammerException, with the original as its inner exception, instead of being
                // swallowed.
                throw new ProgrammerException("HandlingPolicy.Apply: Policy Not Found, when Handling the exception \n(" + exception.ToString() + ")\nThis happened because the passed in policy (" + policyName + ") is not registered in the ExceptionPolicyConfiguration class.  \nRegister it via the AddHandlingPolicy method.\n", exception);
            }
        }
        #endregion

        #region Helper Methods (BuildStandardExceptionMessages)

        /// <summary>
        /// This method takes a reference to an exception and returns a string that provides a standard way to log exceptions.  It
        /// contains the FULL exception (including outer most exceptions as well as all inner exceptions).  It will log the CaughtFrom
        /// method, which is the method that HandlingPolicy.Apply has to caught the Exception from.
        /// </summary>
        public static void BuildStandardExceptionMessages(Exception exceptionBeingHandled, out string message, out string catchMessage, bool exceptionThrown = true)
        {
            //save stack trace before current location in the call stack - skip families of methods like this one:
            // 
            // Guaranteed Structure/Order of methods
            //HandlingPolicy.Apply
            //   CallHandleException
            //      CoreExceptionHandler.HandleException()
            //          CoreExceptionHandler.LogMessageAndDisplayUserMessage()
            //              *HandlingPolicy.BuildStandardExceptionMessages() <- this method

            StackTrace catcherStackTrace = null;
            StackFrame outsideLibraryFrame = null;
            // Both stack traces are created in this method, so the index found in the first one
            // counts frames from the same place in the second. When the search returns -1, the
            // whole current stack, starting at this method, is used as the catch location.
            int stackIndex = StackSearch.GetStackFrameForNthCallingAssembly(3, new StackTrace(), out outsideLibraryFrame);
            if (-1 != stackIndex)
                catcherStackTrace = new StackTrace(stackIndex);
            else
                catcherStackTrace = new StackTrace();

            BuildStandardExceptionMessages(exceptionBeingHandled, catcherStackTrace, out message, out catchMessage, exceptionThrown);
        }

        /// <summary>
        /// This method takes a reference to an exception and returns a string that provides a standard way to log exceptions.  It
        /// contains the FULL exception (including outer most exceptions as well as all inner exceptions).  It will log the CaughtFrom
        /// method, which is the method that HandlingPolicy.Apply has to caught the Exception from.
        /// </summary>
        public static void BuildStandardExceptionMessages(Exception e, StackTrace stackTrace, out string message, out string catchMessage, bool exceptionThrown = true)
        {
            // Both outputs start null. catchMessage can remain null when no catch frame with a
            // declaring type is found and no caught stack trace is added below.
            message = null;
            catchMessage = null;

            StackFrame catchStackFrame = null;

            if (null != stackTrace)
                catchStackFrame = stackTrace.GetFrame(0);

            #region Exception that was thrown
            // Each section has its own try, so a failure in one still leaves the others in the
            // message. The failure is logged separately through LogExceptionHandlingException.
            try
            {
                message = Environment.NewLine + "A " + e.GetType().Name + " was thrown: " + e.ToString();

                // StackTrace is null for an exception object that has not been thrown. Callers
                // handling such an object should pass exceptionThrown as false to leave out the
                // rethrow advice.
                if (null == e.StackTrace)
                {
                    if (exceptionThrown)
                    {
                        message += Environment.NewLine + "The StackTrace was cleared before the exception could be handled.  Exceptions MUST be rethrown to preserve the StackTrace." + Environment.NewLine +
                        "Correct rethrow syntax:" + Environment.NewLine +
                        "catch (Exception ex)" + Environment.NewLine +
                        "    {" + Environment.NewLine +
                        "    if (HandlingPolicy.Apply (ex))" + Environment.NewLine +
                        "        throw;" + Environment.NewLine +
                        "    }" + Environment.NewLine + Environment.NewLine +
                        "INCORRECT rethrow syntax:" + Environment.NewLine +
                        "catch (Exception ex)" + Environment.NewLine +
                        "    {" + Environment.NewLine +
                        "    if (HandlingPolicy.Apply (ex))" + Environment.NewLine +
                        "        throw ex;" + Environment.NewLine +
                        "    }" + Environment.NewLine + Environment.NewLine;
                    }
                }
                // TargetSite is null for an exception that has not been thrown, and DeclaringType
                // is null for dynamic methods. In those cases the FROM and DLL lines are left out.
                if (null != e.TargetSite && null != e.TargetSite.DeclaringType)
                {
                    message += Environment.NewLine + "    FROM   - (" + e.TargetSite.DeclaringType.AssemblyQualifiedName + ")" + Environment.NewLine +
                               "    DLL    - " + e.TargetSite.DeclaringType.Assembly.Location + Environment.NewLine;
                }
            }
            catch (Exception threw)
            {
                LogExceptionHandlingException(threw, "An exception was thrown while building the log message for the original exception: " + e.GetType().Name + ".  The original exception will still be logged, but with less information.");
            }
            #endregion

            #region Catching location found via StackTrace
            try
            {
                // Frame 0 of the given trace is taken as the catching method. A null trace, or a
                // method without a declaring type, leaves catchMessage unset here.
                if (catchStackFrame != null && null != catchStackFrame.GetMethod().DeclaringType)
                {
                    catchMessage = "Caught by (" + catchStackFrame.GetMethod().DeclaringType.AssemblyQualifiedName + ")" + Environment.NewLine +
                                   "    METHOD - " + catchStackFrame.GetMethod().ToString() + Environment.NewLine +
                                   "    DLL    - " + catchStackFrame.GetMethod().DeclaringType.Assembly.Location +
                                   Environment.NewLine;

                    message += Environment.NewLine + catchMessage;
                }
            }
            catch (Exception threw)
            {
                LogExceptionHandlingException(threw, "An exception was thrown while building the log from the catchers stack trace.  Original exception: " + e.GetType().Name + ".  The original exception will still be logged, but with less information.");
            }
            #endregion

            // note that we used to always include the full stack in the log string, but mostly that is clutter so now just include it when we need to (or are explicitly using full logging).
            if (!ExceptionPolicyConfiguration.IgnoringExceptions)
            {
                if (e.StackTrace != null)
                {
                    message += e.StackTrace.ToString();
                }

                string stackTraceMessage = null;
                if (stackTrace != null)
                {
                    stackTraceMessage = "Caught:" + System.Environment.NewLine + stackTrace.ToString();

                    message += Environment.NewLine + stackTraceMessage;
                    // A null catchMessage concatenates as empty text, so catchMessage then holds
                    // only the caught stack trace.
                    catchMessage = catchMessage + stackTraceMessage;
                }
            }

            // Inner exceptions go last, after both stack traces.
            ExceptionPolicyConfiguration.AppendInnerExceptionMessage(ref message, e);
        }

        /// <summary>
        /// Logs a failure raised inside the exception-handling code itself. MarkAsAlreadyLogged
        /// throws ArgumentException if handlingException is already tracked, and that exception
        /// propagates to the caller.
        /// </summary>
        private static void LogExceptionHandlingException(Exception handlingException, string message)
        {
            // mark the exception as logged so that LogException writes it together with the message
            ExceptionPolicyConfiguration.MarkAsAlreadyLogged(handlingException);

            // stop ignoring exceptions so the failure is logged as an error
            using (ExceptionPolicyConfiguration.IgnoreExceptions(false))
            {
                // The empty full message is never written, because the mark above sends
                // LogException to its caught branch, which logs handlingException.ToString() with
                // this message.
                ExceptionPolicyConfiguration.LogException(handlingException, "", message);
            }
        }

        #endregion
    }
}
