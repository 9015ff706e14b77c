/*
 * JSON shapes for the region list reply: a result list of regions, each with an id and a name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Bentley.Discovery.Buddi.Client
{
    public struct BUDDIRegion
    {
        public int Id { get; set; }
        [JsonProperty("name")]
        public string DisplayName { get; set; }
    }

    public class BUDDIResult
    {
        public List<BUDDIRegion> Result { get; set; }
    }
}
