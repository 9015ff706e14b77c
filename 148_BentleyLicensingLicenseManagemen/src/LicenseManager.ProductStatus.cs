/*
 * Decides a product's license status and manages the related usage records, heartbeats,
 * window-handle cache and dialog staggering. The public GetProductStatus takes a request through a
 * series of short-circuits: cloud token, products needing no authentication, last stored status,
 * clock check, checkout, CFS, server-mode access key and evaluation. Only then does it call the
 * context overload, which fetches the policy on a background task with a 10-second wait and
 * applies alerting and offline checks. TrackConnectionClientUsage ends and starts a usage whenever
 * the signed-in user changes, keeping the usage id, user id and heartbeat fields in step.
 * OnDeferredUsage rechecks offline permission for active usages, raises ProductShutdown for denied
 * ones and then prunes the window-handle cache. The ShouldShow helpers share
 * dialogStaggerDictionary to limit how often each dialog appears per key.
 */
extern alias CTK1009;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using CTK1009::Bentley.Cloud.ThickClient;
using CTK1009::Bentley.Cloud.ThickClient.Util;
using Common.Logging;
using Bentley.FENLERIO.Licensing.Interface.V1;
using Bentley.Cloud.ThickClient.IMS;
using Newtonsoft.Json;
using Bentley.Entitlement.Gateway.Client;
using Bentley.Licensing.Client.API.Utils;
using ApplicationHeartbeatMapEntry = Bentley.Licensing.Common.ApplicationHeartbeatMapEntry;
using Bentley.Licensing.Common;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.FeatureTracking;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Providers;
using Bentley.Licensing.LicenseManagement.Utils;
using Bentley.Licensing.ServiceInterface;
using Bentley.Licensing.ServiceUI;
using Bentley.UsageLogging.ApiContracts.Posting;
using Serilog;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.CloudServices.Interfaces;

namespace Bentley.Licensing.LicenseManagement
{
  /// <summary>
  /// Service including the API for the licensing system.
  /// </summary>
  public partial class LicenseManager: IDisposable
  {
    /// <summary>
    /// Starts tracking of Connection Client usage.
    /// </summary>
    /// <returns>
    /// The task object representing the asynchronous operation.
    /// </returns>
    public async Task TrackConnectionClientUsage()
    {
      // In server mode under the system account no Connection Client usage is tracked, and the
      // method returns before reading or changing any tracking field.
      if (_machineConfigResolver.ServerModeEnabled && _machineConfigResolver.IsSystemAccount) return;

      // Stays null if the auth provider throws, and the check below then treats the user as signed
      // out.
      IMSUserInfo authInfo = null;

      // The manager is needed to call StartLicense below; when it is missing the method quits
      // before ending any earlier usage as well.
      var manager = GetManager();
      if (manager == null)
      {
        s_logger.Debug("LicenseManager failed to find itself.  Cannot track CONNECTION Client usage.");
        return;
      }

      // Any exception from the auth provider is swallowed, so a failed lookup is handled the same
      // way as a signed-out user.
      try
      {
        authInfo = _authProvider.GetUserInfo();
      }
      catch (Exception)
      {
      }

      // A missing user or a UserId that isn't a valid GUID both map to Guid.Empty, meaning signed
      // out; for example a UserId of "abc" yields Guid.Empty and, if a user was being tracked,
      // ends that usage below.
      if (authInfo == null || !Guid.TryParse(authInfo.UserId, out var loggedInUserId))
        loggedInUserId = Guid.Empty;

      // Changing user to none / different
      if (_connectionClientUserImsId != loggedInUserId)
      {
        // Shutting down previous usage
        if (_connectionClientUsageId != Guid.Empty)
        {
          // Stop heartbeat
          if (_connectionClientUsageHeartbeat != null)
          {
            // The heartbeat is stopped and disposed before the usage is ended, so it can no longer
            // call UpdateUsageEndTime for a usage id that is about to be cleared.
            _connectionClientUsageHeartbeat.Stop();
            _connectionClientUsageHeartbeat.Dispose();
            _connectionClientUsageHeartbeat = null;
          }

          // End usage in database
          if (!_dbManager.EndUsageNow(_connectionClientUsageId))
          {
            // A usage missing from the database is only logged; the ULAS stop below still runs, so
            // each store is ended where it can be.
            s_logger.WarnFormat("TrackConnectionClientUsage() - Usage ({0}) not found when attempting to end usage in database.",
              _connectionClientUsageId);
          }

          // The ULAS stop is awaited; a false result is only logged, and the fields are reset
          // either way.
          var success = await _usageHandler.StopUlasUsage(_connectionClientUsageId).ConfigureAwait(false);
          if (!success)
          {
            s_logger.WarnFormat("TrackConnectionClientUsage() - Usage ({0}) not found when attempting to end usage in ULAS.",
              _connectionClientUsageId);
          }

          // Both ids return to Guid.Empty together, so a later call compares the new user against
          // a signed-out state.
          _connectionClientUsageId = Guid.Empty;
          _connectionClientUserImsId = Guid.Empty;
        }

        // Starting new usage
        if (loggedInUserId != Guid.Empty)
        {
          // The policy for the Connection Client product and the new user is awaited before the
          // usage is started.
          var policy = await _policyProvider.GetPolicyAsync(ConnectionClientProduct.Id,
            ConnectionClientProduct.FeatureString, ConnectionClientProduct.Version, loggedInUserId);

          // The value held in featureString is the host user name; it is passed to StartLicense
          // and also used to look up that user's SID.
          var featureString = HostInfo.GetUserName();

          // Reset session id for new usage
          m_connectionClientSessionId = Guid.NewGuid();

          // Start usage
          _connectionClientUsageId = manager.StartLicense(ConnectionClientProduct.Id,
            ConnectionClientProduct.Version.GetVersionString(),
            ConnectionClientProduct.FeatureString,
            ConnectionClientClientAttributes,
            featureString, HostInfo.GetUserSID(featureString), HostInfo.GetMachineName(),
            HostInfo.GetMachineSID(), ConnectionClientProcessId, m_connectionClientSessionId, Guid.Empty,
            ProductType.Desktop, loggedInUserId, LicenseStatus.Ok, IntPtr.Zero, null, null);

          // StartLicense returning Guid.Empty means no usage was created; the user id is then not
          // recorded, so the next call sees the user as changed and tries again.
          if (_connectionClientUsageId != Guid.Empty)
          {
            // Recording the user only on success keeps the user id and the usage id in step, with
            // both set or both empty.
            _connectionClientUserImsId = loggedInUserId;

            // Set up ULAS heartbeat
            _connectionClientUsageHeartbeat = new ApplicationHeartbeatMapEntry(
              ConnectionClientProduct.Id,
              ConnectionClientProduct.Name,
              _connectionClientUsageId,
              () => UpdateUsageEndTime(ConnectionClientProduct.Id, _connectionClientUsageId),
              System.TimeSpan.FromMinutes(1));
            // The heartbeat calls UpdateUsageEndTime once a minute until a user change stops it
            // above; the lambda reads the _connectionClientUsageId field each time it runs.
            _connectionClientUsageHeartbeat.Start();
          }
        }
      }
    }

