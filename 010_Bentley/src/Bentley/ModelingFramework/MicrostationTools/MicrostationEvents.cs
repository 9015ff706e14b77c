/*
 * Serves as the base ECEvent here, reporting the application key "MicrostationEvents" and event
 * code 0. NewDesignFileEvent derives from it and reports code 1.
 */
using Bentley.ECSystem.Extensibility;

namespace Bentley.ModelingFramework.MicrostationTools
{
    public class MicrostationEvents : ECEvent
    {
        #region MicrostationEvents

        /// <summary>
        /// Default constructor.
        /// </summary>
        public MicrostationEvents()
		{
		}

        # endregion

        #region ECEvent

        private string m_applicationKey = "MicrostationEvents";

        public override string Application
        {
            get { return m_applicationKey; }
        }
        #endregion

        public override int EventCode { get { return 000; } }
    }
}
