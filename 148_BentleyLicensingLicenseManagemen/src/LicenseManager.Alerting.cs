/*
 * Decides whether a product launch may go ahead by asking a usage-alerting service how many seats
 * are in use and then applying the policy's alerting rule to the answer. The checks run in a fixed
 * order: practitioner capping, then service failure, then overage, then a fallback on the last
 * stored license status. Any dialog for the user goes through the UI manager, and the outcome is
 * written to the database as an alerting-history row. Most paths also write a product status.
 * Declined overages set the shared IsTransientState and OverageDeclined flags on the manager.
 */
using System;
using System.Diagnostics;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Bentley.Cloud.ThickClient;
using Bentley.Cloud.ThickClient.Util;
using Bentley.Entitlement.PolicyEntities;
using Bentley.Licensing.CloudServices.Interfaces;
using Bentley.Licensing.Database;
using Bentley.Licensing.LicenseManagement.FeatureTracking;
using Bentley.Licensing.LicenseManagement.Interfaces;
using Bentley.Licensing.LicenseManagement.Properties;
using Bentley.Licensing.ServiceUI;
using Bentley.Licensing.ServiceUI.ViewModel;
using Bentley.UsageLogging.ApiContracts.Alerting;
using Bentley.UsageLogging.ApiContracts.Common;
using Bentley.UsageLogging.ApiContracts.InfoService;
using Common.Logging;
using Newtonsoft.Json;

