using System;
using System.Diagnostics;

namespace Bentley.Exceptions
    {
    /// <summary>
    /// Handle an exception in a "last chance exception handler"
    /// In real products, this isthe lastchance exceptionhandler, everything  else blows up.
    /// </summary>
    public class LastChanceExceptionHandler : IExceptionHandlerWithMessage
        {
        #region IExceptionHandler Members
        /// <summary>
        /// Handle the exception.
        /// LastChanceExceptionHandler overrides the exception propagation semantics of HandlingPolicy.DisplayingCascadingExceptionDialog
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public bool HandleException(Exception e)
            {
            return HandleException (null, e);
            }

        /// <summary>
        /// Handle the exception.  with an addiitonal message
        /// LastChanceExceptionHandler overrides the exception propagatino semantics of HandlingPolicy.DisplayingCascadingExceptionDialog
        /// </summary>
        /// <param name="message"></param>
        /// <param name="exception"></param>
        /// <returns></returns>
        public bool HandleException (string message, Exception exception)
            {
            StackTrace trace = null;
			StackFrame frame = null;
			
			// Start the trace at the first frame of the calling assembly, so the logged trace
			// points at the code that raised the error rather than at this library; -1 means no
			// such frame was found, and the full trace is used instead.
			int index = StackSearch.GetStackFrameForNthCallingAssembly(1, new StackTrace(), out frame);
			if( -1 != index)
				{
				trace = new StackTrace(index);
                }
			else
				{
				trace = new StackTrace();
				}
			
            string exceptionMessage;
            string shortExceptionMessage;
            // Both messages are built once here; the full one goes to the dialog and the log, the
            // short one only to the log.
            HandlingPolicy.BuildStandardExceptionMessages(exception, trace, out exceptionMessage, out shortExceptionMessage, true);
            
            ExceptionCategory category = ExceptionPolicyConfiguration.GetExceptionCategory(exception);
            bool isMessageInformation = false;
            // Only a UserFriendlyException instance can ask to be shown as informational; any
            // other exception in this category gets the normal error dialog.
            if (ExceptionCategory.UserFriendlyException == category)
            {
                UserFriendlyException userMessage = exception as UserFriendlyException;
                if (null != userMessage)
                {
                    isMessageInformation = userMessage.DisplayAsInformational;
                }
            }
            ExceptionDialog dialog = new ExceptionDialog(exception, isMessageInformation);
            
            if (!string.IsNullOrEmpty (message))
            {
                dialog.ExceptionDialogMessage = message;
                // The caller's message is put ahead of the built text, so the log entry and the
                // dialog's full text both start with it.
                exceptionMessage = "User Supplied Message: " + message + exceptionMessage;
            }
            
            // BuildStandardExceptionMessages may leave the out value null; in that case the dialog
            // keeps its own default full text.
            if (null != exceptionMessage)
            {
                dialog.FullExceptionMessage = exceptionMessage;
            }

            dialog.ExceptionCategory = category;
            // Return value follows IExceptionHandler: false stops further processing, true hands
            // the exception on to the caller or default handler.
            switch (category)
                {
                case ExceptionCategory.EnvironmentalException:
                    ExceptionPolicyConfiguration.LogException(exception, "---EnvironmentalException---" + exceptionMessage,shortExceptionMessage );

                    // environmental exceptions show a dialog always, and always force a crash
                    if (ExceptionPolicyConfiguration.CanShowUserDialog())
                        {
                        dialog.Show ();
                        // let the application crash
                        return false;
                        }
                    else
                        {
                        // somebody registered to get exceptions, give them the chance to handle it
                        return true;
                        }
                // Same handling as environmental errors, only the log prefix differs.
                case ExceptionCategory.ProgrammerException:
                    ExceptionPolicyConfiguration.LogException(exception, "---ProgrammerException---" + exceptionMessage,shortExceptionMessage );

                    // programmer exceptions show a dialog always, and always force a crash
                    if (ExceptionPolicyConfiguration.CanShowUserDialog())
                        {
                        dialog.Show ();
                        // let the application crash
                        return false;
                        }
                    else
                        {
                        // somebody registered to get exceptions, give them the chance to handle it
                        return true;
                        }
               // This case never returns true, so a user-friendly error never reaches other
               // handlers and never crashes the application, whether or not a dialog is allowed.
               case ExceptionCategory.UserFriendlyException:
                    ExceptionPolicyConfiguration.LogException(exception, "---UserFriendlyException---" + exceptionMessage,shortExceptionMessage );
                    // UserFriendlyExceptions show a dialog if they can, but never force a crash
                    if (ExceptionPolicyConfiguration.CanShowUserDialog())
                        {
                        // With no caller message the dialog shows just the exception text;
                        // otherwise the exception text follows the caller's message after a blank
                        // line.
                        if (string.IsNullOrEmpty(message))
                        {
                            dialog.ExceptionDialogMessage = exception.Message;
                        }
                        else
                        {
                            dialog.ExceptionDialogMessage = dialog.ExceptionDialogMessage + Environment.NewLine + Environment.NewLine + exception.Message;
                        }
                        dialog.Show (); 
                        // we show it, so don't let the application crash
                        return false;
                        }
                    else
                        {
                        // note that we don't give the exception handler
                        // a chance to handle these if we don't crash, we just carry on since
                        // the exception wasn't a problem for the application
                        return false;
                        }
                // Unknown and any other category are neither logged nor shown here.
                default:
                    // caller is responsible for crashing
                    return true;
                }
            }
        #endregion

        }
    }