    /// <summary>
    /// Ends a skipped usage in the database and in ULAS.
    /// </summary>
    private async void OnUsageSkipped(object sender, EventArgs args)
    {
      // The args are expected to carry the id of the skipped usage, which is ended in both stores.
      UsageSkippedEventArgs usageEventArgs = args as UsageSkippedEventArgs;

      // Update usage ending time in database;
      _dbManager.EndUsageNow(usageEventArgs.UsageId);

      // Async updates for ULAS and licensing usage services
      try
      {
        // The database end above runs first and its result is not checked; the ULAS stop is
        // awaited, and any failure is logged before it is rethrown.
        await _usageHandler.StopUlasUsage(usageEventArgs.UsageId).ConfigureAwait(false);
      }
      catch (Exception e)
      {
        s_logger.Error("OnUsageSkipped()_StopUlasUsage()", e);
        throw;
      }
    }

    /// <summary>
    /// Shuts down product after refreshing policy
    /// </summary>
    /// <param name="productId"></param>
    /// <param name="featureString"></param>
    public void ShutDownProductAfterPolicyRefresh(int productId, string featureString)
    {
      // The shutdown event fires only when the database shows the product running under this
      // feature string, so refreshing the policy of an idle product raises nothing.
      var productIsRunning = _dbManager.IsProductRunning(productId, featureString);
      if (productIsRunning)
      {
        s_logger.Debug($"ShutDownProductAfterPolicyRefresh - throwing shutdown event for product [{productId}]. ");
        // Subscribers receive a null sender and the product id.
        ProductShutdown?.Invoke(null, productId);
      }
    }

    /// <summary>
    /// Used to inform a license holding host from CertificateReviewer that the state of the product has changed.
    /// Also changes the usage type of the product to NOT_AUTHORIZED.
    /// The product is forced to NotEntitled state.
    /// </summary>
    /// <param name="productId">ProductLine Id</param>
    public void LicenseSimulatorShutdownProduct(int productId)
    {
      // Event handlers run synchronously, so they finish before the usage type is changed to
      // NOT_AUTHORIZED.
      ProductShutdown?.Invoke(null, productId);
      _usageHandler.ChangeUsageType(productId, UsageType.NOT_AUTHORIZED);
    }

