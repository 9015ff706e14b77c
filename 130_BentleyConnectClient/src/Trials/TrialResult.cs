/*
 * Plain data holders for trial information: a product trial with its remaining days, and a
 * per-product getting-started guide nested as series of steps, each step carrying a link, an order
 * and a finished flag.
 */
using System.Collections.Generic;

namespace Bentley.Connect.Client.Trials
{
    public class ProductTrial
    {
        public int GprID { get; set; }

        public string ProductName { get; set; }

        public int DaysRemaining { get; set; }
    }

    public class GettingStartedStep
    {
        public string Name { get; set; }

        public string Url { get; set; }

        public int Order { get; set; }

        public bool Finished { get; set; }
    }

    public class GettingStartedSeries
    {
        public string Name { get; set; }

        public int Series { get; set; }

        /// <summary>
        /// No default is set, so this stays null until a caller assigns a list.
        /// </summary>
        public List<GettingStartedStep> Steps { get; set; }
    }

    public class ProductGettingStarted
    {
        public int GprID { get; set; }

        public string ProductName { get; set; }

        public List<GettingStartedSeries> Series { get; set; }
    }
}
