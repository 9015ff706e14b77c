/*
 * Fetches the licensing service's entitlements for the current process and maps each one, field by
 * field, onto the tool's own Entitlement model, returned as a list. It first waits a bounded time
 * for the service to report running, then queries it. Trial records become two model rows; every
 * other record becomes one. The service client is disposed once the list is filled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.Client.API.V1;
using Bentley.Licensing.LicenseTool.Utils.Model;

namespace Bentley.Licensing.LicenseTool.Utils.ModelLoaders
{
    using Entitlement = Bentley.Licensing.LicenseTool.Utils.Model.Entitlement;

    internal class EntitlementLoader
    {
        public IEnumerable<Entitlement> LoadData()
        {
            IList<Entitlement> data = new List<Entitlement>();
            using (var serviceClient = new ServiceClientAPI())
            {
                // Polls at most 30 times at 500 ms, about 15 seconds. If the service still isn't
                // running, the loop simply ends and the query below runs anyway.
                int retry = 0;
                while (!serviceClient.IsRunning() && retry < 30)
                {
                    retry++;
                    Thread.Sleep(500);
                }

                // The service is queried by this process's id.
                int processId = Process.GetCurrentProcess().Id;
                foreach (var item in serviceClient.GetEntitlements(processId))
                {
                    // A trial record is shown as two rows. One is relabelled Commercial
                    // "Production" and keeps the record's access. The other is an Evaluation row
                    // whose access is forced to Allowed.
                    if (item.LicenseType.Item1 == LicenseType.Trial)
                    {
                        data.Add(new Entitlement
                        {
                            ImsId = item.ImsId,
                            Access = (AccessKind)item.Access,
                            AllowedOffline = item.AllowedOffline,
                            ExpirationDate = item.ExpirationDate,
                            FeatureString = item.FeatureString,
                            LastUpdateTime = item.LastUpdateTime,
                            LicenseType = new Tuple<LicenseType, string>(LicenseType.Commercial, "Production"),
                            ProductId = item.ProductId,
                            ProductName = item.ProductName,
                            ProductVersion = item.ProductVersion,
                            Reserved = item.Reserved,
                            AlertingSetting = (UseAlertingStatus)item.AlertingStatus,
                        });
                        data.Add(new Entitlement
                        {
                            ImsId = item.ImsId,
                            Access = AccessKind.Allowed,
                            AllowedOffline = item.AllowedOffline,
                            ExpirationDate = item.ExpirationDate,
                            FeatureString = item.FeatureString,
                            LastUpdateTime = item.LastUpdateTime,
                            LicenseType = new Tuple<LicenseType, string>(LicenseType.Evaluation, "Evaluation"),
                            ProductId = item.ProductId,
                            ProductName = item.ProductName,
                            ProductVersion = item.ProductVersion,
                            Reserved = item.Reserved,
                            AlertingSetting = (UseAlertingStatus)item.AlertingStatus,
                        });
                    }
                    else
                    {
                        // Evaluation records always show Allowed access. Other types keep their
                        // own access cast to AccessKind, and their license type is copied
                        // unchanged.
                        data.Add(new Entitlement
                        {
                            ImsId = item.ImsId,
                            Access = item.LicenseType.Item1 == LicenseType.Evaluation ? AccessKind.Allowed : (AccessKind)item.Access,
                            AllowedOffline = item.AllowedOffline,
                            ExpirationDate = item.ExpirationDate,
                            FeatureString = item.FeatureString,
                            LastUpdateTime = item.LastUpdateTime,
                            LicenseType = item.LicenseType,
                            ProductId = item.ProductId,
                            ProductName = item.ProductName,
                            ProductVersion = item.ProductVersion,
                            Reserved = item.Reserved,
                            AlertingSetting = (UseAlertingStatus)item.AlertingStatus,
                        });
                    }
                }
            }
            // If the service returns no entitlements, the list is empty.
            return data;
        }
    }
}