    /// <summary>
    /// For each active usage, rebuilds the product and current-user context, resolves the policy
    /// and the usage's window handle, and schedules a background shutdown when offline use is
    /// denied.
    /// </summary>
    private void OnDeferredUsage(object sender, DeferredUsageEventArgs deferredUsageEventArgs)
    {
      s_logger.TraceFormat("OnDeferredUsage");

      // Maps a product id to the time of day, in milliseconds, of the last shutdown scheduled
      // during this call; it is local, so the stagger only spans usages handled in one call.
      var lastShutdownTimePerProduct = new Dictionary<int, double>();
      foreach (var usage in deferredUsageEventArgs.ActiveUsages)
      {
        var prod = new Product
        {
          Id = usage.ProductId,
          Version = usage.ProductVersion,
          FeatureString = usage.FeatureString,
        };

        // The user id comes from the current user, not from the usage record.
        var context = new SessionContext
        {
          Product = prod,
          ImsId = GetCurrentUserId(0)
        };

        // A null policy is only logged and is still passed on to the offline check.
        var policy = _policyProvider.GetPolicy(context.Product.Id, context.Product.FeatureString,
          context.Product.Version, context.ImsId);

        s_logger.TraceFormat("OnDeferredUsage() - {0} policy", policy == null ? "no" : "got");

        var mainHwd = IntPtr.Zero;
        try
        {
          // usageWindowHndDict maps a usage id to a window handle and an int; the code treats
          // IntPtr.Zero from Utils.IsWindow as no live window for that usage.
          if (usageWindowHndDict.ContainsKey(usage.UsageId))
          {
            mainHwd = Bentley.Licensing.Common.Utils.IsWindow(usageWindowHndDict[usage.UsageId]);
            if (mainHwd != IntPtr.Zero)
            {
              // On a live handle the entry is rewritten with the returned handle and the original
              // int, so later lookups use the handle that IsWindow returned.
              usageWindowHndDict[usage.UsageId] =
                new Tuple<IntPtr, int>(mainHwd, usageWindowHndDict[usage.UsageId].Item2);
            }
          }

          if (mainHwd == IntPtr.Zero)
          {
            s_logger.TraceFormat("Cannot find handle for: {0}", usage.UsageId);
          }
          else
          {
            s_logger.TraceFormat("Handle valid: {0};{1}", mainHwd.ToString("X16"),
              usageWindowHndDict[usage.UsageId].Item2);
          }
        }
        catch (Exception e)
        {
          // A failure while resolving the handle is logged, and the loop still goes on to the
          // offline check for this usage.
          s_logger.Error("OnDeferredUsage Exception getting window handle : {0}", e.Message);
          s_logger.Error("{0}", e.PrintAllExceptions());
        }

        // checkLogs is false here, whereas CheckForAlerting uses the default of true.
        var status = IsOfflineUsageAllowed(policy, context, false);

        if (status == LicenseStatus.AccessDenied)
        {
          double shutdownTime;
          // Same-product shutdowns closer than 250 ms are skipped; for example, a shutdown stored
          // at 36,000,000 ms and a second usage of that product at 36,000,100 ms differ by 100 ms,
          // so the second is skipped.
          if (lastShutdownTimePerProduct.TryGetValue(prod.Id, out shutdownTime) &&
              DateTime.Now.TimeOfDay.TotalMilliseconds - shutdownTime < 250.0)
          {
            s_logger.TraceFormat(
              "Shutdown deferred usage event skipped for product {0} because of multi-product stagger.", prod.Id);
            continue;
          }

          s_logger.TraceFormat("Offline denied for product {0}", prod.Id);
          // The time is stored before the background task starts, so the stagger applies even
          // though the shutdown itself runs later.
          lastShutdownTimePerProduct[prod.Id] = DateTime.Now.TimeOfDay.TotalMilliseconds;

          // Only show GUI if a window handle is known for the usage
          Task.Run(async () =>
          {
            // The task captures this iteration's mainHwd and usage. With a handle it awaits the
            // product name and shows the deferred-usage dialog; without one it writes only a
            // trace, and only when the usage has no cache entry.
            if (mainHwd != IntPtr.Zero)
            {
              _uiManager.ShowDeferredUsage(mainHwd, await GetProductNameById(prod.Id).ConfigureAwait(false));
            }
            else
            {
              if (!usageWindowHndDict.ContainsKey(usage.UsageId))
              {
                s_logger.Trace(
                  "Handle not found -- Offline not allowed throwing shutdown event without GUI");
              }
            }

            s_logger.Debug(
              $"OnDeferredUsage - Offline denied for product throwing shutdown event for product [{prod.Id}]. ");
            // After the GUI branch the task raises ProductShutdown, records the offline-denied
            // feature for the user and changes the usage type to NOT_AUTHORIZED.
            ProductShutdown?.Invoke(null, prod.Id);
            _featureTracking.MarkFeatureForProduct(Features.OfflineDeniedProductShutdownEventThrown,
              context.ImsId, prod.Id);
            // Also change usage type to NOT_AUTH
            _usageHandler.ChangeUsageType(prod.Id, UsageType.NOT_AUTHORIZED);
          });
        }
      }
      // Clear the dictionary of entries from usages that have ended
      UpdateWindowHndCache();
    }

    private void UpdateWindowHndCache()
    {
      // Rebuilds the cache, keeping only keys whose usage is live in the database, and swaps the
      // new dictionary in with one assignment. For example, a cache of {A, B} and live usages {B,
      // C} give {B}, and C is not added.
      var usages = _dbManager.GetLiveActiveUsages();
      IDictionary<Guid, Tuple<IntPtr, int>> newUsageWindowHndDict =
        new ConcurrentDictionary<Guid, Tuple<IntPtr, int>>();

      foreach (var guid in usageWindowHndDict.Keys)
      {
        if (usages.Exists(u => u.UsageId.Equals(guid)))
        {
          newUsageWindowHndDict[guid] = usageWindowHndDict[guid];
        }
      }

      usageWindowHndDict = newUsageWindowHndDict;

      s_logger.TraceFormat("Window cache guids: {0}", usageWindowHndDict.Keys.ToArray());
    }

    /// <summary>
    /// Requests LicenseManager to stop normallly.
    /// </summary>
    public static void RequestStop()
    {
      // Stops each of the five static heartbeats that exist and skips null ones; none of them is
      // disposed here.
      m_usageHeartbeat?.Stop();
      m_housekeepingHeartbeat?.Stop();
      m_featureHeartbeat?.Stop();
      m_coldUsageHeartbeat?.Stop();
      m_miscHeartbeat?.Stop();
    }

    /// <summary>
    /// Checks whether the given product is managed by the cloud policy.  Right now it just returns true and doesnt
    /// take any parameters. There may however be product based validation in the future and thats why its implemented as a method
    /// </summary>
    /// <param name="p">Product.</param>
    /// <returns>True if managed.  False otherwise.</returns>
    public bool IsLegacyProduct(Product p)
    {
      // Returns true for every product, so the legacy branch of the context overload of
      // GetProductStatus runs on each call.
      return true;
    }

