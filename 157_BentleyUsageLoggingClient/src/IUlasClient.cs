using Bentley.UsageLogging.ApiContracts.AccessKey;
using Bentley.UsageLogging.ApiContracts.Alerting;
using Bentley.UsageLogging.ApiContracts.Checkout;
using Bentley.UsageLogging.ApiContracts.ClientSettings;
using Bentley.UsageLogging.ApiContracts.Consumption;
using Bentley.UsageLogging.ApiContracts.DataExport;
using Bentley.UsageLogging.ApiContracts.FeatureLogsProcessing;
using Bentley.UsageLogging.ApiContracts.InfoService;
using Bentley.UsageLogging.ApiContracts.Location;
using Bentley.UsageLogging.ApiContracts.Posting;

namespace Bentley.UsageLogging.Client
{
    /// <summary>
    /// All usage-logging service areas behind one client (UlasClient forwards each to its sub-client).
    /// </summary>
    public interface IUlasClient :
        IAccessKeyServiceClient,
        IAlertingServiceClient,
        IAlertingNotificationServiceClient,
        IAlertingAdminServiceClient,
        ICheckoutServiceClient,
        IClientSettingsServiceClient,
        IPostingServiceClient,
        ILocationServiceClient,
        IInfoService,
        IDataExportServiceClient,
        IFeatureLogsProcessingServiceClient,
        IConsumptionServiceClient
    {
    }
}
