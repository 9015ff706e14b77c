using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Bentley
{
	/// <summary>
	/// Implements simple timing using the Windows performance counters.
	/// See http://msdn.microsoft.com/library/default.asp?url=/library/en-us/dnperfmo/html/perfmoncountwin32.asp.
	/// </summary>
	public class QueryPerfCounter
	{
		[DllImport("kernel32.dll")]
		static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

		[DllImport("kernel32.dll")]
		static extern bool QueryPerformanceFrequency(out long lpFrequency);

		private decimal multiplier = new decimal(1000000000.0);
		private long start;
		private long stop;
		private long frequency;
		private double duration;

		public QueryPerfCounter()
		{
			// will blow up on machines that don't support high frequency counting
			if (!QueryPerformanceFrequency(out frequency)) {
				throw new Win32Exception();
			}
		}

		public void Start()
		{
			// Resetting the cached result makes the next Duration call recompute from the new
			// start and stop.
			duration = 0;
			QueryPerformanceCounter(out start);
		}

		public void Stop()
		{
			// ignore return value
			QueryPerformanceCounter(out stop);
		}

		public double Duration(int iterations)
		{
			// The result is cached on the first call, so a later call with another iteration count
			// returns the first value until Start runs again. With 3,000,000 ticks at 10,000,000
			// per second and 3 iterations, the result is 0.1 seconds. Zero iterations gives
			// infinity.
			if (duration == 0)
			{
				duration = ((double)(stop - start) / (double)frequency) / iterations;
			}

			return duration;
		}

		public double Duration()
		{
			return Duration(1);
		}
	}
}