    /// <summary>
    /// Gets a LicenseStatus for a product using the full authorization flow
    /// </summary>
    /// <param name="productId">Product Id requested</param>
    /// <param name="featureString">Feature string requested</param>
    /// <param name="version">Version requested</param>
    /// <param name="userName">UserName from the requesting host</param>
    /// <param name="hostName">HostName from the requesting host</param>
    /// <param name="imsId">ImsId of the logged in user</param>
    /// <param name="parentWindowHandle">Parent window handle for GUI and detecting which application we are calling for</param>
    /// <param name="requestingLicense">false if called on application startup</param>
    /// <param name="onBehalfOf">true if the enterprise admin is requesting their status</param>
    /// <param name="getPolicy">a function to return an open policy - for testing only</param>
    /// <returns>LicenseStatus for the product</returns>
    public async Task<LicenseStatus> GetProductStatus(int productId, string featureString, string version,
      string userName, string hostName, Guid imsId, IntPtr parentWindowHandle, bool requestingLicense = false, bool onBehalfOf = false, Func<bool,bool,Bentley.Entitlement.PolicyEntities.Policy> getPolicy = null)
    {
      // Assigned only on paths that reach the second try; every early return and the first catch
      // leave the method before it is read.
      SessionContext context;
      try
      {
        // A valid cloud token returns Ok before the feature string is normalised and before
        // anything is logged or stored.
        if (_cloudTokenHandler.ValidCloudToken(productId, featureString))
          return LicenseStatus.Ok;

        // Null becomes empty and the case is lowered, so "ABC" and "abc" name the same feature in
        // all later lookups and database writes.
        featureString = (featureString ?? string.Empty).ToLowerInvariant();

        s_logger.TraceFormat("GetProductStatus Requesting Status [{0}], [{1}], [{2}], [{3}], [{4}]", productId, featureString, version, userName, parentWindowHandle.ToString("X16"));
        Guid currentUserId = GetCurrentUserId(0);
        // An explicit imsId wins, and Guid.Empty falls back to the current user; if that is empty
        // too, the request continues with an empty id after a warning.
        Guid validatedImsId = imsId.Equals(Guid.Empty) ? currentUserId : imsId;

        if (validatedImsId.Equals(Guid.Empty))
        {
          s_logger.Warn("GetProductStatus - validatedImsId is empty and no current user");
        }

        // A null or empty version leaves Version null; otherwise the string is parsed by the
        // Version constructor.
        var product = new Product
        {
          Id = productId,
          FeatureString = featureString,
          Version = !string.IsNullOrEmpty(version) ? new CTK1009::Bentley.Cloud.ThickClient.Version(version) : null,
        };

        // Products that need no authentication are stored as Ok for the validated user and return
        // at once.
        if (CanLicenseWithoutAuthentication(product.Id))
        {
          s_logger.Trace("No license needed");
          _dbManager.SetProductStatus(productId, featureString, version, (int)LicenseStatus.Ok, validatedImsId);
          return LicenseStatus.Ok;
        }

        // On application startup the last stored status is returned unless it is Error, in which
        // case the full flow runs; this lookup uses currentUserId, not the validated id.
        if (!requestingLicense)
        {
          var productStatus = _productStatusProvider.GetProductsLastLicenseStatus(productId, featureString, currentUserId);
          if (!(productStatus == LicenseStatus.Error))
          {
            s_logger.Trace("Not requesting a License, returning last license status of :" + productStatus.ToString());
            return productStatus;
          }
        }

        context = new SessionContext
        {
          UserName = userName,
          HostName = hostName,
          ImsId = validatedImsId,
          Product = product
        };

        // A clock more than 30 minutes behind the recorded usage times stores and returns
        // DisabledByPolicy, and shows a dialog only when a window handle was given.
        if (!IsSystemClockInSync(context))
        {
          s_logger.Trace("GetProductStatus - System clock not in sync");
          if (ShouldShowGui(parentWindowHandle))
          {
            _uiManager.ShowClockOutOfSync(parentWindowHandle);
          }

          _dbManager.SetProductStatus(productId, featureString, version, (int)LicenseStatus.DisabledByPolicy, context.ImsId);
          return LicenseStatus.DisabledByPolicy;
        }

        // Before the checkout check, the product is removed from the hidden entitlements of the
        // validated user.
        _dbManager.RemoveFromHiddenEntitlements(productId, featureString, validatedImsId);

        // A checked-out product is stored as Ok but returned as CheckedOut.
        if (HasCheckout(context.Product.Id, context.Product.FeatureString))
        {
          s_logger.Trace("GetProductStatus - Product checked out");
          _dbManager.SetProductStatus(productId, featureString, version, (int)LicenseStatus.Ok, context.ImsId);
          return LicenseStatus.CheckedOut;
        }

        // CFS is pinged before its active state is read.
        _CFSProvider.CFSPing();

        // While CFS is active the result is Offline even if offline use is disabled; the CFS
        // dialog is staggered per product and process through ShouldShowCFSMsg.
        if (_CFSProvider.IsCFSActive())
        {
          s_logger.Trace("GetProductStatus - CFS is on, always return Offline - not blocked by Offline Disabled");
          if (ShouldShowCFSMsg(parentWindowHandle, productId))
          {
            _uiManager.ShowCFSOn(parentWindowHandle, _CFSProvider.CustomOnMessage());
            s_logger.Trace("CFS On UI displayed");
          }

          _dbManager.SetProductStatus(productId, featureString, version, (int)LicenseStatus.Offline, validatedImsId);
          return LicenseStatus.Offline;
        }
        else if (MachineConfiguration.ServerModeEnabled)
        {
          s_logger.Trace("GetProductStatus - Server mode on");
          // In server mode, having neither a valid access key nor any access key set returns
          // NotEntitled without storing a status; otherwise server mode goes on to the evaluation
          // check.
          if (!_accessKeyProvider.HasValidAccessKey() && !_accessKeyProvider.HasAccessKeySet())
          {
            s_logger.Error("StartLicense - No valid AccessKey found, returning NotEntitled");
            return LicenseStatus.NotEntitled;
          }
        }

        // A true result means an evaluation is available; the product is then stored as Ok and
        // Evaluation is returned.
        var offlineAvailable = await _evaluationResolver.IsEvalAvailable(onBehalfOf, context, parentWindowHandle, getPolicy).ConfigureAwait(false);
        if (offlineAvailable)
        {
          s_logger.Trace("GetProductStatus - Evaluation available");
          _dbManager.SetProductStatus(productId, featureString, version, (int)LicenseStatus.Ok, context.ImsId);
          return LicenseStatus.Evaluation;
        }
      }
      catch (Exception e)
      {
        // Any exception in the checks above returns Error without storing a status.
        s_logger.ErrorFormat("GetProductStatus - Error getting initial product status: {0}", e.PrintAllExceptions());
        return LicenseStatus.Error;
      }

      var status = LicenseStatus.Error;
      try
      {
        // In server mode the policy lookup always runs on behalf of another user.
        if (_machineConfigResolver.ServerModeEnabled)
        {
          onBehalfOf = true;
        }

        status = await GetProductStatus(context, parentWindowHandle, onBehalfOf, getPolicy).ConfigureAwait(false);
      }
      catch (Exception e)
      {
        s_logger.ErrorFormat("Exception getting product status: {0}", e.PrintAllExceptions());
        s_logger.ErrorFormat("GetProductStatus Returning Status [{0}] for product {1}, feature string = '{2}', version = {3}, user = {4}", status, productId, featureString, version, userName);
        s_logger.Error("Exception in GetProductStatus could cause LicenseStatus.Error to be returned here");
        // status is assigned only when the await succeeds, so a failure returns Error without
        // showing any GUI or storing a status.
        return status; //exit early on exception
      }
      s_logger.TraceFormat("Handling status [{0}]", status);

      // Only DisabledByPolicy and DisabledByLogSend get dialogs here, and only when a window
      // handle was given.
      if (ShouldShowGui(parentWindowHandle))
      {
        if (status == LicenseStatus.DisabledByPolicy)
        {
          _uiManager.ShowDisabledByPolicy(parentWindowHandle, await GetProductNameById(context.Product.Id).ConfigureAwait(false));
        }
        else if (status == LicenseStatus.DisabledByLogSend)
        {
          _uiManager.ShowDisabledByLogSend(parentWindowHandle, await GetProductNameById(context.Product.Id).ConfigureAwait(false));
        }
      }

      // While IsTransientState is set the computed status is not stored.
      if (!IsTransientState)
      {
        _dbManager.SetProductStatus(productId, featureString, version, (int)status, context.ImsId);
      }

      if (requestingLicense)
      {
        s_logger.Info($"Attempting to add product with id = {context.Product.Id} to database");
        // A false result is logged as the product already being in the database.
        var added = _dbManager.AddProduct(context.Product.Id, context.Product.FeatureString, context.Product.Version,
          context.ImsId);
        if (added)
          s_logger.Info($"Product with id = {context.Product.Id} was added to database");
        else
          s_logger.Info($"Product with id = {context.Product.Id} was not added to database, since it already exists there");

        // When OverageDeclined is set, Ok is stored and the flag cleared; unless the state is
        // transient, the write below then stores the computed status over it.
        if (OverageDeclined)
        {
          _dbManager.SetProductStatus(productId, featureString, version, (int)LicenseStatus.Ok,
            context.ImsId);
          OverageDeclined = false;
        }

        if (!IsTransientState)
        {
          _dbManager.SetProductStatus(productId, featureString, version, (int)status,
            context.ImsId);
        }

        // Don't update offline grace period on error, GetProductStatus alone should not extend
        if (status == LicenseStatus.Ok)
        {
          // An Ok result resets the offline period start to DateTime.MinValue.
          s_logger.TraceFormat("Resetting offline period");
          _dbManager.SetOfflinePeriodStartTime(productId, featureString, version, DateTime.MinValue, context.ImsId);
        }
        else
        {
          // Offline starts the grace period only if it hasn't started yet, so repeated offline
          // results keep the first start time; other statuses leave it unchanged.
          if (status == LicenseStatus.Offline && !HasOfflineGracePeriodStarted(context))
          {
            s_logger.TraceFormat("Starting offline period");
            StartOfflineGracePeriod(context);
          }
        }

      }

      s_logger.TraceFormat("GetProductStatus Returning Status [{0}]", status);
      return status;
    }

