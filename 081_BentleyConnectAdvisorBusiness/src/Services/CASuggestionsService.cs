using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.Connect.Advisor.Business.Common;
using Bentley.Connect.Advisor.Entity;
using Newtonsoft.Json;

namespace Bentley.Connect.Advisor.Business.Services
{
    /// <summary>
    /// Client of the advisor's suggestions service (its address comes from the region's service discovery into
    /// Utilities.caSuggestionServiceUrl): suggestion lists, the user's SharePoint course transcripts and feedback.
    /// </summary>
    public static partial class CASuggestionsService
    {
        /// <summary>Returns the body of a GET on the service (an empty string when there is no network).</summary>
        public static string DeserializeFromUrl(string url)
        {
            if (!Utilities.IsNetworkAvailable(false))
                return string.Empty;
            return AdvisorServiceClient.Get(url, Utilities.caSuggectionsServiceRelyingPartyUrl);
        }

        /// <summary>The user's SharePoint transcript records.</summary>
        public static List<SharepointUserTranscriptResponse> GetSharepointUserTranscriptRecords()
        {
            string result = DeserializeFromUrl(Utilities.caSuggestionServiceUrl + "sharepointusertranscripts");
            return string.IsNullOrEmpty(result) ? new List<SharepointUserTranscriptResponse>()
                : JsonConvert.DeserializeObject<List<SharepointUserTranscriptResponse>>(result);
        }

        /// <summary>The user's SharePoint transcript record of one course, or null when the service has none.</summary>
        public static SharepointUserTranscript GetSharepointUserTranscriptRecord(string uniqueCourseId)
        {
            return GetSharepointUserTranscriptRecords()
                .Select(r => r.SharepointUserTranscriptRecord)
                .FirstOrDefault(r => r != null && r.CourseId == uniqueCourseId);
        }

        /// <summary>Stores the user's progress on a SharePoint course; returns the service's answer.</summary>
        public static string UpdateSharepointUserTranscriptRecord(SharepointItem currentItem, double currentTime, double duration,
            string status, DateTime startedOn, DateTime completedOn, string domainName)
        {
            SharepointUserTranscript record = new SharepointUserTranscript
            {
                CourseId = currentItem.UniqueId,
                Title = currentItem.Title,
                LibraryName = currentItem.LibraryName,
                MediaType = currentItem.FileType,
                ParentLink = currentItem.ParentLink,
                LastTimeSpent = currentTime,
                Duration = duration,
                Status = status,
                StartedOnDate = startedOn,
                CompletedOnDate = completedOn,
                DomainName = domainName
            };
            return AdvisorServiceClient.Post(Utilities.caSuggestionServiceUrl + "sharepointusertranscript", Utilities.caSuggectionsServiceRelyingPartyUrl, record);
        }

        /// <summary>Sends the user's feedback; true when the service took it.</summary>
        public static bool UpdateUserFeedback(string comments, string email, string feedbackType)
        {
            var feedback = new { Comments = comments, Email = email, FeedbackType = feedbackType };
            AdvisorServiceClient.Post(Utilities.caSuggestionServiceUrl + "userfeedback", Utilities.caSuggectionsServiceRelyingPartyUrl, feedback);
            return true;
        }
    }
}
