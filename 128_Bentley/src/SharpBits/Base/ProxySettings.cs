/*
 * Copies a BITS job's proxy usage, list and bypass list at construction; the setters change only
 * these copies until Update writes all three back to the job.
 */
namespace SharpBits.Base
{
	public class ProxySettings
	{
		// in-memmory data
		BG_JOB_PROXY_USAGE proxyUsage;
		string proxyList;
		string proxyBypassList;
		IBackgroundCopyJob job;

		internal ProxySettings(IBackgroundCopyJob job)
		{
			this.job = job;
			job.GetProxySettings(out proxyUsage, out proxyList, out proxyBypassList);
		}

		public ProxyUsage ProxyUsage
		{
			get { return (ProxyUsage)proxyUsage; }
			set { proxyUsage = (BG_JOB_PROXY_USAGE)value; }
		}

		public string ProxyList
		{
			get { return proxyList; }
			set { proxyList = value; }
		}

		public string ProxyBypassList
		{
			get { return proxyBypassList; }
			set { proxyBypassList = value; }
		}

		public void Update()
		{
			// One call sends all three values, so set each wanted property first.
			job.SetProxySettings(proxyUsage, proxyList, proxyBypassList);
		}
	}
}