    /// <summary>
    /// Compares UTC now with the last recording and sent times, and a DateTime.MinValue time skips
    /// its check. With a last recording at 12:00 UTC, a current time of 11:40 is in sync but 11:20
    /// is not, being before 11:30.
    /// </summary>
    private bool IsSystemClockInSync(SessionContext context)
    {
      var currentTime = DateTime.UtcNow;
      var lastUsageRecordingTime = _dbManager.LastUsageRecordingTime(context.Product.Id, context.Product.FeatureString, context.ImsId);
      var lastUsageSentTime = _dbManager.GetLastUsageSentTime(context.Product.Id, context.Product.FeatureString, context.ImsId);

      // Tolerance in minutes for the system clock being behind the recorded times.
      const int bufferMin = 30;
      if (lastUsageRecordingTime != DateTime.MinValue && currentTime < lastUsageRecordingTime - TimeSpan.FromMinutes(bufferMin))
      {
        s_logger.WarnFormat("System Clock {0} is earlier than LastUsageRecordingTime {1}", currentTime, lastUsageRecordingTime);
        return false;
      }
      else if (lastUsageSentTime != DateTime.MinValue && currentTime < lastUsageSentTime - TimeSpan.FromMinutes(bufferMin))
      {
        s_logger.WarnFormat("System Clock {0} is earlier than LastUsageSentTime {1}", currentTime, lastUsageSentTime);
        return false;
      }

      return true;
    }

