/*
 * Enumerates exportable data sets; most values carry a Description naming the database view or
 * stored procedure behind them.
 */
namespace Bentley.UsageLogging.ApiContracts.DataExport
{
    using System.ComponentModel;

    public enum ExportDataType
    {
        /// <summary>
        /// Members have no explicit numbers and so count up from 0 in declaration order; inserting
        /// or reordering members shifts every later value.
        /// </summary>
        [Description("[dbo].[vw_MachineUsage_WithAllocationGroups]")]
        MachineUsageData,

        [Description("[dbo].[vw_UserUsage_WithAllocationGroups]")]
        UserUsageData,

        [Description("[dbo].[sp_UsageDetailsReport_WithAllocationGroups]")]
        IntervalsData,

        [Description("[dbo].[vw_PeakUsage]")]
        PeakUsageData,

        [Description("[dbo].[sp_InventoryReport]")]
        InventoryData,

        [Description("[dbo].[vw_E365Invoice]")]
        E365Usage,

        [Description("[dbo].[vw_VisaConsumption_Export]")]
        VisaConsumption,

        [Description("[dbo].[vw_CloudServices]")]
        CloudUsageData,

        [Description("[dbo].[vw_AlertHistory]")]
        AlertHistoryData,

        [Description("[dbo].[sp_UserMachineMap]")]
        UserMachineMap,

        // New package includes data export jobs from above
        EnterpriseDataPackage,

        /// <summary>
        /// Like EnterpriseDataPackage and MachineAndUserUsage, this member has no Description
        /// attribute.
        /// </summary>
        EntitledProducts,

        // Used by other services to get all usages for user/machine
        MachineAndUserUsage

    }


}
