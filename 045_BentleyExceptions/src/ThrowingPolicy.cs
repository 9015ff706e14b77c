using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;

using Bentley.Logging;

namespace Bentley.Exceptions
{
    #region Exception Throwing Policy
    /// <summary>
    /// ThrowingPolicy contains several standard policies for processing exceptions as they are thrown.  
    /// You call one of the Apply overloads after a throw statement to apply one of the policies to your 
    /// exception before it is actually thrown.  The built-in policies are:<see cref="ThrowingPolicy.Names.Logging"/> and
    /// <see cref="ThrowingPolicy.Names.NoLogging"/>.
    /// </summary>
    /// <remarks>
    /// If you need different policies you can add new ones with the ExceptionPolicyConfiguration class. Call
    /// the AddThrowingPolicy methods to register another name with an IThrowingExceptionHandler which implements
    /// the policy.
    /// </remarks>
    public static partial class ThrowingPolicy
    {
        #region Standard Policies
        /// <summary>
        /// Names for the policies built-in to this class, ThrowingPolicy.
        /// </summary>
        public static class Names
        {
            /// <summary>
            /// CallThrowing finds a handler only when one is registered under exactly one of these
            /// names.
            /// </summary>
            private const string THROWINGPOLICY_LOGGING = "Logging";
            private const string THROWINGPOLICY_NOLOGGING = "NoLogging";

            /// <summary>
            /// A policy where the exception is logged when it is thrown.
            /// </summary>
            public static string Logging
            {
                get { return THROWINGPOLICY_LOGGING; }
            }

            /// <summary>
            /// A policy where the exception is not logged when it is thrown.
            /// </summary>
            public static string NoLogging
            {
                get { return THROWINGPOLICY_NOLOGGING; }
            }
        }
        #endregion

        #region Apply Methods

        /// <summary>
        /// Apply an exception throwing policy to your exception, and then return it.  Use the returned 
        /// exception as the thrown exception, e.g:
        /// </summary>
        /// <remarks>
        /// throw ThrowingPolicy.Apply(new FileNotFoundException("file.txt"));
        /// <para/> 
        /// You can add more policies with ExceptionPolicyConfiguration.AddThrowingPolicy(), or you can modify
        /// one of the built-ins by calling ExceptionPolicyConfiguration.ConfigureExceptionUse(new BuiltInThrowingHandler(ThrowingPolicy.Names.Logging)).
        /// </remarks>
        /// <param name="e">The exception you're preparing to throw</param>
        /// <returns>The same exception that you're going to throw.  Return value is usually ignored.</returns>
        /// <exception cref="ProgrammerException">Thrown if the policy name cannot be found, either built in or an
        /// added name.</exception> 
        public static Exception Apply(Exception e)
        {
            // Call the instead of this exception with the default policy.
            string policyName = ExceptionPolicyConfiguration.DefaultThrowingPolicy;

            // If the default policy is not registered, CallThrowing throws a ProgrammerException
            // here, so the caller's throw statement is never reached.
            CallThrowing(e, policyName);

            // The same instance is returned so the call can sit inside a throw statement.
            return e;
        }

        /// <summary>
        /// Apply an exception throwing policy to your exception, and then return it.  Use the returned 
        /// exception as the thrown exception, e.g:
        /// </summary>
        /// <remarks>
        /// throw ThrowingPolicy.Apply(new FileNotFoundException("file.txt", ThrowingPolicy.Name.Logging);
        /// <para/> 
        /// if the pass in policy is null, an exception is thrown and the exception is applied using the basic ThrowingPolicy.
        /// If the passed in policy is not found then a Programmer Exception is thrown, and that exception has been 
        /// processed using the Logging policy.  
        /// </remarks>
        /// <param name="e">The exception you're preparing to throw</param>
        /// <param name="policyName">Throw the exception in the specified policyName.  
        /// ExceptionPolicyConfiguration.s_exceptionThrowers contains the policies that can be specified.
        /// This can be the name of a built-in throwing policy from the ThrowingPolicy.Names class or a user-defined
        /// policy, the default value is the property ExceptionPolicyConfiguration.DefaultThrowingPolicy</param>
        /// <returns>The same exceptionoing that you're going to throw.  Return value is usually ignored.</returns>
        /// <exception cref="ProgrammerException">Thrown if the policy name cannot be found, either built in or an
        /// added name.</exception> 
        public static Exception Apply(Exception e, string policyName)
        {
            if (String.IsNullOrEmpty(policyName))
            {
                // The ArgumentNullException goes through the default policy and is thrown in place
                // of e. In this case e is never passed to a handler.
                throw ThrowingPolicy.Apply(new ArgumentNullException("policyName", "ThrowingPolicy.Apply: Passed in 'policyName' is null or empty."));
            }

            CallThrowing(e, policyName);
            return e;
        }