    /// <summary>
    /// The product status function with context + passed policy
    /// </summary>
    /// <param name="context"></param>
    /// <param name="parentWindowHandle"></param>
    /// <param name="onBehalfOf"></param>
    /// <param name="getPolicy"></param>
    /// <returns></returns>
    public async Task<LicenseStatus> GetProductStatus(SessionContext context, IntPtr parentWindowHandle, bool onBehalfOf, Func<bool, bool, Bentley.Entitlement.PolicyEntities.Policy> getPolicy = null)
    {
      s_logger.TraceFormat("GetProductStatus - Handling status for product - {0}, featureString = '{1}', version = {2}, user = {3}",
        context.Product.Id, context.Product.FeatureString,
        context.Product.Version == null ? "" : context.Product.Version.GetVersionString(), context.ImsId);
      
      //Start SystemActivity
      const string metricName = "GetProductStatus";
      const string metricCategoty = "CloudLicenseServices";
      const string dataName = "Baku.deviceID.accesstoken";
      // Holds the activity start properties; the same dictionary is cleared and refilled for the
      // stop call below.
      var systemProps = new Dictionary<String, Object>();
      systemProps.Add("systemID", _uiManager.GetDeviceId());
      systemProps.Add("userID", context.ImsId.ToString());
      systemProps.Add("productID", context.Product.Id.ToString());
      systemProps.Add("productName", await GetProductNameById(context.Product.Id));
      systemProps.Add("activityID", SystemActivity.Instance.ActivityId );
      // Starts the activity that StopActivity ends below on every path, including after a caught
      // exception.
      SystemActivity.Instance.StartActivity(metricName, metricCategoty, dataName, systemProps);

      // Because IsLegacyProduct returns true, the policy helper is disposed and the stored policy
      // offline time is cleared on every call before the policy is fetched.
      if (IsLegacyProduct(context.Product))
      {
        PolicyHelper.DisposePolicyHelper();
        _dbManager.ClearPolicyOfflineTime(context.Product.Id, context.Product.FeatureString, context.Product.Version,
          context.ImsId);
      }

      Bentley.Entitlement.PolicyEntities.Policy policy = null;
      Bentley.Entitlement.PolicyEntities.Policy passedPolicy = null;
      // Maximum wait in milliseconds for the policy task.
      int timeout = 10000;
      var sw = new Stopwatch();
      sw.Start();
      // The policy logic runs on a thread-pool task and writes both captured locals: policy
      // through the assignment and passedPolicy through the out argument.
      var policyTask = Task.Run(() => policy = GetPolicyLogic(context, onBehalfOf, getPolicy, out passedPolicy));
      LicenseStatus status = LicenseStatus.Error;
      try
      {
        // The license-server status is taken from passedPolicy as it stands before the wait.
        var licStatus = GetGuilessProductStatus(passedPolicy, context);
        // Within the timeout the resolved policy decides the status, and only Ok goes on to
        // CheckForAlerting. If the policy gives Error and licStatus isn't Error, licStatus is
        // used; for example, policy Error and licStatus Ok return Ok.
        if (policyTask.Wait(timeout))
        {
          s_logger.TraceFormat("GetProductStatus - policy resolved in {0} ms", sw.ElapsedMilliseconds);
          // The policy decides first (no policy, no licence); alerting and offline checks apply
          // only to what it allows.
          status = GetGuilessProductStatus(policy, context);
          if (status == LicenseStatus.Ok)
            status = await CheckForAlerting(policy, context.Product, _policyHelperFactory.InterpretPolicy(policy), parentWindowHandle, context.ImsId);

          // license server status overrides policy status without an error
          if (status == LicenseStatus.Error && licStatus != LicenseStatus.Error)
          {
            s_logger.Info($"GetProductStatus licenseServerStatus {licStatus} overriding policy status {status}.");
            status = licStatus;
          }
        }
        else
        {
          // On timeout the helper is disposed and the offline time cleared again, and licStatus
          // becomes the result; the most recent stored policy is used only for the activity log
          // below.
          s_logger.Info($"GetProductStatus - checking cached policy after {sw.ElapsedMilliseconds} ms");
          PolicyHelper.DisposePolicyHelper();
          _dbManager.ClearPolicyOfflineTime(context.Product.Id, context.Product.FeatureString, context.Product.Version,
            context.ImsId);
          status = licStatus;
          policy = GetMostRecentPolicy();
        }
        sw.Stop();
      }
      catch (Exception e)
      {
        // An exception leaves status at whatever it was last set to, and the activity is still
        // stopped.
        s_logger.ErrorFormat("GetProductStatus: {0}", e.PrintAllExceptions());
      }
      s_logger.TraceFormat("GetProductStatus - Returning status {0} in {1} ms", status, sw.ElapsedMilliseconds);
      
      //Stop SystemActivity
      systemProps.Clear();
      systemProps.Add("status", status.ToString());
      // The policy is logged as Newtonsoft JSON, or as the text "null".
      systemProps.Add("policy", policy == null ? "null" : JsonConvert.SerializeObject(policy));
      SystemActivity.Instance.StopActivity(metricName, metricCategoty, dataName, systemProps);
      return status;
    }
    
