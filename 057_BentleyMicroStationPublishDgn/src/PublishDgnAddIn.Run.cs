using System;

namespace Bentley.MicroStation.PublishDgn
{
    public partial class PublishDgnAddIn
    {
        /// <summary>
        /// Called by the host through Load once Main has handed over: sets up the settings manager, which the
        /// publish dialog and its panels share.
        /// </summary>
        public override int Run(string[] commandLine)
        {
            PopulateSettingsManager();
            m_isInitialized = true;
            return 0;
        }
    }
}
