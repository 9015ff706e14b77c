/*
 * Links one product, by ID and name, to its list of getting-started series.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Bentley.Connect.Client.Framework.Model
{
    public class ProductGettingStarted
    {
        public int GprID { get; set; }
        public string ProductName { get; set; }
        public List<GettingStartedSeries> Series { get; set; }
    }
}
