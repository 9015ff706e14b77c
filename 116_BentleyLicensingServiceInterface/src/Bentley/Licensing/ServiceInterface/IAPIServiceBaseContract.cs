namespace Bentley.Licensing.ServiceInterface
{
    /// <summary>
    /// Base contract of the local licensing service's API. Every operation that callers use,
    /// IsRunning included, is declared on ILicenseService itself, so this base carries none.
    /// </summary>
    public interface IAPIServiceBaseContract
    {
    }
}
