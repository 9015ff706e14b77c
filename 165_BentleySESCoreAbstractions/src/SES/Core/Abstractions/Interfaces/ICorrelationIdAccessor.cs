namespace SES.Core.Abstractions.Interfaces
{
    /// <summary>
    /// Holds the correlation id for the current operation so logs and calls can be linked.
    /// </summary>
    public interface ICorrelationIdAccessor
    {
        string GetCorrelationId();
        void SetCorrelationId(string id);
    }
}
