/*
 * Duplex WCF contract for a licensing client service: callers invoke its operations, and the
 * service can push events back through ILicenseAuthCallback. Because a callback contract is
 * declared, an endpoint needs a binding that supports duplex communication. Every operation lists
 * ApiFault as its declared fault, so a client can catch it as FaultException<ApiFault>. Run and
 * RequestStop carry no OperationContract attribute, so they are not exposed over the channel.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Bentley.FENLERIO.Licensing.Interface.V1
{
    public interface ILicenseAuthCallback
    {
        /// <summary>
        /// One-way, so the service does not wait for a reply; the method must therefore return
        /// void, and an exception in the client's handler is not reported back to the service.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void NotifyGenericEvent(int eventId, string json);
    }

    [ServiceContract(CallbackContract = typeof(ILicenseAuthCallback), Namespace = "http://vendor.example/connect/client/licenseapi/V1")]
    public interface ILicenseAuthService
    {
        /// <summary>
        /// Without OperationContract, WCF does not expose this method to remote callers; only code
        /// holding the implementing object can call it.
        /// </summary>
        void Run();

        void RequestStop();
        //--------------------------------------------------------------------------------------
        //  Session and sign-on related functions
        //--------------------------------------------------------------------------------------
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContract(typeof(ApiFault), Action = "http://vendor.example/connect/client/ApiFault")]
        bool IsUserSessionActive();

        [OperationContract]
        [FaultContract(typeof(ApiFault), Action = "http://vendor.example/connect/client/ApiFault")]
        string GetDelegateSecurityToken(string relyingParty);

        [OperationContract]
        [FaultContract(typeof(ApiFault), Action = "http://vendor.example/connect/client/ApiFault")]
        bool ShowLoginWindow(IntPtr parentWindowHandle, bool showLoginWarning, TimeSpan timeout);

        [OperationContract]
        [FaultContract(typeof(ApiFault), Action = "http://vendor.example/connect/client/ApiFault")]
        void Subscribe();

        [OperationContract]
        [FaultContract(typeof(ApiFault), Action = "http://vendor.example/connect/client/ApiFault")]
        void Unsubscribe();

        [OperationContract]
        [FaultContract(typeof(ApiFault), Action = "http://vendor.example/connect/client/ApiFault")]
        string GetCurrentCulture();

        [OperationContract]
        [FaultContract(typeof(ApiFault), Action = "http://vendor.example/connect/client/ApiFault")]
        Guid GetUserID();

        [OperationContract]
        [FaultContract(typeof(ApiFault), Action = "http://vendor.example/connect/client/ApiFault")]
        Guid SelectProjectDialog(IntPtr parentWindow);

        [OperationContract]
        [FaultContract(typeof(ApiFault), Action = "http://vendor.example/connect/client/ApiFault")]
        Int32 GetBuddiRegion();

        [OperationContract]
        [FaultContract(typeof(ApiFault), Action = "http://vendor.example/connect/client/ApiFault")]
        bool IsUserAssociatedToAccount();

        [OperationContract]
        [FaultContract(typeof(ApiFault), Action = "http://vendor.example/connect/client/ApiFault")]
        void NotifyTrialProductStarted(int productId, string productName, DateTime trialEnd);

        [OperationContract]
        [FaultContract(typeof(ApiFault), Action = "http://vendor.example/connect/client/ApiFault")]
        void NotifyActiveProducts(List<Product> products);

        /// <summary>
        /// The parameters mirror an OAuth 2.0 authorization request, with codeChallenge carrying a
        /// PKCE challenge; the result is only a success flag, not a token.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ApiFault), Action = "http://vendor.example/connect/client/ApiFault")]
        Boolean InitiateTokenRequest(string clientId, List<string> scopes, string redirectUri, string codeChallenge, string state);
    }
}
