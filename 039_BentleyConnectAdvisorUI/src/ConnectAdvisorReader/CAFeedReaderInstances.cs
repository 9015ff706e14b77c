using System.Collections.Generic;

namespace Bentley.Connect.Advisor.UI.ConnectAdvisorReader
{
    /// <summary>
    /// A signleton to store all feeds return by web services
    /// </summary>
    public sealed class CAFeedReaderInstances
    {
        /// <summary>
        /// we don'tw new it.
        /// </summary>
        private CAFeedReaderInstances()
        {
        }

        /// <summary>
        /// Created lazily on first access to Instances and kept for the life of the process until
        /// ResetFeedReader clears it.
        /// </summary>
        private static CAFeedReaderInstances rssFeedReaderInstances = null;
        private Dictionary<string, CAFeedReader> rssFeedReaders = new Dictionary<string, CAFeedReader>();

        /// <summary>
        /// To Get Reader Instance
        /// </summary>
        public static Dictionary<string, CAFeedReader> Instances
        {
            get
            {
                if (rssFeedReaderInstances == null)
                {
                    rssFeedReaderInstances = new CAFeedReaderInstances();
                }
                // Callers receive the live dictionary, so readers they add or remove change the
                // shared registry directly.
                return rssFeedReaderInstances.rssFeedReaders;
            }
        }

        /// <summary>
        /// To Reset Reader Instance, Set rssFeedReaderInstances to null
        /// </summary>
        public static void ResetFeedReader()
        {
            // The next access to Instances builds an empty registry. References obtained earlier
            // still point to the old dictionary and its readers.
            rssFeedReaderInstances = null;
        }
    }
}
