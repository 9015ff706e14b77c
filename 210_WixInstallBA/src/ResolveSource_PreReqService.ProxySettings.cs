using System.Net;

namespace WixInstallBA
{
    public partial class ResolveSource_PreReqService
    {
        /// <summary>The setup's resolver of download sources (the model's).</summary>
        public static ResolveSource_PreReqService Instance
        {
            get { return WixInstallBA.SetupModel.ResolveSourcePreRequisiteService; }
        }

        /// <summary>Called when the server asks for proxy credentials.</summary>
        public ResolveSourceFailedNeedProxyAuthentication ProxyAuthenticationNeeded
        {
            get { return OnResolveSourceFailedNeedProxyAuthentication; }
            set { OnResolveSourceFailedNeedProxyAuthentication = value; }
        }

        /// <summary>Whether the last connection attempt reached the server.</summary>
        public bool IsInternet { get; private set; }

        /// <summary>Tries the server again with the given proxy credentials.</summary>
        public void TryBuddiConnection(NetworkCredential networkCredentials)
        {
            IsInternet = TryConnectingBentleyServer(networkCredentials);
        }
    }
}
