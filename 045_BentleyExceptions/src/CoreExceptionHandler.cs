/*
 * Logs an exception through ExceptionPolicyConfiguration and, for the user-friendly category,
 * shows an ExceptionDialog when the configuration allows it. Both HandleException overloads lead
 * into one private method, and the caller rethrows when it returns true.
 */
using System;

namespace Bentley.Exceptions
    {
    /// <summary>
    /// The default handling policy (HandlingPolicy.Names.Core): logs the exception and tells the user about a
    /// UserFriendlyException. It returns false for a UserFriendlyException, which is then handled, and true for every
    /// other exception, so the caller rethrows it.
    /// </summary>
    public class CoreExceptionHandler : IExceptionHandlerWithMessage
        {
        public bool HandleException(Exception e)
            {
            return LogMessageAndDisplayUserMessage(null, e);
            }

        public bool HandleException(string message, Exception exception)
            {
            return LogMessageAndDisplayUserMessage(message, exception);
            }

        private static bool LogMessageAndDisplayUserMessage(string message, Exception exception)
            {
            string exceptionMessage;
            string catchMessage;
            HandlingPolicy.BuildStandardExceptionMessages(exception, out exceptionMessage, out catchMessage);
            // The caller's message goes straight in front of the standard text, with no separator.
            // A null or empty message leaves that text as it is.
            if (!string.IsNullOrEmpty(message))
                exceptionMessage = "User Supplied Message: " + message + exceptionMessage;

            ExceptionPolicyConfiguration.LogException(exception, exceptionMessage, catchMessage);

            ExceptionCategory category = ExceptionPolicyConfiguration.GetExceptionCategory(exception);
            // The configured category decides this, not the exception's type.
            if (ExceptionCategory.UserFriendlyException != category)
                return true;

            if (ExceptionPolicyConfiguration.CanShowUserDialog())
                {
                UserFriendlyException userMessage = exception as UserFriendlyException;
                // The dialog is informational only when the exception really is a
                // UserFriendlyException with DisplayAsInformational set.
                ExceptionDialog dialog = new ExceptionDialog(exception, null != userMessage && userMessage.DisplayAsInformational);
                dialog.ExceptionCategory = category;
                // Example: the message "Save failed" gives "Save failed", a blank line, and then
                // the exception's own message.
                dialog.ExceptionDialogMessage = string.IsNullOrEmpty(message) ? exception.Message : message + Environment.NewLine + Environment.NewLine + exception.Message;
                if (null != exceptionMessage)
                    dialog.FullExceptionMessage = exceptionMessage;
                dialog.Show();
                }
            // False is returned even when no dialog could be shown.
            return false;
            }
        }
    }