namespace Bentley.Licensing.LicenseManagement
{
    public partial class LicenseManager : IDisposable
    {
        /// <summary>
        /// Returns Ok, AccessDenied or NotEntitled. Every return after the connection-client check
        /// writes exactly one alerting-history row whose result column matches the returned status.
        /// </summary>
        public async Task<LicenseStatus> CheckForAlerting(IntPtr parentWindowHandle, Product p, IPolicy helper, Guid imsId, Policy policy)
        {
            s_logger.TraceFormat("Checking for alerts");
            // Computed once and reused to gate the alerting-down, blocked and overage dialogs.
            // When it is false, those paths fall back to denial.
            bool shouldShowGui = ShouldShowGui(parentWindowHandle);
            DialogSelection? alertingDownGuiSelection = null;
            // These start empty rather than null so that history rows written without a service
            // response still get empty fields.
            var alertingMachineId = string.Empty;
            var alertingMachineCount = string.Empty;
            var finalDebugInfo = string.Empty;

            // The connection client returns Ok before any policy lookup, so no history or product
            // status is written for it.
            if (p.Id == CONNECTION_CLIENT_PID)
            {
                s_logger.TraceFormat("CheckForAlerting - CC has no alerting");
                return LicenseStatus.Ok;
            }

            // NotApplicable skips the service call entirely. Block never shows a choice to the
            // user and turns every denial into a blocked dialog.
            UseAlertingStatus alertingQualifier = helper.UseAlerting(p.Id, p.FeatureString);

            if (alertingQualifier == UseAlertingStatus.Block)
            {
                // Recorded on each Block evaluation before the service is queried, so it is
                // counted even when no overage follows.
                _featureTracking.MarkFeature(FeatureTracking.Features.AlertingBlocked, imsId);
            }

            s_logger.TraceFormat("Alerting Qual: {0}", alertingQualifier);

            if (alertingQualifier != UseAlertingStatus.NotApplicable)
            {
                var alertingResponse = await GetAvailableUsage(policy, p);

                // Despite its name, this holds the alert mode as text. The count field is built as
                // current over max, for example CurrentCount 7 and MaxCount 10 give "7/10".
                alertingMachineId = alertingResponse?.AlertMode.ToString() ?? string.Empty;

                alertingMachineCount = (alertingResponse != null ? alertingResponse.CurrentCount + "/" + alertingResponse.MaxCount : string.Empty);

                // Checked before the failure and overage branches. A capped practitioner is
                // therefore denied whenever the mode is ShouldAlert, whatever the counts are.
                if (alertingResponse.AlertMode == AvailableUsageResponseAlertMode.ShouldAlert &&
                    helper.IsPractitionerCapped(p.Id, p.FeatureString))
                {
                    s_logger.Trace($"User triggered practitioner capping for product {p.Id}, quantity of {alertingResponse.CurrentCount}/{alertingResponse.MaxCount}");

                    // The "[machine]" placeholder in the resource text is replaced with the
                    // message returned by the service.
                    var customMessage = Properties.Resources.PractitionerDenialUpdated.Replace("[machine]", alertingResponse.Message);

                    _uiManager.ShowPractitionerInUseDialog(parentWindowHandle, await GetProductNameById(p.Id).ConfigureAwait(false), customMessage);
                    finalDebugInfo = $"Denied because of capped practitioner {alertingResponse.CurrentCount}/{alertingResponse.MaxCount}";

                    // This denial writes history only and leaves the stored product status
                    // unchanged.
                    _dbManager.AddAlertingHistory(imsId, GetMachineName(), p.Id, p.FeatureString, p.Version.ToString(), alertingQualifier.ToString(), alertingMachineId, alertingMachineCount, alertingDownGuiSelection?.ToString() ?? string.Empty, string.Empty, LicenseStatus.AccessDenied.ToString(), finalDebugInfo);
                    return LicenseStatus.AccessDenied;
                }


                // Exactly one of the two inner branches runs, because the first handles every
                // qualifier except Block and the second handles only Block. Both end in the same
                // AccessDenied return unless the user accepts below.
                if (alertingResponse == null || alertingResponse.Status == AvailableUsageResponseStatus.Failure)
                {
                    if (alertingQualifier != UseAlertingStatus.Block)
                    {
                        finalDebugInfo = "Alerting service is down";
                        if (shouldShowGui)
                        {
                            alertingDownGuiSelection = _uiManager.ShowAlertingDown(parentWindowHandle, await GetProductNameById(p.Id).ConfigureAwait(false));

                            // Only an Ok selection lets the launch continue. Any other selection
                            // is tracked as a rejection and falls through to the denial.
                            if (alertingDownGuiSelection == DialogSelection.Ok)
                            {
                                s_logger.Error($"User accepted that alerting service is down.");
                                _dbManager.AddAlertingHistory(imsId, GetMachineName(), p.Id, p.FeatureString, p.Version.ToString(), alertingQualifier.ToString(), alertingMachineId, alertingMachineCount, alertingDownGuiSelection?.ToString() ?? string.Empty, string.Empty, LicenseStatus.Ok.ToString(), finalDebugInfo);
                                return LicenseStatus.Ok;
                            }

                            _featureTracking.MarkFeature(FeatureTracking.Features.AlertingDownRejected, imsId);
                        }
                        else
                        {
                            s_logger.Warn($"NOGUI - Alerting down and alerting in policy not set to disabled, defaulting to AccessDenied");
                        }
                    }

                    if (alertingQualifier == UseAlertingStatus.Block)
                    {
                        finalDebugInfo = "Alerting service is down and Alerting is set to blocked";
                        if (shouldShowGui)
                        {
                            // The product's own name is preferred here, and the id lookup is used
                            // only when that name is null or empty.
                            var productName = string.IsNullOrEmpty(p.Name) ? await GetProductNameById(p.Id).ConfigureAwait(false) : p.Name;
                            _uiManager.ShowAlertingBlocked(parentWindowHandle, productName).ToString();
                        }
                        else
                        {

                            s_logger.Warn($"NOGUI - Alerting down and alerting in policy set to block, defaulting to AccessDenied");
                        }

                    }

                    // AlertingBlocked is stored for both a rejected alerting-down dialog and a
                    // Block policy.
                    _dbManager.SetProductStatus(p.Id, p.FeatureString, p.Version.ToString(), (int)LogProductStatus.AlertingBlocked, imsId);
                    _dbManager.AddAlertingHistory(imsId, GetMachineName(), p.Id, p.FeatureString, p.Version.ToString(), alertingQualifier.ToString(), alertingMachineId, alertingMachineCount, alertingDownGuiSelection?.ToString() ?? string.Empty, string.Empty, LicenseStatus.AccessDenied.ToString(), finalDebugInfo);
                    return LicenseStatus.AccessDenied;
                }

                // The comparison is inclusive. For example, 10/10 counts as overage and is handled
                // here, while 9/10 falls to the else branch and then on to the last-status check.
                if (alertingResponse.AlertMode == AvailableUsageResponseAlertMode.ShouldAlert && alertingResponse.CurrentCount >= alertingResponse.MaxCount)
                {
                    s_logger.Warn($"Overage detected");
                    // Defaults to Rejected, so that without a GUI, or under Block, control reaches
                    // the rejection branch below without asking the user.
                    LicenseOverageStatus? overageUserGui = LicenseOverageStatus.Rejected;

                    if (shouldShowGui && alertingQualifier != UseAlertingStatus.Block)
                    {
                        overageUserGui = _uiManager.ShowLicenseOverageDialog(parentWindowHandle, await GetProductNameById(p.Id).ConfigureAwait(false),
                                                                             helper.UseAlertingPrompt(p.Id, p.FeatureString));

                        // The user's answer is reported before it is acted on. Acknowledged maps
                        // to Accepted, and any other answer maps to Canceled.
                        IAcknowledgeAlertResponse response = await AcknowledgeAlert(policy, p, alertingResponse,
                                                                                    overageUserGui == LicenseOverageStatus.Acknowledged
                                                                                        ? OverageAcknowledgeRequestAction.Accepted
                                                                                        : OverageAcknowledgeRequestAction.Canceled);

                        // If the acknowledgement cannot be reported and the user rejected, the
                        // launch is denied here with an empty GUI-selection field. If the user
                        // acknowledged, the failure is only logged, and the Acknowledged branch
                        // still allows the launch.
                        if (response == null || response.Status == AcknowledgeAlertResponseStatus.Failure)
                        {
                            finalDebugInfo = "Error reaching Alerting service";
                            s_logger.Error("Error reaching Alerting service");

                            if (overageUserGui == LicenseOverageStatus.Rejected)
                            {
                                IsTransientState = true;
                                OverageDeclined = true;
                                finalDebugInfo += ", Overage rejected";
                                _dbManager.SetProductStatus(p.Id, p.FeatureString, p.Version.ToString(), (int)LogProductStatus.Overage, imsId);
                                _dbManager.AddAlertingHistory(imsId, GetMachineName(), p.Id, p.FeatureString, p.Version.ToString(),
                                                              alertingQualifier.ToString(), alertingMachineId, alertingMachineCount, string.Empty, overageUserGui.ToString(),
                                                              LicenseStatus.AccessDenied.ToString(), finalDebugInfo);
                                return LicenseStatus.AccessDenied;
                            }

                            if (response != null)
                            {
                                s_logger.Error("Response message:", response.Message);
                            }
                        }
                    }

                    // Reached on a rejected dialog, when no GUI was shown, or under Block. Only
                    // the Block case also reports Blocked to the service and shows the blocked
                    // dialog.
                    if (overageUserGui == LicenseOverageStatus.Rejected)
                    {
                        s_logger.TraceFormat("Overage rejected or blocked, or no gui shown");
                        if (alertingQualifier == UseAlertingStatus.Block)
                        {
                            s_logger.TraceFormat("Overage blocked");
                            finalDebugInfo = "Overage blocked";
                            await AcknowledgeAlert(policy, p, alertingResponse, OverageAcknowledgeRequestAction.Blocked).ConfigureAwait(false);
                            if (shouldShowGui)
                            {
                                var productName = string.IsNullOrEmpty(p.Name) ? await GetProductNameById(p.Id).ConfigureAwait(false) : p.Name;
                                _uiManager.ShowAlertingBlocked(parentWindowHandle, productName);
                            }
                        }

                        // These shared flags are set on both overage-denial paths, here and in the
                        // acknowledgement-failure branch above.
                        IsTransientState = true;
                        OverageDeclined = true;

                        _dbManager.SetProductStatus(p.Id, p.FeatureString, p.Version.ToString(), (int)LogProductStatus.Overage, imsId);
                        _dbManager.AddAlertingHistory(imsId, GetMachineName(), p.Id, p.FeatureString, p.Version.ToString(), alertingQualifier.ToString(), alertingMachineId, alertingMachineCount,
                                                      "Overage rejected or blocked, or no gui shown", overageUserGui.ToString(), LicenseStatus.AccessDenied.ToString(), finalDebugInfo);
                        return LicenseStatus.AccessDenied;
                    }

                    // An answer that is neither Rejected nor Acknowledged, including null, leaves
                    // this block and continues to the last-status check.
                    if (overageUserGui == LicenseOverageStatus.Acknowledged)
                    {
                        finalDebugInfo += " Overage acknowledged";
                        s_logger.Error($"User {GetCurrentUserName()} has acknowledged the overage alert.");
                        _dbManager.SetProductStatus(p.Id, p.FeatureString, p.Version.ToString(), (int)LogProductStatus.Overage, imsId);
                        _dbManager.AddAlertingHistory(imsId, GetMachineName(), p.Id, p.FeatureString, p.Version.ToString(), alertingQualifier.ToString(), alertingMachineId, alertingMachineCount, "Acknowledged", overageUserGui.ToString(), LicenseStatus.Ok.ToString(), finalDebugInfo);
                        return LicenseStatus.Ok;
                    }
                }
                else
                {
                    alertingResponse = null;
                }
            }

            // Reached when the qualifier is NotApplicable, when there is no overage, or when an
            // overage answer was neither Rejected nor Acknowledged. A stored Error status for this
            // product, feature, version and user is overridden to Ok only if the policy's
            // requested securables include this product id.
            if (GetLastLicenseStatus(p.Id, p.FeatureString ?? "", p?.Version?.ToString() ?? "", imsId) == LicenseStatus.Error)
            {
                if (policy?.RequestData?.RequestedSecurables != null)
                {
                    // Null entries are skipped, and the first securable with a matching id returns
                    // at once.
                    foreach (var securable in policy.RequestData.RequestedSecurables)
                    {
                        if (securable != null && securable.ProductId == p.Id)
                        {
                            s_logger.TraceFormat("CheckForAlerting - Last license status found for product with Id = {0}", p.Id);
                            finalDebugInfo = "Last license status found";
                            _dbManager.SetProductStatus(p.Id, p.FeatureString, p.Version.ToString(), (int)LogProductStatus.Overage, imsId);
                            _dbManager.AddAlertingHistory(imsId, GetMachineName(), p.Id, p.FeatureString, p.Version.ToString(), alertingQualifier.ToString(), alertingMachineId,
                                                          alertingMachineCount, string.Empty, string.Empty, LicenseStatus.Ok.ToString(), finalDebugInfo);
                            return LicenseStatus.Ok;
                        }
                    }
                }

                // No matching securable was found, so the product is marked as having all users in
                // use and the result is NotEntitled.
                _dbManager.SetProductStatus(p.Id, p.FeatureString, p.Version.ToString(), (int)LogProductStatus.AllUsersAreUsingProduct, imsId);
                _dbManager.AddAlertingHistory(imsId, GetMachineName(), p.Id, p.FeatureString, p.Version.ToString(), alertingQualifier.ToString(), alertingMachineId, alertingMachineCount,
                                              string.Empty, string.Empty, LicenseStatus.NotEntitled.ToString(), finalDebugInfo);
                return LicenseStatus.NotEntitled;
            }


            s_logger.TraceFormat($"No alerting issue, returning OK");
            finalDebugInfo = "No issues";
            // The normal success path stores the same Overage status code as the
            // acknowledged-overage path.
            _dbManager.SetProductStatus(p.Id, p.FeatureString, p.Version.ToString(), (int)LogProductStatus.Overage, imsId);
            _dbManager.AddAlertingHistory(imsId, GetMachineName(), p.Id, p.FeatureString, p.Version.ToString(), alertingQualifier.ToString(), alertingMachineId, alertingMachineCount, string.Empty, string.Empty, LicenseStatus.Ok.ToString(), finalDebugInfo);
            return LicenseStatus.Ok;
        }
    }
}
