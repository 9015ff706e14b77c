/*
 * Declares a WCF contract interface whose one operation returns an int API version.
 */
using System.ServiceModel;

namespace Bentley.Licensing.ServiceInterface
{
    public interface IAPILicenseCallback_base
    {
        [OperationContract]
        int GetAPIVersion();
    }
}
