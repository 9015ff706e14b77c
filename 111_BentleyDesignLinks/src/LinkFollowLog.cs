
namespace Bentley.DesignLinks
	{

	class LinkFollowLog : ILinkFollowLog
		{
		private string m_logString;
		private string m_errorString;

		// interface methods
		public virtual string GetErrorString()
			{
			return m_errorString;
			} // end GetErrorString()

		public virtual string GetLogString()
			{
			return m_logString;
			} // end GetLogString()

		public virtual void SetErrorString(string errString)
			{
			m_errorString = errString;
			} // end SetErrorString(string errString)

		public virtual void AppendToLogString(string logString)
			{
			if (null == m_logString)
				m_logString = logString;
			else
				m_logString += "\n" + logString;
			} // end AppendToLogString(string logString)

		} // end LinkFollowLog

	} // end namespace
