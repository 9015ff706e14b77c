/*
 * A series groups steps, and each step records its product, series, position, URL and whether it
 * is finished.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Bentley.Connect.Client.Framework.Model
{
    public class GettingStartedSeries
    {
        public string Name { get; set; }

        public int Series { get; set; }

        public List<GettingStartedStep> Steps { get; set; }
    }

    public class GettingStartedStep
    {
        public int ProductId { get; set; }
        public int Series { get; set; }

        /// <summary>
        /// The JSON field "Order" fills Step during Newtonsoft serialization and deserialization.
        /// </summary>
        [JsonProperty("Order")]
        public int Step { get; set; }
        public string Name { get; set; }
        public bool Finished { get; set; }
        public string Url { get; set; }
    }
}
