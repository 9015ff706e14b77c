/*
 * Watches whether connection-client usage is still being posted and exposes the result as a flag
 * in the current user's registry. Start creates two timers that both fire at once. The first
 * checks hourly how long ago the last successful post was recorded, then sets or clears the flag.
 * The second asks the license manager to track connection-client usage every 15 minutes. Flag
 * writes go through SetKey, which creates the key if needed and either stores the value as a DWord
 * or removes it; a 64-bit process also mirrors the write under Wow6432Node. Stop disposes both
 * timers.
 */
using Bentley.Cloud.ThickClient.Util;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database;
using Common.Logging;
using Microsoft.Win32;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Bentley.Licensing.LicenseManagement
{
    public class UsageSentCheck
    {
        private static readonly ILog Logger = LogManager.GetLogger<UsageSentCheck>();
        private Timer _usageFailureNotifyTimer;
        private Timer _trackCcUsage;
        private readonly IDbManager _dbManager;

        public UsageSentCheck(IDbManager dbManager)
        {
            _dbManager = dbManager;
        }

        public void Start()
        {
            Logger.Info("Start - creating the usage check timer");
            // A zero due time makes the first check run right away on a thread-pool thread, rather
            // than an hour after Start.
            _usageFailureNotifyTimer = new Timer(CheckUsageSent, null, TimeSpan.FromMilliseconds(0), TimeSpan.FromHours(1));
            _trackCcUsage = new Timer(TryTrackCcUsage, null, TimeSpan.FromMilliseconds(0), TimeSpan.FromMinutes(15));
        }

        public void Stop()
        {
            _usageFailureNotifyTimer?.Dispose();
            _trackCcUsage?.Dispose();
        }

        private void CheckUsageSent(object state = null)
        {
            Logger.Trace("CheckUsageSent - timer loop");
            // In server mode the flag is left untouched.
            if (!MachineConfiguration.ServerModeEnabled)
            {
                var lastSend = _dbManager.GetLastSuccessfulCcUsagePost();
                // TotalDays keeps fractions. A post 6 days 23 hours ago gives about 6.96 and
                // clears the flag, while 7 days 1 hour gives about 7.04 and sets it.
                if ((DateTime.UtcNow - lastSend).TotalDays >= 7) // not sent for 7 full days
                {
                    Logger.Warn($"CheckUsageSent - we haven't sent CC logs in 7 full days. Last send: {lastSend}");
                    SetUsageFailureFlag("1");
                }
                else
                {
                    Logger.Info($"CheckUsageSent - Sent CC logs in the last 7 days. Last send: {lastSend}");
                    ClearUsageFailureFlag();
                }
            }
        }

        private void TryTrackCcUsage(object state = null)
        {
            Logger.Debug("TryTrackCcUsage - start");
            try
            {
                // Wait blocks this timer callback until the delegate started on the thread pool
                // returns. An exception raised there reaches the catch below wrapped in an
                // AggregateException.
                Task.Run(() => LicenseManager.GetManager().TrackConnectionClientUsage().ConfigureAwait(false)).Wait();
            }
            catch (Exception e)
            {
                // The exception is only logged as a warning, so a failed attempt leaves the timer
                // running for the next 15-minute tick.
                Logger.Warn($"TryTrackCcUsage - threw exception: {e.PrintAllExceptions()}");
            }
        }


        /// <summary>
        /// Attempts to clear out "data" from the registry key.
        /// Failures are logged and rethrown.
        /// </summary>
        public void ClearUsageFailureFlag()
        {
            // Passing null makes SetKey delete the value instead of writing it.
            SetUsageFailureFlag(null);
        }

        private void SetUsageFailureFlag(string value)
        {
            string productKeyPath = @"SOFTWARE\Bentley\CONNECTIONclient";
            const string nameValue = @"UsagePostingError";
            const RegistryValueKind kind = RegistryValueKind.DWord;

            try
            {
                var rootKey = Registry.CurrentUser;
                // The HKCU path is written first, so if this throws, the Wow6432Node copy is never
                // attempted.
                SetKey(rootKey, productKeyPath, nameValue, value, kind);

                // When on 64-bit system, Wow6432Node should also reflect our change, as the CC is primarily 32-bit and installed by 32-bit installer
                if (Environment.Is64BitOperatingSystem && Environment.Is64BitProcess)
                {
                    // HKLM SOFTWARE -> HKLM SOFTWARE\Wow6432Node, HKCU SOFTWARE -> HKCU SOFTWARE\Wow6432Node
                    productKeyPath = productKeyPath.Replace("SOFTWARE", @"SOFTWARE\Wow6432Node");
                    // For example, SOFTWARE\Bentley\CONNECTIONclient becomes
                    // SOFTWARE\Wow6432Node\Bentley\CONNECTIONclient under the same HKCU root.
                    SetKey(rootKey, productKeyPath, nameValue, value, kind);
                }
            }
            catch (Exception e)
            {
                Logger.Error($"Error writing value \"{value}\" machine-level configuration to registry (HKCU: {productKeyPath}[{nameValue}]). {e.PrintAllExceptions()}");
                // The log names whichever path was current when the failure happened, and the
                // exception is rethrown to the caller.
                throw;
            }
        }

        private void SetKey(RegistryKey baseKey, string subKey, string valueName, string value, RegistryValueKind kind)
        {
            // CreateSubKey opens the key or creates it, and the using block closes the handle
            // after the write or delete.
            using (var key = baseKey.CreateSubKey(subKey))
            {
                if (key != null)
                {
                    if (value != null)
                    {
                        key.SetValue(valueName, value, kind);
                    }
                    else
                    {
                        HelpDeleteValue(key, valueName);
                    }
                }
            }
        }

        private static void HelpDeleteValue(RegistryKey regKey, string valueName)
        {
            // We can't delete the name unless it has a value.
            if (regKey.GetValue(valueName, null) != null)
            {
                // Thanks to the check above, clearing a flag that is already clear does nothing
                // instead of throwing ArgumentException.
                regKey.DeleteValue(valueName);
            }
        }
    }
}