    /// <summary>
    /// Gets the status from license server for the given product and featurestring. If failed,
    /// return LicenseStatus.Error.
    /// </summary>
    /// <param name="context"></param>
    /// <param name="passedPolicy">a policy passed in for testing purposes</param>
    /// <returns></returns>
    internal LicenseStatus GetGuilessProductStatus(SessionContext context, Bentley.Entitlement.PolicyEntities.Policy passedPolicy = null)
    {
      // Delegates to the product status provider with an optional policy.
      return _productStatusProvider.GetGuilessProductStatus(context, passedPolicy);
    }

    /// <summary>
    /// Gets the status from license server for the given product and featurestring. If failed,
    /// return LicenseStatus.Error.
    /// </summary>
    /// <param name="policy"></param>
    /// <param name="context"></param>
    /// <param name="useAccessKey">if false, no heart beating for session access keys can be achieved</param>
    /// <returns></returns>
    internal LicenseStatus GetGuilessProductStatus(Bentley.Entitlement.PolicyEntities.Policy policy, SessionContext context, bool useAccessKey = false)
    {
      // Delegates to the product status provider; useAccessKey defaults to false.
      return _productStatusProvider.GetGuilessProductStatus(policy, context, useAccessKey);
    }
    
    private async Task<LicenseStatus> CheckForAlerting(Bentley.Entitlement.PolicyEntities.Policy policy, Product p, IPolicy helper, IntPtr parentWindowHandle, Guid imsId)
    {

      // Runs the offline check with log checking enabled.
      var status = IsOfflineUsageAllowed(policy, new SessionContext() {Product = p, ImsId = imsId});
      var hasOfflineGPStarted = _dbManager.HasOfflineGracePeriodStarted(p.Id, p.FeatureString, p.Version, imsId);
      // When the two started checks agree, an Ok status whose grace period has begun and still has
      // days left is forced to Offline; for example, 3 days left gives Offline, while 0 days left
      // falls through.
      if (CheckOffline(status, policy, new SessionContext() {Product = p, ImsId = imsId}) && hasOfflineGPStarted)
      {
        s_logger.TraceFormat($"Forcing Offline");
        return LicenseStatus.Offline;
      }


      // If FLS service is used, skip the aggregate severity and alert injection with IsAlert method
      if (MachineConfiguration.UseFLSService == true)
      {
        // With FLS, alerts are shown for an Ok status without checking the alert threshold or the
        // window handle, and the status is returned unchanged.
        if (status == LicenseStatus.Ok)
        {
          var productName = await GetProductNameById(p.Id);
          _uiManager.ShowAlerts(parentWindowHandle, policy, productName);
        }

        return status;
      }

      // Only display alert for offline & ok; for denied, skip this step
      if (status != LicenseStatus.AccessDenied)
      {
        // For any status other than AccessDenied, an alert shows when usage is above the threshold
        // or the helper reports an alert at the aggregate severity, and only with a window handle;
        // the status itself is not changed.
        var severity = HelperUtil.GetAggregateAlertResolutionSeverity(policy);
        var isAlert = HelperUtil.IsUsageAboveAlertThreshold(policy) || helper.IsAlert(p.Id, p.FeatureString, severity);
        if (isAlert && ShouldShowGui(parentWindowHandle))
        {
          s_logger.TraceFormat($"Showing alerts");
          var productName = await GetProductNameById(p.Id);
          _uiManager.ShowAlerts(parentWindowHandle, policy, productName);
        }
      }
      return status;
    }
    
    private bool CheckOffline(LicenseStatus status, Bentley.Entitlement.PolicyEntities.Policy policy, SessionContext context)
    {
      // True only for an Ok status whose grace period has not started or still has more than zero
      // days left.
      var result = status == LicenseStatus.Ok && (!HasOfflineGracePeriodStarted(context) || DaysLeftInOfflineGracePeriod(policy, context) > 0);
      return result;
    }

    /// <summary>
    /// Returns true if entitlement source is CFS
    /// </summary>
    /// <returns>True if it is active</returns>
    public bool IsCFSActive()
    {
      return _CFSProvider.IsCFSActive();
    }

    /// <summary>
    /// Returns whether a dialog may show for this key, recording when it was shown; daysToWait is
    /// the minimum gap between showings.
    /// </summary>
    private bool ShouldShowDialog(string dialogIdentifier,
      IntPtr windowHandle,
      int productId,
      int daysToWait = 1,
      string customKey = null)
    {
      LinqExtensions.Debug(s_logger,"ShouldShowDialog called for {0}", dialogIdentifier);

      // Server mode never shows dialogs.
      if(_machineConfigResolver.ServerModeEnabled)
      {
        return false;
      }

      if (!ShouldShowGui(windowHandle))
      {
        s_logger.Debug("ShouldShowDialog - ShouldShowGui was false, returning false");
        return false;
      }

      // A zero process id for the window skips staggering and returns true, so the dialog shows
      // every time.
      var processId = Bentley.Licensing.Common.Utils.GetWindowProcessId(windowHandle);
      if (processId != 0)
      {
        // The default key is the dialog, product and process, for example "CFS: 42 1234"; a
        // customKey replaces it, so different processes can share one entry.
        var key =  customKey ?? dialogIdentifier + ": " + productId + " " + processId;

        LinqExtensions.Debug(s_logger,"ShouldShowDialog - Dialog being checked: {0}, Product: {1}, Process: {2}", dialogIdentifier, productId, processId);

        if (dialogStaggerDictionary.ContainsKey(key))
        {
          LinqExtensions.Debug(s_logger, "ShouldShowDialog - Entry found on {0} {1}",
            dialogStaggerDictionary[key].ToShortDateString(), dialogStaggerDictionary[key].ToShortTimeString());
          // The dialog shows again only after daysToWait days, and showing it resets the
          // timestamp. With daysToWait 1 and a last showing Monday at 09:00, Tuesday at 08:59
          // gives false and Tuesday at 09:01 gives true.
          var shouldShow = dialogStaggerDictionary[key] + TimeSpan.FromDays(daysToWait) < DateTime.Now;
          if (shouldShow)
            dialogStaggerDictionary[key] = DateTime.Now;

          return shouldShow;
        }
        else
        {
          // The first check for a key records the current time and returns true.
          dialogStaggerDictionary[key] = DateTime.Now;
          LinqExtensions.Debug(s_logger, "ShouldShowDialog - Entry added for {0} on {1} {2}", dialogIdentifier,
            dialogStaggerDictionary[key].ToShortDateString(), dialogStaggerDictionary[key].ToShortTimeString());
        }
      }

      return true;
    }

