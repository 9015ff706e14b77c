using System;
using System.Threading;
using System.Threading.Tasks;
using Common.Logging;

namespace Bentley.Licensing.Common
{
    /// <summary>
    /// Runs an action once per interval, first after one interval, from Start until Stop or Dispose.
    /// The action gets the token that Stop cancels. An exception from the action is logged and the timer goes on.
    /// </summary>
    public class PeriodicTimerTask : IDisposable
    {
        static readonly ILog s_logger = LogManager.GetLogger<PeriodicTimerTask>();
        readonly TimeSpan _interval;
        readonly Action<CancellationToken> _action;
        readonly object _sync = new object();
        CancellationTokenSource _cancel;

        public PeriodicTimerTask(TimeSpan interval, Action<CancellationToken> action)
        {
            _interval = interval;
            _action = action;
        }

        public void Start()
        {
            lock (_sync)
            {
                if (_cancel != null)
                    return;
                var cancel = _cancel = new CancellationTokenSource();
                Task.Run(async () =>
                {
                    while (!cancel.IsCancellationRequested)
                    {
                        try
                        {
                            await Task.Delay(_interval, cancel.Token).ConfigureAwait(false);
                            _action(cancel.Token);
                        }
                        catch (OperationCanceledException)
                        {
                        }
                        catch (Exception e)
                        {
                            s_logger.Warn("PeriodicTimerTask - the periodic action failed", e);
                        }
                    }
                });
            }
        }

        public void Stop()
        {
            lock (_sync)
            {
                _cancel?.Cancel();
                _cancel = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
