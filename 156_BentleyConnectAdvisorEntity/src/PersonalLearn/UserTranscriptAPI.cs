/*
 * OData list wrapper for transcript entries, with "@odata.count" as the total.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Bentley.Connect.Advisor.Entity.PersonalLearn
{
    public class UserTranscriptAPI
    {
        [JsonProperty("@odata.count")]
        public int count;
        public List<UserTranscript> value = new List<UserTranscript>();
    }
}
