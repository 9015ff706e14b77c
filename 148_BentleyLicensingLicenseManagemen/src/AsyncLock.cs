/*
 * Provides a mutual-exclusion lock that works with await: LockAsync waits on a one-slot semaphore
 * and returns a Releaser whose Dispose frees the slot, so callers hold the lock inside a using
 * block.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Bentley.Licensing.LicenseManagement
{
	public class AsyncLock
	{
		public struct Releaser : IDisposable
		{
			private readonly AsyncLock _toRelease;

			internal Releaser(AsyncLock toRelease) { _toRelease = toRelease; }

			public void Dispose()
			{
				if (_toRelease != null)
				{
					_toRelease._semaphore.Release();
				}
			}
		}

		private readonly Task<Releaser> _releaser;
		private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

		public AsyncLock()
		{
			_releaser = Task.FromResult(new Releaser(this));
		}

		public Task<Releaser> LockAsync()
		{
			Task wait = _semaphore.WaitAsync();
			// When the semaphore was free at once, the single cached completed task is returned,
			// so no new task is allocated.
			if (wait.IsCompleted)
			{
				return _releaser;
			}
			else
			{
				return wait.ContinueWith(
					( _, state ) => new Releaser((AsyncLock)state),
					this,
					CancellationToken.None,
					TaskContinuationOptions.ExecuteSynchronously,
					TaskScheduler.Default);
			}
		}
	}
}