        /// <summary>
        /// Runs the handler registered under policyName. The handler runs before the caller's
        /// throw, so anything it throws replaces e.
        /// </summary>
        private static void CallThrowing(Exception e, string policyName)
        {
            if (ExceptionPolicyConfiguration.s_exceptionThrowers.ContainsKey(policyName))
            {
                ExceptionPolicyConfiguration.s_exceptionThrowers[policyName].Throwing(e);
            }
            else
            {
                // This ProgrammerException is not run through any policy. Its message embeds
                // e.ToString() and the unregistered name.
                throw new ProgrammerException("ThrowingPolicy.Apply: Policy Not Found, when Throwing the exception: \n(" + e.ToString() +
                    ")\nThis happened because the passed in policy (" + policyName +
                    ") is not registered in the ExceptionPolicyConfiguration class.  \nRegister it via the AddThrowingPolicy method.\n");
            }
        }
        #endregion  // End of region "Apply Methods"

        #region Standard Throwing Messages

        /// <summary>
        /// Build a nicely formatted exception message for exceptions that are to be thrown.  This method 
        /// prepends the exception type and name, adds where the exception came from, and optionally tacks
        /// on the contents of any inner exception.
        /// </summary>
        /// <param name="message">An out parameter that contains the new exception message built by this method.</param>
        public static void BuildStandardThrowingMessage(Exception exceptionBeingThrown, out string message)
        {
            // We need to create the StackTrace without the stack frame for this method and without the frames for whatever called us and how far up the call stack they
            // are in the throwing exception policy module (ThrowingPolicy.Apply).
            StackTrace stackTraceToUse = null;
            StackFrame applyMethod = null;
            // The offset indexes a trace taken in this method, and new StackTrace(offset) below
            // also counts its skipped frames from this method. Both must stay in this same method,
            // or the trimmed trace starts at a different frame.
            int stackframeOffset = StackSearch.GetStackFrameForNthCallingAssembly(3, new StackTrace(), out applyMethod);
            if (stackframeOffset != -1)
            {
                stackTraceToUse = new StackTrace(stackframeOffset);
            }
            else
            {
                stackTraceToUse = new StackTrace();  // Safety valve, but shouldn't ever come here.  We're just not going to remove any frames from the trace.
            }

            BuildStandardThrowingMessage(exceptionBeingThrown, stackTraceToUse, out message);
        }


        /// <summary>
        /// Build a nicely formatted exception message for exceptions that are to be thrown.  This method 
        /// prepends the exception type and name, declaring type and stack frame location that caused the
        /// exception.
        /// </summary>
        /// <param name="message">An out parameter that contains the new exception message build by this method.</param>
        public static void BuildStandardThrowingMessage(Exception e, StackTrace stackTrace, out string message)
        {
            // A null stackTrace leaves currentStackFrame null. GetMethod below then throws into
            // the catch, and message stays null.
            message = null;

            StackFrame currentStackFrame = null;

            if (stackTrace != null)
            {
                currentStackFrame = stackTrace.GetFrame(0);
            }
            try
            {
                MemberInfo mi = currentStackFrame.GetMethod();

                // Example: after a leading newline, "A FileNotFoundException was thrown:
                // file.txt".
                message = "\nA " + e.GetType().Name + " was thrown: " + e.Message;
                if (null != mi.DeclaringType)  // Will be null only for isolated snippets of code.
                {
                    // Adds two indented lines: the type that declares frame 0's method, and the
                    // full path of that type's module file.
                    message += "\n    FROM: (" +
                    currentStackFrame.GetMethod().DeclaringType.AssemblyQualifiedName +
                    ")\n    DLL: " +
                    currentStackFrame.GetMethod().DeclaringType.Module.FullyQualifiedName + "\n";
                }
            }
            catch (Exception ex)
            {
                // The failure is logged and swallowed, so the exception being thrown still gets a
                // message. Whatever text was built before the failure is kept.
                LogExceptionThrowingException(ex, "An exception was thrown while building the log from the throwers stack trace.  " +
                    "Original exception: " +
                    e.GetType().Name + ".  The origial exception should still be logged but with less information.");

            }
            // The stack trace text is added only when exceptions are not being ignored. The type
            // and origin lines are added either way.
            if (!ExceptionPolicyConfiguration.IgnoringExceptions)
            {
                if (e.InnerException == null && stackTrace != null)   // Log the trace, but if there is an inner exception then don't log the stacktrace, since it would be misleading.
                {
                    // If message is still null here, the concatenation yields just the trace text.
                    message = message + stackTrace.ToString();
                }
            }

            // This runs on every path, including when message is still null after a failure above.
            ExceptionPolicyConfiguration.AppendInnerExceptionMessage(ref message, e);
        }

        #endregion

        #region
        /// <summary>
        /// Reports a failure that happened while building a throwing message.
        /// </summary>
        private static void LogExceptionThrowingException(Exception throwingException, string message)
        {
            ExceptionPolicyConfiguration.MarkAsAlreadyLogged(throwingException);

            // The using block confines IgnoreExceptions(false) to this one LogException call and
            // ends it even if logging throws.
            using (ExceptionPolicyConfiguration.IgnoreExceptions(false))
            {
                ExceptionPolicyConfiguration.LogException(throwingException, "", message);
            }
        }
        #endregion



    }   // End of ThrowingPolicy class
    #endregion // End of region Throwing Policy
}
