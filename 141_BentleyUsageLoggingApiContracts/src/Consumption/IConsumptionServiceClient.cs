using Bentley.UsageLogging.ApiContracts.Common;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using System.Web.Http;

namespace Bentley.UsageLogging.ApiContracts.Consumption
{
    /// <summary>
    /// Reservation lifecycle: Reserve, then Extend or Commit to keep the reservation alive, then
    /// Delete when usage ends. Log records a completed usage in a single call.
    /// </summary>
    public interface IConsumptionServiceClient
    {
        #region Non-third-party endpoints

        /// <summary>
        /// Temporary record to track usage should usage fail. Call commit() once usage was successful.
        /// If usage has dropped below the amount being reserved, the reservation will log an overage.
        /// Reservation endpoint will return InUse = null if another reservation is in progress.
        /// </summary>
        /// <param name="reserveEvent"></param>
        /// <returns> Consumption Response which contains InUse and MaxUsage </returns>
        Task<NegotiatedContentResult<ConsumptionResponse>> Reserve(ReserveConsumptionEvent reserveEvent);

        /// <summary>
        /// Extend a reservation to avoid a reservation timeout.
        /// </summary>
        /// <param name="extendEvent"></param>
        /// <returns>Consumption Response which contains InUse and MaxUsage</returns>
        Task<NegotiatedContentResult<ConsumptionResponse>> Extend(ExtendConsumptionEvent extendEvent);

        /// <summary>
        /// Removes a usage record. Hard delete event. Call after usage is no longer occurring (i.e user has closed his/her app)
        /// If you are receiving an overage error, we recommended you use this endpoint.
        /// </summary>
        /// <param name="deleteEvent"></param>
        /// <returns>Consumption Response which contains InUse and MaxUsage</returns>
        Task<NegotiatedContentResult<ConsumptionResponse>> Delete(DeleteConsumptionEvent deleteEvent);

        /// <summary>
        /// Updates the record after reservation has been call, i.e resets latestCommitTime to present
        /// in order to extend the lifetime of the reservation. Additionally, will confirm that the reservation has not been exceeded
        /// </summary>
        /// <param name="commitEvent"></param>
        /// <returns>Consumption Response which contains InUse and MaxUsage</returns>
        Task<NegotiatedContentResult<ConsumptionResponse>> Commit(CommitConsumptionEvent commitEvent);

        /// <summary>
        /// Log an overage if has goes over the maximum, otherwise insert a record into the database for reporting.
        /// Similar to reservation, except InUse will be >= MaxUsage. Call only once for a usage event (i.e End of usage).
        /// Usages are logged until the next daily script runs to indicate days where users have gone over, and how much.
        /// </summary>
        /// <param name="reserverEvent"></param>
        /// <returns>Consumption Response which contains InUse and MaxUsage</returns>
        Task<NegotiatedContentResult<ConsumptionResponse>> Log(ReserveConsumptionEvent reserverEvent);

        /// <summary>
        /// Hard deletes a reservation thats been sitting longer than a day o that was committed in past 10 days
        /// </summary>
        /// <param name="deleteEvent"></param>
        Task<NegotiatedContentResult<string>> HardDelete(DeleteConsumptionEvent deleteEvent);

        /// <summary>
        /// Delete all consumption records associated with a given ultimate ID.
        /// </summary>
        Task<NegotiatedContentResult<string>> DeleteForUltimate(long ultimateId);

        /// <summary>
        /// Look up the consumption records for a particular user's product/feature
        /// combination without making any changes.
        /// </summary>
        /// <param name="lookupEvent"></param>
        /// <returns>Lookup Consumption Response which contains a RecordArray and the authoritative state of the Startday/Quarter boundaries</returns>
        Task<NegotiatedContentResult<LookupConsumptionResponse>> Lookup(LookupConsumptionEvent lookupEvent);
        /// <summary>
        /// Returns IActionResult where the other endpoints return NegotiatedContentResult.
        /// </summary>
        Task<IActionResult> CleanExpiredConsumptionRecords();

        #endregion

        #region Third-party endpoints

        /// <summary>
        /// Temporary record to track usage. Call commit() once usage was successful. Within the commit call the user will know if they have paid for coverage.
        /// If usage has dropped below the amount being reserved, the reservation will not log an overage.
        /// Reservation endpoint will return InUse = -1 if another reservation is in progress.
        /// </summary>
        /// <param name="reserveEvent"></param>
        /// <returns> Consumption Response which contains InUse and MaxUsage with ReportingCategory </returns>
        Task<NegotiatedContentResult<ConsumptionResponse>> Reserve(ThirdPartyReserveConsumptionEvent reserveEvent);

        /// <summary>
        /// Log an overage if has goes over the maximum, otherwise insert a record into the database for reporting.
        /// Similar to reservation, except InUse will be >= MaxUsage. Call only once for a usage event (i.e End of usage).
        /// Usages are logged until the next daily script runs to indicate days where users have gone over, and how much.
        /// </summary>
        /// <param name="reserverEvent"></param>
        /// <returns>Consumption Response which contains InUse and MaxUsage with ReportingCategory</returns>
        Task<NegotiatedContentResult<ConsumptionResponse>> Log(ThirdPartyReserveConsumptionEvent reserverEvent);

        /// <summary>
        /// Log an overage if has goes over the maximum, otherwise insert a record into the database for reporting from a batch request.
        /// A batch request will be a list of json objects (Open data events, dispose events, open and close events, etc)
        /// </summary>
        /// <param name="reserveEvent"></param>
        /// <returns></returns>
        Task<NegotiatedContentResult<ThirdPartyConsumptionEventBatchResponse>> LogBatch(ThirdPartyConsumptionEventBatchRequest reserveEvent);

        /// <summary>
        /// Updates the record after reservation has been call, i.e resets latestCommitTime to present
        /// in order to extend the lifetime of the reservation. Additionally, will confirm that the reservation has not been exceeded.
        /// Commit events extend the lifetime of a reservation, as committed time is used to determine if there will be a timeout.
        /// </summary>
        /// <param name="commitEvent"></param>
        /// <returns>Consumption Response which contains InUse and MaxUsage with ReportingCategory</returns>
        Task<NegotiatedContentResult<ConsumptionResponse>> Commit(ThirdPartyCommitConsumptionEvent commitEvent);

        /// <summary>
        /// Removes a usage record. Hard delete event. Call after usage is no longer occurring (i.e user has closed his/her app)
        /// If you are receiving an overage error, we recommended you use this endpoint.
        /// </summary>
        /// <param name="deleteEvent"></param>
        /// <returns>Consumption Response which contains InUse and MaxUsage with ReportingCategory</returns>
        Task<NegotiatedContentResult<ConsumptionResponse>> Delete(ThirdPartyDeleteConsumptionEvent deleteEvent);
        #endregion
    }
}