    private bool ShouldShowSignInNag(IntPtr windowHandle, string username, int productId)
    {
      LinqExtensions.Debug(s_logger,"ShouldShowSignInNag - Username: {0}", username);
      // The key holds the user name and product but no process, so every process of the same user
      // and product shares one daily stagger.
      return ShouldShowDialog(
        "SignInNag",
        windowHandle,
        productId,
        1,
        $"SignInNag: {username} {productId}");
    }
    
    private bool ShouldShowNotEntitled(IntPtr windowHandle, string username, int productId)
    {
      LinqExtensions.Debug(s_logger,"ShouldShowNotEntitled - Username: {0}", username);
      // Keyed like the sign-in nag, by user and product, with a one-day gap.
      return ShouldShowDialog(
        "NotEntitled",
        windowHandle,
        productId,
        1,
        $"NotEntitled: {username} {productId}");
    }

    private bool ShouldShowCcNotFound(IntPtr windowHandle)
    {
      // Product 0 makes the key depend only on the process.
      return ShouldShowDialog("CCNotFound", windowHandle, 0);
    }

    private bool ShouldShowTrialMsg(IntPtr windowHandle, int productId)
    {
      return ShouldShowDialog("TrialWithCountdown", windowHandle, productId);
    }

    private bool ShouldShowCFSMsg(IntPtr windowHandle, int productId)
    {
      return ShouldShowDialog("CFS", windowHandle, productId);
    }

    private bool ShowShowEvalExpired(IntPtr windowHandle, int productId)
    {
      // A 10000-day gap keeps this dialog from showing again for the same product and process once
      // it has shown.
      const int infiniteDays = 10000;
      return ShouldShowDialog("EvalExpired", windowHandle, productId, infiniteDays);
    }

    /// <summary>
    /// ShowEvalWithCountdown 
    /// </summary>
    /// <param name="windowHandle"></param>
    /// <param name="productId"></param>
    /// <returns></returns>
    public bool ShouldShowEvalWithCountdown(IntPtr windowHandle, int productId)
    {
      const int infiniteDays = 10000;
      // Same 10000-day gap as the expired-evaluation dialog, under its own key.
      return ShouldShowDialog("EvalWithCountdown", windowHandle, productId, infiniteDays);
    }

    private bool ShouldShowGui(IntPtr parentWindowHandle)
    {
      // Any non-zero handle counts as a caller that can show GUI.
      return parentWindowHandle != IntPtr.Zero;
    }

    private LicenseStatus IsOfflineUsageAllowed(Bentley.Entitlement.PolicyEntities.Policy policy, SessionContext context, bool checkLogs = true)
    {
      return _productStatusProvider.IsOfflineUsageAllowed(policy, context, checkLogs);
    }

    private void StartOfflineGracePeriod(SessionContext context)
    {
      // Uses the overload without an explicit time, passing GetVersionString(1), while the reset
      // in GetProductStatus passes the full version string and DateTime.MinValue.
      _dbManager.SetOfflinePeriodStartTime(context.Product.Id, context.Product.FeatureString,
        context.Product.Version.GetVersionString(1), context.ImsId);
    }

    private bool HasOfflineGracePeriodStarted(SessionContext context)
    {
      return _productStatusProvider.HasOfflineGracePeriodStarted(context);
    }

    private int DaysLeftInOfflineGracePeriod(Bentley.Entitlement.PolicyEntities.Policy policy, SessionContext context)
    {
      // Delegates to the policy provider with GetVersionString(1) of the product version.
      return _policyProvider.DaysLeftInOfflineGracePeriod(policy, context.Product.Id, context.Product.FeatureString,
        context.Product.Version.GetVersionString(1), context.ImsId);
    }

    internal Bentley.Entitlement.PolicyEntities.Policy GetMostRecentPolicy(Product product = null)
    {
      // A null product is passed through to the policy provider unchanged.
      return _policyProvider.GetMostRecentPolicy(product);
    }
    
    /// <summary>
    /// Returns the policy specified by the context.  Always checks the database first. If a policy exists there and is not yet expired, it returns it.
    /// If a policy on the database is expired, stale, or does not exist, then a SiteMinder token refresh is forced. With a new token, the
    /// policy is requested from the cloud. The policy from the cloud is then stored in the database and returned.
    /// </summary>
    /// <param name="context">Product context</param>
    /// <param name="projectId">Project ID</param>
    public Bentley.Entitlement.PolicyEntities.Policy SearchForOrRequestPolicy(SessionContext context, Guid? projectId = default(Guid?))
    {
      // Delegates to the policy provider; projectId defaults to null.
      return _policyProvider.SearchForOrRequestPolicy(context, projectId);
    }
  }
}
