/*
 * Turns the resolver's ProxyAuthenticationNeeded event into a one-time change notification on
 * IsProxyAuthenticationNeeded, which the proxy settings page binds to. The static AutoResetEvent
 * is the shared signal that the retry path sets.
 */
namespace SetupPagesLib
{
    using System.Threading;
    using WixInstallBA;
    // The resolver of download sources under the name the pages give it.
    using ResolveExternalPayload = WixInstallBA.ResolveSource_PreReqService;

    internal class ProxyAuthenticationNeeded : SetupNotifyPropertyChanged
    {
        /// <summary>
        /// Starts unsignaled; Set releases one waiter and then resets itself.
        /// </summary>
        public static AutoResetEvent Are = new AutoResetEvent(false);

        private bool _isProxyAuthenticationNeeded = false;

        public ProxyAuthenticationNeeded()
        {
            WixInstallBA.SetupModel.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Standard, "Register callbak=ProxySettingsPage");
            ResolveExternalPayload.Instance.ProxyAuthenticationNeeded += this.ProxyAuthenticationNeededCallBack;
        }

        public bool IsProxyAuthenticationNeeded
        {
            get
            {
                return _isProxyAuthenticationNeeded;
            }

            set
            {
                _isProxyAuthenticationNeeded = value;
            }
        }

        /// <summary>
        /// Only the first event raises the change; later ones are ignored while the flag is true,
        /// and the property setter never notifies.
        /// </summary>
        private void ProxyAuthenticationNeededCallBack(object sender, System.EventArgs e)
        {
            if (IsProxyAuthenticationNeeded)
            {
                return;
            }

            _isProxyAuthenticationNeeded = true;
            this.OnPropertyChanged("IsProxyAuthenticationNeeded");
        }
    }
}
