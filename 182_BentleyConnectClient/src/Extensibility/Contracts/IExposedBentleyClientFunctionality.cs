using System.Net.Http;

namespace Bentley.Connect.Client.Extensibility.Contracts
{
    /// <summary>
    /// What the client offers its extensions (imported by them through MEF): requests sent on the signed-in
    /// user's behalf.
    /// </summary>
    public interface IExposedBentleyClientFunctionality
    {
        HttpResponseMessage ProcessRequest(HttpRequestMessage request);
    }
}
