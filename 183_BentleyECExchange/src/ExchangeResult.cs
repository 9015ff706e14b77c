namespace Bentley.ECExchange
{
    /// <summary>
    /// Specifies exchange result type.
    /// </summary>
    public enum ExchangeResult
    {
        /// <summary> 
        /// Not available. Exchange has not started or 
        /// has been aborted by exception. 
        /// </summary>
        None = 0,

        /// <summary>
        /// The exchange ended without failures.
        /// </summary>
        Succeed = 1,

        /// <summary>
        /// User cancelation. Exchange is incomplete and should be re-run.
        /// </summary>
        Aborted = 2,

        /// <summary> 
        /// Fatal error such as can't create new data definition. 
        /// All exchange transaction are cancelled, no updates will be saved.
        /// </summary>
        Failed = 3,

        /// <summary> 
        /// Some exchange transactions are cancelled, 
        /// some are saved. Exchange is complete with errors.
        /// </summary>
        CompletedWithErrors = 4,
    }
}
