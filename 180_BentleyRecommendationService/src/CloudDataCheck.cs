using System;
using Newtonsoft.Json;

namespace Bentley.Recommendation.Service
{
    public static class CloudDataCheck
    {
        /// <summary>
        /// Public entry point; any exception from the request or from ConvertJson reaches the
        /// caller, so a failed check is never reported as "unchanged".
        /// </summary>
        public static bool RecommendationDatabaseChanged(string cacheDate)
        {
            return RecommendationDbCheck(cacheDate);
        }

        /// <summary>
        /// This goes out to the server to check for data changes.
        /// It returns true if the revision date we have in the cache is old
        /// It returns false if the revision date we have in the cache is up to date
        /// </summary>
        /// <param name="cacheDate">The revision date that is used before data is sent back from cloud</param>
        /// <returns>If it returns false the cache is up to date and recommendation data can be used from the cache.
        /// If it returns true a revision has been made and new recommendation data must be loaded</returns>
        private static bool RecommendationDbCheck(string cacheDate)
        {
            string endPoint = GetDataVersionAddress(cacheDate);

            string requestUri = CONNECTAccess.RecommendationServiceEndPoint(endPoint, null);

            // The response is expected to be JSON for DataVersionResponse; any other body fails in
            // ConvertJson.
            string jsonString = RequestProcess.ExecuteRequestForStringReturn("GET", requestUri);

            return ConvertJson(jsonString);
        }

        /// <summary>
        /// converts a jsonstring into DataVersionResponse object. Returns the records property of the DataVersionResponse.
        /// </summary>
        /// <param name="jsonString"> The json string that is returned from the service </param>
        /// <returns> bool </returns>
        private static bool ConvertJson(string jsonString)
        {
            // A null or empty body makes DeserializeObject return null, so the next line would
            // throw NullReferenceException rather than the message below.
            DataVersionResponse response = JsonConvert.DeserializeObject<DataVersionResponse>(jsonString);
            // Zero and negative codes are rejected; only a positive code returns Records as
            // deserialized.
            if (response.ErrorCode <= 0)
            {
                string message = string.Format("Error in converting JSON into DataVersionResponse. Error Code = {0} \"{1}\"",
                    response.ErrorCode, response.ErrorMessage);
                Logging.Info(message);
                throw new Exception(message);
            }

            return response.Records;
        }

        /// <summary>
        /// Creates the url that will be used to execute a request
        /// </summary>
        /// <param name="cacheDate"> The date sent to the webservice to determine if the request should compute a difference </param>
        /// <returns>Returns a string describing the api call to be made of the webservice </returns>
        private static string GetDataVersionAddress(string cacheDate)
        {
            // Example: cacheDate "2024/3/7" gives "Modified/2024/3/7", so the slashes in the date
            // become extra path segments.
            return string.Format("{0}/{1}", "Modified", cacheDate);
        }

        /// <summary>
        /// The response that will be received from every CloudDataCheck API call
        /// </summary>
        private class DataVersionResponse
        {
            /// <summary>
            /// Gets or sets if cloud data version is greater than the local data version -
            /// true indicates data version on cloud is new
            /// false indicates data version on cloud is the same as local data version
            /// </summary>
            public bool Records { get; set; }

            /// <summary>
            /// Gets or sets result of API call.
            /// ErrorCode greater than zero indicates success, 0 indicates failure,
            /// less than 0 indicates error occurred, no data return
            /// </summary>
            public int ErrorCode { get; set; }

            public string ErrorMessage { get; set; }
        }
    }
}
