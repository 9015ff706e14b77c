namespace Bentley.Licensing.Database
{
    /// <summary>
    /// How a usage record reaches usage logging, as stored in the Usage table's ReportPathType column.
    /// </summary>
    public enum UsageReportPathType
    {
        /// <summary>Posted live while the product runs.</summary>
        OnlineCall = 0,
        /// <summary>Recorded offline, uploaded later.</summary>
        OfflineUpload = 1,
        /// <summary>Recorded while checked out, reported at check-in.</summary>
        CheckIn = 2,
        /// <summary>A checkout turned into usage.</summary>
        CheckOutConvertedToUsage = 3,
        /// <summary>Covered by a borrowed checkout file; deleted with the checkout.</summary>
        BorrowWithCheckOutFile = 4,
    }

    /// <summary>
    /// The discovery region codes that name an environment.
    /// </summary>
    public enum BuddiRegion
    {
        Production = 1,
        QA = 102,
    }
}
