/*
 * Sends user feedback to the suggestions service through a retry wrapper and reports the outcome
 * as a boolean.
 */
using System;
using Common.Logging;
using Bentley.Connect.Advisor.Business.Database;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor.Business.Helpers;

namespace Bentley.Connect.Advisor.Business.DataManagers
{
    public class UserFeedbackDataManager
    {
        /// <summary>
        /// Method to create user feedback
        /// </summary>
        /// <param name="comments">the user feedback</param>
        /// <param name="email">user email</param>
        /// <param name="feedbackType">the feedback type</param>
        public static bool AddFeedback(string comments, string email, string feedbackType)
        {
            bool isSuccess = false;
            try
            {
                // Retry.Run is given the configured MaxRetries and FailureHandling.HandleFailure,
                // and its return value becomes the result.
                isSuccess = Retry.Run(() => CASuggestionsService.UpdateUserFeedback(comments, email, feedbackType), Globals.ConnectAdvisorSettings.MaxRetries, FailureHandling.HandleFailure);
            }
            catch (Exception ex)
            {
                // An exception escaping the retry wrapper is logged and the method returns false
                // instead of throwing.
                Logger.Error($"UserFeedbackDatabase AddFeedback", ex);
            }
            return isSuccess;
        }

        private static ILog Logger = LogManager.GetLogger(typeof(UserFeedbackDataManager));
    }
}
